/*
 * Supplies sector rows for a group by passing a filter to CSector, first removing a leading "and".
 */
using System;
using System.Data;

using RNOP.UIDS.Model;
using Ralvitor.RNOP.Common;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    /// <summary>
    /// 扇区信息
    /// </summary>
    public class SectorGroupData : GroupData
    {
        public override DataTable GetNeData(string filter)
        {
            // The check is case-sensitive: " and x=1" becomes " x=1", while "AND x=1" is passed on
            // unchanged.
            if (!string.IsNullOrEmpty(filter)&&filter.Trim().StartsWith("and"))
            {
                filter = filter.Trim().Substring(3);
            }
            return CSector.GetSourceDataTableByFilter(filter);
        }
    }
}
