/*
 * Registers the configuration for the OverCoverage module, which has a single float setting: the
 * over-coverage distance threshold in kilometres, with a default of 5.
 */
using System.Collections.Generic;
using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(typeof(IModuleConfig), Name = "OverCoverage")]
    class OverCoverConfig : AbstractConfig, IModuleConfig
    {
        public OverCoverConfig()
            : base("OverCoverage")
        {

        }
        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> properties = new List<ConfigProperty>();

            // The key "OverCoverThreshold" differs from the registered name "OverCoverage". The
            // Float type allows fractional values such as 4.5 km.
            ConfigProperty cutoverthreshold = new ConfigProperty("OverCoverThreshold",
                 "过覆盖门限阈值(KM)",
                 "判定为过覆盖的门限值，单位是KM",
                 ConfigPropertyTypes.Float,
                 false,
                 5);
            properties.Add(cutoverthreshold);
            return properties;
        }
    }
}
