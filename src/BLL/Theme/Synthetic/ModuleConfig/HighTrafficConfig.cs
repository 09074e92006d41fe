/*
 * Declares the settings of the HighTraffic module: a single numeric threshold,
 * HighTrafficThreshold, shown with a traffic-channel traffic label in Erl and a greater-than
 * condition.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(typeof(IModuleConfig), Name = "HighTraffic")]
    public class HighTrafficConfig : AbstractConfig, IModuleConfig
    {
        /// <summary>
        /// The name given to the base matches the Name in the service registration.
        /// </summary>
        public HighTrafficConfig()
            : base("HighTraffic")
        {
        }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> configProperties = new List<ConfigProperty>();

            ConfigProperty HighTrafficThreshold = new ConfigProperty("HighTrafficThreshold", "业务信道话务量(Erl)", "判断条件：>",
               ConfigPropertyTypes.SingleNumberInput, false, 1);
            configProperties.Add(HighTrafficThreshold);

            return configProperties;
        }
    }
}
