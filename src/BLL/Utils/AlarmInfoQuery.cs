/*
 * Builds and runs one SQL query over current or historical alarm records and returns the rows as
 * an MDataTable. The filters are objects, alarm type, category, severity, city, time, code and
 * text. The public overloads wrap their arguments and funnel into the ConditionParam overload.
 * That overload reads its column list from the QueryAlarm configuration and appends one where
 * clause for each filter supplied. For object queries it writes the oids into a temporary table,
 * joins it and drops it afterwards. Pause and abort are checked through the progress listener
 * before the query is built and again before it runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Utils.Logging;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;
namespace RNOP.UIDS.CDMA.BLL.Utils
{
    /// <summary>
    /// 告警信息查询
    /// 说明：
    /// 告警信息为发生时间，所以时间条件的where子句基于 occur_time
    /// </summary>
    public class AlarmInfoQuery : IWorkComponent
    {
        /// <summary>
        /// Each instance gets its own logger, used for the informational messages about missing
        /// configuration.
        /// </summary>
        private ILog log = ServiceLocator.GetInstance<ILogManager>().GetCurrentClassLogger();

        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // When no listener has been set, every read asks the service locator again, so all
                // progress reports and abort checks use whatever the locator returns.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                this._progressListener = value;
            }
        }
        public MDataTable GetAlarmInfo(int alarmSeverity, int[] alysCityIds, AlysTime alysTime)
        {
            // Wraps the single severity in a one-element array. There is no object list or other
            // filter, and query type 0 reads only current alarms.
            return GetAlarmInfo(null, null, null, null, null, new int[] { alarmSeverity }, alysCityIds, alysTime, 0, null, null);
        }

        public MDataTable GetAlarmInfo(int[] alysCityIds, AlysTime alysTime)
        {
            // Filters by city and time only, and reads current alarms.
            return GetAlarmInfo(null, null, null, null, null, null, alysCityIds, alysTime, 0, null, null);
        }

        public MDataTable GetAlarmInfo(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, int alysCityId, AlysTime alysTime, int alarmQryType)
        {
            // A city id of zero or less becomes null, which drops the city condition from the
            // query entirely.
            return GetAlarmInfo(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity, alysCityId > 0 ? new int[] { alysCityId } : null, alysTime, alarmQryType, null, null);
        }

        public MDataTable GetAlarmInfo(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, int alysCityId, AlysTime alysTime, int alarmQryType, string alarmInfo, IList<string> codes)
        {
            // Same city handling as the overload above: a positive id becomes a one-element array,
            // anything else removes the city filter.
            return GetAlarmInfo(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity, alysCityId > 0 ? new int[] { alysCityId } : null, alysTime, alarmQryType, alarmInfo, codes);
        }

        private MDataTable GetAlarmInfo(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, int[] alysCityId, AlysTime alysTime, int alarmQryType, string alarmInfo, IList<string> codes)
        {
            // Expansion to higher-level equipment alarms is on by default for this path.
            return GetAlarmInfo(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity, alysCityId, alysTime, alarmQryType, alarmInfo, codes, true);
        }

         public MDataTable GetAlarmInfo(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, 
             int[] alarmSeverity, int[] alysCityId, AlysTime alysTime, int alarmQryType, string alarmInfo, IList<string> codes,bool needExpandAlarms)
        {
            // Plain values are wrapped in ConditionParam with whatever Condition it defaults to.
            // Only an Exclude condition inserts NOT into the clauses built below.
            return GetAlarmInfo(oids, new ConditionParam<string>(alarmCode), objLevel, new ConditionParam<int[]>(alarmTypes), new ConditionParam<int[]>(category),
                new ConditionParam<int[]>(alarmSeverity), alysCityId, alysTime, alarmQryType, new ConditionParam<string>(alarmInfo), new ConditionParam<IList<string>>(codes), needExpandAlarms);
        }
        /// <summary>
        /// 查询告警
        /// </summary>
        /// <param name="oids">要查询的Oid列表</param>
        /// <param name="alarmCode">告警编号</param>
        /// <param name="objLevel">层次</param>
        /// <param name="alarmTypes">告警类型列表</param>
        /// <param name="category">告警分类说明</param>
        /// <param name="alarmSeverity">告警等级</param>
        /// <param name="alysCityId">城市列表</param>
        /// <param name="alysTime">时间范围</param>
        /// <param name="alarmQryType">查询类型：0 当前告警，1 历史告警，-1 当前和历史告警</param>
        /// <param name="needExpandAlarms">是否需要自动加入上层设备的告警</param>
        /// <returns>找到告警</returns>
        public MDataTable GetAlarmInfo(string[] oids, ConditionParam<string> alarmCode, string objLevel, ConditionParam<int[]> alarmTypes, ConditionParam<int[]> category,
            ConditionParam<int[]> alarmSeverity, int[] alysCityId, AlysTime alysTime, int alarmQryType, ConditionParam<string> alarmInfo, 
            ConditionParam<IList<string>> codes, bool needExpandAlarms)
        {
            string messageTableName = "";
            string tempOidTableName = "";
            // Type 1 reads the history table. Type 0 and any other value read the current table,
            // and -1 later adds a union with history.
            if (alarmQryType == 0)
            {
                messageTableName = "alm_info";
            }
            else if (alarmQryType == 1)
            {
                messageTableName = "alm_info_history";
            }
            else
            {
                messageTableName = "alm_info";
            }

            MDataTable resultTable = new MDataTable();
            // An abort before any work returns an empty table, whereas missing configuration below
            // returns null, so callers can tell the two apart.
            if (JobProgressListener.CheckPauseAndAbort()) return resultTable;


            JobProgressListener.ReportWorkProgress("初始化查询信息");

            //初始化查询
            IList<BaseObject> objectKeys = GetModeCfgData("QueryAlarm");
            if (objectKeys == null || objectKeys.Count == 0)
            {
                log.Info("数据库表：mod_common_cfgdata 里没有 mod_name = QueryAlarm的数据,方法结束");
                // Without at least one QueryAlarm column entry no select list can be built, so the
                // method returns null instead of querying.
                return null;
            }

            StringBuilder queryBuilder = new StringBuilder("select");
            string[] strObjectKeys = new string[0];
            try
            {
                foreach (BaseObject item in objectKeys)
                {
                    // Each entry's key is a comma-separated column list, and every column is
                    // prefixed with the table name. For example, oid,type gives " alm_info.oid,
                    // alm_info.type as alarm_type," and the type column is renamed so it does not
                    // clash with the name type.
                    strObjectKeys = item.ObjectKey.ToString().Split(',');
                    for (int i = 0; i < strObjectKeys.Length; i++)
                    {
                        queryBuilder.Append(" " + messageTableName + ".");
                        queryBuilder.Append(strObjectKeys[i]);
                        if (strObjectKeys[i] == "type")
                        {
                            queryBuilder.Append(" as alarm_type");

                        }
                        queryBuilder.Append(",");
                    }
                }
                // Drops the trailing comma left by the last column.
                queryBuilder.Remove(queryBuilder.Length - 1, 1);

                // Oracle date subtraction yields days, and multiplying by 3600*24 converts them to
                // seconds. Open alarms, with a null clear_time, are measured up to now. For
                // example, occurring at 06:00 and cleared at 07:30 gives 0.0625 days, which is
                // 5400 seconds.
                queryBuilder.Append(string.Format(" ,Round((nvl({0}.clear_time,sysdate)- {0}.occur_time)*3600*24) as 持续时间 ", messageTableName));

                // When oids are given, objLevel only steers the expansion below and is not itself
                // added as a condition. The objlevel filter applies only in the branch without
                // oids.
                if (oids != null && oids.Length > 0)
                {
                    JobProgressListener.ReportWorkProgress("初始化条件信息");
                    // Works on a copy, so added BTS oids never change the caller's array.
                    List<string> oidlist=new List<string>(oids);
                    //把要转成表的oid列表加入oidlist中
                    if (needExpandAlarms && !string.IsNullOrEmpty(objLevel))
                    {
                        // For carriers and sectors, each found object's related BTS is added once,
                        // so alarms on the parent BTS come back with them.
                        if (objLevel == "CARR")
                        {
                            foreach (string strOid in oids)
                            {
                                string oid = strOid;
                                CCarr carrier = CCarr.GetById(oid);
                                if (carrier != null && !oidlist.Contains(carrier.RelatedBts))
                                {
                                    oidlist.Add(carrier.RelatedBts);
                                }
                            }
                        }
                        if (objLevel == "SECTOR")
                        {
                            foreach (string strOid in oids)
                            {
                                string oid = strOid;
                                CSector sector = CSector.GetById(oid);
                                if (sector != null && !oidlist.Contains(sector.RelatedBts))
                                {
                                    oidlist.Add(sector.RelatedBts);
                                }
                            }
                        }
                        // For a BSC or MSC, every BTS whose related_bsc or related_msc equals the
                        // given oid is appended, which pulls in the alarms of all subordinate BTS.
                        if (objLevel == "BSC")
                        {
                            foreach (string strOid in oids)
                            {
                                string oid = strOid;
                                DataTable dt1 = CBts.GetSourceDataTableByFilter(string.Format("related_bsc='{0}'", oid));
                                if (dt1 != null)
                                {
                                    foreach (DataRow row in dt1.Rows)
                                    {
                                        oidlist.Add(row["oid"].ToString());
                                    }
                                }
                            }
                        }
                        if (objLevel == "MSC")
                        {
                            foreach (string strOid in oids)
                            {
                                string oid = strOid;
                                DataTable dt1 = CBts.GetSourceDataTableByFilter(string.Format("related_msc='{0}'", oid));
                                if (dt1 != null)
                                {
                                    foreach (DataRow row in dt1.Rows)
                                    {
                                        oidlist.Add(row["oid"].ToString());
                                    }
                                }
                            }
                        }
                    }
                    // The name is kept so that both the error path and the finally block can drop
                    // the temporary table.
                    tempOidTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oidlist.ToArray(),"oids");
                    // The result reads, for example, "from alm_info,<temp> b where (alm_info.oid=
                    // b.oid)", an inner join that keeps only alarms on the listed oids.
                    queryBuilder.AppendFormat(" from {0},{1} b where ({0}.oid= b.oid", messageTableName, tempOidTableName);
                    
                    queryBuilder.Append(")");
                }
                else
                {
                    // The always-true 1=1 lets every later condition start with " and " whether or
                    // not any filter was added before it.
                    queryBuilder.Append(" from " + messageTableName + " where 1=1");
                    if (!string.IsNullOrEmpty(objLevel))
                    {
                        queryBuilder.Append(" and " + messageTableName + ".objlevel='" + objLevel.Replace("'", "''") + "'");
                    }
                }

                //告警类型
                if (alarmTypes!=null && alarmTypes.Value != null && alarmTypes.Value.Length > 0)
                {
                    // For example, types {1,3} with Exclude give "alm_info.type  not  in (1,3)".
                    // Without Exclude the NOT is omitted.
                    queryBuilder.Append(" and " + messageTableName + ".type "+(alarmTypes.Condition== AlarmParamCondition.Exclude ? " not " : string.Empty)+" in (");
                    foreach (int s in alarmTypes.Value)
                    {
                        queryBuilder.Append(s.ToString() + ",");
                    }
                    queryBuilder.Remove(queryBuilder.Length - 1, 1);
                    queryBuilder.Append(")");
                }
                //告警分类说明
                if (category!=null && category.Value != null && category.Value.Length > 0)
                {
                    queryBuilder.Append(" and " + messageTableName + ".category " + (category.Condition == AlarmParamCondition.Exclude ? " not " : string.Empty) + " in (");
                    foreach (int s in category.Value)
                    {
                        queryBuilder.Append(s.ToString() + ",");
                    }
                    queryBuilder.Remove(queryBuilder.Length - 1, 1);
                    queryBuilder.Append(")");
                }
                //告警级别
                if (alarmSeverity!=null && alarmSeverity.Value != null && alarmSeverity.Value.Length > 0)
                {
                    queryBuilder.Append(" and " + messageTableName + ".severity " + (alarmSeverity.Condition == AlarmParamCondition.Exclude ? " not " : string.Empty) + " in (");
                    foreach (int s in alarmSeverity.Value)
                    {
                        queryBuilder.Append(s.ToString() + ",");
                    }
                    queryBuilder.Remove(queryBuilder.Length - 1, 1);
                    queryBuilder.Append(")");
                }
                //地市

                if (alysCityId != null && alysCityId.Length > 0)
                {
                    string s = string.Empty;
                    foreach (int id in alysCityId)
                    {
                        s += id.ToString() + ",";
                    }
                    s = s.Substring(0, s.Length - 1);
                    queryBuilder.Append(" and " + messageTableName + ".city_id in (" + s + ") ");
                }

                //持续时间
                queryBuilder.Append(" and ");
                // alysTime is always dereferenced here, so it must not be null. HasHours selects
                // the clause that also restricts hours, and otherwise only the date range applies.
                if (alysTime.HasHours)
                {
                    queryBuilder.Append(alysTime.GetTimeWhere("s_hour", messageTableName + ".occur_time", messageTableName + ".occur_time"));
                }
                else
                {
                    queryBuilder.Append(alysTime.GetDateTimeWhereWithoutHour(messageTableName + ".occur_time", messageTableName + ".occur_time"));
                }
                if (alarmCode!= null && !string.IsNullOrEmpty(alarmCode.Value))
                {
                    // A substring match on the alarm code, with quotes doubled. Exclude turns it
                    // into NOT LIKE.
                    queryBuilder.Append(" and " + messageTableName + ".alarm_code " + (alarmCode.Condition == AlarmParamCondition.Exclude ? " not " : string.Empty) + " like '%" + alarmCode.Value.Replace("'", "''") + "%'");
                }
                if (alarmInfo!= null && !string.IsNullOrEmpty(alarmInfo.Value))
                {
                    queryBuilder.Append(" and " + messageTableName + ".alarm_text  " + (alarmInfo.Condition == AlarmParamCondition.Exclude ? " not " : string.Empty) + " like '%" + alarmInfo.Value.Replace("'", "''") + "%'");
                }
                //告警编号
                if (codes != null && codes.Value != null && codes.Value.Count > 0)
                {
                    // Quoted, escaped codes go into an IN list: {A1,B2} gives "alarm_code in
                    // ('A1','B2') ".
                    string s = " and alarm_code "+(codes.Condition == AlarmParamCondition.Exclude ? " not " : string.Empty)+"in (";
                    foreach (string strTemp in codes.Value)
                    {
                        s = s + "'" + strTemp.Replace("'", "''") + "',";
                    }
                    s = s.Remove(s.Length - 1);
                    s = s + ") ";
                    queryBuilder.Append(s);
                }
               
            }
            catch (Exception ex)
            {
                // A failure while building runs only this catch. The finally below belongs to the
                // second try, so the temporary table has to be dropped here before returning null.
                if (!string.IsNullOrEmpty(tempOidTableName))
                {
                    JobProgressListener.ReportWorkProgress("删除临时表");
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tempOidTableName);
                }
                LogHandle.Error("构建sql语句时出现错误", ex);
                return null;
            }
            try
            {
                string sql = queryBuilder.ToString();
                if (alarmQryType == -1)
                {
                    // Replace rewrites every occurrence of alm_info, including the column prefixes
                    // (alm_info.oid becomes alm_info_history.oid). The history half therefore
                    // keeps the same filters, and UNION removes rows that are identical in both
                    // halves.
                    sql = sql + " union " + sql.Replace("alm_info", "alm_info_history");
                }
                // An abort just before execution returns an empty table, and the finally below
                // still drops the temporary table.
                if (JobProgressListener.CheckPauseAndAbort()) return resultTable;

                resultTable = DoQueryAsync(sql);
                return resultTable;
            }
            catch (Exception ex)
            {
                LogHandle.Error("执行查询时出错", ex);
                return null;
            }
            finally
            {
                // Runs after success, a query error or the abort above, so a temporary table
                // created for the oids is always removed once the query path is entered.
                if (tempOidTableName.Length > 0)
                {
                    JobProgressListener.ReportWorkProgress("删除临时表");
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tempOidTableName);
                }
            }
        }

        private MDataTable DoQueryAsync(string sql)
        {
            // Setting CreateDataTable makes the database layer build an MDataTable, which the cast
            // below relies on. Sharing the listener lets the query report progress and honour
            // aborts.
            IDatabase oraServer = ServiceLocator.GetInstance<IDatabase>();
            oraServer.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);
            oraServer.JobProgressListener = this.JobProgressListener;
             MDataTable dt=  (MDataTable)oraServer.ExecuteDataTable(sql);
             // A null result becomes an empty table, so this method itself never returns null.
             return dt ?? new MDataTable();
        }

        /// <summary>
        /// 配置表中加载软件配置
        /// </summary>
        /// <param name="appKey"></param>
        /// <returns></returns>
        public IList<string> GetCfgAppConfig(string appKey)
        {
            IList<string> objectKeys = new List<string>();
            IList<AppConfig> configs = AppConfig.Find("AppKey", appKey);
            // A missing key is only logged. The index into configs[0] then throws inside the try
            // below, and that error is logged, so an empty list is returned.
            if (configs.Count == 0 || configs[0].AppValue == "")
            {
                log.Info("cfg_app_config表中没有找到AppKey为" + appKey + "的数据");
            }
            try
            {
                // An empty AppValue splits into a single empty string, so the list then holds one
                // empty entry rather than none.
                string[] s = configs[0].AppValue.Split(',');
                foreach (string s1 in s)
                {
                    objectKeys.Add(s1);
                }
            }
            catch (Exception e)
            {
                LogHandle.Error("查询cfg_app_config表的app_value数据时出错", e);
            }
            return objectKeys;
        }

        /// <summary>
        /// 通过类型id取字典
        /// </summary>
        /// <param name="typeId">字典类型Id</param>
        /// <returns></returns>
        public IList<BaseObject> GetModeCfgData(int typeId)
        {
            // Each dictionary entry becomes a BaseObject of value and id. Errors are logged and
            // swallowed, so callers get a possibly empty list.
            IList<PlatDict> dicts = PlatDict.GetPlatDictList(typeId,null,null,null);
            IList<BaseObject> objectKeys = new List<BaseObject>();
            try
            {
                if (dicts != null && dicts.Count > 0)
                {
                    foreach (PlatDict item in dicts)
                    {
                        objectKeys.Add(new BaseObject(item.DictVal, item.DictId));
                    }
                }
                else
                {
                    log.Info("plat_dict表中没有找到typeid为" + typeId.ToString() + "的数据");
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
            }
            return objectKeys;
        }

        /// <summary>
       /// 用modname取字典
       /// </summary>
       /// <param name="modeName">modname的值</param>
       /// <returns></returns>
        public IList<BaseObject> GetModeCfgData(string modeName)
        {
            IList<BaseObject> objectKeys = new List<BaseObject>();
            try
            {
                // Only rows with IsValid equal to 1 count. Unlike the int overload, errors are
                // logged and then rethrown, and a null result reaches the foreach and ends in that
                // catch.
                IList<ModCommCfgData> cfgs = ModCommCfgData.Find("ModName", modeName, "IsValid", 1);
                if (cfgs == null || cfgs.Count == 0)
                {
                    log.Info("在mod_common_cfgdata表中没有找到ModName为" + modeName + "的数据");
                }
                foreach (ModCommCfgData item in cfgs)
                {
                    objectKeys.Add(new BaseObject(item.ItemText, item.ItemValue));
                }
            }
            catch (Exception e)
            {
               
                LogHandle.Error("查询mod_common_cfgdata时出错", e);
                throw e;
            }
            return objectKeys;
        }
    }
}
