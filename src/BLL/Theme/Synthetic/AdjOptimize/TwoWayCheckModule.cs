/*
 * Defines the "TwoWayCheck" analysis module. Its static definition has one result category shown
 * in gray and a table display style. When executed, it reads the vendor/version pairs configured
 * for the first city in the object filter. It runs NeiCellOptim.TwoWayCheck once per pair, with
 * the context's object filter, analysis end date and carrier frequency. It merges the tables those
 * calls return and wraps the result in a DataSetResultUnit. The unit is returned even when there
 * is no data; in that case its DataSet holds no tables.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework.Attributes;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Model.Share.BaseData;
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjOptimize
{
	#region TwoWay检查ModuleInfo定义

	/// <summary>
	/// TwoWay检查ModuleInfo定义
	/// </summary>
	public partial class TwoWayCheckModule
	{
		/// <summary>
		/// 结果分类
		/// </summary>
		public static string[] ResultCategories = new string[] 
            {
                "继续执行"
            };


		/// <summary>
		/// TwoWay检查模块的定义
		/// </summary>
		public static ModuleInfo moduleInfo = new ModuleInfo(
            /* Key = */ ModuleKey,
            /* 名称 = */ DisplayName,
            /* 分组 = */ GroupName,
            /* 描述 = */ Description,
            /* 图标 = */ Icon,
            /* 结果分类 = */ ResultCategories,
            /* 结果颜色 = */ new System.Drawing.Color[] { System.Drawing.Color.Gray },
            /* 对结果相关数据的展现形式 = */ ModuleVisualStyles.Table,
            /* 结果编号 = */ new byte[] { 1, 1, 1, 1 },
            /* 模块状态颜色 = */ System.Drawing.Color.White,
            /* 选中颜色 = */ System.Drawing.Color.LightSteelBlue,
            /* 未选中颜色 = */ System.Drawing.Color.Black);
	}
	#endregion

	/// <summary>
	/// TwoWay检查模块定义
	/// </summary>
	[ServiceImplementation(typeof(IModule), Name = "TwoWayCheck")]
	public partial class TwoWayCheckModule : AbstractModule<AnalysisContext>, IModule, IWorkComponent
	{ 
        /// <summary>
        /// TwoWay检查模块的关键字
        /// </summary>
        public const string ModuleKey = "TwoWayCheck";

        /// <summary>
        /// TwoWay检查模块的显示名称
        /// </summary>
        public const string DisplayName = "TwoWay检查";

        /// <summary>
        /// TwoWay检查模块的分组
        /// </summary>
        public const string GroupName = "性能分析";

        /// <summary>
        /// TwoWay检查模块的描述
        /// </summary>
        public const string Description = "TwoWay检查";

        /// <summary>
        /// TwoWay检查模块的图标
        /// </summary>
        public const System.Drawing.Image Icon = null;

		/// <summary>
		/// TwoWay检查模块
		/// </summary>
		public TwoWayCheckModule(IResultsCollection results)
			: base(moduleInfo, results) { }

        /// <summary>
        /// 执行
        /// </summary>
        public override ResultUnit DoExecute()
        {
            #region TwoWay检查
            // The checker shares this module's progress listener, so its progress and pause/abort
            // handling belong to the same job.
            NeiCellOptim neiCell = new NeiCellOptim();
            neiCell.JobProgressListener = JobProgressListener;
            //根据用户选择的城市，查找该城市下的所有厂商及版本
            int cityId = int.Parse(Context.ObjectFilter.CityID[0].ToString());
            // Only the first city in the filter is used. Each vendor/version pair configured for
            // it produces one check.
            IList<CityVendor> cityVendorList = CityVendor.GetCityVendorList(cityId);

            MDataTable dataTable = null;
            foreach (var cityVendor in cityVendorList)
            {
                // Every call uses the end date of the analysis period, not the whole range,
                // together with the context's carrier frequency.
                MDataTable tempResultTable = neiCell.TwoWayCheck(Context.ObjectFilter, cityVendor.VendorId, cityVendor.VersionId, Context.AnalysisTime.EndDate, Context.CarrFreq);
                // The first non-null result becomes the base table, even if it has no rows. Later
                // results are merged into it only when they are non-null and have at least one
                // row.
                if (dataTable == null) dataTable = tempResultTable;
                else if (tempResultTable != null && tempResultTable.Rows.Count > 0) //判断表字段是否一致
                    dataTable.Merge(tempResultTable);
            }

            // The result unit is created up front with an empty DataSet, so there is always
            // something to return.
            DataSetResultUnit resultUnit = new DataSetResultUnit(moduleInfo, 1, new DataSet());
            // The table is attached only when it has rows, so an empty or null outcome leaves the
            // DataSet with no tables.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                dataTable.SetupCaptions();
                dataTable.TableName="TwoWay检查";
                resultUnit.Content.Tables.Add(dataTable);
            }

            return resultUnit;
            #endregion
        }
	}
}
