using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.ParaMgr
{
    /// <summary>
    /// Parameter query component. Unlike the monitor and hotspot components, it does not derive
    /// from IWorkComponent. Vendor and version ids are strings in some members and ints in others,
    /// so match each overload's types.
    /// </summary>
    public interface IParaQuery
    {
        /// <summary>
        /// This returns an array, while the level, group and field lookups return lists.
        /// </summary>
        BaseObject[] GetSupportOperator();

        /// <summary>
        /// 根据条件查询配置结果
        /// </summary>
        /// <param name="equipQueryCondition">查询条件</param>
        /// <returns>查询结果</returns>
        MDataTable GetParaQueryResult(EquipFilter equipQueryCondition);

        /// <summary>
        /// 根据条件查询结果
        /// </summary>
        /// <param name="paraQueryCondition">查询条件</param>
        /// <returns>查询结果</returns>
        MDataTable GetParaQueryResult(ParaFilter paraQueryCondition);

        /// <summary>
        /// 根据厂家Id和版本Id，获取参数层级
        /// </summary>
        /// 
        /// <param name="vendor"></param>
        /// <param name="version"></param>
        /// 
        /// <returns></returns>
        List<BaseObject> GetParaLevels(string vendor, string version);

        /// <summary>
        /// 根据厂家Id, 版本Id和参数层级，获取参数分类
        /// </summary>
        /// 
        /// <param name="vendor">厂家Id</param>
        /// <param name="version">版本Id</param>
        /// <param name="typeLevel">参数层级Id</param>
        /// 
        /// <returns></returns>
        List<BaseObject> GetParaGroups(string vendor, string version, string typeLevel);


        /// <summary>
        /// 根据参数分类，获取参数属性定义
        /// </summary>
        /// <param name="groupID">参数分类</param>
        /// <returns>参数属性</returns>
        List<BaseObject> GetParaFields(string groupID);

        /// <summary>
        /// 获得参数统计分布结果
        /// </summary>
        /// <param name="cityID">城市ID</param>
        /// <param name="groupID">参数分类ID</param>
        /// <param name="paraID">参数ID</param>
        /// <param name="paraTime">参数时间点</param>
        /// <returns>统计分布结果</returns>
        MDataTable GetStatDistributeTable(int cityID,  string groupID, string paraID, string paraTime);
        /// <summary>
        /// This is marked obsolete with the error flag set, so any call to it fails to compile. The
        /// ObjFilter overload below takes a range in place of a district id.
        /// </summary>
        [Obsolete("",true)]
        MDataTable GetStatDistributeTable(int cityID, int districtID, string groupID, string paraID, string paraTime);
        /// <summary>
        /// 获取参数统计分类
        /// </summary>
        /// <param name="cityID">城市</param>
        /// <param name="objFilter">参数范围</param>
        /// <param name="groupID">分组Id</param>
        /// <param name="paraID">参数Id</param>
        /// <param name="paraTime">计算日期</param>
        /// <returns></returns>
        MDataTable GetStatDistributeTable(int cityID,ObjFilter objFilter, string groupID, string paraID, string paraTime);

        /// <summary>
        /// 根据参数厂家和版本，获得参数分组
        /// </summary>
        /// <param name="vendorID">参数厂家</param>
        /// <param name="versionID">参数版本</param>
        /// <param name="levelID">参数层次ID</param>
        /// <param name="groupMode">参数属性分组模式</param>
        /// <returns></returns>
        MDataTable GetParaGroups(int vendorID, int versionID, string levelID, int groupMode);
        /// <summary>
        /// 根据参数分组，获得参数属性集合
        /// </summary>
        /// <param name="vendorID">参数厂家</param>
        /// <param name="versionID">参数版本</param>
        /// <param name="groupID">参数分组</param>
        /// <param name="groupMode">参数属性分组模式</param>
        /// <returns></returns>
        List<BaseObject> GetParaFields(int vendorID, int versionID, string levelID,int groupID,int groupMode);
        /// <summary>
        /// 根据参数分组，获得参数属性集合，返回英文名称和参数ID,注意获得的是cur_code参数
        /// </summary>
        /// <param name="vendorID"></param>
        /// <param name="versionID"></param>
        /// <param name="levelID"></param>
        /// <param name="groupID"></param>
        /// <param name="groupMode"></param>
        /// <returns></returns>
        List<BaseObjectWithEnName> GetParaFieldsWithEnName(int vendorID, int versionID, string levelID, int groupID, int groupMode);
        /// <summary>
        /// 地市工作台组件:根据查询条件查询配置结果
        /// </summary>
        /// <param name="vendorID">参数厂家</param>
        /// <param name="versionID">参数版本</param>
        /// <param name="levelID">参数层次ID</param>
        /// <param name="groupMode">参数属性分组模式</param>
        /// <param name="equipQueryCondition">查询条件</param>
        /// <returns>查询结果</returns>
        MDataTable GetParaQueryResult(int vendorID, int versionID, string levelID, int groupMode, EquipFilter equipQueryCondition);
        /// <summary>
        /// 地市工作台组件:根据查询条件查询结果
        /// </summary>
        /// <param name="vendorID">参数厂家</param>
        /// <param name="versionID">参数版本</param>
        /// <param name="levelID">参数层次ID</param>
        /// <param name="groupMode">参数属性分组模式</param>
        /// <param name="paraQueryCondition">查询条件</param>
        /// <returns>查询结果</returns>
        MDataTable GetParaQueryResult(int vendorID, int versionID, string levelID, int groupMode, ParaFilter paraQueryCondition);
        /// <summary>
        /// 根据参数Id查询参数属性定义
        /// </summary>
        /// <param name="paraId">参数Id</param>
        /// <returns>参数属性定义</returns>
        PlatParaAttrDef GetParaAttrdef(string paraId);

        /// <summary>
        /// Vendor and version are ints here, while GetParaLevels and GetParaGroups take them as
        /// strings.
        /// </summary>
        PlatParaFormulaDef GetParaFormulaDef(string paraId,int vendor,int version);

        MDataTable GetParaQueryResult(string oid, string paraId, AlysTime alysTime);//获取一个参数一个范围的查询
        MDataTable GetParaQueryResult();//关联地市工作台四大模块

        MDataTable GetParaQueryResult(string[] oids, string[] paraIds, AlysTime alysTime);//获取多个参数多个范围的参数值查询
        
        //获取某个地市下的某个层面多表关联查询结果
        MDataTable GetParaQueryResultTable(ObjFilter objFilter, string levelId, DateTime beginDate, DateTime endDate, string[] paraIds);

        /// <summary>
        /// 省下各厂家参数
        /// </summary>
        /// <param name="provinceId">省Id</param>
        /// <param name="hashVendor"></param>
        void GetParaVendor(int provinceId,ref Dictionary<String,int> hashVendor);

        /// <summary>
        /// 根据厂家Id查询有此厂家参数数据的城市标示
        /// </summary>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="cityIdList">城市标示 </param>
        void GetCityByVendor(int vendorId, ref StringBuilder cityIdList);

        /// <summary>
        /// 查询多个城市对应的bsc数
        /// </summary>
        /// <param name="cityPara">城市列表</param>
        /// <returns></returns>
        MDataTable GetCityBscByCityList(string cityPara);

        /// <summary>
        /// 查询某厂家下面的1x或evdo参数
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="serviceType">1x为0,evdo为1</param>
        /// <returns></returns>
        MDataTable Get1XAndEvdoPara(string vendorId, string serviceType);
        /// <summary>
        /// This adds a version id to the two-argument form. serviceType uses the same codes, with
        /// 1x as 0 and evdo as 1.
        /// </summary>
        MDataTable Get1XAndEvdoPara(string vendorId, string versionId, string serviceType);

        /// <summary>
        /// 查询某厂家1x参数或evdo参数的父级
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        MDataTable GetParaParentName(string vendorId, string serviceType);
        /// <summary>
        /// Version-scoped form of the overload above, using the same serviceType codes.
        /// </summary>
        MDataTable GetParaParentName(string vendorId, string versionid, string serviceType);
        /// <summary>
        /// This returns the cities as a table. The int overload above instead returns them through
        /// a StringBuilder that the caller passes by ref.
        /// </summary>
        MDataTable GetCityByVendor(string vendorId);

        /// <summary>
        /// 得到要对比参数的集合
        /// </summary>
        /// <returns></returns>
        MDataTable GetParaShowTable();

        /// <summary>
        /// 检查参数sql
        /// </summary>
        /// <param name="sql">检查参数sql</param>
        /// <returns></returns>
        MDataTable GetParaVerificResult(string sql);

    }
}
