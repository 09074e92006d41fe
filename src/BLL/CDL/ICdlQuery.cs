using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using System;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    /// <summary>
    /// CDL信令跟踪数据查询接口。
    /// </summary>
    /// <remarks>
    /// 这里提供的实现和RNC/BSC话务统计综合查询用的实现采用了同样的设计，即他们的接口一样，只是查询的条件不同。
    /// 
    /// 考虑到CDL话务数据量比较大，当前查询过程未加入多线程支持。
    /// </remarks>
    public interface ICdlQuery : IWorkComponent
    {
        #region 查询方法(仅从CDL主表查指定地区的数据)
        /// <summary>
        /// 查询指定条件下的CDL信令跟踪数据。
        /// </summary>
        MDataTable Query(CdlQueryColumns columns, CdlQueryCondition condition);
        /// <summary>
        /// 查询指定条件下的CDL信令跟踪数据。
        /// </summary>
        /// <param name="cityId">地区ID</param>
        MDataTable Query(int cityId, CdlQueryColumns columns, CdlQueryCondition condition);

        /// <summary>
        /// 查询指定条件下的CDL信令跟踪数据。 返回到result
        /// </summary>
        int QueryProgressive(int cityId, CdlQueryColumns columns, CdlQueryCondition condition);

        /// <summary>
        /// 查询指定条件下的CDL信令跟踪数据。
        /// 其中查询结果的列除了包含columns中的列外，还包含oidTableName中的OID列。
        /// </summary>
        /// <param name="oidTableName">OID表名</param>
        /// <param name="joinOnField">连接OID表的字段名，如“CALL_REF_HI”</param>
        MDataTable Query(CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField);
        /// <summary>
        /// 查询指定条件下的CDL信令跟踪数据。
        /// 其中查询结果的列除了包含columns中的列外，还包含oidTableName中的OID列。
        /// </summary>
        /// <param name="cityId">地区ID</param>
        /// <param name="oidTableName">OID表名</param>
        /// <param name="joinOnField">连接OID表的字段名，如“CALL_REF_HI”</param>
        MDataTable Query(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField);
        /// <summary>
        /// 查询指定条件下的CDL信令跟踪数据。
        /// </summary>
        MDataTable Query(int cityId, string orderbySql, CdlQueryColumns columns, CdlQueryCondition condition);
        /// <summary>
        /// 查询指定条件下的CDL信令跟踪数据，排序。
        /// 其中查询结果的列除了包含columns中的列外，还包含oidTableName中的OID列。
        /// </summary>
        /// <param name="oidTableName">OID表名</param>
        /// <param name="joinOnField">连接OID表的字段名，如“CALL_REF_HI”</param>
        MDataTable Query(int cityId, string orderbySql, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField);
        /// <summary>
        /// 查询指定条件下的CDL信令跟踪数据，和上一个不同，此方法可以指定连接IRAT表的字段（根据时间网络
        /// </summary>
        MDataTable Query(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField, string joinOnCounterId);
       
        /// <summary>
        /// 经验库专用查询接口
        /// </summary>
        /// <param name="cityId">当前地区</param>
        /// <param name="columns">查询条件</param>
        /// <param name="condition">查询条件</param>
        /// <param name="oidTableName">网元OID表名</param>
        /// <param name="joinOnField">网元JOIN关键字</param>
        /// <param name="vipUserImsis">经验库用户列表，仅做用于与经验库中查询</param>
        MDataTable VipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField, ICollection<string> vipUserImsis);

        /// <summary>
        /// 经验库专用查询接口
        /// </summary>
        /// <param name="cityId">当前地区</param>
        /// <param name="columns">查询条件</param>
        /// <param name="condition">查询条件</param>
        /// <param name="vipUserImsis">经验库用户列表，仅做用于与经验库中查询</param>
        MDataTable VipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, ICollection<string> vipUserImsis);

        /// <summary>
        /// CDL的VIP用户查询专用接口，用于提供相关删选条件，识别当前用户是否需要进行也查询
        /// </summary>
        MDataTable VipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField);

        /// <summary>
        /// CDL的VIP用户查询专用接口，用于提供相关删选条件，识别当前用户是否需要进行也查询
        /// </summary>

        MDataTable VipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition);
         #endregion


        #region Specified query method for user detail analysis purpose.
        /// <summary>
        /// 查询呼叫用户数据详细分析所要求的CDL信令跟踪数据。
        /// CDL信令跟踪表的增加主叫和被叫两个字段，组成一次通话的所有CDL记录
        /// </summary>
        /// <param name="vendorId">厂商ID</param>
        /// <param name="versionId">版本ID</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="selectedCounters">用户选择的CDL信令跟踪数据包含的计数器或列</param>
        MDataTable QueryForCallingUser(int cityId, int vendorId, int versionId, ServiceTypes serviceType, ICollection<string> selectedCounters, AlysTime alysTime, ICollection<string> userNumbers, CdlQueryFilter[] filters);

        /// <summary>
        /// 按条件查询CDL信令跟踪数据(专用方法一）。
        /// 完全支持ICdlQuery接口的所有功能。
        /// </summary>
        /// <param name="vendorId">厂商ID</param>
        /// <param name="versionId">版本ID</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="selectedCounters">用户选择的CDL信令跟踪数据包含的计数器ID</param>
        /// <param name="condition">查询条件</param>
        /// <returns>CDL信令跟踪数据表</returns>
        [Obsolete("any usage?")]
        MDataTable Query(int vendorId, int versionId, ServiceTypes serviceType, string[] selectedCounters, CdlQueryCondition condition);
        /// <summary>
        /// 按条件查询CDL信令跟踪数据(专用方法二）。
        /// 为满足综合用户数据分析专门的方法。
        /// </summary>
        /// <param name="vendorId">厂商ID</param>
        /// <param name="versionId">版本ID</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="selectedCounters">用户选择的CDL信令跟踪数据包含的计数器ID</param>
        [Obsolete("any usage?")]
        MDataTable Query(int vendorId, int versionId, ServiceTypes serviceType, string[] selectedCounters, AlysTime alysTime, CdlQueryFilter[] filters);

        /// <summary>
        /// Progressive form of the dedicated vendor/version/counter query. Like the cityId/columns
        /// QueryProgressive overload, it returns an int rather than an MDataTable, so this call
        /// does not hand back the rows.
        /// </summary>
        int QueryProgressive(int cityId, int vendorId, int versionId, ServiceTypes serviceType, string[] selectedCounters, AlysTime alysTime, CdlQueryFilter[] filters);

        /// <summary>
        /// 按条件查询CDL信令跟踪数据(专用方法六）。
        /// 为CFC数据提供查询。
        /// </summary>
        /// <param name="cityId">城市ID</param>
        /// <param name="vendorId">厂商ID</param>
        /// <param name="versionId">版本ID</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="neElements">网元OID列表</param>
        /// <param name="cfcValues">CFC有效值列表</param>
        MDataTable Query(int cityId, int vendorId, int versionId, ServiceTypes serviceType, object[] neElements, AlysTime alysTime, BusinessTypes businessType, int? carrFreq, EntryTypes entryType, int[] cfcValues);

        /// <summary>
        /// 按条件查询CDL信令跟踪数据(专用方法六的升级版）。
        /// 为CFC数据提供查询。
        /// </summary>
        /// <param name="cityId">城市ID</param>
        /// <param name="vendorId">厂商ID</param>
        /// <param name="versionId">版本ID</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="neElements">网元OID列表</param>
        /// <param name="businessType" type="数组">多个业务类型</param>
        /// <param name="cfcValues">CFC有效值列表</param>
        MDataTable Query(int cityId, int vendorId, int versionId, ServiceTypes serviceType, object[] neElements, AlysTime alysTime, BusinessTypes[] businessType, int? carrFreq, EntryTypes entryType, int[] cfcValues);

        /// <summary>
        /// 按条件查询CDL信令跟踪数据(专用方法六的升级版）。
        /// 为CFC数据提供查询。
        /// </summary>
        /// <param name="cityId">城市ID</param>
        /// <param name="vendorId">厂商ID</param>
        /// <param name="versionId">版本ID</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="neElements">网元OID列表</param>
        /// <param name="cfcValues">CFC有效值列表</param>
        MDataTable Query(int cityId, int vendorId, int versionId, ServiceTypes serviceType, object[] neElements, AlysTime alysTime, int? carrFreq, EntryTypes entryType, int[] cfcValues);



        /// <summary>
        /// 按条件查询CDL信令跟踪数据(专用方法七）。
        /// 过虑数据查询。
        /// </summary>
        /// <param name="cityId">城市ID</param>
        /// <param name="vendorId">厂商ID</param>
        /// <param name="versionId">版本ID</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="selectedCounters">选定的counterID列表</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="filters">过虑条件</param>
        MDataTable Query(int cityId, int vendorId, int versionId, ServiceTypes serviceType, string[] selectedCounters, DateTime startTime, CdlQueryFilter[] filters);
        #endregion

        #region Setup Query Method

        /// <summary>
        /// 设置查询接口和条件
        /// </summary>
        void SetupQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition);

        /// <summary>
        /// 设置查询接口和条件
        /// </summary>
        void SetupQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField);
        /// <summary>
        /// 设置查询结果相关参数。
        /// </summary>
        void SetupQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField, string joinOnCounterId);
        /// <summary>
        /// 设置经验库查询结果相关参数
        /// </summary>
        /// <param name="cityId">当前地区</param>
        /// <param name="columns">查询条件</param>
        /// <param name="condition">查询条件</param>
        /// <param name="vipUserImsis">经验库用户列表，仅做用于与经验库中查询</param>
        void SetupVipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, ICollection<string> vipUserImsis);

        /// <summary>
        /// 设置经验库查询结果相关参数
        /// </summary>
        void SetupVipQuery(int cityId, CdlQueryColumns columns, CdlQueryCondition condition, string oidTableName, string joinOnField, ICollection<string> vipUserImsis);
        #endregion

        /// <summary>
        /// Settable by callers. The parameterless QueryFor... methods below take no table or
        /// condition arguments, so they rely on state prepared beforehand.
        /// </summary>
        string TempTableName { get; set; }

        /// <summary>
        /// Takes no columns or condition. Call SetupQuery or SetupVipQuery first so there is a
        /// prepared query for this to run. Returns the whole result as one MDataTable.
        /// </summary>
        MDataTable QueryForMDataTable();

        /// <summary>
        /// Runs the same prepared query, but returns an IRecordEnumerator instead of building a
        /// table. Given the large CDL volume noted on this interface, this is the form to use when
        /// a full MDataTable would be too big.
        /// </summary>
        IRecordEnumerator QueryForRecordEnumerator();

        /// <summary>
        /// Prepared-query variant that returns an int, not the rows, matching the QueryProgressive
        /// overloads. A Setup call is still needed first.
        /// </summary>
        int QueryWithPartialResult();
    }

}
