/*
 * Shared groundwork for congestion analyses. The constructor does three things in order: it loads
 * the configured KPI fields for the vendor, creates an empty seven-column result table, and
 * resolves the sectors chosen by the object filter. Subclasses implement DoAnalysisFlow and record
 * findings through the Add…Result helpers; each helper appends one row with a fixed reason and
 * suggestion. AnalysisAdjTraffic averages one counter over every sector sharing a base station
 * with each filtered sector. It flags the sector when the spread of those averages exceeds the
 * configured threshold. Progress messages go to JobProgressListener throughout.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace RNOP.UIDS.CDMA.BLL.Theme.Congestion
{
    /// <summary>
    /// 拥塞分析的有一定共性的抽象类
    /// </summary>
    public abstract class CongestionAnalysisBase :  IWorkComponent
    {
        private IJobProgressListener _progressListener;

        /// <summary>
        /// 进度监听器，由订阅者赋属性＝》若没订阅Listener，将使用默认Listener
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // When nothing was assigned, a listener is fetched from the service locator on
                // every read rather than stored, so an assigned non-null listener always takes
                // precedence.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set { _progressListener = value; }
        }

        /// <summary>
        /// 分析时间（天为单位）
        /// </summary>
        protected DateTime _timeStamp;

        /// <summary>
        /// KPI时间参数
        /// </summary>
        protected AlysTime _KPITime = null;

        /// <summary>
        /// 在ObjFilter中指定的所有Sector
        /// </summary>
        protected string[] _oidsInFilter = null;

        protected ObjFilter _objFilter = null;
        protected CongestionConfig _config;


        /// <summary>
        /// 拥塞分析的结果表
        /// </summary>
        protected MDataTable _dtResult = null;
        
        protected int _vendorId = 0;

        /// <summary>
        /// 为分析结果表准备字段（字段名＝》字段中文名）
        /// </summary>
        protected Dictionary<string, string> _KPIFields = new Dictionary<string, string>(5);

        protected CongestionAnalysisBase(ObjFilter objFilter, DateTime timeStamp, int vendorId, CongestionConfig config)
        {
            _config = config;
            _timeStamp = timeStamp;
            _objFilter = objFilter;
            // _timeStamp is assigned first because it is passed here as both the start and end
            // argument.
            _KPITime = new AlysTime(_timeStamp, _timeStamp, new uint[] { 8, 9, 10, 11, 20, 21, 22 });
            _vendorId = vendorId;
            // Order matters: _vendorId and _objFilter are assigned above because these calls read
            // them, and the result table must exist before any subclass records a finding.
            GetConfigFields(_vendorId);
            InitResultTable();
            GetOidsFromObjFilter();
        }

        protected void GetConfigFields(int vendorId)
        {
            // Reads the analysis configuration rows under the name CongestionAnalysis for this
            // vendor; each row contributes one field name mapped to its display alias.
            IList<CdlCfgAlysData> fields = CdlCfgAlysData.GetCdlCfgAlysDataList(
                "CongestionAnalysis",vendorId,null,
                null, null, null);
            foreach (CdlCfgAlysData field in fields)
            {
                // Dictionary.Add throws ArgumentException when two rows share the same Content,
                // which aborts construction of the analysis.
                _KPIFields.Add(field.Content, field.Alias);
            }
        }

        private void InitResultTable()
        {
            _dtResult=new MDataTable("拥赛分析结果");
            // Column order is relied on: AddAnalysisResult writes by index 0 to 6, so inserting or
            // reordering columns here shifts every written value.
            _dtResult.Columns.Add("oid", typeof(string));
            _dtResult.Columns.Add("sectorName", typeof(string));
            _dtResult.Columns.Add("RelatedBts", typeof(string));
            _dtResult.Columns.Add("RelatedBsc", typeof(string));
            _dtResult.Columns.Add("District", typeof(string));
            _dtResult.Columns.Add("Reason", typeof(string));
            _dtResult.Columns.Add("Suggestion", typeof(string));
        }

        protected void ClearResult()
        {
            _dtResult.Rows.Clear();
        }

        private void AddAnalysisResult(string oid,string reason,string suggestion)
        {
            // If the sector lookup returns null, only oid, reason and suggestion are written, and
            // the name, BTS, BSC and district columns stay DBNull.
            var entity = CSector.GetById(oid);
            DataRow row = _dtResult.NewRow();
            row[0] = oid;
            if (entity!=null)
            {
                row[1] = entity.LcName;
                row[2] = entity.RelatedBts;
                row[3] = entity.RelatedBsc;
                if(entity.District!=null)
                    row[4] = entity.District.DistrictName;
            }
            row[5] = reason;
            row[6] = suggestion;
            _dtResult.Rows.Add(row);
        }

        protected float? GetCellValue(object objCellValue)
        {
            // Null and empty text both mean no value, and any text float.TryParse rejects under
            // the current culture also yields null, so callers simply skip such cells. Example:
            // "12.5" gives 12.5f, "n/a" gives null.
            if (objCellValue == null || objCellValue.ToString() == string.Empty)
            {
                return null;
            }

            float result = 0f;
            if (float.TryParse(objCellValue.ToString(), out result))
            {
                return result;
            }
            else
                return null;
        }

        protected void AddTrafficBalanceResult(string oid)
        {
            AddAnalysisResult(oid, "话务不均衡", "话务均衡");
        }

        public abstract MDataTable DoAnalysisFlow();

        protected void AddCELackResult(string oid)
        {
            AddAnalysisResult(oid, "CE不足", "需要扩容");
        }

        protected void AddHighTrafficResult(string oid)
        {
            AddAnalysisResult(oid, "话务量高", "可能信道板出现故障，请检查");
        }

        protected void AddForwordPowerResult(string oid)
        {
            AddAnalysisResult(oid, "前向功率不足", "调整功控参数");
        }

        protected void AddLackWalshCodeResult(string oid)
        {
            AddAnalysisResult(oid, "WashCode不做", "查看WashCode配置是否合理");
        }

        private List<string> GetAdjSectors(string sectorOid, string btsOid)
        {
            string strFilter = @"related_bts='{0}'";
            strFilter = string.Format(strFilter, btsOid);
            MDataTable dtSector = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetSectorList( strFilter);
            List<string> result = new List<string>();
            foreach (DataRow row in dtSector.Rows)
            {
                if (row["oid"].ToString() != sectorOid)
                {
                    result.Add(row["oid"].ToString());
                }
            }
            return result;
        }

        private DataTable GetAdjTraffic(string fieldId)
        {
            JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
            string tmpTable = "tmpSectors";
            // The name actually returned is kept and used both in the query and in the cleanup;
            // the finally block drops that table even when the query throws.
            tmpTable = AdoNetHelper.Instance.SaveMiddleTempTable(_oidsInFilter, "oid", tmpTable);
            try
            {
                // AlysTime is written into the where clause through its string form, so its field
                // names are pointed at alias b, the counter table, before the query text is built.
                _KPITime.HourField = "b.s_hour";
                _KPITime.StartField = _KPITime.EndField = "b.start_time";
                // Only the first city in the filter is used, both for the sector join and for the
                // counter table.
                int cityID = (int)_objFilter.CityID[0];
                PlatPmCounterDef fieldDef = PlatPmCounterDef.GetById(fieldId);
                StringBuilder bld = new StringBuilder(100);
                bld.AppendFormat("select e.related_sector, e.tgt_related_sector, avg(b.{0}) as tt",
                    fieldDef.FieldName);
                bld.AppendFormat(" from {0} b,"
                    ,fieldDef.TableName+"_3");
                // Subquery e pairs each filtered sector a with every sector c that has the same
                // related_bts. The sector itself is included, since d and c can be the same row.
                bld.AppendFormat(@"(select distinct a.oid as related_sector, c.oid as tgt_related_sector from ne_sector_c c,
               ne_sector_c d,{0} a where a.oid = d.oid and d.related_bts = c.related_bts and d.city_id = {1} and c.city_id = {1}) e",
                   tmpTable, cityID);
                bld.Append(" where b.related_sector = e.tgt_related_sector ");
                bld.AppendFormat(" and b.city_id = {0}", cityID);
                bld.AppendFormat(" and {0}",_KPITime);
                // Grouping gives one average per sector and neighbour pair. Ordering by
                // related_sector is what lets AnalysisAdjTraffic split rows into groups by
                // watching for a change in column 0.
                bld.Append(" group by e.related_sector, e.tgt_related_sector");
                bld.Append(" order by e.related_sector, e.tgt_related_sector");
                DataTable dt = new DataTable();
                JobProgressListener.ReportWorkProgress("正在获取邻区的话务量");
                AdoNetHelper.Instance.Fill(bld.ToString(), dt);
                return dt;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTable);
            }
        }

        protected void AnalysisAdjTraffic(string fieldId)
        {
            DataTable dtTmp = GetAdjTraffic(fieldId);
            JobProgressListener.ReportWorkProgress("正在获取邻区的话务量");
            List<double> datas = new List<double>(20);
            string currGroupOid = string.Empty;
            int rowCount = dtTmp.Rows.Count;
            float cnt = 0.0f;
            foreach (DataRow row in dtTmp.Rows)
            {
                if (row[0].ToString() != currGroupOid)
                {
                    // On the first row this flushes an empty list with an empty oid, which
                    // DealGroupData ignores because the list has no items.
                    DealGroupData(datas, currGroupOid);
                    datas.Clear();
                    currGroupOid = row[0].ToString();
                }
                // Null or unparsable averages are left out of the spread; a group whose averages
                // are all missing produces no result.
                var cellVal = GetCellValue(row[2]);
                if (cellVal.HasValue)
                    datas.Add((double)cellVal);
                cnt++;
                // Reports every 100 rows. cnt is a float, so cnt / rowCount is a fractional share:
                // 300 of 1200 rows prints 25.00%.
                if (cnt % 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress("已分析话单" + string.Format("{0:0.00%}", cnt / rowCount));
                }
            }
            // Flushes the last sector's group, since no following row triggers it; with no rows at
            // all this receives an empty list and does nothing.
            DealGroupData(datas, currGroupOid);
        }

        private void DealGroupData(List<double> vars, string groupOid)
        {
            if (vars.Count > 0)
            {
                // ToArray hands GetVariance a copy, which matters because GetVariance overwrites
                // the array it receives.
                double var = GetVariance(vars.ToArray());
                // The compared value is the standard deviation from GetVariance; averages 2 and 4
                // give 1, flagged only if the threshold is below 1.
                if (var > _config.TrafficEquilibriumThreshold)
                {
                    AddTrafficBalanceResult(groupOid);
                }
            }
        }

        /// <summary>
        /// 求vars的标准差
        /// </summary>
        protected double GetVariance(double[] vars)
        {
            // Two passes: first the mean, then each element is replaced in place by its squared
            // deviation, and the result is the square root of the mean of those squares. Example:
            // {2, 4} has mean 3, becomes {1, 1}, whose mean is 1, result 1. An empty array gives
            // 0.
            double ave = GetAverage(vars);
            for (int i = 0; i < vars.Length; i++)
            {
                vars[i] = Math.Pow(vars[i] - ave, 2);
            }
            return Math.Pow(GetAverage(vars), 0.5);
        }

        /// <summary>
        /// 求平均数
        /// </summary>
        private double GetAverage(double[] vars)
        {
            // Guarding empty input keeps the division below from producing NaN (0 divided by 0);
            // callers get 0 instead.
            if (vars == null || vars.Length == 0)
                return 0;
            double sum = 0;
            foreach (double var in vars)
            {
                sum += var;
            }
            return sum / vars.Length;
        }

        private void GetOidsFromObjFilter()
        {
            // Runs in the constructor so _oidsInFilter is filled before any subclass calls
            // AnalysisAdjTraffic; an oid cell that is not a string is stored as null.
            MDataTable dt = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.FindSectors(_objFilter);
            _oidsInFilter =new string[dt.Rows.Count];
            int i = 0;
            foreach (DataRow row in dt.Rows)
            {
                _oidsInFilter[i++] = row["oid"] as string;
            }
        }
    }
}
