/*
 * Builds SQL text for WLAN hot point, AP and DO sector traffic, runs it through AdoNetHelper or an
 * IDatabase taken from ServiceLocator, and returns MDataTable results. Id lists are first written
 * to a temporary table that the SQL joins against, and that table is deleted in a finally block
 * once the query has run. The three QueryTrafficsBy* methods share one result shape, built from a
 * union of five per-sector subqueries, but each drives the time axis from a different performance
 * table. Progress text goes to JobProgressListener. Errors are logged and turned into a null or
 * empty result rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;
using RNOP.Framework;
using Exception=System.Exception;

namespace RNOP.UIDS.CDMA.DAL.HotPoint
{
	public class DAL_HotPoints : Ralvitor.RNOP.Common.Jobs.IWorkComponent
	{
		/// <summary>
		/// Stays null until a caller sets it, in which case the getter falls back to the service
		/// locator.
		/// </summary>
		private Ralvitor.RNOP.Common.Jobs.IJobProgressListener _progressListener = null;

		public Ralvitor.RNOP.Common.Jobs.IJobProgressListener JobProgressListener
		{
			get
			{
				// The fallback is looked up again on every read, so nothing is cached when no
				// listener has been set.
				return (_progressListener ?? ServiceLocator.GetInstance<Ralvitor.RNOP.Common.Jobs.IJobProgressListener>());
			}
			set
			{
				_progressListener = value;
			}
		}


		/// <summary>
		/// Sets the time field names before GetTimeWhere reads them. On a query error the table
		/// comes back empty rather than null.
		/// </summary>
		public MDataTable QueryHotPointTraffic(IList<string> hotPointsOids, RNOP.UIDS.CustomObjects.AlysTime time, int cityId)
		{
			string[] oids = new string[hotPointsOids.Count];
			hotPointsOids.CopyTo(oids, 0);
			string tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", "tmp");

			time.HourField = "a.s_hour";
			time.StartField = time.EndField = "a.start_time";

			StringBuilder sql = new StringBuilder(300);
			sql.AppendLine("select b.oid, b.lc_name, b.hp_lon, b.hp_lat,(a.ReceiveTraffic+a.SendTraffic) traffic,a.ReceiveTraffic,a.SendTraffic ");
			sql.AppendLine("  from (select d.oid,");
			// Averages raw counter values with nulls counted as 0 and divides by 1024 twice. For
			// example, an average of 2097152 gives 2.0000.
			sql.AppendLine("               round(avg(nvl(a.F0012, 0)) / 1024 / 1024, 4) as ReceiveTraffic,");
			sql.AppendLine("               round(avg(nvl(a.F0013, 0)) / 1024 / 1024, 4) as SendTraffic");
			sql.AppendLine("          from perf_hp_c_wlan_3 a, {2} d");
			sql.AppendLine("         where a.oid = d.oid");
			sql.AppendLine("           and a.city_id = {0}");
			sql.AppendLine("           and {1}");
			sql.AppendLine("group by d.oid) a");
			sql.AppendLine(" inner join necur_hp_wlan b on a.oid = b.oid");

			// Placeholder order: {0} is the city id, {1} is the time condition, {2} is the
			// temporary table of hot point oids.
			string sqlString = string.Format(sql.ToString(), cityId, time.GetTimeWhere(), tempTableName);
			MDataTable dt = new MDataTable();

			try
			{
				AdoNetHelper.Instance.Fill(sqlString, dt);
			}
			catch (Exception ex)
			{
				LogHandle.Error(ex);
			}
			finally
			{
				// Runs whether or not Fill threw, so the temporary table is removed on both paths.
				AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
			}

			return dt;
		}
		/// <summary>
		/// Takes no id list and covers every sector row of the city. Traffic is the average of
		/// F0094 plus F0096, with nulls counted as 0.
		/// </summary>
		public MDataTable QueryDoSiteTraffic(RNOP.UIDS.CustomObjects.AlysTime time, int cityId)
		{
			time.HourField = "s_hour";
			time.StartField = time.EndField = "start_time";

			string sqlString = @"select oid,a.related_bts, round( avg(nvl(a.F0094,0) + nvl(a.F0096,0)), 4) as traffic 
            from perf_sector_do_c_3 a where a.city_id ={0} and {1} group by a.oid,a.related_bts";
			sqlString = string.Format(sqlString, cityId, time.GetTimeWhere());
			MDataTable dt = new MDataTable();

			try
			{
				AdoNetHelper.Instance.Fill(sqlString, dt);
			}
			catch (Exception ex)
			{
				LogHandle.Error(ex);
			}

			return dt;
		}
		/// <summary>
		/// Returns hours ordered from the highest summed F0012+F0013 to the lowest. A failed query
		/// leaves the table empty, which yields null.
		/// </summary>
		public int[] QueryBusyHours(RNOP.UIDS.CustomObjects.AlysTime time, int cityId)
		{
			MDataTable dt = new MDataTable();
			string sql = @"select s_hour
              from perf_ap_c_wlan_3 a
             where {0}
                and city_id = {1}
             group by s_hour
             order by sum(nvl(a.F0012, 0) + nvl(a.F0013, 0)) desc";
			sql = string.Format(sql, time.GetTimeWhere("start_time"),cityId);
			try
			{
				AdoNetHelper.Instance.Fill(sql, dt);
			}
			catch (Exception ex)
			{
				LogHandle.Error(ex);
			}

			if (dt.Rows.Count > 0)
			{
				int count = dt.Rows.Count;
				List<int> hours = new List<int>(count);
				for (int i = 0; i < count; i++)
				{
					int value = 0;
					// Values that do not parse as integers are skipped, so the array can be
					// shorter than the row count.
					if (int.TryParse(dt.Rows[i][0].ToString(), out value))
					{
						hours.Add(value);
					}
				}
				hours.TrimExcess();

				return hours.ToArray();
			}
			// Callers get null, not an empty array, when no hours matched.
			return null;
		}
		/// <summary>
		/// Builds one branch of the five-way union, reading cover_related_sector{index}. The hot
		/// point comes from necur_hp_wlan and the AP oid comes from the temporary table's oid
		/// column, matched on related_hp.
		/// </summary>
		private string CreateDoSectorPartSqlByAps(int sectorFieldIndex, int cityId, string apTempTableName)
		{
			string tempSql = @"select distinct a.oid ,b.oid ap_oid, a.cover_related_sector{2} as do_sector_oid
	                from necur_hp_wlan a, {0} b
                 where a.oid = b.related_hp
	                 and a.city_id = {1} 
	                 ";
			// Branch 1 keeps rows whose sector column is null, so a hot point with no sectors
			// still appears once with a null do_sector_oid. Branches 2 to 5 drop nulls. Example:
			// sector1 = X and sector2 = null gives only the row for X from branches 1 and 2.
			if (sectorFieldIndex > 1)
			{
				tempSql += " and a.cover_related_sector{2} is not null";
			}

			return string.Format(tempSql, apTempTableName, cityId, sectorFieldIndex);
		}
		/// <summary>
		/// The temporary table of sector oids drives a left outer join, so every requested sector
		/// appears even when no hot point covers it, with a null oid. UNION then collapses the
		/// identical null rows from the five branches into one.
		/// </summary>
		private string CreateDoSectorPartSqlByDoSectors(int sectorFieldIndex, int cityId, string doSectorTempTableName)
		{
			string tempSql = @"select a.oid, b.oid as do_sector_oid
	                from {0} b left outer join necur_hp_wlan a on 
                    a.cover_related_sector{2} = b.oid
	                 and a.city_id = {1} 
	                 ";
			if (sectorFieldIndex > 1)
			{
				// The template ends inside the ON clause, so for a left join this condition limits
				// which hot points match and never removes a sector row.
				tempSql += " and a.cover_related_sector{2} is not null";
			}

			return string.Format(tempSql, doSectorTempTableName, cityId, sectorFieldIndex);
		}
		/// <summary>
		/// Inner join on hot point oid, so only hot points present in both the temporary table and
		/// necur_hp_wlan are returned.
		/// </summary>
		private string CreateDoSectorPartSqlByHps(int sectorFieldIndex, int cityId, string hpTempTableName)
		{
			string tempSql = @"select a.oid, a.cover_related_sector{2} as do_sector_oid
	                from necur_hp_wlan a,{0} b
                 where a.oid = b.oid
	                 and a.city_id = {1} 
	                 ";
			if (sectorFieldIndex > 1)
			{
				tempSql += " and a.cover_related_sector{2} is not null";
			}

			return string.Format(tempSql, hpTempTableName, cityId, sectorFieldIndex);
		}
		[Ralvitor.RNOP.Common.Jobs.JobDescription("WLAN和DO的流量查询")] 
        public MDataTable QueryTrafficsByHotSpots(int cityId, RNOP.UIDS.CustomObjects.AlysTime time, string[] hotSpotList)
        {
            // Order of steps: report progress, save the oid list as a temporary table, build the
            // three time conditions and the union, run the query, then delete the table.
            JobProgressListener.ReportWorkProgress("正在构造查询语句...");

            // Hot point performance (b) fixes the timestamps. AP (c) and DO (d) rows join only at
            // b.start_time, so a hot point with no b row yields one row with null time and no AP
            // or DO figures. As an example of the DO conversion, F0094 = 8 gives 8*3600/8/1024 =
            // 3.515625.
            string sql = @"
                    select b.start_time,a.oid,
                     b.lc_name HP_LCNAME,
			         b.f0012/ 1024 / 1024 HP_RECV,
			         b.f0013/ 1024 / 1024 HP_SEND,
			         a.do_sector_oid,
			         d.lc_name DO_LCNAME,
			         d.F0094 * 3600 / 8 / 1024 RLP_FORWARD,
			         d.F0096 * 3600 / 8 /1024 RLP_BACKWARD,
			         d.F0081 EQUAL_USERCOUNT,
			         d.F0136 CONNECT_TIME,
                     d.F0103 BLOCKING_RATE,
                     a.ap_oid,
			         c.lc_name AP_LCNAME,
			         c.f0012/ 1024 / 1024 AP_RECV,
			         c.f0013/ 1024 / 1024 AP_SEND
	        from (select a.oid,a.do_sector_oid,b.oid as ap_oid
					from ({0}) a
				 left outer join necur_ap_wlan b on a.oid = b.related_hp) a
	left outer join perf_hp_c_wlan_3 b on b.oid = a.oid  and b.city_id= {1} and {2} 
    left outer join perf_ap_c_wlan_3 c on a.ap_oid = c.oid and b.start_time = c.start_time and c.city_id= {1} and {3} 
	left outer join Perf_Sector_Do_c_3 d on  a.do_sector_oid is not null  and b.start_time = d.start_time 
                        and a.do_sector_oid = d.oid and d.city_id= {1} and {4} 
            order by b.start_time,a.oid,a.do_sector_oid";

            JobProgressListener.ReportWorkProgress("正在保存查询用到的临时表...");
            string tempTableName = string.Empty;
            try
            {
                tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(hotSpotList, "oid", string.Empty);
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex);
                JobProgressListener.ReportWorkProgress("临时表保存错误...");
                // A failed save returns before any SQL runs. This return sits outside the later
                // try, so no deletion is attempted.
                return null;
            }
            JobProgressListener.ReportWorkProgress("临时表保存完毕...");

            // Each condition names its own table alias and fills one of {2}, {3} and {4} for the
            // b, c and d joins.
            string timewhere1 = time.GetTimeWhere("b.s_hour", "b.start_time", "b.start_time");
            string timewhere2 = time.GetTimeWhere("c.s_hour", "c.start_time", "c.start_time");
            string timewhere3 = time.GetTimeWhere("d.s_hour", "d.start_time", "d.start_time");

            StringBuilder innerSql = new StringBuilder(500);
            // Five branches, one per cover_related_sector1 to 5 column, joined by UNION, which
            // also removes duplicate pairs.
            for (int i = 1; i <= 5; i++)
            {
                innerSql.Append(this.CreateDoSectorPartSqlByHps(i, cityId, tempTableName));
                if (i != 5)
                {
                    innerSql.Append("\r\n union \r\n");
                }
            }

            // Mapping: {0} is the union text, {1} is the city id, {2} to {4} are the time
            // conditions for b, c and d.
            string sqlString = string.Format(sql, innerSql, cityId, timewhere1, timewhere2, timewhere3);
            JobProgressListener.ReportWorkProgress("语句构造完成，准备查询...");

            IDatabase db;
            MDataTable dt;
            try
            {
                db = ServiceLocator.GetInstance<IDatabase>();
                db.JobProgressListener = JobProgressListener;
                // Sets the factory before the query because the result is cast to MDataTable on
                // the next line.
                db.CreateDataTable = MDataTable.CreateMDataTable;
                dt = db.ExecuteDataTable(sqlString) as MDataTable;
                dt.TableName = "wlan_do";
                dt.SetupCaptions();
                return dt;
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex);
                JobProgressListener.ReportWorkProgress("查询错误...");
                return null;
            }
            finally
            {
                // Deletion is skipped only when the save returned an empty name.
                if (tempTableName.Length > 0)
                {
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
                }
            }
        }
		/// <summary>
		/// Resolves each AP to its related hot point through CWlanAp.GetById. APs that are not
		/// found, or that have no related hot point, are dropped. If none remain, null is returned
		/// before any progress is reported.
		/// </summary>
		[Ralvitor.RNOP.Common.Jobs.JobDescription("WLAN和DO的流量查询")] 
        public MDataTable QueryTrafficsByAccessPoints(int cityId, RNOP.UIDS.CustomObjects.AlysTime time, string[] apList)
        {
            DataTable apHpDt = new DataTable();
            apHpDt.Columns.Add("oid", typeof(string));
            apHpDt.Columns.Add("related_hp", typeof(string));

            foreach (var apOid in apList)
            {
                var ap = CWlanAp.GetById(apOid);
                if (ap != null && !string.IsNullOrEmpty(ap.Related_hpoid))
                {
                    apHpDt.Rows.Add(apOid, ap.Related_hpoid);
                }
            }

            if (apHpDt.Rows.Count == 0)
                return null;

            JobProgressListener.ReportWorkProgress("正在构造查询语句...");

            // Here AP performance (c) fixes the timestamps. Hot point rows (b) must share
            // c.start_time, and DO rows (d) join only at b.start_time, so DO figures need a hot
            // point row at the same time.
            string sql = @"
                    select c.start_time,a.oid,
                     b.lc_name HP_LCNAME,
			         b.f0012/ 1024 / 1024 HP_RECV,
			         b.f0013/ 1024 / 1024 HP_SEND,
			         a.do_sector_oid,
			         d.lc_name DO_LCNAME,
			         d.F0094 * 3600 / 8 / 1024 RLP_FORWARD,
			         d.F0096* 3600 / 8 / 1024 RLP_BACKWARD,
			         d.F0081 EQUAL_USERCOUNT,
			         d.F0136 CONNECT_TIME,
                     d.F0103 BLOCKING_RATE,
                     a.ap_oid,
			         c.lc_name AP_LCNAME,
			         c.f0012/ 1024 / 1024 AP_RECV,
			         c.f0013/ 1024 / 1024 AP_SEND
	        from ({0}) a
    left outer join perf_ap_c_wlan_3 c on a.ap_oid = c.oid  and c.city_id= {1} and {3} 
	left outer join perf_hp_c_wlan_3 b on b.oid = a.oid and b.start_time = c.start_time and b.city_id= {1} and {2} 
	left outer join Perf_Sector_Do_c_3 d on  a.do_sector_oid is not null  and b.start_time = d.start_time 
                        and a.do_sector_oid = d.oid and d.city_id= {1} and {4} 
            order by c.start_time, a.oid, a.do_sector_oid";


            JobProgressListener.ReportWorkProgress("正在保存查询用到的临时表...");
            string tempTableName = string.Empty;
            try
            {
                // Saves both columns, oid and related_hp, which the per-sector branches read as
                // b.oid and b.related_hp.
                tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(apHpDt, new string[] { "oid", "related_hp" });
            }
            catch (System.Exception ex)
            {
                JobProgressListener.ReportWorkProgress("临时表保存错误");
                LogHandle.Error(ex);
                return null;
            }
            JobProgressListener.ReportWorkProgress("临时表保存完毕...");

            string timewhere1 = time.GetTimeWhere("b.s_hour", "b.start_time", "b.start_time");
            string timewhere2 = time.GetTimeWhere("c.s_hour", "c.start_time", "c.start_time");
            string timewhere3 = time.GetTimeWhere("d.s_hour", "d.start_time", "d.start_time");

            StringBuilder innerSql = new StringBuilder(500);
            for (int i = 1; i <= 5; i++)
            {
                // Uses the AP variant, so each branch row carries the ap_oid taken straight from
                // the temporary table.
                innerSql.Append(this.CreateDoSectorPartSqlByAps(i, cityId, tempTableName));
                if (i != 5)
                {
                    innerSql.Append("\r\n union \r\n");
                }
            }

            string sqlString = string.Format(sql, innerSql, cityId, timewhere1, timewhere2, timewhere3);
            JobProgressListener.ReportWorkProgress("语句构造完成，准备查询...");

            try
            {
                IDatabase db = ServiceLocator.GetInstance<IDatabase>();
                db.JobProgressListener = JobProgressListener;
                db.CreateDataTable = MDataTable.CreateMDataTable;
                MDataTable dt = db.ExecuteDataTable(sqlString) as MDataTable;
                dt.TableName = "wlan_do";
                dt.SetupCaptions();
                return dt;
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex);
                JobProgressListener.ReportWorkProgress("查询错误...");
                return null;
            }
            finally
            {
                if (tempTableName.Length > 0)
                {
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
                }
            }
        }
		/// <summary>
		/// Same result shape as the other traffic queries, but DO sector performance (d) drives the
		/// timestamps. Hot point rows join at d.start_time, and AP rows join at that hot point
		/// time.
		/// </summary>
		[Ralvitor.RNOP.Common.Jobs.JobDescription("WLAN和DO的流量查询")] 
        public MDataTable QueryTrafficsByDoSectors(int cityId, RNOP.UIDS.CustomObjects.AlysTime time, string[] doSectorList)
        {
            JobProgressListener.ReportWorkProgress("正在构造查询语句...");

            string sql = @"
                    select d.start_time,a.oid,
                     b.lc_name HP_LCNAME,
			         b.f0012/ 1024 / 1024 HP_RECV,
			         b.f0013/ 1024 / 1024 HP_SEND,
			         a.do_sector_oid,
			         d.lc_name DO_LCNAME,
			         d.F0094 *3600 / 8 / 1024  RLP_FORWARD,
			         d.F0096 *3600 / 8 / 1024  RLP_BACKWARD,
			         d.F0081 EQUAL_USERCOUNT,
			         d.F0136 CONNECT_TIME,
                     d.F0103 BLOCKING_RATE,
                     a.ap_oid,
			         c.lc_name AP_LCNAME,
			         c.f0012/ 1024 / 1024 AP_RECV,
			         c.f0013/ 1024 / 1024 AP_SEND
	        from (select a.oid,a.do_sector_oid,b.oid as ap_oid
					from ({0}) a
				 left outer join necur_ap_wlan b on a.oid = b.related_hp) a
    left outer join Perf_Sector_Do_c_3 d on a.do_sector_oid is not null  
                        and a.do_sector_oid = d.oid and d.city_id= {1} and {4} 
	left outer join perf_hp_c_wlan_3 b on b.oid = a.oid and b.start_time = d.start_time and b.city_id= {1} and {2} 
    left outer join perf_ap_c_wlan_3 c on a.ap_oid = c.oid and b.start_time = c.start_time and c.city_id= {1} and {3} 
            order by d.start_time, a.oid, a.do_sector_oid";


            JobProgressListener.ReportWorkProgress("正在保存查询用到的临时表...");
            string tempTableName = string.Empty;
            try
            {
                tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(doSectorList, "oid", string.Empty);
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex);
                JobProgressListener.ReportWorkProgress("临时表保存错误...");
                return null;
            }
            JobProgressListener.ReportWorkProgress("临时表保存完毕...");

            string timewhere1 = time.GetTimeWhere("b.s_hour", "b.start_time", "b.start_time");
            string timewhere2 = time.GetTimeWhere("c.s_hour", "c.start_time", "c.start_time");
            string timewhere3 = time.GetTimeWhere("d.s_hour", "d.start_time", "d.start_time");

            StringBuilder innerSql = new StringBuilder(500);
            for (int i = 1; i <= 5; i++)
            {
                // Uses the sector-driven variant, so sectors with no covering hot point still
                // reach the outer query.
                innerSql.Append(this.CreateDoSectorPartSqlByDoSectors(i, cityId, tempTableName));
                if (i != 5)
                {
                    innerSql.Append("\r\n union \r\n");
                }
            }

            string sqlString = string.Format(sql, innerSql, cityId, timewhere1, timewhere2, timewhere3);
            JobProgressListener.ReportWorkProgress("语句构造完成，准备查询...");

            IDatabase db;
            MDataTable dt;
            try
            {
                db = ServiceLocator.GetInstance<IDatabase>();
                db.JobProgressListener = JobProgressListener;
                db.CreateDataTable = MDataTable.CreateMDataTable;
                dt = db.ExecuteDataTable(sqlString) as MDataTable;
                dt.TableName = "wlan_do";
                dt.SetupCaptions();
                return dt;
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex);
                JobProgressListener.ReportWorkProgress("查询错误...");
                return null;
            }
            finally
            {
                if (tempTableName.Length > 0)
                {
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
                }
            }
        }
		/// <summary>
		/// Replaces the hours of the given time object with the single busy hour. The threshold is
		/// scaled up to raw units: for example, 2 becomes 2097152, formatted as "2097152.00". APs
		/// whose average traffic in that hour exceeds it are returned, with traffic scaled back
		/// down.
		/// </summary>
		[Ralvitor.RNOP.Common.Jobs.JobDescription("查询超忙AP")] 
        public MDataTable QueryBusyAps(RNOP.UIDS.CustomObjects.AlysTime time, int cityId,int busyHour, float trafficThreshole)
        {
            time.Hours = new uint[] { (uint)busyHour };
            trafficThreshole = trafficThreshole * 1024 * 1024;
            
            string sql = @"
                        select a.oid, b.lc_name,b.related_hp, a.traffic/1024/1024 traffic
	                        from (select oid, avg(f0012 + f0013) traffic
					                        from perf_ap_c_wlan_3
				                         where city_id = {2}
					                         and {0} 
				                         group by oid) a,
			                         necur_ap_wlan b
                         where a.oid = b.oid
	                         and traffic > {1}";
            string timewhere = time.GetTimeWhere("s_hour", "start_time", "start_time");

            // Placeholder order: {0} is the time condition, {1} is the threshold, {2} is the city
            // id.
            sql = string.Format(sql, timewhere, trafficThreshole.ToString("0.00"), cityId);
            try
            {
                JobProgressListener.ReportWorkProgress("开始查询超忙AP...");
                IDatabase db = ServiceLocator.GetInstance<IDatabase>();
                db.JobProgressListener = JobProgressListener;
                db.CreateDataTable = MDataTable.CreateMDataTable;
                MDataTable dt = db.ExecuteDataTable(sql) as MDataTable;
                JobProgressListener.ReportWorkProgress("超忙AP查询成功");
                // Shares the table name used by QueryFreeAps, so both results carry the same name.
                dt.TableName = "wlan_busy_free_ap";
                dt.SetupCaptions();
                return dt;
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex);
                JobProgressListener.ReportWorkProgress("查询错误...");
                return null;
            }
        }
		[Ralvitor.RNOP.Common.Jobs.JobDescription("查询超闲AP")] 
        public MDataTable QueryFreeAps(RNOP.UIDS.CustomObjects.AlysTime time, int cityId,float trafficThreshole)
        {
            // Ignores the given start and hours and uses the month ending at the given end time.
            // Traffic is summed, not averaged, and compared with "<". Example: a threshold of 0.5
            // becomes "524288.00".
            time = new RNOP.UIDS.CustomObjects.AlysTime(time.EndDateTime.AddMonths(-1),time.EndDateTime, null);
            trafficThreshole = trafficThreshole * 1024 * 1024;

            string sql = @"
                        select a.oid, b.lc_name, b.related_hp, a.traffic/1024/1024 traffic
	                        from (select oid, sum(f0012 + f0013) traffic
					                        from perf_ap_c_wlan_3
				                         where city_id = {2}
					                         and {0} 
				                         group by oid) a,
			                         necur_ap_wlan b
                         where a.oid = b.oid
	                         and traffic < {1}";
            // Leaves the hour filter out, so all hours in the month count toward each AP's sum.
            string timewhere = time.GetTimeWhereWithoutHours("start_time", "start_time");

            sql = string.Format(sql, timewhere, trafficThreshole.ToString("0.00"), cityId);

            try
            {
                JobProgressListener.ReportWorkProgress("开始查询超闲AP...");
                IDatabase db = ServiceLocator.GetInstance<IDatabase>();
                db.JobProgressListener = JobProgressListener;
                db.CreateDataTable = MDataTable.CreateMDataTable;
                MDataTable dt = db.ExecuteDataTable(sql) as MDataTable;
                JobProgressListener.ReportWorkProgress("超闲AP查询成功");
                dt.TableName = "wlan_busy_free_ap";
                dt.SetupCaptions();
                return dt;
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex);
                JobProgressListener.ReportWorkProgress("查询错误...");
                return null;
            }
        }

	}
}
