/*
 * Wraps an open IDataReader so callers can walk its rows as name-to-value dictionaries or read its
 * column layout. The enumerator owns the reader: disposing it disposes the reader and, when
 * TempTableName is set, deletes that temp table through AdoNetHelper.
 */
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.DAL
{
    /// <summary>
    /// 在数据读取器上逐条枚举记录
    /// </summary>
    public class RecordEnumerator : IRecordEnumerator
    {
        private readonly IDataReader reader;

        public RecordEnumerator(IDataReader reader)
        {
            this.reader = reader;
        }

        public string TempTableName { get; set; }

        public IEnumerable<IDictionary<string, object>> Records
        {
            get
            {
                // Enumeration is lazy and advances the one underlying reader, so the records can
                // be walked only once.
                while (reader.Read())
                {
                    // Keys ignore case, so record["CITY_ID"] and record["city_id"] find the same
                    // column; when two columns share a name, the later value wins.
                    Dictionary<string, object> record = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < reader.FieldCount; i++)
                        record[reader.GetName(i)] = reader.GetValue(i);
                    yield return record;
                }
            }
        }

        public DataTable GetTableSchema()
        {
            DataTable schema = new DataTable();
            for (int i = 0; i < reader.FieldCount; i++)
                schema.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
            return schema;
        }

        public void Dispose()
        {
            reader.Dispose();
            if (!string.IsNullOrEmpty(TempTableName))
                AdoNetHelper.Instance.DeleteMiddleTempTable(TempTableName);
        }
    }
}
