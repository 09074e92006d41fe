/*
 * Builds congestion and traffic summaries for one cell, the base station that owns it and that
 * station's neighbours, plus alarm and key-parameter lookups, all from ReportDS queries. Each
 * TchBlockReport method replaces the shared BlockReportDs with a new ReportDS scoped to the cell
 * or its station and runs PerfDataQuery. It then trims tables whose names start with perf_bts_c or
 * perf_sector_ to the requested counter columns and collapses them through SumTable into
 * name/value rows. The block methods return percentage tables and also append summary tables to a
 * list the caller passes in. SwitchInFlow builds its ReportDS once in its constructor and reuses
 * it for both of its methods.
 */
using System;
using System.Collections;
using System.Data;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.Reports;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.CustomObjects;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Reports
{
    /// <summary>
    /// Holds the analysis time and object filter for the whole report; GetBtsBlockStat and
    /// GeConnectNum read CellOid[0], so the filter must carry at least one cell oid, which the oid
    /// constructor guarantees.
    /// </summary>
    public class TchBlockReport
    {
        private readonly AlysTime currentAlysTime;
        private readonly ObjFilter currentObjFilter;

        /// <summary>
        /// Every public method assigns a new data source here before using it, so no method depends
        /// on a value left by an earlier call.
        /// </summary>
        private ReportDS BlockReportDs;
        /// <summary>
        /// Field list for alarm queries, used only by AlarmCount; the performance queries use the
        /// shorter configField.
        /// </summary>
        private readonly String[] configAlarmField = { "oid", "lc_name", "related_bts", "related_bsc", "sector_no" };
        private readonly String[] configField = { "oid", "lc_name" };

        public TchBlockReport(AlysTime alysTime, ObjFilter objFilter)
        {
            currentObjFilter = objFilter;
            currentAlysTime = alysTime;
        }

        /// <summary>
        /// Scopes the report to a single cell by putting oid into a one-element CellOid array.
        /// </summary>
        public TchBlockReport(AlysTime alysTime, string oid)
        {
            currentObjFilter = new ObjFilter();
            currentObjFilter.CellOid = new string[] { oid };
            currentAlysTime = alysTime;
        }

        /// <summary>
        /// Reports congestion for the base station that owns the first filtered cell. bcharshow
        /// receives one summed table for each non-empty result table of the first query, and the
        /// return value holds one reason/count/percentage table for each non-empty result table of
        /// the second query.
        /// </summary>
        public MDataTable[] GetBtsBlockStat(List<MDataTable> bcharshow)//基站闭塞统计
        {
            IList<string> bchargoupid = new List<string>();
            IList<string> bcharclassifyid = new List<string>();
            //二级分类
            bcharclassifyid.Add("MC0060300000113");
            bcharclassifyid.Add("MC0060300000046");

            //取出三大类（PP,WC,CE）指标
            bchargoupid.Add("MC0060300000116");
            bchargoupid.Add("MC0060300000040");
            bchargoupid.Add("MC0060300000096");
            bchargoupid.Add("MC0060300000113");
            bchargoupid.Add("MC0060300000093");
            bchargoupid.Add("MC0060300000037");
            bchargoupid.Add("MC0060300000046");
            // Only CellOid[0] is used; the station is resolved from that sector's RelatedBts.
            CSector currentSector = CSector.GetById(currentObjFilter.CellOid[0]);
            string bts = currentSector.RelatedBts;
            // This data source is filtered by station oid rather than cell oid, so the counters
            // are station totals.
            BlockReportDs = new ReportDS(configField, new ObjFilter { BtsOid = new string[] { bts } }, "L00603");

            // The first query fetches only the two overall counters that feed the summary list.
            var set = BlockReportDs.PerfDataQuery(currentAlysTime, configField, bcharclassifyid, string.Empty);
            foreach (DataTable table in set.Tables)
            {
                if (table.TableName.StartsWith("perf_bts_c"))
                {
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        // Captions are set again each time a kept column is met; SumTable later
                        // labels rows with these captions instead of the counter ids.
                        if (bcharclassifyid.Contains(table.Columns[j].ColumnName))
                        {
                            table.Columns["MC0060300000113"].Caption = "CE,PP和WC导致拥塞次数";
                            table.Columns["MC0060300000046"].Caption = "TCH拥塞次数";
                        }
                        else
                        {
                            table.Columns.Remove(table.Columns[j]);
                            // Steps back so the column that shifted into index j is checked next;
                            // without this, a non-matching column that follows a removed one would
                            // survive.
                            j--;
                        }
                    }
                }
                // The row check applies to every table in the set, trimmed or not, and an
                // untrimmed table contributes all of its numeric columns to the summary.
                if (table.Rows.Count > 0)
                {
                    bcharshow.Add(SumTable(table as MDataTable, string.Empty, "name", "value"));
                }
            }
            MDataTable btsBlockTch = new MDataTable();
            btsBlockTch.Columns.Add("原因", typeof(string));
            btsBlockTch.Columns.Add("次数", typeof(int));
            btsBlockTch.Columns.Add("所占比例", typeof(float));
            // The second query fetches the full PP, CE and WC breakdown used for the percentage
            // table.
            var setTch = BlockReportDs.PerfDataQuery(currentAlysTime, configField, bchargoupid, string.Empty);
            var ret = new List<MDataTable>();
            foreach (DataTable table in setTch.Tables)
            {
                if (table.TableName.StartsWith("perf_bts_c"))
                {
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        if (bchargoupid.Contains(table.Columns[j].ColumnName))
                        {
                            table.Columns["MC0060300000116"].Caption = "PP拥塞次数";
                            table.Columns["MC0060300000040"].Caption = "PP拥塞次数(话音)";
                            table.Columns["MC0060300000096"].Caption = "PP拥塞次数(数据)";
                            table.Columns["MC0060300000113"].Caption = "CE,PP和WC导致拥塞次数";
                            table.Columns["MC0060300000093"].Caption = "CE,PP和WC导致拥塞次数(数据)";
                            table.Columns["MC0060300000037"].Caption = "CE,PP和WC导致拥塞次数(话音)";
                            table.Columns["MC0060300000046"].Caption = "TCH拥塞次数";
                        }
                        else
                        {
                            table.Columns.Remove(table.Columns[j]);
                            j--;
                        }
                    }
                }
                if (table.Rows.Count > 0)
                {
                    // Each kept numeric column becomes one row, in the column order of the query
                    // result, labelled by its caption.
                    MDataTable tchInBTS = SumTable(table as MDataTable, string.Empty, "原因", "次数");
                    tchInBTS.Columns.Add("百分比", typeof(string));
                    double TchAllValue = 0; double valuePP = 0; double valueCE = 0; double valueWC = 0;
                    // Rows 0, 3 and 6 are taken as the three totals that form the denominator, so
                    // the summed table needs at least seven rows or these lookups throw; a total
                    // that fails to parse is marked -1 and left out of the sum.
                    if (!BasicOperatorHelper.TryParse(tchInBTS.Rows[0]["次数"].ToString(), ref valuePP))
                        valuePP = -1;
                    if (!BasicOperatorHelper.TryParse(tchInBTS.Rows[3]["次数"].ToString(), ref valueCE))
                        valueCE = -1;
                    if (!BasicOperatorHelper.TryParse(tchInBTS.Rows[6]["次数"].ToString(), ref valueWC))
                        valueWC = -1;
                    if (valuePP != -1) TchAllValue += valuePP;
                    if (valueCE != -1) TchAllValue += valueCE;
                    if (valueWC != -1) TchAllValue += valueWC;
                    // Example: totals of 20, 30 and 50 give TchAllValue 100, so a row with count
                    // 15 reads "15%", and breakdown rows are divided by the same total. When
                    // nothing positive is summed, every row reads "0.00%", which also avoids
                    // dividing by zero.
                    if (TchAllValue > 0)
                    {
                        foreach (DataRow row in tchInBTS.Rows)
                        {
                            // A non-null count is multiplied by 100, divided by the total, rounded
                            // to four decimals and suffixed with %, so a count of 1 against a
                            // total of 3 prints 33.3333%.
                            if (!row.IsNull("次数"))
                                row["百分比"] = Math.Round(float.Parse(row["次数"].ToString()) * 100 / TchAllValue, 4) + "%";
                            else
                                row["百分比"] = "0.00%";
                        }
                    }
                    else { foreach (DataRow row in tchInBTS.Rows) { row["百分比"] = "0.00%"; } }
                    ret.Add(tchInBTS);
                }
            }
            return ret.ToArray();
        }

        //扇区闭塞及话务统计
        public MDataTable[] GetSectorBlockStat( IList<MDataTable> scharshow)
        {
            // Sector-level counterpart of GetBtsBlockStat. The first query's summaries go to
            // scharshow, and the second query's percentage tables are returned.
            IList<string> schargoupid = new List<string>();
            //二级分类
            schargoupid.Add("MC0060400000111");
            schargoupid.Add("MC0060400000108");
            IList<string> schargoupid2 = new List<string>();
            schargoupid2.Add("MC0060400000111");
            schargoupid2.Add("MC0060400000040");
            schargoupid2.Add("MC0060400000091");
            schargoupid2.Add("MC0060400000108");
            schargoupid2.Add("MC0060400000088");
            schargoupid2.Add("MC0060400000037");

            // Uses the report filter as given, with no third argument, unlike the station-level
            // queries.
            BlockReportDs = new ReportDS(configField, currentObjFilter);

            var set = BlockReportDs.PerfDataQuery(currentAlysTime, configField, schargoupid, string.Empty);
            foreach (DataTable table in set.Tables)
            {
                if (table.TableName.StartsWith("perf_sector_"))
                {
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        if (schargoupid.Contains(table.Columns[j].ColumnName))
                        {
                            table.Columns["MC0060400000111"].Caption = "PP拥塞次数";
                            table.Columns["MC0060400000108"].Caption = "CE,PP和WC导致拥塞次数";
                        }
                        else
                        {
                            table.Columns.Remove(table.Columns[j]);
                            j--;
                        }
                    }
                }
                if (table.Rows.Count > 0)
                {
                    // WC congestion is derived rather than queried: for each row it is the
                    // combined count minus the PP count, for example 12 − 5 = 7, and the row gets
                    // 0 if either value fails to parse.
                    table.Columns.Add("WC导致拥塞次数", typeof(double));
                    for (int j = 0; j < table.Rows.Count; j++)
                    {
                        double valueCE = 0, valuePP = 0;
                        if (!BasicOperatorHelper.TryParse(table.Rows[j]["MC0060400000108"].ToString(), ref valueCE) || !BasicOperatorHelper.TryParse(table.Rows[j]["MC0060400000111"].ToString(), ref valuePP)) //如果转换异常，赋值为0
                        {
                            table.Rows[j]["WC导致拥塞次数"] = 0;
                        }
                        else
                        {
                            table.Rows[j]["WC导致拥塞次数"] = Math.Round(valueCE - valuePP, 4);
                        }
                    }
                    // The combined counter is dropped once WC has been derived, so the summary
                    // lists PP and WC separately.
                    table.Columns.Remove("MC0060400000108");
                    scharshow.Add(SumTable(table as MDataTable, string.Empty, "name", "value"));
                }
            }
            MDataTable scharTch = new MDataTable();
            scharTch.Columns.Add("原因", typeof(string));
            scharTch.Columns.Add("次数", typeof(int));
            scharTch.Columns.Add("所占比例", typeof(float));
            // The second query's six counters feed the percentage table; here the denominator uses
            // rows 0 and 3 only, so at least four summed rows are needed.
            var setTch = BlockReportDs.PerfDataQuery(currentAlysTime, configField, schargoupid2, string.Empty);
            var ret = new List<MDataTable>();
            foreach (DataTable table in setTch.Tables)
            {
                if (table.TableName.StartsWith("perf_sector_"))
                {
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        if (schargoupid2.Contains(table.Columns[j].ColumnName))
                        {
                            table.Columns["MC0060400000111"].Caption = "PP拥塞次数";
                            table.Columns["MC0060400000040"].Caption = "PP拥塞次数(话音)";
                            table.Columns["MC0060400000091"].Caption = "PP拥塞次数(数据)";
                            table.Columns["MC0060400000108"].Caption = "CE,PP和WC导致拥塞次数";
                            table.Columns["MC0060400000088"].Caption = "CE,PP和WC导致拥塞次数(数据)";
                            table.Columns["MC0060400000037"].Caption = "CE,PP和WC导致拥塞次数(话音)";
                        }
                        else
                        {
                            table.Columns.Remove(table.Columns[j]);
                            j--;
                        }
                    }
                }
                if (table.Rows.Count > 0)
                {
                    MDataTable tchInBTS = SumTable(table as MDataTable, string.Empty, "原因", "次数");
                    tchInBTS.Columns.Add("百分比", typeof(string));
                    double TchAllValue = 0; double valuePP, valueCE;
                    valueCE = 0; valuePP = 0;
                    if (!BasicOperatorHelper.TryParse(tchInBTS.Rows[0]["次数"].ToString(), ref valuePP))
                        valuePP = -1;
                    if (!BasicOperatorHelper.TryParse(tchInBTS.Rows[3]["次数"].ToString(), ref valueCE))
                        valueCE = -1;
                    // Example: totals of 40 and 60 give a denominator of 100, so a row with 25
                    // reads "25%"; a -1 marks an unparsable total and keeps it out of the sum.
                    if (valuePP != -1) TchAllValue += valuePP;
                    if (valueCE != -1) TchAllValue += valueCE;
                    if (TchAllValue > 0)
                    {
                        foreach (DataRow row in tchInBTS.Rows)
                        {
                            if (!row.IsNull("次数"))
                                row["百分比"] = Math.Round(float.Parse(row["次数"].ToString()) * 100 / TchAllValue, 4) + "%";
                            else
                                row["百分比"] = "0.00%";
                        }
                    }
                    else { foreach (DataRow row in tchInBTS.Rows) { row["百分比"] = "0.00%"; } }
                    ret.Add(tchInBTS);
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Replaces the data source with one that uses the alarm field list and returns its alarm
        /// information for the analysis time.
        /// </summary>
        public MDataTable AlarmCount()//查询小区的告警数量
        {
            BlockReportDs = new ReportDS(configAlarmField, currentObjFilter);
            return BlockReportDs.GetAlarmInfo(currentAlysTime);
        }

        /// <summary>
        /// Collapses a table into name/value rows, one for each double, int, float or decimal
        /// column in column order; text and date columns produce no row. tableName names the new
        /// table, and name and value name its two columns.
        /// </summary>
        private static MDataTable SumTable(MDataTable table, string tableName, string name, string value)
        {
            MDataTable ret = new MDataTable(tableName);
            ret.Columns.Add(name, typeof(string));
            ret.Columns.Add(value, typeof(double));

            foreach (DataColumn col in table.Columns)
            {
                if (col.DataType == typeof(double) || col.DataType == typeof(int) || col.DataType == typeof(float) || col.DataType == typeof(decimal))
                {
                    // The sum is read at index 0. An empty result adds no row, and a null or
                    // empty-text sum (DBNull prints as empty) is recorded as 0.
                    var vv = table.Sum(new string[] { col.ColumnName });
                    if (vv.Length > 0)
                    {
                        if (vv[0] != null && vv[0].ToString() != string.Empty)
                        {
                            // The caption labels the row when it is set, so captioned counters
                            // show readable names and the rest keep their ids.
                            ret.Rows.Add(string.IsNullOrEmpty(col.Caption) ? col.ColumnName : col.Caption, vv[0]);
                        }
                        else
                        {
                            ret.Rows.Add(string.IsNullOrEmpty(col.Caption) ? col.ColumnName : col.Caption, 0);
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Compares the traffic of the first filtered cell's station with that of the stations
        /// owning the cell's neighbours. When the query yields a perf_bts_c table, ConnectNumTable
        /// is replaced with the station's own traffic rows, renamed and formatted for display. The
        /// returned list holds comparison tables with each neighbour station's name, summed
        /// traffic, distance, own traffic and difference, nearest first. Returns null when the cell
        /// has no neighbours.
        /// </summary>
        public List<MDataTable> GeConnectNum(ref MDataTable ConnectNumTable)
        {
            List<MDataTable> ReturnTable = new List<MDataTable>();
            ObjFilter objFilter = new ObjFilter();
            IList<string> perfOid = new List<string>() { "MC0060300000066" };  //当前基站的话务量
            List<string> NeiOid = new List<string>();
            IList<CSector> neiSectors = new List<CSector>();    //本小区的邻区
            NeiCellOptim nb = new NeiCellOptim();         //得到邻区类
            MDataTable result = new MDataTable();    //整理和其他基站间话务差数据
            CSector currentSector = SectorData.GetSector(currentObjFilter.CellOid[0]);   //获得本小区
            string bts = currentSector.RelatedBts;          //当前所属基站
            CBts currentCBTS = CBts.GetById(bts);           //当前基站
            CBts currBts = currentCBTS;
            // Coordinates are copied before the loop reassigns currentCBTS to each neighbour
            // station, so every distance is measured from the cell's own station.
            double currLongitude = currBts.Longitude;
            double currLatitude = currBts.Latitude;
            // Stays null if no traffic value parses; neighbour rows then get DBNull for own
            // traffic and no difference.
            double? currentConnectionNum = null;//当前基站话务量
            objFilter.BtsOid = new string[] { currentSector.RelatedBts };
            // This station-level source covers only the cell's own station; it is replaced by one
            // for the neighbour stations once they are known.
            BlockReportDs = new ReportDS(configField, objFilter, "L00603");

            DataSet ConTableSet = BlockReportDs.PerfDataQuery(currentAlysTime, configField, perfOid, string.Empty);

            foreach (DataTable table in ConTableSet.Tables)
            {
                if (table.TableName.StartsWith("perf_bts_c"))
                {
                    // The same query result feeds two tables: a display copy with Chinese column
                    // names, and a grouped sum that yields the station total.
                    ConnectNumTable = MDataTable.TableToMTable(table);    //基站话务量
                    if (ConnectNumTable != null && ConnectNumTable.Columns.Count > 0)
                    {
                        ConnectNumTable.Columns["MC0060300000066"].ColumnName = "TCH话务量(含切换)";
                        ConnectNumTable.Columns["start_time"].ColumnName = "时间";
                        ConnectNumTable.Columns["lc_name"].ColumnName = "中文名";
                        ConnectNumTable = TablesManager.TableFormat(ConnectNumTable);
                    }
                    MDataTable currentConnection = MDataTable.TableToMTable(table);    //基站话务量
                    // Grouping by oid and lc_name sums the traffic over all time rows, and only
                    // the first group's sum is taken as the station total.
                    MDataTable connTableCurrent = currentConnection.SelectGroupByInto("result", "oid, lc_name 站名,sum(MC0060300000066) MC0060300000066", "", "oid,lc_name");
                    if (connTableCurrent.Rows.Count > 0)
                    {
                        double connValue = 0;
                        if (BasicOperatorHelper.TryParse(connTableCurrent.Rows[0]["MC0060300000066"].ToString(), ref connValue))
                            currentConnectionNum = connValue;
                    }
                }
            }

            //取得本小区的所有的邻区
            var source = nb.GetNeiSectors(currentObjFilter.CellOid[0], DateTime.Parse(currentAlysTime.EndDate.ToString("yyyy-MM-dd")), null);
            // Neighbours are looked up as of the analysis end date with its time of day dropped;
            // having no neighbours returns null rather than an empty list.
            if (source == null || source.Count <= 0)
            {
                return null;
            }
            else
            {
                foreach (CSector sector in source)
                {
                    // neiSectors is never filled, so the station of each neighbour is added, with
                    // repeats when neighbours share a station, including the cell's own station
                    // when a neighbour sits on it.
                    if (!neiSectors.Contains(sector))
                    {
                        NeiOid.Add(sector.RelatedBts);
                    }
                }
                //分析数据
                objFilter.BtsOid = NeiOid.ToArray();       //设置邻区的基站条件
                BlockReportDs = new ReportDS(configField, objFilter, "L00603"); //用基站来分析

                DataSet NeiTableSet = BlockReportDs.PerfDataQuery(currentAlysTime, configField, perfOid, string.Empty);

                foreach (DataTable table in NeiTableSet.Tables)
                {
                    if (table.TableName.StartsWith("perf_bts_c"))   //基站都是这个表
                    {
                        //整理数据
                        table.Columns["MC0060300000066"].Caption = "话务量";
                        MDataTable connTableNei = MDataTable.TableToMTable(table);
                        // Gives one row per neighbour station with its traffic summed over the
                        // period, plus empty columns for distance, own traffic and difference that
                        // the loop below fills.
                        result = connTableNei.SelectGroupByInto("", "oid, lc_name ,sum(MC0060300000066) MC0060300000066", "", "oid,lc_name");
                        result.Columns["lc_name"].Caption = "站名";
                        result.Columns.Add("与本站距离(Km)", typeof(double));
                        result.Columns.Add("本站话务量", typeof(double));
                        result.Columns.Add("差值(本站-邻站)", typeof(double));

                    }
                    if (result.Rows.Count > 0)
                    {
                        for (int i = 0; i < result.Rows.Count; i++)
                        {
                            // The cell's own station can appear among the neighbour stations; its
                            // row is removed and i is stepped back so that the row that moved into
                            // position i is not skipped.
                            if (result.Rows[i]["oid"].ToString() == currentSector.RelatedBts)
                            {
                                result.Rows.RemoveAt(i);//本基站在循环中干掉
                                i--;//将索引移到被删除行的位置
                            }
                            else
                            {
                                currentCBTS = CBts.GetById(result.Rows[i]["oid"].ToString());//获得邻区的基站设备的经纬度
                                // Distance between the two stations' coordinates, rounded to four
                                // decimals.
                                result.Rows[i]["与本站距离(Km)"] = Math.Round(BasicOperatorHelper.GetDistance(currLongitude, currLatitude, currentCBTS.Longitude, currentCBTS.Latitude), 4);//两基站距离
                                result.Rows[i]["本站话务量"] = (object)currentConnectionNum ?? DBNull.Value;//本小区所属基站的话务量
                                // The difference is own traffic minus neighbour traffic, for
                                // example 120.5 − 80.25 = 40.25, so a positive value means the
                                // cell's station carries more traffic.
                                if (currentConnectionNum != null)
                                    result.Rows[i]["差值(本站-邻站)"] = Math.Round((double)(currentConnectionNum - double.Parse(result.Rows[i]["MC0060300000066"].ToString())), 4);
                                //结果基站话务量=本小区所属基站的话务量-邻区话务量
                            }

                        }
                        // Column 0 is oid because the grouping select lists it first; it is
                        // dropped only after the loop has used it to match and look up stations.
                        result.Columns.RemoveAt(0);//根据业务要求挪去oid
                        // The sorted table replaces result, with the nearest station first.
                        result = result.Sort("与本站距离(Km) asc");//排序

                        ReturnTable.Add(result);

                    }

                }
            }

            return ReturnTable;
        }
    }
    /// <summary>
    /// Per-cell helper whose data source is built once in the constructor, using the five-field
    /// list, and shared by both methods.
    /// </summary>
    public class SwitchInFlow
    {
        private readonly AlysTime currentAlysTime;
        private readonly ObjFilter currentObjFilter;

        private readonly ReportDS switchINReportDs;
        private readonly String[] configField;
        public SwitchInFlow(AlysTime alysTime, String oid)
        {
            currentObjFilter = new ObjFilter();
            configField = new String[] { "oid", "lc_name", "related_bts", "related_bsc", "sector_no" };
            currentObjFilter.CellOid = new string[] { oid };
            currentAlysTime = alysTime;
            switchINReportDs = new ReportDS(configField, currentObjFilter);
        }
        /// <summary>
        /// Checks twelve fixed parameter ids for the cell over the analysis time, passing oid and
        /// lc_name as the field list.
        /// </summary>
        public MDataTable ParaValueCheck()//关键参数检查
        {
            IList<string> parastatusid = new List<string>();
            //指标
            parastatusid.Add("MP0260502000007");
            parastatusid.Add("MP0260502000008");
            parastatusid.Add("MP0260502000009");
            parastatusid.Add("MP0260502000019");
            parastatusid.Add("MP0260502000020");
            parastatusid.Add("MP0260502000021");
            parastatusid.Add("MP0260502000022");
            parastatusid.Add("MP0260502000023");
            parastatusid.Add("MP0260502000024");
            parastatusid.Add("MP0260502000046");
            parastatusid.Add("MP0260502000047");
            parastatusid.Add("MP0260502000038");
            return switchINReportDs.ParaStatusCheck(currentAlysTime, new string[] { "oid", "lc_name" }, parastatusid);
        }
        public MDataTable AlarmCount()//查询小区的告警数量
        {
            return switchINReportDs.GetAlarmInfo(currentAlysTime);
        }
    }
}
