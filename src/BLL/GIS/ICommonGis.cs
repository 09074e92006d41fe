using System;
using System.Collections.Generic;
using System.Data;

using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.GISKpi;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.GIS
{
    /// <summary>
    /// 统一GroupLevel枚举，定义能够取得的精度级别
    /// </summary>
    public enum GroupLevel
    {
        /// <summary>
        /// Passed as the groupLevel argument of the INetCoveringAnalysis calculations, next to
        /// gridWidth.
        /// </summary>
        Sector,
        Grid,
        /// <summary>
        /// Members take implicit values in declaration order. Inserting a level before None shifts
        /// None's underlying value, which breaks any stored or cast ints.
        /// </summary>
        None
    };

    /// <summary>
    /// 分组的计算条件GroupOperator枚举
    /// </summary>
    public enum GroupOperator
    {
        /// <summary>
        /// Implicit values run from 0 to 4 in declaration order. Adding a member in the middle
        /// renumbers every member after it.
        /// </summary>
        LessThan,     //小于
        LessThanAndEqual,    //小于等于
        LargerThan,   //大于
        LargerThanAndEqual,  //大于等于
        /// <summary>
        /// Means no comparison is applied.
        /// </summary>
        None
    }

    /// <summary>
    /// 常用指标公共GIS中涉及的接口。
    /// </summary>
    public interface ICommonGis
    {
        
        /// <summary>
        /// 获取网元上一级性能统计数据。
        /// 上一级:扇区->基站,单元->网元。
        /// </summary>
        /// <param name="cellOid">OID数组</param>
        /// <param name="alysTime">时间</param>
        /// <returns>根据指定时间取得的上级网元统计数据</returns>
        MDataTable GetPerfStatData(string[] cellOid, string[] counterID, int[] computeModeID, AlysTime alysTime); 

        /// <summary>
        /// 获取覆盖图上需要绘制的数据。
        /// </summary>
        DataSet GetMapData(List<int> cityIDs, bool isVerge, bool isNeCurTable, DateTime dateStamp);

        /// <summary>
        /// Same parameters as GetMapData, and like it returns a DataSet rather than the MDataTable
        /// most members here use.
        /// </summary>
        DataSet GetMapDataNew(List<int> cityIDs, bool isVerge, bool isNeCurTable, DateTime dateStamp);
        /// <summary>
        /// 获取位置信息(不包括时钟和机架)
        /// </summary>
        /// <param name="cityID">地区ID</param>
        /// <param name="dateStamp">数据日期</param>
        /// <returns>直放站位置信息</returns>
        MDataTable GetRepeaterMapData(int cityID, DateTime dateStamp);

        /// <summary>
        /// Overload that adds the isNeCurTable flag, which the GetMapData methods also take.
        /// </summary>
        MDataTable GetRepeaterMapData(int cityID, bool isNeCurTable, DateTime dateStamp);

        /// <summary>
        /// Same parameters as the overload above, exposed as a separate New entry point.
        /// </summary>
        MDataTable GetRepeaterMapDataNew(int cityID, bool isNeCurTable, DateTime dateStamp);

        /// <summary>
        /// 获取资源使用数据。
        /// </summary>
        /// <param name="cellOid">小区列表</param>
        /// <param name="btsOid">基站列表</param>
        /// <param name="statDate">统计日期</param>
        MDataTable GetResStatData(string[] cellOid, string[] btsOid, DateTime statDate);
        /// <summary>
        /// 获取室分位置信息
        /// </summary>
        /// <param name="cityID">地区ID</param>
        /// <param name="dateStamp">数据日期</param>
        /// <returns>WLAN位置信息</returns>
        MDataTable GetWlanMapDataNew(int cityID, bool isNeCurTable, DateTime dateStamp);

        /// <summary>
        /// 获取室分位置信息
        /// </summary>
        /// <param name="cityID">地区ID</param>
        /// <param name="dateStamp">数据日期</param>
        /// <returns>DAS位置信息</returns>
        MDataTable GetIndoorMapData(int cityID, DateTime dateStamp);

        /// <summary>
        /// Overload that adds the isNeCurTable flag, as with the repeater map methods.
        /// </summary>
        MDataTable GetIndoorMapData(int cityID, bool isNeCurTable, DateTime dateStamp);

        /// <summary>
        /// Same parameters as the overload above, exposed as a separate New entry point.
        /// </summary>
        MDataTable GetIndoorMapDataNew(int cityID, bool isNeCurTable, DateTime dateStamp);

        #region  come from MapThemeBLL
        /// <summary>
        /// 查询主题变量表。
        /// </summary>
        /// <returns>GIS主题参数表</returns>
        MDataTable GetGisThemePara();
        
        /// <summary>
        /// 获取主题服务所有网元的指定参数的参数值。
        /// </summary>
        /// <param name="objFilter">对象过滤器</param>
        /// <param name="themeParaID">主题参数ID</param>
        /// <param name="dateStamp">日期</param>
        /// <returns>网元的指定参数的参数值表</returns>
        MDataTable GetThemeParaData(ObjFilter objFilter, int themeParaID, DateTime dateStamp);

        /// <summary>
        /// Unlike the overload above, the theme parameter ID is a string rather than an int, and a
        /// nullable carrier frequency is added. Callers holding an int ID must convert it.
        /// </summary>
        MDataTable GetThemeParaData(ObjFilter objFilter, int? carrFreq, string themeParaID, DateTime dateStamp);


        /// <summary>
        /// 根据OID和级别获取基础数据。
        /// </summary>
        /// <param name="oid">OID</param>
        /// <param name="levelID">级别ID</param>
        /// <param name="dateStamp">日期</param>
        /// <returns>基础参数数据</returns>
        MDataTable GetNeBaseData(string oid, string levelID, DateTime dateStamp);

        /// <summary>
        /// Adds the isTrans flag, which the three-argument overload does not take.
        /// </summary>
        MDataTable GetNeBaseData(string oid, string levelID, DateTime dateStamp,bool isTrans);

        /// <summary>
        /// Selects by level and a list of city IDs rather than by a single OID.
        /// </summary>
        MDataTable GetNeBaseData(string levelID, List<int> cityIDs, DateTime dateStamp, bool isTrans);

        /// <summary>
        /// 获取网元上一级参数统计数据。
        /// 上一级:扇区->基站,单元->网元。
        /// </summary>
        /// <param name="cellOid">OID数组</param>
        /// <param name="dateStamp">日期</param>
        /// <returns>根据指定时间取得的上级网元参数统计数据</returns>
        MDataTable GetNeParaData(string cellOid, DateTime dateStamp);

        /// <summary>
        /// 获取网元上一级参数统计数据。
        /// 上一级:扇区->基站,单元->网元。
        /// </summary>
        /// <param name="cellOid">OID</param>
        /// <param name="dateStamp">日期</param>
        /// <returns>根据指定时间取得的上级网元参数统计数据</returns>
        MDataTable GetNeParaDataDO(string cellOid, DateTime dateStamp);

        /// <summary>
        /// 获取网元上一级性能统计数据。
        /// 上一级:扇区->基站,单元->网元。
        /// </summary>
        /// <param name="cellOid">OID数组</param>
        /// <param name="dateStamp">日期</param>
        /// <returns>根据指定时间取得的上级网元统计数据</returns>
        MDataTable GetNePerfData(string cellOid, DateTime dateStamp);
       
        /// <summary>
        /// 获取DO扇区状态
        /// </summary>
        /// <param name="cellOid">OID</param>
        /// <param name="dateStamp">日期</param>
        /// <returns>DO扇区状态</returns>
        MDataTable GetNePerfDataDO(string cellOid, DateTime dateStamp);

        /// <summary>
        /// 获取1X基站状态
        /// </summary>
        /// <param name="btsOid">OID</param>
        /// <param name="dateStamp">日期</param>
        /// <returns>1X基站状态</returns>
        MDataTable GetBtsPerfData1X(string btsOid, DateTime dateStamp);
        /// <summary>
        /// 获取DO基站状态
        /// </summary>
        /// <param name="btsOid">OID</param>
        /// <param name="dateStamp">日期</param>
        /// <returns>DO基站状态</returns>
        MDataTable GetBtsPerfDataDO(string btsOid, DateTime dateStamp);

        /// <summary>
        /// 根据OID获取当前基站的相应的告警
        /// </summary>
        /// <param name="cellOid">小区或基站OID</param>
        /// <param name="alysTime">告警统计的开始时间和结束时间</param>
        /// <returns>当前告警信息</returns>
        MDataTable GetNeAlarmData(string cellOid, AlysTime alysTime);

        /// <summary>
        /// 根据OID和告警级别获取当前基站的相应的告警
        /// </summary>
        /// <param name="cellOid">小区或基站OID</param>
        /// <param name="alysTime">告警统计的开始时间和结束时间</param>
        /// <param name="level">告警级别</param>
        /// <returns>当前告警信息</returns>
        MDataTable GetNeAlarmData(string cellOid, AlysTime alysTime, string level);
        /// <summary>
        /// 获取直放站配置信息
        /// </summary>
        /// <param name="oid">OID数组</param>
        /// <param name="dateStamp">时间</param>
        /// <returns>直放站配置信息</returns>
        MDataTable GetRepeaterConfig(string oid, DateTime dateStamp);
        /// <summary>
        /// 获取RRU基础数据
        /// </summary>
        /// <param name="oid">RRU基础数据</param>
        /// <param name="dateStamp">时间</param>
        /// <returns>RRU基础数据信息</returns>
        MDataTable GetRRUBaseData(string oid, DateTime dateStamp);

        /// <summary>
        /// 获取室分数据信息
        /// </summary>
        /// <param name="oid">OID数组</param>
        /// <param name="dateStamp">时间</param>
        /// <returns>室分数据信息</returns>
        MDataTable GetIndoorBaseData(string oid, DateTime dateStamp);

        /// <summary>
        /// 获取主题参数的分段值
        /// </summary>
        /// <param name="cityID">地区ID</param>
        /// <param name="counterID">主题参数ID</param>
        /// <param name="rangeNum">分段数值</param>
        /// <param name="alysTime">时间连续统计信息的开始时间和结束时间</param>
        /// <returns>主题参数的切分值表</returns>
        MDataTable GetCounterRangeValue(int cityID, string counterID, int rangeNum, AlysTime alysTime);

        /// <summary>
        /// 根据指标模板ID获取模板记录。
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <returns>模板信息列表</returns>
        MDataTable GetSKpiTemplate(string userID);

        /// <summary>
        /// 根据指标模板ID获取模板记录。
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <returns>模板信息列表</returns>
        MDataTable GetMKpiTemplate(string userID);

        /// <summary>
        /// 根据指标模板ID获取指标分级信息。
        /// </summary>
        /// <param name="templateID">指标模板ID</param>
        /// <returns>指标/参数分级信息表</returns>
        MDataTable GetSKpiTempRange(int templateID);

        /// <summary>
        /// 根据指标模板ID获取指标分级信息。
        /// </summary>
        /// <param name="templateID">指标模板ID</param>
        /// <returns>指标/参数分级信息表</returns>
        MDataTable GetMKpiTempRange(int templateID);

        /// <summary>
        /// 保存单指标模板信息。
        /// </summary>
        /// <param name="skpiTemplate">单指标模板对象</param>
        /// <param name="skpiTempRange">单指标模板与分段对应关系</param>
        /// <returns>操作成功后返回True</returns>
        ActionResult AddSKpiTemplate(SKpiTemplate skpiTemplate, SKpiTempRange[] skpiTempRange);

        /// <summary>
        /// 保存多指标模板信息。
        /// </summary>
        /// <param name="mkpiTemplate">多指标模板对象</param>
        /// <param name="mkpiTempRange">多指标模板与分段对应关系</param>
        /// <returns>操作成功后返回True</returns>
        ActionResult AddMKpiTemplate(MKpiTemplate mkpiTemplate, MKpiTempRange[] mkpiTempRange);

        /// <summary>
        /// 修改单指标模板信息。
        /// </summary>
        /// <param name="skpiTemplate">单指标模板对象</param>
        /// <param name="skpiTempRange">单指标模板与分段对应关系</param>
        /// <returns>操作成功后返回True</returns>
        ActionResult UpdateSKpiTemplate(SKpiTemplate skpiTemplate, SKpiTempRange[] skpiTempRange);

        /// <summary>
        /// 修改多指标模板信息。
        /// </summary>
        /// <param name="mkpiTemplate">多指标模板对象</param>
        /// <param name="mkpiTempRange">多指标模板与分段对应关系</param>
        /// <returns>操作成功后返回True</returns>
        ActionResult UpdateMKpiTemplate(MKpiTemplate mkpiTemplate, MKpiTempRange[] mkpiTempRange);

        /// <summary>
        /// 删除模板及模板下所有分段。
        /// </summary>
        /// <param name="templateID">指标模板ID</param>
        /// <returns>操作成功后返回True</returns>
        ActionResult DeleteKpiTemplate(int templateID);

        /// <summary>
        /// 获取单指标分级数据。
        /// </summary>
        /// <param name="objFilter">过虑条件</param>
        /// <param name="counterID">counterID</param>
        /// <param name="alysTime">时间</param>
        /// <param name="levelID">网元级别</param>
        /// <returns>分级信息</returns>
        MDataTable GetSKpiRange(ObjFilter objFilter, string counterID, AlysTime alysTime, string levelID);

        /// <summary>
        /// 获取单指标分级数据。
        /// </summary>
        /// <param name="mDataTable">包含网元参数及性能数据的MDataTable</param>
        /// <param name="kpiRange">Kpirange对象</param>
        /// <returns>参数性能分级结果</returns>
        MDataTable GetSKpiRangeData(MDataTable mDataTable, KpiRange[] kpiRange);

        /// <summary>
        /// 获取单指标分级数据。
        /// </summary>
        /// <param name="objFilter">过虑条件</param>
        /// <param name="counterID">counterID</param>
        /// <param name="kpiRange">分段数组，包含上下限</param>
        /// <param name="alysTime">时间选项</param>
        /// <returns>分级信息</returns>
        MDataTable GetSKpiRangeData(ObjFilter objFilter, string counterID, KpiRange[] kpiRange, AlysTime alysTime);

        /// <summary>
        /// 获取多指标分级数据。
        /// </summary>
        /// <param name="objFilter">过虑条件</param>
        /// <param name="mKpiRange">分段数组，包含上下限</param>
        /// <param name="alysTime">时间选项</param>
        /// <returns>分级信息</returns>
        MDataTable GetMKpiRangeData(ObjFilter objFilter, MKpiRange[] mKpiRange, AlysTime alysTime);

        /// <summary>
        /// 删除指定条件下的网元基础信息。
        /// </summary>
        /// <param name="oid">网元ID数组</param>
        /// <param name="levelID">网元级别</param>
        /// <param name="dateStamp">日期</param>
        /// <returns>操作成功后返回True</returns>
        ActionResult DeleteNeBaseData(string oid, string levelID, DateTime dateStamp);

        /// <summary>
        /// 编辑指定条件下的网元基础信息。
        /// </summary>
        /// <param name="oid">网元OID</param>
        /// <param name="levelID">网元级别</param>
        /// <param name="dateStamp">日期</param>
        /// <returns>操作成功后返回True</returns>
        ActionResult UpdateNeBaseData(string oid, string levelID, DateTime dateStamp, string updateContent);
        #endregion

        /// <summary>
        /// Takes a plain DataTable plus two field names as strings, and returns an MDataTable.
        /// </summary>
        MDataTable ThemeTableFormat(DataTable table, string fieldKey, string fieldValue);
        /// <summary>
        /// 查询告警信息，大量OID时会通过小区OID直接查询告警并设置预期。
        /// （覆盖图分配方式调整）
        /// </summary>
        /// <param name="cityId">地区ID</param>
        /// <param name="alysTime">时间</param>
        /// <param name="alarmQryType">查询类型</param>
        /// <param name="oids">OID数组</param>
        /// <param name="alarmCode">告警授权码</param>
        /// <param name="isType">告警类型</param>
        /// <param name="isCategories">告警分类</param>
        /// <param name="isSeverity">告警级别</param>
        /// <param name="codes">告警编码数组</param>
        /// <returns>当前告警信息</returns>
        MDataTable GetAlarmData(int cityId, AlysTime alysTime, int alarmQryType, string[] oids, string alarmCode, int[] isType, int[] isCategories, int[] isSeverity, List<string> codes);

        /// <summary>
        /// 获取单频点参数分级数据。（参数分级表DB支撑）
        /// </summary>
        /// <param name="objFilter">过虑条件</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="mKpiRange">分段数组，包含上下限</param>
        /// <param name="alysTime">时间</param>
        /// <returns>分级信息</returns>
        MDataTable GetMParaRangeData(ObjFilter objFilter, int? carrFreq, MKpiRange[] mKpiRange, DateTime alysTime);

        /// <summary>
        /// 获取多指标分级数据。
        /// </summary>
        /// <param name="objFilter">过虑条件</param>
        /// <param name="counterIDs">counterID</param>
        /// <param name="alysTime">时间</param>
        /// <param name="levelId">网元级别</param>
        /// <returns>分级信息</returns>
        MDataTable GetMKpiRange(ObjFilter objFilter, string[] counterIDs, AlysTime alysTime, string levelId);
    } //interface ICommonGis
}
