/*
 * Builds and runs one SQL query over a VIP call-detail table, then labels the result's columns for
 * display. GetVIPCustomerInfo looks up the table name in module config by a service, vendor and
 * version key. It can save the requested customer numbers into a middle temp table to join
 * against, and appends one condition per filter that is set. Values reach the SQL text through
 * SqlString, SqlNumber, CheckFieldName and CheckFilterOperator. After the query runs, the temp
 * table is deleted and GetCDLInfo maps field names to captions. The table name and the result stay
 * in instance fields, so an instance carries the last call's state.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.BLL.VIPCustomer;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.DAL.VIPCustomer
{
    public class VIPCustomerQuery
    {
        /// <summary>
        /// Set by GetVIPCustomerInfo from the matching config row; if no row matches, the value
        /// left by an earlier call on this instance (empty at first) is used.
        /// </summary>
        private string vipCDLTableName = "";
        /// <summary>
        /// Parallel to vipColms_cn: the caption at each index belongs to the column name at the
        /// same index, and GetCDLInfo relies on both arrays keeping the same length and order.
        /// </summary>
        private string[] vipColms_en = new string[] { "vip_imsi", "vip_mdn", "vip_gen_type", "vip_call_type", "vip_another_number", "vip_name", "vip_added_date" };
        private string[] vipColms_cn = new string[] { "IMSI号", "VIP用户号码", "话单产生位置", "VIP用户呼叫类型", "对端用户号码", "用户名称", "VIP用户加入时间" };
        /// <summary>
        /// Holds the result of the latest query; GetVIPCustomerInfo renames and captions its
        /// columns in place and returns this same object.
        /// </summary>
        private DataTable dtVIPCustomerInfo;

        public MDataTable GetVIPCustomerInfo(IJobProgressListener jobProgressListener,
           VIPCustomerFilter vipCustomerFilter, int vendorId, int versionId, string[] cdlCounters, bool eng)
        {
            string module = "ModName";
            string serviceType = "VIPUser";
            // Only rows of module ModName and service type VIPUser with IsValid = 1 are
            // candidates, and the first one whose ItemText matches wins.
            IList<ModCommCfgData> vFrom = ModCommCfgData.Find(module, serviceType, "IsValid", 1);
            if (vFrom != null && vFrom.Count > 0)
            {
                foreach (ModCommCfgData modCommCfg in vFrom)
                {
                    string itemText = modCommCfg.ItemText;
                    // The key joins ServiceType, vendor id and version id with underscores, e.g.
                    // service type CDL, vendor 1 and version 6 give CDL_1_6.
                    if (itemText == vipCustomerFilter.ServiceType + "_" + vendorId + "_" + versionId)
                    {
                        vipCDLTableName = modCommCfg.ItemValue;
                        break;
                    }
                }
            }

            string tmpTableName = "";
            if (vipCustomerFilter.VIPCustomerNbs.Length > 0)
            {
                // The temp table column is vip_mdn when the table name contains atl, otherwise
                // vip_imsi; the helper returns the real temp table name, which the from clause and
                // the later delete both use.
                tmpTableName = (vipCDLTableName.Contains("atl")) ? "vip_mdn" : "vip_imsi";
                tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(vipCustomerFilter.VIPCustomerNbs, tmpTableName);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("select ");
            if (cdlCounters.Length > 0)
            {
                string sqlCounters = GetSqlCDLCounter(cdlCounters);
                // GetSqlCDLCounter ends every field with a comma, so the last character is cut
                // off: a,b, becomes a,b.
                sb.Append(sqlCounters.Substring(0, sqlCounters.Length - 1));
            }
            // When numbers were given, the temp table is added as a second source and joined later
            // through temp.oid.
            if (!string.IsNullOrEmpty(tmpTableName))
                sb.AppendFormat(" from {0} t, {1} temp where 1=1 ", vipCDLTableName, tmpTableName);
            else
                sb.AppendFormat(" from {0} t where 1=1 ", vipCDLTableName);
            // Every filter starts with and after the fixed where 1=1, so any subset of filters can
            // be appended in any order.
            if (!string.IsNullOrEmpty(vipCustomerFilter.AnotherNumber))
            {
                // SqlNumber passes only text that parses as a decimal and writes NULL otherwise,
                // so the value goes in unquoted.
                sb.AppendFormat(" and {0} =vip_another_number ", SqlNumber(vipCustomerFilter.AnotherNumber));
            }
            if (vipCustomerFilter.CallType != null)
            {
                sb.AppendFormat(" and {0} =vip_call_type ", vipCustomerFilter.CallType);
            }
            if (vipCustomerFilter.GenType != null)
            {
                sb.AppendFormat(" and {0} = vip_gen_type ", vipCustomerFilter.GenType);
            }
            if (!string.IsNullOrEmpty(vipCustomerFilter.VIPName))
            {
                // SqlString doubles embedded quotes, so a name such as O'Neil is written as the
                // single literal 'O''Neil'.
                sb.AppendFormat(" and '{0}' =vip_name ", SqlString(vipCustomerFilter.VIPName));
            }
            // Each DtfliterCounter row adds one or two conditions built from its colm_value,
            // symbol, name_en and cdlcouter_type columns; a row whose type is neither int nor
            // string adds nothing.
            if (vipCustomerFilter.DtfliterCounter != null && vipCustomerFilter.DtfliterCounter.Rows.Count > 0)
            {
                for (int i = 0; i < vipCustomerFilter.DtfliterCounter.Rows.Count; i++)
                {
                    string filterValue = vipCustomerFilter.DtfliterCounter.Rows[i]["colm_value"].ToString();
                    string symbol = vipCustomerFilter.DtfliterCounter.Rows[i]["symbol"].ToString();
                    string cdlCounter = vipCustomerFilter.DtfliterCounter.Rows[i]["name_en"].ToString();
                    // A name such as call_dur(s) is cut at its bracket to call_dur; a bracket at
                    // index 0 is kept, and CheckFieldName then rejects the name.
                    int brackets = cdlCounter.IndexOf('(');
                    if (brackets > 0)
                        cdlCounter = cdlCounter.Substring(0, brackets);
                    // Throws ArgumentException, which ends the whole query, when the name is not a
                    // plain identifier.
                    CheckFieldName(cdlCounter);
                    // A comma marks a range: the part before it is the lower bound and the part
                    // after it the upper bound; anything after a second comma is ignored.
                    if (filterValue.Contains(","))
                    {
                        String[] values = new String[2];
                        values = filterValue.Split(',');
                        // Any symbol other than the four bracket pairs keeps the open bounds > and
                        // <.
                        string symbol1 = ">";
                        string symbol2 = "<";
                        switch (symbol)
                        {
                            case "[]":
                                symbol1 = ">=";
                                symbol2 = "<=";
                                break;
                            case "[)":
                                symbol1 = ">=";
                                symbol2 = "<";
                                break;
                            case "(]":
                                symbol1 = ">";
                                symbol2 = "<=";
                                break;
                            case "()":
                                symbol1 = ">";
                                symbol2 = "<";
                                break;
                        }
                        if (vipCustomerFilter.DtfliterCounter.Rows[i]["cdlcouter_type"].ToString() == "int")
                        {
                            // Example: symbol [) with value 10,20 on int counter call_dur gives
                            // and (call_dur >= 10) and (call_dur < 20).
                            sb.AppendFormat(" and ({0} {1} {2}) and ({0} {3} {4})", cdlCounter, symbol1, SqlNumber(values[0]), symbol2, SqlNumber(values[1]));
                        }
                        else if (vipCustomerFilter.DtfliterCounter.Rows[i]["cdlcouter_type"].ToString() == "string")
                        {
                            sb.AppendFormat(" and ({0} {1} '{2}') and ({0} {3} '{4}')", cdlCounter, symbol1, SqlString(values[0]), symbol2, SqlString(values[1]));
                        }
                    }
                    else
                    {
                        if (vipCustomerFilter.DtfliterCounter.Rows[i]["cdlcouter_type"].ToString() == "int")
                        {
                            // Without a comma the symbol itself is the operator, so it may hold
                            // only <, >, = and !; a bracket pair here throws.
                            sb.AppendFormat(" and ({0} {1} {2})", cdlCounter, CheckFilterOperator(symbol), SqlNumber(filterValue));
                        }
                        else if (vipCustomerFilter.DtfliterCounter.Rows[i]["cdlcouter_type"].ToString() == "string")
                        {
                            sb.AppendFormat(" and ({0} {1} '{2}')", cdlCounter, CheckFilterOperator(symbol), SqlString(filterValue));
                        }
                    }
                }
            }
            // Both time bounds are inclusive.
            if (vipCustomerFilter.AlyTime != null)
            {
                sb.AppendFormat("and t.call_start_time<= {0} and t.call_start_time>={1}",
                    AdoNetHelper.Instance.GetDateTimeExpression(vipCustomerFilter.AlyTime.EndDate),
                    AdoNetHelper.Instance.GetDateTimeExpression(vipCustomerFilter.AlyTime.StartDate));
            }
            if (vipCustomerFilter.VIPCustomerNbs.Length > 0)
            {
                // Only the first number's length picks the join column: more than 12 characters (a
                // 15-digit IMSI) joins on vip_imsi, while an 11-digit MDN joins on vip_mdn. This
                // choice is separate from the temp table column chosen earlier.
                if (vipCustomerFilter.VIPCustomerNbs[0].Length > 12)
                {
                    sb.Append(" and temp.oid = t.vip_imsi");
                }
                else
                {
                    sb.Append(" and temp.oid = t.vip_mdn");
                }
            }

            // The progress listener and the table factory are set on the database object before
            // the query runs.
            IDatabase database = ServiceLocator.GetInstance<IDatabase>();
            database.JobProgressListener = jobProgressListener;
            database.CreateDataTable = MDataTable.CreateMDataTable;
            dtVIPCustomerInfo = database.ExecuteDataTable(sb.ToString());

            // The temp table is deleted straight after the query; the name is empty when none was
            // created.
            AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            // Keys are counter field names or raw column names; lookups below lowercase the column
            // name first, so only lowercase keys can match.
            Dictionary<string, string> cdlNamesMap = GetCDLInfo(cdlCounters);
            // Non-English: only mapped columns change, each getting a lowercased name and the
            // mapped caption. English: every column keeps its name and gets the mapped caption, or
            // its own name as caption when unmapped.
            if (!eng)
            {
                foreach (DataColumn column in dtVIPCustomerInfo.Columns)
                {
                    String col = column.ColumnName.ToLower();
                    if (!cdlNamesMap.ContainsKey(col))
                    {
                        continue;
                    }
                    column.ColumnName = col;
                    column.Caption = cdlNamesMap[col];
                }
            }
            else
            {
                foreach (DataColumn column in dtVIPCustomerInfo.Columns)
                {
                    String col = column.ColumnName.ToLower();
                    column.Caption = cdlNamesMap.ContainsKey(col) ? cdlNamesMap[col] : column.ColumnName;
                }
            }
            // The cast holds because CreateMDataTable was set as the table factory before the
            // query ran.
            return (MDataTable)dtVIPCustomerInfo;
        }

        /// <summary>
        /// 将值作为SQL字符串常量的内容进行转义
        /// </summary>
        private static string SqlString(string value)
        {
            // A null value becomes an empty literal body.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 检查比较操作符只由比较符号组成
        /// </summary>
        private static string CheckFilterOperator(string op)
        {
            // The trimmed text must be non-empty and made only of <, >, = and !, so >=, <> and !=
            // pass while like or [] throw; the untrimmed original is returned.
            string text = op == null ? "" : op.Trim();
            if (text.Length == 0 || text.Trim('<', '>', '=', '!').Length != 0)
            {
                throw new ArgumentException("过滤条件操作符无效，请重新选择。");
            }
            return op;
        }

        /// <summary>
        /// 检查过滤条件的字段名只含字母、数字和下划线
        /// </summary>
        private static string CheckFieldName(string name)
        {
            // Allows surrounding whitespace around one identifier that does not start with a
            // digit; the name is returned unchanged, spaces included.
            if (!Regex.IsMatch(name, @"^\s*[A-Za-z_][A-Za-z0-9_]*\s*$"))
            {
                throw new ArgumentException("过滤条件字段无效，请重新选择。");
            }
            return name;
        }

        /// <summary>
        /// 仅允许数值写入SQL，非数值以NULL代替
        /// </summary>
        private static string SqlNumber(string value)
        {
            if (value == null)
            {
                return "NULL";
            }
            decimal number;
            string trimmed = value.Trim();
            // NumberStyles.Number with the invariant culture accepts a sign, a decimal point and
            // thousands separators: " -1.5 " returns -1.5, while 12a returns NULL.
            return decimal.TryParse(trimmed, NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? trimmed : "NULL";
        }

        /// <summary>
        /// 拼接查询的Sql语句
        /// </summary>
        /// <param name="cdlCounters"></param>
        /// <returns></returns>
        private string GetSqlCDLCounter(string[] cdlCounters)
        {
            // Counters that have a CdlCounterDef use its FieldName, and others are used as given;
            // every entry ends with a comma, so two counters give f1,f2, for the caller to trim.
            string sqlCounter = "";
            foreach (string counter in cdlCounters)
            {
                if (CdlCounterDef.GetById(counter) != null)
                {
                    sqlCounter = sqlCounter + CdlCounterDef.GetById(counter).FieldName + ",";
                }
                else
                {
                    sqlCounter = sqlCounter + counter + ",";
                }
            }
            return sqlCounter;
        }

        /// <summary>
        /// 得到选中的话单计数器的数据库字段名和本地化名的映射关系
        /// </summary>
        /// <param name="cdlCounters"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetCDLInfo(string[] cdlCounters)
        {
            // Dictionary.Add throws on a duplicate key, so listing the same counter twice makes
            // this throw; ids with no definition and no entry in vipColms_en get no mapping.
            Dictionary<string, string> colms = new Dictionary<string, string>();
            foreach (string counter in cdlCounters)
            {
                if (CdlCounterDef.GetById(counter) != null)
                {
                    colms.Add(CdlCounterDef.GetById(counter).FieldName, CdlCounterDef.GetById(counter).LocalName);
                }
                else
                {
                    for (int i = 0; i < vipColms_en.Length; i++)
                    {
                        if (vipColms_en[i] == counter)
                        {
                            colms.Add(counter, vipColms_cn[i]);
                        }
                    }
                }
            }
            return colms;
        }
    }
}
