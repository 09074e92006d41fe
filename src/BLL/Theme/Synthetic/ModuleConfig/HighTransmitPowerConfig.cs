/*
 * Declares the single setting of the HighTransmitPower module: the float
 * AvgTransmitPowerThreshold, default 43, labelled with a greater-than condition.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    /// <summary>
    /// 发射功率过大
    /// </summary>
    [RNOP.Framework.Attributes.ServiceImplementation(typeof(IModuleConfig), Name = "HighTransmitPower")]
    public class HighTransmitPowerConfig : AbstractConfig, IModuleConfig
    {
        public HighTransmitPowerConfig()
            : base("HighTransmitPower")
        {
        }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> propertyDescriptors = new List<ConfigProperty>();
            // This key string must match the one HighTransmitPowerModule passes to Config.Get
            // before parsing it as a float.
            ConfigProperty p1 = new ConfigProperty("AvgTransmitPowerThreshold", "载波的平均发射功率阈值(dBm)", "判断条件：>", ConfigPropertyTypes.Float, false, 43);
            propertyDescriptors.Add(p1);
            return propertyDescriptors;
        }

    }
}
