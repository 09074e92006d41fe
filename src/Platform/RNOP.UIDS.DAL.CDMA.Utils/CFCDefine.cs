/*
 * Reads vendor CFC definitions and CFC qualifiers from two configuration tables into MDataTable
 * objects, and can join them in a DataSet. Each query method collects optional filters into a
 * list, and the private Fill turns that list into a where clause with a fixed order by.
 * GetRelationCFC expands each qualifier's delimited CFC list into one row per CFC, so a
 * DataRelation can link the two tables on CFC value and vendor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.DAL.CDMA.Utils
{
    /// <summary>
    /// 各厂家的CFC定义（cdl_cfg_cfc_values）、CFC限定值（cdl_cfg_cfc_qualifiers）及二者的关系
    /// </summary>
    public class CFCDefine
    {
        /// <summary>
        /// Each null or empty argument drops its condition, so passing all nulls returns every row.
        /// enMeaning is matched as a substring, with single quotes doubled.
        /// </summary>
        public static MDataTable GetCfcValueData(int[] vendorId, int? cfcValue, int? servicetype, string enMeaning)
        {
            List<string> where = new List<string>();
            if (vendorId != null && vendorId.Length > 0)
                where.Add("vendor_id in (" + string.Join(",", vendorId) + ")");
            if (cfcValue != null)
                where.Add("cfc_value=" + cfcValue);
            if (servicetype != null)
                where.Add("service_type=" + servicetype);
            if (!string.IsNullOrEmpty(enMeaning))
                where.Add("en_meaning like '%" + enMeaning.Replace("'", "''") + "%'");
            return Fill("select vendor_id as vendorId,cfc_value as cfcValue,cfc_value_hex as cfcValueHex,en_meaning as enMeaning,lc_meaning as lcMeaning,"
                + "cfc_type as cfcType,is_normal as isNormal,service_type as serviceType,additional_info as additionalInfo,remark from cdl_cfg_cfc_values",
                where, "vendor_id,cfc_value", "DTCFCQuery");
        }

        /// <summary>
        /// Same pattern as GetCfcValueData: a null or empty argument adds no condition, and
        /// enQualifier is matched as a substring.
        /// </summary>
        public static MDataTable GetCfcQualifierData(int[] vendorId, int? qualValue, string enQualifier)
        {
            List<string> where = new List<string>();
            if (vendorId != null && vendorId.Length > 0)
                where.Add("vendor_id in (" + string.Join(",", vendorId) + ")");
            if (qualValue != null)
                where.Add("qualifier_value=" + qualValue);
            if (!string.IsNullOrEmpty(enQualifier))
                where.Add("en_qualifier like '%" + enQualifier.Replace("'", "''") + "%'");
            return Fill("select vendor_id as vendorId,qualifier_value as qualValue,en_qualifier as enQual,lc_qualifier as lcQual,additional_info as additionalInfo,"
                + "possible_sec_qualifier as possibleSecQual,cfc_value_list as cfcValues,remark from cdl_cfg_cfc_qualifiers",
                where, "vendor_id,qualifier_value", "DTCFCQQuery");
        }

        /// <summary>
        /// CFC定义表和CFC限定值表（限定值的cfc_value_list每个CFC一行），以厂家和CFC关联
        /// </summary>
        public static DataSet GetRelationCFC(int[] vendorId, int? cfcValue, int? servicetype, string enMeaning)
        {
            MDataTable cfcTable = GetCfcValueData(vendorId, cfcValue, servicetype, enMeaning);
            // Qualifiers are filtered by vendor only, not by CFC, so any CFC in cfcTable can find
            // its qualifiers.
            MDataTable qualifiers = GetCfcQualifierData(vendorId, null, null);
            MDataTable qualifierTable = new MDataTable("DTCFCQQueryByCfc");
            foreach (DataColumn column in qualifiers.Columns)
                qualifierTable.Columns.Add(column.ColumnName, column.ColumnName == "cfcValues" ? typeof(long) : column.DataType).Caption = column.Caption;
            foreach (DataRow row in qualifiers.Rows)
            {
                // Items are split on both '$' and ','. For example, "12$ 13,14" yields three rows
                // for 12, 13 and 14. A qualifier with an empty list yields no rows.
                foreach (string value in row["cfcValues"].ToString().Split(new char[] { '$', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // The source cell is overwritten only so that its ItemArray can be reused as
                    // the new row. qualifiers is local and is not returned.
                    row["cfcValues"] = value.Trim();
                    qualifierTable.Rows.Add(row.ItemArray);
                }
            }
            DataSet ds = new DataSet();
            ds.Tables.AddRange(new DataTable[] { cfcTable, qualifierTable });
            // cfcTable supplies the parent columns and qualifierTable the child columns, paired in
            // the order (CFC value, vendor). Passing false creates no constraints, so qualifier
            // rows whose CFC has no definition are allowed.
            ds.Relations.Add("cfcRelation", new DataColumn[] { cfcTable.Columns["cfcValue"], cfcTable.Columns["vendorId"] },
                new DataColumn[] { qualifierTable.Columns["cfcValues"], qualifierTable.Columns["vendorId"] }, false);
            return ds;
        }

        private static MDataTable Fill(string sql, List<string> where, string orderBy, string tableName)
        {
            // With no filters there is no where clause; the order by is appended in either case.
            if (where.Count > 0)
                sql += " where " + string.Join(" and ", where);
            MDataTable table = new MDataTable();
            AdoNetHelper.Instance.Fill(sql + " order by " + orderBy, table);
            table.TableName = tableName;
            // Captions are set here, and GetRelationCFC copies them onto its expanded qualifier
            // table.
            table.SetupCaptions();
            return table;
        }
    }
}
