/*
 * Declares a work component for sector service-quality analysis. The SectorQuality overloads each
 * return an MDataTable. GetSectorQualityCounters returns CdlCfgAlysData lists, chosen by vendor
 * and version or by sector OID and optionally narrowed by service type. SectorQuality and
 * GetResult take lists of that same type as input. GetResult returns a raw IDataReader instead of
 * a table.
 */
using System.Collections.Generic;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme {
    /// <summary>
    /// 小区服务质量分析
    /// </summary>
    public interface ISectorAnlyse : IWorkComponent {
        /// <summary>
        /// carrFreqs is nullable, so callers can leave the carrier frequency out.
        /// </summary>
        MDataTable SectorQuality(string[] sectorOid, int cityId, int vendorId, int versionId, int? carrFreqs,
            AlysTime alysTime, int statPeriod, IList<CdlCfgAlysData> cfgAlysDatas);

        MDataTable SectorQuality(string[] sectorOid, int? carrFreqs, AlysTime alysTime, int statPeriod, IList<CdlCfgAlysData> cfgAlysDatas);

        /// <summary>
        /// This overload is keyed by a calling number and business types instead of sector OIDs.
        /// </summary>
        MDataTable SectorQuality(string callingNum, AlysTime alysTime, BusinessTypes serviceTypes);

        IList<CdlCfgAlysData> GetSectorQualityCounters(int vendorId, int versionId);

        IList<CdlCfgAlysData> GetSectorQualityCounters(int vendorId, int versionId, ServiceTypes serviceType);

        IList<CdlCfgAlysData> GetSectorQualityCounters(string sectorOid);

        IList<CdlCfgAlysData> GetSectorQualityCounters(string sectorOid, ServiceTypes serviceType);

        IDataReader GetResult(int vendorId, int versionId, int cityid, string[] sectorOid, AlysTime alysTime,
            IList<CdlCfgAlysData> cdlCounters, int? carrFreq, ServiceTypes serviceType);

        MDataTable CreatMdt(IList<CdlCfgAlysData> cdlCounters);
    }
}
