/*
 * Declares the one configurable setting of the HighCongestion module, registered under the same
 * name that the module uses.
 */
using System.Collections.Generic;
using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(typeof(IModuleConfig), Name = "HighCongestion")]
    public class HighCongestionConfig : AbstractConfig, IModuleConfig
    {
        public HighCongestionConfig() : base("HighCongestion")
        {

        }
        #region
        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> properties = new List<ConfigProperty>();
            // The key must match the one HighCongestionModule reads. The value is declared as an
            // integer with a default of 1, and the descriptions label it a traffic-channel
            // congestion percentage compared with ">".
            ConfigProperty Congestion = new ConfigProperty("CongestionRateThreshold", "业务信道拥塞率(%)", "判断条件：>", ConfigPropertyTypes.Integer, false, 1);
            properties.Add(Congestion);
            return properties;
        }
        #endregion
    }
}
