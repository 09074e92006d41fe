using RNOP.UIDS.CDMA.Model.CellAnalyse;

namespace RNOP.UIDS.CDMA.BLL.CellAnalyse
{
    /// <summary>
    /// Experience-library detail records. Deletion takes a network type as well as the ID, and the
    /// lookups accept nullable expId and netType. An entry is therefore addressed by the pair, and
    /// deleting by ID alone is not offered. The misspelt member names are part of the contract and
    /// must be matched exactly.
    /// </summary>
    public interface IExperiense
    {
        #region ExpDetail
        /// <summary>
        /// 搜索经验库明细
        /// </summary>
        /// <param name="expDetail">经验库</param>
        RNOP.UIDS.CustomObjects.MDataTable SearchExpDetails(RNOP.UIDS.CDMA.Model.CellAnalyse.ExpDetail expDetail);
        /// <summary>
        /// 获取经验库明细
        /// </summary>
        /// <returns>经验库明细对象</returns>
        RNOP.UIDS.CustomObjects.MDataTable GetExpDetails();

        /// <summary>
        /// 获取某个经验库明细
        /// </summary>
        /// <param name="expId">经验库ID</param>
        /// <param name="netType">所属网络类型</param>
        /// <returns>经验库明细对象</returns>
        RNOP.UIDS.CustomObjects.MDataTable GetExpDetails(int? expId, int? netType);

        /// <summary>
        /// 通过网络类型获取经验库
        /// </summary>
        /// <param name="netType">所属网络类型</param>
        /// <returns>经验库明细对象</returns>
        RNOP.UIDS.CustomObjects.MDataTable GetExpDetailsByNetType(int? netType);

        /// <summary>
        /// 通过经验库ID获取经验库
        /// </summary>
        /// <param name="expId">经验库ID</param>
        /// <returns>经验库明细对象</returns>
        RNOP.UIDS.CustomObjects.MDataTable GetExpDetailsByExpId(int? expId);

        /// <summary>
        /// 获取当前经验库的最大ID
        /// </summary>
        int GetMaxExpId();

        /// <summary>
        /// 插入经验库明细
        /// </summary>
        /// <param name="expDetail">经验库明细</param>
        void InsetExpDetails(RNOP.UIDS.CDMA.Model.CellAnalyse.ExpDetail expDetail);
        /// <summary>
        /// 更新经验库明细
        /// </summary>
        /// <param name="expDetail">经验库明细</param>
        void UpdateExpDetails(RNOP.UIDS.CDMA.Model.CellAnalyse.ExpDetail expDetail);

        /// <summary>
        /// 删除经验库明细
        /// </summary>
        /// <param name="expId">经验库ID</param>
        /// <param name="netType">所属网络类型</param>
        void DeleteExpDetails(int expId, int netType);

        /// <summary>
        /// 删除经验库明细
        /// </summary>
        /// <param name="expIds">经验库ID集合</param>
        /// <param name="netType">所属网络类型</param>
        void DeleteExpDetails(int[] expIds, int netType);
        #endregion
    }
}
