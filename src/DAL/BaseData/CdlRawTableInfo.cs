/*
 * Gathers per vendor-and-version table and column names for raw call-record analysis from
 * CdlCfgAlysData configuration rows. Each single-set overload reads one named configuration set,
 * keeps one CdlRawTableInfo per "vendor_version" key in a dictionary, and fills fields according
 * to each row's Alias. The array overload runs the sector-type overload once per vendor/version
 * pair and concatenates the results. tableName and the three column-name fields are filled only
 * through these factories, since their properties have no setter.
 */
namespace RNOP.UIDS.CDMA.DAL.BaseData {
    #region using
    using System;
    using RNOP.UIDS.CDMA.BLL.CDL;
    using System.Collections.Generic;
    using RNOP.UIDS.CDMA.Model.Enums;
    using RNOP.UIDS.CDMA.Model.BaseData;
    #endregion

    internal class CdlRawTableInfo {
        public CdlRawTableInfo() {
        }

        #region private field
        private string tableName;
        private string colNames;
        private string sectorOidColName;
        private string carrFreqColName;
        private string pollutionColName;
        private string nrf3Ho;
        private string nrf4Ho;
        private string nrf5Ho;
        private string nrf3Site;
        private string nrf4Site;
        private string nrf5Site;
        private string nrf3Paf;
        private string nrf4Paf;
        private string nrf5Paf;
        #endregion

        #region public property
        /// <summary>
        /// ColNames and the nrf properties have setters, so callers can change them after loading;
        /// only the sector-type overload fills the nrf values.
        /// </summary>
        public string ColNames {
            get { return colNames; }
            set { colNames = value; }
        }

        public string Nrf5Paf {
            get { return nrf5Paf; }
            set { nrf5Paf = value; }
        }

        public string Nrf4Paf {
            get { return nrf4Paf; }
            set { nrf4Paf = value; }
        }

        public string Nrf3Paf {
            get { return nrf3Paf; }
            set { nrf3Paf = value; }
        }

        public string Nrf5Site {
            get { return nrf5Site; }
            set { nrf5Site = value; }
        }

        public string Nrf4Site {
            get { return nrf4Site; }
            set { nrf4Site = value; }
        }

        public string Nrf3Site {
            get { return nrf3Site; }
            set { nrf3Site = value; }
        }

        public string Nrf5Ho {
            get { return nrf5Ho; }
            set { nrf5Ho = value; }
        }

        public string Nrf4Ho {
            get { return nrf4Ho; }
            set { nrf4Ho = value; }
        }

        public string Nrf3Ho {
            get { return nrf3Ho; }
            set { nrf3Ho = value; }
        }

        public string PollutionColName {
            get { return pollutionColName; }
        }

        public string CarrFreqColName {
            get { return carrFreqColName; }
        }

        public string SectorOidColName {
            get { return sectorOidColName; }
        }

        public string TableName {
            get { return tableName; }
        }
        #endregion

        #region GetCdlRawTableInfos 3个重载方法
        public static IList<CdlRawTableInfo> GetCdlRawTableInfos(int? vendorId, int? versionId) {
            IList<CdlRawTableInfo> results = new List<CdlRawTableInfo>();
            Dictionary<string, CdlRawTableInfo> rawTableInfoDict = new Dictionary<string, CdlRawTableInfo>();
            // A null configuration list yields null rather than an empty list; an empty list
            // yields an empty result.
            IList<CdlCfgAlysData> alysDatas = CdlCfgAlysData.GetCdlCfgAlysDataList("CDLCurrencyQuery", vendorId,
                                                                                   versionId, null, null, null);
            if (alysDatas == null) {
                return null;
            }
            string key;
            foreach (CdlCfgAlysData data in alysDatas) {
                // All rows sharing a vendor and version merge into one info; e.g. rows
                // (1,2,TableName,t_a), (1,2,ColNames,"a,b") and (3,1,TableName,t_b) give two
                // infos, under keys "1_2" and "3_1".
                key = data.VendorId + "_" + data.VersionId;
                CdlRawTableInfo info = null;
                // Taking the entry out and adding it back below keeps exactly one entry per key;
                // without the Remove, Add would throw on the existing key.
                if (rawTableInfoDict.ContainsKey(key)) {
                    info = rawTableInfoDict[key];
                    rawTableInfoDict.Remove(key);
                }
                if (info == null) {
                    info = new CdlRawTableInfo();
                }

                // Aliases other than TableName and ColNames set nothing, yet the row still creates
                // an info for its key, which may then have a null table name.
                switch (data.Alias) {
                    case "TableName":
                        info.tableName = data.Content; break;
                    case "ColNames":
                        info.colNames = data.Content; break;
                }
                rawTableInfoDict.Add(key, info);
            }
            foreach (KeyValuePair<string, CdlRawTableInfo> pair in rawTableInfoDict) {
                results.Add(pair.Value);
            }
            return results;
        }

