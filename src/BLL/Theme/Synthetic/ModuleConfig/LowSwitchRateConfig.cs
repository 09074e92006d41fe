/*
 * Registers, under the name "LowSwitchRate", the configuration for the switch-success-rate check
 * and declares its single editable setting.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

using Ralvitor.RNOP.Common.Jobs;

using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    /// <summary>
    /// 切换成功率配置
    /// </summary>
    [ServiceImplementation(typeof(IModuleConfig), Name = "LowSwitchRate")]
    public class LowSwitchRateConfig : AbstractConfig, IModuleConfig
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LowSwitchRateConfig()
            : base("LowSwitchRate")
        { }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            // The list holds one entry, SwitchRateThreshold: a Double setting whose default of
            // 0.99 is written as a float, with a label showing a less-than comparison against it.
            IList<ConfigProperty> properties = new List<ConfigProperty>();
            ConfigProperty property;
            //配置信息,需要封装到前台的参数入口类中
            property = new ConfigProperty("SwitchRateThreshold", "切换成功率阈值", "判断条件：<", ConfigPropertyTypes.Double, false, (float)0.99);
            properties.Add(property);
            return properties;
        }
    }
}
