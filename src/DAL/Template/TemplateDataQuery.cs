/*
 * Reads and writes analysis templates, analysis-model definitions, area trees, counter time series
 * and TOP-N results by building SQL text and running it through the shared AdoNetHelper instance.
 * Template rows in mod_pmq_info are filtered by the current login user, and SaveTemplate depends
 * on ClearDefaultSet and GetNewTemplateId before it writes its own statement. GetAnalyseModle
 * loads every analysis-model row through GetAnalysisModles and maps one match with
 * GetAnalysisModle. Text values placed inside quoted SQL literals mostly pass through
 * EscapeSqlText, while numeric fields are placed without quotes.
 */
namespace RNOP.UIDS.CDMA.DAL.Template
{
    using RNOP.UIDS.BLL.Share.Utils;
    using RNOP.UIDS.CDMA.Model;
    using RNOP.UIDS.CDMA.Model.BaseData;
    using RNOP.UIDS.CDMA.Model.Template;
    using RNOP.UIDS.CustomObjects;
    using RNOP.UIDS.DAL.Share;
    using RNOP.UIDS.Model.Share;
    using RNOP.UIDS.Model.Share.BaseData;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.CompilerServices;
    using RNOP.UIDS.Utils.Logger;

    /// <summary>
    /// Stateless static query helpers; each call builds its SQL from scratch, and the only shared
    /// state is the logger.
    /// </summary>
    internal class TemplateDataQuery
    {
        /// <summary>
        /// Only used for info messages when a query returns no rows; warnings and errors elsewhere
        /// go through LogHandle.
        /// </summary>
        private static readonly log4net.ILog logger = Logger.GetLogger(typeof(TemplateDataQuery));

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null, and both concatenation and string.Format render it as
        /// empty text.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Sets isdefault to 0 for every published (ispublish=2) template of one type, so the
        /// template SaveTemplate writes next can hold the only default flag; mdlType goes into the
        /// SQL without quotes, so it is expected as numeric text.
        /// </summary>
        private static void ClearDefaultSet(string mdlType)
        {
            string sql = string.Format("update mod_pmq_info set isdefault=0 where modl_type={0} and ispublish=2", mdlType);
            AdoNetHelper.Instance.DoExecute(sql);
        }

        /// <summary>
        /// True when at least one row was removed; an unknown id yields false, not an exception.
        /// </summary>
        public static bool DeleteTemplateItem(string templateID)
        {
            string sql = "delete from mod_pmq_info where modl_id='" + EscapeSqlText(templateID) + "'";
            return (AdoNetHelper.Instance.DoExecute(sql) > 0);
        }

        /// <summary>
        /// Reads the whole analysis-model table and filters it with DataTable.Select; with several
        /// matches the first row in order_gui descending order wins. With no match, a fresh
        /// AnalysisModle with default properties comes back instead of null.
        /// </summary>
        public static AnalysisModle GetAnalyseModle(string analyseType)
        {
            AnalysisModle am = new AnalysisModle();
            MDataTable dt = GetAnalysisModles();
            DataRow[] rows = dt.Select("modle_type='" + EscapeSqlText(analyseType) + "'");
            if (rows.Length > 0)
            {
                return GetAnalysisModle(rows[0]);
            }
            return am;
        }

