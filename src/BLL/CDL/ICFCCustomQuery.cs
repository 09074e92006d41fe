using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.BLL.UserAlys;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    /// <summary>
    /// 专用指标查询接口
    /// </summary>
    /// <remarks>
    /// 按照CFC库查找.
    /// </remarks>
    public interface ICFCCustomQuery : IWorkComponent
    {
        /// <summary>
        /// 网元级专用指标查询
        /// </summary>
        /// <param name="cityId">地区</param>
        /// <param name="vendorId">厂商版本</param>
        /// <param name="versionId">厂商版本</param>
        /// <param name="neElement">网元OID数组</param>
        /// <param name="alysTime">查询时间段</param>
        /// <param name="serviceTypes">业务类型数组</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="entryTypes">入口类型</param>
        /// <param name="cfcValues">CFC有效值</param>
        CustomCFCQueryResult Query9a(int cityId, int vendorId, int versionId, object[] neElement, AlysTime alysTime, BusinessTypes serviceTypes, int? carrFreq,
            EntryTypes entryTypes, int[] cfcValues);


        /// <summary>
        /// 网元级专用指标查询 多个业务
        /// </summary>
        /// <param name="cityId">地区</param>
        /// <param name="vendorId">厂商版本</param>
        /// <param name="versionId">厂商版本</param>
        /// <param name="neElement">网元OID数组</param>
        /// <param name="alysTime">查询时间段</param>
        /// <param name="serviceTypes">业务类型数组</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="entryTypes">入口类型</param>
        /// <param name="cfcValues">CFC有效值</param>
        CustomCFCQueryResult Query9b(int cityId, int vendorId, int versionId, object[] neElement, AlysTime alysTime, BusinessTypes[] serviceTypes, int? carrFreq,
            EntryTypes entryTypes, int[] cfcValues);


        /// <summary>
        /// 网元级专用指标查询(覆盖分析专用)
        /// </summary>
        /// <param name="cityId">地区</param>
        /// <param name="vendorId">厂商版本</param>
        /// <param name="versionId">厂商版本</param>
        /// <param name="neElement">网元OID数组</param>
        /// <param name="alysTime">查询时间段</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="entryTypes">入口类型</param>
        /// <param name="cfcValues">CFC有效值</param>
        /// <remarks>与Query9a相比，少了一个参数BusinessTypes，因为最终数据供覆盖计算使用时，无需业务类型。</remarks>
        CustomCFCQueryResult Query8(int cityId, int vendorId, int versionId, object[] neElement, AlysTime alysTime, int? carrFreq,
            EntryTypes entryTypes, int[] cfcValues);
        /// <summary>
        /// 基于扇区的专用指标查询。
        /// </summary>
        /// <param name="cityId">地区</param>
        /// <param name="vendorId">厂商版本</param>
        /// <param name="versionId">厂商版本</param>
        /// <param name="cdlSectorType">扇区类型</param>
        /// <param name="sectorOid">扇区OID</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="entryTypes">入口类型</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="alysTime">查询时间段</param>
        /// <param name="cfcValues">CFC有效值</param>
        SectorCFCQueryResult SectorCFCQuery10a(int cityId, int vendorId, int versionId, CDLSectorType cdlSectorType, string sectorOid, int? carrFreq, EntryTypes entryTypes, BusinessTypes serviceType, AlysTime alysTime, int[] cfcValues);

        /// <summary>
        /// 基于扇区的专用指标查询。（多个业务）
        /// </summary>
        /// <param name="cityId">地区</param>
        /// <param name="vendorId">厂商版本</param>
        /// <param name="versionId">厂商版本</param>
        /// <param name="cdlSectorType">扇区类型</param>
        /// <param name="sectorOid">扇区OID</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="entryTypes">入口类型</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="alysTime">查询时间段</param>
        /// <param name="cfcValues">CFC有效值</param>
        SectorCFCQueryResult SectorCFCQuery10b(int cityId, int vendorId, int versionId, CDLSectorType cdlSectorType, string sectorOid, int? carrFreq, EntryTypes entryTypes, BusinessTypes[] serviceType, AlysTime alysTime, int[] cfcValues);

        /// <summary>
        /// 基于扇区的专用指标查询。(覆盖分析专用)
        /// </summary>
        /// <param name="cityId">地区</param>
        /// <param name="vendorId">厂商版本</param>
        /// <param name="versionId">厂商版本</param>
        /// <param name="cdlSectorType">扇区类型</param>
        /// <param name="sectorOid">扇区OID</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="entryTypes">入口类型</param>
        /// <param name="alysTime">查询时间段</param>
        /// <param name="cfcValues">CFC有效值</param>
        SectorCFCQueryResult SectorCFCQuery9(int cityId, int vendorId, int versionId, CDLSectorType cdlSectorType, string sectorOid, int? carrFreq, EntryTypes entryTypes, AlysTime alysTime, int[] cfcValues);
    }
}
