/*
 * Registers the ReverseInterfereCheck module config and declares two settings: an integer RSSI
 * lower bound in dBm checked with greater-or-equal, and a float base station receive gain bound in
 * dB checked with less-or-equal.
 */
using System.Collections.Generic;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    /// <summary>
    /// 反向干扰检查模块的配置
    /// </summary>
    [ServiceImplementation(typeof(IModuleConfig), Name = "ReverseInterfereCheck")]
    public class ReverseInterfereCheckConfig : AbstractConfig, IModuleConfig
    {
        public ReverseInterfereCheckConfig()
            : base("ReverseInterfereCheck")
        {
        }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> configItems = new List<ConfigProperty>();
            ConfigProperty item = new ConfigProperty("RSSIThreshold", "对应RSSI下限(dbm)：", "判断条件：大于等于",
                ConfigPropertyTypes.Int, false, 1);
            configItems.Add(item);
            // The item variable is reused; the first descriptor is already in the list, so
            // reassigning the variable does not replace it.
            item = new ConfigProperty("BsRxGainThreshold", "基站接收增益下限(db)：", "判断条件：小于等于",
                ConfigPropertyTypes.Float, false, 1);
            configItems.Add(item);

            return configItems;

        }
    }
}
