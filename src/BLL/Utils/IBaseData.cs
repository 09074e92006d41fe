/*
 * Declares network element lookup. It groups objects for selection and searches MSCs, BSCs, base
 * stations, sectors, carriers and WLAN access points and hotspots by name or OID. City scope comes
 * as an int, or as a parent object such as a CBsc or CBts.
 */
namespace RNOP.UIDS.CDMA.BLL.Utils
{
    using System.Collections.Generic;
    using RNOP.UIDS.CDMA.BLL.AdvancePackage;
    using RNOP.UIDS.CDMA.BLL.Objects;
    using RNOP.UIDS.CDMA.Model;
    using RNOP.UIDS.CustomObjects;

    /// <summary>
    /// 网元查找：分组选择对象，按名称或OID查找MSC、BSC、基站、小区、载频和WLAN
    /// </summary>
    public interface IBaseData
    {
        /// <summary>
        /// City, vendor and level arrive as strings here; the overload below takes several city ids
        /// at once.
        /// </summary>
        List<ObjectGroupSelect> GetNeSelectedObject(string cityId, string groupType, string pmqLevel, string vendorId);

        List<ObjectGroupSelect> GetNeSelectedObject(List<string> cityIds, string groupType, string pmqLevel, string theVendor);

        MDataTable FindMsces();

        SectorProc FindSector(string oid);

        MDataTable FindMsces(string name);

        MDataTable FindBsces(string name, int cityId);

        MDataTable FindBsces(string name);

        MDataTable FindBtses(string name);

        MDataTable FindBtses(string name, int cityId);

        MDataTable FindBtses(CBsc bsc);

        /// <summary>
        /// Accepts either a sector name or an OID in the same argument.
        /// </summary>
        MDataTable FindSectors(string nameOrOid);

        MDataTable FindSectors(string nameOrOid, int city);

        MDataTable FindCarrs(string nameOrOid, int city);

        MDataTable FindSectors(CBts bts);

        /// <summary>
        /// Looks up sectors by PN code within one city.
        /// </summary>
        MDataTable FindSectors(int pn, int cityID);

        MDataTable FindWlanAps(string nameOrOid, int city);

        MDataTable FindWlanHps(string nameOrOid, int cityId);
    }
}
