/*
 * Business-layer implementation of IQuery. Each method passes its arguments unchanged to the
 * static QueryQuery data-layer class and returns that result, except GetSupportLevel, which reads
 * platform parameter definitions. The class keeps no state and its calls are independent, so no
 * call order is required. GetData filters custom-query results by time, area and extra result
 * fields, and the template methods read, add, delete and update saved analysis templates for a
 * vendor, version, theme and level.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Collections;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.CustomQuery;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share.CustomQuery;
using RNOP.UIDS.BLL.Share.Utils;


namespace RNOP.UIDS.CDMA.BLL.CustomQuery
{
    [Framework.Attributes.ServiceImplementation]
    public class Query:IQuery
    {
        
        
        /// <summary>
        /// 对CDMA自定义查询结果缓存进行条件过滤
        /// </summary>
        /// <returns></returns>
        public MDataTable GetData(string strShowColumns, DateTime timeStamp, AlysTime alysTime, ObjFilter objFilter, IList<ResultField> resultFields, string configTablename)
        {
            return QueryQuery.GetData(strShowColumns, timeStamp, alysTime, objFilter, resultFields, configTablename);
        }

        /// <summary>
        /// 异常统计--支持级别下拉框
        /// </summary>
        /// <returns></returns>
        public IList<ModCommCfgData> GetSupportLevel()
        {
            // Support levels are the platform parameter definitions registered under the key
            // CustomQuery, returned as the list the lookup gives.
            IList<ModCommCfgData> modCommCfgDataList = ModCommCfgData.GetPlatParaAttrDefList("CustomQuery");
            return modCommCfgDataList;
        }
        /// <summary>
        /// 异常统计--分析模板下拉框
        /// </summary>
        /// <param name="vendor_id"></param>
        /// <param name="version_id"></param>
        /// <param name="templete_theme"></param>
        /// <returns></returns>
        public IList<CustomQueryTemplate> GetQueryTemplate(int vendor_id, int version_id, string templete_theme, string Level_ID)
        {
            return QueryQuery.GetQueryTemplate(vendor_id, version_id, templete_theme, Level_ID);
        }
        /// <summary>
        /// 添加异常统计模板
        /// </summary>
        /// <param name="customQueryTemplate"></param>
        /// <returns></returns>
        public bool AddQueryTemplate(CustomQueryTemplate customQueryTemplate)
        {
            return QueryQuery.AddQueryTemplate(customQueryTemplate);
        }
        /// <summary>
        /// 删除模板
        /// </summary>
        /// <param name="template_id"></param>
        /// <returns></returns>
        public bool DeleteQueryTemplate(int template_id)
        {
            return QueryQuery.DeleteQueryTemplate(template_id);
        }
        /// <summary>
        /// Replaces a saved template and returns the data layer's success flag unchanged.
        /// </summary>
        public bool UpdateQueryTemplate(CustomQueryTemplate customQueryTemplate)
        {
            return QueryQuery.UpdateQueryTemplate(customQueryTemplate);
        }
    }
}
