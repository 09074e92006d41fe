/*
 * Exposes four pilot-pollution thresholds as static float properties that read and write strings
 * in the inherited UserSettings store, hiding the base members of the same names.
 */
using System;
using Ralvitor.RNOP.Common.GlobalConst;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    /// <summary>
    /// 所有影响 CDMA 导频污染分析结果的参数
    /// </summary>
        public class PilotPollutionParamsDO:PilotPollutionParams
    {
        #region 静态属性，读写系统参数的用户设置

        public new static float MinSINR
        {
            // Each read parses the stored string with Single.Parse, so a value that is not a valid
            // float in the current culture throws. The setter writes value.ToString() in the same
            // culture.
            get { return Single.Parse(UserSettings["MinSINR"]); }
            set { UserSettings["MinSINR"] = value.ToString(); }
        }

        public new static float MinRxPower
        {
            get { return Single.Parse(UserSettings["MinRxPower"]); }
            set { UserSettings["MinRxPower"] = value.ToString(); }
        }

        public new static float MinStrongPilotCount
        {
            get { return Single.Parse(UserSettings["MinStrongPilotCount"]); }
            set { UserSettings["MinStrongPilotCount"] = value.ToString(); }
        }

        public new static float MaxStrongWeakSINRDiffer
        {
            get { return Single.Parse(UserSettings["MaxStrongWeakSINRDiffer"]); }
            set { UserSettings["MaxStrongWeakSINRDiffer"] = value.ToString(); }
        }
        #endregion
    }
}
