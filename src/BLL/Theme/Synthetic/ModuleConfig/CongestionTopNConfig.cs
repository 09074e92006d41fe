/*
 * Declares the three settings of the TopN cell congestion analysis and registers them under the
 * name CongestionTopN for IModuleConfig lookups.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    /// <summary>
    /// TopN小区拥塞分析参数类
    /// </summary>
    [ServiceImplementation(new Type[] { typeof(IModuleConfig) }, Name = "CongestionTopN")]
    public class CongestionTopNConfig : AbstractConfig, IModuleConfig
    {
        /// <summary>
        /// 构造CongestionTopNConfig
        /// </summary>
        public CongestionTopNConfig():base("CongestionTopN")
        {
        }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> properties = new List<ConfigProperty>();
            // The descriptions tell the user that the congestion count is compared with >, the
            // rate with >=, and that TopN picks the top rows by traffic channel congestion rate in
            // descending order. The defaults are 0 for the count, 3 for the percentage rate and 50
            // for TopN.
            ConfigProperty property = new ConfigProperty("CongestionTimesTreashold", "拥塞次数阈值", "判断条件：>", ConfigPropertyTypes.FloatEx, false, 0);
            properties.Add(property);

            property = new ConfigProperty("CongestionRateTreashold", "拥塞率阈值", "判断条件：>=", ConfigPropertyTypes.Percentage, false, 3);
            properties.Add(property);
            
            property = new ConfigProperty("TopN", "TopN", "根据业务信道拥塞率降序筛选顶部数据", ConfigPropertyTypes.Integer, false, 50);
            properties.Add(property);

           

            return properties;
        }
    }
}
