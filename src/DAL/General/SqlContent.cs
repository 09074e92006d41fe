/*
 * Holds the SQL templates for the auto-monitor tables: monitor types and levels, monitored
 * elements, shields, SMS users and send relations, sent SMS and alarm results. Placeholders are
 * filled with string.Format. Quoted placeholders take text; bare ones take numbers or SQL
 * expressions such as the output of AutoMonitorPrivate.GetDateTimeString. A lone {0} after a table
 * name takes a whole clause, including the where keyword.
 */
using RNOP.UIDS.BLL.Share.General;

namespace RNOP.UIDS.CDMA.DAL.General
{
    /// <summary>
    /// 自动监控的SQL语句（AutoMonitorData按位置填入参数）
    /// </summary>
    internal static class SqlContent
    {
        #region 通用
        /// <summary>
        /// {1} is a condition without the where keyword, which the template already supplies.
        /// </summary>
        internal const string sqlCheckCountRTable = "select count(*) from {0} where {1}";
        /// <summary>
        /// {2} is appended as given, so it must carry its own where or order by.
        /// </summary>
        internal const string sqlSelectDataRTable = "select {0} from {1} {2}";
        /// <summary>
        /// {1} and {2} are comma-separated column and value lists that must match in count and
        /// order.
        /// </summary>
        internal const string sqlInsertDataRTable = "insert into {0} ({1}) values ({2})";
        /// <summary>
        /// {1} is a ready set list such as a=1, b='x'; {2} is the condition.
        /// </summary>
        internal const string sqlUpdateDataRTable = "update {0} set {1} where {2}";
        internal const string sqlDeltDataRTable = "delete from {0} where {1}";
        #endregion

        #region 监控类别、等级、网元
        /// <summary>
        /// Ends in where 1=1 and a space, so callers can append any number of and conditions, or
        /// none.
        /// </summary>
        internal const string sqlGetMonitorTypes = "select mon_type_id, mon_type_name, object_level_id, alarm_generate_condition, alarm_resume_condition, " +
            "alarm_resume_value_exp, alarm_resume_sms_cont_exp, user_name, remark, is_sms_merge, is_valid, time_stamp, mon_category, mon_mod, " +
            "stat_granularity, publish_flag from mod_mon_sevalm_type where 1=1 ";

        /// <summary>
        /// Sixteen values in column order. {1} to {8} sit inside quotes, while {11}, the time
        /// stamp, is bare and takes a date expression or null.
        /// </summary>
        internal const string sqlAddMonitorType = "insert into mod_mon_sevalm_type (mon_type_id, mon_type_name, object_level_id, alarm_generate_condition, " +
            "alarm_resume_condition, alarm_resume_value_exp, alarm_resume_sms_cont_exp, user_name, remark, is_sms_merge, is_valid, time_stamp, " +
            "mon_category, mon_mod, stat_granularity, publish_flag) values ({0}, '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}', {9}, {10}, {11}, {12}, {13}, {14}, {15})";

        /// <summary>
        /// Fills the update directly, escaping each text value with AutoMonitorData.EscapeSqlText.
        /// The time stamp is rendered to the second, and the type ID goes last into the where
        /// clause.
        /// </summary>
        internal static string sqlUpdateMonitorType(MonitorType type)
        {
            return string.Format("update mod_mon_sevalm_type set mon_type_name='{0}', object_level_id='{1}', alarm_generate_condition='{2}', " +
                "alarm_resume_condition='{3}', alarm_resume_value_exp='{4}', alarm_resume_sms_cont_exp='{5}', user_name='{6}', remark='{7}', " +
                "is_sms_merge={8}, is_valid={9}, time_stamp={10}, mon_category={11}, mon_mod={12}, stat_granularity={13}, publish_flag={14} " +
                "where mon_type_id={15}", AutoMonitorData.EscapeSqlText(type.Name), AutoMonitorData.EscapeSqlText(type.ObjectLevelID),
                AutoMonitorData.EscapeSqlText(type.AlarmGenerateCondition), AutoMonitorData.EscapeSqlText(type.AlarmResumeCondition),
                AutoMonitorData.EscapeSqlText(type.AlarmResumeValueExp), AutoMonitorData.EscapeSqlText(type.AlarmResumeSmsConExp),
                AutoMonitorData.EscapeSqlText(type.UserName), AutoMonitorData.EscapeSqlText(type.Remark), type.IsSmsMerge, type.IsValid,
                AutoMonitorPrivate.GetDateTimeString(type.TimeStamp, 1), type.MonCategory, type.MonMod, type.StatGranularity, type.PublishFlag, type.ID);
        }

        /// <summary>
        /// Eleven values; {2}, {6}, {8} and {10} are quoted text, and the rest are bare.
        /// </summary>
        internal const string sqlAddMonitorLevel = "insert into mod_mon_sevalm_level (mon_type_id, sevalm_level_id, sevalm_level_name, color_value, " +
            "time_span, time_unit, alm_value_exp, sms_delay_sent_cfg, sms_cont_exp, is_valid, remark) values ({0}, {1}, '{2}', {3}, {4}, {5}, '{6}', {7}, '{8}', {9}, '{10}')";