        /// <summary>
        /// Maps one row shaped like the GetAnalysisModles result onto an AnalysisModle; each flag
        /// becomes true only when its column text is exactly "1", so "0", "", "true" or DBNull all
        /// give false.
        /// </summary>
        public static AnalysisModle GetAnalysisModle(DataRow dr)
        {
            AnalysisModle am = new AnalysisModle();
            am.ModleType = dr["modle_type"].ToString();
            am.PMTablename = dr["pm_tablename"].ToString();
            am.ElementTtablename = dr["element_tablename"].ToString();
            am.ElementPmConstraints = dr["element_pm_constraints"].ToString();
            am.DefaultElementFields = dr["default_element_fields"].ToString();
            am.IsNettype = dr["is_nettype"].ToString() == "1";
            am.IsNetype = dr["is_netype"].ToString() == "1";
            am.IsVendor = dr["is_vendor"].ToString() == "1";
            am.IsPianqu = dr["is_pianqu"].ToString() == "1";
            am.IsAdmarea = dr["is_admarea"].ToString() == "1";
            am.IsGeoarea = dr["is_geoarea"].ToString() == "1";
            am.IsTreetype = dr["is_treetype"].ToString() == "1";
            am.IsSum = dr["is_sum"].ToString() == "1";
            // nearea_fieldlist holds '$'-separated key^value pairs; e.g. "city^c1$cellID^x9" sets
            // city to "c1" and cellID to "x9", empty segments from "$$" are dropped, and any
            // recognised key needs a value after '^' because element 1 is read.
            am.NeareaFieldlist = new AreaField();
            char[] chArray = new char[1];
            chArray[0] = '$';
            string[] strArray = dr["nearea_fieldlist"].ToString().Split(chArray, StringSplitOptions.RemoveEmptyEntries);
            string[] strArray2 = strArray;
            int index = 0;
            while (index < strArray2.Length)
            {
                string val = strArray2[index];
                char[] chArray2 = new char[1];
                chArray2[0] = '^';
                string[] strArray3 = val.Split(chArray2, StringSplitOptions.RemoveEmptyEntries);
                // Matching is case-sensitive; only the carrier key accepts two casings, and
                // unknown keys are skipped, leaving that AreaField member unset.
                switch (strArray3[0])
                {
                    case "district":
                        am.NeareaFieldlist.district = strArray3[1];
                        break;

                    case "city":
                        am.NeareaFieldlist.city = strArray3[1];
                        break;

                    case "vendor":
                        am.NeareaFieldlist.vendor = strArray3[1];
                        break;

                    case "mscID":
                        am.NeareaFieldlist.mscID = strArray3[1];
                        break;

                    case "bscID":
                        am.NeareaFieldlist.bscID = strArray3[1];
                        break;

                    case "btsID":
                        am.NeareaFieldlist.btsID = strArray3[1];
                        break;

                    case "cellID":
                        am.NeareaFieldlist.cellID = strArray3[1];
                        break;

                    case "carrID":
                    case "CarrID":
                        am.NeareaFieldlist.carrId = strArray3[1];
                        break;
                }
                index++;
            }
            am.NetFlag = dr["netflag"].ToString();
            // level_id is read only when the column exists, so rows from a table without it still
            // map; every other column read here must be present.
            if (dr.Table.Columns.Contains("level_id"))
            {
                am.LevelId = dr["level_id"].ToString();
            }
            am.ModleCountTable = dr["modle_count_table"].ToString();
            return am;
        }

        /// <summary>
        /// Column list matches what GetAnalysisModle reads; the descending order_gui sort decides
        /// which row GetAnalyseModle picks first.
        /// </summary>
        public static MDataTable GetAnalysisModles()
        {
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill("select modle_type,pm_tablename,element_tablename,element_pm_constraints,default_element_fields,is_nettype,is_netype,is_vendor,is_pianqu,is_admarea,is_geoarea,is_treetype,is_sum,\r\n            order_gui,nearea_fieldlist,netflag, modle_count_table,level_id  " +
                " from mod_pmq_analysis_modle t order by order_gui desc", dt);
            return dt;
        }

