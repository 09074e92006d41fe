/*
 * Analyses traffic balance between each selected sector and the other sectors on the same base
 * station, using a traffic counter averaged over a fixed time selection for one timestamp.
 * DoAnalysis first groups the per-sector averages into result rows. Each source sector is labelled
 * balanced or unbalanced by comparing a threshold with the standard deviation of its own traffic
 * and that of up to three neighbours. It then fetches two hourly trend tables, one for the
 * selected sectors and one for their same-station sectors. Each query writes the filter's sector
 * IDs to a temporary table and deletes it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Diagnostics;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.BLL;
using RNOP.UIDS.CDMA.Model;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    /// <summary>
    /// 话务均衡分析
    /// </summary>
    public class TrafficBalance : KPIBase, IWorkComponent
    {
        /// <summary>
        /// 进度报告监听器。
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // A listener set explicitly takes priority; otherwise one is resolved from the
                // service locator on each access.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }
        private IJobProgressListener _progressListener;

        private ObjFilter _objFilter;                       // 过滤条件
        private AlysTime _time;                             // 时间过滤条件
        protected AlysTime _KPITime = null;
        private MDataTable dtResult;

        private float _trafficEquilibriumThreshold = 0f;    //话务均衡门限

        /// <summary>
        /// 话务均衡构造函数
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <param name="time">时间过滤条件</param>
        /// <param name="timeStamp">一个时间戳</param>
        /// <param name="trafficEquilibriumThreshold">称均衡的Variance门限</param>
        public TrafficBalance(ObjFilter filter, AlysTime time, DateTime timeStamp, float trafficEquilibriumThreshold)
        {
            _objFilter = filter;
            _time = time;

            // Start and end are both timeStamp, and the fixed list is passed unchanged. The query
            // field names are filled in later by GetAdjTraffic.
            _KPITime = new AlysTime(timeStamp, timeStamp, new uint[] { 8, 9, 10, 11, 20, 21, 22 });
            _trafficEquilibriumThreshold = trafficEquilibriumThreshold;
            // Column layout: column 0 holds the label, columns 1 and 2 hold the source sector name
            // and traffic, and columns 3-4, 5-6 and 7-8 hold name/traffic pairs for up to three
            // neighbours. AnalysisAdjTraffic writes to these indexes directly.
            dtResult = new MDataTable("话务均衡");
            dtResult.Columns.Add("是否话务均衡");
            dtResult.Columns.Add("源小区");
            dtResult.Columns.Add("源小区话务量", typeof(float));
            dtResult.Columns.Add("同站邻区1");
            dtResult.Columns.Add("话务量1", typeof(float));
            dtResult.Columns.Add("同站邻区2");
            dtResult.Columns.Add("话务量2", typeof(float));
            dtResult.Columns.Add("同站邻区3");
            dtResult.Columns.Add("话务量3", typeof(float));
        }

        /// <summary>
        /// 获取符合条件的邻区
        /// </summary>
        private DataTable GetAdjTraffic(string fieldId)
        {
            JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
            string tblTmpSectors = "tmpSectors";
            string[] oids = GetOidsFromObjFilter(_objFilter);


            // The helper returns the table name it actually used. That name replaces the requested
            // one and is the table the finally block deletes.
            tblTmpSectors = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", tblTmpSectors);
            try
            {
                // These must be set before _KPITime.ToString() builds the time condition, because
                // the condition must refer to the b alias. GetSectorTrendData reuses them, so this
                // method has to run first.
                _KPITime.HourField = "b.s_hour";
                _KPITime.StartField = _KPITime.EndField = "b.start_time";
                // Only the first city in the filter is used, both for pairing sectors and for the
                // counter rows.
                int cityId = (int)_objFilter.CityID[0];


                PlatPmCounterDef lpDef = PlatPmCounterDef.GetById(fieldId);

                StringBuilder oSql = new StringBuilder(100);
                oSql.AppendFormat("select e.related_sector, e.tgt_related_sector, round(avg(b.{0}),4) as tt",
                    lpDef.FieldName);
                oSql.AppendFormat(" from {0} b,", lpDef.TableName + "_3");
                // Subquery e pairs each filtered sector with every sector that shares its
                // related_bts, including the sector itself. That self pair is the row where
                // related_sector equals tgt_related_sector.
                oSql.AppendFormat(@"(select distinct a.oid as related_sector, c.oid as tgt_related_sector from necur_sector_c c,
               necur_sector_c d,{0} a where a.oid = d.oid and d.related_bts = c.related_bts and d.city_id = {1} and c.city_id = {1}) e",
                    tblTmpSectors, cityId);
                oSql.Append(" where b.oid = e.tgt_related_sector ");
                oSql.AppendFormat(" and b.city_id = {0}", cityId);
                oSql.AppendFormat(" and {0}", _KPITime.ToString());
                oSql.Append(" group by e.related_sector, e.tgt_related_sector");
                // Ordering by source sector keeps each source's rows together, which the grouping
                // loop in AnalysisAdjTraffic depends on.
                oSql.Append(" order by e.related_sector, e.tgt_related_sector");

                DataTable oDt = new DataTable();
                Debug.WriteLine(oSql.ToString());

                JobProgressListener.ReportWorkProgress("正在获取邻区的话务量");
                AdoNetHelper.Instance.Fill(oSql.ToString(), oDt);
                return oDt;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tblTmpSectors);
            }
           
        }

        /// <summary>
        /// 开始话务均衡分析
        /// </summary>
        public DataTable[] DoAnalysis()
        {
            // Result order: the balance table, then the source-sector trend, then the same-station
            // trend.
            DataTable[] result = new DataTable[3];
            string trafficFieldId = GetConfigFields("NewCallDrop_TrafficBalance")["业务信道话务量"];
            // Must run before GetSectorTrendData, because it sets the _KPITime field names that
            // both queries use.
            AnalysisAdjTraffic(trafficFieldId);
            result[0] = dtResult;

            string[] oids = GetOidsFromObjFilter(_objFilter);
            DataTable[] dts = GetSectorTrendData(trafficFieldId, oids);

            result[1] = dts[0];
            result[2] = dts[1];

            return result;
        }

        /// <summary>
        /// 获取Sector的走势数据。
        /// </summary>
        private DataTable[] GetSectorTrendData(string fieldId, string[] oids)
        {
            JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
            string tblTmpSectors = "tmpSectors";
            tblTmpSectors = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", tblTmpSectors);
            try
            {
                int cityId = (int)_objFilter.CityID[0];

                

                PlatPmCounterDef lpDef = PlatPmCounterDef.GetById(fieldId);

                StringBuilder oSql = new StringBuilder(100);
                // s_hour is cast to text so the date can be put in front of it afterwards.
                oSql.AppendFormat("select cast(b.s_hour as varchar2(40)) as s_hour, round(avg(b.{0}),4) as 业务信道话务量"
                    , lpDef.FieldName);
                oSql.AppendFormat(" from {0} b, {1} e", lpDef.TableName + "_3", tblTmpSectors);
                oSql.Append(" where b.oid = e.oid ");
                oSql.AppendFormat(" and b.city_id = {0}", cityId);
                oSql.AppendFormat(" and {0}", _KPITime.ToString());
                oSql.Append(" group by b.s_hour");
                oSql.Append(" order by b.s_hour");

                DataTable oDtSectors = new DataTable();
                JobProgressListener.ReportWorkProgress("正在获取源小区的话务量走势数据");
                AdoNetHelper.Instance.Fill(oSql.ToString(), oDtSectors);
                oDtSectors.TableName = "上榜小区话务量趋势图";
                oDtSectors.Columns[0].Caption = "时间";
                oDtSectors.Columns[1].Caption = "业务信道话务量";

                oSql = new StringBuilder(100);
                oSql.AppendFormat("select cast(b.s_hour as varchar2(40)) as s_hour, round(avg(b.{0}),4) as 业务信道话务量"
                    , lpDef.FieldName);
                oSql.AppendFormat(" from {0} b, ", lpDef.TableName + "_3");
                // Unlike the subquery in GetAdjTraffic, this selects only distinct same-station
                // sectors, so the filtered sectors themselves are also averaged into this trend.
                oSql.AppendFormat(@"(select distinct c.oid as tgt_related_sector from necur_sector_c c,
               necur_sector_c d,{0} a where a.oid = d.oid and d.related_bts = c.related_bts and d.city_id = {1} and c.city_id = {1}) e",
                    tblTmpSectors, cityId);
                oSql.Append(" where b.oid = e.tgt_related_sector ");
                oSql.AppendFormat(" and b.city_id = {0}", cityId);
                oSql.AppendFormat(" and {0}", _KPITime.ToString());
                oSql.Append(" group by b.s_hour");
                oSql.Append(" order by b.s_hour");

                DataTable oDtAdjs = new DataTable();
                JobProgressListener.ReportWorkProgress("正在获取邻区的话务量走势数据");
                AdoNetHelper.Instance.Fill(oSql.ToString(), oDtAdjs);
                oDtAdjs.TableName = "邻近小区话务量趋势图";
                oDtAdjs.Columns[0].Caption = "时间";
                oDtAdjs.Columns[1].Caption = "业务信道话务量";

                foreach (DataRow oDr in oDtSectors.Rows)
                {
                    // Puts the short date of the selection's end in front of each hour value, so
                    // each label reads as date plus hour.
                    oDr[0] = _KPITime.EndDate.ToShortDateString() + " " + oDr[0].ToString();
                }

                foreach (DataRow oDr in oDtAdjs.Rows)
                {
                    oDr[0] = _KPITime.EndDate.ToShortDateString() + " " + oDr[0].ToString();
                }
                return new DataTable[] { oDtSectors, oDtAdjs };
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tblTmpSectors);
            }
        }

        /// <summary>
        /// 分析相邻小区的情况。
        /// </summary>
        protected void AnalysisAdjTraffic(string fieldId)
        {
            DataTable oDtCell = GetAdjTraffic(fieldId);

            JobProgressListener.ReportWorkProgress("正在获取邻区的话务量");
            // 临时数据列表
            List<double> vars = new List<double>(20);
            // Starts empty, so the first row always opens a new group; the DealGroupData call this
            // triggers has no values and adds nothing.
            string strGroupOid = string.Empty;

            int cnt = oDtCell.Rows.Count;
            float index = 0;
            DataRow dr = dtResult.NewRow();
            int adjSectorNo = 0;
            JobProgressListener.ReportWorkProgress("共有话务量数据 " + cnt);

            foreach (DataRow drData in oDtCell.Rows)
            {
                // A change in column 0 means the previous source sector's rows are complete and
                // its result row can be finished.
                if (drData[0].ToString() != strGroupOid)
                {
                    //处理前一个小区的信息
                    DealGroupData(vars, strGroupOid, dr);

                    adjSectorNo = 0;
                    vars.Clear();
                    strGroupOid = drData[0].ToString();
                    dr = dtResult.NewRow();
                }
                // Column 1 is the source sector's own slot; each distinct neighbour moves to the
                // next pair: 3, then 5, then 7.
                int columnIndex = 1;
                
                // 邻小区已重复
                if (strGroupOid != drData[1].ToString())
                {
                    adjSectorNo++;
                    columnIndex = adjSectorNo * 2 + 1;
                }

                // Neighbours after the third still increase adjSectorNo but are not written or
                // counted in the deviation; a fourth would map to column 9, which the table does
                // not have.
                if (columnIndex == 1 || adjSectorNo < 4)    //源小区及前三小区数据
                {
                    // Shows the sector's LcName when the ID resolves to a sector, and the raw ID
                    // otherwise.
                    CSector adjCell = CSector.GetById(drData[1].ToString());
                    if (null != adjCell)
                    {
                        dr[columnIndex] = adjCell.LcName;
                    }
                    else
                    {
                        dr[columnIndex] = drData[1].ToString();
                    }

                    float? cellValue = GetCellValue(drData[2]);
                    // Empty or unparsable values leave the traffic cell blank and are left out of
                    // the deviation.
                    if (cellValue.HasValue)
                    {
                        vars.Add(cellValue.Value);
                        dr[columnIndex+1] = cellValue;
                    }
                }
                index++;

                // Reports a percentage every 100 rows. Because index is a float, index / cnt is
                // not integer division: 200 of 800 rows gives 25.00%.
                if (index % 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress("已分析" + string.Format("{0:0.00%}", (index / cnt)));
                }
            }

            // Finishes the last group, which no later change of source sector would trigger.
            DealGroupData(vars, strGroupOid, dr);
        }

        /// <summary>
        /// 将Object类型的数据转换为float？类型。
        /// </summary>
        protected float? GetCellValue(object objCellValue)
        {
            // A database null turns into an empty string here, so it also yields null.
            if (objCellValue == null || objCellValue.ToString() == string.Empty)
            {
                return null;
            }
            float value = 0;
            if (float.TryParse(objCellValue.ToString(), out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// 处理分组数据。
        /// </summary>
        private void DealGroupData(List<double> vars, string groupOid, DataRow rowResult)
        {
            // A group with no usable values produces no result row.
            if (vars.Count > 0)
            {
                double variances = GetVariance(vars.ToArray());
                // A value equal to the threshold counts as balanced. For example, traffic 2 and 4
                // give a deviation of 1, which is unbalanced for a threshold of 0.5.
                if (variances > _trafficEquilibriumThreshold)
                {
                    rowResult[0] = "不均衡";
                }
                else
                {
                    rowResult[0] = "均衡";
                }
                dtResult.Rows.Add(rowResult);
            }
        }

        /// <summary>
        /// 计算标准差。
        /// </summary>
        protected double GetVariance(double[] vars)
        {
            // Population standard deviation: each deviation from the mean is squared in place,
            // then the squares are averaged and the square root is taken. For 2 and 4: mean 3,
            // squares 1 and 1, result 1. The array is overwritten; DealGroupData passes a copy
            // from ToArray, so its list is unchanged.
            double avg = GetAverage(vars);
            for (int i = 0; i < vars.Length; i++)
            {
                vars[i] = Math.Pow(vars[i] - avg, 2);
            }
            return Math.Pow(GetAverage(vars), 0.5);
        }

        /// <summary>
        /// 获取平均值。
        /// </summary>
        private double GetAverage(double[] vars)
        {
            // A null or empty input gives 0 instead of a division by zero.
            if (vars == null || vars.Length == 0)
            {
                return 0;
            }
            double sum = 0;
            foreach (double variable in vars)
            {
                sum += variable;
            }
            return sum / vars.Length;
        }
    }
}
