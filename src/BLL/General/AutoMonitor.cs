/*
 * Business layer for automatic monitoring that turns calls into SQL condition strings and hands
 * them to one AutoMonitorData instance, which runs the table reads and writes. Private helpers
 * supply the shared pieces: escaped text, comma-joined ID lists, a where-clause builder and
 * uniform ActionResult messages. Deletes remove dependent rows (SMS relations, network elements,
 * instances, levels) before the rows they refer to. When needConfirm is set, several deletes first
 * count dependents and return a non-success confirmation instead of deleting. Replace-style
 * updates delete the old child rows and then insert the new ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.BLL.Share.General;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.General;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model;
using RNOP.UIDS.Share.BLL.General;

namespace RNOP.UIDS.CDMA.BLL.General
{
    /// <summary>
    /// 自动监控管理：监控类别及等级、监控实例及网元、屏蔽任务、短信用户及发送关系、监控结果与已发短信（数据在AutoMonitorData）。
    /// 删除有关联数据的类别、实例、屏蔽任务、短信用户时，needConfirm为true则只提示，为false则连同关联数据删除。
    /// </summary>
    [ServiceImplementation]
    public class AutoMonitor : IAutoMonitor
    {
        /// <summary>
        /// Column order shared by the instance insert and the instance selects; the insert's value
        /// format string lists values in this same order, so the two must change together.
        /// </summary>
        private const string InstanceColumns = "mon_type_id, instance_id, instance_name, alarm_generate_time_exp, alarm_resume_time_exp, user_name, time_stamp, is_valid, remark";

        /// <summary>
        /// All database access goes through this single data object; the listener property below
        /// reads and writes the listener on it.
        /// </summary>
        private readonly AutoMonitorData data = new AutoMonitorData();

        public IJobProgressListener JobProgressListener
        {
            get { return data.JobProgressListener; }
            set { data.JobProgressListener = value; }
        }

        /// <summary>
        /// Builds every result message as the action text followed by a success or failure suffix,
        /// and carries returnObject (often the new or edited ID) back to the caller.
        /// </summary>
        private static ActionResult Result(bool success, string action, object returnObject)
        {
            return new ActionResult(success, true, action + (success ? "成功" : "失败"), returnObject);
        }

        /// <summary>
        /// Returned with success false when dependents exist; calling again with needConfirm false
        /// performs the delete together with the dependents.
        /// </summary>
        private static ActionResult Confirm(string message)
        {
            return new ActionResult(false, true, message + "，确认后再删除");
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a quoted SQL literal, e.g. it's becomes
        /// it''s; null turns into an empty string.
        /// </summary>
        private static string Text(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Joins IDs with commas for an in (...) list, e.g. {3, 7} gives 3,7.
        /// </summary>
        private static string Ids(IEnumerable<int> ids)
        {
            return string.Join(",", ids);
        }

        /// <summary>
        /// " where 1=1"加上不为null的条件（时间字段在起止时间之间）
        /// </summary>
        private static string Where(string timeField, DateTime? start, DateTime? end, params object[] fieldsAndValues)
        {
            // Starting with 1=1 lets every later condition be appended with a leading and, whether
            // or not any condition came before it.
            string where = " where 1=1";
            // fieldsAndValues must hold name, value pairs, because an odd count reads past the
            // end. A null value drops its pair, so optional filters are simply passed as null. For
            // example, ("city_id", 5, "user_id", null) adds only " and city_id=5". Values are
            // inserted as written, so string values must arrive already quoted.
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
                if (fieldsAndValues[i + 1] != null)
                    where += string.Format(" and {0}={1}", fieldsAndValues[i], fieldsAndValues[i + 1]);
            // Time bounds are inclusive and are appended after the field conditions. timeField is
            // only read when a bound is given, which is why callers without times pass null for
            // it.
            if (start != null)
                where += string.Format(" and {0}>={1}", timeField, AdoNetHelper.Instance.GetDateTimeExpression(start.Value));
            if (end != null)
                where += string.Format(" and {0}<={1}", timeField, AdoNetHelper.Instance.GetDateTimeExpression(end.Value));
            return where;
        }

        #region 监控类别和等级

        public IList<BaseObject> GetObjLevels()
        {
            return data.GetObjLevels();
        }

        public MDataTable GetMonitorTypes()
        {
            return MDataTable.TableToMTable(data.GetMonitorTypes());
        }

        public ActionResult AddMonitorType(MonitorType type, MonitorLevel[] level)
        {
            // type and level go by ref so the data layer can fill them in, and type.ID is read
            // after the call; success means the data layer returned exactly 1.
            return Result(data.AddMonitorType(ref type, ref level) == 1, "增加监控类别", type.ID);
        }

        public ActionResult UpdateMonitorType(MonitorType type, MonitorLevel[] levels)
        {
            return Result(data.UpdateMonitorType(type, levels) == 1, "修改监控类别", type.ID);
        }

        public ActionResult DeleteMonitorType(int typeId, bool needConfirm)
        {
            return DeleteMonitorType(new[] { typeId }, needConfirm);
        }

        public ActionResult DeleteMonitorType(int[] typeIds, bool needConfirm)
        {
            // One condition serves every table keyed by mon_type_id; the SMS relation table uses
            // sevalm_type_id, so it gets its own condition.
            string where = "mon_type_id in (" + Ids(typeIds) + ")";
            // Only instances are counted for confirmation; levels, network elements and SMS
            // relations are deleted without prompting.
            if (needConfirm && data.CheckCountRTable("mod_mon_sevalm_instance", where) > 0)
                return Confirm("监控类别下有监控实例");
            // Dependents are deleted first and the type row last; only the final delete decides
            // the reported success, and the results of the earlier deletes are ignored.
            data.DeleteDataRTable("mod_mon_sms_user_relation", "sevalm_type_id in (" + Ids(typeIds) + ")");
            data.DeleteDataRTable("mod_mon_sevalm_ne", where);
            data.DeleteDataRTable("mod_mon_sevalm_instance", where);
            data.DeleteDataRTable("mod_mon_sevalm_level", where);
            return Result(data.DeleteDataRTable("mod_mon_sevalm_type", where), "删除监控类别", null);
        }

        public MDataTable GetMonitorLevels()
        {
            return data.GetMonitorLevels(null);
        }

        public MDataTable GetMonitorLevels(int[] monTypeID)
        {
            return data.GetMonitorLevels(monTypeID);
        }

        #endregion

        #region 监控实例和网元

        public MDataTable GetMonitorInstances()
        {
            // An empty condition selects all instances.
            return MDataTable.TableToMTable(data.SelectDataRTable("mod_mon_sevalm_instance", InstanceColumns, ""));
        }

        public MDataTable GetMonitorInstances(int typeId)
        {
            // No time filter applies here, so the time field argument is null.
            return MDataTable.TableToMTable(data.SelectDataRTable("mod_mon_sevalm_instance", InstanceColumns, Where(null, null, null, "mon_type_id", typeId)));
        }

        /// <summary>
        /// 监控类别下有效（flag为1）或无效（0）的实例
        /// </summary>
        public MDataTable GetMonitorInstances(int typeId, int flag)
        {
            return GetMonitorInstances(new[] { typeId }, flag);
        }

        public MDataTable GetMonitorInstances(int[] typeIds, int flag)
        {
            // flag is never null, so the is_valid condition is always added before the type list.
            // For example, typeIds {2,4} with flag 1 gives " where 1=1 and is_valid=1 and
            // mon_type_id in (2,4)".
            return MDataTable.TableToMTable(data.SelectDataRTable("mod_mon_sevalm_instance", InstanceColumns,
                Where(null, null, null, "is_valid", flag) + " and mon_type_id in (" + Ids(typeIds) + ")"));
        }

        /// <summary>
        /// 实例的网元；isShowNes为true时加上网元名称（按级别levelID）
        /// </summary>
        public MDataTable GetMonitorInstanceNE(int typeId, int instanceId, string levelID, bool isShowNes)
        {
            // Rows need an oid column; when names are requested, each row's oid is resolved by
            // levelID into the added lc_name column.
            MDataTable table = data.GetInstance(typeId, instanceId);
            if (isShowNes)
            {
                table.Columns.Add("lc_name");
                foreach (DataRow row in table.Rows)
                    row["lc_name"] = DataTrans.GetName(levelID, row["oid"].ToString());
            }
            return table;
        }

        public ActionResult AddMonitorInstance(MonitorInstance instance)
        {
            // The ID comes from AdoNetHelper.MaxPrimaryValue on instance_id before the insert, and
            // the same value keys the network element rows and is returned in the result.
            instance.ID = AdoNetHelper.Instance.MaxPrimaryValue("mod_mon_sevalm_instance", "instance_id");
            // Text values are quoted and escaped, while numbers and the timestamp expression are
            // not; the value order matches InstanceColumns.
            bool success = data.InsertDataRTable("mod_mon_sevalm_instance", InstanceColumns, string.Format("{0}, {1}, '{2}', '{3}', '{4}', '{5}', {6}, {7}, '{8}'",
                instance.TypeID, instance.ID, Text(instance.Name), Text(instance.AlarmGenerateTimeExp), Text(instance.AlarmResumeTimeExp),
                Text(instance.UserName), AdoNetHelper.Instance.GetDateTimeExpression(instance.TimeStamp), instance.IsValid, Text(instance.Remark)));
            // Network elements are added only after the instance row was inserted; null or empty
            // NEs leave the instance with no elements.
            if (success && instance.NEs != null && instance.NEs.Length > 0)
                success = data.AddMonitorNE(instance.NEs, instance.TypeID, instance.ID);
            return Result(success, "增加监控实例", instance.ID);
        }

        /// <summary>
        /// 修改实例，它的网元换成instance.NEs
        /// </summary>
        public ActionResult UpdateMonitorInstance(MonitorInstance instance)
        {
            // An instance is identified by type and instance ID together, and the same condition
            // selects its network element rows.
            string where = string.Format("mon_type_id={0} and instance_id={1}", instance.TypeID, instance.ID);
            bool success = data.UpdateDataRTable("mod_mon_sevalm_instance", string.Format(
                "instance_name='{0}', alarm_generate_time_exp='{1}', alarm_resume_time_exp='{2}', user_name='{3}', time_stamp={4}, is_valid={5}, remark='{6}'",
                Text(instance.Name), Text(instance.AlarmGenerateTimeExp), Text(instance.AlarmResumeTimeExp), Text(instance.UserName),
                AdoNetHelper.Instance.GetDateTimeExpression(instance.TimeStamp), instance.IsValid, Text(instance.Remark)), where);
            // With NEs null, the existing elements stay; with an empty array, all of them are
            // deleted; otherwise the old elements are replaced by the new ones. If the row update
            // failed, the elements are not touched.
            if (success && instance.NEs != null)
            {
                data.DeleteDataRTable("mod_mon_sevalm_ne", where);
                if (instance.NEs.Length > 0)
                    success = data.AddMonitorNE(instance.NEs, instance.TypeID, instance.ID);
            }
            return Result(success, "修改监控实例", instance.ID);
        }

        public ActionResult DeleteMonitorInstance(int typeId, int instacneId, bool needConfirm)
        {
            return DeleteMonitorInstance(new[] { typeId }, new[] { instacneId }, needConfirm);
        }

        /// <summary>
        /// typeIds and instacneIds are parallel arrays: index i pairs a type with an instance, so
        /// typeIds must be at least as long as instacneIds.
        /// </summary>
        public ActionResult DeleteMonitorInstance(int[] typeIds, int[] instacneIds, bool needConfirm)
        {
            // The confirmation check matches instance IDs only, across all types.
            if (needConfirm && data.CheckCountRTable("mod_mon_sms_user_relation", "sevalm_instance_id in (" + Ids(instacneIds) + ")") > 0)
                return Confirm("监控实例有短信接收用户");
            bool success = true;
            for (int i = 0; i < instacneIds.Length; i++)
            {
                string where = string.Format("mon_type_id={0} and instance_id={1}", typeIds[i], instacneIds[i]);
                data.DeleteDataRTable("mod_mon_sms_user_relation", string.Format("sevalm_type_id={0} and sevalm_instance_id={1}", typeIds[i], instacneIds[i]));
                data.DeleteDataRTable("mod_mon_sevalm_ne", where);
                // Only the instance row deletes feed the reported success; a failure on one
                // instance does not stop the loop.
                success &= data.DeleteDataRTable("mod_mon_sevalm_instance", where);
            }
            return Result(success, "删除监控实例", null);
        }

        public List<string> GetLcName(string Objectlevelid, string oid)
        {
            // oid is a comma-separated list, and each part becomes one name in the same order,
            // e.g. "a,b" gives two names.
            return oid.Split(',').Select(o => DataTrans.GetName(Objectlevelid, o)).ToList();
        }

        #endregion

        #region 屏蔽任务和网元

        public MDataTable GetMonitorShields()
        {
            return MDataTable.TableToMTable(data.GetMonitorShields(""));
        }

        public MDataTable GetMonitorShields(ShieldFilter shieldFilter)
        {
            return MDataTable.TableToMTable(data.GetMonitorShields(SetShieldFilterToSqlWhere(shieldFilter)));
        }

        public string SetShieldFilterToSqlWhere(ShieldFilter shieldFilter)
        {
            // A null IsRunning skips that condition; RequestUser is quoted here because Where
            // inserts values exactly as written.
            string where = Where(null, null, null, "is_running", shieldFilter.IsRunning,
                "request_user", shieldFilter.RequestUser == null ? null : "'" + Text(shieldFilter.RequestUser) + "'");
            // The name matches as a substring through like '%...%'.
            if (shieldFilter.Name != null)
                where += " and shield_name like '%" + Text(shieldFilter.Name) + "%'";
            return where;
        }

        public MDataTable GetMonitorShieldNEs(int shieldId)
        {
            return MDataTable.TableToMTable(data.GetMonitorshieldneList(shieldId));
        }

        public ActionResult AddMonitorShield(MonitorShield shield)
        {
            return Result(data.AddMonitorShield(ref shield), "增加屏蔽任务", shield.ID);
        }

        public ActionResult UpdateMonitorShield(MonitorShield shield)
        {
            return Result(data.UpdateMonitorShield(shield), "修改屏蔽任务", shield.ID);
        }

        public ActionResult DeleteMonitorShield(int shieldId, bool needConfirm)
        {
            // With needConfirm, a positive count from RMonitorShield stops the delete; otherwise
            // the shield's network elements are removed before the shield itself.
            if (needConfirm && data.RMonitorShield(shieldId) > 0)
                return Confirm("屏蔽任务下有网元");
            data.DeleteMonitorShieldNE(shieldId);
            return Result(data.DeleteMonitorShield(shieldId), "删除屏蔽任务", null);
        }

        /// <summary>
        /// 增加屏蔽网元；同一任务、监控类别下已有该网元时不增加
        /// </summary>
        public ActionResult AddMonitorShieldNE(MonitorShieldNE shieldNE)
        {
            // A positive count means this shield already holds the element, so nothing is added
            // and a failure naming the oid is returned.
            if (data.IsHaveMonitorShieldNE(shieldNE) > 0)
                return new ActionResult(false, true, "屏蔽任务已有网元" + shieldNE.NEOid);
            return Result(data.AddMonitorShieldNE(shieldNE), "增加屏蔽网元", null);
        }

        /// <summary>
        /// 修改屏蔽网元的取消屏蔽标志和操作时间
        /// </summary>
        public ActionResult UpdateMonitorShieldNE(MonitorShieldNE[] shieldNE)
        {
            bool success = true;
            // Each element is matched by shield, type and oid; the loop continues after a failed
            // update, the result is false if any update fails, and an empty array reports success.
            foreach (MonitorShieldNE ne in shieldNE)
                success &= data.UpdateDataRTable("mod_mon_shield_ne_info",
                    string.Format("is_cancal_shield={0}, opera_time={1}", ne.IsCancalShield, AdoNetHelper.Instance.GetDateTimeExpression(ne.LatestOperationTime)),
                    string.Format("shield_id={0} and mon_type_id={1} and oid='{2}'", ne.ShieldID, ne.MonTypeID, Text(ne.NEOid)));
            return Result(success, "修改屏蔽网元", null);
        }

        /// <summary>
        /// 屏蔽任务的网元换成shieldNE
        /// </summary>
        public ActionResult UpdateMonitorShieldNE(MonitorShieldNE[] shieldNE, int shield)
        {
            // All existing elements of the shield are deleted first, so an empty array leaves the
            // shield with none.
            data.DeleteMonitorShieldNE(shield);
            bool success = true;
            foreach (MonitorShieldNE ne in shieldNE)
            {
                // The passed objects are modified: each one is given the target shield ID before
                // insertion, whatever ID it held.
                ne.ShieldID = shield;
                success &= data.AddMonitorShieldNE(ne);
            }
            return Result(success, "修改屏蔽网元", null);
        }

        public ActionResult DeleteMonitorShieldNE(MonitorShieldNE shieldNE)
        {
            return Result(data.DeleteMonitorShieldNE(shieldNE), "删除屏蔽网元", null);
        }

        public ActionResult DeleteMonitorShieldNE(int[] shield)
        {
            bool success = true;
            // Removes the network elements of each listed shield; the shield rows themselves
            // remain.
            foreach (int id in shield)
                success &= data.DeleteMonitorShieldNE(id);
            return Result(success, "删除屏蔽网元", null);
        }

        public DataTable GetExportShieldInfo()
        {
            return data.GetExportShieldInfo();
        }

        #endregion

        #region 短信用户和发送关系

        public MDataTable GetMonitorSmsUsers()
        {
            return data.GetMonitorSmsUsers("");
        }

        public MDataTable GetMonitorSmsUsers(int[] cityIds)
        {
            // The city IDs become an in list, and the condition string supplies its own where
            // keyword.
            return data.GetMonitorSmsUsers(" where city_id in (" + Ids(cityIds) + ")");
        }

        public ActionResult AddMonitorSmsUser(MonitorSmsUser smsUser)
        {
            // Passed by ref so the data layer can set the user ID that is then returned.
            return Result(data.AddMonitorSmsUser(ref smsUser), "增加短信用户", smsUser.ID);
        }

        public ActionResult AddMonitorSmsUser(MonitorSmsUser[] smsUsers)
        {
            bool success = true;
            for (int i = 0; i < smsUsers.Length; i++)
                success &= data.AddMonitorSmsUser(ref smsUsers[i]);
            return Result(success, "增加短信用户", null);
        }

        public ActionResult UpdateMonitorSmsUser(MonitorSmsUser smsUser)
        {
            return Result(data.UpdateMonitorSmsUser(smsUser), "修改短信用户", smsUser.ID);
        }

        public ActionResult DeleteMonitorSmsUser(int smsUserId, bool needConfirm)
        {
            return DeleteMonitorSmsUser(new[] { smsUserId }, needConfirm);
        }

        public ActionResult DeleteMonitorSmsUser(int[] smsUserIds, bool needConfirm)
        {
            string ids = Ids(smsUserIds);
            // The comma-joined list is built once and reused by the check and by both deletes.
            if (needConfirm && data.CheckCountuserRelation(ids) > 0)
                return Confirm("短信用户有短信发送关系");
            // The users' send relations are removed before the users themselves.
            data.DeleteMonitorSmsSend(ids);
            return Result(data.DeleteMonitorSmsUser(ids), "删除短信用户", null);
        }

        public MDataTable GetMonitorSmsSendInfo()
        {
            return data.GetMonitorSmsSendInfo("");
        }

        public MDataTable GetMonitorSmsSendInfo(int userID)
        {
            // userID is a plain int, so it is never null and its condition is always added.
            return data.GetMonitorSmsSendInfo(Where(null, null, null, "user_id", userID));
        }

        public MDataTable GetMonitorSmsSendInfo(SmsSendFilter smsSendFilter)
        {
            // Filter fields that are null are left out of the condition.
            return data.GetMonitorSmsSendInfo(Where(null, null, null, "user_id", smsSendFilter.UserID,
                "sevalm_type_id", smsSendFilter.MonitorTypeID, "sevalm_instance_id", smsSendFilter.MonitorInstanceID));
        }

        public ActionResult AddMonitorSmsSendInfo(MonitorSmsSend[] smsSends)
        {
            bool success = true;
            foreach (MonitorSmsSend send in smsSends)
                success &= data.AddMonitorSmsSendInfo(send);
            return Result(success, "增加短信发送关系", null);
        }

        /// <summary>
        /// 所给用户的发送关系换成smsSends
        /// </summary>
        public ActionResult UpdateMonitorSmsSendInfo(MonitorSmsSend[] smsSends)
        {
            // Relations of every user that appears in smsSends are deleted once, and then all
            // entries are inserted. For example, sends for users 3, 3 and 5 delete the relations
            // for 3,5. Users not in the array keep their relations.
            data.DeleteMonitorSmsSend(Ids(smsSends.Select(s => s.UserID).Distinct()));
            return AddMonitorSmsSendInfo(smsSends);
        }

        public ActionResult DeleteMonitorSmsSendInfo(MonitorSmsSend[] smsSends)
        {
            bool success = true;
            foreach (MonitorSmsSend send in smsSends)
                success &= data.DeleteMonitorSmsSendInfo(send);
            return Result(success, "删除短信发送关系", null);
        }

        /// <summary>
        /// 短信发送时间方案（cfg_app_config中SmsTime开头的配置）
        /// </summary>
        public IList<RNOP.UIDS.Model.Share.AppConfig> SmsTimeSchemeInfo()
        {
            // Passes a raw condition that selects config keys starting with SmsTime.
            return data.FindAppConfig("where app_key like 'SmsTime%'");
        }

        #endregion

        #region 监控结果和已发短信

        public MDataTable GetMonitorResultTableSchema()
        {
            // 1=0 matches no rows, so only the column layout comes back, and it serves as an empty
            // result table.
            return MDataTable.TableToMTable(data.GetMonitorResultInfo(" where 1=0"));
        }

        public MDataTable ConvertMonitorResultInfo(IList<object[]> srcRows)
        {
            // Each object array is added by position, so its length and order must fit the result
            // table's columns.
            MDataTable table = GetMonitorResultTableSchema();
            foreach (object[] row in srcRows)
                table.Rows.Add(row);
            return table;
        }

        public MDataTable ConvertMonitorResultInfo(IList<DataRow> srcRows)
        {
            // Rows are converted through their ItemArray, so their column order must match the
            // result layout.
            return ConvertMonitorResultInfo(srcRows.Select(r => r.ItemArray).ToList());
        }

        public void InsertMonitorResultInfoDtToMDt(MDataTable mdt, DataTable dt)
        {
            // Each row of dt is imported into mdt in order.
            foreach (DataRow row in dt.Rows)
                mdt.ImportRow(row);
        }

        public MDataTable GetMonitorResultInfo(int cityId, TimeFilter timeFilter)
        {
            // A null start or end leaves that side of alarm_time open; the city condition is
            // always present.
            return MDataTable.TableToMTable(data.GetMonitorResultInfo(Where("alarm_time", timeFilter.startTime, timeFilter.endTime, "city_id", cityId)));
        }

        public MDataTable GetMonitorResultInfo(TimeFilter timeFilter)
        {
            return MDataTable.TableToMTable(data.GetMonitorResultInfo(Where("alarm_time", timeFilter.startTime, timeFilter.endTime)));
        }

        /// <summary>
        /// Runs the same query as GetMonitorResultInfo(TimeFilter); the attribute attaches a job
        /// description to it.
        /// </summary>
        [JobDescription("获取告警结果信息")]
        public MDataTable GetMonitorResultInfo1(TimeFilter timeFilter)
        {
            return GetMonitorResultInfo(timeFilter);
        }

        /// <summary>
        /// Shared by the alarm result query and the group count, so both filter the same way; null
        /// filter fields are skipped.
        /// </summary>
        private static string Where(AlarmSentFilter filter)
        {
            return Where("alarm_time", filter.StartTime, filter.EndTime, "city_id", filter.CityID, "mon_type_id", filter.MonitorTypeID,
                "sevalm_level_id", filter.SevalmLevelID);
        }

        public MDataTable GetMonitorResultInfo(AlarmSentFilter alarmSentFilter)
        {
            return MDataTable.TableToMTable(data.GetMonitorResultInfo(Where(alarmSentFilter)));
        }

        public MDataTable GetMonitorResultInfo1b(AlarmSentFilter alarmSentFilter)
        {
            return GetMonitorResultInfo(alarmSentFilter);
        }

        public DataTable GetMonitorGroupCount(AlarmSentFilter alarmSentFilter)
        {
            return data.GetMonitorGroupCount(Where(alarmSentFilter));
        }

        public MDataTable GetMonitorSmsContent(TimeFilter timeFilter)
        {
            // SMS contents are filtered on send_time rather than alarm_time.
            return MDataTable.TableToMTable(data.GetMonitorSmsContent(Where("send_time", timeFilter.startTime, timeFilter.endTime)));
        }

        public MDataTable GetMonitorSmsContent(int cityID, TimeFilter timeFilter, int userId)
        {
            // cityID and userId are plain ints, so both conditions are always added.
            return MDataTable.TableToMTable(data.GetMonitorSmsContent(Where("send_time", timeFilter.startTime, timeFilter.endTime, "city_id", cityID, "user_id", userId)));
        }

        public MDataTable GetMonitorSmsContent(int cityID, TimeFilter timeFilter)
        {
            return MDataTable.TableToMTable(data.GetMonitorSmsContent(Where("send_time", timeFilter.startTime, timeFilter.endTime, "city_id", cityID)));
        }

        public MDataTable GetMonitorSmsContent(SmsContentFilter smsContentFilter)
        {
            return MDataTable.TableToMTable(data.GetMonitorSmsContent(Where("send_time", smsContentFilter.StartTime, smsContentFilter.EndTime,
                "city_id", smsContentFilter.CityID, "user_id", smsContentFilter.UserID)));
        }

        public MDataTable GetMonitorSmsContent()
        {
            // An empty condition returns all SMS contents.
            return MDataTable.TableToMTable(data.GetMonitorSmsContent(""));
        }

        public MDataTable GetMonitorSmsRelationAlm(int smsId)
        {
            return MDataTable.TableToMTable(data.GetMonitorSmsRelationAlm(smsId));
        }

        #endregion

        #region 导出

        public DataTable GetMonitorTypeInfo(int tpyeid)
        {
            return data.GetMonitorTypeInfo(tpyeid);
        }

        public Dictionary<string, DataTable> GetExpMonType(int[] typeIds)
        {
            return data.GetExpMonType(typeIds);
        }

        public Dictionary<string, DataTable> GetExpMonIns(int[] InsIds)
        {
            return data.GetExpMonIns(InsIds);
        }

        #endregion
    }
}
