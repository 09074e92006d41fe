/*
 * Groups the adjacent-handover table settings stored under DTAdjSwitchCount by vendor and version.
 * Each vendor and version pair gets one object, whose dictionary maps each setting alias to its
 * content.
 */
namespace RNOP.UIDS.CDMA.DAL.BaseData {
    using System.Collections.Generic;
    using RNOP.UIDS.CDMA.Model.BaseData;

    /// <summary>
    /// 邻区切换性能表信息：cdl_cfg_alysdata 'DTAdjSwitchCount' 中各厂商版本的配置（alias = 键，content = 值）
    /// </summary>
    internal class PerfAdjTableInfo {
        public Dictionary<string, string> taleInfos = new Dictionary<string, string>();

        public static IList<PerfAdjTableInfo> GetPerfAdjTableInfos(int? vendorId, int? versionId) {
            Dictionary<string, PerfAdjTableInfo> infoDict = new Dictionary<string, PerfAdjTableInfo>();
            IList<CdlCfgAlysData> alysDatas = CdlCfgAlysData.GetCdlCfgAlysDataList("DTAdjSwitchCount", vendorId,
                                                                                   versionId, null, null, null);
            // A null query result gives null rather than an empty list, while an empty result
            // gives an empty list.
            if (alysDatas == null) {
                return null;
            }
            foreach (CdlCfgAlysData data in alysDatas) {
                // The key joins the two ids with an underscore, e.g. vendor 3 and version 12 give
                // "3_12"; rows with the same pair share one object.
                string key = data.VendorId + "_" + data.VersionId;
                if (!infoDict.ContainsKey(key)) {
                    infoDict.Add(key, new PerfAdjTableInfo());
                }
                // Uses indexer assignment, so a repeated alias within one pair keeps the content
                // of the last row read.
                infoDict[key].taleInfos[data.Alias] = data.Content;
            }
            return new List<PerfAdjTableInfo>(infoDict.Values);
        }
    }
}
