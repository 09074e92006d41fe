/*
 * Describes the settings form of the border-finding module. Registered under the module's key as
 * an IModuleConfig, it builds a list holding a single integer property, BorderInRange, whose
 * captions read as a distance threshold tested with <=.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.BorderOptimize
{
    [ServiceImplementation(typeof(IModuleConfig),  Name = FindBorderModule.ModuleKey)]
    public class FindBorderConfig : AbstractConfig
    {
        public FindBorderConfig()
            : base(FindBorderModule.ModuleKey)
        {
        }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> parameters = new List<ConfigProperty>();
            ConfigProperty param1 = new ConfigProperty("BorderInRange", "边界基站距离阈值", "判断条件：<=",
            	ConfigPropertyTypes.Integer, false, 2);
            parameters.Add(param1);

            return parameters;
        }
    }
}
