/*
 * Declares the settings for the PNErrorByDistance synthetic-analysis module, registered as an
 * IModuleConfig under that name, exposing one float property keyed AREA with a default of 5.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig {
    [ServiceImplementation(new Type[] { typeof(IModuleConfig) }, Name = "PNErrorByDistance")]
    class PNErrorByDistanceConfig :AbstractConfig,IModuleConfig {
        //键值对
        #region 键
        /// <summary>
        /// 相近小区范围
        /// </summary>
        public const string AREA = "AREA";
        private const float AREADEFAULT = 5;
        #endregion

        public PNErrorByDistanceConfig() : base("PNErrorByDistance") {
           
        }

        // Each call builds a fresh list that holds only the AREA property, so callers can change
        // the list without affecting later calls.
        protected override IList<ConfigProperty> GetPropertyDescriptors() {
            IList<ConfigProperty> values = new List<ConfigProperty>();

             ConfigProperty configProperty =
                new ConfigProperty(AREA, "相近小区范围", "判断条件：=", ConfigPropertyTypes.FLOAT, false, AREADEFAULT);
            values.Add(configProperty);
            return values;
        }

        

    }
}