        /// <summary>
        /// The row is matched on level ID and type ID together, passed last as {9} and {10}.
        /// </summary>
        internal const string sqlUpdateSevalmLevel = "update mod_mon_sevalm_level set sevalm_level_name='{0}', color_value={1}, time_span={2}, time_unit={3}, " +
            "alm_value_exp='{4}', sms_delay_sent_cfg={5}, sms_cont_exp='{6}', is_valid={7}, remark='{8}' where sevalm_level_id={9} and mon_type_id={10}";

        /// <summary>
        /// Aliases most columns to camel case, so readers must use names like monTypeID; is_valid
        /// and remark keep their own names.
        /// </summary>
        internal const string sqlGetMonitorLevels = "select mon_type_id monTypeID, sevalm_level_id sevalmLevelID, sevalm_level_name sevalmLevelName, " +
            "color_value colorValue, time_span timeSpan, time_unit timeUnit, alm_value_exp almValueExp, sms_delay_sent_cfg smsDelaySentCfg, " +
            "sms_cont_exp smsContExp, is_valid, remark from mod_mon_sevalm_level";

        /// <summary>
        /// Inner join: a type with no levels yields no row, and a type with three levels yields
        /// three.
        /// </summary>
        internal const string sqlGetLevlsJoinTypes = "select t.mon_type_id, t.mon_type_name, t.object_level_id, l.sevalm_level_id, l.sevalm_level_name " +
            "from mod_mon_sevalm_type t, mod_mon_sevalm_level l where t.mon_type_id = l.mon_type_id";

        /// <summary>
        /// Eight values; {2}, {5}, {6} and {7} are quoted.
        /// </summary>
        internal const string sqlAddMonitorNE = "insert into mod_mon_sevalm_ne (mon_type_id, instance_id, oid, city_id, district_id, bsc_oid, region_name, " +
            "region_points) values ({0}, {1}, '{2}', {3}, {4}, '{5}', '{6}', '{7}')";

        /// <summary>
        /// distinct returns each type and instance pair once.
        /// </summary>
        internal const string GetinstanceidFormsevalm_ne = "select distinct mon_type_id, instance_id from mod_mon_sevalm_ne {0}";
        #endregion

        #region 屏蔽
        /// <summary>
        /// A bare column list with no select or from, so it must be wrapped, for example as the {0}
        /// of sqlSelectDataRTable.
        /// </summary>
        internal const string SelectStrGetMonitorShields = "shield_id, shield_name, request_user, request_time, is_running, execute_user, execute_time, " +
            "cause, remark, cancel_reason, cancel_user, cancel_time, shield_time_exp";

        /// <summary>
        /// Thirteen values in column order; the times {3}, {6} and {11} are bare, so they take date
        /// expressions or null.
        /// </summary>
        internal const string sqlAddMonitorShield = "insert into mod_mon_shield_info (shield_id, shield_name, request_user, request_time, is_running, " +
            "execute_user, execute_time, cause, remark, cancel_reason, cancel_user, cancel_time, shield_time_exp) " +
            "values ({0}, '{1}', '{2}', {3}, {4}, '{5}', {6}, '{7}', '{8}', '{9}', '{10}', {11}, '{12}')";

        /// <summary>
        /// Argument order differs from the insert. {0} to {7} run from name to remark, {8} is the
        /// shield ID for the where clause, and {9} to {12} are the cancel fields and time
        /// expression.
        /// </summary>
        internal const string sqlUpdateMonitorShield = "update mod_mon_shield_info set shield_name='{0}', request_user='{1}', request_time={2}, " +
            "is_running={3}, execute_user='{4}', execute_time={5}, cause='{6}', remark='{7}', cancel_reason='{9}', cancel_user='{10}', " +
            "cancel_time={11}, shield_time_exp='{12}' where shield_id={8}";

        internal const string sqlDeleteMonitorShield = "delete from mod_mon_shield_info where shield_id={0}";

        internal const string SelectStrGetMonitorshieldneList = "shield_id, mon_type_id, oid, is_cancal_shield, opera_time, object_level_id";

        /// <summary>
        /// {4}, the operation time, is bare and takes a date expression.
        /// </summary>
        internal const string sqlAddMonitorShieldNE = "insert into mod_mon_shield_ne_info (shield_id, mon_type_id, oid, is_cancal_shield, opera_time, " +
            "object_level_id) values ({0}, {1}, '{2}', {3}, {4}, '{5}')";

        /// <summary>
        /// Removes only the element rows of one monitor type within the shield.
        /// </summary>
        internal const string sqlDeleteMonitorShieldNE = "delete from mod_mon_shield_ne_info where shield_id={0} and mon_type_id={1}";

