using System;

using RNOP.UIDS.CDMA.Model.Conditions;

using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.DataMgr
{
    /// <summary>
    /// 数据变更分析的操作接口。
    /// </summary>
    public interface IDataChangeAlys
    {
        /// <summary>
        /// 获取所有的参数集的数据-参数类型选择对应关系。
        /// </summary>
        /// <returns>参数集的数据-参数类型选择的表格</returns>
        MDataTable GetBaseDataTypes();

        /// <summary>
        /// 获取所有的参数集的数据-参数类型参数和关系信息。
        /// </summary>
        /// <param name="vendorID">厂商ID</param>
        /// <param name="versionID">版本ID</param>
        /// <returns>参数集的数据-参数类型的表格</returns>
        MDataTable GetParaDataTypes(int vendorID,int versionID);

        /// <summary>
        /// 根据ID查询参数变更的比较集名称。
        /// </summary>
        /// <param name="dataID">参数变更类型ID</param>
        /// <returns>参数变更的比较集名称</returns>
        MDataTable GetCompPara(int dataID);

        /// <summary>
        /// 根据厂商ID版本ID和级别查询所有配置数据的比较集。
        /// </summary>
        /// <param name="vendorID">厂商ID</param>
        /// <param name="versionID">版本ID</param>
        /// <param name="levelID">级别ID</param>
        /// <returns>参数集的数据-参数类型的表格</returns>
        MDataTable GetCompPara(int vendorID, int versionID, string levelID);

        ///<summary>
        ///查询数据变更的比较结果包括参数能数据的变更结果和参数比较集的变化情
        ///</summary>
        ///<param name="objFilter">对象过滤器</param>
        ///<param name="dataID">参数变更类型</param>
        ///<param name="paraName">参数名为空时返回所有非空参数名</param>
        ///<param name="compDate">比较时间</param>
        ///<param name="referenceDate">参考时间</param>
        ///<returns>数据变更的比较结果表</returns>
        MDataTable GetDataChangeResult(ObjFilter objFilter, int dataID, string[] paraName, DateTime compDate, DateTime referenceDate);

        ///<summary>
        ///查询比较参数中的一个参数的变更结果包括参数能数据的变更结果和参数比较集的变化情
        ///</summary>
        ///<param name="objFilter">对象过滤器</param>
        ///<param name="dataID">参数变更类型</param>
        ///<param name="paraName">参数名为空时返回所有非空参数名</param>
        ///<param name="compDate">比较时间</param>
        ///<param name="referenceDate">参考时间</param>
        ///<returns>数据变更的比较结果表</returns>
        MDataTable GetDataChangeTrackResult(ObjFilter objFilter, int dataID, string[] paraName, DateTime compDate, DateTime referenceDate);

        /// <summary>
        /// 查询比较参数中的一个参数的变更历史,包括参数能数据的变更和参数比较集的变化情况。
        /// </summary>
        /// <param name="oid">网元ID</param>
        /// <param name="dataID">参数变更类型ID</param>
        /// <param name="fileName">字段名称</param>
        /// <param name="timeFilter">监测时间段</param>
        /// <returns>数据变更历史记录的表</returns>
        MDataTable GetDataChangeTrack(string oid, int dataID, string fileName, TimeFilter timeFilter);
    }
}
