// Stand-in for the Oracle server: the Oracle (and MySQL) functions the program's SQL calls,
// registered with SQLite. Datetimes are text in the form yyyy-MM-dd HH:mm:ss.
using System;
using System.Globalization;
using System.Data.SQLite;

namespace RNOP.Stubs.Oracle
{
    public static class OracleFunctions
    {
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        private static bool registered;

        public static void Register()
        {
            if (registered)
                return;
            registered = true;
            foreach (Type type in typeof(OracleFunctions).GetNestedTypes())
                SQLiteFunction.RegisterFunction(type);
        }

        /// <summary>Reads a date from a DateTime or from text in any common layout.</summary>
        public static bool TryParseDate(object value, string netFormat, out DateTime date)
        {
            if (value is DateTime)
            {
                date = (DateTime)value;
                return true;
            }
            string text = value as string;
            date = DateTime.MinValue;
            if (text == null)
                return false;
            text = text.Trim();
            if (netFormat != null && DateTime.TryParseExact(text, netFormat, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date))
                return true;
            return DateTime.TryParse(text.Replace('/', '-'), CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date);
        }

        /// <summary>Turns an Oracle (or MySQL %) date format into a .NET one.</summary>
        public static string ToNetFormat(string format)
        {
            // "mi" are minutes, "mm" months: keep them apart while replacing
            string f = format.ToLowerInvariant().Replace("hh24", "HH").Replace("mi", "\u0001").Replace("mm", "MM")
                .Replace("%y", "yyyy").Replace("%m", "MM").Replace("%d", "dd").Replace("%h", "HH").Replace("%i", "\u0001").Replace("%s", "ss")
                .Replace("hh", "HH");
            return f.Replace("\u0001", "mm");
        }

        [SQLiteFunction(Name = "nvl", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Nvl : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0] == null || args[0] is DBNull ? args[1] : args[0];
            }
        }

        [SQLiteFunction(Name = "to_date", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class ToDate : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime date;
                string format = args.Length > 1 ? args[1] as string : null;
                // Unlike Oracle's TO_DATE, which raises an error on text that doesn't fit, this
                // gives NULL. With no format it accepts any common layout rather than the
                // session's default date format.
                if (!TryParseDate(args[0], format == null ? null : ToNetFormat(format), out date))
                    return DBNull.Value;
                return date.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            }
        }

        [SQLiteFunction(Name = "str_to_date", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class StrToDate : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime date;
                string format = ToNetFormat((string)args[1]);
                if (!TryParseDate(args[0], format, out date))
                    return DBNull.Value;
                return date.ToString(format.Contains("HH") ? DateTimeFormat : "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
        }

        [SQLiteFunction(Name = "to_char", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class ToChar : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime date;
                if (args[0] is DBNull)
                    return DBNull.Value;
                if (args.Length > 1 && !(args[0] is long || args[0] is double) && TryParseDate(args[0], null, out date))
                    return date.ToString(ToNetFormat((string)args[1]), CultureInfo.InvariantCulture);
                // A number comes back as plain text and its format argument is ignored, unlike
                // Oracle's TO_CHAR, which applies the given number format.
                return Convert.ToString(args[0], CultureInfo.InvariantCulture);
            }
        }

        [SQLiteFunction(Name = "trunc", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class Trunc : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime date;
                if (args[0] is DBNull)
                    return DBNull.Value;
                if (args[0] is long)
                    return args[0];
                if (args[0] is double)
                {
                    double scale = Math.Pow(10, args.Length > 1 ? Convert.ToInt32(args[1]) : 0);
                    return Math.Truncate((double)args[0] * scale) / scale;
                }
                if (TryParseDate(args[0], null, out date))
                    return date.Date.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
                return DBNull.Value;
            }
        }

        [SQLiteFunction(Name = "to_number", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class ToNumber : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is DBNull || args[0] is long || args[0] is double)
                    return args[0];
                string text = Convert.ToString(args[0], CultureInfo.InvariantCulture).Trim();
                long integer;
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
                    return integer;
                return double.Parse(text, CultureInfo.InvariantCulture);
            }
        }

        [SQLiteFunction(Name = "sysdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class Sysdate : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                // Gives the local clock as text, whereas Oracle's SYSDATE is a DATE value taken
                // from the database server's clock.
                return DateTime.Now.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            }
        }

        [SQLiteFunction(Name = "mod", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Mod : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is DBNull || args[1] is DBNull)
                    return DBNull.Value;
                // A zero divisor throws here for integers and gives NaN for reals, while Oracle's
                // MOD(m, 0) returns m.
                if (args[0] is long && args[1] is long)
                    return (long)args[0] % (long)args[1];
                return Convert.ToDouble(args[0]) % Convert.ToDouble(args[1]);
            }
        }
    }
}
