/*
 * Declares the contract of the automatic monitoring component, an IWorkComponent that covers
 * monitor types with their levels, monitor instances under a type, shields and the network
 * elements attached to them, SMS recipients, SMS send records and monitoring results. Reads mostly
 * come back as MDataTable, with a few returning a plain DataTable or a list. Every Add, Update and
 * Delete method returns an ActionResult. Most reads have overloads that narrow the query by a type
 * id, an array of ids, an int flag or a filter object. Raw result rows, whether object arrays,
 * DataRows or a DataTable, are turned into MDataTable form through ConvertMonitorResultInfo and
 * InsertMonitorResultInfoDtToMDt.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.BLL.Share.General;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.General
{
    public interface IAutoMonitor : IWorkComponent
    {
        /// <summary>
        /// Returns object levels as a list of BaseObject rather than as a table, unlike most reads
        /// here.
        /// </summary>
        IList<BaseObject> GetObjLevels();
        MDataTable GetMonitorTypes();
        /// <summary>
        /// A monitor type is added together with its levels in one call, and UpdateMonitorType
        /// takes the level array in the same way.
        /// </summary>
        ActionResult AddMonitorType(MonitorType type, MonitorLevel[] level);
        ActionResult UpdateMonitorType(MonitorType type, MonitorLevel[] levels);
        /// <summary>
        /// needConfirm goes to the implementation, and the array overload applies the same flag to
        /// every id it deletes.
        /// </summary>
        ActionResult DeleteMonitorType(int typeId, bool needConfirm);
        ActionResult DeleteMonitorType(int[] typeIds, bool needConfirm);

        MDataTable GetMonitorLevels();
        /// <summary>
        /// Narrows the level list to the given monitor type ids.
        /// </summary>
        MDataTable GetMonitorLevels(int[] monTypeID);

        MDataTable GetMonitorInstances();
        MDataTable GetMonitorInstances(int typeId);
        /// <summary>
        /// The int flag is a further filter whose values this contract does not define, and the
        /// array overload applies it across several type ids.
        /// </summary>
        MDataTable GetMonitorInstances(int typeId, int flag);
        MDataTable GetMonitorInstances(int[] typeIds, int flag);
        /// <summary>
        /// levelID is a string here, while the type and instance ids are ints.
        /// </summary>
        MDataTable GetMonitorInstanceNE(int typeId, int instanceId, string levelID, bool isShowNes);
        ActionResult AddMonitorInstance(MonitorInstance instance);
        ActionResult UpdateMonitorInstance(MonitorInstance instance);
        ActionResult DeleteMonitorInstance(int typeId, int instacneId, bool needConfirm);
        /// <summary>
        /// Type ids and instance ids come as two separate arrays.
        /// </summary>
        ActionResult DeleteMonitorInstance(int[] typeIds, int[] instacneIds, bool needConfirm);

        MDataTable GetMonitorShields();
        MDataTable GetMonitorShields(ShieldFilter shieldFilter);
        MDataTable GetMonitorShieldNEs(int shieldId);
        ActionResult AddMonitorShield(MonitorShield shield);
        ActionResult UpdateMonitorShield(MonitorShield shield);
        ActionResult DeleteMonitorShield(int shieldId, bool needConfirm);

        ActionResult AddMonitorShieldNE(MonitorShieldNE shieldNE);
        ActionResult UpdateMonitorShieldNE(MonitorShieldNE[] shieldNE);
        /// <summary>
        /// Same as the overload above, with an extra int shield argument.
        /// </summary>
        ActionResult UpdateMonitorShieldNE(MonitorShieldNE[] shieldNE, int shield);
        ActionResult DeleteMonitorShieldNE(MonitorShieldNE shieldNE);
        /// <summary>
        /// Deletes by an int array instead of by a MonitorShieldNE object.
        /// </summary>
        ActionResult DeleteMonitorShieldNE(int[] shield);

        /// <summary>
        /// Returns a System.Data.DataTable rather than an MDataTable.
        /// </summary>
        System.Data.DataTable GetExportShieldInfo();

        MDataTable GetMonitorSmsUsers();
        MDataTable GetMonitorSmsUsers(int[] cityIds);
        ActionResult AddMonitorSmsUser(MonitorSmsUser smsUser);
        ActionResult AddMonitorSmsUser(MonitorSmsUser[] smsUsers);
        ActionResult UpdateMonitorSmsUser(MonitorSmsUser smsUser);
        ActionResult DeleteMonitorSmsUser(int smsUserId, bool needConfirm);
        ActionResult DeleteMonitorSmsUser(int[] smsUserIds, bool needConfirm);

        MDataTable GetMonitorSmsSendInfo();
        MDataTable GetMonitorSmsSendInfo(int userID);
        MDataTable GetMonitorSmsSendInfo(SmsSendFilter smsSendFilter);
        ActionResult AddMonitorSmsSendInfo(MonitorSmsSend[] smsSends);
        ActionResult UpdateMonitorSmsSendInfo(MonitorSmsSend[] smsSends);
        ActionResult DeleteMonitorSmsSendInfo(MonitorSmsSend[] smsSends);

        IList<RNOP.UIDS.Model.Share.AppConfig> SmsTimeSchemeInfo();

        MDataTable GetMonitorResultTableSchema();

        /// <summary>
        /// Maps raw result rows given as object arrays into an MDataTable, and the last overload in
        /// the interface does the same from DataRows.
        /// </summary>
        MDataTable ConvertMonitorResultInfo(IList<Object[]> srcRows);

        MDataTable GetMonitorResultInfo(int cityId, TimeFilter timeFilter);
        MDataTable GetMonitorResultInfo(TimeFilter timeFilter);
        /// <summary>
        /// Only this result query carries JobDescription from the jobs library; its sibling
        /// overloads have no attribute.
        /// </summary>
        [JobDescription("获取告警结果信息")]
        MDataTable GetMonitorResultInfo1(TimeFilter timeFilter);

        MDataTable GetMonitorResultInfo(RNOP.UIDS.Share.BLL.General.AlarmSentFilter alarmSentFilter);
        MDataTable GetMonitorResultInfo1b(RNOP.UIDS.Share.BLL.General.AlarmSentFilter alarmSentFilter);

        MDataTable GetMonitorSmsContent(TimeFilter timeFilter);
        MDataTable GetMonitorSmsContent(int cityID, TimeFilter timeFilter, int userId);
        MDataTable GetMonitorSmsContent(int cityID, TimeFilter timeFilter);
        MDataTable GetMonitorSmsContent(SmsContentFilter smsContentFilter);
        MDataTable GetMonitorSmsContent();
        MDataTable GetMonitorSmsRelationAlm(int smsId);

        System.Data.DataTable GetMonitorTypeInfo(int tpyeid);

        List<string> GetLcName(string Objectlevelid, string oid);

        /// <summary>
        /// Returns nothing, so any result must come through the arguments it is given.
        /// </summary>
        void InsertMonitorResultInfoDtToMDt(MDataTable mdt, System.Data.DataTable dt);

        string SetShieldFilterToSqlWhere(ShieldFilter shieldFilter);

        System.Data.DataTable GetMonitorGroupCount(RNOP.UIDS.Share.BLL.General.AlarmSentFilter alarmSentFilter);

        /// <summary>
        /// Both export methods return string-keyed tables, one taking type ids and the other
        /// instance ids.
        /// </summary>
        Dictionary<string, System.Data.DataTable> GetExpMonType(int[] typeIds);
        Dictionary<string, System.Data.DataTable> GetExpMonIns(int[] InsIds);

        MDataTable ConvertMonitorResultInfo(IList<System.Data.DataRow> srcRows);
    }
}
