/*
 * Declares the single setting of the PCF rate analysis: a float threshold labelled in KB with a
 * default of 2048, registered as PCFSpeedHigh for IModuleConfig lookups.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(new Type[] { typeof(IModuleConfig) }, Name = "PCFSpeedHigh")]
    class PCFSpeedHighConfig : AbstractConfig, IModuleConfig
    {
        // The base receives the same name as the registration attribute.
        public PCFSpeedHighConfig():base("PCFSpeedHigh")
        {
        }
        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> properties = new List<ConfigProperty>();
            ConfigProperty property = new ConfigProperty("PCFSpeedHighThreshold", "PCF速率阈值(KB)", "", ConfigPropertyTypes.Float, false, 2048);
            properties.Add(property);

            return properties;
        }
    }
}
