/*
 * Reads and writes experience entries in the mod_expdb_detail table using SQL text built by string
 * concatenation. Each read path runs a query and formats the table through
 * TablesManager.TableFormat. FormatCategory then replaces the category and sub-category id columns
 * with names from the platform dictionary, and captions are set last. The insert, update and
 * delete paths check the affected row count and raise an exception when nothing changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.CellAnalyse;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.CDMA.DAL.CellAnalyse
{
    /// <summary>
    /// Experience Query
    /// </summary>
    public class ExperienseQuery
    {
        /// <summary>
        /// GetExpDetails 
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        internal static MDataTable GetExpDetails(string fieldName, int? fieldValue)
        {
            string querySql = "select * from mod_expdb_detail";
            // The filter is added only when both a value and a column name are given; otherwise
            // every row is returned. The column name goes into the SQL exactly as written.
            if(fieldValue != null && !string.IsNullOrEmpty(fieldName))
                querySql += " where "+ fieldName + " =" + fieldValue;
            IDatabase ideb = Framework.ServiceLocator.GetInstance<IDatabase>();
            DataTable dt = ideb.ExecuteDataTable(querySql);
            dt.TableName = "mod_expdb_detail";
            MDataTable mdata = MDataTable.TableToMTable(dt);
            // Order: TableFormat first, then FormatCategory adds the name columns, then captions
            // are applied to the result.
            mdata = FormatCategory(TablesManager.TableFormat(mdata));
            mdata.SetupCaptions("ModExpdbDetail");
            return mdata;
        }

        /// <summary>
        /// Replaces category_id and sub_category_id with readable names. The input must contain
        /// both id columns, since each row reads them before the guarded removal. For each row the
        /// two dictionary lists are scanned in order, and the first entry whose id text equals the
        /// column text supplies the name; a row with no match keeps DBNull in the name column.
        /// </summary>
        private static MDataTable FormatCategory(DataTable mdt)
        {
            mdt.Columns.Add("category_name", typeof(string));
            mdt.Columns.Add("sub_category_name", typeof(string));

            // Both lists are loaded once per call, not once per row.
            IList<PlatDict> query = PlatDict.GetPlatDictList(500, 500);
            IList<PlatDict> sub_query = PlatDict.GetPlatDictList(501, 501);

            foreach (DataRow dr in mdt.Rows)
            {
                foreach (PlatDict pd in query)
                {
                    // Ids are compared as text, so an integer dictionary id matches a numeric
                    // column of any type that prints the same digits.
                    if (pd.DictId.ToString() == dr["category_id"].ToString())
                    {
                        dr["category_name"] = pd.DictVal;
                        break;
                    }   
                }

                foreach (PlatDict pd in sub_query)
                {
                    if (pd.DictId.ToString() == dr["sub_category_id"].ToString())
                    {
                        dr["sub_category_name"] = pd.DictVal;
                        break;
                    }
                }
            }

            // The ids are dropped only after every row has been looked up.
            if (mdt.Columns.Contains("category_id")) mdt.Columns.Remove("category_id");
            if (mdt.Columns.Contains("sub_category_id")) mdt.Columns.Remove("sub_category_id");
            // Places the names right after user_name. With user_name at index 3, category_name
            // moves to 4 while user_name stays at 3, and sub_category_name then goes to 5. Without
            // user_name, IndexOf gives -1 and the names go to positions 0 and 1.
            mdt.Columns["category_name"].SetOrdinal(mdt.Columns.IndexOf("user_name") + 1);
            mdt.Columns["sub_category_name"].SetOrdinal(mdt.Columns.IndexOf("user_name") + 2);

            return MDataTable.TableToMTable(mdt);
        }

        /// <summary>
        /// GetExpDetails 
        /// </summary>
        /// <param name="expId"></param>
        /// <param name="netType"></param>
        /// <returns></returns>
        internal static MDataTable GetExpDetails(int? expId, int? netType)
        {
            string querySql = "select * from mod_expdb_detail";
            // Both exp_id and net_type are needed for the filter; if either is null, all rows are
            // returned.
            if (expId != null && netType != null)
                querySql += " where exp_id=" + expId + " and net_type=" + netType;
            IDatabase ideb = Framework.ServiceLocator.GetInstance<IDatabase>();

            DataTable dt = ideb.ExecuteDataTable(querySql);
            dt.TableName = "mod_expd`b_detail";

            MDataTable mdata = MDataTable.TableToMTable(dt);
            mdata = FormatCategory(TablesManager.TableFormat(mdata));
            mdata.SetupCaptions("ModExpdbDetail");
            return mdata;
        }

        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// InsetExpDetails
        /// </summary>
        /// <param name="expDetail"></param>
        internal static void InsetExpDetails(ExpDetail expDetail)
        {
            // Inserts one entry; a null argument does nothing. Numeric fields are written unquoted
            // and text fields are quoted after escaping, so a null text field is stored as an
            // empty string.
            StringBuilder sbSql = new StringBuilder();
            if (expDetail != null)
            {
                try
                {
                    IDatabase ideb = ServiceLocator.GetInstance<IDatabase>();
                    sbSql.Append("insert into mod_expdb_detail");
                    sbSql.Append("(");
                    sbSql.Append("exp_id, net_type, time_stamp, user_name, category_id, sub_category_id,");
                    sbSql.Append("vendor_id, version_id, scene, cause, solution, remark");
                    sbSql.Append(")");
                    sbSql.Append(" values ");
                    sbSql.Append("(");
                    // ExpId and NetType go through ToString and int.Parse, so a value that is not
                    // a whole number throws here.
                    sbSql.Append(int.Parse(expDetail.ExpId.ToString()) + ",");
                    sbSql.Append(int.Parse(expDetail.NetType.ToString()) + ",");
                    sbSql.Append(AdoNetHelper.Instance.GetDateTimeExpression(expDetail.TimeStamp) + ",");
                    sbSql.Append("'" + Escape(expDetail.UserName) + "',");
                    sbSql.Append(expDetail.CategoryId + ",");
                    sbSql.Append(expDetail.SubCategoryId + ",");
                    sbSql.Append(expDetail.VendorId + ",");
                    sbSql.Append(expDetail.VersionId + ",");
                    sbSql.Append("'" + Escape(expDetail.Scene) + "',");
                    sbSql.Append("'" + Escape(expDetail.Cause) + "',");
                    sbSql.Append("'" + Escape(expDetail.Solution) + "',");
                    sbSql.Append("'" + Escape(expDetail.Remark) + "'");
                    sbSql.Append(")");
                    int effect = ideb.ExecuteNonQuery(sbSql.ToString());
                    // Any failure, including this zero-row check and database errors, is replaced
                    // in the catch by one generic exception, so the original cause does not reach
                    // the caller.
                    if (effect <= 0) throw new Exception("新增失败.");
                }
                catch (Exception)
                {
                    throw new Exception("错误的新增信息.");
                }
            }
        }

        /// <summary>
        /// UpdateExpDetails
        /// </summary>
        /// <param name="expDetail"></param>
        internal static void UpdateExpDetails(ExpDetail expDetail)
        {
            // Rewrites every column except the key pair exp_id and net_type, which select the row.
            // As with insert, any failure surfaces as one generic exception, and a null argument
            // does nothing.
            StringBuilder sbSql = new StringBuilder();
            if (expDetail != null)
            {
                try
                {
                    sbSql.Append("update mod_expdb_detail");
                    sbSql.Append(" set ");
                    sbSql.Append("time_stamp=" + AdoNetHelper.Instance.GetDateTimeExpression(expDetail.TimeStamp) + ",");
                    sbSql.Append("user_name='" + Escape(expDetail.UserName) + "',");
                    sbSql.Append("category_id=" + expDetail.CategoryId + ",");
                    sbSql.Append("sub_category_id=" + expDetail.SubCategoryId + ",");
                    sbSql.Append("vendor_id=" + expDetail.VendorId + ",");
                    sbSql.Append("version_id=" + expDetail.VersionId + ",");
                    sbSql.Append("scene='" + Escape(expDetail.Scene) + "',");
                    sbSql.Append("cause='" + Escape(expDetail.Cause) + "',");
                    sbSql.Append("solution='" + Escape(expDetail.Solution) + "',");
                    sbSql.Append("remark='" + Escape(expDetail.Remark) + "'");
                    sbSql.Append(" where ");
                    sbSql.Append("exp_id=" + int.Parse(expDetail.ExpId.ToString()));
                    sbSql.Append(" and ");
                    sbSql.Append("net_type=" + int.Parse(expDetail.NetType.ToString()));
                    IDatabase ideb = Framework.ServiceLocator.GetInstance<IDatabase>();
                    int effect = ideb.ExecuteNonQuery(sbSql.ToString());
                    if (effect <= 0) throw new Exception("更新失败.");
                }
                catch (Exception)
                {
                    throw new Exception("错误的更新信息.");
                }
            }
        }

        /// <summary>
        /// DeleteExpDetails
        /// </summary>
        /// <param name="expIds"></param>
        /// <param name="netType"></param>
        internal static void DeleteExpDetails(int[] expIds, int netType)
        {
            // Builds a comma list by prefixing each id with a comma and then dropping the first
            // character: {4, 7} becomes ",4,7" and then "4,7".
            StringBuilder sbExpIds = new StringBuilder();
            for (int i = 0; i < expIds.Length; i++)
            {
                sbExpIds.Append(","+expIds[i]);
            }
            if(sbExpIds.Length > 0)
            {
                sbExpIds.Remove(0, 1);
            }

            string sql = "delete from mod_expdb_detail where exp_id in (" + sbExpIds + ") and net_type=" + netType;
            IDatabase ideb = Framework.ServiceLocator.GetInstance<IDatabase>();
            int effect = ideb.ExecuteNonQuery(sql);
            // Throws when no row was deleted.
            if (effect <= 0) throw new Exception("更新失败.");
        }

        /// <summary>
        /// SearchExpDetails
        /// </summary>
        /// <param name="expDetail"></param>
        /// <returns></returns>
        internal static MDataTable SearchExpDetails(ExpDetail expDetail)
        {
            // Each criterion that is set appends a condition ending in "and". A value of -1 for
            // ids, DateTime.MinValue for the time stamp, or null or empty for text means the
            // criterion is ignored. A null argument searches all rows.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select * from mod_expdb_detail");
            if (expDetail != null)
            {
                sbSql.Append(" where ");

                // The time stamp must match exactly.
                if (expDetail.TimeStamp != DateTime.MinValue)
                {
                    sbSql.Append(" time_stamp =" + AdoNetHelper.Instance.GetDateTimeExpression(expDetail.TimeStamp) + " and");
                }

                if (!string.IsNullOrEmpty(expDetail.UserName))
                {
                    sbSql.Append(" user_name ='" + Escape(expDetail.UserName) + "' and");
                }

                if (expDetail.VendorId != -1)
                {
                    sbSql.Append(" vendor_id =" + expDetail.VendorId + " and");
                }

                if (expDetail.VersionId != -1)
                {
                    sbSql.Append(" version_id =" + expDetail.VersionId + " and");
                }

                if (expDetail.CategoryId != -1)
                {
                    sbSql.Append(" category_id =" + expDetail.CategoryId + " and");
                }

                if (expDetail.SubCategoryId != -1)
                {
                    sbSql.Append(" sub_category_id =" + expDetail.SubCategoryId + " and");
                }

                if (!string.IsNullOrEmpty(expDetail.Scene))
                {
                    // This is a partial match. Escape only doubles quotes, so % or _ typed by the
                    // user act as LIKE wildcards.
                    sbSql.Append(" scene like '%" + Escape(expDetail.Scene) + "%' and");
                }

                if (!string.IsNullOrEmpty(expDetail.Cause))
                {
                    sbSql.Append(" cause like '%" + Escape(expDetail.Cause) + "%' and");
                }

                if (!string.IsNullOrEmpty(expDetail.Solution))
                {
                    sbSql.Append(" solution like '%" + Escape(expDetail.Solution) + "%' and");
                }

                // When no criterion is set, the dangling where is removed so the plain select
                // runs.
                if (sbSql.ToString().EndsWith(" where ")) sbSql.Replace(" where ", "");
            }
            string sql = sbSql.ToString();
            // Trims the trailing "and". For example, with only VendorId 2 set, "... where
            // vendor_id =2 and" is cut to "... where vendor_id =2".
            if (sql.EndsWith("and")) sql = sql.Remove(sql.Length - 3, 3);
            IDatabase ideb = Framework.ServiceLocator.GetInstance<IDatabase>();
            DataTable dt = ideb.ExecuteDataTable(sql);
            dt.TableName = "mod_expdb_detail";

            MDataTable mdata = MDataTable.TableToMTable(dt);
            mdata = FormatCategory(TablesManager.TableFormat(mdata));
            mdata.SetupCaptions("ModExpdbDetail");
            return mdata;
        }
    }
}
