/*
 * Maps one indicator row of an evaluation template, keyed by template id, the user or system flag
 * and the item's sequence number. It also pulls the %name% parameters out of the judgement
 * expression so they can be given values during analysis.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UI.CDMA.AnalysisSpecialCell.Evaluation
{
    /// <summary>
    /// 评估模板的指标项（mod_evaluation_item）：表达式中的 %参数% 在分析时代入数值
    /// </summary>
    [TableMap("mod_evaluation_item", CacheScope.None)]
    public class clsEvaluationItem
    {
        /// <summary>模板编号</summary>
        [FieldMap]
        public string TempId { get; set; }

        /// <summary>1为用户模板，0为系统模板</summary>
        [FieldMap]
        public int IsUser { get; set; }

        /// <summary>模板中的序号</summary>
        [FieldMap]
        public int ItemId { get; set; }

        /// <summary>指标名称</summary>
        [FieldMap]
        public string ItemRemark { get; set; }

        /// <summary>判定表达式，如 %ec_io% &lt; -13 and %t_space% &lt; 500</summary>
        [FieldMap]
        public string ItemExpression { get; set; }

        /// <summary>占比门限表达式，如 %percent% &gt;= 0.3</summary>
        [FieldMap]
        public string ItemThresholdExpression { get; set; }

        /// <summary>
        /// 判定表达式用到的参数（%名称%），按出现顺序
        /// </summary>
        public string[] GetItemCounterKeyList()
        {
            List<string> keys = new List<string>();
            // A parameter is a percent sign, then one or more characters that are neither percent
            // nor whitespace, then a percent sign, and the percent signs are kept. For "%ec_io% <
            // -13 and %t_space% < 500" this gives {"%ec_io%", "%t_space%"}. A repeated parameter
            // appears once for each time it occurs, and a null expression gives an empty array.
            foreach (Match match in Regex.Matches(ItemExpression ?? string.Empty, @"%[^%\s]+%"))
                keys.Add(match.Value);
            return keys.ToArray();
        }
    }
}
