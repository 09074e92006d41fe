/*
 * Declares the alarm query job component. One call lists alarms by severity, cities and time. A
 * family of QueryAlarm overloads narrows alarms by object ids, code, object level, type, category,
 * severity, city, time, query type, alarm text and code lists. Six calls return lookup lists used
 * as values for those filters.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.Utils
{
    /// <summary>
    /// 告警信息查询服务
    /// </summary>
    public interface IAlarmInfo : IWorkComponent
    {
        /// <summary>
        /// Takes an array of city ids, unlike the QueryAlarm overloads, which take a single city
        /// id.
        /// </summary>
        [JobDescription("查询告警信息")]
        MDataTable GetAlarmInfo(int alarmSeverity, int[] alysCityIds, AlysTime alysTime);

        /// <summary>
        /// Queries one object id with a time range and query type; the next overload adds a level
        /// string.
        /// </summary>
        MDataTable QueryAlarm(string oid, AlysTime alysTime, int alysQryType);

        MDataTable QueryAlarm(string oid, AlysTime alysTime, int alysQryType, string level);

        [JobDescription("查询告警信息")]
        MDataTable QueryAlarm(string[] oids, AlysTime alysTime, int alysQryType);

        /// <summary>
        /// Each longer overload adds parameters at the end and keeps the earlier order: first the
        /// alarm text and codes list, then needExpandAlarms.
        /// </summary>
        [JobDescription("查询告警信息")]
        MDataTable QueryAlarm(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, int alysCityId, AlysTime alysTime, int alysQryType);

        [JobDescription("查询告警信息")]
        MDataTable QueryAlarm(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, int alysCityId, AlysTime alysTime, int alysQryType, string alarmInfo, IList<string> codes);

        MDataTable QueryAlarm(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, int alysCityId, AlysTime alysTime, int alysQryType, string alarmInfo, IList<string> codes, bool needExpandAlarms);

        /// <summary>
        /// Same shape as the overload above, but the alarm code, types, category, severity, alarm
        /// text and codes come wrapped in ConditionParam values.
        /// </summary>
        MDataTable QueryAlarm(string[] oids, ConditionParam<string> alarmCode, string objLevel, ConditionParam<int[]> alarmTypes, ConditionParam<int[]> category, ConditionParam<int[]> alarmSeverity, int alysCityId, AlysTime alysTime, int alysQryType, ConditionParam<string> alarmInfo, ConditionParam<IList<string>> codes, bool needExpandAlarms);

        /// <summary>
        /// QueryAlarm11 and QueryAlarm12 take the same parameters as the eleven- and
        /// twelve-parameter QueryAlarm overloads under separate names.
        /// </summary>
        [JobDescription("查询告警信息")]
        MDataTable QueryAlarm11(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, int alysCityId, AlysTime alysTime, int alysQryType, string alarmInfo, IList<string> codes);

        [JobDescription("查询告警信息")]
        MDataTable QueryAlarm12(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, int alysCityId, AlysTime alysTime, int alysQryType, string alarmInfo, IList<string> codes, bool needExpandAlarms);

        /// <summary>
        /// The _b variants take the ConditionParam forms, with and without needExpandAlarms.
        /// </summary>
        [JobDescription("查询告警信息")]
        MDataTable QueryAlarm12_b(string[] oids, ConditionParam<string> alarmCode, string objLevel, ConditionParam<int[]> alarmTypes, ConditionParam<int[]> category, ConditionParam<int[]> alarmSeverity, int alysCityId, AlysTime alysTime, int alysQryType, ConditionParam<string> alarmInfo, ConditionParam<IList<string>> codes, bool needExpandAlarms);

        [JobDescription("查询告警信息")]
        MDataTable QueryAlarm11_b(string[] oids, ConditionParam<string> alarmCode, string objLevel, ConditionParam<int[]> alarmTypes, ConditionParam<int[]> category, ConditionParam<int[]> alarmSeverity, int alysCityId, AlysTime alysTime, int alysQryType, ConditionParam<string> alarmInfo, ConditionParam<IList<string>> codes);

        /// <summary>
        /// Each lookup returns BaseObject entries for one filter dimension: object levels, vendors,
        /// types, categories, severities or network types.
        /// </summary>
        IList<BaseObject> GetAlarmObjLevels();

        IList<BaseObject> GetAlarmVendors();

        IList<BaseObject> GetAlarmTypes();

        IList<BaseObject> GetAlarmCategories();

        IList<BaseObject> GetAlarmSeverity();

        IList<BaseObject> GetAlarmNetType();
    }
}
