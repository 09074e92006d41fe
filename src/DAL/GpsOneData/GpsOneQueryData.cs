/*
 * Runs read-only statistics queries over GPS locating records and base station data, returning
 * each result as an MDataTable. Each static method builds its SQL text by concatenation, fetches
 * an IDatabase from the service locator, hands it the caller's progress listener and the
 * MDataTable factory, and casts the executed result. Callers supply condition text that is
 * inserted verbatim after where, so it must be valid SQL without that keyword. The instance
 * listener property satisfies IWorkComponent but the static methods take their listener as a
 * parameter instead.
 */
using System;
using System.Linq;
using System.Text;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model.BaseData;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.DAL.GpsOneData
{
    public class GpsOneQueryData : IWorkComponent
    {
        #region IWorkComponent 成员

        private IJobProgressListener _jobListener;
        /// <summary>
        /// Unlike a fallback on every read, the located listener is kept in the field after the
        /// first access.
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get
            {
                if (_jobListener == null)
                    _jobListener = ServiceLocator.GetInstance<IJobProgressListener>();
                return _jobListener;
            }
            set
            {
                _jobListener = value;
            }
        }

        #endregion

        #region 全省
        /// <summary>
        /// Selects the given fields from the given table with the given condition, e.g. "select a,b
        /// from t where x=1"; all three strings are used exactly as passed.
        /// </summary>
        public static MDataTable GetGpsOneData(string tableName, string fileds, string condition, IJobProgressListener jobProgressListener)
        {
            #region 拼接sql
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("select " + fileds + " " +
                           "from " + tableName + " " +
                           "where " + condition);
            #endregion
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.JobProgressListener = jobProgressListener;
            // Setting the factory makes the database build an MDataTable, which the following cast
            // depends on.
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable dataTable = (MDataTable)db.ExecuteDataTable(sql.ToString());
            return dataTable;
        }

        /// <summary>
        /// 获取全省各城市各时段的呼叫次数、定位次数及成功次数数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static MDataTable GetGpsOneTotal(string condition, IJobProgressListener jobProgressListener)
        {
            #region 拼接SQL
            StringBuilder sql = new StringBuilder();
            // Per city and start time: locateCount counts every record, pnLocateSucCount sums
            // passed lookups, and pnLocateCount sums passed plus failed lookups.
            sql.AppendLine("select city_id,start_time,count(*) as locateCount,sum(pn_lookup_pass_num) as pnLocateSucCount,sum(pn_lookup_fail_num + pn_lookup_pass_num) as pnLocateCount from gpsone_main_info");
            sql.AppendLine("where conditions");
            // Replace swaps every occurrence of the placeholder in the text built so far; none of
            // the other SQL text here contains it, so doing it before or after the group by line
            // gives the same result.
            sql.Replace("conditions", condition);
            sql.AppendLine("group by city_id, start_time");
            #endregion
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.JobProgressListener = jobProgressListener;
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable dataTable = (MDataTable)db.ExecuteDataTable(sql.ToString());
            return dataTable;
        }
        /// <summary>
        /// 获取各时段的定位成功次数数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static MDataTable GetGpsOneLocateSucCount(string condition, IJobProgressListener jobProgressListener)
        {
            #region 拼接SQL
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("select city_id, start_time, count(*) as locateSucCount");
            sql.AppendLine("from gpsone_main_info");
            sql.AppendLine("where conditions");
            // Counts only records whose result is 'success'.
            sql.AppendLine("and result = 'success'");
            sql.AppendLine("group by city_id, start_time");
            sql.Replace("conditions", condition);
            #endregion
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.JobProgressListener = jobProgressListener;
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable dataTable = (MDataTable)db.ExecuteDataTable(sql.ToString());
            return dataTable;
        }
        /// <summary>
        /// 获取位置更新基站的定位次数及成功次数
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="jobProgressListener"></param>
        /// <returns></returns>
        public static MDataTable GetGpsOneBsLocateSucCount(string condition, IJobProgressListener jobProgressListener)
        {
            #region 拼接SQL
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("select city_id, start_time, count(*) as bsLocateSucCount");
            sql.AppendLine("from gpsone_main_info");
            sql.AppendLine("where conditions");
            // Counts records whose serving base station was matched.
            sql.AppendLine("and sbs_found_matches = 1");
            sql.AppendLine("group by city_id, start_time");
            sql.Replace("conditions", condition);
            #endregion
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.JobProgressListener = jobProgressListener;
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable dataTable = (MDataTable)db.ExecuteDataTable(sql.ToString());
            return dataTable;
        }
        /// <summary>
        /// 获取各时段未匹配到的位置更新基站数
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="jobProgressListener"></param>
        /// <returns></returns>
        public static MDataTable GetGpsOneBsLostNeCount(string condition, IJobProgressListener jobProgressListener)
        {
            #region 拼接SQL
            StringBuilder sql = new StringBuilder();
            // Counts each unmatched serving cell once per city and start time, however many
            // records mention it.
            sql.AppendLine("select city_id, start_time, count(distinct(sbs_cell)) as bsLostNeCount");
            sql.AppendLine("from gpsone_main_info");
            sql.AppendLine("where conditions");
            sql.AppendLine("and sbs_found_matches = 0");
            sql.AppendLine("group by city_id, start_time");
            sql.Replace("conditions", condition);
            #endregion
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.JobProgressListener = jobProgressListener;
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable dataTable = (MDataTable)db.ExecuteDataTable(sql.ToString());
            return dataTable;
        }
        #endregion

        #region 各城市
        /// <summary>
        /// 获取各指定城市内各时段的基站总数
        /// </summary>
        /// <param name="cityIds"></param>
        /// <returns></returns>
        public static MDataTable GetGpsOneNeCount(int[] cityIds, AlysTime alysTime, IJobProgressListener jobProgressListener)
        {
            #region 拼接SQL
            StringBuilder cityIdStr = new StringBuilder();
            // Builds a comma list such as "1,5" for cities 1 and 5, which becomes "city_id in
            // (1,5)"; an empty array leaves the text "city_id in ()".
            foreach (int cityId in cityIds)
            {
                if (cityIdStr.Length == 0)
                {
                    cityIdStr.Append(cityId);
                }
                else
                    cityIdStr.Append("," + cityId);
            }
            cityIdStr.Insert(0, "city_id in (");
            cityIdStr.Append(")");

            // The range runs from the start date up to but not including the day after the end
            // date, so an end of the 3rd includes all of the 3rd; the dates come from
            // ToShortDateString, so the current culture's short date must read in the YYYY-MM-DD
            // order given to to_date.
            string sqlText = "select city_id, time_stamp, count(*) as neCount from ne_bts_c\r\n                where " +
                        cityIdStr + " and time_stamp >= to_date('" + alysTime.BeginDateTime.ToShortDateString() +
                        "','YYYY-MM-DD') and time_stamp < to_date('" + alysTime.EndDateTime.AddDays(1).ToShortDateString() +
                        "','YYYY-MM-DD') group by city_id, time_stamp";
            #endregion
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            db.JobProgressListener = jobProgressListener;
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable dataTable = (MDataTable)db.ExecuteDataTable(sqlText);
            return dataTable;
        }
        #endregion
    }
}
