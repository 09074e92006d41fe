/*
 * Fetches MSC rows for an element-group filter whose city condition cannot be applied in the query
 * itself. A leading "and" is dropped and any city_id=N term is taken out of the filter, the rest
 * is queried, and the rows are then kept only when their city_list mentions N. For "and city_id=12
 * and vendor='x'", the query runs with "vendor='x'" and only rows whose city_list contains 12
 * remain.
 */
using System;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.Share.BLL;
using System.Data;
using System.Text.RegularExpressions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    public class MscGroupData : GroupData
    {
        public override DataTable GetNeData(string filter)
        {
            string cityid=null;
            if(!string.IsNullOrEmpty(filter) && filter.Trim().StartsWith("and"))
            {
                filter = filter.Trim().Substring(3);
                if (filter.IndexOf("city_id=") != -1)
                {
                     // Takes everything after "city_id=", and the next line cuts it at the
                     // following " and" if there is one.
                     cityid = filter.Substring(filter.IndexOf("city_id=") + 8);
                    if (cityid.IndexOf(" and") != -1)
                    {
                        cityid = cityid.Substring(0, cityid.IndexOf(" and"));
                        // Removes the city term with its trailing " and" so the rest of the filter
                        // stays valid on its own.
                        filter = filter.Replace("city_id="+cityid+" and", "").Trim();
                    }
                    else
                    {
                        filter = filter.Replace("city_id="+cityid, "").Trim();
                    }
                }
            }
            DataTable mscDataTable = MscData.FindMsces(filter);

            if (mscDataTable != null && mscDataTable.Rows.Count > 0 && !string.IsNullOrEmpty(cityid))
            {
                // Rows are refilled from a copy because the original table is cleared before
                // re-adding the kept rows.
                DataTable temp = mscDataTable.Copy();
                mscDataTable.Rows.Clear();
                foreach (DataRow dr in temp.Rows)
                {
                    // The lookarounds require the city id to stand alone, so 12 does not match
                    // inside 112 or 123.
                    if (!Regex.IsMatch(dr["city_list"].ToString(), @"(?<!\d)" + cityid + @"(?!\d)"))
                        continue;
                    mscDataTable.Rows.Add(dr.ItemArray);
                }

            }
            return mscDataTable;
        }
    }
}
