/*
 * Supplies the editable settings for the LAC size calculation. It is registered under the name
 * "CalcLacSize" and passes "CongestionModule" to its base. There are five properties, four numeric
 * and one boolean. Each is declared with a key, a display label, condition text, a type, a false
 * flag and a default value.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.LacOptimize
{
    #region LAC规划配置
    /// <summary>
    /// LAC规划配置
    /// </summary>
    [ServiceImplementation(typeof(IModuleConfig), Name = "CalcLacSize")]
    public class LacSizeCalcConfig : AbstractConfig, IModuleConfig
    {
        /// <summary>
        /// The base is given "CongestionModule" as its key, not the registered service name.
        /// </summary>
        public LacSizeCalcConfig()
            : base("CongestionModule")
        {
        }


        /// <summary>
        /// Builds a new list on every call, in the order the properties are added. The defaults are
        /// 1, 1, 12, 1 and true.
        /// </summary>
        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> list = new List<ConfigProperty>();

            ConfigProperty config = new ConfigProperty("PagingChannelCountPerCarr", "每载波扇区的寻呼信道数", "判断条件：=", ConfigPropertyTypes.Number, false, 1);
            list.Add(config);
            config = new ConfigProperty("SharedPagingChannelCount", "共用寻呼信道的载波数", "判断条件：=", ConfigPropertyTypes.Number, false, 1);
            list.Add(config);
            config = new ConfigProperty("AdjCountPerCell", "小区的平均邻区个数", "判断条件：=", ConfigPropertyTypes.Number, false, 12);
            list.Add(config);

            config = new ConfigProperty("CarrierFrequencyCount", "载波数目", "判断条件：=", ConfigPropertyTypes.Number, false, 1);
            list.Add(config);
            config = new ConfigProperty("IsCAMUsed", "系统是否采用CAM", "判断条件：=", ConfigPropertyTypes.Bool, false, true);
            list.Add(config);

            return list;
        }
    }
    #endregion
}
