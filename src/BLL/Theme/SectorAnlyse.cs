/*
 * Builds per-sector call-quality statistics from call detail records and serves the counter
 * configuration those statistics use. The two sector overloads of SectorQuality share one path:
 * they pick query columns from the configured contents, save the sector ids to a middle temp
 * table, fetch matching records through ICdlQuery, and then fill one row per time slot with a
 * record count and one averaged value per content and carrier frequency. Each averaged value comes
 * from evaluating the content's expression once per record, with this object as the evaluation
 * context. For that, the record is first copied into _sourceData, where Has and Get read it. The
 * calling-number overload instead merges records from each vendor and version and sums them per
 * hour. The GetSectorQualityCounters overloads attach matching counter definitions to each
 * configured content.
 */
using System;
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CDMA.DAL;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.Share;
using RNOP.UIDS.DAL.Share;
using System.Data;
using RNOP.UIDS.CDMA.BLL.CDL;
using Evaluator;
using System.Diagnostics;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using MetarExpression;

namespace RNOP.UIDS.CDMA.BLL.Theme {
    /// <summary>
    /// Service implementation whose SectorQuality loops hold the current record in _sourceData, so
    /// one instance cannot safely run two of these statistics at the same time.
    /// </summary>
    [ServiceImplementation]
    public class SectorAnlyse : ISectorAnlyse, IMContext, IContext, IWorkComponent {
        // 用于报告任务进度的 {@link Ralvitor.RNOP.Common.Jobs.IJobProgressListener IJobProgressListener} 对象
        private IJobProgressListener _progressListener;

        // 被计算对象数据源的引用
        private MDataTable _sourceData;

