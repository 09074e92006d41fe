using System;

namespace RNOP.UIDS.DAL
{
    /// <summary>
    /// 生成数据库方言相关的SQL片段
    /// </summary>
    public interface IDbSqlHelper
    {
        /// <summary>日期（零点）的SQL表达式</summary>
        string GetDateExpression(DateTime date);

        /// <summary>日期时间的SQL表达式</summary>
        string GetDateTimeExpression(DateTime dateTime);
    }
}
