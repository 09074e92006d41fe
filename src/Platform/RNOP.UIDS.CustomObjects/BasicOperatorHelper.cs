/*
 * Static helpers shared by query building and parsing: joining and splitting delimited strings,
 * culture-invariant number parsing, and a distance in kilometres computed through GeoUtils.
 * AlysTime uses ArrayToSplitedString to build its hour list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RNOP.UIDS.Utils.Geography;

namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 常用操作：数组与分隔字符串互转、数值解析、经纬度距离
    /// </summary>
    public static class BasicOperatorHelper
    {
        /// <summary>
        /// 把数组（或列表）的各项用分隔符连接成字符串
        /// </summary>
        public static string ArrayToSplitedString<T>(IEnumerable<T> array, string separator)
        {
            // Each item is converted with ToString; an empty sequence gives an empty string.
            return string.Join(separator, array);
        }

        /// <summary>
        /// 把分隔字符串拆成列表，忽略空项
        /// </summary>
        public static List<string> SplitedStringToArray(string splitedString, string separator)
        {
            // "1,,2" split on "," gives ["1","2"]. Items that contain only whitespace are kept. A
            // null splitedString throws.
            return new List<string>(splitedString.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// 解析数值，失败返回false
        /// </summary>
        public static bool TryParse(string s, out double result)
        {
            // Float style with the invariant culture accepts a '.' decimal point, a sign and an
            // exponent such as 1.5e3. It accepts no thousands separator, so "1,000" fails.
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// 解析数值，失败返回false
        /// </summary>
        public static bool TryParse(string s, out decimal result)
        {
            return decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// 解析数值，失败时为0
        /// </summary>
        public static double DoubleParse(string s)
        {
            double result;
            // Null, empty and unparsable input all give 0, the same result as "0".
            return TryParse(s, out result) ? result : 0;
        }

        /// <summary>
        /// 解析数值，成功时写入result，失败时result保持原值并返回false
        /// </summary>
        public static bool TryParse<T>(string s, ref T result) where T : struct
        {
            double value;
            if (!TryParse(s, out value))
                return false;
            // The text is parsed as a double first and then converted. An integer T rounds to
            // even, so "2.5" gives 2 and "3.5" gives 4. An out-of-range value throws
            // OverflowException, and result is left unchanged.
            result = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// 两个经纬度点之间的球面距离（公里）
        /// </summary>
        public static double GetDistance(double longitude1, double latitude1, double longitude2, double latitude2)
        {
            // GeoUtils takes latitude first, the reverse of this method's parameter order. Its
            // result in metres is divided by 1000 to give kilometres.
            return GeoUtils.GetDistanceMeters(latitude1, longitude1, latitude2, longitude2) / 1000;
        }
    }
}
