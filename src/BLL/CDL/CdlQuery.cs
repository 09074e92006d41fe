/*
 * Turns column sets and conditions into SQL through CdlQuerySqlBuilder and runs it on an IDatabase
 * taken from ServiceLocator. The result is either an MDataTable, with an empty table in place of
 * null, or a row total from a progressive run. The Query and VipQuery overloads build and run in
 * one call. The SetupQuery and SetupVipQuery calls only store the SQL in _queryText, and one of
 * the three QueryFor/QueryWith runners must follow, else they throw. The CFC overloads write the
 * chosen NE oids to a temporary table, join the CDL query on it, and drop the table in a finally
 * block.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    /// <summary>
    /// One instance keeps a single pending SQL text and temp table name, so a setup call followed
    /// by a run on the same object must not be interleaved with another setup.
    /// </summary>
    [ServiceImplementation]
    class CdlQuery : ICdlQuery, IWorkComponent
    {

        #region IWorkComponent Members

        /// <summary>
        /// Backing field for JobProgressListener; it stays null until the getter first resolves it
        /// or a caller sets it.
        /// </summary>
        private IJobProgressListener _progressListener;

        public IJobProgressListener JobProgressListener
        {
            get 
            {
                // The first read resolves a listener from ServiceLocator and caches it; if a
                // caller sets null, the next read resolves a fresh one through the ?? again.
                return _progressListener ?? (_progressListener = ServiceLocator.GetInstance<IJobProgressListener>());
            }
            set
            {
                _progressListener = value;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Runs one SQL text on a newly located IDatabase and never returns null, so callers can
        /// set TableName or captions on the result without a check.
        /// </summary>
        private MDataTable DoQuery(string query)
        {
            IDatabase database = ServiceLocator.GetInstance<IDatabase>();
            // This factory makes ExecuteDataTable build MDataTable instances, which the cast below
            // depends on.
            database.CreateDataTable = MDataTable.CreateMDataTable;

            database.JobProgressListener = this.JobProgressListener;

            MDataTable data = (MDataTable)database.ExecuteDataTable(query);

            // A null result becomes an empty MDataTable.
            return data ?? new MDataTable();
        }

        /// <summary>
        /// Unlike DoQuery, partial results are reported while the query runs, and only the int
        /// total from ExecuteProgressiveQuery comes back; no table is returned here.
        /// </summary>
        private int DoQueryProgressive(string query)
        {
            IDatabase database = ServiceLocator.GetInstance<IDatabase>();
            database.CreateDataTable = MDataTable.CreateMDataTable;
            database.ReportsPartialResult = true;
            database.JobProgressListener = this.JobProgressListener;
            int total = database.ExecuteProgressiveQuery(query);
            return total;
        }

        #endregion

        #region Interface Methods

        /// <summary>
        /// Queries every city listed by CdlTableCityMapping.GetAvailableCityIds in one SQL text,
        /// rather than a single city.
        /// </summary>
        public MDataTable Query(CdlQueryColumns columns, CdlQueryCondition condition)
        {
            IList<int> cityIds = CdlTableCityMapping.GetAvailableCityIds();
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityIds, columns, condition);
            string sql = builder.ToString();

            // Debug.WriteLine is compiled only into DEBUG builds, so release builds do not print
            // the SQL.
            System.Diagnostics.Debug.WriteLine(sql);

            return this.DoQuery(sql);
        }

        public MDataTable Query(int cityId, CdlQueryColumns columns, CdlQueryCondition condition)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            string sql = builder.ToString();

            System.Diagnostics.Debug.WriteLine(sql);

            return this.DoQuery(sql);
        }

        /// <summary>
        /// Single-city progressive run; like DoQueryProgressive, it returns only the total.
        /// </summary>
        public int QueryProgressive(int cityId,CdlQueryColumns columns, CdlQueryCondition condition)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            string sql = builder.ToString();
            
            return this.DoQueryProgressive(sql);
        }

        /// <summary>
        /// Same as the all-city Query, plus a join of the temp table's "oid" column against
        /// joinOnField of the CDL rows, which limits results to the listed oids.
        /// </summary>
        public MDataTable Query(CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField)
        {
            IList<int> cityIds = CdlTableCityMapping.GetAvailableCityIds();
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityIds, columns, condition);
            // "oid" must match the column name the temp table was written with; the CFC overloads
            // save their table with that column name.
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField);
            string sql = builder.ToString();

            System.Diagnostics.Debug.WriteLine(sql);

            return this.DoQuery(sql);
        }

        public MDataTable Query(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField);
            string sql = builder.ToString();

            System.Diagnostics.Debug.WriteLine(sql);

            return this.DoQuery(sql);
        }

        /// <summary>
        /// VIP variant: the IMSI collection goes to the builder along with the columns and
        /// condition, and the oid join is added as in the plain Query.
        /// </summary>
        public MDataTable VipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName,string joinOnField, ICollection<string> vipUserImsis)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition, vipUserImsis);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField);
            string sql = builder.ToString();

            System.Diagnostics.Debug.WriteLine(sql);

            return this.DoQuery(sql);
        }

        public MDataTable VipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, ICollection<string> vipUserImsis)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition, vipUserImsis);
            string sql = builder.ToString();

            System.Diagnostics.Debug.WriteLine(sql);

            return this.DoQuery(sql);
        }

        /// <summary>
        /// The two shorter VipQuery overloads forward null for vipUserImsis, so their result
        /// depends on how the builder treats a null collection.
        /// </summary>
        public MDataTable VipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField)
        {
            return this.VipQuery(cityId, columns, condition, oidTableName, joinOnField, null);
        }

        public MDataTable VipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition)
        {
            return this.VipQuery(cityId, columns, condition, null);
        }

        /// <summary>
        /// orderbySql is appended verbatim after " order by ", so it must be a valid, non-empty SQL
        /// ordering fragment; nothing here escapes or checks it.
        /// </summary>
        public MDataTable Query(int cityId, string orderbySql, CdlQueryColumns columns, CdlQueryCondition condition)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            string sql = builder.ToString()+" order by "+orderbySql;

            System.Diagnostics.Debug.WriteLine(sql);

            return this.DoQuery(sql);
        }

        public MDataTable Query(int cityId,string orderbySql, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField);
            string sql = builder.ToString() + " order by  " + orderbySql;

            System.Diagnostics.Debug.WriteLine(sql);

            return this.DoQuery(sql);
        }

        /// <summary>
        /// joinOnCounterId is passed on to AddOidJoinTable as a further join field beyond the oid
        /// match.
        /// </summary>
        public MDataTable Query(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField,string joinOnCounterId)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField, joinOnCounterId);
            string sql = builder.ToString();

            System.Diagnostics.Debug.WriteLine(sql);

            return this.DoQuery(sql);
        }

        /// <summary>
        /// Written by each SetupQuery/SetupVipQuery call and read by the three runners; a run does
        /// not clear it, so one setup can be executed several times until the next setup overwrites
        /// it.
        /// </summary>
        private string _queryText;

        public void SetupQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            _queryText = builder.ToString();
        }

        public void SetupQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField, string joinOnCounterId)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField, joinOnCounterId);
            _queryText = builder.ToString();
        }

        /// <summary>
        /// Applied only by QueryForRecordEnumerator, and only when non-empty.
        /// </summary>
        private string _tempTableName;

        // 设置临时表的名称为此对象所有的ExecuteReader返回的IRecordEnumerator的TempTableName
        public string TempTableName { get { return _tempTableName; } set { _tempTableName = value; } }

        /// <summary>
        /// Runs the stored SQL in the same way as DoQuery, including the empty-table substitute for
        /// a null result.
        /// </summary>
        public MDataTable QueryForMDataTable()
        {
            // Thrown when no setup call has stored a query yet on this instance.
            if (_queryText == null) throw new ArgumentNullException("_queryText","Please call SetupQuery() first.");

            IDatabase database = ServiceLocator.GetInstance<IDatabase>();
            database.CreateDataTable = MDataTable.CreateMDataTable;
            database.JobProgressListener = this.JobProgressListener;

            MDataTable data = (MDataTable)database.ExecuteDataTable(_queryText);

            return data ?? new MDataTable();
        }

        /// <summary>
        /// Progressive run of the stored SQL; like DoQueryProgressive, it returns only the total
        /// count.
        /// </summary>
        public int QueryWithPartialResult()
        {
            if (_queryText == null) throw new ArgumentNullException("_queryText", "Please call SetupQuery() first.");

            IDatabase database = ServiceLocator.GetInstance<IDatabase>();
            database.CreateDataTable = MDataTable.CreateMDataTable;
            database.ReportsPartialResult = true;
            database.JobProgressListener = this.JobProgressListener;
            int total = database.ExecuteProgressiveQuery(_queryText);
            return total;
        }

        /// <summary>
        /// Executes the stored SQL as a reader and wraps it in the database's record enumerator, so
        /// rows are read one by one rather than loaded into a table.
        /// </summary>
        public IRecordEnumerator QueryForRecordEnumerator()
        {
            if (_queryText == null) throw new ArgumentNullException("_queryText", "Please call SetupQuery() first.");

            IDatabase database = ServiceLocator.GetInstance<IDatabase>();
            database.CreateDataTable = MDataTable.CreateMDataTable;
            database.JobProgressListener = this.JobProgressListener;

            IDataReader reader = (IDataReader)database.ExecuteReader(_queryText);
            IRecordEnumerator recordEnumerator = database.GetRecordEnumerator(reader);
            // With no TempTableName set, the enumerator keeps whatever temp table name
            // GetRecordEnumerator gave it.
            if (!String.IsNullOrEmpty(_tempTableName))
                recordEnumerator.TempTableName = _tempTableName;
            return recordEnumerator;
        }

        /// <summary>
        /// Builds the columns from the counter IDs and the condition from the analysis time plus
        /// filters, then runs a single-city query; unlike QueryForCallingUser, filters are passed
        /// to Add without a null check.
        /// </summary>
        public MDataTable Query(int cityId,int vendorId, int versionId,
            ServiceTypes serviceType, string[] selectedCounters, AlysTime alysTime,CdlQueryFilter[] filters)
        {
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId, serviceType);
            columns.AddByCounterIds(selectedCounters);

            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, serviceType);

            condition.AddAlysTime(alysTime);
            condition.Add(filters);

            return this.Query(cityId, columns, condition);
        }

        /// <summary>
        /// Limits a single-city counter query to the given subscriber numbers through an IN-set on
        /// cur_subscriber_number; userNumbers must be non-null because its Count is read first.
        /// </summary>
        public MDataTable QueryForCallingUser(int cityId, int vendorId, int versionId, ServiceTypes serviceType,
            ICollection<string> selectedCounters, AlysTime alysTime, ICollection<string> userNumbers, CdlQueryFilter[] filters)
        {

            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId,serviceType);
            columns.AddByCounterIds(selectedCounters);

            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId,serviceType);

            condition.AddAlysTime(alysTime);

            // The collection is copied into an array because AddInSetExpression is called with an
            // array.
            string[] user_numbers = new string[userNumbers.Count];
            userNumbers.CopyTo(user_numbers, 0);
            condition.AddInSetExpression<string>("cur_subscriber_number", user_numbers);


            // Here filters are optional: null simply adds nothing.
            if (filters != null)
                condition.Add(filters);

            return this.Query(cityId, columns, condition);
        }

        /// <summary>
        /// Runs over all available cities with a condition the caller has already built; only the
        /// columns are derived here, from the counter IDs.
        /// </summary>
        public MDataTable Query(int vendorId, int versionId, ServiceTypes serviceType, string[] selectedCounters, CdlQueryCondition condition)
        {
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId,serviceType);
            columns.AddByCounterIds(selectedCounters);

            MDataTable data = this.Query(columns, condition);
            return data;
        }

        /// <summary>
        /// All-city counterpart of the city-specific counter query: the condition comes from time
        /// and filters, the columns from the counter IDs.
        /// </summary>
        public MDataTable Query(int vendorId, int versionId, ServiceTypes serviceType,
            string[] selectedCounters, AlysTime alysTime, CdlQueryFilter[] filters)
        {
            var condition = new CdlQueryCondition(vendorId, versionId, serviceType);

            condition.AddAlysTime(alysTime);
            condition.Add(filters);

            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId, serviceType);
            columns.AddByCounterIds(selectedCounters);

            return this.Query(columns, condition);
        }


        /// <summary>
        /// Builds the same columns and condition as the single-city counter Query, but runs them
        /// progressively and returns only the total.
        /// </summary>
        public int QueryProgressive(int cityId, int vendorId, int versionId, ServiceTypes serviceType,
            string[] selectedCounters, AlysTime alysTime, CdlQueryFilter[] filters)
        {
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId, serviceType);
            columns.AddByCounterIds(selectedCounters);

            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, serviceType);

            condition.AddAlysTime(alysTime);
            condition.Add(filters);

            return this.QueryProgressive(cityId, columns, condition);
        }

        /// <summary>
        /// CFC query for one business type: the columns are the fixed CdlRecord.CfcQueryColumns set
        /// rather than chosen counters, and the result is restricted to the NE oids in neElements
        /// through a temporary join table.
        /// </summary>
        public MDataTable Query(int cityId,int vendorId, int versionId,ServiceTypes serviceType,
            object[] neElements, AlysTime alysTime, BusinessTypes businessType, int? carrFreq, EntryTypes entryType, int[] cfcValues)
        {
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId,serviceType);
            columns.AddCommonFields(CdlRecord.CfcQueryColumns);

            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId,serviceType);

            condition.AddAlysTime(alysTime);

            // 用oid列表查询时，判断处理oid是超类则使用该超类字段，否则不是超类则使用所属类字段
            object neel = neElements[0];
            // The first element alone picks the join field for the whole list, so the list is
            // expected to hold one kind of NE. Typed objects are matched first; then the element's
            // ToString is looked up as an OMC, BSC, BTS and sector ID, in that order. For example,
            // for {"123","456"}, if COmc.GetById("123") is null and CBsc.GetById("123") is not,
            // every element is joined on init_bsc_oid. An empty array fails when element 0 is
            // read; if nothing matches, the field stays null.
            string oidFieldName = null;

            if (neel is COmc)
            {
                oidFieldName = "omc_oid";
            }
            else if (neel is CBsc)
            {
                oidFieldName = "init_bsc_oid";
            }
            else if (neel is CBts)
            {
                oidFieldName = "init_site_oid";
            }
            else if (neel is CSector)
            {
                oidFieldName = "init_sector_oid";
            }
            else  if (COmc.GetById(neel.ToString()) != null)
            {
                oidFieldName = "omc_oid";
            }
            else if (CBsc.GetById(neel.ToString()) != null)
            {
                oidFieldName = "init_bsc_oid";
            }
            else if (CBts.GetById(neel.ToString()) != null)
            {
                oidFieldName = "init_site_oid";
            }
            else if (CSector.GetById(neel.ToString()) != null)
            {
                oidFieldName = "init_sector_oid";
            }


            // oid list转临时表
            MDataTable ta = new MDataTable();
            // One row per element, in a single "oid" column, so that the temp table can be joined
            // on oid.
            ta.Columns.Add("oid");
            for (int i = 0; i < neElements.Length; i++)
            {
                ta.Rows.Add(neElements[i]);
            }
            // If the saved table name is blank, the query below runs without the join and so is no
            // longer limited to these oids.
            string _TempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(ta, "oid");
            // The finally block drops the temp table even when the query or the caption setup
            // throws; in this overload, a failure in SaveMiddleTempTable happens before the try.
            try
            {


            // ALL means no service_type filter; otherwise the enum's GetHashCode is used, which
            // for an int-backed enum is its numeric value.
            if (businessType != BusinessTypes.ALL)
                condition.Add("service_type", businessType.GetHashCode());
            // A null carrFreq adds no carrier-frequency filter.
            if (carrFreq.HasValue)
                condition.Add("init_carr_freq", carrFreq);
            // As with the business type, ALL leaves generate_type unfiltered.
            if (entryType != EntryTypes.ALL)
                condition.Add("generate_type", entryType.GetHashCode());

            // 查询CDL表，转换临时表为MDataTable
            MDataTable table = _TempTableName.Trim() == string.Empty ? this.Query(cityId, columns, condition) : this.Query(cityId, columns, condition, _TempTableName, oidFieldName);
            // The fixed table name and the captions are set on the result before it is returned.
            table.TableName = "DTCFCQuery";
            table.SetupCaptions();
            return table;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(_TempTableName);
            }
        }

        /// <summary>
        /// Multi-business-type CFC query that also reports each stage to the progress listener and
        /// logs any failure. Any failure is rethrown wrapped in a new Exception with the original
        /// as its inner exception.
        /// </summary>
        public MDataTable Query(int cityId, int vendorId, int versionId, ServiceTypes serviceType,
            object[] neElements, AlysTime alysTime, BusinessTypes[] businessTypes, int? carrFreq, EntryTypes entryType, int[] cfcValues)
        {
            // Starts as empty rather than null so the finally block can always pass a string and
            // call Trim-free cleanup, even if a failure happens before the temp table is created.
            string _TempTableName = "";
            try
            {
                JobProgressListener.ReportWorkProgress("初始化查询条件");
                CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId, serviceType);
                columns.AddCommonFields(CdlRecord.CfcQueryColumns);

                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, serviceType);

                condition.AddAlysTime(alysTime);

                // 用oid列表查询时，判断处理oid是超类则使用该超类字段，否则不是超类则使用所属类字段
                object neel = neElements[0];
                string oidFieldName = null;

                if (neel is COmc)
                {
                    oidFieldName = "omc_oid";
                }
                else if (neel is CBsc)
                {
                    oidFieldName = "init_bsc_oid";
                }
                else if (neel is CBts)
                {
                    oidFieldName = "init_site_oid";
                }
                else if (neel is CSector)
                {
                    oidFieldName = "init_sector_oid";
                }
                else if (COmc.GetById(neel.ToString()) != null)
                {
                    oidFieldName = "omc_oid";
                }
                else if (CBsc.GetById(neel.ToString()) != null)
                {
                    oidFieldName = "init_bsc_oid";
                }
                else if (CBts.GetById(neel.ToString()) != null)
                {
                    oidFieldName = "init_site_oid";
                }
                else if (CSector.GetById(neel.ToString()) != null)
                {
                    oidFieldName = "init_sector_oid";
                }


                // oid list转临时表
                MDataTable ta = new MDataTable();
                ta.Columns.Add("oid");
                for (int i = 0; i < neElements.Length; i++)
                {
                    ta.Rows.Add(neElements[i]);
                }
                JobProgressListener.ReportWorkProgress("初始化临时表");
                _TempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(ta, "oid");

                // 记录业务查询条件
                if (businessTypes.Length == 1)
                {
                    if (businessTypes[0] != BusinessTypes.ALL)
                        condition.Add("service_type", businessTypes[0].GetHashCode());
                }
                else
                {
                    condition.AddInSetExpression<BusinessTypes>("service_type", businessTypes);
                }

                if (carrFreq.HasValue)
                    condition.Add("init_carr_freq", carrFreq);
                if (entryType != EntryTypes.ALL)
                    condition.Add("generate_type", entryType.GetHashCode());

                // 查询CDL表，转换临时表为MDataTable
                JobProgressListener.ReportWorkProgress("准备开始查询");
                MDataTable table = _TempTableName.Trim() == string.Empty ? this.Query(cityId, columns, condition) : this.Query(cityId, columns, condition, _TempTableName, oidFieldName);
                table.TableName = "DTCFCQuery";
                table.SetupCaptions();
                return table;
            }
            catch (Exception err)
            {
                // The error is logged before wrapping, so the log holds the original exception
                // even if the caller discards the wrapper.
                LogHandle.Info(err);
                throw new Exception("CFC自定义查询错误(1X)", err);
            }
            finally
            {
                // Cleanup runs after both a return and the rethrow in the catch block.
                JobProgressListener.ReportWorkProgress("删除临时表...");
                AdoNetHelper.Instance.DeleteMiddleTempTable(_TempTableName);
            }
        }

        /// <summary>
        /// EvDO CFC query: the columns and condition are always built for ServiceTypes.EvDO with
        /// the EvDo column set, whatever serviceType is passed. There is no business-type filter,
        /// and the oid join, cleanup and error wrapping follow the 1X overload.
        /// </summary>
        public MDataTable Query(int cityId, int vendorId, int versionId, ServiceTypes serviceType,
            object[] neElements, AlysTime alysTime, int? carrFreq, EntryTypes entryType, int[] cfcValues)
        {
            string _TempTableName = "";
            try
            {
                JobProgressListener.ReportWorkProgress("初始化查询条件");
                CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId, ServiceTypes.EvDO);
                columns.AddCommonFields(CdlRecord.CfcQueryEvDoColumns);

                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, ServiceTypes.EvDO);

                condition.AddAlysTime(alysTime);

                // 用oid列表查询时，判断处理oid是超类则使用该超类字段，否则不是超类则使用所属类字段
                object neel = neElements[0];
                string oidFieldName = null;

                if (neel is COmc)
                {
                    oidFieldName = "omc_oid";
                }
                else if (neel is CBsc)
                {
                    oidFieldName = "init_bsc_oid";
                }
                else if (neel is CBts)
                {
                    oidFieldName = "init_site_oid";
                }
                else if (neel is CSector)
                {
                    oidFieldName = "init_sector_oid";
                }
                else if (COmc.GetById(neel.ToString()) != null)
                {
                    oidFieldName = "omc_oid";
                }
                else if (CBsc.GetById(neel.ToString()) != null)
                {
                    oidFieldName = "init_bsc_oid";
                }
                else if (CBts.GetById(neel.ToString()) != null)
                {
                    oidFieldName = "init_site_oid";
                }
                else if (CSector.GetById(neel.ToString()) != null)
                {
                    oidFieldName = "init_sector_oid";
                }


                // oid list转临时表
                MDataTable ta = new MDataTable();
                ta.Columns.Add("oid");
                for (int i = 0; i < neElements.Length; i++)
                {
                    ta.Rows.Add(neElements[i]);
                }
                JobProgressListener.ReportWorkProgress("初始化临时表");
                _TempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(ta, "oid");

                if (carrFreq.HasValue)
                    condition.Add("init_carr_freq", carrFreq);
                if (entryType != EntryTypes.ALL)
                    condition.Add("generate_type", entryType.GetHashCode());

                // 查询CDL表，转换临时表为MDataTable
                JobProgressListener.ReportWorkProgress("准备开始查询");
                MDataTable table = _TempTableName.Trim() == string.Empty ? this.Query(cityId, columns, condition) : this.Query(cityId, columns, condition, _TempTableName, oidFieldName);
                table.TableName = "DTCFCQuery";
                table.SetupCaptions();
                return table;
            }
            catch (Exception err)
            {
                LogHandle.Info(err);
                // The wrapped message differs from the 1X overload only in its trailing tag, which
                // tells the two paths apart in logs.
                throw new Exception("CFC自定义查询错误(EvDo)", err);
            }
            finally
            {
                JobProgressListener.ReportWorkProgress("删除临时表...");
                AdoNetHelper.Instance.DeleteMiddleTempTable(_TempTableName);
            }
        }

        /// <summary>
        /// Queries from startTime up to the database's current clock, read once per call, so the
        /// upper bound is the server's time rather than the client's.
        /// </summary>
        public MDataTable Query(int cityId, int vendorId, int versionId, ServiceTypes serviceType,
            string[] selectedCounters, DateTime startTime, CdlQueryFilter[] filters)
        {
            CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId,serviceType);
            columns.AddByCounterIds(selectedCounters);

            CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId,serviceType);

            IDatabase database = ServiceLocator.GetInstance<IDatabase>();

            // Without filters the lower bound is startTime inclusive, to the second.
            if (filters == null)
            {
                condition.Add("call_start_time", ConditionOp.GreaterOrEqualTo, startTime);
                condition.Add("call_start_time", ConditionOp.LessOrEqualTo, database.GetDatabaseDateTime());
            }
            else
            {
                // With filters the lower bound is exclusive and truncated to the hour. For
                // example, a startTime of 10:37:12 becomes call_start_time > 10:00:00, so calls
                // from just after 10:00 are included, but one exactly at 10:00:00 is not.
                condition.Add("call_start_time", ConditionOp.GreaterThan, startTime.Date.AddHours(startTime.Hour));
                condition.Add("call_start_time", ConditionOp.LessOrEqualTo, database.GetDatabaseDateTime());
                condition.Add(filters);

            }

            return this.Query(cityId, columns, condition);
        }

        #region VIP客户话务问题分析
        /// <summary>
        /// Stores VIP SQL for a later runner call, so QueryForMDataTable, QueryWithPartialResult or
        /// QueryForRecordEnumerator must follow it.
        /// </summary>
        public void SetupVipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition,ICollection<string> vipUserImsis)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition, vipUserImsis);
            _queryText = builder.ToString();
        }

        /// <summary>
        /// Like the shorter SetupVipQuery, but the stored SQL also joins the oid temp table on
        /// joinOnField.
        /// </summary>
        public void SetupVipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName,
            string joinOnField, ICollection<string> vipUserImsis)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition, vipUserImsis);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField);
            _queryText = builder.ToString();
        }
        #endregion
        /// <summary>
        /// Stores joined SQL without a counter ID, as opposed to the six-argument SetupQuery, which
        /// passes joinOnCounterId to AddOidJoinTable.
        /// </summary>
        public void SetupQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField)
        {
            CdlQuerySqlBuilder builder = new CdlQuerySqlBuilder(cityId, columns, condition);
            builder.AddOidJoinTable(oidTableName, "oid", joinOnField);
            _queryText = builder.ToString();
        }
        #endregion
    }
}
