/*
 * Builds and runs SQL queries that gather per-sector analysis data: configuration rows, parameter
 * groups, neighbour lists and their performance, call detail records, counter trends, BTS traffic
 * averages, Walsh and TCH block checks, and alarms. Most public methods first resolve the sector's
 * vendor and version through VendorTableInfo and pick the vendor-specific table name. They then
 * build a select with quoted values passed through EscapeSql and fill an MDataTable through
 * AdoNetHelper.Instance. Most results then go through TablesManager.TableFormat and SetupCaptions.
 * Several methods stage a list of ids in a middle temp table, join against it and drop it
 * afterwards. Column lists for the performance checks come from module configuration rows read by
 * GetModcommonCfgData and GetCfgData.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.BaseData;

namespace RNOP.UIDS.CDMA.DAL.RegionAnalysis
{
    /// <summary>
    /// Holds no state; every member is static, so calls can run in any order.
    /// </summary>
    internal class CellAlysQuery
    {

        /// <summary>
        /// Reads every column of the cell table for one oid, limited by the date condition that
        /// GetTimeWhereWithoutHour builds on time_stamp. It formats the values and sets captions
        /// from the neCell table definition. If the query or the formatting throws, it logs the
        /// error and returns null.
        /// </summary>
        public static MDataTable GetSectorConfig(string cellOid, AlysTime alysTime)
        {
            try
            {
                MDataTable tb = new MDataTable();
                // The oid goes inside single quotes with any quote doubled, so an oid ab'c becomes
                // 'ab''c' in the statement.
                string strSql = string.Format("select * from {0} where oid='{1}' and {2}", TableNameDic.neCell.TableName, EscapeSql(cellOid), alysTime.GetTimeWhereWithoutHour("time_stamp","time_stamp"));
                AdoNetHelper.Instance.Fill(strSql, tb);
                // TableFormat's result replaces tb, so the captions below are set on the formatted
                // table.
                tb = UIDS.DAL.Share.BaseData.TablesManager.TableFormat(tb);
                tb.SetupCaptions(TableNameDic.neCell.TableName);
                return tb;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message,ex);
                return null;
            }

        }

        /// <summary>
        /// Splits one cell's parameter rows into a DataSet with one table per sector parameter
        /// group. It selects fixed identity columns plus every defined parameter aliased to its
        /// ParaId. It then asks ParaQuery for the SECTOR level key and that level's groups. Each
        /// group table gets the base columns plus those of its parameters present in the result,
        /// and every source row is copied into every group table. Returns an empty DataSet when
        /// there is no sector level, no row or no usable group. Returns null when vendor info is
        /// missing or anything throws.
        /// </summary>
        public static DataSet GetSectorPara(string cellOid,AlysTime alysTime)
        {
            try
            {
                IList<CDMA.BLL.Objects.VendorTableInfo> vendors = CDMA.BLL.Objects.VendorTableInfo.GetVendorInfoList(cellOid);
                // Without a vendor entry the parameter table name cannot be chosen, so this logs
                // at Info level and returns null rather than an empty DataSet.
                if (vendors == null || vendors.Count == 0)
                {
                    LogHandle.Info("没有找到小区对应的厂商和版本信息 小区oid:" + cellOid);
                    return null;
                }
                // Only the first vendor entry is used when several are returned; its vendor and
                // version ids also drive the level and group lookups below.
                string paraTableName = vendors[0].ParaCellTableName;
                IList<CDMA.Model.BaseData.PlatParaAttrDef> paraList = CDMA.Model.BaseData.PlatParaAttrDef.GetPlatParaAttrDefList(paraTableName);

                StringBuilder sb = new StringBuilder();
                sb.Append("select oid,time_stamp,city_id,district_id,related_msc,related_bsc,related_bts,pn");
                if (paraList != null)
                {
                    foreach (CDMA.Model.BaseData.PlatParaAttrDef ap in paraList)
                    {
                        // A definition with no field index has no physical column, so it is left
                        // out. The others map from the stored field code to a column name and take
                        // ParaId as alias, which lets the group tables find them by ParaId later.
                        if (ap.FieldInd == null) continue;
                        sb.Append("," + UIDS.DAL.Share.BaseData.TablesManagerBase.FieldCodeToName(ap.FieldInd.ToString()) + " as " + ap.ParaId);
                    }
                }
                sb.Append(" from ");
                sb.Append(paraTableName);
                sb.Append(" where oid='" + EscapeSql(cellOid) + "' and ");
                sb.Append(alysTime.GetTimeWhereWithoutHour("time_stamp","time_stamp"));


                MDataTable tbCellPara = new MDataTable("DTCellPara");

                AdoNetHelper.Instance.Fill(sb.ToString(), tbCellPara);

                tbCellPara = UIDS.DAL.Share.BaseData.TablesManager.TableFormat(tbCellPara);
                tbCellPara.SetupCaptions();

                DataSet retValue = new DataSet();




                // A level counts as the sector level when its name equals SECTOR after ToUpper, so
                // case does not matter. Only the first match is kept.
                CDMA.BLL.ParaMgr.IParaQuery query = CDMA.BLL.ParaMgr.ParaQuery.Create();


                IList<UIDS.Model.BaseObject> list = query.GetParaLevels(vendors[0].VendorId.ToString(), vendors[0].VersionId.ToString());
                string key_sector = "";
                foreach (UIDS.Model.BaseObject bo in list)
                {
                    if (bo.ObjectName.ToUpper() == "SECTOR")
                    {
                        key_sector = bo.ObjectKey.ToString();
                        break;
                    }
                }
                // Without a sector level there is no grouping to apply, so an empty DataSet is
                // returned; callers can tell this from the null returned on errors.
                if (string.IsNullOrEmpty(key_sector)) return retValue;

                int venderId = vendors[0].VendorId;
                int versionId = vendors[0].VersionId;

                MDataTable tbAllGroup = query.GetParaGroups(venderId, versionId, key_sector, 1);

                // This check comes after the group query, so the groups are still fetched when the
                // cell has no rows in the period.
                if (tbCellPara.Rows.Count == 0) return retValue;

                List<MDataTable> tempTables = new List<MDataTable>();

                foreach (DataRow row in tbAllGroup.Rows)
                {
                    // Definitions are filtered by group id, parameter table and sector level key.
                    // A group with none of them produces no table.
                    IList<CDMA.Model.BaseData.PlatParaAttrDef> paras = CDMA.Model.BaseData.PlatParaAttrDef.GetPlatParaAttrDefList(null, Convert.ToInt32(row["groupId"]), paraTableName, null, null, null, null, null, key_sector, null,null);
                    if (paras == null || paras.Count == 0) continue;

                    // Each group starts from a fresh base table, so every group table carries the
                    // identity columns oid and time_stamp for its rows.
                    MDataTable tmp = GetCellTable();
                    foreach (CDMA.Model.BaseData.PlatParaAttrDef obj in paras)
                    {
                        // Only parameters that came back from the select are added, keeping the
                        // source column's type and caption. A definition whose column is absent is
                        // dropped without notice.
                        if (tbCellPara.Columns.Contains(obj.ParaId))
                        {
                            DataColumn oldColumn = tbCellPara.Columns[obj.ParaId];
                            tmp.Columns.Add(obj.ParaId, oldColumn.DataType);
                            tmp.Columns[obj.ParaId].Caption = oldColumn.Caption;
                        }
                    }
                    // Table names in a DataSet must be unique. If two groups share a groupName,
                    // the later Tables.Add throws, and the catch turns that into a null result.
                    tmp.TableName = row["groupName"].ToString();
                    tempTables.Add(tmp);
                }
                if (tempTables.Count == 0) return retValue;
                // Every source row goes into every group table. With 3 source rows and 4 groups,
                // the result holds 4 tables of 3 rows each, and each row carries only its group's
                // columns.
                foreach (DataRow rowSource in tbCellPara.Rows)
                {
                    foreach (MDataTable dt in tempTables)
                    {
                        MDataTable targetTable = dt;
                        DataRow targetRow = targetTable.NewRow();
                        foreach (DataColumn dc in targetTable.Columns)
                        {
                            // The copy goes by column name: base columns are in the fixed select
                            // list, and group columns were checked with Columns.Contains.
                            targetRow[dc.ColumnName] = rowSource[dc.ColumnName];
                        }
                        targetTable.Rows.Add(targetRow);
                    }
                }
                // Tables are attached only after all rows are filled.
                foreach (MDataTable dt in tempTables)
                {
                    MDataTable dtTargetTable = dt;
                    retValue.Tables.Add(dtTargetTable);
                }

                return retValue;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message,ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the neighbour parameter rows whose source sector (related_sector) is the cell,
        /// with serial_no=0, at exactly one time_stamp. It uses the first table named in the
        /// vendor's ParaAdjTableName. Fixed columns are followed by every defined adjacency
        /// parameter, aliased to its ParaId. The two name columns are filled from
        /// SectorData.GetName after the fill. An empty vendor list makes vendors[0] throw, which is
        /// logged and returns null.
        /// </summary>
        public static MDataTable GetAdjSectorPara(string cellOid,DateTime timeStamp)
        {
            try
            {
                IList<CDMA.BLL.Objects.VendorTableInfo> vendors = CDMA.BLL.Objects.VendorTableInfo.GetVendorInfoList(cellOid);
                CDMA.BLL.Objects.VendorTableInfo vendor = vendors[0];
                // ParaAdjTableName may hold several comma-separated names and only the first is
                // queried; for example, adj_a,adj_b gives adj_a.
                string paraAdjTableName = vendor.ParaAdjTableName.Split(',')[0];
                        
                // oid and tgt_oid are selected again as lc_name and tgt_lc_name so the rows have
                // name columns for the loop below to overwrite. The trailing comma lets each
                // parameter append "expr as id,".
                string strSql = "select oid,time_stamp,related_sector,oid lc_name,pn,tgt_oid,tgt_related_sector,tgt_oid tgt_lc_name,tgt_pn,";
                IList<CDMA.Model.BaseData.PlatParaAttrDef> paraList = CDMA.Model.BaseData.PlatParaAttrDef.GetPlatParaAttrDefList(paraAdjTableName);
                if (paraList != null)
                {
                    foreach (CDMA.Model.BaseData.PlatParaAttrDef cdmaCounterParaAttrDef in paraList)
                    {
                        if (cdmaCounterParaAttrDef.FieldInd == null) continue;
                        strSql = strSql + UIDS.DAL.Share.BaseData.TablesManagerBase.FieldCodeToName(cdmaCounterParaAttrDef.FieldInd.ToString()) + " as " + cdmaCounterParaAttrDef.ParaId + ",";
                    }
                }
                // The last comma is cut off before from; with no parameters, this removes the
                // comma after tgt_pn. time_stamp is matched for equality using the provider's date
                // expression.
                strSql = strSql.Substring(0, strSql.Length - 1) + " from " + paraAdjTableName + " where serial_no=0 and related_sector='" + EscapeSql(cellOid) + "' and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(timeStamp) + " order by oid,time_stamp ";
                MDataTable tbCellAdjPara = new MDataTable("DTCellAdjParaData");
                AdoNetHelper.Instance.Fill(strSql, tbCellAdjPara);
                foreach (DataRow row in tbCellAdjPara.Rows)
                {
                    // The display names come from the related_sector and tgt_related_sector values
                    // and replace the copied oid values.
                    row["lc_name"] = SectorData.GetName(row["related_sector"].ToString());
                    row["tgt_lc_name"] = SectorData.GetName(row["tgt_related_sector"].ToString());
                }
                tbCellAdjPara = UIDS.DAL.Share.BaseData.TablesManager.TableFormat(tbCellAdjPara);
                tbCellAdjPara.SetupCaptions();
                return tbCellAdjPara;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message,ex);
                return null;
            }
        }

        /// <summary>
        /// Lists the distinct target sectors that neighbour the cell during the analysis period and
        /// stages them in a middle temp table. It then joins perf_sector_c_3 against that table and
        /// returns the CellCounterTrend counters for those neighbours over the period, ordered by
        /// oid and start_time. Any failure, including a missing vendor entry, logs a warning with
        /// the cell oid and returns null.
        /// </summary>
        public static MDataTable GetAdjSectorPerf(string cellOid, AlysTime alysTime)
        {
            // This is declared outside the try so the finally block can tell whether a temp table
            // exists to drop.
            string tempTabName =null;
            try
            {
                IList<CDMA.BLL.Objects.VendorTableInfo> vendors = CDMA.BLL.Objects.VendorTableInfo.GetVendorInfoList(cellOid);
                CDMA.BLL.Objects.VendorTableInfo vendor = vendors[0];
                string paraAdjTableName = vendor.ParaAdjTableName.Split(',')[0];

                string strSql = "select distinct tgt_related_sector from " + paraAdjTableName + " where serial_no=0 and related_sector='" + EscapeSql(cellOid) + "' and " + alysTime.GetTimeWhereWithoutHour("time_stamp", "time_stamp");
                DataTable tbList = AdoNetHelper.Instance.QueryDataTable(strSql);
                // Staging the ids lets the next statement join on t.tgt_related_sector instead of
                // listing every neighbour id in the SQL.
                tempTabName = AdoNetHelper.Instance.SaveMiddleTempTable(tbList, "tgt_related_sector");


                strSql = "select p.oid,'' as lc_name,p.start_time ";
                // Entries whose IsCounterField is false are skipped. Each counter's id is mapped
                // to its physical column name through GetPmName and aliased back to the id.
                foreach (CDMA.DAL.DataQuery.DataQueryColumn col in GetCfgData("CellCounterTrend"))
                    if (col.IsCounterField) strSql += ",p." + CDMA.Model.BaseData.PlatPmCounterDef.GetPmName(col.FieldName) + " as " + col.FieldName;
                strSql = strSql + " from perf_sector_c_3 p," + tempTabName + " t where p.oid=t.tgt_related_sector and " + alysTime.GetTimeWhere()+" order by p.oid,p.start_time ";
                MDataTable table = new MDataTable("DTCellAdjPerfData");
                AdoNetHelper.Instance.Fill(strSql, table);
                table.SetupCaptions();
                foreach (DataRow row in table.Rows)
                {
                    // lc_name starts as an empty string literal and gets the sector display name
                    // on each row.
                    row["lc_name"] = SectorData.GetName(row["oid"].ToString());
                }
                table.SetupCaptions();
                table=UIDS.DAL.Share.BaseData.TablesManager.TableFormat(table);
                AdoNetHelper.Instance.DeleteMiddleTempTable(tempTabName);
                return table;
            }
            catch
            {
                // The catch takes no exception object, so the log gives the cell oid but not the
                // cause.
                LogHandle.Warn("Did not found the adj para table for cell:" + cellOid);
                return null;
            }
            finally
            {
                // This runs after success and failure alike. A null or empty name means no temp
                // table was created.
                if (!string.IsNullOrEmpty(tempTabName))
                {
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tempTabName);
                }
            }
        }

        /// <summary>
        /// Lists the cell's neighbours, with serial_no=0, at exactly one time_stamp from the first
        /// vendor adjacency table. It fills lc_name and tgt_lc_name through SectorData.GetName
        /// using oid and tgt_oid. Returns null when vendor info is missing or the query fails. No
        /// formatting or captions are applied to the result.
        /// </summary>
        public static MDataTable GetAdjSectors(string cellOid, DateTime timeStamp)
        {
            try
            {
                IList<CDMA.BLL.Objects.VendorTableInfo> vendors = CDMA.BLL.Objects.VendorTableInfo.GetVendorInfoList(cellOid);
                if (vendors == null || vendors.Count == 0) return null;
                CDMA.BLL.Objects.VendorTableInfo vendor = vendors[0];

                string paraAdjTableName = vendor.ParaAdjTableName.Split(',')[0];
                // The name columns are selected as empty string literals so each row already has
                // writable columns for the loop below.
                string strSql = " select oid,related_sector,'' as lc_name,carr_freq,pn,tgt_oid,tgt_pn,tgt_carr_freq , '' as tgt_lc_name,related_bts from " + paraAdjTableName + " where serial_no=0 and related_sector='" + EscapeSql(cellOid) + "' and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(timeStamp) + "";
                MDataTable table2 = new MDataTable();
                AdoNetHelper.Instance.Fill(strSql, table2);
                foreach (DataRow dr in table2.Rows)
                {
                    dr["lc_name"] = SectorData.GetName(dr["oid"].ToString());
                    dr["tgt_lc_name"] = SectorData.GetName(dr["tgt_oid"].ToString());
                }
                return table2;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message,ex);
                return null;
            }
        }

        /// <summary>
        /// Reads call detail records for the cell in the one hour starting at timeStamp. The
        /// ObjectKey and ObjectName of SectorData.GetVendorVersion's result are read as the vendor
        /// and version ids. Both the raw table name and the select list come from CdlCfgAlysData
        /// entries under DtcdlrawInfo. A call matches when the cell is its initial or its last
        /// sector. Nothing is caught here, so failures reach the caller.
        /// </summary>
        public static MDataTable GetCdlData(string cellOid,DateTime timeStamp )
        {
            MDataTable retValue = new MDataTable();

            UIDS.Model.BaseObject cell = SectorData.GetVendorVersion(cellOid);
            
            int vendorId = Convert.ToInt32(cell.ObjectKey);
            int versionId = Convert.ToInt32(cell.ObjectName);
            IList<CDMA.Model.BaseData.CdlCfgAlysData> result_TableName =
                        CDMA.Model.BaseData.CdlCfgAlysData.GetCdlCfgAlysDataList("DtcdlrawInfo", vendorId, versionId, "", "TableName", "");

            // Only the first configuration entry is used; an empty list makes this index throw.
            string tableName = result_TableName[0].Content;
            IList<CDMA.Model.BaseData.CdlCfgAlysData> result_CountFields =
                        CDMA.Model.BaseData.CdlCfgAlysData.GetCdlCfgAlysDataList("DtcdlrawInfo", vendorId, versionId, "", "CountColName", "");
            // Content goes into the statement as written, so it must already be a column list
            // valid for that table.
            string fieldsName = result_CountFields[0].Content;

            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select ");
            strSql.Append(fieldsName);

            strSql.Append(" from ");
            strSql.Append(tableName);
            strSql.Append(" where ");
            strSql.Append("(init_sector_oid='" + EscapeSql(cellOid) + "' or last_sector_oid='" + EscapeSql(cellOid) + "') ");
            // The range is half-open. With timeStamp at 10:00, the bounds are >= 10:00 and <
            // 11:00, so a call starting at exactly 11:00 falls in the next hour.
            strSql.Append(" and (call_start_time >= " + AdoNetHelper.Instance.GetDateAndHourExpression(timeStamp) + " and call_start_time < " + AdoNetHelper.Instance.GetDateAndHourExpression(timeStamp.AddHours(1)) + ") ");

            AdoNetHelper.Instance.Fill(strSql.ToString(), retValue);

            IList<CDMA.BLL.UserAlys.CdlCounterDef> cols = CDMA.BLL.UserAlys.CdlCounterDef.GetListByVendorVersion(vendorId, versionId);
            // A caption is set when the lower-cased column name equals FieldName as stored. When
            // several definitions match, the last one sets the caption.
            foreach (DataColumn dc in retValue.Columns)
            {
                foreach (CDMA.BLL.UserAlys.CdlCounterDef def in cols)
                {
                    if (dc.ColumnName.ToLower() == def.FieldName)
                    {
                        dc.Caption = def.LocalName;
                    }
                }
            }
            retValue = UIDS.DAL.Share.BaseData.TablesManager.TableFormat(retValue);
            return retValue;

        }

        /// <summary>
        /// Returns the CellCounterTrend counters for one sector over the analysis period through
        /// PmQuery. It passes the column set from GetCfgData and a where clause on oid and the
        /// period. The result is formatted and captioned, or null after logging on failure. The
        /// named table created first is replaced by GetResult's table.
        /// </summary>
        public static MDataTable CellCounterTrend(string cellOid, AlysTime alysTime)
        {
            try
            {
                MDataTable tblRetValue = new MDataTable("DTCellCounterTrend");
                CDMA.DAL.DataQuery.Query query = new CDMA.DAL.DataQuery.PmQuery();
                tblRetValue = query.GetResult(GetCfgData("CellCounterTrend"), " oid='" + EscapeSql(cellOid) + "' and " + alysTime.GetTimeWhere());
                tblRetValue = UIDS.DAL.Share.BaseData.TablesManager.TableFormat(tblRetValue);
                tblRetValue.SetupCaptions();
                return tblRetValue;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }


        /// <summary>
        /// Averages configured BTS counters over the analysis period for the cell's own BTS and for
        /// the BTSs of its neighbour sectors, found by GetTgtAdjCells at alysTime.EndDate. The BTS
        /// ids are staged in a temp table and joined with perf_bts_c_3, grouped by BTS oid. Each
        /// configured field becomes round(avg(field),4) under its configured alias. A cell with no
        /// related BTS gets the empty DtSectorTrafficPoise table with no query.
        /// </summary>
        public static MDataTable SectorTrafficPoiseCheck(string secotrOid,  AlysTime alysTime,string strTableName,bool forReport)
        {
            // A null module name is rejected before any database work.
            if (strTableName == null) throw new ArgumentNullException("strTableName");

            string strlevelstr="";

            MDataTable table;

            table = new MDataTable("DtSectorTrafficPoise");

            MDataTable tgtAdjCell = GetTgtAdjCells(secotrOid, alysTime.EndDate);          

            CDMA.Model.CSector cell = CDMA.Model.CSector.GetById(secotrOid);
            string bts = cell.RelatedBts;
            List<string> lst = new List<string>();
            // The cell's own BTS is added first, so it stays in the list even when GetTgtAdjCells
            // returns null or no rows.
            if (bts.Length > 0)
            {
                lst.Add(bts);
                if (tgtAdjCell != null)
                foreach (DataRow row in tgtAdjCell.Rows)
                {
                    // Neighbours without a BTS are skipped, and repeated ids are kept once. For
                    // example, own BTS B1 with neighbours on B1, B1 and B2 gives the list B1, B2.
                    if (row["tgt_related_bts"] == DBNull.Value) continue;
                    bts = row["tgt_related_bts"].ToString();
                    if (!lst.Contains(bts))
                    {
                        lst.Add(bts);
                    }
                }

                // The keys (item_text) become source fields of a, and the values (item_value)
                // become column aliases; both go into the SQL unquoted.
                IDictionary<string, string> level = GetModcommonCfgData(strTableName, forReport);

                StringBuilder str = new StringBuilder();
                foreach (string s in level.Keys)
                {
                    str.Append(",round(avg(a." + s + "),4) as " + level[s] + "");
                }
                if (str.Length > 0)
                {

                    // Every appended piece starts with a comma. The first comma is removed and one
                    // is added back in front, so strlevelstr attaches to the fixed select list,
                    // and it stays empty when nothing is configured.
                    str = str.Remove(0, 1);
                    strlevelstr = "," + str;
                }
                string sql;

                string tabname = UIDS.DAL.Share.AdoNetHelper.Instance.SaveMiddleTempTable(lst.ToArray(), "oid");
                // a.oid is selected twice; the fill loop overwrites bts_lc_name on each row with
                // the display name.
                sql = " select a.oid bts_oid,a.oid bts_lc_name "+ strlevelstr + " from perf_bts_c_3  a ," + tabname + "  c "+
                              " where a.oid = c.oid and " + alysTime.GetTimeWhere() + "  group by a.oid   ";
                try
                {
                    UIDS.DAL.Share.AdoNetHelper.Instance.Fill(sql, table);
                    foreach (DataRow row in table.Rows)
                    {
                        row["bts_lc_name"] = BaseData.SectorData.GetName(row["bts_oid"].ToString());
                    }
                    table.SetupCaptions(); 
                    table = UIDS.DAL.Share.BaseData.TablesManager.TableFormat(table);
                    table.SetupCaptions();
                }
                catch(Exception e)
                {
                    // A failed fill or format is logged at Info level, and the table is still
                    // returned, possibly empty or unformatted.
                    LogHandle.Info(e.ToString());
                }
                // The temp table is dropped after the try/catch, so it is removed whether or not
                // the query succeeded.
                UIDS.DAL.Share.AdoNetHelper.Instance.DeleteMiddleTempTable(tabname);
                LogHandle.Info(sql);
            }
            return table;
        }

        /// <summary>
        /// Does the same BTS averaging as the other overload, but chooses the BTS set by distance.
        /// It takes every BTS in the cell's city whose position lies within area of the cell's
        /// position, using BasicOperatorHelper.GetDistance rounded to 4 places. Rows whose oid
        /// equals the sector oid are skipped. If the sector or the city's BTS list is not found, it
        /// returns the empty DtSectorTrafficPoise table.
        /// </summary>
        public static MDataTable SectorTrafficPoiseCheck(string secotrOid,AlysTime alysTime, double area, string strTableName, bool forReport)
        {
            MDataTable table = new MDataTable("DtSectorTrafficPoise");
            string strlevelstr="";

            //取出当前小区信息
            MDataTable tb = SectorData.FindSector(secotrOid);
            if (tb == null)
            {
                return table;
            }

            //找出此小区下的其他小区 并计算出距离
            UIDS.Model.Share.City city = new UIDS.Model.Share.City("",int.Parse(tb.Rows[0]["city_id"].ToString()));
            MDataTable  tgtTable = BtsData.FindBtses(city);
            if (tgtTable == null)
            {
                return table;
            }
            List<string> lst = new List<string>();
            // A blank coordinate counts as 0. The cell is used as a centre when either value is
            // positive, so longitude 116.4 with a blank latitude gives the centre (116.4, 0).
            double long1 = ToString(tb.Rows[0]["longitude"]) == "" ? 0 : double.Parse(ToString(tb.Rows[0]["longitude"]));
            double lat1 = ToString(tb.Rows[0]["latitude"]) == "" ? 0 : double.Parse(ToString(tb.Rows[0]["latitude"]));
            if (long1 > 0 || lat1 > 0)
            {
                foreach (DataRow row in tgtTable.Rows)
                {
                    string oid = row["oid"].ToString();
                    if (oid != secotrOid)
                    {
                        double long2 = ToString(row["longitude"]) == "" ? 0 : double.Parse(ToString(row["longitude"]));
                        double lat2 = ToString(row["latitude"]) == "" ? 0 : double.Parse(ToString(row["latitude"]));
                        // Unlike the centre, a candidate needs both coordinates positive, so a BTS
                        // with a blank latitude is never counted as in range.
                        if (long2 > 0 && lat2 > 0)
                        {

                            double dis = Math.Round(BasicOperatorHelper.GetDistance(long1, lat1, long2, lat2), 4);
                            // The distance is rounded before the <= test, so a BTS whose rounded
                            // distance equals area is included.
                            if (dis <= area)
                            {
                                if (!lst.Contains(row["oid"].ToString()))
                                {
                                    lst.Add(row["oid"].ToString());
                                }
                            }
                           
                        }
                    }
                }
            }
            // The configured fields are read even when the BTS list is empty.
            IDictionary<string, string> level = GetModcommonCfgData(strTableName,forReport);

            StringBuilder str = new StringBuilder();
            foreach (string s in level.Keys)
            {
                str.Append(",round(avg(a." + s + "),4) as " + level[s] + "");
            }
            if (str.Length > 0)
            {

                str = str.Remove(0, 1);
                strlevelstr = "," + str;

            }
            string strTabName = UIDS.DAL.Share.AdoNetHelper.Instance.SaveMiddleTempTable(lst.ToArray(), "oid");
            string strSql = " select a.oid bts_oid,a.oid bts_lc_name  " + strlevelstr + " from perf_bts_c_3  a ," + strTabName + "  c " +
                          " where a.oid = c.oid and " + alysTime.GetTimeWhere() + "group by a.oid  ";
            try
            {
                UIDS.DAL.Share.AdoNetHelper.Instance.Fill(strSql, table);
                foreach (DataRow row in table.Rows)
                {
                    row["bts_lc_name"] = BaseData.SectorData.GetName(row["bts_oid"].ToString());
                }
                table.SetupCaptions();
                table = UIDS.DAL.Share.BaseData.TablesManager.TableFormat(table);
                table.SetupCaptions();
            }
            catch (Exception e)
            {
                LogHandle.Info(e.ToString());
            }
            // The temp table is dropped after the try/catch, so it goes whether the query
            // succeeded or not.
            UIDS.DAL.Share.AdoNetHelper.Instance.DeleteMiddleTempTable(strTabName);
            LogHandle.Info(strSql);
            return table;
        }

        /// <summary>
        /// Returns the sector's rows from perf_sector_c_3 over the analysis period. Two fixed
        /// counters and the configured fields are selected without aggregation. A column holding
        /// the difference between the two fixed counters is then added to each row. The fill is
        /// outside the try, so a query failure reaches the caller; only formatting errors are
        /// logged.
        /// </summary>
        public static MDataTable SectorWalshBlockCheck(string sectorOid, AlysTime alysTime, string strTableName, bool forReport)
        {
            
            string strlevelstr = "";
            MDataTable table;

            table = new MDataTable("DtSectorWalshBlock");
            IDictionary<string, string> level = GetModcommonCfgData(strTableName, forReport);

            StringBuilder str = new StringBuilder();
            foreach (string s in level.Keys)
            {
                str.Append(","+ s + " as " + level[s] + "" );
            }
            if (str.Length > 0)
            {

                str = str.Remove(0, 1);
                strlevelstr="," + str;
                
            }

            string strSql = " select oid,oid lc_name,start_time, f0111 as MC0060400000111,f0108 as MC0060400000108 " + strlevelstr + "  " +
                            "from perf_sector_c_3 where oid ='" + EscapeSql(sectorOid) + "'and " + alysTime.GetTimeWhere() + " order by oid,start_time ";
            UIDS.DAL.Share.AdoNetHelper.Instance.Fill(strSql, table);
            // Columns.Add with only a name creates a string column, so the computed difference is
            // stored as text.
            table.Columns.Add("WC导致拥塞次数");
            foreach (DataRow row in table.Rows)
            {
                // The difference is taken only when both counters are present; otherwise it is set
                // to 0. For example, 12.5 in MC0060400000108 and 10 in MC0060400000111 give 2.5.
                if (row["MC0060400000108"] != DBNull.Value && row["MC0060400000111"] != DBNull.Value)
                {
                    // Both values pass through ToString and double.Parse, so parsing follows the
                    // current culture.
                    row["WC导致拥塞次数"] = Math.Round((double.Parse(row["MC0060400000108"].ToString()) - double.Parse(row["MC0060400000111"].ToString())),4);
                }
                else
                {
                    row["WC导致拥塞次数"] = "0";
                }
            }
            try
            {
                table.SetupCaptions();
                table = UIDS.DAL.Share.BaseData.TablesManager.TableFormat(table);
                table.SetupCaptions();
            }
            catch (Exception e)
            {
                LogHandle.Info(e.ToString());
            }
            LogHandle.Info(strSql);
            return table;
        }

        /// <summary>
        /// Gathers alarms over the analysis period from AlarmInfo for the sector and for its
        /// related BTS. For screen use, the BTS alarms are merged into the sector table. For
        /// reports, only the sector alarms are grouped, with an occurrence count, and fixed
        /// captions are set. If the sector is not found, the sector alarm table is returned as
        /// queried, without grouping or formatting.
        /// </summary>
        public static MDataTable CellSectorInfo(string sectorOid, AlysTime alysTime, bool forReports)
        {
            
            UIDS.CDMA.BLL.Utils.IAlarmInfo almInfo = UIDS.CDMA.BLL.Utils.AlarmInfo.Create();

            MDataTable almSectorTable = almInfo.QueryAlarm(sectorOid, alysTime, 0);

            CDMA.Model.CSector cell = CDMA.Model.CSector.GetById(sectorOid);
            if (cell == null) return almSectorTable;
            string bts = cell.RelatedBts;

            MDataTable almBtsTable = almInfo.QueryAlarm(bts, alysTime, 0);
            if (!forReports)
            {
                almSectorTable.Merge(almBtsTable);
            }
            else
            {
                
                // The sector alarms are grouped by object name, severity, original alarm number,
                // vendor and original severity, with orig_severity counted per group.
                almSectorTable = almSectorTable.SelectGroupByInto("", " count(orig_severity),orig_severity,obj_cnname ,severity ,orig_almnum ,vendor", "", " obj_cnname,severity,orig_almnum,vendor,orig_severity");//增加原始告警级别
                almSectorTable.Columns["orig_severity"].Caption = ("原始告警级别");
                almSectorTable.Columns["obj_cnname"].Caption = ("对象中文名");
                almSectorTable.Columns["severity"].Caption = ("告警级别");
                almSectorTable.Columns["orig_almnum"].Caption = ("对象标识");
                almSectorTable.Columns["vendor"].Caption = ("设备厂家");
                almSectorTable.Columns["countoforig_severity"].Caption = ("出现次数");
            }
            almSectorTable = UIDS.DAL.Share.BaseData.TablesManager.TableFormat(almSectorTable);
            return almSectorTable;
           

        }
        /// <summary>
        /// Returns the related BTS's rows from perf_bts_c_3 over the analysis period, with the
        /// configured fields selected without aggregation and ordered by start_time. The BTS id is
        /// trimmed before quoting. A cell without a related BTS gives the empty DtSectorTchBlock
        /// table. Query failures are logged and the table is returned in whatever state the fill
        /// left it.
        /// </summary>
        public static MDataTable SectorTchBlockCheck(string secotrOid, AlysTime alysTime, string strTableName, bool forReport)
        {

            string strlevelstr = "";
            MDataTable table;

            table = new MDataTable("DtSectorTchBlock");
            CDMA.Model.CSector cell = CDMA.Model.CSector.GetById(secotrOid);
            string bts = cell.RelatedBts;
            if (bts.Length > 0)
            {
                IDictionary<string, string> level = GetModcommonCfgData(strTableName, forReport);
                StringBuilder str = new StringBuilder();
                foreach (string s in level.Keys)
                {
                    str.Append("," + s + " as " + level[s] + "");
                }
                if (str.Length > 0)
                {
                    str = str.Remove(0, 1);
                    strlevelstr = "," + str;
                }

                string strSql = " select oid bts_oid,oid bts_lc_name,start_time  " + strlevelstr + " from perf_bts_c_3   where oid ='" + EscapeSql(bts.Trim()) + "' and " + alysTime.GetTimeWhere() + " order by oid,start_time";
                try
                {
                    UIDS.DAL.Share.AdoNetHelper.Instance.Fill(strSql, table);
                    table.SetupCaptions();
                    table = UIDS.DAL.Share.BaseData.TablesManager.TableFormat(table);
                    table.SetupCaptions();
                }
                catch (Exception e)
                {
                    LogHandle.Info(e.ToString());
                }
                LogHandle.Info(strSql);
            }
            return table;
        }

        /// <summary>
        /// 根据表名得到配置表的性能指标
        /// </summary>
        private static IDictionary<string, string> GetModcommonCfgData(string modname,bool report)
        {
            // Reads the rows of one module in order_id order and maps item_text to item_value.
            // When an item_text repeats, the first row is kept. With report set, only rows whose
            // s_comment contains the fixed marker text are used.
            StringBuilder strSql = new StringBuilder();
            IDictionary<string, string> dic = new Dictionary<string, string>();
            MDataTable table = new MDataTable();

            strSql.Append(" select * from mod_common_cfgdata");
            strSql.Append(" where mod_name = ");
            strSql.Append("'"+EscapeSql(modname)+"'");
            if (report)
            {
                strSql.Append(" and s_comment like'%报告%' ");
            }
            strSql.Append(" order by order_id");

            UIDS.DAL.Share.AdoNetHelper.Instance.Fill(strSql.ToString(), table);
            foreach (DataRow row in table.Rows)
            {
                if (!dic.ContainsKey(row["item_text"].ToString()))
                {
                    dic.Add(row["item_text"].ToString(), row["item_value"].ToString());
                }
            }
            return dic;
        }

        /// <summary>
        /// Builds the column set for a performance query. It starts with five fixed columns (oid,
        /// start_time and the MSC, BSC and BTS links). It then adds one counter column per valid
        /// configuration row of the module whose ItemValue matches a PlatPmCounterDef; rows without
        /// a match are skipped. The counter id is passed as both the first and the second argument
        /// of each counter column.
        /// </summary>
        private static CDMA.DAL.DataQuery.DataQueryColumn[] GetCfgData(string modName)
        {
            List<CDMA.DAL.DataQuery.DataQueryColumn> columns = new List<CDMA.DAL.DataQuery.DataQueryColumn>();
            IList<UIDS.BLL.Share.Utils.ModCommCfgData> list = UIDS.BLL.Share.Utils.ModCommCfgData.Find("ModName", modName, "IsValid", 1);

            columns.Add(new CDMA.DAL.DataQuery.DataQueryColumn("oid", "OID", false));
            columns.Add(new CDMA.DAL.DataQuery.DataQueryColumn("start_time", "start_time", false));
            columns.Add(new CDMA.DAL.DataQuery.DataQueryColumn("related_msc", "所属MSC", false));
            columns.Add(new CDMA.DAL.DataQuery.DataQueryColumn("related_bsc", "所属BSC", false));
            columns.Add(new CDMA.DAL.DataQuery.DataQueryColumn("related_bts", "所属BTS", false));
            foreach (UIDS.BLL.Share.Utils.ModCommCfgData cfg in list)
            {
                CDMA.Model.BaseData.PlatPmCounterDef def = 
                CDMA.Model.BaseData.PlatPmCounterDef.GetById(cfg.ItemValue);
                if (def == null) continue;
                CDMA.DAL.DataQuery.DataQueryColumn col = new CDMA.DAL.DataQuery.DataQueryColumn(def.CounterId, def.CounterId, true);
                columns.Add(col);
            }
            return columns.ToArray();
        }

        /// <summary>
        /// Creates the base columns that each parameter group table starts from. The table is named
        /// DTCellPara like the source table, and GetSectorPara renames each copy after its group.
        /// </summary>
        private static MDataTable GetCellTable()
        {
            MDataTable retValue = new MDataTable("DTCellPara");
            retValue.Columns.Add("oid", typeof(string));
            retValue.Columns.Add("time_stamp", typeof(DateTime));
            retValue.Columns.Add("city_id", typeof(string));
            retValue.Columns.Add("district_id", typeof(string));
            retValue.Columns.Add("related_msc", typeof(string));
            retValue.Columns.Add("related_bts",typeof(string));
            retValue.SetupCaptions();
            return retValue;
        }

        /// <summary>
        /// Returns only the tgt_related_bts column of the cell's neighbour rows (serial_no=0) at
        /// exactly one time_stamp, from the first vendor adjacency table. Duplicates and nulls are
        /// kept for the caller to filter. Returns null when vendor info is missing or the query
        /// fails.
        /// </summary>
        public static MDataTable GetTgtAdjCells(string cellOid, DateTime timeStamp)
        {
            try
            {
                IList<CDMA.BLL.Objects.VendorTableInfo> vendors = CDMA.BLL.Objects.VendorTableInfo.GetVendorInfoList(cellOid);
                if (vendors == null || vendors.Count == 0) return null;
                CDMA.BLL.Objects.VendorTableInfo vendor = vendors[0];

                string paraAdjTableName = vendor.ParaAdjTableName.Split(',')[0];
                string strSql = " select  tgt_related_bts from " + paraAdjTableName + " where serial_no=0 and related_sector='" + EscapeSql(cellOid) + "' and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(timeStamp) + "";
                MDataTable table2 = new MDataTable();
                AdoNetHelper.Instance.Fill(strSql, table2);
                return table2;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message,ex);
                return null;
            }

        }

        /// <summary>
        /// DBNull.Value gives an empty string here, which the coordinate checks treat as 0; a null
        /// argument throws.
        /// </summary>
        private static string ToString(object obj)
        {
            return obj.ToString();
        }

        /// <summary>
        /// Doubles every single quote for use inside a quoted SQL literal, so ab'c becomes ab''c.
        /// Null stays null, and string concatenation then turns it into an empty literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