        public static IList<CdlRawTableInfo> GetCdlRawTableInfos(int? vendorId, int? versionId, CDLSectorType sectorType) {
            IList<CdlRawTableInfo> results = new List<CdlRawTableInfo>();
            Dictionary<string, CdlRawTableInfo> rawTableInfoDict = new Dictionary<string, CdlRawTableInfo>();
            IList<CdlCfgAlysData> alysDatas = CdlCfgAlysData.GetCdlCfgAlysDataList("DTCarrPolluteAlys", vendorId,
                                                                                    versionId, null, null, null);
            if (alysDatas == null) {
                return null;
            }
            string alias;
            string tempKey;
            foreach (CdlCfgAlysData data in alysDatas) {
                alias = data.Alias;
                // For 終止 only aliases starting with L are kept, for any other sector type only
                // those starting with I; TableName is kept either way. Filtered-out rows never
                // create an info, and a null Alias throws at StartsWith.
                if (sectorType == CDLSectorType.终止) {
                    if ( !alias.StartsWith("L") && alias != "TableName")
                        continue;
                } else {
                    if ( !alias.StartsWith("I") && alias != "TableName")
                        continue;
                }

                tempKey = data.VendorId + "_" + data.VersionId;
                CdlRawTableInfo info = null;
                if (rawTableInfoDict.ContainsKey(tempKey)) {
                    info = rawTableInfoDict[tempKey];
                    rawTableInfoDict.Remove(tempKey);
                }
                if (info == null) {
                    info = new CdlRawTableInfo();
                }
                if (alias == "TableName") {
                    info.tableName = data.Content;
                } else {
                    // Drops the one-letter prefix, so LCarrFreqColName and ICarrFreqColName both
                    // set carrFreqColName; names that match no case after stripping set nothing.
                    alias = alias.Substring(1);
                    switch (alias) {
                        case "CarrFreqColName":
                            info.carrFreqColName = data.Content; break;
                        case "SectorOidColName":
                            info.sectorOidColName = data.Content; break;
                        case "PollutionColName":
                            info.pollutionColName = data.Content; break;
                        case "Nrf5Site":
                            info.nrf5Site = data.Content; break;
                        case "Nrf4Site":
                            info.nrf4Site = data.Content; break;
                        case "Nrf3Site":
                            info.nrf3Site = data.Content; break;
                        case "Nrf5Paf":
                            info.nrf5Paf = data.Content; break;
                        case "Nrf4Paf":
                            info.nrf4Paf = data.Content; break;
                        case "Nrf3Paf":
                            info.nrf3Paf = data.Content; break;
                        case "Nrf5Ho":
                            info.nrf5Ho = data.Content; break;
                        case "Nrf4Ho":
                            info.nrf4Ho = data.Content; break;
                        case "Nrf3Ho":
                            info.nrf3Ho = data.Content; break;
                    }
                }
                rawTableInfoDict.Add(tempKey, info);
            }

            foreach (KeyValuePair<string, CdlRawTableInfo> pair in rawTableInfoDict) {
                results.Add(pair.Value);
            }
            return results;
        }
        public static IList<CdlRawTableInfo> GetCdlRawTableInfos(int[] vendorIds,
                                                                 int[] versionIds,
                                                                 CDLSectorType sectorType) {
            // The arrays are parallel, vendorIds[i] paired with versionIds[i]; null, empty or
            // unequal-length arrays return null.
            if (vendorIds == null || versionIds == null ||
                vendorIds.Length == 0 || versionIds.Length == 0 ||
                versionIds.Length != vendorIds.Length) {
                return null;
            }
            IList<CdlRawTableInfo> results = new List<CdlRawTableInfo>();
            for (int i = 0; i < vendorIds.Length; i++) {
                IList<CdlRawTableInfo> tempInfos = GetCdlRawTableInfos(vendorIds[i], versionIds[i], sectorType);
                // A pair whose configuration list is null adds nothing; results keep the order of
                // the input pairs.
                if (tempInfos != null) {
                    foreach (CdlRawTableInfo info in tempInfos) {
                        results.Add(info);
                    }
                }
            }
            return results;
        }
        #endregion
    }
}
