/*
 * Registers under the name "AdjAlarmCheck" as an IModuleConfig, with one editable setting. That
 * setting is an integer distance threshold in metres, compared with "<=", and it defaults to 5000.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AdjAlarmCheck
{
    [ServiceImplementation(new Type[] { typeof(IModuleConfig) }, Name = "AdjAlarmCheck")]
    public class AdjAlarmCheckConfig : AbstractConfig
    {
        #region 构造及定义
        private int space;

        /// <summary>
        /// 构造器
        /// </summary>
        public AdjAlarmCheckConfig()
            : base("AdjAlarmCheck")
        {
        }
        #endregion
        #region 实现抽象类AbstractConfig的函数

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> list = new List<ConfigProperty>();

            // The key "AdjAlarmCheckSpaceThreshold" is the name the setting is stored and looked
            // up under.
            ConfigProperty property = new ConfigProperty("AdjAlarmCheckSpaceThreshold", "相邻基站距离判定阈值(米)"
                , "判断条件：<=", ConfigPropertyTypes.Int, false, 5000);
            list.Add(property);
            return list;
        }

        #endregion

        /// <summary>
        /// 相邻基站距离
        /// </summary>
        public int AdjAlarmCheckSpace
        {
            // Plain backing storage. Nothing in this class copies the configured threshold into
            // it.
            get { return space; }
            set { space = value; }
        }
    }
}
