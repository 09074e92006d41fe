/*
 * Declares the three threshold settings of the OverCoverAlys module: an Ec/Io level in dB, a
 * base-station distance in metres, and a sample-point ratio. The class also carries three plain
 * get/set properties backed by fields. GetPropertyDescriptors neither reads nor writes those
 * properties, and its keys, ending in Threshold, differ from the property names.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.OverCoverAlys
{
    [RNOP.Framework.Attributes.ServiceImplementation(typeof(IModuleConfig), Name = "OverCoverAlys")]
    public class OverCoverConfig : AbstractConfig, IModuleConfig
    {
        float ecIo;
        /// <summary>
        /// 过覆盖ECIO阈值 
        /// </summary>
        public float OverCoverEcIo
        {
            get { return ecIo; }
            set { ecIo = value; }
        }
        int space;
        /// <summary>
        /// 过覆盖距离阈值 m
        /// </summary>
        public int OverCoverSpace
        {
            get { return space; }
            set { space = value; }
        }
        float percent;
        /// <summary>
        /// 过覆盖样本点比率阈值，大于等于
        /// </summary>
        public float OverCoverPercent
        {
            get { return percent; }
            set { percent = value; }
        }
        public OverCoverConfig()
            : base("OverCoverAlys")
        {
        }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> propertyDescriptors = new List<ConfigProperty>();
            ConfigProperty p1 = new ConfigProperty("OverCoverEcIoThreshold", "过覆盖判定Ec/Io阈值（dB）", "判断条件：>", ConfigPropertyTypes.Float,false, -9);
            propertyDescriptors.Add(p1);
            ConfigProperty p2 = new ConfigProperty("OverCoverSpaceThreshold", "过覆盖基站距离判定阈值(米)", "判断条件：>", ConfigPropertyTypes.Int, false, 500);
            propertyDescriptors.Add(p2);
            // The ratio default is the fraction 0.2 cast to float, paired with a greater-or-equal
            // label; the first two settings use greater-than labels and default to -9 and 500.
            ConfigProperty p3 = new ConfigProperty("OverCoverPercentThreshold", "过覆盖采样点比例判定阈值(%)", "判断条件：>=", ConfigPropertyTypes.Percent, false, (float)0.2);
            propertyDescriptors.Add(p3);
            return propertyDescriptors;
        }
    }

}
