/*
 * Gathers data for new-site analysis. GetNewSiteTable lists base stations whose birth date falls
 * in a range, GetNeiSites and GetAdjCell follow adjacency records to neighbouring stations or
 * sectors, and GetTchTraffic reads analysis options from configuration. The two GetPmStatData
 * overloads turn an observation window into start-time conditions and query performance counters.
 * StatResult and CalculateResult then merge the rows of each object into one, and the result is
 * returned in a Hashtable keyed by oid. GetCfcStatData ranks call failure codes for the stations
 * in percent, and three builders return empty tables that fix the columns of later results.
 */
using System;
using System.Collections.Generic;

using RNOP.UIDS.DAL;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.Model;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.BLL.Share.Utils;
using System.Data;
using System.Collections;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 新站分析的数据查询
    /// </summary>
    class NewSiteAlysQuery
    {
        /// <summary>
        /// 获取近期配置新增小区
        /// </summary>
        /// <param name="cityID"></param>
        /// <param name="StartDate"></param>
        /// <param name="StopDate"></param>
        /// <returns></returns>
        public static MDataTable GetNewSiteTable(int cityID, DateTime StartDate, DateTime StopDate)
        {
            // Only rows with serial_no=0 are read from necur_bts_c; the city and birth-date range
            // are appended below.
            string sql = @"select oid,ext_oid,	time_stamp,	insert_time,	serial_no,	province_id,	city_id,	district_id,	related_omc,	related_msc,	related_mgw,	related_bsc,	vendor_id,	version_id,	site_code,	lc_name,	py_name,	alias_name,site_level,	lac,	reg_zone,nid,	sid,sector_num,site_type,	sys_type,project_state,	work_state,	work_state_time,	birth_date,	deviser,		maintain_vendor,	maintain_person,	maintain_tel,	market_area,	cov_area_desc,	share_room_info,repeater_num,	longitude,	latitude,	verge_type,	pole_type,	tank_type,	r_capacity_d,env_id,	building_type,	site_power,	trans_mode,	trans_equip,	is_cascade,	is_indoor,	omc_siteid,	omc_cellid,	remark,	reserved1,	reserved2,	reserved3,	reserved4,	reserved5
from necur_bts_c
where  serial_no=0";

            IDatabase db = ServiceLocator.GetInstance<IDatabase>();

            // Makes ExecuteDataTable build an MDataTable, and it is set before the query runs
            // because the cast below depends on it.
            db.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);
            // Both dates are inclusive and rendered through the database's own date expression;
            // rows are sorted by name.
            sql += " and  city_id=" + cityID + " and birth_date>=" + db.SqlHelper.GetDateExpression(StartDate) + " and birth_date<=" + db.SqlHelper.GetDateExpression(StopDate) + " order by lc_name";

            MDataTable msm = (MDataTable)db.ExecuteDataTable(sql);
            return msm;
        }



        /// <summary>
        /// 返回站流量恢复满意度比例
        /// </summary>
        /// <returns></returns>
        public static List<BaseObject> GetTchTraffic()
        {
            List<BaseObject> source = new List<BaseObject>();
            
            // Items of "NewSiteAnlys" come first, then those of "NewSiteAnlys_DefaultIndex". Only
            // entries with IsValid 1 are taken, each turned into a text/value pair.
            IList<ModCommCfgData> cfgDataList = ModCommCfgData.Find("ModName", "NewSiteAnlys", "IsValid", (int)1);
            foreach (ModCommCfgData cfgData in cfgDataList)
            {
                BaseObject baseobj = new BaseObject(cfgData.ItemText, cfgData.ItemValue);
                source.Add(baseobj);
            }
            cfgDataList = ModCommCfgData.Find("ModName", "NewSiteAnlys_DefaultIndex", "IsValid", 1);
            foreach (ModCommCfgData cfgData in cfgDataList)
            {
                BaseObject baseobj = new BaseObject(cfgData.ItemText, cfgData.ItemValue);
                source.Add(baseobj);
            }
           

            return source;
        }

        /// <summary>
        /// 返回邻区站
        /// </summary>
        /// <param name="bts"></param>
        /// <param name="lastDate"></param>
        /// <returns></returns>
        public static List<string> GetNeiSites(CBts bts,DateTime lastDate)
        {
            NeiCellOptim opt = new NeiCellOptim();
            List<String> neibtslist = new List<string>();
            // Each adjacency row names a target sector, and that sector's station is what gets
            // collected.
            MDataTable cl =opt.QueryAdjCells(bts, lastDate);

            foreach (DataRow dr in cl.Rows)
            {
                CSector sector = CSector.GetById(dr["tgt_related_sector"].ToString());
                if (sector == null) continue;
                // Skips the station itself, sectors with no station and stations already listed,
                // so the list holds each neighbour once, in order of first appearance.
                if (sector.RelatedBts == bts.Oid || sector.RelatedBts == "" || neibtslist.Contains(sector.RelatedBts))
                        continue;
                neibtslist.Add(sector.RelatedBts);
            }

            return neibtslist;
        }

        /// <summary>
        /// 返回符合条件的所有站的统计结果
        /// </summary>
        /// <param name="cityID"></param>
        /// <param name="btsOids"></param>
        /// <param name="counterIDs"></param>
        /// <param name="workDate">开站时间</param>
        /// <param name="severalDay">观察天数</param>
        /// <param name="alysTime">选择时间（小时）</param>
        /// <param name="isRun"></param>
        /// <returns></returns>
        public static Hashtable GetPmStatData(int cityID, string[] btsOids, string[] counterIDs, DateTime workDate, int severalDay, int alysTime, int isRun)
        {
            ObjFilter objFilter = new ObjFilter();
            // The filter carries only station oids.
            objFilter.BtsOid = btsOids;

            string whereTime = "";
            DateTime stopTime = workDate;

            // One hour is chosen per day: day i is workDate shifted by isRun*i days at hour
            // alysTime, so isRun 1 looks forward and -1 backward. Example: severalDay 2, isRun 1
            // and alysTime 9 from day D give D+1 9:00 and D+2 9:00.
            for (int i = 1; i <= severalDay; i++)
            {
                string dtx = stopTime.AddDays(isRun * i).ToShortDateString() + " " + alysTime + ":00:00";
                // Each term begins with "or", and the other overload drops the first two
                // characters. severalDay must be at least 1, since Substring(2) throws on an empty
                // string.
                whereTime += "or start_time=" + AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(dtx)) + " ";
            }
            return GetPmStatData(cityID, counterIDs, objFilter, whereTime);
        }

        /// <summary>
        /// 返回符合条件的所有站的统计结果
        /// </summary>
        /// <param name="cityID"></param>
        /// <param name="counterIDs"></param>
        /// <param name="objFilter"></param>
        /// <param name="whereTime">统计时间</param>
        /// <returns></returns>
        public static Hashtable GetPmStatData(int cityID, string[] counterIDs, ObjFilter objFilter, string whereTime)
        {

            Hashtable ht = new Hashtable();

            Query query = new PmQuery();
            List<DataQueryColumn> columns = new List<DataQueryColumn>();

            // These four identity columns are not aggregated and are copied by StatResult into
            // each merged row.
            columns.Add(new DataQueryColumn("oid", false));
            columns.Add(new DataQueryColumn("related_bts", false));
            columns.Add(new DataQueryColumn("sector_id", false));
            columns.Add(new DataQueryColumn("related_sector", false));

            foreach (string countId in counterIDs)
            {
                // Each counter id serves as both column name and alias, with the flag set to true,
                // unlike the identity columns.
                columns.Add(new DataQueryColumn(countId, countId, true));
            }

            // The object filter and the time terms are joined with and; whereTime.Substring(2)
            // removes the leading "or".
            MDataTable mdt = query.GetResult(columns.ToArray(), " (" + CounterData.GetFilter(objFilter) + ") and (" + whereTime.Substring(2) + ") ");

            mdt = StatResult(mdt);
            if (mdt != null)
            {
                foreach (DataRow dr in mdt.Rows)
                {
                    // StatResult already leaves one row per oid; the check keeps the first row if
                    // an oid repeats, since Hashtable.Add throws on a duplicate key.
                    if (ht.Contains(dr["oid"].ToString())) continue;
                    ht.Add(dr["oid"].ToString(), dr);
                }
            }

            return ht;
        }

        /// <summary>
        /// 统计合并小区、扇区级别数据
        /// </summary>
        /// <param name="mdt"></param>
        /// <returns></returns>
        private static MDataTable StatResult(MDataTable mdt)
        {
            try
            {
                // Null or empty input is returned as it is.
                if (mdt == null || mdt.Rows.Count == 0)
                {
                    return mdt;
                }

                // Clone copies the columns without rows, so merged rows keep the same layout.
                MDataTable resultMdt = mdt.Clone();

                // Records oids already merged, so each oid yields one output row.
                Dictionary<string, string> arrayList = new Dictionary<string, string>();

                foreach (DataRow dr in mdt.Rows)
                {
                    if (arrayList.ContainsKey(dr["oid"].ToString()))
                        continue;
                    else
                    {
                        arrayList.Add(dr["oid"].ToString(), dr["oid"].ToString());
                        DataRow newRow = resultMdt.NewRow();
                        // All rows with this oid, across the queried hours, feed the counter
                        // calculation; identity columns are taken from the first such row.
                        MDataTable _mdt = mdt.Filter(string.Format("oid ='{0}'", dr["oid"].ToString()));

                        newRow["oid"] = dr["oid"];
                        newRow["related_bts"] = dr["related_bts"];
                        newRow["sector_id"] = dr["sector_id"];
                        newRow["related_sector"] = dr["related_sector"];

                        foreach (DataColumn dc in mdt.Columns)
                        {
                            // Only columns whose caption starts with "MC" are treated as counters;
                            // any other column stays empty unless it is one of the four copied
                            // above.
                            if (dc.Caption.StartsWith("MC"))
                            {
                                int? unitId = PlatPmCounterDef.GetById(dc.Caption).UnitId;
                                // Counters whose unit is percent are averaged across rows and all
                                // others are summed. GetById must find the counter, as its UnitId
                                // is read directly.
                                if(unitId==(int)PmCounterUnitTypes.PERCENT&&unitId!=null)
                                {
                                    newRow[dc.Caption] = CalculateResult(_mdt, dc.Caption, "avg");
                                }
                                else
                                    newRow[dc.Caption] = CalculateResult(_mdt, dc.Caption, "sum");
                            }
                        }
                        resultMdt.Rows.Add(newRow);
                    }
                }
                return resultMdt;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
        }

        /// <summary>
        /// 按小区 or 扇区合并结果
        /// </summary>
        /// <param name="mdt"></param>
        /// <param name="countId"></param>
        /// <param name="calculateSign"></param>
        private static double CalculateResult(MDataTable mdt, string countId, string calculateSign)
        {
            // No rows gives 0.
            if (mdt == null || mdt.Rows.Count == 0)
            {
                return 0;
            }

            double retValue = 0.0;

            if (calculateSign == "sum")
            {
                foreach (DataRow dr in mdt.Rows)
                {
                    // Empty values add 0 but still count in the average's denominator. Example:
                    // 10, empty and 20 average to 10, not 15.
                    if (string.IsNullOrEmpty(dr[countId].ToString()))
                    {
                        retValue += 0.0;
                    }
                    else
                    {
                        retValue += Convert.ToDouble(dr[countId]);
                    }
                }
            }
            else if (calculateSign == "avg")
            {
                foreach (DataRow dr in mdt.Rows)
                {
                    if (string.IsNullOrEmpty(dr[countId].ToString()))
                    {
                        retValue += 0.0;
                    }
                    else
                    {
                        retValue += Convert.ToDouble(dr[countId]);
                    }
                }
                retValue = retValue / mdt.Rows.Count;
            }
            // The result is rounded to 4 decimals; any sign other than "sum" or "avg" returns 0.
            return Math.Round(retValue, 4);
        }

        /// <summary>
        /// 获取CFC失败数据
        /// </summary>
        /// <param name="cityID"></param>
        /// <param name="btsOids"></param>
        /// <param name="workDate"></param>
        /// <param name="severalDay"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public static DataTable GetCfcStatData(int cityID, string[] btsOids, DateTime workDate, int severalDay, int alysTime)
        {
            DataTable dt = new DataTable();
            // No stations gives null, while the early exits below give an empty table with no
            // columns.
            if (btsOids == null || btsOids.Length == 0) return null;

            AlysTime alyTime = new AlysTime();
            // The window runs from workDate minus severalDay-1 days to workDate plus severalDay
            // days, limited to hour alysTime; for example, severalDay 3 spans workDate-2 to
            // workDate+3.
            alyTime.StartDate = workDate.AddDays((severalDay - 1) * -1);
            alyTime.EndDate = workDate.AddDays(severalDay);
            alyTime.Hours = new uint[] { (uint)alysTime };

            string middleTempTable = null;

            try
            {
                int vendorid = 0;
                int versionid = 0;
                // Vendor and version come from the first station only and choose the call-detail
                // table for all stations.
                CBts  bts= CBts.GetById(btsOids[0]);
                if (bts == null) return dt;

                vendorid = bts.VendorId;
                versionid = bts.VersionId;

                string CDLtableName = PlatVendorTable.GetCdlTableName(vendorid, versionid);
                if (string.IsNullOrEmpty(CDLtableName))
                {
                    return dt;
                }

                // The name is upper-cased before the "[CITYID]" placeholder is replaced by the
                // city id.
                CDLtableName = CDLtableName.ToUpper();
                CDLtableName = CDLtableName.Replace("[CITYID]", cityID.ToString());

                // The station oids are saved to a temporary table that is joined on btsoid, and
                // the finally block deletes it on every path once it exists.
                middleTempTable = AdoNetHelper.Instance.SaveMiddleTempTable(btsOids, "btsoid", "");
                string sql = @"select cfc,count(cfc) as count from " + CDLtableName + " cdl," + middleTempTable + @" t where cdl.init_site_oid=t.btsoid 
                            and " + alyTime.GetTimeWhere("s_hour", "call_start_time", "call_start_time") +
                            " group by cfc";
                DataTable cfcTable = new DataTable();
                AdoNetHelper.Instance.Fill(sql, cfcTable);


                if (cfcTable == null || cfcTable.Rows.Count == 0) return dt;
                // Sorting by count descending puts the three most frequent codes first.
                cfcTable.DefaultView.Sort = "count desc";
                cfcTable = cfcTable.DefaultView.ToTable();


                double sumCount = 0;
                List<double> countList = new List<double>();
                int j = 0;
                foreach (DataRow dr in cfcTable.Rows)
                {
                    // Only the top three codes become columns, but every count still goes into
                    // countList and the total.
                    if (j < 3)
                        dt.Columns.Add(dr["cfc"].ToString(), typeof(double));

                    double count = Convert.ToDouble(dr["count"]);
                    countList.Add(count);
                    sumCount += count;
                    j++;
                }

                // The last column gathers the share of all codes after the top three.
                dt.Columns.Add("其它", typeof(double));

                DataRow newRow = dt.NewRow();
                // Example: counts 50, 30, 10, 5, 5 (total 100) give 50, 30 and 10 for the top
                // codes and 10 for the last column. With fewer than three codes, the last column
                // is 0.
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (i < dt.Columns.Count - 1)
                        newRow[i] = Math.Round(countList[i] / sumCount * 100, 2);
                    else
                    {
                        double _value = 0;
                        for (int k = i; k < countList.Count; k++)
                        {
                            _value += countList[k];
                        }
                        newRow[i] = Math.Round(_value / sumCount * 100, 2);
                    }
                }
                dt.Rows.Add(newRow);

                return dt;
            }
            catch (Exception ex)
            {
                // Errors are logged and give null, and the temporary table is still removed.
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            finally
            {
                //删除中间临时表
                if (!string.IsNullOrEmpty(middleTempTable))
                {
                    AdoNetHelper.Instance.DeleteMiddleTempTable(middleTempTable);
                }
            }
        }


        /// <summary>
        /// Returns an empty table with twelve columns: station, cell and carrier ids and names, pn,
        /// a counter name, two counter values, their difference and dpPollute.
        /// </summary>
        public static MDataTable GetDTPmStatData()
        {
            MDataTable mapMdt = new MDataTable()
                {
                    Columns = {
                        {"btsOid",typeof(string)},
                        {"btsName",typeof(string)},
                        {"cellOid",typeof(string)},
                        {"cellName",typeof(string)},
                        {"carrOid",typeof(string)},
                        {"carrName",typeof(string)},
                        {"pn",typeof(string)},
                        {"counterName",typeof(string)},
                        {"counterValue1",typeof(double)},
                        {"counterValue2",typeof(double)},
                        {"diffValue",typeof(double)},
                        {"dpPollute",typeof(string)}
                    }
                };
            return mapMdt;
        }

        /// <summary>
        /// Returns an empty table of five double columns for traffic figures; the caller fills in
        /// the rows.
        /// </summary>
        public static MDataTable GetDTAlysResult()
        {
            MDataTable mapMdt = new MDataTable()
            {
                Columns = {
                        {"newBtsTraff",typeof(double)},
                        {"neiBtsTraff2",typeof(double)},
                        {"allTraffic",typeof(double)},
                        {"neiBtsTraff1",typeof(double)},
                        {"addTraffic",typeof(double)}
                    }
            };
            return mapMdt;
        }


        /// <summary>
        /// Returns an empty table with oid, lcName and distance columns for neighbour sites.
        /// </summary>
        public static MDataTable GetNeiSitesData()
        {
            MDataTable mapMdt = new MDataTable()
            {
                Columns = {
                        {"oid",typeof(string)},
                        {"lcName",typeof(string)},
                        {"distance",typeof(double)}
                    }
            };
            return mapMdt;
        }


        /// <summary>
        /// 获取邻区关系
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static List<string> GetAdjCell(string oid, DateTime timeStamp)
        {
            List<string> resultList = new List<string>();

            //判断要查哪个表
            ObjFilter o = new ObjFilter();
            o.CellOid = new string[] { oid };
            // The vendor table information for the cell chooses the adjacency table; a null list
            // returns an empty result.
            IList<VendorTableInfo> vtis = VendorTableInfo.GetVendorInfoList(o);
            if (vtis == null) return resultList;

            VendorTableInfo vti = vtis[0];

            // Reads the serial_no=0 neighbours of the sector at the given timestamp, with the oid
            // escaped by doubling quotes.
            string sql = "select distinct tgt_related_sector from " + vti.ParaAdjTableName + " where related_sector='" + (oid ?? "").Replace("'", "''") + "' and serial_no=0 and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(timeStamp);
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            foreach (DataRow dr in dt.Rows)
            {
                // A value already in the list is skipped, while a null target bypasses the check
                // and is added as an empty string.
                if (dr["tgt_related_sector"] != DBNull.Value && resultList.Contains(dr["tgt_related_sector"].ToString()))
                    continue;
                resultList.Add(dr["tgt_related_sector"].ToString());
            }
            return resultList;
        }

    }
}
