/*
 * Turns arbitrary call results into tab-separated text on a TextWriter. Print dispatches on the
 * runtime shape of the value: a reader is first loaded into a DataTable. Data sets, table
 * sequences and objects holding tables recurse into Print once per table. Dictionaries print one
 * line per key, other sequences print one row per item, and anything else is printed as a single
 * object. Members and Value read public instance properties and fields by reflection, and Text
 * keeps each cell on one line.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RNOP.UIDS.CDMA.Host
{
    /// <summary>
    /// 把结果写成制表符分隔的文本：表、列表和对象每项一行（对象的公共属性和字段），简单值原样输出
    /// </summary>
    public static class Printer
    {
        public static void Print(object value, TextWriter writer)
        {
            // The reader is drained into a DataTable so that the DataTable branch below prints it.
            if (value is IDataReader)
            {
                DataTable records = new DataTable();
                records.Load((IDataReader)value);
                value = records;
            }
            if (value is DataSet)
            {
                foreach (DataTable table in ((DataSet)value).Tables)
                    Print(table, writer);
            }
            else if (value is DataTable)
            {
                DataTable table = (DataTable)value;
                writer.WriteLine("# " + table.TableName);
                // The header uses column captions, not names, so captions set through
                // ObjAttrCfg.SetColumnName appear here.
                writer.WriteLine(string.Join("\t", table.Columns.Cast<DataColumn>().Select(c => c.Caption)));
                // Each row becomes one line; DBNull cells become empty strings through Text.
                foreach (DataRow row in table.Rows)
                    writer.WriteLine(string.Join("\t", row.ItemArray.Select(Text)));
            }
            else if (value is System.Collections.Generic.IEnumerable<DataTable>)
            {
                foreach (DataTable table in (System.Collections.Generic.IEnumerable<DataTable>)value)
                    Print(table, writer);
            }
            else if (HoldsTables(value))
            {
                // A result holder prints its non-table members as a name line and a value line,
                // then prints each of its tables.
                MemberInfo[] others = Members(value).Where(m => !IsTable(m)).ToArray();
                if (others.Length > 0)   // 其他属性和字段一行，然后是各个表
                {
                    writer.WriteLine(string.Join("\t", others.Select(m => m.Name)));
                    writer.WriteLine(string.Join("\t", others.Select(m => Text(Value(m, value)))));
                }
                // Null table members are skipped, so an absent table prints nothing rather than an
                // empty section.
                foreach (MemberInfo member in Members(value).Where(m => IsTable(m) && Value(m, value) != null))
                    Print(Value(member, value), writer);
            }
            else if (value is IDictionary)
            {
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    // A table-valued entry prints its key alone as a title line and then the
                    // table; any other entry prints key, tab, value.
                    writer.WriteLine(Text(entry.Key) + (entry.Value is DataTable ? "" : "\t" + Text(entry.Value)));
                    if (entry.Value is DataTable)
                        Print(entry.Value, writer);
                }
            }
            else if (value is IEnumerable && !(value is string))
            {
                // last holds the previous item's type so that a header is written only when the
                // type changes; for example, three Foo items and then a Bar give headers before
                // the first Foo and before the Bar.
                Type last = null;
                foreach (object item in (IEnumerable)value)
                {
                    if (item is DataTable || item is System.Collections.Generic.IEnumerable<DataTable> || HoldsTables(item))   // 如ref参数带回的表
                    {
                        Print(item, writer);
                        // Resetting last forces a fresh header for the first plain item after a
                        // table.
                        last = null;
                        continue;
                    }
                    // A null item has a null type, and PrintObject writes it as an empty line.
                    Type type = item == null ? null : item.GetType();
                    PrintObject(item, writer, last != type);   // 类型变了时再输出标题行
                    last = type;
                }
            }
            else
            {
                PrintObject(value, writer, true);
            }
        }

        private static void PrintObject(object value, TextWriter writer, bool header)
        {
            // Null, strings, dates, primitives, decimals and enums are written as one bare line
            // with no header.
            if (IsSimple(value))
            {
                writer.WriteLine(Text(value));
                return;
            }
            MemberInfo[] members = Members(value);
            if (header)
                writer.WriteLine(string.Join("\t", members.Select(m => m.Name)));
            writer.WriteLine(string.Join("\t", members.Select(m => Text(Value(m, value)))));
        }

        /// <summary>
        /// 对象的公共属性和字段
        /// </summary>
        private static MemberInfo[] Members(object value)
        {
            // Properties with index parameters are excluded because GetValue(value, null) cannot
            // read them; properties come before fields in the returned order.
            return value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0)
                .Cast<MemberInfo>().Concat(value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)).ToArray();
        }

        private static object Value(MemberInfo member, object value)
        {
            return member is PropertyInfo ? ((PropertyInfo)member).GetValue(value, null) : ((FieldInfo)member).GetValue(value);
        }

        /// <summary>
        /// 有公共属性或字段是表或表的数组的对象（如核查结果、CFC统计结果），逐个输出这些表
        /// </summary>
        private static bool HoldsTables(object value)
        {
            // Enumerables are excluded so that collections go through the sequence branches
            // instead.
            return !IsSimple(value) && !(value is IEnumerable) && Members(value).Any(IsTable);
        }

        private static bool IsTable(MemberInfo member)
        {
            Type type = member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType;
            // The test uses the declared member type, not the runtime value, so a member typed
            // object that holds a table does not count.
            return typeof(DataTable).IsAssignableFrom(type) || typeof(System.Collections.Generic.IEnumerable<DataTable>).IsAssignableFrom(type);
        }

        private static bool IsSimple(object value)
        {
            // Decimal, DateTime and enums are listed separately because IsPrimitive is false for
            // them.
            return value == null || value is string || value is DateTime || value.GetType().IsPrimitive || value is decimal || value is Enum;
        }

        private static string Text(object value)
        {
            if (value == null || value is DBNull)
                return "";
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (value is IDictionary)   // 与参数的写法相同：键=值;键=值
                return string.Join(";", ((IDictionary)value).Keys.Cast<object>().Select(k => Text(k) + "=" + Text(((IDictionary)value)[k])));
            // Nested sequences are joined with commas; for example, an int array {1,2,3} becomes
            // 1,2,3.
            if (value is IEnumerable && !(value is string))
                return string.Join(",", ((IEnumerable)value).Cast<object>().Select(Text));
            // The invariant culture keeps '.' as the decimal separator whatever the machine
            // locale.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
