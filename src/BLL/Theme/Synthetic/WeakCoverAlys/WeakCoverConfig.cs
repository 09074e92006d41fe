/*
 * Configuration for the weak-coverage module, registered under WeakCoverModule.ModuleKey so the
 * module and its settings share one key. GetPropertyDescriptors declares three threshold settings
 * by name and default. The class also exposes three typed properties backed by plain fields, which
 * stay at zero until a caller sets them.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.WeakCoverAlys
{
    /// <summary>
    /// 弱覆盖
    /// </summary>
    [ServiceImplementation(typeof(IModuleConfig), Name = WeakCoverModule.ModuleKey)]
    public class WeakCoverConfig : AbstractConfig, IModuleConfig
    {

        /// <summary>
        /// Backing stores for the three typed properties; nothing in this class copies the declared
        /// settings into them.
        /// </summary>
        private float ecIo;
        private int space;
        private float percent;

        public WeakCoverConfig()
            : base(WeakCoverModule.ModuleKey)
        {

        }

        /// <summary>
        /// 弱覆盖判定Ec/Io阈值
        /// </summary>
        public float WeakCoverEcIo
        {
            set { ecIo = value; }
            get { return ecIo; }
        }

        /// <summary>
        /// 弱覆盖小区距离阈值
        /// </summary>
        public int WeakCoverSpace
        {
            set { space = value; }
            get { return space; }
        }

        /// <summary>
        /// 弱覆盖采样点比例阈值
        /// </summary>
        public float WeakCoverPercent
        {
            set { percent = value; }
            get { return percent; }
        }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            // Settings are listed in a fixed order: Ec/Io, base-station distance, then
            // sample-point ratio.
            IList<ConfigProperty> properties = new List<ConfigProperty>();
            ConfigProperty property;
            //配置信息,需要封装到前台的参数入口类中
            property = new ConfigProperty("WeakCoverEcIoThreshold", "弱覆盖判定Ec/Io阈值（dB）", "判断条件：<", ConfigPropertyTypes.Integer, false, -13);
            properties.Add(property);
            property = new ConfigProperty("WeakCoverSpaceThreshold", "弱覆盖基站距离判定阈值(米)", "判断条件：<", ConfigPropertyTypes.Float, false, 500);
            properties.Add(property);
            // The ratio setting defaults to 0.3f and its label uses >=, unlike the two less-than
            // thresholds above.
            property = new ConfigProperty("WeakCoverPercentThreshold", "弱覆盖采样点比例判定阈值(%)", "判断条件：>=", ConfigPropertyTypes.Double, false, 0.3f);
            properties.Add(property);
            return properties;
        }
    }
}
