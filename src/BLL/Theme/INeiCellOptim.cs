/*
 * Declares a work-component contract of check and query methods. Scope comes from an ObjFilter, a
 * single sector oid, a CBts or explicit OID lists, a DateTime timeStamp picks the moment, and a
 * nullable int carrFreq narrows by frequency. Most methods return an MDataTable, the NeiOptimize
 * methods return an MDataTable array and GetNeiSectors returns CSector objects. vendorId,
 * versionId, serviceType and cityId are plain ints whose positions differ between families, so a
 * swapped argument compiles without error.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// 邻区优化
    /// </summary>
    public interface INeiCellOptim:IWorkComponent
    {
        MDataTable NeiCheck(string sectorOid, DateTime timeStamp,
            int? carrFreq);
        /// <summary>
        /// The ObjFilter overloads put timeStamp and carrFreq before vendorId and versionId, while
        /// OneWayCheck and TwoWayCheck put vendorId and versionId first, so argument order must be
        /// checked per family.
        /// </summary>
        MDataTable NeiCheck(ObjFilter objFilter, DateTime timeStamp,
            int? carrFreq, int vendorId, int versionId);
        MDataTable NeiCheck(ObjFilter objFilter, DateTime timeStamp,
            int? carrFreq, int vendorId, int versionId, DAL.Theme.NeiOptimize.NeiOptimizeCarrType carrType);

        /// <summary>
        /// Has exactly the parameter list of the NeiCheck overload that takes carrType without
        /// serviceType, so the two are told apart only by name.
        /// </summary>
        MDataTable NeiCheck6(ObjFilter objFilter, DateTime timeStamp,
            int? carrFreq, int vendorId, int versionId, DAL.Theme.NeiOptimize.NeiOptimizeCarrType carrType);

        MDataTable NeiCheckOnATLCarr(ObjFilter objFilter, DateTime timeStamp,
            int? carrFreq, int serviceType);
        /// <summary>
        /// Ends with serviceType after carrType, whereas NeiCheck8 puts serviceType before adjLevel
        /// and carrType.
        /// </summary>
        MDataTable NeiCheck(ObjFilter objFilter, DateTime timeStamp,
            int? carrFreq, int vendorId, int versionId, DAL.Theme.NeiOptimize.NeiOptimizeCarrType carrType, int serviceType);

        /// <summary>
        /// Same parameter list as the NeiCheck overload that ends with serviceType.
        /// </summary>
        MDataTable NeiCheck7(ObjFilter objFilter, DateTime timeStamp,
            int? carrFreq, int vendorId, int versionId, DAL.Theme.NeiOptimize.NeiOptimizeCarrType carrType, int serviceType);

        /// <summary>
        /// This is the only member taking an AdjLevelType, and serviceType comes ahead of adjLevel
        /// and carrType, unlike NeiCheck7.
        /// </summary>
        MDataTable NeiCheck8(ObjFilter objFilter, DateTime timeStamp,
            int? carrFreq, int vendorId, int versionId, int serviceType,
            DAL.Theme.NeiOptimize.AdjLevelType adjLevel,DAL.Theme.NeiOptimize.NeiOptimizeCarrType carrType);

        MDataTable OneWayCheck(string sectorOid, DateTime timeStamp,
            int? carrFreq);

        MDataTable OneWayCheck(string sectorOid, DateTime timeStamp,
            int? carrFreq, int serviceType);

        MDataTable OneWayCheck(ObjFilter objFilter, int vendorId, int versionId,
            DateTime timeStamp, int? carrFreq);

        MDataTable OneWayCheck(ObjFilter objFilter, int vendorId, int versionId,
            DateTime timeStamp, int? carrFreq,int serviceType);

        /// <summary>
        /// Same parameter list as the OneWayCheck overload that ends with serviceType.
        /// </summary>
        MDataTable OneWayCheck6(ObjFilter objFilter, int vendorId, int versionId,
            DateTime timeStamp, int? carrFreq, int serviceType);

        MDataTable OneWayCheckOnTORTAVIASector(ObjFilter objFilter, DateTime timeStamp, int serviceType);
        
        MDataTable TwoWayCheck(string sectorOid, DateTime timeStamp,
            int? carrFreq);

        MDataTable TwoWayCheck(string sectorOid, DateTime timeStamp,
            int? carrFreq,int serviceType);

        MDataTable TwoWayCheck(ObjFilter objFilter, int vendorId, int versionId,
            DateTime timeStamp, int? carrFreq);

        MDataTable TwoWayCheck(ObjFilter objFilter, int vendorId, int versionId,
            DateTime timeStamp, int? carrFreq,int serviceType);

        /// <summary>
        /// Same parameter list as the TwoWayCheck overload that ends with serviceType.
        /// </summary>
        MDataTable TwoWayCheck6(ObjFilter objFilter, int vendorId, int versionId,
            DateTime timeStamp, int? carrFreq, int serviceType);

        MDataTable TwoWayCheckOnTORTAVIASector(ObjFilter objFilter, DateTime timeStamp, int serviceType);

        /// <summary>
        /// PNErrorCheck and AdjSamePNCheck put carrFreq before timeStamp, the opposite of NeiCheck,
        /// OneWayCheck and TwoWayCheck.
        /// </summary>
        MDataTable PNErrorCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId); 
        
        MDataTable PNErrorCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, int serviceType);

        /// <summary>
        /// Same parameter list as the PNErrorCheck overload with serviceType.
        /// </summary>
        MDataTable PNErrorCheck6(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, int serviceType);

        MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId);

        /// <summary>
        /// Same parameter list as the five-argument AdjSamePNCheck, separated only by name.
        /// </summary>
        MDataTable AdjSamePNCheck5(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId);

        /// <summary>
        /// This overload and the serviceType overload differ only in the sixth parameter's type,
        /// float area against int serviceType. Overload resolution therefore picks by the argument:
        /// a last argument of 3 binds to serviceType because an int is an exact match, while 3f
        /// binds to area.
        /// </summary>
        MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, float area);

        /// <summary>
        /// Same parameter list as the float area overload of AdjSamePNCheck.
        /// </summary>
        MDataTable AdjSamePNCheck6a(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, float area);

        MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, int serviceType);
        
        /// <summary>
        /// Same parameter list as the int serviceType overload of AdjSamePNCheck.
        /// </summary>
        MDataTable AdjSamePNCheck6b(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, int serviceType);
        
        MDataTable AdjParaCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp);

        /// <summary>
        /// 0-5: 1-漏配 2-OneWay 3-TwoWay 4-PNError 5-AdjSamePN
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        MDataTable[] NeiOptimize(ObjFilter objFilter, int vendorId, int versionId,
            DateTime timeStamp, AlysTime alysTime, int? carrFreq, AdjOptimPara adjOptimPara);
                                 
        /// <summary>
        /// Takes the same arguments as NeiOptimize plus serviceType, which is placed second, right
        /// after the filter.
        /// </summary>
        MDataTable[] NeiOptimize8(ObjFilter objFilter, int serviceType, int vendorId, int versionId,
                                 DateTime timeStamp, AlysTime alysTime, int? carrFreq, AdjOptimPara adjOptimPara);
                                 
        /// <summary>
        /// 获取某时刻的邻区列表
        /// int carrFreq过滤某频点下的小区, 无过滤传null
        /// </summary>
        /// <param name="oid">小区OID</param>
        /// <param name="timeStamp">时间</param>
        /// <param name="carrFreq">频点</param>
        /// <returns></returns>
        IList<CSector> GetNeiSectors(string oid, DateTime timeStamp, int? carrFreq);
        IList<CSector> GetNeiSectors(string cellOid, DateTime timeStamp, int? carrFreq, int serviceType);

        /// <summary>
        /// Scope is given by separate lists per level, with cities and districts as int ids and the
        /// rest as string OIDs. isExternalAdj is a nullable bool, so true, false or null can be
        /// passed.
        /// </summary>
        MDataTable QueryAdjCells(int vendorId, int serviceType, IList<int> cityIds
            , IList<int> districtIds, IList<string> bscOids,IList<string> btsOids,
            IList<string> sectorOids,
            IList<string> carrOids, DateTime timeStamp, int? carrFreq, bool? isExternalAdj);

        /// <summary>
        /// Same shape as the list-based QueryAdjCells, with each list and the frequency named for
        /// the target (tgt) side.
        /// </summary>
        MDataTable QueryAdjCellsByTargetNe(int vendorId, int serviceType, IList<int> tgtCityIds
            , IList<int> tgtDistrictIds, IList<string> tgtBscOids,IList<string> tgtBtsOids,
            IList<string> tgtSectorOids,
            IList<string> tgtCarrOids, DateTime timeStamp, int? tgtCarrFreq, bool? isExternalAdj);

        /// <summary>
        /// 查询基站下面所有小区的邻区
        /// </summary>
        /// <param name="btsOid">基站Oid</param>
        /// <param name="timeStamp">时间戳</param>
        /// <returns></returns>
        MDataTable QueryAdjCells(string btsOid, DateTime timeStamp);

        /// <summary>
        /// The CBts overloads take the base-station object instead of its oid string, and only the
        /// second adds carrFreq.
        /// </summary>
        MDataTable QueryAdjCells(CBts bts, DateTime timeStamp);

        MDataTable QueryAdjCells(CBts bts, DateTime timeStamp, int? carrFreq);

        /// <summary>
        /// A two-argument call with a string and a DateTime binds to the btsOid overload, so a
        /// sector lookup must pass carrFreq, even as null.
        /// </summary>
        MDataTable QueryAdjCells(string sectorOid, DateTime timeStamp,
            int? carrFreq);

        MDataTable QueryAdjCells(string sectorOid, DateTime timeStamp,
            int? carrFreq, int serviceType);

        MDataTable QueryAdjCells(int vendorId, string[] cellOids, DateTime timeStamp,
            int? carrFreq);

        MDataTable QueryAdjRelationWithCrossVendor(string sectorOid, DateTime timeStamp,
            int? carrFreq);

        /// <summary>
        /// This overload adds a bool needCrossVendor and serviceType, and moves carrFreq to the
        /// end.
        /// </summary>
        MDataTable QueryAdjRelationWithCrossVendor(string sectorOid, DateTime timeStamp,
            bool needCrossVendor, int serviceType, int? carrFreq);

        /// <summary>
        /// maxRadius is a float and pnDeviation an int. The next overload inserts serviceType
        /// before vendorId, so both trailing ints must be checked on a call.
        /// </summary>
        MDataTable CheckLikelyPnInFixedRadius(ObjFilter objFilter, int? carrFreq,
            DateTime timeStamp, float maxRadius, int pnDeviation, int vendorId);

        MDataTable CheckLikelyPnInFixedRadius(ObjFilter objFilter, int? carrFreq,
            DateTime timeStamp, float maxRadius, int pnDeviation, int serviceType, int vendorId);

        /// <summary>
        /// Same parameter list as the CheckLikelyPnInFixedRadius overload with serviceType.
        /// </summary>
        MDataTable CheckLikelyPnInFixedRadius7(ObjFilter objFilter, int? carrFreq,
            DateTime timeStamp, float maxRadius, int pnDeviation, int serviceType, int vendorId);

        /// <summary>
        /// maxRadius and unusualAdjDistance are both floats, so swapping them compiles unnoticed.
        /// </summary>
        MDataTable CheckAdjDistance6(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, 
            float maxRadius, float unusualAdjDistance, int vendorId);

        MDataTable CheckAdjDistance7(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, 
            float maxRadius, float unusualAdjDistance, int serviceType, int vendorId);

        /// <summary>
        /// Takes vendorId, cityId and serviceType in that order, while GetPN_INC takes cityId
        /// before vendorId. Because all are ints, a call copied between them compiles with the ids
        /// swapped.
        /// </summary>
        MDataTable CheckPN_INC(int vendorId, int cityId, int serviceType,
            string[] cellOids, DateTime timeStamp);

        /// <summary>
        /// Adds an IJobProgressListener as the last argument, the same pairing
        /// CheckAdjCellsWithSameOid has.
        /// </summary>
        MDataTable CheckPN_INC(int vendorId, int cityId, int serviceType,
            string[] cellOids, DateTime timeStamp, 
            IJobProgressListener progressListener);

        MDataTable GetPN_INC(int cityId, int vendorId, int serviceType, string[] cellOids, DateTime timeStamp);

        /// <summary>
        /// cityId comes after cellOids here, not before as in CheckPN_INC.
        /// </summary>
        MDataTable CheckAdjCellsWithSameOid(int vendorId, int serviceType,
            string[] cellOids, int cityId, DateTime timeStamp);
        MDataTable CheckAdjCellsWithSameOid(int vendorId, int serviceType,
            string[] cellOids, int cityId, DateTime timeStamp,
            IJobProgressListener progressListener);

        /// <summary>
        /// Same parameter list as the CheckAdjCellsWithSameOid overload without a listener.
        /// </summary>
        MDataTable CheckAdjCellsWithSameOid5(int vendorId, int serviceType,
            string[] cellOids, int cityId, DateTime timeStamp);
        
        MDataTable CheckAdjDistanceOnTortaviaSector(ObjFilter objFilter, DateTime timeStamp,
            float maxRadius,float unusualAdjDistance, int serviceType);

        MDataTable QueryBorderCellsOfVendor(ObjFilter objFilter, DateTime timeStamp,
            int? carrFreq, int serviceType, int vendorId);

        MDataTable QueryAdjCarrBorders(ObjFilter objFilter, DateTime timeStamp,
            int? carrFreq, int serviceType, int vendorId);

        MDataTable QuerySwitchTimes(string[] cellOids, int cityId, AlysTime switchTimesTimespan,
            int? carrFreq, int serviceType, int vendorId);

        /// <summary>
        /// Receives pairs through a System.Data.DataTable rather than an MDataTable, and takes a
        /// city id instead of an ObjFilter.
        /// </summary>
        MDataTable QuerySwitchTimesOnPair(int cityId, System.Data.DataTable joinTableData,
            AlysTime switchTimesTimespan, int serviceType, int vendorId);

        MDataTable QuerySwitchTimesOnTORTAVIASectorPair(int cityId, System.Data.DataTable joinTableData,
            AlysTime switchTimesTimespan, int serviceType);

        /// <summary>
        /// The Enhanced ObjFilter checks drop versionId and add an AlysTime switchTimesTimespan
        /// after serviceType, the same type QuerySwitchTimes takes.
        /// </summary>
        MDataTable OneWayCheckEnhanced(ObjFilter objFilter, int vendorId, 
            DateTime timeStamp, int? carrFreq, int serviceType, AlysTime switchTimesTimespan);

        MDataTable OneWayCheckEnhancedOnTORTAVIASector(ObjFilter objFilter, DateTime timeStamp,
            int serviceType, AlysTime switchTimesTimespan);

        MDataTable TwoWayCheckEnhancedOnTORTAVIASector(ObjFilter objFilter, DateTime timeStamp,
            int serviceType, AlysTime switchTimesTimespan);

        MDataTable TwoWayCheckEnhanced(ObjFilter objFilter, int vendorId, DateTime timeStamp,
            int? carrFreq, int serviceType, AlysTime switchTimesTimespan);
    }
}
