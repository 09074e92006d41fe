/*
 * Fetches the base station list for an element-group filter, first dropping a leading "and": " and
 * city_id=1" is trimmed and cut to " city_id=1" before being passed on, while a null or empty
 * filter is passed unchanged.
 */
using System;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.Share.BLL;
using System.Data;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;



namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    public class BtsGroupData : GroupData
    {
        public override DataTable GetNeData(string filter)
        {
            if (!string.IsNullOrEmpty(filter) && filter.Trim().StartsWith("and"))
            {
                filter = filter.Trim().Substring(3);
            }
            DataTable btsDataTable = BtsData.GetBTSList(filter);
            return btsDataTable;
        }
    }
}
