/*
 * Compares neighbour-relation rows from vendor parameter tables between two dates and returns the
 * differences as tables. GetParaData runs one query per vendor table for both dates. It files each
 * result under a key of the form "vendorId,versionId@keyFields#timeField". GetAdjChangeResult
 * reads that key back, splits each table's rows by date and builds four tables from them:
 * neighbour counts per sector, added, deleted and modified neighbours, a full neighbour list, and
 * per-field change details. GetAdjChangeTrack lists one neighbour pair's values for one field over
 * a time range, and GetCompAdjPara lists the parameters that can be compared.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using RNOP.UIDS.Model;
using System.Data;
using RNOP.UIDS.CDMA.DAL;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.Framework.Attributes;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.DAL.ParaMgr;
using System.Collections;

namespace RNOP.UIDS.CDMA.BLL.ParaMgr
{
    /// <summary>
    /// Obsolete with its error flag set to true turns any compile-time reference to this class into
    /// a build error, not just a warning.
    /// </summary>
    [ServiceImplementation]
 	[Obsolete("本类的相关功能已经废弃，不能再使用，Alex Chen", true)]
   public class AdjChangeAlys : IAdjChangeAlys
    {

       /// <summary>
       /// 获取对比参数
       /// </summary>
       /// <param name="vendorID"></param>
       /// <param name="versionID"></param>
       /// <returns></returns>
        public List<BaseObject> GetCompAdjPara(int vendorID, int versionID)
        {
            // Any exception from the data layer is logged and swallowed, so a failure returns only
            // the pairs added before it, possibly an empty list; each pair is built from para_name
            // then field_name.
            List<BaseObject> list = new List<BaseObject>();
            try
            {
                DataTable dt = AdjChangeAlysData.GetCompAdjPara(vendorID, versionID);
                foreach (DataRow dr in dt.Rows)
                {
                    list.Add(new BaseObject(dr["para_name"].ToString(), dr["field_name"].ToString()));
                }
            }
            catch (Exception e)
            {
                LogHandle.Error("RNOP.UIDS.BLL.GSM.ParaMgr[GetCompAdjPara]:", e);
            }
            return list;
        }

        /// <summary>
        /// 根据凭条条件获取对比日期与基准日期邻区变化对比结果
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="alysDate"></param>
        /// <param name="compDate"></param>
        /// <returns></returns>
        public DataSet GetAdjChangeResult(ObjFilter objFilter, DateTime alysDate, DateTime compDate)
        {
            // A null paraName turns off the per-field comparison in SetDTAdjChangeResult, so only
            // added and deleted neighbours are reported and DTAdjChangeDetail stays empty.
            return GetAdjChangeResult(objFilter, null, alysDate, compDate);
        }

        /// <summary>
        /// 获取对比日期与基准日期指定详细参数数据变化，对比结果
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="paraName"></param>
        /// <param name="alysDate"></param>
        /// <param name="compDate"></param>
        /// <returns></returns>
        public DataSet GetAdjChangeResult(ObjFilter objFilter, string[] paraName, DateTime alysDate, DateTime compDate)
        {
            // Start time kept only for the total-duration debug log at the end.
            DateTime dt = DateTime.Now;
            DataSet ds = new DataSet();
            // Each of the four result tables is created once here, and every vendor entry's
            // partial results are merged or appended into it, so the returned DataSet spans all
            // vendors.
            MDataTable dtAdjStatNum = CreateColumns("DTAdjStatNum");
            MDataTable dtAdjChangeResult = CreateColumns("DTAdjChangeResult");
            MDataTable dtAdjDetail = CreateColumns("DTAdjDetail");
            MDataTable dtAdjChangeDetail = CreateColumns("DTAdjChangeDetail");
            // The dictionary holds one entry per vendor table whose query returned a table; an
            // empty dictionary means there is nothing to compare, which is raised as a prompt
            // naming both dates.
            Dictionary<string, MDataTable> dtParaList = GetParaData(objFilter, alysDate, compDate, paraName);
            if (dtParaList == null || dtParaList.Count == 0)
            {
                throw new UIDSPromptException(alysDate.Date.ToString("yyyy-MM-dd") + "和" + compDate.Date.ToString("yyyy-MM-dd") + "没有数据");
            }
            //记录基准日期和对比日期没有数据的厂家数(一个厂家可能涉及多个工参表，每个工程参数表出一个错误消息)
            int alysNullCount = 0;
            int compNullCount = 0;
            // Counts entries with no rows at all; it is checked before rows are split by date, so
            // an entry adds to at most one of the three counters.
            int compFirstAlyslNullCount = 0;
            foreach (KeyValuePair<string, MDataTable> key in dtParaList)
            {
                MDataTable dtAdj = key.Value;
                if (dtAdj == null || dtAdj.Rows.Count == 0)
                {
                    compFirstAlyslNullCount++;
                    continue;
                }
                // The key is parsed back into its parts. For "3,2@oid,adj_no#time_stamp", '@' is
                // at 3 and '#' at 14, so Substring(4, 10) gives "oid,adj_no", which splits into
                // the key columns, and compField becomes "time_stamp"; key or field names
                // containing '@' or '#' would break this parsing.
                string[] compKeys = key.Key.Substring(key.Key.IndexOf("@") + 1, key.Key.IndexOf("#") - key.Key.IndexOf("@") - 1).Split(',');
                string compField = key.Key.Substring(key.Key.IndexOf("#") + 1);
                // The date is written in its default string form inside the filter, and the row
                // filter converts it to the column type, so only rows whose time value equals the
                // full date-time exactly are selected.
                DataRow[] drAlysDate = dtAdj.Select(" " + compField + "='" + alysDate + "'");
                DataRow[] drCompDate = dtAdj.Select(" " + compField + "='" + compDate + "'");

                // An entry lacking rows for either date is skipped whole, so none of its rows
                // reach any of the four result tables.
                if (drAlysDate == null || drAlysDate.Length == 0)
                {
                    alysNullCount++;
                    continue;
                }
                if (drCompDate == null || drCompDate.Length == 0)
                {
                    compNullCount++;
                    continue;
                }
                // Per-sector neighbour counts for the two dates, built from a grouped copy of this
                // entry's rows.
                MDataTable tempDTAdjStatNum = SetDTAdjStatNum(dtAdj, alysDate, compDate, compKeys, compField);
                if (tempDTAdjStatNum != null)
                {
                    dtAdjStatNum.Merge(tempDTAdjStatNum);
                }
                dtAdjStatNum.SetupCaptions();
                // The change-detail table is passed in and filled directly, while the
                // change-result rows come back as a separate table to be merged.
                MDataTable tempDTAdjChangeResult = SetDTAdjChangeResult(dtAdj, dtAdjChangeDetail, alysDate, compDate, paraName, compKeys, compField);
                if (tempDTAdjChangeResult != null)
                {
                    dtAdjChangeResult.Merge(tempDTAdjChangeResult);
                }
                dtAdjChangeResult.SetupCaptions();
                dtAdjChangeDetail.SetupCaptions();
                // The detail table gets every row of both dates from this entry.
                MDataTable tempDTAdjDetail = SetDTAdjDetail(dtAdj, compField);
                if (tempDTAdjDetail != null)
                {
                    dtAdjDetail.Merge(tempDTAdjDetail);
                }
                dtAdjDetail.SetupCaptions();
                // Walks all stat rows gathered so far, including earlier entries, but checks only
                // this entry's change results by oid. A row marked "是" (yes) is never reset, and a
                // row marked "否" (no) can still turn into "是" through a later entry.
                for (int i = 0; i < dtAdjStatNum.Rows.Count; i++)
                {
                    string oid = dtAdjStatNum.Rows[i]["oid"].ToString();
                    DataRow[] drs = tempDTAdjChangeResult.Select(" oid ='" + oid + "'");
                    if (drs != null && drs.Length > 0)
                    {
                        dtAdjStatNum.Rows[i]["isChange"] = "是";
                    }
                    else if (dtAdjStatNum.Rows[i]["isChange"] == System.DBNull.Value)
                    {
                        dtAdjStatNum.Rows[i]["isChange"] = "否";
                    }
                }

            }
            // Each error is raised only when every entry failed the same way; a mix, such as one
            // entry with no alysDate rows and another with no compDate rows, raises nothing and
            // can return empty tables.
            if (compFirstAlyslNullCount > 0 && compFirstAlyslNullCount == dtParaList.Count)
            {
                throw new UIDSPromptException(alysDate.Date.ToString("yyyy-MM-dd") + "和" + compDate.Date.ToString("yyyy-MM-dd") + "没有数据");
            }
            if (alysNullCount > 0 && alysNullCount == dtParaList.Count)
            {
                throw new UIDSPromptException(alysDate.Date.ToString("yyyy-MM-dd") + "没有数据");
            }
            if (compNullCount > 0 && compNullCount == dtParaList.Count)
            {
                throw new UIDSPromptException(compDate.Date.ToString("yyyy-MM-dd") + "没有数据");
            }
            // Tables are added in this fixed order, so ds.Tables positions 0 to 3 are stats,
            // change results, detail list and change details.
            ds.Tables.Add(dtAdjStatNum);
            ds.Tables.Add(dtAdjChangeResult);
            ds.Tables.Add(dtAdjDetail);
            ds.Tables.Add(dtAdjChangeDetail);
            LogHandle.Debug("方法共用时：" + (DateTime.Now - dt));
            return ds;
        }

        /// <summary>
        /// 取得指定邻区数据基准日期和对比日期的变化情况
        /// </summary>
        /// <param name="cellOid"></param>
        /// <param name="tgtCellOid"></param>
        /// <param name="fieldName"></param>
        /// <param name="timeFilter"></param>
        /// <returns></returns>
        public MDataTable GetAdjChangeTrack(string cellOid, string tgtCellOid, string fieldName, TimeFilter timeFilter)
        {
            // Result rows use the DTAdjChangeTrack schema from CreateColumns.
            MDataTable dt = CreateColumns("DTAdjChangeTrack");
            ObjFilter objFilter = new ObjFilter();
            objFilter.CellOid = new string[] { cellOid };
            IList<VendorTableInfo> list = new List<VendorTableInfo>();
            // The list from new List is replaced right away; a null vendor list returns null, not
            // an empty table.
            list = VendorTableInfo.GetVendorInfoList(objFilter);
            if (list == null) return null;
            // Single quotes are doubled so the values can sit inside quoted SQL literals; a null
            // id becomes an empty string.
            string safeCellOid = (cellOid ?? "").Replace("'", "''");
            string safeTgtCellOid = (tgtCellOid ?? "").Replace("'", "''");
            for (int j = 0; j < list.Count; j++)
            {
                // Both bounds come from GetDateExpression and are placed unquoted into the clause;
                // the range includes both ends.
                string beginTime = AdoNetHelper.Instance.GetDateExpression(timeFilter.startTime);
                string endTime = AdoNetHelper.Instance.GetDateExpression(timeFilter.endTime);
                // Here compField holds a whole where clause, not a column name as it does
                // elsewhere in this class.
                string compField = " where related_sector='" + safeCellOid + "' and  tgt_related_sector='" + safeTgtCellOid + "' and (time_stamp>=" + beginTime + "and time_stamp<=" + endTime + " )";
                // Only the first name in the comma-separated ParaAdjTableName is queried, and
                // fieldName is handed through as the column to fetch.
                DataTable dtTemp = AdjChangeAlysData.GetParaAdjC(list[j].ParaAdjTableName.Split(',')[0],fieldName,compField);
                if (dtTemp == null) continue;
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["adjNo"] = dtTemp.Rows[i]["adj_no"];
                    dr["oid"] = dtTemp.Rows[i]["oid"];
                    dr["sectorOid"] = dtTemp.Rows[i]["related_sector"];
                    // Sector names are looked up for each row, once for the source sector and once
                    // for the target.
                    dr["lcName"] = SectorData.GetName(dr["sectorOid"].ToString()).ToString();
                    dr["tgtOid"] = dtTemp.Rows[i]["tgt_oid"];
                    dr["tgtSectorOid"] = dtTemp.Rows[i]["tgt_related_sector"];
                    dr["tgtLcName"] = SectorData.GetName(dr["tgtSectorOid"].ToString()).ToString();
                    dr["timeStamp"] = dtTemp.Rows[i]["time_stamp"];
                    // The value is read from the column named by fieldName, so the query result
                    // must contain that column.
                    dr["paraValue"] = dtTemp.Rows[i][fieldName];
                    dt.Rows.Add(dr);
                } 
            }
            return dt;
        }

        #region private method
        /// <summary>
        /// Returns an empty table with a fixed schema for one of five names; any other name gives a
        /// table with no columns and no table name. Columns added without a type, as in
        /// DTAdjChangeTrack, default to string.
        /// </summary>
        private static MDataTable CreateColumns(string parameter)
        {
            MDataTable dt = new MDataTable();
            switch (parameter)
            {
                case "DTAdjStatNum":
                    dt.TableName = "DTAdjStatNum";
                    dt.Columns.Add("oid", typeof(string));
                    dt.Columns.Add("sectorOid", typeof(string));
                    dt.Columns.Add("lcName", typeof(string));
                    dt.Columns.Add("pn", typeof(string));
                    dt.Columns.Add("relatedBsc", typeof(string));
                    // compDateAdjNum is filled from the alysDate count and refDateAdjNum from the
                    // compDate count, as traced in the static SetDTAdjStatNum overload.
                    dt.Columns.Add("compDateAdjNum", typeof(int));
                    dt.Columns.Add("refDateAdjNum", typeof(int));
                    dt.Columns.Add("isChange", typeof(string));
                    dt.SetupCaptions();
                    break;
                case "DTAdjChangeResult":
                    dt.TableName = "DTAdjChangeResult";
                    dt.Columns.Add("oid", typeof(string));
                    dt.Columns.Add("sectorOid", typeof(string));
                    dt.Columns.Add("adjNo", typeof(int));
                    dt.Columns.Add("tgtOid", typeof(string));
                    dt.Columns.Add("tgtSectorOid", typeof(string));
                    dt.Columns.Add("tgtLcName", typeof(string));
                    dt.Columns.Add("tgtPn", typeof(string));
                    dt.Columns.Add("tgtRelatedBsc", typeof(string));
                    dt.Columns.Add("chgType", typeof(string));
                    dt.SetupCaptions();
                    break;
                case "DTAdjDetail":
                    dt.TableName = "DTAdjDetail";
                    dt.Columns.Add("oid", typeof(string));
                    dt.Columns.Add("sectorOid", typeof(string));
                    dt.Columns.Add("timeStamp", typeof(DateTime));
                    dt.Columns.Add("adjNo", typeof(int));
                    dt.Columns.Add("tgtOid", typeof(string));
                    dt.Columns.Add("tgtSectorOid", typeof(string));
                    dt.Columns.Add("tgtLcName", typeof(string));
                    dt.Columns.Add("tgtPn", typeof(string));
                    dt.Columns.Add("tgtRelatedBsc", typeof(string));
                    dt.SetupCaptions();
                    break;
                case "DTAdjChangeDetail":
                    dt.TableName = "DTAdjChangeDetail";
                    dt.Columns.Add("oid", typeof(string));
                    dt.Columns.Add("sectorOid", typeof(string));
                    dt.Columns.Add("lcName", typeof(string));
                    dt.Columns.Add("adjNo", typeof(int));
                    dt.Columns.Add("tgtOid", typeof(string));
                    dt.Columns.Add("tgtSectorOid", typeof(string));
                    dt.Columns.Add("tgtLcName", typeof(string));
                    dt.Columns.Add("paraName", typeof(string));
                    dt.Columns.Add("fieldName", typeof(string));
                    dt.Columns.Add("chgInfo", typeof(string));
                    dt.SetupCaptions();
                    break;
                case "DTAdjChangeTrack":
                    dt.TableName = "DTAdjChangeTrack";
                    dt.Columns.Add("oid");
                    dt.Columns.Add("sectorOid", typeof(string));
                    dt.Columns.Add("lcName");
                    dt.Columns.Add("adjNo", typeof(int));
                    dt.Columns.Add("tgtOid");
                    dt.Columns.Add("tgtSectorOid", typeof(string));
                    dt.Columns.Add("tgtLcName");
                    dt.Columns.Add("timeStamp", typeof(DateTime));
                    dt.Columns.Add("paraValue");
                    dt.SetupCaptions();
                    break;
                default:
                    break;
            }
            return dt;
        }
        private MDataTable SetDTAdjStatNum(MDataTable mdt, DateTime alysDate, DateTime compDate, string[] compKeys, string timeField)
        {
            MDataTable returnTable = new MDataTable();
            // The rows are grouped by sector and time field. The grouped table must have a
            // countofrelated_sector column, because both dates' counts are read from it below.
            mdt = mdt.SelectGroupByInto("", " count(related_sector),oid,adj_no,related_sector," + timeField + ",related_bsc,s1lc_name,s1pn", "", " related_sector," + timeField);
            DataRow[] drAlysDate = mdt.Select(" " + timeField + "='" + alysDate + "'");
            DataRow[] drCompDate = mdt.Select(" " + timeField + "='" + compDate + "'");
            Dictionary<string, object> alysDateDictionary = new Dictionary<string, object>();
            Dictionary<string, object> compDateDictionary = new Dictionary<string, object>();
            // The date with more grouped rows is iterated, and the other is loaded into a
            // dictionary keyed by its key values, each prefixed with "_". With 120 alysDate rows
            // and 100 compDate rows, the compDate rows fill the dictionary and the alysDate rows
            // go through with flag 1. Sectors found only on the smaller date get no stat row.
            if (drAlysDate.Length >= drCompDate.Length)
            {
                foreach (DataRow dr in drCompDate)
                {
                    string temp = "";
                    foreach (string key in compKeys)
                    {
                        // In this branch, key columns missing from the grouped table are left out
                        // of the key; a duplicate key makes Dictionary.Add throw.
                        if (dr.Table.Columns.Contains(key))
                            temp = temp + "_" + dr[key].ToString();
                    }
                    compDateDictionary.Add(temp, dr["countofrelated_sector"]);
                }
                // Flag 1 tells the overload that the iterated rows belong to alysDate.
                returnTable = SetDTAdjStatNum(drAlysDate, compDateDictionary, 1, compKeys);
            }
            else
            {
                foreach (DataRow dr in drAlysDate)
                {
                    string temp = "";
                    foreach (string key in compKeys)
                    {
                        temp = temp + "_" + dr[key].ToString();
                    }
                    alysDateDictionary.Add(temp, dr["countofrelated_sector"]);
                }
                // Flag 0 tells the overload that the iterated rows belong to compDate.
                returnTable = SetDTAdjStatNum(drCompDate, alysDateDictionary, 0, compKeys);
            }
            return returnTable;
        }

        /// <summary>
        /// With flag 1 the iterated count goes to compDateAdjNum and the dictionary value to
        /// refDateAdjNum; flag 0 swaps them. Either way, compDateAdjNum ends up with the alysDate
        /// count. A key with no dictionary match leaves the other column DBNull.
        /// </summary>
        private static MDataTable SetDTAdjStatNum(DataRow[] drs, Dictionary<string, object> dictionary, int flag, string[] compKeys)
        {
            MDataTable dtAdjStatNum = CreateColumns("DTAdjStatNum");
            // The empty catch means any exception stops the loop and returns only the rows added
            // before it.
            try
            {
                DateTime saveDt = DateTime.Now;

                DateTime sectorDt = DateTime.Now;
                TimeSpan sectorTs = new TimeSpan();
                DateTime statDt = DateTime.Now;
                TimeSpan statTs = new TimeSpan();
                foreach (DataRow dr in drs)
                {
                    // Rows without a source sector get no stat row.
                    if (dr["related_sector"] == System.DBNull.Value) continue;
                    sectorDt = DateTime.Now;
                    DataRow drNew = dtAdjStatNum.NewRow();
                    drNew["lcName"] = dr["s1lc_name"];
                    drNew["oid"] = dr["oid"];
                    // The BSC name is looked up through BscData for every row.
                    drNew["relatedBsc"] = BscData.GetName(dr["related_bsc"].ToString()).ToString();
                    drNew["sectorOid"] = dr["related_sector"];
                    drNew["pn"] = dr["s1pn"];
                    // The timing sums only feed the debug lines after the loop.
                    sectorTs = sectorTs + (DateTime.Now - sectorDt);

                    statDt = DateTime.Now;
                    string temp = "";
                    foreach (string key in compKeys)
                    {
                        temp = temp + "_" + dr[key].ToString();
                    }
                    switch (flag)
                    {
                        case 1:
                            drNew["compDateAdjNum"] = dr["countofrelated_sector"];
                            if (dictionary.ContainsKey(temp))
                            {
                                drNew["refDateAdjNum"] = dictionary[temp];
                            }
                            break;
                        case 0:
                            drNew["refDateAdjNum"] = dr["countofrelated_sector"];
                            if (dictionary.ContainsKey(temp))
                            {
                                drNew["compDateAdjNum"] = dictionary[temp];
                            }
                            break;
                        default:
                            break;
                    }
                    statTs = statTs + (DateTime.Now - statDt);
                    dtAdjStatNum.Rows.Add(drNew);
                }
                LogHandle.Debug("保存对比日期和参数日期各个小区的邻区数量 记录：" + drs.Length + " 用时：" + (DateTime.Now - saveDt));
                LogHandle.Debug("从内存获取扇区值共用：" + sectorTs);
                LogHandle.Debug("从内存获取统计值共用：" + statTs);
            }
            catch
            {
            }
            return dtAdjStatNum;
        }

        private MDataTable SetDTAdjChangeResult(MDataTable mdt, MDataTable mdtChangeDetail, DateTime alysDate, DateTime compDate, string[] filedName, string[] compKeys,string timeField)
        {
            DateTime changeResultDt = DateTime.Now;
            // A null or empty input returns null; GetAdjChangeResult skips empty entries before
            // calling this, so it always gets a table back.
            if (mdt == null || mdt.Rows.Count <= 0) return null;
            string sector = mdt.Rows[0]["related_sector"].ToString();
            MDataTable dtSector = SectorData.FindSector(sector);
            // Vendor and version come from the first row's sector, falling back to 1 and 1 when
            // that sector is not found; they are used only to map field names to display names.
            int vendorID = 1;
            int versionID = 1;
            if (dtSector != null && dtSector.Rows.Count > 0)
            {
                vendorID = Convert.ToInt32(dtSector.Rows[0]["vendor_id"].ToString());
                versionID = Convert.ToInt32(dtSector.Rows[0]["version_id"].ToString());
            }
            // Declared outside the loops, so it keeps its last value: a changed field with no
            // para_name match gets the name found for an earlier field, or an empty string if none
            // was found.
            string verboseName = "";
            DataTable dtField = AdjChangeAlysData.GetCompAdjPara(vendorID, versionID);
            MDataTable dtAdjChangeResult = CreateColumns("DTAdjChangeResult");
            DataRow[] drAlysDate = mdt.Select(" " + timeField + "='" + alysDate + "'");
            DataRow[] drCompDate = mdt.Select(" " + timeField + "='" + compDate + "'");
            Dictionary<string, object> dictionaryAlys = new Dictionary<string, object>();

            Dictionary<string, object> dictionaryComp = new Dictionary<string, object>();
            #region 对比日期处理
            // compDate rows are indexed by joined key values; for duplicate keys the first row
            // wins.
            for (int j = 0; j < drCompDate.Length; j++)
            {
                string tempCompKey = "";
                foreach (string key in compKeys)
                {
                    tempCompKey = tempCompKey + "_" + drCompDate[j][key];
                }
                if (!dictionaryComp.ContainsKey(tempCompKey))
                {
                    dictionaryComp.Add(tempCompKey, drCompDate[j]);
                }
            }
            LogHandle.Debug("处理邻区变化结果 drCompDate 记录:" + drCompDate.Length.ToString() + "\t用时：" + (DateTime.Now - changeResultDt));
            #endregion
            changeResultDt = DateTime.Now;
            #region 基准日期处理
            // An alysDate row whose key has no compDate row is recorded as "新增" (added). Every
            // alysDate row with a duplicate key is also checked against the comp dictionary, so
            // each duplicate can add its own result rows.
            for (int i = 0; i < drAlysDate.Length; i++)
            {
                string tempAlysKey = "";
                foreach (string key in compKeys)
                {
                    tempAlysKey = tempAlysKey + "_" + drAlysDate[i][key];
                }
                if (!dictionaryAlys.ContainsKey(tempAlysKey))
                {
                    dictionaryAlys.Add(tempAlysKey, drAlysDate[i]);
                }
                if (!dictionaryComp.ContainsKey(tempAlysKey))
                {
                    SetDTAdjChangeResult(dtAdjChangeResult, drAlysDate[i], "新增");
                }
                if (filedName != null)
                {
                    if (dictionaryComp.ContainsKey(tempAlysKey))
                    {
                        int flag = 0;
                        DataRow dr = (DataRow)dictionaryComp[tempAlysKey];
                        for (int j = 0; j < filedName.Length; j++)
                        {
                            
                            // Values are compared as strings, so DBNull and an empty string count
                            // as equal. Each differing field adds one detail row such as "10->12"
                            // (compDate value, then alysDate value), and any difference adds one
                            // "修改" (modified) row.
                            if (dr[filedName[j]].ToString() != drAlysDate[i][filedName[j]].ToString())
                            {
                                flag = 1;
                                DataRow[] drsField = dtField.Select(" field_name='" + filedName[j] + "'");
                                if (drsField != null && drsField.Length > 0)
                                {
                                    verboseName = drsField[0]["para_name"].ToString();
                                }
                                SetDTAdjChangeDetail(mdtChangeDetail, drAlysDate[i], verboseName, filedName[j],dr[filedName[j]].ToString() + "->" + drAlysDate[i][filedName[j]].ToString());
                            }
                        }
                        if (flag == 1)
                        {
                            SetDTAdjChangeResult(dtAdjChangeResult, drAlysDate[i], "修改");
                        }
                    }
                }
            }
            LogHandle.Debug("处理邻区变化结果 drAlysDate 记录:" + drAlysDate.Length.ToString() + "\t用时：" + (DateTime.Now - changeResultDt));
            #endregion

            changeResultDt = DateTime.Now;
            #region 删除处理
            // A compDate row whose key has no alysDate row is recorded as "删除" (deleted).
            for (int i = 0; i < drCompDate.Length; i++)
            {
                string tempCompKey = "";
                foreach (string key in compKeys)
                {
                    tempCompKey = tempCompKey + "_" + drCompDate[i][key];
                }
                if (!dictionaryAlys.ContainsKey(tempCompKey))
                {
                    SetDTAdjChangeResult(dtAdjChangeResult, drCompDate[i], "删除");
                }
            }
            LogHandle.Debug("处理邻区变化结果 删除 记录:" + drCompDate.Length.ToString() + "\t用时：" + (DateTime.Now - changeResultDt));
            changeResultDt = DateTime.Now;
            #endregion
            return dtAdjChangeResult;
        }
        /// <summary>
        /// Copies the target side of a neighbour row into the change-result table; rows without a
        /// source sector are dropped.
        /// </summary>
        private static void SetDTAdjChangeResult(MDataTable mdt, DataRow dr, string chgType)
        {
            if (dr["related_sector"] == System.DBNull.Value) return;
            DataRow drNew = mdt.NewRow();
            drNew["oid"] = dr["oid"];
            drNew["sectorOid"] = dr["related_sector"];
            drNew["adjNo"] = dr["adj_no"];
            drNew["tgtOid"] = dr["tgt_oid"];
            drNew["tgtSectorOid"] = dr["tgt_related_sector"];
            drNew["tgtLcName"] = dr["s2lc_name"];
            drNew["tgtPn"] = dr["s2pn"];
            drNew["tgtRelatedBsc"] = BscData.GetName(dr["tgt_related_bsc"].ToString()).ToString();
            drNew["chgType"] = chgType;
            mdt.Rows.Add(drNew);
        }
        private static void SetDTAdjChangeDetail(MDataTable mdt, DataRow dr,string paraName,string fieldName,string chgInfo)
        {

            // Rows without a source sector are dropped, as in the other row builders, so detail
            // and result rows stay in step.
            if (dr["related_sector"] == System.DBNull.Value) return;
            DataRow drNew = mdt.NewRow();
            drNew["oid"] = dr["oid"];
            drNew["sectorOid"] = dr["related_sector"];
            drNew["lcName"] = dr["s1lc_name"];
            drNew["adjNo"] = dr["adj_no"];
            drNew["tgtOid"] = dr["tgt_oid"];
            drNew["tgtSectorOid"] = dr["tgt_related_sector"];
            drNew["tgtLcName"] = dr["s2lc_name"];
            drNew["paraName"] = paraName;
            drNew["fieldName"] = fieldName;
            drNew["chgInfo"] = chgInfo;
            mdt.Rows.Add(drNew);
        }
        /// <summary>
        /// Builds the full neighbour list from every row of the entry, both dates together, with
        /// the target BSC name looked up per row.
        /// </summary>
        private static MDataTable SetDTAdjDetail(MDataTable mdt, string timeField)
        {
            DateTime returnsetDt = DateTime.Now;
            MDataTable returnTable = CreateColumns("DTAdjDetail");
            foreach (DataRow dr in mdt.Rows)
            {
                if (dr["related_sector"] == System.DBNull.Value) continue;
                DataRow drNew = returnTable.NewRow();
                drNew["oid"] = dr["oid"];
                drNew["sectorOid"] = dr["related_sector"];
                drNew["timeStamp"] = dr[timeField];
                drNew["adjNo"] = dr["adj_no"];
                drNew["tgtOid"] = dr["tgt_oid"];
                drNew["tgtSectorOid"] = dr["tgt_related_sector"];
                drNew["tgtLcName"] = dr["s2lc_name"];
                drNew["tgtRelatedBsc"] = BscData.GetName(dr["tgt_related_bsc"].ToString()).ToString();
                drNew["tgtPn"] = dr["s2pn"];
                returnTable.Rows.Add(drNew);
            }
            LogHandle.Debug("保存邻区详细列表 记录:" + mdt.Rows.Count.ToString() + "\t用时：" + (DateTime.Now - returnsetDt));
            returnsetDt = DateTime.Now;
            return returnTable;
        }
        /// <summary>
        /// 获取工程参数信息
        /// </summary>
        /// <param name="objFilter"></param>
        /// <returns></returns>
        private static Dictionary<string, MDataTable> GetParaData(ObjFilter objFilter, DateTime alysDate, DateTime compDate, string[] paraName)
        {
            Dictionary<string, MDataTable> dicParaList = new Dictionary<string, MDataTable>();
            StringBuilder sbParam = new StringBuilder();
            // Only names that match the identifier pattern are added, each as "adj.name,", so the
            // trailing comma runs straight into the fixed s1 columns below.
            if (paraName != null && paraName.Length > 0)
            {
                for (int i = 0; i < paraName.Length; i++)
                {
                    if (string.IsNullOrEmpty(paraName[i])) continue;
                    if (!Regex.IsMatch(paraName[i], "^[A-Za-z_][A-Za-z0-9_]*$")) continue;
                    sbParam.Append("adj." + paraName[i] + ",");
                }
            }
            string param = "  ";

            MDataTable dtSector = SectorData.FindSectors(objFilter);
            // The filtered sectors (oid, lc_name, pn) are saved through SaveMiddleTempTable, and
            // the returned string is joined as s1; the inner join limits rows to the sectors
            // selected by objFilter.
            string secSql1 = AdoNetHelper.Instance.SaveMiddleTempTable(dtSector, "oid", "lc_name", "pn");
            IList<VendorTableInfo> list = new List<VendorTableInfo>();
            list = VendorTableInfo.GetVendorInfoList(objFilter);
            foreach (VendorTableInfo v in list)
            {

                // Vendor entries without a parameter table name produce no dictionary entry.
                if (v.ParaAdjTableName == null) continue;

                // Defaults are used unless the first row from GetCompAdjField supplies a non-null
                // key list or time field name.
                string keyFilds = "oid,adj_no";
                string timeField = "time_stamp";
                DataTable dtAdjC = AdjChangeAlysData.GetCompAdjField(v.VendorId, v.VersionId);
                if (dtAdjC != null && dtAdjC.Rows.Count > 0)
                {
                    if (dtAdjC.Rows[0]["time_fieldname"] != System.DBNull.Value)
                    {
                        timeField = dtAdjC.Rows[0]["time_fieldname"].ToString();
                    }
                    if (dtAdjC.Rows[0]["key_fieldlist"] != System.DBNull.Value)
                    {
                        keyFilds = dtAdjC.Rows[0]["key_fieldlist"].ToString();
                    }
                }
                string dateExpression;
                // If either date is DateTime.MinValue, the clause "0=1" returns no rows, but the
                // empty table is still added and then counted as having no data.
                if (alysDate != DateTime.MinValue && compDate != DateTime.MinValue)
                {
                    dateExpression = " ( adj." + timeField + "=" + AdoNetHelper.Instance.GetDateExpression(alysDate) + " or " + "adj." + timeField + "=" + AdoNetHelper.Instance.GetDateExpression(compDate) + ")";
                }
                else
                {
                    dateExpression = " 0=1";
                }
                // Only the first comma-separated table name is queried.
                param = v.ParaAdjTableName.Split(',')[0];
                string sql01 = "select adj.oid,adj.time_stamp,adj.serial_no,adj.insert_time,adj.city_id,adj.district_id,adj.related_msc,adj.related_bsc,adj.related_bts,adj.related_sector,adj.sector_id,adj.carr_id,adj.carr_freq,adj.adj_no,adj.tgt_oid,adj.tgt_district_id,adj.tgt_related_msc,adj.tgt_related_bsc,adj.tgt_related_bts,adj.tgt_related_sector,adj.tgt_sector_id,adj.tgt_carr_id,adj.tgt_carr_freq,adj.is_extnbr,";
                // A custom time column is added to the select list only when it differs from
                // time_stamp, which is already listed.
                if (!string.Equals(timeField, "time_stamp", StringComparison.OrdinalIgnoreCase))
                {
                    sql01 = sql01 + "adj." + timeField + ",";
                }
                sql01 = sql01 + sbParam.ToString();
                sql01 = sql01 + "s1.lc_name as s1lc_name,s1.pn as s1pn,";
                sql01 = sql01 + "s2.lc_name as s2lc_name,s2.pn as s2pn from ";
                sql01 = sql01 + param + " adj ";
                sql01 = sql01 + "inner join ";
                sql01 = sql01 + secSql1 + " s1 on adj.related_sector=s1.oid ";
                sql01 = sql01 + "left join ";
                // The left join keeps target sectors outside the filter; their s2 name and pn come
                // back null.
                sql01 = sql01 + "necur_sector_c s2 on adj.tgt_related_sector=s2.oid ";
                sql01 = sql01 + "where ";
                sql01 = sql01 + dateExpression;
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql01);
                if (dt != null)
                {
                    MDataTable mdt = new MDataTable();
                    mdt.Merge(dt);
                    mdt.Tag = v.VendorName;
                    // The key carries vendor, version, key fields and time field for
                    // GetAdjChangeResult to parse; a second entry with the same key would make Add
                    // throw.
                    dicParaList.Add((v.VendorId + "," + v.VersionId) + "@" + keyFilds + "#" + timeField, mdt);

                }
            }
            return dicParaList;
        }
        #endregion
    }
}
