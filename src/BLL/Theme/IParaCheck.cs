using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.ParaCheck;
using RNOP.UIDS.CDMA.DAL.Theme;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// Parameter-check work component. GetCheckParaList by group has no versionId, although the
    /// group list is keyed by vendor, version and service type.
    /// </summary>
    public interface IParaCheck:IWorkComponent
    {
        /// <summary>
        /// 获取参数组（如基本数据、RF参数等）列表
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="versionId">版本ID</param>
        /// <param name="serviceType">业务类型</param>
        /// <returns></returns>
        List<CheckParaGroupInfo> GetCheckParaGroupList(int vendorId, int versionId, int serviceType);

        /// <summary>
        /// 获取某参数组（某级别，如小区级）下的参数列表（如下行接收功率等）
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="groupLcName">参数组中文名。取GROUP BY group_lc_name结果</param>
        /// <param name="groupEnName">参数组英文名。取GROUP BY group_en_name结果</param>
        /// <returns></returns>
        List<CheckParaInfo> GetCheckParaList(int vendorId, int serviceType,
            string groupLcName, string groupEnName);

        /// <summary>
        /// 获取某参数ID下的参数列表（注：在实现类中使用了缓存）
        /// </summary>
        /// <param name="paraId">参数Id</param>
        /// <returns>一个List<CheckParaInfo>的实例，但是暂时只存放一个CheckParaInfo的实例</returns>
        List<CheckParaInfo> GetCheckParaList(string paraId);
        
        /// <summary>
        /// 参数核查：当没有收藏夹级别时获取参数核查列表
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="timeStamp"></param>
        /// <param name="bscOids"></param>
        /// <param name="paraDr"></param>
        /// <returns></returns>
        CheckParaResult GetCheckParaResult(int vendorId, int versionId,
            DateTime timeStamp, string[] bscOids, System.Collections.Generic.List<System.Data.DataRow> paraDr);

        /// <summary>
        /// 获取参数核查异常列表
        /// </summary>
        /// <param name="originalTable"></param>
        /// <param name="paraId"></param>
        /// <param name="healthValueScope"></param>
        /// <returns></returns>
        MDataTable GetParaFault(MDataTable originalTable, string paraId, 
            string healthValueScope);

        /// <summary>
        /// 获取参数统计结果（MAX/MIN/AVE）
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="bscOids"></param>
        /// <param name="paraDr"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        MDataTable GetParaStats(int vendorId, int versionId,
            string[] bscOids, System.Collections.Generic.List<System.Data.DataRow> paraDr,DateTime dateTime);

        /// <summary>
        /// 获取厂商下多载波参数
        /// </summary>
        /// <param name="cityId">地市Id</param>
        /// <param name="vendorId">厂商Id</param>
        /// <returns>厂商下多载定义的参数</returns>
        [JobDescription("多载波参数核查")]
        List<MultiCarrierParaInfo> GetMultiCarrierParas(int cityId, int vendorId);

        /// <summary>
        /// 参数核查：多载波核查
        /// </summary>
        /// <param name="cityId">地市Id</param>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="timeStamp">时间</param>
        /// <param name="isCheckAdj">是否核查邻区关系</param>
        /// <param name="paraIds">核查的参数Id</param>
        /// <param name="bscOids">bsc</param>
        /// <param name="sectorOids"></param>
        /// <returns>存储参数核查异常表的CheckMultiCarrierTables的实例</returns>
        [JobDescription("多载波参数核查")]
        CheckMultiCarrierTables CheckMultiCarrier(int cityId,int vendorId, DateTime timeStamp,
            string[] paraIds, string[] parasName, bool isCheckAdj, string[] bscOids, string[] sectorOids);

        /// <summary>
        /// Takes an int pltchgainThreshold and both bscOids and sectorOids. Unlike
        /// CheckMultiCarrier it has no paraIds or isCheckAdj and carries no JobDescription.
        /// </summary>
        CheckPilotTables CheckPilotBeacon(int cityId, int vendorId, DateTime timeStamp, int pltchgainThreshold, string[] bscOids, string[] sectorOids);

        /// <summary>
        /// Scoped only by BSC oids, with no sector list.
        /// </summary>
        CheckExtParaTables CheckExtPara(int cityId, int vendorId, DateTime timeStamp, string[] bscOids);
    }
}
