/*
 * Loads guide-template expression records from ChildTemplate as DataTables and turns each row into
 * an Expressions object, including a parsed PerfExpression tree. GetExpressions and GetExpression
 * both send every DataRow through GetIExpressions. That method copies the string columns and hands
 * the packed expression_structs text to AnlysString. Save and DeleteMe pass either the whole
 * object or only its ModlId back to ChildTemplate. Each row is filled into its own instance
 * resolved from ServiceLocator.
 */
using System;
using System.Collections.Generic;

using RNOP.UIDS.Model;
using RNOP.Framework.Attributes;
using System.Data;
using RNOP.UIDS.CDMA.DAL.Template;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model.Template;

namespace RNOP.UIDS.CDMA.BLL.Template
{
    //表达式
    [ServiceImplementation(ResolveLifetime = Lifetime.Transient)]
    public class Expressions : ModelObject, IExpressions
    {
        private RNOP.UIDS.CDMA.Model.Template.PerfExpression expressionStruct;
        public RNOP.UIDS.CDMA.Model.Template.PerfExpression CurrentExpressionStruct
        {
            get { return expressionStruct; }
            set { expressionStruct = value; }
        }

        /// <summary>
        /// Builds one Expressions per row returned for analysisType.ObjectKey, keeping table order;
        /// a null table yields an empty list rather than null.
        /// </summary>
        public List<IExpressions> GetExpressions(BaseObject analysisType)
        {

            DataTable dt = ChildTemplate.GetExpressionTemplataInfo(analysisType.ObjectKey.ToString());
            List<IExpressions> expressionsObj = new List<IExpressions>();
            if (dt != null)
            {
                IExpressions exp;
                foreach (DataRow dr in dt.Rows)
                {
                    exp = GetIExpressions(dr);
                    expressionsObj.Add(exp);
                }
            }
            return expressionsObj;
        }

        public IExpressions GetExpression(string id)
        {
            // The id "-1" returns a blank, unfilled instance without querying the data layer.
            if (id == "-1") return ServiceLocator.GetInstance<Expressions>();
            DataTable dt = ChildTemplate.GetExpressionTemplataInfoByModlID(id);
            // Only the first row is used, since the loop returns on its first pass; a null or
            // empty table falls through to return null.
            if (dt != null)
            {
                IExpressions exp;
                foreach (DataRow dr in dt.Rows)
                {
                    exp = GetIExpressions(dr);
                    return exp;
                }
            }
            return null;
        }


        /// <summary>
        /// Every column is read with ToString, so DBNull values become empty strings; a null row
        /// still returns a new, unfilled instance.
        /// </summary>
        private static IExpressions GetIExpressions(DataRow dr)
        {
            IExpressions exp = ServiceLocator.GetInstance<Expressions>();
            if (dr != null)
            {
                exp.AnalysisName = dr["analysisname"].ToString();
                exp.CreateDate = dr["create_date"].ToString();
                exp.CreateUser = dr["create_user"].ToString();
                exp.ModlType = dr["modl_type"].ToString();
                exp.ModlId = dr["guide_modl_id"].ToString();
                exp.ModlName = dr["guide_modl_name"].ToString();
                exp.Netflag = dr["netflag"].ToString();
                exp.Parent = dr["parent"].ToString();
                exp.Remark = dr["remark"].ToString();
                exp.CurrentExpressionStruct = AnlysString(dr["expression_structs"].ToString());
            }
            return exp;
        }

