/*
 * Registers the TrafficBalance module's configuration as an IModuleConfig service under that name
 * and declares its single setting.
 */
using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(typeof(IModuleConfig), Name = "TrafficBalance")]
    public class TrafficBalanceConfig : AbstractConfig, IModuleConfig
    {
        public TrafficBalanceConfig()
            : base("TrafficBalance")
        {
        }

        #region IModuleConfig 成员
        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> properties = new List<ConfigProperty>();
            // The setting is a float threshold defaulting to 1.5. Its label states the test as
            // greater-than, so with the default a value of 1.6 meets it and exactly 1.5 does not.
            ConfigProperty config1 = new ConfigProperty("TrafficEquilibriumThreshold", "非话务均衡阈值", "判断条件：>", ConfigPropertyTypes.FLOAT, false, 1.5f);
            properties.Add(config1);
            return properties;
        }//end GetPropertyDescriptors
        #endregion
    }
}
