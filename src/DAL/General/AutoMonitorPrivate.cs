/*
 * Renders a DateTime as the bare SQL fragment that the auto-monitor templates in SqlContent place
 * unquoted into statements.
 */
using System;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.General
{
    /// <summary>
    /// 自动监控数据访问的辅助方法
    /// </summary>
    internal static class AutoMonitorPrivate
    {
        /// <summary>
        /// 时间的SQL表达式：flag为1时到秒，否则到天；没有设置的时间（DateTime.MinValue）为null
        /// </summary>
        internal static string GetDateTimeString(DateTime time, int flag)
        {
            // Returning the word null lets it drop into an unquoted placeholder as SQL NULL.
            if (time == DateTime.MinValue)
                return "null";
            return flag == 1 ? AdoNetHelper.Instance.GetDateTimeExpression(time) : AdoNetHelper.Instance.GetDateExpression(time);
        }
    }
}
