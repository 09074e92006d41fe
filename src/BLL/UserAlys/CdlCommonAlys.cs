/*
 * Runs the CDL queries and the per-user, per-client-group, short-call and SMS analyses behind
 * ICdlCommonAlys, and returns the results as MDataTable objects with captions. Some paths build
 * SQL text here: the select list comes from counter ids aliased to the ids themselves, and the
 * where clause from filters, user numbers and an AlysTime range. Those paths read the rows through
 * getMdataTableGenric, which appends base-station coordinates. Other paths describe columns and
 * conditions with CdlQueryColumns and CdlQueryCondition and hand them to ICdlQuery, passing on
 * JobProgressListener so long jobs can report progress and be paused or aborted. The analysis
 * methods then aggregate rows in memory into dictionaries keyed by subscriber, BSC, sector,
 * carrier or trunk, and filter the computed rows with DataTable expressions from
 * ConstructConditionExpress. Helper columns needed for grouping or coordinates are added to the
 * selection and removed again unless the caller asked for them.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.BLL.VIPCustomer;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.VIPCustomer;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.CDMA.Model.BaseData;
using ELVOLIX.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Data;
using RNOP.UIDS.CDMA.BLL.Utils;
using DataRow = System.Data.DataRow;
using DataTable = System.Data.DataTable;
using VIPCustomerQuery = RNOP.UIDS.CDMA.DAL.VIPCustomer.VIPCustomerQuery;
using RNOP.UIDS.Share.Model;

namespace RNOP.UIDS.CDMA.BLL.UserAlys
{

    /// <summary>
    /// CDL常用分析实现
    /// </summary>
    [ServiceImplementation(typeof(ICdlCommonAlys))]
    public class CdlCommonAlys : ICdlCommonAlys, IWorkComponent
    {
        ///<summary>
        ///默认数据集表名称
        ///</summary>
        private const string DefaultMDataTableName = "DTCdlQuery";///原始数据表名称
        /// <summary>
        /// Table names handed to SetupCaptions or set as TableName through GetMDataTableName, so a
        /// result's captions follow its service type: OneX maps to the 1X name, EvDO to the DO
        /// name, and any other value to DefaultMDataTableName.
        /// </summary>
        private const string OneXMDataTableName = "DTCdlQuery1X";///1X原始数据表名称
        private const string EvDOMDataTableName = "DTCdlQueryDO";///DO原始数据表名称

        /// <summary>
        /// Backing field for JobProgressListener; it stays null until a caller assigns a listener.
        /// </summary>
        private IJobProgressListener _progressListener;
        /// <summary>
        /// 作业进度监听者对象实例
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            // When nothing was assigned, each read asks ServiceLocator again instead of caching
            // the instance. The methods that pass JobProgressListener on to ICdlQuery, IDatabase
            // or VIPCustomerQuery therefore get whatever the locator returns at that moment.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set
            {
                // Assigning null puts the property back on the ServiceLocator fallback.
                _progressListener = value;
            }
        }




        ///<summary>
        ///实体类型有关联的DAL接口类型【不能添加特性】
        ///</summary>
        private readonly ServiceTypes _serviceType = ServiceTypes.OneX;
        #region
        ///<summary>
        ///获取原始数据表名称
        ///</summary>
        ///<param name="serviceType">业务类型</param>
        private static string GetMDataTableName(ServiceTypes serviceType)
        {
            // Example: ServiceTypes.EvDO gives "DTCdlQueryDO", OneX gives "DTCdlQuery1X", and a
            // value not matched here gives "DTCdlQuery".
            switch (serviceType)
            {
                case ServiceTypes.OneX:
                    return OneXMDataTableName;
                case ServiceTypes.EvDO:
                    return EvDOMDataTableName;
                default:
                    return DefaultMDataTableName;

            }
        }

        /// <summary>
        /// Overload with no BackgroundWorker, so the read cannot be cancelled and never returns
        /// null on account of cancellation.
        /// </summary>
        private MDataTable getMdataTable(string Sql)
        {
            return getMdataTable(Sql, null, null);
        }

        ///<summary>
        ///创建MDataTable
        ///</summary>
        ///<param name="sql">SQL语句</param>
        ///<param name="bw">后台异步BackgroundWorker对象</param>
        ///<param name="e">后台异步DoWorkEventArgs对象</param>
        private MDataTable getMdataTable(string sql, BackgroundWorker bw, DoWorkEventArgs e)
        {
            // The stopwatch only feeds Debug output marking how long opening the reader, building
            // the columns and filling the rows took.
            var watch = Stopwatch.StartNew();
            MDataTable table = new MDataTable();
            // The database comes from ServiceLocator on each call. The reader opened below is
            // disposed by the using block, including on the early return taken on cancel.
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            try
            {
                using (IDataReader reader = db.ExecuteReader(sql))
                {

                    Debug.WriteLine("Create DataReader:" + watch.Elapsed);
                    // The schema table has one row per result column. Its ColumnName and DataType
                    // entries give the MDataTable the same columns in the same order as the
                    // reader, which the index-based copy below relies on.
                    DataTable schemaTable = reader.GetSchemaTable();

                    foreach (DataRow row in schemaTable.Rows)
                    {
                        table.Columns.Add(row["ColumnName"].ToString(), (Type)row["DataType"]);
                    }
                    Debug.WriteLine("Made up MDataTable:" + watch.Elapsed);
                    // Number of reader columns, fixed before the loop so that each row copies
                    // exactly that many values by position.
                    int count = schemaTable.Rows.Count;

                    while (reader.Read())
                    {
                        //如果捕获到取消按钮消息
                        if (bw != null && e != null && bw.CancellationPending)
                        {
                            // Cancellation is checked once per row, and only when both the worker
                            // and the event args are given. It marks the work as cancelled and
                            // returns null instead of a partial table, so callers must read null
                            // as cancelled.
                            e.Cancel = true;
                            //跳出 while
                            return null;
                        }
                        DataRow row = table.NewRow();
                        for (int i = 0; i < count; i++)
                        {
                            // Values are copied by ordinal, DBNull included, relying on the column
                            // order that was created from the schema.
                            row[i] = reader[i];
                        }

                        table.Rows.Add(row);
                    }
                }
                // Marks the filled rows as unchanged so the table does not report them as newly
                // added.
                table.AcceptChanges();
            }
            catch (Exception ee)
            {
                // Any failure, such as bad SQL text or a column type the table rejects, is logged
                // and rethrown with a fixed message that wraps the original exception.
                LogHandle.Error(ee.Message, ee);
                throw new Exception("执行查询过程出错，请检查数据库连接是否正常", ee);
            }
            Debug.WriteLine("Fill  MDataTable:" + watch.Elapsed);
            return table;
        }

        ///<summary>
        ///创建MDataTable
        ///</summary>
        ///<param name="Sql">SQL语句</param>
        ///<param name="initBtsOidCounterId">初始基站id</param>
        ///<param name="bw">后台异步BackgroundWorker对象</param>
        ///<param name="e">后台异步DoWorkEventArgs对象</param>
        private MDataTable getMdataTableGenric(string Sql, string initBtsOidCounterId, BackgroundWorker bw, DoWorkEventArgs e)
        {
            // Same read loop as getMdataTable, plus two coordinate columns filled per row from the
            // base station whose oid sits in the column named initBtsOidCounterId.
            var watch = new Stopwatch();
            watch.Start();
            MDataTable table = new MDataTable();
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            // The reader is opened before the try, so a failure while opening it propagates
            // without the log-and-wrap below. Once the reader is open, the finally closes it even
            // on cancel or error.
            IDataReader reader = db.ExecuteReader(Sql);
            Debug.WriteLine("Create DataReader:" + watch.Elapsed);
            try
            {
                DataTable schemaTable = reader.GetSchemaTable();
                foreach (DataRow row in schemaTable.Rows)
                {
                    table.Columns.Add(row["ColumnName"].ToString(), (Type)row["DataType"]);
                }
                // The two coordinate columns are appended after the reader's columns, so the
                // positional copy below, which stops at the schema count, never writes into them.
                table.Columns.Add("btsLongitude", typeof(double));
                table.Columns.Add("btsLatitude", typeof(double));
                Debug.WriteLine("Made up MDataTable:" + watch.Elapsed);
                // Counts only the reader's columns, not the two coordinate columns added above.
                int count = schemaTable.Rows.Count;

                while (reader.Read())
                {
                    //如果捕获到取消按钮消息
                    if (bw != null && e != null && bw.CancellationPending)
                    {
                        e.Cancel = true;
                        //跳出 while
                        return null;
                    }
                    DataRow row = table.NewRow();
                    for (int i = 0; i < count; i++)
                    {
                        row[i] = reader[i];
                    }

                    // The oid column is looked up by name, so initBtsOidCounterId must be one of
                    // the select-list aliases. The callers add the init_site_oid counter, and
                    // ConstructSelectedItemsString aliases each field as its counter id, which
                    // makes the id the column name. A DBNull oid turns into an empty string here.
                    string strOid = row[initBtsOidCounterId].ToString();
                    if (string.IsNullOrEmpty(strOid))
                    {
                        // Rows without a site oid get coordinates 0, 0 rather than DBNull.
                        row["btsLatitude"] = 0;
                        row["btsLongitude"] = 0;
                    }
                    else
                    {

                        // One CBts.GetById lookup per row that has an oid; the station's Longitude
                        // and Latitude are copied into the row.
                        var bts = CBts.GetById(strOid);
                        row["btsLongitude"] = bts.Longitude;
                        row["btsLatitude"] = bts.Latitude;
                    }
                    table.Rows.Add(row);
                }
                table.AcceptChanges();
            }

            catch (Exception ee)
            {
                LogHandle.Error(ee.Message, ee);
                throw new Exception("执行查询过程出错，请检查数据库连接是否正常", ee);
            }
            finally
            {
                try
                {
                    // Errors while closing are only logged, so they cannot replace an exception
                    // already thrown from the try block.
                    reader.Close();
                }
                catch (Exception ex)
                {
                    LogHandle.Error(ex.Message, ex);
                }
            }
            Debug.WriteLine("Fill MDataTable:" + watch.Elapsed);
            return table;
        }
        #endregion

        #region SQL语句构造
        ///<summary>
        /// 获取 单个查询条件
        ///</summary>
        ///<param name="fieldName">字段名称</param>
        ///<param name="op">条件操作符</param>
        ///<param name="Value">条件值</param>
        ///<param name="Value2">区间条件的第二个值</param>
        private string ConstructConditionExpress(string fieldName, ConditionOp op, Object Value, object Value2)
        {
            // Builds one bracketed comparison, used in this file as a DataTable.Select filter on
            // computed result tables; values are written through GetDataExpression. Interval
            // operators take Value as the lower bound and Value2 as the upper bound. Example:
            // ClosedInterval on failedRate with 0.2 and 0.5 gives ((failedRate >= 0.2) and
            // (failedRate <= 0.5)). An operator not handled here leaves an empty string.
            string str = string.Empty;
            switch (op)
            {
                case ConditionOp.NotEqualTo:
                    str = "(" + fieldName + " <> " + GetDataExpression(Value) + ")";
                    break;
                case ConditionOp.EqualTo:
                    str = "(" + fieldName + " = " + GetDataExpression(Value) + ")";
                    break;
                case ConditionOp.LessThan:
                    str = "(" + fieldName + " < " + GetDataExpression(Value) + ")";
                    break;
                case ConditionOp.LessOrEqualTo:
                    str = "(" + fieldName + " <= " + GetDataExpression(Value) + ")";
                    break;
                case ConditionOp.GreaterThan:
                    str = "(" + fieldName + " > " + GetDataExpression(Value) + ")";
                    break;
                case ConditionOp.GreaterOrEqualTo:
                    str = "(" + fieldName + " >= " + GetDataExpression(Value) + ")";
                    break;
                case ConditionOp.OpenInterval:
                    // An open interval excludes both bounds: Value 5 and Value2 10 keep integer
                    // counts 6 through 9.
                    str = "((" + fieldName + " > " + GetDataExpression(Value) + ") and (" + fieldName + " < " + GetDataExpression(Value2) +
                          "))";
                    break;
                case ConditionOp.OpenCloseInterval:
                    str = "((" + fieldName + " > " + GetDataExpression(Value) + ") and (" + fieldName + " <= " + GetDataExpression(Value2) +
                          "))";
                    break;
                case ConditionOp.ClosedInterval:
                    str = "((" + fieldName + " >= " + GetDataExpression(Value) + ") and (" + fieldName + " <= " + GetDataExpression(Value2) +
                          "))";
                    break;
                case ConditionOp.CloseOpenInterval:
                    str = "((" + fieldName + " >= " + GetDataExpression(Value) + ") and (" + fieldName + " < " + GetDataExpression(Value2) +
                          "))";
                    break;

            }
            return str;
        }

        ///<summary>
        ///获取 数据小括号表达式
        ///</summary>
        ///<param name="fieldValue">字段值</param>
        private string GetDataExpression(object fieldValue)
        {
            // Numbers are written with their ToString text, and strings are quoted with embedded
            // single quotes doubled, so it's becomes 'it''s'. DateTime goes through AdoNetHelper's
            // date-time expression. Any other type, including null or bool, yields an empty
            // string. The checks are separate ifs, but the types are exclusive, so at most one
            // applies.
            string result = string.Empty;
            if (fieldValue is int || fieldValue is short || fieldValue is long || fieldValue is float
                || fieldValue is double || fieldValue is decimal)
            {
                result = fieldValue.ToString();
            }
            if (fieldValue is string)
            {
                result = "'" + ((string)fieldValue).Replace("'", "''") + "'";
            }
            if (fieldValue is DateTime)
            {
                result = AdoNetHelper.Instance.GetDateTimeExpression((DateTime)fieldValue);
            }
            return result;
        }

        ///<summary>
        ///获取 查询条件部分
        ///</summary>
        ///<param name="filters">CDL查询条件</param>
        private StringBuilder ConstructConditionString(CdlQueryFilter[] filters)

        {
            // Joins the text of each filter with " and ". Filters with no CounterDef or with an
            // empty ToString are skipped, and a null array gives an empty builder, which the SQL
            // builders treat as no filter.
            StringBuilder str = new StringBuilder();
            if (filters != null)
            {

                foreach (CdlQueryFilter filter in filters)
                {
                    if (filter.CounterDef == null)
                    {
                        continue;
                    }
                    string filterStr = filter.ToString();
                    if (filterStr == string.Empty)
                    {
                        continue;
                    }
                    // The separator is written only once something is already in the builder, so
                    // the first kept filter has no leading " and ".
                    if (str.Length != 0)
                    {
                        str.Append(" and ");

                    }
                    str.Append(filterStr);


                }
            }
            return str;
        }

        ///<summary>
        ///获取 查询条件 部分
        ///</summary>
        ///<param name="userNumber">指定一个用户</param>
        ///<param name="filters">CDL查询条件</param>
        private StringBuilder ConstructConditionString(long userNumber, CdlQueryFilter[] filters)
        {
            // The user condition is written first, so the builder is never empty and every kept
            // filter is joined with " and ".
            StringBuilder str = new StringBuilder();
            //用户号码作为一个过滤器
            //它不属于CounterDef定义的过滤器
            string format = string.Format(@"({0} = '{2}'  or {1} = '{2}')",
                CdlCounterDef.CallingNumber,
                CdlCounterDef.CalledNumber, userNumber);
            // Matches the user on either side of the call. Example: user 123 gives (calling =
            // '123'  or called = '123'), with the two field names taken from CdlCounterDef; the
            // number is compared as a quoted string.
            str.Append(string.Format(format));
            if (filters != null)
            {

                foreach (CdlQueryFilter filter in filters)
                {
                    if (filter.CounterDef == null)
                    {
                        continue;
                    }
                    string filterStr = filter.ToString();
                    if (filterStr == string.Empty)
                    {
                        continue;
                    }
                    if (str.Length != 0)
                    {
                        str.Append(" and ");

                    }
                    str.Append(filterStr);


                }
            }
            return str;
        }


        ///<summary>
        ///获取 查询条件 部分
        ///</summary>
        ///<param name="userNumbers">指定多个用户</param>
        ///<param name="filters">CDL查询条件</param>
        private StringBuilder ConstructConditionString(long[] userNumbers, CdlQueryFilter[] filters)
        {
            // Each number becomes (CurSubcriberNumber = 'n'); the parts are ORed together and
            // wrapped once in brackets so that the filters joined later with " and " apply to the
            // whole group. Example: numbers 11 and 22 give " ( (X = '11') or (X = '22') )", where
            // X stands for the CurSubcriberNumber field.
            StringBuilder str = new StringBuilder();
            //用户号码作为一个过滤器
            //它不属于CounterDef定义的过滤器

            foreach (long userNumber in userNumbers)
            {
                if (str.Length != 0)
                {
                    str.Append(" or ");
                }
                else
                {
                    str.Append(" ( ");
                }
                str.Append(string.Format(@"({0} = '{1}')", CdlCounterDef.CurSubcriberNumber,
                                         userNumber));

            }
            // The closing bracket is written only when the opening one was. An empty array adds no
            // user condition, so the query is not restricted to any user.
            if (userNumbers.LongLength > 0)
            {
                str.Append(" )");
            }
            if (filters != null)
            {

                foreach (CdlQueryFilter filter in filters)
                {
                    if (filter.CounterDef == null)
                    {
                        continue;
                    }
                    string filterStr = filter.ToString();
                    if (filterStr == string.Empty)
                    {
                        continue;
                    }
                    if (str.Length != 0)
                    {
                        str.Append(" and ");

                    }
                    str.Append(filterStr);


                }
            }
            return str;
        }

        ///<summary>
        ///获取 计数器字符串
        ///</summary>
        ///<param name="selectedCounters">指选中的计数器</param>
        private StringBuilder ConstructSelectedItemsString(string[] selectedCounters)
        {
            // Unknown counter ids are dropped without notice. Each known id is selected as its
            // FieldName aliased to the id itself; for example, field call_len for id X gives
            // "call_len as X". Result columns are therefore named by counter id, not by field
            // name.
            StringBuilder str = new StringBuilder();
            if (selectedCounters != null)
            {

                foreach (string selectedCounter in selectedCounters)
                {
                    CdlCounterDef counterDef = CdlCounterDef.GetById(selectedCounter);
                    if (counterDef != null)
                    {
                        if (str.Length != 0)
                        {
                            str.Append(",");

                        }
                        str.Append(counterDef.FieldName + " as " + selectedCounter);
                    }
                }
            }
            return str;

        }
        ///<summary>
        ///获取 SQL语句
        /// 语句组成部分包括：选择部分 SELECT XXX 和条件部分 Where XXX
        ///</summary>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间</param>
        ///<param name="selectedCounters">指选中的计数器</param>
        ///<param name="userNumber">指用户号码</param>
        ///<param name="filters">CDL查询条件</param>
        [Obsolete("cvf.TableName")]
        private StringBuilder ConstructSQLString(int vendorId, int versionId, AlysTime alysTime, string[] selectedCounters, long userNumber, CdlQueryFilter[] filters)
        {
            // The table name comes from the vendor/version field set and is used as it stands.
            var tableInstance = CdlVendorFields.GetInstance(vendorId, versionId);
            string cvf = tableInstance.TableName;
            //选择语句部分
            StringBuilder selectPart = ConstructSelectedItemsString(selectedCounters);
            //条件语句部分
            StringBuilder conditionPart = ConstructConditionString(userNumber, filters);

            // The time condition is always appended; when the user or filter part is non-empty, "
            // and " is written first. With a single user number that part is never empty.
            conditionPart.Append(conditionPart.Length == 0 ? string.Empty : " and ");
            conditionPart.Append(" " + alysTimeCondition(alysTime) + " ");
            StringBuilder sb = new StringBuilder();
            sb.Append("select ");
            if (selectPart.Length != 0)
            {
                // The from clause is written only when at least one selected counter resolved to a
                // field.
                sb.Append(selectPart + " from " + cvf);
            }

            sb.Append(conditionPart.Length != 0 ? " where " + conditionPart : string.Empty);
            return sb;
        }

        ///<summary>
        ///获取 SQL语句
        /// 语句组成部分包括：选择部分 SELECT XXX 和条件部分 Where XXX
        ///</summary>
        ///<param name="cityId">地市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间</param>
        ///<param name="selectedCounters">指选中的计数器</param>
        ///<param name="userNumbers">用户集合</param>
        ///<param name="filters">CDL查询条件</param>
        [Obsolete]
        private StringBuilder ConstructSQLString(int cityId, int vendorId, int versionId, AlysTime alysTime, string[] selectedCounters, long[] userNumbers, CdlQueryFilter[] filters)
        {

            // The vendor table name may contain the placeholder [cityId], which is replaced with
            // the city id so that each city reads its own table; with city 5, the text [cityId]
            // becomes 5.
            string cvf = CdlVendorFields.GetInstance(vendorId, versionId).TableName.Replace("[cityId]", cityId.ToString());//替换动态话单表名中的市ID

            //选择语句部分
            StringBuilder selectPart = ConstructSelectedItemsString(selectedCounters);
            //条件语句部分
            StringBuilder conditionPart = ConstructConditionString(userNumbers, filters);

            conditionPart.Append(conditionPart.Length == 0 ? string.Empty : " and ");
            conditionPart.Append(" " + alysTimeCondition(alysTime) + " ");
            StringBuilder sb = new StringBuilder();
            sb.Append("select ");
            if (selectPart.Length != 0)
            {
                sb.Append(selectPart + " from " + cvf);
            }

            sb.Append(conditionPart.Length != 0 ? " where " + conditionPart : string.Empty);
            return sb;
        }

        ///<summary>
        ///获取 SQL语句
        /// 语句组成部分包括：选择部分 SELECT XXX 和条件部分 Where XXX
        ///</summary>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间</param>
        ///<param name="selectedCounters">指选中的计数器</param>
        ///<param name="userNumbers">用户集合</param>
        ///<param name="clientGroupName">大客户组名称</param>
        ///<param name="filters">CDL查询条件</param>
        [Obsolete]
        private StringBuilder ConstructSQLString(int vendorId, int versionId, AlysTime alysTime, string[] selectedCounters, long[] userNumbers, string clientGroupName, CdlQueryFilter[] filters)
        {
            var cvf = CdlVendorFields.GetInstance(vendorId, versionId).TableName;
            //选择语句部分
            StringBuilder selectPart = ConstructSelectedItemsString(selectedCounters);
            //条件语句部分
            StringBuilder conditionPart = ConstructConditionString(userNumbers, filters);

            conditionPart.Append(conditionPart.Length == 0 ? string.Empty : " and ");
            conditionPart.Append(" " + alysTimeCondition(alysTime) + " ");
            StringBuilder sb = new StringBuilder();
            // Every row gets a first column 大客户组 holding the group name as a quoted literal, with
            // quotes doubled and null turned into an empty string. The client-group code relies on
            // this when it later writes the group name into column 0.
            sb.Append("select '" + (clientGroupName ?? string.Empty).Replace("'", "''") + "' as 大客户组 ,");
            if (selectPart.Length != 0)
            {
                sb.Append(selectPart + " from " + cvf);
            }

            sb.Append(conditionPart.Length != 0 ? " where " + conditionPart : string.Empty);
            return sb;
        }

        private StringBuilder ConstructSQLString(int vendorId, int versionId, AlysTime alysTime, string[] selectedCounters, ClientGroupInfo[] clientGroups, CdlQueryFilter[] filters)
        {
            // Produces one select per client group, joined with union all, so a user in two groups
            // is returned once per group. An empty array yields an empty string.
            StringBuilder sbSqlInfo = new StringBuilder();
            foreach (ClientGroupInfo info in clientGroups)
            {
                // The separator goes in only from the second group on.
                if (sbSqlInfo.Length != 0) sbSqlInfo.Append(" union all ");
                sbSqlInfo.Append(ConstructSQLString(vendorId, versionId, alysTime, selectedCounters, info.UserNumbers, info.ClienGroupName, filters));
            }
            return sbSqlInfo;
        }


        /// <summary>
        /// 获取 SQL语句
        ///  语句组成部分包括：选择部分 SELECT XXX 和条件部分 Where XXX
        /// </summary>
        /// <param name="vendorId">厂商ID</param>
        /// <param name="versionId">版本ID</param>
        /// <param name="alysTime">时间</param>
        /// <param name="selectedCounters">指选中的计数器</param>
        /// <param name="filters">CDL查询条件</param>
        [Obsolete]
        private StringBuilder ConstructSQLString(int vendorId, int versionId, AlysTime alysTime, string[] selectedCounters, CdlQueryFilter[] filters)
        {
            // Same shape as the other builders, restricted only by the CounterDef filters and the
            // time range.
            var cvf = CdlVendorFields.GetInstance(vendorId, versionId).TableName;
            //选择语句部分
            StringBuilder selectPart = ConstructSelectedItemsString(selectedCounters);
            //条件语句部分
            StringBuilder conditionPart = ConstructConditionString(filters);

            conditionPart.Append(conditionPart.Length == 0 ? string.Empty : " and ");
            conditionPart.Append(" " + alysTimeCondition(alysTime) + " ");
            StringBuilder sb = new StringBuilder();
            sb.Append("select ");
            if (selectPart.Length != 0)
            {
                sb.Append(selectPart + " from " + cvf);
            }

            sb.Append(conditionPart.Length != 0 ? " where " + conditionPart : string.Empty);
            return sb;
        }

        /// <summary>
        /// Returns the SQL time restriction. Only when start and end fall on the same calendar day
        /// and hours are chosen is the hour test built here; otherwise AlysTime.GetTimeWhere
        /// receives the column names s_hour and call_start_time. The column names are fixed and are
        /// not taken from the vendor field set.
        /// </summary>
        private string alysTimeCondition(AlysTime alysTime)
        {

            string hourExpression = null;
            if (alysTime.StartDate.Date == alysTime.EndDate.Date && alysTime.HasHours)
            {
                //如果时间只选了一天，则找出该天指定小时
                switch (alysTime.Hours.Length)
                {
                    case 1:

                        // One hour gives a half-open range on call_start_time. Example: day D with
                        // hour 8 gives >= D 08:00 and < D 09:00, both written through
                        // AdoNetHelper's date-time expression.
                        DateTime dt = alysTime.EndDate.Date.AddHours(alysTime.Hours[0]);
                        hourExpression = " {0}>=" + AdoNetHelper.Instance.GetDateTimeExpression(dt);
                        hourExpression += " and {0}<" + AdoNetHelper.Instance.GetDateTimeExpression(dt.AddHours(1));
                        hourExpression = string.Format(hourExpression, "call_start_time");
                        break;
                    // An empty hour list leaves the expression null.
                    case 0:
                        break;
                    default:

                        // Several hours give the whole day as a half-open date range plus s_hour
                        // in the list. Example: hours 8, 9 and 20 give s_hour in (8,9,20) within
                        // [D, D + 1 day).
                        hourExpression = " {0}>=" + AdoNetHelper.Instance.GetDateExpression(alysTime.EndDate.Date);
                        hourExpression += " and {0}<" + AdoNetHelper.Instance.GetDateExpression(alysTime.EndDate.Date.AddDays(1));
                        hourExpression += " and {1} in (" + BasicOperatorHelper.ArrayToSplitedString(alysTime.Hours, ",") + ")";
                        hourExpression = string.Format(hourExpression, "call_start_time", "s_hour");
                        break;
                }
            }
            else
            {
                hourExpression = alysTime.GetTimeWhere("s_hour", "call_start_time", "call_start_time");
            }
            return hourExpression;

        }
        #endregion
        

        #region 不依赖于查询框架实现

        /// <summary>
        /// Carrier prefix list that DecideOperator loads on first use and keeps for the life of
        /// this instance; later changes to its source are not picked up.
        /// </summary>
        private IList<CdlCfgOfficedata> cdlCfgOfficedatas = null;

        #region GenericQuery

        /// <summary>
        /// Wraps getMdataTableGenric. A null or empty SQL string returns null without touching the
        /// database, and a cancelled read also returns null; otherwise SetupCaptions is applied to
        /// the result. Errors are logged again and rethrown unchanged.
        /// </summary>
        private MDataTable CDIGenericQuery(string sql,string initSiteOidCounterId, BackgroundWorker bw, DoWorkEventArgs e)
        {
            MDataTable mdataTable = new MDataTable();

            try
            {
                if (string.IsNullOrEmpty(sql))
                {
                    return null;
                }
                mdataTable = getMdataTableGenric(sql, initSiteOidCounterId, bw, e);
                if (mdataTable != null)
                {
                    mdataTable.SetupCaptions();

                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                throw;
            }

            return mdataTable;
            
        }

        private void backgroundWorkerForCdlGenericQuery_DoWork(object sender, DoWorkEventArgs e)
        {


            // Expects e.Argument to be a Dictionary<string, object> with the keys vendorFields (a
            // CdlVendorFields), sql (the statement text) and selectedCounters (the counter ids the
            // user chose), plus an optional ClientGroupInfos. Any other argument type throws.
            var arg = e.Argument as Dictionary<string, object>;
            if (arg == null)
                throw new ApplicationException(
                    "e.Argument should be assigned a IDictionary<string, object> of arguments.");
            var vendorFields = (CdlVendorFields)arg["vendorFields"];
            // Counter ids of the helper columns, resolved from the vendor field set so they can be
            // compared with the caller's selection when deciding which columns to drop.
            string strInitSiteOidCounterId = vendorFields.GetCounterIdByCommonName("init_site_oid");

            string strCallingNumberCounterId = vendorFields.GetCounterIdByCommonName("calling_number");
            string strCalledNumberCounterId = vendorFields.GetCounterIdByCommonName("called_number");
            string sql = arg["sql"] as string;

            // The worker is passed on so the read can be cancelled; a cancelled read leaves mdt
            // null.
            MDataTable mdt = CDIGenericQuery(sql, strInitSiteOidCounterId, sender as BackgroundWorker, e);

            var selectedCounters = arg["selectedCounters"] as string[];
            List<string> selectedCounterList = new List<string>(selectedCounters);
            // Group mode: an empty copy of the schema is filled with each group's matching rows,
            // with column 0 overwritten by the group name. A number listed in two groups therefore
            // yields its rows twice, once per group.
            if (arg.ContainsKey("ClientGroupInfos"))
            {
                MDataTable mdtResult = mdt.Clone();
                mdtResult.Clear();
                mdtResult.AcceptChanges();
                ClientGroupInfo[] clientGroupInfos = arg["ClientGroupInfos"] as ClientGroupInfo[];
                foreach (ClientGroupInfo clienGroupInfo in clientGroupInfos)
                {
                    foreach (long number in clienGroupInfo.UserNumbers)
                    {

                        // Rows are matched in memory with a DataTable filter on the literal
                        // columns calling_number and called_number, comparing the number as a
                        // string.
                        DataRow[] rows = mdt.Select(string.Format(" calling_number = '{0}' or called_number = '{0}'", number));
                        foreach (DataRow row in rows)
                        {
                            // Writing column 0 changes the source row as well, but only the
                            // ItemArray snapshot taken next goes into the result, and a later
                            // group overwrites the value again before taking its own copy.
                            row[0] = clienGroupInfo.ClienGroupName;
                            mdtResult.Rows.Add(row.ItemArray);
                        }

                    }
                }
                mdtResult.AcceptChanges();
                // Helper number columns the user did not pick are removed only after grouping,
                // because the matching above needs them.
                if (!selectedCounterList.Contains(strCallingNumberCounterId)) mdtResult.Columns.Remove(("calling_number"));
                if (!selectedCounterList.Contains(strCalledNumberCounterId)) mdtResult.Columns.Remove(("called_number"));
                mdtResult.AcceptChanges();
                mdt = mdtResult;

            }
            if (mdt != null)
            {
                // init_site_oid was needed only for the coordinate lookup, so it is dropped unless
                // the caller selected that counter.
                if (!selectedCounterList.Contains(strInitSiteOidCounterId)) mdt.Columns.Remove("init_site_oid");
                mdt.AcceptChanges();

            }
            // The table, or null, is handed back to the worker's completion event through
            // e.Result.
            e.Result = mdt;
        }

        #endregion
        #region  4.2.1	用户自定义查询

        ///<summary>
        ///自定义CDL查询
        ///</summary>
        ///<param name="versionId">版本ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="alysTime">分析时间</param>
        ///<param name="selectedCounters">选中的CDL查询条件</param>
        ///<param name="filters">过滤条件</param>
        public MDataTable QueryCdlCustom(int vendorId, int versionId, AlysTime alysTime, string[] selectedCounters, CdlQueryFilter[] filters)
        {
            // The field set is resolved with the instance service type, which is declared as OneX
            // in this class.
            var cvf = CdlVendorFields.GetInstance(vendorId, versionId, this._serviceType);
            string strInitSiteOidCounterId = cvf.GetCounterIdByCommonName("init_site_oid");

            // Two copies of the selection: selectedCounterList gets the init_site_oid counter
            // added for the coordinate lookup, while selectedCounterListOlder keeps the caller's
            // choice and decides afterwards whether that column is removed again.
            List<string> selectedCounterList = new List<string>(selectedCounters);//选中的计数器
            List<string> selectedCounterListOlder = new List<string>(selectedCounters);
            if (!selectedCounterList.Contains(strInitSiteOidCounterId))
            {
                selectedCounterList.Add(strInitSiteOidCounterId);
            }

            string sql = ConstructSQLString(vendorId, versionId, alysTime, selectedCounterList.ToArray(), filters).ToString();
            // No worker is passed, so this query cannot be cancelled.
            MDataTable mdt = CDIGenericQuery(sql,  strInitSiteOidCounterId, null,null);

            if (mdt != null)
            {
                // The helper column's name equals its counter id because of the alias in the
                // select list.
                if (!selectedCounterListOlder.Contains(strInitSiteOidCounterId)) mdt.Columns.Remove((strInitSiteOidCounterId));
                mdt.AcceptChanges();
                
            }
            mdt = TablesManager.TableFormat(mdt);
            var cdls = CdlCounterDef.GetDictByVendorVersion(vendorId, versionId);

            // Columns for selected counters whose database field is city_id, vendor_id or
            // version_id get fixed captions; the columns are named by counter id. The dictionary
            // is scanned three times, once per field.
            foreach (var pair in cdls)
            {
                if (pair.Value.FieldName == "city_id")
                    if (selectedCounterList.Contains(pair.Key)) mdt.Columns[pair.Key].Caption = "城市"; 
            }

            foreach (var pair in cdls)
            {
                if (pair.Value.FieldName == "vendor_id")
                    if (selectedCounterList.Contains(pair.Key)) mdt.Columns[pair.Key].Caption = "厂商"; 
            }
            foreach (var pair in cdls)
            {
                if (pair.Value.FieldName == "version_id")
                    if (selectedCounterList.Contains(pair.Key)) mdt.Columns[pair.Key].Caption = "版本"; 
            }
            return mdt;
            
        }

        ///<summary>
        /// 用JobWorker 重新集成了QueryCdlCustom方法
        ///【3.7版修改】
        ///自定义CDL查询
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">分析时间</param>
        ///<param name="selectedCounters">选中的CDL查询条件</param>
        ///<param name="filters">过滤条件</param>
        ///<param name="serviceType">服务类型</param>
        [JobDescription("用户自定义查询")]
        public int QueryCdlCustom7(int cityId, int vendorId, int versionId, AlysTime alysTime, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceType)
        {
  
            // Hands the whole query to ICdlQuery as a progressive job and returns its job id at
            // once, so the rows are delivered through the job mechanism rather than through this
            // return value. The listener is assigned before the call so the job reports to the
            // same listener.
            ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
            cdlQuery.JobProgressListener = JobProgressListener;
            int jobId = cdlQuery.QueryProgressive(cityId, vendorId, versionId, serviceType, selectedCounters, alysTime, filters);


            return jobId;
        }
        #endregion

        #region 4.2.2	查询用户近期话单


        ///<summary>
        ///统计用户近期话单
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="userNumbers">用户号码集合</param>
        ///<param name="selectedCounters">已选中的计数器</param>
        ///<param name="startTime">起始时间</param>
        [JobDescription("查询用户近期话单")]
        public RecentCdlForUser GetRecentCdlByUserService(int cityId, int vendorId, int versionId, long[] userNumbers, string[] selectedCounters, DateTime startTime)
        {
            // Returns an object built from this analysis service and the parameters; any querying
            // is done inside RecentCdlForUser.
            return new RecentCdlForUser(this, cityId, vendorId, versionId, userNumbers, selectedCounters, startTime);
        }

        ///<summary>
        /// 用户实时话单
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="startTime">起始时间</param>
        ///<param name="userNumbers">用户号码集合</param>
        ///<param name="selectedCounters">已选中的计数器</param>
        ///<param name="filters">CDL过滤条件</param>
        ///<param name="serviceType">服务类型</param>
        [JobDescription("查询用户实时话单")]
        public MDataTable QueryRecentCdlByUser(int cityId, int vendorId, int versionId, DateTime startTime, long[] userNumbers, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceType)
        {

            // ICdlQuery takes user numbers as strings, so each long is converted with ToString.
            List<string> userNumberStrs = new List<string>();
            for (int i = 0; i < userNumbers.Length; i++)
            {
                userNumberStrs.Add(userNumbers[i].ToString());
            }
            ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
            cdlQuery.JobProgressListener = JobProgressListener;
            // The time range runs from startTime to the moment of the call, taken from
            // DateTime.Now.
            MDataTable mDataTable = cdlQuery.QueryForCallingUser(cityId, vendorId, versionId, serviceType, selectedCounters, new AlysTime(startTime, DateTime.Now), userNumberStrs, filters);

            // Captions follow the service type's table name; for example, EvDO uses DTCdlQueryDO.
            mDataTable.SetupCaptions(GetMDataTableName(serviceType));

            return mDataTable;
        }




        ///<summary>
        ///用户近期话单
        ///</summary>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间范围</param>
        ///<param name="userNumber">用户号码</param>
        ///<param name="selectedCounters">已选中的计数器</param>
        ///<param name="filters">过滤条件</param>
        public MDataTable QueryCdlByUser(int vendorId, int versionId, AlysTime alysTime, long userNumber, string[] selectedCounters, CdlQueryFilter[] filters)
        {
            // SQL-text path for a single user, matched as either the calling or the called party;
            // the site-coordinate helper column is added and then removed unless it was selected.
            var cvf = CdlVendorFields.GetInstance(vendorId, versionId, this._serviceType);
            string strInitSiteOidCounterId = cvf.GetCounterIdByCommonName("init_site_oid"); 

            List<string> selectedCounterList = new List<string>(selectedCounters);
            List<string> selectedCounterListOlder = new List<string>(selectedCounters);
            if (!selectedCounterList.Contains(strInitSiteOidCounterId))
            {
                selectedCounterList.Add(strInitSiteOidCounterId);
            }

            // Select aliases are counter ids, so the columns of the result are named by counter
            // id.
            string sql = ConstructSQLString(vendorId, versionId, alysTime, selectedCounterList.ToArray(), userNumber,
                                                       filters).ToString();

            MDataTable mdt = CDIGenericQuery(sql, strInitSiteOidCounterId, null,null);
            if (mdt != null)
            {
                if (!selectedCounterListOlder.Contains(strInitSiteOidCounterId)) mdt.Columns.Remove((strInitSiteOidCounterId));
                mdt.AcceptChanges();

            }
            return mdt;
            
        }

        ///<summary>
        ///用户近期话单【这个byUser就是根据用户号码来查这个用户的电话记录】
        ///【3.7版修改】
        ///</summary>
        ///<param name="cityId">城市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">分析时间</param>
        ///<param name="userNumbers">用户集合</param>
        ///<param name="selectedCounters">选择的计数器集合</param>
        ///<param name="filters">其他过滤器</param>
        [Obsolete]
        public MDataTable QueryCdlByUser(int cityId, int vendorId, int versionId, AlysTime alysTime, long[] userNumbers, string[] selectedCounters, CdlQueryFilter[] filters)
        {
            // Field set and helper column are handled as in the single-user overload; the instance
            // service type is used.
            var vendorFields = CdlVendorFields.GetInstance(vendorId, versionId, this._serviceType);
            string strInitSiteOidCounterId = vendorFields.GetCounterIdByCommonName("init_site_oid"); 

            List<string> selectedCounterList = new List<string>(selectedCounters);
            List<string> selectedCounterListOlder = new List<string>(selectedCounters);
            if (!selectedCounterList.Contains(strInitSiteOidCounterId))
            {
                selectedCounterList.Add(strInitSiteOidCounterId);
            }

            // Builds column and condition objects instead of SQL text. The user restriction is one
            // In condition on CurSubcriberNumber listing all numbers, and AddAlysTime adds the
            // time range.
            CdlQueryColumns cqColumns = new CdlQueryColumns(vendorId, versionId, this._serviceType);
            cqColumns.AddByCounterIds(selectedCounterList);

            CdlQueryCondition cqCondition = new CdlQueryCondition(vendorId, versionId);
            cqCondition.Add(CdlCounterDef.CurSubcriberNumber, ConditionOp.In, userNumbers);
            cqCondition.AddAlysTime(alysTime);
            MDataTable mdt = CdlRecord.Query(cityId, cqColumns, cqCondition);
            if (mdt != null)
            {
                // The helper column is dropped by its name init_site_oid unless the caller
                // selected the counter.
                if (!selectedCounterListOlder.Contains(strInitSiteOidCounterId)) mdt.Columns.Remove(("init_site_oid"));
                mdt.AcceptChanges();

            }

            // Captions always use the default table name here, whatever the data's service type.
            mdt.SetupCaptions(DefaultMDataTableName);
            return mdt;
        }

        ///<summary>
        ///CDL详情分析
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间范围</param>
        ///<param name="userNumbers">用户号码集合</param>
        ///<param name="selectedCounters">已选中的计数器字段</param>
        ///<param name="filters">CDL查询条件</param>
        ///<param name="serviceType">服务类型</param>
        [JobDescription("CDL详情分析")]
        public MDataTable QueryCdlByUser8b(int cityId, int vendorId, int versionId, AlysTime alysTime, long[] userNumbers, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceType)
        {
            // Columns are built with the instance service type (OneX), while the condition below
            // receives the serviceType argument; the captions follow the argument.
            var vendorFields = CdlVendorFields.GetInstance(vendorId, versionId, this._serviceType);
            string strInitSiteOidCounterId = vendorFields.GetCounterIdByCommonName("init_site_oid"); 


            List<string> selectedCounterList = new List<string>(selectedCounters);
            List<string> selectedCounterListOlder = new List<string>(selectedCounters);
            if (!selectedCounterList.Contains(strInitSiteOidCounterId))
            {
                selectedCounterList.Add(strInitSiteOidCounterId);
            }

            CdlQueryColumns cqColumns = new CdlQueryColumns(vendorId, versionId, this._serviceType);
            cqColumns.AddByCounterIds(selectedCounterList);

            CdlQueryCondition cqCondition = new CdlQueryCondition(vendorId, versionId, serviceType);
            cqCondition.Add(CdlCounterDef.CurSubcriberNumber, ConditionOp.In, userNumbers);
            cqCondition.AddAlysTime(alysTime);
            MDataTable mdt = CdlRecord.Query(cityId, cqColumns, cqCondition);
            if (mdt != null)
            {
                if (!selectedCounterListOlder.Contains(strInitSiteOidCounterId)) mdt.Columns.Remove(("init_site_oid"));
                mdt.AcceptChanges();

            }
            mdt.SetupCaptions(GetMDataTableName(serviceType));
            return mdt;
        }

        ///<summary>
        /// 用JobWorker 重新实现了QueryCdlByUser 方法
        /// 3.8版添加服务类型
        ///【3.7版修改】
        ///用户近期话单【这个byUser就是根据用户号码来查这个用户的电话记录】
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">分析时间</param>
        ///<param name="userNumbers">用户号码集合</param>
        ///<param name="selectedCounters">已选中的计数器</param>
        ///<param name="filters">CDL查询条件</param>
        ///<param name="serviceTypes">服务类型</param>
        [JobDescription("单用户分析")]
        public int QueryCdlByUser8(int cityId, int vendorId, int versionId, AlysTime alysTime, long[] userNumbers, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceTypes)
        {

            // Unlike QueryCdlByUser8b, no helper column is added, so the selected counters go to
            // the job unchanged, and the method returns a job id instead of a table.
            CdlQueryColumns cqColumns = new CdlQueryColumns(vendorId,versionId, serviceTypes);
            cqColumns.AddByCounterIds(selectedCounters);

            CdlQueryCondition cqCondition = new CdlQueryCondition(vendorId,versionId, serviceTypes);
            cqCondition.Add(CdlCounterDef.CurSubcriberNumber, ConditionOp.In, userNumbers);
            cqCondition.AddAlysTime(alysTime);

            ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
            cdlQuery.JobProgressListener = JobProgressListener;
            int jobId = cdlQuery.QueryProgressive(cityId, cqColumns, cqCondition);


            return jobId;


        }



        #endregion

        #region 4.2.3 大客户分析

        #region  大客户分析之用户话单查询
        ///<summary>
        ///大客户清单话单查询
        ///</summary>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间</param>
        ///<param name="clientGroups">大客户组</param>
        ///<param name="selectedCounters">计数器</param>
        ///<param name="filters">CDL查询条件</param>
        public MDataTable QueryCdlByClientGroup(int vendorId, int versionId, AlysTime alysTime, ClientGroupInfo[] clientGroups, string[] selectedCounters, CdlQueryFilter[] filters)
        {
            // Single-query path for several client groups: user numbers from all groups are merged
            // without duplicates, one SQL query fetches their rows, and the rows are then split
            // back into groups in memory.
            List<long> userNumbers = new List<long>();
            List<string> selectedCounterList = new List<string>(selectedCounters);
            List<string> selectedCounterListOlder = new List<string>(selectedCounters);
            var vendorFields = CdlVendorFields.GetInstance(vendorId, versionId, this._serviceType);
            string strCallingNumberCounterId = vendorFields.GetCounterIdByCommonName("calling_number");
            string strCalledNumberCounterId = vendorFields.GetCounterIdByCommonName("called_number");
            string strInitSiteOidCounterId = vendorFields.GetCounterIdByCommonName("init_site_oid");
            // The calling and called number columns are needed to assign rows to groups, and
            // init_site_oid is needed for coordinates. Each is added only if it is absent, and
            // removed at the end unless the caller selected it.
            if (!selectedCounterList.Contains(strCallingNumberCounterId)) selectedCounterList.Add(strCallingNumberCounterId);
            if (!selectedCounterList.Contains(strCalledNumberCounterId)) selectedCounterList.Add(strCalledNumberCounterId);
            if (!selectedCounterList.Contains(strInitSiteOidCounterId)) selectedCounterList.Add(strInitSiteOidCounterId);

            foreach (ClientGroupInfo clientGroupInfo in clientGroups)
            {
                foreach (long userNumber in clientGroupInfo.UserNumbers)
                {
                    if (!userNumbers.Contains(userNumber))
                    {
                        userNumbers.Add(userNumber);
                    }
                }
            }
            // An empty group name is passed, so the first column 大客户组 holds '' in every fetched
            // row and is filled per group below.
            string sql = ConstructSQLString(vendorId, versionId, alysTime, selectedCounterList.ToArray(), userNumbers.ToArray(),"",
                                                       filters).ToString();
            MDataTable mdt = CDIGenericQuery(sql, strInitSiteOidCounterId, null,null);
            // Empty copy of the fetched schema, including the 大客户组 column, which receives the rows
            // group by group.
            MDataTable mdtResult = mdt.Clone();
            mdtResult.Clear();
            mdtResult.AcceptChanges();
            foreach (ClientGroupInfo clientGroupInfo in clientGroups)
            {
                foreach (long userNumber in clientGroupInfo.UserNumbers)
                {

                    // The filter uses the counter-id column names, which are the aliases in the
                    // select list, and compares the number as text. A user's rows match on either
                    // side of the call.
                    DataRow[] rows =
                        mdt.Select(string.Format(" {1} = '{0}' or {2} = '{0}'",
                                                 userNumber, strCallingNumberCounterId, strCalledNumberCounterId));
                    foreach (DataRow row in rows)
                    {
                        // Column 0 is the group column from the select; the source row is
                        // overwritten and then copied through its ItemArray.
                        row[0] = clientGroupInfo.ClienGroupName;
                        mdtResult.Rows.Add(row.ItemArray);
                    }

                }
            }
            // Helper columns are dropped by counter-id name unless they were part of the caller's
            // original selection.
            if (!selectedCounterListOlder.Contains(strCallingNumberCounterId)) mdtResult.Columns.Remove((strCallingNumberCounterId));
            if (!selectedCounterListOlder.Contains(strCalledNumberCounterId)) mdtResult.Columns.Remove((strCalledNumberCounterId));
            if (!selectedCounterListOlder.Contains(strInitSiteOidCounterId)) mdtResult.Columns.Remove((strInitSiteOidCounterId));
            mdtResult.AcceptChanges();
            return mdtResult;
        }

        ///<summary>
        ///大客户清单话单查询
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间</param>
        ///<param name="clientGroups">大客户组</param>
        ///<param name="selectedCounters">计数器</param>
        ///<param name="filters">CDL查询条件</param>
        public MDataTable QueryCdlByClientGroup(int cityId, int vendorId, int versionId, AlysTime alysTime, ClientGroupInfo[] clientGroups, string[] selectedCounters, CdlQueryFilter[] filters)
        {
            // Keeps the older signature by fixing the service type to OneX.
            return QueryCdlByClientGroup8(cityId, vendorId, versionId, alysTime, clientGroups, selectedCounters, filters, ServiceTypes.OneX);
        }


        ///<summary>
        ///大客户清单话单查询
        ///【3.7版修改】
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间</param>
        ///<param name="clientGroups">大客户组</param>
        ///<param name="selectedCounters">计数器</param>
        ///<param name="filters">CDL查询条件</param>
        ///<param name="serviceType">服务类型</param>
        public MDataTable QueryCdlByClientGroup8(int cityId, int vendorId, int versionId, AlysTime alysTime, ClientGroupInfo[] clientGroups, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceType)
        {
            // Numbers are held as strings because QueryForCallingUser takes strings; duplicates
            // across groups are removed so each user is queried once.
            List<string> userNumbers = new List<string>();
            List<string> selectedCounterList = new List<string>(selectedCounters);
            List<string> selectedCounterListOlder = new List<string>(selectedCounters);
            CdlVendorFields vendorFields = CdlVendorFields.GetInstance(vendorId, versionId, serviceType);
            string strCallingNumberCounterId = vendorFields.GetCounterIdByCommonName("calling_number");
            string strCalledNumberCounterId = vendorFields.GetCounterIdByCommonName("called_number");
            string strInitSiteOidCounterId = vendorFields.GetCounterIdByCommonName("init_site_oid");
            if (!selectedCounterList.Contains(strCallingNumberCounterId)) selectedCounterList.Add(strCallingNumberCounterId);
            if (!selectedCounterList.Contains(strCalledNumberCounterId)) selectedCounterList.Add(strCalledNumberCounterId);
            if (!selectedCounterList.Contains(strInitSiteOidCounterId)) selectedCounterList.Add(strInitSiteOidCounterId);

            foreach (ClientGroupInfo clientGroupInfo in clientGroups)
            {
                foreach (long userNumber in clientGroupInfo.UserNumbers)
                {
                    if (!userNumbers.Contains(userNumber.ToString()))
                    {
                        userNumbers.Add(userNumber.ToString());
                    }
                }
            }
            ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
            cdlQuery.JobProgressListener = JobProgressListener;
            // Fetches the rows of all users in one call. The result has no group column, so one is
            // prepended below.
            DataTable dtCDL = cdlQuery.QueryForCallingUser(cityId, vendorId, versionId, serviceType, selectedCounterList, alysTime, userNumbers, filters);

            MDataTable dtResult = new MDataTable();
            // The group column comes first, so every copied row is shifted by one: index 0 holds
            // the group name and the source values start at index 1.
            dtResult.Columns.Add("大客户组", typeof(string));
            
            foreach (DataColumn item in dtCDL.Columns)
            {
                dtResult.Columns.Add(item.ColumnName,item.DataType);
            }
            foreach (ClientGroupInfo clientGroupInfo in clientGroups)
            {
                foreach (long userNumber in clientGroupInfo.UserNumbers)
                {

                    // Rows are matched on the CurSubcriberNumber column, the subscriber each
                    // record belongs to; a number listed in two groups appears under both.
                    DataRow[] rows = dtCDL.Select(string.Format(" {0} = '{1}'", CdlCounterDef.CurSubcriberNumber,
                                                userNumber));
                    foreach (DataRow row in rows)
                    {
                        // Example: a source row with 5 values becomes a 6-element array whose
                        // first element is the group name.
                        object[] rowItems = new object[dtCDL.Columns.Count + 1];
                        rowItems[0] = clientGroupInfo.ClienGroupName;
                        row.ItemArray.CopyTo(rowItems, 1);
                        dtResult.Rows.Add(rowItems);
                    }

                }
            }
            // Helper columns are removed by their literal field names unless the caller picked the
            // matching counter.
            if (!selectedCounterListOlder.Contains(strCallingNumberCounterId)) dtResult.Columns.Remove(("calling_number"));
            if (!selectedCounterListOlder.Contains(strCalledNumberCounterId)) dtResult.Columns.Remove(("called_number"));
            if (!selectedCounterListOlder.Contains(strInitSiteOidCounterId)) dtResult.Columns.Remove(("init_site_oid"));
            dtResult.AcceptChanges();
            dtResult.TableName = GetMDataTableName(serviceType);//设置表名称
            dtResult.SetupCaptions();
            
            return dtResult;
        }


        #endregion

        #region  大客户分析之用户服务统计分析
        
        ///<summary>
        /// 大客户组分析
        /// 2009-10-19 用JobWork重写
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间</param>
        ///<param name="clientGroups">大客户组</param>
        ///<param name="selectedCounters">计数器</param>
        ///<param name="filters">CDL查询条件</param>
        ///<param name="serviceType">服务类型</param>
        ///<param name="isVipDate">是否查询大客户数据</param>
        [JobDescription("大客户组分析")]
        public MDataTable QueryCdlByClientGroups9(int cityId, int vendorId, int versionId, AlysTime alysTime, ClientGroupInfo[] clientGroups, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceType,bool isVipDate)
        {
            // isVipDate chooses the data source: the VIP customer query or the CDL query for
            // calling users. Helper counters are added only in the non-VIP OneX case; otherwise
            // the three counter ids stay empty strings.
            List<string> userNumbers = new List<string>();
            List<string> selectedCounterList = new List<string>(selectedCounters);
            List<string> selectedCounterListOlder = new List<string>(selectedCounters);
            string strCallingNumberCounterId = "";
            string strCalledNumberCounterId = "";
            string strInitSiteOidCounterId = "";
            
            if (!isVipDate && serviceType == ServiceTypes.OneX)
            {
                CdlVendorFields vendorFields = CdlVendorFields.GetInstance(vendorId, versionId, serviceType);
                strCallingNumberCounterId = vendorFields.GetCounterIdByCommonName("calling_number");
                strCalledNumberCounterId = vendorFields.GetCounterIdByCommonName("called_number");
                strInitSiteOidCounterId = vendorFields.GetCounterIdByCommonName("init_site_oid");
                
                if (!selectedCounterList.Contains(strCallingNumberCounterId)) selectedCounterList.Add(strCallingNumberCounterId);
                if (!selectedCounterList.Contains(strCalledNumberCounterId)) selectedCounterList.Add(strCalledNumberCounterId);
                if (!selectedCounterList.Contains(strInitSiteOidCounterId)) selectedCounterList.Add(strInitSiteOidCounterId);
            }

            foreach (ClientGroupInfo clientGroupInfo in clientGroups)
            {
                foreach (long userNumber in clientGroupInfo.UserNumbers)
                {
                    if (!userNumbers.Contains(userNumber.ToString()))
                    {
                        userNumbers.Add(userNumber.ToString());
                    }
                }
            }
            ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
            cdlQuery.JobProgressListener = JobProgressListener;
            DataTable dtCDL;
            // VIP path: the filter carries the time range, the single city, the service type as 1X
            // for OneX and DO otherwise, vendor and version, and the merged numbers. The caller's
            // selectedCounters are passed unchanged, and filters are not used.
            if (isVipDate)
            {
                VIPCustomerQuery query = new VIPCustomerQuery();
                VIPCustomerFilter queryFilter = new VIPCustomerFilter();
                queryFilter.AlyTime = alysTime;
                queryFilter.CityIds = new int[] { cityId };
                queryFilter.ServiceType = serviceType == ServiceTypes.OneX ? "1X" : "DO";
                queryFilter.TempVendorID = vendorId;
                queryFilter.TempVersionID = versionId;
                queryFilter.VIPCustomerNbs =userNumbers.ToArray();
                dtCDL = query.GetVIPCustomerInfo(JobProgressListener, queryFilter,vendorId, versionId, selectedCounters, false);
            }
            else
            {
                // CDL path, using the counter list that may have been extended above.
                dtCDL = cdlQuery.QueryForCallingUser(cityId, vendorId, versionId, serviceType, selectedCounterList, alysTime, userNumbers, filters);
            }

            MDataTable dtResult = new MDataTable();
            dtResult.Columns.Add("大客户组", typeof(string));

            foreach (DataColumn item in dtCDL.Columns)
            {
                dtResult.Columns.Add(item.ColumnName, item.DataType);
            }
            foreach (ClientGroupInfo clientGroupInfo in clientGroups)
            {
                foreach (long userNumber in clientGroupInfo.UserNumbers)
                {

                    // Rows from both sources are matched on the CurSubcriberNumber column, so the
                    // VIP result must carry a column of that name.
                    DataRow[] rows = dtCDL.Select(string.Format(" {0} = '{1}'", CdlCounterDef.CurSubcriberNumber, userNumber));
                    foreach (DataRow row in rows)
                    {
                        object[] rowItems = new object[dtCDL.Columns.Count + 1];
                        rowItems[0] = clientGroupInfo.ClienGroupName;
                        row.ItemArray.CopyTo(rowItems, 1);
                        dtResult.Rows.Add(rowItems);
                    }

                }
            }
            // Nothing was added for VIP data or for EvDO, so in those cases no column is removed.
            if (!isVipDate && serviceType != ServiceTypes.EvDO)
            {
                if (!selectedCounterListOlder.Contains(strCallingNumberCounterId)) dtResult.Columns.Remove(("calling_number"));
                if (!selectedCounterListOlder.Contains(strCalledNumberCounterId)) dtResult.Columns.Remove(("called_number"));
                if (!selectedCounterListOlder.Contains(strInitSiteOidCounterId)) dtResult.Columns.Remove(("init_site_oid"));
            }
            dtResult.AcceptChanges();
            dtResult.TableName = GetMDataTableName(serviceType);//设置表名称
            dtResult.SetupCaptions();
            return dtResult;
            
        }
        #endregion

        #endregion

        #region  4.2.4	用户分析

        ///<summary>
        ///CDL按用户统计
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="callType">呼叫类型，主叫，被叫，主被叫</param>
        ///<param name="objFilter">查询范围，地市，地域，BSC,网元分</param>
        ///<param name="alysTime">分析时间范围</param>
        ///<param name="conditions">过滤条件</param>
        public MDataTable AnalyseCdlByUser(int cityId, int vendorId, int versionId, CdlCallType callType, ObjFilter objFilter, AlysTime alysTime, CdlAnalysisCondition[] conditions)
        {

            //结果表
            MDataTable result = new MDataTable();
            // Fixed output columns; cfc_N and cfc_NRate columns are added on the fly for every cfc
            // value found in the data.
            result.TableName = "DTCDLAnalyseByUser";
            result.Columns.Add("curSubscriberNumber", typeof(string)).Caption = "号码";
            result.Columns.Add("mobileManufacture", typeof(string)).Caption = "手机型号"; 
            result.Columns.Add("province", typeof(string)).Caption = "省市区";
            result.Columns.Add("city", typeof(string)).Caption = "地市区";
            result.Columns.Add("callCount", typeof(long)).Caption = "总次数";
            result.Columns.Add("traffic", typeof(double)).Caption = "话务量";
            result.Columns.Add("successed", typeof(long)).Caption = "呼叫成功次数";
            result.Columns.Add("successedRate", typeof(double)).Caption = "呼叫成功比率";
            result.Columns.Add("failed", typeof(long)).Caption = "呼叫失败次数";
            result.Columns.Add("failedRate", typeof(double)).Caption = "呼叫失败比率";
            result.AcceptChanges();

            //经条件筛选后的输出结果
            MDataTable output = new MDataTable();
          
            string middleTableName = null;
            try
            {

                Stopwatch watch = new Stopwatch();
                watch.Start();
                var cvf = CdlVendorFields.GetInstance(vendorId, versionId);
                string tableName = cvf.TableName;

                string strInitSectorOid = null, strCurSubscriberNumber = null, strCallingNumberProvince = null, strCalledNumberProvince = null, strCallingNumberCity = null, strCalledNumberCity = null, strMobileProvince = null, strMobileCity = null, strMobileManufacture = null;

                // Fixed database field names used to read the query result, independent of the
                // vendor field set.
                strInitSectorOid = "init_sector_oid";
                strCurSubscriberNumber = "cur_subscriber_number";
                strCallingNumberProvince = "calling_number_province";
                strCalledNumberProvince = "called_number_province";
                strCallingNumberCity = "calling_number_city";
                strCalledNumberCity = "called_number_city";

                strMobileManufacture = "mobile_manufacture";

                #region  获取满足条件的扇区

                //首先筛选出满足条件的扇区
                MDataTable sectorMDataTable = SectorData.FindSectors(objFilter);
                // Sector oids matching objFilter are written to a temporary table. The query below
                // keeps rows through init_sector_oid against it, and the finally block drops the
                // table whatever happens.
                middleTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorMDataTable, new string[] { "oid" });


                #endregion


                #region 获取原始数据
                CdlQueryColumns cqColumns = new CdlQueryColumns(vendorId, versionId);
                CdlQueryCondition cqCondition = new CdlQueryCondition(vendorId, versionId);
                // Only the fields needed for the per-user aggregation are fetched.
                cqColumns.AddCommonFields(CdlCounterDef.CurSubcriberNumber, CdlCounterDef.CallLen,
                                          CdlCounterDef.Cfc, CdlCounterDef.CallingNumberProvince,
                                          CdlCounterDef.CallingNumberCity, CdlCounterDef.CalledNumberProvince,
                                          CdlCounterDef.CalledNumberCity, CdlCounterDef.CallType, CdlCounterDef.MobileManufacture);
                // CdlCallType.All means both call types 0 and 1 through an In condition; any other
                // value is cast and used as the call_type value.
                int[] callTypeValues = {0, 1};
                if (callType == CdlCallType.All)
                {
                    cqCondition.Add(CdlCounterDef.CallType, ConditionOp.In, callTypeValues);
                }
                else
                {
                    cqCondition.Add(CdlCounterDef.CallType, (int)callType);
                }
                if (alysTime.HasHours)
                {
                    if (alysTime.Hours.Length == 1)
                    {
                        // A single hour replaces EndDate with that day at the chosen hour, and the
                        // range is one hour long. Example: EndDate on day D with hour 14 gives [D
                        // 14:00, D 15:00). This assignment changes alysTime.EndDate.
                        alysTime.EndDate = new DateTime(alysTime.EndDate.Year, alysTime.EndDate.Month, alysTime.EndDate.Day, (int)alysTime.Hours[0], 0, 0);
                        cqCondition.Add(CdlCounterDef.CallStartTime, ConditionOp.CloseOpenInterval, alysTime.EndDate, alysTime.EndDate.AddHours(1));
                    }
                    else if (alysTime.Hours.Length > 1)
                    {
                        // Several hours: the range runs from StartDate to the start of the day
                        // after EndDate and is further limited by s_hour in the listed hours.
                        cqCondition.Add(CdlCounterDef.CallStartTime, ConditionOp.CloseOpenInterval, alysTime.StartDate, alysTime.EndDate.Date.AddDays(1));
                        cqCondition.Add("s_hour", ConditionOp.In,
                                        alysTime.Hours);
                    }
                }
                else
                {
                    // No hours: a half-open range from StartDate to EndDate, with the end
                    // excluded.
                    cqCondition.Add(CdlCounterDef.CallStartTime, ConditionOp.CloseOpenInterval,
                                    alysTime.StartDate, alysTime.EndDate);
                }
                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = JobProgressListener;
                // The middle table and the sector column make the query keep only rows whose
                // init_sector_oid is among the chosen sectors.
                MDataTable originalData = cdlQuery.Query(cityId,cqColumns, cqCondition, middleTableName, strInitSectorOid);//需要根据用户定的扇区进行筛选

                // A null result ends the method with null; the finally block still drops the
                // temporary table.
                if (originalData == null) return null;


                #endregion

                #region 使用代码在本地进行数据统计【速度较慢】

                Stopwatch watch2 = new Stopwatch();
                watch2.Start();
                Criterion distinguisher = new Criterion();
                // One accumulator per cur_subscriber_number, filled in a single pass over the
                // rows.
                Dictionary<string, AnalyseByUserResult> results = new Dictionary<string, AnalyseByUserResult>();

                foreach (DataRow row in originalData.Rows)
                {
                    string curSubscriberNumber = row[strCurSubscriberNumber].ToString();
                    AnalyseByUserResult item;


                    if (results.ContainsKey(curSubscriberNumber))
                    {
                        item = results[curSubscriberNumber];
                    }
                    else
                    {
                        // Province, city and handset come from the user's first row only: for
                        // call_type 0 from the calling-side fields, for 1 from the called-side
                        // fields. The query asks only for call types 0 and 1, so one of the two
                        // branches always applies.
                        results[curSubscriberNumber] = new AnalyseByUserResult(curSubscriberNumber);
                        item = results[curSubscriberNumber];
                        if (row["call_type"].ToString() == "0")
                        {
                            strMobileProvince = strCallingNumberProvince;
                            strMobileCity = strCallingNumberCity;
                        }
                        else if (row["call_type"].ToString() == "1")
                        {
                            strMobileProvince = strCalledNumberProvince;
                            strMobileCity = strCalledNumberCity;
                        }
                        item.Province = row[strMobileProvince].ToString();
                        item.City = row[strMobileCity].ToString();
                        item.MobileManufacture = row[strMobileManufacture].ToString();
                    }
                    // Every row's call_len, with DBNull counted as 0, is summed into
                    // IncomingCallLen whatever the call direction; the total is later read as
                    // milliseconds.
                    item.IncomingCallLen += Convert.ToInt64(row["call_len"] == DBNull.Value ? 0 : row["call_len"]);
                    int cfc = Convert.ToInt32(row["cfc"]);
                    // Criterion.IsNormalCFC decides success per vendor. The success and failure
                    // branches count the cfc the same way and differ only in which totals they
                    // raise.
                    if (distinguisher.IsNormalCFC(vendorId, cfc))
                    {
                        item.Successed += 1;
                        item.IncomingSuccessed += 1;
                        if (item.Cfc.ContainsKey(cfc))
                        {
                            item.Cfc[cfc] += 1;
                        }
                        else
                        {
                            item.Cfc[cfc] = 1;
                        }
                        // Columns for a cfc value are created once, on its first occurrence, with
                        // default 0, so users without that cfc show 0 instead of DBNull.
                        if (!result.Columns.Contains("cfc_" + cfc))
                        {
                            result.Columns.Add("cfc_" + cfc, typeof(long));
                            result.Columns["cfc_" + cfc].DefaultValue = 0;
                        }
                        if (!result.Columns.Contains("cfc_" + cfc + "Rate"))
                        {
                            result.Columns.Add("cfc_" + cfc + "Rate", typeof(double));
                            result.Columns["cfc_" + cfc + "Rate"].DefaultValue = 0D;
                        }
                    }
                    else
                    {
                        item.Failed += 1;
                        item.IncomingFailed += 1;
                        if (item.Cfc.ContainsKey(cfc))
                        {
                            item.Cfc[cfc] += 1;
                        }
                        else
                        {
                            item.Cfc[cfc] = 1;
                        }
                        if (!result.Columns.Contains("cfc_" + cfc))
                        {
                            result.Columns.Add("cfc_" + cfc, typeof(long));
                            result.Columns["cfc_" + cfc].DefaultValue = 0;
                        }
                        if (!result.Columns.Contains("cfc_" + cfc + "Rate"))
                        {
                            result.Columns.Add("cfc_" + cfc + "Rate", typeof(double));
                            result.Columns["cfc_" + cfc + "Rate"].DefaultValue = 0D;
                        }
                    }

                }
                foreach (AnalyseByUserResult item in results.Values)
                {
                    DataRow row = result.NewRow();
                    // On pause or abort the loop stops and the rows added so far are kept;
                    // filtering and return then proceed with that partial table.
                    if (JobProgressListener.CheckPauseAndAbort())
                    {
                        break;
                    }
                    row["curSubscriberNumber"] = item.MobileNumber;
                    row["mobileManufacture"] = item.MobileManufacture;
                    row["province"] = item.Province;
                    row["city"] = item.City;
                    // allCount is at least 1, because a user entry exists only after one row was
                    // counted for it, so the rate divisions cannot divide by zero.
                    long allCount = item.Successed + item.Failed;
                    // Example: 7,200,000 ms of call time gives traffic 2.0.
                    row["traffic"] = item.IncomingCallLen/3600000.0;//毫秒转换成小时
                    row["callCount"] = allCount;
                    row["successed"] = item.Successed;
                    // Example: 8 successes and 2 failures give successedRate 0.8 and failedRate
                    // 0.2.
                    row["successedRate"] = (item.Successed + 0D) / allCount;
                    row["failed"] = item.Failed;
                    row["failedRate"] = (item.Failed + 0D) / allCount;
                    // Example: 10 calls with cfc 7 three times give cfc_7 = 3 and cfc_7Rate = 0.3.
                    foreach (int key in item.Cfc.Keys)
                    {
                        row["cfc_" + key] = item.Cfc[key];
                        row["cfc_" + key + "Rate"] = (item.Cfc[key] + 0D) / allCount;
                    }
                    result.Rows.Add(row);
                }

                result.AcceptChanges();
                Debug.WriteLine("分析数据时间:" + watch2.Elapsed);
                #endregion

                #region 通过条件筛选结果

                // The conditions become one DataTable filter on the computed columns. The total,
                // outgoing and incoming variants of each counter map to the same column, because
                // this table holds only totals; other query items are ignored.
                if (conditions != null)
                {
                    var sbF = new StringBuilder();
                    foreach (CdlAnalysisCondition condition in conditions)
                    {
                        switch (condition.QueryItem)
                        {
                            case CdlAnalysisQueryCounter.CallCount:
                            case CdlAnalysisQueryCounter.OutgoingCallCount:
                            case CdlAnalysisQueryCounter.IncomingCallCount:
                                sbF.Append(ConstructConditionExpress("callCount", condition.Op, condition.Value, condition.Value2) + " and ");
                                break;
                            case CdlAnalysisQueryCounter.FailRate:
                            case CdlAnalysisQueryCounter.OutgoingFailRate:
                            case CdlAnalysisQueryCounter.IncomingFailRate:
                                sbF.Append(ConstructConditionExpress("failedRate", condition.Op, condition.Value, condition.Value2) + " and ");
                                break;
                            case CdlAnalysisQueryCounter.Traffic:
                            case CdlAnalysisQueryCounter.OutgoingTraffic:
                            case CdlAnalysisQueryCounter.IncomingTraffic:
                                sbF.Append(ConstructConditionExpress("traffic", condition.Op, condition.Value, condition.Value2) + " and ");//traffic话务量
                                break;
                        }
                    }
                    string fliter = sbF.ToString();
                    // The trailing "and " is cut at its last occurrence. With no usable condition
                    // the filter is empty and Select returns every row.
                    DataRow[] rows = result.Select(fliter.Length == 0 ? string.Empty : fliter.Remove(fliter.LastIndexOf("and")));
                    MDataTable filterTable = result.Clone();
                    // BuildTable places the matching rows into a table with the same schema, and
                    // that table becomes the output.
                    filterTable = filterTable.BuildTable(rows);
                    filterTable.AcceptChanges();
                    output = filterTable;
                }
                else
                {
                    output = result;
                }
                #endregion
            }

            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                // The temporary sector table is dropped even after an error; failures while
                // dropping it are swallowed so they cannot hide the original exception.
                if (!string.IsNullOrEmpty(middleTableName))
                {
                    try
                    {
                        AdoNetHelper.Instance.DeleteMiddleTempTable(middleTableName);
                    }
                    catch
                    {
                    }
                }
            }





            return output;
        }

        ///<summary>
        ///全网呼叫按用户统计
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="callType">主被叫类型</param>
        ///<param name="objFilter">查询范围过滤对象</param>
        ///<param name="alysTime">分析时间</param>
        ///<param name="conditions">查询条件</param>
        [JobDescription("全网呼叫按用户统计")]
        public MDataTable AnalyseCdlByUser7(int cityId, int vendorId, int versionId, CdlCallType callType, ObjFilter objFilter, AlysTime alysTime, CdlAnalysisCondition[] conditions)
        {
            // Job-described entry point that runs AnalyseCdlByUser unchanged.
            return AnalyseCdlByUser(cityId, vendorId, versionId, callType, objFilter, alysTime, conditions);
        }

        #endregion

        #region  4.2.5	违规用户检查

        ///<summary>
        ///违规用户检查
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间</param>
        ///<param name="conditions">查询条件</param>
        ///<param name="serviceType">服务类型</param>
        [JobDescription("违规用户检查")]
        public MDataTable[] AnalyseCdlAbnormalUser6(int cityId, int vendorId, int versionId, AlysTime alysTime, CdlAnalysisCondition[] conditions, CfcBusinessTypes[] serviceType)
        {
            // Produces three filtered tables of users: all calls, outgoing calls (call_type 0) and
            // incoming calls (call_type 1), each filtered by its own call-count and fail-rate
            // conditions.
            MDataTable result = new MDataTable();

            MDataTable t1, t2, t3;
            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();
                var cvf = CdlVendorFields.GetInstance(vendorId, versionId);
                string tableName = cvf.TableName;
                CdlQueryColumns cqColumns = new CdlQueryColumns(vendorId, versionId);
                CdlQueryCondition cqCondition = new CdlQueryCondition(vendorId, versionId);
                cqColumns.AddCommonFields(CdlCounterDef.CurSubcriberNumber, CdlCounterDef.Cfc, CdlCounterDef.CallingNumberProvince,
                                          CdlCounterDef.CallingNumberCity, CdlCounterDef.CalledNumberProvince,
                                          CdlCounterDef.CalledNumberCity, CdlCounterDef.CallType);
                cqCondition.AddAlysTime(alysTime);

                // A single 全部 entry adds no service filter, a single other entry filters by
                // equality, and several entries use an in-set expression.
                if (serviceType.Length == 1)
                {
                    if (serviceType[0] != CfcBusinessTypes.全部)
                        cqCondition.Add(CdlRecord.ServiceType, ((int)serviceType[0]));
                }
                else
                {
                    cqCondition.AddInSetExpression(CdlRecord.ServiceType, serviceType);
                }



                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = JobProgressListener;
                MDataTable queryResult = cdlQuery.Query(cityId, cqColumns, cqCondition);
                // A null query result returns null, not an array of three nulls.
                if (queryResult == null) return null;
                Debug.WriteLine("获取原始数据时间:" + watch.Elapsed);
                Debug.WriteLine("原始数据:" + queryResult.Rows.Count + "行 " + queryResult.Columns.Count + "列");
                Stopwatch watch2 = new Stopwatch();
                watch2.Start();


                #region 使用代码在本地进行数据统计
                // One schema is reused for all three passes, with the rows cleared between passes.
                result.TableName = "DTCDLAnalyseAbnormalUser";
                result.Columns.Add("curSubscriberNumber", typeof(string)).Caption = "号码";
                result.Columns.Add("province", typeof(string)).Caption = "省市区";
                result.Columns.Add("city", typeof(string)).Caption = "地市区";
                result.Columns.Add("callCount", typeof(long)).Caption = "总次数";
                result.Columns.Add("failed", typeof(long)).Caption = "呼叫失败次数";
                result.Columns.Add("failedRate", typeof(double)).Caption = "比率";

                Criterion distinguisher = new Criterion();
                Dictionary<string, AnalyseByUserResult> results = new Dictionary<string, AnalyseByUserResult>();
                Dictionary<string, AnalyseByUserResult> outgoingResults = new Dictionary<string, AnalyseByUserResult>();
                Dictionary<string, AnalyseByUserResult> inComingResults = new Dictionary<string, AnalyseByUserResult>();


                int callType = -1;
                int cfc = -1;
                string userNumber = "";
                AnalyseByUserResult item;
                bool isNormalCFC = false;
                foreach (DataRow row in queryResult.Rows)
                {
                    // A DBNull call_type becomes -1 and, like any value other than 0 or 1, the row
                    // is skipped, so it counts in none of the three views.
                    callType = row["call_type"] == DBNull.Value ? -1 : Convert.ToInt32(row["call_type"]);
                    if (callType != 0 && callType != 1) continue;
                    userNumber = row["cur_subscriber_number"].ToString();
                    // Success is decided once per row and applied to both the overall counter and
                    // the direction-specific counter.
                    cfc = Convert.ToInt32(row["cfc"]);
                    isNormalCFC = distinguisher.IsNormalCFC(vendorId, cfc);
                    //综合
                    if (results.ContainsKey(userNumber))
                    {
                        item = results[userNumber];
                    }
                    else
                    {
                        results[userNumber] = new AnalyseByUserResult(userNumber);
                        item = results[userNumber];
                        // Province and city always come from the calling-number fields, in every
                        // view, and only from the user's first row.
                        item.Province = row["calling_number_province"].ToString();
                        item.City = row["calling_number_city"].ToString();

                    }
                    if (isNormalCFC)
                    {
                        item.Successed += 1;
                    }
                    else
                    {
                        item.Failed += 1;
                    }

                    //主叫
                    if (callType == 0)
                    {
                        if (outgoingResults.ContainsKey(userNumber))
                        {
                            item = outgoingResults[userNumber];
                        }
                        else
                        {
                            outgoingResults[userNumber] = new AnalyseByUserResult(userNumber);
                            item = outgoingResults[userNumber];
                            item.Province = row["calling_number_province"].ToString();
                            item.City = row["calling_number_city"].ToString();
                        }
                        if (isNormalCFC)
                        {
                            item.OutgoingSuccessed += 1;
                        }
                        else
                        {
                            item.OutgoingFailed += 1;
                        }
                    }
                    //被叫
                    else if (callType == 1)
                    {
                        if (inComingResults.ContainsKey(userNumber))
                        {
                            item = inComingResults[userNumber];
                        }
                        else
                        {
                            inComingResults[userNumber] = new AnalyseByUserResult(userNumber);
                            item = inComingResults[userNumber];
                            item.Province = row["calling_number_province"].ToString();
                            item.City = row["calling_number_city"].ToString();
                        }
                        if (isNormalCFC)
                        {
                            item.IncomingSuccessed += 1;
                        }
                        else
                        {
                            item.IncomingFailed += 1;
                        }
                    }
                }

                DataRow[] rows = null;

                #region 综合分析
                // Keyed by QueryItem, so a repeated item keeps the last one. All six items
                // (CallCount, FailRate and their Outgoing and Incoming forms) must be present;
                // otherwise a lookup below throws and the catch turns the whole result into three
                // nulls.
                Dictionary<CdlAnalysisQueryCounter, CdlAnalysisCondition> kvConditions = new Dictionary<CdlAnalysisQueryCounter, CdlAnalysisCondition>();
                foreach (CdlAnalysisCondition condition in conditions)
                {
                    kvConditions[condition.QueryItem] = condition;
                }
                string strCondition = string.Empty;
                foreach (var item2 in results.Values)
                {
                    item = item2;
                    DataRow row = result.NewRow();
                    row["curSubscriberNumber"] = item.MobileNumber;
                    row["province"] = item.Province;
                    row["city"] = item.City;
                    long allCount = item.Successed + item.Failed;
                    row["callCount"] = allCount;
                    row["failed"] = item.Failed;
                    // allCount is at least 1 for every user here, so the rate is always defined;
                    // for example, 2 failures in 8 calls give 0.25.
                    row["failedRate"] = (item.Failed + 0D) / allCount;
                    result.Rows.Add(row);
                }
                result.AcceptChanges();


                #region 根据条件筛选
                // Example: CallCount GreaterThan 10 and FailRate GreaterOrEqualTo 0.5 give
                // (callCount > 10) and (failedRate >= 0.5).
                strCondition = ConstructConditionExpress("callCount",
                                                     kvConditions[CdlAnalysisQueryCounter.CallCount].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.CallCount].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.CallCount].Value2) + " and " +
                           ConstructConditionExpress("failedRate",
                                                     kvConditions[CdlAnalysisQueryCounter.FailRate].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.FailRate].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.FailRate].Value2);
                // The selection has to be turned into t1 before result.Rows.Clear below removes
                // those rows from result.
                rows = result.Select(strCondition);
                t1 = result.Clone();
                t1 = t1.BuildTable(rows);
                t1.TableName = "DTCDLAnalyseAbnormalUserCallingAndCalled";
                t1.AcceptChanges();
                #endregion
                #endregion

                #region 主叫分析

                // Clearing only the rows keeps the schema for the outgoing pass.
                result.Rows.Clear();
                foreach (var item2 in outgoingResults.Values)
                {
                    item = item2;
                    DataRow row = result.NewRow();
                    row["curSubscriberNumber"] = item.MobileNumber;
                    row["province"] = item.Province;
                    row["city"] = item.City;
                    // Outgoing counts only; a user with no outgoing call has no entry and gets no
                    // row in this pass.
                    long allCount = item.OutgoingSuccessed + item.OutgoingFailed;
                    row["callCount"] = allCount;
                    row["failed"] = item.OutgoingFailed;
                    row["failedRate"] = (item.OutgoingFailed + 0D) / allCount;
                    result.Rows.Add(row);
                }
                result.AcceptChanges();

                #region 根据分析结果进行条件筛选

                strCondition = ConstructConditionExpress("callCount",
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingCallCount].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingCallCount].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingCallCount].Value2) + " and " +
                           ConstructConditionExpress("failedRate",
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingFailRate].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingFailRate].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingFailRate].Value2);
                rows = result.Select(strCondition);
                t2 = result.Clone();
                t2 = t2.BuildTable(rows);
                t2.TableName = "DTCDLAnalyseAbnormalUserCalling";
                t2.AcceptChanges();

                #endregion
                #endregion

                #region 被叫分析

                result.Rows.Clear(); //被叫分析之前，首先要把主叫分析的结果清空
                foreach (var item2 in inComingResults.Values)
                {
                    item = item2;
                    DataRow row = result.NewRow();
                    row["curSubscriberNumber"] = item.MobileNumber;
                    row["province"] = item.Province;
                    row["city"] = item.City;
                    // Incoming counts only, read from the separate incoming dictionary; users with
                    // no incoming call are absent here.
                    long allCount = item.IncomingSuccessed + item.IncomingFailed;
                    row["callCount"] = allCount;
                    row["failed"] = item.IncomingFailed;
                    row["failedRate"] = (item.IncomingFailed + 0D) / allCount;
                    result.Rows.Add(row);
                }
                result.AcceptChanges();
                strCondition = ConstructConditionExpress("callCount",
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingCallCount].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingCallCount].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingCallCount].Value2) + " and " +
                           ConstructConditionExpress("failedRate",
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingFailRate].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingFailRate].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingFailRate].Value2);
                rows = result.Select(strCondition);
                t3 = result.Clone();
                t3 = t3.BuildTable(rows);
                t3.TableName = "DTCDLAnalyseAbnormalUserCalled";
                t3.AcceptChanges();
                #endregion
                #endregion
            }
            catch
            {
                // Any exception, including a missing condition key, yields three null tables
                // instead of propagating.
                t1 = null;
                t2 = null;
                t3 = null;
            }
            return new[] { t1, t2, t3 };
        }

        ///<summary>
        ///CDL 违规用户检查
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间</param>
        ///<param name="conditions">查询条件</param>
        public MDataTable[] AnalyseCdlAbnormalUser(int cityId, int vendorId, int versionId, AlysTime alysTime, CdlAnalysisCondition[] conditions)
        {
            // Same three-pass analysis as AnalyseCdlAbnormalUser6, but the query carries no
            // service-type condition, so every service type is counted.
            MDataTable result = new MDataTable();

            MDataTable t1, t2, t3;
            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();
                var cvf = CdlVendorFields.GetInstance(vendorId, versionId);
                string tableName = cvf.TableName;
                CdlQueryColumns cqColumns = new CdlQueryColumns(vendorId, versionId);
                CdlQueryCondition cqCondition = new CdlQueryCondition(vendorId, versionId);
                cqColumns.AddCommonFields(CdlCounterDef.CurSubcriberNumber, CdlCounterDef.Cfc, CdlCounterDef.CallingNumberProvince, CdlCounterDef.CallingNumberCity, CdlCounterDef.CalledNumberProvince, CdlCounterDef.CalledNumberCity, CdlCounterDef.CallType);
                // Only the time range restricts the query here.
                cqCondition.AddAlysTime(alysTime);


                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = JobProgressListener;
                MDataTable queryResult = cdlQuery.Query(cityId, cqColumns, cqCondition);
                if (queryResult == null) return null;
                Debug.WriteLine("获取原始数据时间:" + watch.Elapsed);
                Debug.WriteLine("原始数据:" + queryResult.Rows.Count + "行 " + queryResult.Columns.Count + "列");
                Stopwatch watch2 = new Stopwatch();
                watch2.Start();


                #region 使用代码在本地进行数据统计
                result.TableName = "DTCDLAnalyseAbnormalUser";
                result.Columns.Add("curSubscriberNumber", typeof(string)).Caption = "号码";
                result.Columns.Add("province", typeof(string)).Caption = "省市区";
                result.Columns.Add("city", typeof(string)).Caption = "地市区";
                result.Columns.Add("callCount", typeof(long)).Caption = "总次数";
                result.Columns.Add("failed", typeof(long)).Caption = "呼叫失败次数";
                result.Columns.Add("failedRate", typeof(double)).Caption = "比率";

                Criterion distinguisher = new Criterion();
                Dictionary<string, AnalyseByUserResult> results = new Dictionary<string, AnalyseByUserResult>();
                Dictionary<string, AnalyseByUserResult> outgoingResults = new Dictionary<string, AnalyseByUserResult>();
                Dictionary<string, AnalyseByUserResult> inComingResults = new Dictionary<string, AnalyseByUserResult>();


                int callType = -1;
                int cfc = -1;
                string userNumber = "";
                AnalyseByUserResult item;
                bool isNormalCFC = false;
                foreach (DataRow row in queryResult.Rows)
                {
                    // Rows whose call_type is neither 0 nor 1, including DBNull read as -1, are
                    // skipped.
                    callType = row["call_type"] == DBNull.Value ? -1 : Convert.ToInt32(row["call_type"]);
                    if (callType != 0 && callType != 1) continue;
                    userNumber = row["cur_subscriber_number"].ToString();
                    cfc = Convert.ToInt32(row["cfc"]);
                    isNormalCFC = distinguisher.IsNormalCFC(vendorId, cfc);
                    //综合
                    if (results.ContainsKey(userNumber))
                    {
                        item = results[userNumber];
                    }
                    else
                    {
                        results[userNumber] = new AnalyseByUserResult(userNumber);
                        item = results[userNumber];
                        item.Province = row["calling_number_province"].ToString();
                        item.City = row["calling_number_city"].ToString();

                    }
                    if (isNormalCFC)
                    {
                        item.Successed += 1;
                    }
                    else
                    {
                        item.Failed += 1;
                    }

                    //主叫
                    if (callType == 0)
                    {
                        if (outgoingResults.ContainsKey(userNumber))
                        {
                            item = outgoingResults[userNumber];
                        }
                        else
                        {
                            outgoingResults[userNumber] = new AnalyseByUserResult(userNumber);
                            item = outgoingResults[userNumber];
                            item.Province = row["calling_number_province"].ToString();
                            item.City = row["calling_number_city"].ToString();
                        }
                        if (isNormalCFC)
                        {
                            item.OutgoingSuccessed += 1;
                        }
                        else
                        {
                            item.OutgoingFailed += 1;
                        }
                    }
                    //被叫
                    else if (callType == 1)
                    {
                        if (inComingResults.ContainsKey(userNumber))
                        {
                            item = inComingResults[userNumber];
                        }
                        else
                        {
                            inComingResults[userNumber] = new AnalyseByUserResult(userNumber);
                            item = inComingResults[userNumber];
                            item.Province = row["calling_number_province"].ToString();
                            item.City = row["calling_number_city"].ToString();
                        }
                        if (isNormalCFC)
                        {
                            item.IncomingSuccessed += 1;
                        }
                        else
                        {
                            item.IncomingFailed += 1;
                        }
                    }
                }

                DataRow[] rows = null;

                #region 综合分析
                // All six condition items must be supplied, as in AnalyseCdlAbnormalUser6; a
                // missing one makes the lookup throw and the result becomes three nulls.
                Dictionary<CdlAnalysisQueryCounter, CdlAnalysisCondition> kvConditions = new Dictionary<CdlAnalysisQueryCounter, CdlAnalysisCondition>();
                foreach (CdlAnalysisCondition condition in conditions)
                {
                    kvConditions[condition.QueryItem] = condition;
                }
                string strCondition = string.Empty;
                foreach (var item2 in results.Values)
                {
                    item = item2;
                    DataRow row = result.NewRow();
                    row["curSubscriberNumber"] = item.MobileNumber;
                    row["province"] = item.Province;
                    row["city"] = item.City;
                    long allCount = item.Successed + item.Failed;
                    row["callCount"] = allCount;
                    row["failed"] = item.Failed;
                    row["failedRate"] = (item.Failed + 0D) / allCount;
                    result.Rows.Add(row);
                }
                result.AcceptChanges();


                #region 根据条件筛选
                // The overall pass filters on the CallCount and FailRate conditions; the outgoing
                // and incoming passes below use their own pairs.
                strCondition = ConstructConditionExpress("callCount",
                                                     kvConditions[CdlAnalysisQueryCounter.CallCount].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.CallCount].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.CallCount].Value2) + " and " +
                           ConstructConditionExpress("failedRate",
                                                     kvConditions[CdlAnalysisQueryCounter.FailRate].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.FailRate].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.FailRate].Value2);
                rows = result.Select(strCondition);
                t1 = result.Clone();
                t1 = t1.BuildTable(rows);
                t1.TableName = "DTCDLAnalyseAbnormalUserCallingAndCalled";
                t1.AcceptChanges();
                #endregion
                #endregion



                #region 主叫分析

                result.Rows.Clear();
                foreach (var item2 in outgoingResults.Values)
                {
                    item = item2;
                    DataRow row = result.NewRow();
                    row["curSubscriberNumber"] = item.MobileNumber;
                    row["province"] = item.Province;
                    row["city"] = item.City;
                    long allCount = item.OutgoingSuccessed + item.OutgoingFailed;
                    row["callCount"] = allCount;
                    row["failed"] = item.OutgoingFailed;
                    row["failedRate"] = (item.OutgoingFailed + 0D) / allCount;
                    result.Rows.Add(row);
                }
                result.AcceptChanges();

                #region 根据分析结果进行条件筛选

                strCondition = ConstructConditionExpress("callCount",
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingCallCount].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingCallCount].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingCallCount].Value2) + " and " +
                           ConstructConditionExpress("failedRate",
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingFailRate].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingFailRate].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.OutgoingFailRate].Value2);
                rows = result.Select(strCondition);
                t2 = result.Clone();
                t2 = t2.BuildTable(rows);
                t2.TableName = "DTCDLAnalyseAbnormalUserCalling";
                t2.AcceptChanges();

                #endregion
                #endregion

                #region 被叫分析

                result.Rows.Clear(); //被叫分析之前，首先要把主叫分析的结果清空
                foreach (var item2 in inComingResults.Values)
                {
                    item = item2;
                    DataRow row = result.NewRow();
                    row["curSubscriberNumber"] = item.MobileNumber;
                    row["province"] = item.Province;
                    row["city"] = item.City;
                    long allCount = item.IncomingSuccessed + item.IncomingFailed;
                    row["callCount"] = allCount;
                    row["failed"] = item.IncomingFailed;
                    row["failedRate"] = (item.IncomingFailed + 0D) / allCount;
                    result.Rows.Add(row);
                }
                result.AcceptChanges();
                strCondition = ConstructConditionExpress("callCount",
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingCallCount].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingCallCount].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingCallCount].Value2) + " and " +
                           ConstructConditionExpress("failedRate",
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingFailRate].Op,
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingFailRate].Value,
                                                     kvConditions[CdlAnalysisQueryCounter.IncomingFailRate].Value2);
                rows = result.Select(strCondition);
                t3 = result.Clone();
                t3 = t3.BuildTable(rows);
                t3.TableName = "DTCDLAnalyseAbnormalUserCalled";
                t3.AcceptChanges();
                #endregion
                #endregion
            }
            catch
            {
                // Any failure yields three null tables.
                t1 = null;
                t2 = null;
                t3 = null;
            }
            return new[] { t1, t2, t3 };
            
        }
        #endregion


        #region 4.2.6	短话单分析

        #region  短话单发生分析

        ///<summary>
        ///短话单分析
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间范围</param>
        ///<param name="thresholds">统计阀值</param>
        ///<param name="objFilter">查询范围过滤对象</param>
        public MDataTable[] AnalyseCdlShortCallOccurence6(int cityId, int vendorId, int versionId, AlysTime alysTime, double[] thresholds, ObjFilter objFilter)
        {

            // Thresholds are sorted ascending and duplicates removed, so 5, 3, 5 becomes 3, 5, and
            // each threshold gets one column pair in that order.
            List<double> thresholdList = new List<double>(thresholds);
            //进行排序，从小到大
            thresholdList.Sort();
            //去除重复的阀值
            for (int i = thresholdList.Count - 1; i >= 0; i--)
            {
                // Walks backwards so RemoveAt does not shift entries that are still to be checked;
                // index 0 has no predecessor to compare with.
                if (i == 0)
                {
                    continue;
                }
                if (thresholdList[i] == thresholdList[i - 1])
                {
                    thresholdList.RemoveAt(i);
                }

            }

            thresholds = thresholdList.ToArray();


            // The result tables are built before any data is read, so the early returns can still
            // hand back correctly shaped empty tables.
            MDataTable resultBsc = new MDataTable();
            resultBsc.TableName = "DTCDLAnalyseByBSC";
            resultBsc.Columns.Add("initBscOid", typeof(string)).Caption = "BSC";
            resultBsc.Columns.Add("total", typeof(long)).Caption = "总次数";
            MDataTable resultSector = new MDataTable();
            resultSector.TableName = "DTCDLAnalyseBySector";
            resultSector.Columns.Add("initSector", typeof(string)).Caption = "扇区";
            resultSector.Columns.Add("total", typeof(long)).Caption = "总次数";
            MDataTable resultCarr = new MDataTable();
            resultCarr.TableName = "DTCDLAnalyseByCarr";
            resultCarr.Columns.Add("initSector", typeof(string)).Caption = "扇区";
            resultCarr.Columns.Add("initCarrId", typeof(string)).Caption = "载波";
            resultCarr.Columns.Add("total", typeof(long)).Caption = "总次数";

            MDataTable resultTelephone = new MDataTable();
            resultTelephone.TableName = "DTCDLAnalyseByUser";

            resultTelephone.Columns.Add("callingNumber", typeof(string)).Caption = "号码";
            resultTelephone.Columns.Add("total", typeof(long)).Caption = "总次数";
            //cic统计时展示的表
            MDataTable cicResult = null;
            // Vendor 2 gets an extra table keyed by the value of one vendor counter column; vendor
            // 4 gets two more, one per trunk-group counter.
            if (vendorId == 2)
            {
                cicResult = new MDataTable();
                cicResult.TableName = "DTCDLAnalyseByCIC";
                cicResult.Columns.Add("CIC", typeof(string)).Caption = "CIC";
                cicResult.Columns.Add("total", typeof(long)).Caption = "总次数";
            }

            MDataTable speechhandlerTrunkResult = null;
            MDataTable pstnTrunkResult = null;
            if (vendorId == 4)
            {
                speechhandlerTrunkResult = new MDataTable();
                speechhandlerTrunkResult.TableName = "DTCDLAnalyseBySpeech_handler_trunk_group";
                speechhandlerTrunkResult.Columns.Add("speech_handler_trunk_group", typeof(string)).Caption = "语音处理器中继组";
                speechhandlerTrunkResult.Columns.Add("total", typeof(long)).Caption = "总次数";

                pstnTrunkResult = new MDataTable();
                pstnTrunkResult.TableName = "DTCDLAnalyseByPstn_trunk_group";
                pstnTrunkResult.Columns.Add("pstn_trunk_group", typeof(string)).Caption = "PSTN中继组";
                pstnTrunkResult.Columns.Add("total", typeof(long)).Caption = "总次数";

            }
            foreach (double threshold in thresholds)
            {
                if (resultBsc.Columns.Contains(string.Format("threshold_{0}", threshold)))
                {
                    continue;
                }
                // Example: threshold 3 adds threshold_3 (the count below 3 seconds) and
                // threshold_3_Rate to each table.
                resultBsc.Columns.Add(string.Format("threshold_{0}", threshold), typeof(long)).Caption = string.Format("小于{0}秒次数", threshold);
                resultBsc.Columns.Add(string.Format("threshold_{0}_Rate", threshold), typeof(double)).Caption = string.Format("小于{0}秒比例%", threshold);
                resultSector.Columns.Add(string.Format("threshold_{0}", threshold), typeof(long)).Caption = string.Format("小于{0}秒次数", threshold);
                resultSector.Columns.Add(string.Format("threshold_{0}_Rate", threshold), typeof(double)).Caption = string.Format("小于{0}秒比例%", threshold);
                resultCarr.Columns.Add(string.Format("threshold_{0}", threshold), typeof(long)).Caption = string.Format("小于{0}秒次数", threshold);
                resultCarr.Columns.Add(string.Format("threshold_{0}_Rate", threshold), typeof(double)).Caption = string.Format("小于{0}秒比例%", threshold);
                resultTelephone.Columns.Add(string.Format("threshold_{0}", threshold), typeof(long)).Caption = string.Format("小于{0}秒次数", threshold);
                resultTelephone.Columns.Add(string.Format("threshold_{0}_Rate", threshold), typeof(double)).Caption = string.Format("小于{0}秒比例%", threshold);


                if (vendorId == 2 && cicResult != null)
                {
                    cicResult.Columns.Add(string.Format("threshold_{0}", threshold), typeof(long)).Caption = string.Format("小于{0}秒次数", threshold);
                    cicResult.Columns.Add(string.Format("threshold_{0}_Rate", threshold), typeof(double)).Caption = string.Format("小于{0}秒比例%", threshold);
                }
                if (vendorId == 4 && speechhandlerTrunkResult != null)
                {
                    speechhandlerTrunkResult.Columns.Add(string.Format("threshold_{0}", threshold), typeof(long)).Caption = string.Format("小于{0}秒次数", threshold);
                    speechhandlerTrunkResult.Columns.Add(string.Format("threshold_{0}_Rate", threshold), typeof(double)).Caption = string.Format("小于{0}秒比例%", threshold);
                    speechhandlerTrunkResult.AcceptChanges();
                }
                if (vendorId == 4 && pstnTrunkResult != null)
                {
                    pstnTrunkResult.Columns.Add(string.Format("threshold_{0}", threshold), typeof(long)).Caption = string.Format("小于{0}秒次数", threshold);
                    pstnTrunkResult.Columns.Add(string.Format("threshold_{0}_Rate", threshold), typeof(double)).Caption = string.Format("小于{0}秒比例%", threshold);
                    pstnTrunkResult.AcceptChanges();
                }
            }
            resultBsc.AcceptChanges();
            resultSector.AcceptChanges();
            resultCarr.AcceptChanges();
            resultTelephone.AcceptChanges();
            if (vendorId == 2 && cicResult != null) cicResult.AcceptChanges();
            MDataTable[] backValue;
            // The array length depends on the vendor: 5 tables for vendor 2, 6 for vendor 4 and 4
            // otherwise, always starting with the BSC, sector, carrier and number tables in that
            // order.
            if (vendorId == 2)
            {
                backValue = new[] { resultBsc, resultSector, resultCarr, resultTelephone, cicResult };
            }
            else if (vendorId == 4)
            {
                backValue = new[] { resultBsc, resultSector, resultCarr, resultTelephone, speechhandlerTrunkResult, pstnTrunkResult };
            }
            else
            {

                backValue = new[] { resultBsc, resultSector, resultCarr, resultTelephone };
            }

            #region 缓存中间结果

            string middleTableName = null;
            try
            {
                //首先屏蔽的扇区
                DataTable shieldSite = new DataTable();
                // Sectors in network-element groups whose name starts with 短话单分析, in the first
                // city of objFilter, are excluded from the counts; objFilter.CityID must have at
                // least one entry.
                AdoNetHelper.Instance.Fill(string.Format(@" SELECT b.group_name,a.oid  as oid FROM mod_negroup_info a,mod_negroup_detail b where a.group_id=b.group_id and b.group_name like '短话单分析%' and city_id={0}", objFilter.CityID[0]), shieldSite);
                List<string> shieldSiteOidList = new List<string>();
                foreach (DataRow tempShieldSiteRow in shieldSite.Rows)
                {
                    shieldSiteOidList.Add(tempShieldSiteRow["oid"].ToString());
                }
                Stopwatch watch2 = new Stopwatch();
                watch2.Start();

                var cvf = CdlVendorFields.GetInstance(vendorId, versionId);
                string tableName = cvf.TableName;

                #region  获取满足条件的扇区

                //首先筛选出满足条件的扇区
                MDataTable sectorMDataTable = SectorData.FindSectors(objFilter);
                // When no sector is in scope, the empty result tables are returned.
                if (sectorMDataTable.Rows.Count == 0) return backValue;
                middleTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorMDataTable, new string[] { "oid" });
            

                
                #endregion

                #region 首先获取原始数据
                CdlQueryColumns cqColumns = new CdlQueryColumns(vendorId, versionId, ServiceTypes.OneX);
                CdlQueryCondition cqCondition = new CdlQueryCondition(vendorId, versionId, ServiceTypes.OneX);
                // Only the grouping fields and the call length are fetched, plus the
                // vendor-specific counter columns below.
                cqColumns.AddCommonFields(CdlCounterDef.InitBscOid, CdlCounterDef.InitSectorOid, CdlCounterDef.CallingNumber, CdlCounterDef.InitCarrId, CdlCounterDef.InitCarrFreq, CdlCounterDef.CallLen, CdlCounterDef.Cfc);
                if (vendorId == 2 && cicResult != null)
                {
                    // Adds the counter whose value keys the CIC table.
                    cqColumns.AddByCounterIds(new string[] {"ML0260000202055"});
                }
                //如果是华为，还需要查询“语音处理器中继组”和“PSTN中继组”分析结果
                if (vendorId == 4)
                {
                    // Adds the two counters whose values key the trunk-group tables.
                    cqColumns.AddByCounterIds(new string[] {"ML0480000201032", "ML0480000201018"});
                }

                // Same hour handling as AnalyseCdlByUser: one hour narrows the range to that hour
                // of EndDate's day and overwrites alysTime.EndDate, several hours add an s_hour
                // filter, and no hours use StartDate to EndDate.
                if (alysTime.HasHours)
                {
                    if (alysTime.Hours.Length == 1)
                    {
                        alysTime.EndDate = new DateTime(alysTime.EndDate.Year, alysTime.EndDate.Month, alysTime.EndDate.Day, (int)alysTime.Hours[0], 0, 0);
                        cqCondition.Add(CdlCounterDef.CallStartTime, ConditionOp.CloseOpenInterval, alysTime.EndDate, alysTime.EndDate.AddHours(1));
                    }
                    else if (alysTime.Hours.Length > 1)
                    {
                        cqCondition.Add(CdlCounterDef.CallStartTime, ConditionOp.CloseOpenInterval, alysTime.StartDate, alysTime.EndDate.Date.AddDays(1));
                        cqCondition.Add("s_hour", ConditionOp.In,
                                        alysTime.Hours);
                    }
                }
                else
                {
                    cqCondition.Add(CdlCounterDef.CallStartTime, ConditionOp.CloseOpenInterval,
                                    alysTime.StartDate, alysTime.EndDate);
                }
                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = JobProgressListener;
                // Only rows whose init_sector_oid is among the saved sectors come back.
                MDataTable originalData = cdlQuery.Query(cityId, cqColumns, cqCondition, middleTableName , CdlCounterDef.InitSectorOid);//需要根据用户自定义扇区进行筛选

                // A null query result returns null instead of the tables.
                if (originalData == null) return null;

                Debug.WriteLine("获取原始数据时间:" + watch2.Elapsed);
                Debug.WriteLine("原始数据:" + originalData.Rows.Count + "行 " + originalData.Columns.Count + "列");

                #endregion

                Stopwatch watch = new Stopwatch();
                watch.Start();

                #region 数据解析

                Dictionary<string, ShortCallOccurCounter> bscs = new Dictionary<string, ShortCallOccurCounter>();
                Dictionary<string, ShortCallOccurCounter> sectors = new Dictionary<string, ShortCallOccurCounter>();

                Dictionary<string, ShortCallOccurCounter> carriers = new Dictionary<string, ShortCallOccurCounter>();

                Dictionary<string, ShortCallOccurCounter> telephones = new Dictionary<string, ShortCallOccurCounter>();


                //cic结果
                Dictionary<string, ShortCallOccurCounter> cics = null;
                if (vendorId == 2 && cicResult != null) cics = new Dictionary<string, ShortCallOccurCounter>();

                Dictionary<string, ShortCallOccurCounter> speechhandlerTrunk = null;
                Dictionary<string, ShortCallOccurCounter> pstnTrunk = null;
                if (vendorId == 4)
                {
                    pstnTrunk = new Dictionary<string, ShortCallOccurCounter>();
                    speechhandlerTrunk = new Dictionary<string, ShortCallOccurCounter>();
                }




                foreach (DataRow row in originalData.Rows)
                {
                    // Shielded sectors are skipped before any counter, Total included, is touched.
                    if (shieldSiteOidList.Contains(row["init_sector_oid"].ToString()))
                    {
                        continue;
                    }

                    // For each threshold, counters for the row's BSC, sector, sector/carrier,
                    // calling number and vendor keys are created on demand with a zero entry for
                    // that threshold, then raised if the call is shorter. Entries are created even
                    // when nothing is counted; the packaging step leaves out keys whose counts are
                    // all zero.
                    foreach (double threshold in thresholds)
                    {
                        double intThreshold = threshold;
                        // Pause or abort is checked per row and threshold and returns the tables
                        // as they stand; they still have no rows, because rows are added only in
                        // the packaging step.
                        if (JobProgressListener.CheckPauseAndAbort())
                        {
                            return backValue;
                        }

                        if (!bscs.ContainsKey(row["init_bsc_oid"].ToString()))
                        {
                            bscs[row["init_bsc_oid"].ToString()] = new ShortCallOccurCounter();
                        }
                        if (!bscs[row["init_bsc_oid"].ToString()].ThresholdValueCountPairs.ContainsKey(intThreshold))
                        {
                            bscs[row["init_bsc_oid"].ToString()].ThresholdValueCountPairs[intThreshold] = 0;
                        }
                        if (!sectors.ContainsKey(row["init_sector_oid"].ToString()))
                        {
                            sectors[row["init_sector_oid"].ToString()] = new ShortCallOccurCounter();
                        }
                        if (!sectors[row["init_sector_oid"].ToString()].ThresholdValueCountPairs.ContainsKey(intThreshold))
                        {
                            sectors[row["init_sector_oid"].ToString()].ThresholdValueCountPairs[intThreshold] = 0;
                        }
                        // The carrier key joins the sector oid and the carrier frequency with a
                        // slash, so oid 123 and frequency 283 give 123/283; the packaging step
                        // splits it at the last slash.
                        if (!carriers.ContainsKey(row["init_sector_oid"].ToString() + "/" + row["init_carr_freq"]))
                        {
                            carriers[row["init_sector_oid"].ToString() + "/" + row["init_carr_freq"]] = new ShortCallOccurCounter();
                        }
                        if (!carriers[row["init_sector_oid"].ToString() + "/" + row["init_carr_freq"]].ThresholdValueCountPairs.ContainsKey(intThreshold))
                        {
                            carriers[row["init_sector_oid"].ToString() + "/" + row["init_carr_freq"]].ThresholdValueCountPairs[intThreshold] = 0;
                        }
                        if (!telephones.ContainsKey(row["calling_number"].ToString()))
                        {
                            telephones[row["calling_number"].ToString()] = new ShortCallOccurCounter();
                        }
                        if (!telephones[row["calling_number"].ToString()].ThresholdValueCountPairs.ContainsKey(intThreshold))
                        {
                            telephones[row["calling_number"].ToString()].ThresholdValueCountPairs[intThreshold] = 0;
                        }
                        if (vendorId == 2 && cicResult != null)
                        {
                            if (cics != null)
                            {
                                if (!cics.ContainsKey(row["ML0260000202055"].ToString()))
                                {
                                    cics[row["ML0260000202055"].ToString()] = new ShortCallOccurCounter();
                                }
                                if (!cics[row["ML0260000202055"].ToString()].ThresholdValueCountPairs.ContainsKey(intThreshold))
                                {
                                    cics[row["ML0260000202055"].ToString()].ThresholdValueCountPairs[intThreshold] = 0;
                                }
                            }
                        }
                        // Vendor 4 keys both trunk tables by the raw counter values; a DBNull
                        // value becomes an empty-string key.
                        if (vendorId == 4)
                        {
                            var key = row["ML0480000201032"].ToString();
                            if (!speechhandlerTrunk.ContainsKey(key))
                            {
                                speechhandlerTrunk[key] = new ShortCallOccurCounter();
                            }
                            if (!speechhandlerTrunk[key].ThresholdValueCountPairs.ContainsKey(intThreshold))
                            {
                                speechhandlerTrunk[key].ThresholdValueCountPairs[intThreshold] = 0;
                            }
                            key = row["ML0480000201018"].ToString();
                            if (!pstnTrunk.ContainsKey(key))
                            {
                                pstnTrunk[key] = new ShortCallOccurCounter();
                            }
                            if (!pstnTrunk[key].ThresholdValueCountPairs.ContainsKey(intThreshold))
                            {
                                pstnTrunk[key].ThresholdValueCountPairs[intThreshold] = 0;
                            }
                        }

                        // call_len is compared with the threshold times 1000, so thresholds are in
                        // seconds and call_len in milliseconds; DBNull counts as 0 and falls below
                        // every positive threshold. Example: with thresholds 3 and 5, call_len
                        // 2500 counts for both and 4000 only for 5.
                        long thisCallLength = Convert.ToInt64(row["call_len"] == DBNull.Value ? 0 : row["call_len"]);
                        if (thisCallLength < (intThreshold * 1000))
                        {
                            bscs[row["init_bsc_oid"].ToString()].ThresholdValueCountPairs[intThreshold] += 1;
                            sectors[row["init_sector_oid"].ToString()].ThresholdValueCountPairs[intThreshold] += 1;
                            carriers[row["init_sector_oid"].ToString() + "/" + row["init_carr_freq"]].ThresholdValueCountPairs[intThreshold] += 1;
                            telephones[row["calling_number"].ToString()].ThresholdValueCountPairs[intThreshold] += 1;
                            if (vendorId == 2 && cicResult != null)
                            {
                                if (cics != null)
                                    cics[row["ML0260000202055"].ToString()].ThresholdValueCountPairs[intThreshold] += 1;
                            }
                            if (vendorId == 4)
                            {
                                speechhandlerTrunk[row["ML0480000201032"].ToString()].ThresholdValueCountPairs[intThreshold] += 1;
                                pstnTrunk[row["ML0480000201018"].ToString()].ThresholdValueCountPairs[intThreshold] += 1;
                            }
                        }
                    }
                    // Total counts every non-shielded row once, outside the threshold loop. It
                    // relies on the entries created inside that loop, so with an empty threshold
                    // list the key is missing, the lookup throws and the catch returns null.
                    bscs[row["init_bsc_oid"].ToString()].Total += 1;
                    sectors[row["init_sector_oid"].ToString()].Total += 1;
                    carriers[row["init_sector_oid"].ToString() + "/" + row["init_carr_freq"]].Total += 1;
                    telephones[row["calling_number"].ToString()].Total += 1;
                    if (vendorId == 2) cics[row["ML0260000202055"].ToString()].Total += 1;
                    if (vendorId == 4)
                    {
                        speechhandlerTrunk[row["ML0480000201032"].ToString()].Total += 1;
                        pstnTrunk[row["ML0480000201018"].ToString()].Total += 1;
                    }
                }

                #endregion

                #region 结果封装

                foreach (var item in bscs)
                {
                    DataRow row = resultBsc.NewRow();
                    if (JobProgressListener.CheckPauseAndAbort())
                    {
                        return backValue;
                    }

                    // The BSC is shown by name when BscData knows it, otherwise by its oid.
                    string bscName = BscData.GetName(item.Key);
                    row["initBscOid"] = string.IsNullOrEmpty(bscName) ? item.Key : bscName;
                    row["total"] = item.Value.Total;
                    long detailCount = 0;
                    foreach (var item2 in item.Value.ThresholdValueCountPairs)
                    {
                        row[string.Format("threshold_{0}", item2.Key)] = item2.Value;
                        // The rate is the fraction of the entity's calls below the threshold, so 3
                        // of 12 gives 0.25; a zero Total gives 0.
                        row[string.Format("threshold_{0}_Rate", item2.Key)] = item.Value.Total == 0 ? 0 : (item2.Value + 0D) / item.Value.Total;
                        detailCount += item2.Value;
                    }
                    // Entities with no call under any threshold are left out of the table.
                    if (detailCount != 0) resultBsc.Rows.Add(row);
                }


                foreach (var item in sectors)
                {
                    string sectoriName = (string)SectorData.GetName(item.Key);
                    DataRow row = resultSector.NewRow();
                    row["initSector"] = string.IsNullOrEmpty(sectoriName) ? item.Key : sectoriName;
                    row["total"] = item.Value.Total;
                    long detailCount = 0;
                    foreach (var item2 in item.Value.ThresholdValueCountPairs)
                    {
                        row[string.Format("threshold_{0}", item2.Key)] = item2.Value;
                        row[string.Format("threshold_{0}_Rate", item2.Key)] = item.Value.Total == 0 ? 0 : (item2.Value + 0D) / item.Value.Total;
                        detailCount += item2.Value;
                    }
                    if (detailCount != 0) resultSector.Rows.Add(row);
                }



                foreach (var item in carriers)
                {
                    DataRow row = resultCarr.NewRow();
                    string initSector = item.Key;
                    // Splits the composite key at its last slash: the part before is the sector
                    // oid, shown by name when known, and the part after goes into initCarrId, so
                    // that column holds the frequency part of the key.
                    var oldinitSector = initSector.Substring(0, initSector.LastIndexOfAny("/".ToCharArray()));
                    var sectoriName = (string)SectorData.GetName(initSector.Substring(0, initSector.LastIndexOfAny("/".ToCharArray())));
                    if (string.IsNullOrEmpty(sectoriName))
                    {
                        sectoriName = oldinitSector;
                    }
                    row["initSector"] = sectoriName;
                    row["initCarrId"] = item.Key.Substring(initSector.LastIndexOfAny("/".ToCharArray()) + 1);
                    row["total"] = item.Value.Total;
                    long detailCount = 0;
                    foreach (var item2 in item.Value.ThresholdValueCountPairs)
                    {
                        row[string.Format("threshold_{0}", item2.Key)] = item2.Value;
                        row[string.Format("threshold_{0}_Rate", item2.Key)] = item.Value.Total == 0 ? 0 : (item2.Value + 0D) / item.Value.Total;
                        detailCount += item2.Value;
                    }
                    if (detailCount != 0) resultCarr.Rows.Add(row);
                }

                foreach (var item in telephones)
                {
                    string telephoneNum = item.Key;
                    DataRow row = resultTelephone.NewRow();
                    row["callingNumber"] = string.IsNullOrEmpty(telephoneNum) ? item.Key : telephoneNum;
                    row["total"] = item.Value.Total;
                    long detailCount = 0;
                    foreach (var item2 in item.Value.ThresholdValueCountPairs)
                    {
                        row[string.Format("threshold_{0}", item2.Key)] = item2.Value;
                        row[string.Format("threshold_{0}_Rate", item2.Key)] = item.Value.Total == 0 ? 0 : (item2.Value + 0D) / item.Value.Total;
                        detailCount += item2.Value;
                    }
                    if (detailCount != 0) resultTelephone.Rows.Add(row);
                }

                if (vendorId == 2 && cicResult != null)
                {
                    foreach (var item in cics)
                    {
                        string cic = item.Key;
                        DataRow row = cicResult.NewRow();
                        row["CIC"] = string.IsNullOrEmpty(cic) ? item.Key : cic;
                        row["total"] = item.Value.Total;
                        long detailCount = 0;
                        foreach (var item2 in item.Value.ThresholdValueCountPairs)
                        {
                            row[string.Format("threshold_{0}", item2.Key)] = item2.Value;
                            row[string.Format("threshold_{0}_Rate", item2.Key)] = item.Value.Total == 0 ? 0 : (item2.Value + 0D) / item.Value.Total;
                            detailCount += item2.Value;
                        }
                        if (detailCount != 0) cicResult.Rows.Add(row);
                    }
                }

                if (vendorId == 4 && speechhandlerTrunkResult != null)
                {
                    foreach (var item in speechhandlerTrunk)
                    {
                        string speechhandlerTrunkNo = item.Key;
                        DataRow row = speechhandlerTrunkResult.NewRow();
                        row["speech_handler_trunk_group"] = string.IsNullOrEmpty(speechhandlerTrunkNo) ? item.Key : speechhandlerTrunkNo;
                        row["total"] = item.Value.Total;
                        long detailCount = 0;
                        foreach (var item2 in item.Value.ThresholdValueCountPairs)
                        {
                            row[string.Format("threshold_{0}", item2.Key)] = item2.Value;
                            row[string.Format("threshold_{0}_Rate", item2.Key)] = item.Value.Total == 0 ? 0 : (item2.Value + 0D) / item.Value.Total;
                            detailCount += item2.Value;
                        }
                        if (detailCount != 0) speechhandlerTrunkResult.Rows.Add(row);
                    }
                }
                if (vendorId == 4 && pstnTrunkResult != null)
                {
                    foreach (var item in pstnTrunk)
                    {
                        string pstnTrunkNo = item.Key;
                        DataRow row = pstnTrunkResult.NewRow();
                        row["pstn_trunk_group"] = string.IsNullOrEmpty(pstnTrunkNo) ? item.Key : pstnTrunkNo;
                        row["total"] = item.Value.Total;
                        long detailCount = 0;
                        foreach (var item2 in item.Value.ThresholdValueCountPairs)
                        {
                            row[string.Format("threshold_{0}", item2.Key)] = item2.Value;
                            row[string.Format("threshold_{0}_Rate", item2.Key)] = item.Value.Total == 0 ? 0 : (item2.Value + 0D) / item.Value.Total;
                            detailCount += item2.Value;
                        }
                        if (detailCount != 0) pstnTrunkResult.Rows.Add(row);
                    }
                }
                resultBsc.AcceptChanges();
                resultSector.AcceptChanges();
                resultCarr.AcceptChanges();
                resultTelephone.AcceptChanges();
                if (vendorId == 2 && cicResult != null) cicResult.AcceptChanges();
                if (vendorId == 4)
                {
                    speechhandlerTrunkResult.AcceptChanges();
                    pstnTrunkResult.AcceptChanges();
                }

                #endregion
            }
            catch
            {
                // Any exception returns null instead of the tables.
                return null;
            }
            #endregion
             return backValue;
        }




        ///<summary>
        ///短话单分析（增加 服务类型、呼叫类型 筛选条件）
        ///</summary>
        ///<param name="cityId">市ID</param>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="alysTime">时间范围</param>
        ///<param name="thresholds">统计阀值</param>
        ///<param name="objFilter">查询范围过滤对象</param>
        ///<param name="serviceType">服务类型</param>
        ///<param name="callType">呼叫类型</param>
        public MDataTable[] AnalyseCdlShortCallOccurence8(int cityId, int vendorId, int versionId, AlysTime alysTime, double[] thresholds, ObjFilter objFilter, BusinessTypes[] serviceType, int[] callType)
        {
            string middleTableName = null;
            try
            {

                #region 筛选出屏蔽扇区

                // Each phase reports a progress message through the listener.
                JobProgressListener.ReportWorkProgress("查询网元分组信息");
                //首先屏蔽的扇区
                DataTable shieldSite = new DataTable();
                // Shielded sector oids are loaded the same way as in
                // AnalyseCdlShortCallOccurence6.
                AdoNetHelper.Instance.Fill(string.Format("SELECT b.group_name,a.oid as oid\r\nFROM mod_negroup_info a,mod_negroup_detail b\r\nwhere a.group_id=b.group_id and b.group_name like '短话单分析%' and city_id={0}", objFilter.CityID[0]), shieldSite);
                List<string> shieldSiteOidList = new List<string>();
                foreach (DataRow tempShieldSiteRow in shieldSite.Rows)
                {
                    shieldSiteOidList.Add(tempShieldSiteRow["oid"].ToString());
                }

                #endregion


                Stopwatch watch = new Stopwatch();
                watch.Start();
                var cvf = CdlVendorFields.GetInstance(vendorId, versionId);
                string tableName = cvf.TableName;
                JobProgressListener.ReportWorkProgress("初始化查询条件");
                CdlQueryColumns cqColumns = new CdlQueryColumns(vendorId, versionId);
                CdlQueryCondition cqCondition = new CdlQueryCondition(vendorId, versionId);

                #region  获取满足条件的扇区

                // Scope selection: explicit BSC oids become an In condition, and a city-only
                // selection without a district adds nothing here. Anything else goes through the
                // temporary sector table, and an empty sector set returns null.
                if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
                {
                    object[] objs = objFilter.BscOid;
                    cqCondition.Add(CdlCounterDef.InitBscOid,ConditionOp.In,objs);
                }
                else if (objFilter.CityID != null && objFilter.CityID.Length > 0 && objFilter.DistrictID == null)
                {
                    //当用户只选择了市ID条件之后，由于缩小了表名，这样就不用再从sector中查出符合条件的扇区了
                }
                else
                {
                    //首先筛选出满足条件的扇区
                    MDataTable sectorMDataTable = SectorData.FindSectors(objFilter);
                    if (sectorMDataTable.Rows.Count == 0) return null;
                    middleTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorMDataTable, new string[] { "oid" });
                } 

                #endregion

                #region 获取需要查询的字段和查询条件

                //获取需要查询的字段和查询条件
                cqColumns.AddCommonFields(CdlCounterDef.InitBscOid, CdlCounterDef.InitSectorOid, CdlCounterDef.CurSubcriberNumber, CdlCounterDef.InitCarrId, CdlCounterDef.InitCarrFreq, CdlCounterDef.CallLen, CdlCounterDef.Cfc,CdlCounterDef.IsDrop,CdlCounterDef.Cfc1Qualifier);
                // Vendor-specific counter columns are added for vendors 2 and 4 as in
                // AnalyseCdlShortCallOccurence6; the common field list here also asks for the drop
                // flag and the cfc qualifier.
                if (vendorId == 2)
                {
                    cqColumns.AddByCounterIds(new string[] { "ML0260000202055" });
                }
                //如果是华为，还需要查询“语音处理器中继组”和“PSTN中继组”分析结果
                if (vendorId == 4)
                {
                    cqColumns.AddByCounterIds(new string[] { "ML0480000201032", "ML0480000201018" });
                }

                if (alysTime.HasHours)
                {
                    if (alysTime.Hours.Length == 1)
                    {
                        alysTime.EndDate = new DateTime(alysTime.EndDate.Year, alysTime.EndDate.Month, alysTime.EndDate.Day, (int)alysTime.Hours[0], 0, 0);
                        cqCondition.Add(CdlCounterDef.CallStartTime, ConditionOp.CloseOpenInterval, alysTime.EndDate, alysTime.EndDate.AddHours(1));
                    }
                    else if (alysTime.Hours.Length > 1)
                    {
                        cqCondition.Add(CdlCounterDef.CallStartTime, ConditionOp.CloseOpenInterval, alysTime.StartDate, alysTime.EndDate.Date.AddDays(1));
                        cqCondition.Add("s_hour", ConditionOp.In,
                                        alysTime.Hours);
                    }
                }
                else
                {
                    cqCondition.Add(CdlCounterDef.CallStartTime, ConditionOp.CloseOpenInterval,
                                    alysTime.StartDate, alysTime.EndDate);
                }
                // A single ALL entry expands to the voice and data service types, a single other
                // entry filters by equality, and several entries use an in-set expression.
                if (serviceType.Length == 1)
                {
                    if (serviceType[0] != BusinessTypes.ALL)
                    {
                        cqCondition.Add(CdlRecord.ServiceType, (int)serviceType[0]);
                    }
                    else
                    {
                        cqCondition.AddInSetExpression(CdlRecord.ServiceType, new BusinessTypes[] { BusinessTypes.语音业务, BusinessTypes.数据业务 });//0-语音业务，1-数据业务
                    }
                }
                else
                {
                    cqCondition.AddInSetExpression(CdlRecord.ServiceType, serviceType);
                }

                // One call type filters by equality; several use an in-set expression.
                if (callType.Length == 1)
                {
                    cqCondition.Add(CdlCounterDef.CallType, callType[0]);
                }
                else
                {
                    cqCondition.AddInSetExpression(CdlCounterDef.CallType, callType);
                }

                #endregion

                #region 获取原始的数据

                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = JobProgressListener;
                // middleTableName is null unless the sector branch above saved a temporary table.
                MDataTable originalData = cdlQuery.Query(cityId, cqColumns, cqCondition, middleTableName, CdlCounterDef.InitSectorOid);

                Debug.WriteLine("获取原始数据时间:" + watch.Elapsed);
                Debug.WriteLine("原始数据:" + originalData.Rows.Count + "行 " + originalData.Columns.Count + "列"); 
                
                #endregion

                return null;
            }
            catch (Exception ex)
            {

                LogHandle.Info(ex);
                // Errors are logged and rethrown wrapped with a fixed message.
                throw new Exception("短话单分析查询错误", ex);
            }
            finally
            {
                // The finally runs on every exit path, including the early return and errors,
                // reporting progress and calling DeleteMiddleTempTable with whatever
                // middleTableName holds.
                JobProgressListener.ReportWorkProgress("删除临时表");
                AdoNetHelper.Instance.DeleteMiddleTempTable(middleTableName);
            }
        }

        #endregion

        #endregion

        #region 4.2.7	scmCheck 操作

        ///<summary>
        ///群发短信检测
        ///</summary>
        ///<param name="vendorId">厂商ID</param>
        ///<param name="versionId">版本ID</param>
        ///<param name="objFilter">查询范围</param>
        ///<param name="alysTime">分析时间</param>
        ///<param name="sendCount">发送数量</param>
        public MDataTable SmsCheck(int vendorId, int versionId, ObjFilter objFilter, AlysTime alysTime, int sendCount)
        {
            string temp = string.Empty;
            // ConstructSQLString returns null when no sector matches objFilter, which produces an
            // empty table named DTSmsCheck.
            string strSql = ConstructSQLString(vendorId, versionId, objFilter, alysTime, sendCount, out temp);
            if (strSql == null) return new MDataTable("DTSmsCheck");

            IDatabase database = ServiceLocator.GetInstance<IDatabase>();
            // Setting CreateDataTable to MDataTable.CreateMDataTable is what makes the cast to
            // MDataTable below valid; the listener lets the query report progress.
            database.CreateDataTable = MDataTable.CreateMDataTable;
            database.JobProgressListener = JobProgressListener;
            var result = (MDataTable)database.ExecuteDataTable(strSql);
            result.TableName = "DTSmsCheck";

            return result;
        }

        private string ConstructSQLString(int vendorId, int versionId, ObjFilter objFilter, AlysTime alysTime, int sendCount, out string tempTableName)
        {
            string strSql = string.Empty;
            // The CDL table to scan is read from configuration (entry SmsCheck, item TableName);
            // without such an entry an ApplicationException is raised.
            var cdlCfgAlysDataList = CdlCfgAlysData.GetCdlCfgAlysDataList("SmsCheck", vendorId, versionId, null, "TableName", null);
            if (cdlCfgAlysDataList == null || cdlCfgAlysDataList.Count < 1) throw new ApplicationException("cdl_cfg_alysdata表配置项错误");
            string strCdlTableName = cdlCfgAlysDataList[0].Content;
            string alysTimeFilter = alysTimeCondition(alysTime);
            MDataTable queryFilterTable = SectorData.FindSectors(objFilter);
            // The sector table is saved, and its name handed out through the out parameter, before
            // the check for an empty sector set.
            string middleTableName = AdoNetHelper.Instance.SaveMiddleTempTable(queryFilterTable, new string[] { "oid" });
            tempTableName = middleTableName;
            if (queryFilterTable.Rows.Count == 0) return null;

            // Counts service_type 3 records per calling number, province and city within the
            // chosen sectors and time range, and keeps numbers with more than sendCount records;
            // with sendCount 100, a number with 101 records is kept and one with 100 is not.
            strSql = string.Format(@"select * from ( select calling_number, calling_number_province, calling_number_city, count(*) count from {0}, {1}  where {2} = oid and service_type = 3 and {3} group by calling_number, calling_number_province, calling_number_city ) where count > {4}",
                                strCdlTableName, middleTableName, CdlCounterDef.InitSectorOid, alysTimeFilter, sendCount.ToString());



            return strSql;
        }

        #endregion


        /// <summary>
        /// 获取cfc程度表
        /// 该方法和当前业务逻辑关系不大，该方法是为了统计CFC的异常程度
        /// </summary>
        /// <returns></returns>
        public MDataTable GetCFCSeverityTable()
        {
            // Returns only the empty schema with captions; nothing here fills it.
            MDataTable CFCSeverityTable = new MDataTable();
            CFCSeverityTable.TableName = "DTCFCSeverity";
            CFCSeverityTable.Columns.Add("AllUsers", typeof(string)).Caption = "大客户组";
            CFCSeverityTable.Columns.Add("CurNumber", typeof(string)).Caption = "当前用户号码";
            CFCSeverityTable.Columns.Add("CfcSeverityCount", typeof(int)).Caption = "CFC异常出现次数";
            CFCSeverityTable.Columns.Add("CfcSeverityRate", typeof(string)).Caption = "CFC异常出现比例";
            CFCSeverityTable.Columns.Add("CfcSeverityGrade", typeof(string)).Caption = "CFC异常出现程度";
            return CFCSeverityTable;
        }

        /// <summary>
        /// 获取客户单个用户的统计mdatatable
        /// </summary>
        /// <param name="mdt"></param>
        /// <returns></returns>
        public Dictionary<string, MDataTable> GetTelStat(MDataTable mdt)
        {
            // Five counters per direction: outgoing calls (call_type 0) are classified by the
            // called number and incoming calls (1) by the calling number, while other call types
            // are ignored.
            int calCom = 0, uniCom = 0, mobaCom = 0, tel = 0, otherCalling = 0;
            int calCom2 = 0, uniCom2 = 0, mobaCom2 = 0, tel2 = 0, otherCall = 0;

            string calingNumber, calledNumber;
            int callType;
            foreach (DataRow dr in mdt.Rows)
            {
                calingNumber = dr["calling_number"].ToString();
                calledNumber = dr["called_number"].ToString();
                // call_type must convert to int; a DBNull value makes Convert.ToInt32 throw.
                callType = Convert.ToInt32(dr["call_type"]);
                if (callType == 0)
                {
                    string dttemp = DecideOperator(calledNumber);
                    if (dttemp != null)
                    {
                        // Carrier strings other than the five labels are counted nowhere.
                        switch (dttemp)
                        {
                            case "电信":
                                {
                                    calCom++;
                                    break;
                                }
                            case "联通":
                                {
                                    uniCom++;
                                    break;
                                }
                            case "移动":
                                {
                                    mobaCom++;
                                    break;
                                }
                            case "固话":
                                {
                                    tel++;
                                    break;
                                }
                            case "其他":
                                {
                                    otherCalling++;
                                    break;
                                }
                        }
                    }
                }
                else if (callType == 1)
                {
                    string dttemp = DecideOperator(calingNumber);
                    if (dttemp != null)
                    {
                        switch (dttemp)
                        {
                            case "电信":
                                {
                                    calCom2++;
                                    break;
                                }
                            case "联通":
                                {
                                    uniCom2++;
                                    break;
                                }
                            case "移动":
                                {
                                    mobaCom2++;
                                    break;
                                }
                            case "固话":
                                {
                                    tel2++;
                                    break;
                                }
                            case "其他":
                                {
                                    otherCall++;
                                    break;
                                }
                        }
                    }
                }
            }
            var result = new Dictionary<string, MDataTable>();
            MDataTable temp1 = GetSataTable("Calling");
            DataRow dr1 = temp1.NewRow();
            dr1["TeleCom"] = calCom;
            dr1["UniCom"] = uniCom;
            dr1["Mobile"] = mobaCom;
            dr1["Tel"] = tel;
            dr1["other"] = otherCalling;
            temp1.Rows.Add(dr1);

            MDataTable temp2 = GetSataTable("Called");
            DataRow dr2 = temp2.NewRow();
            dr2["TeleCom"] = calCom2;
            dr2["UniCom"] = uniCom2;
            dr2["Mobile"] = mobaCom2;
            dr2["Tel"] = tel2;
            dr2["other"] = otherCall;
            temp2.Rows.Add(dr2);

            // The combined table sums both directions per category; 3 outgoing and 2 incoming
            // calls in one category give 5.
            MDataTable temp3 = GetSataTable("AllStatResult");
            DataRow dr3 = temp3.NewRow();
            dr3["TeleCom"] = calCom2 + calCom;
            dr3["UniCom"] = uniCom2 + uniCom;
            dr3["Mobile"] = mobaCom2 + mobaCom;
            dr3["Tel"] = tel2 + tel;
            dr3["other"] = otherCalling + otherCall;
            temp3.Rows.Add(dr3);
            // The keys are 全部 for the combined table, 主叫 for outgoing and 被叫 for incoming; they
            // differ from the table names.
            result.Add("全部", temp3);
            result.Add("主叫", temp1);
            result.Add("被叫", temp2);
            return result;
           
        }

        private MDataTable GetSataTable(string tablename)
        {
            // The captions are the same labels DecideOperator returns, so each count lines up with
            // its classification.
            MDataTable dt = new MDataTable(tablename);
            dt.Columns.Add("TeleCom", typeof(int)).Caption = "电信";
            dt.Columns.Add("UniCom", typeof(int)).Caption = "联通";
            dt.Columns.Add("Mobile", typeof(int)).Caption = "移动";
            dt.Columns.Add("Tel", typeof(int)).Caption = "固话";
            dt.Columns.Add("other", typeof(int)).Caption = "其他";
            return dt;
        }

        private string DecideOperator(string telNumber)
        {
            // The prefix list is loaded once per instance and reused on later calls.
            if (cdlCfgOfficedatas == null)
            {
                cdlCfgOfficedatas = CdlCfgOfficedata.GetPrefixList();
            }
            foreach (CdlCfgOfficedata cdlCfgOfficedata in cdlCfgOfficedatas)
            {
                // The first matching prefix in list order wins, so a shorter prefix listed before
                // a longer one shadows it.
                if (telNumber.StartsWith(cdlCfgOfficedata.Prefix)) return cdlCfgOfficedata.Carrier;
            }
            // Without a prefix match, a number longer than 12 or shorter than 10 characters is 其他,
            // and 10 to 12 characters is 固话; so 11 digits give 固话, and 8 digits or an empty string
            // give 其他.
            if ((telNumber != string.Empty && telNumber.Length > 12) || telNumber.Length < 10)
            {
                return "其他";
            }
            else
            {
                return "固话";
            }
        }

        #region 判断是否为异常CFC
        /// <summary>
        /// 判断软硬挂机
        /// </summary>
        /// <param name="cfc"></param>
        /// <param name="cfcDetail"></param>
        /// <param name="vendorId">供应商ID 1-烽火，2-阿朗，3-广电，4-华为</param>
        /// <returns></returns>
        public bool IsExceptionEmitting(string cfc, string cfcDetail, int vendorId)
        {
            // cfc must be an integer string; int.Parse throws otherwise.
            int cfcV = int.Parse(cfc);
            // Vendor 2: any non-zero cfc is flagged, so 0 gives false and 5 gives true.
            if (vendorId == 2)
            {
                return cfcV != 0;
            }
            if (vendorId == 1)
            {
                // Vendor 1: a cfc found in atlCfcNums gives false and every other value true, so
                // 265 gives false and 1 gives true.
                foreach (int atlCfc in atlCfcNums)
                {
                    if (atlCfc == cfcV)
                    {
                        return false;
                    }
                }
                return true;
            }
            if (vendorId == 4)
            {
                // Vendor 4: only cfc 1, or cfc 2 with a detail of exactly "109", gives false; cfc
                // 2 with any other detail, or any other cfc, gives true.
                if (cfcV != 1 && cfcV != 2)
                {
                    return true;
                }
                else if (cfcV == 2 && cfcDetail != "109")
                {
                    return true;
                }
                return false;
            }



            // Vendors without a rule here never flag a cfc.
            return false;
        }

        /// <summary>
        /// 非正常话单的cfc
        /// </summary>
        private static int[] atlCfcNums = { 265, 266, 267, 272, 273, 275, 287, 376, 784, 788, 4608, 4609, 4610, 4611, 4612, 4613, 4614, 4615, 4618, 8202, 3079, 3080, 3081, 3082, 4096, 4098, 4099, 4100, 4101, 10240 };
        #endregion

        #region cdl中间表的CDL对象
        /// <summary>
        /// Per-key counter for the short-call analysis: ThresholdValueCountPairs counts calls below
        /// each threshold, keyed by the threshold in seconds, and Total counts all calls for the
        /// key.
        /// </summary>
        private class ShortCallOccurCounter
        {
            private Dictionary<double, int> thresholdValueCountPairs;

            private long total;


            #region 属性
            /// <summary>
            ///阀值与其对应数量的键值对的字典类型
            /// </summary>
            public Dictionary<double, int> ThresholdValueCountPairs
            {
                get { return thresholdValueCountPairs; }
                set { thresholdValueCountPairs = value; }
            }
            /// <summary>
            ///总数量
            /// </summary>
            public long Total
            {
                get { return total; }
                set { total = value; }

            }
            #endregion
            /// <summary>
            ///构造函数 
            /// </summary>
            public ShortCallOccurCounter()
            {
                // Starts with an empty dictionary; the analysis loop adds one entry per threshold.
                thresholdValueCountPairs = new Dictionary<double, int>();
                total = 0;
            }
        }
        #endregion
        #region 用户分析对象
        /// <summary>
        /// 用户分析对象
        /// </summary>
        private class AnalyseByUserResult
        {
            /// <summary>
            /// Accumulator per subscriber number. The analysis methods fill the overall counts
            /// (Successed and Failed), the direction counts and the per-cfc counts, each using only
            /// the fields it needs.
            /// </summary>
            private string mobileNumber;
            private string mobileManufacture;
            private string province;
            private string city;
            private double incomingCallLen; //呼叫时长
            private double outgoingCallLen;
            private long successed;
            private long failed;
            private long incomingSuccessed; //入呼叫成功
            private long incomingFailed;//入呼叫失败
            private long outgoingSuccessed;//出呼叫成功
            private long outgoingFailed;//出呼叫失败
            /// <summary>
            /// Maps each cfc value to its number of occurrences for this user.
            /// </summary>
            private Dictionary<int, long> cfc;
            #region 公共属性
            public string MobileNumber
            {
                get { return mobileNumber; }
                set { mobileNumber = value; }
            }

            public string MobileManufacture
            {
                get { return mobileManufacture; }
                set { mobileManufacture = value; }
            }
            public string Province
            {
                get { return province; }
                set { province = value; }
            }
            public string City
            {
                get { return city; }
                set { city = value; }
            }

            public double IncomingCallLen
            {
                get { return incomingCallLen; }
                set { incomingCallLen = value; }
            }
            public double OutgoingCallLen
            {
                get { return outgoingCallLen; }
                set { outgoingCallLen = value; }
            }
            public long Successed
            {
                get { return successed; }
                set { successed = value; }
            }
            public long Failed
            {
                get { return failed; }
                set { failed = value; }
            }
            public long IncomingSuccessed
            {
                get { return incomingSuccessed; }
                set { incomingSuccessed = value; }
            }

            public long IncomingFailed
            {
                get { return incomingFailed; }
                set { incomingFailed = value; }
            }
            public long OutgoingSuccessed
            {
                get { return outgoingSuccessed; }
                set { outgoingSuccessed = value; }
            }
            public long OutgoingFailed
            {
                get { return outgoingFailed; }
                set { outgoingFailed = value; }
            }
            public Dictionary<int, long> Cfc
            {
                get { return cfc; }
                set { cfc = value; }
            }
            #endregion
            /// <summary>
            /// Neither constructor sets mobileManufacture, so it stays null until assigned.
            /// </summary>
            public AnalyseByUserResult()
            {
                mobileNumber = string.Empty;
                province = string.Empty;
                city = string.Empty;
                incomingCallLen = 0D;
                outgoingCallLen = 0D;
                successed = 0;
                failed = 0;
                outgoingSuccessed = 0;
                outgoingFailed = 0;
                incomingFailed = 0;
                incomingSuccessed = 0;
                cfc = new Dictionary<int, long>();
            }
            public AnalyseByUserResult(string mobileNumber)
            {
                this.mobileNumber = mobileNumber;
                province = string.Empty;
                city = string.Empty;
                incomingCallLen = 0D;
                outgoingCallLen = 0D;
                successed = 0;
                failed = 0;
                outgoingSuccessed = 0;
                outgoingFailed = 0;
                incomingFailed = 0;
                incomingSuccessed = 0;
                cfc = new Dictionary<int, long>();
            }
        }
        #endregion
        #endregion
    }
}
