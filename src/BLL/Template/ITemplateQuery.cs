using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.Model;


namespace RNOP.UIDS.CDMA.BLL.Template
{
    /// <summary>
    /// 分析模板管理
    /// </summary>
    public interface ITemplateQuery
    {

        #region 属性
        /// <summary>
        /// 区域模板数据对象
        /// </summary>
        IAreaObject CurrentArea { get; set; }

        /// <summary>
        /// 计算 表达式数据对象
        /// </summary>
        IExpressions CurrentExpression { get; set; }

        /// <summary>
        /// 结果显示模板数据对象
        /// </summary>
        IResultObject CurrentResult { get; set; }

        /// <summary>
        /// 模板编号
        /// </summary>
        string TemplateID { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        string TemplateName { get; set; }

        /// <summary>
        /// 模板类型
        /// </summary>
        string TemplateType { get; set; }

        /// <summary>
        /// 模板发布状态
        /// </summary>
        string IsPublish { get; set; }

        /// <summary>
        /// 创建用户
        /// </summary>
        string CreateUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        string CreateDate { get; set; }

        /// <summary>
        /// 区域表达式模板编号
        /// </summary>
        string NeAreaTemplateID { get; set; }

        /// <summary>
        /// 导图表达式模板编号
        /// </summary>
        string GuideTemplateID { get; set; }

        /// <summary>
        /// 结果显示模板编号
        /// </summary>
        string ResultTemplateID { get; set; }

        /// <summary>
        /// 模板描述
        /// </summary>
        string Remark { get; set; }

        /// <summary>
        /// 分析名称
        /// </summary>
        string AnalysisType { get; set; }

        /// <summary>
        /// 是否是默认模板
        /// </summary>
        bool IsDefault { get; set; }

        /// <summary>
        /// 是否是编辑用户自建
        /// </summary>
        string NetFlag { get; set; }
        #endregion

        #region 模板
        /// <summary>
        /// 查询所有模板名称。
        /// </summary>
        /// <returns>模板名称集合</returns>
        List<ITemplateQuery> GetTemplates();
     
        /// <summary>
        /// 依据模板ID查询其各组成部分的模板编号，保存至current变量中。
        /// </summary>
        /// <param name="templateId">模板ID</param>
        /// <returns>模板查询接口实例</returns>
        ITemplateQuery GetTemplate(string templateId); 
        #endregion

        /// <summary>
        /// 查询所有分析类型。
        /// </summary>
        /// <returns>分析模型集合</returns>
        List<AnalysisModle> GetAnalysisModle();

        /// <summary>
        /// 根据指定的分析名称查询该分析模型。
        /// </summary>
        /// <param name="analysisName">指定的分析名称。</param>
        /// <returns>所指定的分析模型。</returns>
        AnalysisModle GetAnalysisModle(string analysisName);

        /// <summary>
        /// 提供给上层组件使用的通用TreeView初始化接口。包括：城市网元树、区县网元树、机房网元树、维护分界点网元树。
        /// </summary>
        /// <param name="treeType">
        /// 树类型，如城市网元树，区县网元树，机房网元树传递"Cityne"，"Countyne"，"Frameroom"。
        /// </param>
        /// <param name="cities">城市集合。</param>
        /// <returns></returns>
        DataTable GetDTTree(string treeType, IList<RNOP.UIDS.Model.Share.City> cities);

        #region 区域对象模板
        /// <summary>
        /// 获取全部网元范围模板数据集合
        /// </summary>
        /// <param name="analysisType">分析模型</param>
        /// <returns>区域模板数据集合</returns>
        List<IAreaObject> GetAreaObjects(BaseObject analysisType);

        /// <summary>
        /// 获取自建网元范围模板数据集合
        /// </summary>
        /// <param name="analysisType">分析模型</param>
        /// <returns>区域模板数据集合</returns>
        Dictionary<string, string> GetAreaList(BaseObject analysisType);

        /// <summary>
        /// 获取全部网元范围模板数据集合
        /// </summary>
        /// <param name="analysisType">分析模型</param>
        /// <returns>区域模板数据集合</returns>
        List<IAreaObject> GetAreaObjects(AnalysisModle analysisType);

        /// <summary>
        /// 单选取出网元范围模板数据集合
        /// </summary>
        /// <param name="id">网元范围模板编号</param>
        /// <returns>区域模板数据集合</returns>
        IAreaObject GetAreaObject(string id);

        #endregion

        #region 计算表达式模板
        /// <summary>
        /// 获取全部表达式模板数据集合
        /// </summary>
        /// <param name="analysisType">分析模型</param>
        /// <returns>性能表达式模板数据集合</returns>
        List<IExpressions> GetExpressions(BaseObject analysisType);

        /// <summary>
        /// 获取自建表达式模板数据集合
        /// </summary>
        /// <param name="analysisType">分析模型</param>
        /// <returns>性能表达式模板数据集合</returns>
        List<IExpressions> GetExpressions(AnalysisModle analysisType);

        /// <summary>
        /// 获取自建表达式模板数据集合
        /// </summary>
        /// <param name="analysisType">分析模型</param>
        /// <returns>获取自建表达式模板集合</returns>
        Dictionary<string, string> GetExpressionList(BaseObject analysisType);

        /// <summary>
        /// 单选取出表达式模板数据集合
        /// </summary>
        /// <param name="id">表达式模板编号</param>
        /// <returns>性能表达式模板数据集合</returns>
        IExpressions GetExpression(string id);
        #endregion

        #region 结果显示模板
        /// <summary>
        /// 获取全部结果显示数据集合
        /// </summary>
        /// <param name="analysisType">分析模型</param>
        /// <returns>结果显示模板数据集合</returns>
        List<IResultObject> GetResultObjects(BaseObject analysisType);

        /// <summary>
        /// 获取自建结果显示数据集合
        /// </summary>
        /// <param name="analysisType">分析模型</param>
        /// <returns>结果显示模板数据集合</returns>
        List<IResultObject> GetResultObjects(AnalysisModle analysisType);

        /// <summary>
        /// 获取自建结果显示数据集合
        /// </summary>
        /// <param name="analysisType">分析模型</param>
        /// <returns>获取自建结果显示数据集合</returns>
        Dictionary<string, string> GetResultList(BaseObject analysisType);

        /// <summary>
        /// 单选取出结果显示模板数据集合
        /// </summary>
        /// <param name="id">结果显示模板编号</param>
        /// <returns>结果显示模板数据集合</returns>
        IResultObject GetResultObject(string id);
        #endregion

        #region 分析结果参数定义

        /// <summary>
        /// 获得分析结果参数定义
        /// </summary>
        /// <param name="region">分析范围</param>
        /// <returns></returns>
        DataSet GetInitData(Region region);
        #endregion

        #region 公共方法
        /// <summary>
        /// 由名称检查模板是否可用
        /// </summary>
        /// <param name="name">模板名称</param>
        /// <param name="mdlType">模板类型</param>
        /// <returns>是否重名，true 不重名，false 有重名</returns>
        bool CheckName(string name, string mdlType);

        /// <summary>
        /// 样式参数颜色的设置
        /// </summary>
        /// <param name="fieldID">cfg_guide 表的 FIELD_ID</param>
        /// <param name="cellText">cfg_guide 表的 CELL_TEXT</param>
        /// <returns></returns>
        System.Drawing.Color GetCellColor(string fieldID, string cellText);


        /// <summary>
        /// 删除当前选中的模板信息。
        /// </summary>
        /// <returns>指示删除动作是否成功。</returns>
        bool DeleteMe();
        /// <summary>
        /// This returns only a bool, like DeleteMe above, so callers must check it. The three parts
        /// referenced by NeAreaTemplateID, GuideTemplateID and ResultTemplateID each have their own
        /// type with their own Save and DeleteMe.
        /// </summary>
        bool Save();
        #endregion

        #region 表达式分组模板
        /// <summary>
        /// 取得所有TOPN模板名
        /// </summary>
        /// <returns>模板集合信息</returns>
        List<BaseObject> GetTOPNTempList();

        /// <summary>
        /// TOPN查询功能，查询求值的同时进行排名
        /// </summary>
        /// <param name="tempId">表达式分组模板id</param>
        /// <param name="startDate">时间参数</param>
        /// <param name="endDate">时间参数</param>
        /// <param name="isQuestion">是否为问题小区，0为全部，1为问题小区，2非问题小区</param>
        /// <returns>返回查询结果</returns>
        MDataTable GetTOPNResult(int tempId, DateTime startDate, DateTime endDate, int isQuestion);
        /// <summary>
        /// Overload without a template id. isQuestion uses the same codes as above: 0 for all
        /// cells, 1 for problem cells, 2 for non-problem cells. It is a plain int, so other values
        /// still compile.
        /// </summary>
        MDataTable GetTOPNResult(DateTime startDate, DateTime endDate, int isQuestion);
        #endregion
    }
}
