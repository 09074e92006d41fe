/*
 * Declares the four settings that CallSuccessRateTopNModule reads in DoExecute. It is registered
 * under the same ModuleKey, so the module and its configuration share the name "CallSetupTopN".
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(new Type[] { typeof(IModuleConfig) }, Name = CallSuccessRateTopNModule.ModuleKey)]
    public class CallSuccessRateConfig : AbstractConfig
    {
        #region 构造及定义
                /// <summary>
        /// 构造器
        /// </summary>
        public CallSuccessRateConfig()
            : base(CallSuccessRateTopNModule.ModuleKey)
        {
        }
        #endregion
        #region 实现抽象类AbstractConfig的函数

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> list = new List<ConfigProperty>();
            
            // Traffic is compared with ">=" and defaults to 1. The key must match the string the
            // module passes to Config.Get.
            ConfigProperty property = new ConfigProperty("TrafficTreashold", "业务信道话务量(不含切)阈值"
                , "判断条件：>=", ConfigPropertyTypes.FloatWithRetriction, false, 1);
            list.Add(property);

            // Entered as a percentage with a default of 99, and compared with "<=".
            property = new ConfigProperty("CallSetupRateTreashold", "呼叫建立成功率(%)阈值"
                , "判断条件：<=", ConfigPropertyTypes.Percent, false, 99);
            list.Add(property);

            // Defaults to 0 with a strict ">", so a cell needs at least one attempt.
            property = new ConfigProperty("CallAttemptTimesTreashold", "呼叫尝试次数阈值"
                , "判断条件：>", ConfigPropertyTypes.FloatWithRetriction, false, 0);
            list.Add(property);

            // Integer default of 50. The module parses it with int.Parse, so it must be stored as
            // whole-number text.
            property = new ConfigProperty("TopN", "TopN","根据呼叫建立成功率升序筛选顶部数据"
               , ConfigPropertyTypes.Int, false, 50);
            list.Add(property);           
            return list;
        }

        #endregion
    }
}
