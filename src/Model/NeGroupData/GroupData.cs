/*
 * Base class for network-element group data sources. The filter-only GetNeData must be overridden.
 * The three-argument form runs SQL through AdoNetHelper and can keep each result in a static cache
 * keyed by the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    public class GroupData : IGroupData
    {
        /// <summary>
        /// Shared by all instances and subclasses; entries are added only when isCache is true, and
        /// nothing here removes them.
        /// </summary>
        public static Dictionary<string, MDataTable> dicTable = new Dictionary<string, MDataTable>();

        #region IGroupData 成员

        public virtual DataTable GetNeData(string filter)
        {
            throw new NotSupportedException();
        }

        public virtual DataTable GetNeData(string sqlStr, string filter, bool isCache)
        {
            if (!string.IsNullOrEmpty(filter) && filter.Trim().StartsWith("and"))
            {
                filter = filter.Trim().Substring(3);
            }
            // A cached table is reused even when this call passes isCache false, and the filter is
            // applied to it anew on every call.
            if (dicTable.ContainsKey(sqlStr))
            {
                return dicTable[sqlStr].Filter(filter);
            }
            else
            {
               
                MDataTable mdTable = new MDataTable();
                AdoNetHelper.Instance.Fill(sqlStr, mdTable);
                if (isCache)
                {
                    dicTable.Add(sqlStr, mdTable);
                }
                return mdTable.Filter(filter);
            }
        }

        #endregion
    }

}
