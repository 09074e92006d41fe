/*
 * Declares the four user-editable settings of the CallDropTopN module, with their types and
 * defaults, under the same key as the module.
 */
using System.Collections.Generic;
using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(typeof(IModuleConfig), Name = "CallDropTopN")]
    public class CallDropTopNConfig : AbstractConfig, IModuleConfig
    {
        #region IConfiger 成员

        public CallDropTopNConfig() : base("CallDropTopN") { }

        /// <summary>
        /// 获取属性描述
        /// </summary>
        /// <returns></returns>
        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> propertyList = new List<ConfigProperty>();

            // The third argument only describes the comparison; the setting itself carries just
            // the number.
            ConfigProperty dataFilter = new ConfigProperty("TrafficTreashold", "业务信道话务量(不含切)阈值", "判断条件：大于等于", ConfigPropertyTypes.TypeNonNegativeInt32, false, 1);
            propertyList.Add(dataFilter);

            dataFilter = new ConfigProperty("CallDropTimesTreashold", "业务信道掉话次数阈值", "判断条件：大于等于", ConfigPropertyTypes.TypeNonNegativeInt32, false, 3);
            propertyList.Add(dataFilter);

            // The default 0.3f / 100 equals 0.003, so the rate is stored as a ratio, not a
            // percentage.
            dataFilter = new ConfigProperty("CallDropRateTreashold", "业务信道掉话率阈值", "判断条件：大于", ConfigPropertyTypes.TypeNonNegativeFloat, false, 0.3f / 100);
            propertyList.Add(dataFilter);

            // Must be positive; the default keeps the 50 rows with the highest call drop rate.
            dataFilter = new ConfigProperty("TopN", "TopN", "根据业务信道掉话率降序筛选顶部数据", ConfigPropertyTypes.TypePositiveInt32, false, 50);
            propertyList.Add(dataFilter);

            return propertyList;
        }
        #endregion
    }
}
