/*
 * Declares the thresholds of the weak-coverage analysis module. The class is registered as an
 * IModuleConfig implementation under the name WeakCoverage and passes that same name to
 * AbstractConfig. It overrides GetPropertyDescriptors to supply the ConfigProperty entries:
 * weak-coverage and frame-error thresholds per vendor prefix, plus one threshold for flagging a
 * cell.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    /// <summary>
    /// 弱覆盖模块配置
    /// </summary>
    [ServiceImplementation(typeof(IModuleConfig), Name = "WeakCoverage")]
    public class WeakOverConfig : AbstractConfig, IModuleConfig
    {
        /// <summary>
        /// The key given to the base class is the same string as the ServiceImplementation Name, so
        /// the registration and the config name stay in step if either is edited.
        /// </summary>
        public WeakOverConfig()
            :base("WeakCoverage")
        { }

        /// <summary>
        /// Builds a fresh list on every call, in a fixed order: HW pair, TORTAVIA pair, ATL, then
        /// the cell-level threshold.
        /// </summary>
        protected override IList<RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty> GetPropertyDescriptors()
        {
            IList<RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty> TableConfigPropertyt = new List<RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty>();


            // Each ConfigProperty is given, in order, a key, a display label, the comparison text
            // "<=", a value type, a flag and a default. Here the type is Integer in dB and the
            // default is -8.
            RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty HW_WeakOverThreshold = new RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty("HW_WeakOverThreshold", "（华为）弱覆盖判定阈值（dB）", "判断条件：<=", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigPropertyTypes.Integer, false, (Int32)(-8));

            TableConfigPropertyt.Add(HW_WeakOverThreshold);

            // A Float percentage threshold, unlike the Integer dB threshold above; the default 0.1
            // is cast to float to match the declared type.
            RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty HW_WrongFps = new RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty("HW_WrongFps", "（华为）误帧率判定阈值(%)", "判断条件：<=", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigPropertyTypes.Float, false, (float)0.1);

            TableConfigPropertyt.Add(HW_WrongFps);

            // Same shape and default as the HW dB threshold; only the key and label differ.
            RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty TORTAVIA_WeakOverThreshold = new RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty("TORTAVIA_WeakOverThreshold", "（中兴）弱覆盖判定阈值(dB)", "判断条件：<=", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigPropertyTypes.Integer, false, (Int32)(-8));

            TableConfigPropertyt.Add(TORTAVIA_WeakOverThreshold);

            // The frame-error threshold for this prefix is keyed as a forward rate, unlike the HW
            // one.
            RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty TORTAVIA_ForwardWrongFps = new RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty("TORTAVIA_ForwardWrongFps", "（中兴）前向误帧率判定阈值(%)", "判断条件：<=", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigPropertyTypes.Float, false, (float)0.1);

            TableConfigPropertyt.Add(TORTAVIA_ForwardWrongFps);

            // The ATL prefix gets only a dB threshold; no frame-error property is declared for it.
            RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty ATL_WeakOverThreshold = new RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty("ATL_WeakOverThreshold", "（阿朗）弱覆盖判定阈值(dB)", "判断条件：<=", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigPropertyTypes.Integer, false, (Int32)(-8));

            TableConfigPropertyt.Add(ATL_WeakOverThreshold);

            // Not tied to a vendor prefix; a Float percentage with "<=" as its condition and a
            // default of 0.1.
            RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty ShowWeakOverThreshold = new RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigProperty("ShowWeakOverThreshold", "弱覆盖小区的判定阈值(%)", "判断条件：<=", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ConfigPropertyTypes.Float, false, (float)0.1);

            TableConfigPropertyt.Add(ShowWeakOverThreshold);

            return TableConfigPropertyt;
        }
    }
}
