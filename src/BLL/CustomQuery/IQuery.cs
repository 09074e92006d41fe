using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share.CustomQuery;
using RNOP.UIDS.BLL.Share.Utils;

namespace RNOP.UIDS.CDMA.BLL.CustomQuery
{
    /// <summary>
    /// Service contract for CDMA custom queries and the anomaly-statistics templates. GetData
    /// filters cached query results by time, area and extra result fields, and reads the
    /// configuration from configTablename. The template methods add, delete and update by template
    /// id and report success as a bool.
    /// </summary>
    public interface IQuery
    {
        /// <summary>
        /// 对CDMA自定义查询结果缓存进行条件过滤
        /// </summary>
        /// <param name="strShowColumns">字段</param>
        /// <param name="timeStamp">时间</param>
        /// <param name="alysTime">自定义时间</param>
        /// <param name="objFilter">区域条件</param>
        /// <param name="resultFields">更多条件列表</param>
        /// <returns></returns>
        MDataTable GetData(string strShowColumns, DateTime timeStamp, AlysTime alysTime, ObjFilter objFilter, IList<ResultField> resultFields, string configTablename);
        /// <summary>
        /// 异常统计--支持级别下拉框
        /// </summary>
        /// <returns></returns>
        IList<ModCommCfgData> GetSupportLevel();
        /// <summary>
        /// 异常统计--分析模板下拉框
        /// </summary>
        /// <param name="vendor_id"></param>
        /// <param name="version_id"></param>
        /// <param name="templete_theme"></param>
        /// <returns></returns>
        IList<CustomQueryTemplate> GetQueryTemplate(int vendor_id, int version_id, string templete_theme, string Level_ID);
        /// <summary>
        /// 添加模板
        /// </summary>
        /// <param name="customQueryTemplate"></param>
        /// <returns></returns>
        bool AddQueryTemplate(CustomQueryTemplate customQueryTemplate);
        /// <summary>
        /// 删除模板
        /// </summary>
        /// <param name="template_id"></param>
        /// <returns></returns>
        bool DeleteQueryTemplate(int template_id);
        /// <summary>
        /// 更新模板
        /// </summary>
        /// <param name="customQueryTemplate"></param>
        /// <returns></returns>
        bool UpdateQueryTemplate(CustomQueryTemplate customQueryTemplate);

    }
}
