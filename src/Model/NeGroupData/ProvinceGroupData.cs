/*
 * Reads network-element group rows from mod_negroup_detail, either by building SQL from a filter
 * or by running given SQL. The second overload keeps full query results in a static dictionary
 * keyed by SQL text, so every instance shares it, and filters rows in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    class ProvinceGroupData:IGroupData
    {
        /// <summary>
        /// Shared by all instances; nothing here removes entries.
        /// </summary>
        public static Dictionary<string, MDataTable> dicTable = new Dictionary<string, MDataTable>();
        #region IGroupData 成员

        public virtual DataTable GetNeData(string filter)
        {
            string sqlStr = "select parent_id,group_id,group_name,city_id,group_type from mod_negroup_detail ";
            if(!string.IsNullOrEmpty(filter)&&filter.Trim().StartsWith("and"))
            {
                // Trim then drop the first three characters, e.g. "and city_id='5'" becomes "
                // city_id='5'".
                filter = filter.Trim().Substring(3);
            }
            if (string.IsNullOrEmpty(filter))
            {
                return AdoNetHelper.Instance.QueryDataTable(sqlStr);
            }
            int cityIndex = filter.IndexOf("city_id");
            if (cityIndex >= 0)
            {
                // Adds rows with city_id '0', e.g. "city_id='5'" becomes "(city_id='5' or city_id
                // = '0')".
                filter = filter.Insert(cityIndex, "(") + " or city_id = '0')";
            }
            sqlStr = sqlStr + " where " + filter;
            return AdoNetHelper.Instance.QueryDataTable(sqlStr);
        }

        public virtual DataTable GetNeData(string sqlStr, string filter,bool isCache)
        {
            if (!string.IsNullOrEmpty(filter) && filter.Trim().StartsWith("and"))
            {
                filter = filter.Trim().Substring(3);
            }
            if (dicTable.ContainsKey(sqlStr))
            {
                // A cached table is reused even when isCache is false.
                return dicTable[sqlStr].Filter(filter);
            }
            else
            {
                MDataTable mdTable = new MDataTable();
                AdoNetHelper.Instance.Fill(sqlStr, mdTable);
                if (isCache)
                {
                    // The unfiltered table is stored, so later calls can apply other filters.
                    dicTable.Add(sqlStr, mdTable);
                }
                return mdTable.Filter(filter);
            }
        }

        #endregion
    }
}
