using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.BLL.Share.CustomQuery;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.Model.Share.CustomQuery;

namespace RNOP.UIDS.CDMA.BLL.CustomQuery
{
    /// <summary>
    /// Custom query data plus template management. Templates are listed by vendor, version, theme
    /// and level, but deleted by template_id alone.
    /// </summary>
    public interface IQuery
    {
        /// <summary>
        /// Columns arrive twice, as the strShowColumns string and as the resultFields list.
        /// timeStamp is passed separately from the alysTime range.
        /// </summary>
        MDataTable GetData(string strShowColumns, DateTime timeStamp, AlysTime alysTime, ObjFilter objFilter, IList<ResultField> resultFields, string configTablename);
        /// <summary>
        /// 获取支持的网元级别
        /// </summary>
        /// <returns>支持的网元级别</returns>
        IList<ModCommCfgData> GetSupportLevel();
        /// <summary>
        /// 获取模版列表;
        /// </summary>
        /// <param name="vendor_id">厂商ID</param>
        /// <param name="version_id">网络制式</param>
        /// <param name="templete_theme">主题</param>
        /// <param name="Level_Id">网元级别</param>
        /// <returns>获取模版列表</returns>
        IList<CustomQueryTemplate> GetQueryTemplate(int vendor_id, int version_id, string templete_theme, string Level_Id);
        /// <summary>
        /// 保存查询模板
        /// </summary>
        /// <param name="customQueryTemplate">customQueryTemplate定制化查询对象</param>
        /// <returns>操作是否成功</returns> 
        bool AddQueryTemplate(CustomQueryTemplate customQueryTemplate);
        /// <summary>
        /// 删除查询模板
        /// </summary>
        /// <param name="template_id">查询模板ID</param>
        /// <returns>操作是否成功</returns> 
        bool DeleteQueryTemplate(int template_id);

        /// <summary>
        /// 查询模板
        /// </summary>
        /// <param name="customQueryTemplate">customQueryTemplate查询模板</param>
        /// <returns>操作是否成功</returns> 
        bool UpdateQueryTemplate(CustomQueryTemplate customQueryTemplate);
    }
}