        /// <summary>
        /// Removes every element row of the shield, whatever its monitor type.
        /// </summary>
        internal const string sqlDeleteMonitorShieldNE2 = "delete from mod_mon_shield_ne_info where shield_id={0}";
        #endregion

        #region 短信用户、发送关系、短信内容
        /// <summary>
        /// Every column except the three mobile numbers is aliased to camel case.
        /// </summary>
        internal const string sqlGetMonitorSmsUsers = "select user_id userID, user_name userName, city_id cityID, district_id districtID, mobile1, mobile2, " +
            "mobile3, is_used1 isUsed1, is_used2 isUsed2, is_used3 isUsed3, email_address emailAddress, is_used_mail isUsedMail from mod_mon_sms_user {0}";

        internal const string sqlGetMonitorSmsUserID = "select user_id from mod_mon_sms_user {0}";

        internal const string sqlAddMonitorSmsUser = "insert into mod_mon_sms_user (user_id, user_name, city_id, district_id, mobile1, mobile2, mobile3, " +
            "is_used1, is_used2, is_used3, email_address, is_used_mail) values ({0}, '{1}', {2}, {3}, '{4}', '{5}', '{6}', {7}, {8}, {9}, '{10}', {11})";

        /// <summary>
        /// The user ID comes last, as {11}, in the where clause.
        /// </summary>
        internal const string sqlUpdateMonitorSmsUser = "update mod_mon_sms_user set user_name='{0}', city_id={1}, district_id={2}, mobile1='{3}', " +
            "mobile2='{4}', mobile3='{5}', is_used1={6}, is_used2={7}, is_used3={8}, email_address='{9}', is_used_mail={10} where user_id={11}";

        /// <summary>
        /// No where clause and a trailing space, so callers must add where themselves.
        /// </summary>
        internal const string sqlGetMonitorSmsSendInfo = "select sevalm_type_id, sevalm_instance_id, sevalm_level_id, user_id from mod_mon_sms_user_relation ";

        /// <summary>
        /// Ends in the join condition and a space, so extra conditions must start with and.
        /// </summary>
        internal const string sqlGetMonitorSmsSendInfoJoinUser = "select r.sevalm_type_id, r.sevalm_instance_id, r.sevalm_level_id, u.user_id, u.user_name, " +
            "u.mobile1, u.mobile2, u.mobile3, u.email_address from mod_mon_sms_user_relation r, mod_mon_sms_user u where r.user_id = u.user_id ";

        internal const string sqlAddMonitorSmsSendInfo = "insert into mod_mon_sms_user_relation (sevalm_type_id, sevalm_instance_id, sevalm_level_id, user_id) " +
            "values ({0}, {1}, {2}, {3})";

        internal const string sqlDeleteMonitorSmsSendInfo = "delete from mod_mon_sms_user_relation where sevalm_type_id={0} and sevalm_instance_id={1} " +
            "and sevalm_level_id={2} and user_id={3}";

        /// <summary>
        /// A user with several matching relation rows appears once per row.
        /// </summary>
        internal const string sqlGetUserInfoList = "select u.* from mod_mon_sms_user u, mod_mon_sms_user_relation r where u.user_id = r.user_id " +
            "and r.sevalm_type_id={0} and r.sevalm_instance_id={1} and r.sevalm_level_id={2}";

        internal const string sqlGetUserInfoAll = "select * from mod_mon_sms_user";

        internal const string sqlGetMonitorSmsContent = "select sms_id, city_id, user_id, mobile, send_time, sms_content from mod_mon_sms_content {0}";

        /// <summary>
        /// Joins SMS to alarm results; {0} follows the join conditions and must begin with and. An
        /// SMS linked to two results gives two rows.
        /// </summary>
        internal const string sqlGetMonitorSmsContentJoinNe = "select c.sms_id, c.city_id, c.user_id, c.mobile, c.send_time, c.sms_content, s.mon_type_id, " +
            "s.oid from mod_mon_sms_content c, mod_mon_sms_alm_relation a, mod_mon_sevalm_result s where c.sms_id = a.sms_id and a.result_id = s.result_id {0}";

        /// <summary>
        /// {0} is the SMS ID.
        /// </summary>
        internal const string sqlGetMonitorSmsRelationAlm = "select s.result_id, s.mon_type_id, s.instance_id, s.sevalm_level_id, s.object_level_id, s.oid, " +
            "s.city_id, s.alarm_time, s.alarm_value, s.resume_time from mod_mon_sms_alm_relation a, mod_mon_sevalm_result s " +
            "where a.result_id = s.result_id and a.sms_id = {0}";
        #endregion

        #region 监控结果
        internal const string sqlGetMonitorResultInfo = "select result_id, mon_type_id, instance_id, sevalm_level_id, object_level_id, oid, city_id, " +
            "alarm_time, alarm_value, resume_time from mod_mon_sevalm_result {0}";
        #endregion
    }
}
