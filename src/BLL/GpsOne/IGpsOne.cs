/*
 * Declares the GPS One query contract, which covers field lists, saved query templates and data
 * queries, each keyed by an int gpsOneDataType. Templates are built from two string arrays of
 * field names, and the last used template for each data type can be read back and set. The data
 * query takes its fields as a string array but its filter fields as one string.
 */
using System.Collections.Generic;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.GpsOne
{
    public interface IGpsOneQuery
    {

        List<BaseObject> GetGpsOneFields(int gpsOneDataType);//选择数据
        List<BaseObject> GetGpsOneFieldsType(int gpsOneDataType);//选择数据

        /// <summary>
        /// UpdateTemplate takes the same pair of name arrays plus the template id.
        /// </summary>
        ActionResult CreateTemplate(int gpsOneDataType, string templateName, string[] fieldNames, string[] fieltfieldNames);//创建查询模板
        ActionResult UpdateTemplate(int gpsOneDataType, int templateId, string templateName, string[] fieldNames, string[] fieltfieldNames); // 修改查询模板
        ActionResult DeleteTemplate(int gpsOneDataType, int templateId);//模板删除  

        //选择模板
        BaseObject GetLastTemplate(int gpsOneDataType);
        void SetLastTemplate(int gpsOneDataType, int templateId);
        List<BaseObject> GetTemplates(int gpsOneDataType);
        BaseObject GetTemplate(int gpsOneDataType, int templateId);

        //获取当前模板参数集
        List<BaseObject> GetTemplateFields(int gpsOneDataType, int templateId);//选择指定模板的指标集合
        List<BaseObject> GetTemplateFilterFields(int gpsOneDataType, int templateId);

        //gps one数据分析
        MDataTable GetGpsOneData(int[] cityIds, AlysTime alysTime, int gpsOneDataType, string[] fieldNames, string filterFieldNames);
        
        //获取pdata,mip,sip计数数据
        MDataTable GetGpsOneStatResult(int[] cityIds, AlysTime alysTime);

    }
  
}
