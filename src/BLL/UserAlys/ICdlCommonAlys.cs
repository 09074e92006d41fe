using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using System;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    /// <summary>
    /// CDL常用分析接口
    /// </summary>
    public interface ICdlCommonAlys
    {
        #region 4.2.1	用户自定义查询
        ///<summary>
        ///自定义CDL查询
        ///</summary>
        MDataTable QueryCdlCustom(int vendorId, int versionId, AlysTime alysTime, string[] selectedCounters, CdlQueryFilter[] filters);

        ///<summary>
        ///自定义CDL查询（作业），返回作业ID
        ///</summary>
        int QueryCdlCustom7(int cityId, int vendorId, int versionId, AlysTime alysTime, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceType);
        #endregion

        #region 4.2.2	查询用户近期话单
        ///<summary>
        ///统计用户近期话单
        ///</summary>
        RecentCdlForUser GetRecentCdlByUserService(int cityId, int vendorId, int versionId, long[] userNumbers, string[] selectedCounters, DateTime startTime);

        ///<summary>
        /// 用户实时话单
        ///</summary>
        MDataTable QueryRecentCdlByUser(int cityId, int vendorId, int versionId, DateTime startTime, long[] userNumbers, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceType);

        ///<summary>
        ///用户近期话单
        ///</summary>
        MDataTable QueryCdlByUser(int vendorId, int versionId, AlysTime alysTime, long userNumber, string[] selectedCounters, CdlQueryFilter[] filters);

        ///<summary>
        ///用户近期话单（指定地市、多个用户）
        ///</summary>
        MDataTable QueryCdlByUser(int cityId, int vendorId, int versionId, AlysTime alysTime, long[] userNumbers, string[] selectedCounters, CdlQueryFilter[] filters);

        ///<summary>
        ///CDL详情分析
        ///</summary>
        MDataTable QueryCdlByUser8b(int cityId, int vendorId, int versionId, AlysTime alysTime, long[] userNumbers, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceType);

        ///<summary>
        ///单用户分析（作业），返回作业ID
        ///</summary>
        int QueryCdlByUser8(int cityId, int vendorId, int versionId, AlysTime alysTime, long[] userNumbers, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceTypes);
        #endregion

        #region 4.2.3 大客户分析
        ///<summary>
        ///大客户清单话单查询
        ///</summary>
        MDataTable QueryCdlByClientGroup(int vendorId, int versionId, AlysTime alysTime, ClientGroupInfo[] clientGroups, string[] selectedCounters, CdlQueryFilter[] filters);

        ///<summary>
        ///大客户清单话单查询（指定地市）
        ///</summary>
        MDataTable QueryCdlByClientGroup(int cityId, int vendorId, int versionId, AlysTime alysTime, ClientGroupInfo[] clientGroups, string[] selectedCounters, CdlQueryFilter[] filters);

        ///<summary>
        ///大客户清单话单查询（指定服务类型）
        ///</summary>
        MDataTable QueryCdlByClientGroup8(int cityId, int vendorId, int versionId, AlysTime alysTime, ClientGroupInfo[] clientGroups, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceType);

        ///<summary>
        /// 大客户组分析
        ///</summary>
        MDataTable QueryCdlByClientGroups9(int cityId, int vendorId, int versionId, AlysTime alysTime, ClientGroupInfo[] clientGroups, string[] selectedCounters, CdlQueryFilter[] filters, ServiceTypes serviceType, bool isVipDate);
        #endregion

        #region 4.2.4	用户分析
        ///<summary>
        ///CDL按用户统计
        ///</summary>
        MDataTable AnalyseCdlByUser(int cityId, int vendorId, int versionId, CdlCallType callType, ObjFilter objFilter, AlysTime alysTime, CdlAnalysisCondition[] conditions);

        ///<summary>
        ///全网呼叫按用户统计
        ///</summary>
        MDataTable AnalyseCdlByUser7(int cityId, int vendorId, int versionId, CdlCallType callType, ObjFilter objFilter, AlysTime alysTime, CdlAnalysisCondition[] conditions);
        #endregion

        #region 4.2.5	违规用户检查
        ///<summary>
        ///违规用户检查（指定服务类型）
        ///</summary>
        MDataTable[] AnalyseCdlAbnormalUser6(int cityId, int vendorId, int versionId, AlysTime alysTime, CdlAnalysisCondition[] conditions, CfcBusinessTypes[] serviceType);

        ///<summary>
        ///CDL 违规用户检查
        ///</summary>
        MDataTable[] AnalyseCdlAbnormalUser(int cityId, int vendorId, int versionId, AlysTime alysTime, CdlAnalysisCondition[] conditions);
        #endregion

        #region 4.2.6	短话单分析
        ///<summary>
        ///短话单分析
        ///</summary>
        MDataTable[] AnalyseCdlShortCallOccurence6(int cityId, int vendorId, int versionId, AlysTime alysTime, double[] thresholds, ObjFilter objFilter);

        ///<summary>
        ///短话单分析（增加 服务类型、呼叫类型 筛选条件）
        ///</summary>
        MDataTable[] AnalyseCdlShortCallOccurence8(int cityId, int vendorId, int versionId, AlysTime alysTime, double[] thresholds, ObjFilter objFilter, BusinessTypes[] serviceType, int[] callType);
        #endregion

        #region 4.2.7	scmCheck 操作
        ///<summary>
        ///群发短信检测
        ///</summary>
        MDataTable SmsCheck(int vendorId, int versionId, ObjFilter objFilter, AlysTime alysTime, int sendCount);
        #endregion

        /// <summary>
        /// 获取cfc程度表
        /// </summary>
        MDataTable GetCFCSeverityTable();

        /// <summary>
        /// 获取客户单个用户的统计mdatatable
        /// </summary>
        Dictionary<string, MDataTable> GetTelStat(MDataTable mdt);

        /// <summary>
        /// 判断软硬挂机
        /// </summary>
        bool IsExceptionEmitting(string cfc, string cfcDetail, int vendorId);
    }
}
