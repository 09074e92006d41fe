/*
 * Registers the HighSoftHandover module config and declares its two settings: an integer soft
 * handover percentage and a float soft handover traffic threshold, both shown with a greater-than
 * condition.
 */
using System.Collections.Generic;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;


namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(typeof(IModuleConfig), Name = "HighSoftHandover")]
    public class HighSoftHandoverConfig : AbstractConfig, IModuleConfig
    {
        public HighSoftHandoverConfig()
            : base("HighSoftHandover")
        {

        }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> configItems = new List<ConfigProperty>();
            // The first argument is the key that modules look up through Config.Get.
            ConfigProperty item = new ConfigProperty("HighSoftHandoverThreshold", "软切换比例(%)","判断条件：>",
                ConfigPropertyTypes.Int, false, 1);
            configItems.Add(item);
            item = new ConfigProperty("SoftHandoverTrafficThreshold", "软切换话务量(erl)","判断条件：>",
                ConfigPropertyTypes.Float, false, 1);
            configItems.Add(item);
            return configItems;
        }
    }
}
