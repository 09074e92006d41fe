/*
 * Reads and writes the data behind automatic monitoring: monitor types and their alarm levels,
 * monitored network elements, shields and shielded elements, SMS and mail recipients and their
 * send relations, monitor results, and Excel-style export tables. Most methods fill a SqlContent
 * template or an inline query with string.Format and run it through AdoNetHelper.Instance; the
 * result and SMS-user queries use an IDatabase from ServiceLocator instead. Reads return DataTable
 * or MDataTable, and several of them add display columns by matching rows against a second query
 * with DataTable.Select. Writes report success from the affected row count, and text values that
 * pass through EscapeSqlText have their single quotes doubled. The export methods share the
 * dicType field, so one instance builds one type export at a time, with GetExpMonType clearing it
 * before AddTypeInfo appends to it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ralvitor.RNOP.Common.GlobalConst;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.Framework;
using RNOP.UIDS.BLL.CDMA.Objects;
using RNOP.UIDS.BLL.Share.General;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model;
using RNOP.UIDS.Model.Share;
using LogHandle = RNOP.LogHandle;
using IDatabase = RNOP.UIDS.DAL.IDatabase;

namespace RNOP.UIDS.CDMA.DAL.General
{
    /// <summary>
    /// 自动监控管理数据访问类
    /// </summary>
    public class AutoMonitorData :  IWorkComponent
    {
        /// <summary>
        /// Backing field for JobProgressListener. It stays null until a caller assigns a listener.
        /// </summary>
        private IJobProgressListener _progressListener = null;
        /// <summary>
        /// 任务监听对象
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            // When no listener has been assigned, each read resolves one from ServiceLocator.
            // Assigning null therefore brings back the fallback. DoQueryAsync hands this value to
            // the database object before it runs a query.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        #region  公用方法
        /// <summary>
        /// 获取监控对象等级
        /// </summary>
        /// <returns></returns>
        public IList<BaseObject> GetObjLevels()
        {
            // Builds the object-level choices from ModCommCfgData rows found with the pairs
            // ModName/AutoMonitor and IsValid/1. Each row's ItemText and ItemValue become one
            // BaseObject, in the order Find returns them. No matching rows gives an empty list,
            // not null.
            List<BaseObject> objLevels = new List<BaseObject>();
            IList<ModCommCfgData> CommCfgDataList = ModCommCfgData.Find("ModName", "AutoMonitor", "IsValid", 1);
            BaseObject objlevelInfo;
            foreach (ModCommCfgData cfgData in CommCfgDataList)
            {
                objlevelInfo = new BaseObject(cfgData.ItemText, cfgData.ItemValue);
                objLevels.Add(objlevelInfo);
            }
            return objLevels;
        }

        public DataTable GetMonitorTypes()
        {
            DataTable dtmonType = new DataTable();
            // Only the exact user name "admin" sees every type. Any other user gets an extra
            // condition that keeps their own types and those with publish_flag above 0. The
            // fragment begins with "and", so sqlGetMonitorTypes must already end inside a where
            // clause with a trailing space.
            if (RunTime.CurrentLoginUser.UserName == "admin")
            {
                dtmonType = AdoNetHelper.Instance.QueryDataTable(SqlContent.sqlGetMonitorTypes);
            }
            else
            {
                dtmonType = AdoNetHelper.Instance.QueryDataTable(SqlContent.sqlGetMonitorTypes +
                    string.Format("and (user_name='{0}' or publish_flag>0)", EscapeSqlText(RunTime.CurrentLoginUser.UserName)));
            }
            return dtmonType;
        }

        /// <summary>
        /// 增加监控类型
        /// </summary>
        /// <param name="type"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int AddMonitorType(ref MonitorType type, ref MonitorLevel[] level)
        {
            int hr = 0;

            // The type's TimeStamp is turned into text by AutoMonitorPrivate.GetDateTimeString in
            // mode 1, the same mode every insert and update in this class uses.
            string strDateTime = AutoMonitorPrivate.GetDateTimeString(type.TimeStamp, 1);
            // The value MaxPrimaryValue returns for mon_type_id becomes the id of the new type.
            // The same number goes into the type row, every level row and finally type.ID.
            int iType =AdoNetHelper.Instance .MaxPrimaryValue("mod_mon_sevalm_type ", "mon_type_id ");
            // Sixteen arguments fill placeholders {0} to {15} of sqlAddMonitorType in this order.
            // Only the text fields go through EscapeSqlText. Flags, category, mode, granularity
            // and publish flag are written through their ToString form.
            string sqlType = string.Format(SqlContent.sqlAddMonitorType,
                iType,
                EscapeSqlText(type.Name),
                EscapeSqlText(type.ObjectLevelID),
                EscapeSqlText(type.AlarmGenerateCondition),
                EscapeSqlText(type.AlarmResumeCondition),
                EscapeSqlText(type.AlarmResumeValueExp),
                EscapeSqlText(type.AlarmResumeSmsConExp),
                EscapeSqlText(type.UserName),
                EscapeSqlText(type.Remark),
                type.IsSmsMerge,
                type.IsValid,
                strDateTime,
                type.MonCategory, 
                type.MonMod, 
                type.StatGranularity, 
                type.PublishFlag);

            // The type insert and every level insert share one try. Any exception ends the method
            // at once with 0 and leaves type.ID unchanged. Level IDs already written into the
            // array before the failure stay as set.
            try
            {
                AdoNetHelper.Instance.DoExecute(sqlType);
                // Level ids are 1-based positions in the array. A three-element array produces
                // level rows 1, 2 and 3 under iType, and level[i].ID is set to the same number.
                // The tenth argument is the constant 1, so every new level is stored as valid.
                for (int i = 0; i < level.Length; i++)
                {
                    MonitorLevel lv = level[i];
                    string sqlLevel = string.Format(SqlContent.sqlAddMonitorLevel,
                        iType,
                        i+1,
                        lv.Name,
                        lv.ColorValue,
                        lv.TimeSpan,
                        lv.TimeUnit,
                        lv.AlarmValueExpression,
                        lv.SmsDelaySent,
                        lv.SmsContentExpression,
                        1,
                        lv.Remark);

                    AdoNetHelper.Instance.DoExecute(sqlLevel);
                    level[i].ID = (i+1);
                }
                hr = 1;
            }
            catch
            {
                return hr;
            }

            // hr can only be 1 here if no exception occurred. The new id is then copied back
            // through the ref parameter.
            if (hr == 1)
            {
                type.ID = iType;
            }

            return hr;
        }
        /// <summary>
        /// 修改监控类别
        /// </summary>
        /// <param name="type"></param>
        /// <param name="levels"></param>
        /// <returns></returns>
        public int UpdateMonitorType(MonitorType type, MonitorLevel[] levels)
        {
            // i holds the affected-row count of the last level update only. Counts 1, 1, 0 for
            // three levels give 0, and an empty levels array also gives 0 even though the type row
            // was updated. A null type or an ID of 0 skips all SQL and returns 0.
            int hr = 0;
            int i = 0;
            try
            {
                if (type != null && type.ID != 0)
                {
                    // The update statement for the type row is built from the whole MonitorType
                    // object by SqlContent.sqlUpdateMonitorType.
                    string sqlType = SqlContent.sqlUpdateMonitorType(type);
                    AdoNetHelper.Instance.DoExecute(sqlType);
                    for (int j = 0; j < levels.Length; j++)
                    {
                        MonitorLevel lv = levels[j];
                        // Each level row is addressed by the pair lv.ID and type.ID, placed at {9}
                        // and {10}. Unlike the insert, the level's own Enabled flag is written
                        // here.
                        string sqlLevel = string.Format(SqlContent.sqlUpdateSevalmLevel, lv.Name, lv.ColorValue,
                                                 lv.TimeSpan, lv.TimeUnit, lv.AlarmValueExpression,
                                                   lv.SmsDelaySent, lv.SmsContentExpression, lv.Enabled,
                                                    lv.Remark, lv.ID, type.ID);
                        i = AdoNetHelper.Instance.DoExecute(sqlLevel);
                    }
                    if (i > 0)
                    {
                        hr = 1;
                    }
                }
            }
            catch
            {
                return hr;
            }
            return hr;
        }

        /// <summary>
        /// 获取监控类别等级
        /// </summary>
        /// <returns></returns>
        public MDataTable GetMonitorLevels(int[] monTypeID)
        {
            // The result schema comes from CreateTableDTMonitorLevel, so every column name
            // assigned below must exist there.
            MDataTable tb = CreateTableDTMonitorLevel();
            string sql = SqlContent.sqlGetMonitorLevels;

            // A null or empty array means no filter, so every level row is read. For {3, 7} the
            // loop builds "3,7" and the query gains "where mon_type_id in (3,7)".
            // sqlGetMonitorLevels must therefore not contain its own where clause.
            if (monTypeID != null)
            {
                if (monTypeID.Length > 0)
                {
                    string strTypeID = "";
                    for (int j = 0; j < monTypeID.Length; j++)
                    {
                        if (j != (monTypeID.Length - 1))
                            strTypeID += (monTypeID[j].ToString() + ",");
                        else
                            strTypeID += monTypeID[j].ToString();
                    }
                    sql = sql + string.Format("  where mon_type_id  in ({0})", strTypeID);
                }
            }
            // A null query result returns the empty table, which still has its schema.
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            if (dt != null)
            {
                // Type names come from GetMonitorTypes, which applies the current user's
                // visibility. Levels of types this user cannot see keep monTypeName unset.
                DataTable dtType = GetMonitorTypes();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow row = tb.NewRow();
                    row["monTypeID"] = dt.Rows[i]["monTypeID"];
                    row["sevalmLevelID"] = dt.Rows[i]["sevalmLevelID"];
                    row["sevalmLevelName"] =dt.Rows[i]["sevalmLevelName"].ToString();
                    row["colorValue"] = dt.Rows[i]["colorValue"];
                    row["timeSpan"] = dt.Rows[i]["timeSpan"];
                    row["timeUnit"] = dt.Rows[i]["timeUnit"];
                    row["almValueExp"] = dt.Rows[i]["almValueExp"].ToString();
                    row["smsDelaySentCfg"] = dt.Rows[i]["smsDelaySentCfg"].ToString();
                    row["smsContExp"] = dt.Rows[i]["smsContExp"].ToString();
                    // A DBNull is_valid leaves both isValid and isValidName unset in the new row.
                    // Otherwise isValidName is true only when the text is exactly "1".
                    if (dt.Rows[i]["is_valid"] != DBNull.Value)
                    {
                        row["isValid"] = dt.Rows[i]["is_valid"];
                        row["isValidName"] = ((dt.Rows[i]["is_valid"].ToString() == "1") ? true : false);
                    }
                    row["remark"] = dt.Rows[i]["remark"].ToString();

                    // The type row is matched by comparing mon_type_id as quoted text. Only the
                    // first match supplies the name.
                    DataRow[] drs = dtType.Select(" mon_type_id='" + dt.Rows[i]["monTypeID"].ToString() + "'");
                    if (drs != null && drs.Length > 0)
                    {
                        row["monTypeName"] = drs[0]["mon_type_name"].ToString();
                    }

                    // Time unit 1 is shown as 小时 (hours) and 2 as 天 (days). Any other value leaves
                    // timeUnitName unset.
                    switch (dt.Rows[i]["timeUnit"].ToString())
                    {
                        case "1": row["timeUnitName"] = "小时"; break;
                        case "2": row["timeUnitName"] = "天"; break;
                        default:
                            break;
                    }
                    // Codes 1 to 3 map to the three delayed-sending labels. Code 4, any other
                    // value and empty text all map to the immediate (default) label.
                    switch (dt.Rows[i]["smsDelaySentCfg"].ToString())
                    {
                        case "1": row["smsDelaySentCfgName"] = "非工作日延时发送"; break;
                        case "2": row["smsDelaySentCfgName"] = "工作日非工作时间延时发送"; break;
                        case "3": row["smsDelaySentCfgName"] = "两者都是"; break;
                        case "4": row["smsDelaySentCfgName"] = "即时发送(默认)"; break;
                        default:
                            row["smsDelaySentCfgName"] = "即时发送(默认)";
                            break;
                    }

                    tb.Rows.Add(row);
                }

            }
            return tb;

        }

        /// <summary>
        /// 获取关联的监控类别及监控等级
        /// </summary>
        /// <returns></returns>
        public DataTable GetLevlsJoinTypes(string sqlWere)
        {
            DataTable dt = new DataTable();
            // sqlWere is appended after one space. An empty string gives the plain join of levels
            // and types, and any filter must include its own "where".
            string sql = string.Format(SqlContent.sqlGetLevlsJoinTypes + " {0}", sqlWere);
            dt = AdoNetHelper.Instance.QueryDataTable(sql);
            return dt;

        }
        public bool AddMonitorNE(MonitorNE monitorNE, int monTypeId, int instanceId)
        {
            // A null monitorNE returns false without touching the database.
            bool hr = false;

            if (monitorNE != null)
            {
                // Before inserting, the method counts existing rows with the same type, instance
                // and oid. A match returns false, so the same element is not added twice for one
                // instance.
                string strwhere = string.Format(" mon_type_id={0} and instance_id={1} and oid='{2}' ", monTypeId, instanceId, EscapeSqlText(monitorNE.Oid));
                int a = CheckCountRTable("mod_mon_sevalm_ne ", strwhere);
                if (a > 0)
                {
                    return false;
                }
                // Placeholder order is type, instance, oid, city, district, BSC oid, region name,
                // region point. Only Oid and RegionName are escaped.
                string sqlAddMonitor = string.Format(SqlContent.sqlAddMonitorNE, monTypeId, instanceId,
                    EscapeSqlText(monitorNE.Oid), monitorNE.CityID, monitorNE.DistrictID, monitorNE.BscOid, EscapeSqlText(monitorNE.RegionName), monitorNE.RegionPoint);
                int iRes = AdoNetHelper.Instance.DoExecute(sqlAddMonitor);
                // Success means exactly one affected row.
                if (iRes == 1)
                {
                    hr = true;
                }


            }
            return hr;
        }

		public bool AddMonitorNE(MonitorNE[] monitorNE, int monTypeId, int instanceId)
        {
            // The batch overload collects rows in an in-memory table. SaveMiddleTempTable stores
            // that table under a name, and a single insert … select copies every row from it into
            // mod_mon_sevalm_ne.
            bool hr = false;
            StringBuilder sb = new StringBuilder();
            //创建datatable
            DataTable tempTable = new DataTable();
            tempTable.TableName = "Monitor";
            tempTable.Columns.Add("te_mon_type_id", typeof(int));
            tempTable.Columns.Add("te_instance_id", typeof(int));
            tempTable.Columns.Add("te_oid",typeof(string));
            tempTable.Columns.Add("te_CityID",typeof(int));
            tempTable.Columns.Add("te_DistrictID",typeof(int));
            tempTable.Columns.Add("te_bsc_oid", typeof(string));
            tempTable.Columns.Add("te_region_name", typeof(string));
			tempTable.Columns.Add("te_region_point", typeof(string));

            // Duplicates are dropped within this array only, keyed on type, instance, Oid, BscOid
            // and RegionName. With type 5, instance 2, Oid "A" and null BscOid and RegionName the
            // key is "5_2_A__", and a second such element is skipped. Rows already in the database
            // are not checked here.
            Dictionary<string, string> dicNe = new Dictionary<string, string>();
            foreach (MonitorNE ne in monitorNE)
            {
                string strKey=monTypeId + "_" + instanceId + "_" + ne.Oid + "_"+ne.BscOid+"_"+ne.RegionName;
                if (dicNe.ContainsKey(strKey))
                {
                    continue;
                }
                dicNe.Add(strKey, strKey);
                DataRow tempRow = tempTable.NewRow();
                tempRow["te_mon_type_id"] = monTypeId;
                tempRow["te_instance_id"] = instanceId;
                tempRow["te_oid"] = ne.Oid;
                tempRow["te_CityID"] =ne.CityID;
                // District, BSC oid, region name and region point are written only for elements
                // whose Oid is null. An element with an Oid keeps those columns DBNull, while city
                // is always filled.
                if (ne.Oid == null)
                {
                    tempRow["te_DistrictID"] = ne.DistrictID;
                    tempRow["te_bsc_oid"] = ne.BscOid;
                    tempRow["te_region_name"] = ne.RegionName;
					tempRow["te_region_point"] = ne.RegionPoint;
                }
                tempTable.Rows.Add(tempRow);
            }
            string strTBName = AdoNetHelper.Instance.SaveMiddleTempTable(tempTable);
            // A null or empty temp-table name returns false without running the insert.
            if (!string.IsNullOrEmpty(strTBName))
            {
                // Column order in the insert must match the select list. The te_region_point
                // column lands in region_points.
                string strSql = string.Format("insert into mod_mon_sevalm_ne  ( mon_type_id ,instance_id ,oid ,city_id ,district_id ,bsc_oid,region_name,region_points) "+
                    " select te_mon_type_id ,te_instance_id ,te_oid ,te_CityID ,te_DistrictID ,te_bsc_oid, te_region_name,te_region_point from {0}", strTBName);
                try
                {
                    AdoNetHelper.Instance.DoExecute(strSql);
                    hr= true;
                }
                catch (Exception ex)
                {
                    LogHandle.Info(ex.ToString());
                }
            }
            return hr;
        }
        #endregion

        #region 操作屏蔽

        /// <summary>
        /// 获取屏蔽信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetMonitorShields(string sqlWhere)
        {
            DataTable dt = new DataTable();
            // The where text goes through SelectDataRTable, so it must start with "where". Text of
            // four characters or fewer is dropped and every shield row is returned.
            string sqlCountTable = " mod_mon_shield_info";  
            dt = SelectDataRTable(sqlCountTable, SqlContent.SelectStrGetMonitorShields, sqlWhere);
            return dt;
        }

        /// <summary>
        /// 增加监控屏蔽
        /// </summary>
        /// <param name="shield"></param>
        /// <returns></returns>
        public bool AddMonitorShield(ref MonitorShield shield)
        {
            bool hr = false;
            // Request, execute and cancel times are all formatted in mode 1 before they are
            // embedded.
            string strRequestTime = AutoMonitorPrivate.GetDateTimeString(shield.RequestTime, 1);
            string strExecuteTime = AutoMonitorPrivate.GetDateTimeString(shield.ExecuteTime, 1);
            string strCancelTime = AutoMonitorPrivate.GetDateTimeString(shield.CancelTime, 1);
            // The value MaxPrimaryValue returns for shield_id becomes the new shield's id. It is
            // copied to shield.ID only when the insert succeeds.
            int iShield=AdoNetHelper.Instance .MaxPrimaryValue("mod_mon_shield_info ", "shield_id ");
            // Thirteen arguments fill {0} to {12}: id, name, requester, request time, running
            // flag, executor, execute time, cause, remark, cancel reason, canceller, cancel time,
            // time expression. Name, cause and remark are escaped.
            string sqlAddShield = string.Format(SqlContent.sqlAddMonitorShield, iShield, EscapeSqlText(shield.Name),
                                                    shield.RequestUser, strRequestTime, shield.IsRunning, shield.ExecuteUser,
                                                    strExecuteTime, EscapeSqlText(shield.Cause),EscapeSqlText(shield.Remark),shield.CancelResion,
                                                    shield.CancelPeople,strCancelTime,shield.ShieldTimeExp);

            int iRes = AdoNetHelper.Instance.DoExecute(sqlAddShield);
            if (iRes == 1)
            {
                hr = true;
                shield.ID = iShield;
            }
            return hr;
        }
        /// <summary>
        /// 修改监控屏蔽
        /// </summary>
        /// <param name="shield"></param>
        /// <returns></returns>
        public bool UpdateMonitorShield(MonitorShield shield)
        {
            bool hr = false;
            string strRequestTime = AutoMonitorPrivate.GetDateTimeString(shield.RequestTime, 1);
            string strExecuteTime = AutoMonitorPrivate.GetDateTimeString(shield.ExecuteTime, 1);
            string strCancelTime = AutoMonitorPrivate.GetDateTimeString(shield.CancelTime, 1);
            // Same values as the insert without a new id. shield.ID sits at {8}, between Remark
            // and CancelResion, so the update template must use {8} in its where clause.
            string sqlUpdateShield = string.Format(SqlContent.sqlUpdateMonitorShield, EscapeSqlText(shield.Name),
                                                    shield.RequestUser, strRequestTime, shield.IsRunning, shield.ExecuteUser,
                                                    strExecuteTime, EscapeSqlText(shield.Cause),EscapeSqlText(shield.Remark),shield.ID,shield.CancelResion,
                                                    shield.CancelPeople,strCancelTime,shield.ShieldTimeExp);
            int iRes = AdoNetHelper.Instance.DoExecute(sqlUpdateShield);
            if (iRes == 1)
            {
                hr = true;
            }
            return hr;
        }

        /// <summary>
        /// 验证删除时，关联的子表
        /// </summary>
        /// <param name="shieldId"></param>
        /// <returns></returns>
        public int RMonitorShield(int shieldId)
        {
            // Returns the number of shielded-element rows that still refer to the shield, so a
            // caller can test for them before calling DeleteMonitorShield.
            string sqlCountTable = "mod_mon_shield_ne_info";
            string sqlWhereTable = "shield_id=" + shieldId;
            return CheckCountRTable(sqlCountTable, sqlWhereTable);
        }

        /// <summary>
        /// 删除监控屏蔽
        /// </summary>
        /// <param name="shieldId"></param>
        /// <returns></returns>
        public bool DeleteMonitorShield(int shieldId)
        {
            bool hr = false;
            // Any positive row count is success. This call does not remove the shield's element
            // rows; DeleteMonitorShieldNE(int) does that separately.
            string sqlDeleteShield = string.Format(SqlContent.sqlDeleteMonitorShield, shieldId);
            int iRes = AdoNetHelper.Instance.DoExecute(sqlDeleteShield);
            if (iRes > 0)
            {
                hr = true;
            }
            return hr;
        }
        /// <summary>
        /// 删除监控屏蔽网元
        /// </summary>
        /// <returns></returns>
        public bool DeleteMonitorShieldNE(int shieldID)
        {
            bool hr = false;
            // Removes element rows by shield id alone through sqlDeleteMonitorShieldNE2. Removing
            // several rows counts as success.
            string sqlDelete = string.Format(SqlContent.sqlDeleteMonitorShieldNE2, shieldID);
            int iRes = AdoNetHelper.Instance.DoExecute(sqlDelete);
            if (iRes > 0)
            {
                hr = true;
            }
            return hr;
        }
        
        /// <summary>
        /// 删除监控屏蔽网元
        /// </summary>
        /// <param name="shieldNE"></param>
        /// <returns></returns>
        public bool DeleteMonitorShieldNE(MonitorShieldNE shieldNE)
        {
            bool hr = false;
            // Only ShieldID and MonTypeID are passed to the template. Success needs exactly one
            // affected row, so a delete that removes two rows returns false.
            string sqlDeleteShieldNE = string.Format(SqlContent.sqlDeleteMonitorShieldNE, shieldNE.ShieldID,
                shieldNE.MonTypeID);
            int iRes = AdoNetHelper.Instance.DoExecute(sqlDeleteShieldNE);
            if (iRes == 1)
            {
                hr = true;
            }
            return hr;
        }
        /// <summary>
        /// 获取监控任务shield_id
        /// </summary>
        /// <returns></returns>
        public DataTable GetGetMonitorshieldIds(string sqlWhere)
        {
            DataTable dt = new DataTable();
            // Only shield_id is selected. The where text follows SelectDataRTable's rule that four
            // characters or fewer means no filter.
            string sqlCountTable = " mod_mon_shield_ne_info ";
            string sqlKeyTable = " shield_id ";
            dt = SelectDataRTable(sqlCountTable, sqlKeyTable, sqlWhere);
            return dt;
        }
        /// <summary>
        /// 获取监控任务网元信息
        /// </summary>
        /// <param name="shieldId"></param>
        /// <returns></returns>
        public DataTable GetMonitorshieldneList(int shieldId)
        {
            DataTable dt = new DataTable();
            string sqlCountTable = " mod_mon_shield_ne_info ";          
            // The filter is built from an int, so no quoting or escaping is involved.
            string sqlWhere = " where shield_id= " + shieldId.ToString();
            dt= SelectDataRTable(sqlCountTable, SqlContent.SelectStrGetMonitorshieldneList, sqlWhere);          
            return dt;
        }
        /// <summary>
        /// 增加任务网元信息
        /// </summary>
        /// <param name="shieldNE"></param>
        /// <returns></returns>
        public bool AddMonitorShieldNE(MonitorShieldNE shieldNE)
        {
            bool hr = false;

            // Fills {0} to {5} with shield id, type id, element oid, cancel flag, operation time
            // and object level. This method does not check for an existing row;
            // IsHaveMonitorShieldNE does.
            string strDateTime = AutoMonitorPrivate.GetDateTimeString(shieldNE.LatestOperationTime, 1);
            string sqlAddMonitorShieldNE = string.Format(SqlContent.sqlAddMonitorShieldNE,shieldNE.ShieldID,
                shieldNE.MonTypeID,shieldNE.NEOid,shieldNE.IsCancalShield, strDateTime,shieldNE.ObjectLevelID );
            int iRes = AdoNetHelper.Instance.DoExecute(sqlAddMonitorShieldNE);
            if (iRes == 1)
            {
                hr = true;
            }
            return hr;
        }

        /// <summary>
        ///是否已经存在网元监控任务信息
        /// </summary>
        /// <param name="shieldNE"></param>
        /// <returns></returns>
        public int IsHaveMonitorShieldNE(MonitorShieldNE shieldNE)
        {
            // A count above 0 means the shield already covers this element for this type. The oid
            // is escaped and compared as quoted text.
            string sqlCountTable = "mod_mon_shield_ne_info";
            string strWhere = string.Format("shield_id ={0} and mon_type_id ={1} and  oid = '{2}' ",
                shieldNE.ShieldID, shieldNE.MonTypeID, EscapeSqlText(shieldNE.NEOid));
            return CheckCountRTable(sqlCountTable,strWhere);
        }
        #endregion

        #region 操作短信用户
        /// <summary>
        /// 获取监控短信用户
        /// </summary>
        /// <param name="whereStr"></param>
        /// <returns></returns>
        public MDataTable GetMonitorSmsUsers(string whereStr)
        {
            // Runs through an IDatabase taken from ServiceLocator instead of AdoNetHelper.
            // whereStr is placed into the template as given. Columns are added only after a
            // non-null result, so a null result returns a table with no columns.
            MDataTable dt = new MDataTable();
            string sql = string.Format(SqlContent.sqlGetMonitorSmsUsers,whereStr);    
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            DataTable dt1 = db.ExecuteDataTable(sql);

          
            if (dt1 != null)
            {
                dt.Columns.Add("userID", typeof(int));
                dt.Columns.Add("userName");
                dt.Columns.Add("cityID", typeof(int));
                dt.Columns.Add("districtID", typeof(int));
                dt.Columns.Add("mobile1", typeof(string));
                dt.Columns.Add("mobile2", typeof(string));
                dt.Columns.Add("mobile3", typeof(string));
                dt.Columns.Add("isUsed1", typeof(int));
                dt.Columns.Add("isUsed2", typeof(int));
                dt.Columns.Add("isUsed3", typeof(int));
                dt.Columns.Add("isUsed1Name", typeof(string));
                dt.Columns.Add("isUsed2Name", typeof(string));
                dt.Columns.Add("isUsed3Name", typeof(string));

                dt.Columns.Add("isUsedMail", typeof(int));
                dt.Columns.Add("isUsedMailName", typeof(string));
                dt.Columns.Add("emailAddress", typeof(string));

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    DataRow newrow = dt.NewRow();
                    newrow["userID"] = dt1.Rows[i]["userID"];
                    newrow["userName"] = dt1.Rows[i]["userName"].ToString();
                    newrow["cityID"] = dt1.Rows[i]["cityID"];
                    newrow["districtID"] = dt1.Rows[i]["districtID"];
                    newrow["mobile1"] = dt1.Rows[i]["mobile1"].ToString();
                    newrow["mobile2"] = dt1.Rows[i]["mobile2"].ToString();
                    newrow["mobile3"] = dt1.Rows[i]["mobile3"].ToString();
                    // Each use flag gets a yes/no display column. Only the text "1" gives 是 (yes),
                    // and an empty or DBNull flag gives 否 (no).
                    if (dt1.Rows[i]["isUsed1"] != null)
                    {
                        newrow["isUsed1Name"] = (dt1.Rows[i]["isUsed1"].ToString() == "1" ? "是" : "否");
                        newrow["isUsed1"] = dt1.Rows[i]["isUsed1"];
                    }
                    if (dt1.Rows[i]["isUsed2"] != null)
                    {
                        newrow["isUsed2Name"] = (dt1.Rows[i]["isUsed2"].ToString() == "1" ? "是" : "否");
                        newrow["isUsed2"] = dt1.Rows[i]["isUsed2"];
                    }
                    if (dt1.Rows[i]["isUsed3"] != null)
                    {
                        newrow["isUsed3Name"] = (dt1.Rows[i]["isUsed3"].ToString() == "1" ? "是" : "否");
                        newrow["isUsed3"] = dt1.Rows[i]["isUsed3"];
                    }
                    newrow["emailAddress"] = dt1.Rows[i]["emailAddress"].ToString();
                    if (dt1.Rows[i]["isUsedMail"] != null)
                    {
                        newrow["isUsedMailName"] = (dt1.Rows[i]["isUsedMail"].ToString() == "1" ? "是" : "否");
                        newrow["isUsedMail"] = dt1.Rows[i]["isUsedMail"];
                    }
                    dt.Rows.Add(newrow);
                }
                
            }
            return dt;
        }
        /// <summary>
        /// 获取监控短信用户ID
        /// </summary>
        /// <param name="whereStr"></param>
        /// <returns></returns>
        public DataTable GetMonitorSmsUserId(string whereStr)
        {
            DataTable dt = new DataTable();
            // whereStr is placed into sqlGetMonitorSmsUserID as given, and the raw result is
            // returned.
            string sql = string.Format(SqlContent.sqlGetMonitorSmsUserID, whereStr);
            dt = AdoNetHelper.Instance.QueryDataTable(sql);
            return dt;
        }
        /// <summary>
        /// 增加短信用户
        /// </summary>
        /// <param name="smsUser"></param>
        /// <returns></returns>
        public bool AddMonitorSmsUser(ref MonitorSmsUser smsUser)
        {
            bool hr = false;

            // The value MaxPrimaryValue returns for user_id becomes the new user's id. It is
            // written to smsUser.ID only on a one-row insert.
            int iuserId=AdoNetHelper.Instance .MaxPrimaryValue("mod_mon_sms_user ", "user_id ");
            // Fills {0} to {11}: id, name, city, district, three mobiles, three mobile flags,
            // email, mail flag. Name and email are escaped; mobile numbers are embedded as given.
            string sqlAddSmsUser = string.Format(SqlContent.sqlAddMonitorSmsUser, iuserId, EscapeSqlText(smsUser.Name),
                                                    smsUser.CityID, smsUser.DistrictID, smsUser.Mobile1, smsUser.Mobile2,
                                                    smsUser.Mobile3, smsUser.IsUsed1, smsUser.IsUsed2, smsUser.IsUsed3,
                                                    EscapeSqlText(smsUser.EmailAddress),smsUser.IsUsedMail);
            int iRes = AdoNetHelper.Instance.DoExecute(sqlAddSmsUser);
            if (iRes == 1)
            {
                smsUser.ID = iuserId;
                hr = true;
            }
            return hr;
        }
        /// <summary>
        /// 修改监控短信用户
        /// </summary>
        /// <param name="smsUser"></param>
        /// <returns></returns>
        public bool UpdateMonitorSmsUser(MonitorSmsUser smsUser)
        {
            bool hr = false;

            // ID comes last at {11}, after the same fields as the insert.
            string sqlUpdateSmsUser = string.Format(SqlContent.sqlUpdateMonitorSmsUser, EscapeSqlText(smsUser.Name),
                                                    smsUser.CityID, smsUser.DistrictID, smsUser.Mobile1, smsUser.Mobile2,
                                                    smsUser.Mobile3, smsUser.IsUsed1, smsUser.IsUsed2, smsUser.IsUsed3,
                                                    EscapeSqlText(smsUser.EmailAddress),smsUser.IsUsedMail,smsUser.ID);
            int iRes = AdoNetHelper.Instance.DoExecute(sqlUpdateSmsUser);
            if (iRes == 1)
            {
                hr = true;
            }
            return hr;
        }

        /// <summary>
        /// 检验是否关联子表
        /// </summary>
        /// <param name="smsUserIds"></param>
        /// <returns></returns>
        public int CheckCountuserRelation(string smsUserIds)
        {
            // smsUserIds must be a non-empty comma-separated id list. "3,8" gives "user_id in
            // (3,8)". The result is the number of relation rows that still refer to those users.
            string sqlCountTable = "mod_mon_sms_user_relation";
            string sqlWhereTable = "user_id  in (" + smsUserIds + ")";        
            return CheckCountRTable(sqlCountTable, sqlWhereTable);
        }
        /// <summary>
        /// 删除短信用户
        /// </summary>
        /// <param name="smsUserIds"></param>
        /// <returns></returns>
        public bool DeleteMonitorSmsUser(string smsUserIds)
        {
            string sqlCountTable = "mod_mon_sms_user";
            // Deletes only the user rows. Their relation rows are removed by DeleteMonitorSmsSend,
            // and the order of the two calls is up to the caller. Any deleted row counts as
            // success.
            string sqlWhereTable = "user_id  in (" + smsUserIds + ")";
            return DeleteDataRTable(sqlCountTable, sqlWhereTable);
        }
        /// <summary>
        /// 删除短信用户和短信发送类关联关系
        /// </summary>
        /// <param name="smsUserIds"></param>
        /// <returns></returns>
        public bool DeleteMonitorSmsSend(string smsUserIds)
        {
            string sqlCountTable = "mod_mon_sms_user_relation";
            string sqlWhereTable = "user_id  in (" + smsUserIds + ")";
            return DeleteDataRTable(sqlCountTable, sqlWhereTable);
        }

        #endregion

        #region 八、短信发送信息维护，不涉及监控结果时
        /// <summary>
        /// 短信发送
        /// </summary>
        /// <returns></returns>
        public MDataTable GetMonitorSmsSendInfo(string wherestr)
        {
            // Produces one display row per send-relation row. User, type, instance and level names
            // are looked up in three tables loaded once per call.
            MDataTable dt = new MDataTable();
            
            DataTable dtt = new DataTable();
            dt.Columns.Add("userID", typeof(int));
            dt.Columns.Add("userName", typeof(string));
            dt.Columns.Add("sevalmTypeID", typeof(int));
            dt.Columns.Add("sevalmTypeName", typeof(string));
            dt.Columns.Add("sevalmInstanceID", typeof(int));
            dt.Columns.Add("sevalmInstanceName", typeof(string));
            dt.Columns.Add("sevalmLevelID", typeof(int));
            dt.Columns.Add("sevalmLevelName", typeof(string));
            // wherestr is appended directly after the template, so it must carry its own "where"
            // or be empty.
            dtt = AdoNetHelper.Instance.QueryDataTable(SqlContent.sqlGetMonitorSmsSendInfo + wherestr);
            // All users, all type-level pairs and all instances are loaded without filters and
            // used only as in-memory lookups.
            DataTable dtUser = GetMonitorSmsUsers("");
            DataTable dtmonType = GetLevlsJoinTypes("");
            DataTable dtInstance=SelectDataRTable("mod_mon_sevalm_instance" ,
                  " mon_type_id ,instance_id ,instance_name ,alarm_generate_time_exp  ,alarm_resume_time_exp  ,user_name ,time_stamp  ,is_valid ,remark ","");
            if (dtt != null)
            {
                if (dtt.Rows.Count > 0)
                {
                    for (int i = 0; i < dtt.Rows.Count; i++)
                    {
                        DataRow row = dt.NewRow();
                        // Ids are stored through their text form and read back as strings for the
                        // Select expressions. Converting the instance id back with Convert.ToInt32
                        // requires a numeric value.
                        row["userID"] = dtt.Rows[i]["user_id"].ToString();
                        string strUserId = row["userID"].ToString();
                        DataRow[] drs = dtUser.Select("userId='" + strUserId + "'");
                        if (drs != null && drs.Length > 0)
                        {
                            row["userName"] = drs[0]["userName"].ToString();
                        }
                        row["sevalmTypeID"] = dtt.Rows[i]["sevalm_type_id"].ToString();
                        string strSevTypeId = row["sevalmTypeID"].ToString();
                        DataRow[] drst = dtmonType.Select(" mon_type_id='" + strSevTypeId + "'");
                        if (drst != null && drst.Length > 0)
                        {
                            row["sevalmTypeName"] = drst[0]["mon_type_name"].ToString();
                        }
                        row["sevalmInstanceID"] = dtt.Rows[i]["sevalm_instance_id"].ToString();
                        int sevalmInstanceID = Convert.ToInt32(row["sevalmInstanceID"].ToString());
                        DataRow[] drsi =dtInstance.Select(" instance_id='"+sevalmInstanceID+"'");
                        if (drsi != null && drsi.Length > 0)
                        {
                            row["sevalmInstanceName"] = drsi[0]["instance_name"].ToString();
                        }
                        row["sevalmLevelID"] = dtt.Rows[i]["sevalm_level_id"].ToString();
                        string strLevelID = row["sevalmLevelID"].ToString();
                        // The level name is matched on type id and level id together. Level ids
                        // restart at 1 for each type (AddMonitorType numbers them by position), so
                        // the level id alone is not unique.
                        DataRow[] drsL = dtmonType.Select(" mon_type_id=" + strSevTypeId +"and sevalm_level_id="+strLevelID);
                        if (drsL != null && drsL.Length > 0)
                        {
                            row["sevalmLevelName"] = drsL[0]["sevalm_level_name"].ToString();
                        }
                        dt.Rows.Add(row);
                    }
                }
            }
            return dt;
        } 

        /// <summary>
        /// 增加发送信息
        /// </summary>
        /// <param name="smsSend"></param>
        /// <returns></returns>
        public bool AddMonitorSmsSendInfo(MonitorSmsSend smsSend)
        {
            bool hr = false;
            // Placeholder order is type, instance, level, user. Success needs exactly one affected
            // row.
            string sqlAddSmsSend = string.Format(SqlContent.sqlAddMonitorSmsSendInfo, smsSend.MonitorTypeID,
                smsSend.MonitorInstanceID, smsSend.MonitorLevelID, smsSend.UserID);
            int iRes = AdoNetHelper.Instance.DoExecute(sqlAddSmsSend);
            if (iRes == 1)
            {
                hr = true;
            }
            return hr;
        }
        /// <summary>
        /// 删除发送信息
        /// </summary>
        /// <param name="smsSend"></param>
        /// <returns></returns>
        public bool DeleteMonitorSmsSendInfo(MonitorSmsSend smsSend)
        {
            bool hr = false;
            // The row is identified by the same four ids in the same order. A delete that matches
            // no row, or more than one, returns false.
            string sqlDeleteSmsSend = string.Format(SqlContent.sqlDeleteMonitorSmsSendInfo, smsSend.MonitorTypeID,
                smsSend.MonitorInstanceID, smsSend.MonitorLevelID, smsSend.UserID);
            int iRes = AdoNetHelper.Instance.DoExecute(sqlDeleteSmsSend);
            if (iRes == 1)
            {
                hr = true;
            }
            return hr;
        }
        /// <summary>
        /// 获取监控短信发送的内容(DataTable)，不涉及监控结果
        /// </summary>
        /// <returns></returns>
        public DataTable GetMonitorSmsContent(string whereStr)
        {
            // whereStr is placed into sqlGetMonitorSmsContent as given, and the raw result is
            // returned.
            string strSql = string.Format(SqlContent.sqlGetMonitorSmsContent,  whereStr);         
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(strSql);          
            return dt;
        }
        #endregion

        #region  十三、短信发送信息维护，涉及监控结果时

        /// <summary>
        /// 获取监控短信发送的内容(DataTable)
        /// </summary>
        /// <returns></returns>
        public DataTable GetMonitorSmsContentJoinNe(string whereStr)
        {
            DataTable dt = new DataTable();        
            // Same as GetMonitorSmsContent, but the template also joins the monitored elements.
            string strSql = string.Format(SqlContent.sqlGetMonitorSmsContentJoinNe, whereStr);           
            dt = AdoNetHelper.Instance.QueryDataTable(strSql);
            return dt;
        }
        public MDataTable GetMonitorSmsSendInfoList(string wherestr)
        {
            // Returns null, not an empty table, when the query yields nothing. Otherwise the
            // result is converted with MDataTable.TableToMTable.
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(SqlContent.sqlGetMonitorSmsSendInfo + wherestr);
            if (dt == null) return null;
            MDataTable dtDataTable = MDataTable.TableToMTable(dt);
            return dtDataTable;

        }
        public MDataTable GetMonitorSmsSendInfoJoinUser(string wherestr)
        {
            // Same pattern as GetMonitorSmsSendInfoList, with the user-joined template.
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(SqlContent.sqlGetMonitorSmsSendInfoJoinUser + wherestr);
            if (dt == null) return null;
            MDataTable dtDataTable = MDataTable.TableToMTable(dt);
            return dtDataTable;

        }
        public MDataTable GetinstanceidFormsevalm_ne(string sqlWhere)
        {
            // sqlWhere fills the only placeholder of the template, and a null result maps to null.
            string sql = string.Format(SqlContent.GetinstanceidFormsevalm_ne, sqlWhere);
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            if (dt == null) return null;
            MDataTable dtDataTable = MDataTable.TableToMTable(dt);
            return dtDataTable;

        }
        public DataTable GetUserInfoList(string typeId,string instanceId,string levelId)
        {
            // Type, instance and level ids are passed as text and placed into {0}, {1} and {2}
            // unchanged.
            string sql = string.Format(SqlContent.sqlGetUserInfoList, typeId,instanceId, levelId);
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            return dt;
        }
        public DataTable GetUserInfoAll()
        {
            // The template is used without arguments.
            string sql = string.Format(SqlContent.sqlGetUserInfoAll);
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            return dt;
        }
        #endregion

        #region 数据库操作

        /// <summary>
        /// 查询相关表
        /// </summary>
        /// <param name="tablestr"></param>
        /// <param name="wherestr"></param>
        /// <returns></returns>
        internal int CheckCountRTable(string tablestr,string wherestr)
        {
            int res = 0;
            // The template is expected to return a count in the first cell. A null result or no
            // rows gives 0. A DBNull first cell becomes empty text, which Convert.ToInt32 cannot
            // parse.
            string sqlSelect =string.Format( SqlContent.sqlCheckCountRTable ,tablestr,wherestr );
            DataTable dt = new DataTable();
            dt = AdoNetHelper.Instance.QueryDataTable(sqlSelect);
            if (dt != null && dt.Rows .Count>0)
	        {
                res = Convert.ToInt32(dt.Rows[0][0].ToString());
	        }
            return res;

        }
        /// <summary>
        /// 更新表中的数据sqlUpdateDataRTable
        /// </summary>
        /// <param name="tablestr"></param>
        /// <param name="setStr"></param>
        /// <param name="whereStr"></param>
        /// <returns></returns>
        internal bool UpdateDataRTable(string tablestr, string setStr, string whereStr)
        {
            bool hr = false;
            int res = 0;
            // tablestr, setStr and whereStr go into the update template as given. Any positive
            // affected count is success.
            string sqlSelect =string.Format(  SqlContent.sqlUpdateDataRTable,tablestr,setStr,whereStr );
            res = AdoNetHelper.Instance.DoExecute(sqlSelect);
            if (res > 0)
            {
                hr = true;
            }
            return hr;
        }

        /// <summary>
        /// 删除表中数据
        /// </summary>
        /// <param name="tablestr"></param>
        /// <param name="wherestr"></param>
        /// <returns></returns>
        internal bool DeleteDataRTable(string tablestr,string wherestr)
        {
            bool hr = false;
            int res = 0;           
            // Deletes with the given where text. Any positive affected count is success, and zero
            // matched rows return false.
            string sqldelete=string.Format(SqlContent.sqlDeltDataRTable,tablestr,wherestr);
            res = AdoNetHelper.Instance.DoExecute(sqldelete);
            if (res > 0)
            {
                hr = true;
            }
            return hr;
        }

        internal DataTable SelectDataRTable(string tablestr, string selectStr,string whereStr)
        {
            DataTable dt = new DataTable();
            string sql = "";
            // Only a where text longer than four characters is used, so "", "    " and any other
            // text of four characters or fewer mean no filter. Callers pass the full clause, for
            // example " where shield_id= 5". A null whereStr would throw on .Length.
            if (whereStr.Length > 4)
            {
                sql = string.Format(SqlContent.sqlSelectDataRTable, selectStr, tablestr, whereStr);
            }
            else
            {
                sql = string.Format(SqlContent.sqlSelectDataRTable, selectStr, tablestr, "");
            }
            dt = AdoNetHelper.Instance.QueryDataTable(sql);
            return dt;
        }
        internal MDataTable GetInstance(int typeID)
        {
            MDataTable dt = new MDataTable();
            // Loads every monitored-element row of one type, with the same column list as the
            // batch insert uses.
            string sql = string.Format("select mon_type_id,instance_id,oid,city_id,district_id,bsc_oid,region_name,region_points " +
                " from mod_mon_sevalm_ne where mon_type_id={0}",typeID);
            AdoNetHelper.Instance.Fill(sql, dt);
            return MDataTable.TableToMTable(dt);
        }
        internal MDataTable GetInstance(int typeID,int instanceID)
        {
            MDataTable dt = new MDataTable();
            // Same as the one-argument overload, narrowed to a single instance.
            string sql = string.Format("select mon_type_id,instance_id,oid,city_id,district_id,bsc_oid,region_name,region_points " +
                " from mod_mon_sevalm_ne where mon_type_id={0} and instance_id={1}", typeID, instanceID);
            AdoNetHelper.Instance.Fill(sql, dt);
            return MDataTable.TableToMTable(dt);
        }
        /// <summary>
        /// 插入表数据
        /// </summary>
        /// <param name="tablestr"></param>
        /// <param name="fieldStr"></param>
        /// <param name="valuesStr"></param>
        /// <returns></returns>
        internal bool InsertDataRTable(string tablestr, string fieldStr,string valuesStr)
        {
            bool hr = false;
            int res = 0;            
            // The field list and value list are substituted verbatim, so their counts and order
            // must match.
            string sqlInsert =string.Format(SqlContent.sqlInsertDataRTable,tablestr,fieldStr,valuesStr);
            res = AdoNetHelper.Instance.DoExecute(sqlInsert);
            if (res > 0)
            {
                hr = true;
            }
            return hr;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string EscapeSqlText(string value)
        {
            // Doubles each single quote, so a'b becomes a''b inside a quoted literal. A null stays
            // null, and string.Format renders it as empty text, so '{2}' becomes ''.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
        /// <summary>
        /// 创建DTMonitorLevel表结构
        /// </summary>
        /// <returns></returns>
        internal static MDataTable CreateTableDTMonitorLevel()
        {
            // Column set used by GetMonitorLevels. The two display-name columns and monTypeName
            // are filled from lookups, and the others are copied from the query. SetupCaptions
            // runs after every column has been added.
            MDataTable table = new MDataTable();
            table.TableName = "DTMonitorLevel";
            table.Columns.Add("timeUnitName", typeof(string));
            table.Columns.Add("smsDelaySentCfgName", typeof(string));

            table.Columns.Add("monTypeName", typeof(string));
            table.Columns.Add("monTypeID", typeof(int));
            table.Columns.Add("sevalmLevelID", typeof(int));
            table.Columns.Add("sevalmLevelName",typeof(string));
            table.Columns.Add("colorValue", typeof(int));
            table.Columns.Add("timeSpan", typeof(float));
            table.Columns.Add("timeUnit", typeof(uint));
            table.Columns.Add("almValueExp",typeof(string) );
            table.Columns.Add("smsDelaySentCfg", typeof(string));
            table.Columns.Add("smsContExp", typeof(string));
            table.Columns.Add("isValid", typeof(int));
            table.Columns.Add("isValidName", typeof(bool));
            table.Columns.Add("remark");

            table.SetupCaptions();

            return table;
        }

        public DataTable GetMonitorSmsRelationAlm(int smsId)
        {
            DataTable dt = new DataTable();
            // smsId fills the template, and AdoNetHelper.Fill loads the rows into a new DataTable.
            string sql = string.Format(SqlContent.sqlGetMonitorSmsRelationAlm, smsId);
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        public DataTable GetMonitorResultInfo(string whereStr)
        {
            // Result rows are read through DoQueryAsync, so progress is reported to
            // JobProgressListener and an MDataTable comes back.
            string sql = string.Format(SqlContent.sqlGetMonitorResultInfo, whereStr);
            DataTable dt = DoQueryAsync(sql);
            return dt;
        }

        private MDataTable DoQueryAsync(string sql)
        {
            // A database object is taken from ServiceLocator and configured before the query runs:
            // the progress listener is attached, and CreateDataTable is set so ExecuteDataTable
            // builds an MDataTable. The cast to MDataTable depends on that factory being set
            // first.
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.JobProgressListener = JobProgressListener;
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable data = (MDataTable)db.ExecuteDataTable(sql);
            return data;
        }

        public DataTable GetMonitorGroupCount(string whereStr)
        {
            DataTable dt = new DataTable();
            // " group by sevalm_level_id" is appended to whereStr before formatting. "where
            // mon_type_id=3" gives one row per level of type 3 with its count in cnt, and an empty
            // whereStr counts every result per level.
            string sql = string.Format("select sevalm_level_id ,count(*) as cnt from mod_mon_sevalm_result {0} ", whereStr + " group by sevalm_level_id ");
            dt = AdoNetHelper.Instance.QueryDataTable(sql);
            return dt;
        }
        /// <summary>
        /// 获取监控网元OID
        /// </summary>
        /// <returns></returns>
        public string GetMonitorsevalmneOId(int? cityid)
        {
            // Returns the oid of the first element row only, or an empty string when there are
            // none. Rows come back in database order, as no order is requested.
            string OID = "";

            DataTable dt = new DataTable();
            string sqlKeyTable = "mod_mon_sevalm_ne ";
            string sqlWhere = " city_id ,oid";
            // A null cityid means no filter. A cityid of 12 gives " where city_id=12", which is
            // longer than four characters and so is kept by SelectDataRTable.
            string sqlWhereTable = cityid.HasValue ? " where city_id=" + cityid.Value : "";



            dt = SelectDataRTable(sqlKeyTable, sqlWhere, sqlWhereTable);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    OID = dt.Rows[0]["oid"].ToString();
                }
            }
            return OID;
        }
        public DataTable GetMonitorshieldneInfo(int shieldId,int mid,string oid)
        {
            DataTable dt = new DataTable();
            string sqlKeyTable = " mod_mon_shield_ne_info ";
            // Shield and type ids are ints, and the oid is escaped and quoted. The columns are the
            // same as in GetMonitorshieldneList.
            string sqlWhereTable = " where shield_id= " + shieldId.ToString()+" and  mon_type_id="+mid+" and oid='"+EscapeSqlText(oid)+"'";

            dt = SelectDataRTable(sqlKeyTable, SqlContent.SelectStrGetMonitorshieldneList, sqlWhereTable);        
            return dt;
        }

        #region  从APP_CONFIG表中获取相关配置   

        /// <summary>
        /// 从APP_CONFIG表中获取相关配置
        /// </summary>
        /// <param name="sqlOther"></param>
        /// <returns></returns>
        public IList<AppConfig> FindAppConfig(string sqlOther)
        {
            IList<AppConfig> result = new List<AppConfig>();
            // sqlOther follows the table name, so it may hold a where or order by clause. remark
            // is selected but not copied into AppConfig. A null result returns an empty list.
            string sqlstr = string.Format(" select app_key, app_value,remark from cfg_app_config {0}", sqlOther);
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sqlstr);
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    AppConfig disMD = new AppConfig();
                    disMD.AppKey = dr["app_key"].ToString();
                    disMD.AppValue = dr["app_value"].ToString();
                    result.Add(disMD);
                }
            }
            return result;
        }
        #endregion

        #region 监控配置导出 
        #region  导出    屏蔽任务网元信息
        /// <summary>
        /// 获取所有屏蔽信息导出
        /// </summary>
        public DataTable GetExportShieldInfo()
        {

            DataTable dt = new DataTable();
            // Inner joins pair each shielded-element row with its shield, its level name and its
            // type name. Element rows whose level or type has no match are left out.
            string sql = " select t.shield_name,t.request_user,t.request_time,t.is_running,t.execute_user, t.execute_time,"+
                " t.shield_time_exp,t.cause,t.cancel_reason,t.cancel_user,t.cancel_time,f.mon_type_name,b.object_level_id,c.level_name,b.oid,b.is_cancal_shield,b.opera_time,t.remark "+
                " from mod_mon_shield_info t ,mod_mon_shield_ne_info b , plat_obj_level c,mod_mon_sevalm_type f "+
                " where  t.shield_id = b.shield_id and  c.level_id = b.object_level_id and f.mon_type_id = b.mon_type_id";  
            dt = AdoNetHelper.Instance.QueryDataTable(sql);
            return dt;
        }
        #endregion

        #region  导出  监控类别及条目信息
        public DataTable GetMonitorTypeInfo(int tpyeid)
        {

            DataTable dt = new DataTable();
            // One type row by id, with name, object level and alarm condition.
            string sql = "select MON_TYPE_ID,MON_TYPE_NAME,OBJECT_LEVEL_ID,ALARM_GENERATE_CONDITION from mod_mon_sevalm_type where MON_TYPE_ID = " + tpyeid;
            dt = AdoNetHelper.Instance.QueryDataTable(sql);
            return dt;
        }
        public Dictionary<string, DataTable> GetExpMonType(int[] typeIds)
        {

            // Results are keyed by type name, so of two ids with the same name only the first is
            // exported. An id with no type row makes GetTypeName return null, and ContainsKey
            // throws ArgumentNullException for a null key.
            Dictionary<string, DataTable> dic = new Dictionary<string, DataTable>();
            foreach (int type in typeIds)
            {
                string name = GetTypeName(type);
                if (!dic.ContainsKey(name))
                    dic.Add(name, GetExpMonType(type));
            }

            return dic;
        }
        /// <summary>
        /// Created once per instance and used by GetExpression to turn PM codes into names.
        /// </summary>
        private IPlatInfo p = PlatInfo.Create();
        /// <summary>
        /// Scratch field-to-value pairs shared by GetExpMonType and AddTypeInfo. Each GetExpMonType
        /// call clears it before filling it again.
        /// </summary>
        private Dictionary<string, string> dicType = new Dictionary<string, string>();
        public DataTable GetExpMonType(int typeid)
        {

            DataTable dtType = new DataTable();
            DataTable dtLevel = new DataTable();
            string sql = "select a.mon_type_name,\r\n" +
       "       a.object_level_id,\r\n" +
       "       a.publish_flag,\r\n" +
       "       a.user_name,\r\n" +
       "       a.time_stamp,\r\n" +
       "       a.alarm_generate_condition,\r\n" +
       "       a.is_valid,\r\n" +
       "       a.is_sms_merge,\r\n" +
	   "a.remark,\r\n" + 
       "       a.alarm_resume_condition,\r\n" +
       "       a.alarm_resume_value_exp,\r\n" +
	   "a.alarm_resume_sms_cont_exp\r\n" +
  "from mod_mon_sevalm_type a where a.mon_type_id =" + typeid;

            // The colour column is returned as an empty literal, so the export carries no colour
            // value.
            string sql1 = "select t.sevalm_level_name,\r\n" +
       "       '' as color,\r\n" +
       "       t.time_span,\r\n" +
       "       t.alm_value_exp,\r\n" +
       "       t.sms_cont_exp,\r\n" +
       "       t.sms_delay_sent_cfg,\r\n" +
       "       t.is_valid,\r\n" +
       "       t.remark\r\n" +
  "from mod_mon_sevalm_level t where t.mon_type_id =" + typeid;
            // Both queries must return rows. dtType.Rows[0] is read unguarded, so a typeid with no
            // type row throws here.
            dtType = AdoNetHelper.Instance.QueryDataTable(sql);
            dtLevel = AdoNetHelper.Instance.QueryDataTable(sql1);
            // Clearing is required because the field outlives each call. Without it, the second
            // export would throw ArgumentException on the first repeated key.
            dicType.Clear();
            dicType.Add("监控类别名称",dtType.Rows[0]["mon_type_name"].ToString());
            dicType.Add("监控类别对象等级", GlobalVariable.GetLevelName(dtType.Rows[0]["object_level_id"].ToString()));

            // Publish flag 2 maps to 系统 (system), 1 to 共享 (shared), 0 to 私有 (private), and any
            // other value to 系统.
            dicType.Add("监控类别等级",GetPublishFlag(dtType.Rows[0]["publish_flag"].ToString()));

            dicType.Add("监控类别创建人", dtType.Rows[0]["user_name"].ToString());
            dicType.Add("监控类别创建时间", dtType.Rows[0]["time_stamp"].ToString());
            dicType.Add("监控类别触发条件", dtType.Rows[0]["alarm_generate_condition"].ToString());
            dicType.Add("监控类别触发条件描述", GetExpression(dtType.Rows[0]["alarm_generate_condition"].ToString()));
            dicType.Add("监控类别是否激活", dtType.Rows[0]["is_valid"].ToString()=="1"?"是":"否");
            dicType.Add("监控类别是否短信合并", dtType.Rows[0]["is_sms_merge"].ToString()=="1"?"是":"否");
            dicType.Add("监控类别备注",dtType.Rows[0]["remark"].ToString());
            // Level entries are inserted between the basic type fields and the resume-condition
            // fields, so they appear in the middle of the export.
            AddTypeInfo(dtLevel);
            dicType.Add("取消屏蔽触发条件表达式", dtType.Rows[0]["alarm_resume_condition"].ToString());
            dicType.Add("取消屏蔽触发条件描述", GetExpression(dtType.Rows[0]["alarm_resume_condition"].ToString()));
            dicType.Add("取消屏蔽取值表达式", dtType.Rows[0]["alarm_resume_value_exp"].ToString());
            dicType.Add("取消屏蔽取值描述", GetExpression(dtType.Rows[0]["alarm_resume_value_exp"].ToString()));
            dicType.Add("取消屏蔽短信内容表达式", dtType.Rows[0]["alarm_resume_sms_cont_exp"].ToString());
            dicType.Add("取消屏蔽短信内容描述", GetExpression(dtType.Rows[0]["alarm_resume_sms_cont_exp"].ToString()));
            


            // The export is a two-column table of field name and filled value, one row per dicType
            // entry.
            DataTable dtExp=new DataTable();
            dtExp.Columns.Add("字段名",typeof(string));
            dtExp.Columns.Add("填写内容", typeof(string));

            DataRow drRow=null;
            foreach(KeyValuePair<string, string> item in dicType)
            {
                drRow=dtExp.NewRow();
                drRow["字段名"]=item.Key;
                drRow["填写内容"]=item.Value;
                dtExp.Rows.Add(drRow);
            }
            return dtExp;
        }

        /// <summary>
        /// 加载告警等级
        /// </summary>
        /// <param name="dtSevalmLevel"></param>
        private void AddTypeInfo(DataTable dtSevalmLevel)
        {
            // Level rows take the labels 黄, 橙 and 红 (yellow, orange, red) by position in the query
            // result, which has no ordering. A fourth level row would index past the array and
            // throw.
            string[] ss = new string[] { "黄", "橙", "红" };
            int i = 0;
            foreach (DataRow dr in dtSevalmLevel.Rows)
            {
                dicType.Add(ss[i] + "色告警等级名称", dr["sevalm_level_name"].ToString());
                // For every level the display colour is written empty and the time unit as 小时
                // (hours).
                dicType.Add(ss[i] + "色告警显示颜色", "");
                dicType.Add(ss[i] + "色告警持续时长", dr["time_span"].ToString());
                dicType.Add(ss[i] + "色告警时间单位", "小时");
                dicType.Add(ss[i] + "色告警告警内容表达式", dr["alm_value_exp"].ToString());
                dicType.Add(ss[i] + "色告警告警内容描述", GetExpression(dr["alm_value_exp"].ToString()));
                dicType.Add(ss[i] + "色告警短信发送延迟", GetDelay(dr["sms_delay_sent_cfg"].ToString()));
                dicType.Add(ss[i] + "色告警短信内容表达式", dr["sms_cont_exp"].ToString());
                dicType.Add(ss[i] + "色告警短信内容描述", dr["sms_cont_exp"].ToString());
                dicType.Add(ss[i] + "色告警是否生效", dr["is_valid"].ToString()=="1"?"是":"否");
                dicType.Add(ss[i] + "色告警备注", dr["remark"].ToString());               
                i++;
            }
        }
        private string GetDelay(string delayType)
        {
            // Codes 1 to 3 give the delayed-sending labels. Code 4 and any unknown value give 及时发送
            // (send promptly).
            string res = delayType;
            switch (res)
            {
                case "1":
                    return "非工作日延时发送";
                case "2":
                    return"工作日非工作时间延时发送";
                case "3":
                    return "非工作日非工作时间都延时发送";
                    case "4":
                    return "及时发送";
            }
            return "及时发送";
        }
        private string GetPublishFlag(string flag)
        {
            string res = flag;
            switch (res)
            {
                case "2":
                    return "系统";
                case "1":
                    return "共享";
                    case "0":
                    return "私有";
            }
            return "系统";
        }
        private string GetTypeName(int typeID)
        {
            // Returns null when no type has this id.
            string sql = "select mon_type_name from mod_mon_sevalm_type where mon_type_id = " + typeID;
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return dt.Rows[0][0].ToString();
            }
        }

        private string GetExpression(string srcExpression)
        {
            try
            {
                // Finds each bracketed token with a lazy match, so "[A]>5 and [B]<3" yields [A]
                // and [B] and not one token spanning both.
                Regex r = new Regex(@"\[.*?\]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                string str = srcExpression;

                MatchCollection mc = r.Matches(str);
   
                foreach (Match ms in mc)
	            {
                    string pmStr = ms.Value.ToString();
                    // Strips the brackets, so [A] becomes A before the name lookup.
                    string oldPm = pmStr.Substring(1, pmStr.Length - 2);       

                    string fullName = p.GetPmName(oldPm);
                    if (!string.IsNullOrEmpty(fullName))
                    {
                        // Replace changes every occurrence of the token. A later match of the same
                        // token then finds nothing left to replace.
                        srcExpression = srcExpression.Replace(pmStr, fullName);
                        continue;
                    }
                    //CDMA相关，解决cdma时，中文表达失败问题；
                    if (GlobalVariable.netType.ObjectName.ToUpper() == "CDMA")
                    {
                        // Only when the network type is CDMA and GetPmName found nothing,
                        // GetCDLName is tried. A token neither lookup resolves stays as written.
                        fullName = p.GetCDLName(oldPm);
                        if (!string.IsNullOrEmpty(fullName))
                        {
                            srcExpression = srcExpression.Replace(pmStr, fullName);
                        }
                    }
                }
                return srcExpression;
            }
            catch (Exception ex)
            {
                // On an exception, the error goes to ExceptionHandle. The expression is returned
                // with whatever replacements were already made.
                ExceptionHandle.HandleException(ex);
            }
            return srcExpression;
        }
        #endregion
        #region  导出  监控实例及网元信息
        public Dictionary<string, DataTable> GetExpMonIns(int[] InsIds)
        {

            // Same pattern as GetExpMonType: results are keyed by instance name, and a repeated
            // name keeps the first instance.
            Dictionary<string, DataTable> dic = new Dictionary<string, DataTable>();
            foreach (int ins in InsIds)
            {
                string name = GetInsName(ins);
                if (!dic.ContainsKey(name))
                    dic.Add(name, GetExpIns(ins));
            }
            return dic;
        }
        public DataTable GetExpIns(int insId)
        {
            string oid = "";
            string level = "";
            // Decides which mod_mon_sevalm_ne column identifies the elements and which object
            // level their names belong to.
            GetNeLevelAndOid(insId, out  oid, out  level);


            // {0} is a column name chosen by GetNeLevelAndOid, one of district_id, bsc_oid or oid.
            // The left outer join yields one row per element, or one row with null element columns
            // when the instance has none. Header fields are read from the first row.
            string sql = string.Format(@"
select t.instance_name,
       t1.mon_type_name,
       t.user_name,
       t.time_stamp,
       t.is_valid,
       t.remark,
       t.alarm_generate_time_exp,
       t.alarm_resume_time_exp,
       t1.object_level_id,
       t2.{0},
       t2.city_id
  from  mod_mon_sevalm_type t1 ,mod_mon_sevalm_instance t
  left outer join mod_mon_sevalm_ne t2 on t.instance_id = t2.instance_id
 where t.mon_type_id = t1.mon_type_id
   and t.instance_id ={1} ", oid,insId);

            DataTable dtin = AdoNetHelper.Instance.QueryDataTable(sql);
            // A null result returns null. Zero rows would make the Rows[0] reads below throw.
            if (dtin == null) return null;
            // Selects the distinct names of SMS recipients linked to the instance through the
            // relation table.
            string sqlUser = @" select distinct t3.user_name
   from mod_mon_sevalm_instance   t,
        mod_mon_sms_user          t3,
        mod_mon_sms_user_relation t4
  where t3.user_id = t4.user_id and t4.sevalm_instance_id = " + insId;

            // An empty level means the elements are plain oids, or there are none. The instance's
            // type object level is then used for names and for the range label.
            if (level == "")
            {
                level = dtin.Rows[0]["object_level_id"].ToString();
            }

            DataTable dtUsr = AdoNetHelper.Instance.QueryDataTable(sqlUser);

            string[] nes = GetNesInfo(dtin, oid, level);

            Dictionary<string, string> dicIns = new Dictionary<string, string>();

            dicIns.Add("监控实例名称", dtin.Rows[0]["instance_name"].ToString());
            dicIns.Add("所属监控类别", dtin.Rows[0]["mon_type_name"].ToString());
            dicIns.Add("创建人", dtin.Rows[0]["user_name"].ToString());
            dicIns.Add("创建时间", dtin.Rows[0]["time_stamp"].ToString());
            dicIns.Add("是否激活", dtin.Rows[0]["is_valid"].ToString() == "1" ? "是" : "否");
            dicIns.Add("备注", dtin.Rows[0]["remark"].ToString());
            dicIns.Add("监控时间表达式", dtin.Rows[0]["alarm_generate_time_exp"].ToString());
            // Both description entries repeat the raw time expression text.
            dicIns.Add("监控时间描述", dtin.Rows[0]["alarm_generate_time_exp"].ToString());
            dicIns.Add("取消屏蔽时间表达式", dtin.Rows[0]["alarm_resume_time_exp"].ToString());
            dicIns.Add("取消屏蔽时间描述", dtin.Rows[0]["alarm_resume_time_exp"].ToString());
            dicIns.Add("监控网元范围", GlobalVariable.GetLevelName(level));
            // The city comes from the first row only.
            dicIns.Add("监控网元城市", GetCityName(dtin.Rows[0]["city_id"].ToString()));
            dicIns.Add("监控网元ID列表", nes[0]);
            dicIns.Add("监控网元名称列表", nes[1]);
            dicIns.Add("短信接收人列表", GetUser(dtUsr));
            DataTable dtExp = new DataTable();
            dtExp.Columns.Add("字段名", typeof(string));
            dtExp.Columns.Add("填写内容", typeof(string));

            DataRow drRow = null;
            foreach (KeyValuePair<string, string> item in dicIns)
            {
                drRow = dtExp.NewRow();
                drRow["字段名"] = item.Key;
                drRow["填写内容"] = item.Value;
                dtExp.Rows.Add(drRow);
            }
            return dtExp;
        }
        private string[] GetNesInfo(DataTable dt, string oidType, string levelType)
        {
            // Builds parallel semicolon-separated lists of ids and names. Oids "A" and "B" give
            // "A;B" and the two names joined the same way. A separator is added only once nes[0]
            // is non-empty, so an empty first id adds no leading ";".
            string[] nes = new string[2] { "", "" };
            // Repeats GetExpIns's level fallback, so a caller that passes an empty level still
            // gets names.
            if (levelType == "" && dt.Rows.Count > 0)
            {
                levelType = dt.Rows[0]["object_level_id"].ToString();
            }

            foreach (DataRow dr in dt.Rows)
            {
                if (nes[0].Length > 0)
                {
                    nes[0] += ";";
                    nes[1] += ";";
                }
                nes[0] += dr[oidType].ToString();
                // The display name is looked up by level and id through DataTrans.GetName.
                string name = DataTrans.GetName(levelType, dr[oidType].ToString());
                nes[1] += name;
            }
            return nes;
        }
        private string GetUser(DataTable dt)
        {
            // Joins recipient names with ";". No rows give an empty string.
            string user = "";
            foreach (DataRow dr in dt.Rows)
            {
                if (user.Length > 0)
                {
                    user += ";";
                }
                user += dr["user_name"].ToString();
            }
            return user;
        }
        private string GetInsName(int insID)
        {
            // Returns null when no instance has this id.
            string sql = "select instance_name from mod_mon_sevalm_instance where instance_id = " + insID;
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return dt.Rows[0][0].ToString();
            }
        }
        private string GetCityName(string cityid)
        {
            // Empty or null id text, or a null city from CCity.Create, gives an empty string.
            if (!string.IsNullOrEmpty(cityid))
            {
              City c=  (City)CCity.Create(cityid);
              if (c != null)
            {
                return c.CityName;
              }
            }
            return "";
        }
        private void GetNeLevelAndOid(int insID, out string oid, out string level)
        {
            // Only the first element row decides the result. A district_id that is non-empty and
            // not "-1" selects district_id with level L00691. Otherwise a non-empty bsc_oid
            // selects bsc_oid with level L00602, and anything else selects oid with an empty
            // level. A first row with district_id -1 and bsc_oid set selects bsc_oid.
            string sql = "select * from  mod_mon_sevalm_ne where instance_id =" + insID;
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            // An instance with no element rows uses the oid column and an empty level, which
            // GetExpIns then replaces with the type's level.
            if (dt == null || dt.Rows.Count == 0)
            {
                oid = "oid";
                level = "";
            }
            else
            {
                if (!string.IsNullOrEmpty(dt.Rows[0]["district_id"].ToString()) && dt.Rows[0]["district_id"].ToString() != "-1")
                {
                    oid = "district_id";
                    level = "L00691";
                }
                else if (!string.IsNullOrEmpty(dt.Rows[0]["bsc_oid"].ToString()))
                {
                    oid = "bsc_oid";
                    level = "L00602";
                }
                else
                {
                    oid = "oid";
                    level = "";
                }
            }
        }
        #endregion
        #endregion
    }
}