        /// <summary>
        /// Builds a flat parent/child table for a tree view: for "Area" each city is a root row
        /// with parentid "-1", followed by its districts whose parentid is the city key. Any other
        /// treeType logs a warning and returns the empty four-column table; on an exception the
        /// rows added so far are returned.
        /// </summary>
        public static DataTable GetDTTree(string treeType, IList<City> cities)
        {
            DataTable dtTree = new DataTable();
            dtTree.Columns.Add(new DataColumn("nodeid", typeof(string)));
            dtTree.Columns.Add(new DataColumn("parentname", typeof(string)));
            dtTree.Columns.Add(new DataColumn("nodetext", typeof(string)));
            dtTree.Columns.Add(new DataColumn("parentid", typeof(string)));
            try
            {
                string str = treeType;
                if (str == "Area")
                {
                    foreach (City city in cities)
                    {
                        dtTree.Rows.Add(new object[] { city.ObjectKey.ToString(), city.ObjectKey.ToString(), city.ObjectName, "-1" });
                        foreach (District district in city.Districts)
                        {
                            // Unlike the city row, whose parentname is its own key, a district row
                            // stores the city's name as parentname.
                            dtTree.Rows.Add(new object[] { district.ObjectKey.ToString(), city.CityName, district.ObjectName, city.ObjectKey });
                        }
                    }
                }
                else
                {
                    LogHandle.Warn("RNOP.UIDS.DAL.Share.Template.TemplateDataQuery:没有处理的默认操作！");
                }
            }
            catch (Exception exp)
            {
                LogHandle.Error("RNOP.UIDS.DAL.GSM.Template.DataQuery-GetDTTree:" + exp.Message, exp);
            }
            return dtTree;
        }

        /// <summary>
        /// Returns the templates the current user may see: every template the user created plus
        /// other users' templates whose ispublish is non-zero, sorted by name. With no helper
        /// instance, the empty table comes back.
        /// </summary>
        public static MDataTable GetTemplataInfo()
        {
            string sql = " select modl_id,modl_name,modl_type,ispublish,create_user,create_date,nearea_modl_id,\r\n                guide_modl_id,result_modl_id,remark,analysisname,isdefault,netflag  " +
                " from mod_pmq_info  where (create_user='{0}' ) or (create_user<>'{0}' and ispublish<>0)  order by modl_name ";
            // Both {0} placeholders receive the same escaped user name.
            sql = string.Format(sql, EscapeSqlText(LoginUser.Current.UserName));
            MDataTable dt = new MDataTable();
            if (AdoNetHelper.Instance != null)
                AdoNetHelper.Instance.Fill(sql, dt);
            if (dt.Rows.Count == 0)
                TemplateDataQuery.logger.Info("[GetTemplataInfo] 没有获取到相关模板信息，没有获得当前用户创建的模板，并且当前系统内没有共享模板。");
            return dt;
        }

        /// <summary>
        /// True when a template visible to the current user already has this name and type; a
        /// private template of another user with the same name does not count, because
        /// GetTemplataInfo never returns it.
        /// </summary>
        public static bool CheckName(string name, string mdlType)
        {
            MDataTable dtTemplates = GetTemplataInfo();
            if (dtTemplates != null)
            {
                dtTemplates = dtTemplates.Filter(string.Format("modl_name='{0}' and modl_type='{1}'", EscapeSqlText(name), EscapeSqlText(mdlType)));
                return dtTemplates.Rows.Count > 0;
            }
            return false;
        }

        /// <summary>
        /// Looks up one template by id with no user or publish filter; an unknown id gives an empty
        /// table.
        /// </summary>
        public static DataTable GetTemplataInfo(string modlID)
        {
            string sql = " select modl_id,modl_name,modl_type,ispublish,create_user,create_date,nearea_modl_id,\r\n                guide_modl_id,result_modl_id,remark,analysisname,isdefault,netflag  " +
                " from mod_pmq_info  where modl_id='" + EscapeSqlText(modlID) + "'";
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            return dt;
        }

