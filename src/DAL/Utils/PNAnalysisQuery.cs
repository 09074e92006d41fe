/*
 * Checks the pilot PN offsets of CDMA sectors against each other and against the neighbour
 * parameter tables, and returns the findings as MDataTable results for display. GetSectorData
 * turns an ObjFilter and an optional PN condition into a WHERE clause, loads sectors through
 * SectorData.GetSectorList and tags each row with how its PN relates to the reference PN. The
 * distance checks place sectors at their BTS coordinates and keep those within a given range. The
 * neighbour checks copy the filtered sectors into a middle temp table, join it with each vendor
 * neighbour table from GetParaTableNames, merge the per-table results, and drop the temp table in
 * a finally block. The thread-static flag is set by the distance overload just before it calls the
 * filter overload, and tells that single call to skip TableFormat; most public methods log errors
 * and return null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.UIDS.Model.Share.PlatTables;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.BLL.Utils;

namespace RNOP.UIDS.CDMA.DAL.Utils
{
    /// <summary>
    /// 扇区PN表相关分析
    /// </summary>
    public class PNAnalysisQuery
    {
        /// <summary>
        /// Each thread has its own copy, because of ThreadStatic. The oid/area overload of
        /// SameAdjPNCheck sets this flag right before it calls the filter overload. The filter
        /// overload reads it, clears it, and returns the merged table without TableFormat, so the
        /// caller can still read columns such as longitude, latitude and city_id by name.
        /// </summary>
        [ThreadStatic]
        private static bool flag=false;     // 先设置flag,不改变原方法接口
        #region 核查样本

        /// <summary>
        /// 指定扇区PN(周期偏置)码的同频邻区核查
        /// </summary>
        /// <remarks>
        /// 1. 相似环境扇区PN核查:
        ///    需要三个参数:城市,厂家,相似环境周期偏置码
        /// 2. 单扇区PN核查:
        ///    增加一个参数:扇区OID
        /// </remarks>
        /// <param name="sectorOid">对于相似核查此参数为空</param>
        /// <param name="objFilter">选择的扇区范围</param>
        /// <param name="pn"></param>
        /// <param name="checkTypes"></param>
        /// <param name="pilotInc"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static MDataTable SameAdjPNCheck(string sectorOid, ObjFilter objFilter, int pn, PNCheckType checkTypes, int pilotInc, DateTime timeStamp)
        {
            // Any exception on this path is logged and turns into a null result, so callers must
            // handle null.
            try
            {
                // The checkTypes value decides which PN values match. A non-null sectorOid adds an
                // oid<> condition, so the sector being checked never appears among its own
                // candidates. Each row comes back with its type tag already set.
                MDataTable sectorTable = GetSectorData(sectorOid, objFilter, pn, checkTypes, pilotInc, timeStamp);
                // Sector rows get their coordinates from the related BTS. The columns are added
                // when the sector list lacks them, so the assignments below and the later merge
                // always have a target.
                if (!sectorTable.Columns.Contains("longitude")) sectorTable.Columns.Add("longitude");
                if (!sectorTable.Columns.Contains("latitude")) sectorTable.Columns.Add("latitude");
                double longitude, latitude;
                if (sectorTable != null && sectorTable.Rows.Count > 0)
                {
                    foreach (DataRow dr in sectorTable.Rows)
                    {
                        // When GetPostion returns false, the row keeps empty coordinates and is
                        // dropped later by the distance overload.
                        if (BtsData.GetPostion(dr["related_bts"].ToString(), out latitude, out longitude))          // 用基站的坐标作为扇区的坐标
                        {
                            // Only positive values are written. A zero or negative coordinate
                            // leaves the cell DBNull, the same as a missing position.
                            if (longitude > 0)
                            {
                                dr["longitude"] = longitude;
                            }
                            if (latitude > 0)
                            {
                                dr["latitude"] = latitude;
                            }
                        }
                    }
                }

                // This is the fixed output schema. Merge with MissingSchemaAction.Ignore copies
                // only these ten columns from the sector rows and drops every other sector column.
                MDataTable result = new MDataTable("SameAdjPNCheckResult");
                result.Columns.Add("oid");
                result.Columns.Add("lc_name");
                result.Columns.Add("pn");
                result.Columns.Add("omc_sectorid");
                result.Columns.Add("longitude");
                result.Columns.Add("latitude");
                result.Columns.Add("related_omc");
                result.Columns.Add("related_bts");
                result.Columns.Add("type");
                result.Columns.Add("city_id");
                result.Merge(sectorTable, true, MissingSchemaAction.Ignore);
                result.SetupCaptions();
                // Clearing the flag here means the next call on the same thread gets formatted
                // output again.
                if (flag)
                {
                    flag = false;    //重新置为false
                    return result;
                }

                return TablesManager.TableFormat(result);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 指定扇区PN(周期偏置)码的同频邻区核查(相似环境周期偏置码)
        /// </summary>
        /// <param name="checkTypes"></param>
        /// <param name="pilotInc"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static MDataTable SameAdjPNCheck(string sectorOid, PNCheckType checkTypes, int pilotInc, DateTime timeStamp, float area)//增加相似核查距离条件
        {
             
            // The reference city. Only candidates in the same city are kept near the end of this
            // method.
            int cityid = 0;  //城市id字段，需与该扇区城市一致
            // Early exits return this empty table, so callers still get the headers with no rows.
            // The distance column is float-typed so that the final Sort orders it numerically
            // rather than as text.
            MDataTable result = new MDataTable("SameAdjPNCheckResult");
            result.Columns.Add("oid");
            result.Columns.Add("lc_name");
            result.Columns.Add("pn");
            result.Columns.Add("omc_sectorid");
            result.Columns.Add("longitude");
            result.Columns.Add("latitude");
            result.Columns.Add("related_omc");
            result.Columns.Add("related_bts");
            result.Columns.Add("distance", typeof(float));
            result.Columns.Add("type");
            result.SetupCaptions();

            // 获取扇区的相关信息:扇区PN码和相关BTS的信息
            MDataTable sector;
            int pn;
            double latitude, longitude;
            try
            {
                // This overload applies no range filter. With a null or empty sectorOid the WHERE
                // clause is empty, and the first row of the full sector list becomes the reference
                // sector.
                sector = GetSectorData(sectorOid, timeStamp);
                if (sector != null && sector.Rows.Count > 0) 
                { cityid = Convert.ToInt32(sector.Rows[0]["city_id"]); }
                
                sector.TableName = "SameAdjPNCheckResult";
                if (sector == null || sector.Rows.Count == 0)
                {
                    return result;
                }
                // Both values are required. The PN is the value to match, and the related BTS
                // supplies the reference coordinates.
                if (sector.Rows[0]["pn"] == DBNull.Value || sector.Rows[0]["related_bts"] == DBNull.Value)
                {
                    return result;
                }
                // The reference point is the position of the BTS; every candidate below is also
                // placed at its BTS position.
                if (!BtsData.GetPostion(sector.Rows[0]["related_bts"].ToString(), out latitude, out longitude))
                {
                    return result;
                }
                pn = Convert.ToInt32(sector.Rows[0]["pn"]);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }

            // The second try block covers the reused check and the distance filter. A failure logs
            // and returns null, the same as the first block.
            try
            {
                // 复用已有的方法判断
                flag = true;
                // Passing an empty ObjFilter means no range limit: every sector matching the PN
                // condition, other than the reference sector, is a candidate. The flag set just
                // above makes this call return the unformatted merged table.
                MDataTable checkResult = SameAdjPNCheck(sectorOid, new ObjFilter(), pn, checkTypes, pilotInc,timeStamp);
                // The inner call clears the flag only on its normal path. Clearing it here as well
                // keeps it false when the inner call fails and returns null.
                flag = false;
                if (checkResult == null)
                {
                    return checkResult;
                }
                // This column has no declared type. The values are text rounded to two decimals,
                // and are converted back to a number further down.
                checkResult.Columns.Add("distance");
                // 如果经度或纬度为空的小区则要过滤掉。
                for (int i = checkResult.Rows.Count - 1; i >= 0; i--)
                {
                    if ((checkResult.Rows[i]["longitude"] == DBNull.Value) || (checkResult.Rows[i]["latitude"] == DBNull.Value))
                    {
                        checkResult.Rows.RemoveAt(i);
                    }
                    else
                    {
                        // GetDistance takes longitude before latitude for both points. For
                        // example, with area 1 a candidate at 1.3 is removed, while one at 0.456
                        // is kept with distance "0.46".
                        double dSDistance = BasicOperatorHelper.GetDistance(longitude, latitude, Convert.ToDouble(checkResult.Rows[i]["longitude"]), Convert.ToDouble(checkResult.Rows[i]["latitude"]));
                        if (dSDistance > area)
                        {
                            checkResult.Rows.RemoveAt(i);
                        }
                        else
                        {
                            checkResult.Rows[i]["distance"] = dSDistance.ToString("0.##");
                        }
                    }
                }

                //只输出本城市的同偏置扇区
                DataRow[] rows = checkResult.Select(" city_id = " + cityid + " ");
                // The selected rows still belong to checkResult, so they are copied field by field
                // into a fresh table before merging. The distance is rounded to two decimals again
                // as a number.
                MDataTable Dt = new MDataTable();
                Dt.Columns.Add("oid");
                Dt.Columns.Add("lc_name");
                Dt.Columns.Add("pn");
                Dt.Columns.Add("omc_sectorid");
                Dt.Columns.Add("longitude");
                Dt.Columns.Add("latitude");
                Dt.Columns.Add("related_omc");
                Dt.Columns.Add("related_bts");
                Dt.Columns.Add("type");
                Dt.Columns.Add("city_id");
                Dt.Columns.Add("distance");
                for (int i = 0; i < rows.Length; i++)
                {
                    DataRow dr = Dt.NewRow();
                    dr["oid"] = rows[i]["oid"];
                    dr["lc_name"] = rows[i]["lc_name"];
                    dr["pn"] = rows[i]["pn"];
                    dr["omc_sectorid"] = rows[i]["omc_sectorid"];
                    dr["longitude"] = rows[i]["longitude"];
                    dr["latitude"] = rows[i]["latitude"];
                    dr["related_omc"] = rows[i]["related_omc"];
                    dr["related_bts"] = rows[i]["related_bts"];
                    dr["type"] = rows[i]["type"];
                    dr["city_id"] = rows[i]["city_id"];
                    dr["distance"] = Math.Round(Convert.ToDouble(rows[i]["distance"]),2);
                        
                     Dt.Rows.Add(dr);
                }

               
                
                // The result schema has no city_id, so the merge drops that column. Sorting
                // ascending puts the nearest sector first.
                result.Merge(Dt, true, MissingSchemaAction.Ignore);
                result = result.Sort("distance asc");

                return TablesManager.TableFormat(result);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 邻扇区PN码比对工具(Excel)
        /// </summary>
        /// <remarks>
        /// 邻扇区PN码比对工具,周期偏置参数表同OMC参数表不符合的小区
        /// 需要表:邻扇区参数表,OMC参数表
        /// </remarks>
        /// <returns></returns>
        public static MDataTable PNErrorCheck(ObjFilter objFilter, DateTime timeStamp)
        {
            // The temp table name is declared outside the try block so that the finally block can
            // drop it on every exit.
            string sectorTable = null;
            ModCommonParaview paraTable = null;
            string paraTableName = string.Empty;
            try
            {
                // Passing -1 with a null check type adds no PN condition, so every sector in the
                // filter range is loaded.
                DataTable sectorsDt = GetSectorData(null, objFilter, -1, null, 0, timeStamp);
                // The filtered rows are copied into a database table, and its name is returned.
                // The SQL join below uses that table to restrict neighbour rows to the selected
                // sectors.
                sectorTable = AdoNetHelper.Instance.SaveMiddleTempTable(sectorsDt);// 将筛选出来的数据存入临时表。
                // Neighbour parameters are stored per vendor, so each table from the vendor
                // configuration is queried in turn.
                string[] paraTables = GetParaTableNames(objFilter); // 获取相应厂家的参数表
                if (paraTables == null || paraTables.Length == 0)
                {
                    return null;
                }
                List<DataTable> results = new List<DataTable>();
                foreach (string para in paraTables)
                {
                    #region 连接表
                    // In this join, p is a neighbour entry: a source sector plus the PN it records
                    // for its target. t1 limits the sources to the filtered sectors, and t2 is the
                    // target's sector record at the latest neCell time stamp. The WHERE clause
                    // keeps pairs where the recorded target PN differs from the target's own PN.
                    // Because the condition on t2.time_stamp sits in WHERE, a target with no t2
                    // match is dropped despite the left join.
                    string sql = @"select p.city_id as cityID,p.related_sector as oid,t1.lc_name as lcName,t1.related_omc as relatedOmc,p.related_bsc as relatedBsc,p.related_bts as relatedBts,t1.omc_sectorid as omc_sectorid,p.pn as pn,p.tgt_related_sector as tgtOid,t2.lc_name as tgtLcName,t2.related_omc as tgtRelatedOmc,p.tgt_related_bsc as tgtRelatedBsc,p.tgt_related_bts as tgtRelatedBts,t2.omc_sectorid as tgtSectorNo,p.tgt_pn as adjPN,t2.pn as omcPN from " + para + " p inner join " + sectorTable
                    + " t1 on p.related_sector=t1.oid left join " + TableNameDic.neCell.TableName
                    + " t2 on p.tgt_related_sector=t2.oid where p.tgt_pn<>"
                    + AdoNetHelper.Instance.GetFloatExpression("t2.pn") + " and p.time_stamp="
                    + AdoNetHelper.Instance.GetDateExpression(timeStamp) + " and t2.time_stamp="
                    + AdoNetHelper.Instance.GetDateExpression(TableNameDic.neCell.LastDateTime);
                    DataTable tempCdmaSectorData = AdoNetHelper.Instance.QueryDataTable(sql);

    
                    // This column is filled only when a handover table and counter column are
                    // found below; otherwise it stays empty.
                    tempCdmaSectorData.Columns.Add("switchCount");//增加个定义列
                    //根据厂家，版本查找对应的切换表
                    IList<VendorTableInfo> allList = VendorTableInfo.GetVendorInfoList(objFilter);
                    paraTable = null;
                    paraTableName = string.Empty;
                    foreach (VendorTableInfo vti in allList)
                    {
                        if (string.IsNullOrEmpty(vti.ParaAdjTableName) || !vti.ParaAdjTableName.Split(',').Contains(para)) continue;
                        paraTableName = vti.PerfAdjTable;
                        int versionId = vti.VersionId;
                        int vendorId = vti.VendorId;
                        // The first configured entry supplies the counter column that
                        // GetswitchCount sums for each pair.
                        IList<ModCommonParaview> l = ModCommonParaview.Get(18, vendorId, versionId);
                        if (l.Count > 0) paraTable = l[0];
                    }

                    #region 是否需要循环修改
                    // 迭代tempCdmaSectorData中的记录,获取每条记录的切换次数
                    if (paraTable != null && !string.IsNullOrEmpty(paraTable.ColumnName) && !string.IsNullOrEmpty(paraTableName))
                    {
                        // Runs one SQL query for each neighbour pair in the current table.
                        foreach (DataRow row in tempCdmaSectorData.Rows)
                        {
                            // The lookup uses "tgtoid" while the SQL alias is tgtOid. This works
                            // because DataRow column names are matched without regard to case.
                            row["switchCount"] = GetswitchCount(paraTableName, row["oid"].ToString(), row["tgtoid"].ToString(), timeStamp, paraTable.ColumnName);
                        }
                    }
                    #endregion

                    #endregion

                    results.Add(tempCdmaSectorData);
                }

                // All per-table results use the same aliases, so their columns line up when
                // merged. When there are no matching pairs, the result keeps its headers but has
                // no rows.
                MDataTable resultTable = new MDataTable("PNErrorCheck");
                foreach (DataTable content in results)
                {
                    // Merge without a schema action adds any columns that are missing, so the
                    // first table merged defines the layout.
                    resultTable.Merge(content);
                }
                resultTable.SetupCaptions();

                return TablesManager.TableFormat(resultTable);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            finally
            {
                // Runs on every exit, including the early null return. Any failure while dropping
                // the temp table is swallowed, so it cannot replace the result or the logged
                // error.
                if (!string.IsNullOrEmpty(sectorTable))
                {
                    try
                    {
                        AdoNetHelper.Instance.DeleteMiddleTempTable(sectorTable);
                    }
                    catch { }

                }
            }
        }
        private static string GetswitchCount(string tableName, string oid, string tgtOid, DateTime timeStamp, string columnName)
        {
            // Sums the counter column for one source/target pair over the day from timeStamp up to
            // timeStamp plus one day, and returns the total as text. A SUM over no rows gives
            // DBNull, whose string form is empty.
            string sql1 = "";
            string count = "";

            if (columnName.Length < 0) return count;
            sql1 = @" select  sum(" + columnName + ")as f0001   from  " + tableName +
            @" where  oid ='" + EscapeSql(oid) + "' and tgt_oid ='" + EscapeSql(tgtOid) + "'  and (start_time >= " + AdoNetHelper.Instance.GetDateExpression(timeStamp) +
            @" and start_time < " + AdoNetHelper.Instance.GetDateExpression(timeStamp.AddDays(1)) + ")";

            // This query runs outside the try block, so a query failure propagates to
            // PNErrorCheck. That method's catch then logs it and returns null for the whole check.
            DataTable dt1 = AdoNetHelper.Instance.QueryDataTable(sql1);
            try
            {

            
                // Reading row 0 of an empty table throws. The catch below turns that case into an
                // empty string as well.
                if (dt1 != null)
                {
                    count = dt1.Rows[0]["f0001"].ToString();

                }
                else
                {

                    count = "";
                }
            }
            catch 
            {

                count = "";
            }
            return count;
        }

        /// <summary>
        /// 邻扇区同频同PN码检查
        /// </summary>
        /// <remarks>
        /// [新功能]
        /// 1. 相似环境扇区PN核查:
        ///    a) 本方法只允许指定城市和厂家
        /// 2. 单扇区PN核查:
        ///    a) 本方法允许指定一个扇区
        /// </remarks>
        /// <param name="oid"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        public static MDataTable AdjSamePNCheck(string oid, int? carrFreq, DateTime timeStamp)
        {
            // The temp table name is declared outside the try block so that the finally block can
            // drop it.
            string sectorTable = null;
            try
            {
                // Loads only the given sector. A null or empty oid loads every sector at timeStamp
                // instead.
                DataTable sectorsDt = GetSectorData(oid, timeStamp);
                sectorTable = AdoNetHelper.Instance.SaveMiddleTempTable(sectorsDt);// 将筛选出来的数据存入临时表。

                // Builds a filter from the loaded sectors' city and vendor, so only the neighbour
                // tables of those vendors are queried.
                ObjFilter objFilter = new ObjFilter();
                List<uint> cityIds = new List<uint>();
                List<uint> vendorIds = new List<uint>();
                foreach (DataRow dr in sectorsDt.Rows)
                {
                    if (dr["city_id"] != DBNull.Value)
                    {
                        // Convert.ToUInt16 throws on values above 65535. The catch then logs the
                        // error and the method returns null.
                        cityIds.Add(Convert.ToUInt16(dr["city_id"]));
                    }
                    if (dr["vendor_id"] != DBNull.Value)
                    {
                        vendorIds.Add(Convert.ToUInt16(dr["vendor_id"]));
                    }
                }
                objFilter.CityID = cityIds.ToArray();
                objFilter.VendorID = vendorIds.ToArray();

                string[] paraTableNames = GetParaTableNames(objFilter);
                if (paraTableNames == null || paraTableNames.Length == 0)
                {
                    return null;
                }
                List<DataTable> results = new List<DataTable>();
                foreach (string tableName in paraTableNames)
                {
                    #region 连接表
                    // p.pn=p.tgt_pn selects neighbour pairs whose source and target share one PN.
                    string sql = @"select p.city_id as cityID,p.related_sector as oid,t1.lc_name as lcName,t1.related_omc as relatedOmc,p.related_bsc as relatedBsc,p.related_bts as relatedBts,t1.omc_sectorid as omc_sectorid,p.pn as pn,p.tgt_related_sector as tgtOid,t2.lc_name as tgtLcName,t2.related_omc as tgtRelatedOmc,p.tgt_related_bsc as tgtRelatedBsc,p.tgt_related_bts as tgtRelatedBts,t2.omc_sectorid as tgtSectorNo,p.tgt_pn as adjPN from " + tableName + " p inner join " + sectorTable
                    + " t1 on p.related_sector=t1.oid left join " + TableNameDic.neCell.TableName
                    + " t2 on p.tgt_related_sector=t2.oid where p.pn=p.tgt_pn and p.time_stamp="
                    + AdoNetHelper.Instance.GetDateExpression(timeStamp) + " and t2.time_stamp="
                    + AdoNetHelper.Instance.GetDateExpression(TableNameDic.neCell.LastDateTime);
                    // A carrFreq of null or -1 means no carrier filter. The ObjFilter overload
                    // uses 0 for this instead.
                    if (carrFreq != null && carrFreq != -1)
                    {
                        sql += " and carr_freq=" + carrFreq;
                    }
                    DataTable tableSource = AdoNetHelper.Instance.QueryDataTable(sql);
                    results.Add(tableSource);
                    #endregion
                }

                // Merges the results of every parameter table into one table. A table with no
                // matching rows adds nothing.
                MDataTable resultTable = new MDataTable("AdjSamePNCheck");
                foreach (DataTable content in results)
                {
                    resultTable.Merge(content);
                }
                resultTable.SetupCaptions();

                return TablesManager.TableFormat(resultTable);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            finally
            {
                // Always drops the temp table when it was created, and swallows any failure during
                // the drop.
                if (!string.IsNullOrEmpty(sectorTable))
                {
                    try
                    {
                        AdoNetHelper.Instance.DeleteMiddleTempTable(sectorTable);
                    }
                    catch { }

                }
            }
        }

        /// <summary>
        /// 邻扇区同频同PN码检查
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        public static MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp)
        {
            string sectorTable = null;
            try
            {
                // With no PN condition and no excluded sector, every sector in the filter range is
                // a source sector.
                DataTable sectorsDt = GetSectorData(null, objFilter, -1, null, 0, timeStamp);
                sectorTable = AdoNetHelper.Instance.SaveMiddleTempTable(sectorsDt);// 将筛选出来的数据存入临时表。

                string[] paraTableNames = GetParaTableNames(objFilter);
                if (paraTableNames == null || paraTableNames.Length == 0)
                {
                    return null;
                }
                List<DataTable> results = new List<DataTable>();
                foreach (string tableName in paraTableNames)
                {
                    #region 连接表
                    string sql = @"select p.city_id as cityID,p.related_sector as oid,t1.lc_name as lcName,t1.related_omc as relatedOmc,p.related_bsc as relatedBsc,p.related_bts as relatedBts,t1.omc_sectorid as omc_sectorid,p.pn as pn,p.tgt_related_sector as tgtOid,t2.lc_name as tgtLcName,t2.related_omc as tgtRelatedOmc,p.tgt_related_bsc as tgtRelatedBsc,p.tgt_related_bts as tgtRelatedBts,t2.omc_sectorid as tgtSectorNo,p.tgt_pn as adjPN from " + tableName + " p inner join " + sectorTable
                    + " t1 on p.related_sector=t1.oid left join " + TableNameDic.neCell.TableName
                    + " t2 on p.tgt_related_sector=t2.oid where p.pn=p.tgt_pn and p.time_stamp="
                    + AdoNetHelper.Instance.GetDateExpression(timeStamp) + " and t2.time_stamp="
                    + AdoNetHelper.Instance.GetDateExpression(TableNameDic.neCell.LastDateTime);
                    // A carrFreq of null or 0 means no carrier filter. The single-sector overload
                    // uses -1 for this instead.
                    if (carrFreq != null && carrFreq != 0)
                    {
                        sql += " and carr_freq=" + carrFreq;
                    }
                    DataTable tableSource = AdoNetHelper.Instance.QueryDataTable(sql);
                    results.Add(tableSource);
                    #endregion
                }

                // Merges the per-table results. The shared aliases keep their columns aligned.
                MDataTable resultTable = new MDataTable("AdjSamePNCheck");
                foreach (DataTable content in results)
                {
                    resultTable.Merge(content);
                }
                resultTable.SetupCaptions();

                return TablesManager.TableFormat(resultTable);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            finally
            {
                // The temp table is dropped on every exit; any failure during the drop is ignored.
                if (!string.IsNullOrEmpty(sectorTable))
                {
                    try
                    {
                        AdoNetHelper.Instance.DeleteMiddleTempTable(sectorTable);
                    }
                    catch { }

                }
            }
        }
  


        #endregion 核查样本

        #region 私有方法

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside a SQL string literal, so "a'b"
            // becomes "a''b". A null input stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取扇区相关的相邻小区参数表
        /// </summary>
        /// <remarks>
        /// 由于相邻小区参数表按厂家分的，哪些厂家的扇区就从那些表里查询数据
        /// </remarks>
        /// <returns></returns>
        private static string[] GetParaTableNames(ObjFilter objFilter)
        {
            // Each vendor entry can list several tables separated by commas. The Contains check
            // keeps each name once, so a table shared by several vendors or versions is queried
            // only once.
            List<string> result = new List<string>();
            IList<VendorTableInfo> allList = VendorTableInfo.GetVendorInfoList(objFilter);
            if (allList != null)
            {
                foreach (VendorTableInfo vti in allList)
                {
                    if (!string.IsNullOrEmpty(vti.ParaAdjTableName))
                    {
                        foreach (string tableName in vti.ParaAdjTableName.Split(','))
                            if (!result.Contains(tableName)) result.Add(tableName);
                    }
                }
            }
            // Returns an empty array, not null, when there is no vendor info or no entry lists a
            // table.
            return result.ToArray();
        }
        /// <summary>
        /// 获取指定范围的扇区，获取同频扇区
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="objFilter"></param>
        /// <param name="pn"></param>
        /// <param name="checkTypes"></param>
        /// <returns></returns>
        private static MDataTable GetSectorData(string sectorOid, ObjFilter objFilter, int pn, PNCheckType? checkTypes, int pilotInc, DateTime timeStamp)
        {
            try
            {
                // Each condition ends with " and", and the final " 1=1" closes the chain, so an
                // empty filter yields just " 1=1". For example, BscOid {"b1","b2"} with CityID {3}
                // gives " related_bsc in ('b1','b2') and city_id in (3) and 1=1".
                StringBuilder whereSql = new StringBuilder();
                #region 拼写过滤条件

                // 添加其它对象ID条件
                if (objFilter != null)
                {
                    if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
                    {
                        whereSql.Append(" related_bsc in (");
                        foreach (string s in objFilter.BscOid)
                        {
                            whereSql.Append("'" + EscapeSql(s) + "',");
                        }
                        // Removes the trailing comma after the last list item before closing the
                        // parenthesis.
                        whereSql.Remove(whereSql.Length - 1, 1);
                        whereSql.Append(") and");
                    }
                    if (objFilter.BtsOid != null && objFilter.BtsOid.Length > 0)
                    {
                        whereSql.Append(" related_bts in (");
                        foreach (string s in objFilter.BtsOid)
                        {
                            whereSql.Append("'" + EscapeSql(s) + "',");
                        }
                        whereSql.Remove(whereSql.Length - 1, 1);
                        whereSql.Append(") and");
                    }
                    if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
                    {
                        whereSql.Append(" oid in (");
                        foreach (string s in objFilter.CellOid)
                        {
                            whereSql.Append("'" + EscapeSql(s) + "',");
                        }
                        whereSql.Remove(whereSql.Length - 1, 1);
                        whereSql.Append(") and");
                    }
                    if (objFilter.CityID != null && objFilter.CityID.Length > 0)
                    {
                        whereSql.Append(" city_id in (");
                        foreach (uint s in objFilter.CityID)
                        {
                            whereSql.Append(s + ",");
                        }
                        whereSql.Remove(whereSql.Length - 1, 1);
                        whereSql.Append(") and");
                    }
                    if (objFilter.DistrictID != null && objFilter.DistrictID.Length > 0)
                    {
                        whereSql.Append(" district_id in (");
                        foreach (uint s in objFilter.DistrictID)
                        {
                            whereSql.Append(s + ",");
                        }
                        whereSql.Remove(whereSql.Length - 1, 1);
                        whereSql.Append(") and");
                    }
                    if (objFilter.GeoAreaID != null && objFilter.GeoAreaID.Length > 0)
                    {
                        whereSql.Append(" geo_area_id in (");
                        foreach (uint s in objFilter.GeoAreaID)
                        {
                            whereSql.Append(s + ",");
                        }
                        whereSql.Remove(whereSql.Length - 1, 1);
                        whereSql.Append(") and");
                    }
                    if (objFilter.VendorID != null && objFilter.VendorID.Length > 0)
                    {
                        whereSql.Append(" vendor_id in (");
                        foreach (uint s in objFilter.VendorID)
                        {
                            whereSql.Append(s + ",");
                        }
                        whereSql.Remove(whereSql.Length - 1, 1);
                        whereSql.Append(") and");
                    }
                    if (objFilter.MscOid != null && objFilter.MscOid.Length > 0)
                    {
                        whereSql.Append(" related_msc in (");
                        foreach (string s in objFilter.MscOid)
                        {
                            whereSql.Append("'" + EscapeSql(s) + "',");
                        }
                        whereSql.Remove(whereSql.Length - 1, 1);
                        whereSql.Append(") and");
                    }
                }

                // A null checkTypes adds no PN condition. For example, with pn 12 and pilotInc 4,
                // 邻PN matches PN 8 or 16, and 全部 matches 8, 12 or 16.
                if (checkTypes != null)
                {
                    // 指定检查类型
                    if (checkTypes == PNCheckType.相同)
                    {
                        whereSql.Append(" pn=" + pn + " and");
                    }
                    else if (checkTypes == PNCheckType.邻PN)
                    {
                        whereSql.Append(" (pn = " + (pn - pilotInc) + " or pn = " + (pn + pilotInc) + ") and ");
                    }
                    else if (checkTypes == PNCheckType.全部)
                    {
                        whereSql.Append(" (pn = " + (pn - pilotInc) + " or pn = " + (pn + pilotInc) + " or pn=" + pn + ") and");
                    }
                }
                // 指定扇区
                if (sectorOid != null)
                {
                    // Keeps the checked sector out of its own candidate list.
                    whereSql.Append(" oid<>'" + EscapeSql(sectorOid) + "' and");
                }
                #endregion

                whereSql.Append(" 1=1");
                MDataTable dt = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetSectorList(whereSql.ToString(), timeStamp);
                // "TYPE" and "type" refer to the same column because DataTable column lookup
                // ignores case.
                dt.Columns.Add(new DataColumn("type", typeof(string)));
                dt.Columns["TYPE"].Caption = "类型";

                // Each row is tagged by comparing its PN with the reference PN. For example, with
                // pn 12, a row with PN 12 gets 相同, 16 gets 上邻, 8 gets 下邻, and a row with no PN
                // stays untagged.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["PN"] == DBNull.Value)
                    {

                    }
                    else if (Convert.ToInt32(dt.Rows[i]["PN"]) == pn)
                    {
                        dt.Rows[i]["TYPE"] = "相同";
                    }
                    else if (Convert.ToInt32(dt.Rows[i]["PN"]) > pn)
                    {
                        dt.Rows[i]["TYPE"] = "上邻";
                    }
                    else
                    {

                        dt.Rows[i]["TYPE"] = "下邻";
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                // On failure the error is logged and null is returned, so callers must check for
                // null.
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 获取所有扇区
        /// </summary>
        /// <returns></returns>
        private static MDataTable GetSectorData(string sectorOid, DateTime timeStamp)
        {
            // An empty or null sectorOid leaves the WHERE clause empty, so every sector at
            // timeStamp is returned. There is no try/catch here, so exceptions reach the caller.
            string where = "";
            if (!string.IsNullOrEmpty(sectorOid))
            {
                where = " oid='" + EscapeSql(sectorOid) + "'";
            }
            MDataTable dt = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetSectorList(where, timeStamp);
            return dt;

        }

        /// <summary>
        /// 将UInt类型的值转换成string类型
        /// </summary>
        /// <param name="uintPara">UInt类型值</param>
        /// <returns>string类型</returns>
        public static string UintToString(uint uintPara)
        {
            return uintPara.ToString();
        }

        /// <summary>
        /// 获取周期偏置码pilot_inc
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static int GetPilotInc(string oid, DateTime stamp)
        {
            // The table and column that hold the pilot increment come from mod_common_paraview,
            // looked up by the sector's vendor and version. Any failure, missing configuration or
            // missing value makes the method return 4.
            try
            {
                // 得到当前厂家的ID号
                int vendor_id = Convert.ToInt32(RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetVendorVersion(oid).ObjectKey);
                int version_id = Convert.ToInt32(RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetVendorVersion(oid).ObjectName);
                string sql = "select t.level_id,t.table_name,t.column_name from mod_common_paraview t where t.view_para_id = 20 and t.vendor_id = " + vendor_id + " and t.version_id = " + version_id + " and t.is_expression = 0";
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                if (dt.Rows.Count != 0)
                {
                    string tableName = dt.Rows[0]["TABLE_NAME"].ToString();
                    string columnName = dt.Rows[0]["COLUMN_NAME"].ToString();
                    // The default is to match the sector oid in the oid column. Level L00602 swaps
                    // in the sector's BSC oid, and L00605 matches the sector oid in related_sector
                    // instead. Any other level keeps the default.
                    string levelId = "oid";        // 层级
                    if (dt.Rows[0]["level_id"] != null)
                    {
                        CSector source = Model.CSector.GetById(oid);
                        // 参数表在基站(BSC)表层面
                        if (dt.Rows[0]["level_id"].ToString().ToUpper() == "L00602")
                        {
                            if (source != null)
                            {
                                oid = source.RelatedBsc;
                            }
                        }
                        // 参数表在扇区(CDMA_SECTOR)表层面
                        else if (dt.Rows[0]["level_id"].ToString().ToUpper() == "L00605")
                        {
                            levelId = "related_sector";
                        }

                    }
                    sql = "select " + columnName + " as polit_inc from " + tableName + " where " + levelId + " = '" + EscapeSql(oid) + "' and time_stamp = " + AdoNetHelper.Instance.GetDateExpression(stamp);
                    dt = AdoNetHelper.Instance.QueryDataTable(sql);
                    if (dt.Rows.Count != 0)
                    {
                        // A DBNull value makes Convert.ToInt32 throw, and the catch below then
                        // returns 4.
                        return Convert.ToInt32(dt.Rows[0][0]);
                    }
                    else
                    {
                        return 4;
                    }
                }
                else
                {
                    return 4;
                }
            }
            catch (Exception)
            {
                return 4;
            }
        }
         
        /// <summary>
        /// 按照周围1km扇区站址相近，为避免相邻小区切换问题，建议采用相同偏置码进行规划
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="area"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static MDataTable SameAdjPNCheck(ObjFilter objFilter,float area,DateTime timeStamp)
        {
            // Loads the sectors in range, groups them by PN, and reports every pair within a group
            // whose BTS distance is greater than 0 and at most area. There is no try/catch here,
            // so exceptions reach the caller.
            MDataTable resultDt = SameAdjPNCheckDt();
            //存储和扇区PN( 周期偏置码 )一致的小区(扇区)集合
            IDictionary<string,IList<DataRow>> sectorGroup = new Dictionary<string,IList<DataRow>>();
            // Builds the same chain of filter conditions as GetSectorData, but with no PN or
            // excluded-sector condition.
            StringBuilder strSql = new StringBuilder();
            
            
            if(objFilter!=null)
            {			//	GeoAreaID		CityID				DistrictID		BscOid  				BtsOid		VendorID	MscOid		CellOid
                if(objFilter.BscOid!=null && objFilter.BscOid.Length>0)
                {
                    strSql.Append(" related_bsc in (");
                    foreach(string oid in objFilter.BscOid)
                        strSql.Append("'" + EscapeSql(oid) + "',");
                    strSql.Remove(strSql.Length - 1, 1);
                    strSql.Append(") and");
                }

                if(objFilter.BtsOid!=null && objFilter.BtsOid.Length>0)
                {
                    strSql.Append(" related_bts in (");
                    foreach(string oid in objFilter.BtsOid)
                        strSql.Append("'" + EscapeSql(oid) + "',");
                    strSql.Remove(strSql.Length - 1, 1);
                    strSql.Append(") and");
                }

                if(objFilter.CellOid!=null && objFilter.CellOid.Length>0)
                {
                    strSql.Append(" oid in (");
                    foreach(string oid in objFilter.CellOid)
                        strSql.Append("'" + EscapeSql(oid) + "',");
                    strSql.Remove(strSql.Length - 1, 1);
                    strSql.Append(") and");
                }

                if(objFilter.CityID!=null && objFilter.CityID.Length>0)
                {
                    strSql.Append(" city_id in (");
                    foreach(uint cityId in objFilter.CityID)
                        strSql.Append(cityId + ",");
                    strSql.Remove(strSql.Length - 1, 1);
                    strSql.Append(") and");
                }

                if(objFilter.DistrictID!=null && objFilter.DistrictID.Length>0)
                {
                    strSql.Append(" district_id in (");
                    foreach(uint districtId in objFilter.DistrictID)
                        strSql.Append(districtId + ",");
                    strSql.Remove(strSql.Length - 1, 1);
                    strSql.Append(") and");
                }

                if(objFilter.GeoAreaID!=null && objFilter.GeoAreaID.Length>0)
                {
                    strSql.Append(" geo_area_id in (");
                    foreach(uint geoAreaId in objFilter.GeoAreaID)
                        strSql.Append(geoAreaId + ",");
                    strSql.Remove(strSql.Length - 1, 1);
                    strSql.Append(") and");
                }

                if(objFilter.VendorID!=null && objFilter.VendorID.Length>0)
                {
                    strSql.Append(" vendor_id in (");
                    foreach(uint vendorId in objFilter.VendorID)
                        strSql.Append(vendorId + ",");
                    strSql.Remove(strSql.Length - 1, 1);
                    strSql.Append(") and");
                }

                if(objFilter.MscOid!=null && objFilter.MscOid.Length>0)
                {
                    strSql.Append(" related_msc in (");
                    foreach(string oid in objFilter.MscOid)
                        strSql.Append("'" + EscapeSql(oid) + "',");
                    strSql.Remove(strSql.Length - 1, 1);
                    strSql.Append(") and");
                }
            }

            
                // The closing " 1=1" completes the chain of " and" clauses, so an empty filter
                // selects every sector at timeStamp.
                strSql.Append(" 1=1");
            	MDataTable scTable = SectorData.GetSectorList(strSql.ToString(), timeStamp);

                // When the sector list is null, the grouping and pairing are skipped, and only the
                // formatted empty table is returned.
                if (scTable!= null)
                {
                //1、根据PN分组
                foreach (DataRow dataRow in scTable.Rows)
                {
                    // The group key is the PN as text. Sectors with no PN all get the empty
                    // string, so they form one group of their own and are paired with each other
                    // as well.
                    string pn = dataRow["pn"].ToString();
                    if (sectorGroup.ContainsKey(pn) == true)
                    {
                        ((IList<DataRow>)sectorGroup[pn]).Add(dataRow);
                    }
                    else
                    {
                        IList<DataRow> list = new List<DataRow>();
                        list.Add(dataRow);
                        sectorGroup.Add(pn,list);
                    }
                }

                //2、使用双层FOR便利检测满足PN相同而且相邻。
                foreach (KeyValuePair<string, IList<DataRow>> items in sectorGroup)
                {
                    // Only pairs with i < j are compared, so each unordered pair is handled once,
                    // with i as the source and j as the neighbour. A group of 4 sectors, for
                    // example, gives 6 comparisons.
                    for (int i = 0; i < items.Value.Count; i++)
                    {
                        for (int j = 0; j < items.Value.Count; j++)
                        {
                            //计算站间距的时候只要取i和j大于，相当于求一个三角形的面
                            if (i == j)
                            {
                                continue;
                            }

                            if (i > j)
                            {
                                continue;
                            }

                            string sectorId1 = items.Value[i]["oid"].ToString();
                             
                            string sectorId2 = items.Value[j]["oid"].ToString();
                            // Each pair reloads both sectors and both BTS objects through GetById,
                            // so the number of lookups grows with the square of the group size.
                            CSector sector1 = CSector.GetById(sectorId1);
                            CBts source = CBts.GetById(sector1.RelatedBts);
                            //经纬度有0值，过滤数据
                            if (source != null)
                            {
                                // A pair is skipped when either BTS has a zero longitude or
                                // latitude.
                                if (source.Longitude == 0 || source.Latitude == 0)
                                {
                                    continue;
                                }
                            }

                            CSector sector2 = CSector.GetById(sectorId2);
                            CBts bts2 = CBts.GetById(sector2.RelatedBts);
                            //经纬度有0值，过滤数据
                            if (bts2 != null)
                            {
                                if (bts2.Longitude == 0 || bts2.Latitude == 0)
                                {
                                    continue;
                                }
                            }

                            double distance = BtsData.GetBtsDistance(source, bts2);
                            // Pairs whose distance comes out as 0 are not reported; only distances
                            // above 0 and up to area produce a row.
                            if (distance > 0)
                            {
                                if (distance <= area)
                                {
                                    #region 新加入行
                                    DataRow row = resultDt.NewRow();
                                    row["城市"] = items.Value[i]["city_id"].ToString();
                                    row["OID"] =  items.Value[i]["oid"].ToString();
                                    row["中文名"] = items.Value[i]["lc_name"].ToString();
                                    row["所属OMC"] = items.Value[i]["RELATED_OMC"].ToString();
                                    row["所属BSC"] = items.Value[i]["RELATED_bsc"].ToString();
                                    row["所属BTS"] = items.Value[i]["RELATED_bts"].ToString();
                                    row["源扇区PN"] = items.Value[i]["pn"].ToString();
                                    row["相邻小区OID"] = items.Value[j]["oid"].ToString();
                                    row["相邻小区名称"] = items.Value[j]["lc_name"].ToString();
                                    row["相邻小区所属OMC"] = items.Value[j]["RELATED_OMC"].ToString();
                                    row["相邻小区所属BSC"] = items.Value[j]["RELATED_bsc"].ToString();
                                    row["相邻小区所属BTS"] = items.Value[j]["RELATED_bts"].ToString();
                                    row["相邻小区PN"] = items.Value[j]["pn"].ToString();
                                    // The distance is stored rounded to two decimals, so 0.8362
                                    // becomes 0.84.
                                    row["站距"] = Math.Round(distance,2);
                                    resultDt.Rows.Add(row);
                                    #endregion
                                }
                            }
                        }
                    }
                }
            }

                // The table is formatted even when no rows were added, so callers always get the
                // headers.
                resultDt = TablesManager.TableFormat(resultDt);
            return resultDt;
        }
        /// <summary>
        /// 为按站距来核查相邻小区周期偏置码产生的拼结果表字段信息。
        /// </summary>
        /// <returns>拼结果表，返回表头</returns>
        private static MDataTable SameAdjPNCheckDt()
        {
            // The 14 column names are the Chinese captions themselves, and the row assignments in
            // the PN-group check write to them by these exact strings. Renaming a column here
            // means changing both places.
            return new MDataTable()
            {
                Columns =
			    {
				    "城市",
					"OID",
					"中文名",
				    "所属OMC",
				    "所属BSC",
				    "所属BTS",
					"源扇区PN",
					"相邻小区OID",
					"相邻小区名称",
					"相邻小区所属OMC",
					"相邻小区所属BSC",
					"相邻小区所属BTS",
					"相邻小区PN",
					"站距",
			}
            };

            
        }

        #endregion 私有方法


    }
}
