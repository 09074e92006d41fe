/*
 * Holds one blind-spot sector record as plain get/set properties, with no validation and no
 * column-mapping attributes.
 */
using System;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// 表 BLIND_SECTOR_INFO 的实体类;
    /// 定义盲区小区信息
    /// </summary>
    public class BlindSector 
    {

        /// <summary>
        /// When never set, this stays DateTime.MinValue; the int fields below default to 0 and the
        /// strings to null.
        /// </summary>
        private DateTime addDate;
        public DateTime AddDate
        {
            get { return addDate; }
            set { addDate = value; }
        }


        private int blindPointSn;
        public int BlindPointSn
        {
            get { return blindPointSn; }
            set { blindPointSn = value; }
        }

        private int blindCityId;
        public int BlindCityId
        {
            get { return blindCityId; }
            set { blindCityId = value; }
        }

        private string blindDetailAdress;
        public string BlindDetailAdress
        {
            get { return blindDetailAdress; }
            set { blindDetailAdress = value; }
        }

        /// <summary>
        /// Links the record to a sector by oid. The local name beside it is stored separately, and
        /// this class does not keep the two in step.
        /// </summary>
        private string relatedSectorOid;
        public string RelatedSectorOid
        {
            get { return relatedSectorOid; }
            set { relatedSectorOid = value; }
        }

        private string relatedSectorLcname;
        public string RelatedSectorLcname
        {
            get { return relatedSectorLcname; }
            set { relatedSectorLcname = value; }
        }

        /// <summary>
        /// The cause id and remark are independent; nothing here requires a remark for a given id.
        /// </summary>
        private int addCauseId;
        public int AddCauseId
        {
            get { return addCauseId; }
            set { addCauseId = value; }
        }

        private string addCauseRemark;
        public string AddCauseRemark
        {
            get { return addCauseRemark; }
            set { addCauseRemark = value; }
        }

     }
}