        // 用于报告任务进度的 {@link Ralvitor.RNOP.Common.Jobs.IJobProgressListener IJobProgressListener} 对象
        public IJobProgressListener JobProgressListener {
            // When no listener has been set, a fresh lookup through ServiceLocator happens on
            // every read, because the result is not stored back into _progressListener.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        //  小区服务质量
        //  统计条件：时间、小区、频点，不含频点的维度下统计小区内所有频道数据。  
        //  统计指标：可自定义。  
        //  统计口径：统计内容配置表，用于控制统计哪些指标，可通过界面配置。
        // 输入：起始statPeriod、截止时间statPeriod和预统计内容list<(statContent,alias)>。
        [JobDescription("小区服务质量分析")]
        public MDataTable SectorQuality(string[] sectorOid, int cityId, int vendorId, int versionId, int? carrFreqs
            , AlysTime alysTime, int statPeriod, IList<CdlCfgAlysData> cfgAlysDatas) {
            // Any exception inside the method is written to the debug output and turned into a
            // null result, so callers get null both on failure and on an empty sector list.
            try {
                if (sectorOid.Length == 0) return null;

                //按统计内容取话务字段
                var ucdb = new CdlQueryColumns(vendorId, versionId);
                // These four record fields are always queried because the slot loop filters on
                // call_start_time and init_carr_freq; configured contents are appended after them.
                var queryColumns = new List<string>(new[] { "time_stamp", "call_start_time", "init_sector_oid", "init_carr_freq" });

                // Contents starting with "ML" go through AddByCounterIds, and every other content
                // is added by name as a common field, so both kinds come back as columns of the
                // same result.
                for (int i = 0; i < cfgAlysDatas.Count; i++) {
                    if (cfgAlysDatas[i].Content.StartsWith("ML")) ucdb.AddByCounterIds(cfgAlysDatas[i].Content);
                    else queryColumns.Add(cfgAlysDatas[i].Content);
                }
                // Common fields are registered only after the loop, once the plain contents have
                // been appended to queryColumns.
                ucdb.AddCommonFields(queryColumns.ToArray());

                CdlQueryCondition ucdq = new CdlQueryCondition(vendorId, versionId);
                var mt = new MDataTable();
                mt.Columns.Add("oid");
                for (int i = 0; i < sectorOid.Length; i++) mt.Rows.Add(sectorOid[i]);

                // The sector ids become rows of a one-column temp table; the returned string is
                // passed on to Query together with "init_sector_oid", which limits the records to
                // these sectors.
                string idXids = AdoNetHelper.Instance.SaveMiddleTempTable(mt, "oid");

                // With a frequency given, the query itself is limited to that frequency; without
                // one, records of all frequencies come back and the result columns split them per
                // frequency instead.
                if (carrFreqs != null) ucdq.Add("init_carr_freq", carrFreqs);
                ucdq.AddAlysTime(alysTime);
                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = JobProgressListener;
                // The query shares this object's progress listener, so its progress and pause or
                // abort checks go to the same job.
                var ucd = cdlQuery.Query(cityId, ucdb, ucdq, idXids, "init_sector_oid");

                // The result starts with a time column and a record count column; every later
                // column is one content at one carrier frequency.
                var tbSectorQuality = new MDataTable("DTSectorQuality");
                var dataColumn = new DataColumn();

                dataColumn.ColumnName = "CALL_START_TIME";
                dataColumn.Caption = "时间";
                dataColumn.DataType = typeof(DateTime);
                tbSectorQuality.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.ColumnName = "CdlCount";
                dataColumn.Caption = "通话记录数量";
                dataColumn.DataType = typeof(int);
                tbSectorQuality.Columns.Add(dataColumn);

                //根据统计内容和频点产生统计表的字段
                for (int i = 0; i < cfgAlysDatas.Count; i++) {
                    // Column names are Content_frequency, for example content "X" at frequency 283
                    // gives "X_283"; GetFieldNameByColumn and GetCarrFreqsByColumn later split the
                    // name back at its last underscore.
                    if (carrFreqs != null) {
                        dataColumn = new DataColumn();
                        dataColumn.ColumnName = string.Format("{0}_{1}", cfgAlysDatas[i].Content, carrFreqs);
                        dataColumn.Caption = string.Format("{0}_{1}", cfgAlysDatas[i].Alias, carrFreqs);
                        dataColumn.DataType = typeof(double);
                        tbSectorQuality.Columns.Add(dataColumn);
                    } else {
                        if (sectorOid.Length != 0) {
                            // Without a given frequency, the frequencies come from the city of the
                            // first sector only, so 2 contents and 3 defined frequencies give 6
                            // value columns after the two fixed ones.
                            var cityId1 = SectorData.GetCityId(sectorOid[0]);
                            var carrFreqsByCity = CfgCarrFreqDefine.GetCarrFreqsByCity(cityId1.Value);
                            foreach (var freqDefine in carrFreqsByCity) {
                                dataColumn = new DataColumn();
                                dataColumn.ColumnName = string.Format("{0}_{1}", cfgAlysDatas[i].Content, freqDefine.CarrFreq);
                                dataColumn.Caption = string.Format("{0}_{1}", cfgAlysDatas[i].Alias, freqDefine.CarrFreq);
                                dataColumn.DataType = typeof(double);
                                tbSectorQuality.Columns.Add(dataColumn);
                            }
                        }
                    }
                }

                //时间分析，结束时间增加一天，起始时间id1，结束时间+1天 id2，外部均为[起始 截止)
                if (alysTime.HasHours && alysTime.StartDate == alysTime.EndDate)
                    alysTime.EndDate = alysTime.EndDate.AddDays(1);
                // dbl is the number of slots in the whole range, used only for the progress
                // percentage; for a one-day range with a statPeriod of 3600 it is 24.
                TimeSpan ts = alysTime.EndDate - alysTime.StartDate;
                var dbl = ts.TotalSeconds / statPeriod;
                // Slot i covers [StartDate + i*statPeriod, StartDate + (i+1)*statPeriod), and a
                // slot is made only if its whole span ends by EndDate, so a 90-minute range with a
                // statPeriod of 3600 yields a single slot.
                for (int i = 0; (alysTime.StartDate.AddSeconds(i * statPeriod)).AddSeconds(statPeriod) <= alysTime.EndDate; i++) {
                    // On pause or abort, only the empty schema of the table is returned, not the
                    // rows filled so far.
                    if (JobProgressListener.CheckPauseAndAbort())
                        return tbSectorQuality.Clone();
                    // Progress is reported every 180 slots; with 24 slots in all, only slot 0
                    // reports, showing 0.00%.
                    if (i % 180 == 0) {
                        JobProgressListener.ReportWorkProgress("正在统计小区服务质量情况，己完成 " + (i / dbl).ToString("0.00%"));
                    }
                    //统计时间段过滤小时，如1-10小时
                    if (alysTime.Hours != null && alysTime.Hours.Length > 0) {
                        bool flag = true;
                        // A slot is kept only when the hour of its start time equals one of the
                        // selected hours; for example, hours {1,3} with hourly slots keep the
                        // 01:00 and 03:00 slots of each day.
                        var hourdt = (uint)(alysTime.StartDate.AddSeconds(i * statPeriod).Hour);
                        foreach (var h in alysTime.Hours) {
                            if (h == hourdt) {
                                flag = false;
                                break;
                            }
                        }
                        if (flag) continue;
                    }

                    // Columns are filled by name: the time column gets the slot start, CdlCount
                    // gets the records of the slot, and every other column gets an average.
                    var drNewSectorQuality = tbSectorQuality.NewRow();
                    foreach (DataColumn dcq in tbSectorQuality.Columns) {
                        //时间戳
                        if (dcq.ColumnName == "CALL_START_TIME") {
                            // The slot start computed here is the same value used as the lower
                            // bound of the record filters below.
                            drNewSectorQuality["CALL_START_TIME"] = alysTime.StartDate.AddSeconds(i * statPeriod);
                        } else if (dcq.ColumnName == "CdlCount") {
                            //求话单数量
                            DataRow[] drsCdlCounts = ucd.Select("call_start_time >= '" + alysTime.StartDate.AddSeconds(i * statPeriod) + "' and call_start_time < '" + alysTime.StartDate.AddSeconds((i + 1) * statPeriod) + "'");
                            drNewSectorQuality["CdlCount"] = drsCdlCounts.Length;
                        } else {
                            //求各统计内容
                            DataRow[] drs = ucd.Select("call_start_time >= '" + alysTime.StartDate.AddSeconds(i * statPeriod)
                                                       + "' and call_start_time < '" + alysTime.StartDate.AddSeconds((i + 1) * statPeriod)
                                                       + "' and init_carr_freq = " + GetCarrFreqsByColumn(dcq.ColumnName));


                            // A slot with no records for this frequency gets 0 instead of an
                            // average.
                            if (drs.Length == 0) //当没有话单时统计内容为0
                            {
                                drNewSectorQuality[dcq.ColumnName] = 0;
                            } else {
                                int j = 0;
                                double dessum = 0;
                                foreach (DataRow d in drs) {
                                    // Each record is copied on its own into a one-row clone of the
                                    // query result, because Get reads only row 0 of _sourceData.
                                    _sourceData = new MDataTable();
                                    _sourceData = ucd.Clone();
                                    _sourceData.Rows.Add(d.ItemArray);
                                    // The expression is the content part of the column name with
                                    // square brackets removed, and this object is passed as the
                                    // context, so variables in it are answered by Has and Get from
                                    // the current record.
                                    object ovalue = GlobalVariable.ComputeExpress(GetFieldNameByColumn(dcq.ColumnName).Replace("[", "").Replace("]", ""), this);
                                    dessum += Convert.ToDouble(ovalue);
                                    j++;
                                }
                                // The value is the mean over the slot's records, for example
                                // expression results 2, 4 and 9 give 5; j counts records, so the
                                // zero branch is reached only if no record was looped over.
                                if (j != 0) drNewSectorQuality[dcq.ColumnName] = dessum / j; else drNewSectorQuality[dcq.ColumnName] = 0;
                            }
                        }
                    }
                    // Slots skipped by the hour filter add no row, so the result can have gaps in
                    // time.
                    tbSectorQuality.Rows.Add(drNewSectorQuality);
                }
                return tbSectorQuality;
            } catch (Exception eSectorQuality) {
                // Only the exception message is written out; the stack trace and the partly filled
                // table are lost.
                Debug.WriteLine(eSectorQuality.Message);
                return null;
            }
        }

        // 小区服务质量
        //
        // 输入：
        // sectorOid[] :指定小区组
        // cityId:指定城市
        // alysTime：指定时间组件，包含时间的起始 "2008-11-1"，截止时间 "2008-11-11"，和时段 "1,3,5"
        // statPeriod：指定时间粒度
        // cfgAlysDatas：包含指标的list
        // carrFreqs：指定频点
        public MDataTable SectorQuality(string[] sectorOid,
            int? carrFreqs, AlysTime alysTime, int statPeriod, IList<CdlCfgAlysData> cfgAlysDatas) {
            try {
                if (sectorOid.Length == 0) return null;

                //指定小区组的区域，用于获取频点范围
                var cell = Model.CSector.GetById(sectorOid[0]);
                // Unlike the overload taking ids, the city here comes from the first sector's
                // record, and all later lookups assume the other sectors share it.
                int iCityId = cell.CityId;
                
                // Vendor and version are read from the first sector; when that lookup gives null,
                // the whole method returns null before any query runs.
                var vendorVersion = SectorData.GetVendorVersion(sectorOid[0]);
                if (vendorVersion == null) return null;

                // ObjectKey holds the vendor id and ObjectName the version id, both converted to
                // int; a value that is not a number throws and ends in the null result of the
                // catch.
                int iVendorId = Convert.ToInt32(vendorVersion.ObjectKey);
                int iVersionId = Convert.ToInt32(vendorVersion.ObjectName);

                //按统计内容取话务字段
                var ucdb = new CdlQueryColumns(iVendorId, iVersionId);
                var queryColumns = new List<string>(new[] {"time_stamp", "call_start_time", "init_sector_oid", "init_carr_freq" });

                for (int i = 0; i < cfgAlysDatas.Count; i++) {
                    if (cfgAlysDatas[i].Content.StartsWith("ML")) ucdb.AddByCounterIds(cfgAlysDatas[i].Content);
                    else queryColumns.Add(cfgAlysDatas[i].Content);
                }
                ucdb.AddCommonFields(queryColumns.ToArray());



                CdlQueryCondition ucdq = new CdlQueryCondition(iVendorId,iVersionId);
                var mt = new MDataTable();
                mt.Columns.Add("oid");
                for (int i = 0; i < sectorOid.Length; i++) mt.Rows.Add(sectorOid[i]);

                string idXids = AdoNetHelper.Instance.SaveMiddleTempTable(mt, "oid");

                if (carrFreqs != null) ucdq.Add("init_carr_freq", carrFreqs);
                ucdq.AddAlysTime(alysTime);
                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = JobProgressListener;
                // From here on, the steps match the overload taking vendor and version ids, using
                // the derived city, vendor and version.
                var ucd = cdlQuery.Query(iCityId, ucdb, ucdq, idXids, "init_sector_oid");

                var tbSectorQuality = new MDataTable("DTSectorQuality");
                var dataColumn = new DataColumn();

                dataColumn.ColumnName = "CALL_START_TIME";
                dataColumn.Caption = "时间";
                dataColumn.DataType = typeof(DateTime);
                tbSectorQuality.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.ColumnName = "CdlCount";
                dataColumn.Caption = "通话记录数量";
                dataColumn.DataType = typeof(int);
                tbSectorQuality.Columns.Add(dataColumn);

                //根据统计内容和频点产生统计表的字段
                for (int i = 0; i < cfgAlysDatas.Count; i++) {
                    if (carrFreqs != null) {
                        dataColumn = new DataColumn();
                        dataColumn.ColumnName = string.Format("{0}_{1}", cfgAlysDatas[i].Content, carrFreqs);
                        dataColumn.Caption = string.Format("{0}_{1}", cfgAlysDatas[i].Alias, carrFreqs);
                        dataColumn.DataType = typeof(double);
                        tbSectorQuality.Columns.Add(dataColumn);
                    } else {
                        if (sectorOid.Length != 0) {
                            var cityId = SectorData.GetCityId(sectorOid[0]);
                            var carrFreqsByCity = CfgCarrFreqDefine.GetCarrFreqsByCity(cityId.Value);
                            foreach (var freqDefine in carrFreqsByCity) {
                                dataColumn = new DataColumn();
                                dataColumn.ColumnName = string.Format("{0}_{1}", cfgAlysDatas[i].Content, freqDefine.CarrFreq);
                                dataColumn.Caption = string.Format("{0}_{1}", cfgAlysDatas[i].Alias, freqDefine.CarrFreq);
                                dataColumn.DataType = typeof(double);
                                tbSectorQuality.Columns.Add(dataColumn);
                            }
                        }
                    }
                }

                //时间分析，结束时间增加一天，起始时间id1，结束时间+1天 id2，外部均为[起始 截止)
                if (alysTime.HasHours && alysTime.StartDate == alysTime.EndDate) alysTime.EndDate = alysTime.EndDate.AddDays(1);//处理选择一天的情况
                // As in the other overload, a selected single day with hours is widened to the
                // half-open range [day, day + 1).
                TimeSpan ts = alysTime.EndDate - alysTime.StartDate;
                var dbl = ts.TotalSeconds / statPeriod;
                // Slots are statPeriod seconds long and must end by EndDate; the hour filter,
                // pause check and progress reporting follow the same rules as the other overload.
                for (int i = 0; (alysTime.StartDate.AddSeconds(i * statPeriod)).AddSeconds(statPeriod) <= alysTime.EndDate; i++) {
                    if (JobProgressListener.CheckPauseAndAbort())
                        return tbSectorQuality.Clone();
                    if (i % 180 == 0) {
                        JobProgressListener.ReportWorkProgress("正在统计小区服务质量情况，己完成 " + (i / dbl).ToString("0.00%"));
                    }
                    //统计时间段过滤小时，如1-10小时
                    if (alysTime.Hours != null && alysTime.Hours.Length > 0) {
                        bool flag = true;
                        var hourdt = (uint)(alysTime.StartDate.AddSeconds(i * statPeriod).Hour);
                        foreach (var h in alysTime.Hours) {
                            if (h == hourdt) {
                                flag = false;
                                break;
                            }
                        }
                        if (flag) continue;
                    }

                    var drNewSectorQuality = tbSectorQuality.NewRow();
                    foreach (DataColumn dcq in tbSectorQuality.Columns) {
                        //时间戳
                        if (dcq.ColumnName == "CALL_START_TIME") {
                            drNewSectorQuality["CALL_START_TIME"] = alysTime.StartDate.AddSeconds(i * statPeriod);
                        } else if (dcq.ColumnName == "CdlCount") {
                            //求话单数量
                            DataRow[] drsCdlCounts = ucd.Select("call_start_time >= '" + alysTime.StartDate.AddSeconds(i * statPeriod) + "' and call_start_time < '" + alysTime.StartDate.AddSeconds((i + 1) * statPeriod) + "'");
                            drNewSectorQuality["CdlCount"] = drsCdlCounts.Length;
                        } else {
                            //求各统计内容
                            DataRow[] drs = ucd.Select("call_start_time >= '" + alysTime.StartDate.AddSeconds(i * statPeriod)
                                                       + "' and call_start_time < '" + alysTime.StartDate.AddSeconds((i + 1) * statPeriod)
                                                       + "' and init_carr_freq = " + GetCarrFreqsByColumn(dcq.ColumnName));


                            if (drs.Length == 0) //当没有话单时统计内容为0
                            {
                                drNewSectorQuality[dcq.ColumnName] = 0;
                            } else {
                                int j = 0;
                                double dessum = 0;
                                foreach (DataRow d in drs) {
                                    _sourceData = new MDataTable();
                                    // The record is placed into _sourceData before the expression
                                    // runs, since the evaluation reads the record through Has and
                                    // Get on this object.
                                    _sourceData = ucd.Clone();
                                    _sourceData.Rows.Add(d.ItemArray);
                                    // Brackets are stripped from the content so that its bare name
                                    // or expression reaches the evaluator.
                                    object ovalue = GlobalVariable.ComputeExpress(GetFieldNameByColumn(dcq.ColumnName).Replace("[", "").Replace("]", ""), this);
                                    dessum += Convert.ToDouble(ovalue);
                                    j++;
                                }
                                // The stored value is the average of the per-record results in the
                                // slot, or 0 when none were evaluated.
                                if (j != 0) drNewSectorQuality[dcq.ColumnName] = dessum / j; else drNewSectorQuality[dcq.ColumnName] = 0;
                            }
                        }
                    }
                    tbSectorQuality.Rows.Add(drNewSectorQuality);
                }
                return tbSectorQuality;
            } catch (Exception eSectorQuality) {
                Debug.WriteLine(eSectorQuality.Message);
                return null;
            }
        }

        /// <summary>
        /// 质量统计按终端
        /// </summary>
        /// <param name="callingNum">主叫手机号</param>
        /// <param name="alysTime">统计时间</param>
        /// <param name="serviceTypes">统计类型-一类，二类，三类</param>
        /// <returns></returns>
        public MDataTable SectorQuality(string callingNum, AlysTime alysTime, BusinessTypes serviceTypes) {
            try {
                // All "CallingQualityCounters" entries are loaded without a vendor or version
                // filter; the loop below queries records once for each run of entries that share a
                // vendor and version.
                var cdl = CdlCfgAlysData.GetCdlCfgAlysDataList("CallingQualityCounters", null, null, "", "", "");
                IDictionary<string, CdlCounterDef> counterDef = null;

                var mdtcdl = new MDataTable();
                // Both trackers start at zero, so a first entry with vendor 0 and version 0 is
                // skipped as well.
                int iNewVendorId = 0;
                int iNewVersionId = 0;
                foreach (CdlCfgAlysData cdc in cdl) {
                    var curCdc = cdc;
                    // Only an entry equal to the one just before it is skipped, so vendor and
                    // version pairs that are not adjacent in the list are queried again.
                    if (iNewVersionId == curCdc.VersionId && iNewVendorId == curCdc.VendorId) continue;
                    iNewVendorId = curCdc.VendorId;
                    iNewVersionId = curCdc.VersionId;
                    // counterDef is assigned here but read only in the column-building loop below,
                    // where it is loaded again for each entry.
                    counterDef = CdlCounterDef.GetDictByVendorVersion(iNewVendorId, iNewVersionId);
                    //按统计内容取话务字段
                    var ucdb = new CdlQueryColumns(iNewVendorId, iNewVersionId);
                    ucdb.AddCommonFields("time_stamp", "calling_number");


                    // The vendor and version specific entries supply the vendor field names to
                    // fetch, in addition to time_stamp and calling_number.
                    var cic = CdlCfgAlysData.GetCdlCfgAlysDataList("CallingQualityCounters", iNewVendorId, iNewVersionId,
                                                                   "", "", "");
                    foreach (CdlCfgAlysData cc in cic) {
                        ucdb.AddVendorFieldNames(cc.Content);
                    }

                    CdlQueryCondition ucdq = new CdlQueryCondition(iNewVendorId, iNewVersionId);
                    ucdq.Add("calling_number", callingNum);


                    // ALL adds no service type condition; any other value limits the records to
                    // that service type by its integer value.
                    if (serviceTypes != BusinessTypes.ALL) ucdq.Add("service_type", (int)serviceTypes);
                    ucdq.AddAlysTime(alysTime);


                    // Unlike the sector overloads, records come straight from CdlRecord.Query,
                    // with no temp table of sectors.
                    var mdttmp = CdlRecord.Query(ucdb, ucdq);
                    foreach (DataColumn datacol in mdttmp.Columns) {
                        // A column whose name matches a configured entry of this vendor and
                        // version is renamed to that entry's Content, so records from different
                        // vendors line up under shared column names before merging.
                        if (CdlCfgAlysData.GetCdlCfgAlysDataList("CallingQualityCounters", iNewVendorId, iNewVersionId, datacol.ColumnName, "", "").Count != 0) datacol.ColumnName = CdlCfgAlysData.
                                GetCdlCfgAlysDataList("CallingQualityCounters", iNewVendorId, iNewVersionId, datacol.ColumnName, "", "")[0].Content;
                    }

                    // Merging adds rows and any new columns to mdtcdl, so columns that only some
                    // vendors have stay empty in the other rows.
                    mdtcdl.Merge(mdttmp);
                }
                var tbSectorQuality = new MDataTable("DTSectorQuality");
                var dataColumn = new DataColumn();
                dataColumn.ColumnName = "TIME_STAMP";
                dataColumn.Caption = "时间";
                dataColumn.DataType = typeof(DateTime);
                tbSectorQuality.Columns.Add(dataColumn);

                //根据统计内容和频点产生统计表的字段
                foreach (CdlCfgAlysData cdc in cdl) {
                    var curCdc = cdc;
                    counterDef = CdlCounterDef.GetDictByVendorVersion(curCdc.VendorId, curCdc.VersionId);
                    // A content becomes a double column only when a counter definition of the same
                    // vendor and version has it as FieldName; a content that is already a column
                    // is not added twice.
                    if (counterDef != null) {
                        {
                            foreach (CdlCounterDef ccd in counterDef.Values) {
                                if (curCdc.Content == ccd.FieldName && curCdc.VendorId == ccd.VendorId && curCdc.VersionId == ccd.VersionId && !tbSectorQuality.Columns.Contains(curCdc.Content)) {
                                    dataColumn = new DataColumn();
                                    dataColumn.ColumnName = curCdc.Content;
                                    dataColumn.Caption = curCdc.Alias;
                                    dataColumn.DataType = typeof(double);
                                    tbSectorQuality.Columns.Add(dataColumn);
                                }
                            }
                        }
                    }
                }
                // Rows are made hour by hour from StartDate while the hour start is before
                // EndDate, so a one-day range gives 24 rows.
                for (int i = 0; (alysTime.StartDate.AddHours(i)) < alysTime.EndDate; i++) {
                    var drNewSectorQuality = tbSectorQuality.NewRow();
                    foreach (DataColumn dcq in tbSectorQuality.Columns) {
                        //时间戳
                        if (dcq.ColumnName == "TIME_STAMP") {
                            drNewSectorQuality["TIME_STAMP"] = alysTime.StartDate.AddHours(i);
                        } else {
                            //求各统计内容
                            DataRow[] drs = mdtcdl.Select("time_stamp = '" + alysTime.StartDate.AddHours(i) + "'");
                            // A record belongs to an hour only when its time_stamp equals the hour
                            // start exactly; when no record matches, every value of that hour is
                            // 0.
                            if (drs.Length == 0) //当没有话单时统计内容为0
                            {
                                drNewSectorQuality[dcq.ColumnName] = 0;
                            } else {
                                // Values are summed, not averaged, across all records of the hour,
                                // for example 2 and 5 give 7.
                                double total = 0;
                                foreach (DataRow d in mdtcdl.Select("time_stamp = '" + alysTime.StartDate.AddHours(i) + "'")) {
                                    total += Convert.ToDouble(d[dcq.ColumnName]);
                                }
                                drNewSectorQuality[dcq.ColumnName] = total;
                            }
                        }
                    }
                    tbSectorQuality.Rows.Add(drNewSectorQuality);
                }
                // Rows are walked from the end so that RemoveAt does not shift rows still to be
                // checked.
                for (int i = tbSectorQuality.Rows.Count - 1; i >= 0; i--) {
                    for (int j = 0; j < tbSectorQuality.Rows[i].ItemArray.Length; j++) {
                        if (tbSectorQuality.Columns[j].ColumnName == "TIME_STAMP") continue;
                        // A row is dropped as soon as any value column is zero or negative, for
                        // example values 3 and 0 remove the whole hour.
                        if (Convert.ToDecimal(tbSectorQuality.Rows[i][j]) <= 0) {
                            tbSectorQuality.Rows.RemoveAt(i);
                            break;
                        }
                    }
                }
                return tbSectorQuality;
            } catch (Exception ee) {
                Debug.WriteLine(ee.Message);
                return null;
            }
        }

        /// <summary>
        /// 按列名取指标名
        /// </summary>
        /// <param name="colName">列名</param>
        /// <returns>指标名</returns>
        private string GetFieldNameByColumn(string colName) {
            // The name is cut at its last underscore, so "X_283" gives "X", and a name without an
            // underscore is returned unchanged.
            if (colName.Contains("_")) {
                colName = colName.Substring(0, colName.LastIndexOf('_'));
            }
            return colName;
        }

        /// <summary>
        /// 按列名取频点
        /// </summary>
        /// <param name="colName">列名</param>
        /// <returns>频点</returns>
        private int? GetCarrFreqsByColumn(string colName) {
            // The text after the last underscore is parsed; with no underscore LastIndexOf returns
            // -1 and the whole name is parsed.
            var sCarrFreq = colName.Substring(colName.LastIndexOf("_") + 1);
            try {
                // A tail that is not an integer, such as "rate" in "call_rate", makes int.Parse
                // throw and the method return null.
                return int.Parse(sCarrFreq);
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// 取统计列表初始化
        /// </summary>
        /// <param name="vendorId">厂商</param>
        /// <param name="versionId">服务版本</param>
        /// <returns>统计列表</returns>
        public IList<CdlCfgAlysData> GetSectorQualityCounters(int vendorId, int versionId) {
            // The one-call form uses ServiceTypes.OneX.
            return GetSectorQualityCounters(vendorId, versionId, ServiceTypes.OneX);
        }

        /// <summary>
        /// 取统计列表初始化
        /// </summary>
        /// <param name="vendorId">厂商</param>
        /// <param name="versionId">服务版本</param>
        /// <param name="serviceType">计算类型</param>
        /// <returns>统计列表</returns>
        public IList<CdlCfgAlysData> GetSectorQualityCounters(int vendorId, int versionId, ServiceTypes serviceType) {
            try {
                List<CdlCounterDef> cdlCounterDefs;
                // Each configured content gets a new list of the counter definitions of the same
                // vendor, version and service type whose CdlId or FieldName equals the lowercased
                // content exactly.
                var dsSectorQualityCounters = CdlCfgAlysData.GetCdlCfgAlysDataList("SectorQualityCounters", vendorId,
                                                                                   versionId, "", "", "");
                var counterDefines = CdlCounterDef.GetDictByVendorVersion(vendorId, versionId);
                foreach (CdlCfgAlysData dd in dsSectorQualityCounters) {
                    cdlCounterDefs = new List<CdlCounterDef>();
                    foreach (CdlCounterDef ccd in counterDefines.Values) {
                        if (ccd.VendorId == dd.VendorId && ccd.VersionId == dd.VersionId && (dd.Content.ToLower() == ccd.CdlId ||
                                                                                             dd.Content.ToLower() == ccd.FieldName)
                            && ccd.ServiceType == serviceType) {
                            cdlCounterDefs.Add(ccd);
                        }
                    }
                    // The matches are stored on the configuration object itself, so the returned
                    // list carries its own counter definitions.
                    dd.CdlConterDefs = cdlCounterDefs;
                }
                return dsSectorQualityCounters;
            } catch (Exception ex) {
                Debug.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 取统计列表初始化
        /// </summary>
        /// <param name="sectorOid">小区ID</param>
        /// <returns>统计列表</returns>
        public IList<CdlCfgAlysData> GetSectorQualityCounters(string sectorOid) {
            // The one-call form uses ServiceTypes.OneX.
            return GetSectorQualityCounters(sectorOid, ServiceTypes.OneX);
        }

        /// <summary>
        /// 取统计列表初始化
        /// </summary>
        /// <param name="sectorOid">小区ID</param>
        /// <param name="serviceType">统计类型</param>
        /// <returns>统计列表</returns>
        public IList<CdlCfgAlysData> GetSectorQualityCounters(string sectorOid, ServiceTypes serviceType) {
            try {
                var cdlCounterDefs = new List<CdlCounterDef>();
                // Vendor and version come from the sector; when that lookup gives null, the method
                // returns null.
                var vendorVersion = SectorData.GetVendorVersion(sectorOid);
                if (vendorVersion == null) return null;

                int iVendorId = Convert.ToInt32(vendorVersion.ObjectKey);
                int iVersionId = Convert.ToInt32(vendorVersion.ObjectName);
                var dsSectorQualityCounters = CdlCfgAlysData.GetCdlCfgAlysDataList("SectorQualityCounters", iVendorId,
                                                                                   iVersionId, "", "", "");
                var counterDefines = CdlCounterDef.GetDictByVendorVersion(iVendorId, iVersionId);
                foreach (CdlCfgAlysData d in dsSectorQualityCounters) {
                    cdlCounterDefs = new List<CdlCounterDef>();
                    foreach (CdlCounterDef cd in counterDefines.Values) {
                        // Matching here uses substring tests without lowercasing, so content
                        // "abc_rate" also matches a definition with FieldName "abc", unlike the
                        // exact lowercase match of the overload taking ids.
                        if (cd.VendorId == d.VendorId && cd.VersionId == d.VersionId && (d.Content.Contains(cd.CdlId) || d.Content.Contains(cd.FieldName))
                            && cd.ServiceType == serviceType) {
                            cdlCounterDefs.Add(cd);
                        }
                    }
                    d.CdlConterDefs = cdlCounterDefs;
                }
                return dsSectorQualityCounters;
            } catch (Exception ex) {
                Debug.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns false until a SectorQuality loop has placed a record into _sourceData;
        /// afterwards it answers from that record's columns.
        /// </summary>
        public bool Has(string name) {
            if (_sourceData == null) return false;
            return _sourceData.Columns.Contains(name);
        }

        /// <summary>
        /// A variable the record lacks, or one that is DBNull, null or empty in row 0, reads as 0;
        /// any other value is parsed from its string form, and text that is not a number throws.
        /// </summary>
        public Variant Get(string name) {
            if (Has(name)) {
                if (_sourceData.Rows[0][name] != DBNull.Value && _sourceData.Rows[0][name] != null && _sourceData.Rows[0][name].ToString() != string.Empty)
                    return new Variant(Convert.ToDouble(_sourceData.Rows[0][name].ToString()));
                else
                    return new Variant(0d);
            } else return new Variant(0d);
        }

        /// <summary>
        /// 小区服务质量查询
        /// </summary>
        /// <param name="vendorId">厂家</param>
        /// <param name="versionId">服务版本</param>
        /// <param name="cityid">城市</param>
        /// <param name="sectorOid">小区ID</param>
        /// <param name="alysTime">统计时间段</param>
        /// <param name="cdlCounters">统计内容</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="serviceType">业务类型</param>
        /// <returns>原始数据叠加</returns>
        public IDataReader GetResult(int vendorId, int versionId, int cityid, string[] sectorOid, AlysTime alysTime, IList<CdlCfgAlysData> cdlCounters, int? carrFreq, ServiceTypes serviceType) {
            // Reading is handed to the data-access class of the same name, which returns a reader
            // over the raw records.
            var ssqDb = new RNOP.UIDS.CDMA.DAL.Theme.SectorAnlyse();
            return ssqDb.GetDataReader(vendorId, versionId, cityid, sectorOid, alysTime, cdlCounters, carrFreq, serviceType);

        }

        /// <summary>
        /// 根据输入项创建列名
        /// </summary>
        /// <param name="cdlCounters">输入项</param>
        /// <returns>MDataTable</returns>
        public MDataTable CreatMdt(IList<CdlCfgAlysData> cdlCounters) {
            // The table starts with five fixed columns: time, sector id, sector name, frequency
            // and record count.
            var dtResult = new MDataTable();
            var myDataColumn = new DataColumn();
            myDataColumn.ColumnName = "call_start_time";
            myDataColumn.Caption = "时间戳";
            myDataColumn.DataType = typeof(DateTime);
            dtResult.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn();
            myDataColumn.ColumnName = "init_sector_oid";
            myDataColumn.Caption = "小区ID";
            myDataColumn.DataType = typeof(string);
            dtResult.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn();
            myDataColumn.ColumnName = "init_sector_lcname";
            myDataColumn.Caption = "小区名";
            myDataColumn.DataType = typeof(string);
            dtResult.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn();
            myDataColumn.ColumnName = "init_carr_freq";
            myDataColumn.Caption = "频点";
            myDataColumn.DataType = typeof(int);
            dtResult.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn();
            myDataColumn.ColumnName = "cdlCount";
            myDataColumn.Caption = "通话记录数量";
            myDataColumn.DataType = typeof(int);
            dtResult.Columns.Add(myDataColumn);
            // One double column is added per counter, named by its Content, so two counters with
            // the same Content make the Add call throw a duplicate name exception.
            foreach (CdlCfgAlysData i in cdlCounters) {
                // 可用内容
                myDataColumn = new DataColumn();
                myDataColumn.ColumnName = i.Content;
                myDataColumn.Caption = i.Alias;
                myDataColumn.DataType = typeof(double);
                dtResult.Columns.Add(myDataColumn);
            }
            return dtResult;
        }
    }
}
