/*
 * Runs the network-wide weak-coverage check and turns its output into a grid result. DoExecute
 * casts the module's Config to WeakCoverConfig and hands it, with the context's object filter and
 * analysis time, to the WeakCoverAlys query object, which reports through this job's progress
 * listener. A table with rows gets captions on its first six columns, the result name as its table
 * name and a SectorOID descriptor. A null or empty table yields an empty DataSet with a
 * no-weak-cover description.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;
using System.Drawing;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.Theme.WeakCoverAlys;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model;
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.WeakCoverAlys
{
    /// <summary>
    /// 全网弱覆盖分析
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class WeakCoverModule : AbstractModule<AnalysisContext>, IModule, IWorkComponent
    {
        /// <summary>
        /// 模块唯一标识
        /// </summary>
        public const string ModuleKey = "WeakCoverAlys";

        /// <summary>
        /// 模块显示名称
        /// </summary>
        public const string DisplayName = "全网弱覆盖分析";
        /// <summary>
        /// 结果显示名
        /// </summary>
        public const string DisplayRstName = "弱覆盖分析";

        /// <summary>
        /// 分组名称
        /// </summary>
        public const string GroupName = "覆盖分析";
        /// <summary>
        /// 模块功能描述
        /// </summary>
        public const string Description = "检查指定网元是否存在弱覆盖小区。";
        /// <summary>
        /// 模块图形
        /// </summary>
        public const Image Icon = null;
        /// <summary>
        /// 结果概要分类
        /// </summary>
        public static string[] ResultCategories = new string[] { "继续" };

        /// <summary>
        /// 模块信息
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, Icon, ResultCategories);

        public WeakCoverModule(IResultsCollection results)
            : base(ModuleInfo, results)
        { }

        /// <summary>
        /// 执行分析
        /// </summary>
        /// <returns></returns>
        public override ResultUnit DoExecute()
        {
            MDataTable moscDt=null;
            // The cast throws InvalidCastException if Config is any other type; WeakCoverConfig is
            // the class registered under this module's key.
            WeakCoverConfig config = (WeakCoverConfig)Config;
            RNOP.UIDS.CDMA.DAL.Theme.WeakCoverAlys.WeakCoverAlys weakCover = new RNOP.UIDS.CDMA.DAL.Theme.WeakCoverAlys.WeakCoverAlys(Context.ObjectFilter,Context.AnalysisTime, config);
            weakCover.JobProgressListener = JobProgressListener;
            moscDt = weakCover.QueryWeakCover();
            // A null table and an empty one both fall to the no-weak-cover branch.
            if (moscDt != null && moscDt.Rows.Count > 0)
            {
                Dictionary<string, IList<ColumnDescriptor>>  columns = new Dictionary<string, IList<ColumnDescriptor>>();
                columns.Add(DisplayRstName, new List<ColumnDescriptor>());
                // Only SectorOID is described, as a SECTOR object id; the other columns get no
                // descriptor.
                columns[DisplayRstName].Add(new ColumnDescriptor("SectorOID", ColumnDescriptor.ColumnValueCategories.AliasObjectId, "SECTOR"));
                DataSetResultUnit result = new DataSetResultUnit(ModuleInfo, (int)GridPaneCategories.Grid, new DataSet(), null, columns);

                // Captions are set by position, so the query must return at least six columns in
                // this order; Columns[5] on a shorter table throws.
                moscDt.Columns[0].Caption = "小区编号";
                moscDt.Columns[1].Caption = "小区名称";
                moscDt.Columns[2].Caption = "当前采样点";
                moscDt.Columns[3].Caption = "采样点总数";
                moscDt.Columns[4].Caption = "采样点比例%";
                moscDt.Columns[5].Caption = "分析结果";

                // The table name must equal the DisplayRstName key used in the columns dictionary
                // so the descriptor applies to this table.
                moscDt.TableName = DisplayRstName;
                result.Content.Tables.Add(moscDt);

                result.ResultDescription = "存在弱覆盖小区";
                return result;
            }
            else
            {
                // Built without descriptors because no table is added.
                DataSetResultUnit result = new DataSetResultUnit(ModuleInfo, (int)GridPaneCategories.Grid, new DataSet());
                result.ResultDescription = "不存在弱覆盖小区";
                return result;
            }
        }

       
        private WeakCoverConfig GetConfigObjectFromContext()
        {
            return new WeakCoverConfig()
            {
                WeakCoverEcIo = float.Parse(Config.Get("WeakCoverEcIoThreshold").ToString()),
                WeakCoverSpace = int.Parse(Config.Get("WeakCoverSpaceThreshold").ToString()),
                WeakCoverPercent = float.Parse(Config.Get("WeakCoverPercentThreshold").ToString()),
            };
        }
    }
}
