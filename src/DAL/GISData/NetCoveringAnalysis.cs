/*
 * Reads rule rows from the mod_net_covering table. A row is selected when it is valid and belongs
 * either to the fixed pair vendor 0/version 6 or to the given vendor/version. There are three
 * outputs: full ModNetCovering objects ordered by order_id, key/name pairs for choosing a counter,
 * and the min/max range of one field. A blank scope becomes an open bound of float.MinValue or
 * float.MaxValue. vendorId and versionId are integers formatted into the SQL. fieldName has its
 * single quotes doubled before it is inserted.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.BLL.GIS;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.DAL.GISData
{
    /// <summary>
    /// 区域覆盖分析
    /// </summary>
    public class NetCoveringAnalysis
    {
        /// <summary>
        /// Returns null when the query gives no table. Otherwise it returns one object per row, in
        /// order_id order.
        /// </summary>
        public static IList<ModNetCovering> GetModNetCoveringList(int vendorId, int versionId)
        {

            // Rows for vendor 0/version 6 are always included alongside the requested pair, so
            // both sets appear in one list.
            string strSql = string.Format(@"select * from mod_net_covering where is_valid=1 and ((vendor_id=0 and version_id=6) or (vendor_id={0} and version_id={1} )) and is_valid = 1 order by order_id", vendorId, versionId);
            DataTable reader = AdoNetHelper.Instance.QueryDataTable(strSql);
            if (reader == null)
            {
                return null;
            }
            // The list is sized to the row count to avoid regrowing.
            IList<ModNetCovering> analysisCounters = new List<ModNetCovering>(reader.Rows.Count);
            foreach (DataRow row in reader.Rows)
            {
                analysisCounters.Add(ConvertData(row));
            }
            return analysisCounters;
        }

        private static ModNetCovering ConvertData(DataRow row)
        {
            ModNetCovering counter = new ModNetCovering();
            counter.CDLEnName = row["CDL_EN_NAME"].ToString();
            counter.CDLFieldName = row["CDL_FIELD_NAME"].ToString();
            counter.CDLLCName = row["CDL_LC_NAME"].ToString();
            // Trim makes a scope of only spaces count as blank, which gives an open bound.
            string cdl_max_scope = row["CDL_MAX_SCOPE"].ToString().Trim();
            string cdl_min_scope = row["CDL_MIN_SCOPE"].ToString().Trim();
            if (cdl_max_scope == string.Empty)
            {
                counter.CDLMaxScope = float.MaxValue;
            }
            else
                counter.CDLMaxScope = float.Parse(cdl_max_scope, System.Globalization.NumberStyles.Any);

            if (cdl_min_scope == string.Empty)
            {
                counter.CDLMinScope = float.MinValue;
            }
            else
                counter.CDLMinScope = float.Parse(cdl_min_scope, System.Globalization.NumberStyles.Any);
            // A NULL column becomes empty text, which Int32.Parse rejects. One bad row therefore
            // makes the whole list fail.
            counter.ConType = Int32.Parse(row["CON_TYPE"].ToString());
            counter.IsValid = (row["CDL_FIELD_NAME"].ToString() == "0") ? false : true;
            counter.Remark = row["REMARK"].ToString();
            counter.VendorId = Int32.Parse(row["VENDOR_ID"].ToString());
            counter.VersionId = Int32.Parse(row["VERSION_ID"].ToString());
            counter.OperationType = row["OPERATION_TYPE"].ToString();
            counter.OrderId = Int32.Parse(row["ORDER_ID"].ToString());
            counter.ServiceType = Int32.Parse(row["SERVICE_TYPE"].ToString());
            counter.FilterStr = row["FILTER_STR"].ToString();
            return counter;
        }

        /// <summary>
        /// Uses the same row selection and order as GetModNetCoveringList but keeps only the field
        /// name and the display name.
        /// </summary>
        public static IList<RNOP.UIDS.Model.BaseObject> GetAnalysisCounterList(int vendorId, int versionId)
        {
            string strSql = string.Format(@"select * from mod_net_covering where is_valid=1 and ((vendor_id=0 and version_id=6) or (vendor_id={0} and version_id={1} )) and is_valid = 1 order by order_id", vendorId, versionId);
            DataTable dataTable = AdoNetHelper.Instance.QueryDataTable(strSql);
            if (dataTable == null)
            {
                return null;
            }
            IList<BaseObject> counterList = new List<BaseObject>(dataTable.Rows.Count);
            BaseObject baseObject;
            foreach (DataRow row in dataTable.Rows)
            {
                baseObject = new BaseObject();
                // The key is the raw column value, not text, so a NULL field comes through as
                // DBNull.
                baseObject.ObjectKey = row["cdl_field_name"];
                baseObject.ObjectName = row["cdl_lc_name"].ToString();
                counterList.Add(baseObject);
            }
            return counterList;
        }

        public static void GetAnalysisCounterRange(int vendorId, int versionId, string fieldName, out float minValue, out float maxValue)
        {
            // Doubling the single quotes keeps a name like a'b inside the string literal. A null
            // name is treated as empty.
            string strSql = string.Format(@"select cdl_min_scope,cdl_max_scope from mod_net_covering where is_valid=1 and ((vendor_id=0 and version_id=6) or (vendor_id={0} and version_id={1} )) and cdl_field_name = '{2}'", vendorId, versionId, (fieldName ?? string.Empty).Replace("'", "''"));
            DataTable dataTable = AdoNetHelper.Instance.QueryDataTable(strSql);
            // Exactly one row must match. The error is raised for none, and also for two, for
            // example when both vendor 0/version 6 and the requested pair define the same field.
            if (dataTable == null || dataTable.Rows.Count != 1)
            {
                throw new Exception("mod_net_covering中不存在名为" + fieldName + "的字段！");
            }
            try
            {
                // Uses float.Parse's default styles, not NumberStyles.Any as ConvertData does, so
                // some text accepted there can fail here. Both out values are assigned before
                // either can be used.
                minValue = dataTable.Rows[0]["cdl_min_scope"].ToString().Trim() == string.Empty ? float.MinValue : float.Parse(dataTable.Rows[0]["cdl_min_scope"].ToString());
                maxValue = dataTable.Rows[0]["cdl_max_scope"].ToString().Trim() == string.Empty ? float.MaxValue : float.Parse(dataTable.Rows[0]["cdl_max_scope"].ToString());
            }
            catch
            {
                // Any parse failure is replaced by this message naming the field, and the original
                // exception is not kept.
                throw new Exception("mod_net_covering中名为" + fieldName + "的字段取值范围配置不正确！");
            }
        }
    }
}
