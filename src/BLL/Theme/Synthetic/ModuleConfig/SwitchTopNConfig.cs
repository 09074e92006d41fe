/*
 * Declares the three configurable parameters of the handover top-N module. It is registered under
 * that module's key, and its property names match the keys the module reads.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(new Type[] { typeof(IModuleConfig) }, Name = "SwitchTopN")]
    public class SwitchTopNConfig
        : AbstractConfig, IModuleConfig
    {
        public SwitchTopNConfig() : base(RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis.SwitchTopNModule.ModuleKey) { }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> list = new List<ConfigProperty>();
            // Defaults to 1 Erl, and cells qualify at traffic greater than or equal to this value.
            ConfigProperty prop = new ConfigProperty(
                "TrafficTreashold", "业务信道话务量(不含切)阈值(Erl)", "判断条件：>=", ConfigPropertyTypes.number, false, 1);
            list.Add(prop);

            // A percent-type value defaulting to 0.99, i.e. 99%; cells qualify at or below it.
            prop = new ConfigProperty(
    "SwitchRateTreashold", "切换成功率阈值(%)", "判断条件：<=", ConfigPropertyTypes.percent, false, 0.99);
            list.Add(prop);
            // Defaults to 50 rows, taken after sorting by handover success rate ascending.
            prop = new ConfigProperty(
   "TopN", "TopN", "根据切换成功率升序筛选顶部数据", ConfigPropertyTypes.integer, false, 50);
            list.Add(prop);
            return list;
        }
    }
}
