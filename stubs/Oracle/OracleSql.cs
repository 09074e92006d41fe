// Stand-in for the Oracle server: turns the few Oracle constructs that SQLite lacks into SQLite's.
using System.Text;
using System.Text.RegularExpressions;

namespace RNOP.Stubs.Oracle
{
    public static class OracleSql
    {
        private static readonly Regex Sysdate = new Regex(@"\bsysdate\b(?!\s*\()", RegexOptions.IgnoreCase);
        private static readonly Regex SelectRownum = new Regex(@"\bselect\s+rownum\b", RegexOptions.IgnoreCase);
        private static readonly Regex DateDifference = new Regex(@"\(\s*(nvl\(\s*[\w.]+\s*,\s*sysdate\(\)\s*\))\s*-\s*([\w.]+)\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex RownumLimit = new Regex(@"\b(where|and)\s+rownum\s*(<=|<)\s*(\d+)", RegexOptions.IgnoreCase);
        private static readonly Regex ToCharOpen = new Regex(@"\bto_char\s*\([^()']*,\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex BlockBegin = new Regex(@"^\s*begin\s+(?!transaction\b)", RegexOptions.IgnoreCase);
        private static readonly Regex BlockEnd = new Regex(@"\bend\s*;\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex CompoundStart = new Regex(@"^\s*\(\s*select\b", RegexOptions.IgnoreCase);
        private static readonly Regex ParenthesizedSelect = new Regex(@"(^\s*|\bunion(?:\s+all)?\s*)\(\s*select\b", RegexOptions.IgnoreCase);
        private static readonly Regex ToCharNumberComparison = new Regex(@"^(\s*\))(\s*(?:=|<>|!=|<=|>=|<|>)\s*-?\d)");

        /// <summary>
        /// Rewrites, outside string literals: bare sysdate to sysdate(); "select rownum" to a row number;
        /// "where/and rownum &lt;= N" to a LIMIT at the end of the statement; the difference of two dates
        /// "(nvl(x,sysdate)-y)" to days, as Oracle counts it; "to_char(x,'fmt')=10" to a number comparison, as Oracle
        /// converts the text to the number ("to_char(x,'fmt')+0=10"); an anonymous block "begin s1; s2; end;" to its
        /// statements; a statement "(select ...) union all (select ...)" to "select * from (select ...) union all select * from
        /// (select ...)", as SQLite takes no parenthesised select in a compound.
        /// </summary>
        public static string Rewrite(string sql)
        {
            if (sql == null)
                return null;
            StringBuilder result = new StringBuilder();
            string limit = null;
            string[] parts = sql.Split('\'');
            int last = parts.Length - 1;
            if (last % 2 == 0 && BlockBegin.IsMatch(parts[0]) && BlockEnd.IsMatch(parts[last]))
            {
                parts[last] = BlockEnd.Replace(parts[last], "");
                parts[0] = BlockBegin.Replace(parts[0], "");
            }
            bool compound = CompoundStart.IsMatch(parts[0]);
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (i % 2 == 0)
                {
                    if (compound)
                        part = ParenthesizedSelect.Replace(part, "$1select * from (select");
                    part = Sysdate.Replace(part, "sysdate()");
                    part = DateDifference.Replace(part, "(julianday($1) - julianday($2))");
                    part = SelectRownum.Replace(part, "select row_number() over ()");
                    part = RownumLimit.Replace(part, m =>
                    {
                        int n = int.Parse(m.Groups[3].Value);
                        limit = (m.Groups[2].Value == "<" ? n - 1 : n).ToString();
                        return m.Groups[1].Value + " 1=1";
                    });
                    if (i >= 2 && ToCharOpen.IsMatch(parts[i - 2]))
                        part = ToCharNumberComparison.Replace(part, "$1+0$2");
                }
                if (i > 0)
                    result.Append('\'');
                result.Append(part);
            }
            if (limit != null)
                result.Append(" limit ").Append(limit);
            return result.ToString();
        }
    }
}
