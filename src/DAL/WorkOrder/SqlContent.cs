/*
 * Holds SQL text and column lists as constants for complaint and dispatch orders, department and
 * staff lookups, configuration and city lists, and blind points. The templates use string.Format
 * placeholders that callers fill by position. Text slots are already wrapped in single quotes in
 * the template, while numeric and date slots are not, so callers pass raw text but must format
 * numbers and date expressions themselves.
 */
namespace RNOP.UIDS.CDMA.DAL.WorkOrder
{
    /// <summary>
    /// 工单和盲点的SQL语句（WorkOrderData、BlindData按位置填入参数）
    /// </summary>
    internal static class SqlContent
    {
        #region 投诉工单、派发工单
        /// <summary>
        /// Both column lists end with a comma, so they are prefixes that must be completed or
        /// trimmed before they form a valid column list.
        /// </summary>
        internal const string sqlWfZjzdOrigCompliantOrder = "wf_sn,wf_day_sn,src_main_sn,city_id,belonged_city,enter_time,first_recept_time,reponse_duration," +
            "latest_reponse_time,urgent_flag,service_option,complaint_category,complaint_desc,cur_process_status,cur_suspend_status," +
            "permit_start_time,permit_stop_time,cue_finish_status,dispatch_solv_order_status,";

        internal const string sqlWfZjzdDipatchOrder = "wf_sn,wf_day_sn,city_id,city_name,wf_type_id,wf_context_id,severity,order_cause,order_desc," +
            "generate_time,req_person,receive_person,source_id,first_recept_time,is_related_compliant,related_compliant_sn,is_update_db," +
            "related_sector_oid_list,cur_process_status,ext_sys_sn,finish_time,finish_remark,";

        /// <summary>
        /// {0} already sits inside quotes, so the caller passes the bare serial number.
        /// </summary>
        internal const string sqlExistWfZjzdDipatchOrder = "select count(*) from wf_zjzd_dipatch_order where wf_sn='{0}'";

        /// <summary>
        /// {0} is the column list and {1} the matching value list in the same order.
        /// </summary>
        internal const string sqlAddWfZjzdDipatchOrder = "insert into wf_zjzd_dipatch_order ({0}) values ({1})";

        /// <summary>
        /// {0} takes the "col=value" assignments and {1} the condition without the where keyword;
        /// the dispatch update below uses the same layout.
        /// </summary>
        internal const string sqlUpdateOrigOrder = "update wf_zjzd_orig_compliant_order set {0} where {1}";

        internal const string sqlUpdateDipatchOrder = "update wf_zjzd_dipatch_order set {0} where {1}";
        #endregion

        #region 部门、人员、配置、地市
        internal const string sqlGetDept = "select distinct dept_name from plat_user where city_id={0} order by dept_name";

        /// <summary>
        /// The department name in {0} is quoted by the template.
        /// </summary>
        internal const string sqlGetPerson = "select user_id, user_lcname from plat_user where dept_name='{0}' order by user_id";

        internal const string sqlCfgAppValue = "select app_key, app_value from cfg_app_config";

        internal const string sqlCfgCity = "select city_id, city_name, ab_name from cfg_city";
        #endregion

        #region 盲点
        /// <summary>
        /// {0} follows the join condition directly, so any extra filter must begin with " and ";
        /// b.add_date is renamed sector_add_date so it does not clash with a.add_date.
        /// </summary>
        internal const string sqlGetBlindAndSector = "select a.point_sn, a.city_id, a.city_name, a.area_name, a.town_name, a.detail_adress, a.longitude, a.latitude, " +
            "a.env_type, a.in_or_out_door, a.is_1x_blind, a.is_do_blind, a.is_planed, a.add_date, b.related_sector_oid, b.related_sector_lcname, " +
            "b.add_date as sector_add_date, b.add_cause_id, b.add_cause_remark from wf_blind_point_active a, wf_blind_sector_active b " +
            "where a.city_id=b.blind_city_id and a.point_sn=b.blind_point_sn{0} order by a.point_sn, b.related_sector_oid";

        /// <summary>
        /// Returns null when the table has no rows.
        /// </summary>
        internal const string sqlGetBlindMaxSn = "select max(point_sn) from wf_blind_point_active";

        /// <summary>
        /// {0} add_date, {1} point_sn, {2} city_id and {7}, {8} longitude and latitude are
        /// unquoted, and the rest are quoted text.
        /// </summary>
        internal const string sqlAddBlindPoint = "insert into wf_blind_point_active (add_date, point_sn, city_id, city_name, area_name, town_name, detail_adress, " +
            "longitude, latitude, env_type, in_or_out_door, is_1x_blind, is_do_blind, is_planed) values ({0}, {1}, {2}, '{3}', '{4}', '{5}', '{6}', {7}, {8}, '{9}', '{10}', '{11}', '{12}', '{13}')";

        /// <summary>
        /// {0} to {2} and {6} add_cause_id are unquoted, and {3}, {4}, {5} and {7} are quoted text.
        /// </summary>
        internal const string sqlAddBlindRelatedSector = "insert into wf_blind_sector_active (add_date, blind_point_sn, blind_city_id, blind_detail_adress, " +
            "related_sector_oid, related_sector_lcname, add_cause_id, add_cause_remark) values ({0}, {1}, {2}, '{3}', '{4}', '{5}', {6}, '{7}')";
        #endregion
    }
}
