/*
 * Keeps problem sectors in two tables, active and history, by building SQL text and running it
 * through AdoNetHelper. Every string value goes through Text, and the shared Columns list keeps
 * the column order the same for the select, the insert and the copy into history. A sector is
 * identified by city_id together with sector_oid. Adding an existing sector raises its counter,
 * cancelling copies the row into history before deleting it, and deletions report whether any row
 * matched.
 */
using System;
using System.Text;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.WorkOrder
{
    /// <summary>
    /// 问题小区数据处理类：活跃问题小区（wf_problem_sector_active）和取消后的历史问题小区（wf_problem_sector_history）
    /// </summary>
    public class ProblemSectorData
    {
        /// <summary>
        /// The same list serves the active select and insert and the history copy, so both tables
        /// need these column names; the history insert appends cancel_cause and cancel_time after
        /// them.
        /// </summary>
        private const string Columns = "city_id, city_name, sector_oid, sector_lcname, related_bts, related_bsc, related_mgw, related_msc, " +
            "add_cause_id, add_cause_remark, add_start_time, add_latest_time, add_count, last_cause, solve_cond, remark";

        private static string Text(string value)
        {
            // Null becomes the SQL keyword null, and single quotes are doubled, so a'b becomes
            // 'a''b'.
            return value == null ? "null" : "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// 查询活跃问题小区，参数为null或""时不作为条件（cityId为-1时为全省）
        /// </summary>
        public static MDataTable ActiveProblemSectorQuery(int cityId, string[] oids, string sectorLcname, string relatedBts, string relatedBsc,
            string relatedMsc, int? addCauseId, string addCauseRemark, DateTime? addStartTimeBegin, DateTime? addStartTimeEnd,
            DateTime? addLatestTimeBegin, DateTime? addLatestTimeEnd)
        {
            // Each filter appends " and ..." after "where 1=1", so any subset of filters,
            // including none, gives valid SQL.
            StringBuilder condition = new StringBuilder();
            if (cityId != -1)
                condition.Append(" and city_id=" + cityId);
            // A non-empty array such as {"A","B"} adds sector_oid in ('A','B'); null or an empty
            // array adds no filter.
            if (oids != null && oids.Length > 0)
                condition.Append(" and sector_oid in (" + string.Join(",", Array.ConvertAll(oids, Text)) + ")");
            if (!string.IsNullOrEmpty(sectorLcname))
                condition.Append(" and sector_lcname=" + Text(sectorLcname));
            if (!string.IsNullOrEmpty(relatedBts))
                condition.Append(" and related_bts=" + Text(relatedBts));
            if (!string.IsNullOrEmpty(relatedBsc))
                condition.Append(" and related_bsc=" + Text(relatedBsc));
            if (!string.IsNullOrEmpty(relatedMsc))
                condition.Append(" and related_msc=" + Text(relatedMsc));
            if (addCauseId != null)
                condition.Append(" and add_cause_id=" + addCauseId);
            if (!string.IsNullOrEmpty(addCauseRemark))
                condition.Append(" and add_cause_remark=" + Text(addCauseRemark));
            // The four time bounds are inclusive and are written in the form GetDateTimeExpression
            // produces for the database.
            if (addStartTimeBegin != null)
                condition.Append(" and add_start_time>=" + AdoNetHelper.Instance.GetDateTimeExpression(addStartTimeBegin.Value));
            if (addStartTimeEnd != null)
                condition.Append(" and add_start_time<=" + AdoNetHelper.Instance.GetDateTimeExpression(addStartTimeEnd.Value));
            if (addLatestTimeBegin != null)
                condition.Append(" and add_latest_time>=" + AdoNetHelper.Instance.GetDateTimeExpression(addLatestTimeBegin.Value));
            if (addLatestTimeEnd != null)
                condition.Append(" and add_latest_time<=" + AdoNetHelper.Instance.GetDateTimeExpression(addLatestTimeEnd.Value));
            MDataTable table = new MDataTable("DTProblemSector");
            // Rows come back sorted by city and then by sector oid.
            AdoNetHelper.Instance.Fill("select " + Columns + " from wf_problem_sector_active where 1=1" + condition + " order by city_id, sector_oid", table);
            return table;
        }

        /// <summary>
        /// 新增活跃问题小区；小区已是活跃问题小区时累计新增次数，更新最近新增时间和原因
        /// </summary>
        public static ActionResult AddProblemSectorActive(ProblemSectorActive entity)
        {
            // City and quoted oid select the single sector that both the existence check and the
            // update work on.
            string where = " where city_id=" + entity.CityId + " and sector_oid=" + Text(entity.SectorOid);
            DateTime now = DateTime.Now;
            // MinValue in the entity means the time was not set, so now is used; the same latest
            // value goes into the update or the insert.
            string latest = AdoNetHelper.Instance.GetDateTimeExpression(entity.AddLatestTime == DateTime.MinValue ? now : entity.AddLatestTime);
            // An existing row is not duplicated: add_count goes up by one, the cause and latest
            // time are overwritten, and add_start_time and the other columns stay as they were.
            if (Convert.ToInt32(AdoNetHelper.Instance.ExecuteScalar("select count(*) from wf_problem_sector_active" + where)) > 0)
            {
                AdoNetHelper.Instance.DoExecute("update wf_problem_sector_active set add_count=add_count+1, add_latest_time=" + latest +
                    ", add_cause_id=" + entity.AddCauseId + ", add_cause_remark=" + Text(entity.AddCauseRemark) + where);
                return new ActionResult(true, true, "问题小区已存在，累计新增次数");
            }
            // A new row takes entity.AddCount as given rather than 1, and AddStartTime falls back
            // to now just as the latest time does.
            AdoNetHelper.Instance.DoExecute("insert into wf_problem_sector_active (" + Columns + ") values (" + entity.CityId + ", " +
                Text(entity.CityName) + ", " + Text(entity.SectorOid) + ", " + Text(entity.SectorLcname) + ", " + Text(entity.RelatedBts) + ", " +
                Text(entity.RelatedBsc) + ", " + Text(entity.RelatedMgw) + ", " + Text(entity.RelatedMsc) + ", " + entity.AddCauseId + ", " +
                Text(entity.AddCauseRemark) + ", " + AdoNetHelper.Instance.GetDateTimeExpression(entity.AddStartTime == DateTime.MinValue ? now : entity.AddStartTime) +
                ", " + latest + ", " + entity.AddCount + ", " + Text(entity.LastCause) + ", " + Text(entity.SolveCond) + ", " + Text(entity.Remark) + ")");
            return new ActionResult(true, false, "添加问题小区成功");
        }

        /// <summary>
        /// 取消活跃问题小区：移入历史问题小区，记下取消原因和时间
        /// </summary>
        public static ActionResult CancelProblemSectorActive(int cityId, string oid, string cancelCause)
        {
            string where = " where city_id=" + cityId + " and sector_oid=" + Text(oid);
            // One insert-select copies the active row into history together with the cause and the
            // current time; its row count shows whether the sector was active.
            int count = AdoNetHelper.Instance.DoExecute("insert into wf_problem_sector_history (" + Columns + ", cancel_cause, cancel_time) select " +
                Columns + ", " + Text(cancelCause) + ", " + AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Now) + " from wf_problem_sector_active" + where);
            // Zero copied rows means there is no such active sector, so nothing is deleted and a
            // failure result comes back.
            if (count == 0)
                return new ActionResult(false, true, "没有该活跃问题小区：" + oid);
            // The delete runs only after the copy has succeeded, so the row is already in history
            // when it leaves the active table.
            AdoNetHelper.Instance.DoExecute("delete from wf_problem_sector_active" + where);
            return new ActionResult(true, false, "取消问题小区成功");
        }

        /// <summary>
        /// 删除活跃问题小区
        /// </summary>
        public static ActionResult DeleteProblemSectorActive(int cityId, string oid)
        {
            return Delete("wf_problem_sector_active", cityId, oid);
        }

        /// <summary>
        /// 删除历史问题小区
        /// </summary>
        public static ActionResult DeleteProblemSectorHistory(int cityId, string oid)
        {
            return Delete("wf_problem_sector_history", cityId, oid);
        }

        private static ActionResult Delete(string table, int cityId, string oid)
        {
            // City and oid together pick the rows; a count of zero becomes a failure result naming
            // the oid.
            int count = AdoNetHelper.Instance.DoExecute("delete from " + table + " where city_id=" + cityId + " and sector_oid=" + Text(oid));
            return count == 0 ? new ActionResult(false, true, "没有该问题小区：" + oid) : new ActionResult(true, false, "删除问题小区成功");
        }
    }
}
