/*
 * Declares a work component that computes a network coverage result for a city over a time range,
 * on a grid of the given width. The area is given either as a geographic polygon or as a list of
 * sector OIDs. The short overloads take no validity callback, VIP user list, business type or call
 * type, and the long overloads add them. NeedCacheCdlData and CdlData expose a settable CDL
 * caching switch and data reader. ReGroupStat recomputes the global statistics for a polygon under
 * new group conditions.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS;
using RNOP.UIDS.CDMA.BLL.Theme.PilotPollution;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.Utils.Geography;
using System.Collections.Generic;
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.GIS
{
    /// <summary>
    /// Predicate over a nullable counter value, passed to the long Calc overloads as
    /// funcCheckKeyValueIsValid.
    /// </summary>
    public delegate bool CheckKeyValueIsValid(/*指标值*/float? counterValue);
    public interface INetCoveringAnalysis : IWorkComponent
    {
        bool NeedCacheCdlData { get; set; }

        IDataReader CdlData { get; set; }

        INetCoveringResult CalcByAreaPolygon(
            int cityID,
            AlysTime time,
            int? carr,  // null for all carr
            CDLSectorType sectorType,
            TotalUpWay way,
            GeoPoint[] alysAreaPolygon,
            ModNetCovering calcField,
            int gridWidth,
            GroupLevel groupLevel,
            int vendorId,
            int versionId,
            List<string> ListCfc);

        INetCoveringResult CalcByAreaPolygon(
            int cityID,
            AlysTime time,
            int? carr,  // null for all carr
            CDLSectorType sectorType,
            TotalUpWay way,
            GeoPoint[] alysAreaPolygon,
            ModNetCovering calcField,
            int gridWidth,
            GroupLevel groupLevel,
            int vendorId,
            int versionId,
            CheckKeyValueIsValid funcCheckKeyValueIsValid,
            bool IsUsingVipCdl,
            IList<string> vipUserImsiList,
            CfcBusinessTypes bizType,
            CdlCallType callType,
            List<string> ListCfc);
        /// <summary>
        /// Sector-list counterpart of the first polygon overload, taking sectorOids in place of
        /// alysAreaPolygon.
        /// </summary>
        INetCoveringResult CalcBySectorOids(
            int cityID,
            AlysTime time,
            int? carr,
            CDLSectorType sectorType,
            TotalUpWay way,
            string[] sectorOids,
            ModNetCovering calcField,
            int gridWidth,
            GroupLevel groupLevel,
            int vendorId,
            int versionId,
            List<string> ListCfc);


        /// <summary>
        /// Only this overload also takes mdtVipInfo, an MDataTable passed alongside the VIP IMSI
        /// list.
        /// </summary>
        INetCoveringResult CalcBySectorOids(
            int cityID,
            AlysTime time,
            int? carr,  // null for all carr
            CDLSectorType sectorType,
            TotalUpWay way,
            string[] sectorOids,
            ModNetCovering calcField,
            int gridWidth,
            GroupLevel groupLevel,
            int vendorId,
            int versionId,
            CheckKeyValueIsValid funcCheckKeyValueIsValid,
            bool IsUsingVipCdl,
            IList<string> vipUserImsiList,
            CfcBusinessTypes bizType,
            CdlCallType callType,
            List<string> ListCfc,
            MDataTable mdtVipInfo);

        /// <summary>
        /// Returns the counter list for a vendor and version, whereas GetCommonFieldList takes no
        /// parameters.
        /// </summary>
        IList<ModNetCovering> GetCounterList(int vendorId, int versionId);

        IList<ModNetCovering> GetCommonFieldList();

        /// <summary>
        /// Returns a string module key for CDL caching, given a city, service type and vendor.
        /// </summary>
        string GetCacheCdlModuleKey(int cityId, ServiceTypes serviceType, int vendorId);
        //根据计算条件重新统计全局统计值
        GlobalStatIndex ReGroupStat(GeoPoint[] alysAreaPolygon, IList<GroupCondition> GroupConditions);
    }
}
