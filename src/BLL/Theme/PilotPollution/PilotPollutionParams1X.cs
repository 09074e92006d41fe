/*
 * Adds 1X pilot pollution thresholds as typed views over the static user-settings list inherited
 * from PilotPollutionParams. Reads and writes here share storage with the base settings and are
 * saved by its SaveConfigFile.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    /// <summary>
    /// 导频污染分析参数
    /// </summary>
    public class PilotPollutionParams1X:PilotPollutionParams
    {
        
        /// <summary>
        /// 计算导频污染时，计算最强PN和最弱PN导频强度的差值门限(dB)
        /// </summary>
        public static float StrengthDeltaThreshold
        {
            // float.Parse and ToString both use the current culture, so a value written here reads
            // back only under the same culture.
            get { return float.Parse(UserSettings["StrengthDeltaThreshold"]); }
            set { UserSettings["StrengthDeltaThreshold"] = value.ToString(); }
        }

        /// <summary>
        /// 导频污染强度比权重
        /// </summary>
        public static float ActiveSetRatioWeight
        {
            get { return float.Parse(UserSettings["ActiveSetRatioWeight"]); }
            set { UserSettings["ActiveSetRatioWeight"] = value.ToString(); }
        }

        /// <summary>
        /// 导频污染强度接近度权重。强度接近度权重 = 1 - 强度比权重
        /// </summary>
        public static float StrengthProximityWeight
        {
            // Derived rather than stored. With ActiveSetRatioWeight at 0.7 this returns 0.3
            // (subject to float rounding), and setting it to 0.4 stores 0.6 as the ratio weight.
            get { return 1 - ActiveSetRatioWeight; }
            set { ActiveSetRatioWeight = 1 - value; }
        }

        /// <summary>
        /// 导频污染判定阀值
        /// </summary>
        public static float IsPollutedThreshold
        {
            get { return float.Parse(UserSettings["IsPollutedThreshold"]); }
            set { UserSettings["IsPollutedThreshold"] = value.ToString(); }
        }

        /// <summary>
        /// 激活集合中导频数量阀值。大于此阀值，判断为导频污染
        /// </summary>
        public static float ActiveSetCountThreshold
        {
            get { return float.Parse(UserSettings["ActiveSetCountThreshold"]); }
            set { UserSettings["ActiveSetCountThreshold"] = value.ToString(); }
        }


        /// <summary>
        /// PSTATE=2时，T_ADD显示的缺省值(dB)
        /// </summary>
        public static float T_AddDefaultValue
        {
            get { return float.Parse(UserSettings["T_AddDefaultValue"]); }
            set { UserSettings["T_AddDefaultValue"] = value.ToString(); }
        }
    }
}
