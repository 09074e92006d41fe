/*
 * Evaluates formula text in three steps. It rewrites AND/OR function calls and C-style operators
 * into the expression syntax that DataTable.Compute accepts. It then evaluates the result on a
 * throwaway DataTable.
 */
using System.Data;
using System.Text.RegularExpressions;

namespace MetarExpression
{
    /// <summary>
    /// 公式计算：代入数值后的公式（四则运算、括号、比较和逻辑运算）求值
    /// </summary>
    public class Expression
    {
        private readonly MFunctionManager _functionManager;
        private string _configFile;

        /// <param name="functionManager">函数管理器</param>
        public Expression(MFunctionManager functionManager)
        {
            _functionManager = functionManager;
        }

        /// <summary>
        /// 指定函数配置文件。公式只用运算符，不从中读取函数。
        /// </summary>
        public void Init(string configFile)
        {
            _configFile = configFile;
        }

        /// <summary>
        /// 计算公式的值，如"12/40*100"得30，"3>2 and 1<2"或"3>2 && 1<2"得True（&&、||、==同and、or、=；
        /// 函数AND(条件,条件)、OR(条件,条件)同and、or）
        /// </summary>
        public object Compute(string formula)
        {
            // Only calls whose two arguments contain no parentheses or commas are rewritten; for
            // example, AND(a>1,b<2) becomes ((a>1) AND (b<2)), while nested calls stay as they
            // are.
            formula = Regex.Replace(formula, @"\b(AND|OR)\s*\(([^(),]*),([^(),]*)\)", m => "((" + m.Groups[2].Value + ") " + m.Groups[1].Value + " (" + m.Groups[3].Value + "))", RegexOptions.IgnoreCase);
            // DataTable expressions use the words and and or, and a single = for equality.
            formula = formula.Replace("&&", " and ").Replace("||", " or ").Replace("==", "=");
            // The empty filter evaluates the expression without any rows, and a new table per call
            // carries no state between formulas.
            return new DataTable().Compute(formula, string.Empty);
        }
    }
}
