/*
 * Declares an obsolete sector contract. The attribute makes the compiler warn callers and point
 * them to CSector. It pairs reads for a time stamp (configuration, performance, and parameters as
 * a DataSet), plus an emergency list for an AlysTime, with a flat set of settable sector
 * properties. Some names appear twice with different types or casing, such as Oid and OID, or
 * VersionId as int and VersionID as string.
 */
using System;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Objects
{
    [Obsolete("Use CSector.")]
    public interface ISector
    {
        MDataTable GetCellConfig(DateTime timeStamp);
        MDataTable GetCellPerformance(DateTime timeStamp);

        /// <summary>
        /// 从open.Emergency_Config表里面获取所有重保小区信息
        /// 字段需提前填充至: EmergencyConfig表 
        /// </summary>
        /// <param name="alysTime"></param>
        /// <returns>重保小区集合</returns>
        MDataTable GetEmergencyList(AlysTime alysTime);

        /// <summary>
        /// 查询指定小区的参数数据
        /// </summary>
        /// <param name="timeStamp">指定的日期</param>
        /// <returns></returns>
        System.Data.DataSet GetCellPara(DateTime timeStamp);

        Vendor CellVendor { get; set; }

          #region 属性
        /// <summary>
        /// OID 
        /// </summary>
        string Oid { get; set; }
        DateTime TimeStamp { get; set; }
        int CityId { get; set; }
        int DistrictId { get; set; }
        int GeoAreaId { get; set; }
        string RelatedOmc { get; set; }
        string RelatedMsc { get; set; }
        string RelatedBsc { get; set; }
        string RelatedBts { get; set; }
        int VendorId { get; set; }
        int VersionId { get; set; }
        string CellName { get; set; }
        string LcName { get; set; }
        string Lac { get; set; }
        int Pn { get; set; }
        int SectorNo { get; set; }
        int SectorType { get; set; }
        double AntHigh { get; set; }
        int AntAzimuth { get; set; }
        int RepeaterNum { get; set; }
        string RelatedRepeater { get; set; }

        /// <summary>
        /// CityObject and RelatedDistrict have no setter, while CityId and DistrictId can be set.
        /// </summary>
        City CityObject { get; }
        District RelatedDistrict { get; }
        string VersionID { get; set; }

        #endregion

        string ChinaName { get; set; }
        /// <summary>
        /// A call made through an ISector reference binds to this member rather than to
        /// object.ToString.
        /// </summary>
        new string ToString();
        string OID { get; set; }
        object ObjectTag { get; set; }
        bool HaveInited { get; set; }
        string ObjectName { get; set; }
        object ObjectKey { get; set; }
    }
}
