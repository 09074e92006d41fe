/*
 * Runs the queries and row post-processing behind several sector-level analyses: access distance
 * taken from call records, handover counts per neighbour pair, carrier pollution from
 * neighbour-report fields, per-vendor parameter lists, and a per-vendor dispatch for the SW
 * analysis. Each public method gets raw rows from a private helper in the region below. That
 * helper resolves the sector's vendor and version, runs one query per vendor table or per CDL
 * source, and merges the results into a single DataTable. The public method then rewrites values
 * row by row, drops helper-only columns, merges the rows into a named MDataTable and calls
 * SetupCaptions. The methods that build the sector list save it to a middle temp table, join it in
 * their SQL and drop it in a finally block. GetCellConnInfo overwrites the field names on the
 * caller's AlysTime, so that object still carries those names after the call returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using RNOP.UIDS.DAL.Share;

using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.Enums;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.BLL.CDL;

using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.Theme.SWParaOptimize;
using RNOP.UIDS.Utils.Geography;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.Utils;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.BLL.Objects;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// Holds no fields or instance state: every member is static, and the public methods return
    /// MDataTable or DataSet results built from the private helpers.
    /// </summary>
    internal class SpecialtiesQuery
    {
        //小区接入距离分析查询
        public static MDataTable CellConnDistance(IJobProgressListener progressListener, string btsOid, int sector,
            int? carrFreq, AlysTime alysTime, int hardwareDelay)
        {
            // Resolves the sector from the BTS oid and sector number, converts each row's delay
            // into a distance with the vendor's counter, and sets cfcStat to 0 for rows whose cfc
            // fails the Criterion check. Returns an empty named table when the vendor has no
            // counter, and null after any logged exception.
            MDataTable resultTable = new MDataTable("DTCellConnDistance");
            try
            {
                // Filled by GetCellConnInfo from the sector's vendor/version record; it picks the
                // distance counter below.
                int vendorId;
                // This overload always uses ServiceTypes.OneX, so the helper reads
                // init_pilot_oneway_delay and renames it to initDis; it also requests init_lon and
                // init_lat.
                DataTable table = GetCellConnInfo(progressListener, null, btsOid, sector, carrFreq, alysTime,
                    out vendorId, hardwareDelay, ServiceTypes.OneX);
                IDistanceCounter distanceCounter = null;
                // Only the three listed vendors get a counter; any other vendor id leaves
                // distanceCounter null.
                switch ((Vendors)(vendorId))
                {
                    case Vendors.ALU:
                        distanceCounter = new DistanceCounterAtl();
                        break;
                    case Vendors.TORTAVIA:
                        distanceCounter = new DistanceCounterTortavia();
                        break;
                    case Vendors.Huawei:
                        distanceCounter = new DistanceCounterHw();
                        break;
                }
                // An unsupported vendor gives back the empty named table rather than null, so
                // callers can tell it apart from a failure, which returns null.
                if (distanceCounter == null) return resultTable;
                // Created once and reused for every row's cfc check.
                Criterion m_Criterion = Criterion.Create();

                foreach (DataRow dr in table.Rows)
                {
                    // Reads initDis without checking that the column exists; if the helper
                    // returned a table without it, the indexer throws and the catch below returns
                    // null.
                    if (dr["initDis"] != System.DBNull.Value)
                    {
                        // The value here is a delay that CellConnTableFormat may already have
                        // reduced; it is replaced in place by the counter's distance for that
                        // delay.
                        dr["initDis"] = distanceCounter.GetDistanceByDelay(System.Convert.ToInt32(dr["initDis"]));
                    }

                    // Rows missing vendor_id or cfc keep the cfcStat of 1 that GetCellConnInfo set
                    // on every row.
                    if (dr["vendor_id"] == DBNull.Value || dr["cfc"] == DBNull.Value)
                    {
                        continue;
                    }

                    // cfcStat starts at 1 on every row and only drops to 0 here, so 1 means either
                    // a normal cfc or one that could not be checked.
                    if (!m_Criterion.IsNormalCFC(Convert.ToInt32(dr["vendor_id"]), Convert.ToInt32(dr["cfc"])))
                    {
                        dr["cfcStat"] = 0;
                    }
                }
                // vendor_id and version_id are only needed by the cfc check, so they are removed
                // after the loop and before the rows go to the named result.
                table.Columns.Remove(table.Columns["vendor_id"]);
                table.Columns.Remove(table.Columns["version_id"]);

                // Merge copies the rows and columns into the named table, and SetupCaptions runs
                // once the column set is final.
                resultTable.Merge(table);
                resultTable.SetupCaptions();
            }
            catch (Exception ex)
            {
                // Any failure, including the helper's vendor/version exception, is logged and
                // turns into a null result.
                LogHandle.Error(ex.Message, ex);
                return null;
            }

            return resultTable;

        }
        //小区接入距离分析查询
        public static MDataTable CellConnDistance(IJobProgressListener progressListener, string sectorOid, int? carrFreq,
            AlysTime alysTime, int hardwareDelay, ServiceTypes serviceType)
        {
            // Same pipeline as the BTS-based overload, but keyed by sector oid and usable for any
            // service type. It returns null when no rows come back.
            MDataTable resultTable = new MDataTable("DTCellConnDistance");
            IDistanceCounter distanceCounter = null;
            try
            {
                int vendorId = -1;
                // btsOid and sector are passed as null, so the helper uses sectorOid directly and
                // skips the lookup from BTS.
                DataTable table = GetCellConnInfo(progressListener, sectorOid, null, null, carrFreq, alysTime, out vendorId, hardwareDelay, serviceType);
                // No rows and no table both count as no result; nothing further is reported to the
                // listener.
                if (table == null || table.Rows.Count == 0)
                    return null;
                progressListener.ReportWorkProgress("正在统计查询结果......");
                switch ((Vendors)(vendorId))
                {
                    case Vendors.ALU:
                        distanceCounter = new DistanceCounterAtl();
                        break;
                    case Vendors.TORTAVIA:
                        distanceCounter = new DistanceCounterTortavia();
                        break;
                    case Vendors.Huawei:
                        distanceCounter = new DistanceCounterHw();
                        break;
                }
                // An unsupported vendor still returns the empty named table.
                if (distanceCounter == null) return resultTable;

                Criterion m_Criterion = Criterion.Create();

                foreach (DataRow dr in table.Rows)
                {
                    // Checking the column first lets a service type whose delay column was not
                    // found skip the conversion instead of throwing.
                    if (table.Columns.Contains("initDis") && dr["initDis"] != System.DBNull.Value)
                    {
                        dr["initDis"] = distanceCounter.GetDistanceByDelay(System.Convert.ToInt32(dr["initDis"]));
                    }
                    // Without vendor_id or cfc the row keeps cfcStat 1.
                    if (dr["vendor_id"] == DBNull.Value || dr["cfc"] == DBNull.Value)
                        continue;

                    if (!m_Criterion.IsNormalCFC(Convert.ToInt32(dr["vendor_id"]), Convert.ToInt32(dr["cfc"])))
                    {
                        dr["cfcStat"] = 0;
                    }
                }
                // Removed only after the loop because the cfc check reads vendor_id on each row.
                table.Columns.Remove(table.Columns["vendor_id"]);
                table.Columns.Remove(table.Columns["version_id"]);

                resultTable.Merge(table);
                resultTable.SetupCaptions();
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }

            return resultTable;
        }
        //小区接入距离分析查询
        public static MDataTable CellConnDistance(IJobProgressListener jobProgressListener, string sectorOid, int? carrFreq,
            AlysTime alysTime, int hardwareDelay, ServiceTypes serviceTypes, int[] bsitypes)
        {
            // Adds a bsitypes filter and routes through the second GetCellConnInfo overload, which
            // queries CdlRecord and also returns the pilot strength as initPilotStr.
            MDataTable resultTable = new MDataTable("DTCellConnDistance");
            IDistanceCounter distanceCounter = null;
            try
            {
                int vendorId = -1;
                // bsitypes only narrows the query for OneX; for other service types the helper
                // ignores it.
                DataTable table = GetCellConnInfo(jobProgressListener, sectorOid, null, null, carrFreq, alysTime, out vendorId, hardwareDelay, serviceTypes, bsitypes);
                // An empty or missing table ends the call with null.
                if (table == null || table.Rows.Count == 0)
                    return null;
                jobProgressListener.ReportWorkProgress("正在统计查询结果......");
                switch ((Vendors)(vendorId))
                {
                    case Vendors.ALU:
                        distanceCounter = new DistanceCounterAtl();
                        break;
                    case Vendors.TORTAVIA:
                        distanceCounter = new DistanceCounterTortavia();
                        break;
                    case Vendors.Huawei:
                        distanceCounter = new DistanceCounterHw();
                        break;
                }
                // Vendors outside the switch get the empty named table back.
                if (distanceCounter == null) return resultTable;

                Criterion m_Criterion = Criterion.Create();

                foreach (DataRow dr in table.Rows)
                {
                    // For service types other than OneX and EvDO the helper requests no delay
                    // column, so this check is what keeps the loop from throwing.
                    if (table.Columns.Contains("initDis") && dr["initDis"] != System.DBNull.Value)
                    {
                        dr["initDis"] = distanceCounter.GetDistanceByDelay(System.Convert.ToInt32(dr["initDis"]));
                    }
                    if (dr["vendor_id"] == DBNull.Value || dr["cfc"] == DBNull.Value)
                        continue;
                    // Only rows with a cfc that fails the check are marked 0; all others keep 1.
                    if (!m_Criterion.IsNormalCFC(Convert.ToInt32(dr["vendor_id"]), Convert.ToInt32(dr["cfc"])))
                    {
                        dr["cfcStat"] = 0;
                    }
                }
                // Dropped last, because the loop above still reads vendor_id.
                table.Columns.Remove(table.Columns["vendor_id"]);
                table.Columns.Remove(table.Columns["version_id"]);

                resultTable.Merge(table);
                resultTable.SetupCaptions();
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }

            return resultTable;

        }
        //获取载扇基本信息
        public static MDataTable GetZfzInfo(string oid, DateTime datetime)
        {
            // Selects each row of ne_repeater_c tied to the sector, together with its BTS's
            // coordinates, with both tables taken at the same snapshot timestamp; distinct removes
            // duplicate joins.
            string sql = @" select distinct t1.oid,t1.longitude as zfzlon,t1.latitude as zfzlat,t2.longitude as btslon,t2.latitude as btslat,t1.to_sector_dist as tosectordist 
                                    from ne_repeater_c t1,ne_bts_c t2                         
                                    where t1.related_sector = '{0}' and t2.oid = t1.related_bts 
                                    and t1.time_stamp= {1} and t2.time_stamp = {1} ";
            // The oid is quote-escaped before it is inlined, and {1} appears twice, so both
            // timestamp conditions use the same date expression.
            sql = string.Format(sql, EscapeSqlLiteral(oid), AdoNetHelper.Instance.GetDateTimeExpression(datetime));
            DataTable table = AdoNetHelper.Instance.QueryDataTable(sql);
            foreach (DataRow dr in table.Rows)
            {
                // Replaces the stored to_sector_dist with the distance GetDistanceMeters returns
                // between the row's own coordinates and its BTS's coordinates. A missing
                // coordinate makes double.Parse throw, and because this method has no catch the
                // exception reaches the caller.
                dr["tosectordist"] = GeoUtils.GetDistanceMeters(double.Parse(dr["zfzlat"].ToString()), double.Parse(dr["zfzlon"].ToString()), double.Parse(dr["btslat"].ToString()), double.Parse(dr["btslon"].ToString()));
            }
            // Conversion happens after the loop, so the computed distances are what the caller
            // sees.
            return MDataTable.TableToMTable(table);
        }

        public static MDataTable AdjSwitchCount(
            string btsOid, int sectorNo, AlysTime alysTime)
        {
            // Handover counts from one sector, found by BTS oid and sector number, to each target
            // sector. Names and BTS distance are filled in per row, and null is returned after a
            // logged error.
            MDataTable resultTable = new MDataTable("DTAdjSwitchCount");
            try
            {
                // The helper returns summed counts with initLcName and lastLcName set to empty
                // strings and distance set to 0.0; the loop below fills them in.
                DataTable table = GetAdjSwitchInfo(null, btsOid, sectorNo, alysTime);

                CSector tempSector1;
                CSector tempSector2;
                foreach (DataRow dr in table.Rows)
                {
                    // Looked up per row; an unknown oid gives null, and then the matching name
                    // column stays empty.
                    tempSector1 = CSector.GetById(dr["initOid"].ToString());
                    tempSector2 = CSector.GetById(dr["lastOid"].ToString());
                    if (tempSector1 != null)
                    {
                        dr["initLcName"] = tempSector1.LcName;
                    }
                    
                    // Distance is only computed when the target sector resolves, because it needs
                    // that sector's RelatedBts.
                    if (tempSector2 != null)
                    {
                        dr["lastLcName"] = tempSector2.LcName;
                        // Formatted with "0.##", so for example 3.14159 becomes "3.14" and 2.0
                        // becomes "2".
                        dr["distance"] = BtsData.GetBtsDistance(dr["related_bts"].ToString(), tempSector2.RelatedBts).ToString("0.##");
                    }
                }
                // related_bts is only used for the distance lookup, so it is removed before the
                // rows are merged.
                table.Columns.Remove("related_bts");
                resultTable.Merge(table);
                resultTable.SetupCaptions();

            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }

            return resultTable;

        }
        //切换参数小区对分析
        public static MDataTable AdjSwitchCount(
            string sectorOid, AlysTime alysTime)
        {
            // Same row processing as the BTS-based overload, keyed directly by sector oid.
            MDataTable resultTable = new MDataTable("DTAdjSwitchCount");
            try
            {
                // Passing null for BTS and sector makes the helper use sectorOid as is.
                DataTable table = GetAdjSwitchInfo(sectorOid, null, null, alysTime);

                CSector tempSector1;
                CSector tempSector2;
                foreach (DataRow dr in table.Rows)
                {
                    tempSector1 = CSector.GetById(dr["initOid"].ToString());
                    // The target sector must resolve for both its name and the BTS distance to be
                    // filled.
                    tempSector2 = CSector.GetById(dr["lastOid"].ToString());
                    if (tempSector1 != null)
                    {
                        dr["initLcName"] = tempSector1.LcName;
                    }
                    if (tempSector2 != null)
                    {
                        dr["lastLcName"] = tempSector2.LcName;
                        dr["distance"] = BtsData.GetBtsDistance(dr["related_bts"].ToString(),tempSector2.RelatedBts).ToString("0.##");
                    }
                }
                // Removed after the loop because the distance step reads it on every row.
                table.Columns.Remove("related_bts");
                resultTable.Merge(table);
                resultTable.SetupCaptions();
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }

            return resultTable;

        }
        //载频污染分析
        public static MDataTable CarrPolluteAlys(
            ObjFilter objFilter, CDLSectorType sectorType, AlysTime alysTime, int? carrFreqs,
            int topN, out MDataTable outTable)
        {
            // Counts how often each sector appears in the raw pollution rows and keeps the topN
            // sectors with the highest counts. The raw rows are handed back through outTable.
            MDataTable resultTable = new MDataTable("DTCarrPolluteAlys");
            // Cleared first so that the out parameter has a value even when the query throws.
            outTable = null;
            try
            {
                // Assigned before grouping, so outTable can already hold the raw rows when a later
                // step fails and the method returns null.
                outTable = GetCarrPolluteData(objFilter, sectorType, alysTime, carrFreqs);
                #region 统计序列干扰小区

                // Groups by sectorOid, giving one row per sector; count(sectorOid) comes out as
                // the first column, and the other columns come along with it.
                resultTable = outTable.SelectGroupByInto("DTCarrPolluteAlys",
                    "count(sectorOid),lcName,sectorOid,sectorNo,pn,carrFreq", "",
                    "sectorOid");

                // The count is copied into an explicitly Int32 column so that the "count desc"
                // sort below works on integers.
                resultTable.Columns.Add("count", System.Type.GetType("System.Int32"));
                foreach (DataRow dr in resultTable.Rows)
                {
                    dr["count"] = dr[0];
                }
                // Drops the original count column at index 0 now that its values live in "count".
                resultTable.Columns.RemoveAt(0);
                // Sort returns a new table, which replaces the old reference.
                resultTable = resultTable.Sort("count desc");
                // Removes rows from the bottom of the sorted table until at most topN remain. For
                // example, 12 sectors with topN 10 lose the last 2, and a topN of 0 or less
                // empties the table.
                while (resultTable.Rows.Count > topN)
                {
                    resultTable.Rows.RemoveAt(resultTable.Rows.Count - 1);
                }

                #endregion
                // Captions are set up only on the trimmed result.
                resultTable.SetupCaptions();
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            return resultTable;

        }
        //载频污染详情查询
        public static MDataTable CarrPolluteDetails(string sectorOid, DataTable polluteTable)
        {
            // Maps every Nrf3, Nrf4 and Nrf5 entry in the raw pollution rows to a sector, then
            // counts how many times each sector was found. Returns null for a null input or after
            // a logged error.
            if (polluteTable == null)
                return null;
            // The columns are added without a type, so they hold strings.
            MDataTable resultTable = new MDataTable("DTCarrPolluteDetails");
            resultTable.Columns.Add("lcName");
            resultTable.Columns.Add("sectorOid");
            resultTable.Columns.Add("sectorNo");
            resultTable.Columns.Add("pn");
            resultTable.Columns.Add("carrFreq");
            try
            {
                //这里直接使用datatable提高性能
                foreach (DataRow row in polluteTable.Rows)
                {
                    // Escaped once per row and reused in all three sector lookups below.
                    string omc = EscapeSqlLiteral(row["Omc"].ToString());
                    // Each of the three slots runs only when its column exists and its Ho value is
                    // present and greater than zero; GetCarrPolluteData adds a slot's columns only
                    // when the vendor's table info names them.
                    if (polluteTable.Columns.Contains("Nrf3Ho") && row["Nrf3Ho"] != DBNull.Value && Convert.ToInt32(row["Nrf3Ho"]) > 0)
                    {
                        string site = EscapeSqlLiteral(row["Nrf3Site"].ToString());
                        string paf = row["Nrf3Paf"].ToString();
                        // Finds the sector by OMC, sector number and OMC site id; the site id is
                        // quoted and escaped, while the sector number is inlined unquoted as a
                        // number.
                        MDataTable table = SectorData.GetSectorList("related_omc='" + omc + "' and sector_no=" + paf + " and omc_siteid='" + site + "'");
                        // Only the first matching sector is used; if nothing matches, this slot
                        // adds no row.
                        if (table != null && table.Rows.Count > 0)
                        {
                            DataRow newRow = resultTable.NewRow();
                            newRow["lcName"] = table.Rows[0]["lc_name"];
                            newRow["sectorOid"] = table.Rows[0]["oid"];
                            newRow["sectorNo"] = table.Rows[0]["sector_no"];
                            newRow["pn"] = table.Rows[0]["pn"];
                            // carrFreq comes from the configured carrier frequencies of the
                            // matched cell, not from the carrier in the raw row.
                            newRow["carrFreq"] = CfgCarrFreqDefine.GetCarrFreqsByCell(table.Rows[0]["oid"].ToString());
                            resultTable.Rows.Add(newRow);
                        }
                    }
                    // Same lookup as the Nrf3 slot, using the Nrf4 site and sector number.
                    if (polluteTable.Columns.Contains("Nrf4Ho") && row["Nrf4Ho"] != DBNull.Value && Convert.ToInt32(row["Nrf4Ho"]) > 0)
                    {
                        string site = EscapeSqlLiteral(row["Nrf4Site"].ToString());
                        string paf = row["Nrf4Paf"].ToString();
                        MDataTable table = SectorData.GetSectorList("related_omc='" + omc + "' and sector_no=" + paf + " and omc_siteid='" + site + "'");
                        if (table != null && table.Rows.Count > 0)
                        {
                            DataRow newRow = resultTable.NewRow();
                            newRow["lcName"] = table.Rows[0]["lc_name"];
                            newRow["sectorOid"] = table.Rows[0]["oid"];
                            newRow["sectorNo"] = table.Rows[0]["sector_no"];
                            newRow["pn"] = table.Rows[0]["pn"];
                            newRow["carrFreq"] = CfgCarrFreqDefine.GetCarrFreqsByCell(table.Rows[0]["oid"].ToString());
                            resultTable.Rows.Add(newRow);
                        }
                    }
                    // Same lookup again, using the Nrf5 slot's columns.
                    if (polluteTable.Columns.Contains("Nrf5Ho") && row["Nrf5Ho"] != DBNull.Value && Convert.ToInt32(row["Nrf5Ho"]) > 0)
                    {
                        string site = EscapeSqlLiteral(row["Nrf5Site"].ToString());
                        string paf = row["Nrf5Paf"].ToString();
                        MDataTable table = SectorData.GetSectorList("related_omc='" + omc + "' and sector_no=" + paf + " and omc_siteid='" + site + "'");
                        if (table != null && table.Rows.Count > 0)
                        {
                            DataRow newRow = resultTable.NewRow();
                            newRow["lcName"] = table.Rows[0]["lc_name"];
                            newRow["sectorOid"] = table.Rows[0]["oid"];
                            newRow["sectorNo"] = table.Rows[0]["sector_no"];
                            newRow["pn"] = table.Rows[0]["pn"];
                            newRow["carrFreq"] = CfgCarrFreqDefine.GetCarrFreqsByCell(table.Rows[0]["oid"].ToString());
                            resultTable.Rows.Add(newRow);
                        }
                    }
                }

                // Each added row is one sighting of a sector, so the grouped count totals its
                // sightings across all slots and rows. For example, a sector found in Nrf3 of two
                // rows and in Nrf5 of one row gets a count of 3.
                resultTable = resultTable.SelectGroupByInto("DTCarrPolluteDetails", "count(sectorOid),lcName,sectorOid,sectorNo,pn,carrFreq", "",
                    "sectorOid");

                resultTable.Columns.Add("count", System.Type.GetType("System.Int32"));
                foreach (DataRow dr in resultTable.Rows)
                {
                    dr["count"] = dr[0];
                }
                resultTable.Columns.RemoveAt(0);
                // Sorted by descending count; unlike CarrPolluteAlys, no topN limit is applied
                // here.
                resultTable = resultTable.Sort("count desc");
                resultTable.SetupCaptions();
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            return resultTable;

        }
        //易窃听分析
        public static MDataTable SWAnalysis(ObjFilter objFilter, DateTime timeStamp)
        {
            // Held outside the try so that the finally block can drop the temp table whatever path
            // is taken.
            string tempTableName = null;
            MDataTable resultTable = new MDataTable("DTSWAnalysis");
            try
            {
                // The sectors matched by the filter are saved as a middle temp table, so the
                // per-vendor SQL can join them as "s".
                MDataTable tempResult = SectorData.FindSectors(objFilter);
                tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(tempResult, "oid", "lc_name", "pn", "sector_no");

                IList<VendorTableInfo> vendorInfos = VendorTableInfo.GetVendorInfoList(objFilter);
                // With no vendor info the empty table is returned; the finally block still drops
                // the temp table.
                if (vendorInfos == null || vendorInfos.Count == 0)
                {
                    return resultTable;
                }
                List<DataTable> tables = new List<DataTable>();
                foreach (VendorTableInfo info in vendorInfos)
                {
                    // Vendors without a parameter table name produce no query.
                    if (string.IsNullOrEmpty(info.ParaTrxTableName))
                        continue;
                    StringBuilder sbSql = new StringBuilder("select s.lc_name as lcName,s.sector_no as sectorNo,s.pn,p.carr_freq as carrFreq,");
                    //拿到分析需要的参数列
                    IList<VendorPara> paras = VendorPara.GetList(30, info.VendorId, info.VersionId, null);
                    foreach (VendorPara vp in paras)
                    {
                        // One selected column per parameter returned by VendorPara.GetList,
                        // aliased by its ParaName.
                        sbSql.Append("p." + vp.ColumnName + " as " + vp.ParaName + ",");
                    }
                    // Removes the trailing comma, which follows either the last parameter column
                    // or carrFreq when there are no parameters.
                    sbSql.Remove(sbSql.Length - 1, 1);
                    sbSql.Append(" from ");
                    sbSql.Append(info.ParaTrxTableName + " p,");
                    sbSql.Append(tempTableName + " s ");
                    sbSql.Append("where p.related_cell=s.oid and ");
                    // Only rows at the given date are selected; time_stamp is unqualified in the
                    // joined query.
                    sbSql.Append("time_stamp=" + AdoNetHelper.Instance.GetDateExpression(timeStamp));
                    tables.Add(AdoNetHelper.Instance.QueryDataTable(sbSql.ToString()));
                }
                foreach (DataTable table in tables)
                {
                    // Vendors may return different parameter columns; Merge takes the union of the
                    // columns, and values are left empty where a vendor lacks a column.
                    resultTable.Merge(table);
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged at Debug level, and whatever was merged so far is
                // returned without captions.
                LogHandle.Debug(ex.Message, ex);
                return resultTable;
            }
            finally
            {
                // Runs on every exit, including the early return and the catch path.
                if (!string.IsNullOrEmpty(tempTableName))
                {
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
                }
            }
            resultTable.SetupCaptions();
            return resultTable;
        }

        #region 相关方法
        /// <summary>
        /// Resolves the sector and its vendor/version, builds the CDL column list and conditions,
        /// runs the query through ICdlQuery, renames columns, sets cfcStat to 1 and applies the
        /// hardware-delay adjustment. Query errors are logged, and an empty DataTable is returned
        /// in that case.
        /// </summary>
        private static DataTable GetCellConnInfo(IJobProgressListener progressListener, string sectorOid, string btsOid,
            int? sector, int? carrFreq, AlysTime alysTime, out int vendorId, int hardwareDelay, ServiceTypes serviceTypes)
        {
            if (string.IsNullOrEmpty(sectorOid))
            {
                // Used by the BTS-based caller: the sector oid is looked up from the BTS oid and
                // sector number.
                sectorOid = SectorData.GetOid(btsOid, sector);
            }
            // ObjectKey is read as the vendor id and ObjectName as the version id; a missing
            // record throws before any query runs.
            BaseObject v_v = SectorData.GetVendorVersion(sectorOid);
            if (v_v == null)
            {
                throw new Exception("未能获取到网元的厂商和版本信息");
            }
            vendorId = Convert.ToInt32(v_v.ObjectKey);
            int versionId = Convert.ToInt32(v_v.ObjectName);

            List<DataTable> tables = new List<DataTable>();
            // Sets the caller's AlysTime to filter on call_start_time and s_hour; these field
            // names stay on the object after this method returns.
            alysTime.StartField = "call_start_time";
            alysTime.EndField = "call_start_time";
            alysTime.HourField = "s_hour";
            // Uses the city of the sector to choose where the CDL query runs.
            int cityId = CSector.GetById(sectorOid).CityId;
            // Failures from here down are logged but not rethrown, so the caller gets an empty,
            // column-less table rather than an exception.
            try
            {
                CdlQueryColumns srcColumns = new CdlQueryColumns(vendorId, versionId, serviceTypes);
                srcColumns.AddCommonFields("vendor_id");
                srcColumns.AddCommonFields("version_id");
                srcColumns.AddCommonFields("call_start_time");
                srcColumns.AddCommonFields("init_lon");
                srcColumns.AddCommonFields("init_lat");
                // AddCommonFields throws for a vendor that lacks this field; the exception is
                // logged at Debug level and the query goes on without the column.
                try
                {
                    srcColumns.AddCommonFields("cur_subscriber_number");
                }
                catch (Exception ex)
                {
                    LogHandle.Debug("当前厂商不存在cur_subscriber_number这个字段", ex);
                }
                srcColumns.AddCommonFields("cfc");
                // OneX reads init_pilot_oneway_delay and every other service type reads
                // pilot_oneway_delay; both are renamed to initDis below.
                if (serviceTypes == ServiceTypes.OneX)
                {
                    srcColumns.AddCommonFields("init_pilot_oneway_delay");
                }
                else
                {
                    srcColumns.AddCommonFields("pilot_oneway_delay");
                }
                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, serviceTypes);
                condition.AddAlysTime(alysTime);
                if (!string.IsNullOrEmpty(sectorOid))
                {
                    // Restricts the records to calls that started on this sector.
                    condition.Add("init_sector_oid", sectorOid);
                }
                // The carrier is passed to the condition as a string built from the nullable int.
                if (carrFreq.HasValue)
                {
                    string strCarr = carrFreq.ToString();
                    if (strCarr.StartsWith("_"))
                    {
                        strCarr = strCarr.Substring(1);
                    }
                    condition.Add("init_carr_freq", strCarr);
                }

                progressListener.ReportWorkProgress("正在分析查询结果......");
                //处理分析结果
                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                // The listener is attached so the CDL query can report its own progress.
                cdlQuery.JobProgressListener = progressListener;
                MDataTable tempTable = cdlQuery.Query(cityId, srcColumns, condition);
                if (tempTable != null)
                {
                    // Renames to the camelCase names the callers and captions use; these three
                    // renames assume the columns were returned.
                    tempTable.Columns["call_start_time"].ColumnName = "callStartTime";
                    tempTable.Columns["init_lon"].ColumnName = "initLon";
                    tempTable.Columns["init_lat"].ColumnName = "initLat";
                    if (tempTable.Columns.Contains("cur_subscriber_number"))
                    {
                        tempTable.Columns["cur_subscriber_number"].ColumnName = "cursubscribernumber";
                    }
                    if (serviceTypes == ServiceTypes.OneX)
                    {
                        if (tempTable.Columns.Contains("init_pilot_oneway_delay"))
                            tempTable.Columns["init_pilot_oneway_delay"].ColumnName = "initDis";
                    }
                    else
                    {
                        if (tempTable.Columns.Contains("pilot_oneway_delay"))
                            tempTable.Columns["pilot_oneway_delay"].ColumnName = "initDis";
                    }
                }
                // Every row starts with cfcStat 1; CellConnDistance sets it to 0 only for rows
                // whose cfc fails the check.
                tempTable.Columns.Add("cfcStat", typeof(int));
                foreach (DataRow dr in tempTable.Rows)
                {
                    dr["cfcStat"] = 1;
                }
                // The delay is adjusted here, before the callers turn it into a distance.
                CellConnTableFormat(vendorId, hardwareDelay, tempTable);
                tables.Add(tempTable);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
            }
            // The list holds at most one table; merging it into a new DataTable still yields a
            // table when nothing was added.
            DataTable resultTable = new DataTable();
            foreach (DataTable table in tables)
            {
                resultTable.Merge(table);
            }

            return resultTable;
        }

        /// <summary>
        /// Like the overload above, but it requests the pilot strength, skips the coordinates,
        /// filters OneX calls by bsitypes and queries through CdlRecord.Query.
        /// </summary>
        private static DataTable GetCellConnInfo(IJobProgressListener progressListener, string sectorOid, string btsOid,
            int? sector, int? carrFreq, AlysTime alysTime, out int vendorId, int hardwareDelay, ServiceTypes serviceTypes, int[] bsitypes)
        {
            if (string.IsNullOrEmpty(sectorOid))
            {
                // The sector is resolved from BTS and sector number only when no oid is given.
                sectorOid = SectorData.GetOid(btsOid, sector);
            }
            BaseObject v_v = SectorData.GetVendorVersion(sectorOid);
            if (v_v == null)
            {
                throw new Exception("未能获取到网元的厂商和版本信息");
            }
            vendorId = Convert.ToInt32(v_v.ObjectKey);
            int versionId = Convert.ToInt32(v_v.ObjectName);

            List<DataTable> tables = new List<DataTable>();
            // Overwrites the caller's AlysTime fields in the same way as the other overload.
            alysTime.StartField = "call_start_time";
            alysTime.EndField = "call_start_time";
            alysTime.HourField = "s_hour";
            int cityId = CSector.GetById(sectorOid).CityId;
            try
            {
                CdlQueryColumns srcColumns = new CdlQueryColumns(vendorId, versionId, serviceTypes);
                srcColumns.AddCommonFields("vendor_id");
                srcColumns.AddCommonFields("version_id");
                srcColumns.AddCommonFields("call_start_time");

                //增加字段
                if (serviceTypes == ServiceTypes.OneX)
                {
                    srcColumns.AddCommonFields("init_pilot_str");
                    srcColumns.AddCommonFields("init_pilot_oneway_delay");
                }
                else if (serviceTypes == ServiceTypes.EvDO)
                {
                    srcColumns.AddCommonFields("pilot_str");
                    srcColumns.AddCommonFields("pilot_oneway_delay");
                }

                try
                {
                    // Optional field: a vendor without it makes AddCommonFields throw, which is
                    // logged at Debug level and ignored.
                    srcColumns.AddCommonFields("cur_subscriber_number");
                }
                catch (Exception ex)
                {
                    LogHandle.Debug("当前厂商不存在cur_subscriber_number这个字段", ex);
                }
                srcColumns.AddCommonFields("cfc");
                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId, serviceTypes);
                condition.AddAlysTime(alysTime);
                if (!string.IsNullOrEmpty(sectorOid))
                {
                    condition.Add("init_sector_oid", sectorOid);
                }
                if (carrFreq.HasValue)
                {
                    string strCarr = carrFreq.ToString();
                    if (strCarr.StartsWith("_"))
                    {
                        strCarr = strCarr.Substring(1);
                    }
                    condition.Add("init_carr_freq", strCarr);
                }
                // The service_type filter applies only to OneX and only when bsitypes is given;
                // its values are matched with In.
                if (serviceTypes == ServiceTypes.OneX && bsitypes != null)
                {
                    condition.Add("service_type", ConditionOp.In, bsitypes);
                }

                progressListener.ReportWorkProgress("正在分析查询结果......");
                //处理分析结果
                MDataTable tempTable = CdlRecord.Query(progressListener, cityId, srcColumns, condition);
                if (tempTable != null)
                {
                    // For OneX and EvDO the pilot and delay columns are renamed without a Contains
                    // check, so they must be present in the result.
                    tempTable.Columns["call_start_time"].ColumnName = "callStartTime";
                    if (serviceTypes == ServiceTypes.OneX)
                    {
                        tempTable.Columns["init_pilot_str"].ColumnName = "initPilotStr";
                        tempTable.Columns["init_pilot_oneway_delay"].ColumnName = "initDis";
                    }
                    else if (serviceTypes == ServiceTypes.EvDO)
                    {
                        tempTable.Columns["pilot_str"].ColumnName = "initPilotStr";
                        tempTable.Columns["pilot_oneway_delay"].ColumnName = "initDis";
                    }
                    if (tempTable.Columns.Contains("cur_subscriber_number"))
                    {
                        tempTable.Columns["cur_subscriber_number"].ColumnName = "cursubscribernumber";
                    }
                }
                // Default of 1 for every row, as in the other overload.
                tempTable.Columns.Add("cfcStat", typeof(int));
                foreach (DataRow dr in tempTable.Rows)
                {
                    dr["cfcStat"] = 1;
                }
                // Hardware-delay adjustment, applied only for vendor id 2.
                CellConnTableFormat(vendorId, hardwareDelay, tempTable);
                tables.Add(tempTable);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
            }
            DataTable resultTable = new DataTable();
            foreach (DataTable table in tables)
            {
                resultTable.Merge(table);
            }

            return resultTable;
        }
        /// <summary>
        /// For each performance adjacency table known for the sector's vendor and version, sums the
        /// count column for every source/target pair in the time range and merges the results.
        /// </summary>
        private static DataTable GetAdjSwitchInfo(string sectorOid, string btsOid, int? sector, AlysTime alysTime)
        {
            string tempSectorOid = "";
            if (!string.IsNullOrEmpty(sectorOid))
            {
                tempSectorOid = sectorOid;
            }
            else
            {
                // Falls back to the BTS oid and sector number when no sector oid is given.
                tempSectorOid = SectorData.GetOid(btsOid, sector);
            }

            BaseObject v_v = SectorData.GetVendorVersion(tempSectorOid);
            if (v_v == null)
            {
                throw new Exception("未能获取到网元的厂商和版本信息");
            }

            // Looked up by vendor and version; no entries at all is treated as an error and
            // thrown.
            IList<PerfAdjTableInfo> infoList = PerfAdjTableInfo.GetPerfAdjTableInfos(Convert.ToInt32(v_v.ObjectKey), 
                Convert.ToInt32(v_v.ObjectName));
            if (infoList == null || infoList.Count == 0)
            {
                throw new Exception("未能获取到adjTableName");
            }
            IList<DataTable> tables = new List<DataTable>();
            foreach (PerfAdjTableInfo info in infoList)
            {
                // Entries missing either dictionary key are skipped.
                if (!info.taleInfos.ContainsKey("TableName") || !info.taleInfos.ContainsKey("CountColName"))
                    continue;
                string colName = info.taleInfos["CountColName"];
                string tableName = info.taleInfos["TableName"];
                try
                {
                    // initLcName, lastLcName and distance come back as '' and 0.0 and are filled
                    // in by AdjSwitchCount. is_nbr of 1 becomes 'Y' and any other value 'N'. The
                    // time filter leaves out the hour and applies to start_time.
                    string strSql = @"select related_bts,oid as initOid,'' as initLcName,tgt_oid as lastOid,'' as lastLcName,"
                        + "sum(" + colName
                        + ") as switchAtt,0.0 as distance,case when is_nbr=1 then 'Y' else 'N' end as isNB from "
                        + tableName
                        + " where " + alysTime.GetTimeWhereWithoutHour("start_time", "start_time")
                        + " and oid='" + EscapeSqlLiteral(tempSectorOid) + "'"
                        + "group by related_bts,oid,tgt_oid,is_nbr";
                    tables.Add(AdoNetHelper.Instance.QueryDataTable(strSql));
                }
                catch (Exception ex)
                {
                    LogHandle.Error(ex.Message, ex);
                    // A failing table is logged and skipped, so the result can hold rows from the
                    // remaining tables only.
                    continue;
                }
            }
            DataTable resultTable = new DataTable();
            foreach (DataTable table in tables)
            {
                resultTable.Merge(table);
            }
            return resultTable;
        }
        /// <summary>
        /// Saves the filtered sectors to a temp table, finds the raw CDL tables for their
        /// vendor/version pairs, and runs one join per table that selects the carrier and the Nrf3
        /// to Nrf5 neighbour fields. The results are merged, and the temp table is dropped on every
        /// path.
        /// </summary>
        private static MDataTable GetCarrPolluteData(ObjFilter objFilter, CDLSectorType sectorType, AlysTime alysTime, int? carrFreqs)
        {
            string tempTableName = null;
            try
            {
                MDataTable tempResult = SectorData.FindSectors(objFilter);
                tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(tempResult, "oid", "lc_name", "pn", "sector_no");
                // Distinct vendor/version pairs, leaving out rows where either one is null; the
                // two arrays below are parallel by index.
                DataTable vendorAndversions = tempResult.SelectGroupByInto("tempTable", "vendor_id,version_id", "vendor_id is not null and version_id is not null", "vendor_id,version_id");
                int[] vendorIds = new int[vendorAndversions.Rows.Count];
                int[] versionIds = new int[vendorAndversions.Rows.Count];
                for (int i = 0; i < vendorAndversions.Rows.Count; i++)
                {
                    vendorIds[i] = Convert.ToInt32(vendorAndversions.Rows[i]["vendor_id"]);
                    versionIds[i] = Convert.ToInt32(vendorAndversions.Rows[i]["version_id"]);
                }
                // With no raw table info there is nothing to query, so this throws, and the
                // finally block drops the temp table.
                IList<CdlRawTableInfo> rawTableInfos = CdlRawTableInfo.GetCdlRawTableInfos(vendorIds, versionIds, sectorType);
                if (rawTableInfos == null || rawTableInfos.Count == 0)
                {
                    throw new Exception("未能获取到cdlRwaTableName");
                }
                IList<DataTable> tables = new List<DataTable>();
                string timeWhere = null;
                // When the range covers a single day and hours are chosen, the time filter is
                // built here; every other case uses AlysTime.GetTimeWhere.
                if (alysTime.StartDate.Date == alysTime.EndDate.Date
                    && alysTime.HasHours)
                {
                    if (alysTime.Hours.Length == 1)
                    {
                        // For a single hour h, the filter is call_start_time >= day + h and < day
                        // + h + 1; for example, hour 9 covers 09:00 up to but not including 10:00.
                        DateTime dt = alysTime.EndDate.Date.AddHours(alysTime.Hours[0]);
                        timeWhere += " {0}>=" + AdoNetHelper.Instance.GetDateTimeExpression(dt);
                        timeWhere += " and {0}<" + AdoNetHelper.Instance.GetDateTimeExpression(dt.AddHours(1));
                        timeWhere = string.Format(timeWhere, "call_start_time");
                    }
                    else if (alysTime.Hours.Length > 1)
                    {
                        // With several hours, the whole day is selected and then narrowed by
                        // s_hour; for example, hours 8 and 9 give s_hour in (8,9).
                        timeWhere = " {0}>=" + AdoNetHelper.Instance.GetDateExpression(alysTime.EndDate.Date);
                        timeWhere += " and {0}<" + AdoNetHelper.Instance.GetDateExpression(alysTime.EndDate.Date.AddDays(1));
                        timeWhere += " and {1} in (" + BasicOperatorHelper.ArrayToSplitedString(alysTime.Hours, ",") + ")";
                        timeWhere = string.Format(timeWhere, "call_start_time", "s_hour");
                    }
                }
                else
                {
                    timeWhere = alysTime.GetTimeWhere("s_hour", "call_start_time", "call_start_time");
                }
                foreach (CdlRawTableInfo info in rawTableInfos)
                {
                    try
                    {
                        // Each optional fragment ends with a comma, and the last one is trimmed
                        // before " from ". The Nrf Ho expressions are inserted as given, without
                        // the cdl. prefix.
                        string strSql = "select s.lc_name as lcName,s.oid as sectorOid,s.sector_no as sectorNo,s.pn,cdl.omc_oid as Omc,cdl." + info.CarrFreqColName + " as carrFreq,";
                        //检查干扰NRF3是否有不为空的,有则拼接
                        if (!string.IsNullOrEmpty(info.Nrf3Ho))
                        {
                            strSql += (info.Nrf3Ho) + " as Nrf3Ho,";
                            strSql += ("cdl." + info.Nrf3Paf) + " as Nrf3Paf,";
                            strSql += ("cdl." + info.Nrf3Site) + " as Nrf3Site,";
                        }
                        if (!string.IsNullOrEmpty(info.Nrf4Ho))
                        {
                            strSql += (info.Nrf4Ho) + " as Nrf4Ho,";
                            strSql += ("cdl." + info.Nrf4Paf) + " as Nrf4Paf,";
                            strSql += ("cdl." + info.Nrf4Site) + " as Nrf4Site,";
                        }
                        if (!string.IsNullOrEmpty(info.Nrf5Ho))
                        {
                            strSql += (info.Nrf5Ho) + " as Nrf5Ho,";
                            strSql += ("cdl." + info.Nrf5Paf) + " as Nrf5Paf,";
                            strSql += ("cdl." + info.Nrf5Site) + " as Nrf5Site,";
                        }
                        //处理一下尾巴
                        strSql = strSql.Substring(0, strSql.Length - 1);
                        // The [cityId] placeholder in the table name is filled with the first city
                        // in the filter, and CDL rows are joined to the temp sector table on the
                        // sector oid column.
                        strSql += (" from " + info.TableName.Replace("[cityId]", objFilter.CityID[0].ToString()) + " cdl," + tempTableName + " s where "
                            + timeWhere + " and cdl." + info.SectorOidColName + "=s.oid");
                        // The carrier filter is inlined unquoted as a number against the table's
                        // carrier column.
                        if (carrFreqs != null)
                        {
                            string strCarr = carrFreqs.ToString();
                            if (strCarr.StartsWith("_"))
                            {
                                strCarr = strCarr.Substring(1);
                            }
                            strSql += " and cdl." + info.CarrFreqColName + "=" + strCarr;
                        }

                        tables.Add(AdoNetHelper.Instance.QueryDataTable(strSql));
                    }
                    catch (Exception ex)
                    {
                        LogHandle.Error(ex.Message, ex);
                        // A failing raw table is logged and skipped, and the others are still
                        // merged.
                        continue;
                    }
                }

                MDataTable resultTable = new MDataTable();
                foreach (DataTable table in tables)
                {
                    resultTable.Merge(table);
                }
                return resultTable;
            }
            catch (Exception ex)
            {
                // Rethrows to the caller after the finally block has run.
                throw ex;
            }
            finally
            {
                if (!String.IsNullOrEmpty(tempTableName))
                {
                    try
                    {
                        // A failure to drop the temp table is ignored, so it cannot hide the
                        // method's result or its exception.
                        AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
                    }
                    catch { }
                }
            }
        }

        private static void CellConnTableFormat(int vendorId, int hardwareDelay, DataTable table)
        {
            // Only vendor id 2 gets the hardware-delay adjustment; the table is returned unchanged
            // for any other vendor.
            if (vendorId != 2)
                return;
            // Nothing to adjust without rows or without an initDis column.
            if (table == null || table.Rows.Count == 0 || !table.Columns.Contains("initDis"))
                return;
            foreach (DataRow drItem in table.Rows)
            {
                if (drItem["initDis"] == System.DBNull.Value)
                    continue;
                try
                {
                    // Subtracts half the hardware delay using integer division; for example,
                    // initDis 120 with hardwareDelay 15 becomes 120 - 7 = 113. A value that fails
                    // to convert is left as it was.
                    drItem["initDis"] = System.Convert.ToInt32(drItem["initDis"]) - hardwareDelay / 2;
                }
                catch { }
            }
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, for
            // example a'b becomes a''b; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
        /// <summary>
        /// Checks the city, vendor and version ids, picks the analysis class that matches the
        /// vendor id and returns its result set. Vendor ids 2, 1, 4 and 8 each select a class, and
        /// any other id throws.
        /// </summary>
        public static DataSet SWAnalysis(IJobProgressListener jobProgressListener, int cityId, int vendorId, int versionId, ObjFilter objFilter, AlysTime alysTime, double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale, double minGene, double nearAddValue)
        {
            if (cityId == 0)
                throw new Exception("分析的城市不能为空");
            if (vendorId == 0 || versionId == 0)
                throw new Exception("分析的厂商和版本不能为空");
            SWAnalysisBase analysis = null;
            if (vendorId == 2)
            {
                analysis = new SWAnalysisTORTAVIA();
            }
            else if (vendorId == 1)
            {
                analysis = new SWAnalysisHW();
            }
            else if (vendorId == 4)
            {
                analysis = new SWAnalysisALT();
            }
            else if (vendorId == 8)
            {
                analysis = new SWAnalysisNRT();
            }
            if (analysis == null) throw new Exception("该厂商不支持当前操作");
            // The listener is set before the analysis runs so that the analysis can report
            // progress.
            analysis.JobProgressListener = jobProgressListener;
            return analysis.GetSWAnalysisResult(cityId, objFilter, alysTime, winValueScale, maxMultiple, maxGene, minWinValue, minDensityScale, minGene, nearAddValue);
        }
    }
}
