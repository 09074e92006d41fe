/*
 * Serves carrier rows for a filter string from a process-wide cache held in static fields. The
 * first call, and any call while the index is empty, loads all carriers, adds a bts_lc_name column
 * and indexes each row under its related_bts and related_sector filter strings. Later calls copy
 * the indexed rows or fall back to table.Filter.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using System.Data;
using RNOP.UIDS.CDMA.DAL.BaseData;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    public class CarrGroupData : GroupData
    {
        public override DataTable GetNeData(string filter)
        {
            if (dicRows == null || dicRows.Count == 0)
            {
                table = CarrData.GetCarrList("");
                table.Columns.Add("bts_lc_name");
                Dictionary<string, string> bts_lcnames = new Dictionary<string, string>();
                foreach (DataRow dr in table.Rows)
                {
                    // Keys keep their leading space so they match a filter after a leading and is
                    // removed: "and related_bts='7'" trims to " related_bts='7'".
                    string filter1 = " related_bts='" + dr["related_bts"].ToString() + "'";
                    string filter2 = " related_sector='" + dr["related_sector"].ToString() + "'";
                    if (!dicRows.ContainsKey(filter2))
                    {
                        List<DataRow> drs = new List<DataRow>();
                        dicRows.Add(filter2, drs);
                    }
                    dicRows[filter2].Add(dr);
                    if (!dicRows.ContainsKey(filter1))
                    {
                        List<DataRow> drs = new List<DataRow>();
                        dicRows.Add(filter1, drs);
                    }
                    dicRows[filter1].Add(dr);

                    string bts = dr["related_bts"].ToString();
                    if (bts_lcnames.ContainsKey(bts))
                    {
                        dr["bts_lc_name"] = bts_lcnames[bts];
                    }
                    else
                    {
                        // Each BTS is looked up once and remembered; its LcName is used when set,
                        // and otherwise the BTS id itself.
                        CBts settingBts = CBts.GetById(bts);
                        string bts_lcname = bts;
                        if (settingBts != null)
                        {
                            if (!string.IsNullOrEmpty(settingBts.LcName))
                                bts_lcname = settingBts.LcName;
                        }

                        dr["bts_lc_name"] = bts_lcname;
                        bts_lcnames.Add(bts, bts_lcname);
                    }
                }
            }
            if (!string.IsNullOrEmpty(filter) && filter.Trim().StartsWith("and"))
                filter = filter.Trim().Substring(3);
            if (dicRows.ContainsKey(filter))
            {
                // Matching rows are copied into a clone of the table, so callers can change the
                // result without touching the cache.
                DataTable dtSource = table.Clone();
                foreach (DataRow dr in dicRows[filter])
                    dtSource.Rows.Add(dr.ItemArray);
                return dtSource;
            }
            return table.Filter(filter);
        }
        static Dictionary<string, List<DataRow>> dicRows = new Dictionary<string, List<DataRow>>();
        private static MDataTable table;
    }
}
