/*
 * Declares the missing-neighbour check as an analysis module. Its key, names, description and two
 * result categories are packed once into a static ModuleInfo. The constructor hands that
 * ModuleInfo to the base class along with the results collection.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    using Framework.Attributes;
    using System.Drawing;
    using UIDS.Share.BLL.SyntheticAnalysis;

    public class AdjCarrCheckModule : AbstractModule<AnalysisContext>, IModule
    {
        public const string ModuleKey = "AdjCarrCheck";
        public const string DisplayName = "邻区漏配检查";
        public const string GroupName = "邻区优化";
        public const string Description = "检查指定的网元是否存在邻区漏配的情况。";
        /// <summary>
        /// Null, so the module supplies no icon; `new` hides the inherited Icon member.
        /// </summary>
        public new const Image Icon = null;

        /// <summary>
        /// 结果分类描述
        /// </summary>
        public static string[] ResultCategories = new string[]{"存在邻区漏配"       //0
															   ,"不存在邻区漏配"     //1
                                                              };
		
        /// <summary>
        /// Built during static initialisation from the constants above, so category index 0 means
        /// missing neighbours were found and 1 means none were.
        /// </summary>
        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, Icon, ResultCategories);

        public AdjCarrCheckModule(IResultsCollection results)
			: base(ModuleInfo, results)
        {
        }

        public override ResultUnit DoExecute( )
        {
            ResultUnit result = new ResultUnit( );

            return result;
        }
    }
}
