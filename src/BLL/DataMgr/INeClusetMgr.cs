using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.DataMgr;
using Ralvitor.RNOP.Common.Jobs;


namespace RNOP.UIDS.CDMA.BLL.DataMgr
{
    /// <summary>
    /// 网元集的接口。
    /// </summary>
    public interface INeClusetMgr
    {
        /// <summary>
        /// 获取网元簇列表
        /// </summary>
        /// <param name="cityId">地市列表</param>
        /// <returns>网元簇列表</returns>
        [JobDescription("获取网元簇列表")]
        List<RNOP.UIDS.CDMA.Model.DataMgr.NeCluset> GetNeClusetList(int[] cityId);

        /// <summary>
        /// 获取网元簇关联扇区列表
        /// </summary>
        /// <param name="neClusetId">网元簇ID</param>
        /// <returns>网元簇列表</returns>
        [JobDescription("获取网元簇关联扇区列表")]
        List<NeClusetRelation> GetNeList(int? neClusetId);

        /// <summary>
        /// 新增网元簇
        /// </summary>
        /// <param name="neCluset">网元簇</param>
        /// <returns>返回Tip-0示添加成功，1表示记录已存在，2添加失败</returns>
        [JobDescription("新增网元簇")]
        ActionResult AddNeCluset(NeCluset neCluset);

        /// <summary>
        /// 更新网元簇
        /// </summary>
        /// <param name="neCluset">网元簇</param>
        /// <returns>返回Tip-0示更新成功，1表示记录已存在，2更新失败</returns>
        [JobDescription("更新网元簇")]
        ActionResult UpdateNeCluset(NeCluset neCluset);

        /// <summary>
        /// 删除网元簇
        /// </summary>
        /// <param name="clusetId">簇ID</param>
        /// <returns>返回Tip-0示删除成功，2删除失败</returns>
        [JobDescription("删除网元簇")]
        ActionResult DeleteNeCluset(int clusetId);

        /// <summary>
        /// 新增网元簇关联扇区
        /// </summary>
        /// <param name="neClusetRelation">网元簇关联扇区</param>
        /// <returns>返回Tip-0示添加成功，1表示记录已存在，2添加失败</returns>
        [JobDescription("新增网元簇关联扇区")]
        ActionResult AddRelation(NeClusetRelation neClusetRelation);

        /// <summary>
        /// 删除网元簇关联扇区
        /// </summary>
        /// <param name="clusteId">簇ID</param>
        /// <param name="sectorOid">扇区OID</param>
        /// <returns>返回Tip-0示删除成功，2删除失败</returns>
        [JobDescription("删除网元簇关联扇区")]
        ActionResult DeleteRelation(int clusteId,string sectorOid);

        /// <summary>
        /// 根据簇ID获取对应的扇区列表
        /// </summary>
        /// <param name="clusteId">簇ID</param>
        /// <returns>扇区列表</returns>
        List<string> GetOidByCluste(int clusteId);
    }
}
