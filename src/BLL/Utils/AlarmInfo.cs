/*
 * Provides alarm queries and alarm lookup lists as a service. Each query method either builds a
 * fresh AlarmInfoQuery, hands it this object's progress listener and the caller's filters, and
 * formats the table, or simply forwards to another overload. Formatting runs only for a non-null
 * table: it first applies the ALM_INFO captions, then replaces the table with what
 * TablesManager.TableFormat returns. A null result from the query is passed back unchanged. The
 * Get… lookup methods return configuration lists, selected either by a string key or by a
 * CfgDataCategory number.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Utils
{
    [ServiceImplementation]
    public class AlarmInfo : IAlarmInfo, IWorkComponent
    {
        private IJobProgressListener _progressListener;

        public  IJobProgressListener JobProgressListener
        {
            // When no listener has been assigned, each read fetches one from the service locator;
            // the fetched listener is not cached in the field.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        /// <summary>
        /// Returns a new instance with no listener assigned, so its queries fall back to the
        /// service locator until one is set.
        /// </summary>
        public static IAlarmInfo Create()
        {
            return new AlarmInfo();
        }

        /// <summary>
        /// 获取告警信息
        /// </summary>
        /// <param name="alarmSeverity">告警级别</param>
        /// <param name="alysCityIds">地市ID</param>
        /// <param name="alysTime">分析时间</param>
        /// <returns>告警信息表的DataTable</returns>
        [JobDescription("查询告警信息")]
        public MDataTable GetAlarmInfo(int alarmSeverity, int[] alysCityIds, AlysTime alysTime)
        {
            // This query overload filters only by severity, a city ID array and the time range.
            var dt = new AlarmInfoQuery {JobProgressListener = JobProgressListener
                                        }.GetAlarmInfo(alarmSeverity, alysCityIds, alysTime);
            if (dt != null)
            {
                dt.SetupCaptions("ALM_INFO");
                // TableFormat's return value replaces dt, so callers get the formatted table;
                // captions are set first on the raw table.
                dt = TablesManager.TableFormat(dt);
            }
            return dt;
        }

        /// <summary>
        /// 告警查询
        /// </summary>
        /// <param name="oid">网元OID</param>
        /// <param name="alysTime">时间条件</param>
        /// <param name="alysQryType">0：当前 1：历史</param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm(string oid, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType)
        {
            var aiq = new AlarmInfoQuery();
            aiq.JobProgressListener = JobProgressListener;
            // Wraps the single OID in an array and passes null for the other filters and -1 where
            // the city ID goes.
            var dt = aiq.GetAlarmInfo(new string[] { oid }, null, null, null, null, null, -1, alysTime, alysQryType);
            if (dt != null)
            {
                dt.SetupCaptions("ALM_INFO");
                dt = TablesManager.TableFormat(dt);
            }
            return dt;
        }

        /// <summary>
        /// Same as the previous overload, except that level is passed in the objLevel position of
        /// the query.
        /// </summary>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm(string oid, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType, string level)
        {
            var aiq = new AlarmInfoQuery();
            aiq.JobProgressListener = JobProgressListener;
            var dt = aiq.GetAlarmInfo(new string[] { oid }, null, level, null, null, null, -1, alysTime, alysQryType);
            if (dt != null)
            {
                dt.SetupCaptions("ALM_INFO");
                dt = TablesManager.TableFormat(dt);
            }
            return dt;
        }

        /// <summary>
        /// 告警查询
        /// </summary>
        /// <param name="oids">网元OID集合</param>
        /// <param name="alysTime">时间条件</param>
        /// <param name="alysQryType">0：当前 1：历史 DIFF前历史</param>
        /// <returns>告警信息</returns>
        [JobDescription("查询告警信息")]
        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm(string[] oids, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType)
        {
            // Same call shape as the single-OID overload; the oids array is passed on exactly as
            // received.
            var dt = new AlarmInfoQuery{JobProgressListener = JobProgressListener}.GetAlarmInfo(oids, null, null, null, null,null, -1, alysTime, alysQryType);
            if (dt != null)
            {
                dt.SetupCaptions("ALM_INFO");
                dt = TablesManager.TableFormat(dt);
            }
            return dt;
        }

        [JobDescription("查询告警信息")]
        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, int alysCityId, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType)
        {
            // alysCityId is passed straight through as an int here, whereas QueryAlarm12 turns it
            // into an array or null.
            var dt = new AlarmInfoQuery { JobProgressListener = JobProgressListener }.GetAlarmInfo(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity, alysCityId, alysTime, alysQryType);
            if (dt != null)
            {
                dt.SetupCaptions("ALM_INFO");
                dt = TablesManager.TableFormat(dt);
            }
            return dt;
        }


        [JobDescription("查询告警信息")]
        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, int alysCityId, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType, string alarmInfo,
            IList<string> codes)
        {
            // Adds the alarmInfo text and the list of codes to the filters of the overload above.
            var dt = new AlarmInfoQuery { JobProgressListener = JobProgressListener }.GetAlarmInfo(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity, alysCityId, alysTime, alysQryType, alarmInfo,codes);
            if (dt != null)
            {
                dt.SetupCaptions("ALM_INFO");
                dt = TablesManager.TableFormat(dt);
            }
            return dt;
        }

        [JobDescription("查询告警信息")]
        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm11(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity,
            int alysCityId, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType, string alarmInfo,
            IList<string> codes)
        {
            // Only forwards to the eleven-argument QueryAlarm overload, so both give the same
            // result.
            return QueryAlarm(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity, alysCityId, alysTime, alysQryType, alarmInfo, codes);
        }

        [JobDescription("查询告警信息")]
        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm12(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity,
            int alysCityId, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType, string alarmInfo,
            IList<string> codes, bool needExpandAlarms)
        {
            AlarmInfoQuery query = new AlarmInfoQuery();
            query.JobProgressListener = JobProgressListener;
            // A city ID of zero or less becomes null rather than a one-element array; for example,
            // 5 gives { 5 }, while 0 or -1 gives null.
            var dt = query.GetAlarmInfo(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity, 
                alysCityId > 0 ? new int[] { alysCityId }:null,
                alysTime, alysQryType, alarmInfo, codes,needExpandAlarms);
            if (dt != null)
            {
                dt.SetupCaptions("ALM_INFO");
                dt = TablesManager.TableFormat(dt);
            }
            return dt;
        }

        public IList<BaseObject> GetAlarmObjLevels()
        {
            // These two lookups pass a string key to GetModeCfgData, while the four below pass the
            // numeric value of a CfgDataCategory member.
            return new AlarmInfoQuery { JobProgressListener = JobProgressListener }.GetModeCfgData("AlarmObjLevels");
        }

        public IList<BaseObject> GetAlarmVendors()
        {
            return new AlarmInfoQuery { JobProgressListener = JobProgressListener }.GetModeCfgData("AlarmVendors");
        }

        public IList<BaseObject> GetAlarmTypes()
        {
            return new AlarmInfoQuery { JobProgressListener = JobProgressListener }.GetModeCfgData((int)UIDS.Model.Enum.CfgDataCategory.AlarmType);
        }

        public IList<BaseObject> GetAlarmCategories()
        {
            return new AlarmInfoQuery { JobProgressListener = JobProgressListener }.GetModeCfgData((int)UIDS.Model.Enum.CfgDataCategory.AlarmCategory);
        }

        public IList<BaseObject> GetAlarmSeverity()
        {
            return new AlarmInfoQuery { JobProgressListener = JobProgressListener }.GetModeCfgData((int)UIDS.Model.Enum.CfgDataCategory.AlarmSeverity);
        }

        public IList<BaseObject> GetAlarmNetType()
        {
            return new AlarmInfoQuery { JobProgressListener = JobProgressListener }.GetModeCfgData((int)UIDS.Model.Enum.CfgDataCategory.AlarmNetType);
        }


        /// <summary>
        /// Same as QueryAlarm12, but each filter is a ConditionParam that pairs the value with a
        /// match condition.
        /// </summary>
        [JobDescription("查询告警信息")]
        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm12_b(string[] oids, 
            ConditionParam<string> alarmCode, string objLevel,
            ConditionParam<int[]> alarmTypes, ConditionParam<int[]> category, ConditionParam<int[]> alarmSeverity,
            int alysCityId, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType, 
            ConditionParam<string> alarmInfo,
            ConditionParam<IList<string>> codes, 
            bool needExpandAlarms)
        {
            AlarmInfoQuery query = new AlarmInfoQuery();
            query.JobProgressListener = JobProgressListener;
            var dt = query.GetAlarmInfo(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity,
                alysCityId > 0 ? new int[] { alysCityId } : null,
                alysTime, alysQryType, alarmInfo, codes, needExpandAlarms);
            if (dt != null)
            {
                dt.SetupCaptions("ALM_INFO");
                dt = TablesManager.TableFormat(dt);
            }
            return dt;
        }

        [JobDescription("查询告警信息")]
        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm11_b(string[] oids, ConditionParam<string> alarmCode, string objLevel, ConditionParam<int[]> alarmTypes, ConditionParam<int[]> category, ConditionParam<int[]> alarmSeverity, 
            int alysCityId, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType, 
            ConditionParam<string> alarmInfo, ConditionParam<IList<string>> codes)
        {
            AlarmInfoQuery query = new AlarmInfoQuery();
            query.JobProgressListener = JobProgressListener;
            // Identical to QueryAlarm12_b except that needExpandAlarms is always false.
            var dt = query.GetAlarmInfo(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity,
                alysCityId > 0 ? new int[] { alysCityId } : null,
                alysTime, alysQryType, alarmInfo, codes, false);
            if (dt != null)
            {
                dt.SetupCaptions("ALM_INFO");
                dt = TablesManager.TableFormat(dt);
            }
            return dt;
        }

        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm(string[] oids, string alarmCode, string objLevel, int[] alarmTypes, int[] category, int[] alarmSeverity, 
            int alysCityId, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType, 
            string alarmInfo, IList<string> codes, bool needExpandAlarms)
        {
            // Only forwards to QueryAlarm12, including its conversion of the city ID.
            return QueryAlarm12(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity, alysCityId, alysTime, alysQryType, alarmInfo, codes,needExpandAlarms);
        }



        public RNOP.UIDS.CustomObjects.MDataTable QueryAlarm(string[] oids, ConditionParam<string> alarmCode, string objLevel, 
            ConditionParam<int[]> alarmTypes, ConditionParam<int[]> category, ConditionParam<int[]> alarmSeverity, 
            int alysCityId, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alysQryType,
            ConditionParam<string> alarmInfo, ConditionParam<IList<string>> codes, bool needExpandAlarms)
        {
            // Only forwards to QueryAlarm12_b; this overload is chosen when the filters are passed
            // as ConditionParam values.
            return QueryAlarm12_b(oids, alarmCode, objLevel, alarmTypes, category, alarmSeverity, alysCityId, alysTime, alysQryType, alarmInfo, codes, needExpandAlarms);
        }

    }
}
