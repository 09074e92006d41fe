/*
 * Reads and writes the three kinds of component templates, each kept in its own table with its own
 * id and name columns. Every reader appends a where clause to a select text from SqlContent,
 * matching analysisname (in id order) or one template id, and fills an MDataTable through Query.
 * Every Save* method flattens its object's current structure into delimited text columns and
 * passes them to Save, together with the columns every ModelObject shares; Save then inserts or
 * updates. Every Delete* removes rows by id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.Template;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.Template
{
    /// <summary>
    /// 分析模板的组成模板（网元范围mod_pmq_nearea_list_info、计算表达式mod_pmq_guide_info、结果显示mod_pmq_result_info）的读写。
    /// 组成模板按分析名称（分析模型的modle_type）归类；编号为-1的模板是新模板，保存时取新编号。
    /// </summary>
    internal static class ChildTemplate
    {
        #region 网元范围模板

        /// <summary>
        /// Returns full rows for all range templates of one analysis, in id order. The analysis
        /// name is quote-escaped before it goes into the literal.
        /// </summary>
        public static MDataTable GetAreaTemplataInfo(string analysisName)
        {
            return Query(SqlContent.modlRegionInfoSql + " where analysisname='" + Escape(analysisName) + "' order by nearea_modl_id");
        }

        public static MDataTable GetAreaTemplataInfoByModlID(string modlId)
        {
            return Query(SqlContent.modlRegionInfoSql + " where nearea_modl_id='" + Escape(modlId) + "'");
        }

        public static MDataTable GetSimpleAreaTemplataInfo(string analysisName)
        {
            return Query(SqlContent.modlSimpleRegionInfoSql + " where analysisname='" + Escape(analysisName) + "' order by nearea_modl_id");
        }

        public static bool SaveAreaMdl(AreaObject area)
        {
            // The region lists are stored comma-joined, and a null list becomes an empty string
            // through Join. currentLevel is stored as it is.
            Region region = area.CurrentRegion;
            return Save("mod_pmq_nearea_list_info", "nearea_modl_id", "nearea_modl_name", area,
                new[] { "district_list", "cities", "elements", "current_level", "vendors" },
                new[] { Join(region.districtList, ","), Join(region.cities, ","), Join(region.netElements, ","), region.currentLevel, Join(region.vendors, ",") });
        }

        public static bool DeleteAreaMdl(string modlId)
        {
            // Returns true only when at least one row was deleted, so an unknown id gives false.
            return AdoNetHelper.Instance.DoExecute("delete from mod_pmq_nearea_list_info where nearea_modl_id='" + Escape(modlId) + "'") > 0;
        }

        #endregion

        #region 计算表达式模板

        public static MDataTable GetExpressionTemplataInfo(string analysisName)
        {
            return Query(SqlContent.modlExpressionInfoSql + " where analysisname='" + Escape(analysisName) + "' order by guide_modl_id");
        }

        public static MDataTable GetExpressionTemplataInfoByModlID(string modlId)
        {
            return Query(SqlContent.modlExpressionInfoSql + " where guide_modl_id='" + Escape(modlId) + "'");
        }

        public static MDataTable GetSimpleExpressionTemplataInfo(string analysisName)
        {
            return Query(SqlContent.modlSimpleExpressionInfoSql + " where analysisname='" + Escape(analysisName) + "' order by guide_modl_id");
        }

        /// <summary>
        /// 保存计算表达式模板：表达式结构写成Expressions读取的文本（组间$F$，组的属性与条件间&amp;，条件间#F#，属性间逗号，名与值间^）
        /// </summary>
        public static bool SaveGuidMdl(Expressions expression)
        {
            // Each group becomes one text. When there is no current structure, the column is saved
            // as an empty string.
            List<string> groups = new List<string>();
            PerfExpression pe = expression.CurrentExpressionStruct;
            if (pe != null && pe.expressionStruct != null)
                foreach (ExpressionStruct es in pe.expressionStruct)
                {
                    string text = "expressionsign^" + es.expressionSign + ",expressiondes^" + es.expressionDes + ",expressionvalue^" + es.expressionValue + ",nextlogic^" + es.nextLogic;
                    // A group without conditions has no '&' part. For example, sign A, value 1 and
                    // logic and, with one condition MC1 > 5 and an empty nextLogic, gives
                    // 'expressionsign^A,expressiondes^…,expressionvalue^1,nextlogic^and&field^MC1,operatorstring^>,operatorvalue^5,nextlogic^'.
                    if (es.perfES != null)
                        text += "&" + string.Join("#F#", es.perfES.Select(p => "field^" + p.field + ",operatorstring^" + p.operatorString + ",operatorvalue^" + p.operatorValue + ",nextlogic^" + p.nextLogic));
                    groups.Add(text);
                }
            return Save("mod_pmq_guide_info", "guide_modl_id", "guide_modl_name", expression,
                new[] { "expression_structs" }, new[] { string.Join("$F$", groups) });
        }

        public static bool DeleteGuidMdl(string modlId)
        {
            return AdoNetHelper.Instance.DoExecute("delete from mod_pmq_guide_info where guide_modl_id='" + Escape(modlId) + "'") > 0;
        }

        #endregion

        #region 结果显示模板

        public static MDataTable GetResultTemplataInfo(string analysisName)
        {
            return Query(SqlContent.modlResultInfoSql + " where analysisname='" + Escape(analysisName) + "' order by result_modl_id");
        }

        public static MDataTable GetResultTemplataInfoByModlID(string modlId)
        {
            return Query(SqlContent.modlResultInfoSql + " where result_modl_id='" + Escape(modlId) + "'");
        }

        public static MDataTable GetSimpleResultTemplataInfo(string analysisName)
        {
            return Query(SqlContent.modlSimpleResultInfoSql + " where analysisname='" + Escape(analysisName) + "' order by result_modl_id");
        }

        /// <summary>
        /// 保存结果显示模板：显示字段$F$网元字段，排序“字段^排序类型”，自定义字段“名^值”以#F#相连；多项之间$F$
        /// </summary>
        public static bool SaveResultMdl(ResultObject resultObject)
        {
            Result result = resultObject.CurrentFieldsResult;
            // For example, display fields a,b and element field c give 'a,b$F$c'. The sort entries
            // give something like 'MC1^DESC$F$MC2^ASC', with the sort type written in its string
            // form.
            string displayFields = Join(result.displayFields, ",") + "$F$" + Join(result.elementFields, ",");
            string sortsFields = string.Join("$F$", result.sortsFields.Select(s => s.SortFieldValue + "^" + s.SortType));
            // Each custom field becomes five name^value pairs joined by #F#, with the colour
            // stored as its ARGB integer. Fields are then separated from one another by $F$.
            string customFields = string.Join("$F$", result.customFieldSet.Select(c => "field^" + c.field + "#F#displayColor^" + c.displayColor.ToArgb()
                + "#F#statType^" + c.statType + "#F#operatorType^" + c.operatorType + "#F#operatorValue^" + c.operatorValue));
            return Save("mod_pmq_result_info", "result_modl_id", "result_modl_name", resultObject,
                new[] { "display_fields", "sorts_fields", "custom_fields" }, new[] { displayFields, sortsFields, customFields });
        }

        public static bool DeleteResultMdl(string modlId)
        {
            return AdoNetHelper.Instance.DoExecute("delete from mod_pmq_result_info where result_modl_id='" + Escape(modlId) + "'") > 0;
        }

        #endregion

        private static MDataTable Query(string sql)
        {
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// 新模板（编号为空或-1）取新编号插入，否则按编号更新
        /// </summary>
        private static bool Save(string table, string idColumn, string nameColumn, ModelObject model, string[] columns, string[] values)
        {
            // Names and literals are built in the same order, so names[i] matches texts[i]. The
            // template-specific columns follow the eight shared ones.
            string[] names = new[] { nameColumn, "create_user", "create_date", "remark", "modl_type", "analysisname", "parent", "netflag" }.Concat(columns).ToArray();
            // Every value, null included, becomes a quoted literal with its single quotes doubled;
            // a null becomes ''.
            string[] texts = new[] { model.ModlName, model.CreateUser, null, model.Remark, model.ModlType, model.AnalysisName, model.Parent, model.Netflag }.Concat(values)
                .Select(v => "'" + Escape(v) + "'").ToArray();
            // Index 2 (create_date) is replaced by the database's date expression. DateTime.Parse
            // throws when CreateDate is not a parseable date, and then nothing is written.
            texts[2] = AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(model.CreateDate));
            string sql;
            if (string.IsNullOrEmpty(model.ModlId) || model.ModlId == "-1")
            {
                // The new id is one above the table's current maximum, or 1 when the table is
                // empty (a maximum of 7 gives 8). It is written back to the model so the caller
                // sees the id that was assigned.
                model.ModlId = AdoNetHelper.Instance.QueryDataTable("select case when max(" + idColumn + ") is null then 1 else max(" + idColumn + ")+1 end from " + table).Rows[0][0].ToString();
                sql = string.Format("insert into {0} ({1}, {2}) values ({3}, {4})", table, idColumn, string.Join(", ", names), model.ModlId, string.Join(", ", texts));
            }
            else
            {
                // Every listed column, create_date included, is rewritten for the row whose id
                // equals ModlId.
                sql = string.Format("update {0} set {1} where {2}={3}", table, string.Join(", ", names.Select((n, i) => n + "=" + texts[i])), idColumn, model.ModlId);
            }
            // Returns true only when the statement affected at least one row, so updating an id
            // that no longer exists returns false.
            return AdoNetHelper.Instance.DoExecute(sql) > 0;
        }

        private static string Join(IEnumerable<string> values, string separator)
        {
            // A null list gives an empty string. Otherwise the joining is left to
            // BasicOperatorHelper.ArrayToSplitedString.
            return values == null ? string.Empty : BasicOperatorHelper.ArrayToSplitedString(values, separator);
        }

        private static string Escape(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal (it's →
            // it''s). A null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
