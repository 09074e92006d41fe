/*
 * Translates codes into English or local names by looking them up in two dictionaries that
 * subclasses fill. Both lookups share one helper.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.BLL.Share
{
    /// <summary>
    /// 代号到名字转换的基类：子类在构造时填好两个字典（代号→英文名、代号→本地名）
    /// </summary>
    public abstract class CodeNameTranslator : ICodeNameTranslator
    {
        /// <summary>代号→英文名</summary>
        protected IDictionary<string, string> _enNameDict;

        /// <summary>代号→本地名</summary>
        protected IDictionary<string, string> _lcNameDict;

        public string GetEnName(string code)
        {
            return Lookup(_enNameDict, code);
        }

        public string GetLcName(string code)
        {
            return Lookup(_lcNameDict, code);
        }

        private static string Lookup(IDictionary<string, string> dict, string code)
        {
            string name;
            // A null code, a dictionary not yet filled or a code with no entry all return the code
            // itself, e.g. "ABC" with no entry gives "ABC".
            if (code != null && dict != null && dict.TryGetValue(code, out name))
                return name;
            return code;
        }
    }
}
