/*
 * Plain data holder for one problem sector flagged as newly active. It records the city, the
 * sector, and the BTS, BSC, MGW and MSC the sector belongs to. It also keeps the cause id, the
 * first and latest flag times, a running count and free-text remarks. It has no logic: every
 * property reads and writes its backing field directly, so the only rules are the field defaults.
 */
#region using

using System;

#endregion

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// 问题小区-新增活跃 模型
    /// </summary>
    public class ProblemSectorActive
    {
        #region Property

        /// <summary>
        /// cityId starts at -1 until a value is assigned.
        /// </summary>
        private int cityId = -1;
        private string cityName;
        /// <summary>
        /// A new record starts with cause id 4 unless the caller sets another.
        /// </summary>
        private int addCauseId = 4 ;
        private string sectorOid;
        private string sectorLcname;
        private string relatedBts;
        private string relatedBsc;
        private string relatedMgw;
        private string relatedMsc;
        /// <summary>
        /// Both the start time and the latest time start at DateTime.MinValue until assigned.
        /// </summary>
        private DateTime addStartTime = DateTime.MinValue;
        private DateTime addLatestTime = DateTime.MinValue ;
        /// <summary>
        /// The count starts at 1 rather than 0.
        /// </summary>
        private int addCount = 1;
        private string addCauseRemark;
        private string lastCause;
        private string solveCond;
        private string remark;



        /// <summary>
        /// 小区基础信息表主键
        /// </summary>
        public int CityId
        {
            get { return cityId; }
            set { cityId = value; }
        }

        /// <summary>
        /// 城市名称
        /// </summary>
        public string CityName
        {
            get { return cityName; }
            set { cityName = value; }
        }

        /// <summary>
        /// 备注 
        /// </summary>
        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }

        /// <summary>
        /// 处理情况
        /// </summary>
        public string SolveCond
        {
            get { return solveCond; }
            set { solveCond = value; }
        }

        /// <summary>
        /// 最后处理原因
        /// </summary>
        public string LastCause
        {
            get { return lastCause; }
            set { lastCause = value; }
        }


        /// <summary>
        /// 新增累计次数
        /// </summary>
        public int AddCount
        {
            get { return addCount; }
            set { addCount = value; }
        }

        /// <summary>
        /// 上次新增原因时间
        /// </summary>
        public DateTime AddLatestTime
        {
            get { return addLatestTime; }
            set { addLatestTime = value; }
        }


        /// <summary>
        /// 新增原因起始时间
        /// </summary>
        public DateTime AddStartTime
        {
            get { return addStartTime; }
            set { addStartTime = value; }
        }

        /// <summary>
        /// 新增原因备注
        /// </summary>
        public string AddCauseRemark
        {
            get { return addCauseRemark; }
            set { addCauseRemark = value; }
        }

        /// <summary>
        /// 新增原因编号
        /// </summary>
        public int AddCauseId
        {
            get { return addCauseId; }
            set { addCauseId = value; }
        }

        /// <summary>
        /// 所属MSC
        /// </summary>
        public string RelatedMsc
        {
            get { return relatedMsc; }
            set { relatedMsc = value; }
        }

        /// <summary>
        /// 所属MGW
        /// </summary>
        public string RelatedMgw
        {
            get { return relatedMgw; }
            set { relatedMgw = value; }
        }

        /// <summary>
        /// 所属BSC
        /// </summary>
        public string RelatedBsc
        {
            get { return relatedBsc; }
            set { relatedBsc = value; }
        }

        /// <summary>
        /// 所属BTS
        /// </summary>
        public string RelatedBts
        {
            get { return relatedBts; }
            set { relatedBts = value; }
        }

        /// <summary>
        /// 小区名称
        /// </summary>
        public string SectorLcname
        {
            get { return sectorLcname; }
            set { sectorLcname = value; }
        }

        /// <summary>
        /// SectorOid
        /// </summary>
        public string SectorOid
        {
            get { return sectorOid; }
            set { sectorOid = value; }
        } 

        #endregion
    }
}
