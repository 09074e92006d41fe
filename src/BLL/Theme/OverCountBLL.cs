/*
 * Finds overloaded network elements. It turns the threshold bands of each counter (the ColorM
 * entries of a ParaModel) into a UNION of grouped SQL subqueries, runs them through
 * OverCountAlyDAL, and reshapes the rows into one row per day and element holding the highest band
 * reached for each counter. Each subquery tags its rows with the band's position in ColorM as
 * interzoneType, so the outer max(), GetParaState and GetCName can map the highest index back to
 * that band's ColorFlag. When the combined statement is longer than MAX_SQL_LENGTH, one query per
 * counter is run instead and the rows are merged into a table with fixed columns. The weekly entry
 * point runs the daily pipeline first and then folds its rows into week ranges, keeping a band
 * only when it appears on at least VWeek days of the week.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RNOP.UIDS.BLL.Share;
using RNOP.UIDS.CDMA.DAL;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using Ralvitor.RNOP.Common;

using System.Data;
using RNOP.UIDS.Model;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.Framework;

using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.DAL.Theme;
namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// Implements IOverCountBLL and IWorkComponent. The only instance state is the progress
    /// listener and the SQL length limit, so each public method builds its SQL and result tables
    /// from its arguments alone.
    /// </summary>
    [ServiceImplementation]
    public class OverCountBLL:IOverCountBLL,IWorkComponent
    {
        /// <summary>
        /// Backing field for JobProgressListener. It stays null until the property is first read or
        /// explicitly set.
        /// </summary>
        private IJobProgressListener _progressListener;
        /// <summary>
        /// Limit in characters on the combined SQL text. Above it, the analysis drops the single
        /// UNION statement and runs per-counter queries through GetDataByPartMySql.
        /// </summary>
        private readonly int MAX_SQL_LENGTH = 10000;//sql语句最大长度
        /// <summary>
        /// Resolved from ServiceLocator on first read and cached after that. A caller may set it
        /// beforehand so that progress messages and pause/abort checks go to its own listener;
        /// every OverCountAlyDAL created here receives the same instance.
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? (_progressListener = ServiceLocator.GetInstance<IJobProgressListener>()); }
            set { _progressListener = value; }
        }
         /// <summary>
         /// Returns the overload counters a vendor can select, as a two-column table: lcName comes
         /// from each config item's ItemText and lcValue from its ItemValue, both trimmed. Only
         /// vendor 1 is handled; any other id throws before the configuration is read.
         /// </summary>
         public MDataTable GetOverloadCounters(int vendor_id)
        {
            if (vendor_id != 1)
            {
                throw new Exception("未实现该厂家的重载网元分析功能");
            }
            // The config group name is built from the vendor id, so vendor 1 reads group
            // OverloadCount_1. An empty group yields a table that has the two columns and no rows.
            IList<ModCommCfgData> list = ModCommCfgData.GetPlatParaAttrDefList("OverloadCount_" + vendor_id);
            MDataTable dt = new MDataTable();
            dt.Columns.Add("lcName", typeof(System.String));
            dt.Columns.Add("lcValue", typeof(System.String));

            DataRow row;
            foreach (ModCommCfgData data in list)
            {
                row = dt.NewRow();
                row["lcValue"] = data.ItemValue.Trim();
                row["lcName"] = data.ItemText.Trim();
                dt.Rows.Add(row);
            }
            return dt;
        }
        /// <summary>
        /// Daily analysis. The result has five fixed columns plus one column per counter in
        /// counterids (named by CounterId, captioned by LcName). It has one row per date and BSC or
        /// sector that fell into at least one band, and each counter cell holds the ColorFlag of
        /// the highest band that element reached that day.
        /// </summary>
        [JobDescription("重载网元分析")]
         public MDataTable OverloadCountAlys(int city_id, AlyDateModel alystime, string[] bscoids, string[] counterids,
                                               List<ParaModel> paraCondtions, List<string> lsSamePara)
        {
            List<PlatPmCounterDef> tableNames = new List<PlatPmCounterDef>();
            bool isHasSame = false;
            // Loads each counter definition in the given order and records whether any selected
            // counter appears in lsSamePara. The linked field names are looked up only in that
            // case, and having them switches GetSqlWhereMySql and GetSqlByLevelMySql to the
            // joined-table conditions.
            foreach (string strid in counterids)
            {
                string cstr = strid;
                PlatPmCounterDef mod = PlatPmCounterDef.GetById(cstr.Trim());
                tableNames.Add(mod);
                if (lsSamePara.Contains(cstr.Trim()))
                {
                    isHasSame = true;
                }
            }
            // Maps each lsSamePara id, as passed and untrimmed, to its FieldName. GetSqlWhereMySql
            // reads the keys MC0169260050001, MC0169260050005 and MC0161654517294 directly, so
            // when a linked counter is selected those ids must be in lsSamePara or the lookup
            // throws. A repeated id in lsSamePara makes Add throw.
            Dictionary<string, string> SameTableNames = new Dictionary<string, string>();
            if (isHasSame)
            {
                foreach (string strid in lsSamePara)
                {
                    string cstr = strid;
                    PlatPmCounterDef mod = PlatPmCounterDef.GetById(cstr.Trim());
                    SameTableNames.Add(cstr,mod.FieldName);
                }

            }
            // The whole statement is built first only so its length can be checked. If it exceeds
            // MAX_SQL_LENGTH it is discarded, and the per-counter path runs instead, returning the
            // same column set.
            string strSql = GetSqlMySql(tableNames, city_id, alystime, bscoids, paraCondtions, SameTableNames);
            MDataTable dt = new MDataTable();
            if (strSql.Length> MAX_SQL_LENGTH)
            {
                dt=GetDataByPartMySql(tableNames, city_id, alystime, bscoids, paraCondtions, SameTableNames);
            }
            else
            {
                // The DAL instance gets this class's listener, so its own progress reports and
                // abort checks reach the same job.
                dt = new OverCountAlyDAL(){JobProgressListener=JobProgressListener}.RunSql(strSql, city_id);
            }
            JobProgressListener.ReportWorkProgress("正在按天分析...");
            // Output columns are created before the empty check, so an empty query result still
            // returns the full header, including one column per selected counter.
            MDataTable dtTrans = new MDataTable();
            dtTrans.Columns.Add(AddDataColumn("date", "System.String", "日期"));
            dtTrans.Columns.Add(AddDataColumn("bsc", "System.String", "BSC"));
            dtTrans.Columns.Add(AddDataColumn("SectorOid", "System.String", "扇区OID"));
            dtTrans.Columns.Add(AddDataColumn("SectorName", "System.String", "扇区名称"));
            dtTrans.Columns.Add(AddDataColumn("Level", "System.String", "重载网元级别"));
            for (int i = 0; i < tableNames.Count; i++)
            {
                dtTrans.Columns.Add(AddDataColumn(tableNames[i].CounterId, "System.String", tableNames[i].LcName));
            }
            // Returning here also skips the completion message; the caller receives headers with
            // no rows.
            if (dt == null ||dt.Rows.Count == 0)
            {
                return dtTrans;
            }
            TranDt(dt, dtTrans, paraCondtions);
            JobProgressListener.ReportWorkProgress("分析完成");
            return dtTrans;
        }
        /// <summary>
        /// Collapses query rows into one output row per date and element. The first pass builds a
        /// distinct list: BSC-level rows (L00602) are keyed on date, oid and lc_name, and
        /// sector-level rows (L00605) on date, related BSC, sector oid and sector name; rows with
        /// any other level_id are ignored. The second pass filters the source rows for each key,
        /// lets GetParaState pick the highest band per counter, and appends the finished row to
        /// dtt.
        /// </summary>
        private void TranDt(MDataTable dt,MDataTable dtt,List<ParaModel> paraCondtions)
        {
             List<DataModelOid> lsValue = new List<DataModelOid>();
             int icount = 0;
            foreach(DataRow dr in dt.Rows)
            {
                DataModelOid mm = new DataModelOid();
                mm.date = dr["start_date"].ToString();
                mm.Level = dr["level_id"].ToString().Trim();
                // BSC-level rows take the BSC from oid and keep its name in lcName; the sector
                // fields of the model are not assigned on this path.
                if (dr["level_id"].ToString().Trim() == "L00602")
                {
                    mm.bsc = dr["oid"].ToString().Trim();
                    //bsc重载
                    mm.lcName = dr["lc_name"].ToString().Trim();
                    // The duplicate check scans lsValue linearly, so this pass grows quadratically
                    // with the number of distinct date and element pairs.
                    if (!IsSAgain(lsValue, mm))
                    {
                        lsValue.Add(mm);
                    }

                }
                else if (dr["level_id"].ToString().Trim() == "L00605")
                {
                    mm.bsc = dr["related_bsc"].ToString().Trim();
                    mm.SectorName = dr["lc_name"].ToString().Trim();
                    mm.SectorOid = dr["related_sector"].ToString().Trim();
                    mm.oid = dr["oid"].ToString().Trim();
                    if (!IsPAgain(lsValue, mm))
                    {
                        lsValue.Add(mm);
                    }
                }
                icount++;
                // Every 100 source rows the job can be paused or aborted, and the running row
                // count is reported.
                if (icount % 100 == 0)
                {
                    JobProgressListener.CheckPauseAndAbort();
                    JobProgressListener.ReportWorkProgress(string.Format("正在按天分析 已处理 {0} 条数据... ...",icount));
                }

            }
            int count = 0;
            int jdd = 0;
            foreach (DataModelOid dd in lsValue)
            {
                StringBuilder sb = new StringBuilder();
                // The filter rebuilds this entry's key, so dt1 holds every row for that element on
                // that day: one per counter and band reached. Values are placed between single
                // quotes as they are.
                sb.Append(" start_date='").Append(dd.date).Append("' ");
                if (dd.Level.Trim() == "L00605")
                {
                    sb.Append(" and related_sector='").Append(dd.SectorOid).Append("' ");
                    sb.Append(" and lc_name='").Append(dd.SectorName).Append("' ");
                }
                else if (dd.Level.Trim() == "L00602")
                {
                    sb.Append(" and lc_name='").Append(dd.lcName).Append("' ");
                    sb.Append(" and oid='").Append(dd.bsc).Append("' ");
                }
                sb.Append(" and level_id='").Append(dd.Level).Append("' ");
                MDataTable dt1 = dt.Filter(sb.ToString());
                // dpara maps a counter id to the ColorFlag of the highest band found for that
                // counter in dt1. Counters with no rows get no entry.
                Dictionary<string, string> dpara = GetParaState(dt1, paraCondtions);
                //生成dtt
                DataRow dr1 = dtt.NewRow();
                try
                {
                    // The date is normalised to the current culture's short date form, and
                    // TranDtByWeekNew later matches days on this exact text. If parsing fails, the
                    // message is logged and the raw string is written instead.
                    dd.date = DateTime.Parse(dd.date).ToShortDateString();
                }
                catch (Exception ex)
                {
                    LogHandle.Error(ex.Message);
                }
                dr1["date"] = dd.date;
                dr1["bsc"] = dd.bsc;
                dr1["SectorOid"] = dd.SectorOid;
                dr1["SectorName"] = dd.SectorName;
                // Level codes are replaced by display labels. TranDtByWeekNew and
                // GetCondtionStrNew key on these labels, not on the codes.
                if (dd.Level.Trim() == "L00602")
                {
                    dr1["Level"] = "BSC级";
                }
                else if (dd.Level.Trim() == "L00605")
                {
                    dr1["Level"] = "载频级";
                }
                else
                {
                    dr1["Level"] = dd.Level.Trim();
                }
                
                // Only counters that have a column in dtt are written; cells for counters with no
                // band hit stay empty.
                foreach (string key in dpara.Keys)
                {
                    if (dtt.Columns.Contains(key.Trim()))
                    {
                        dr1[key.Trim()] = dpara[key].Trim();
                    }
                }
                dtt.Rows.Add(dr1);
                count++;
                // The percentage uses integer division over the distinct list, e.g. 300 rows done
                // out of 800 gives 300*100/800 = 37.
                if (count % 100 == 0)
                {
                    jdd = count*100/lsValue.Count;
                    JobProgressListener.ReportWorkProgress(string.Format("正在按天分析 {0} %... ...", jdd));
                    JobProgressListener.CheckPauseAndAbort();
                }

            }
        }
        /// <summary>
        /// For each ParaModel, scans the rows whose counterid equals its ItemValue and keeps the
        /// row with the largest interzoneType; because the comparison is &gt;=, a later row wins a
        /// tie. An interzoneType that is not an integer counts as 0. The chosen index is turned
        /// into a flag by GetCName, e.g. rows with 0 and 2 give ColorM[2].ColorFlag. Two ParaModels
        /// with the same counter id that both match rows would make Add throw.
        /// </summary>
        private Dictionary<string, string> GetParaState(MDataTable dt,List<ParaModel> paraCondtions)
        {
            Dictionary<string, string> dretrun = new Dictionary<string, string>();
            int imax = 0;
            int ileave = -1;
            int itime = 0;
            foreach (ParaModel ss in paraCondtions)
            {
                //j寻找最大等级状态
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    if (dt.Rows[j]["counterid"].ToString().Trim() == ss.ItemValue.Trim())
                    {
                        try
                        {
                            itime = int.Parse(dt.Rows[j]["interzoneType"].ToString().Trim());
                        }
                        catch
                        {
                            itime = 0;
                        }
                        if (itime >= imax)
                        {
                            imax = itime;
                            ileave = j;
                        }
                    }

                }
                // The trackers are reset after each match, so one counter's maximum does not carry
                // over into the next ParaModel.
                if (ileave > -1)
                {
                    dretrun.Add(dt.Rows[ileave]["counterid"].ToString().Trim(),
                        GetCName(paraCondtions, dt.Rows[ileave]["counterid"].ToString(), dt.Rows[ileave]["interzoneType"].ToString().Trim()));
                    ileave = -1;
                    itime = 0;
                    imax = 0;
                }
            }
            return dretrun;
        }
        /// <summary>
        /// Maps a band index back to its flag. It finds the ParaModel whose trimmed ItemValue
        /// equals strid and returns ColorM[i].ColorFlag where i, written as text, equals id; so id
        /// "2" returns the third entry's flag. It returns an empty string when no model matches,
        /// the index is out of range, or id is not written in plain form such as "02".
        /// </summary>
        private string GetCName(List<ParaModel> paraCondtions, string strid, string id)
        {
            foreach (ParaModel mm in paraCondtions)
            {
                if (mm.ItemValue.Trim() == strid.Trim())
                {
                    for (int i = 0; i < mm.ColorM.Count; i++)
                    {
                        if (i.ToString() == id.Trim())
                        {
                            return mm.ColorM[i].ColorFlag.Trim();
                        }
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// 判断是否已经存在该扇区
        /// </summary>
        /// <param name="ls"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool IsPAgain(List<DataModelOid> ls, DataModelOid str)
        {
            // Two sector entries are equal when date, BSC, level, sector name and sector oid all
            // match after trimming.
            foreach (DataModelOid dd in ls)
            {
                if (dd.date.Trim() == str.date.Trim() && dd.bsc.Trim() == str.bsc.Trim() &&
                    dd.Level.Trim() == str.Level.Trim() && dd.SectorName.Trim() == str.SectorName.Trim()
                    && dd.SectorOid.Trim() == str.SectorOid.Trim())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 判断是否已经存在该BSC
        /// </summary>
        /// <param name="ls"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool IsSAgain(List<DataModelOid> ls, DataModelOid str)
        {
            // Two BSC entries are equal when date, BSC, lcName and level match; sector fields are
            // not compared.
            foreach (DataModelOid dd in ls)
            {
                if (dd.date.Trim() == str.date.Trim() && dd.bsc.Trim() == str.bsc.Trim() &&
                    dd.lcName.Trim() == str.lcName.Trim() && dd.Level.Trim() == str.Level.Trim())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        ///获得合并后的查询语句
        /// </summary>
        /// <param name="tableNames"></param>
        /// <param name="city_id"></param>
        /// <param name="alystime"></param>
        /// <param name="bscoids"></param>
        /// <param name="paraCondtions"></param>
        /// <returns></returns>
        private string GetSql(List<PlatPmCounterDef> tableNames, int city_id, AlyDateModel alystime, string[] bscoids, List<ParaModel> paraCondtions,
            Dictionary<string, string> SameTableNames)
        {
            // Builds the same kind of UNION statement as GetSqlMySql, but with convert(date, ...)
            // date handling and through GetSqlByLevel and GetSqlWhere. The layout of subqueries,
            // band indexes and separators follows the MySQL variant.
            StringBuilder sb = new StringBuilder();
            sb.Append(" select start_date,counterid,level_id,related_sector,related_bsc,oid,lc_name,max(interzoneType) interzoneType from ( ");
            for (int i = 0; i < paraCondtions.Count; i++)
            {
                foreach (PlatPmCounterDef def in tableNames)
                {
                    if (def.CounterId.Trim() == paraCondtions[i].ItemValue.Trim())
                    {
                        int itemp = 0;
                        int count = 0;
                        foreach (ColorModel cm in paraCondtions[i].ColorM)
                        {
                            if (IsAddSql(cm))
                            {
                                sb.Append(GetSqlByLevel(def,itemp,SameTableNames));
                                sb.Append(GetSqlWhere(city_id, alystime, bscoids, cm, def.FieldName.Trim(), def.LevelId,SameTableNames,def.CounterId.Trim()));
                                if (def.LevelId.Trim() == "L00602")
                                {
                                    sb.Append(
                                        " group by convert(date,a.start_time,'YYYY-MM-DD') ,counterId, level_id,related_sector,related_bsc,a.oid, a.lc_name,interzoneType ");
                                    if (cm.VCount > 0)
                                    {
                                        sb.Append(" having count(*)>").Append(cm.VCount.ToString());
                                    }

                                }
                                else
                                {
                                    sb.Append(
                                        " group by convert(date,a.start_time,'YYYY-MM-DD') ,counterId, level_id,a.related_sector,a.related_bsc,a.oid, lc_name,interzoneType ");
                                    if (cm.VCount > 0)
                                    {
                                        sb.Append(" having count(*)>").Append(cm.VCount.ToString());
                                    }
                                }
                                if (itemp != paraCondtions[i].ColorM.Count - 1 && def.CounterId.Trim() != "MC0169260050004")
                                {
                                    sb.Append(" union ");
                                }

                            }
                            else
                            {
                                count++;
                            }
                            itemp++;
                        }
                        // Here a trailing ' union ' of 7 characters is stripped only when exactly
                        // one band of this counter was skipped.
                        if (count == paraCondtions[i].ColorM.Count - 1 && sb.ToString().Trim().EndsWith("union"))
                        {
                            sb.Remove(sb.Length - 7, 7);
                        }
                    }

                }
                if (i != paraCondtions.Count - 1)
                {
                    sb.Append(" union  ");
                }
            }
            sb.Append("  ) tmpTable group by start_date,counterid,level_id,related_sector,related_bsc,oid,lc_name ");
            return sb.ToString();
        }
        private string GetSqlMySql(List<PlatPmCounterDef> tableNames, int city_id, AlyDateModel alystime, string[] bscoids, List<ParaModel> paraCondtions,
            Dictionary<string, string> SameTableNames)
        {
            // The outer query wraps one subquery per counter and band and takes max(interzoneType)
            // per day and element, so only the highest band index reached survives. Counters are
            // visited in paraCondtions order. A ParaModel whose counter has no definition in
            // tableNames contributes nothing except the separator after it.
            StringBuilder sb = new StringBuilder();
            sb.Append(" select start_date,counterid,level_id,related_sector,related_bsc,oid,lc_name,max(interzoneType) interzoneType from ( ");
            for (int i = 0; i < paraCondtions.Count; i++)
            {
                foreach (PlatPmCounterDef def in tableNames)
                {
                    if (def.CounterId.Trim() == paraCondtions[i].ItemValue.Trim())
                    {
                        int itemp = 0;
                        int count = 0;
                        // itemp is the band's position in ColorM and becomes the literal
                        // interzoneType. It also advances for skipped bands, so indexes stay
                        // aligned with ColorM for GetCName and GetMaxPara.
                        foreach (ColorModel cm in paraCondtions[i].ColorM)
                        {
                            if (IsAddSql(cm))
                            {
                                sb.Append(GetSqlByLevelMySql(def, itemp, SameTableNames));
                                sb.Append(GetSqlWhereMySql(city_id, alystime, bscoids, cm, def.FieldName.Trim(), def.LevelId, SameTableNames, def.CounterId.Trim()));
                                // Groups per day, element and band. When VCount is above zero,
                                // HAVING keeps only groups with more than VCount records that day;
                                // e.g. VCount 3 needs at least 4 matching records.
                                if (def.LevelId.Trim() == "L00602")
                                {
                                    sb.Append(
                                        " group by date(a.start_time),counterId, level_id,related_sector,related_bsc,a.oid, a.lc_name,interzoneType ");
                                    if (cm.VCount > 0)
                                    {
                                        sb.Append(" having count(*)>").Append(cm.VCount.ToString());
                                    }

                                }
                                else
                                {
                                    sb.Append(
                                        " group by date(a.start_time) ,counterId, level_id,a.related_sector,a.related_bsc,a.oid, lc_name,interzoneType ");
                                    if (cm.VCount > 0)
                                    {
                                        sb.Append(" having count(*)>").Append(cm.VCount.ToString());
                                    }
                                }
                                // Bands of one counter are joined with ' union ' except after the
                                // last band and never for counter MC0169260050004.
                                if (itemp != paraCondtions[i].ColorM.Count - 1 && def.CounterId.Trim() != "MC0169260050004")
                                {
                                    sb.Append(" union ");
                                }

                            }
                            else
                            {
                                count++;
                            }
                            itemp++;
                        }
                        // ' union ' is 7 characters long, so this removes a separator left
                        // dangling when the last band was skipped, e.g. bands 0 and 1 added and
                        // band 2 skipped.
                        if (sb.ToString().Trim().EndsWith("union"))
                        {
                            sb.Remove(sb.Length - 7, 7);
                        }
                    }

                }
                // Counter blocks are separated by ' union  ' after every position except the last.
                if (i != paraCondtions.Count - 1)
                {
                    sb.Append(" union  ");
                }
            }
            // The outer grouping omits interzoneType, so the max() in the select list collapses
            // bands into the highest index per day and element.
            sb.Append("  ) tmpTable group by start_date,counterid,level_id,related_sector,related_bsc,oid,lc_name ");
            return sb.ToString();
        }
        /// <summary>
        /// 是否需要组查询语句
        /// </summary>
        /// <param name="cm"></param>
        /// <returns></returns>
        private bool IsAddSql(ColorModel cm)
        {
            // A band with all five thresholds at zero or below builds no subquery, though its
            // index is still consumed by the caller's counter.
            if (cm.AgvTDPer > 0 || cm.AgvUserCount > 0 || cm.UserSpeed > 0 || cm.OneSetBegin > 0 || cm.OneSetEnd > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 拼接级别查询语句
        /// </summary>
        /// <param name="level"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        private string GetSqlByLevel(PlatPmCounterDef def,int num,Dictionary <string,string> SameTableNames)
        {
            // Builds the SELECT part for each level. L00602 reads oid and lc_name with empty
            // related_sector and related_bsc, while L00605 reads the sector and BSC relations and
            // uses related_sector_lcname as lc_name. The source table is the counter's TableName
            // with the suffix _3, and any other level yields an empty string.
            StringBuilder sb = new StringBuilder();
            if (def.LevelId.Trim() == "L00602")
            {
                sb.Append(" select convert(date,a.start_time,'YYYY-MM-DD') start_date,");
                sb.Append("'").Append(def.CounterId.Trim()).Append("' counterId,'L00602' level_id,'' related_sector, '' related_bsc,a.oid, a.lc_name,").Append(num.ToString()).
                    Append(" interzoneType ");
                sb.Append(" from ").Append(def.TableName.Trim()).Append("_3 a");
            }
            else if (def.LevelId.Trim() == "L00605")
            {
                
                
                //扇区级
                if (SameTableNames.Count > 0 && SameTableNames.ContainsKey(def.CounterId.Trim()) && def.CounterId.Trim() != "MC0169260050004")
                {
                    // Linked counters (keys of SameTableNames other than MC0169260050004) also
                    // list table b, so GetSqlWhere can test its field. The join condition between
                    // a and b is added in the WHERE clause.
                    sb.Append(" select convert(date,a.start_time,'YYYY-MM-DD') start_date,");
                    sb.Append("'").Append(def.CounterId.Trim()).Append("' counterId,'L00605' level_id, a.related_sector,  a.related_bsc,a.oid,a.related_sector_lcname lc_name,").
                        Append(num.ToString()).
                        Append(" interzoneType ");
                    sb.Append(" from ").Append(def.TableName.Trim()).Append("_3 a,perf_carr_do_c_hw_v6_part2_3 b ");
                }
                else
                {
                    sb.Append(" select convert(date,a.start_time,'YYYY-MM-DD') start_date,");
                    sb.Append("'").Append(def.CounterId.Trim()).Append("' counterId,'L00605' level_id, a.related_sector,  a.related_bsc,a.oid,a.related_sector_lcname lc_name,").
                        Append(num.ToString()).
                        Append(" interzoneType ");
                    sb.Append(" from ").Append(def.TableName.Trim()).Append("_3 a");
                }
            }
            
            return sb.ToString();
        }
        /// <summary>
        /// 拼接级别查询语句mysql版本
        /// </summary>
        /// <param name="level"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        private string GetSqlByLevelMySql(PlatPmCounterDef def, int num, Dictionary<string, string> SameTableNames)
        {
            // Same shapes as GetSqlByLevel, but uses date(a.start_time) so that the start_date
            // values match the grouping in GetSqlMySql.
            StringBuilder sb = new StringBuilder();
            if (def.LevelId.Trim() == "L00602")
            {
                sb.Append(" select date(a.start_time) start_date,");
                sb.Append("'").Append(def.CounterId.Trim()).Append("' counterId,'L00602' level_id,'' related_sector, '' related_bsc,a.oid, a.lc_name,").Append(num.ToString()).
                    Append(" interzoneType ");
                sb.Append(" from ").Append(def.TableName.Trim()).Append("_3 a");
            }
            else if (def.LevelId.Trim() == "L00605")
            {
                
                //扇区级
                if (SameTableNames.Count > 0 && SameTableNames.ContainsKey(def.CounterId.Trim()) && def.CounterId.Trim() != "MC0169260050004")
                {
                    sb.Append(" select date(a.start_time) start_date,");
                    sb.Append("'").Append(def.CounterId.Trim()).Append("' counterId,'L00605' level_id, a.related_sector,  a.related_bsc,a.oid,a.related_sector_lcname lc_name,").
                        Append(num.ToString()).
                        Append(" interzoneType ");
                    sb.Append(" from ").Append(def.TableName.Trim()).Append("_3 a,perf_carr_do_c_hw_v6_part2_3 b ");
                }
                else
                {
                    sb.Append(" select date(a.start_time) start_date,");
                    sb.Append("'").Append(def.CounterId.Trim()).Append("' counterId,'L00605' level_id, a.related_sector,  a.related_bsc,a.oid,a.related_sector_lcname lc_name,").
                        Append(num.ToString()).
                        Append(" interzoneType ");
                    sb.Append(" from ").Append(def.TableName.Trim()).Append("_3 a");
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// 拼接where子句
        /// </summary>
        /// <param name="city_id"></param>
        /// <param name="alystime"></param>
        /// <param name="bscoids"></param>
        /// <param name="cm"></param>
        /// <param name="FileName"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        private string GetSqlWhere(int city_id, AlyDateModel alystime, string[] bscoids, ColorModel cm, string FileName, string level,
            Dictionary<string,string > SameTableNames,string itemValue)
        {
            // Builds the WHERE clause in this order: city, date filter, element filter chosen by
            // level, then the value conditions for this band.
            StringBuilder sb = new StringBuilder();
            sb.Append(" where a.city_id=").Append(city_id.ToString());
            // With a begin date set, the range is half-open up to the day after EndDateTime; e.g.
            // the 3rd to the 5th becomes start_time >= 3rd and < 6th, which covers three whole
            // days. Otherwise each listed day becomes its own one-day range, joined with OR, and
            // with neither no date filter is added. Dates are written with ToShortDateString, so
            // their text follows the current culture.
            if (alystime.BeginDateTime != DateTime.MinValue)
            {
                sb.Append(" and a.start_time>= convert(date,'").Append(alystime.BeginDateTime.ToShortDateString()).Append("')");
                sb.Append(" and a.start_time<convert(date,'").Append(alystime.EndDateTime.AddDays(1).ToShortDateString()).Append("')");

            }
            else if (alystime.DatatimeArray.Length > 0)
            {
                
                sb.Append(" and ").Append(" (");
                int i = 0;
                foreach (DateTime ds in alystime.DatatimeArray)
                {
                    if (i == 0)
                    {
                        sb.Append("  (a.start_time>= convert(date,'").Append(ds.ToShortDateString()).Append("')");
                        sb.Append(" and a.start_time<convert(date,'").Append( ds.AddDays(1).ToShortDateString()).Append("'))");
                    }
                    else
                    {
                        sb.Append(" or (");
                        sb.Append(" a.start_time>= convert(date,'").Append(ds.ToShortDateString()).Append("')");
                        sb.Append(" and a.start_time<convert(date,'").Append( ds.AddDays(1).ToShortDateString()).Append("')");
                        sb.Append(" ) ");
                    }
                    i++;
                }
                sb.Append(" ) ");
            }
            // BSC-level counters filter on their own oid and sector-level ones on related_bsc.
            // Each id is trimmed and has its single quotes doubled before it is quoted.
            if (level.Trim() == "L00602")
            {
                sb.Append(" and a.oid in(");

                for (int i = 0; i < bscoids.Length; i++)
                {
                    if (i == bscoids.Length - 1)
                    {
                        sb.Append("'").Append(EscapeSqlValue(bscoids[i].Trim())).Append("')");
                    }
                    else
                    {
                        sb.Append("'").Append(EscapeSqlValue(bscoids[i].Trim())).Append("',");
                    }
                }
            }
            else if (level.Trim() == "L00605")
            {
                sb.Append(" and a.related_bsc  in(");

                for (int i = 0; i < bscoids.Length; i++)
                {
                    if (i == bscoids.Length - 1)
                    {
                        sb.Append("'").Append(EscapeSqlValue(bscoids[i].Trim())).Append("')");
                    }
                    else
                    {
                        sb.Append("'").Append(EscapeSqlValue(bscoids[i].Trim())).Append("',");
                    }
                }
            }
            // Counter MC0169260050004 gets value conditions only for the band named 区间_1: the
            // linked MC0169260050001 field must be above UserSpeed and its own field above
            // DRCAgvSpeed.
            if (itemValue.Trim()=="MC0169260050004")
            {
                if (cm.ItemName.Trim() == "区间_1")
                {
                    sb.Append(" and a.").Append(SameTableNames["MC0169260050001"]).Append(">").Append(cm.UserSpeed.ToString());
                    sb.Append(" and a.").Append(FileName).Append(">").Append(Convert.ToDouble(cm.DRCAgvSpeed).ToString());
                }
            }
            else if (SameTableNames.ContainsValue(FileName) && itemValue.Trim() != "MC0169260050004")
            {
                // For linked counters, band 区间_1 uses strict thresholds on the three linked
                // fields, and every other band uses the inclusive opposite of each test. The
                // MC0161654517294 field is read from the joined table b.
                if (cm.ItemName.Trim() == "区间_1")
                {
                    sb.Append(" and a.").Append(SameTableNames["MC0169260050001"]).Append(">").Append(cm.UserSpeed.ToString());
                    sb.Append(" and a.").Append(SameTableNames["MC0169260050005"]).Append("<").Append(cm.AgvTDPer.ToString());
                    sb.Append(" and b.").Append(SameTableNames["MC0161654517294"]).Append("<").Append(cm.AgvUserCount.ToString());
                }
                else
                {
                    sb.Append(" and a.").Append(SameTableNames["MC0169260050001"]).Append("<=").Append(cm.UserSpeed.ToString());
                    sb.Append(" and a.").Append(SameTableNames["MC0169260050005"]).Append(">=").Append(cm.AgvTDPer.ToString());
                    sb.Append(" and b.").Append(SameTableNames["MC0161654517294"]).Append(">=").Append(cm.AgvUserCount.ToString());
                }
                // Joins a and b on oid and start_time. It is needed because GetSqlByLevel lists b
                // without any join condition.
                sb.Append(" and a.oid=b.oid and a.start_time=b.start_time ");
            }
            else
            {
                // Plain counters get a range on their own field. A value of 1 in OneBeginIsEqual
                // or OneEndIsEqual makes that bound inclusive, 0 makes it exclusive, and any other
                // value leaves the bound out. E.g. begin 80 with 0 and end 100 with 1 gives a.f>80
                // and a.f<=100.
                if (cm.OneBeginIsEqual == 1)
                {
                    sb.Append(" and  a.").Append(FileName);
                    sb.Append(">=").Append(cm.OneSetBegin.ToString());
                }
                else if (cm.OneBeginIsEqual == 0)
                {
                    sb.Append(" and a.").Append(FileName);
                    sb.Append(">").Append(cm.OneSetBegin.ToString());
                }
                if (cm.OneEndIsEqual == 1)
                {
                    sb.Append(" and a.").Append(FileName);
                    sb.Append("<=").Append(cm.OneSetEnd.ToString());
                }
                else if (cm.OneEndIsEqual == 0)
                {
                    sb.Append(" and a.").Append(FileName);
                    sb.Append("<").Append(cm.OneSetEnd.ToString());
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 拼接where子句mysql版本
        /// </summary>
        /// <param name="city_id"></param>
        /// <param name="alystime"></param>
        /// <param name="bscoids"></param>
        /// <param name="cm"></param>
        /// <param name="FileName"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        private string GetSqlWhereMySql(int city_id, AlyDateModel alystime, string[] bscoids, ColorModel cm, string FileName, string level,
          Dictionary<string, string> SameTableNames, string itemValue)
        {
            // MySQL form of GetSqlWhere. Dates are written as yyyy-MM-dd and parsed with
            // STR_TO_DATE, so the SQL text does not depend on culture, and ids are escaped with
            // EscapeMySqlValue.
            StringBuilder sb = new StringBuilder();
            sb.Append(" where a.city_id=").Append(city_id.ToString());
            if (alystime.BeginDateTime != DateTime.MinValue)
            {
                // The same half-open range as the other variant: a begin date of 2024-03-03 and an
                // end date of 2024-03-05 give >= 2024-03-03 and < 2024-03-06.
                sb.Append(" and a.start_time>= STR_TO_DATE('").Append(alystime.BeginDateTime.ToString("yyyy-MM-dd")).Append("','%Y-%m-%d')");
                sb.Append(" and a.start_time<STR_TO_DATE('").Append(alystime.EndDateTime.AddDays(1).ToString("yyyy-MM-dd")).Append("','%Y-%m-%d')");

            }
            else if (alystime.DatatimeArray.Length > 0)
            {

                sb.Append(" and ").Append(" (");
                int i = 0;
                foreach (DateTime ds in alystime.DatatimeArray)
                {
                    if (i == 0)
                    {
                        sb.Append("  (a.start_time>= STR_TO_DATE('").Append(ds.ToString("yyyy-MM-dd")).Append("','%Y-%m-%d')");
                        sb.Append(" and a.start_time<STR_TO_DATE('").Append(ds.AddDays(1).ToString("yyyy-MM-dd")).Append("','%Y-%m-%d'))");
                    }
                    else
                    {
                        sb.Append(" or (");
                        sb.Append(" a.start_time>= STR_TO_DATE('").Append(ds.ToString("yyyy-MM-dd")).Append("','%Y-%m-%d')");
                        sb.Append(" and a.start_time<STR_TO_DATE('").Append(ds.AddDays(1).ToString("yyyy-MM-dd")).Append("','%Y-%m-%d')");
                        sb.Append(" ) ");
                    }
                    i++;
                }
                sb.Append(" ) ");
            }
            if (level.Trim() == "L00602")
            {
                sb.Append(" and a.oid in(");

                for (int i = 0; i < bscoids.Length; i++)
                {
                    if (i == bscoids.Length - 1)
                    {
                        sb.Append("'").Append(EscapeMySqlValue(bscoids[i].Trim())).Append("')");
                    }
                    else
                    {
                        sb.Append("'").Append(EscapeMySqlValue(bscoids[i].Trim())).Append("',");
                    }
                }
            }
            else if (level.Trim() == "L00605")
            {
                sb.Append(" and a.related_bsc  in(");

                for (int i = 0; i < bscoids.Length; i++)
                {
                    if (i == bscoids.Length - 1)
                    {
                        sb.Append("'").Append(EscapeMySqlValue(bscoids[i].Trim())).Append("')");
                    }
                    else
                    {
                        sb.Append("'").Append(EscapeMySqlValue(bscoids[i].Trim())).Append("',");
                    }
                }
            }
            if (itemValue.Trim() == "MC0169260050004")
            {
                if (cm.ItemName.Trim() == "区间_1")
                {
                    sb.Append(" and a.").Append(SameTableNames["MC0169260050001"]).Append(">").Append(cm.UserSpeed.ToString());
                    sb.Append(" and a.").Append(FileName).Append(">").Append(Convert.ToDouble(cm.DRCAgvSpeed).ToString());
                }
            }
            else if (SameTableNames.ContainsValue(FileName) && itemValue.Trim() != "MC0169260050004")
            {
                if (cm.ItemName.Trim() == "区间_1")
                {
                    sb.Append(" and a.").Append(SameTableNames["MC0169260050001"]).Append(">").Append(cm.UserSpeed.ToString());
                    sb.Append(" and a.").Append(SameTableNames["MC0169260050005"]).Append("<").Append(cm.AgvTDPer.ToString());
                    sb.Append(" and b.").Append(SameTableNames["MC0161654517294"]).Append("<").Append(cm.AgvUserCount.ToString());
                }
                else
                {
                    sb.Append(" and a.").Append(SameTableNames["MC0169260050001"]).Append("<=").Append(cm.UserSpeed.ToString());
                    sb.Append(" and a.").Append(SameTableNames["MC0169260050005"]).Append(">=").Append(cm.AgvTDPer.ToString());
                    sb.Append(" and b.").Append(SameTableNames["MC0161654517294"]).Append(">=").Append(cm.AgvUserCount.ToString());
                }
                sb.Append(" and a.oid=b.oid and a.start_time=b.start_time ");
            }
            else
            {
                if (cm.OneBeginIsEqual == 1)
                {
                    sb.Append(" and  a.").Append(FileName);
                    sb.Append(">=").Append(cm.OneSetBegin.ToString());
                }
                else if (cm.OneBeginIsEqual == 0)
                {
                    sb.Append(" and a.").Append(FileName);
                    sb.Append(">").Append(cm.OneSetBegin.ToString());
                }
                if (cm.OneEndIsEqual == 1)
                {
                    sb.Append(" and a.").Append(FileName);
                    sb.Append("<=").Append(cm.OneSetEnd.ToString());
                }
                else if (cm.OneEndIsEqual == 0)
                {
                    sb.Append(" and a.").Append(FileName);
                    sb.Append("<").Append(cm.OneSetEnd.ToString());
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 按周分析
        /// </summary>
        /// <param name="city_id"></param>
        /// <param name="alystime"></param>
        /// <param name="bscoids"></param>
        /// <param name="counterids"></param>
        /// <param name="paraCondtions"></param>
        /// <param name="lsSamePara"></param>
        /// <returns></returns>
        [JobDescription("重载网元分析")]
        public MDataTable OverloadCountAlysWeek(int city_id, AlyDateModel alystime, string[] bscoids, string[] counterids,
                                              List<ParaModel> paraCondtions, List<string> lsSamePara)
        {
            // Counters are loaded as in the daily method, except the flag is set for every
            // counter. So the linked field map is built whenever counterids is not empty, and
            // every lsSamePara id must then resolve to a definition.
            List<PlatPmCounterDef> tableNames = new List<PlatPmCounterDef>();
            bool isHasSame = false;
            foreach (string strid in counterids)
            {
                string cstr = strid;
                PlatPmCounterDef mod = PlatPmCounterDef.GetById(cstr.Trim());
                tableNames.Add(mod);
                isHasSame = true;
            }
            Dictionary<string, string> SameTableNames = new Dictionary<string, string>();
            if (isHasSame)
            {
                foreach (string strid in lsSamePara)
                {
                    string cstr = strid;
                    PlatPmCounterDef mod = PlatPmCounterDef.GetById(cstr.Trim());
                    SameTableNames.Add(cstr, mod.FieldName);
                }

            }
            // Runs the full daily pipeline into dtTrans first; the weekly table is built from
            // those daily rows.
            string strSql = GetSqlMySql(tableNames, city_id, alystime, bscoids, paraCondtions, SameTableNames);
            MDataTable dt = new MDataTable();
            if (strSql.Length> MAX_SQL_LENGTH)
            {
                dt=GetDataByPartMySql(tableNames, city_id, alystime, bscoids, paraCondtions, SameTableNames);
            }
            else
            {
                dt = new OverCountAlyDAL(){JobProgressListener=JobProgressListener}.RunSql(strSql, city_id);
            }
            JobProgressListener.ReportWorkProgress("正在按天分析...");
            MDataTable dtTrans = new MDataTable();
            dtTrans.Columns.Add(AddDataColumn("date", "System.String", "日期"));
            dtTrans.Columns.Add(AddDataColumn("bsc", "System.String", "BSC"));
            dtTrans.Columns.Add(AddDataColumn("SectorOid", "System.String", "扇区OID"));
            dtTrans.Columns.Add(AddDataColumn("SectorName", "System.String", "扇区名称"));
            dtTrans.Columns.Add(AddDataColumn("Level", "System.String", "重载网元级别"));
            for (int i = 0; i < tableNames.Count; i++)
            {
                dtTrans.Columns.Add(AddDataColumn(tableNames[i].CounterId, "System.String", tableNames[i].LcName));
            }
            if (dt == null ||dt.Rows.Count == 0)
            {
                return dtTrans;
            }
            TranDt(dt, dtTrans, paraCondtions);
            // The weekly table replaces the daily one as the result. An empty query result returns
            // earlier, with the daily headers.
            MDataTable dtTranWeek = TranDtByWeekNew(dtTrans, alystime, paraCondtions, tableNames);
            JobProgressListener.ReportWorkProgress("分析完成");
            return dtTranWeek;
        }
        /// <summary>
        /// 周分析的时候新版本中采用的算法
        /// </summary>
        /// <param name="Olddt"></param>
        /// <param name="alystime"></param>
        /// <param name="paraCondtions"></param>
        /// <param name="tableNames"></param>
        /// <returns></returns>
        private MDataTable TranDtByWeekNew(MDataTable Olddt,AlyDateModel alystime, List<ParaModel> paraCondtions,List<PlatPmCounterDef> tableNames)
        {
            // Distinct elements are collected by display label: BSC rows by bsc and sector rows by
            // SectorOid alone. The date is left out of the key, so each element appears once
            // across all weeks. Rows with any other label are skipped.
            List<DataModelOid> lsValue = new List<DataModelOid>();
            int icount = 0;
            foreach(DataRow dr in Olddt.Rows)
            {
                DataModelOid mm = new DataModelOid();
                mm.Level = dr["Level"].ToString().Trim();
                if (dr["Level"].ToString().Trim() == "BSC级")
                {
                    mm.bsc = dr["bsc"].ToString().Trim();
                    //bsc重载
                    if (!IsSAgainWeek(lsValue, mm))
                    {
                        lsValue.Add(mm);
                    }
                }
                else if (dr["Level"].ToString().Trim() == "载频级")
                {
                    //扇区级
                    mm.SectorOid = dr["SectorOid"].ToString().Trim();
                    if (!IsPAgainWeek(lsValue, mm))
                    {
                        lsValue.Add(mm);
                    }
                }
                icount++;
                if (icount% 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress(string.Format("正在按周分析 已处理 {0} 条数据... ...",icount));
                }
            }
            MDataTable dtreturn = new MDataTable();
            dtreturn.Columns.Add(AddDataColumn("date", "System.String", "日期"));
            dtreturn.Columns.Add(AddDataColumn("bsc", "System.String", "BSC"));
            dtreturn.Columns.Add(AddDataColumn("SectorOid", "System.String", "扇区OID"));
            dtreturn.Columns.Add(AddDataColumn("SectorName", "System.String", "扇区名称"));
            dtreturn.Columns.Add(AddDataColumn("Level", "System.String", "重载网元级别"));
            for (int i = 0; i < tableNames.Count; i++)
            {
                dtreturn.Columns.Add(AddDataColumn(tableNames[i].CounterId, "System.String", tableNames[i].LcName));
            }
          
            //获得周开始和结束时间
            List<DateTime> ldt=new List<DateTime>();
            // Weeks are taken as consecutive blocks of seven entries in DatatimeArray, with the
            // first and seventh entries as the bounds. The array is expected to hold whole weeks;
            // e.g. 14 days give two weeks, entries 0–6 and 7–13.
            for (int i = 0; i < alystime.DatatimeArray.Length; i+=7)
            {
                 ldt.Add(alystime.DatatimeArray[i]);
                 ldt.Add(alystime.DatatimeArray[i+6]);
            }
            int num = 0;
            // Total work units for progress reporting: number of elements times number of weeks.
            int countall = lsValue.Count*(ldt.Count/2) ;
            int jdd = 0;
            foreach (DataModelOid dd in lsValue)
            {
                for (int i = 0; i < ldt.Count;i+=2)
                {
                    // Rows for this element within this week. A week in which the element was
                    // never overloaded produces no output row.
                    MDataTable dti = Olddt.Filter(GetCondtionStrNew(ldt[i],ldt[i+1],dd));
                    if (dti.Rows.Count > 0)
                    {
                        DataRow ddrr=dtreturn.NewRow();
                        ddrr["date"] = ldt[i].ToShortDateString() + "-" + ldt[i + 1].ToShortDateString();
                        // Descriptive fields are copied from the first matching day.
                        ddrr["SectorOid"] = dti.Rows[0]["SectorOid"].ToString().Trim();
                        ddrr["SectorName"] = dti.Rows[0]["SectorName"].ToString();
                        ddrr["Level"] = dti.Rows[0]["Level"].ToString();
                        ddrr["bsc"] = dti.Rows[0]["bsc"].ToString().Trim();
                       //需要得到倾向值
                        Dictionary<string, string> dd44 = GetWeekPara(dti, paraCondtions);
                        // Every paraCondtions counter needs a column in the table, which means it
                        // must be one of the selected counters.
                        for (int j = 0; j < paraCondtions.Count; j++)
                        {
                            ddrr[paraCondtions[j].ItemValue.Trim()] = dd44[paraCondtions[j].ItemValue.Trim()].Trim();
                        }
                       dtreturn.Rows.Add(ddrr);
                    }
                    ++num;
                    // Every 50 element-week pairs, the percentage is reported (e.g. 150 of 600
                    // gives 25) and pause/abort is checked.
                    if (num % 50 == 0)
                    {
                       jdd = num*100/countall;
                       JobProgressListener.ReportWorkProgress(string.Format("正在按周分析  {0}%... ...",jdd));
                       JobProgressListener.CheckPauseAndAbort();
                    }
                }
            }
            return dtreturn;
        }
        private Dictionary<string, string> GetWeekPara(MDataTable dt, List<ParaModel> paraCondtions)
        {
            // For each counter, gathers its daily flags across the week's rows and reduces them to
            // one flag with GetMaxPara. The key is the ItemValue as stored, not trimmed.
            Dictionary<string, string> dparaup = new Dictionary<string, string>();

            foreach (ParaModel mm in paraCondtions)
            {
                List<string> ls = new List<string>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ls.Add(dt.Rows[i][mm.ItemValue].ToString().Trim());
                }
                dparaup.Add(mm.ItemValue, GetMaxPara(ls, mm));
            }
            return dparaup;
        }
        private string  GetMaxPara(List<string> ls,ParaModel mm)
        {
            // Finds the highest ColorM index whose flag appears in ls, counts how often that flag
            // occurs, and returns it only when the count reaches that band's VWeek. Lower bands
            // are not tried when the highest one falls short. E.g. flags [green, yellow, red], ls
            // [yellow, red, red] and red's VWeek 3: red is index 2 and occurs twice, 2 < 3, so the
            // result is empty.
            int imax = -1;
            int ivalue = 0;
            for (int i = 0; i < mm.ColorM.Count; i++)
            {
                foreach (string s in ls)
                {
                    if (mm.ColorM[i].ColorFlag.Trim() == s.Trim())
                    {
                        if (i >= imax)
                        {
                            imax = i;
                        }
                    }
                }
            }
            if (imax > -1)
            {
                //编译数据
                for (int i = 0; i < ls.Count; i++)
                {
                    if (ls[i].Trim() == mm.ColorM[imax].ColorFlag.Trim())
                    {
                        ivalue++;
                    }
                }
                if (ivalue >= mm.ColorM[imax].VWeek)
                {
                    return mm.ColorM[imax].ColorFlag.Trim();
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
        private string GetCondtionStrNew(DateTime begin, DateTime end, DataModelOid dd)
        {
            // Lists every day from begin to end in ToShortDateString form, the same form TranDt
            // writes, so the IN test matches the date column as text; e.g. a seven-day week yields
            // seven quoted dates. It then narrows to the element by SectorOid or bsc according to
            // the display label.
            StringBuilder sb = new StringBuilder();
            sb.Append(" date in (");
            for (DateTime d = begin.Date; d <= end.Date; d = d.AddDays(1))
            {
                if (d > begin.Date)
                {
                    sb.Append(",");
                }
                sb.Append("'").Append(d.ToShortDateString()).Append("'");
            }
            sb.Append(") ");
            if (dd.Level.Trim() == "载频级")
            {
                sb.Append(" and SectorOid='").Append(dd.SectorOid).Append("' ");
            }
            else if (dd.Level.Trim() == "BSC级")
            {
                sb.Append(" and bsc='").Append(dd.bsc).Append("' ");
            }
            return sb.ToString();
        }
        private bool IsPAgainWeek(List<DataModelOid> ls, DataModelOid str)
        {
            // Sector entries for the weekly pass are unique on label and sector oid.
            foreach (DataModelOid dd in ls)
            {
                if (dd.Level.Trim() == str.Level.Trim() && dd.SectorOid.Trim() == str.SectorOid.Trim())
                {
                    return true;
                }
            }
            return false;
        }
        private bool IsSAgainWeek(List<DataModelOid> ls, DataModelOid str)
        {
            // BSC entries for the weekly pass are unique on bsc and label.
            foreach (DataModelOid dd in ls)
            {
                if (dd.bsc.Trim() == str.bsc.Trim() && dd.Level.Trim() == str.Level.Trim())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 添加列
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strTypeName"></param>
        /// <param name="strCaption"></param>
        /// <returns></returns>
        private DataColumn AddDataColumn(string strName,string strTypeName,string strCaption)
        {
            // Resolves the column type by name with Type.GetType, which finds System.String,
            // System.Int32 and System.DateTime from their full names. The caption carries the
            // display header shown to the user.
            return new DataColumn()
                       {
                           DataType = Type.GetType(strTypeName),
                           ColumnName = strName,
                           AutoIncrement = false,
                           ReadOnly = false,
                           Unique = false,
                           Caption=strCaption
                       };
        }
        /// <summary>
        /// Caption-less variant, used for the raw merged table whose columns mirror the query's
        /// select list.
        /// </summary>
        private DataColumn AddDataColumn(string strName, string strTypeName)
        {
            return new DataColumn()
            {
                DataType = Type.GetType(strTypeName),
                ColumnName = strName,
                AutoIncrement = false,
                ReadOnly = false,
                Unique = false
            };
        }
        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so the value can sit inside a single-quoted SQL literal, e.g.
            // a'b becomes a''b.
            return value.Replace("'", "''");
        }
        private static string EscapeMySqlValue(string value)
        {
            // Also doubles backslashes, which MySQL treats as an escape character in string
            // literals by default, e.g. a\b becomes a\\b and a'b becomes a''b.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }
        /// <summary>
        /// 分批获得数据
        /// </summary>
        /// <param name="tableNames"></param>
        /// <param name="city_id"></param>
        /// <param name="alystime"></param>
        /// <param name="bscoids"></param>
        /// <param name="paraCondtions"></param>
        /// <param name="SameTableNames"></param>
        /// <returns></returns>
        private MDataTable GetDataByPart(List<PlatPmCounterDef> tableNames, int city_id, AlyDateModel alystime, string[] bscoids, List<ParaModel> paraCondtions,
            Dictionary<string, string> SameTableNames)
        {
            // Runs one query per counter and appends all returned rows into a table built with
            // fixed columns. Counters without a ParaModel, or whose bands are all skipped, are not
            // queried.
            OverCountAlyDAL dal = new OverCountAlyDAL();
            dal.JobProgressListener = JobProgressListener;
            MDataTable dt = new MDataTable();
            dt.Columns.Add(AddDataColumn("start_date", "System.DateTime"));
            dt.Columns.Add(AddDataColumn("counterid", "System.String"));
            dt.Columns.Add(AddDataColumn("level_id", "System.String"));
            dt.Columns.Add(AddDataColumn("related_sector", "System.String"));
            dt.Columns.Add(AddDataColumn("related_bsc", "System.String"));
            dt.Columns.Add(AddDataColumn("oid", "System.String"));
            dt.Columns.Add(AddDataColumn("lc_name", "System.String"));
            dt.Columns.Add(AddDataColumn("interzoneType", "System.Int32"));
            foreach (PlatPmCounterDef def in tableNames)
            {
                // The ParaModel is matched by trimmed counter id; a counter with no matching
                // ParaModel is skipped entirely.
                ParaModel ss = GetModel(def.CounterId.Trim(), paraCondtions);
                if (ss == null)
                {
                    continue;
                }
                string strSql = GetSqlByPart(def, city_id, alystime, bscoids, ss,SameTableNames);
                if (strSql.Trim() == string.Empty)
                {
                    continue;
                }
                MDataTable dt111 = dal.RunSql(strSql, city_id);
                if (dt111 == null || dt111.Rows.Count == 0)
                {
                    continue;
                }
                for (int i = 0; i < dt111.Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    // The ItemArray copy is positional, so the eight columns above must stay in
                    // the same order as the select list of the per-counter query.
                    dr.ItemArray = dt111.Rows[i].ItemArray;
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }
        private MDataTable GetDataByPartMySql(List<PlatPmCounterDef> tableNames, int city_id, AlyDateModel alystime, string[] bscoids, List<ParaModel> paraCondtions,
          Dictionary<string, string> SameTableNames)
        {
            // MySQL variant of GetDataByPart, and the one the analysis methods call when the
            // combined SQL is too long. It gives the same merged shape, using GetSqlByPartMySql
            // for each counter.
            OverCountAlyDAL dal = new OverCountAlyDAL();
            dal.JobProgressListener = JobProgressListener;
            MDataTable dt = new MDataTable();
            dt.Columns.Add(AddDataColumn("start_date", "System.DateTime"));
            dt.Columns.Add(AddDataColumn("counterid", "System.String"));
            dt.Columns.Add(AddDataColumn("level_id", "System.String"));
            dt.Columns.Add(AddDataColumn("related_sector", "System.String"));
            dt.Columns.Add(AddDataColumn("related_bsc", "System.String"));
            dt.Columns.Add(AddDataColumn("oid", "System.String"));
            dt.Columns.Add(AddDataColumn("lc_name", "System.String"));
            dt.Columns.Add(AddDataColumn("interzoneType", "System.Int32"));
            foreach (PlatPmCounterDef def in tableNames)
            {
                ParaModel ss = GetModel(def.CounterId.Trim(), paraCondtions);
                if (ss == null)
                {
                    continue;
                }
                string strSql = GetSqlByPartMySql(def, city_id, alystime, bscoids, ss, SameTableNames);
                if (strSql.Trim() == string.Empty)
                {
                    continue;
                }
                MDataTable dt111 = dal.RunSql(strSql, city_id);
                if (dt111 == null || dt111.Rows.Count == 0)
                {
                    continue;
                }
                for (int i = 0; i < dt111.Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr.ItemArray = dt111.Rows[i].ItemArray;
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }
        /// <summary>
        /// 获得parambmodel
        /// </summary>
        /// <param name="itemValue"></param>
        /// <param name="paraCondtions"></param>
        /// <returns></returns>
        private ParaModel GetModel(string itemValue,List<ParaModel> paraCondtions)
        {
            // Returns the first model whose trimmed ItemValue equals the trimmed id, or null when
            // none matches.
            for (int i = 0; i < paraCondtions.Count; i++)
            {
                if (paraCondtions[i].ItemValue.Trim() == itemValue.Trim())
                {
                    return paraCondtions[i];
                }
            }
            return null;
        }
        private string GetSqlByPart(PlatPmCounterDef def, int city_id, AlyDateModel alystime, string[] bscoids, ParaModel paraCondtions, Dictionary<string, string> SameTableNames)
        {
            // Single-counter form of the UNION builder. It always appends HAVING count(*)>VCount,
            // which for VCount 0 keeps every group because each group has at least one row.
            StringBuilder sb = new StringBuilder();
            sb.Append(" select start_date,counterid,level_id,related_sector,related_bsc,oid,lc_name,max(interzoneType) interzoneType from ( ");
            int itemp = 0;
            int count = 0;
            foreach (ColorModel cm in paraCondtions.ColorM)
            {
                if (IsAddSql(cm))
                {
                    sb.Append(GetSqlByLevel(def, itemp, SameTableNames));
                    sb.Append(GetSqlWhere(city_id, alystime, bscoids, cm, def.FieldName.Trim(), def.LevelId, SameTableNames,def.CounterId.Trim()));
                    if (def.LevelId.Trim() == "L00602")
                    {
                        sb.Append(" group by convert(date,a.start_time,'YYYY-MM-DD') ,counterId, level_id,related_sector,related_bsc,a.oid, a.lc_name,interzoneType ");
                        sb.Append(" having count(*)>").Append(cm.VCount.ToString());
                    }
                    else
                    {
                        sb.Append(" group by convert(date,a.start_time,'YYYY-MM-DD') ,counterId, level_id,a.related_sector,a.related_bsc,a.oid, lc_name,interzoneType ");
                        sb.Append(" having count(*)>").Append(cm.VCount.ToString());
                    }
                    if (itemp != paraCondtions.ColorM.Count - 1)
                    {
                        sb.Append(" union ");
                    }

                }
                else
                {
                    count++;
                }
                itemp++;
            }
            if (count == paraCondtions.ColorM.Count - 1 && sb.ToString().Trim().EndsWith("union"))
            {
                sb.Remove(sb.Length - 7, 7);
            }
            sb.Append("  ) tmpTable group by start_date,counterid,level_id,related_sector,related_bsc,oid,lc_name ");

            // When every band was skipped, the built text is discarded and an empty string
            // returned; the caller treats that as nothing to run.
            if (count == paraCondtions.ColorM.Count)
            {
                return string.Empty;
            }
            return sb.ToString();
        }
        
        private string GetSqlByPartMySql(PlatPmCounterDef def, int city_id, AlyDateModel alystime, string[] bscoids, ParaModel paraCondtions, Dictionary<string, string> SameTableNames)
        {
            // MySQL single-counter builder. Separators are added after every band but the last,
            // without the MC0169260050004 exception that GetSqlMySql applies.
            StringBuilder sb = new StringBuilder();
            sb.Append(" select start_date,counterid,level_id,related_sector,related_bsc,oid,lc_name,max(interzoneType) interzoneType from ( ");
            int itemp = 0;
            int count = 0;
            foreach (ColorModel cm in paraCondtions.ColorM)
            {
                if (IsAddSql(cm))
                {
                    sb.Append(GetSqlByLevelMySql(def, itemp, SameTableNames));
                    sb.Append(GetSqlWhereMySql(city_id, alystime, bscoids, cm, def.FieldName.Trim(), def.LevelId, SameTableNames, def.CounterId.Trim()));
                    if (def.LevelId.Trim() == "L00602")
                    {
                        sb.Append(" group by date(a.start_time) ,counterId, level_id,related_sector,related_bsc,a.oid, a.lc_name,interzoneType ");
                        sb.Append(" having count(*)>").Append(cm.VCount.ToString());
                    }
                    else
                    {
                        sb.Append(" group by date(a.start_time) ,counterId, level_id,a.related_sector,a.related_bsc,a.oid, lc_name,interzoneType ");
                        sb.Append(" having count(*)>").Append(cm.VCount.ToString());
                    }
                    if (itemp != paraCondtions.ColorM.Count - 1)
                    {
                        sb.Append(" union ");
                    }

                }
                else
                {
                    count++;
                }
                itemp++;
            }
            // Strips a trailing ' union ' of 7 characters, left when the last band was skipped.
            if (sb.ToString().Trim().EndsWith("union"))
            {
                sb.Remove(sb.Length - 7, 7);
            }
            sb.Append("  ) tmpTable group by start_date,counterid,level_id,related_sector,related_bsc,oid,lc_name ");

            if (count == paraCondtions.ColorM.Count)
            {
                return string.Empty;
            }
            return sb.ToString();
        }
    }
}