        /// <summary>
        /// Returns the time series of one counter for one object: start_time and the counter's
        /// field column from tableName, ordered by time. Null is returned when the counter id is
        /// unknown; time is written in through its ToString, so that text must form a complete SQL
        /// condition.
        /// </summary>
        public static MDataTable GetTemplateChartData(string counterId, string tableName, string OID, AlysTime time)
        {
            PlatPmCounterDef counterInfo = PlatPmCounterDef.GetById(counterId);
            if (counterInfo == null)
            {
                return null;
            }
            string sql = "select start_time as starttime,{1} as datavalue from {3} where oid ='{2}' and\r\n                                   {0} \r\n                                 order by start_time";
            // Placeholder order: {0} time condition, {1} counter field name, {2} escaped OID, {3}
            // table name.
            sql = string.Format(sql, new object[] { time, PlatPmCounterDef.GetById(counterId).FieldName, EscapeSqlText(OID), tableName });
            MDataTable mdt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, mdt);
            return mdt;
        }

        /// <summary>
        /// Next id is max(modl_id)+1, or 1 for an empty table; e.g. a current maximum of 41 gives
        /// "42". The id is only computed, not reserved, and an empty result raises an exception.
        /// </summary>
        public static string GetNewTemplateId()
        {
            DataTable dt = AdoNetHelper.Instance.QueryDataTable("select case when max(modl_id) is null then 1 else max(modl_id)+1 end from mod_pmq_info ");
            if ((dt != null) && (dt.Rows[0][0].ToString() != ""))
            {
                return dt.Rows[0][0].ToString();
            }
            throw new Exception("获取新模板ID时出错!");
        }

