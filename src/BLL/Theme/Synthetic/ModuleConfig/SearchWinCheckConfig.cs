/*
 * Declares the seven settings of the SearchWinCheck module, each written as a pair of public
 * constants: the key string and its default value. GetPropertyDescriptors turns each pair into a
 * ConfigProperty with its label, condition text and type. Because the constants are public, the
 * key strings and defaults are also available outside this class.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [RNOP.Framework.Attributes.ServiceImplementation(typeof(IModuleConfig), Name = "SearchWinCheck")]
    public class SearchWinCheckConfig : AbstractConfig, IModuleConfig
    {
        /// <summary>
        /// In each pair, the const string holds the lookup key and the const double beside it holds
        /// the default passed to that key's descriptor; renaming a key string changes the name
        /// under which the setting is declared.
        /// </summary>
        public const double winValueScaleDefault = 1;
        public const string winValueScale = "winValueScale";
        public const double maxMultipleDefault = 1.2;
        public const string maxMultiple = "maxMultiple";
        public const double maxGeneDefault = 1.2;
        public const string maxGene = "maxGene";
        public const double minWinValueDefault = 2;
        public const string minWinValue = "minWinValue";
        public const double minDensityScaleDefault = 0.30;
        public const string minDensityScale = "minDensityScale";
        public const double minGeneDefault = 1.2;
        public const string minGene = "minGene";
        public const double nearAddValueDefault = 1;
        public const string nearAddValue = "nearAddValue";
        
        public SearchWinCheckConfig()
            : base("SearchWinCheck")
        {
        }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> propertyDescriptors = new List<ConfigProperty>();
            // Percent-typed settings use fractional defaults (1 here, 0.30 for minDensityScale),
            // while the others are Float; all seven are built with the same false flag and the
            // same equals-style condition label.
            ConfigProperty p1 = new ConfigProperty(winValueScale, "取定窗口判决比例", "判断条件：=", ConfigPropertyTypes.Percent
                , false, winValueScaleDefault);
            propertyDescriptors.Add(p1);
            ConfigProperty p2 = new ConfigProperty(maxMultiple, "偏大判决扩展倍数", "判断条件：=", ConfigPropertyTypes.Float
                , false, maxMultipleDefault);
            propertyDescriptors.Add(p2);
            ConfigProperty p3 = new ConfigProperty(maxGene, "偏大判决建议值扩展因子", "判断条件：=", ConfigPropertyTypes.Float
                , false, maxGeneDefault);
            propertyDescriptors.Add(p3);
            ConfigProperty p4 = new ConfigProperty(minWinValue, "取值相同时偏小判决向下取窗口个数", "判断条件：=", ConfigPropertyTypes.Float
                , false, minWinValueDefault);
            propertyDescriptors.Add(p4);
            ConfigProperty p5 = new ConfigProperty(minDensityScale, "取值相同时偏小判决窗口密度最小比例", "判断条件：=", ConfigPropertyTypes.Percent
                , false, minDensityScaleDefault);
            propertyDescriptors.Add(p5);
            ConfigProperty p6 = new ConfigProperty(minGene, "偏小判决建议值扩展倍因子", "判断条件：=", ConfigPropertyTypes.Float
                , false, minGeneDefault);
            propertyDescriptors.Add(p6);
            ConfigProperty p7 = new ConfigProperty(nearAddValue, "邻集搜索窗取值向上偏移窗口数", "判断条件：=", ConfigPropertyTypes.Float
                , false, nearAddValueDefault);
            propertyDescriptors.Add(p7);
            
            return propertyDescriptors;
        }
    }
}
