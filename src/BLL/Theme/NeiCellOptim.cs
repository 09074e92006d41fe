/*
 * Runs neighbour-cell relationship checks, PN checks, neighbour optimisation and adjacency or
 * switch-count queries for sectors, and exposes each one as a service method. Most methods only
 * forward their arguments to NeiCellOptimData, together with the current progress listener. Entry
 * points that take a single sector or BTS OID first look that element up and build an ObjFilter
 * from it. They return null or an empty table when the lookup finds nothing. The Enhanced OneWay
 * and TwoWay methods post-process the check result: they count runs of rows with the same source
 * and end sector, gather the sector pairs each row passes through, query switch counts for those
 * pairs and copy the counts back onto the rows. The numbered variants carry JobDescription and
 * delegate to the unnumbered overloads.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;

using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.Model.Conditions;

using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// This class implements the interface for neighbor cell optimization.
    /// </summary>
    [ServiceImplementation]
    public class NeiCellOptim : INeiCellOptim, IWorkComponent
    {
        #region Properties
        /// <summary>
        /// Optional listener injected by the caller; while it is null, the property falls back to
        /// the service locator.
        /// </summary>
        private IJobProgressListener _progressListener;

        /// <summary>
        /// Every forwarding method reads this property, so the data layer reports progress to an
        /// explicitly assigned listener or, failing that, to the one registered with
        /// ServiceLocator.
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            // The located instance is not stored back into the field, so each read with no
            // assigned listener asks ServiceLocator again and may get a different instance if the
            // registration changes.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }
        #endregion

        #region Implement INeiCellOptim Members
        #region 邻区关系检查
        /// <summary>
        /// Single-sector entry point: it resolves the sector and then runs the filter-based check
        /// with the sector's own vendor and version, so the caller need not know either.
        /// </summary>
        public RNOP.UIDS.CustomObjects.MDataTable NeiCheck(string sectorOid, DateTime timeStamp, int? carrFreq)
        {
            CSector sector = CSector.GetById(sectorOid);
            // An unknown sector OID yields null rather than an empty table, so callers must test
            // for null.
            if (null == sector) return null;

            ObjFilter objFilter = new ObjFilter();
            objFilter.CellOid = new string[] { sectorOid };
            // The filter is limited to the one cell and the city it belongs to; the city goes in
            // as an unsigned id because ObjFilter.CityID is a uint array.
            objFilter.CityID = new[] { (uint)sector.CityId };
            // Vendor and version come from the sector record, not from the caller.
            return NeiCheck(objFilter, timeStamp, carrFreq, sector.VendorId, sector.VersionId);
        }

        /// <summary>
        /// Plain pass-through to the data layer with no validation; a null filter or zero vendor
        /// reaches NeiCellOptimData unchanged.
        /// </summary>
        public RNOP.UIDS.CustomObjects.MDataTable NeiCheck(ObjFilter objFilter, DateTime timeStamp, int? carrFreq,int vendorId,int versionId)
        {
            return NeiCellOptimData.NeiCheck(objFilter, timeStamp, carrFreq, vendorId, versionId, JobProgressListener);
        }

        /// <summary>
        /// Same check narrowed by carrier type; the argument order matches the data-layer overload
        /// that takes carrType before the listener.
        /// </summary>
        public RNOP.UIDS.CustomObjects.MDataTable NeiCheck(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int vendorId, int versionId, RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize.NeiOptimizeCarrType carrType)
        {
            return NeiCellOptimData.NeiCheck(objFilter, timeStamp, carrFreq, vendorId, versionId, carrType, JobProgressListener);
        }

        /// <summary>
        /// 阿郎载频级邻区关系检查
        /// </summary>
        /// <param name="objFilter">检查范围</param>
        /// <param name="timeStamp">时间赋值</param>
        /// <param name="carrFreq">载频号</param>
        /// <returns></returns>
        [JobDescription("阿郎载频级邻区关系检查")]
        public RNOP.UIDS.CustomObjects.MDataTable NeiCheckOnATLCarr(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int serviceType)
        {
            // Carrier-level neighbour check; unlike the other NeiCheck overloads it takes a
            // service type and no vendor or version.
            return NeiCellOptimData.NeiCheckOnATLCarr(objFilter, timeStamp, carrFreq, serviceType, JobProgressListener);
        }

        /// <summary>
        /// Job-facing name for the carrier-type overload; it adds nothing beyond the JobDescription
        /// attribute.
        /// </summary>
        [JobDescription("邻区关系检查")]
        public RNOP.UIDS.CustomObjects.MDataTable NeiCheck6(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int vendorId, int versionId, RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize.NeiOptimizeCarrType carrType)
        {
            return NeiCheck(objFilter, timeStamp, carrFreq, vendorId, versionId, carrType);
        }

        /// <summary>
        /// Note the reordering: this method receives carrType before serviceType, but the
        /// data-layer call takes serviceType before carrType.
        /// </summary>
        public RNOP.UIDS.CustomObjects.MDataTable NeiCheck(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int vendorId, int versionId, RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize.NeiOptimizeCarrType carrType, int serviceType)
        {
            return NeiCellOptimData.NeiCheck(objFilter, timeStamp, carrFreq, vendorId, versionId, serviceType, carrType, JobProgressListener);
        }

        /// <summary>
        /// Job-facing wrapper for the overload with both carrier type and service type.
        /// </summary>
        [JobDescription("邻区关系检查")]
        public RNOP.UIDS.CustomObjects.MDataTable NeiCheck7(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int vendorId, int versionId, RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize.NeiOptimizeCarrType carrType, int serviceType)
        {
            return NeiCheck(objFilter, timeStamp, carrFreq, vendorId, versionId, carrType, serviceType);
        }

        /// <summary>
        /// The only NeiCheck entry point that validates its input before calling the data layer; it
        /// also adds an adjacency level to the query.
        /// </summary>
        [JobDescription("邻区关系检查")]
        public RNOP.UIDS.CustomObjects.MDataTable NeiCheck8(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int vendorId, int versionId, int serviceType, RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize.AdjLevelType adjLevel, RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize.NeiOptimizeCarrType carrType)
        {
            // A null filter is rejected with a plain Exception carrying a Chinese message rather
            // than being passed to the data layer.
            if (null == objFilter)
            {
                throw new Exception("分析的网元范围不能为空");
            }

            // Zero in either field counts as not specified, so both vendor and version must be
            // non-zero; otherwise the call throws before any query runs.
            if (vendorId == 0 || versionId == 0)
            {
                throw new Exception("分析的厂商和版本不能为空");
            }

            // serviceType, adjLevel and carrType are passed in this exact order to the data-layer
            // overload.
            return NeiCellOptimData.NeiCheck(objFilter, timeStamp, carrFreq, vendorId, versionId, serviceType, adjLevel, carrType, JobProgressListener);
        }

        #endregion

        #region 邻区同PN检查

        /// <summary>
        /// Checks for neighbours that share a PN, for the given cells, carrier and vendor/version.
        /// </summary>
        [JobDescription("邻区同PN检查")]
        public RNOP.UIDS.CustomObjects.MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId)
        {
            return NeiCellOptimData.AdjSamePNCheck(objFilter, carrFreq, timeStamp, vendorId, versionId, JobProgressListener);
        }

        /// <summary>
        /// Job-facing wrapper around the five-argument AdjSamePNCheck.
        /// </summary>
        [JobDescription("邻区同PN检查")]
        public RNOP.UIDS.CustomObjects.MDataTable AdjSamePNCheck5(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId)
        {
            return AdjSamePNCheck(objFilter, carrFreq, timeStamp, vendorId, versionId);
        }

        /// <summary>
        /// Overload selected by a float sixth argument; the area value is handed to the data
        /// layer's area-based same-PN check.
        /// </summary>
        [JobDescription("邻区同PN检查")]
        public RNOP.UIDS.CustomObjects.MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, float area)
        {
            return NeiCellOptimData.AdjSamePNCheck(objFilter, timeStamp, vendorId, versionId, area, JobProgressListener);
        }

        /// <summary>
        /// Job-facing wrapper for the area-based overload; the float parameter type is what routes
        /// the call there.
        /// </summary>
        [JobDescription("邻区同PN检查")]
        public RNOP.UIDS.CustomObjects.MDataTable AdjSamePNCheck6a(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, float area)
        {
            return AdjSamePNCheck(objFilter, carrFreq, timeStamp, vendorId, versionId, area);
        }

        /// <summary>
        /// Overload selected by an int sixth argument. An integer literal binds here, not to the
        /// float area overload, so a caller who means an area must pass a float.
        /// </summary>
        public RNOP.UIDS.CustomObjects.MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, int serviceType)
        {
            return NeiCellOptimData.AdjSamePNCheck(objFilter, carrFreq, timeStamp, vendorId, versionId, serviceType, JobProgressListener);
        }

        /// <summary>
        /// Job-facing wrapper for the service-type overload.
        /// </summary>
        [JobDescription("邻区同PN检查")]
        public RNOP.UIDS.CustomObjects.MDataTable AdjSamePNCheck6b(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, int serviceType)
        {
            return AdjSamePNCheck(objFilter, carrFreq, timeStamp, vendorId, versionId, serviceType);
        }

        #endregion

        #region PN错误检查
        /// <summary>
        /// PN error check without a service type; the data layer receives only the range, carrier,
        /// timestamp, vendor and version.
        /// </summary>
        [JobDescription("PN错误检查")]
        public RNOP.UIDS.CustomObjects.MDataTable PNErrorCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId)
        {
            return NeiCellOptimData.PNErrorCheck(objFilter, carrFreq, timeStamp, vendorId, versionId, JobProgressListener);
        }

        /// <summary>
        /// 设置错误检查
        /// </summary>
        /// <param name="objFilter">检查的网元范围</param>
        /// <param name="carrFreq">检查的载频号</param>
        /// <param name="timeStamp">检查的时间戳</param>
        /// <param name="vendorId">厂商</param>
        /// <param name="versionId">版本</param>
        /// <param name="serviceType">业务类型(1:一通 2:二横)</param>
        /// <returns>PN错误检查结果集</returns>
        [JobDescription("PN错误检查")]
        public RNOP.UIDS.CustomObjects.MDataTable PNErrorCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, int serviceType)
        {
            // Same check with the service type forwarded, placed before the listener in the
            // data-layer call.
            return NeiCellOptimData.PNErrorCheck(objFilter, carrFreq, timeStamp, vendorId, versionId, serviceType, JobProgressListener);
        }

        /// <summary>
        /// Job-facing wrapper that always uses the service-type overload of PNErrorCheck.
        /// </summary>
        [JobDescription("PN设置错误检查")]
        public RNOP.UIDS.CustomObjects.MDataTable PNErrorCheck6(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, int serviceType)
        {
            return PNErrorCheck(objFilter, carrFreq, timeStamp, vendorId, versionId, serviceType);
        }
        #endregion

        /// <summary>
        /// Neighbour-parameter consistency check; here the timestamp comes after vendor and
        /// version, unlike most methods in this class.
        /// </summary>
        [JobDescription("邻区参数一致性检查")]
        public RNOP.UIDS.CustomObjects.MDataTable AdjParaCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp)
        {
            return NeiCellOptimData.AdjParaCheck(objFilter, vendorId, versionId, timeStamp, JobProgressListener);
        }

        #region oneway check

        /// <summary>
        /// OneWay邻区检查
        /// </summary>
        /// <param name="sectorOid">判断邻区是否存在的源小区</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>OneWay结果集</returns>
        public RNOP.UIDS.CustomObjects.MDataTable OneWayCheck(string sectorOid, DateTime timeStamp, int? carrFreq)
        {
            // Delegates with a service type of 0; the data layer decides what 0 selects.
            return OneWayCheck(sectorOid, timeStamp, carrFreq, 0);
        }

        /// <summary>
        /// Looks up the sector, builds a single-cell filter and runs the filter-based OneWay check
        /// with the sector's vendor and version.
        /// </summary>
        public RNOP.UIDS.CustomObjects.MDataTable OneWayCheck(string sectorOid, DateTime timeStamp, int? carrFreq, int serviceType)
        {
            var sector = CSector.GetById(sectorOid);
            // A missing sector is written to the console and null is returned; no exception is
            // raised.
            if (sector == null)
            {
                Console.WriteLine(sectorOid + "不存在");
                return null;
            }

            var objFilter = new ObjFilter();
            objFilter.CellOid = new[] { sectorOid };
            // Convert.ToUInt32 throws OverflowException if the city id is negative, so a bad
            // record fails here rather than producing a wrapped id.
            objFilter.CityID = new[] { Convert.ToUInt32(sector.CityId) };
            // In the filter-based overloads vendor and version precede the timestamp, which is the
            // reverse of the single-sector overloads.
            return OneWayCheck(objFilter, sector.VendorId, sector.VersionId, timeStamp, carrFreq, serviceType);
        }

        /// <summary>
        /// OneWay邻区检查
        /// </summary>
        /// <param name="objFilter">判断邻区是否存在的源小区范围</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>OneWay结果集</returns>
        public RNOP.UIDS.CustomObjects.MDataTable OneWayCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp, int? carrFreq)
        {
            // Pass-through without a service type.
            return NeiCellOptimData.OneWayCheck(objFilter, vendorId, versionId, timeStamp, carrFreq, JobProgressListener);
        }

        /// <summary>
        /// OneWay邻区检查
        /// </summary>
        /// <param name="objFilter">判断邻区是否存在的源小区范围</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>OneWay结果集</returns>
        public RNOP.UIDS.CustomObjects.MDataTable OneWayCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp,int? carrFreq, int serviceType)
        {
            // Pass-through with service type, which is the overload the Enhanced method builds on.
            return NeiCellOptimData.OneWayCheck(objFilter, vendorId, versionId, timeStamp, carrFreq, serviceType, JobProgressListener);
        }


        /// <summary>
        /// OneWay邻区检查
        /// </summary>
        /// <param name="objFilter">判断邻区是否存在的源小区范围</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>OneWay结果集</returns>
        [JobDescription("OneWay检查")]
        public RNOP.UIDS.CustomObjects.MDataTable OneWayCheck6(ObjFilter objFilter, int vendorId,int versionId, DateTime timeStamp, int? carrFreq, int serviceType)
        {
            // Job-facing wrapper around the six-argument OneWay check.
            return OneWayCheck(objFilter, vendorId, versionId, timeStamp, carrFreq, serviceType);
        }


        /// <summary>
        /// OneWay邻区检查--增强型
        /// </summary>
        /// <param name="objFilter">使用者（源）的网元范围（城市）</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点范围</param>
        /// <returns>OneWay结果集</returns>
        [JobDescription("OneWay检查")]
        public RNOP.UIDS.CustomObjects.MDataTable OneWayCheckEnhanced(ObjFilter objFilter,int vendorId, DateTime timeStamp, int? carrFreq, int serviceType, RNOP.UIDS.CustomObjects.AlysTime switchTimesTimespan)
        {
             // The base OneWay check runs with the version argument fixed at 1, so whatever
             // version the cells carry, this query always uses 1.
             var nbrOnewayTable = OneWayCheck(objFilter, vendorId, 1, timeStamp, carrFreq, serviceType);
            // A null or empty result is returned as is, so no extra columns are added and no
            // switch query runs for it.
            if (nbrOnewayTable == null || nbrOnewayTable.Rows.Count == 0)
            {
                return nbrOnewayTable;
            }

            // WayCount starts at 1 for every row through the column expression "1"; the loop below
            // then assigns the size of each run of rows with the same source and end sector.
            nbrOnewayTable.Columns.Add("WayCount", typeof(Int32), "1");

            // The two switch-count columns start at 0 and are moved to fixed positions, so the
            // base result must have enough columns for ordinals 8 and 16; SetOrdinal throws
            // ArgumentOutOfRangeException otherwise.
            DataColumn colCnt = nbrOnewayTable.Columns.Add("oid_oid1_switch_cnt", typeof(Int32), "0");
            colCnt.SetOrdinal(8);

            colCnt = nbrOnewayTable.Columns.Add("oid1_oid2_switch_cnt", typeof(Int32), "0");
            // The ordinal is applied after the first move, so with the column at 8 already placed
            // this column lands at 16 among the final columns.
            colCnt.SetOrdinal(16);

            // Vendor 4 results identify sectors through relatedSector columns; every other vendor
            // uses the oid columns. All later lookups read the names chosen here.
            bool useOidColumns = (vendorId != 4);
            string oidColName = "oid", oid1ColName = "oid1", oid2ColName = "oid2";
            if (!useOidColumns)
            {
                oidColName = "relatedSector";
                oid1ColName = "relatedSector1";
                oid2ColName = "relatedSector2";
            }

            // Sorting by source sector and end sector (oid2) puts rows with the same pair next to
            // each other, which the run-counting loop depends on; without the sort, equal pairs
            // would be counted as separate runs.
            nbrOnewayTable = nbrOnewayTable.Sort(String.Format("{0},{1}", oidColName, oid2ColName));

            // Collects the distinct sector pairs whose switch counts are needed; its column names
            // oid and tgt_oid match the filter expression used on the switch-count result later.
            DataTable pairTable = new DataTable();
            pairTable.Columns.Add("oid", typeof(string));
            pairTable.Columns.Add("tgt_oid", typeof(string));
            // The composite key over both columns lets Rows.Contains find a pair directly and
            // stops the same pair from being added twice.
            pairTable.PrimaryKey = new DataColumn[] { pairTable.Columns[0], pairTable.Columns[1] };

            // Index of the current row, used to step back over the rows of the run that just
            // ended.
            int i = 0;
            string firstNeiOid1 = string.Empty; //第一个100
            string secondNeiOid2 = string.Empty;//第二个200

            // Length of the current run; it starts at 1 so the first row counts as a run of one.
            int nBookcount = 1;//定义一个个数，一方有几个对应的导入数据
            foreach (DataRow dr in nbrOnewayTable.Rows)
            {
                // The row continues the current run only if both its source and its end sector
                // match the previous ones; the empty-string starting values make the first row
                // open a new run unless its keys are themselves empty.
                if (dr[oidColName].ToString() == firstNeiOid1 && dr[oid2ColName].ToString() == secondNeiOid2)
                {
                    nBookcount++;
                }
                else
                {
                    //循环前那个100的回退条数去修改WayCount值
                    for (int j = 0; j < nBookcount && i > 0; j++)
                    {
                        // When a new run starts, the rows i-1 back to i-nBookcount are the rows of
                        // the run that just ended. Example: sorted pairs (A,X),(A,X),(A,Y) — at
                        // i=2 the count is 2, so rows 1 and 0 get WayCount 2. The i>0 guard skips
                        // this write on the very first row.
                        nbrOnewayTable.Rows[i - 1 - j]["WayCount"] = nBookcount;
                    } 

                    // The current row's keys become the reference for the next comparison.
                    firstNeiOid1 = dr[oidColName].ToString();
                    secondNeiOid2 = dr[oid2ColName].ToString();
                    // The new run holds only the current row so far.
                    nBookcount = 1;
                }

                try
                {
                    // Records the first hop, from source to first neighbour. Contains keeps the
                    // pair table free of duplicates across rows that share this hop.
                    if (!pairTable.Rows.Contains(new object[] { dr[oidColName], dr[oid1ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oidColName], dr[oid1ColName] });
                }
                catch (ConstraintException ex)
                {
                    // A constraint failure is logged and skipped, so one bad pair does not stop
                    // the rest of the scan.
                    LogHandle.Info(ex);
                }

                try
                {
                    // Records the second hop, from first neighbour to end sector, with the same
                    // duplicate check.
                    if (!pairTable.Rows.Contains(new object[] { dr[oid1ColName], dr[oid2ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oid1ColName], dr[oid2ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                // i counts the rows handled so far, so after the loop it equals the row count.
                i++;
            }

            //最后一笔数据
            if (nBookcount > 0)
            {
                // No new row closes the last run, so its count is written here. Stepping i back to
                // the last index and walking back nBookcount rows covers it; in the
                // (A,X),(A,X),(A,Y) example row 2 gets WayCount 1.
                i--;
                for (int j = 0; j < nBookcount; j++)
                {
                    nbrOnewayTable.Rows[i - j]["WayCount"] = nBookcount;
                }
            }

            // Only the first city in the filter is used for the switch query, so the filter must
            // carry at least one city id; a null or empty CityID throws here.
            int cityId = (int)objFilter.CityID[0];
            // One query fetches switch counts for all collected pairs at once, scoped to the city,
            // the requested period, the service type and the vendor.
            var cellSwitchTable = QuerySwitchTimesOnPair(cityId, pairTable, switchTimesTimespan, serviceType, vendorId);
            // If nothing comes back, every row keeps 0 in both switch-count columns.
            if (cellSwitchTable != null && cellSwitchTable.Rows.Count > 0)
            {
                // Each lookup below fills this template with a pair's two sector ids to match a
                // row of the switch-count result.
                string format = "oid='{0}' and tgt_oid='{1}'";
                foreach (DataRow row in nbrOnewayTable.Rows)
                {
                    // For a row with source A, neighbour B and end C, this looks up the pair A→B.
                    string exp = string.Format(format, row[oidColName].ToString(), row[oid1ColName].ToString());
                    var rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        // Only the first matching row is used; its switch_times value is converted
                        // to Int32.
                        row["oid_oid1_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }

                    // The second lookup uses B→C, the hop from first neighbour to end sector.
                    exp = string.Format(format, row[oid1ColName].ToString(), row[oid2ColName].ToString());
                    rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid1_oid2_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }
                }
            }

            // Applies display captions to the final column set, after all columns have been added
            // and moved.
            nbrOnewayTable.SetupCaptions();

            // The returned table is the sorted one with the added columns, not the instance the
            // base check returned.
            return nbrOnewayTable;
        }


        /// <summary>
        /// OneWay邻区检查--增强型--中兴邻接小区
        /// </summary>
        /// <param name="objFilter">使用者（源）的网元范围（城市）</param>
        /// <param name="timeStamp">时间戳</param>
        /// <returns>OneWay结果集</returns>
        [JobDescription("中兴邻接小区OneWay检查")]
        public RNOP.UIDS.CustomObjects.MDataTable OneWayCheckOnTORTAVIASector(ObjFilter objFilter, DateTime timeStamp, int serviceType)
        {
            // Pass-through for the adjacency-sector variant; it needs no vendor, version or
            // carrier because the data layer works on the related-sector records.
            return NeiCellOptimData.OneWayCheckOnTORTAVIASector(objFilter, timeStamp, serviceType, JobProgressListener);
        }


        /// <summary>
        /// OneWay邻区检查--增强型--中兴邻接小区
        /// </summary>
        /// <param name="objFilter">使用者（源）的网元范围（城市）</param>
        /// <param name="timeStamp">时间戳</param>
        /// <returns>OneWay结果集</returns>
        [JobDescription("中兴邻接小区OneWay检查")]
        public RNOP.UIDS.CustomObjects.MDataTable OneWayCheckEnhancedOnTORTAVIASector(ObjFilter objFilter, DateTime timeStamp, int serviceType, RNOP.UIDS.CustomObjects.AlysTime switchTimesTimespan)
        {
            // Builds on the adjacency-sector OneWay check and then applies the same run counting
            // and switch lookup as OneWayCheckEnhanced.
            var nbrOnewayTable = OneWayCheckOnTORTAVIASector(objFilter, timeStamp, serviceType);
            if (nbrOnewayTable == null || nbrOnewayTable.Rows.Count == 0)
            {
                return nbrOnewayTable;
            }

            nbrOnewayTable.Columns.Add("WayCount", typeof(Int32), "1");

            DataColumn colCnt = nbrOnewayTable.Columns.Add("oid_oid1_switch_cnt", typeof(Int32), "0");
            colCnt.SetOrdinal(8);

            colCnt = nbrOnewayTable.Columns.Add("oid1_oid2_switch_cnt", typeof(Int32), "0");
            colCnt.SetOrdinal(16);

            // This variant always reads the relatedSector columns; no vendor switch applies.
            string oidColName = "relatedSector", oid1ColName = "relatedSector1", oid2ColName = "relatedSector2";

            // Sorted by source and end sector so equal pairs are adjacent for the run count.
            nbrOnewayTable = nbrOnewayTable.Sort(String.Format("{0},{1}", oidColName, oid2ColName));

            DataTable pairTable = new DataTable();
            pairTable.Columns.Add("oid", typeof(string));
            pairTable.Columns.Add("tgt_oid", typeof(string));
            pairTable.PrimaryKey = new DataColumn[] { pairTable.Columns[0], pairTable.Columns[1] };

            int i = 0;
            string firstNeiOid1 = string.Empty; //第一个100
            string secondNeiOid2 = string.Empty;//第二个200

            int nBookcount = 1;//定义一个个数，一方有几个对应的导入数据
            foreach (DataRow dr in nbrOnewayTable.Rows)
            {
                if (dr[oidColName].ToString() == firstNeiOid1 && dr[oid2ColName].ToString() == secondNeiOid2)
                {
                    nBookcount++;
                }
                else
                {
                    //循环前那个100的回退条数去修改WayCount值
                    for (int j = 0; j < nBookcount && i > 0; j++)
                    {
                        nbrOnewayTable.Rows[i - 1 - j]["WayCount"] = nBookcount;
                    }

                    firstNeiOid1 = dr[oidColName].ToString();
                    secondNeiOid2 = dr[oid2ColName].ToString();
                    nBookcount = 1;
                }

                try
                {
                    if (!pairTable.Rows.Contains(new object[] { dr[oidColName], dr[oid1ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oidColName], dr[oid1ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                try
                {
                    if (!pairTable.Rows.Contains(new object[] { dr[oid1ColName], dr[oid2ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oid1ColName], dr[oid2ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                i++;
            }

            //最后一笔数据
            if (nBookcount > 0)
            {
                i--;
                for (int j = 0; j < nBookcount; j++)
                {
                    nbrOnewayTable.Rows[i - j]["WayCount"] = nBookcount;
                }
            }

            int cityId = (int)objFilter.CityID[0];
            // Uses the adjacency-sector switch query, which takes no vendor id, unlike
            // QuerySwitchTimesOnPair.
            var cellSwitchTable = QuerySwitchTimesOnTORTAVIASectorPair(cityId, pairTable, switchTimesTimespan, serviceType);
            if (cellSwitchTable != null && cellSwitchTable.Rows.Count > 0)
            {
                string format = "oid='{0}' and tgt_oid='{1}'";
                foreach (DataRow row in nbrOnewayTable.Rows)
                {
                    string exp = string.Format(format, row[oidColName].ToString(), row[oid1ColName].ToString());
                    var rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid_oid1_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }

                    exp = string.Format(format, row[oid1ColName].ToString(), row[oid2ColName].ToString());
                    rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid1_oid2_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }
                }
            }

            nbrOnewayTable.SetupCaptions();

            return nbrOnewayTable;
        }
        #endregion

        #region twoway check

        /// <summary>
        /// TwoWay邻区检查
        /// </summary>
        /// <param name="sectorOid">判断邻区是否存在的源小区</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>TwoWay结果集</returns>
        public RNOP.UIDS.CustomObjects.MDataTable TwoWayCheck(string sectorOid, DateTime timeStamp, int? carrFreq)
        {
            // Delegates with service type 0, as the OneWay single-sector overload does.
            return TwoWayCheck(sectorOid, timeStamp, carrFreq, 0);
        }

        /// <summary>
        /// Same lookup and filter building as the single-sector OneWay check; an unknown sector
        /// prints a message and yields null.
        /// </summary>
        public RNOP.UIDS.CustomObjects.MDataTable TwoWayCheck(string sectorOid, DateTime timeStamp, int? carrFreq, int serviceType)
        {
            var sector = CSector.GetById(sectorOid);
            if (sector == null)
            {
                Console.WriteLine(sectorOid + "不存在");
                return null;
            }

            var objFilter = new ObjFilter();
            objFilter.CellOid = new[] { sectorOid };
            objFilter.CityID = new[] { Convert.ToUInt32(sector.CityId) };
            return TwoWayCheck(objFilter, sector.VendorId, sector.VersionId, timeStamp, carrFreq, serviceType);
        }

        /// <summary>
        /// TwoWay邻区检查
        /// </summary>
        /// <param name="objFilter">判断邻区是否存在的源小区范围</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>TwoWay结果集</returns>
        public RNOP.UIDS.CustomObjects.MDataTable TwoWayCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp, int? carrFreq)
        {
            // Pass-through without a service type.
            return NeiCellOptimData.TwoWayCheck(objFilter, vendorId, versionId, timeStamp, carrFreq, JobProgressListener);
        }

        /// <summary>
        /// TwoWay邻区检查
        /// </summary>
        /// <param name="objFilter">判断邻区是否存在的源小区范围</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>TwoWay结果集</returns>
        public RNOP.UIDS.CustomObjects.MDataTable TwoWayCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp, int? carrFreq, int serviceType)
        {
            // Pass-through with service type; TwoWayCheckEnhanced and TwoWayCheck6 both build on
            // it.
            return NeiCellOptimData.TwoWayCheck(objFilter, vendorId, versionId, timeStamp, carrFreq, serviceType, JobProgressListener);
        }

        /// <summary>
        /// TwoWay邻区检查
        /// </summary>
        /// <param name="objFilter">判断邻区是否存在的源小区范围</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>TwoWay结果集</returns>
        [JobDescription("TwoWay检查")]
        public RNOP.UIDS.CustomObjects.MDataTable TwoWayCheck6(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp, int? carrFreq, int serviceType)
        {
            // Job-facing wrapper around the six-argument TwoWay check.
            return TwoWayCheck(objFilter, vendorId, versionId, timeStamp, carrFreq, serviceType);
        }

        /// <summary>
        /// TwoWay邻区检查--增强型
        /// </summary>
        /// <param name="objFilter">使用者（源）的网元范围（城市）</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点范围</param>
        /// <returns>TwoWay结果集</returns>
        [JobDescription("TwoWay检查")]
        public RNOP.UIDS.CustomObjects.MDataTable TwoWayCheckEnhanced(ObjFilter objFilter, int vendorId, DateTime timeStamp, int? carrFreq, int serviceType, RNOP.UIDS.CustomObjects.AlysTime switchTimesTimespan)
        {
            // TwoWay rows carry a three-hop chain oid→oid1→oid2→oid3; the version argument is
            // fixed at 1 here too.
            var nbrTwowayTable = TwoWayCheck(objFilter, vendorId, 1, timeStamp, carrFreq, serviceType);
            if (nbrTwowayTable == null || nbrTwowayTable.Rows.Count == 0)
            {
                return nbrTwowayTable;
            }

            // As in the OneWay variant, WayCount starts at 1 and then gets the run size for each
            // source/end pair.
            nbrTwowayTable.Columns.Add("WayCount", typeof(Int32), "1");

            DataColumn colCnt = nbrTwowayTable.Columns.Add("oid_oid1_switch_cnt", typeof(Int32), "0");
            // Moves the column to ordinal 8; the base result must already have enough columns for
            // each ordinal used below.
            colCnt.SetOrdinal(8);

            colCnt = nbrTwowayTable.Columns.Add("oid1_oid2_switch_cnt", typeof(Int32), "0");
            colCnt.SetOrdinal(16);

            colCnt = nbrTwowayTable.Columns.Add("oid1_oid3_switch_cnt", typeof(Int32), "0");
            // Placed at 24 at first, then pushed to 25 when the next column is also placed at 24.
            colCnt.SetOrdinal(24);

            colCnt = nbrTwowayTable.Columns.Add("oid2_oid3_switch_cnt", typeof(Int32), "0");
            // Also placed at 24, which leaves oid2_oid3 before oid1_oid3 in the final column
            // order.
            colCnt.SetOrdinal(24);

            // Vendor 4 again switches every key column to the relatedSector names, now including
            // the third hop.
            bool useOidColumns = (vendorId != 4);
            string oidColName = "oid", oid1ColName = "oid1", oid2ColName = "oid2", oid3ColName = "oid3";
            if (!useOidColumns)
            {
                oidColName = "relatedSector";
                oid1ColName = "relatedSector1";
                oid2ColName = "relatedSector2";
                oid3ColName = "relatedSector3";
            }


            // Runs are keyed on source and final sector (oid3), not oid2, so rows with the same
            // ends but different paths count as one run.
            nbrTwowayTable = nbrTwowayTable.Sort(String.Format("{0},{1}", oidColName, oid3ColName));

            // Holds all hop pairs for the switch query; primary key and column names work as in
            // the OneWay case.
            DataTable pairTable = new DataTable();
            pairTable.Columns.Add("oid", typeof(string));
            pairTable.Columns.Add("tgt_oid", typeof(string));
            pairTable.PrimaryKey = new DataColumn[] { pairTable.Columns[0], pairTable.Columns[1] };

            int i = 0;
            string firstNeiOid1 = string.Empty; //第一个100
            string secondNeiOid3 = string.Empty;//第三个200

            int nBookcount = 1;//定义一个个数，一方有几个对应的导入数据
            foreach (DataRow dr in nbrTwowayTable.Rows)
            {
                // Same run detection as the OneWay variant, but the end of each row's chain is
                // oid3.
                if (dr[oidColName].ToString() == firstNeiOid1 && dr[oid3ColName].ToString() == secondNeiOid3)
                {
                    nBookcount++;
                }
                else
                {
                    //循环前那个100的回退条数去修改WayCount值
                    for (int j = 0; j < nBookcount && i > 0; j++)
                    {
                        // Writes the finished run's length back over its rows.
                        nbrTwowayTable.Rows[i - 1 - j]["WayCount"] = nBookcount;
                    }

                    firstNeiOid1 = dr[oidColName].ToString();
                    secondNeiOid3 = dr[oid3ColName].ToString();
                    nBookcount = 1;
                }

                try
                {
                    // First hop: source to first neighbour.
                    if (!pairTable.Rows.Contains(new object[] { dr[oidColName], dr[oid1ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oidColName], dr[oid1ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                try
                {
                    // Second hop: first neighbour to second neighbour.
                    if (!pairTable.Rows.Contains(new object[] { dr[oid1ColName], dr[oid2ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oid1ColName], dr[oid2ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                try
                {
                    // The pair oid1→oid3 is also collected, so its switch count can fill
                    // oid1_oid3_switch_cnt.
                    if (!pairTable.Rows.Contains(new object[] { dr[oid1ColName], dr[oid3ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oid1ColName], dr[oid3ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                try
                {
                    // Last hop: second neighbour to final sector.
                    if (!pairTable.Rows.Contains(new object[] { dr[oid2ColName], dr[oid3ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oid2ColName], dr[oid3ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                i++;
            }

            //最后一笔数据
            if (nBookcount > 0)
            {
                // Closes the last run the same way as in the OneWay method.
                i--;
                for (int j = 0; j < nBookcount; j++)
                {
                    // For a table whose rows all share one pair, this loop alone sets WayCount on
                    // every row.
                    nbrTwowayTable.Rows[i - j]["WayCount"] = nBookcount;
                }
            }
            //增加交换次数
            int cityId = (int)objFilter.CityID[0];
            // Uses the first city in the filter, with the vendor-aware pair query.
            var cellSwitchTable = QuerySwitchTimesOnPair(cityId, pairTable, switchTimesTimespan, serviceType, vendorId);
            if (cellSwitchTable != null && cellSwitchTable.Rows.Count > 0)
            {
                string format = "oid='{0}' and tgt_oid='{1}'";
                foreach (DataRow row in nbrTwowayTable.Rows)
                {
                    // Example: for chain A→B→C→D the four lookups use A→B, B→C, B→D and C→D.
                    string exp = string.Format(format, row[oidColName].ToString(), row[oid1ColName].ToString());
                    var rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid_oid1_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }

                    exp = string.Format(format, row[oid1ColName].ToString(), row[oid2ColName].ToString());
                    rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid1_oid2_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }

                    // Pair oid1→oid3, matching the extra pair collected for this column.
                    exp = string.Format(format, row[oid1ColName].ToString(), row[oid3ColName].ToString());
                    rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid1_oid3_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }


                    // Final hop pair.
                    exp = string.Format(format, row[oid2ColName].ToString(), row[oid3ColName].ToString());
                    rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid2_oid3_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }
                }
            }

            // Captions go on after all four switch columns exist.
            nbrTwowayTable.SetupCaptions();

            return nbrTwowayTable;
        }

        /// <summary>
        /// TwoWay邻区检查--增强型--中兴邻接小区
        /// </summary>
        /// <param name="objFilter">使用者（源）的网元范围（城市）</param>
        /// <param name="timeStamp">时间戳</param>
        /// <returns>TwoWay结果集</returns>
        [JobDescription("中兴邻接小区TwoWay检查")]
        public RNOP.UIDS.CustomObjects.MDataTable TwoWayCheckOnTORTAVIASector(ObjFilter objFilter, DateTime timeStamp, int serviceType)
        {
            // Pass-through for the adjacency-sector TwoWay check.
            return NeiCellOptimData.TwoWayCheckOnTORTAVIASector(objFilter, timeStamp, serviceType, JobProgressListener);
        }


        /// <summary>
        /// TwoWay邻区检查--增强型--中兴邻接小区
        /// </summary>
        /// <param name="objFilter">使用者（源）的网元范围（城市）</param>
        /// <param name="timeStamp">时间戳</param>
        /// <returns>TwoWay结果集</returns>
        [JobDescription("中兴邻接小区TwoWay检查")]
        public RNOP.UIDS.CustomObjects.MDataTable TwoWayCheckEnhancedOnTORTAVIASector(ObjFilter objFilter, DateTime timeStamp, int serviceType, RNOP.UIDS.CustomObjects.AlysTime switchTimesTimespan)
        {
            // Adjacency-sector counterpart of TwoWayCheckEnhanced, with relatedSector columns
            // fixed and the vendor-free switch query.
            var nbrTwowayTable = TwoWayCheckOnTORTAVIASector(objFilter, timeStamp, serviceType);
            if (nbrTwowayTable == null || nbrTwowayTable.Rows.Count == 0)
            {
                return nbrTwowayTable;
            }

            nbrTwowayTable.Columns.Add("WayCount", typeof(Int32), "1");

            DataColumn colCnt = nbrTwowayTable.Columns.Add("oid_oid1_switch_cnt", typeof(Int32), "0");
            colCnt.SetOrdinal(8);

            colCnt = nbrTwowayTable.Columns.Add("oid1_oid2_switch_cnt", typeof(Int32), "0");
            colCnt.SetOrdinal(16);

            colCnt = nbrTwowayTable.Columns.Add("oid1_oid3_switch_cnt", typeof(Int32), "0");
            colCnt.SetOrdinal(24);

            colCnt = nbrTwowayTable.Columns.Add("oid2_oid3_switch_cnt", typeof(Int32), "0");
            colCnt.SetOrdinal(24);

            // Column names are fixed to the related-sector form here.
            string oidColName = "relatedSector", oid1ColName = "relatedSector1", oid2ColName = "relatedSector2", oid3ColName = "relatedSector3";

            // Sorted by source and final sector so runs are contiguous.
            nbrTwowayTable = nbrTwowayTable.Sort(String.Format("{0},{1}", oidColName, oid3ColName));

            DataTable pairTable = new DataTable();
            pairTable.Columns.Add("oid", typeof(string));
            pairTable.Columns.Add("tgt_oid", typeof(string));
            pairTable.PrimaryKey = new DataColumn[] { pairTable.Columns[0], pairTable.Columns[1] };

            int i = 0;
            string firstNeiOid1 = string.Empty; //第一个100
            string secondNeiOid3 = string.Empty;//第三个200

            int nBookcount = 1;//定义一个个数，一方有几个对应的导入数据
            foreach (DataRow dr in nbrTwowayTable.Rows)
            {
                // The else-if condition below always holds because nBookcount never drops below 1,
                // so this behaves like the plain else in the other methods.
                if (dr[oidColName].ToString() == firstNeiOid1 && dr[oid3ColName].ToString() == secondNeiOid3)
                {
                    nBookcount++;
                }
                else if (nBookcount > 0)
                {
                    //循环前那个100的回退条数去修改WayCount值
                    for (int j = 0; j < nBookcount && i > 0; j++)
                    {
                        // Writes the finished run's length over its rows, as in the other Enhanced
                        // methods.
                        nbrTwowayTable.Rows[i - 1 - j]["WayCount"] = nBookcount;
                    }

                    firstNeiOid1 = dr[oidColName].ToString();
                    secondNeiOid3 = dr[oid3ColName].ToString();
                    nBookcount = 1;
                }

                try
                {
                    if (!pairTable.Rows.Contains(new object[] { dr[oidColName], dr[oid1ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oidColName], dr[oid1ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                try
                {
                    if (!pairTable.Rows.Contains(new object[] { dr[oid1ColName], dr[oid2ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oid1ColName], dr[oid2ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                try
                {
                    if (!pairTable.Rows.Contains(new object[] { dr[oid1ColName], dr[oid3ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oid1ColName], dr[oid3ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                try
                {
                    if (!pairTable.Rows.Contains(new object[] { dr[oid2ColName], dr[oid3ColName] }))
                        pairTable.Rows.Add(new object[] { dr[oid2ColName], dr[oid3ColName] });
                }
                catch (ConstraintException ex)
                {
                    LogHandle.Info(ex);
                }

                i++;
            }

            //最后一笔数据
            if (nBookcount > 0)
            {
                i--;
                for (int j = 0; j < nBookcount; j++)
                {
                    nbrTwowayTable.Rows[i - j]["WayCount"] = nBookcount;
                }
            }

            //增加交换次数
            int cityId = (int)objFilter.CityID[0];

            // Switch counts come from the adjacency-sector pair query, scoped by the first city in
            // the filter.
            var cellSwitchTable = QuerySwitchTimesOnTORTAVIASectorPair(cityId, pairTable, switchTimesTimespan, serviceType);
            if (cellSwitchTable != null && cellSwitchTable.Rows.Count > 0)
            {
                string format = "oid='{0}' and tgt_oid='{1}'";
                foreach (DataRow row in nbrTwowayTable.Rows)
                {
                    string exp = string.Format(format, row[oidColName].ToString(), row[oid1ColName].ToString());
                    var rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid_oid1_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }

                    exp = string.Format(format, row[oid1ColName].ToString(), row[oid2ColName].ToString());
                    rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid1_oid2_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }

                    exp = string.Format(format, row[oid1ColName].ToString(), row[oid3ColName].ToString());
                    rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid1_oid3_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }


                    exp = string.Format(format, row[oid2ColName].ToString(), row[oid3ColName].ToString());
                    rows = cellSwitchTable.Select(exp);
                    if (rows.Length > 0)
                    {
                        row["oid2_oid3_switch_cnt"] = Convert.ToInt32(rows[0]["switch_times"]);
                    }
                }
            }

            nbrTwowayTable.SetupCaptions();

            return nbrTwowayTable;
        }
        #endregion



        #region 邻区优化

        [JobDescription("1X 全局邻区优化")]
        public RNOP.UIDS.CustomObjects.MDataTable[] NeiOptimize(
            ObjFilter objFilter,
            int vendorId,
            int versionId,
            DateTime timeStamp,
            RNOP.UIDS.CustomObjects.AlysTime alysTime,
            int? carrFreq,
            AdjOptimPara adjOptimPara)
        {

            // This job always runs the optimisation with service type 0.
            return NeiCellOptimData.NeiOptimize(objFilter, 0,
                 vendorId, versionId, timeStamp, alysTime, carrFreq, adjOptimPara, JobProgressListener);
        }

        /// <summary>
        /// 邻区优化入口
        /// </summary>
        /// <param name="objFilter">小区范围</param>
        /// <param name="versionId">版本</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="alysTime">时间范围</param>
        /// <param name="carrFreq">载频</param>
        /// <param name="adjOptimPara">邻区优化参数</param>
        /// <returns>全局邻区优化的集合</returns>
        [JobDescription("全局邻区优化")]
        public RNOP.UIDS.CustomObjects.MDataTable[] NeiOptimize8(
            ObjFilter objFilter,
            int serviceType,
            int vendorId,
            int versionId,
            DateTime timeStamp,
            RNOP.UIDS.CustomObjects.AlysTime alysTime,
            int? carrFreq,
            AdjOptimPara adjOptimPara)
        {

            // Same optimisation with the caller's service type; the method returns an array of
            // result tables from the data layer.
            return NeiCellOptimData.NeiOptimize(objFilter, serviceType,
                 vendorId, versionId, timeStamp, alysTime, carrFreq, adjOptimPara, JobProgressListener);
        }

        #endregion

        /// <summary>
        /// 获取扇区的邻接列表
        /// </summary>
        /// <param name="sectorOid">扇区ID</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>扇区的邻接列表</returns>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjCells(string sectorOid, DateTime timeStamp, int? carrFreq)
        {
            // Only the vendor is taken from the sector; the query itself runs on its OID.
            var sector = CSector.GetById(sectorOid);
            if (sector == null)
            {
                // An unknown sector gives an empty table here, unlike the check methods, which
                // return null.
                return new RNOP.UIDS.CustomObjects.MDataTable();
            }

            int vendorId = sector.VendorId;
            
            // Goes through the array overload, which fixes the service type at 0.
            return QueryAdjCells(vendorId, new string[] { sectorOid }, timeStamp, carrFreq);
        }

        /// <summary>
        /// 获取扇区的邻接列表
        /// </summary>
        /// <param name="sectorOid">扇区ID</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>扇区的邻接列表</returns>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjCells(string sectorOid, DateTime timeStamp, int? carrFreq,int serviceType)
        {
            // Service-type variant; an unknown sector again gives an empty table.
            var sector = CSector.GetById(sectorOid);
            if (sector == null)
            {
                return new RNOP.UIDS.CustomObjects.MDataTable();
            }

            int vendorId = sector.VendorId;
            // The single OID becomes the sector list of the general query; every other scope list
            // is null, so only the sector limits the search.
            IList<string> sectorList =new  List<string>(1);
            sectorList.Add(sectorOid);
            // The trailing null leaves the external-adjacency flag unset.
            return QueryAdjCells(vendorId, serviceType, null, null, null,null, sectorList, null, timeStamp, carrFreq, null);
        }

        /// <summary>
        /// 获取基站的邻接列表
        /// </summary>
        /// <param name="btsOid"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjCells(string btsOid, DateTime timeStamp)
        {
            // CBts.GetById may return null, which the CBts overload turns into an empty table.
            return QueryAdjCells(CBts.GetById(btsOid), timeStamp, null);
        }

        /// <summary>
        /// 获取基站的邻接列表
        /// </summary>
        /// <param name="bts"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjCells(CBts bts, DateTime timeStamp)
        {
            // Delegates with no carrier frequency.
            return QueryAdjCells(bts, timeStamp, null);
        }

        /// <summary>
        /// 获取基站的邻接列表
        /// </summary>
        /// <param name="bts"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjCells(CBts bts, DateTime timeStamp, int? carrFreq)
        {
            // A missing BTS yields an empty table.
            if (null == bts)
            {
                return new RNOP.UIDS.CustomObjects.MDataTable();
            }

            int vendorId = bts.VendorId;

            // Every sector under the BTS becomes part of the query range, so the result covers the
            // whole site.
            var sectorCol = CSector.GetListByBtsOid(bts.OID);
            string[] sectorOids = new string[sectorCol.Count];
            int i = 0;
            foreach (CSector sector in sectorCol)
            {
                // The array is sized from the collection count and filled in order, one OID per
                // sector.
                sectorOids[i++] = sector.Oid;
            }
            
            // Uses the BTS vendor for all of its sectors.
            return QueryAdjCells(vendorId, sectorOids, timeStamp, carrFreq);
        }

        /// <summary>
        /// 根据小区的范围查询小区
        /// </summary>
        /// <param name="vendorId">厂商</param>
        /// <param name="cellOids">小区Oid列表</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频范围</param>
        /// <returns>小区记录集合</returns>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjCells(int vendorId, string[] cellOids, DateTime timeStamp, int? carrFreq)
        {
            // Copies the array into a list so it can use the general overload; a null array throws
            // here.
            IList<string> sectorOids = new List<string>(cellOids);
            // Service type 0, with no city, district, BSC, BTS or carrier limit.
            return QueryAdjCells(vendorId, 0, null, null, null, null, sectorOids, null, timeStamp, carrFreq, null);
        }

        /// <summary>
        /// General adjacency query: it turns each non-empty scope list into the matching ObjFilter
        /// array, and the data layer treats the filter as the source-cell range.
        /// </summary>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjCells(int vendorId, int serviceType, IList<int> cityIds, IList<int> districtIds, IList<string> bscOids, IList<string> btsOids, IList<string> sectorOids, IList<string> carrOids, DateTime timeStamp, int? carrFreq, bool? isExternalAdj)
        {
            var objFilter = new ObjFilter();
            // A single counter is reused for each array and reset before each list is copied.
            int i = 0;
            // A null or empty list leaves that filter field unset, so that level does not limit
            // the query.
            if (null != cityIds && cityIds.Count > 0)
            {
                objFilter.CityID = new uint[cityIds.Count];
                foreach (int item in cityIds)
                {
                    // Each int id is cast to uint; a negative id wraps around rather than failing,
                    // since the cast is unchecked by default.
                    objFilter.CityID[i] = (uint)item;
                    i++;
                }
            }

            i = 0;
            if (null != districtIds && districtIds.Count > 0)
            {
                objFilter.DistrictID = new uint[districtIds.Count];
                foreach (int item in districtIds)
                {
                    objFilter.DistrictID[i] = (uint)item;
                    i++;
                }
            }

            i = 0;
            if (null != bscOids && bscOids.Count > 0)
            {
                objFilter.BscOid = new string[bscOids.Count];
                foreach (string s in bscOids)
                {
                    objFilter.BscOid[i] = s;
                    i++;
                }
            }

            i = 0;
            if (null != btsOids && btsOids.Count > 0)
            {
                objFilter.BtsOid = new string[btsOids.Count];
                foreach (string s in btsOids)
                {
                    objFilter.BtsOid[i] = s;
                    i++;
                }
            }

            i = 0;
            // Sector OIDs go into SectorOid, whereas the single-sector check methods fill CellOid.
            if (null != sectorOids && sectorOids.Count > 0)
            {
                objFilter.SectorOid = new string[sectorOids.Count];
                foreach (string s in sectorOids)
                {
                    objFilter.SectorOid[i] = s;
                    i++;
                }
            }

            i = 0;
            if (null != carrOids && carrOids.Count > 0)
            {
                objFilter.CarrOid = new string[carrOids.Count];
                foreach (string s in carrOids)
                {
                    objFilter.CarrOid[i] = s;
                    i++;
                }
            }

            // A null carrier frequency is stored as is; the data layer decides what null means.
            objFilter.CarrFreq = carrFreq;

            // The service type and external-adjacency flag go straight to the data layer, next to
            // the filter.
            return NeiCellOptimData.QueryAdjCells(vendorId, serviceType, objFilter, timeStamp, isExternalAdj, JobProgressListener);
        }



        /// <summary>
        /// 根据目标小区的范围查询邻接小区
        /// </summary>
        /// <param name="vendorId">厂商</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="tgtCarrFreq">载频范围</param>
        /// <returns>小区记录集合</returns>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjCellsByTargetNe(int vendorId, int serviceType, IList<int> tgtCityIds, IList<int> tgtDistrictIds, IList<string> tgtBscOids, IList<string> tgtBtsOids, IList<string> tgtSectorOids, IList<string> tgtCarrOids, DateTime timeStamp, int? tgtCarrFreq, bool? isExternalAdj)
        {
            // Builds the filter the same way as QueryAdjCells, but the data layer applies it to
            // the target side of each adjacency.
            var objFilter = new ObjFilter();
            int i = 0;
            if (null != tgtCityIds && tgtCityIds.Count > 0)
            {
                objFilter.CityID = new uint[tgtCityIds.Count];
                foreach (int item in tgtCityIds)
                {
                    objFilter.CityID[i] = (uint)item;
                    i++;
                }
            }

            i = 0;
            if (null != tgtDistrictIds && tgtDistrictIds.Count > 0)
            {
                objFilter.DistrictID = new uint[tgtDistrictIds.Count];
                foreach (int item in tgtDistrictIds)
                {
                    objFilter.DistrictID[i] = (uint)item;
                    i++;
                }
            }

            i = 0;
            if (null != tgtBscOids && tgtBscOids.Count > 0)
            {
                objFilter.BscOid = new string[tgtBscOids.Count];
                foreach (string s in tgtBscOids)
                {
                    objFilter.BscOid[i] = s;
                    i++;
                }
            }

            i = 0;
            if (null != tgtBtsOids && tgtBtsOids.Count > 0)
            {
                objFilter.BtsOid = new string[tgtBtsOids.Count];
                foreach (string s in tgtBtsOids)
                {
                    objFilter.BtsOid[i] = s;
                    i++;
                }
            }

            i = 0;
            if (null != tgtSectorOids && tgtSectorOids.Count > 0)
            {
                objFilter.SectorOid = new string[tgtSectorOids.Count];
                foreach (string s in tgtSectorOids)
                {
                    objFilter.SectorOid[i] = s;
                    i++;
                }
            }

            i = 0;
            if (null != tgtCarrOids && tgtCarrOids.Count > 0)
            {
                objFilter.CarrOid = new string[tgtCarrOids.Count];
                foreach (string s in tgtCarrOids)
                {
                    objFilter.CarrOid[i] = s;
                    i++;
                }
            }

            // The carrier frequency, too, refers to the target cells here.
            objFilter.CarrFreq = tgtCarrFreq;

            // Target-side query with the same service-type and external-adjacency arguments.
            return NeiCellOptimData.QueryAdjCellsByTargetNe(vendorId, serviceType, objFilter, timeStamp, isExternalAdj, JobProgressListener);
        }

        /// <summary>
        /// 获取扇区的邻接列表
        /// </summary>
        /// <param name="cellOid">扇区ID</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>扇区的邻接列表</returns>
        public IList<CSector> GetNeiSectors(string cellOid, DateTime timeStamp, int? carrFreq)
        {
            // Starts from the adjacency list of one sector; an unknown sector gives an empty
            // table, and this method turns that into null.
            RNOP.UIDS.CustomObjects.MDataTable nbrTable = QueryAdjCells(cellOid, timeStamp, carrFreq);
            if (null == nbrTable || nbrTable.Rows.Count == 0)
            {
                // Null, not an empty list, signals that there are no neighbours.
                return null;
            }

            // Grouping on the target sector column reduces several carrier-level rows to one row
            // per neighbouring sector.
            RNOP.UIDS.CustomObjects.MDataTable resultTable = nbrTable.Group("tgt_related_sector");
            if (null == resultTable || resultTable.Rows.Count == 0)
            {
                return null;
            }

            IList<CSector> sectorList = new List<CSector>(resultTable.Rows.Count);
            CSector sector;
            foreach (DataRow row in resultTable.Rows)
            {
                // Skips the source sector itself, so a self-adjacency does not appear in the
                // result.
                if (row["tgt_related_sector"].ToString() == cellOid)
                {
                    continue;
                }
                // Target ids with no sector record are dropped; the list can therefore be empty
                // even though adjacencies exist.
                sector = CSector.GetById(row["tgt_related_sector"].ToString());
                if (null == sector)
                {
                    continue;
                }

                sectorList.Add(sector);
            }

            // May contain fewer sectors than the grouped rows because of the two skips above.
            return sectorList;
        }

        /// <summary>
        /// 获取扇区的邻接列表
        /// </summary>
        /// <param name="cellOid">扇区ID</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">载频频点</param>
        /// <returns>扇区的邻接列表</returns>
        public IList<CSector> GetNeiSectors(string cellOid, DateTime timeStamp, int? carrFreq, int serviceType)
        {
            // Same as the previous method, but the adjacency query uses the given service type.
            RNOP.UIDS.CustomObjects.MDataTable nbrTable = QueryAdjCells(cellOid, timeStamp, carrFreq, serviceType);
            if (null == nbrTable || nbrTable.Rows.Count == 0)
            {
                return null;
            }

            RNOP.UIDS.CustomObjects.MDataTable resultTable = nbrTable.Group("tgt_related_sector");
            if (null == resultTable || resultTable.Rows.Count == 0)
            {
                return null;
            }

            IList<CSector> sectorList = new List<CSector>(resultTable.Rows.Count);
            CSector sector;
            foreach (DataRow row in resultTable.Rows)
            {
                if (row["tgt_related_sector"].ToString() == cellOid)
                {
                    continue;
                }
                sector = CSector.GetById(row["tgt_related_sector"].ToString());
                if (null == sector)
                {
                    continue;
                }

                sectorList.Add(sector);
            }

            return sectorList;
        }

        /// <summary>
        /// 对单小区进行跨厂商跨城市的邻区关系检查
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        [JobDescription("对单小区进行跨厂商跨城市的邻区关系检查")]
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjRelationWithCrossVendor(string sectorOid, DateTime timeStamp, int? carrFreq)
        {
            // Cross-vendor, cross-city neighbour check for one sector, forwarded as is.
            return NeiCellOptimData.QueryAdjRelationWithCrossVendor(sectorOid, timeStamp, carrFreq, JobProgressListener);
        }

        /// <summary>
        /// 对单小区进行跨厂商跨城市的邻区关系检查
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="timeStamp"></param>
        /// <param name="needCrossVendor"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        [JobDescription("对单小区进行跨厂商跨城市的邻区关系检查")]
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjRelationWithCrossVendor(string sectorOid, DateTime timeStamp, bool needCrossVendor, int serviceType, int? carrFreq)
        {
            // Variant where the caller chooses whether to cross vendors and which service type to
            // use.
            return NeiCellOptimData.QueryAdjRelationWithCrossVendor(sectorOid, timeStamp, needCrossVendor, serviceType, carrFreq, JobProgressListener);
        }

       
        /// <summary>
        /// 检查什么小区在固定站距内邻近PN
        /// </summary>
        /// <param name="objFilter">网元范围</param>
        /// <param name="carrFreq">载频</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="maxRadius">固定站距</param>
        /// <param name="pnDeviation">Pn的偏差</param>
        /// <param name="vendorId">厂商</param>
        /// <returns></returns>
        [JobDescription("检查固定站距内邻近PN的小区")]
        public RNOP.UIDS.CustomObjects.MDataTable CheckLikelyPnInFixedRadius(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, int pnDeviation, int vendorId)
        {
            // Finds cells within maxRadius whose PN differs by at most pnDeviation; all filtering
            // happens in the data layer.
            return NeiCellOptimData.CheckLikelyPnInFixedRadius(objFilter, carrFreq, timeStamp, maxRadius, pnDeviation, vendorId, JobProgressListener);
        }


        /// <summary>
        /// 检查什么小区在固定站距内邻近PN
        /// </summary>
        /// <param name="objFilter">网元范围</param>
        /// <param name="carrFreq">载频</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="maxRadius">固定站距</param>
        /// <param name="pnDeviation">Pn的偏差</param>
        /// <param name="vendorId">厂商</param>
        /// <returns></returns>
        [JobDescription("检查固定站距内邻近PN的小区")]
        public RNOP.UIDS.CustomObjects.MDataTable CheckLikelyPnInFixedRadius(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, int pnDeviation, int serviceType, int vendorId)
        {
            // Same check with a service type; here vendorId comes last.
            return NeiCellOptimData.CheckLikelyPnInFixedRadius(objFilter, carrFreq, timeStamp, maxRadius, pnDeviation, serviceType, vendorId, JobProgressListener);
        }

        /// <summary>
        /// 检查什么小区在固定站距内邻近PN
        /// </summary>
        /// <param name="objFilter">网元范围</param>
        /// <param name="carrFreq">载频</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="maxRadius">固定站距</param>
        /// <param name="pnDeviation">Pn的偏差</param>
        /// <param name="vendorId">厂商</param>
        /// <returns></returns>
        [JobDescription("检查固定站距内邻近PN的小区")]
        public RNOP.UIDS.CustomObjects.MDataTable CheckLikelyPnInFixedRadius7(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, int pnDeviation, int serviceType, int vendorId)
        {
            // Job-facing wrapper for the service-type overload.
            return CheckLikelyPnInFixedRadius(objFilter, carrFreq, timeStamp, maxRadius, pnDeviation, serviceType, vendorId);
        }

        /// <summary>
        /// 检查什么小区邻区距离核查
        /// </summary>
        /// <param name="objFilter">网元范围</param>
        /// <param name="carrFreq">载频</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="maxRadius">VBH允许的站间距</param>
        /// <param name="unusualAdjDistance">邻区距离阈值</param>
        /// <param name="vendorId">厂商</param>
        /// <returns></returns>
        [JobDescription("邻区距离核查")]
        public RNOP.UIDS.CustomObjects.MDataTable CheckAdjDistance6(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, float unusualAdjDistance, int vendorId)
        {
            // A vendor of 0 gives null straight away, with no query.
            if (vendorId == 0)
            {
                return null;
            }

            // maxRadius and unusualAdjDistance are passed through as floats without range checks.
            return NeiCellOptimData.CheckAdjDistance(objFilter, carrFreq, timeStamp, maxRadius, unusualAdjDistance, vendorId, JobProgressListener);
        }


        /// <summary>
        /// 检查什么小区邻区距离核查
        /// </summary>
        /// <param name="objFilter">网元范围</param>
        /// <param name="carrFreq">载频</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="maxRadius">VBH允许的站间距</param>
        /// <param name="unusualAdjDistance">邻区距离阈值</param>
        /// <param name="vendorId">厂商</param>
        /// <returns></returns>
        [JobDescription("邻区距离核查")]
        public RNOP.UIDS.CustomObjects.MDataTable CheckAdjDistance7(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, float unusualAdjDistance, int serviceType, int vendorId)
        {
            // Same zero-vendor short-circuit as CheckAdjDistance6.
            if (vendorId == 0)
            {
                return null;
            }

            // The service type goes before the vendor in the data-layer call.
            return NeiCellOptimData.CheckAdjDistance(objFilter, carrFreq, timeStamp, maxRadius, unusualAdjDistance, serviceType, vendorId, JobProgressListener);
        }

        /// <summary>
        /// 检查什么小区邻区距离核查
        /// </summary>
        /// <param name="objFilter">网元范围</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="maxRadius">VBH允许的站间距</param>
        /// <param name="unusualAdjDistance">邻区距离阈值</param>
        /// <returns></returns>
        [JobDescription("邻接小区距离核查")]
        public RNOP.UIDS.CustomObjects.MDataTable CheckAdjDistanceOnTortaviaSector(ObjFilter objFilter, DateTime timeStamp, float maxRadius, float unusualAdjDistance, int serviceType)
        {
            // Distance check on the related-sector records; it takes no vendor and therefore has
            // no zero-vendor guard.
            return NeiCellOptimData.CheckAdjDistanceOnTortaviaSector(objFilter, timeStamp, maxRadius, unusualAdjDistance, serviceType, JobProgressListener);
        }
        #region 检查PN_INC
        /// <summary>
        /// 检查PN_INC
        /// </summary>
        /// <param name="cellOids">小区id序列</param>
        /// <param name="timeStamp">时间赋值</param>
        /// <returns>检查pn_inc的错误的集合</returns>
        public RNOP.UIDS.CustomObjects.MDataTable CheckPN_INC(int vendorId,int cityId, int serviceType, string[] cellOids, DateTime timeStamp)
        {
            // Returns null for vendor 0 before touching the data layer.
            if (vendorId == 0)
            {
                return null;
            }

            // This overload passes no progress listener at all.
            return NeiCellOptimData.CheckPN_INC(vendorId, cityId, serviceType, cellOids, timeStamp);
        }

        /// <summary>
        /// 检查PN_INC
        /// </summary>
        /// <param name="cellOids">小区id序列</param>
        /// <param name="timeStamp">时间赋值</param>
        /// <returns>检查pn_inc的错误的集合</returns>
        public RNOP.UIDS.CustomObjects.MDataTable CheckPN_INC(int vendorId, int cityId, int serviceType, string[] cellOids, DateTime timeStamp, IJobProgressListener progressListener)
        {
            // Zero vendor gives null here as well.
            if (vendorId == 0)
            {
                return null;
            }

            // Uses the listener given as an argument rather than the JobProgressListener property.
            return NeiCellOptimData.CheckPN_INC(vendorId, cityId, serviceType, cellOids, timeStamp, progressListener);
        }

        /// <summary>
        /// 检查PN_INC
        /// </summary>
        /// <param name="cellOids"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable GetPN_INC(int cityId, int vendorId, int serviceType, string[] cellOids, DateTime timeStamp)
        {
            // Vendor 0 gives null.
            if (vendorId == 0)
            {
                return null;
            }

            // Note the argument order: cityId before vendorId, the reverse of CheckPN_INC.
            return NeiCellOptimData.GetPN_INC(cityId, vendorId, serviceType, cellOids, timeStamp, JobProgressListener);
        }
        #endregion
        /// <summary>
        /// 检查扇区的邻接小区是否至少包含一个自身（自身邻接自身）
        /// </summary>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable CheckAdjCellsWithSameOid(int vendorId, int serviceType, string[] cellOids, int cityId, DateTime timeStamp)
        {
            // Null for vendor 0.
            if (vendorId == 0)
            {
                return null;
            }

            // No progress listener reaches the data layer from this overload.
            return NeiCellOptimData.CheckAdjCellsWithSameOid(vendorId, serviceType, cellOids, cityId, timeStamp);
        }

        /// <summary>
        /// 检查扇区是否被添加为自身邻区核查
        /// </summary>
        /// <returns></returns>
        [JobDescription("检查扇区是否被添加为自身邻区核查")]
        public RNOP.UIDS.CustomObjects.MDataTable CheckAdjCellsWithSameOid5(int vendorId, int serviceType, string[] cellOids, int cityId, DateTime timeStamp)
        {
            // Job-facing wrapper; its vendor check happens in the called overload.
            return CheckAdjCellsWithSameOid(vendorId, serviceType, cellOids, cityId, timeStamp);
        }
        
        /// <summary>
        /// 检查扇区的邻接小区是否至少包含一个自身
        /// </summary>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable CheckAdjCellsWithSameOid(int vendorId, int serviceType, string[] cellOids, int cityId, DateTime timeStamp,IJobProgressListener progressListener)
        {
            // Same guard for the listener overload.
            if (vendorId == 0)
            {
                return null;
            }
            
            // Uses the listener given as an argument.
            return NeiCellOptimData.CheckAdjCellsWithSameOid(vendorId, serviceType, cellOids, cityId, timeStamp, progressListener);
        }

        /// <summary>
        /// 查询指定小区范围下的本厂商边界小区
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable QueryBorderCellsOfVendor(ObjFilter objFilter, DateTime timeStamp, int? carrFreq,int serviceType,int vendorId)
        {
            // Returns null for vendor 0 rather than querying all vendors.
            if (vendorId == 0)
            {
                return null;
            }

            // Border cells of the given vendor within the filtered range.
            return NeiCellOptimData.QueryBorderCellsOfVendor(objFilter, timeStamp, carrFreq, serviceType,vendorId, JobProgressListener);
        }

        /// <summary>
        /// 查询指定小区范围下的邻接小区的载频边界
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable QueryAdjCarrBorders(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int serviceType,int vendorId)
        {
            // Carrier-border query; it has no zero-vendor guard, so a vendor of 0 reaches the data
            // layer.
            return NeiCellOptimData.QueryAdjCarrBorders(objFilter, timeStamp, carrFreq, serviceType, vendorId, JobProgressListener);
        }

        /// <summary>
        /// 查询小区的切换次数
        /// </summary>
        /// <param name="cellOids">小区的范围</param>
        /// <param name="cityId">小区所属地市</param>
        /// <param name="switchTimesTimespan">切换次数统计时间段分时、1天、1周</param>
        /// <param name="carrFreq">小区的载频频点</param>
        /// <param name="serviceType">1:EV 2：1X</param>
        /// <returns>小区切换次数的统计结果</returns>
        public RNOP.UIDS.CustomObjects.MDataTable QuerySwitchTimes(string[] cellOids, int cityId, RNOP.UIDS.CustomObjects.AlysTime switchTimesTimespan, int? carrFreq, int serviceType, int vendorId)
        {
            // Vendor 0 gives null.
            if (vendorId == 0)
            {
                return null;
            }

            // Per-cell switch counts for the given period, carrier and service type.
            return NeiCellOptimData.QuerySwitchTimes(cellOids, cityId, switchTimesTimespan, carrFreq, serviceType, vendorId, JobProgressListener);
        }

        /// <summary>
        /// 查询小区对的切换次数
        /// </summary>
        /// <param name="cityId">小区所属地市</param>
        /// <param name="joinTableData">小区对</param>
        /// <param name="switchTimesTimespan">切换次数统计时间段分时、1天、1周</param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable QuerySwitchTimesOnPair(int cityId, DataTable joinTableData, RNOP.UIDS.CustomObjects.AlysTime switchTimesTimespan,int serviceType,int vendorId)
        {
            // The pair table must provide the sector pairs in the layout the data layer joins on;
            // the Enhanced methods build it with columns oid and tgt_oid. There is no zero-vendor
            // guard here.
            return NeiCellOptimData.QuerySwitchTimesOnPair(cityId, joinTableData, switchTimesTimespan, serviceType, vendorId, JobProgressListener);
        }

        /// <summary>
        /// 查询校验表中小区对的切换次数
        /// </summary>
        /// <param name="cityId">小区所属地市</param>
        /// <param name="joinTableData">小区对</param>
        /// <param name="switchTimesTimespan">切换次数统计时间段分时、1天、1周</param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable QuerySwitchTimesOnTORTAVIASectorPair(int cityId, DataTable joinTableData, RNOP.UIDS.CustomObjects.AlysTime switchTimesTimespan, int serviceType)
        {
            // Pair switch counts for the related-sector records; it takes no vendor argument.
            return NeiCellOptimData.QuerySwitchTimesOnTORTAVIASectorPair(cityId, joinTableData, switchTimesTimespan, serviceType, JobProgressListener);
        }
        #endregion
    }
}
