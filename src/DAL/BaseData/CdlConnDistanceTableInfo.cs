/*
 * Builds connection-distance table descriptors from DTCellConnDistance configuration rows.
 * GetTableInfo fetches the rows for one vendor and groups them under a vendor-and-version key.
 * Rows whose Alias matches fill in the table name and the round-trip-delay column name and ID.
 * Rows with other aliases still create a group but set nothing. It returns one descriptor per
 * distinct key, or an empty list when no rows come back.
 */
using System.Collections.Generic;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    internal class CdlConnDistanceTableInfo
    {
        #region properties
        private string tableName;

        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }
        private string cdmaRoundTripDelayColName;

        public string CdmaRoundTripDelayColName
        {
            get { return cdmaRoundTripDelayColName; }
            set { cdmaRoundTripDelayColName = value; }
        }
        private string cdmaRoundTripDelayColID;

        public string CdmaRoundTripDelayColID
        {
            get { return cdmaRoundTripDelayColID; }
            set { cdmaRoundTripDelayColID = value; }
        }

        #endregion

        public static IList<CdlConnDistanceTableInfo> GetTableInfo(int? vendorId, int versionId)
        {
            IList<CdlConnDistanceTableInfo> ret = new List<CdlConnDistanceTableInfo>();

            // Only vendorId narrows the configuration lookup; versionId is used only to build the
            // grouping key.
            IList<CdlCfgAlysData> rows = CdlCfgAlysData.GetCdlCfgAlysDataList("DTCellConnDistance", vendorId, null, null, null,null);
            Dictionary<string,CdlConnDistanceTableInfo> verTableInfo=new Dictionary<string,CdlConnDistanceTableInfo>();
            if (rows != null && rows.Count > 0)
            {
                foreach (CdlCfgAlysData cfg in rows)
                {
                    // The version part comes from the argument, so every row shares it and
                    // grouping depends only on the row's VendorId; for example, vendor 3 and
                    // version 2 give "3_2".
                    string key=cfg.VendorId.ToString()+"_"+versionId;
                    CdlConnDistanceTableInfo vt=null;
                    // Removing the entry before the Add below keeps that Add from throwing on a
                    // duplicate key; the same object is put back once its field is set.
                    if (verTableInfo.ContainsKey(key))
                    {
                        vt = verTableInfo[key];
                        verTableInfo.Remove(key);
                    }
                    if (vt == null)
                        vt = new CdlConnDistanceTableInfo();
                    // Aliases match case-sensitively, and a later row with the same alias for the
                    // same key overwrites the earlier content.
                    switch (cfg.Alias)
                    {
                        case "TableName":
                            vt.tableName=cfg.Content;
                            break;
                        case "cdma_round_trip_delay":
                            vt.cdmaRoundTripDelayColName=cfg.Content;
                            break;
                        case "cdma_round_trip_delay_ID":
                            vt.cdmaRoundTripDelayColID=cfg.Content;
                            break;
                    }
                    verTableInfo.Add(key, vt);
                }
                foreach (KeyValuePair<string, CdlConnDistanceTableInfo> pair in verTableInfo)
                {
                    ret.Add(pair.Value);
                }
            }
            return ret;
        }
    }
}
