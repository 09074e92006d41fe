/*
 * Turns command-line argument strings into values of method parameter types and chooses the
 * overload they fit. Convert is recursive: it strips ref and Nullable, handles scalars directly,
 * loads tables from tab-separated files through ReadTable, builds arrays and lists one element at
 * a time, and otherwise reads dictionaries or objects from "name=value" pairs cut by Split, which
 * ignores separators inside braces. Bind runs Convert for each candidate with the right parameter
 * count and keeps the one with the highest Specificity sum, so a typed overload is chosen before a
 * string one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RNOP.UIDS.CDMA.Host
{
    /// <summary>
    /// 把命令行的参数文本转成方法参数的类型
    /// </summary>
    public static class Arguments
    {
        /// <summary>
        /// 转换规则：- 为null；枚举用名称或数值；日期为2010-06-01或2010-06-01T08:00；
        /// 数组和列表用逗号分隔（[]为空）；表和行的列表为制表符分隔的文件名；字典为"键=值;键=值"；对象为"属性=值;属性=值"，属性名不区分大小写（没有无参构造函数时为构造函数的参数名）；
        /// 列表中的对象和作为值的对象可以写在{}中，其中的逗号和分号属于这个对象。
        /// </summary>
        public static object Convert(string text, Type type)
        {
            // A ref or out parameter is converted to its element type.
            if (type.IsByRef)
                type = type.GetElementType();
            // "-" gives null only for types that can hold it; for a plain int it falls through to
            // parsing and fails.
            if (text == "-" && (!type.IsValueType || Nullable.GetUnderlyingType(type) != null))
                return null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture);
            if (type.IsPrimitive || type == typeof(decimal))
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            if (typeof(DataTable).IsAssignableFrom(type))
                return ReadTable(text, type);
            Type element = ElementType(type);
            // Arrays or lists of rows load the whole file as a plain DataTable and take its rows.
            if (element == typeof(DataRow))
                return type.IsArray ? (object)ReadTable(text, typeof(DataTable)).Rows.Cast<DataRow>().ToArray() : ReadTable(text, typeof(DataTable)).Rows.Cast<DataRow>().ToList();
            if (element != null)
            {
                // "[]" and "" both give zero elements; "{x=1;y=2},{x=3;y=4}" gives two items
                // because commas and semicolons inside braces are kept.
                string[] items = text == "[]" || text == "" ? new string[0] : Split(text, ',');
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(Convert(items[i], element), i);
                if (type.IsArray)
                    return array;
                // Interface targets such as IList<T> or IEnumerable<T> receive a List<T>, which
                // implements them all.
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in array)
                    list.Add(item);
                return list;
            }
            // Only one pair of outer braces is removed, the form used for an object nested in a
            // list or a value.
            if (text.StartsWith("{") && text.EndsWith("}"))
                text = text.Substring(1, text.Length - 2);
            // Empty pairs are dropped, so a trailing ";" is allowed.
            string[] pairs = Split(text, ';').Where(p => p.Length > 0).ToArray();
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Dictionary<,>) || type.GetGenericTypeDefinition() == typeof(IDictionary<,>)))
            {
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(type.GetGenericArguments()));
                Type[] types = type.GetGenericArguments();
                // Each pair is split at its first "=" only, so values may contain "="; a pair
                // without "=" makes pair[1] throw IndexOutOfRangeException, which Bind treats as a
                // mismatch.
                foreach (string[] pair in pairs.Select(p => p.Split(new[] { '=' }, 2)))
                    dictionary.Add(Convert(pair[0].Trim(), types[0]), Convert(pair[1], types[1]));
                return dictionary;
            }
            // Types without a public parameterless constructor are built from a constructor whose
            // parameter names match the pairs.
            if (type.GetConstructor(Type.EmptyTypes) == null)
                return Construct(type, pairs);
            object obj = Activator.CreateInstance(type, true);
            foreach (string pair in pairs)
            {
                int eq = pair.IndexOf('=');
                if (eq < 0)
                    throw new ArgumentException("对象参数应为 属性=值;属性=值: " + text);
                string name = pair.Substring(0, eq).Trim();
                string value = pair.Substring(eq + 1);
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
                // An exact-case match is tried first, so a property spelled exactly still resolves
                // when another property differs from it only in case.
                PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance) ?? type.GetProperty(name, flags);
                FieldInfo field = type.GetField(name, flags);
                // A read-only property falls back to a field with the same name, and if there is
                // none an error is raised.
                if (property != null && property.CanWrite)
                    property.SetValue(obj, Convert(value, property.PropertyType), null);
                else if (field != null)
                    field.SetValue(obj, Convert(value, field.FieldType));
                else
                    throw new ArgumentException(type.Name + "没有可设置的属性" + name);
            }
            return obj;
        }

        /// <summary>
        /// 表：制表符分隔的文本文件，如call输出的表（可有"# 表名"行，然后是列名行和数据行）；值都是call输出的时间（或为空）的列为时间列
        /// </summary>
        private static DataTable ReadTable(string file, Type type)
        {
            DataTable table = (DataTable)Activator.CreateInstance(type);
            // Blank lines are removed before the header and column lines are found.
            string[] lines = File.ReadAllLines(file).Where(l => l.Length > 0).ToArray();
            int first = lines.Length > 0 && lines[0].StartsWith("# ") ? 1 : 0;
            if (first == 1)
                table.TableName = lines[0].Substring(2);
            string[][] rows = lines.Skip(first + 1).Select(l => l.Split('\t')).ToArray();
            DateTime time;
            // Column names come from the first line after the optional "# name" line.
            string[] columns = lines[first].Split('\t');
            // A column is DateTime only when some row has a value and every non-empty value
            // matches yyyy-MM-dd HH:mm:ss exactly; one date-only value turns it into string. A row
            // shorter than the header throws IndexOutOfRangeException here.
            for (int i = 0; i < columns.Length; i++)
                table.Columns.Add(columns[i], rows.Any(r => r[i] != "") && rows.All(r => r[i] == "" || DateTime.TryParseExact(r[i], "yyyy-MM-dd HH:mm:ss",
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out time)) ? typeof(DateTime) : typeof(string));
            foreach (string[] row in rows)
                table.Rows.Add(row.Select((v, i) => v == "" && table.Columns[i].DataType == typeof(DateTime) ? (object)DBNull.Value : v).ToArray());
            return table;
        }

        /// <summary>
        /// 没有无参构造函数的对象：用参数名与"名=值"的名相同（不区分大小写）的公共构造函数创建
        /// </summary>
        private static object Construct(Type type, string[] pairs)
        {
            // Keys are compared without case, so a duplicate name in any case throws from
            // ToDictionary; a pair without "=" maps to null.
            Dictionary<string, string> values = pairs.Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0].Trim(), p => p.Length > 1 ? p[1] : null, StringComparer.OrdinalIgnoreCase);
            foreach (ConstructorInfo constructor in type.GetConstructors())
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                // Both the count and every name must match; the first fitting constructor in
                // GetConstructors order is used.
                if (parameters.Length == values.Count && parameters.All(p => values.ContainsKey(p.Name)))
                    return constructor.Invoke(parameters.Select(p => Convert(values[p.Name], p.ParameterType)).ToArray());
            }
            throw new ArgumentException(type.Name + "没有参数为" + string.Join(",", values.Keys) + "的构造函数");
        }

        /// <summary>
        /// 按分隔符拆分，{}中的分隔符不拆
        /// </summary>
        private static string[] Split(string text, char separator)
        {
            List<string> parts = new List<string>();
            // depth counts open braces, and a separator is taken only at depth 0.
            int depth = 0, start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '{')
                    depth++;
                else if (text[i] == '}')
                    depth--;
                else if (text[i] == separator && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            // The last piece is always added, so "" gives one empty string and "a," gives "a" and
            // "".
            parts.Add(text.Substring(start));
            return parts.ToArray();
        }

        /// <summary>
        /// 数组或泛型列表接口（IList、List、ICollection、IEnumerable）的元素类型，其他类型为null
        /// </summary>
        private static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                // Other generic types, such as dictionaries, return null and are read as pairs
                // instead.
                if (definition == typeof(List<>) || definition == typeof(IList<>) || definition == typeof(ICollection<>) || definition == typeof(IEnumerable<>))
                    return type.GetGenericArguments()[0];
            }
            return null;
        }

        /// <summary>
        /// 在参数个数相同且参数都能转换的方法（或构造函数）中取参数类型最具体的一个（数值、日期、枚举、对象先于数组和列表，数组和列表先于字符串），
        /// 同样具体的取先声明的；返回转换后的参数
        /// </summary>
        public static T Bind<T>(IEnumerable<T> candidates, string[] args, out object[] values) where T : MethodBase
        {
            T bound = null;
            values = null;
            int best = -1;
            foreach (T method in candidates)
            {
                ParameterInfo[] parameters = method.GetParameters();
                // The count must match exactly, so optional parameters cannot be left out.
                if (parameters.Length != args.Length)
                    continue;
                try
                {
                    // A conversion failure of a listed exception type skips this candidate; any
                    // other exception type passes out of Bind.
                    object[] converted = parameters.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                    int specific = parameters.Sum(p => Specificity(p.ParameterType));
                    // Only a strictly higher score replaces the current choice, so ties keep the
                    // earlier candidate. For (string) and (int) with "5", int scores 2 against 0
                    // and wins; with "x", int fails to parse and string is chosen.
                    if (specific > best)
                    {
                        bound = method;
                        values = converted;
                        best = specific;
                    }
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is InvalidCastException || ex is OverflowException || ex is MissingMethodException
                    || ex is IOException || ex is IndexOutOfRangeException)
                {
                }
            }
            // Null, with values left null, when no candidate fits.
            return bound;
        }

        /// <summary>
        /// 以"属性=值;属性=值"给出的对象（不是字符串、表、数组、列表或字典）
        /// </summary>
        public static bool IsObject(Type type)
        {
            // Excludes every IEnumerable, so arrays, lists and dictionaries are not objects even
            // though they are classes.
            return type.IsClass && type != typeof(string) && type != typeof(object) && !typeof(DataTable).IsAssignableFrom(type) && !typeof(IEnumerable).IsAssignableFrom(type);
        }

        /// <summary>
        /// 字符串（和object）接受任何文本为0，数组和列表为1，其他类型为2
        /// </summary>
        private static int Specificity(Type type)
        {
            if (type.IsByRef)
                type = type.GetElementType();
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object))
                return 0;
            // Nullable<int> scores like int, which is 2; int[] scores 1.
            return ElementType(type) != null ? 1 : 2;
        }
    }
}
