/*
 * Declares the configuration for the "HighRSSI" module, registered under that same name. It
 * exposes one numeric property, HighRSSIThreshold, labelled as mean main-diversity RSSI in dBm
 * with condition ">", and a default of -90.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    using RNOP.Framework.Attributes;
    using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
    [ServiceImplementation(typeof(IModuleConfig), Name = "HighRSSI")]
    public class HighRSSIConfig : AbstractConfig, IModuleConfig
    {
        /// <summary>
        /// 初始化<see cref="HighRSSIConfig"/>类的新实例。
        /// </summary>
        public HighRSSIConfig() : base("HighRSSI") 
        { 
        }

        /// <summary>
        /// A fresh list is built on every call; this module has exactly one property.
        /// </summary>
        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> plist = new List<ConfigProperty>();
            ConfigProperty p = new ConfigProperty(@"HighRSSIThreshold", @"主集平均RSSI(dBm)", @"判断条件：>", ConfigPropertyTypes.Number, false, -90);
            plist.Add(p);
            return plist;
        }

    }
}
