/*
 * Holds fixed SQL select statements for analysis-template metadata and Top-N task results as
 * string constants. None takes parameters, and each text is complete as it stands or ends in a
 * space after its table or where clause, so a further clause can be appended directly.
 */
namespace RNOP.UIDS.CDMA.DAL.Template
{
    class SqlContent
    {
        /// <summary>
        /// Returns every analysis model row sorted by order_gui from highest to lowest; the
        /// embedded \r\n and spaces only break the text and do not change the query.
        /// </summary>
        public const string modlAnalysisSql = "select modle_type,pm_tablename,element_tablename,element_pm_constraints,default_element_fields,is_nettype,is_netype,is_vendor,is_pianqu,is_admarea,is_geoarea,is_treetype,is_sum,\r\n"
                                    + "            order_gui,nearea_fieldlist,netflag, modle_count_table,level_id  from mod_pmq_analysis_modle t order by order_gui desc";
       
        /// <summary>
        /// Has no where clause, so the whole guide-info table is read unless the caller appends a
        /// condition after the trailing space.
        /// </summary>
        public const string modlExpressionInfoSql = "select guide_modl_id,guide_modl_name,expression_structs,create_user,create_date,remark,modl_type,analysisname,parent,netflag from mod_pmq_guide_info  ";
        
        /// <summary>
        /// Reduced form of the guide-info query that returns only id, name and creator, the same
        /// three columns as the other Simple queries.
        /// </summary>
        public const string modlSimpleExpressionInfoSql = "select guide_modl_id,guide_modl_name,create_user from mod_pmq_guide_info  ";
        
        public const string modlInfoSql = " select modl_id,modl_name,modl_type,ispublish,create_user,create_date,nearea_modl_id,\r\n"
               + "                guide_modl_id,result_modl_id,remark,analysisname,isdefault,netflag  from mod_pmq_info ";
        
        public const string modlRegionInfoSql = "select nearea_modl_id,nearea_modl_name,create_user,create_date ,remark,modl_type,analysisname,parent,netflag,district_list,cities, elements, current_level, vendors from mod_pmq_nearea_list_info ";
        
        public const string modlSimpleRegionInfoSql = "select nearea_modl_id,nearea_modl_name,create_user from mod_pmq_nearea_list_info ";
        
        public const string modlResultInfoSql = "select result_modl_id,result_modl_name,create_user,create_date,remark ,modl_type,analysisname,parent,netflag,display_fields, custom_fields, sorts_fields from mod_pmq_result_info ";
        
        public const string modlSimpleResultInfoSql = "select result_modl_id,result_modl_name,create_user from mod_pmq_result_info ";
        
        public const string TopNTempInfoSql = "select temp_id, temp_type from wf_top_temp_def ";
        /// <summary>
        /// Joins result, task config and template rows on task_id and temp_id and already ends
        /// inside the where clause, so any extra filter must begin with and. city_id and
        /// district_id are selected twice, once under the aliases cityoid and districtoid.
        /// </summary>
        public const string TopNTempResulInfoSql =
            "select a.top_date,a.task_id,a.task_name,a.oid,a.lc_name,a.rang_inst_detail_name,a.level_id,a.city_id cityoid,a.city_id,a.district_id districtoid,a.district_id,a.top_n,a.counter_name,a.counter_value,a.relation_counter_list,a.is_question,a.question_reason,a.is_blind,a.is_problem,a.stat_time_range,a.stat_hour_num,a.src_type,a.busy_flag,a.exe_gp,b.user_name from wf_top_ne_result a, wf_top_task_cfg b, wf_top_temp_def c where a.task_id = b.task_id  and b.temp_id = c.temp_id ";

    }
}
