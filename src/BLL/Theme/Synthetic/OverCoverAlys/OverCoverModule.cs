/*
 * Runs the network-wide over-coverage check as a synthetic analysis module. DoExecute takes the
 * typed over-coverage config and the context's object filter and time, and hands them with the
 * progress listener to the data-layer OverCoverAlys query. It wraps the returned table in a
 * DataSetResultUnit. A non-empty result gets captions, a table name and a SECTOR OID column
 * descriptor, and is described as having over-covered cells. Otherwise an empty DataSet is
 * returned with the opposite description.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.Theme.OverCoverAlys;
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.OverCoverAlys
{
    /// <summary>
    /// 过覆盖分析
    /// </summary>
    [ServiceImplementation(new Type[] { typeof(IModule) }, Name = ModuleKey)]
    public class OverCoverModule : AbstractModule<AnalysisContext>, IModule
    {
        /// <summary>
        /// 过覆盖分析的匿名名称
        /// </summary>
        public const string ModuleKey = "OverCoverAlys";
        /// <summary>
        /// 过覆盖分析的显示名称
        /// </summary>
        public const string DisplayName = "全网过覆盖分析";
        /// <summary>
        /// 结果集的显示名称
        /// </summary>
        public const string DisplayRstName = "过覆盖分析";
        /// <summary>
        /// 过覆盖分析的分组名称
        /// </summary>
        public const string GroupName = "覆盖分析";
        /// <summary>
        /// 过覆盖分析的描述信息
        /// </summary>
        public const string Description = "检查指定网元是否存在过覆盖小区。";
        /// <summary>
        /// 过覆盖分析模块的图标
        /// </summary>
        public const System.Drawing.Image Icon = null;
        /// <summary>
        /// 返回统计分析的结果类型
        /// </summary>
        public static string[] ResultCategories = new string[] { "继续" };

        /// <summary>
        /// 分析模块的信息
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, Icon, ResultCategories);

        /// <summary>
        /// 构造OverCoverModule
        /// </summary>
        /// <param name="results">上级模块的结果集</param>
        public OverCoverModule(IResultsCollection results)
            : base(ModuleInfo, results)
        {
        }

        /// <summary>
        /// 具体执行过覆盖分析
        /// </summary>
        /// <returns>过覆盖分析结果</returns>
        public override ResultUnit DoExecute()
        {
            MDataTable dtOverCoverResult = null;
            // The cast requires the module's Config to be an OverCoverConfig, and any other config
            // type throws InvalidCastException.
            OverCoverConfig config = (OverCoverConfig)Config;
            // The full name is needed because inside this namespace the bare name OverCoverAlys
            // resolves to the namespace itself.
            var work=new RNOP.UIDS.CDMA.DAL.Theme.OverCoverAlys.OverCoverAlys(Context.ObjectFilter,Context.AnalysisTime,config);
            // Passing the listener on makes the query's progress reports reach the same job as
            // this module's.
            work.JobProgressListener = this.JobProgressListener;
            //执行过覆盖查询
            dtOverCoverResult = work.QueryOverCover();
            DataSetResultUnit dataSetResultUnit;
            //查询结果不为空
            if (dtOverCoverResult != null && dtOverCoverResult.Rows.Count > 0)
            {
                Dictionary<string, IList<ColumnDescriptor>> dsColumnDescriptor = new Dictionary<string, IList<ColumnDescriptor>>();
                dsColumnDescriptor.Add(DisplayRstName, new List<ColumnDescriptor>());
                //添加SectorOid表起
                dsColumnDescriptor[DisplayRstName].Add(new ColumnDescriptor("SectorOID", ColumnDescriptor.ColumnValueCategories.NeOid, "SECTOR"));
                dataSetResultUnit = new DataSetResultUnit(ModuleInfo, 1, new DataSet(), null, dsColumnDescriptor);
                //设置显示列标题
                dtOverCoverResult.Columns[0].Caption = "小区编号";
                dtOverCoverResult.Columns[1].Caption = "小区名称";
                dtOverCoverResult.Columns[2].Caption = "当前采样点";
                dtOverCoverResult.Columns[3].Caption = "采样点总数";
                dtOverCoverResult.Columns[4].Caption = "采样点比例%";
                dtOverCoverResult.Columns[5].Caption = "分析结果";
                // This gives the table the same name as its key in the column descriptor
                // dictionary.
                dtOverCoverResult.TableName = DisplayRstName;//设置表名
                dataSetResultUnit.Content.Tables.Add(dtOverCoverResult);
                dataSetResultUnit.ResultDescription = "存在过覆盖小区";
            }
            //如果结果为空，则没有过覆盖小区
            else
            {
                // This constructor is given no column descriptors.
                dataSetResultUnit = new DataSetResultUnit(ModuleInfo, 1, new DataSet());
                dataSetResultUnit.ResultDescription = "不存在过覆盖小区";
            }
            return dataSetResultUnit;
        }

        /// <summary>
        /// 从上下文中获取过覆盖分析的参数对象
        /// </summary>
        /// <returns></returns>
        private OverCoverConfig GetConfigObjectFromContext()
        {
            OverCoverConfig config = new OverCoverConfig();
            config.OverCoverEcIo = float.Parse(Config.Get("OverCoverEcIoThreshold").ToString());
            config.OverCoverSpace = int.Parse(Config.Get("OverCoverSpaceThreshold").ToString());
            config.OverCoverPercent = float.Parse(Config.Get("OverCoverPercentThreshold").ToString());
            return config;
        }
    }
}
