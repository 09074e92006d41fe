/*
 * Analyses repeaters in three ways: it lists them with their sector names, finds the cells around
 * each one, and compares key counters for those cells before and after a work date.
 * GetAlysResultData and GetAlysResultNeiSector share one pattern. Each resolves the repeater's
 * row, builds a hashtable of cell oids and picks the work date. Each then queries the same hour on
 * several days before that date and from that date on. Finally each emits one result row per cell
 * and counter, with both values and their difference. GetNeiSector supplies candidate surrounding
 * cells by geographic distance, and GetAdjCell2 reads planned neighbours from the vendor's
 * adjacency table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA;
using RNOP.UIDS.CDMA.BLL.Theme.IFace;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.Utils.Geography;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// 直放站分析
    /// </summary>
    [ServiceImplementation]
    public class RepeaterAlys : IRepeaterAlys
    {
        /// <summary>
        /// Factory returning a new instance typed as the interface.
        /// </summary>
        public static IRepeaterAlys Create()
        {
            return new RepeaterAlys();
        }
        /// <summary>
        /// 查询直放站数据
        /// </summary>
        /// <param name="cityID"></param>
        /// <param name="timeStamp"></param>       
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable GetRepeaterTable(int cityID,DateTime timeStamp)
        {
            // Only rows with a non-null, non-empty sectorOid get a cellName; other rows keep
            // whatever the query returned.
            MDataTable dt = RepeaterAlysQuery.GetRepeaterTable(cityID, timeStamp);
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["sectorOid"].Equals(DBNull.Value))
                    continue;
                string sectorOid = (string)dr["sectorOid"];
                if (string.IsNullOrEmpty(sectorOid))
                    continue;
                dr["cellName"] = SectorData.GetName(sectorOid);
            }
            dt.TableName = "DTRepeater";
            dt.SetupCaptions();
            return dt;
        }
        /// <summary>
        /// 获取直放站key指标分析结果
        /// </summary>
        /// <param name="cityID"></param>
        /// <param name="repeaterOids">直放站OID数组</param>
        /// <param name="counterIDs">选择的key指标数组</param>
        /// <param name="severalDay">给定时段内几天数据</param>
        /// <param name="alysTime">分析时刻，如12，表示 12:00:00</param>
        /// <param name="workDate">工作日期</param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable GetAlysResultData(int cityID,string[] repeaterOids, string[] counterIDs, int severalDay,int alysTime,DateTime? workDate,DateTime repeaterDate)
        {
            //hashtable 指标ID 指标名称
            MHashtable counterList = CounterData.GetCounter();

            // Used to look up the planned neighbours of each donor sector.
            NeiCellOptim nc = new NeiCellOptim();
            //存储指标对比结果数据
            MDataTable resultDt = RepeaterAlysQuery.GetDTAlysResult();

            try
            {
                //找到直放站对应小区名称
                for (int i = 0; i < repeaterOids.Length; i++)
                {
                    // A null result skips the repeater; otherwise only the first returned row is
                    // used.
                    DataRow[] cellRow = RepeaterAlysQuery.GetCellOid(repeaterOids[i], repeaterDate);
                    if (cellRow == null)
                        continue;

                    //找邻小区
                    Hashtable neiCells = new Hashtable();
                    // Repeaters without a donor sector are skipped and produce no rows.
                    if (cellRow[0]["related_sector"] == DBNull.Value)
                        continue;
                    
                    //是否从邻区规划拿
                    var neiSector=nc.QueryAdjCells(cellRow[0]["related_sector"].ToString(), repeaterDate, null);
                    if (neiSector != null && neiSector.Rows.Count > 0)
                    {
                        // Neighbour map: the key is the neighbour sector oid and the value is the
                        // sector it neighbours; the first occurrence of a key is kept.
                        foreach (DataRow dr in neiSector.Rows)
                        {
                            if (neiCells.ContainsKey(dr["tgt_related_sector"].ToString()))
                            {
                                continue;
                            }
                            else
                                neiCells.Add(dr["tgt_related_sector"].ToString(), dr["related_sector"].ToString());
                        }
                    }
                    //强制添加小区自身，使得结果表包含所有小区，包括空数据

                    neiCells.Add(cellRow[0]["related_sector"].ToString(), cellRow[0]["related_sector"].ToString());


                    // Work date: the explicit workDate is used first, otherwise the repeater's
                    // dredge_time; a repeater with neither is skipped.
                    string whereDatetime = "";
                    DateTime dt=new DateTime();
                    if (workDate!=null)
                    {
                        dt = workDate.Value;
                    }
                    else if(cellRow[0]["dredge_time"] != DBNull.Value)               

                    {
                        dt = DateTime.Parse(cellRow[0]["dredge_time"].ToString());
                    }
                    else
                    {
                        continue;
                    }

                    // Before window: the days 1 to severalDay before the work date, at hour
                    // alysTime. Example: work date the 10th, severalDay 3 and alysTime 12 give the
                    // 9th, 8th and 7th at 12:00:00. Each term starts with "or", and Substring(2)
                    // strips the first one, so severalDay must be at least 1 or Substring throws.
                    for (int m = 1; m <= severalDay; m++)
                    {
                        //取数据日之前几天
                        string dateStr = dt.AddDays(-1*m).ToShortDateString() + " " + alysTime + ":00:00";
                        // The date is formatted as text and parsed back under the current culture,
                        // then rendered by the database helper as a date-time literal.
                        whereDatetime += "or start_time=" +
                                         AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(dateStr));
                    }
                    
                    //日期数据oid => dataRow
                    //数据
                    Hashtable cellStats1 = RepeaterAlysQuery.GetPmStatData2(cityID, counterIDs, neiCells, whereDatetime.Substring(2));

                    // After window: the work date itself and the next severalDay-1 days; with the
                    // example above, the 10th, 11th and 12th at 12:00:00.
                    whereDatetime = "";
                    for (int m = 0; m < severalDay; m++)
                    {
                        //取工作日的时间
                        string dateStr = dt.AddDays(m).ToShortDateString() + " " + alysTime + ":00:00";
                        whereDatetime += "or start_time=" +
                                         AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(dateStr));
                    }
                    // Both results map a cell oid to its DataRow, so cells are matched between the
                    // two windows by oid.
                    Hashtable cellStats = RepeaterAlysQuery.GetPmStatData2(cityID, counterIDs, neiCells, whereDatetime.Substring(2));
                    //生成对比结果数据
                    //cellStats.Keys oid key
                    foreach (DictionaryEntry de in cellStats)
                    {
                        // Output is driven by the after window: a cell with no data there produces
                        // no rows, even if it has data before.
                        var row = (DataRow) cellStats[de.Key.ToString()];
                        DataRow row1 = null;
                        if (cellStats1.Contains(row["oid"].ToString()))
                            row1 = (DataRow) cellStats1[row["oid"].ToString()];

                        // One result row per counter, repeating the repeater and cell attributes
                        // on each.
                        for (int v = 0; v < counterIDs.Length; v++)
                        {
                            //每个指标一行，其它属性，复制
                            DataRow newRow = resultDt.NewRow();

                            newRow["repeaterOid"] = cellRow[0]["oid"].ToString();
                            newRow["repeaterName"] = cellRow[0]["lc_name"].ToString();
                            //主小区
                            newRow["cellType"] = row["oid"].ToString() == cellRow[0]["related_sector"].ToString() ? "施主小区" : "邻小区";
                            newRow["cellOid"] = row["oid"].ToString();

                            // For the donor itself the map value is its own oid, and for a
                            // neighbour it is the donor; a blank is written when the oid is absent
                            // from the map.
                            string o = row["oid"].ToString();
                            //取对应的主小区Oid
                            newRow["AdjCell"] = neiCells[o]==null?" ":neiCells[o].ToString();
                            newRow["cellName"] = SectorData.GetName(row["oid"].ToString());

                            // sectorNo stays unset when the sector is unknown.
                            var sector = SectorData.GetSector(row["oid"].ToString());
                            if (sector != null)
                            {
                                newRow["sectorNo"] = SectorData.GetSector(row["oid"].ToString()).OmcSectorid.ToString();
                            }

                            // Written as yyyy-MM-dd from the chosen work date, whether it came
                            // from workDate or dredge_time.
                            newRow["workDate"] = dt.Date.ToString("yyyy-MM-dd");

                            //指标
                            var counter = (BaseObject) ((Hashtable) counterList)[counterIDs[v]];
                            // counterList must contain every id in counterIDs; a missing id yields
                            // a null counter here.
                            newRow["counterName"] = counter.ObjectName;
                            newRow["counterID"] = counterIDs[v];
                            // counterValue2 holds the after-window value; counterValue1 holds the
                            // before-window value.
                            newRow["counterValue2"] = CounterData.ToDouble(row[counterIDs[v]]);
                            if (row1 != null)
                            {
                                newRow["counterValue1"] = CounterData.ToDouble(row1[counterIDs[v]]);
                                // The difference is after minus before and keeps its sign: 120
                                // after and 100 before give 20. Without a before row, the after
                                // value itself becomes diffValue and counterValue1 is left empty.
                                newRow["diffValue"] =
                                    CounterData.ToDouble(CounterData.ToDouble(newRow["counterValue2"]) -
                                                         CounterData.ToDouble(newRow["counterValue1"]));
                            }
                            else
                            {
                                newRow["diffValue"] = CounterData.ToDouble(newRow["counterValue2"]);
                            }
                            
                            // The repeater's donor sector and BTS are copied to every row, for
                            // both donor and neighbour cells.
                            newRow["relatedSector"] = cellRow[0]["related_sector"].ToString();
                            newRow["relatedBts"] = cellRow[0]["related_bts"].ToString();
                            resultDt.Rows.Add(newRow);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is written to the console and the exception is rethrown with its
                // original stack.
                Console.WriteLine(ex.Message);
                throw;
            }

            resultDt.TableName = "DTRepeaterAlysResult";
            resultDt.SetupCaptions();
            // When both columns exist, rows are sorted by repeater name and then cell type, both
            // descending.
            if (resultDt.Columns.Contains("repeaterName") && resultDt.Columns.Contains("cellType"))
                return resultDt.Sort("repeaterName desc,cellType desc");
            return resultDt;
        }

        /// <summary>
        /// 获取话务指标
        /// </summary>
        /// <returns></returns>
        public List<BaseObject> GetTchTraffic()
        {
            //hashtable 指标ID 指标名称
            List<BaseObject> data =new List<BaseObject>();
            // Reads the valid entries of the RepeaterAnlys_DefaultIndex configuration and wraps
            // each item's text and value in a BaseObject, in the order Find returns them.
            IList<ModCommCfgData> list=new List<ModCommCfgData>();
            list = ModCommCfgData.Find("ModName", "RepeaterAnlys_DefaultIndex", new object[] { "IsValid", 1});
            foreach (ModCommCfgData cfgData in list)
            {
                BaseObject baseObject=new BaseObject(cfgData.ItemText, cfgData.ItemValue);

                data.Add(baseObject);

            }
            return data;
        }
        #region 获取周边小区相关方法
        /// <summary>
        /// 根据直放站OID获取施主小区
        /// </summary>
        /// <param name="oid">直放站小区OID</param>
        /// <param name="timeStamp">版本号</param>
        /// <returns></returns>
        public static Hashtable GetAdjCell2(string oid,DateTime timeStamp)
        {
            Hashtable cells = new Hashtable();

            // The adjacency table name comes from the first vendor entry for the oid; with no
            // vendor entry, an empty hashtable is returned.
            IList<VendorTableInfo> vendors = VendorTableInfo.GetVendorInfoList(oid);
            if (vendors == null || vendors.Count == 0)
                return cells;
            VendorTableInfo v = vendors[0];
            // Single quotes in the oid are doubled before it is placed in the literal; only rows
            // with serial_no 0 at the given time stamp are read.
            string sql = " select distinct related_sector,tgt_related_sector from " + v.ParaAdjTableName +
                         " where related_sector in('" + (oid ?? "").Replace("'", "''") + "') and serial_no=0   and time_stamp = " + AdoNetHelper.Instance.GetDateExpression(timeStamp) + "";
            

            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);

            //去除重复小区
            foreach (DataRow dr in dt.Rows)
            {
                // The key is the neighbour sector and the value is the source sector; for
                // duplicate keys the first row is kept.
                if (!cells.ContainsKey(dr["tgt_related_sector"].ToString()))
                {
                    cells.Add(dr["tgt_related_sector"].ToString(), dr["related_sector"].ToString());
                }
            }
            return cells;
        }
        #endregion

        #region 直放站周边小区查询方法
        /// <summary>
        /// 左侧列表周边小区
        /// </summary>
        /// <param name="repeater_oid">直放站OID</param>
        /// <param name="timeStamp">版本号</param>
        /// <param name="cityid">城市ID</param>
        /// <param name="range">范围（KM）</param>
        /// <returns></returns>
        public MDataTable GetNeiSector(string repeater_oid, DateTime? timeStamp, int cityid, float range)
        {
            //由于MDataTable继承DataTable，需要改dataTable columns结构，不能直接在继承类中修改，故采取特殊方法
            MDataTable mdt = new MDataTable();
            mdt.Columns.Add("oid",typeof(string));
            mdt.Columns.Add("lcName", typeof(string));
            mdt.Columns.Add("distance", typeof(double));

            // Without a time stamp, the current time is used to select the repeater record.
            DateTime _timeStamp = DateTime.Now;
            if (timeStamp.HasValue)
            {
                _timeStamp = timeStamp.Value;
            }

            string sql = "select oid,related_bts, longitude,latitude from ne_repeater_c where city_id = " + cityid + " and oid='" + (repeater_oid ?? "").Replace("'", "''") +
                "' and time_stamp = " + AdoNetHelper.Instance.GetDateExpression(_timeStamp);
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            // An unknown repeater gives null, not an empty table.
            if (dt.Rows.Count == 0) return null;
            // Column 1 of the query result is related_bts.
            string related_bts = dt.Rows[0][1].ToString();
            double _longitude = Convert.ToDouble(dt.Rows[0]["longitude"]);
            double _latitude = Convert.ToDouble(dt.Rows[0]["latitude"]);

            IList<CBts> list = CBts.GetListByCity(cityid);
            foreach (CBts cBts in list)
            {
                // The repeater's own BTS is excluded, and so are BTS records with non-positive
                // coordinates.
                if (cBts.Oid != related_bts)
                {
                    double _lng1= cBts.Longitude;
                    double _lat1= cBts.Latitude;
                    if (_lng1 <= 0 || _lat1 <= 0)
                        continue;
                    double distance = GeoUtils.GetDistanceMeters(_latitude, _longitude, _lat1, _lng1);
                    // Distance is converted to kilometres and rounded to a whole number before the
                    // range test: 2600 m becomes 3 km and is kept for range 3. Math.Round rounds
                    // halves to even, so 2500 m becomes 2 km.
                    double distance1 = Math.Round(distance / 1000);
                    if (distance1 > range) continue;//范围过滤
                    // Every sector of an in-range BTS is listed with that BTS's distance.
                    IList<CSector> l = CSector.GetListByBtsOid(cBts.Oid);
                    foreach (CSector cSector in l)
                    {
                        DataRow dr = mdt.NewRow();
                        dr["oid"] = cSector.Oid.ToString();
                        dr["lcName"] = cSector.LcName.ToString();
                        dr["distance"] = distance1;
                        mdt.Rows.Add(dr);
                    }
                }
            }
            // Nearest sectors come first.
            return mdt.Sort("distance asc ");

        }
        /// <summary>
        /// 获取直放站key指标分析结果
        /// </summary>
        /// <param name="_DicSelectedNeiSector">所选直放站，及对应邻区</param>
        /// <param name="counterIDs">选择的key指标数组</param>
        /// <param name="severalDay">给定时段内几天数据</param>
        /// <param name="alysTime">分析时刻，如12，表示 12:00:00</param>
        /// <param name="workDate">工作日期</param>
        /// <returns></returns>
        public RNOP.UIDS.CustomObjects.MDataTable GetAlysResultNeiSector(int cityID, Dictionary<string, List<string>> _DicSelectedNeiSector, string[] counterIDs, int severalDay, int alysTime, DateTime? workDate, DateTime repeaterDate)
        {
            //hashtable 指标ID 指标名称
            MHashtable counterList = CounterData.GetCounter();
            //存储指标对比结果数据
            MDataTable resultDt = RepeaterAlysQuery.GetDTAlysResult();

            try
            {
                //找到直放站对应小区名称
                foreach (KeyValuePair<string, List<string>> kv in _DicSelectedNeiSector)
                {
                    // The caller supplies the repeater oid as the key and the chosen surrounding
                    // sector oids as the value.
                    DataRow[] cellRow = RepeaterAlysQuery.GetCellOid(kv.Key, repeaterDate);
                    if (cellRow == null)
                        continue;
                    // Each chosen sector maps to itself, and duplicates in the list are dropped;
                    // the donor sector is analysed only if it appears in the list.
                    Hashtable NeiCells = new Hashtable();

                    //去除重复小区
                    foreach (string NeiCell in kv.Value)
                    {
                        if (NeiCells.ContainsKey(NeiCell))
                        {
                            continue;
                        }
                        else
                            NeiCells.Add(NeiCell, NeiCell);
                    }

                    // The work date and the before/after windows follow the same rules as in
                    // GetAlysResultData, including that severalDay must be at least 1.
                    string whereDatetime = "";
                    DateTime dt = new DateTime();
                    if (workDate != null)
                    {
                        dt = workDate.Value;
                    }
                    else if (cellRow[0]["dredge_time"] != DBNull.Value)
                    {
                        dt = DateTime.Parse(cellRow[0]["dredge_time"].ToString());
                    }
                    else
                    {
                        continue;
                    }

                    for (int m = 1; m <= severalDay; m++)
                    {
                        //取数据日之前几天
                        string dateStr = dt.AddDays(-1 * m).ToShortDateString() + " " + alysTime + ":00:00";
                        whereDatetime += "or start_time=" +
                                         AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(dateStr));
                    }

                    //日期数据oid => dataRow
                    //数据
                    Hashtable cellStats1 = RepeaterAlysQuery.GetPmStatData2(cityID, counterIDs, NeiCells, whereDatetime.Substring(2));

                    whereDatetime = "";
                    for (int m = 0; m < severalDay; m++)
                    {
                        //取工作日的时间
                        string dateStr = dt.AddDays(m).ToShortDateString() + " " + alysTime + ":00:00";
                        whereDatetime += "or start_time=" +
                                         AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(dateStr));
                    }
                    Hashtable cellStats = RepeaterAlysQuery.GetPmStatData2(cityID, counterIDs, NeiCells, whereDatetime.Substring(2));
                    //生成对比结果数据
                    //cellStats.Keys oid key
                    foreach (DictionaryEntry de in cellStats)
                    {
                        // As in GetAlysResultData, only cells with after-window data produce rows.
                        var row = (DataRow)cellStats[de.Key.ToString()];
                        DataRow row1 = null;
                        if (cellStats1.Contains(row["oid"].ToString()))
                            row1 = (DataRow)cellStats1[row["oid"].ToString()];

                        for (int v = 0; v < counterIDs.Length; v++)
                        {
                            //每个指标一行，其它属性，复制
                            DataRow newRow = resultDt.NewRow();

                            newRow["repeaterOid"] = cellRow[0]["oid"].ToString();
                            newRow["repeaterName"] = cellRow[0]["lc_name"].ToString();
                            // Every row here gets the fixed label 周边小区 instead of the donor or
                            // neighbour label.
                            newRow["cellType"] = "周边小区";
                            newRow["cellOid"] = row["oid"].ToString();

                            string o = row["oid"].ToString();
                            // Because each key maps to itself, AdjCell repeats the cell oid.
                            newRow["AdjCell"] = NeiCells[o] == null ? " " : NeiCells[o].ToString();
                            newRow["cellName"] = SectorData.GetName(row["oid"].ToString());

                            var sector = SectorData.GetSector(row["oid"].ToString());
                            if (sector != null)
                            {
                                newRow["sectorNo"] = SectorData.GetSector(row["oid"].ToString()).OmcSectorid.ToString();
                            }

                            newRow["workDate"] = dt.Date.ToString("yyyy-MM-dd");

                            //指标
                            var counter = (BaseObject)((Hashtable)counterList)[counterIDs[v]];
                            newRow["counterName"] = counter.ObjectName;
                            newRow["counterID"] = counterIDs[v];
                            newRow["counterValue2"] = CounterData.ToDouble(row[counterIDs[v]]);
                            if (row1 != null)
                            {
                                newRow["counterValue1"] = CounterData.ToDouble(row1[counterIDs[v]]);
                                // Same signed after-minus-before difference as in
                                // GetAlysResultData; without a before row, diffValue is the after
                                // value.
                                newRow["diffValue"] =
                                    CounterData.ToDouble(CounterData.ToDouble(newRow["counterValue2"]) -
                                                         CounterData.ToDouble(newRow["counterValue1"]));
                            }
                            else
                            {
                                newRow["diffValue"] = CounterData.ToDouble(newRow["counterValue2"]);
                            }

                            newRow["relatedSector"] = cellRow[0]["related_sector"].ToString();
                            newRow["relatedBts"] = cellRow[0]["related_bts"].ToString();
                            resultDt.Rows.Add(newRow);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            resultDt.TableName = "DTRepeaterAlysResult";
            resultDt.SetupCaptions();
            if (resultDt.Columns.Contains("repeaterName") && resultDt.Columns.Contains("cellType"))
                return resultDt.Sort("repeaterName desc,cellType desc");
            return resultDt;
        }


        /// <summary>
        /// Builds an empty table with the same oid, lcName and distance columns that GetNeiSector
        /// returns.
        /// </summary>
        public static DataTable GetNeiSetorsData()
        {
            //DataTable columns col LCNAME ,OID,DISTANCE
            DataTable dt;
            dt = new DataTable();
            {
                dt.Columns.Add("oid", typeof(string));
                dt.Columns.Add("lcName", typeof(string));
                dt.Columns.Add("distance", typeof(double));

            }
            return dt;
        }
        #endregion
    }
}
