using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;


namespace RNOP.UIDS.CDMA.BLL.CfcValues
{
    /// <summary>
    /// 系统参数接口
    /// </summary>
    public interface ICfcParaBLL
    {
        /// <summary>
        /// 获取所有CFC值列表
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <returns>CFC值列表</returns>
        MDataTable GetCFCSorts(int vendorId);
        /// <summary>
        /// 获取指定类型下的CFC值列表
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="sortId">cfc排序号，为零获取所有CFC</param>
        /// <returns>CFC值列表</returns>
        MDataTable GetCFCValue(int vendorId, int sortId);
        /// <summary>
        /// 添加cfc
        /// </summary>
        /// <param name="cfcModel">cfc的Model集合</param>
        /// <returns>结果正确返回ture</returns>
        bool AddCfcValue(List<CfcValue> cfcModel);
        /// <summary>
        /// 删除cfc
        /// </summary>
        /// <param name="cfcModel">cfc的Model集合</param>
        /// <returns>结果正确返回ture</returns>
        bool DelCfcValue(List<CfcValue> cfcModel);
    }
}
