/*
 * Base for vendor-specific weak-coverage analysis on call records. DoAnalysis runs a fixed
 * sequence: build the empty result table, load the vendor's field aliases, query records for the
 * filtered sectors and analysis time, then count all records and matching records per initial
 * sector. The subclass's IsHaveWeakOvered decides each match. Sectors whose match ratio exceeds
 * ShowWeakOverThreshold become result rows. The alias map is shared state: GetValue and
 * GetFloatValue resolve field names through it, and the query selects its values as counters.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.BaseData;
using System.Data;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.WeakOver
{
    /// <summary>
    /// 不同厂商的弱覆盖分析的父类
    /// </summary>
    public abstract class WeakOverAnalysisOnVendor : IWorkComponent
    {
        #region Declaration
        //中间过程中计算数据的过程
        internal class CaclStorage
        {
            /// <summary>
            /// Total records seen for the sector; an entry is created only by a record that then
            /// increments it, so it is never zero.
            /// </summary>
            public int CdlCount;
            /// <summary>
            /// Records for which IsHaveWeakOvered returned true.
            /// </summary>
            public int MeetCount;
        }
        private IJobProgressListener _progressListener;
        /// <summary>
        /// 防御性编程和测试时使用
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // When no listener was set, one is fetched from the service locator on every
                // access.
                return _progressListener ?? RNOP.Framework.ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }

        protected ObjFilter _filter;

        protected AlysTime _time;

        protected int _vendorId;
        protected int _versionID;
        /// <summary>
        /// 从话单读取下来的数据
        /// </summary>
        private MDataTable dtCdlResult;
        /// <summary>
        /// 分析检查出有弱覆盖问题的数据
        /// </summary>
        private MDataTable _dtCheckResult;

        /// <summary>
        /// Keys are the field names subclasses ask for; values are the aliases used both as query
        /// counters and as column names in the returned rows.
        /// </summary>
        Dictionary<string,string> _configFields =new Dictionary<string, string>(20);
        #endregion
        public WeakOverAnalysisOnVendor(ObjFilter filter,
            AlysTime time,
            int vendorId,int versionID,WeakOverParms weakOverParms)
        { 
            _filter = filter;
            _time = time;
            _vendorId = vendorId;
            _versionID = versionID;
            parms = weakOverParms; 
        }
        /// <summary>
        /// Thresholds read by the subclass tests and by the output filter; set in the constructor.
        /// </summary>
        protected WeakOverParms parms = null;

        /// <summary>
        /// 准备分析需要的结果
        /// </summary>
        private void GetConfigFields()
        {
            JobProgressListener.ReportWorkProgress("正在获取配置字段");
            // Duplicate Content values in the configuration make Dictionary.Add throw
            // ArgumentException.
            IList<CdlCfgAlysData> cfgAlysList = CdlCfgAlysData.GetCdlCfgAlysDataList("weakoveranlysis", _vendorId, null, null, null, null);
            foreach (CdlCfgAlysData cfg in cfgAlysList)
            {
                _configFields.Add(cfg.Content, cfg.Alias);
            }
        }

        /// <summary>
        /// 查询出话单设计的数据
        /// </summary>
        private void QueryCdlData()
        {
            JobProgressListener.ReportWorkProgress("正在构造话单查询字段");
            CdlRecord cdlRecord = new CdlRecord();
            CdlQueryColumns columns = new CdlQueryColumns(_vendorId,_versionID);
            // The aliases loaded by GetConfigFields become the selected counters, so
            // GetConfigFields must run first.
            columns.AddByCounterIds(_configFields.Values);
            //加入特定的字段设计
            columns.AddCommonFields("init_sector_oid");//一定要加这个字段

            JobProgressListener.ReportWorkProgress("正在构造话单查询条件");
            CdlQueryCondition cdlCondition = new CdlQueryCondition(_vendorId,_versionID);
            cdlCondition.AddAlysTime(_time);

            // Sectors matching the filter are copied into a temporary table keyed by oid, and its
            // name is passed to the query.
            MDataTable dtSectors = SectorData.FindSectors(_filter);

            JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
            string strTempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(dtSectors, "oid");
            // The finally block drops the temporary table even when the query throws.
            try
            {
                // Only the first city in the filter is queried; an empty CityID list throws here.
                int cityId = (int)_filter.CityID[0];
                JobProgressListener.ReportWorkProgress("开始查询并获取数据");
                ICdlQuery cdlQuery = RNOP.Framework.ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = JobProgressListener;
                dtCdlResult = cdlQuery.Query(cityId, columns, cdlCondition, strTempTableName, "init_sector_oid");
            }
            finally
            {
                JobProgressListener.ReportWorkProgress("删除中间临时表");
                AdoNetHelper.Instance.DeleteMiddleTempTable(strTempTableName);
            }
        }

        private void InitResultDataTable()
        {
            JobProgressListener.ReportWorkProgress("正在初始化查询结果容器");
            _dtCheckResult = new MDataTable("弱覆盖分析结果");
            // Column order matters because AnalysisCdlData writes cells by index 0 to 7.
            _dtCheckResult.Columns.Add("SectorOid", typeof(string));
            _dtCheckResult.Columns.Add("sectorName", typeof(string));
            _dtCheckResult.Columns.Add("RelatedBts", typeof(string));
            _dtCheckResult.Columns.Add("RelatedBsc", typeof(string));
            _dtCheckResult.Columns.Add("District", typeof(string));
            _dtCheckResult.Columns.Add("CdlCount", typeof(int));
            _dtCheckResult.Columns.Add("MeetCount", typeof(int));
            _dtCheckResult.Columns.Add("Percent", typeof(string));
        }

        /// <summary>
        /// 分析计算话单的数据
        /// </summary>
        private void AnalysisCdlData()
        {
            // With no records the result keeps its columns and has no rows, so DoAnalysis returns
            // an empty table rather than null.
            if (dtCdlResult == null || dtCdlResult.Rows.Count == 0)
            {
                return;
            }

            JobProgressListener.ReportWorkProgress("开始分析话单数据");
            int cdlRowCount = dtCdlResult.Rows.Count;
            float cdlProgress = 0;

            //规定一个分析变量
            Dictionary<string/*sectorId*/, CaclStorage> calcData = new Dictionary<string, CaclStorage>(100);
            //判断每一行
            foreach (DataRow r in dtCdlResult.Rows)
            {
                // Records are grouped by the init_sector_oid column, which QueryCdlData always
                // requests.
                string sectorId = r["init_sector_oid"].ToString();

                CaclStorage storage = null;

                if (calcData.ContainsKey(sectorId))
                {
                    storage = calcData[sectorId];
                }
                else
                {
                    storage = new CaclStorage();
                    calcData.Add(sectorId, storage);
                }

                storage.CdlCount++;

                bool meet = IsHaveWeakOvered(r);
                if (meet)
                {
                    storage.MeetCount++;
                }

                //进度条的计算
                cdlProgress++;
                // Reports every 100 records, so 250 records give 40.00% and 80.00%. The counter is
                // a float so the division is not integer division.
                if (cdlProgress % 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress("已分析话单" + (string.Format("{0:0.00%}", cdlProgress / cdlRowCount)));
                }
            }
            
            JobProgressListener.ReportWorkProgress("正在组织输出结果");
            //合并结果
            int calcCount = calcData.Count;
            float outProgress = 0;
            foreach (KeyValuePair<string, CaclStorage> kv in calcData)
            {
                //进度条的计算
                outProgress++;
                // Reports every 50 sectors, as a share of the number of sectors.
                if (outProgress % 50 == 0)
                {
                    JobProgressListener.ReportWorkProgress("已产生结果"+(string.Format("{0:0.00%}", outProgress / calcCount)));
                }

                // Example: 3 matches in 10 records gives 0.3. A sector is kept only if the ratio
                // is strictly greater than ShowWeakOverThreshold, so 0.3 against 0.3 is dropped.
                float calcResult = (float)kv.Value.MeetCount / (float)kv.Value.CdlCount;
                if (calcResult <= parms.ShowWeakOverThreshold)
                {
                    continue;
                }

                //生成最后结果回调的数据
                CSector sc = CSector.GetById(kv.Key);
                DataRow r = _dtCheckResult.NewRow();
                r[0] = kv.Key;
                // An unknown sector keeps only its id and counts; the name, BTS, BSC and district
                // cells stay empty.
                if(sc!=null)
                {
                    r[1] = sc.LcName;
                    r[2] = sc.RelatedBts;
                    r[3] = sc.RelatedBsc;
                    District district = sc.District;
                    if (district != null)
                    {
                        r[4] = sc.District.DistrictName;
                    }
                }
                r[5] = kv.Value.CdlCount;
                r[6] = kv.Value.MeetCount;
                // Stored as text, so 0.3 becomes "30.00%".
                r[7] = calcResult.ToString("0.00%");
                _dtCheckResult.Rows.Add(r);
            }
        }

        protected object GetValue(DataRow row,string fieldName)
        {
            // Throws KeyNotFoundException for a field with no configured alias, and the row
            // indexer throws if the alias column is absent.
            return row[_configFields[fieldName]];
        }

        protected float? GetFloatValue(DataRow row, string fieldName)
        {
            float r=0;
            // A DBNull cell gives an empty string, which fails to parse, so missing values come
            // back as null; parsing uses the current culture.
            string v = GetValue(row,fieldName).ToString();
            if(float.TryParse(v,out r))
            {
                return r;
            }
            return null;
        }
        /// <summary>
        /// 执行分析的步骤,返回数据集
        /// </summary>
        public MDataTable DoAnalysis()
        {
            // Order matters: the result table exists before any early return, the aliases are
            // loaded before the query that selects them, and the query fills dtCdlResult for the
            // analysis. A second call re-adds the same aliases, and Dictionary.Add throws
            // ArgumentException.
            InitResultDataTable();
            GetConfigFields();
            QueryCdlData();
            AnalysisCdlData();
            return _dtCheckResult;
        }

        /// <summary>
        /// 判断话单的这一行是否有弱覆盖，这个是根据不同的厂家确定的
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected abstract bool IsHaveWeakOvered(DataRow row);
    }
    
}
