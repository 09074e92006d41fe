/*
 * Defines the "EngineFailCheck" synthetic-analysis module. Its constants and two result categories
 * are packed into one static ModuleInfo, which the constructor passes to the AbstractModule base
 * with the results collection.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
	using System.Drawing;
	using RNOP.UIDS.CustomObjects;
	using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

	public class EngineFailCheckModule : AbstractModule<AnalysisContext>
	{
		public const string ModuleKey = "EngineFailCheck";
		public const string DisplayName = "接入失败检查";
		public const string GroupName = "";
		public const string Description = "检查指定时间内指定网元是否有接入失败情况";
        public static string[] ResultCategories = new string[] { "存在接入失败", "不存在接入失败" };
        /// <summary>
        /// Static initializers run in textual order, so ResultCategories must stay declared above
        /// this line or ModuleInfo would receive null; Icon is a const and needs no such ordering.
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, Icon,ResultCategories);
    
        public const Image Icon = null;

		public EngineFailCheckModule(IResultsCollection results) : base(ModuleInfo, results)
		{
		}

		public override ResultUnit DoExecute()
		{
			ResultUnit result = new ResultUnit();

			return result;
		}
	}
}
