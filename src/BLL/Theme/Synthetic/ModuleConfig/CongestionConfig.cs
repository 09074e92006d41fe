/*
 * Supplies the configurable thresholds for congestion analysis. The constructor passes the name
 * CongestionModule to the base class, and the service attribute uses the same name.
 * GetPropertyDescriptors builds the list of items, each with a key, a label, a comparison hint, a
 * value type and a default value.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using RNOP.UIDS.CDMA.Model.Conditions;

using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CustomObjects;



using Ralvitor.RNOP.Common.Jobs;



#region imported namespaces.
using System.Drawing.Imaging;
using RNOP.UIDS.Model;
using RNOP.UIDS.BLL.Share;
using RNOP.UIDS.CDMA.BLL.BaseData;

using RNOP.UIDS.DAL.Share;
#endregion

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    /// <summary>
    /// 拥塞分析的参数配置类，每个模块会有一个配置类，用于参数配置的存取
    /// </summary>
    [Framework.Attributes.ServiceImplementation(new Type[] { typeof(IModuleConfig) }, Name="CongestionModule")]
    public class CongestionConfig : AbstractConfig, IModuleConfig
    {
        public CongestionConfig():base("CongestionModule")
        {

        }

        /// <summary>
        /// 返回配置项描述
        /// </summary>
        /// <returns></returns>
        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            // A new list is built on every call, in a fixed order: congestion rate (default 0.1,
            // compared with >=), traffic imbalance (default 1.5, compared with >) and high traffic
            // (default 2, compared with >=).
            IList<ConfigProperty> propDescs=new List<ConfigProperty>();

            ConfigProperty cp = new ConfigProperty("CongestionRate", "拥塞率阈值", "判断条件：>=",
                ConfigPropertyTypes.FloatP, false, 0.1f);
            propDescs.Add(cp);

            cp = new ConfigProperty("TrafficEquilibriumThreshold", "非话务均衡阈值", "判断条件：>",
                ConfigPropertyTypes.DoubleP, false, 1.5f);
            propDescs.Add(cp);

            cp = new ConfigProperty("HighTrafficThreshold", "话务量高判定阈值", "判断条件：>=",
               ConfigPropertyTypes.FloatP, false, 2);
            propDescs.Add(cp);

            return propDescs;
        }
    }
}
