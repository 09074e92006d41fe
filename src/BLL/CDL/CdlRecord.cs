/*
 * Builds and runs queries against the CDL call-record tables and returns the rows as MDataTable
 * objects. Public Query overloads assemble a CdlQueryColumns select list and a CdlQueryCondition
 * filter, hand them to CdlQuerySqlBuilder for either one city or every city CdlTableCityMapping
 * reports, and pass the generated SQL to one of three private runners. The runners differ only in
 * how progress is passed to the database. Many overloads only build columns and conditions and
 * then delegate to a narrower overload. The CFC overloads also write the chosen network elements
 * into a temporary table, join the query on it, and delete it again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CDMA.BLL;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Utils.Background;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    public class CdlRecord
    {
        /// <summary>
        /// Column names of the CDL record table; the same strings serve as select-list entries and
        /// as condition keys, so changing one changes both the generated SQL and any caller that
        /// reads the result column by this name.
        /// </summary>
        public const string CallStartTime = "call_start_time";
        public const string CallingNumber = "calling_number";
        public const string CalledNumber = "called_number";
        public const string CurNumber = "cur_subscriber_number";
        public const string ServiceType = "service_type";
        public const string CallType = "call_type";
        public const string CallLength = "call_len";
        public const string CFC = "cfc";
        public const string TimeStamp = "time_stamp";
        public const string HourNumber = "s_hour";
        public const string FiveMinutesPeriod = "s_5min";

        /// <summary>
        /// City and network-element keys; OmcOid and the Init*Oid columns are the join targets
        /// picked for the temporary element table in the CFC queries.
        /// </summary>
        public const string CityId = "city_id";
        public const string OmcOid = "omc_oid";
        public const string InitBscOid = "init_bsc_oid";
        public const string LastBscOid = "last_bsc_oid";
        public const string InitSiteOid = "init_site_oid";
        public const string LastSiteOid = "last_site_oid";
        public const string InitSectorOid = "init_sector_oid";
        public const string LastSectorOid = "last_sector_oid";

        /// <summary>
        /// Carrier and pilot values at call start and end; InitCarrierFreq is the column the CFC
        /// queries filter on when a carrier frequency is given.
        /// </summary>
        public const string InitCarrierFreq = "init_carr_freq";
        public const string LastCarrierFreq = "last_carr_freq";
        public const string LastPilotStr = "last_pilot_str";
        public const string InitPilotStr = "init_pilot_str";
        public const string InitPilotOnewayDelay = "init_pilot_oneway_delay";
        public const string PilotStr = "pilot_str";
        public const string PilotOnewayDelay = "pilot_oneway_delay";

        /// <summary>
        /// The CFC queries compare this column with the hash code of a non-ALL EntryTypes value.
        /// </summary>
        public const string GenerateType = "generate_type";

        public const string Lon = "lon";
        public const string Lat = "lat";
        public const string InitLon = "init_lon";
        public const string InitLat = "init_lat";
        public const string LastLon = "last_lon";
        public const string LastLat = "last_lat";
        public const string GridCol = "grid_col";
        public const string GirdRow = "grid_row";

        public const string LastCarrId = "last_carr_id";
        public const string InitCarrId = "init_carr_id";
        public const string LastCarrOid = "last_carr_oid";
        public const string InitCarrOid = "init_carr_oid";

        public const string VendorId = "vendor_id";
        public const string VersionId = "version_id";

        /// <summary>
        /// Fixed select list for the 1X CFC queries: time keys, network-element oids, start carrier
        /// frequency, call start and length, service type and the CFC value.
        /// </summary>
        public static readonly string[] CfcQueryColumns = { TimeStamp, HourNumber, FiveMinutesPeriod, OmcOid, InitBscOid, InitSiteOid, InitSectorOid, InitCarrierFreq, CallStartTime, CallLength, ServiceType, CFC };
        /// <summary>
        /// Same list without ServiceType, used by the EvDO CFC overload, which also never filters
        /// on service type.
        /// </summary>
        public static readonly string[] CfcQueryEvDoColumns = { TimeStamp, HourNumber, FiveMinutesPeriod, OmcOid, InitBscOid, InitSiteOid, InitSectorOid, InitCarrierFreq, CallStartTime, CallLength, CFC };

        /// <summary>
        /// Runs SQL with no progress reporting. The CreateDataTable delegate is assigned on the
        /// located database object before execution so it builds MDataTable instances, and a null
        /// result is replaced by an empty MDataTable, so callers never receive null.
        /// </summary>
        private static MDataTable DoQuerySync(string sql)
        {
            IDatabase idatabase = ServiceLocator.GetInstance<IDatabase>();
            idatabase.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);
            System.Data.DataTable table = idatabase.ExecuteDataTable(sql);
            MDataTable table2 = (table != null) ? MDataTable.CopyFrom(table) : new MDataTable();

            return table2;
        }

        /// <summary>
        /// Same as DoQuerySync but passes a progress wrapper to the database call; a null wrapper
        /// is replaced by a new BackgroundProcessWrapper, so any overload that reaches this runner
        /// may pass null.
        /// </summary>
        private static MDataTable DoQueryAsync(string sql, IBackgroundProcessWrapper bgProcess)
        {
            if (bgProcess == null)
                bgProcess = new BackgroundProcessWrapper();

            IDatabase idatabase = ServiceLocator.GetInstance<IDatabase>();
            idatabase.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);
            System.Data.DataTable table = idatabase.ExecuteDataTable(sql, bgProcess);
            MDataTable table2 = (table != null) ? MDataTable.CopyFrom(table) : new MDataTable();

            return table2;
        }

        /// <summary>
        /// Variant that reports through a job progress listener; the listener is passed on as
        /// given, with no null substitution.
        /// </summary>
        private static MDataTable DoQueryAsync(string query, Ralvitor.RNOP.Common.Jobs.IJobProgressListener listener)
        {
            IDatabase idatabase = ServiceLocator.GetInstance<IDatabase>();
            idatabase.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);
            System.Data.DataTable table = idatabase.ExecuteDataTable(query, listener);
            MDataTable table2 = (table != null) ? MDataTable.CopyFrom(table) : new MDataTable();

            return table2;
        }

        /// <summary>
        /// Queries all cities returned by CdlTableCityMapping.GetAvailableCityIds in one statement;
        /// the SQL is also written to the debug output.
        /// </summary>
        public static MDataTable Query(CdlQueryColumns columns, CdlQueryCondition condition)
        {
            IList<int> cityIds = CdlTableCityMapping.GetAvailableCityIds();
            string sql = new CdlQuerySqlBuilder(cityIds, columns, condition).ToString();
            Debug.WriteLine(sql);

            MDataTable table = DoQuerySync(sql);
            return table;
        }

        /// <summary>
        /// Multi-city query as above, run with progress reporting.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, CdlQueryColumns columns, CdlQueryCondition condition)
        {
            IList<int> cityIds = CdlTableCityMapping.GetAvailableCityIds();
            string sql = new CdlQuerySqlBuilder(cityIds, columns, condition).ToString();
            Debug.WriteLine(sql);

            MDataTable table = DoQueryAsync(sql, bgProcess);
            return table;
        }

        /// <summary>
        /// Passes oidTableName, the fixed column name oid and joinOnField to AddOidJoinTable before
        /// the SQL is generated, so the join is part of the multi-city statement.
        /// </summary>
        public static MDataTable Query(CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField)
        {
            IList<int> cityIds = CdlTableCityMapping.GetAvailableCityIds();
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityIds, columns, condition);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField);
            string sql = builder.ToString();
            Debug.WriteLine(sql);

            MDataTable table = DoQuerySync(sql);
            return table;
        }

        /// <summary>
        /// Single-city query with progress; a null wrapper is replaced here before the runner is
        /// called.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int cityId, CdlQueryColumns columns, CdlQueryCondition condition)
        {
            if (bgProcess == null)
                bgProcess = new BackgroundProcessWrapper();

            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            string sql = builder.ToString();
            Debug.WriteLine(sql);

            MDataTable table = DoQueryAsync(sql, bgProcess);
            return table;
        }

        /// <summary>
        /// Single-city query reporting through a job listener instead of a background wrapper.
        /// </summary>
        public static MDataTable Query(Ralvitor.RNOP.Common.Jobs.IJobProgressListener listener, int cityId, CdlQueryColumns columns, CdlQueryCondition condition)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            string sql = builder.ToString();
            Debug.WriteLine(sql);

            MDataTable table = DoQueryAsync(sql, listener);
            return table;
        }

        /// <summary>
        /// orderbySql is appended verbatim after the generated statement, as " order by  " followed
        /// by the text, so it must be a complete ordering expression such as "call_start_time
        /// desc".
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int cityId, string orderbySql, CdlQueryColumns columns, CdlQueryCondition condition)
        {
            if (bgProcess == null)
                bgProcess = new BackgroundProcessWrapper();

            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            string sql = builder.ToString();
            sql = sql + " order by  " + orderbySql;
            Debug.WriteLine(sql);

            MDataTable table = DoQueryAsync(sql, bgProcess);
            return table;
        }

        /// <summary>
        /// Single-city query without progress reporting.
        /// </summary>
        public static MDataTable Query(int cityId, CdlQueryColumns columns, CdlQueryCondition condition)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            string sql = builder.ToString();
            Debug.WriteLine(sql);

            MDataTable table = DoQuerySync(sql);
            return table;
        }

        /// <summary>
        /// Single-city query with an oid join; bgProcess may be null because DoQueryAsync
        /// substitutes a wrapper.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField); 
            string sql = builder.ToString();
            Debug.WriteLine(sql);

            MDataTable table = DoQueryAsync(sql, bgProcess);
            return table;
        }

        /// <summary>
        /// Combines the oid join with the raw order-by suffix; the suffix is added after the
        /// builder output, so it follows the join in the statement.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int cityId, string orderbySql, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField);
            string sql = builder.ToString();
            sql = sql + " order by  " + orderbySql;
            Debug.WriteLine(sql);

            MDataTable table = DoQueryAsync(sql, bgProcess);
            return table;
        }

        /// <summary>
        /// Passes joinOnCounterId as a fourth argument to AddOidJoinTable; how it shapes the join
        /// is decided by the builder.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField, string joinOnCounterId)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField, joinOnCounterId);
            string sql = builder.ToString();
            Debug.WriteLine(sql);

            MDataTable table = DoQueryAsync(sql, bgProcess);
            return table;
        }

        /// <summary>
        /// Builds columns from counter ids and a condition from the analysis time plus filters,
        /// then queries all available cities with progress.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int vendorId, int versionId, string[] selectedCounters, AlysTime alysTime, CdlQueryFilter[] filters)
        {
            IList<int> cityIds = CdlTableCityMapping.GetAvailableCityIds();
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId);
            columns.AddByCounterIds(selectedCounters);
            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId);
            condition.AddAlysTime(alysTime);
            condition.Add(filters);
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityIds, columns, condition);
            string sql = builder.ToString();
            Debug.WriteLine(sql);
            MDataTable table = DoQueryAsync(sql, bgProcess);

            return table;
        }

        /// <summary>
        /// Single-city counterpart that also hands serviceType to both the column and condition
        /// constructors before delegating.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int cityId, int vendorId, int versionId, string[] selectedCounters, AlysTime alysTime, CdlQueryFilter[] filters, ServiceTypes serviceType)
        {
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId, serviceType);
            columns.AddByCounterIds(selectedCounters);
            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, serviceType);
            condition.AddAlysTime(alysTime);
            condition.Add(filters);

            return Query(bgProcess, cityId, columns, condition);
        }

        /// <summary>
        /// Restricts the rows to one subscriber by adding an equality on cur_subscriber_number
        /// before the caller's filters are added.
        /// </summary>
        public static MDataTable QueryForCallingUser(IBackgroundProcessWrapper bgProcess, int cityId, int vendorId, int versionId, ICollection<string> selectedCounters, AlysTime alysTime, string userNumber, CdlQueryFilter[] filters, ServiceTypes serviceType)
        {
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId, serviceType);
            columns.AddByCounterIds(selectedCounters);
            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, serviceType);
            condition.AddAlysTime(alysTime);
            condition.Add(CurNumber, userNumber);
            condition.Add(filters);

            return Query(bgProcess, cityId, columns, condition);
        }

        /// <summary>
        /// Restricts the rows to a set of subscriber numbers through an in-set expression; the
        /// collection is copied into an array first because AddInSetExpression is called with an
        /// array. Unlike the single-number overload, null filters are skipped here.
        /// </summary>
        public static MDataTable QueryForCallingUser(IBackgroundProcessWrapper bgProcess, int cityId, int vendorId, int versionId, ICollection<string> selectedCounters, AlysTime alysTime, ICollection<string> userNumbers, CdlQueryFilter[] filters, ServiceTypes serviceType)
        {
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId, serviceType);
            columns.AddByCounterIds(selectedCounters);
            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, serviceType);
            condition.AddAlysTime(alysTime);
            string[] userNos = new string[userNumbers.Count];  
            userNumbers.CopyTo(userNos, 0);
            condition.AddInSetExpression<string>(CurNumber, userNos);
            if (filters != null)
                condition.Add(filters);

            return Query(bgProcess, cityId, columns, condition);
        }

        /// <summary>
        /// Multi-city query for a condition the caller built; only the column list is built here.
        /// </summary>
        public static MDataTable Query(int vendorId, int versionId, string[] selectedCounters, CdlQueryCondition condition)
        {
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId);
            columns.AddByCounterIds(selectedCounters);
            MDataTable table = Query(columns, condition);
            return table;
        }

        /// <summary>
        /// Builds the condition from time and filters and passes it to the overload above.
        /// </summary>
        public static MDataTable Query(int vendorId, int versionId, string[] selectedCounters, AlysTime alysTime, CdlQueryFilter[] filters)
        {
            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId);
            condition.AddAlysTime(alysTime);
            condition.Add(filters);

            return Query(vendorId, versionId, selectedCounters, condition);
        }

        /// <summary>
        /// CFC query for 1X records restricted to the given network elements. Only the first
        /// element is inspected to choose the join column: OMC, BSC, BTS or sector objects map
        /// directly, otherwise its string form is looked up by id in that same order, so every
        /// element is joined on the column chosen for the first.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int cityId, int vendorId, int versionId, object[] neElements, AlysTime alysTime, BusinessTypes serviceType, int? carrFreq, EntryTypes entryType, int[] cfcValues)
        { 
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId);
            columns.AddCommonFields(CdlRecord.CfcQueryColumns);

            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId);
            condition.AddAlysTime(alysTime);

            string tempTableName = "";

            // An empty neElements array throws here, before any temporary table exists.
            object ne = neElements[0];
            string moiOid = null;
            if (ne is COmc)
            {
                moiOid = CdlRecord.OmcOid;
            }
            else if (ne is CBsc)
            {
                moiOid = CdlRecord.InitBscOid;
            }
            else if (ne is CBts)
            {
                moiOid = CdlRecord.InitSiteOid;
            }
            else if (ne is CSector)
            {
                moiOid = CdlRecord.InitSectorOid;
            }
            else if (COmc.GetById(ne.ToString()) != null)
            {
                moiOid = CdlRecord.OmcOid;
            }
            else if (CBsc.GetById(ne.ToString()) != null)
            {
                moiOid = CdlRecord.InitBscOid;
            }
            else if (CBts.GetById(ne.ToString()) != null)
            {
                moiOid = CdlRecord.InitSiteOid;
            }
            else if (CSector.GetById(ne.ToString()) != null)
            {
                moiOid = CdlRecord.InitSectorOid;
            }

            // Each element becomes one row of a single oid column, which is then saved as a
            // temporary table keyed on oid.
            MDataTable neTable = new MDataTable();
            neTable.Columns.Add("oid");

            for (int i = 0; i < neElements.Length; i++)
            {
                neTable.Rows.Add(neElements[i]);
            }

            tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(neTable, new string[] { "oid" });

            try
            {
                // ALL adds no service-type filter and any other value is compared as its hash
                // code; the same rule applies to EntryTypes against generate_type.
                if (serviceType != BusinessTypes.ALL)
                    condition.Add(CdlRecord.ServiceType, serviceType.GetHashCode());
                if (carrFreq != null)
                    condition.Add(CdlRecord.InitCarrierFreq, carrFreq);
                if (entryType != EntryTypes.ALL)
                    condition.Add(CdlRecord.GenerateType, entryType.GetHashCode());

                MDataTable table;
                // Without a temp table name the query runs unjoined, so no element restriction
                // applies.
                if (tempTableName.Trim() == string.Empty)
                    table = Query(bgProcess, cityId, columns, condition);
                else
                    table = Query(bgProcess, cityId, columns, condition, tempTableName, moiOid);
                // The fixed table name and SetupCaptions are applied before the result is
                // returned.
                table.TableName = "DTCFCQuery";
                table.SetupCaptions();

                return table;
            }
            finally
            {
                // Runs whether the query succeeds or throws, so the temporary table does not
                // outlive the call.
                AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
            }
        }

        /// <summary>
        /// Variant taking several service types, with a progress message at each stage and errors
        /// logged and rethrown wrapped in an exception marked 1X. bgProcess must not be null here
        /// because progress is reported on it directly.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int cityId, int vendorId, int versionId, object[] neElements, AlysTime alysTime, BusinessTypes[] serviceType, int? carrFreq, EntryTypes entryType, int[] cfcValues)
        {
            string tempTableName = "";
            try
            {
                // Each ReportWorkProgress call names the stage about to run: condition setup,
                // temporary table setup, query start and temporary table removal.
                bgProcess.ReportWorkProgress("初始化查询条件");
                CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId);
                columns.AddCommonFields(CdlRecord.CfcQueryColumns);

                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId);
                condition.AddAlysTime(alysTime);

                // Inside the try, an empty neElements array is logged and wrapped like any other
                // failure.
                object ne = neElements[0];
                string moiOid = null;
                if (ne is COmc)
                {
                    moiOid = CdlRecord.OmcOid;
                }
                else if (ne is CBsc)
                {
                    moiOid = CdlRecord.InitBscOid;
                }
                else if (ne is CBts)
                {
                    moiOid = CdlRecord.InitSiteOid;
                }
                else if (ne is CSector)
                {
                    moiOid = CdlRecord.InitSectorOid;
                }
                else if (COmc.GetById(ne.ToString()) != null)
                {
                    moiOid = CdlRecord.OmcOid;
                }
                else if (CBsc.GetById(ne.ToString()) != null)
                {
                    moiOid = CdlRecord.InitBscOid;
                }
                else if (CBts.GetById(ne.ToString()) != null)
                {
                    moiOid = CdlRecord.InitSiteOid;
                }
                else if (CSector.GetById(ne.ToString()) != null)
                {
                    moiOid = CdlRecord.InitSectorOid;
                }

                MDataTable neTable = new MDataTable();
                neTable.Columns.Add("oid");

                for (int i = 0; i < neElements.Length; i++)
                {
                    neTable.Rows.Add(neElements[i]);
                }

                bgProcess.ReportWorkProgress("初始化临时表");
                tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(neTable, new string[] { "oid" });

                // One service type: ALL means no filter, any other value an equality. Any other
                // count, zero included, becomes an in-set expression over all given values, so ALL
                // inside a longer array is passed as a value. Example: {ALL} adds nothing, while
                // {A, B} adds service_type in (A, B).
                if (serviceType.Length == 1)
                {
                    if (serviceType[0] != BusinessTypes.ALL)
                        condition.Add(CdlRecord.ServiceType, serviceType[0].GetHashCode());
                }
                else
                {
                    condition.AddInSetExpression<BusinessTypes>(CdlRecord.ServiceType, serviceType);
                }

                if (carrFreq != null)
                    condition.Add(CdlRecord.InitCarrierFreq, carrFreq);
                if (entryType != EntryTypes.ALL)
                    condition.Add(CdlRecord.GenerateType, entryType.GetHashCode());

                bgProcess.ReportWorkProgress("准备开始查询");

                MDataTable table;
                if (tempTableName.Trim() == string.Empty)
                    table = Query(bgProcess, cityId, columns, condition);
                else
                    table = Query(bgProcess, cityId, columns, condition, tempTableName, moiOid);

                table.TableName = "DTCFCQuery";
                table.SetupCaptions();

                return table;
            }
            catch (Exception ex)
            {
                // The original exception is logged and kept as the inner exception of the one
                // thrown.
                LogHandle.Info(ex);

                throw new Exception("CFC自定义查询错误(1X)", ex);
            }
            finally
            {
                bgProcess.ReportWorkProgress("删除临时表");
                AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
            }
        }

        /// <summary>
        /// EvDO CFC query: uses the EvDO column list and condition, never filters on service type,
        /// and otherwise follows the same element join, filtering, logging and cleanup as the 1X
        /// variants.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int cityId, int vendorId, int versionId, object[] neElements, AlysTime alysTime, int? carrFreq, EntryTypes entryType, int[] cfcValues)
        {
            string tempTableName = "";
            try
            {
                bgProcess.ReportWorkProgress("初始化查询条件");

                CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId, ServiceTypes.EvDO);
                columns.AddCommonFields(CdlRecord.CfcQueryEvDoColumns);

                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, ServiceTypes.EvDO);
                condition.AddAlysTime(alysTime);

                object ne = neElements[0];
                string moiOid = null;
                if (ne is COmc)
                {
                    moiOid = CdlRecord.OmcOid;
                }
                else if (ne is CBsc)
                {
                    moiOid = CdlRecord.InitBscOid;
                }
                else if (ne is CBts)
                {
                    moiOid = CdlRecord.InitSiteOid;
                }
                else if (ne is CSector)
                {
                    moiOid = CdlRecord.InitSectorOid;
                }
                else if (COmc.GetById(ne.ToString()) != null)
                {
                    moiOid = CdlRecord.OmcOid;
                }
                else if (CBsc.GetById(ne.ToString()) != null)
                {
                    moiOid = CdlRecord.InitBscOid;
                }
                else if (CBts.GetById(ne.ToString()) != null)
                {
                    moiOid = CdlRecord.InitSiteOid;
                }
                else if (CSector.GetById(ne.ToString()) != null)
                {
                    moiOid = CdlRecord.InitSectorOid;
                }

                MDataTable neTable = new MDataTable();
                neTable.Columns.Add("oid");

                for (int i = 0; i < neElements.Length; i++)
                {
                    neTable.Rows.Add(neElements[i]);
                }

                bgProcess.ReportWorkProgress("初始化临时表");
                tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(neTable, new string[] { "oid" });

                if (carrFreq != null)
                    condition.Add(CdlRecord.InitCarrierFreq, carrFreq);
                if (entryType != EntryTypes.ALL)
                    condition.Add(CdlRecord.GenerateType, entryType.GetHashCode());

                bgProcess.ReportWorkProgress("准备开始查询");

                MDataTable table;
                if (tempTableName.Trim() == string.Empty)
                    table = Query(bgProcess, cityId, columns, condition);
                else
                    table = Query(bgProcess, cityId, columns, condition, tempTableName, moiOid);
                table.TableName = "DTCFCQuery";
                table.SetupCaptions();

                return table;
            }
            catch (Exception ex)
            {
                LogHandle.Info(ex);
                // The message marks the EvDo path, separating its failures from those of the 1X
                // variant.
                throw new Exception("CFC自定义查询错误(EvDo)", ex);
            }
            finally
            {
                bgProcess.ReportWorkProgress("删除临时表");
                AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
            }
        }

        /// <summary>
        /// Queries records from startTime up to the database server's current time, so the upper
        /// bound does not depend on the client clock.
        /// </summary>
        public static MDataTable Query(IBackgroundProcessWrapper bgProcess, int cityId, int vendorId, int versionId, string[] selectedCounters, DateTime startTime, CdlQueryFilter[] filters)
        {
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId);
            columns.AddByCounterIds(selectedCounters);
            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId);

            IDatabase idatabase = ServiceLocator.GetInstance<IDatabase>();

            // Without filters the lower bound is startTime itself and inclusive; with filters it
            // is startTime truncated to the hour and exclusive. Example: startTime 10:37 gives
            // call_start_time >= 10:37 in the first case and > 10:00 in the second.
            if (filters == null)
            {
                condition.Add(CdlRecord.CallStartTime, ConditionOp.GreaterOrEqualTo, startTime);
                condition.Add(CdlRecord.CallStartTime, ConditionOp.LessOrEqualTo, idatabase.GetDatabaseDateTime());
            }
            else
            {
                condition.Add(CdlRecord.CallStartTime, ConditionOp.GreaterThan, startTime.Date.AddHours(startTime.Hour));
                condition.Add(CdlRecord.CallStartTime, ConditionOp.LessOrEqualTo, idatabase.GetDatabaseDateTime());
                condition.Add(filters);
            }
            
            return Query(bgProcess, cityId, columns, condition);
        }
    }
}