        /// <summary>
        /// Saves a template and returns true when a row was affected. A TemplateID of "-1" marks a
        /// new record: it receives an id from GetNewTemplateId, written back onto the object so the
        /// caller sees it, and is inserted; any other id updates the matching row.
        /// </summary>
        public static bool SaveTemplate(TemplateObject templateObject)
        {
            // The default reset is a separate statement run before the save, so it stays in effect
            // even when the following insert or update affects no row.
            if (templateObject.IsDefault)
            {
                ClearDefaultSet(templateObject.TemplateType);
            }
            string sql;
            if (templateObject.TemplateID == "-1")
            {
                templateObject.TemplateID = GetNewTemplateId();
                sql = "insert into mod_pmq_info \r\n(modl_id,modl_name,modl_type,ispublish,create_user,create_date,nearea_modl_id,guide_modl_id,result_modl_id,remark,analysisname,isdefault,netflag)\r\nvalues ({0},'{1}',{2},{3},'{4}',{5},{6},{7},{8},'{9}','{10}',{11},'{12}') ";
                // CreateDate is parsed with DateTime.Parse under the current culture (unparsable
                // text throws FormatException) and then turned into a database-specific literal by
                // GetDateTimeExpression; type, publish state and linked template ids are written
                // unquoted as numbers.
                sql = string.Format(sql, new object[] { templateObject.TemplateID, EscapeSqlText(templateObject.TemplateName), templateObject.TemplateType, templateObject.IsPublish, EscapeSqlText(templateObject.CreateUser), AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(templateObject.CreateDate)), templateObject.NeAreaTemplateID, templateObject.GuideTemplateID, templateObject.ResultTemplateID, EscapeSqlText(templateObject.Remark), EscapeSqlText(templateObject.AnalysisType), templateObject.IsDefault ? 1 : 0, EscapeSqlText(templateObject.NetFlag) });
            }
            else
            {
                sql = "update mod_pmq_info set modl_id={0},modl_name='{1}',modl_type={2},ispublish={3},\r\n       create_user='{4}',create_date={5},nearea_modl_id={6},guide_modl_id={7},result_modl_id={8},\r\n       remark='{9}',analysisname='{10}',isdefault={11},netflag='{12}'   where modl_id={0}";
                sql = string.Format(sql, new object[] { templateObject.TemplateID, EscapeSqlText(templateObject.TemplateName), templateObject.TemplateType, templateObject.IsPublish, EscapeSqlText(templateObject.CreateUser), AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(templateObject.CreateDate)), templateObject.NeAreaTemplateID, templateObject.GuideTemplateID, templateObject.ResultTemplateID, EscapeSqlText(templateObject.Remark), EscapeSqlText(templateObject.AnalysisType), templateObject.IsDefault ? 1 : 0, EscapeSqlText(templateObject.NetFlag) });
            }
            return (AdoNetHelper.Instance.DoExecute(sql) > 0);
        }

        /// <summary>
        /// Returns TOP-N result rows for one template with top_date from beginDate inclusive to
        /// endDate exclusive. A row is visible when its task belongs to the user, its city_list is
        /// 0, or city_list contains one of the user's cached cities; a non-zero isQuestion keeps
        /// only is_question = 1.
        /// </summary>
        public static MDataTable GetTOPNResultTable(int tempId, DateTime beginDate, DateTime endDate, int isQuestion)
        {
            string sql = string.Empty;

            // Builds an OR of LIKE tests, one per '_'-separated city id; wrapping city_list in
            // commas keeps "10" from matching "110". E.g. "10_12" gives (','||b.city_list||','
            // like '%,10,%' or ','||b.city_list||',' like '%,12,%' ) once Substring drops the last
            // "or ". An empty id list leaves one '%,,%' test.
            string sCity = "(";
            string[] sCityId = LoginUser.Current.CacheCityIds.Trim().Split("_".ToCharArray());
            foreach (string strCityId in sCityId)
            {
                sCity = sCity + "','||b.city_list||',' like '%," + EscapeSqlText(strCityId) + ",%' or ";
            }
            sCity = sCity.Substring(0, sCity.Length - 3) + ")";

            if (isQuestion == 0)
            {
                sql = @"select a.top_date,a.task_id,a.task_name,a.oid,a.lc_name,a.rang_inst_detail_name,a.level_id,a.city_id cityoid,a.city_id,a.district_id districtoid,a.district_id,a.top_n,a.counter_name,a.counter_value,a.relation_counter_list,a.is_question,a.question_reason,a.is_blind,a.is_problem,a.stat_time_range,a.stat_hour_num,a.src_type,a.busy_flag,a.exe_gp,b.user_name from wf_top_ne_result a, wf_top_task_cfg b, wf_top_temp_def c where a.task_id = b.task_id  and b.temp_id = c.temp_id  and c.temp_id = {0} and a.top_date >= to_date('{1}','yyyy-mm-dd') and a.top_date < to_date('{2}','yyyy-mm-dd') and (b.user_name = '{3}' or b.city_list = 0 or {4}) order by b.task_id,rang_inst_detail,a.top_n asc";
            }
            else
            {
                sql = @"select a.top_date,a.task_id,a.task_name,a.oid,a.lc_name,a.rang_inst_detail_name,a.level_id,a.city_id cityoid,a.city_id,a.district_id districtoid,a.district_id,a.top_n,a.counter_name,a.counter_value,a.relation_counter_list,a.is_question,a.question_reason,a.is_blind,a.is_problem,a.stat_time_range,a.stat_hour_num,a.src_type,a.busy_flag,a.exe_gp,b.user_name from wf_top_ne_result a, wf_top_task_cfg b, wf_top_temp_def c where a.task_id = b.task_id  and b.temp_id = c.temp_id  and c.temp_id = {0} and a.top_date >= to_date('{1}','yyyy-mm-dd') and a.top_date < to_date('{2}','yyyy-mm-dd') and (b.user_name = '{3}' or b.city_list = 0 or {4}) and a.is_question = 1 order by b.task_id,rang_inst_detail,a.top_n asc";
            }

            // Dates go through ToShortDateString, so the current culture's short date form must
            // match the 'yyyy-mm-dd' mask that to_date expects.
            sql = string.Format(sql, tempId.ToString(), beginDate.ToShortDateString(), endDate.ToShortDateString(), EscapeSqlText(LoginUser.Current.UserLcName), sCity);
            MDataTable result = new MDataTable();
            if (AdoNetHelper.Instance != null)
                AdoNetHelper.Instance.Fill(sql, result);
            if (result.Rows.Count == 0)
                TemplateDataQuery.logger.Info("[GetTOPNResultTable] 没有获取到相关结果信息。");
            // Captions are set after the fill, including for an empty result.
            result.SetupCaptions();
            return result;
        }

        /// <summary>
        /// Same visibility and isQuestion rules as the overload above, but rows from every template
        /// are returned; placeholder numbers shift down by one because there is no template id.
        /// </summary>
        public static MDataTable GetTOPNResultTable(DateTime beginDate, DateTime endDate, int isQuestion)
        {
            string sql = string.Empty;
            string sCity = "(";
            string[] sCityId = LoginUser.Current.CacheCityIds.Trim().Split("_".ToCharArray());
            foreach (string strCityId in sCityId)
            {
                sCity = sCity + "','||b.city_list||',' like '%," + EscapeSqlText(strCityId) + ",%' or ";
            }
            sCity = sCity.Substring(0, sCity.Length - 3) + ")";
            
            if (isQuestion == 0)
            {
                sql = @"select a.top_date,a.task_id,a.task_name,a.oid,a.lc_name,a.rang_inst_detail_name,a.level_id,a.city_id cityoid,a.city_id,a.district_id districtoid,a.district_id,a.top_n,a.counter_name,a.counter_value,a.relation_counter_list,a.is_question,a.question_reason,a.is_blind,a.is_problem,a.stat_time_range,a.stat_hour_num,a.src_type,a.busy_flag,a.exe_gp,b.user_name from wf_top_ne_result a, wf_top_task_cfg b, wf_top_temp_def c where a.task_id = b.task_id  and b.temp_id = c.temp_id  and a.top_date >= to_date('{0}','yyyy-mm-dd') and a.top_date < to_date('{1}','yyyy-mm-dd') and (b.user_name = '{2}' or b.city_list = 0 or {3}) order by b.task_id,rang_inst_detail,a.top_n asc";
            }
            else
            {
                sql = @"select a.top_date,a.task_id,a.task_name,a.oid,a.lc_name,a.rang_inst_detail_name,a.level_id,a.city_id cityoid,a.city_id,a.district_id districtoid,a.district_id,a.top_n,a.counter_name,a.counter_value,a.relation_counter_list,a.is_question,a.question_reason,a.is_blind,a.is_problem,a.stat_time_range,a.stat_hour_num,a.src_type,a.busy_flag,a.exe_gp,b.user_name from wf_top_ne_result a, wf_top_task_cfg b, wf_top_temp_def c where a.task_id = b.task_id  and b.temp_id = c.temp_id  and a.top_date >= to_date('{0}','yyyy-mm-dd') and a.top_date < to_date('{1}','yyyy-mm-dd') and (b.user_name = '{2}' or b.city_list = 0 or {3}) and a.is_question = 1 order by b.task_id,rang_inst_detail,a.top_n asc";
            }

            sql = string.Format(sql, beginDate.ToShortDateString(), endDate.ToShortDateString(), EscapeSqlText(LoginUser.Current.UserLcName), sCity);
            MDataTable result = new MDataTable();
            if (AdoNetHelper.Instance != null)
                AdoNetHelper.Instance.Fill(sql, result);
            if (result.Rows.Count == 0)
                TemplateDataQuery.logger.Info("[GetTOPNResultTable] 没有获取到相关结果信息。");
            result.SetupCaptions();
            return result;
        }

        /// <summary>
        /// Lists the id and type of every TOP-N template, with no user filter; an empty result is
        /// only logged.
        /// </summary>
        public static MDataTable GetTOPNTempInfo()
        {
            MDataTable dt = new MDataTable();
            if (AdoNetHelper.Instance != null)
                AdoNetHelper.Instance.Fill("select temp_id, temp_type from wf_top_temp_def ", dt);
            if (dt.Rows.Count == 0)
                TemplateDataQuery.logger.Info("[GetTemplataInfo] 没有获取到相关模板信息。");
            return dt;
        }
    }
}
