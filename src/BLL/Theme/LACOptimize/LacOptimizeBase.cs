/*
 * Computes a theoretical LAC size from paging-channel capacity, compares each live LAC's sector
 * count with that size, and builds a per-sector RegDensity report. CalcLacSize runs a fixed
 * pipeline over the shared _InputParms dictionary: built-in defaults, then user overrides, then
 * four values read through vendor-specific abstract methods, then formula-derived values, and
 * finally four capacity ratios written into _OutputParms. Field and table names come from the
 * configuration mapping returned by GetConfigFields for a module name and the instance's vendor.
 * Each SQL helper resolves a field definition by id and filters on the instance's city. Every
 * stage reports its progress text to JobProgressListener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;


using RNOP.UIDS.CDMA.DAL;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.DataQuery;

using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;


using RNOP.UIDS.Share.Model;

using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;

using Ralvitor.RNOP.Common.Jobs;
using System.Data.SqlClient;
using System.Data.Common;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.Theme.LACOptimize
{
    /// <summary>
    /// Subclasses supply the vendor-specific reads. The shared state in _InputParms and
    /// _OutputParms makes an instance unsuitable for concurrent CalcLacSize calls.
    /// </summary>
    public abstract class LacOptimizeBase : ILacOptimize
    {

        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // Nothing is cached here, so until a listener is assigned, every read asks the
                // service locator again.
                return _progressListener ?? RNOP.Framework.ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }
        /// <summary>
        /// The vendor id selects which configuration rows GetConfigFields returns, and the city id
        /// is inlined into every SQL statement built here.
        /// </summary>
        protected int _vendorId;
        protected int _cityId;
        
        
        /// <summary>
        /// Both dictionaries stay null until CalcLacSize runs. Each run replaces them with new
        /// instances, so a dictionary returned by an earlier run is not changed by a later one.
        /// </summary>
        protected Dictionary<string, double> _InputParms = null;
        protected Dictionary<string, double> _OutputParms = null;
 
        public LacOptimizeBase(int vendorId,int cityId)
        {
            _vendorId = vendorId;
            _cityId = cityId;
        }
        #region 抽象方法
        /// <summary>
        /// QueryDBForInputParms calls these with the LACSize_Perf mapping and the analysis date,
        /// and each result overwrites the matching input key, taking precedence over any
        /// user-configured value for that key.
        /// </summary>
        protected abstract double GetTrafficCount(Dictionary<string, string> configFields, DateTime dt);
        protected abstract double GetPagingChennelRate(Dictionary<string, string> configFields, DateTime dt);
        protected abstract double GetMaxSlotCycleIndex(Dictionary<string, string> configFields, DateTime dt);
        protected abstract double GetResendTimes(Dictionary<string, string> configFields, DateTime dt);

        /// <summary>
        /// The public CheckConsistentWithRegZone(DateTime) resolves both definitions from the
        /// configuration and then delegates here.
        /// </summary>
        protected abstract MDataTable CheckConsistentWithRegZone(PlatParaAttrDef defLac, PlatParaAttrDef defRegZone, DateTime dataTime);
        
        #endregion
        /// <summary>
        /// Builds a map from each configured Content to its Alias for this vendor and module.
        /// </summary>
        protected Dictionary<string, string> GetConfigFields(string moduleName)
        {
            IList<CdlCfgAlysData> cfgDatas = CdlCfgAlysData.GetCdlCfgAlysDataList(moduleName,
                    _vendorId, null, null, null, null);
            Dictionary<string, string> cfgDict = new Dictionary<string, string>(cfgDatas.Count);
            foreach (CdlCfgAlysData d in cfgDatas)
            {
                // Dictionary.Add throws ArgumentException if two rows share the same Content, so
                // the mapping must have unique Content per module and vendor.
                cfgDict.Add(d.Content, d.Alias);
            }
            return cfgDict;
        }

        /// <summary>
        /// Saves the filtered sectors into a middle temp table keyed on the oid column and returns
        /// the string that SaveMiddleTempTable gives back.
        /// </summary>
        private string CreateTempTable(ObjFilter filter)
        {
            JobProgressListener.ReportWorkProgress("查询过滤条件中的Sector集合");
            MDataTable sectors = SectorData.FindSectors(filter);
            JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
            return AdoNetHelper.Instance.SaveMiddleTempTable(sectors, "oid");
        }

        private string[] GetOidsFromObjFilter(ObjFilter filter)
        {
            MDataTable sectors = SectorData.FindSectors(filter);
            string[] oids = new string[sectors.Rows.Count];
            int index = 0;
            foreach (DataRow d in sectors.Rows)
            {
                // Because of the `as` cast, a non-string oid value leaves null in its slot instead
                // of throwing.
                oids[index++] = d["oid"] as string;
            }
            return oids;
        }
        /// <summary>
        /// 获得RegDensity数据
        /// </summary>
        /// <returns>CGI、CGI名称、所属BTS、所属BSC四列 + 按时间相关和BSC相关分组的字段之和，KPI名称便为字段名</returns>
        public MDataTable GetRegDensity(ObjFilter filter, AlysTime timeRange)
        {
            JobProgressListener.ReportWorkProgress("获取配置参数");
            // The loop keeps the last pair, but the count check below rejects anything except
            // exactly one entry. An empty mapping also throws, because fieldID and alias would
            // stay empty.
            Dictionary<string, string> cfgDict = GetConfigFields("RegDensity"); //应该只有一个
            string fieldID = string.Empty;
            string alias = string.Empty;
            foreach (KeyValuePair<string, string> kv in cfgDict)
            {
                fieldID = kv.Key;
                alias = kv.Value;
            }
            if (cfgDict.Count != 1)
            {
                throw new Exception("GetRegDensity在参数表cdl_cfg_alysdata中有且只有一个，请检查配置是否正确");
            }
            JobProgressListener.ReportWorkProgress("准备查询条件");
            PmQuery query = new PmQuery(new String[] {"related_sector"});
            List<DataQueryColumn> columns = new List<DataQueryColumn>(4);
            DBFunction regDensityFun = new DBFunction("sum", false);
            // The city comes from the first entry of the filter here, not from the city id given
            // to the constructor.
            int cityId =(int)filter.CityID[0];
            columns.Add(new DataQueryColumn("related_sector"));
            // A constant empty column reserves the name slot; the row loop below fills it with the
            // sector's name.
            columns.Add(new DataQueryColumn("''", "lc_name")); //常数空串
            columns.Add(new DataQueryColumn("related_bts"));
            columns.Add(new DataQueryColumn("related_bsc"));
            // The configured alias and field id go into an aggregated sum column. Grouping by the
            // other three columns gives one summed value per sector, BTS and BSC.
            columns.Add(new DataQueryColumn(alias, fieldID, regDensityFun, true));
            List<DataQueryFilter> filters = new List<DataQueryFilter>(3);
            filters.Add(new DataQueryFilter(
                "start_time", timeRange));
            filters.Add(new DataQueryFilter("city_id", cityId));
            string[] oids = GetOidsFromObjFilter(filter);
            // Restricts rows to the sector oids resolved from the filter, so only sectors matched
            // by FindSectors appear.
            filters.Add(new DataQueryFilter("related_sector", oids));//兼容OB小区
            JobProgressListener.ReportWorkProgress("正在读取数据");
            MDataTable dtResult = query.GetResult(columns.ToArray(), filters.ToArray());
            dtResult.Columns[0].Caption = "小区OID";
            dtResult.Columns[1].Caption = "小区名称";
            dtResult.Columns[2].Caption = "所属BTS";
            dtResult.Columns[3].Caption = "所属BSC";
            CSector oSector;
            CBts oBts;
            CBsc oBsc;
            // Replaces the ids in the first four columns with display names. If a lookup fails,
            // the rest of that row is skipped and it keeps its raw ids (for example, a missing BTS
            // leaves both the BTS and BSC ids).
            foreach (DataRow d in dtResult.Rows)
            {
                oSector = CSector.GetById(d[0].ToString());
                if (oSector == null)
                {
                    continue;
                }
                d[1] = oSector.LcName;
                // The BTS is taken from the sector object, but the BSC below is looked up from the
                // row's own related_bsc value.
                oBts = CBts.GetById(oSector.RelatedBts);
                if (oBts == null)
                {
                    continue;
                }
                d[2] = oBts.LcName;
                oBsc = CBsc.GetById(d[3].ToString());
                if (oBsc == null)
                {
                    continue;
                }
                d[3] = oBsc.LcName;
            }
            return dtResult;
        }

        /// <summary>
        /// Seeds every key the formulas and output read, with default values. Many entries, such as
        /// 时隙周期, CCLM, NLM and the GPM occupancies, are overwritten later by FillFormulaParms, so
        /// their defaults matter only as placeholders.
        /// </summary>
        private void InitParmsList()
        {
            _InputParms = new Dictionary<string, double>(50);
            _InputParms.Add("寻呼信道速率", 9600);      //CMD=600H时，寻呼信道速率为9600bps，CMD=400H时，寻呼信道速率为4800bps
            //寻呼信道速率 和cmd的值有关
            _InputParms.Add("寻呼信道留用裕量", 0.1);
            _InputParms.Add("寻呼信道的实际可利用速率", 8640);
            _InputParms.Add("每载频扇区承载的话务量", 30);
            _InputParms.Add("每用户爱尔兰（话务模型）", 0.02);
            _InputParms.Add("平均每次呼叫的持续（占用）时长", 60);
            _InputParms.Add("每载频扇区用户数目", 1500);
            _InputParms.Add("被叫比例", 0.35);
            _InputParms.Add("阻塞率", 0.02);
            _InputParms.Add("每用户忙时收到的寻呼数", 0.00011);
            _InputParms.Add("每载频扇区的寻呼信道数", 1);      //每PDSN设备范围内的寻呼信道数目
            _InputParms.Add("共用寻呼信道的载频数", 1);
            _InputParms.Add("每用户寻呼数 （语音业务）", 1.5);
            _InputParms.Add("时隙周期指数", 0);     //配置定义为：SLOT_CYCLE_INDEX MSC级Msc_Polaris.INI文件中的[DeployTime]字段 MSC下发
            _InputParms.Add("时隙周期", 1.28);      //1.28*2^[SLOT_CYCLE_INDEX]   实际采用的时隙周期，一种方法取小区级最大值，另一种方法为用户可自定义需在参数报表进行展示
            _InputParms.Add("GPM平均长度", 128);
            _InputParms.Add("发送频率（有短消息）", 0.27);    //配置定义为：PAGING_RESPONSE_TIMEOUT  MSC级Msc_Polaris.INI文件中的[Paging]字段，这个定时器超时很可能是由于手机移动或者选择设置不同的时隙周期共同造成的，所以该值设置为0.27
            _InputParms.Add("发送频率（没有短消息）", 0.25);   
            _InputParms.Add("GPM的占用（有短消息）", 34.24);
            _InputParms.Add("GPM的占用（没有短消息）", 31.68);
            _InputParms.Add("小区的平均邻区个数", 12);          //配置定义为：MAX_NGHBRS_ALLOWED  
            _InputParms.Add("载频数目", 1);            //配置定义为：CountOfCarrierFrequency BSC级BSC.INI文件中的[CfgEquSize]字段 BSC下发
            _InputParms.Add("CCLM", 72);
            _InputParms.Add("NLM", 216);
            // These three are fixed sums: SPM 272, ESPM 168, APM 184. No later step recomputes
            // them, but a user override can replace them.
            _InputParms.Add("SPM", 176 + 96);
            _InputParms.Add("ESPM", 140 + 28);
            _InputParms.Add("APM", 112 + 72);
            _InputParms.Add("总体消息长度", 912);
            _InputParms.Add("发送频率", 0.78);
            _InputParms.Add("总体消息的占用", 712.5);
            _InputParms.Add("ECAM的长度", 240);
            _InputParms.Add("CAM的长度", 136);
            _InputParms.Add("OM的长度", 112);
            _InputParms.Add("系统是否采用CAM", 1);
            _InputParms.Add("ECAM/CAM和OM的重发次数", 3);    //配置定义为：AP_NUM_RETRY_ACH
            _InputParms.Add("I.发送频率", 0.5);
            _InputParms.Add("ECAM/CAM/OM的占用", 122.76);
            _InputParms.Add("短消息长度", 590);
            _InputParms.Add("短消息从MSC到BSC的发送频率", 0.02);
            _InputParms.Add("每用户寻呼数（短消息）", 1);
            _InputParms.Add("短消息走业务信道分流门限", 64);       //可配置，文档尚未没找到依据
            _InputParms.Add("（1）先寻呼定位，然后在寻呼信道上发送", 0.7);     //根据CDMA短信包流程，文档尚未没找到依据
            _InputParms.Add("（2）先寻呼定位，然后在业务信道上发送", 0.3);
            _InputParms.Add("（1）方式下对寻呼信道的占用（除GPM外）", 8.26);       //文档文件中给出，计算未找到依据
            _InputParms.Add("（2）方式下对寻呼信道的占用（除GPM外）", 4.46);
            _InputParms.Add("*所有短消息都走寻呼信道时，对寻呼信道的占用（除GPM外）", 11.8);
            _InputParms.Add("*所有短消息都走业务信道时，对寻呼信道的占用（除GPM外）", 14.88);
            _InputParms.Add("短GPM长度", 50 + 12 + 10);
            _InputParms.Add("J.发送频率", 12.5);
            _InputParms.Add("短GPM的占用", 900);
            _InputParms.Add("SCI比特的占用", 100);
        }

        /// <summary>
        /// 查询数据库获取输入参数
        /// </summary>

        private void QueryDBForInputParms(DateTime dt)
        {
            // The LACSize_Perf mapping is passed unchanged to all four vendor readers, and each
            // one picks its own field ids from it.
            Dictionary<string, string> cfgDict = GetConfigFields("LACSize_Perf");

            JobProgressListener.ReportWorkProgress("查询寻呼信道速率");
            _InputParms["寻呼信道速率"] = GetPagingChennelRate(cfgDict, dt);
           
            JobProgressListener.ReportWorkProgress("查询时隙周期指数");
            _InputParms["时隙周期指数"] = GetMaxSlotCycleIndex(cfgDict, dt);
            
            JobProgressListener.ReportWorkProgress("查询每载频扇区承载的话务量");
            _InputParms["每载频扇区承载的话务量"] = GetTrafficCount(cfgDict, dt);
            
            JobProgressListener.ReportWorkProgress("查询ECAM/CAM和OM的重发次数");
            _InputParms["ECAM/CAM和OM的重发次数"] = GetResendTimes(cfgDict, dt);
        }
        

        /// <summary>
        /// Returns the city's average, over sectors, of each sector's maximum of the counter on the
        /// given day, rounded to 4 places. It reads from the counter's table with the _3 suffix.
        /// </summary>
        protected double? GetTrafficCount(string fieldID, DateTime dt)
        {
            
            PlatPmCounterDef attrDef = PlatPmCounterDef.GetById(fieldID);
            StringBuilder sqlBuilder = new StringBuilder(100);
            // The time range covers only the day dt with the values 8, 9, 10, 11, 20, 21 and 22.
            // Its hour filter uses s_hour and its date filter uses start_time.
            AlysTime timeRange = new AlysTime(dt, dt, 8, 9, 10, 11, 20, 21, 22);
            timeRange.HourField = "s_hour";
            timeRange.StartField = timeRange.EndField = "start_time";
            sqlBuilder.AppendFormat("select  Round(avg(maxval),4) from (select max({0}) as maxval from {1} where {2} and city_Id = {3} group by oid) a",
                attrDef.FieldName, attrDef.TableName + "_3", timeRange.ToString(), _cityId);
            using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sqlBuilder.ToString()))
            {
                while (reader.Read())
                {
                    double r = 0;
                    // A database NULL turns into an empty string, which fails TryParse. When the
                    // aggregate row is NULL (no matching data), the loop ends and the method
                    // returns null.
                    if (double.TryParse(reader[0].ToString(),out r)) return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads one row's value of the parameter for the city at exactly the timestamp dt. The
        /// rownum condition limits the query to the first row.
        /// </summary>
        protected double? GetPagingChennelRate(string paraId, DateTime dt)
        {
            PlatParaAttrDef attrDef = PlatParaAttrDef.GetById(paraId);
            StringBuilder sqlBuilder = new StringBuilder(100);
            sqlBuilder.AppendFormat("select {0} from {1} where time_stamp={2} and city_id={3} and rownum<=1",
                attrDef.FieldName, attrDef.TableName, AdoNetHelper.Instance.GetDateExpression(dt), _cityId);
            using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sqlBuilder.ToString()))
            {
                while (reader.Read())
                {
                    double r = 0;
                    if (double.TryParse(reader[0].ToString(), out r)) return r;
                }
            }
            return null;
        }

        protected double? GetMaxSlotCycleIndex(string paraId, DateTime dt)
        {
            PlatParaAttrDef attrDef = PlatParaAttrDef.GetById(paraId);
            StringBuilder sqlBuilder = new StringBuilder(100);
            // Same shape as the traffic query, but it uses a snapshot at time_stamp instead of an
            // hour range: the average of per-oid maxima, rounded to 3 places.
            sqlBuilder.AppendFormat("select round(avg(maxval),3) from (select max({0}) as maxval from {1} where time_stamp={2} and city_Id = {3} group by oid) a",
                attrDef.FieldName, attrDef.TableName, AdoNetHelper.Instance.GetDateExpression(dt), _cityId);
            using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sqlBuilder.ToString()))
            {
                while (reader.Read())
                {
                    double r = 0;
                    if (double.TryParse(reader[0].ToString(), out r)) return r;
                }
            }
            return null;
        }

        protected double? GetResendTimes(string paraId, DateTime dt)
        {
            PlatParaAttrDef attrDef = PlatParaAttrDef.GetById(paraId);
            StringBuilder sqlBuilder = new StringBuilder(100);
            // This takes a plain average over all of the city's rows at the timestamp, rounded to
            // 4 places, with no grouping by oid.
            sqlBuilder.AppendFormat("select round(avg({0}),4) as maxval from {1} where time_stamp={2} and city_Id = {3} ",
                attrDef.FieldName, attrDef.TableName, AdoNetHelper.Instance.GetDateExpression(dt), _cityId);
            using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sqlBuilder.ToString()))
            {
                while (reader.Read())
                {
                    double r = 0;
                    if (double.TryParse(reader[0].ToString(), out r)) return r;
                }
            }
            return null;

        }

        /// <summary>
        /// 填充计算参数
        /// </summary>
        private void FillFormulaParms()
        {
            // All formulas below read the final inputs, so they must run after the user and
            // database values are in. Example: 9600 * (1 - 0.1) = 8640.
            _InputParms["寻呼信道的实际可利用速率"] = _InputParms["寻呼信道速率"] * (1-_InputParms["寻呼信道留用裕量"]);
            // Busy-hour pages per user = traffic / call duration * (called share - blocking) /
            // users. With the defaults, 30 / 60 * 0.33 / 1500 = 0.00011.
            _InputParms["每用户忙时收到的寻呼数"] = _InputParms["每载频扇区承载的话务量"] * (1 / _InputParms["平均每次呼叫的持续（占用）时长"]) * (_InputParms["被叫比例"] - _InputParms["阻塞率"]) * (1 / _InputParms["每载频扇区用户数目"]);
            // An index of 0 gives 1.28 and an index of 1 gives 2.56. A fractional index from the
            // averaged query gives a value between these powers.
            _InputParms["时隙周期"] = 1.28 * Math.Pow(2, _InputParms["时隙周期指数"]);
            // This is the voice paging rate plus the SMS rate. With the defaults, 0.2475 + 0.02 *
            // 1 = 0.2675, so the GPM occupancy with SMS is 128 * 0.2675 = 34.24.
            _InputParms["发送频率(有短消息)"] = _InputParms["共用寻呼信道的载频数"] * (_InputParms["每用户忙时收到的寻呼数"] * _InputParms["每载频扇区用户数目"] * _InputParms["每用户寻呼数 （语音业务）"] + _InputParms["短消息从MSC到BSC的发送频率"] * _InputParms["每用户寻呼数（短消息）"]) / _InputParms["每载频扇区的寻呼信道数"];
            // With the defaults, 1 * 0.00011 * 1500 * 1.5 / 1 = 0.2475, so the GPM occupancy
            // without SMS below is 128 * 0.2475 = 31.68.
            _InputParms["发送频率（没有短消息）"] = _InputParms["共用寻呼信道的载频数"] * _InputParms["每用户忙时收到的寻呼数"] * _InputParms["每载频扇区用户数目"] * _InputParms["每用户寻呼数 （语音业务）"] / _InputParms["每载频扇区的寻呼信道数"];

            _InputParms["GPM的占用（有短消息）"] = _InputParms["GPM平均长度"] * _InputParms["发送频率(有短消息)"];
            _InputParms["GPM的占用（没有短消息）"] = _InputParms["GPM平均长度"] * _InputParms["发送频率（没有短消息）"];
            // With one carrier, 61 + 11 - 7 = 65. With 12 neighbours, NLM = 61 + 144 - 7 = 198, so
            // the total below is 65 + 198 + 272 + 168 + 184 = 887.
            _InputParms["CCLM"] = 61 + 11 * _InputParms["载频数目"] - 7;
            _InputParms["NLM"] = 61 + 12 * _InputParms["小区的平均邻区个数"] - 7;
            _InputParms["总体消息长度"] = _InputParms["CCLM"] + _InputParms["NLM"] + _InputParms["SPM"] + _InputParms["ESPM"] + _InputParms["APM"];
            // Overhead messages are sent once per slot cycle, so 1 / 1.28 = 0.78125 per second,
            // and the total occupancy is 887 * 0.78125 ≈ 692.97.
            _InputParms["发送频率"] = 1 / _InputParms["时隙周期"];
            _InputParms["总体消息的占用"] = _InputParms["总体消息长度"] * _InputParms["发送频率"];
            // With the defaults, 3 * 1500 * 0.00011 = 0.495, so the ECAM/CAM/OM occupancy is 0.495
            // * (136 + 112) = 122.76. ECAM's length is not used here.
            _InputParms["I.发送频率"] = _InputParms["ECAM/CAM和OM的重发次数"] * _InputParms["每载频扇区用户数目"] * _InputParms["每用户忙时收到的寻呼数"] * _InputParms["共用寻呼信道的载频数"] / _InputParms["每载频扇区的寻呼信道数"];
            _InputParms["ECAM/CAM/OM的占用"] = _InputParms["I.发送频率"] * (_InputParms["CAM的长度"] + _InputParms["OM的长度"]);
            // With the defaults, 72 * 12.5 = 900.
            _InputParms["短GPM的占用"] = 1 * _InputParms["短GPM长度"] * _InputParms["J.发送频率"];
        }

        /// <summary>
        /// 填充用户配置参数
        /// </summary>
        private void FillUserConfigParms(LacSizeConfig objConfig)
        {
            // User values overwrite the defaults and may add new keys. The database reads and
            // formulas run afterwards, so any of their keys set here are replaced.
            foreach (KeyValuePair<string,double> d in objConfig.ConfigDict)
            {
                _InputParms[d.Key] = d.Value;
            }
        }

        private void CalcLacSizeForOutput()
        {
            _OutputParms = new Dictionary<string, double>(4);
            double tmpVal = 0;
            // The numerator is the paging capacity left after the fixed overheads. With the
            // defaults, 8640 - 692.97 - 122.76 - 900 - 100 ≈ 6824.27, and 6824.27 / 31.68 ≈ 215.41
            // rounds to 215.
            tmpVal = (_InputParms["寻呼信道的实际可利用速率"] - _InputParms["总体消息的占用"] - _InputParms["ECAM/CAM/OM的占用"] - _InputParms["短GPM的占用"] - _InputParms["SCI比特的占用"]) / _InputParms["GPM的占用（没有短消息）"];
            // Banker's rounding sends exact halves to the even integer, so 2.5 becomes 2 and 3.5
            // becomes 4. A negative numerator gives a negative result.
            tmpVal = Math.Round(tmpVal,0,MidpointRounding.ToEven);
            _OutputParms.Add("（1）不存在短消息业务时", tmpVal);

            // The remaining capacity is divided by the per-user occupancy, which here includes
            // both SMS delivery modes. With the defaults, 6824.27 / 46.96 gives 145, case three
            // gives 148 (divisor 46.04), and case four gives 139 (divisor 49.12).
            tmpVal = (_InputParms["寻呼信道的实际可利用速率"] - _InputParms["总体消息的占用"] - _InputParms["ECAM/CAM/OM的占用"] - _InputParms["短GPM的占用"] - _InputParms["SCI比特的占用"]) / (_InputParms["GPM的占用（有短消息）"] + _InputParms["（1）方式下对寻呼信道的占用（除GPM外）"] + _InputParms["（2）方式下对寻呼信道的占用（除GPM外）"]);
            tmpVal = Math.Round(tmpVal, 0, MidpointRounding.ToEven);
            _OutputParms.Add("（2）有短消息业务时，同时存在两种发送方式 ", tmpVal);

            tmpVal = (_InputParms["寻呼信道的实际可利用速率"] - _InputParms["总体消息的占用"] - _InputParms["ECAM/CAM/OM的占用"] - _InputParms["短GPM的占用"] - _InputParms["SCI比特的占用"]) / (_InputParms["GPM的占用（有短消息）"] + _InputParms["*所有短消息都走寻呼信道时，对寻呼信道的占用（除GPM外）"]);
            tmpVal = Math.Round(tmpVal, 0, MidpointRounding.ToEven);
            _OutputParms.Add("（3）有短消息业务时，所有短消息全走寻呼信道", tmpVal);

            tmpVal = (_InputParms["寻呼信道的实际可利用速率"] - _InputParms["总体消息的占用"] - _InputParms["ECAM/CAM/OM的占用"] - _InputParms["短GPM的占用"] - _InputParms["SCI比特的占用"]) / (_InputParms["GPM的占用（有短消息）"] + _InputParms["*所有短消息都走业务信道时，对寻呼信道的占用（除GPM外）"]);  
            tmpVal = Math.Round(tmpVal, 0, MidpointRounding.ToEven);
            _OutputParms.Add("（4）有短消息业务时，所有短消息全走业务信道", tmpVal);
        }

        /// <summary>
        /// The order matters: defaults first, then user overrides, then database values, then
        /// formulas. A user value for a queried or derived key therefore never reaches the output.
        /// The returned dictionary is the same object as _OutputParms.
        /// </summary>
        public Dictionary<string, double> CalcLacSize(LacSizeConfig objConfig,DateTime dt)
        {
            JobProgressListener.ReportWorkProgress("初始化计算参数列表");
            InitParmsList();
            
            JobProgressListener.ReportWorkProgress("填充用户配置参数");
            FillUserConfigParms(objConfig);

            JobProgressListener.ReportWorkProgress("填充查询参数");
            QueryDBForInputParms(dt);

            JobProgressListener.ReportWorkProgress("填充按表达式计算参数");
            FillFormulaParms();
            
            JobProgressListener.ReportWorkProgress("计算最终Lac大小");
            CalcLacSizeForOutput();
            return _OutputParms;
        }

        /// <summary>
        /// The two sizes arrive as the lower and upper theoretical bounds, for example results (4)
        /// and (3) of CalcLacSize. Each is widened by 10 before comparing.
        /// </summary>
        public MDataTable CompareLacWithCurNetLac(double standardLacSize4, double standardLacSize3,DateTime dt)
        {
            MDataTable dtResult = new MDataTable("现网LAC大小调整建议");
            dtResult.Columns.Add("LACID", typeof(string));
            dtResult.Columns.Add("LACSize", typeof(int));
            dtResult.Columns.Add("ReasonableLACSize", typeof(string));
            dtResult.Columns.Add("CheckResult", typeof(string));
            dtResult.Columns.Add("Suggestion", typeof(string));
            dtResult.Columns[0].Caption = "LAC编号";
            dtResult.Columns[1].Caption = "LAC大小";
            dtResult.Columns[2].Caption = "LAC大小理论范围";
            dtResult.Columns[3].Caption = "比较结果";
            dtResult.Columns[4].Caption = "调整建议";
            
            // For example, 139 and 148 become the range 129 to 158. Indexing the mapping with
            // LACID below throws KeyNotFoundException if CheckLacSize has no LACID entry.
            double offset = 10;//容错偏移量
            standardLacSize3 += offset;
            standardLacSize4 -= offset;
            
            PlatParaAttrDef attrDef = PlatParaAttrDef.GetById(GetConfigFields("CheckLacSize")["LACID"]);
            StringBuilder sqlBuilder = new StringBuilder(100);
            // A LAC's size is the number of parameter rows sharing its id for the city at that
            // timestamp.
            sqlBuilder.AppendFormat("select {0} as LacId, count(*) as lacSize from {1} where city_id = {2} and time_stamp={3} group by {0}",
                attrDef.FieldName, attrDef.TableName, _cityId, AdoNetHelper.Instance.GetDateExpression(dt));
            JobProgressListener.ReportWorkProgress("正在检查");
            using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sqlBuilder.ToString()))
            {
                while(reader.Read())
                {
                    // A non-string LAC id becomes null. A count that double.Parse cannot read
                    // throws and aborts the whole check.
                    JudgeEveryLacSize(dtResult, standardLacSize4, standardLacSize3,
                        reader[0] as string, double.Parse(reader[1].ToString()));
                }
            }
            return dtResult;
        }

        private void JudgeEveryLacSize(MDataTable dtResult, double standardLacSize4, double standardLacSize3,
            string LacID, double currentLacSize)
        {
            // The range text shows the widened bounds. Sizes equal to either bound, or between
            // them, add no row, so the table lists only LACs that are out of range.
            string estimateString = string.Format("{0}~{1}", standardLacSize4, standardLacSize3);
            if (currentLacSize < standardLacSize4)
            {
                dtResult.Rows.Add(LacID, currentLacSize, estimateString, "LAC偏小", "建议扩大当前LAC");
            }
            else if (currentLacSize > standardLacSize3)
            {
                dtResult.Rows.Add(LacID, currentLacSize, estimateString, "LAC偏大", "建议减小当前LAC");
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException if the CheckLacSize mapping lacks LACID or the LacRegZone
        /// mapping lacks RegZone.
        /// </summary>
        public MDataTable CheckConsistentWithRegZone(DateTime dataTime)
        {
            PlatParaAttrDef defLac = PlatParaAttrDef.GetById(
                GetConfigFields("CheckLacSize")["LACID"]);
            PlatParaAttrDef defRegZone = PlatParaAttrDef.GetById(
                GetConfigFields("LacRegZone")["RegZone"]);
            return CheckConsistentWithRegZone(defLac, defRegZone, dataTime);
        }
    }
}
