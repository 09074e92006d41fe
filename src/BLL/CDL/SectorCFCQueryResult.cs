/*
 * Loads call records for one sector through CdlRecord.Query, filtered by sector, carrier
 * frequency, entry type, service type, weak-coverage codes (cfc) and a time window, and turns them
 * into chart and statistics tables. Each constructor builds the query, stores the raw records
 * sorted by s_hour, s_5min and cfc in queryMDataTable2, and derives queryMDataTable from them: one
 * row per hour, five-minute slot and cfc, with its record count in cfc_count. It then calls
 * setNextTimeStamp, which reads startTime. CaptureData groups queryMDataTable into
 * granularity-minute buckets with per-cfc counts and rates. GetStatData splits one bucket of that
 * output by cfc, and the two GetClassStatData overloads split one five-minute slot by qualifier or
 * by cfc type. The constructors and public methods log caught exceptions through LogHandle and
 * leave null or partly built results instead of rethrowing; CaptureData also throws directly for a
 * negative n.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;
using System.Data;
using RNOP.UIDS.Utils.Background;
using RNOP.Framework;
using System.Text.RegularExpressions;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    /// <summary>
    /// 扇区弱覆盖的查询结果。
    /// </summary>
    public class SectorCFCQueryResult
    {
        // DataTable名称
        private const string sectorTableName = "DTSectorCFCChart";
        private const string sectorStaDatableName = "DTSectorStatData";   // 统计数据的表
        private const string sectorClassStaTableName = "DTSectorClassStatData";  // 统计分类数据的表
        // 查询数据的表的列名
        private readonly string[] columns = { "min(call_start_time) as call_start_time", "s_hour", "s_5min", "cfc", "count(cfc) as cfc_count" };
        /// <summary>
        /// Vendor id; GetCfcDef also uses it as the first half of its dictionary key.
        /// </summary>
        private readonly int vendorId;
        private readonly int versionId;
        private readonly string condition;  // 过滤条件
        /// <summary>
        /// Also sets the cfc{v}Count and cfc{v}Rate column pairs that CaptureData creates. A
        /// duplicate value here makes that column creation throw, so CaptureData returns null.
        /// </summary>
        private readonly int[] cfcValues;   // 关注的弱覆盖类型值
        private DateTime startTime;         // 查询开始时间,将来追加数据时从这个时刻开始。
        private DateTime nextTimeStamp;     // 下一次追加数据的起始时间，这个时间前推一个Granularity的时间，可以得到追加数据的起始时间。
        /// <summary>
        /// After construction this holds one row per (s_hour, s_5min, cfc) with the earliest
        /// call_start_time and a cfc_count. CaptureData and GetClassStatData(DateTime) read it, and
        /// the null checks in the public methods test this field.
        /// </summary>
        private MDataTable queryMDataTable; // 保存查询到的数据。
        /// <summary>
        /// Raw, unaggregated records including cfc_1_qualifier, sorted by s_hour, s_5min, cfc.
        /// GetClassStatData(DateTime, int) counts qualifiers from it, and the constructors compute
        /// cfc_count from it.
        /// </summary>
        private MDataTable queryMDataTable2; // 保存用于计算扇区自身分类的数据
        /// <summary>
        /// Fields requested for every record. cfc_1_qualifier exists only in queryMDataTable2 and
        /// is removed from queryMDataTable.
        /// </summary>
        private readonly string[] columns2 = { "call_start_time", "s_hour", "s_5min", "cfc", "cfc_1_qualifier" };
        /// <summary>
        /// 创建统计结果
        /// </summary>
        /// <param name="cityId">地市编号</param>
        /// <param name="vendorId">厂商编号</param>
        /// <param name="versionId">版本号</param>
        /// <param name="cdlSectorType">扇区类型（接入和终止）</param>
        /// <param name="sectorOid">扇区名称</param>
        /// <param name="carrFreq">扇区频点</param>
        /// <param name="entryTypes">进入类型</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="alysTime">分析时间段</param>
        /// <param name="cfcValues">显示的弱覆盖类型</param>
        public SectorCFCQueryResult(int cityId, int vendorId, int versionId, CDLSectorType cdlSectorType, string sectorOid, int? carrFreq, EntryTypes entryTypes, BusinessTypes serviceType, AlysTime alysTime, int[] cfcValues)
        {
            // Any exception in this block is only logged. queryMDataTable is assigned before the
            // query, so after a failure it is an empty table rather than null, while
            // queryMDataTable2 may still be null.
            try
            {
                this.vendorId = vendorId;
                this.versionId = versionId;
                this.cfcValues = cfcValues;
                queryMDataTable = new MDataTable("DTCFCQuery");
                // The column list and the condition builder are both created for the same vendor
                // and version, so field names resolve against one schema.
                CdlQueryColumns columnsParam = new CdlQueryColumns(vendorId, versionId);
                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId);
                columnsParam.AddCommonFields(columns2);
                // ALL and 接入 both filter on the init_ sector columns, and 终止 filters on the last_
                // columns. Any other CDLSectorType value adds no sector filter at all.
                if (cdlSectorType == CDLSectorType.ALL || cdlSectorType == CDLSectorType.接入)
                {
                    condition.Add("init_sector_oid", ConditionOp.EqualTo, sectorOid);
                    // A null carrFreq leaves the frequency unrestricted.
                    if (carrFreq != null)
                    {
                        condition.Add("init_carr_freq", ConditionOp.EqualTo, carrFreq);
                    }
                }
                else if (cdlSectorType == CDLSectorType.终止)
                {
                    condition.Add("last_sector_oid", ConditionOp.EqualTo, sectorOid);
                    if (carrFreq != null)
                    {
                        condition.Add("last_carr_freq", ConditionOp.EqualTo, carrFreq);
                    }
                }
                // The ALL members of EntryTypes and BusinessTypes mean no filter; any other member
                // is compared by its integer value.
                if (entryTypes != EntryTypes.ALL)
                {
                    condition.Add("generate_type", ConditionOp.EqualTo, Convert.ToInt32(entryTypes));
                }
                if (serviceType != BusinessTypes.ALL)
                    condition.Add("service_type", ConditionOp.EqualTo, Convert.ToInt32(serviceType));
                // Only records whose cfc is in cfcValues are fetched. This is why CaptureData's
                // per-cfc counts and totals come from the same set of codes.
                condition.Add("cfc", ConditionOp.In, cfcValues);
                DateTime endTime = DateTime.Now;
                // With no analysis time, the window runs from now to one hour later.
                if (alysTime == null)
                {
                    startTime = DateTime.Now;
                    endTime = DateTime.Now.AddHours(1);
                }
                else
                {
                    startTime = alysTime.StartDate;
                    endTime = alysTime.EndDate;
                    if (alysTime.Hours != null && alysTime.Hours.Length > 0)
                    {
                        // AddHours(0) and AddMinutes(0) change nothing, so startTime becomes
                        // StartDate plus one second. The query is also limited to the listed hours
                        // of day. The field keeps this value because setNextTimeStamp reads it.
                        this.startTime = alysTime.StartDate.AddHours(0).AddMinutes(0).AddSeconds(1);
                        condition.Add("s_hour", ConditionOp.In, alysTime.Hours);
                    }
                }
                // The call_start_time bound uses the CloseOpenInterval operator from startTime to
                // endTime, with startTime possibly shifted as above.
                condition.Add("call_start_time", ConditionOp.CloseOpenInterval, startTime, endTime);
                // The raw records are sorted by slot and cfc. The per-group counts below are
                // computed from this table, so it must be filled before the loop.
                queryMDataTable2 = CdlRecord.Query(null, cityId, columnsParam, condition).Sort("s_hour,s_5min,cfc");
                // queryMDataTable is a clone of the raw table with cfc_1_qualifier swapped for an
                // int cfc_count column; rows are added to it one group at a time below.
                queryMDataTable = queryMDataTable2.Clone();
                queryMDataTable.Columns.Remove("cfc_1_qualifier");
                queryMDataTable.Columns.Add("cfc_count", typeof(int));
                // Min is asked for call_start_time keyed by s_hour, s_5min and cfc, and the result
                // is sorted by time. The key has no date, so records from different days that
                // share an hour and five-minute slot fall into one group.
                MDataTable temp = queryMDataTable2.Min(new string[1] { "call_start_time" }, "", new string[] { "s_hour", "s_5min", "cfc" }).Sort("call_start_time,s_hour,s_5min,cfc");
                for (int i = 0; i < temp.Rows.Count; i++)
                {
                    DataRow newRow = queryMDataTable.NewRow();
                    newRow["call_start_time"] = temp.Rows[i]["call_start_time"];
                    newRow["s_hour"] = temp.Rows[i]["s_hour"];
                    newRow["s_5min"] = temp.Rows[i]["s_5min"];
                    newRow["cfc"] = temp.Rows[i]["cfc"];
                    // cfc_count is the number of raw records matching the group's s_hour, s_5min
                    // and cfc; for example, three raw rows with s_hour 9, s_5min 4, cfc 12 give 3.
                    // Only the last group's filter also adds a call_start_time lower bound,
                    // written as a quoted string built from the value's text form.
                    if (i < temp.Rows.Count - 1)
                        newRow["cfc_count"] = queryMDataTable2.Select("s_hour =" + temp.Rows[i]["s_hour"].ToString() + " and s_5min = " + temp.Rows[i]["s_5min"].ToString() + " and cfc = " + temp.Rows[i]["cfc"].ToString()).Length;
                    else
                        newRow["cfc_count"] = queryMDataTable2.Select("call_start_time >= '" + temp.Rows[i]["call_start_time"] + "' and s_hour =" + temp.Rows[i]["s_hour"].ToString() + " and s_5min = " + temp.Rows[i]["s_5min"].ToString() + " and cfc = " + temp.Rows[i]["cfc"].ToString()).Length;
                    queryMDataTable.Rows.Add(newRow);
                }
                // This runs after startTime is final, because the next timestamp is derived from
                // it.
                setNextTimeStamp();
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Same as the single-service-type constructor except for the service filter, which takes
        /// an array of BusinessTypes.
        /// </summary>
        public SectorCFCQueryResult(int cityId, int vendorId, int versionId, CDLSectorType cdlSectorType, string sectorOid, int? carrFreq, EntryTypes entryTypes, BusinessTypes[] serviceType, AlysTime alysTime, int[] cfcValues)
        {
            try
            {
                this.vendorId = vendorId;
                this.versionId = versionId;
                this.cfcValues = cfcValues;
                queryMDataTable = new MDataTable("DTCFCQuery");
                CdlQueryColumns columnsParam = new CdlQueryColumns(vendorId, versionId);
                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId);
                columnsParam.AddCommonFields(columns2);
                if (cdlSectorType == CDLSectorType.ALL || cdlSectorType == CDLSectorType.接入)
                {
                    condition.Add("init_sector_oid", ConditionOp.EqualTo, sectorOid);
                    if (carrFreq != null)
                    {
                        condition.Add("init_carr_freq", ConditionOp.EqualTo, carrFreq);
                    }
                }
                else if (cdlSectorType == CDLSectorType.终止)
                {
                    condition.Add("last_sector_oid", ConditionOp.EqualTo, sectorOid);
                    if (carrFreq != null)
                    {
                        condition.Add("last_carr_freq", ConditionOp.EqualTo, carrFreq);
                    }
                }
                if (entryTypes != EntryTypes.ALL)
                {
                    condition.Add("generate_type", ConditionOp.EqualTo, Convert.ToInt32(entryTypes));
                }
                // A single ALL adds no filter, and a single other value adds an equality on its
                // GetHashCode result. Any other length, including an empty array, goes to
                // AddInSetExpression.
                if (serviceType.Length == 1)
                {
                    if (serviceType[0] != BusinessTypes.ALL)
                        condition.Add("service_type", serviceType[0].GetHashCode());
                }
                else
                {
                    condition.AddInSetExpression("service_type", serviceType);
                }
                condition.Add("cfc", ConditionOp.In, cfcValues);
                DateTime endTime = System.DateTime.Now;
                if (alysTime == null)
                {
                    startTime = DateTime.Now;
                    endTime = DateTime.Now.AddHours(1);
                }
                else
                {
                    startTime = alysTime.StartDate;
                    endTime = alysTime.EndDate;
                    if (alysTime.Hours != null && alysTime.Hours.Length > 0)
                    {
                        this.startTime = alysTime.StartDate.AddHours(0).AddMinutes(0).AddSeconds(1);
                        condition.Add("s_hour", ConditionOp.In, alysTime.Hours);
                    }
                }
                condition.Add("call_start_time", ConditionOp.CloseOpenInterval, startTime, endTime);
                // From here the aggregation is identical to the first constructor: raw rows are
                // sorted, grouped by slot and cfc, and counted into cfc_count.
                queryMDataTable2 = CdlRecord.Query(null, cityId, columnsParam, condition).Sort("s_hour,s_5min,cfc");
                queryMDataTable = queryMDataTable2.Clone();
                queryMDataTable.Columns.Remove("cfc_1_qualifier");
                queryMDataTable.Columns.Add("cfc_count", typeof(int));
                MDataTable mdt = queryMDataTable2.Min(new string[1] { "call_start_time" }, "", new string[] { "s_hour", "s_5min", "cfc" }).Sort("call_start_time,s_hour,s_5min,cfc");
                for (int i = 0; i < mdt.Rows.Count; i++)
                {
                    DataRow newRow = queryMDataTable.NewRow();
                    newRow["call_start_time"] = mdt.Rows[i]["call_start_time"];
                    newRow["s_hour"] = mdt.Rows[i]["s_hour"];
                    newRow["s_5min"] = mdt.Rows[i]["s_5min"];
                    newRow["cfc"] = mdt.Rows[i]["cfc"];
                    if (i < mdt.Rows.Count - 1)
                        newRow["cfc_count"] = queryMDataTable2.Select("s_hour =" + mdt.Rows[i]["s_hour"].ToString() + " and s_5min = " + mdt.Rows[i]["s_5min"].ToString() + " and cfc = " + mdt.Rows[i]["cfc"].ToString()).Length;
                    else
                        newRow["cfc_count"] = queryMDataTable2.Select("call_start_time >= '" + mdt.Rows[i]["call_start_time"] + "' and s_hour =" + mdt.Rows[i]["s_hour"].ToString() + " and s_5min = " + mdt.Rows[i]["s_5min"].ToString() + " and cfc = " + mdt.Rows[i]["cfc"].ToString()).Length;
                    queryMDataTable.Rows.Add(newRow);
                }
                setNextTimeStamp();
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
            }
        }
        /// <summary>
        /// 创建统计结果
        /// </summary>
        /// <param name="cityId">地市编号</param>
        /// <param name="vendorId">厂商编号</param>
        /// <param name="versionId">版本号</param>
        /// <param name="cdlSectorType">扇区类型（接入和终止）</param>
        /// <param name="sectorOid">扇区名称</param>
        /// <param name="carrFreq">扇区频点</param>
        /// <param name="entryTypes">进入类型</param>
        /// <param name="alysTime">分析时间段</param>
        /// <param name="cfcValues">显示的弱覆盖类型</param>
        public SectorCFCQueryResult(int cityId, int vendorId, int versionId, CDLSectorType cdlSectorType, string sectorOid, int? carrFreq, EntryTypes entryTypes, AlysTime alysTime, int[] cfcValues)
        {
            try
            {
                this.vendorId = vendorId;
                this.versionId = versionId;
                this.cfcValues = cfcValues;
                queryMDataTable = new MDataTable("DTCFCQuery");
                // Columns and conditions are built for ServiceTypes.EvDO, and this overload
                // applies no service_type filter.
                CdlQueryColumns columnsParam = new CdlQueryColumns(vendorId, versionId, ServiceTypes.EvDO);
                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, ServiceTypes.EvDO);
                columnsParam.AddCommonFields(columns2);
                if (cdlSectorType == CDLSectorType.ALL || cdlSectorType == CDLSectorType.接入)
                {
                    condition.Add("init_sector_oid", ConditionOp.EqualTo, sectorOid);
                    if (carrFreq != null)
                    {
                        condition.Add("init_carr_freq", ConditionOp.EqualTo, carrFreq);
                    }
                }
                else if (cdlSectorType == CDLSectorType.终止)
                {
                    condition.Add("last_sector_oid", ConditionOp.EqualTo, sectorOid);
                    if (carrFreq != null)
                    {
                        condition.Add("last_carr_freq", ConditionOp.EqualTo, carrFreq);
                    }
                }
                if (entryTypes != EntryTypes.ALL)
                {
                    condition.Add("generate_type", ConditionOp.EqualTo, Convert.ToInt32(entryTypes));
                }
                condition.Add("cfc", ConditionOp.In, cfcValues);
                DateTime endTime = DateTime.Now;
                if (alysTime == null)
                {
                    startTime = DateTime.Now;
                    endTime = DateTime.Now.AddHours(1);
                }
                else
                {
                    startTime = alysTime.StartDate;
                    endTime = alysTime.EndDate;
                    // As in the other constructors, listed hours shift startTime by one second and
                    // add an s_hour filter.
                    if (alysTime.Hours != null && alysTime.Hours.Length > 0)
                    {
                        this.startTime = alysTime.StartDate.AddHours(0).AddMinutes(0).AddSeconds(1);
                        condition.Add("s_hour", ConditionOp.In, alysTime.Hours);
                    }
                }
                condition.Add("call_start_time", ConditionOp.CloseOpenInterval, startTime, endTime);
                queryMDataTable2 = CdlRecord.Query(null, cityId, columnsParam, condition).Sort("s_hour,s_5min,cfc");
                queryMDataTable = queryMDataTable2.Clone();
                queryMDataTable.Columns.Remove("cfc_1_qualifier");
                queryMDataTable.Columns.Add("cfc_count", typeof(int));
                MDataTable mdt = queryMDataTable2.Min(new string[1] { "call_start_time" }, "", new string[] { "s_hour", "s_5min", "cfc" }).Sort("call_start_time,s_hour,s_5min,cfc");
                for (int i = 0; i < mdt.Rows.Count; i++)
                {
                    DataRow newRow = queryMDataTable.NewRow();
                    newRow["call_start_time"] = mdt.Rows[i]["call_start_time"];
                    newRow["s_hour"] = mdt.Rows[i]["s_hour"];
                    newRow["s_5min"] = mdt.Rows[i]["s_5min"];
                    newRow["cfc"] = mdt.Rows[i]["cfc"];
                    if (i < mdt.Rows.Count - 1)
                        newRow["cfc_count"] = queryMDataTable2.Select("s_hour =" + mdt.Rows[i]["s_hour"].ToString() + " and s_5min = " + mdt.Rows[i]["s_5min"].ToString() + " and cfc = " + mdt.Rows[i]["cfc"].ToString()).Length;
                    else
                        newRow["cfc_count"] = queryMDataTable2.Select("call_start_time >= '" + mdt.Rows[i]["call_start_time"] + "' and s_hour =" + mdt.Rows[i]["s_hour"].ToString() + " and s_5min = " + mdt.Rows[i]["s_5min"].ToString() + " and cfc = " + mdt.Rows[i]["cfc"].ToString()).Length;
                    queryMDataTable.Rows.Add(newRow);
                }
                setNextTimeStamp();
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
            }
        }

        /// <summary>
        /// 创建统计结果
        /// </summary>
        /// <param name="cityId">地市编号</param>
        /// <param name="vendorId">厂商编号</param>
        /// <param name="versionId">版本号</param>
        /// <param name="cdlSectorType">扇区类型（接入和终止）</param>
        /// <param name="bscOid">BSC的OID</param>
        /// <param name="btsOid">BTS的OID</param>
        /// <param name="sectorNO">扇区编号</param>
        /// <param name="carrFreq">扇区频点</param>
        /// <param name="entryTypes">进入类型</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="timeValue">时间点</param>
        /// <param name="cfcValues">弱覆盖类型</param>
        public SectorCFCQueryResult(int cityId, int vendorId, int versionId, CDLSectorType cdlSectorType, string bscOid, string btsOid, int sectorNO, int? carrFreq, EntryTypes entryTypes, BusinessTypes serviceType, DateTime timeValue, int[] cfcValues)
        {
            try
            {
                this.vendorId = vendorId;
                this.versionId = versionId;
                this.cfcValues = cfcValues;
                queryMDataTable = new MDataTable("DTCFCQuery");
                CdlQueryColumns columnsParam = new CdlQueryColumns(vendorId, versionId);
                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId);
                columnsParam.AddCommonFields(columns2);
                // This overload identifies the sector by BSC OID, site OID and sector number
                // instead of a sector OID, again using the init_ columns for ALL and 接入 and the
                // last_ columns for 终止.
                if (cdlSectorType == CDLSectorType.ALL || cdlSectorType == CDLSectorType.接入)
                {
                    condition.Add("init_bsc_oid", ConditionOp.EqualTo, bscOid);
                    condition.Add("init_site_oid", ConditionOp.EqualTo, btsOid);
                    condition.Add("init_sector_id", ConditionOp.EqualTo, sectorNO);
                    if (carrFreq != null)
                    {
                        condition.Add("init_carr_freq", ConditionOp.EqualTo, carrFreq);
                    }
                }
                else if (cdlSectorType == CDLSectorType.终止)
                {
                    condition.Add("last_bsc_oid", ConditionOp.EqualTo, bscOid);
                    condition.Add("last_site_oid", ConditionOp.EqualTo, btsOid);
                    condition.Add("last_sector_id", ConditionOp.EqualTo, sectorNO);
                    if (carrFreq != null)
                    {
                        condition.Add("last_carr_freq", ConditionOp.EqualTo, carrFreq);
                    }
                }
                if (entryTypes != EntryTypes.ALL)
                {
                    condition.Add("generate_type", ConditionOp.EqualTo, Convert.ToInt32(entryTypes));
                }
                if (serviceType != BusinessTypes.ALL)
                    condition.Add("service_type", ConditionOp.EqualTo, Convert.ToInt32(serviceType));
                condition.Add("cfc", ConditionOp.In, cfcValues);
                // The window is the whole clock hour containing timeValue; for example, 14:37:20
                // gives 14:00 to 15:00. startTime is therefore always on the hour here.
                startTime = timeValue.Date.AddHours(timeValue.Hour);
                DateTime endTime = startTime.AddHours(1);
                condition.Add("call_start_time", ConditionOp.CloseOpenInterval, startTime, endTime);
                queryMDataTable2 = CdlRecord.Query(null, cityId, columnsParam, condition).Sort("s_hour,s_5min,cfc");
                queryMDataTable = queryMDataTable2.Clone();
                queryMDataTable.Columns.Remove("cfc_1_qualifier");
                queryMDataTable.Columns.Add("cfc_count", typeof(int));
                // The grouping and counting below repeat the first constructor's steps.
                MDataTable mdt = queryMDataTable2.Min(new string[1] { "call_start_time" }, "", new string[] { "s_hour", "s_5min", "cfc" }).Sort("call_start_time,s_hour,s_5min,cfc");
                for (int i = 0; i < mdt.Rows.Count; i++)
                {
                    DataRow newRow = queryMDataTable.NewRow();
                    newRow["call_start_time"] = mdt.Rows[i]["call_start_time"];
                    newRow["s_hour"] = mdt.Rows[i]["s_hour"];
                    newRow["s_5min"] = mdt.Rows[i]["s_5min"];
                    newRow["cfc"] = mdt.Rows[i]["cfc"];
                    if (i < mdt.Rows.Count - 1)
                        newRow["cfc_count"] = queryMDataTable2.Select("s_hour =" + mdt.Rows[i]["s_hour"].ToString() + " and s_5min = " + mdt.Rows[i]["s_5min"].ToString() + " and cfc = " + mdt.Rows[i]["cfc"].ToString()).Length;
                    else
                        newRow["cfc_count"] = queryMDataTable2.Select("call_start_time >= '" + mdt.Rows[i]["call_start_time"] + "' and s_hour =" + mdt.Rows[i]["s_hour"].ToString() + " and s_5min = " + mdt.Rows[i]["s_5min"].ToString() + " and cfc = " + mdt.Rows[i]["cfc"].ToString()).Length;
                    queryMDataTable.Rows.Add(newRow);
                }
                setNextTimeStamp();
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
            }

        }

        /// <summary>
        /// 组合表达扇区各项过滤条件的SQL表达式。
        /// </summary>
        private static void appendNeConditions(StringBuilder sqlCondition, CDLSectorType cdlSectorType, string sectorOid, int? carrFreq)
        {
            // The sector clause is written first, without a leading "and", and the OID is inlined
            // between single quotes. The frequency clause is added only when carrFreq has a value.
            if (cdlSectorType == CDLSectorType.ALL || cdlSectorType == CDLSectorType.接入)
            {
                sqlCondition.AppendFormat("init_sector_oid = '{0}'", sectorOid);
                if (carrFreq != null)
                {
                    sqlCondition.Append(" and init_carr_freq = " + carrFreq);
                }
            }
            else if (cdlSectorType == CDLSectorType.终止)
            {
                sqlCondition.AppendFormat("last_sector_oid = '{0}'", sectorOid);
                if (carrFreq != null)
                {
                    sqlCondition.Append(" and last_carr_freq = " + carrFreq);
                }
            }
        }

        /// <summary>
        /// 组合表达扇区各项过滤条件的SQL表达式。
        /// </summary>
        private static void appendNeConditions(StringBuilder sqlCondition, CDLSectorType cdlSectorType, string bscOid, string btsOid, int sectorNO, int? carrFreq)
        {
            if (cdlSectorType == CDLSectorType.ALL || cdlSectorType == CDLSectorType.接入)
            {
                // Same rule as the OID overload, but it matches the BSC, site and sector-number
                // columns together.
                sqlCondition.AppendFormat("init_bsc_oid = '{0}' and init_site_oid = '{1}' and init_sector_id = {2}", bscOid, btsOid, sectorNO);
                if (carrFreq != null)
                {
                    sqlCondition.Append(" and init_carr_freq = " + carrFreq);
                }
            }
            else if (cdlSectorType == CDLSectorType.终止)
            {
                sqlCondition.AppendFormat("last_bsc_oid = '{0}' and last_site_oid = '{1}' and last_sector_id = {2}", bscOid, btsOid, sectorNO);
                if (carrFreq != null)
                {
                    sqlCondition.Append(" and last_carr_freq = " + carrFreq);
                }
            }
        }


        /// <summary>
        /// 组合表达扇区其他过滤条件的SQL表达式。
        /// </summary>
        private static void appendOtherConditions(StringBuilder sqlCondition, EntryTypes entryType, BusinessTypes serviceType, int[] cfcValues)
        {
            // Every clause here starts with " and ", so a sector clause must already be in the
            // builder.
            if (entryType != EntryTypes.ALL)
            {
                sqlCondition.Append(" and generate_type = " + Convert.ToInt32(entryType));
            }
            if (serviceType != BusinessTypes.ALL)
                sqlCondition.Append(" and service_type = " + Convert.ToInt32(serviceType));
            // 加入弱覆盖类型ID的约束
            string cfcIDCondition = buildCfcListCondition(cfcValues);
            if (!string.IsNullOrEmpty(cfcIDCondition))
                sqlCondition.Append(" and " + cfcIDCondition);
        }

        /// <summary>
        /// 组合一个表达弱覆盖编号的SQL表达式。
        /// </summary>
        private static string buildCfcListCondition(IList<int> cfcValues)
        {
            // Builds an IN list in list order; for example, [3, 7] gives "cfc in(3,7)". Duplicates
            // are kept as given.
            if (cfcValues == null || cfcValues.Count == 0)
                return null;
            StringBuilder cfcIDCondition = new StringBuilder("cfc in(");
            for (int i = 0; i < cfcValues.Count; i++)
            {
                if (i > 0)
                    cfcIDCondition.Append(',');
                cfcIDCondition.Append(cfcValues[i]);
            }

            cfcIDCondition.Append(')');
            return cfcIDCondition.ToString();
        }

        /// <summary>
        /// 组合表达数据选择的时间范围的SQL表达式,用1小时作为选择的时间范围。
        /// </summary>
        private void appendTimeRangeCondition(StringBuilder sqlCondition, DateTime timeValue)
        {
            // As a side effect this overwrites the startTime field with the start of the clock
            // hour, which setNextTimeStamp later reads.
            startTime = timeValue.Date.AddHours(timeValue.Hour);
            DateTime endTime = startTime.AddHours(1);
            // Date literals come from AdoNetHelper, so their format follows the database in use.
            // The range includes the start and excludes the end.
            sqlCondition.AppendFormat(" and call_start_time >= {0} and call_start_time < {1}",
                AdoNetHelper.Instance.GetDateTimeExpression(startTime), AdoNetHelper.Instance.GetDateTimeExpression(endTime));
        }

        /// <summary>
        /// 组合表达数据选择的时间范围的SQL表达式,用5分钟作为选择的时间范围。
        /// </summary>
        private void appendTimeRangeCondition(StringBuilder sqlCondition, DateTime timeValue, int n)
        {
            // The window is n five-minute steps from timeValue; for example, n = 3 at 10:05 gives
            // 10:05 to 10:20. With n = 0 the range is empty.
            DateTime endTime = timeValue.AddMinutes(n * 5);
            sqlCondition.AppendFormat(" and call_start_time >= {0} and call_start_time < {1}",
                AdoNetHelper.Instance.GetDateTimeExpression(timeValue), AdoNetHelper.Instance.GetDateTimeExpression(endTime));
        }

        /// <summary>
        /// 设置查询结果按照开始时间排序
        /// </summary>
        /// <param name="condition"></param>
        private static void appendGroupByClause(StringBuilder condition)
        {
            // Appends grouping and ordering on the same three keys used by the in-memory sorts.
            condition.Append("GROUP BY s_hour,s_5min,cfc ORDER BY s_hour,s_5min,cfc");
        }

        private static void appendOrderByClause(StringBuilder condition)
        {
            condition.Append("ORDER BY s_hour,s_5min,cfc");
        }

        private static void cancelOrderByClause(StringBuilder condition)
        {
            // Removes exactly the text that appendOrderByClause or appendGroupByClause added, so
            // it must stay identical to those strings.
            condition.Replace("ORDER BY s_hour,s_5min,cfc", "");
        }

        /// <summary>
        /// 设置nextTimeStamp参数。
        /// </summary>
        private void setNextTimeStamp()
        {
            // The reference time is read from the database, not from DateTime.Now.
            DateTime nowTime = AdoNetHelper.Instance.GetDatabaseDateTime();
            // If startTime is more than one hour in the past, the next timestamp is the start of
            // the hour after startTime; for example, startTime 10:20 with now 13:00 gives 11:00. A
            // difference of exactly one hour takes the else branch.
            if (nowTime.Subtract(startTime) > new TimeSpan(1, 0, 0))
            {
                //如果查询的是过去的小时的数据
                nextTimeStamp = startTime.Date.AddHours(startTime.Hour + 1);
            }
            else
            {
                // Otherwise the current time is floored to a five-minute boundary; for example,
                // 10:47:30 gives 10:45.
                int minute = nowTime.Minute / 5 * 5;
                nextTimeStamp = nowTime.Date.AddHours(nowTime.Hour).AddMinutes(minute);
            }
        }

        /// <summary>
        /// 查找n之后的数据.
        /// </summary>
        /// <param name="n">索引，若n小于0则抛出异常，若n大于0则跳过获取数据。</param>
        /// <returns>查询得到的数据,如果查询没有结果则返回Null。</returns>
        public MDataTable CaptureData(int n, int granularity, AlysTime alysTime)
        {
            // This check is outside the try block, so a negative n reaches the caller as an
            // exception instead of being logged.
            if (n < 0) throw new ArgumentOutOfRangeException("n", n, "Invalid index range.");
            // queryMDataTable is set early in every constructor, so this only catches a
            // constructor that failed before reaching that line.
            if (queryMDataTable == null)
            {
                LogHandle.Error("没有查找数据，不能追加数据。");
                return null;
            }

            MDataTable resultMDataTable;
            try
            {
                //过滤数据并进行统计
                Dictionary<DateTime, Dictionary<int, int>> statisticsData = new Dictionary<DateTime, Dictionary<int, int>>();   // 保存数据
                Dictionary<DateTime, int> statisticsAllCfcData = new Dictionary<DateTime, int>();   // 保存数据
                DataRow[] rows = null;
                // Only n == 0 gets here, because negative values were rejected above. For n > 0,
                // rows stays null and the method returns an empty table.
                if (n <= 0)
                {
                    // 创建一个快速查找日期的字典
                    for (DateTime date = alysTime.StartDate; date < alysTime.EndDate; date = date.AddMinutes((double)granularity))
                    {
                        // 创建新的字典
                        Dictionary<int, int> statDict = new Dictionary<int, int>();
                        // 加入到集合中
                        statisticsAllCfcData[date] = 0;
                    }
                    // 获取query数据
                    rows = new DataRow[queryMDataTable.Rows.Count];
                    // The rows are copied out in queryMDataTable order, which is by earliest
                    // call_start_time, then slot and cfc.
                    queryMDataTable.Rows.CopyTo(rows, 0);
                }
                // 定义追加数据的表，并且添加列定义
                MDataTable appendMDataTable = new MDataTable(sectorTableName);
                appendMDataTable.Columns.Add("timeStamp", typeof(DateTime));
                appendMDataTable.Columns.Add("allCount", typeof(int));
                // The columns follow cfcValues order. A repeated value makes Columns.Add throw,
                // and the method then returns null.
                for (int i = 0; i < cfcValues.Length; i++)
                {
                    appendMDataTable.Columns.Add("cfc" + cfcValues[i] + "Count", typeof(int));
                    appendMDataTable.Columns.Add("cfc" + cfcValues[i] + "Rate", typeof(float));
                }
                List<int> checkCfc = new List<int>(cfcValues);     // 判断是否需要检查的情况
                if (rows != null)
                {
                    int dateIndex = -1;   // 开始
                    foreach (DataRow row in rows)
                    {
                        // 取出行的值
                        DateTime date = (DateTime)row["call_start_time"];
                        int cfc = int.Parse(row["cfc"].ToString());
                        int count = int.Parse(row["cfc_count"].ToString());

                        // When granularity is over 60, the pre-built buckets are thrown away on
                        // the first row and rebuilt from that row's slot, so they align with the
                        // first record instead of with StartDate.
                        if ((granularity > 60 && dateIndex == -1))// 初始化日期点
                        {
                            dateIndex++;
                            statisticsAllCfcData = new Dictionary<DateTime, int>();
                            byte s_hour = byte.Parse(row["s_hour"].ToString());
                            byte s_5min = byte.Parse(row["s_5min"].ToString());
                            // The minute offset uses integer division; for example, granularity
                            // 120 with s_hour 9 and s_5min 7 gives 7 / 24 = 0, so the first bucket
                            // is 09:00 on the row's date. Further buckets follow every granularity
                            // minutes up to end.
                            DateTime temp = date.Date.AddHours(s_hour).AddMinutes((Convert.ToInt32(s_5min / (granularity / 5))) * granularity);
                            DateTime end = alysTime.EndDate;
                            if (alysTime.Hours != null && alysTime.Hours.Length > 0)
                            {
                                // When hours were selected, the buckets stop at the last listed
                                // hour on EndDate's date, not at EndDate itself.
                                end = end.Date.AddHours(alysTime.Hours[alysTime.Hours.Length - 1]);
                            }
                            for (; temp < end; temp = temp.AddMinutes((double)granularity))
                            {
                                statisticsAllCfcData.Add(temp, 0);
                            }
                        }
                        // 找到时间就匹配真的时间点
                        DateTime checkDate = DateTime.MinValue;
                        // A linear scan picks the latest bucket start at or before the record
                        // time. For example, with 60-minute buckets, a record at 09:42 goes to
                        // 09:00.
                        foreach (KeyValuePair<DateTime, int> pair in statisticsAllCfcData)
                        {
                            if (pair.Key <= date)
                            {
                                if (pair.Key > checkDate)
                                {
                                    checkDate = pair.Key;
                                }
                            }
                        }
                        int oldMean = 0;
                        // A record earlier than every bucket leaves checkDate at MinValue, which
                        // is not a key, so the record is skipped. Otherwise its count goes into
                        // the bucket total before the cfc check below.
                        if (statisticsAllCfcData.ContainsKey(checkDate))
                        {
                            oldMean = statisticsAllCfcData[checkDate];
                            statisticsAllCfcData[checkDate] = oldMean + count;
                        }
                        else
                        {
                            continue;
                        }
                        // 检查是否是关注的弱覆盖类型
                        if (checkCfc.Contains(cfc))
                        {
                            Dictionary<int, int> statDict;
                            if (!statisticsData.ContainsKey(checkDate))
                            {
                                statDict = new Dictionary<int, int>();
                                statisticsData.Add(checkDate, statDict);
                            }
                            else
                            {
                                statDict = statisticsData[checkDate];
                            }
                            int value = 0;
                            if (statDict.ContainsKey(cfc)) value = statDict[cfc];
                            statDict[cfc] = value + count;
                        }
                    }

                    // 追加数据
                    foreach (DateTime time in statisticsData.Keys)
                    {
                        // 获取当前值以其频次
                        DateTime checkDate = time;
                        DataRow appendRow = appendMDataTable.NewRow();
                        Dictionary<int, int> cfcCount = statisticsData[checkDate];

                        foreach (int cfcId in cfcCount.Keys)
                        {
                            int cfc = cfcId;
                            int cfcC = cfcCount[cfc];
                            var name = "cfc" + cfc + "Count";
                            // 存储cfc的定义频次
                            appendRow["cfc" + cfc + "Count"] = cfcC;
                        }
                        // 填充空列
                        foreach (int cfcValue in cfcValues)
                        {
                            int cfc = cfcValue;
                            var name = "cfc" + cfc + "Count";
                            if (appendRow[name].Equals(DBNull.Value))
                            {
                                appendRow[name] = 0;
                                var rateName = "cfc" + cfc + "Rate";
                                appendRow[rateName] = 0;
                            }
                        }
                        // 统计各个cfc的频次百分比
                        int count = statisticsAllCfcData[checkDate];
                        appendRow["timeStamp"] = checkDate;
                        appendRow["allCount"] = count;
                        foreach (int cfcId in cfcCount.Keys)
                        {
                            int cfc = cfcId;
                            var name = "cfc" + cfc + "Count";
                            var rateName = "cfc" + cfc + "Rate";
                            int c = int.Parse(appendRow[name].ToString());
                            float f = (float)c / (float)count;
                            // The rate is a percentage truncated, not rounded, to two decimals;
                            // for example, 1 of 3 gives 0.3333 × 10000 = 3333, then 33.33.
                            appendRow[rateName] = (int)(f * 100f * 100) / 100.0f; // 保留百分数两位小数
                        }
                        appendMDataTable.Rows.Add(appendRow);
                    }
                }
                // 更新nextTimeStamp，如果n大于0，则nextTimeStamp加(n*5)分钟。
                if (n > 0)
                    nextTimeStamp = nextTimeStamp.AddMinutes(n * 5);
                resultMDataTable = appendMDataTable;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                resultMDataTable = null;
            }
            return resultMDataTable;
        }
        /// <summary>
        /// 创建扇区统计表
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="mdt"></param>
        /// <param name="granularity"></param>
        /// <returns></returns>
        public MDataTable GetStatData(DateTime timeStamp, MDataTable mdt, int granularity)
        {
            // mdt is expected in CaptureData's output layout. A null or empty input gives null.
            if (mdt == null || mdt.Rows.Count == 0) return null;
            MDataTable appendMDataTable = null;
            MDataTable dts = null;
            try
            {
                // Rows are matched on timeStamp through a quoted string built from the DateTime's
                // text form, so it must match how the filter parses dates.
                String filter = String.Format("timeStamp='{0}' ", timeStamp);
                dts = mdt.Filter(filter);
                IDictionary<int, int> columns = new Dictionary<int, int>();

                // Scanning starts at column 2, which skips timeStamp and allCount. The Rate
                // columns never match the Count pattern.
                for (int i = 2; i < dts.Columns.Count; i++)
                {
                    Regex reg = new Regex("cfc(\\d+)Count", RegexOptions.IgnoreCase);
                    Match m = reg.Match(dts.Columns[i].ColumnName);
                    if (m != null && m.Success)
                    {
                        int cfc = int.Parse(m.Groups[1].ToString());
                        // Only the first matching row is read, and codes with a zero count are
                        // left out of the result.
                        int count = (dts.Rows.Count > 0) ? int.Parse(dts.Rows[0]["cfc" + cfc + "Count"].ToString()) : 0;
                        if (count > 0)
                        {
                            columns.Add(cfc, count);
                        }
                    }
                }
                appendMDataTable = new MDataTable(sectorStaDatableName);
                appendMDataTable.Columns.Add("cfc", typeof(int));
                appendMDataTable.Columns.Add("cfcName", typeof(string));
                appendMDataTable.Columns.Add("allCount", typeof(int));
                appendMDataTable.Columns.Add("count", typeof(int));
                appendMDataTable.Columns.Add("rate", typeof(Double));

                foreach (int cfc in columns.Keys)
                {
                    int key = cfc;
                    // 根据cfc通过Cfc定义获取cfcName
                    String cfcName = GetCfcDef(key).EnMeaning;
                    int count = columns[key];
                    // Column 1 is allCount in CaptureData's layout. The rate is a percentage
                    // rounded to two places; for example, 5 of 40 gives 12.5.
                    double d = count / float.Parse(dts.Rows[0][1].ToString());
                    // 精确到百分数后面2位
                    d = Math.Round((d * 100), 2);
                    DataRow row = appendMDataTable.NewRow();
                    row["cfc"] = key;
                    row["cfcName"] = cfcName;
                    row["allCount"] = int.Parse(dts.Rows[0][1].ToString());
                    row["count"] = count;
                    row["rate"] = d;
                    appendMDataTable.Rows.Add(row);
                }
                appendMDataTable.SetupCaptions();
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
            }
            return appendMDataTable;
        }
        /// <summary>
        /// 创建扇区统计表
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="cfc"></param>
        /// <returns></returns>
        public MDataTable GetClassStatData(DateTime timeStamp, int cfc)
        {
            if (queryMDataTable == null) return null;
            MDataTable appendMDataTable = null;
            try
            {
                // Only the time of day is used; for example, 10:37 selects s_hour 10 and s_5min 7.
                // Records from any date in that slot are counted.
                int hour = timeStamp.Hour;
                int fiveMin = timeStamp.Minute / 5;
                string sele = string.Format("s_hour={0} AND s_5min = {1} AND cfc = {2}", hour, fiveMin, cfc);
                // This reads the raw records, although the guard above tests queryMDataTable. If
                // queryMDataTable2 is null, the resulting exception is logged and null is
                // returned.
                DataRow[] rows = queryMDataTable2.Select(sele);
                int n = rows.Length;
                IDictionary<String, int> columns = new Dictionary<string, int>();
                foreach (DataRow row in rows)
                {
                    // Records are counted per distinct cfc_1_qualifier text, and a DBNull
                    // qualifier becomes an empty-string class.
                    string key = row["cfc_1_qualifier"].ToString();
                    if (columns.ContainsKey(key))
                    {
                        columns[key] = columns[key] + 1;
                    }
                    else
                    {
                        columns[key] = 1;
                    }
                }
                appendMDataTable = new MDataTable(sectorClassStaTableName);
                appendMDataTable.Columns.Add("class", typeof(string));
                appendMDataTable.Columns.Add("allCount", typeof(int));
                appendMDataTable.Columns.Add("count", typeof(int));
                appendMDataTable.Columns.Add("rate", typeof(Double));
                foreach (string key in columns.Keys)
                {
                    int count = columns[key];
                    // n is the number of selected records, so the rates of all classes add up to
                    // about 100; for example, 3 of 12 gives 25.
                    double d = (float)count / (float)n;
                    // 精确到百分数后面2位
                    d = Math.Round((d * 100), 2);
                    DataRow row = appendMDataTable.NewRow();
                    row["class"] = key;
                    row["allCount"] = n;
                    row["count"] = count;
                    row["rate"] = d;
                    appendMDataTable.Rows.Add(row);
                }
                appendMDataTable.SetupCaptions();
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
            }
            return appendMDataTable;
        }
        /// <summary>
        /// 获取自身分类统计
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public MDataTable GetClassStatData(DateTime timeStamp)
        {
            if (queryMDataTable == null) return null;
            MDataTable appendMDataTable = null;
            try
            {
                int hour = timeStamp.Hour;
                int fiveMin = timeStamp.Minute / 5;
                // This reads the aggregated table, so each row contributes its cfc_count rather
                // than 1.
                string sele = string.Format("s_hour={0} AND s_5min = {1}", hour, fiveMin);
                DataRow[] rows = queryMDataTable.Select(sele);
                IDictionary<String, int> columns = new Dictionary<string, int>();
                int all = 0;
                foreach (DataRow row in rows)
                {
                    // short.Parse fails for codes outside the short range, and the method then
                    // logs and returns null.
                    short cfcvalue = short.Parse(row["cfc"].ToString());
                    int count = int.Parse(row["cfc_count"].ToString());
                    String cfcType = String.Empty;
                    // A null or blank CfcType is grouped as "UnKnown". A code with no definition
                    // makes GetCfcDef return null, and the exception is caught.
                    if (GetCfcDef(cfcvalue).CfcType == null || GetCfcDef(cfcvalue).CfcType.Trim() == String.Empty)
                        cfcType = "UnKnown";
                    else
                        cfcType = GetCfcDef(cfcvalue).CfcType;
                    if (!String.IsNullOrEmpty(cfcType))
                    {
                        int n = 0;
                        if (columns.ContainsKey(cfcType))
                        {
                            n = columns[cfcType];
                        }
                        columns[cfcType] = n + count;
                    }
                    all += count;
                }
                appendMDataTable = new MDataTable(sectorClassStaTableName);
                appendMDataTable.Columns.Add("class", typeof(string));
                appendMDataTable.Columns.Add("allCount", typeof(int));
                appendMDataTable.Columns.Add("count", typeof(int));
                appendMDataTable.Columns.Add("rate", typeof(Double));
                foreach (string key in columns.Keys)
                {
                    String cfcType = key;
                    int count = columns[cfcType];
                    // Unlike the other statistics methods, this rate is an unrounded fraction, not
                    // a percentage; for example, 3 of 12 gives 0.25. If no rows match, no rows are
                    // written, so there is nothing to divide.
                    double d = (float)count / (float)all;
                    DataRow row = appendMDataTable.NewRow();
                    row["class"] = cfcType;
                    row["allCount"] = all;
                    row["count"] = count;
                    row["rate"] = d;
                    appendMDataTable.Rows.Add(row);
                }
                appendMDataTable.SetupCaptions();
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
            }
            return appendMDataTable;
        }

        /// <summary>
        /// 返回CFC定义数据
        /// </summary>
        /// <param name="cfc"></param>
        /// <returns></returns>
        private CfcDef GetCfcDef(int cfc)
        {
            // The key is the vendor id and the code joined by a comma; for example, vendor 2 and
            // cfc 15 give "2,15". A missing key returns null, and callers must handle that.
            IDictionary<string, CfcDef> dict = CfcDef.GetDictionary();
            String cfcType = vendorId + "," + cfc;
            if (!dict.ContainsKey(cfcType))
            {
                return null;
            }
            CfcDef def = (CfcDef)dict[cfcType];
            return def;
        }
        /// <summary>
        /// 获取分类统计
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="cfcValues"></param>
        /// <returns></returns>
        private MDataTable GetCFCTypes(int vendorId, int[] cfcValues)
        {
            try
            {
                // The SQL is built by concatenating integers, giving a comma-separated IN list in
                // array order.
                string sql = "select vendor_id,cfc_value,cfc_type from cdl_cfg_cfc_values where vendor_id = " + vendorId + " and cfc_value in( ";
                for (int i = 0; i < cfcValues.Length; i++)
                {
                    if (i == 0)
                    {
                        sql = sql + cfcValues[i].ToString();
                    }
                    else
                    {
                        sql = sql + "," + cfcValues[i];
                    }

                }
                // Codes whose cfc_type is null are excluded, and the result is ordered by
                // cfc_type.
                sql = sql + ") and cfc_type is not null order by cfc_type";
                DataTable queryTable = new DataTable();
                AdoNetHelper.Instance.Fill(sql, queryTable);
                // This local variable hides the field of the same name, so the field is not
                // touched.
                MDataTable queryMDataTable = new MDataTable("DTCFCTypes");
                queryMDataTable.Merge(queryTable);
                queryMDataTable.SetupCaptions();
                return queryMDataTable;
            }
            catch
            {
                return null;
            }
        }
    }
}
