/*
 * Builds SQL fragments that restrict cell queries to the objects chosen in a filter: cells, BTSs,
 * BSCs, MSCs, districts, vendors or cities. The temp-table methods collect the chosen keys without
 * duplicates into a one-column DataTable named objFilter, save it through
 * AdoNetHelper.SaveMiddleTempTable, and return text that aliases the preceding table as c and the
 * saved one as te, followed by a where clause joining te.tefield to a column of c.
 * GetMiddleTempTableAndSql uses only the first non-empty criterion, in the order cell, BTS, BSC,
 * district, MSC, vendor, city. GetNeCellWhere instead ANDs inline IN-lists for every criterion
 * present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Data;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.BaseData;

namespace RNOP.UIDS.CDMA.Model.Conditions
{


    public class ObjFilter : RNOP.UIDS.Share.Model.ObjFilterShare
    {

        #region 增加的属性
        public string[] SectorOid
        {
            get { return sectorOid; }
            set { sectorOid = value; }
        }

        /// <summary>
        /// The most specific criterion: when it is non-empty, GetMiddleTempTableAndSql ignores all
        /// the other id arrays.
        /// </summary>
        public string[] CellOid
        {
            get { return cellOid; }
            set { cellOid = value; }
        }
        #endregion

        #region 覆写的方法
        /// <summary>
        /// The "para" flag joins te.tefield to c.oid when cell oids are given.
        /// </summary>
        public override string GetParaMiddleTempTableAndSql()
        {
            return GetMiddleTempTableAndSql("para", "");
        }

        public string GetRelateCellTempTableAndSql()
        {
            return GetMiddleTempTableAndSql("relatedCell", "");
        }


        /// <summary>
        /// Uses only BtsOid and compares c.oid directly with the BTS oids. The other criteria apply
        /// only through the fallback below.
        /// </summary>
        public override string GetBTSMiddleTempTableAndSql()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("where 1=1 ");
            string createMiddleTableSql = "";

            var dt = new DataTable();
            dt.TableName = "objFilter";
            //保存需要被插入的数据，不能重复插入
            var mappingCell = new Dictionary<object, object>();

            //如果有非0 的OID
            if (this.BtsOid != null && this.BtsOid.Length > 0)
            {
                dt.Columns.Add("tefield");
                for (int i = 0; i < this.BtsOid.Length; i++)
                {
                    if (!mappingCell.ContainsKey(this.BtsOid[i]))
                    {
                        mappingCell.Add(this.BtsOid[i], "");
                    }
                }
                sb.Append(" and te.tefield=c.oid ");
                foreach (KeyValuePair<object, object> kv in mappingCell)
                {
                    DataRow dr = dt.NewRow();
                    dr["tefield"] = kv.Key;
                    dt.Rows.Add(dr);
                }
            }
            // Rows exist only when BtsOid had entries, so this branch saves the temp table and
            // returns " c ,…  te where 1=1  and te.tefield=c.oid ".
            if (dt.Rows.Count > 0)
            {
                createMiddleTableSql = " c ," + AdoNetHelper.Instance.SaveMiddleTempTable(dt);
                createMiddleTableSql = createMiddleTableSql + "  te " + sb.ToString();
            }
            else
            {
                // Clearing CellOid makes the fallback skip the cell branch and filter by the next
                // non-empty criterion. The change stays on this filter object after the call.
                CellOid = null;
                createMiddleTableSql = GetMiddleTempTableAndSql("", "");
            }
            return createMiddleTableSql;
        }

        /// <summary>
        /// BSC counterpart of the BTS method, matching c.oid against BscOid values.
        /// </summary>
        public string GetBscMiddleTempTableAndSql()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("where 1=1 ");
            string createMiddleTableSql = "";

            var dt = new DataTable();
            dt.TableName = "objFilter";
            var mappingCell = new Dictionary<object, object>();
            if (this.BscOid != null && this.BscOid.Length > 0)
            {
                dt.Columns.Add("tefield");
                for (int i = 0; i < this.BscOid.Length; i++)
                {
                    if (!mappingCell.ContainsKey(this.BscOid[i]))
                    {
                        mappingCell.Add(this.BscOid[i], "");
                    }
                }
                sb.Append(" and te.tefield=c.oid ");
                foreach (KeyValuePair<object, object> kv in mappingCell)
                {
                    DataRow dr = dt.NewRow();
                    dr["tefield"] = kv.Key;
                    dt.Rows.Add(dr);
                }
            }
            if (dt.Rows.Count > 0)
            {
                createMiddleTableSql = " c ," + AdoNetHelper.Instance.SaveMiddleTempTable(dt);
                createMiddleTableSql = createMiddleTableSql + "  te " + sb.ToString();
            }
            else
            {
                CellOid = null;
                // Clears both CellOid and BtsOid, so the fallback starts from BscOid, which is
                // empty here, and therefore uses district, MSC, vendor or city.
                this.BtsOid = null;
                createMiddleTableSql = GetMiddleTempTableAndSql("", "");
            }
            return createMiddleTableSql;
        }

        public string GetAdjParaMiddleTempTableAndSql()
        {
            return GetMiddleTempTableAndSql("adjPara", "");
        }
        /// <summary>
        /// With a numeric carrFreq and cell oids, the frequency is applied twice. For "283" the
        /// adjpara case adds "and (c.oid=te.tefield and c.carr_freq=283)", and the tail adds "and (
        /// c.carr_freq=283  or  c.tgt_carr_freq=283 )".
        /// </summary>
        public string GetAdjParaMiddleTempTableAndSql(string carrFreq)
        {
            return GetMiddleTempTableAndSql("adjPara", carrFreq);
        }

        public string GetPerfMiddleTempTableAndSql()
        {
            return GetMiddleTempTableAndSql("perf", "");
        }

        public override string GetNeCellWhere()
        {
            return GetNeCellWhere("");
        }

        /// <summary>
        /// Returns a where body without the word where. Every non-empty criterion is ANDed, and
        /// string ids pass through EscapeQuotes before being quoted. VendorID is left out when flag
        /// is "perf" or "para". With no criteria the result is an empty string.
        /// </summary>
        public override string GetNeCellWhere(string flag)
        {
            string where = "";
            if (this.BtsOid != null && this.BtsOid.Length > 0)
            {
                where += string.Format("and related_bts in ('{0}')", BasicOperatorHelper.ArrayToSplitedString(EscapeQuotes(this.BtsOid), "','"));
            }
            if (this.BscOid != null && this.BscOid.Length > 0)
            {
                where += string.Format("and related_bsc in ('{0}')", BasicOperatorHelper.ArrayToSplitedString(EscapeQuotes(this.BscOid), "','"));
            }
            if (this.DistrictID != null && this.DistrictID.Length > 0)
            {
                where += string.Format("and district_id in ({0})", BasicOperatorHelper.ArrayToSplitedString(this.DistrictID, ","));
            }
            if (this.MscOid != null && this.MscOid.Length > 0)
            {
                where += string.Format("and related_msc in ('{0}')", BasicOperatorHelper.ArrayToSplitedString(EscapeQuotes(this.MscOid), "','"));
            }
            if (this.CityID != null && this.CityID.Length > 0)
            {
                where += string.Format("and city_id in ({0})", BasicOperatorHelper.ArrayToSplitedString(this.CityID, ","));
            }
            if (CellOid != null && CellOid.Length > 0)
            {
                where += string.Format("and oid in ('{0}')", BasicOperatorHelper.ArrayToSplitedString(EscapeQuotes(CellOid), "','"));
            }
            if (this.VendorID != null && this.VendorID.Length > 0)
            {
                if (flag != "perf" && flag != "para")
                {
                    where += string.Format("and vendor_id in ({0})", BasicOperatorHelper.ArrayToSplitedString(this.VendorID, ","));
                }
            }

            // Drops the leading "and" of the first clause, leaving the remaining text starting
            // with a space.
            if (where.StartsWith("and")) where = where.Substring(3, where.Length - 3);
            return where;
        }


        /// <summary>
        /// Picks one criterion and joins it to the matching column of c: oid for cells and vendors,
        /// and related_bts, related_bsc, district_id, related_msc or city_id for the others. The
        /// flag matters only in the cell branch. A usable carrFreq is appended to the fragment in
        /// every case.
        /// </summary>
        private string GetMiddleTempTableAndSql(string flag, string carrFreq)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("where 1=1 ");
            string createMiddleTableSql = "";

            var dt = new DataTable();
            dt.TableName = "objFilter";
            //保存需要被插入的数据，不能重复插入
            var mappingCell = new Dictionary<object, object>();

            //如果有非0 的OID
            if (CellOid != null && CellOid.Length > 0)
            {
                dt.Columns.Add("tefield");
                for (int i = 0; i < CellOid.Length; i++)
                {
                    if (!mappingCell.ContainsKey(CellOid[i]))
                    {
                        mappingCell.Add(CellOid[i], "");
                    }
                }
                // Compared in lower case, so "adjPara" matches "adjpara". Any other flag,
                // including the empty one, adds no join condition for cell oids.
                switch (flag.ToLower())
                {
                    case "perf":
                        sb.Append(" and te.tefield=c.oid ");
                        break;
                    case "para":
                        sb.Append(" and te.tefield=c.oid ");
                        break;
                    case "adjpara":
                        // The frequency goes into the SQL text as written, so it is used only when
                        // it parses as a number and is not "0".
                        if (!string.IsNullOrEmpty(carrFreq) && carrFreq != "0" && IsNumericValue(carrFreq))
                            sb.Append(string.Format("and (c.oid=te.tefield and c.carr_freq={0})", carrFreq));
                        else
                            sb.Append(" and (c.oid=te.tefield)");
                        break;
                    case "relatedcell":
                        sb.Append(" and te.tefield=c.oid ");
                        break;
                    default:
                        break;
                }
            }
            else if (this.BtsOid != null && this.BtsOid.Length > 0)
            {
                dt.Columns.Add("tefield");
                for (int i = 0; i < this.BtsOid.Length; i++)
                {
                    if (!mappingCell.ContainsKey(this.BtsOid[i]))
                    {
                        mappingCell.Add(this.BtsOid[i], "");
                    }
                }
                sb.Append(" and te.tefield=c.related_bts ");
            }
            else if (this.BscOid != null && this.BscOid.Length > 0)
            {
                dt.Columns.Add("tefield");
                for (int i = 0; i < this.BscOid.Length; i++)
                {
                    if (!mappingCell.ContainsKey(this.BscOid[i]))
                    {
                        mappingCell.Add(BscOid[i], "");
                    }
                }
                sb.Append(" and te.tefield=c.related_bsc ");
            }
            else if (DistrictID != null && DistrictID.Length > 0)
            {
                // District and city keys use an Int32 column so they compare as numbers with the
                // integer id columns. The other branches use the default column type.
                dt.Columns.Add("tefield", typeof(Int32));
                for (int i = 0; i < this.DistrictID.Length; i++)
                {
                    if (!mappingCell.ContainsKey(this.DistrictID[i]))
                    {
                        mappingCell.Add(DistrictID[i], "");
                    }
                }
                sb.Append(" and  te.tefield=c.district_id ");
            }
            else if (MscOid != null && MscOid.Length > 0)
            {
                dt.Columns.Add("tefield");
                for (int i = 0; i < this.MscOid.Length; i++)
                {
                    // MSC keys are stored as their ToString text, so duplicates are detected by
                    // string value.
                    if (!mappingCell.ContainsKey(this.MscOid[i].ToString()))
                    {
                        mappingCell.Add(MscOid[i].ToString(), "");
                    }
                }
                //不能用CellOid 而应该用rel_msc 的值进行匹配
                sb.Append(" and te.tefield=c.related_msc ");
            }
            else if (VendorID != null && VendorID.Length > 0)
            {
                dt.Columns.Add("tefield");
                //由于供应商对应的是小区，要找到所有的小区,使用MDataTable
                GetCellOidInsertDic(mappingCell, VendorID, "vendor_id");
                sb.Append(" and  te.tefield=c.oid ");
            }
            else if (CityID != null && CityID.Length > 0)
            {
                dt.Columns.Add("tefield", typeof(Int32));
                for (int i = 0; i < this.CityID.Length; i++)
                {
                    if (!mappingCell.ContainsKey(this.CityID[i]))
                    {
                        mappingCell.Add(CityID[i], "");
                    }
                }
                sb.Append(" and te.tefield=c.city_id ");
            }



            // Turns the collected keys into rows. When no branch matched, the dictionary is empty,
            // no column was added, and this loop does nothing.
            foreach (KeyValuePair<object, object> kv in mappingCell)
            {
                DataRow dr = dt.NewRow();
                dr["tefield"] = kv.Key;
                dt.Rows.Add(dr);
            }
            if (dt.Rows.Count > 0)
            {
                createMiddleTableSql = " c ," + AdoNetHelper.Instance.SaveMiddleTempTable(dt);
                createMiddleTableSql = createMiddleTableSql + "  te " + sb.ToString();
            }
            else
            {
                // With no keys, no temp table is saved and the fragment matches no rows.
                createMiddleTableSql = "  where 0=1 ";
            }
            // Same numeric guard as in the adjpara case. Note that this tail is added even to the
            // "  where 0=1 " fragment.
            if (carrFreq != null && carrFreq.ToString().Trim() != "" && carrFreq.Trim() != "0" && IsNumericValue(carrFreq))
            {
                createMiddleTableSql += string.Format("and ( c.carr_freq={0}  or  c.tgt_carr_freq={0} )", carrFreq);
            }
            return createMiddleTableSql;
        }

        /// <summary>
        /// Expects a non-empty array, which the vendor branch guarantees. Values are joined with "
        /// ," so {3, 5} becomes "vendor_id in ( 3 ,5 )". Each returned row's oid text is added to
        /// the dictionary once.
        /// </summary>
        private static void GetCellOidInsertDic(Dictionary<object, object> dictionary, uint[] FieldValue, string fieldName)
        {
            MDataTable sectorTable = new MDataTable();
            //将对应条件的放入字典
            string strWhere = "";
            for (int i = 0; i < FieldValue.Length; i++)
            {
                if (i == FieldValue.Length - 1)
                {
                    strWhere += FieldValue[i] + " ";
                }
                else
                {
                    strWhere += FieldValue[i] + " ,";
                }
            }
            sectorTable = SectorData.GetSectorList(fieldName + " in ( " + strWhere + ")");
            // A null table leaves the dictionary as it was. In the vendor branch that leads to the
            // "where 0=1" result.
            if (sectorTable != null)
            {
                foreach (DataRow dr in sectorTable.Rows)
                {
                    if (!dictionary.ContainsKey(dr["oid"].ToString()))
                    {
                        dictionary.Add(dr["oid"].ToString(), "");
                    }
                }
            }
        }

        /// <summary>
        /// Doubles every single quote so each value can sit inside a quoted SQL literal, for
        /// example "o'b" becomes "o''b". Null entries and a null array stay null.
        /// </summary>
        private static string[] EscapeQuotes(string[] values)
        {
            if (values == null) return null;
            string[] escaped = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                escaped[i] = values[i] == null ? null : values[i].Replace("'", "''");
            }
            return escaped;
        }

        /// <summary>
        /// Parses with the invariant culture and Float styles, so "283" and "1e3" pass. "1,5" fails
        /// because thousands separators are not allowed.
        /// </summary>
        private static bool IsNumericValue(string value)
        {
            double number;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
        #endregion





    }
}
