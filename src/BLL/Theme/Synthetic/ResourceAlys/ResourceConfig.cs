/*
 * Configuration for the resource analysis module, registered as an IModuleConfig under
 * "ResourceAlys". GetPropertyDescriptors declares four float thresholds keyed ResourceCEThreshold,
 * ResourceWalshCodeThreshold, ResourceAbisThreshold and ResourcePowerThreshold. Each has a display
 * label, a "判断条件：>" condition hint and a default of 0.01. Four float properties backed by private
 * fields sit alongside these descriptors.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ResourceAlys
{
    /// <summary>
    /// 数值类型阈值，以浮点为主
    /// </summary>
    [RNOP.Framework.Attributes.ServiceImplementation(new Type[] { typeof(IModuleConfig) }, Name = "ResourceAlys")]
    public class ResourceConfig : AbstractConfig, IModuleConfig
    {
        // The name passed to the base constructor matches the service name given in the attribute.
        public ResourceConfig() : base("ResourceAlys") { }

        private float _percentCE;
        private float _percentWalshCode;
        private float _percentAbis;
        private float _percentPower;

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> result = new List<ConfigProperty>();
            // Arguments, in order: key, display label, condition hint, value type, a boolean flag
            // and the default value 0.01, which is the same for all four entries.
            ConfigProperty propertyResourceCE =
                new ConfigProperty("ResourceCEThreshold","CE不足导致降速的比例(%)", "判断条件：>", ConfigPropertyTypes.Float, false, 0.01f);
            result.Add(propertyResourceCE);
            ConfigProperty propertyResourceWalshCode =
                new ConfigProperty("ResourceWalshCodeThreshold", "WalshCode不足导致降速的比例(%)", "判断条件：>", ConfigPropertyTypes.Float, false, 0.01f);
            result.Add(propertyResourceWalshCode);
            ConfigProperty propertyResourceAbis =
                new ConfigProperty("ResourceAbisThreshold", "Abis链路容量不足导致降速的比例(%)", "判断条件：>", ConfigPropertyTypes.Float, false, 0.01f);
            result.Add(propertyResourceAbis);
            ConfigProperty propertyResourcePower =
                new ConfigProperty("ResourcePowerThreshold", "功率不足导致降速的比例(%)", "判断条件：>", ConfigPropertyTypes.Float, false, 0.01f);
            result.Add(propertyResourcePower);
            return result;
        }

        // The value is stored as given; the setter applies no range check or unit conversion.
        public float ResourceCE
        {
            get { return _percentCE; }
            set { _percentCE = value; }
        }

        public float ResourceWalshCode
        {
            get { return _percentWalshCode; }
            set { _percentWalshCode = value; }
        }

        public float ResourceAbis
        {
            get { return _percentAbis; }
            set { _percentAbis = value; }
        }

        public float ResourcePower
        {
            get { return _percentPower; }
            set { _percentPower = value; }
        }
    }
}
