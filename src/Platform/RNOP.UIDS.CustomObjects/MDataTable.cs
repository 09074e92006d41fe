/*
 * Extends DataTable with column aliases, a Tag object and helpers that build derived tables.
 * Filter, Sort, Top, Group and the grouped Sum/Min/Max all draw rows through SelectRows, a
 * DataView over current rows, and copy them into a new table made by BuildTable or
 * SelectGroupByInto. Clone and Copy go through the overridden CreateInstance, so derived tables
 * keep the Tag and the alias table. The column-wise Sum, Min, Max and Avg return one object per
 * requested column, computed by DataTable.Compute or, for object-typed columns, by adding doubles.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;

namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 扩展的数据表：带列别名、标签，提供过滤、排序、取前N条、分组汇总等操作；
    /// 这些操作都返回新表，原表不变
    /// </summary>
    public class MDataTable : DataTable
    {
        /// <summary>
        /// 提示客户端表内容的表名
        /// </summary>
        public static class HintTableName
        {
            /// <summary>
            /// 扇区
            /// </summary>
            public const string SECTOR = "SECTOR";
        }

        /// <summary>
        /// Maps column name to alias. It stays null until first set and is shared by reference with
        /// tables made by Clone or Copy.
        /// </summary>
        private Hashtable aliasTable;
        private readonly Hashtable columnMap = new Hashtable();

        public MDataTable()
        {
        }

        public MDataTable(string tableName)
            : base(tableName)
        {
        }

        /// <summary>
        /// 附在表上的对象（如结果表的标题），随Clone、Copy、Filter、Sort、Top带到新表
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// 列名映射表
        /// </summary>
        public Hashtable ColumnMap
        {
            get { return columnMap; }
        }

        /// <summary>
        /// 列别名表（列名 -> 中文名），设置后即作为各列的标题
        /// </summary>
        public Hashtable AliasTable
        {
            get { return aliasTable; }
            // Assigning replaces the whole alias table and reapplies captions at once. Assigning
            // null leaves the current captions as they are.
            set
            {
                aliasTable = value;
                SetupCaptions();
            }
        }

        /// <summary>
        /// 设置一列的别名，并作为该列的标题
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <param name="alias">别名</param>
        public void SetAlias(string columnName, string alias)
        {
            // The alias table is created on first use. An alias for a column not yet in the table
            // is kept and applied later by SetupCaptions.
            if (aliasTable == null)
                aliasTable = new Hashtable();
            aliasTable[columnName] = alias;
            if (Columns.Contains(columnName))
                Columns[columnName].Caption = alias;
        }

        /// <summary>
        /// 按列别名表设置列标题；没有别名的列保持原标题
        /// </summary>
        public void SetupCaptions()
        {
            if (aliasTable == null)
                return;
            // Only columns that are present get a caption; entries for other names stay in the
            // table for later.
            foreach (DictionaryEntry entry in aliasTable)
            {
                string columnName = entry.Key.ToString();
                if (Columns.Contains(columnName))
                    Columns[columnName].Caption = Convert.ToString(entry.Value);
            }
        }

        /// <summary>
        /// 按表定义名设置列标题。没有表定义库，列标题同SetupCaptions()取自列别名表
        /// </summary>
        /// <param name="tableName">表定义名</param>
        public void SetupCaptions(string tableName)
        {
            SetupCaptions();
        }

        /// <summary>
        /// The cast holds because CreateInstance returns an MDataTable. Clone copies the schema
        /// only, while Copy also copies the rows.
        /// </summary>
        public new MDataTable Clone()
        {
            return (MDataTable)base.Clone();
        }

        public new MDataTable Copy()
        {
            return (MDataTable)base.Copy();
        }

        /// <summary>
        /// Clone、Copy建的新表也是MDataTable，并带上标签和列别名表
        /// </summary>
        protected override DataTable CreateInstance()
        {
            // Tag and the alias Hashtable are the same objects as in this table. So SetAlias on a
            // clone also adds to this table's alias map, though only the clone's column caption
            // changes. ColumnMap starts empty in the new table.
            MDataTable table = new MDataTable();
            table.Tag = Tag;
            table.aliasTable = aliasTable;
            return table;
        }

        /// <summary>
        /// 新建一个空的MDataTable，供数据库查询结果填充
        /// </summary>
        public static MDataTable CreateMDataTable()
        {
            return new MDataTable();
        }

        /// <summary>
        /// 把DataTable复制成MDataTable（结构、列标题和数据）
        /// </summary>
        public static MDataTable CopyFrom(DataTable table)
        {
            // Merging into an empty table copies the schema and the rows; Tag and aliases are not
            // set.
            MDataTable result = new MDataTable(table.TableName);
            result.Merge(table);
            return result;
        }

        /// <summary>
        /// 把DataTable转为MDataTable（复制一份，原表不变）
        /// </summary>
        public static MDataTable TableToMTable(DataTable table)
        {
            return CopyFrom(table);
        }

        /// <summary>
        /// 用给定的行（可来自结构相同的其他表）建一个与本表结构相同的新表
        /// </summary>
        /// <param name="rows">行</param>
        public MDataTable BuildTable(DataRow[] rows)
        {
            // Clone gives this table's schema with no rows. ImportRow then copies each row's
            // values in, leaving the source rows in their own tables.
            MDataTable result = Clone();
            foreach (DataRow row in rows)
            {
                result.ImportRow(row);
            }
            return result;
        }

        /// <summary>
        /// 取满足条件的行组成的新表，行的先后不变
        /// </summary>
        /// <param name="filter">过滤条件，如"oid='1' and cfc in (1,2)"</param>
        public MDataTable Filter(string filter)
        {
            return BuildTable(SelectRows(filter, string.Empty));
        }

        /// <summary>
        /// 取排好序的新表，排序相同的行先后不变；计算列在新表中是存着算出值的普通列，可以改写
        /// </summary>
        /// <param name="sort">排序，如"col1 desc,col2"</param>
        public MDataTable Sort(string sort)
        {
            DataRow[] rows = SelectRows(string.Empty, sort);
            MDataTable result = Clone();
            foreach (DataColumn column in result.Columns)
            {
                // Clearing the expression turns a computed column into a plain one. ImportRow then
                // stores the value already computed in the source row.
                if (column.Expression.Length > 0)
                {
                    column.Expression = string.Empty;
                    column.ReadOnly = false;
                }
            }
            // BuildTable clones the adjusted table again, so the final table inherits the cleared
            // expressions as well as the Tag and aliases.
            return result.BuildTable(rows);
        }

        /// <summary>
        /// 按排序取前n行组成的新表
        /// </summary>
        /// <param name="n">行数</param>
        /// <param name="sort">排序，如"col desc"</param>
        public MDataTable Top(int n, string sort)
        {
            DataRow[] rows = SelectRows(string.Empty, sort);
            // An n at or above the row count keeps every row. For example, Top(3, "x desc") on ten
            // rows gives the three largest x. A negative n makes Array.Resize throw.
            if (rows.Length > n)
                Array.Resize(ref rows, n);
            return BuildTable(rows);
        }

        /// <summary>
        /// 取满足条件的第一行（按原来的先后），没有时返回null
        /// </summary>
        public DataRow Select1(string filter)
        {
            DataRow[] rows = SelectRows(filter, string.Empty);
            return rows.Length > 0 ? rows[0] : null;
        }

        /// <summary>
        /// 取若干列的不重复值，按这些列排序
        /// </summary>
        /// <param name="columnNames">列名，多个以逗号分隔</param>
        public MDataTable Group(string columnNames)
        {
            // Every listed column is both a group key and a plain field. Each output row therefore
            // holds one distinct key combination, taken from the group's last row.
            return SelectGroupByInto(TableName, columnNames, string.Empty, columnNames);
        }

        /// <summary>
        /// 分组汇总，返回新表。
        /// 字段形如"sum(a) a,count(b),c 别名"：汇总函数有sum、count、avg、max、min、first、last，
        /// 汇总列没有别名时列名为"函数of列名"（如countofb），count是分组内的行数；
        /// 不汇总的列取分组内（按原来的先后）最后一行的值。结果按分组列排序。
        /// </summary>
        /// <param name="tableName">新表名</param>
        /// <param name="fieldList">字段列表，以逗号分隔</param>
        /// <param name="rowFilter">过滤条件，空为全部行</param>
        /// <param name="groupBy">分组列，以逗号分隔</param>
        public MDataTable SelectGroupByInto(string tableName, string fieldList, string rowFilter, string groupBy)
        {
            MDataTable result = new MDataTable(tableName);
            // Each field is parsed into a source column, an aggregate and an output name. For
            // example, 'sum(a) a' sums a into a column named a, 'count(b)' counts into countofb,
            // and 'c x' copies c into column x.
            string[] fields = fieldList.Split(',');
            string[] names = new string[fields.Length];
            string[] aggregates = new string[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                string[] parts = fields[i].Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string name = parts[0];
                string aggregate = string.Empty;
                int index = name.IndexOf('(');
                if (index >= 0)
                {
                    aggregate = name.Substring(0, index).Trim().ToLower();
                    name = name.Substring(index + 1).TrimEnd(')').Trim();
                }
                string alias = parts.Length > 1 ? parts[1] : (aggregate.Length > 0 ? aggregate + "of" + name : name);
                names[i] = name;
                aggregates[i] = aggregate;

                // An unknown column name returns null here, and the next line then throws
                // NullReferenceException.
                DataColumn source = Columns[name];
                Type type = source.DataType;
                // Count columns are int and avg columns are double; every other output column
                // keeps the source type.
                if (aggregate == "count")
                    type = typeof(int);
                else if (aggregate == "avg")
                    type = typeof(double);
                DataColumn column = result.Columns.Add(alias, type);
                // The source caption is carried over only when the output keeps the source
                // column's name.
                if (alias == source.ColumnName)
                    column.Caption = source.Caption;
            }

            // The trimmed keys are used for comparing rows. The raw groupBy string also serves as
            // the sort, so the rows of one group arrive one after another.
            string[] keys = groupBy.Split(',');
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i] = keys[i].Trim();
            }

            DataRow lastRow = null;
            DataRow target = null;
            int rowCount = 0;
            // Holds per-field running totals and non-null counts for avg, reset at each new group.
            double[] sums = new double[fields.Length];
            int[] valueCounts = new int[fields.Length];
            foreach (DataRow row in SelectRows(rowFilter, groupBy))
            {
                // A key change closes the current group: its row is added, and a fresh row with
                // every field DBNull starts the next group.
                if (lastRow == null || !SameGroup(lastRow, row, keys))
                {
                    if (target != null)
                        result.Rows.Add(target);
                    target = result.NewRow();
                    rowCount = 0;
                    Array.Clear(sums, 0, sums.Length);
                    Array.Clear(valueCounts, 0, valueCounts.Length);
                }
                rowCount++;
                for (int i = 0; i < names.Length; i++)
                {
                    object value = row[names[i]];
                    switch (aggregates[i])
                    {
                        case "count":
                            // This is overwritten on every row, so it ends as the group's row
                            // count, rows with null values included.
                            target[i] = rowCount;
                            break;
                        case "sum":
                            // Add skips DBNull, so a group whose values are all null stays DBNull.
                            target[i] = Add(target[i], value);
                            break;
                        case "avg":
                            // This keeps a running mean over non-null values: 2, null, 4 gives 6 /
                            // 2 = 3. A group whose values are all null stays DBNull.
                            if (value != DBNull.Value)
                            {
                                sums[i] += Convert.ToDouble(value);
                                valueCounts[i]++;
                                target[i] = sums[i] / valueCounts[i];
                            }
                            break;
                        case "max":
                            // Comparer.Default compares the raw values, and the first non-null
                            // value seeds the result.
                            if (value != DBNull.Value && (target[i] == DBNull.Value || Comparer.Default.Compare(value, target[i]) > 0))
                                target[i] = value;
                            break;
                        case "min":
                            if (value != DBNull.Value && (target[i] == DBNull.Value || Comparer.Default.Compare(value, target[i]) < 0))
                                target[i] = value;
                            break;
                        case "first":
                            // Only the group's first row is taken, even when its value is null.
                            if (rowCount == 1)
                                target[i] = value;
                            break;
                        // Plain fields and 'last' both land here. Each row overwrites the value,
                        // leaving the value from the group's last row.
                        default:
                            target[i] = value;
                            break;
                    }
                }
                lastRow = row;
            }
            // Adds the final group. With no matching rows, target stays null and the result table
            // is empty.
            if (target != null)
                result.Rows.Add(target);
            return result;
        }

        /// <summary>
        /// 各列之和（满足条件的行），没有行时为DBNull
        /// </summary>
        public object[] Sum(string[] columnNames)
        {
            return Sum(columnNames, string.Empty);
        }

        /// <summary>
        /// 各列之和（满足条件的行），没有行时为DBNull
        /// </summary>
        public object[] Sum(string[] columnNames, string filter)
        {
            return Aggregate("Sum", columnNames, filter);
        }

        /// <summary>
        /// 按分组列分组求各列之和，返回分组列和求和列组成的新表
        /// </summary>
        public MDataTable Sum(string[] columnNames, string filter, string[] groupBy)
        {
            return AggregateBy("sum", columnNames, filter, groupBy);
        }

        /// <summary>
        /// 各列的最小值（满足条件的行）
        /// </summary>
        public object[] Min(string[] columnNames, string filter)
        {
            return Aggregate("Min", columnNames, filter);
        }

        /// <summary>
        /// 按分组列分组求各列的最小值，返回分组列和最小值列组成的新表
        /// </summary>
        public MDataTable Min(string[] columnNames, string filter, string[] groupBy)
        {
            return AggregateBy("min", columnNames, filter, groupBy);
        }

        /// <summary>
        /// 各列的最大值（满足条件的行）
        /// </summary>
        public object[] Max(string[] columnNames, string filter)
        {
            return Aggregate("Max", columnNames, filter);
        }

        /// <summary>
        /// 各列的平均值（满足条件的行，空值不计），为double，没有值时为DBNull
        /// </summary>
        public object[] Avg(string[] columnNames, string filter)
        {
            // Sum and Count are computed separately for each column. Sums of 6 with a count of 3
            // give 2.0, and a zero count gives DBNull instead of a division.
            object[] sums = Aggregate("Sum", columnNames, filter);
            object[] counts = Aggregate("Count", columnNames, filter);
            object[] result = new object[columnNames.Length];
            for (int i = 0; i < result.Length; i++)
            {
                int count = Convert.ToInt32(counts[i]);
                result[i] = count == 0 ? (object)DBNull.Value : Convert.ToDouble(sums[i]) / count;
            }
            return result;
        }

        private object[] Aggregate(string function, string[] columnNames, string filter)
        {
            object[] result = new object[columnNames.Length];
            for (int i = 0; i < columnNames.Length; i++)
            {
                // Object-typed columns under Sum go to SumOfObjectColumn. Everything else becomes
                // a call such as Compute("Max([x])", filter).
                if (function == "Sum" && Columns[columnNames[i]].DataType == typeof(object))
                    result[i] = SumOfObjectColumn(columnNames[i], filter);
                else
                    result[i] = Compute(function + "([" + columnNames[i] + "])", filter);
            }
            return result;
        }

        /// <summary>
        /// 类型为object的列（数据库表达式列，如sum(...)的结果）之和：DataTable不能直接对它求和，各值按double相加
        /// </summary>
        private object SumOfObjectColumn(string columnName, string filter)
        {
            // A scratch one-column double table lets DataTable.Compute do the adding. Each value
            // is converted with the invariant culture, so a string '1.5' reads as 1.5 and a
            // non-numeric value throws.
            DataTable values = new DataTable();
            values.Columns.Add("value", typeof(double));
            foreach (DataRow row in SelectRows(filter, string.Empty))
            {
                values.Rows.Add(row[columnName] == DBNull.Value ? DBNull.Value : (object)Convert.ToDouble(row[columnName], CultureInfo.InvariantCulture));
            }
            return values.Compute("Sum(value)", string.Empty);
        }

        private MDataTable AggregateBy(string function, string[] columnNames, string filter, string[] groupBy)
        {
            // Builds a field list such as 'city,sum(x) x' for groupBy {city} and columns {x}. Each
            // aggregate keeps its column name, and the keys become plain fields.
            string keys = string.Join(",", groupBy);
            StringBuilder fieldList = new StringBuilder(keys);
            foreach (string columnName in columnNames)
            {
                fieldList.AppendFormat(",{0}({1}) {1}", function, columnName);
            }
            return SelectGroupByInto(TableName, fieldList.ToString(), filter, keys);
        }

        /// <summary>
        /// 按条件和排序取行；没有排序或排序相同的行保持原来的先后
        /// </summary>
        private DataRow[] SelectRows(string filter, string sort)
        {
            // CurrentRows leaves out deleted rows and uses the current values of modified ones.
            DataView view = new DataView(this, filter, sort, DataViewRowState.CurrentRows);
            DataRow[] rows = new DataRow[view.Count];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = view[i].Row;
            }
            return rows;
        }

        /// <summary>
        /// Two rows are in one group when every key matches. Non-string keys are compared with
        /// Equals, so two DBNull keys match.
        /// </summary>
        private static bool SameGroup(DataRow row1, DataRow row2, string[] keys)
        {
            foreach (string key in keys)
            {
                object value1 = row1[key];
                object value2 = row2[key];
                // Strings are compared with the table's Locale, ignoring kana type and width, and
                // ignoring case unless CaseSensitive is set. So 'ABC' and 'abc' share a group in a
                // case-insensitive table.
                if (value1 is string && value2 is string)
                {
                    DataTable table = row1.Table;
                    CompareOptions options = CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;
                    if (!table.CaseSensitive)
                        options |= CompareOptions.IgnoreCase;
                    if (table.Locale.CompareInfo.Compare((string)value1, (string)value2, options) != 0)
                        return false;
                }
                else if (!value1.Equals(value2))
                    return false;
            }
            return true;
        }

        private static object Add(object sum, object value)
        {
            // DBNull adds nothing, and the first non-null value is taken unchanged.
            if (value == DBNull.Value)
                return sum;
            if (sum == DBNull.Value)
                return value;
            // A double or float value switches to double arithmetic. All other values, such as int
            // or decimal, are added as decimal, so 3 + 4 gives decimal 7.
            if (value is double || value is float)
                return Convert.ToDouble(sum) + Convert.ToDouble(value);
            return Convert.ToDecimal(sum) + Convert.ToDecimal(value);
        }
    }
}
