/*
 * Interprets hour values that are BusyHourType members as busy-hour selections. IsRealBusyHours
 * checks a selection, and Translate collapses it into distinct types plus the group label of the
 * first. GetRBHQueryPolicy reads, from application configuration, how a missing real busy hour is
 * handled.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Model.Share;

namespace RNOP.UIDS.DAL.Share
{
    /// <summary>
    /// 实际忙时：分析时间的小时中24以上的值（见BusyHourType）表示按忙时表中的忙时取数据
    /// </summary>
    public static class BusyHourHelper
    {
        /// <summary>
        /// 查不到实际忙时的处理办法的配置键（表cfg_app_config），值为LackRealBusyHourPolicy的成员名
        /// </summary>
        private const string PolicyConfigKey = "LackRealBusyHourPolicy";

        /// <summary>
        /// 小时是否为实际忙时：有小时且每个都是实际忙时类型的值
        /// </summary>
        public static bool IsRealBusyHours(uint[] hours)
        {
            if (hours == null || hours.Length == 0)
                return false;
            foreach (uint hour in hours)
            {
                // A single value that isn't a defined BusyHourType member makes the whole
                // selection false.
                if (!Enum.IsDefined(typeof(BusyHourType), (int)hour))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 解析实际忙时：忙时类型（去掉重复，保持先后）、标志值，以及第一个类型的范围
        /// （全网、城市、MSC、对象）
        /// </summary>
        public static BusyHourTranslateResult Translate(uint[] hours)
        {
            List<BusyHourType> types = new List<BusyHourType>();
            List<int> flags = new List<int>();
            // hours must hold at least one value, because types[0] is read for the group. Repeated
            // values are skipped, so {a, b, a} gives types {a, b} with flags {a, b}.
            foreach (uint hour in hours)
            {
                // The cast accepts any value; only IsRealBusyHours checks that the values are
                // defined members.
                BusyHourType type = (BusyHourType)hour;
                if (types.Contains(type))
                    continue;
                types.Add(type);
                flags.Add((int)hour);
            }
            return new BusyHourTranslateResult(types.ToArray(), flags.ToArray(), GetBusyGroup(types[0]));
        }

        /// <summary>
        /// 查不到实际忙时的处理办法，取自配置LackRealBusyHourPolicy
        /// </summary>
        public static LackRealBusyHourPolicy GetRBHQueryPolicy()
        {
            // Matching of the member name ignores case. A missing configuration value, or one that
            // names no member, makes Enum.Parse throw.
            return (LackRealBusyHourPolicy)Enum.Parse(typeof(LackRealBusyHourPolicy), AppConfig.GetValue(PolicyConfigKey), true);
        }

        private static string GetBusyGroup(BusyHourType type)
        {
            switch (type)
            {
                case BusyHourType.Net:
                    return "全网";
                case BusyHourType.City:
                    return "城市";
                case BusyHourType.Msc:
                    return "MSC";
                // Any type other than Net, City and Msc, including undefined values, falls into
                // the object group.
                default:
                    return "对象";
            }
        }
    }
}
