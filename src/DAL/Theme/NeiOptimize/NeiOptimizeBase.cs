/*
 * Runs neighbour-relation (adjacency) checks for CDMA sectors and returns each result as a
 * captioned MDataTable. CreateInstance picks a vendor subclass, and that subclass supplies the SQL
 * through the abstract Build* methods. The public check methods share a flow: turn the ObjFilter
 * into a prepared NeJoinOrIn or a temp table of OIDs, build the SQL for a date expression, then
 * stream reader rows into a table with fixed columns. Rows are then filled with sector coordinates
 * and distances, and the table is formatted. Every method reports through the inherited
 * JobProgressListener and stops early when it signals pause or abort. Cleanup and temp-table
 * removal run in finally blocks, so they happen even after an abort or a failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using ELVOLIX.UIDS.CDMA.DAL.Theme.NeiOptimize;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using System.Data.Common;
using RNOP.Framework;
using RNOP.UIDS.CDMA.DAL.BaseData;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// Abstract base for per-vendor neighbour optimisation. Public checks are written once here,
    /// and subclasses supply only SQL text. VendorID, ServiceType, AdjLevel and JobProgressListener
    /// come from NeiOptimizeBaseHelper and decide column layouts, the configuration lookups and the
    /// subclass chosen for NeiRelationCheck.
    /// </summary>
    public abstract class NeiOptimizeBase : NeiOptimizeBaseHelper
    {
        /// <summary>
        /// Gets a NeJoinOrIn that has already run Prepare(), so it can refer to whatever selection
        /// it set up. The SQL's column names must match the OneWayResult table, because CheckOneWay
        /// copies every reader column into the row by name. CheckOneWay also reads carrFreq and
        /// carrFreq2 from the result for all vendors except Alcatel.
        /// </summary>
        protected abstract string BuildOneWayCheckSql(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString, int? carrFreq);

        /// <summary>
        /// Same contract as the one-way builder, except the result is copied into the TwoWayResult
        /// layout, which has a fourth sector block (suffix 3). A reader column with no matching
        /// table column makes the copy throw. TwoWayCheck catches that and returns the rows read so
        /// far.
        /// </summary>
        protected abstract string BuildTwoWayCheckSql(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString, int? carrFreq);

        /// <summary>
        /// tempTableName is empty and isEntireCity is true when the filter selects a whole city.
        /// Otherwise the table holds the selected OIDs. Result columns are copied by name into the
        /// DTAdjSamePnCheck layout.
        /// </summary>
        protected abstract string BuildCheckSamePNSql(string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool isEntireCity);

        /// <summary>
        /// Same temp-table and isEntireCity contract as the same-PN builder. The result is copied
        /// into the PNErrorCheck layout, which has no coordinate columns.
        /// </summary>
        protected abstract string BuildCheckPNErrorSql(string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool isEntireCity);

        /// <summary>
        /// Gets three prepared NeJoinOrIn objects, one each for the filter's BTS, sector and
        /// carrier OIDs. QueryAdjCells cleans them up after the query. A null isExternalAdj means
        /// no filter on external neighbours. levelId comes from GetAdjLevelId(AdjLevel) unless a
        /// caller passes its own.
        /// </summary>
        protected abstract string BuildQueryAdjCellsSql(ObjFilter filter, NeJoinOrIn btsJoinOrIn, NeJoinOrIn sectorJoinOrIn, NeJoinOrIn carrJoinOrIn, string timeStampString, bool? isExternalAdj, string levelId, NeiOptimizeCarrType carrType);

        /// <summary>
        /// Variant of the adjacency query that gets temp-table names, not NeJoinOrIn objects.
        /// QueryAdjCellsByTargetNe creates one table each for the BTS, sector and carrier OIDs and
        /// drops all three after the query.
        /// </summary>
        protected abstract string BuildQueryAdjCellsSqlByTargetNe(ObjFilter filter, string tmpBtsTableName, string tmpSectorTableName, string tmpCarrOidTableName, string timeStampString, bool? isExternalAdj, string levelId);

        /// <summary>
        /// Public so callers outside the class can build BSC-border SQL directly. Nothing in this
        /// class executes it.
        /// </summary>
        public abstract string BuildQueryBscBorderSql(string tempTableName, string timeStampString, bool isEntireCity, int cityId);

        /// <summary>
        /// City-border counterpart of BuildQueryBscBorderSql. It is also public and is not executed
        /// by this class.
        /// </summary>
        public abstract string BuildQueryCityBorderSql(string tempTableName, string timeStampString, bool isEntireCity, int cityId);

        /// <summary>
        /// Used by GetPN_INC. tempTableName is empty when isEntireCity is true, meaning no cell
        /// OIDs were given.
        /// </summary>
        protected abstract string BuildQueryPn_IncSql(string tempTableName, string timeStampString, int cityId, bool isEntireCity);

        /// <summary>
        /// Used by CheckPN_INC, which captions the result with the DTAdjSamePnCheck captions.
        /// </summary>
        protected abstract string BuildCheckPn_IncSql(string tempTableName, string timeStampString, int cityId, bool isEntireCity);

        /// <summary>
        /// Must return SQL whose first column of the first row holds the value for one sector.
        /// Query_PN_INC_BySectorOid reads only that cell and parses it as an int.
        /// </summary>
        protected abstract string GetQuery_PN_INC_Sql(string oid, string timeStampString);

        /// <summary>
        /// Used by CheckAdjCellsWithSameOid. Result columns are copied by name into the DTADJ
        /// layout from CreateCheckAdjCellsWithSameOidTable.
        /// </summary>
        protected abstract string BuildCheckSameOidSql(string tmpTableName, int cityId, string timeStampString, bool isEntireCity);

        /// <summary>
        /// Counterpart of CreateSwitchTimesOnPairSql at sector level. The implementation is
        /// expected to add an alias-to-caption entry to fieldCaptions for each field it sums,
        /// because GetSwitchTimesByExeSql applies those captions to the result columns.
        /// </summary>
        protected abstract string CreateSwitchTimesOnSectorSql(int cityId, string tmpTable, AlysTime time, string perfTableName, ModCommCfgData fieldConfigData, Dictionary<string, string> fieldCaptions, int? carrFreq);

        /// <summary>
        /// Used by QueryBorderCellsOfVendor with the same temp-table and isEntireCity contract as
        /// the other filter-based checks.
        /// </summary>
        protected abstract string BuildSql_AdjBordersOnVendor(string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool isEntireCity);

        public NeiOptimizeBase()
        {
        }

        /// <summary>
        /// 网优子工程工厂方法
        /// </summary>
        /// <param name="vendorID"></param>
        /// <returns></returns>
        public static NeiOptimizeBase CreateInstance(int vendorID)
        {
            // Factory that maps the vendor id onto a concrete subclass. The subclass fixes the SQL
            // dialect and table layout that every later call on the instance uses.
            NeiOptimizeBase neiOpt = null;

            switch (vendorID)
            {
                case (int)VendorType.HW:
                    neiOpt = new NeiOptimizeHW();
                    break;
                case (int)VendorType.TORTAVIA:
                    neiOpt = new NeiOptimizeTORTAVIA();
                    break;
                case (int)VendorType.Alcatel:
                    neiOpt = new NeiOptimizeATL();
                    break;
                default:
                    // Any id other than the three listed vendors throws, so callers never receive
                    // null.
                    throw new Exception("NeiOptimize 不支持未知厂商！");
            }

            return neiOpt;
        }

        /// <summary>
        /// Same mapping as CreateInstance(int), but forwards serviceType to the subclass
        /// constructor. GetSwitchTimesFieldConfig and GetPN_INCParaId later use it to choose
        /// between the 1X and DO configuration names.
        /// </summary>
        public static NeiOptimizeBase CreateInstance(int vendorID, int serviceType)
        {
            NeiOptimizeBase neiOpt = null;
            switch (vendorID)
            {
                case (int)VendorType.HW:
                    neiOpt = new NeiOptimizeHW(serviceType);
                    break;
                case (int)VendorType.TORTAVIA:
                    neiOpt = new NeiOptimizeTORTAVIA(serviceType);
                    break;
                case (int)VendorType.Alcatel:
                    neiOpt = new NeiOptimizeATL(serviceType);
                    break;
                default:
                    throw new Exception("NeiOptimize 不支持未知厂商！");
            }

            return neiOpt;
        }

        /// <summary>
        /// Finds one-way neighbour relations for the filtered network elements at one snapshot,
        /// optionally on one carrier frequency. Each row also gets coordinates for its sectors and
        /// a distance, and non-Alcatel vendors also get a flag for whether the carrier frequencies
        /// differ.
        /// </summary>
        public MDataTable CheckOneWay(ObjFilter objFilter, DateTime timeStamp, int? carrFreq)
        {
            NeJoinOrIn neJoinOrIn = new NeJoinOrIn(objFilter);
            neJoinOrIn.JobProgressListener = this.JobProgressListener;
            // Prepare() must run before CityId is read and before the SQL is built, because the
            // builder relies on what Prepare sets up. Cleanup in the finally block undoes it.
            neJoinOrIn.Prepare();
            

            int? cityId = neJoinOrIn.CityId;

            // The parameterless overload picks carrier-level columns for every vendor except
            // Alcatel. The per-row isdifferCarr logic below depends on that same vendor test.
            MDataTable returnTable = CreateTableOneWayResult();

            // The date is turned into a database-specific literal expression. It is placed
            // straight into the SQL text, not bound as a parameter.
            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);
            string sql = BuildOneWayCheckSql(neJoinOrIn, cityId, dateExpression, carrFreq);

            JobProgressListener.ReportWorkProgress("正在查询OneWay数据...");

            try
            {
                using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql))
                {
                double count = 0;

                JobProgressListener.ReportWorkProgress("正在读取结果数据...");

                // Reader columns are copied into the row by name. Every column the SQL returns
                // must exist in OneWayResult, or the assignment throws and the catch below ends
                // the read with the rows gathered so far.
                var columns = GetColumnsFromDbDataReader(reader);

                while (reader.Read())
                {
                    count++;
                    // count is incremented before the abort check, so on abort it includes the row
                    // that was not copied. It is used only for progress messages.
                    if (JobProgressListener.CheckPauseAndAbort())
                        break;

                    DataRow row = returnTable.NewRow();
                    foreach (string str in columns)
                    {
                        row[str] = reader[str];
                    }

                    returnTable.Rows.Add(row);

                    // Fills coordinates from the sector cache and computes the distance after the
                    // raw columns are copied. It relies on relatedSector, relatedSector1 and
                    // relatedSector2 already holding OIDs.
                    this.OneWay_FillDataRowWithLatLon(row);

                    // Alcatel tables have no carrFreq columns (isCarrLevel is false), so this flag
                    // is written only for other vendors.
                    if (VendorID != (int)VendorType.Alcatel)
                    {
                        // The comparison uses string forms, so two DBNull values both give an
                        // empty string and count as equal. For example, 283 and 283 give "否",
                        // while 283 and 201 give "是".
                        if (row["carrFreq"].ToString() != row["carrFreq2"].ToString())
                        {
                            row["isdifferCarr"] = "是";
                        }
                        else
                        {
                            row["isdifferCarr"] = "否";
                        }
                    }
                    

                    // Progress is reported at most once per 100 rows, so a long read does not
                    // flood the listener.
                    if (count % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress("已经读取One Way结果数据 " + count);
                    }

                }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading is logged and swallowed. The caller gets whatever rows
                // were added before the exception.
                LogHandle.Error(ex);
            }
            finally
            {
                // Runs even after an early break or an exception, so whatever Prepare set up is
                // always released.
                neJoinOrIn.Cleanup();
            }

            return returnTable;

        }

        /// <summary>
        /// Sector-level one-way check for the TORTAVIA vendor. It uses a table without carrier
        /// columns and a separate virtual SQL builder.
        /// </summary>
        public MDataTable CheckOneWayOnTortaviaSector(ObjFilter objFilter, DateTime timeStamp)
        {
            // Other vendors are rejected before any database work starts, because only the
            // TORTAVIA subclass is expected to override BuildOneWayCheckSqlOnTORTAVIASector.
            if (VendorID != (int)VendorType.TORTAVIA)
            {
                throw new Exception("邻接小区TwoWay分析只有在中兴厂商才具有意义！");
            }

            NeJoinOrIn neJoinOrIn = new NeJoinOrIn(objFilter);
            neJoinOrIn.JobProgressListener = this.JobProgressListener;
            neJoinOrIn.Prepare();

            int? cityId = neJoinOrIn.CityId;

            // Passing false drops the oid, carrFreq and isdifferCarr columns, so the row loop
            // below does not touch carrier fields.
            MDataTable returnTable = CreateTableOneWayResult(false);

            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);

            // The base implementation returns an empty string. A subclass that does not override
            // it passes empty SQL to the reader, and the resulting exception is logged in the
            // catch below.
            string sql = BuildOneWayCheckSqlOnTORTAVIASector(neJoinOrIn, cityId, dateExpression);

            JobProgressListener.ReportWorkProgress("正在查询中兴邻接小区One Way数据...");

            try
            {
                using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql))
                {
                double count = 0;

                JobProgressListener.ReportWorkProgress("正在读取结果数据...");

                var columns = GetColumnsFromDbDataReader(reader);

                while (reader.Read())
                {
                    count++;
                    if (JobProgressListener.CheckPauseAndAbort())
                        break;
                    DataRow row = returnTable.NewRow();
                    foreach (string str in columns)
                    {
                        row[str] = reader[str];
                    }

                    returnTable.Rows.Add(row);

                    // Only coordinates and distance are added here. This layout has no carrier
                    // columns to compare.
                    OneWay_FillDataRowWithLatLon(row);


                    if (count % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress("已经读取中兴邻接小区One Way结果数据 " + count);
                    }

                }
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
            finally
            {
                neJoinOrIn.Cleanup();
            }

            return returnTable;

        }

        /// <summary>
        /// Fill the row with lat and lon values.
        /// </summary>
        /// <param name="row"></param>
        private void OneWay_FillDataRowWithLatLon(DataRow row)
        {
            // The three OIDs name the sector blocks of a one-way row. Blocks 0 and 2 are the ends
            // used for the distance, and block 1 only gets coordinates.
            string oid = row["relatedSector"].ToString();
            string oid1 = row["relatedSector1"].ToString();
            string oid2 = row["relatedSector2"].ToString();
            CSector sector0 = null;
            CSector sector1 = null;
            CSector sector2 = null;

            // An empty OID, or an OID that CSector.GetById does not find, leaves that block's
            // latitude and longitude at DBNull without raising an error.
            if (!string.IsNullOrEmpty(oid))
            {
                sector0 = CSector.GetById(oid);
                if (sector0 != null)
                {
                    row["latitude"] = sector0.Lat;
                    row["longitude"] = sector0.Lon;
                }
            }

            if (!string.IsNullOrEmpty(oid1))
            {
                sector1 = CSector.GetById(oid1);
                if (sector1 != null)
                {
                    row["latitude1"] = sector1.Lat;
                    row["longitude1"] = sector1.Lon;
                }
            }

            if (!string.IsNullOrEmpty(oid2))
            {
                sector2 = CSector.GetById(oid2);
                if (sector2 != null)
                {
                    row["latitude2"] = sector2.Lat;
                    row["longitude2"] = sector2.Lon;
                }
            }

            // The distance is computed only when both end sectors were found. GetSectorDistance
            // returns a negative value on failure, and in that case the distance column stays
            // empty.
            if (sector2 != null && sector0 != null)
            {
                float dist = GetSectorDistance(sector0, sector2);
                if (dist >= 0)//计算成功
                {
                    // The float is formatted to two decimals before it is stored. For example,
                    // 1.236 becomes "1.24". In OneWayResult the column is typed double, so the
                    // DataRow converts the string back to 1.24.
                    row["distance"] = dist.ToString("0.00");
                }
            }
        }

        /// <summary>
        /// Default with no query. Only a subclass for a vendor with sector-level one-way checks
        /// overrides it.
        /// </summary>
        protected virtual string BuildOneWayCheckSqlOnTORTAVIASector(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString)
        {
            return string.Empty;
        }

        /// <summary>
        /// Alcatel is the only vendor given the sector-level layout. Every other vendor gets the
        /// carrier-level columns.
        /// </summary>
        private MDataTable CreateTableOneWayResult()
        {
            bool isCarrLevel = true;
            if (VendorID == (int)VendorType.Alcatel)
                isCarrLevel = false;

            return CreateTableOneWayResult(isCarrLevel);
        }

        /// <summary>
        /// Builds the column set that reader rows are copied into. Each block of columns
        /// (unsuffixed, then 1 and 2) describes one sector. When isCarrLevel is true, each block
        /// also carries the carrier oid and frequency, and the table ends with an isdifferCarr
        /// flag.
        /// </summary>
        private MDataTable CreateTableOneWayResult(bool isCarrLevel)
        {
            MDataTable returnTable = new MDataTable();
            returnTable.TableName = "OneWayResult";
            if (isCarrLevel)
                returnTable.Columns.Add("oid", typeof(string));

            returnTable.Columns.Add("relatedSector", typeof(string));
            returnTable.Columns.Add("lcName", typeof(string));
            returnTable.Columns.Add("pn", typeof(int));
            returnTable.Columns.Add("sectorNo", typeof(int));
            if (isCarrLevel)
                returnTable.Columns.Add("carrFreq", typeof(int));

            returnTable.Columns.Add("longitude", typeof(double));
            returnTable.Columns.Add("latitude", typeof(double));

            if (isCarrLevel)
                returnTable.Columns.Add("oid1", typeof(string));
            returnTable.Columns.Add("relatedSector1", typeof(string));
            returnTable.Columns.Add("lcName1", typeof(string));
            returnTable.Columns.Add("pn1", typeof(int));
            returnTable.Columns.Add("sectorNo1", typeof(int));
            if (isCarrLevel)
                returnTable.Columns.Add("carrFreq1", typeof(int));
            returnTable.Columns.Add("longitude1", typeof(double));
            returnTable.Columns.Add("latitude1", typeof(double));

            if (isCarrLevel)
                returnTable.Columns.Add("oid2", typeof(string));
            returnTable.Columns.Add("relatedSector2", typeof(string));
            returnTable.Columns.Add("lcName2", typeof(string));
            returnTable.Columns.Add("pn2", typeof(int));
            returnTable.Columns.Add("sectorNo2", typeof(int));
            if (isCarrLevel)
                returnTable.Columns.Add("carrFreq2", typeof(int));
            returnTable.Columns.Add("longitude2", typeof(double));
            returnTable.Columns.Add("latitude2", typeof(double));

            returnTable.Columns.Add("distance", typeof(double));
            if (isCarrLevel)
                returnTable.Columns.Add("isdifferCarr", typeof(string));

            // 翻译表列名称
            returnTable.SetupCaptions();

            // SetupCaptions has already translated the column names for display. The caller fills
            // the rows.
            return returnTable;
        }

        /// <summary>
        /// Applies the same vendor rule as CreateTableOneWayResult(), so TwoWayCheck and its
        /// per-row isdifferCarr logic agree on which columns exist.
        /// </summary>
        private MDataTable CreateTableTwoWayResult()
        {
            bool isCarrLevel = true;
            if (VendorID == (int)VendorType.Alcatel)
                isCarrLevel = false;

            return CreateTableTwoWayResult(isCarrLevel);
        }

        /// <summary>
        /// Like the one-way layout, with a fourth sector block (suffix 3). Here distance is a
        /// string column, so the formatted "0.00" text is kept as text.
        /// </summary>
        private MDataTable CreateTableTwoWayResult(bool isCarrLevel)
        {
            MDataTable returnTable = new MDataTable();
            returnTable.TableName = "TwoWayResult";
            if (isCarrLevel)
                returnTable.Columns.Add("oid", typeof(string));

            returnTable.Columns.Add("relatedSector", typeof(string));
            returnTable.Columns.Add("lcName", typeof(string));
            returnTable.Columns.Add("pn", typeof(int));
            returnTable.Columns.Add("sectorNo", typeof(int));
            if (isCarrLevel)
                returnTable.Columns.Add("carrFreq", typeof(int));

            returnTable.Columns.Add("longitude", typeof(double));
            returnTable.Columns.Add("latitude", typeof(double));

            if (isCarrLevel)
                returnTable.Columns.Add("oid1", typeof(string));
            returnTable.Columns.Add("relatedSector1", typeof(string));
            returnTable.Columns.Add("lcName1", typeof(string));
            returnTable.Columns.Add("pn1", typeof(int));
            returnTable.Columns.Add("sectorNo1", typeof(int));
            if (isCarrLevel)
                returnTable.Columns.Add("carrFreq1", typeof(int));
            returnTable.Columns.Add("longitude1", typeof(double));
            returnTable.Columns.Add("latitude1", typeof(double));

            if (isCarrLevel)
                returnTable.Columns.Add("oid2", typeof(string));
            returnTable.Columns.Add("relatedSector2", typeof(string));
            returnTable.Columns.Add("lcName2", typeof(string));
            returnTable.Columns.Add("pn2", typeof(int));
            returnTable.Columns.Add("sectorNo2", typeof(int));
            if (isCarrLevel)
                returnTable.Columns.Add("carrFreq2", typeof(int));
            returnTable.Columns.Add("longitude2", typeof(double));
            returnTable.Columns.Add("latitude2", typeof(double));

            if (isCarrLevel)
                returnTable.Columns.Add("oid3", typeof(string));
            returnTable.Columns.Add("relatedSector3", typeof(string));
            returnTable.Columns.Add("lcName3", typeof(string));
            returnTable.Columns.Add("pn3", typeof(int));
            returnTable.Columns.Add("sectorNo3", typeof(int));
            if (isCarrLevel)
                returnTable.Columns.Add("carrFreq3", typeof(int));
            returnTable.Columns.Add("longitude3", typeof(double));
            returnTable.Columns.Add("latitude3", typeof(double));

            if (isCarrLevel)
                returnTable.Columns.Add("isdifferCarr", typeof(string));

            returnTable.Columns.Add("distance", typeof(string));

            // 翻译表列名称
            returnTable.SetupCaptions();

            return returnTable;
        }

        /// <summary>
        /// 分别填充源小区、目标小区、目标小区是否存在邻区
        /// </summary>
        /// <param name="row"></param>
        private void TwoWay_FillDataRowWithLatLon(DataRow row)
        {
            // Two-way rows carry four sector OIDs. Each block found in the sector cache gets
            // coordinates. The distance is measured between block 0 and block 3, not between
            // neighbouring blocks.
            string oid = row["relatedSector"].ToString();
            string oid1 = row["relatedSector1"].ToString();
            string oid2 = row["relatedSector2"].ToString();
            string oid3 = row["relatedSector3"].ToString();
            CSector sector0 = null;
            CSector sector1 = null;
            CSector sector2 = null;
            CSector sector3 = null;

            if (!string.IsNullOrEmpty(oid))
            {
                sector0 = CSector.GetById(oid);
                if (sector0 != null)
                {
                    row["latitude"] = sector0.Lat;
                    row["longitude"] = sector0.Lon;
                }
            }

            if (!string.IsNullOrEmpty(oid1))
            {
                sector1 = CSector.GetById(oid1);
                if (sector1 != null)
                {
                    row["latitude1"] = sector1.Lat;
                    row["longitude1"] = sector1.Lon;
                }
            }

            if (!string.IsNullOrEmpty(oid2))
            {
                sector2 = CSector.GetById(oid2);
                if (sector2 != null)
                {
                    row["latitude2"] = sector2.Lat;
                    row["longitude2"] = sector2.Lon;
                }
            }

            if (!string.IsNullOrEmpty(oid3))
            {
                sector3 = CSector.GetById(oid3);
                if (sector3 != null)
                {
                    row["latitude3"] = sector3.Lat;
                    row["longitude3"] = sector3.Lon;
                }
            }

            // When either end sector is missing, or the distance computation returns a negative
            // value, the distance stays empty.
            if (sector3 != null && sector0 != null)
            {
                float dist = GetSectorDistance(sector0, sector3);
                if (dist >= 0)//计算成功
                {
                    row["distance"] = dist.ToString("0.00");
                }
            }
        }

        /// <summary>
        /// Two-way counterpart of CheckOneWay. It reads through the IDatabase service, not
        /// AdoNetHelper, and it treats pauses and thread aborts as a quiet end of the check.
        /// </summary>
        public MDataTable TwoWayCheck(ObjFilter objFilter, DateTime timeStamp, int? carrFreq)
        {
            NeJoinOrIn neJoinOrIn = new NeJoinOrIn(objFilter);
            neJoinOrIn.JobProgressListener = this.JobProgressListener;
            neJoinOrIn.Prepare();

            int? cityId = neJoinOrIn.CityId;

            MDataTable returnTable = CreateTableTwoWayResult();
            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);
            string sql = BuildTwoWayCheckSql(neJoinOrIn, cityId, dateExpression, carrFreq);
            // The database service is resolved before the try block, so a resolution failure
            // propagates to the caller and is not logged here.
            RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
            try
            {
                // An abort before the query returns the empty table. The finally block still runs,
                // so the NeJoinOrIn is cleaned up.
                if (JobProgressListener.CheckPauseAndAbort())
                    return returnTable;

                JobProgressListener.ReportWorkProgress("正在查询TwoWay数据...");

                double count = 0;
                List<string> columns;
                DataRow row;
                // 重新用using 使用IDataReader，为了解决With(NOLOCK)导致tempdb不能删除的问题。
                using (IDataReader reader = database.ExecuteReader(sql)) 
                {
                    // count is reset inside the using block. Progress numbers therefore start at
                    // zero for each reader opened here.
                    count = 0;

                    columns = GetColumnsFromDbDataReader(reader);

                    JobProgressListener.ReportWorkProgress("正在读取结果数据...");
                    while (reader.Read())
                    {
                        count++;
                        if (JobProgressListener.CheckPauseAndAbort())
                            break;
                        row = returnTable.NewRow();

                        foreach (string str in columns)
                        {
                            row[str] = reader[str];
                        }

                        returnTable.Rows.Add(row);

                        this.TwoWay_FillDataRowWithLatLon(row);

                        // As in CheckOneWay, the frequency flag compares the first and third
                        // carrier blocks, and only on vendors whose table has carrier columns.
                        if (VendorID != (int)VendorType.Alcatel)
                        {
                            if (row["carrFreq"].ToString() != row["carrFreq2"].ToString())
                            {
                                row["isdifferCarr"] = "是";
                            }
                            else
                            {
                                row["isdifferCarr"] = "否";
                            }
                        }

                        if (count % 100 == 0)
                        {
                            JobProgressListener.ReportWorkProgress("已经读取Two Way结果数据 " + count);
                        }
                    } 
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Other failures are logged at debug level, not error level. The rows read so far
                // are still returned.
                LogHandle.Debug(ex);
            }
            finally
            {
                // Cleanup runs on every exit path, including the early return on abort inside the
                // try block.
                neJoinOrIn.Cleanup();
            }

            return returnTable;
        }

        /// <summary>
        /// TORTAVIA-only sector-level two-way check. It pairs the four-block table without carrier
        /// columns with the virtual SQL builder that the subclass overrides.
        /// </summary>
        public MDataTable TwoWayCheckOnTortaviaSector(ObjFilter objFilter, DateTime timeStamp)
        {
            if (VendorID != (int)VendorType.TORTAVIA)
            {
                throw new Exception("邻接小区TwoWay分析只有在中兴厂商才具有意义！");
            }

            NeJoinOrIn neJoinOrIn = new NeJoinOrIn(objFilter);
            neJoinOrIn.JobProgressListener = this.JobProgressListener;
            neJoinOrIn.Prepare();

            int? cityId = neJoinOrIn.CityId;

            MDataTable returnTable = CreateTableTwoWayResult(false);
            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);

            try
            {
                if (JobProgressListener.CheckPauseAndAbort())
                    return returnTable;

                // The SQL is built inside the try block, so an exception from the builder is
                // logged and the finally block still cleans up the NeJoinOrIn.
                string sql = BuildTwoWayCheckSqlOnTORTAVIASector(neJoinOrIn, cityId, dateExpression);

                JobProgressListener.ReportWorkProgress("正在查询中兴邻接小区TwoWay数据...");

                using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql))
                {
                double count = 0;

                var columns = GetColumnsFromDbDataReader(reader);

                JobProgressListener.ReportWorkProgress("正在读取结果数据...");
                while (reader.Read())
                {
                    count++;
                    if (JobProgressListener.CheckPauseAndAbort())
                        break;
                    DataRow row = returnTable.NewRow();
                   
                    foreach (string str in columns)
                    {
                        row[str] = reader[str];
                    }

                    returnTable.Rows.Add(row);

                    // Fills coordinates for all four blocks and measures from block 0 to block 3,
                    // the same as TwoWayCheck.
                    this.TwoWay_FillDataRowWithLatLon(row);
                    
                    if (count % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress("已经读取中兴邻接小区Two Way结果数据 " + count);
                    }
                      
                }
                }
            }
            catch (Exception ex)
            {
                LogHandle.Debug(ex);
            }
            finally
            {
                neJoinOrIn.Cleanup();
            }

            return returnTable;
        }

        /// <summary>
        /// Default with no query. An empty SQL string makes the reader call fail, and that failure
        /// is logged in TwoWayCheckOnTortaviaSector.
        /// </summary>
        protected virtual string BuildTwoWayCheckSqlOnTORTAVIASector(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString)
        {
            return string.Empty;
        }

        /// <summary>
        /// Lists neighbour pairs whose source and target share a PN, restricted to the filter's
        /// cells and optionally to one carrier frequency. Each pair also gets coordinates and the
        /// distance between its two sectors.
        /// </summary>
        public MDataTable CheckAdjCellsWithSamePN(ObjFilter objFilter, int? carrFreq, DateTime timeStamp)
        {
            // 创建临时表
            string tempTableName = string.Empty;

            // When the filter covers a whole city, no temp table is created and tempTableName
            // stays empty. The SQL builder is told this through isEntireCity.
            bool isEntireCity = NeiOptimizeBaseHelper.IsEntireCity(objFilter);
            if (!isEntireCity)
                tempTableName = SaveTempTableWithOids(objFilter);

            int? cityId = null;
            // Only the first city in the filter is used, and a city id that does not convert to an
            // int throws here before any try block.
            if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                cityId = Convert.ToInt32(objFilter.CityID[0]);
            }

            MDataTable returnTable = CreateAdjCellsWithSamePNTable();
            try
            {
                // An abort before the query still passes through the finally block, so the temp
                // table is dropped.
                if (JobProgressListener.CheckPauseAndAbort())
                    return returnTable;

                string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);
                string sql = BuildCheckSamePNSql(tempTableName, cityId, dateExpression, carrFreq, isEntireCity);

                JobProgressListener.ReportWorkProgress("正在查询邻区同PN数据...");
                using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql))
                {
                double count = 0;

                var columns = GetColumnsFromDbDataReader(reader);

                JobProgressListener.ReportWorkProgress("正在读取结果数据...");
                while (reader.Read())
                {
                    count++;

                    if (JobProgressListener.CheckPauseAndAbort())
                        break;

                    DataRow row = returnTable.NewRow();

                    foreach (string str in columns)
                    {
                        row[str] = reader[str];
                    }

                    returnTable.Rows.Add(row);

                    // Looks up the source (relatedSector) and the target (tgtRelatedSector) in the
                    // sector cache and writes their coordinates and the distance between them.
                    this.AdjCellsWithSamePN_FillDataRowWithLatLon(row);

                    if (count % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress("已经读取邻区同PN结果数据 " + count);
                    }
                }
                }
            }
            catch (Exception ex)
            {
                LogHandle.Debug(ex);
            }
            finally
            {
                // The temp table is dropped on every path. TableFormat is applied only when at
                // least one row was read, so an empty result keeps its raw layout and captions.
                DropTempTable(tempTableName);
                if (returnTable.Rows.Count > 0)
                    returnTable = TablesManager.TableFormat(returnTable);
            }

            return returnTable;
        }

        /// <summary>
        /// Two-block coordinate filler that works on relatedSector and tgtRelatedSector.
        /// CheckAdjCellsWithSameOid also uses it, because its table has the same column names.
        /// </summary>
        private void AdjCellsWithSamePN_FillDataRowWithLatLon(DataRow row)
        {
            string oid = row["relatedSector"].ToString();
            string oid1 = row["tgtRelatedSector"].ToString();

            CSector sector0 = null;
            CSector sector1 = null;

            if (!string.IsNullOrEmpty(oid))
            {
                sector0 = CSector.GetById(oid);
                if (sector0 != null)
                {
                    row["latitude"] = sector0.Lat;
                    row["longitude"] = sector0.Lon;
                }
            }

            if (!string.IsNullOrEmpty(oid1))
            {
                sector1 = CSector.GetById(oid1);
                if (sector1 != null)
                {
                    row["tgt_latitude"] = sector1.Lat;
                    row["tgt_longitude"] = sector1.Lon;
                }
            }

            // The distance is written only when both sectors were found and GetSectorDistance
            // succeeded (value >= 0).
            if (sector1 != null && sector0 != null)
            {
                float dist = GetSectorDistance(sector0, sector1);
                if (dist >= 0)//计算成功
                {
                    row["distance"] = dist.ToString("0.00");
                }
            }
        }

        /// <summary>
        /// Result layout for the same-PN neighbour check: source sector fields, target sector
        /// fields with a tgt prefix, and a text distance.
        /// </summary>
        private MDataTable CreateAdjCellsWithSamePNTable()
        {
            MDataTable returnTable = new MDataTable("DTAdjSamePnCheck");
            returnTable.Columns.Add("city_id", typeof(int));
            returnTable.Columns.Add("relatedSector", typeof(string));
            returnTable.Columns.Add("lc_name", typeof(string));
            returnTable.Columns.Add("related_omc", typeof(string));
            returnTable.Columns.Add("related_bsc", typeof(string));
            returnTable.Columns.Add("related_bts", typeof(string));
            returnTable.Columns.Add("pn", typeof(int));
            returnTable.Columns.Add("longitude", typeof(double));
            returnTable.Columns.Add("latitude", typeof(double));

            returnTable.Columns.Add("tgtRelatedSector", typeof(string));
            returnTable.Columns.Add("tgt_lc_name", typeof(string));
            returnTable.Columns.Add("tgt_related_omc", typeof(string));
            returnTable.Columns.Add("tgt_related_bsc", typeof(string));
            returnTable.Columns.Add("tgt_related_bts", typeof(string));
            returnTable.Columns.Add("tgt_pn", typeof(int));
            returnTable.Columns.Add("is_extnbr", typeof(string));
            returnTable.Columns.Add("tgt_longitude", typeof(double));
            returnTable.Columns.Add("tgt_latitude", typeof(double));
            // Only Alcatel gets the adj_prior column. The same-PN SQL for that vendor must supply
            // it, and the SQL for other vendors must not.
            if (VendorID == (int)VendorType.Alcatel)//alcatel，加入先验
            {
                returnTable.Columns.Add("adj_prior", typeof(double));
            }
            returnTable.Columns.Add("distance", typeof(string));

            // 翻译表列名称
            returnTable.SetupCaptions();
            return returnTable;
        }

        /// <summary>
        /// Lists neighbour relations whose PN values are inconsistent, for the filter's cells or a
        /// whole city. Rows are copied as read, with no coordinate lookup.
        /// </summary>
        public MDataTable PNErrorCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp)
        {
            string tempTableName = string.Empty;

            // 创建临时表
            bool isEntireCity = NeiOptimizeBaseHelper.IsEntireCity(objFilter);
            if (!isEntireCity)
                tempTableName = SaveTempTableWithOids(objFilter);

            MDataTable returnTable = CreatePNErrorTable();
            try
            {
                // The city id is derived inside the try block here, so a conversion failure is
                // logged and not thrown to the caller.
                int? cityId = null;
                if (objFilter.CityID != null && objFilter.CityID.Length > 0)
                {
                    cityId = Convert.ToInt32(objFilter.CityID[0]);
                }
                string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);
                string sql = BuildCheckPNErrorSql(tempTableName, cityId, dateExpression, carrFreq, isEntireCity);

                JobProgressListener.ReportWorkProgress("正在查询邻区PN错误数据...");
                // The abort check comes after the progress message. An abort returns the empty
                // table, and the finally block then drops the temp table and formats that empty
                // table.
                if (JobProgressListener.CheckPauseAndAbort())
                    return returnTable;

                using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql))
                {
                double count = 0;

                var columns = GetColumnsFromDbDataReader(reader);

                JobProgressListener.ReportWorkProgress("正在读取结果数据...");
                while (reader.Read())
                {
                    count++;
                    if (JobProgressListener.CheckPauseAndAbort())
                        break;
                    DataRow row = returnTable.NewRow();
                    foreach (string str in columns)
                    {
                        row[str] = reader[str];
                    }
                    returnTable.Rows.Add(row);


                    if (count % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress("已经读取邻区PN错误结果数据 " + count);
                    }

                }
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
            finally
            {
                DropTempTable(tempTableName);
                // Unlike the same-PN check, formatting is applied even when no rows were read.
                returnTable = TablesManager.TableFormat(returnTable);
            }

            return returnTable;
        }

        /// <summary>
        /// PNErrorCheck layout: one PN for the source (pn1), two for the target (tgtPN1, tgtPN2),
        /// plus a source and target city id.
        /// </summary>
        private MDataTable CreatePNErrorTable()
        {
            MDataTable returnTable = new MDataTable("PNErrorCheck");
            returnTable.Columns.Add("cityID", typeof(int));
            returnTable.Columns.Add("relatedSector", typeof(string));
            returnTable.Columns.Add("lcName", typeof(string));
            returnTable.Columns.Add("relatedBsc", typeof(string));
            returnTable.Columns.Add("relatedBts", typeof(string));
            returnTable.Columns.Add("pn1", typeof(int));

            returnTable.Columns.Add("tgtCityID", typeof(int));
            returnTable.Columns.Add("tgtRelatedSector", typeof(string));
            returnTable.Columns.Add("tgtLcName", typeof(string));
            returnTable.Columns.Add("tgtRelatedBsc", typeof(string));
            returnTable.Columns.Add("tgtRelatedBts", typeof(string));

            returnTable.Columns.Add("is_extnbr", typeof(string));
            if (VendorID == (int)VendorType.Alcatel)//alcatel，加入先验
            {
                returnTable.Columns.Add("adj_prior", typeof(double));
            }
            returnTable.Columns.Add("tgtPN1", typeof(int));
            returnTable.Columns.Add("tgtPN2", typeof(int));

            // 翻译表列名称
            returnTable.SetupCaptions();
            return returnTable;
        }

        /// <summary>
        /// 查询同PN指定范围内的小区
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="timeStampString"></param>
        /// <param name="carrFreq">频点，为空时不限频点</param>
        /// <returns></returns>
        private string BuildCheckSamePnWithinFixedRadiusSql(int? cityId, string timeStampString, int? carrFreq)
        {
            // Lists every sector with a positive PN at the snapshot, with coordinates and the sid
            // and nid of its BTS. The ORDER BY on pn is required, because both radius checks
            // assume the rows of one PN arrive consecutively. Placeholders: {0} date, {1} city
            // filter, {2} carrier filter.
            string sql = @"
                select distinct a.oid relatedsector,
                       a.city_id,
                       a.lc_name,
                       a.related_omc,
                       a.related_bsc,
                       a.related_bts,
                       a.pn,
                       a.omc_sectorid,
                       a.longitude lon,
                       a.latitude lat,
                       b.sid,
                       b.nid
                  from ne_sector_c a
                 inner join necur_bts_c b on a.related_bts = b.oid
                 where a.time_stamp = {0} and a.pn is not null and a.pn > 0
                   {1} {2}
                 order by a.pn";

            string cityFilter = string.Empty;
            if (cityId.HasValue)
            {
                // With no city id the query spans every city in ne_sector_c.
                cityFilter = string.Format(" and a.city_id = {0}", cityId.Value);
            }
            string carrFreqFilter = string.Empty;
            if (carrFreq.HasValue)
            {
                // The carrier filter keeps only sectors that have a carrier on that frequency,
                // through a subquery on necur_carr_c.
                carrFreqFilter = string.Format(" and a.oid in (select related_sector from necur_carr_c where carr_freq = {0})", carrFreq.Value);
            }

            sql = string.Format(sql, timeStampString, cityFilter, carrFreqFilter);
            return sql;
        }

        /// <summary>
        /// 检查指定网元小区是否存在指定范围内的同PN小区
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="needCheckedOids"></param>
        /// <param name="timeStamp"></param>
        /// <param name="maxRadius"></param>
        /// <returns></returns>
        public MDataTable CheckSamePnInFixedRadius(int? cityId, IList<string> needCheckedOids, DateTime timeStamp, float maxRadius)
        {
            // Gives every OID in the list the same radius and delegates with formatting on. A
            // duplicate OID makes Dictionary.Add throw. An abort while building the dictionary
            // returns null, not an empty table.
            Dictionary<string, float> maxRadiusList = new Dictionary<string, float>(needCheckedOids.Count);
            foreach (string oid in needCheckedOids)
            {
                if (JobProgressListener.CheckPauseAndAbort())
                    return null;
                maxRadiusList.Add(oid, maxRadius);
            }
            return CheckSamePnInFixedRadius(cityId, timeStamp, maxRadiusList, true);
        }

        /// <summary>
        /// Finds pairs of sectors with the same PN that are closer than a per-sector radius.
        /// maxRadiusList maps each sector of interest to its own limit. CheckAdjDistance passes
        /// false for needFormat so it can look rows up by raw column names afterwards.
        /// </summary>
        public MDataTable CheckSamePnInFixedRadius(int? cityId, DateTime timeStamp, Dictionary<string, float> maxRadiusList, bool needFormat)
        {
            MDataTable returnTable = CreateSamePnInFixedRadiusResultTable();

            if (JobProgressListener.CheckPauseAndAbort())
                return returnTable;

            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);
            // No carrier frequency is passed, so every sector with a positive PN is read.
            string sql = BuildCheckSamePnWithinFixedRadiusSql(cityId, dateExpression, null);


            // 注意：查询结果时，必须按照PN值进行排序，这样方便于下面算法的执行。
            JobProgressListener.ReportWorkProgress("正在查询网元同PN数据...");
            DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql);
            // dt holds only the rows of the PN currently being read. It is cleared whenever the PN
            // changes, so each new row is compared only with earlier rows of the same PN.
            MDataTable dt = new MDataTable();
            dt.Columns.Add("city_id", typeof(int));
            dt.Columns.Add("relatedSector", typeof(string));
            dt.Columns.Add("lc_name", typeof(string));
            dt.Columns.Add("related_omc", typeof(string));
            dt.Columns.Add("related_bsc", typeof(string));
            dt.Columns.Add("related_bts", typeof(string));
            dt.Columns.Add("OMC_SECTORID", typeof(int));
            dt.Columns.Add("pn", typeof(int));
            dt.Columns.Add("lon", typeof(double));
            dt.Columns.Add("lat", typeof(double));
            dt.Columns.Add("sid", typeof(string));
            dt.Columns.Add("nid", typeof(string));

            if (JobProgressListener.CheckPauseAndAbort())
                return returnTable;

            double count = 0;
            // -1 differs from every PN the SQL can return, because the SQL keeps only pn > 0. The
            // first row therefore always starts a new group.
            int basePn = -1;
            JobProgressListener.ReportWorkProgress("正在读取并分析PN相同的小区数据...");
            var columns = GetColumnsFromDbDataReader(reader);
            while (reader.Read())
            {
                count++;
                if (JobProgressListener.CheckPauseAndAbort())
                    break;
                if (count % 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress(string.Format("已经分析小区数据{0}条", count));
                }

                int pn = 0;
                // A row whose PN does not parse is skipped and never joins a group.
                if (!int.TryParse(reader["pn"].ToString(), out pn))
                    continue;

                // Because the rows are sorted by PN, a change of value means the previous group is
                // complete and can be dropped. For example, after PNs 5, 5, 7 the two PN 5 rows
                // are cleared when the first PN 7 row arrives.
                if (basePn != pn)
                {
                    basePn = pn;
                    dt.Clear();
                }

                double lon = 0, lat = 0;
                // Rows with unparsable coordinates are skipped before they are added to dt. They
                // are never compared, not even as the earlier partner of a later row.
                if (!double.TryParse(reader["lon"].ToString(), out lon))
                    continue;
                if (!double.TryParse(reader["lat"].ToString(), out lat))
                    continue;

                DataRow master = dt.NewRow();
                foreach (string strFiledName in columns)
                {
                    master[strFiledName] = reader[strFiledName];
                }
                // Each row joins the group even when its sector is not one of interest, so later
                // rows of interest can still be compared with it. Only rows in maxRadiusList start
                // comparisons.
                dt.Rows.Add(master);

                // 如果maxRadiusList中不包含用户关注的网元，则继续下一条数据的分析。
                if (!maxRadiusList.ContainsKey(master["relatedSector"].ToString()))
                    continue;

                // 此处算法占用了大部分执行分析的时间。
                for (int i = 0; i < dt.Rows.Count - 1; i++)
                {
                    // Compares the new row (master, always the last row in dt) with each earlier
                    // row of the same PN. So a pair is reported only when the later-read sector of
                    // the two is in maxRadiusList.
                    if (JobProgressListener.CheckPauseAndAbort())
                        break;
                    DataRow rowTemp = dt.Rows[i];

                    //算距离
                    float dResult = GetDistance((double)rowTemp["lat"], (double)rowTemp["lon"], lat, lon);
                    // GetDistance函数出错时，返回-1，避免程序发生溢出错误，检查是否有出错情况
                    // 如果该值大于等于0，表明是正常的，如果为-1表明出错，不应该进行分析比较
                    if (dResult >= 0 && dResult < maxRadiusList[master["relatedSector"].ToString()])
                    {
                        // A pair is kept when the distance succeeded and is below the master's own
                        // radius. For example, with a radius of 3 and a distance of 2.5 the row is
                        // added with distance "2.50".
                        DataRow row = returnTable.NewRow();
                        row["city_id"] = master["city_id"];
                        row["relatedSector"] = master["relatedSector"];
                        row["lc_name"] = master["lc_name"];
                        row["nid"] = master["nid"];
                        row["sid"] = master["sid"];
                        row["related_omc"] = master["related_omc"];
                        row["related_bsc"] = master["related_bsc"];
                        row["related_bts"] = master["related_bts"];
                        // pn and tgt_pn are always equal here, because both rows come from the
                        // same PN group.
                        row["pn"] = pn;

                        row["tgtRelatedSector"] = rowTemp["relatedSector"];                        
                        row["tgt_lc_name"] = rowTemp["lc_name"];
                        row["tgtNid"] = rowTemp["nid"];
                        row["tgtSid"] = rowTemp["sid"];
                        row["tgt_related_omc"] = rowTemp["related_omc"];
                        row["tgt_related_bsc"] = rowTemp["related_bsc"];
                        row["tgt_related_bts"] = rowTemp["related_bts"];
                        row["tgt_pn"] = pn;

                        row["distance"] = dResult.ToString("0.00");

                        returnTable.Rows.Add(row);
                    }
                }
            }
            // The reader is closed only on this path. Both the normal end and a break on abort
            // reach it.
            reader.Close();
            if (needFormat)
                returnTable = TablesManager.TableFormat(returnTable);
            return returnTable;
        }

        /// <summary>
        /// Resolves the filter into sector OIDs through SectorData.FindSectors and then checks them
        /// all with one shared radius. An abort at either checkpoint returns null.
        /// </summary>
        public MDataTable CheckSamePnInFixedRadius(ObjFilter objFilter, DateTime timeStamp, float maxRadius)
        {
            int? cityId = null;
            if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                cityId = Convert.ToInt32(objFilter.CityID[0]);
            }

            if (JobProgressListener.CheckPauseAndAbort())
                return null;

            IList<string> needCheckedOids = new List<string>(100);
            JobProgressListener.ReportWorkProgress("正在收集用户选择的网元集合...");
            // A null sector table is tolerated and leaves the OID list empty. The radius check
            // then runs with an empty dictionary and reports no pairs.
            using (MDataTable sectors = SectorData.FindSectors(objFilter))
            { 
                if (sectors != null)
                {
                    foreach (DataRow row in sectors.Rows)
                    {
                        if (JobProgressListener.CheckPauseAndAbort())
                            break;
                        needCheckedOids.Add(row["oid"].ToString());
                    }
                }
            }
            if (JobProgressListener.CheckPauseAndAbort())
                return null;

            return CheckSamePnInFixedRadius(cityId, needCheckedOids, timeStamp, maxRadius);
        }


        /// <summary>
        /// 查询指定网元PN相同且距离雷达最大半径范围内的小区对
        /// </summary>
        /// <returns></returns>
        private MDataTable CreateSamePnInFixedRadiusResultTable()
        {
            MDataTable returnTable = new MDataTable("DTAdjSamePnCheckForNe");
            returnTable.Columns.Add("city_id", typeof(int));
            returnTable.Columns.Add("relatedSector", typeof(string));
            returnTable.Columns.Add("lc_name", typeof(string));
            returnTable.Columns.Add("sid", typeof(string));
            returnTable.Columns.Add("nid", typeof(string));
            returnTable.Columns.Add("related_omc", typeof(string));
            returnTable.Columns.Add("related_bsc", typeof(string));
            returnTable.Columns.Add("related_bts", typeof(string));
            returnTable.Columns.Add("pn", typeof(int));

            returnTable.Columns.Add("tgtRelatedSector", typeof(string));
            returnTable.Columns.Add("tgt_lc_name", typeof(string));
            returnTable.Columns.Add("tgtSid", typeof(string));
            returnTable.Columns.Add("tgtNid", typeof(string));
            returnTable.Columns.Add("tgt_related_omc", typeof(string));
            returnTable.Columns.Add("tgt_related_bsc", typeof(string));
            returnTable.Columns.Add("tgt_related_bts", typeof(string));
            returnTable.Columns.Add("tgt_pn", typeof(int));

            returnTable.Columns.Add("distance", typeof(string));


            // 翻译表列名称
            returnTable.SetupCaptions();
            return returnTable;
        }

        /// <summary>
        /// 查询指定网元PN欲相同且距离雷达最大半径范围内的小区对
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="carrFreq">频点，为空时不限频点</param>
        /// <param name="timeStamp"></param>
        /// <param name="maxRadius"></param>
        /// <param name="pnDeviation"></param>
        /// <returns></returns>
        public MDataTable CheckLikelyPnInFixedRadius(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, int pnDeviation)
        {
            // Finds pairs of sectors whose PNs differ by exactly pnDeviation (target PN = source
            // PN - pnDeviation) and that lie within maxRadius. Pairs are reported from the side of
            // each selected cell.
            MDataTable returnTable = CreateSamePnInFixedRadiusResultTable();

            int? cityId = null;
            if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                cityId = Convert.ToInt32(objFilter.CityID[0]);
            }
            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);
            // Unlike the same-PN check, the carrier frequency filter is passed on to the SQL here.
            string sql = BuildCheckSamePnWithinFixedRadiusSql(cityId, dateExpression, carrFreq);

            if (JobProgressListener.CheckPauseAndAbort())
                return returnTable;

            // needCheckedOids is a List, so each Contains call below scans it linearly.
            IList<string> needCheckedOids = new List<string>(100);
            JobProgressListener.ReportWorkProgress("正在收集用户选择的网元集合...");
            using (MDataTable sectors = SectorData.FindSectors(objFilter))
            {
                if (sectors != null)
                {
                    foreach (DataRow row in sectors.Rows)
                    {
                        if (JobProgressListener.CheckPauseAndAbort())
                            return returnTable;
                        needCheckedOids.Add(row["oid"].ToString());
                    }
                }
            }

            // 注意：查询结果时，必须按照PN值进行排序，这样方便于下面算法的执行。
            JobProgressListener.ReportWorkProgress("正在查询网元同PN数据...");
            DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql);

            // Unlike the same-PN check, dt is never cleared. Rows for all PNs stay in it, and
            // pnToRange records the row index span of each completed PN.
            MDataTable dt = new MDataTable();
            dt.Columns.Add("city_id", typeof(int));
            dt.Columns.Add("relatedSector", typeof(string));
            dt.Columns.Add("lc_name", typeof(string));
            dt.Columns.Add("related_omc", typeof(string));
            dt.Columns.Add("related_bsc", typeof(string));
            dt.Columns.Add("related_bts", typeof(string));
            dt.Columns.Add("OMC_SECTORID", typeof(int));
            dt.Columns.Add("pn", typeof(int));
            dt.Columns.Add("lon", typeof(double));
            dt.Columns.Add("lat", typeof(double));
            // sid and nid are typed int in this buffer. The values the reader returns must convert
            // to int, or the row copy throws.
            dt.Columns.Add("sid", typeof(int));
            dt.Columns.Add("nid", typeof(int));

            double count = 0;
            JobProgressListener.ReportWorkProgress("正在读取并分析PN相同的小区数据...");
            var columns = GetColumnsFromDbDataReader(reader);

            // curPnTableIndexLast and curPnTableIndex are the first and last dt indexes of the
            // partner PN group. -1 means there is no partner group for the current PN.
            int curPn = -1;
            int curPnTableIndex = -1;
            int curPnTableIndexLast = -1;
            // Maps a completed PN to its dt row span, stored as "start-end". For example, if PN 10
            // filled rows 0 to 2, its entry is "0-2".
            Dictionary<int, string> pnToRange = new Dictionary<int, string>(4);
            int curStartIndex = -1;
            while (reader.Read())
            {
                count++;
                if (JobProgressListener.CheckPauseAndAbort())
                    break;
                int pn = 0;
                if (!int.TryParse(reader["pn"].ToString(), out pn))
                    continue;

                // When a new PN starts, the range of the previous PN is recorded first. The new PN
                // starts at index dt.Rows.Count, because the row about to be added is its first.
                // The first PN read sets the start to 0.
                if (curPn != pn)
                {
                    if (curStartIndex >= 0)
                    {
                        // Dictionary.Add throws if a PN returns after another PN, so this relies
                        // on the ORDER BY pn in the SQL. A range is recorded only when the PN
                        // changes, so the last PN read never gets an entry.
                        pnToRange.Add(curPn, string.Format("{0}-{1}", curStartIndex, dt.Rows.Count - 1));
                        curStartIndex = dt.Rows.Count;//当前行属于新PN
                    }
                    else
                    {
                        curStartIndex = 0;
                    }
                    curPn = pn;

                    //取出偏置
                    if (pnToRange.ContainsKey(curPn - pnDeviation))
                    {
                        // Looks up the group at PN - pnDeviation. For example, with a deviation of
                        // 1 and PN 11, the entry "0-2" for PN 10 makes rows 0 to 2 the partners.
                        // With a deviation of 0 there is no match, because the current PN's range
                        // is recorded only after it ends.
                        string[] strs = pnToRange[curPn - pnDeviation].Split('-');
                        curPnTableIndexLast = int.Parse(strs[0]);
                        curPnTableIndex = int.Parse(strs[1]);
                    }
                    else
                    {
                        // With no partner group, rows of this PN are still buffered, but the
                        // comparison loop is skipped.
                        curPnTableIndexLast = curPnTableIndex = -1;
                    }
                }

                double lon = 0, lat = 0;
                // A row with bad coordinates is dropped after the PN bookkeeping has run. The
                // recorded ranges then count only rows that were actually added to dt.
                if (!double.TryParse(reader["lon"].ToString(), out lon))
                    continue;
                if (!double.TryParse(reader["lat"].ToString(), out lat))
                    continue;

                // 当read完成100次时，抛出读取数量当前进度
                if (count % 100 == 0)
                {
                    // Unlike the same-PN check, progress here counts only rows that get past the
                    // PN and coordinate parsing.
                    JobProgressListener.ReportWorkProgress("正在查询数据，己经完成 " + count);
                }

                DataRow master = dt.NewRow();
                foreach (string strFiledName in columns)
                {
                    master[strFiledName] = reader[strFiledName];
                }
                dt.Rows.Add(master);

                // 此处算法占用了大部分执行分析的时间。
                if (curPnTableIndex < 0)
                    continue;
                // Each row is compared with every row in the partner range, both ends included.
                // Pairs where neither sector was selected are skipped before the distance is
                // computed.
                for (int i = curPnTableIndexLast; i <= curPnTableIndex; i++)
                {
                    if (JobProgressListener.CheckPauseAndAbort())
                        break;
                    DataRow rowTemp = dt.Rows[i];

                    if (!(needCheckedOids.Contains(master["relatedSector"].ToString()) ||
                        needCheckedOids.Contains(rowTemp["relatedSector"].ToString())))
                        continue;
                    //算距离
                    float dResult = GetDistance((double)rowTemp["lat"], (double)rowTemp["lon"], lat, lon);
                    // A negative distance means GetDistance failed, and such a pair is never
                    // reported.
                    if (dResult >= 0 && dResult < maxRadius)
                    {
                        // Adds a row with the current (master) sector as the source, so tgt_pn is
                        // pn - pnDeviation.
                        if (needCheckedOids.Contains(master["relatedSector"].ToString()))
                        {
                            DataRow row = returnTable.NewRow();

                            row["city_id"] = master["city_id"];
                            row["relatedSector"] = master["relatedSector"];
                            row["lc_name"] = master["lc_name"];
                            row["related_omc"] = master["related_omc"];
                            row["related_bsc"] = master["related_bsc"];
                            row["related_bts"] = master["related_bts"];
                            row["sid"] = master["sid"];
                            row["nid"] = master["nid"];
                            row["pn"] = pn;

                            row["tgtRelatedSector"] = rowTemp["relatedSector"];
                            row["tgt_lc_name"] = rowTemp["lc_name"];
                            row["tgt_related_omc"] = rowTemp["related_omc"];
                            row["tgt_related_bsc"] = rowTemp["related_bsc"];
                            row["tgt_related_bts"] = rowTemp["related_bts"];
                            row["tgtsid"] = rowTemp["sid"];
                            row["tgtnid"] = rowTemp["nid"];
                            row["tgt_pn"] = pn - pnDeviation;
                            row["distance"] = dResult.ToString("0.00");

                            returnTable.Rows.Add(row);
                        }


                        //重复判断另一个小区
                        if (needCheckedOids.Contains(rowTemp["relatedSector"].ToString()))
                        {
                            // When the partner sector was selected too, the pair is added again
                            // from its side, with the PNs swapped. city_id is still taken from the
                            // master row. If both sectors were selected, two rows result.
                            DataRow row = returnTable.NewRow();
                            row["relatedSector"] = rowTemp["relatedSector"];
                            row["lc_name"] = rowTemp["lc_name"];
                            row["related_omc"] = rowTemp["related_omc"];
                            row["related_bsc"] = rowTemp["related_bsc"];
                            row["related_bts"] = rowTemp["related_bts"];
                            row["sid"] = rowTemp["sid"];
                            row["nid"] = rowTemp["nid"];
                            row["pn"] = pn - pnDeviation;

                            row["city_id"] = master["city_id"];
                            row["tgtRelatedSector"] = master["relatedSector"];
                            row["tgt_lc_name"] = master["lc_name"];
                            row["tgt_related_omc"] = master["related_omc"];
                            row["tgt_related_bsc"] = master["related_bsc"];
                            row["tgt_related_bts"] = master["related_bts"];
                            row["tgtsid"] = master["sid"];
                            row["tgtnid"] = master["nid"];
                            row["tgt_pn"] = pn;
                            row["distance"] = dResult.ToString("0.00");

                            returnTable.Rows.Add(row);
                        }
                    }
                }

            }
            // The reader is closed here after a normal end or an abort break. The table is
            // formatted unconditionally.
            reader.Close();
            returnTable = TablesManager.TableFormat(returnTable);
            return returnTable;
        }

        #region 站距核查

        /// <summary>
        /// 判断邻区站距是否正常
        /// </summary>
        /// <param name="mdtAdjCells">邻区关系表</param>
        /// <param name="maxRadius">最大距离</param>
        /// <returns></returns>
        protected MDataTable CheckAdjDistance(MDataTable mdtAdjCells, int? cityId, int? carrFreq, DateTime timeStamp, float maxRadius, float unusualAdjDistance)
        {
            // Checks each neighbour pair in mdtAdjCells against the sector cache, the distance
            // limits and nearer same-PN sectors, and writes a verdict into a new result column. It
            // returns null for a null or empty input, and it changes and returns the same table.
            if (mdtAdjCells == null || mdtAdjCells.Rows.Count == 0)
                return null;

            JobProgressListener.ReportWorkProgress("正在分析邻区站距...");
            // 增加NID，SID列
            DataColumn dtColumn = mdtAdjCells.Columns.Add("NID", typeof(string));
            // The SID, NID, tgtSID and tgtNID columns are moved to ordinals 6, 7, 17 and 18. The
            // input table must already have enough columns for those positions, or SetOrdinal
            // throws before any row is checked.
            dtColumn.SetOrdinal(6);
            dtColumn = mdtAdjCells.Columns.Add("SID", typeof(string));
            dtColumn.SetOrdinal(7);
            dtColumn = mdtAdjCells.Columns.Add("tgtNID", typeof(string));
            dtColumn.SetOrdinal(17);
            dtColumn = mdtAdjCells.Columns.Add("tgtSID", typeof(string));
            dtColumn.SetOrdinal(18);
            mdtAdjCells.Columns.Add("distance", typeof(string));
            mdtAdjCells.Columns.Add("result", typeof(string));

            bool unitIsMeter = VendorID != (int)VendorType.Alcatel;
            // Both thresholds are divided by 1000 before they are compared with GetSectorDistance.
            // For example, a maxRadius of 5000 becomes 5.
            maxRadius = maxRadius / 1000;
            unusualAdjDistance = unusualAdjDistance / 1000;

            
           
            // Collects sectors that pass every check, mapped to the distance of their first
            // passing neighbour. That distance becomes the search radius in the same-PN pass
            // below.
            Dictionary<string, float> unCheckedSectors = new Dictionary<string, float>(mdtAdjCells.Rows.Count);
            for (int i = 0; i < mdtAdjCells.Rows.Count; i++)
            {
                try
                {
                    if (JobProgressListener.CheckPauseAndAbort())
                        break;
                    if (i % 100 == 0)
                    {
                        // rate is formatted to a percent string before it reaches the {0:p}
                        // placeholder. The p format applies only to numbers, so the text appears
                        // as it was formatted.
                        float rate = (float)i / (float)mdtAdjCells.Rows.Count;
                        JobProgressListener.ReportWorkProgress(string.Format("邻区数据已经检查了{0:p}", rate.ToString("0.00%")));
                    }
                    DataRow row = mdtAdjCells.Rows[i];
                    // The input table must carry related_sector, tgt_related_sector, Pn and
                    // tgt_Pn, as returned by QueryAdjCells.
                    string relatedSector = row["related_sector"].ToString();
                    string tgtRelatedSector = row["tgt_related_sector"].ToString();

                    CSector cSector = null;
                    CSector tgtSector = null;

                    if (!string.IsNullOrEmpty(relatedSector))
                    {
                        cSector = CSector.GetById(relatedSector);
                    }
                    if (!string.IsNullOrEmpty(tgtRelatedSector))
                    {
                        tgtSector = CSector.GetById(tgtRelatedSector);
                    }

                    // A sector with no RelatedBts is treated the same as one missing from the
                    // cache. Its row gets a verdict and is skipped, and SID and NID stay empty.
                    if (cSector == null || string.IsNullOrEmpty(cSector.RelatedBts))
                    {
                        row["result"] = "源小区在基础数据表中不存在，无法核查。";
                        continue;
                    }
                    if (tgtSector == null || string.IsNullOrEmpty(tgtSector.RelatedBts))
                    {
                        row["result"] = "目标小区在基础数据表中不存在，无法核查。";
                        continue;
                    }
                    // BTS sid and nid are filled only after both sectors are known to exist.
                    CBts bts = CBts.GetById(cSector.RelatedBts);
                    if (bts != null)
                    {
                        row["SID"] = bts.Sid;
                        row["NID"] = bts.Nid;
                    }
                    
                    CBts tgtBts = CBts.GetById(tgtSector.RelatedBts);
                    if (tgtBts != null)
                    {
                        row["tgtSID"] = tgtBts.Sid;
                        row["tgtNID"] = tgtBts.Nid;
                    }
                    // 判断该小区关系PN跟现在的PN不一致的情况，说明网元的PN发生了变化，可能不正确。
                    if (cSector.Pn.ToString() != row["Pn"].ToString())
                    {
                        // The order of checks decides the single verdict: missing sectors, then PN
                        // mismatch, then the unusual-distance limit, then the maximum-distance
                        // limit. Each failure writes its own text and skips the rest.
                        row["result"] = "源小区数据与基础数据表不一致，无法核查。";
                        continue;
                    }
                    if (tgtSector.Pn.ToString() != row["tgt_Pn"].ToString())
                    {
                        row["result"] = "目标小区数据与基础数据表不一致，无法核查。";
                        continue;
                    }
                    // The distance is written before the limit checks, so rows rejected as too far
                    // still show their distance.
                    float dist = GetSectorDistance(cSector, tgtSector);
                    row["distance"] = dist.ToString("0.00");
                    // The unusual-distance check runs first. A distance above both limits is
                    // reported as an unusual distance, not as exceeding the maximum.
                    if (dist > unusualAdjDistance)
                    {
                        row["result"] = "当前小区距离异常，请核查经纬度。";
                        continue;
                    }
                    if (dist > maxRadius)
                    {
                        row["result"] = "超出最大距离。";
                        continue;
                    }

                    // A temporary marker. It is replaced in the second pass below, unless an abort
                    // returns the table first.
                    row["result"] = "needFurtherCheck";
                    // Only the first passing neighbour of a source sector sets its radius. Later
                    // pairs for the same source keep that distance.
                    if (!unCheckedSectors.ContainsKey(cSector.OID))
                    {
                        unCheckedSectors.Add(cSector.OID, dist);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one row is logged, and the loop moves on to the next row. That
                    // row keeps whatever columns were set before the failure.
                    LogHandle.Error(ex);
                    continue;
                }
            }

            // 如果进度被停止
            if (JobProgressListener.CheckPauseAndAbort())
                return mdtAdjCells;

            JobProgressListener.ReportWorkProgress("正在分析同PN最近小区...");
            // Searches for same-PN pairs where the source is a sector that passed and the distance
            // is below that sector's stored radius. With needFormat false, the column names
            // relatedSector and tgtRelatedSector stay as they are for the Select below.
            MDataTable samePnWithinFixedRadius = CheckSamePnInFixedRadius(cityId, timeStamp, unCheckedSectors, false);


            // Only rows that passed all the earlier checks get the second verdict.
            DataRow[] rows = mdtAdjCells.Select("result='needFurtherCheck'");
            foreach (DataRow row in rows)
            {
                if (JobProgressListener.CheckPauseAndAbort())
                    break;
                // With no same-PN pairs at all, every pending row is marked "正常".
                if (samePnWithinFixedRadius == null || samePnWithinFixedRadius.Rows.Count == 0)
                {
                    row["result"] = "正常";
                    continue;
                }

                string relatedSector = row["related_sector"].ToString();
                string tgtRelatedSector = row["tgt_related_sector"].ToString();


                // A row is flagged when the search returned a pair with the same source and target
                // OIDs. The OIDs are placed unescaped into the Select filter expression.
                DataRow[] rowsTemp = samePnWithinFixedRadius.Select(string.Format("relatedSector='{0}' and tgtRelatedSector='{1}'",
                    relatedSector,
                    tgtRelatedSector));
                if (rowsTemp.Length > 0)
                {
                    row["result"] = "存在更近的同PN小区，请检查邻区设置。";
                    continue;
                }
                row["result"] = "正常";
            }
            JobProgressListener.ReportWorkProgress("正在翻译列名称和关键字段");
            // The table name is set to DTADJ before SetupCaptions, so the DTADJ caption set is
            // applied.
            mdtAdjCells.TableName = "DTADJ";
            mdtAdjCells.SetupCaptions();

            if (JobProgressListener.CheckPauseAndAbort())
                return mdtAdjCells;

            // An abort at the checkpoint before this returns the table without this formatting
            // step.
            mdtAdjCells = TablesManager.TableFormat(mdtAdjCells);

            JobProgressListener.ReportWorkProgress("分析完成");

            return mdtAdjCells;
        }

        /// <summary>
        /// Resolves the neighbour list from the filter and then runs the table-based check. It
        /// writes carrFreq into the caller's ObjFilter. Any exception, including one from a null or
        /// empty CityID, is logged and turned into a null return.
        /// </summary>
        public MDataTable CheckAdjDistance(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, float unusualAdjDistance)
        {
            try
            {
                JobProgressListener.ReportWorkProgress("正在准备网元条件");
                objFilter.CarrFreq = carrFreq;
                MDataTable mdtAdjCells = QueryAdjCells(objFilter, timeStamp, null);

                if (JobProgressListener.CheckPauseAndAbort())
                    return null;

                int? cityId = null;
                // Only the first city id is used. The cityId then scopes the same-PN query in the
                // second pass.
                cityId = Convert.ToInt32(objFilter.CityID[0]);
                return CheckAdjDistance(mdtAdjCells, cityId, carrFreq, timeStamp, maxRadius, unusualAdjDistance);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
        }

        #endregion

        #region 查询邻区关系
        public MDataTable QueryAdjRelation(ObjFilter objFilter, NeiOptimizeCarrType carrType, DateTime timeStamp)
        {
            // Keeps the carrier-type filter and leaves the frequency open.
            return QueryAdjRelation(objFilter, timeStamp, carrType,null);
        }

        public MDataTable QueryAdjRelation(ObjFilter objFilter, DateTime timeStamp, int? carrFreq)
        {
            // Keeps the frequency filter and sets the carrier type to All.
            return QueryAdjRelation(objFilter, timeStamp, NeiOptimizeCarrType.All, carrFreq);
        }

        public MDataTable QueryAdjRelation(ObjFilter objFilter, DateTime timeStamp, NeiOptimizeCarrType carrType, int? carrFreq)
        {
            // Neighbour relations are queried through a NeiRelationCheck built for the same
            // vendor, service type and adjacency level. The listener is shared, so its progress
            // and abort state apply there too.
            NeiRelationCheck neiRelationCheck = NeiRelationCheck.CreateInstance(this.VendorID, this.ServiceType, this.AdjLevel);
            neiRelationCheck.JobProgressListener = this.JobProgressListener;
            return neiRelationCheck.QueryAdjRelation(objFilter, timeStamp, carrType, carrFreq);
        }

        /// <summary>
        /// 查询跨厂家邻区
        /// </summary>
        /// <param name="sectorOid">源小区Oid</param>
        /// <returns></returns>
        public MDataTable QueryAdjRelationWithCrossVendor(string sectorOid, int? carrFreq, DateTime timeStamp)
        {
            // The short overload always includes neighbours from other vendors.
            return QueryAdjRelationWithCrossVendor(sectorOid, carrFreq, timeStamp, true);
        }

        public MDataTable QueryAdjRelationWithCrossVendor(string sectorOid, int? carrFreq, DateTime timeStamp, bool needCrossVendor)
        {
            NeiRelationCheck neiRelationCheck = NeiRelationCheck.CreateInstance(this.VendorID, this.ServiceType, this.AdjLevel);
            neiRelationCheck.JobProgressListener = this.JobProgressListener;
            // The whole query, cross-vendor handling included, is done by NeiRelationCheck. This
            // class only sets it up.
            return neiRelationCheck.QueryAdjRelationWithCrossVendor(sectorOid, carrFreq, timeStamp, needCrossVendor);
        }
        #endregion 查询邻区关系

        #region 邻区管理

        #region 删除邻区
        public MDataTable QueryAdjCells(string[] cellOids, DateTime timeStamp, int? carrFreq, NeiOptimizeCarrType carrType)
        {
            // The adjacency level id comes from the configured AdjLevel. The external-neighbour
            // filter is left open.
            return QueryAdjCells(cellOids, timeStamp, carrFreq, null, NeiOptimizeBaseHelper.GetAdjLevelId(this.AdjLevel), carrType);
        }

        /// <summary>
        /// 根据小区OID查询邻区
        /// </summary>
        /// <param name="cellOids"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        public MDataTable QueryAdjCells(string[] cellOids, DateTime timeStamp, int? carrFreq)
        {
            // Starts a chain of overloads that adds one default at a time: isExternalAdj null,
            // levelId null, then carrier type SameCarr.
            return QueryAdjCells(cellOids, timeStamp, carrFreq, null);
        }

        /// <summary>
        /// 根据指定小区查询邻区
        /// </summary>
        /// <param name="cellOids"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <param name="isExternalAdj"></param>
        /// <returns></returns>
        public MDataTable QueryAdjCells(string[] cellOids, DateTime timeStamp, int? carrFreq, bool? isExternalAdj)
        {
            return QueryAdjCells(cellOids, timeStamp, carrFreq, isExternalAdj, null);

        }

        /// <summary>
        /// 根据指定网元查询邻区（多厂家时，根据adj_level参数确定是载波级邻区还是站点级邻区）
        /// </summary>
        /// <param name="cellOids"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <param name="isExternalAdj"></param>
        /// <param name="levelId"></param>
        /// <returns></returns>
        public MDataTable QueryAdjCells(string[] cellOids, DateTime timeStamp, int? carrFreq, bool? isExternalAdj, string levelId, NeiOptimizeCarrType carrType)
        {
            // Wraps the cell OIDs and frequency in a fresh ObjFilter, so the filter-based query
            // handles every caller.
            ObjFilter filter = new ObjFilter();
            filter.CellOid = cellOids;
            filter.CarrFreq = carrFreq;
            return QueryAdjCells(filter, timeStamp, isExternalAdj, levelId, carrType);
            
        }

        /// <summary>
        /// 根据指定网元查询邻区（多厂家时，根据adj_level参数确定是载波级邻区还是站点级邻区）
        /// </summary>
        /// <param name="cellOids"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <param name="isExternalAdj"></param>
        /// <param name="levelId"></param>
        /// <returns></returns>
        public MDataTable QueryAdjCells(string[] cellOids, DateTime timeStamp, int? carrFreq, bool? isExternalAdj, string levelId)
        {
            // When the caller gives no carrier type, SameCarr is the default.
            return QueryAdjCells(cellOids, timeStamp, carrFreq, isExternalAdj, levelId, NeiOptimizeCarrType.SameCarr);
        }

        public MDataTable QueryAdjCells(ObjFilter filter, DateTime timeStamp, bool? isExternalAdj, NeiOptimizeCarrType carrType)
        {
            // Public entry with a carrier type. It takes the level id from the configured
            // AdjLevel.
            return QueryAdjCells(filter, timeStamp, isExternalAdj, NeiOptimizeBaseHelper.GetAdjLevelId(this.AdjLevel), carrType);
        }

        public MDataTable QueryAdjCells(ObjFilter filter, DateTime timeStamp, bool? isExternalAdj)
        {
            // Defaults to the configured AdjLevel and to SameCarr through the protected overload.
            return QueryAdjCells(filter, timeStamp, isExternalAdj, NeiOptimizeBaseHelper.GetAdjLevelId(this.AdjLevel));
        }

        public MDataTable QueryAdjCellsByTargetNe(ObjFilter filter, DateTime timeStamp, bool? isExternalAdj)
        {
            // A null levelId is passed to the target-based builder. The builder decides what null
            // means.
            return QueryAdjCellsByTargetNe(filter, timeStamp, isExternalAdj, null);
        }

        protected MDataTable QueryAdjCells(ObjFilter filter, DateTime timeStamp, bool? isExternalAdj, string levelId)
        {
            return QueryAdjCells(filter, timeStamp, isExternalAdj, levelId, NeiOptimizeCarrType.SameCarr);
        }

        /// <summary>
        /// Runs the vendor's neighbour query for the BTS, sector and carrier OIDs in the filter and
        /// returns the raw table. Errors are logged at debug level, and the table may be empty or
        /// half filled.
        /// </summary>
        protected MDataTable QueryAdjCells(ObjFilter filter, DateTime timeStamp, bool? isExternalAdj, string levelId, NeiOptimizeCarrType carrType)
        {
            MDataTable returnTable = new MDataTable();

            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);
            // Each OID list gets its own NeJoinOrIn. All three are prepared before the SQL is
            // built and cleaned up together in the finally block.
            NeJoinOrIn btsJoinOrIn = new NeJoinOrIn(filter.BtsOid);
            btsJoinOrIn.JobProgressListener = JobProgressListener;
            btsJoinOrIn.Prepare();

            NeJoinOrIn sectorJoinOrIn = new NeJoinOrIn(filter.SectorOid);
            sectorJoinOrIn.JobProgressListener = JobProgressListener;
            sectorJoinOrIn.Prepare();

            NeJoinOrIn carrJoinOrIn = new NeJoinOrIn(filter.CarrOid);
            carrJoinOrIn.JobProgressListener = JobProgressListener;
            carrJoinOrIn.Prepare();


            try
            {
                string sql = BuildQueryAdjCellsSql(filter, btsJoinOrIn, sectorJoinOrIn, carrJoinOrIn, dateExpression, isExternalAdj, levelId, carrType);

                JobProgressListener.ReportWorkProgress("正在获取邻区列表... ...");

                RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
                database.JobProgressListener = JobProgressListener;
                // FillDataTable fills the table directly. The SQL's column names become the
                // table's column names, with no fixed layout in between.
                database.FillDataTable(returnTable, sql);
                JobProgressListener.ReportWorkProgress("邻区获取成功... ...");
            }
            catch (Exception ex)
            {
                LogHandle.Debug(ex);
            }
            finally
            {
                btsJoinOrIn.Cleanup();
                sectorJoinOrIn.Cleanup();
                carrJoinOrIn.Cleanup();
            }

            return returnTable;
        }

        /// <summary>
        /// Same as QueryAdjCells, but the three OID lists go into temp tables. All three tables are
        /// dropped in the finally block, even after a failure.
        /// </summary>
        protected MDataTable QueryAdjCellsByTargetNe(ObjFilter filter, DateTime timeStamp, bool? isExternalAdj, string levelId)
        {
            MDataTable returnTable = new MDataTable();

            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);

            string tmpBtsTableName = SaveTempTableWithOids(filter.BtsOid);
            string tmpSectorTableName = SaveTempTableWithOids(filter.SectorOid);
            string tmpCarrOidTableName = SaveTempTableWithOids(filter.CarrOid);

            try
            {
                string sql = BuildQueryAdjCellsSqlByTargetNe(filter, tmpBtsTableName, tmpSectorTableName, tmpCarrOidTableName, dateExpression,
                    isExternalAdj, levelId);

                JobProgressListener.ReportWorkProgress("正在获取邻区列表... ...");

                RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
                database.JobProgressListener = JobProgressListener;
                database.FillDataTable(returnTable, sql);
                JobProgressListener.ReportWorkProgress("邻区获取成功... ...");
            }
            catch (Exception ex)
            {
                LogHandle.Debug(ex);
            }
            finally
            {
                DropTempTable(tmpBtsTableName);
                DropTempTable(tmpSectorTableName);
                DropTempTable(tmpCarrOidTableName);
            }

            return returnTable;
        }

        /// <summary>
        /// Looks up the PN-increment parameter id for the current vendor. ServiceType 1 selects the
        /// DO configuration, and any other value selects 1X. It returns the trimmed ItemValue of
        /// the first entry whose ItemText equals the vendor id, or an empty string when none
        /// matches.
        /// </summary>
        protected string GetPN_INCParaId()
        {
            string modName = "CheckingPN_INC_1X";
            if (ServiceType == 1)
            {
                modName = "CheckingPN_INC_DO";
            }

            IList<ModCommCfgData> commCfgDataList = ModCommCfgData.GetPlatParaAttrDefList(modName);

            foreach (ModCommCfgData data in commCfgDataList)
            {
                if (data.ItemText.Trim() == VendorID.ToString())
                {
                    return data.ItemValue.Trim();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the PN increment values for the given cells, or for the whole city when cellOids
        /// is null or empty. An abort before any work returns null. Query errors give an empty
        /// table.
        /// </summary>
        public MDataTable GetPN_INC(int cityId, string[] cellOids, DateTime timeStamp)
        {
            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);

            string tempTableName = string.Empty;

            if (JobProgressListener.CheckPauseAndAbort())
                return null;
            bool isEntireCity = false;
            // A non-empty list is saved to a temp table, which the finally block drops.
            if (cellOids != null && cellOids.Length > 0)
            {
                tempTableName = SaveTempTableWithOids(cellOids);
            }
            else
            {
                isEntireCity = true;
            }

            JobProgressListener.ReportWorkProgress("正在查询 PN偏置增量... ...");
            string sql = BuildQueryPn_IncSql(tempTableName, dateExpression, cityId, isEntireCity);

            MDataTable returnTable = new MDataTable();
            try
            {
                RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
                database.JobProgressListener = JobProgressListener;
                database.FillDataTable(returnTable, sql);

                JobProgressListener.ReportWorkProgress("数据查询完成。");
            }
            catch (Exception ex)
            {
                LogHandle.Debug(ex);
            }
            finally
            {
                // 删除临时保存网元OID的表
                DropTempTable(tempTableName);
            }

            return returnTable;
        }

        /// <summary>
        /// Checks PN increments for the given cells, or for the whole city when the list is empty.
        /// The result gets the DTAdjSamePnCheck captions.
        /// </summary>
        public MDataTable CheckPN_INC(int cityId, string[] cellOids, DateTime timeStamp)
        {
            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);

            string tempTableName = string.Empty;

            bool isEntireCity = false;
            if (cellOids != null && cellOids.Length > 0)
            {
                tempTableName = SaveTempTableWithOids(cellOids);
            }
            else
            {
                isEntireCity = true;
            }

            JobProgressListener.ReportWorkProgress("正在核查PN偏置增量... ...");

            MDataTable returnTable = new MDataTable();
            try
            {
                string sql = BuildCheckPn_IncSql(tempTableName, dateExpression, cityId, isEntireCity);

                RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
                database.JobProgressListener = JobProgressListener;
                database.FillDataTable(returnTable, sql);

                JobProgressListener.ReportWorkProgress("数据核查获取成功... ...");

                // Captions are set only after a successful fill. A failed query returns an
                // uncaptioned empty table.
                returnTable.SetupCaptions("DTAdjSamePnCheck");

            }
            catch (Exception ex)
            {
                LogHandle.Debug(ex);
            }
            finally
            {
                // 删除临时保存网元OID的表
                DropTempTable(tempTableName);
            }

            return returnTable;
        }

        /// <summary>
        /// Returns the PN increment for one sector, or null when the query fails, returns no rows,
        /// or returns a first cell that is not an integer.
        /// </summary>
        public int? Query_PN_INC_BySectorOid(string oid, DateTime timeStamp)
        {
            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);

            string strsql = GetQuery_PN_INC_Sql(oid, dateExpression);

            try
            {
                RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
                database.JobProgressListener = JobProgressListener;
                DataTable dt = new DataTable();
                database.FillDataTable(dt, strsql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    int value = 0;
                    // Only the first column of the first row is read. Any other rows or columns
                    // are ignored.
                    if (int.TryParse(dt.Rows[0][0].ToString(), out value))
                    {
                        return value;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }

            return null;
        }

        /// <summary>
        /// Layout for the self-neighbour check. Non-Alcatel vendors get carrier-level oid and
        /// tgtOid columns, and Alcatel gets adj_prior. The relatedSector and tgtRelatedSector names
        /// let AdjCellsWithSamePN_FillDataRowWithLatLon fill the coordinates.
        /// </summary>
        private MDataTable CreateCheckAdjCellsWithSameOidTable()
        {
            MDataTable returnTable = new MDataTable("DTADJ");
            returnTable.Columns.Add("city_id", typeof(int));
            if (VendorID != (int)VendorType.Alcatel)
                returnTable.Columns.Add("oid", typeof(string));
            returnTable.Columns.Add("relatedSector", typeof(string));
            returnTable.Columns.Add("lc_name", typeof(string));
            returnTable.Columns.Add("related_omc", typeof(string));
            returnTable.Columns.Add("related_bsc", typeof(string));
            returnTable.Columns.Add("related_bts", typeof(string));
            returnTable.Columns.Add("pn", typeof(int));
            returnTable.Columns.Add("longitude", typeof(double));
            returnTable.Columns.Add("latitude", typeof(double));

            if (VendorID != (int)VendorType.Alcatel)
                returnTable.Columns.Add("tgtOid", typeof(string));
            returnTable.Columns.Add("tgtRelatedSector", typeof(string));
            returnTable.Columns.Add("tgt_lc_name", typeof(string));
            returnTable.Columns.Add("tgt_related_omc", typeof(string));
            returnTable.Columns.Add("tgt_related_bsc", typeof(string));
            returnTable.Columns.Add("tgt_related_bts", typeof(string));
            returnTable.Columns.Add("tgt_pn", typeof(int));
            returnTable.Columns.Add("is_extnbr", typeof(string));
            returnTable.Columns.Add("tgt_longitude", typeof(double));
            returnTable.Columns.Add("tgt_latitude", typeof(double));
            if (VendorID == (int)VendorType.Alcatel)//alcatel，加入先验
            {
                returnTable.Columns.Add("adj_prior", typeof(double));
            }
            returnTable.Columns.Add("distance", typeof(string));

            // 翻译表列名称
            returnTable.SetupCaptions();
            return returnTable;
        }

        /// <summary>
        /// 检查指定小区邻区是否存在自身邻区
        /// </summary>
        /// <param name="cellOids"></param>
        /// <returns></returns>
        public MDataTable CheckAdjCellsWithSameOid(string[] cellOids, int cityId, DateTime timeStamp)
        {
            // 创建临时表
            string tempTableName = string.Empty;

            // Here an empty cell list is what selects the whole city. No ObjFilter is involved.
            bool isEntireCity = (cellOids == null || cellOids.Length == 0);
            if (!isEntireCity)
                tempTableName = SaveTempTableWithOids(cellOids);

            MDataTable returnTable = CreateCheckAdjCellsWithSameOidTable();
            try
            {
                string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);
                string sql = BuildCheckSameOidSql(tempTableName, cityId, dateExpression, isEntireCity);

                JobProgressListener.ReportWorkProgress("正在进行自身邻区核查...");
                using (DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql))
                {
                double count = 0;

                var columns = GetColumnsFromDbDataReader(reader);

                JobProgressListener.ReportWorkProgress("正在读取结果数据...");
                while (reader.Read())
                {
                    count++;

                    if (JobProgressListener.CheckPauseAndAbort())
                        break;

                    DataRow row = returnTable.NewRow();
                    foreach (string str in columns)
                    {
                        row[str] = reader[str];
                    }
                    returnTable.Rows.Add(row);

                    // Reuses the two-block filler, so each row gets coordinates for both sectors
                    // and the distance between them.
                    AdjCellsWithSamePN_FillDataRowWithLatLon(row);

                    if (count % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress("已经读取自身邻区核查结果数据 " + count);
                    }
                }
                }
            }
            catch (Exception ex)
            {
                LogHandle.Debug(ex);
            }
            finally
            {

                DropTempTable(tempTableName);
                // As in the same-PN check, only a non-empty result is formatted.
                if (returnTable.Rows.Count > 0)
                    returnTable = TablesManager.TableFormat(returnTable);
            }

            return returnTable;
        }

        /// <summary>
        /// Marks each relation in dtSource as important or not, using mod_para_imp_adj. The middle
        /// temp table is deleted whether or not the query succeeds.
        /// </summary>
        public MDataTable QueryIsImportantAdjCell(DataTable dtSource)
        {

            string middleTempTable = string.Empty;
            MDataTable returnTable = new MDataTable();
            string sql = CreateIsImportantAdjCellSql(dtSource, out middleTempTable);
            try
            {
                RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
                database.JobProgressListener = JobProgressListener;
                database.FillDataTable(returnTable, sql);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(middleTempTable);
            }

            return returnTable;
        }

        /// <summary>
        /// Streaming variant. The caller gets the open reader together with the temp table name,
        /// and must close the reader and delete that table. This method does not delete it.
        /// </summary>
        public DbDataReader QueryIsImportantAdjCell(DataTable dtSource, out string middleTempTable)
        {
            JobProgressListener.ReportWorkProgress("正在将当前邻区关系主键存储到临时表");

            string sql = CreateIsImportantAdjCellSql(dtSource, out middleTempTable);

            JobProgressListener.ReportWorkProgress("正在查询是否重要邻区数据");
            return AdoNetHelper.Instance.GetDataReader(sql);
        }

        private string CreateIsImportantAdjCellSql(DataTable dtSource, out string middleTempTable)
        {
            JobProgressListener.ReportWorkProgress("正在将当前邻区关系主键存储到临时表");
            // dtSource is saved to a temp table that must carry city_id, oid and tgt_oid, which
            // the join below uses.
            middleTempTable = AdoNetHelper.Instance.SaveMiddleTempTable(dtSource);

            // The left join keeps every source row. is_imp_adj is '是' when a matching
            // important-neighbour entry exists, and '否' otherwise.
            string sql = @"select a.*, case when b.oid is null then '否' else '是' end is_imp_adj from {0} a
                               left outer join Mod_Para_Imp_Adj b 
                                    on a.city_id = b.city_id and a.oid = b.oid and a.tgt_oid = b.tgt_oid 
                               order by a.oid,a.tgt_oid";
            sql = string.Format(sql, middleTempTable);
            return sql;
        }

        /// <summary>
        /// Sums the configured handover counter fields for each (oid, tgt_oid) pair in the
        /// performance table over the given time span. It returns null when there is no performance
        /// table, when the field configuration is missing, or on abort.
        /// </summary>
        public MDataTable QuerySwitchTimesOnPair(int cityId, string tmpTable,
    AlysTime time)
        {
            // An empty performance table name is logged as an error and ends the query before any
            // configuration is read.
            string perfTableName = GetPerfTableName().Trim();
            if (perfTableName.Length == 0)
            {
                LogHandle.Error(string.Format("没有找到切换次数所在的性能表：vendorId={0} service_type={1}", VendorID, ServiceType));
                return null;
            }

            if (JobProgressListener.CheckPauseAndAbort())
                return null;

            JobProgressListener.ReportWorkProgress("正在获取切换次数字段配置信息...");
            ModCommCfgData fieldConfigData = GetSwitchTimesFieldConfig();
            if (JobProgressListener.CheckPauseAndAbort())
                return null;

            if (fieldConfigData == null)
            {
                LogHandle.Error(string.Format("切换尝试次数字段配置信息无法再ModCommCfgData中找到：vendorId={0} service_type={1}",
                    VendorID, ServiceType));
                return null;
            }

            JobProgressListener.ReportWorkProgress("正在生成查询切换次数使用的SQL...");
            Dictionary<string, string> fieldCaptions = new Dictionary<string, string>();
            string sql = CreateSwitchTimesOnPairSql(cityId, tmpTable, time, perfTableName, fieldConfigData, fieldCaptions);
            JobProgressListener.ReportWorkProgress("正在查询切换次数...");

            if (JobProgressListener.CheckPauseAndAbort())
                return null;

            // The fieldCaptions filled by the SQL builder are handed on, so the summed columns get
            // their configured captions.
            return GetSwitchTimesByExeSql(sql, fieldCaptions);
        }

        public MDataTable QuerySwitchTimesOnPair(int cityId, DataTable joinTableData,
    AlysTime time)
        {
            if (JobProgressListener.CheckPauseAndAbort())
                return null;
            // The pair list is saved to a middle temp table first. The finally block deletes it
            // even when the query throws, and that exception is logged and returned as null.
            string middleTempTable = AdoNetHelper.Instance.SaveMiddleTempTable(joinTableData);
           
            try
            {
                return QuerySwitchTimesOnPair(cityId, middleTempTable, time);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(middleTempTable);
            }
        }

        /// <summary>
        /// Builds the grouped SQL that sums handover counters per pair. Each item in ItemValue has
        /// the form field|alias|caption, separated by commas. For example, "ho_att|att|attempts"
        /// adds ",sum(&lt;isnull&gt;(a.ho_att,0)) as att" and maps att to "attempts" in
        /// fieldCaptions.
        /// </summary>
        private string CreateSwitchTimesOnPairSql(int cityId, string tmpTable,
            AlysTime time, string perfTableName, ModCommCfgData fieldConfigData,
            Dictionary<string, string> fieldCaptions)
        {
            StringBuilder fromSB = new StringBuilder(300);
            fromSB.AppendFormat("{0} a", perfTableName);
            StringBuilder whereSB = new StringBuilder(300);
            // A non-empty tmpTable restricts the sums to the pairs it holds, through an implicit
            // join on oid and tgt_oid.
            if (tmpTable.Length > 0)
            {
                fromSB.AppendFormat(",{0} b ", tmpTable);
                whereSB.Append(" where a.oid = b.oid and a.tgt_oid = b.tgt_oid ");
            }
            whereSB.AppendFormat(" and a.city_id={0}", cityId);

            // When the time span has hours, the hour column a.s_hour also filters. Otherwise only
            // a.start_time is used.
            if (time.Hours != null && time.Hours.Length > 0)
                whereSB.AppendFormat(" and {0}", time.GetTimeWhere("a.s_hour", "a.start_time", "a.start_time"));
            else
                whereSB.AppendFormat(" and {0}", time.GetTimeWhereWithoutHour("a.start_time", "a.start_time"));

            StringBuilder sqlSB = new StringBuilder(500);
            sqlSB.Append("select a.oid, a.tgt_oid");
            string[] fieldInfos = fieldConfigData.ItemValue.Split(',');
            string[] fieldInfo;
            foreach (string valueStr in fieldInfos)
            {
                // Each item must have at least three |-separated parts, or indexing throws. A
                // repeated alias makes fieldCaptions.Add throw.
                fieldInfo = valueStr.Split('|');
                // 增加对分析字段的NVL处理
                sqlSB.AppendFormat(",sum({2}(a.{0},0)) as {1} ", fieldInfo[0], fieldInfo[1],
                    AdoNetHelper.Instance.GetIsNull());
                fieldCaptions.Add(fieldInfo[1], fieldInfo[2]);
            }
            sqlSB.AppendFormat(" from {0} ", fromSB);
            sqlSB.Append(whereSB);
            sqlSB.Append(" group by a.oid, a.tgt_oid order by a.oid, a.tgt_oid");
            return sqlSB.ToString();
        }


        /// <summary>
        /// Sector-level counterpart of QuerySwitchTimesOnPair. The vendor subclass builds the SQL,
        /// and it can also filter by carrier frequency.
        /// </summary>
        public MDataTable QueryAllSwitchTimesOnSector(int cityId, string tmpTable,
                AlysTime switchTimesTimespan, int? carrFreq)
        {
            string perfTableName = GetPerfTableName().Trim();
            if (perfTableName.Length == 0)
            {
                LogHandle.Error(string.Format("没有找到切换次数所在的性能表：vendorId={0} service_type={1}", VendorID, ServiceType));
                return null;
            }

            if (JobProgressListener.CheckPauseAndAbort())
                return null;

            JobProgressListener.ReportWorkProgress("正在获取切换次数字段配置信息...");
            ModCommCfgData fieldConfigData = GetSwitchTimesFieldConfig();
            if (fieldConfigData == null)
            {
                LogHandle.Error(string.Format("切换尝试次数字段配置信息无法再ModCommCfgData中找到：vendorId={0} service_type={1}",
                    VendorID, ServiceType));
                return null;
            }
            if (JobProgressListener.CheckPauseAndAbort())
                return null;

            JobProgressListener.ReportWorkProgress("正在生成查询切换次数使用的SQL...");
            Dictionary<string, string> fieldCaptions = new Dictionary<string, string>();
            string sql = CreateSwitchTimesOnSectorSql(cityId, tmpTable, switchTimesTimespan, perfTableName,
                fieldConfigData, fieldCaptions, carrFreq);
            JobProgressListener.ReportWorkProgress("正在查询切换次数...");
            if (JobProgressListener.CheckPauseAndAbort())
                return null;

            return GetSwitchTimesByExeSql(sql, fieldCaptions);
        }

        public MDataTable QueryAllSwitchTimesOnSector(int cityId, DataTable joinTableData,
                AlysTime switchTimesTimespan, int? carrFreq)
        {
            // Temp table made from an arbitrary DataTable. It is deleted in the finally block, and
            // failures are logged and returned as null.
            string middleTempTable = AdoNetHelper.Instance.SaveMiddleTempTable(joinTableData);
            try
            {
                return QueryAllSwitchTimesOnSector(cityId, middleTempTable, switchTimesTimespan, carrFreq);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(middleTempTable);
            }
        }

        public MDataTable QueryAllSwitchTimesOnSector(int cityId, string[] cellOids,
                AlysTime switchTimesTimespan, int? carrFreq)
        {
            // Saves the cell OID list to a temp table and deletes it with DeleteMiddleTempTable in
            // the finally block.
            string middleTempTable = SaveTempTableWithOids(cellOids);
            try
            {
                return QueryAllSwitchTimesOnSector(cityId, middleTempTable, switchTimesTimespan, carrFreq);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(middleTempTable);
            }
        }

        /// <summary>
        /// 执行SQL，并格式化查询结果
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="fieldCaptions"></param>
        /// <returns></returns>
        protected MDataTable GetSwitchTimesByExeSql(string sql, Dictionary<string, string> fieldCaptions)
        {
            // Runs the switch-times SQL and captions the result. A result with no columns is
            // returned untouched.
            MDataTable returnTable = new MDataTable();

            RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
            database.JobProgressListener = JobProgressListener;
            database.FillDataTable(returnTable, sql);
            if (returnTable.Columns.Count > 0)
            {
                // DTADJ captions are applied first, then the per-field captions override them for
                // the summed columns.
                returnTable.SetupCaptions("DTADJ");
                foreach (KeyValuePair<string, string> kv in fieldCaptions)
                {
                    returnTable.Columns[kv.Key].Caption = kv.Value;
                }

                //中兴厂商需要增加小区+邻小区 总切换尝试次数汇总,在数据库中不支持行转列
                if (VendorID == (int)VendorType.TORTAVIA)
                {
                    // For TORTAVIA, a total column is appended after the query, because the
                    // database cannot pivot the per-field sums.
                    DataColumn dc = returnTable.Columns.Add("switch_times", typeof(System.Int32));
                    dc.Caption = "切换请求次数";
                    foreach (DataRow dr in returnTable.Rows)
                    {
                        int totalTimes = 0;
                        // Every column except the new total is summed. A cell that does not parse
                        // as an int adds 0, so text columns such as the oids add nothing unless
                        // they hold numbers.
                        for (int i = 0; i < returnTable.Columns.Count - 1; i++)
                        {
                            int columnTemp = 0;
                            int.TryParse(dr[i].ToString(), out columnTemp);
                            totalTimes += columnTemp;
                        }
                        dr["switch_times"] = totalTimes;
                    }
                }

                // TORTAVIA results are returned unformatted, and every other vendor's result goes
                // through TableFormat.
                if (VendorID != (int)VendorType.TORTAVIA)
                {
                    returnTable = TablesManager.TableFormat(returnTable);
                }
            }
            return returnTable;
        }

        /// <summary>
        /// 获取当前网管性能表中，用于查询切换次数的字段的配置信息
        /// </summary>
        /// <returns></returns>
        public ModCommCfgData GetSwitchTimesFieldConfig()
        {
            // The configuration name is SwitchTimes_1X for the 1X service type and SwitchTimes_DO
            // for any other value.
            string modName = "SwitchTimes_";
            if (ServiceType == (int)ServiceType_CDMA.TYPE_1X)
            {
                modName += "1X";
            }
            else
            {
                modName += "DO";
            }
            IList<ModCommCfgData> commCfgDataList = ModCommCfgData.GetPlatParaAttrDefList(modName);
            // A missing configuration group is logged and thrown. A group with no entry for this
            // vendor returns null instead, and the callers check for that.
            if (commCfgDataList == null || commCfgDataList.Count == 0)
            {
                string msg = "当前省份mod_common_cfgdata中没有配置有关邻区切换次数查询的字段，mod_name like 'SwitchTimes_%'";
                LogHandle.Error(msg);
                throw new Exception(msg);
            }
            foreach (ModCommCfgData data in commCfgDataList)
            {
                // ItemText holds a vendor id as text, and the trimmed value is compared with
                // VendorID.
                if (data.ItemText.Trim() == VendorID.ToString())
                {
                    return data;
                }
            }
            return null;
        }
        #endregion 删除邻区

        #region 增加邻区

        /// <summary>
        /// 在小区邻区基础关系参数表中查询面积范围内需要增加的邻区关系
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="objFilter"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        public MDataTable QueryImpCellLostInAdjList(int cityId, ObjFilter objFilter, int? carrFreq)
        {
            // Finds important neighbour relations from mod_para_imp_adj for the filter's cells
            // that are missing from the vendor's parameter table in yesterday's snapshot. The
            // snapshot date is always the day before today, not a caller-supplied date.
            string timeStampString =
                AdoNetHelper.Instance.GetDateExpression(DateTime.Today.AddDays(-1));

            string carrFreqFilter = string.Empty;
            // The carrier filter applies only to vendors other than Alcatel.
            if (carrFreq.HasValue && VendorID != (int)VendorType.Alcatel)
            {
                carrFreqFilter = string.Format(" and a.carr_freq = {0}", carrFreq.Value);
            }

            // For non-Alcatel vendors, rows are matched to the filter through related_sector. For
            // Alcatel they are matched through oid.
            string joinField = "oid";
            if (VendorID != (int)VendorType.Alcatel)
            {
                joinField = "related_sector";
            }

            
            string paraTableName = GetParaTableName();

            // For HW, GetParaTableName returns a comma-separated list, and the first entry is the
            // table checked here.
            if (VendorID == (int)VendorType.HW)
                paraTableName = paraTableName.Split(',')[0];

            // Anti-join: important relations whose source matches the temp table, with no row for
            // the same oid and tgt_oid in the parameter table at that snapshot and city (b.oid is
            // null).
            string sql = @"
select a.*
	from (select a.*
					from mod_para_imp_adj a
				 inner join {4} c on a.{5} = c.oid) a
	left outer join {0} b on a.oid = b.oid
		and a.tgt_oid = b.tgt_oid
		and b.time_stamp = {1}
		and b.city_id = {2}
 where a.city_id = {2} {3}
	 and b.oid is null";

            // The temp table is created before the try block and deleted in the finally block. A
            // query exception is not caught here and propagates to the caller.
            string tmpName = SaveTempTableWithOids(objFilter);
            sql = string.Format(sql, paraTableName, timeStampString, cityId, carrFreqFilter, tmpName, joinField);
            JobProgressListener.ReportWorkProgress("正在查询... ...");
            MDataTable returnTable = new MDataTable();
            try
            {
                RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
                database.JobProgressListener = JobProgressListener;
                database.FillDataTable(returnTable, sql);
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpName);
            }
            return returnTable;
        }
        #endregion 增加邻区

        /// <summary>
        /// 查询厂家间边界邻区
        /// </summary>
        /// <param name="objFilter"></param>
        /// <returns></returns>
        public MDataTable QueryBorderCellsOfVendor(ObjFilter objFilter, DateTime timeStamp, int? carrFreq)
        {
            // Returns the vendor-border neighbour relations for the filter's cells or for a whole
            // city, with NeiCheckResult captions. It returns null on any failure.
            int? cityId = null;
            if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                cityId = Convert.ToInt32(objFilter.CityID[0]);
            }

            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);

            // 创建临时表
            string tempTableName = string.Empty;
            bool isEntireCity = NeiOptimizeBaseHelper.IsEntireCity(objFilter);
            if (!isEntireCity)
                tempTableName = SaveTempTableWithOids(objFilter);

            try
            {
                // The SQL is built inside the try block, so builder errors are also logged and
                // returned as null. The temp table is still dropped.
                string sql = BuildSql_AdjBordersOnVendor(tempTableName, cityId, dateExpression, carrFreq, isEntireCity);

                JobProgressListener.ReportWorkProgress("正在查询邻区关系数据...");

                MDataTable returnTable = new MDataTable();

                RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
                database.JobProgressListener = JobProgressListener;
                database.FillDataTable(returnTable, sql);
                returnTable.TableName = "NeiCheckResult";
                returnTable.SetupCaptions();

                return returnTable;
            }
            catch (Exception ex)
            {
                LogHandle.Debug(ex);
                return null;
            }
            finally
            {
                DropTempTable(tempTableName);
            }
        }

        

        /// <summary>
        /// Same flow as QueryBorderCellsOfVendor, but uses the SQL from BuildAdjCarrBordersSql, so
        /// it lists relations whose source and target carriers are on different frequencies.
        /// </summary>
        public MDataTable QueryAdjCarrBorders(ObjFilter objFilter, DateTime timeStamp, int? carrFreq)
        {
            int? cityId = null;
            if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                cityId = Convert.ToInt32(objFilter.CityID[0]);
            }

            string dateExpression = AdoNetHelper.Instance.GetDateExpression(timeStamp);

            // 创建临时表
            string tempTableName = string.Empty;
            bool isEntireCity = NeiOptimizeBaseHelper.IsEntireCity(objFilter);
            if (!isEntireCity)
                tempTableName = SaveTempTableWithOids(objFilter);

            try
            {
                string sql = BuildAdjCarrBordersSql(tempTableName, cityId, dateExpression, carrFreq, isEntireCity);

                JobProgressListener.ReportWorkProgress("正在查询邻区关系数据...");

                MDataTable returnTable = new MDataTable();

                RNOP.UIDS.DAL.IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<RNOP.UIDS.DAL.IDatabase>();
                database.JobProgressListener = JobProgressListener;
                database.FillDataTable(returnTable, sql);
                returnTable.TableName = "NeiCheckResult";
                returnTable.SetupCaptions();

                return returnTable;
            }
            catch (Exception ex)
            {
                LogHandle.Debug(ex);
                return null;
            }
            finally
            {
                DropTempTable(tempTableName);
            }
        }

        /// <summary>
        /// Builds the SQL for neighbour relations whose carrier frequency differs from the
        /// target's. Both frequencies must be positive, so rows with a missing or zero frequency
        /// are left out. The temp-table join is added only when a cell selection exists.
        /// </summary>
        protected string BuildAdjCarrBordersSql(string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool isEntireCity)
        {
            string tempTableStr = string.Empty;
            if (!isEntireCity)
                tempTableStr = string.Format("inner join {0} c on a.related_sector = c.oid", tempTableName);
            string cityFilter = string.Empty;
            if (cityId.HasValue)
            {
                cityFilter = string.Format("and a.city_id = {0}", cityId.Value);
            }
            string carrFreqFilter = string.Empty;
            if (carrFreq.HasValue)
            {
                carrFreqFilter = string.Format("and a.carr_freq = {0}", carrFreq.Value);
            }

            // Placeholders: {0} parameter table, {1} date, {2} city filter, {3} temp-table join,
            // {4} carrier filter. DISTINCT removes duplicate rows caused by the join.
            string sql = @"
                select distinct a.oid,
                       a.related_sector_lcname lcName,
                       a.related_sector relatedSector,
                       a.related_bsc relatedBsc,
                       a.related_bts relatedBts,
                       a.sector_id sectorNo,
                       a.carr_freq carrFreq,
                       a.pn,
                       a.adj_no adjNo
                  from {0} a
                  {3}
                 where a.time_stamp = {1} 
                    {2} {4} and a.carr_freq>0 and a.tgt_carr_freq>0 and a.carr_freq <> a.tgt_carr_freq
                ";

            // The parameter table comes from GetParaTableName with the key "L00607". For HW, the
            // second entry of the comma-separated list is used.
            string paraTableName = GetParaTableName("L00607");
            if (VendorID == (int)VendorType.HW)
                paraTableName = paraTableName.Split(',')[1];

            sql = string.Format(sql, paraTableName, timeStampString, cityFilter, tempTableStr, carrFreqFilter);
            return sql;
        }
        #endregion 邻区管理
    }
}