        /// <summary>
        /// Parses the packed text into a tree: "$F$" separates expressions, "&amp;" splits each
        /// into a header and a sub-list, "#F#" separates sub-list items, and both header and items
        /// are comma-separated key^value pairs. Example:
        /// "expressionsign^A,nextlogic^and&amp;field^x,operatorstring^&gt;,operatorvalue^5#F#field^y$F$expressionsign^B"
        /// gives two ExpressionStructs. The first has sign A, nextLogic "and" and two
        /// PerfExpStructs (x &gt; 5, then y). The second has sign B and perfES left unset.
        /// </summary>
        private static RNOP.UIDS.CDMA.Model.Template.PerfExpression AnlysString(string input)
        {
            // Blank or whitespace-only input returns a PerfExpression whose expressionStruct array
            // is never assigned.
            if (input.Trim() == "") return new RNOP.UIDS.CDMA.Model.Template.PerfExpression();
            RNOP.UIDS.CDMA.Model.Template.PerfExpression pe = new RNOP.UIDS.CDMA.Model.Template.PerfExpression();
            string temp = input;
            //1.以$F$分开表达式
            string[] expressions = temp.Split(new string[] { "$F$" }, StringSplitOptions.RemoveEmptyEntries);
            // Empty segments from adjacent "$F$" markers are dropped, so array slots match only
            // the non-empty expressions, in string order.
            pe.expressionStruct = new RNOP.UIDS.CDMA.Model.Template.ExpressionStruct[expressions.Length];
            for (int i = 0; i < expressions.Length; i++)
            {
                RNOP.UIDS.CDMA.Model.Template.ExpressionStruct es = new RNOP.UIDS.CDMA.Model.Template.ExpressionStruct();
                string[] s = expressions[i].Split('&');
                string[] tmp1 = s[0].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s1 in tmp1)
                {
                    if (string.IsNullOrEmpty(s1)) continue;
                    // Keys outside the switch are ignored, and only tmp2[1] is kept, so any text
                    // after a second '^' is lost.
                    string[] tmp2 = s1.Split('^');
                    switch (tmp2[0])
                    {
                        case "expressionsign":
                            es.expressionSign = tmp2[1];
                            break;
                        case "expressiondes":
                            es.expressionDes = tmp2[1];
                            break;
                        case "expressionvalue":
                            es.expressionValue = tmp2[1];
                            break;
                        case "nextlogic":
                            es.nextLogic = tmp2[1];
                            break;
                        default:
                            break;
                    }
                }
                // The sub-list is read only when exactly one '&' is present; with none, or with
                // several, perfES stays unset.
                if (s.Length == 2)
                {
                    string[] exps = s[1].Split(new string[] { "#F#" }, StringSplitOptions.RemoveEmptyEntries);
                    es.perfES = new RNOP.UIDS.CDMA.Model.Template.PerfExpStruct[exps.Length];
                    for (int j = 0; j < exps.Length; j++)
                    {
                        es.perfES[j] = new RNOP.UIDS.CDMA.Model.Template.PerfExpStruct();
                        string[] temp3 = exps[j].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string s2 in temp3)
                        {
                            if (string.IsNullOrEmpty(s2)) continue;
                            string[] temp4 = s2.Split('^');
                            switch (temp4[0])
                            {
                                case "field":
                                    es.perfES[j].field = temp4[1];
                                    break;
                                case "nextlogic":
                                    es.perfES[j].nextLogic = temp4[1];
                                    break;
                                case "operatorstring":
                                    es.perfES[j].operatorString = temp4[1];
                                    break;
                                case "operatorvalue":
                                    es.perfES[j].operatorValue = temp4[1];
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                pe.expressionStruct[i] = es;
            }
            return pe;
        }

        #region 保存模板信息

        /// <summary>
        /// Persists this whole object, including CurrentExpressionStruct, through ChildTemplate,
        /// and returns its success flag.
        /// </summary>
        public bool Save()
        {
            return ChildTemplate.SaveGuidMdl(this);
        }

        #endregion

        #region 删除模板

        /// <summary>
        /// Deletion is keyed on ModlId alone, so that value must be filled first, for example by
        /// loading the object through GetExpression.
        /// </summary>
        public bool DeleteMe()
        {
            return ChildTemplate.DeleteGuidMdl(this.ModlId);
        }
        #endregion
    }
}
