/*
 * Exposes query results row by row as column-name-to-value dictionaries, with GetTableSchema
 * giving the column layout. Database.GetRecordEnumerator builds one around an IDataReader.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 逐条读取查询结果的记录，释放时关闭读取器并删除TempTableName指定的临时表
    /// </summary>
    public interface IRecordEnumerator : IDisposable
    {
        IEnumerable<IDictionary<string, object>> Records { get; }

        string TempTableName { get; set; }

        DataTable GetTableSchema();
    }
}
