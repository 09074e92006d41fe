/*
 * Shared static helpers for table handling: mapping field codes to column names, and prefixing
 * column names in filter text with a table alias.
 */
using System.Text.RegularExpressions;

namespace RNOP.UIDS.DAL.Share.BaseData
{
    /// <summary>
    /// 表管理的公共方法
    /// </summary>
    public class TablesManagerBase
    {
        /// <summary>
        /// 字段编号对应的列名：数字编号为 F 加四位编号（如 F0012），其他编号本身即列名
        /// </summary>
        public static string FieldCodeToName(string fieldCode)
        {
            int index;
            // "12" gives F0012 and "12345" gives F12345, while "city_id" is returned unchanged.
            return int.TryParse(fieldCode, out index) ? "F" + index.ToString("0000") : fieldCode;
        }

        /// <summary>
        /// 给过滤条件中比较运算左边的列名加上表别名前缀，如 city_id=1 → a.city_id=1
        /// </summary>
        public static string FormatFilter(string input, char prefix)
        {
            // The lookbehind skips names that follow a '.', a quote or a word character. The
            // lookahead requires a following =, <, >, != or the keyword in, like, is or between.
            // With prefix 'a', "city_id=1 and name like 'x%'" becomes "a.city_id=1 and a.name like
            // 'x%'".
            return Regex.Replace(input, @"(?<![\w.'])([A-Za-z_]\w*)(?=\s*(=|<|>|!=|\s+(in|like|is|between)\b))", prefix + ".$1", RegexOptions.IgnoreCase);
        }
    }
}
