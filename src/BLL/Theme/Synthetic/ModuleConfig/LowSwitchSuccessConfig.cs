/*
 * Registers the LowSwitchSuccess module config and declares its single setting,
 * LowSwitchSuccessThreshold, an integer percentage compared with a less-than condition.
 */
using System.Collections.Generic;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(typeof(IModuleConfig), Name = "LowSwitchSuccess")]
    public class LowSwitchSuccessConfig : AbstractConfig, IModuleConfig
    {
        public LowSwitchSuccessConfig()
            : base("LowSwitchSuccess")
        {

        }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> configItems = new List<ConfigProperty>();
            // Each call returns a fresh list holding only this one descriptor.
            ConfigProperty item = new ConfigProperty("LowSwitchSuccessThreshold", "小区切换成功概率(%)", "判断条件：<",
                 ConfigPropertyTypes.Int, false, 1);
            configItems.Add(item);

            return configItems;
        }
    }
}
