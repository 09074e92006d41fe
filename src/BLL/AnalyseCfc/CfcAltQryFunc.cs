/*
 * Turns one batch of CFC records into running statistics stored on a CfcQryResult, counting only
 * codes that belong to curVendorId. AlysAltNewMtRst works per BSC (init_bsc_oid) and
 * AlysAltNewCellMtRst per sector, whose column depends on isLast. Each builds a "cfc in (...)"
 * filter from the user or default selection and adds the number of matching rows to the overall
 * total. It then fills group or single-code summary tables, then per-element and per-time tables,
 * through the CfcQryFunc save helpers and the saveAltGroupMtRst overloads. Counters are read from
 * the result object, added to and written back, so calls over successive batches accumulate.
 */
using System;
using System.Collections.Generic;
using System.Data;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.BLL.CDL;

namespace RNOP.UIDS.CDMA.BLL.AnalyseCfc
{
    /// <summary>
    /// Holds only static methods; the result tables and counter dictionaries they update are passed
    /// in or reached through the CfcQryResult argument.
    /// </summary>
    public class CfcAltQryFunc
    {
        /// <summary>
        /// Records one (group, code, qualifier) count in the group result table; on every path that
        /// reaches it, the caller then calls the seven-argument overload for the same group and
        /// code, which fills in the totals and percentages.
        /// </summary>
        public static void saveAltGroupMtRst(MDataTable mDataTable, string groupId, string groupName,
                    int groupNum, int allNum, string cfc, int cfcNum, string cfcMean, string qualifier , int qualifierNum)
        {
            // A row is identified by the triple groupId + cfc + qualifier, so each qualifier of a
            // code gets its own row inside a group. Values are spliced into the filter text inside
            // single quotes.
            String filter = " groupId='" + groupId + "' and cfc='" + cfc +"' and  qualifier='"+qualifier+"'";
            DataRow[] drs = mDataTable.Select(filter);

                // When the triple already exists (from an earlier batch), the new count is added
                // to it; otherwise a fresh row is created below.
                if (drs.Length > 0)
                {
                   // Zero or negative counts leave an existing row untouched, so the stored
                   // qualifierNum only ever grows here.
                   if (qualifierNum > 0)
                    {
                        for (int i = 0; i < drs.Length; i++)
                        {
                            // Adds rather than overwrites because the incoming qualifierNum is
                            // this batch's count only. Example: stored 4, this batch 3, giving 7.
                            drs[i]["qualifierNum"] = Convert.ToInt32(drs[i]["qualifierNum"]) + qualifierNum;
                        }
                    }
                }
                else
                {
                    // The new row gets identity, group size, meaning and qualifier count only;
                    // allNum, cfcNum and the three percent columns are left for the totals
                    // overload and updateAltGroupCfc to set.
                    DataRow newDr = mDataTable.NewRow();
                    newDr["groupId"] = groupId;
                    newDr["groupName"] = groupName;

                    // groupNum written here is the group's accumulated total at the time of the
                    // call; updateAltGroupCfc later overwrites it for every row of the group
                    // anyway.
                    newDr["groupNum"] = groupNum;                    
                    newDr["cfc"] = cfc;
                    newDr["cfcMean"] = cfcMean;
                    newDr["qualifier"] = qualifier;
                    // qualifierNum is set even when it is zero, unlike the update branch, which
                    // skips non-positive counts.
                    newDr["qualifierNum"] = qualifierNum;
                    mDataTable.Rows.Add(newDr);
                }
        }
        /// <summary>
        /// Totals overload: stamps the accumulated per-code count onto every qualifier row of the
        /// group/code pair, then recomputes the group's totals and percentages through
        /// updateAltGroupCfc.
        /// </summary>
        public static void saveAltGroupMtRst(  MDataTable mDataTable, string groupId, string groupName,
                                int groupNum , int allNum, string cfc, int cfcNum)
        { 
            // Passed as the first selection of updateAltGroupCfc, where allNum and groupPercent
            // are set on the rows it selects.
            String filter = "";
            // Selects all rows of the group, whatever their code or qualifier.
            String groupFilter = " groupId='" + groupId + "' ";
            // Selects all qualifier rows of one code inside the group.
            String cfcFilter = " groupId='" + groupId + "' and cfc='" + cfc + "' ";
            DataRow[] drs = mDataTable.Select(cfcFilter);

            if (drs.Length > 0)
            {
              
                // cfcNum is overwritten, not added, because the caller passes the running total
                // from its per-group-per-code dictionary, which already includes earlier batches.
                if (cfcNum > 0)
                {
                    for (int i = 0; i < drs.Length; i++)
                    {
                       
                        drs[i]["cfcNum"] = cfcNum;
                       
                    }
                }
            }

            // Must run after the cfcNum update above, since the cfcPercent computed inside divides
            // the new cfcNum by groupNum.
            updateAltGroupCfc(mDataTable, filter, groupFilter, cfcFilter, groupNum, allNum);
        }

        /// <summary>
        /// Recomputes percentages in three passes: the first selection gets allNum and
        /// groupPercent, then every row of the group gets the new groupNum with groupPercent and
        /// cfcPercent, then every row of the code gets qualifierPercent. Each ratio falls back to 0
        /// when its divisor is not positive, so no division by zero reaches the table.
        /// </summary>
        private static void updateAltGroupCfc(MDataTable mDataTable, string filter, string groupFilter ,
                                                    string cfcFilter ,int groupNum ,int allNum )
        {
            double ration;
            DataRow[] drs = mDataTable.Select(filter);
            int i;
            if (drs.Length > 0)
            {
                for (i = 0; i < drs.Length; i++)
                {
                    // allNum is written before it is read back, so the ratio below always uses the
                    // value just passed in.
                    drs[i]["allNum"] = allNum;
                    if (Convert.ToDouble(drs[i]["allNum"]) > 0)
                    {
                        // groupPercent = groupNum / allNum * 100, using the row's stored groupNum.
                        // Example: groupNum 40, allNum 200 gives 20.
                        ration = Convert.ToDouble(drs[i]["groupNum"].ToString()) / Convert.ToDouble(drs[i]["allNum"]) * 100;
                    }
                    else
                    {
                        ration = 0;
                    }
                    // Stored as text with at most two decimals, e.g. 100/3 becomes "33.33" and
                    // 20.0 becomes "20".
                    drs[i]["groupPercent"] = ration.ToString("0.##");
                }
            }

            // Second pass over the whole group; it repeats the groupPercent computation after
            // replacing groupNum, so the stored percentage reflects the new group total.
            drs = mDataTable.Select(groupFilter);
            if (drs.Length > 0)
            {
                for (i = 0; i < drs.Length; i++)
                {
                    // Every row of the group gets the same accumulated group total, keeping all
                    // qualifier rows of a group consistent.
                    drs[i]["groupNum"] = groupNum;
                    if (Convert.ToDouble(drs[i]["allNum"]) > 0)
                    {
                        ration = Convert.ToDouble(drs[i]["groupNum"].ToString()) / Convert.ToDouble(drs[i]["allNum"]) * 100;
                    }
                    else
                    {
                        ration = 0;
                    }
                    drs[i]["groupPercent"] = ration.ToString("0.##");



                    // cfcPercent = cfcNum / groupNum * 100, i.e. the code's share of its group.
                    // Example: cfcNum 10, groupNum 40 gives 25.
                    if (Convert.ToDouble(drs[i]["groupNum"]) > 0)
                    {
                        // Reads groupNum after it was updated above, so this pass has to stay
                        // after the groupNum assignment.
                        ration = Convert.ToDouble(drs[i]["cfcNum"].ToString()) / Convert.ToDouble(drs[i]["groupNum"]) * 100;
                    }
                    else
                    {
                        ration = 0;
                    }
                    drs[i]["cfcPercent"] = ration.ToString("0.##");
                }
            }

            // Third pass limited to one code: each qualifier's share of that code is recomputed
            // with the cfcNum just set by the caller.
            drs = mDataTable.Select(cfcFilter);
            if (drs.Length > 0)
            {
                for (i = 0; i < drs.Length; i++)
                {
                    if (Convert.ToDouble(drs[i]["cfcNum"]) > 0)
                    {
                        // qualifierPercent = qualifierNum / cfcNum * 100. Example: qualifierNum 3,
                        // cfcNum 10 gives 30.
                        ration = Convert.ToDouble(drs[i]["qualifierNum"].ToString()) / Convert.ToDouble(drs[i]["cfcNum"]) * 100;
                    }
                    else
                    {
                        ration = 0;
                    }
                    drs[i]["qualifierPercent"] = ration.ToString("0.##");
                }
            }
        }
        /// <summary>
        /// Sets allNum on the rows returned by Select("") and recomputes cfcPercent as cfcNum
        /// against that overall total, then refreshes qualifierPercent for the rows matched by
        /// cfcFilter.
        /// </summary>
        private static void updateAltAllNum(MDataTable mDataTable, string cfcFilter,  int allNum)
        {
            double ration;
            DataRow[] drs = mDataTable.Select("");
            int i;
            if (drs.Length > 0)
            {
                for (i = 0; i < drs.Length; i++)
                {
                    // allNum is stored first and then read back as the divisor, with 0 used when
                    // it is not positive.
                    drs[i]["allNum"] = allNum;
                    if (Convert.ToDouble(drs[i]["allNum"]) > 0)
                    {
                        // Here cfcPercent is measured against the overall total, not the group
                        // size as in updateAltGroupCfc. Example: cfcNum 10, allNum 200 gives 5.
                        ration = Convert.ToDouble(drs[i]["cfcNum"].ToString()) / Convert.ToDouble(drs[i]["allNum"]) * 100;
                    }
                    else
                    {
                        ration = 0;
                    }
                    drs[i]["cfcPercent"] = ration.ToString("0.##");
                }
            }


            // Same qualifier-share computation as the last pass of updateAltGroupCfc, restricted
            // to cfcFilter.
            drs = mDataTable.Select(cfcFilter);
            if (drs.Length > 0)
            {
                for (i = 0; i < drs.Length; i++)
                {
                    if (Convert.ToDouble(drs[i]["cfcNum"]) > 0)
                    {
                        ration = Convert.ToDouble(drs[i]["qualifierNum"].ToString()) / Convert.ToDouble(drs[i]["cfcNum"]) * 100;
                    }
                    else
                    {
                        ration = 0;
                    }
                    // Formatted with "0.##", so at most two decimal places are kept.
                    drs[i]["qualifierPercent"] = ration.ToString("0.##");
                }
            }
        }

        //遍历数据表，并生成结果
        public static void AlysAltNewMtRst(Boolean isGroup, string curVendorId, MDataTable mDataTable, CfcQryCfg cfcQryCfg, CfcQryResult cfcQryResult)
        {
            // Works at BSC level. In group mode it fills the group, BSC-group and time-group
            // tables; otherwise it fills the single-code, BSC and time tables. Returns early,
            // before any counter or table is touched, when the group filter map is null, the
            // vendor has no selected codes, no filter could be built, or no row matches.
            String cfcTemp, cfcId, groupId, groupName, cfcFilter;

            int selNum = 0;
            string cfcSel = "";
            int groupNum = 0;
            string cfcMean = "";
            string cfcTempString;

            string bscOid = "";
            string bscName = "";
            int allBscNum = 0;
            int curBscNum = 0;

            //包含导出字段数据
            MDataTable mGroupTable = cfcQryResult.CfcGroupTable;
            // These tables come from the result object and keep rows from earlier calls; the save
            // helpers add to or update them.
            MDataTable mCfcTable = cfcQryResult.CfcTable;
            MDataTable mNeGroupTable = cfcQryResult.CfcNeGroupTable;
            MDataTable mNeTable = cfcQryResult.CfcNeTable;
            MDataTable mTimeGroupTable = cfcQryResult.CfcTimeGroupTable;
            MDataTable mTimeTable = cfcQryResult.CfcTimeTable;

            // The "last" tables are created fresh on every call, so they hold only this batch's
            // time rows, unlike mTimeGroupTable and mTimeTable, which accumulate.
            MDataTable lastTimeGroupTable = CfcQryFunc.CreateRstTable(4);
            MDataTable lastTimeTable = CfcQryFunc.CreateRstTable(5);

            //包含故障定义的数据表
            MDataTable dataLoc = new MDataTable();
            // Scratch tables for the filtered batch and its group-by results; they are not
            // returned.
            MDataTable dataLocTemp = new MDataTable();
            MDataTable dataSummaryTemp = new MDataTable();
            MDataTable dataLocGroupBy = new MDataTable();

            Dictionary<string, string> dicSelCfc, dicGroupfilter, dicGroupName;
            Dictionary<string, string> dicSelCfcTemp = new Dictionary<string, string>();//用于组装定义，记录已经取过的cfc
            Dictionary<string, string> dicSelCfcBsc;
            // Keys are "vendor_code" entries from the code-to-group map, keeping only the current
            // vendor's entries for lookup in the BSC loop.
            Dictionary<string, string> dicSelCfcBscTemp = new Dictionary<string, string>();
            // Remembers which BSC + call_start_time filters were already counted, because the
            // grouped rows repeat that pair once per code and the pair total must be added only
            // once.
            Dictionary<string, string> dicErrorSummaryTemp = new Dictionary<string, string>();
            // Maps a vendor id to the list of selected numeric codes; used to build the
            // single-code filter and to test membership.
            Dictionary<string, List<int>> dicSelCfcBscId = new Dictionary<string, List<int>>();
            List<int> selCfcIdTemp = new List<int>();

            //总数
            int allNum = cfcQryResult.CfcAllNum;
            Dictionary<string, int> dicCfcTimeAllNum = cfcQryResult.CfcDicTimeAllNum;
            Dictionary<string, int> dicCfcTimeCurNum = cfcQryResult.CfcDicTimeCurNum;
            Dictionary<string, int> dicCfcTimeCfcNum = cfcQryResult.CfcDicTimeCfcNum;
            Dictionary<string, int> dicCfcAltQualifiNum = cfcQryResult.CfcDicAltGroupCfcNum;
            Dictionary<string, int> dicCfcGroupNum = cfcQryResult.CfcDicGroupNum;
            // A first call may find these counters unset; an empty dictionary is used so the
            // accumulate pattern below works unchanged.
            if (dicCfcGroupNum == null)
            {
                dicCfcGroupNum = new Dictionary<string, int>();
            }
            if (dicCfcTimeCfcNum == null)
            {
                dicCfcTimeCfcNum = new Dictionary<string, int>();
            }
            if (dicCfcAltQualifiNum == null)
            {
                dicCfcAltQualifiNum = new Dictionary<string, int>();
            }
            //用于返回配置文件中的故障/错误定义
            IDictionary<string, CfcDef> cycCfcDefMap = CfcDef.GetDictionary();

            //按用户选择或默认方案类型进行运算
            if (cfcQryCfg.IsUserSet)
            {
                // Either the user's own selection or the default scheme supplies the four maps, so
                // both modes read the same shapes of data.
                dicSelCfcBscId = cfcQryCfg.CfcUserSelectCfcId;
                dicGroupfilter = cfcQryCfg.CfcUserGroupFilter;
                dicSelCfc = cfcQryCfg.CfcUserGroupId;
                dicSelCfcBsc = cfcQryCfg.CfcUserCfcId;
            }
            else
            {
                dicSelCfcBscId = cfcQryCfg.CfcDefaultSelectCfcId;
                dicGroupfilter = cfcQryCfg.CfcGroupFilter;
                dicSelCfc = cfcQryCfg.CfcGroupId;
                dicSelCfcBsc = cfcQryCfg.CfcCfcId;
            }

            // Outside group mode the group filter and group id always come from the default
            // configuration, whatever IsUserSet says.
            if (!isGroup)
            {
                dicGroupfilter = cfcQryCfg.CfcGroupFilter;
                dicSelCfc = cfcQryCfg.CfcGroupId;
            }

            dicGroupName = cfcQryCfg.CfcGroupName;
            // Nothing to analyse without a group filter map; returning here leaves the result
            // object exactly as it was.
            if (dicGroupfilter == null)
            { 
                return;
            }

            //统计总数，做为计算百分比的基准
            //按照用户选择的cfc定义组装过滤条件
            selNum = 0;
            cfcSel = "";
            if (isGroup)
            {
                // Group mode: keys are parsed by getCfcInfo, whose first element is compared with
                // the vendor and whose second is used as the group id later.
                foreach (KeyValuePair<string, string> pd in dicGroupfilter)
                {
                    cfcTempString = pd.Key;
                    List<string> Cfctemp = CfcQryFunc.getCfcInfo(cfcTempString);
                    cfcTemp = Cfctemp[0];
                    // Entries for other vendors are skipped, so one call only ever counts the
                    // current vendor's codes.
                    if (curVendorId != cfcTemp)
                    {
                        continue;
                    }
                    if (pd.Value.Length > 0)
                    {
                        // Each value is appended as-is, so it must already be a comma-separated
                        // list of quoted codes for the "cfc in (...)" clause to parse.
                        cfcSel = cfcSel + pd.Value + ",";
                    }

                    if (pd.Value.Length > 0)
                    {
                        // Keeps the vendor's non-empty group definitions for the per-group pass,
                        // so groups with an empty code list are never visited.
                        if (!dicSelCfcTemp.ContainsKey(pd.Key))
                        {
                            dicSelCfcTemp.Add(pd.Key, pd.Value);
                        }
                    }
                }
            }
            else
            {
                // Single mode needs the vendor's selected id list; without it there is nothing to
                // count.
                if (!dicSelCfcBscId.ContainsKey(curVendorId))
                {
                    return;
                }
                selCfcIdTemp = dicSelCfcBscId[curVendorId];

                for (int xx = 0; xx < selCfcIdTemp.Count; xx++)
                {
                    if (selCfcIdTemp[xx].ToString().Length > 0)
                    {
                        // Each numeric id is quoted and comma-terminated, e.g. ids 5 and 7 give
                        // "'5','7',".
                        cfcSel = cfcSel + "'" + selCfcIdTemp[xx].ToString() +"',";
                    }
                }
            }


            if (cfcSel.Length > 0)
            {
                // Drops the trailing comma before wrapping, so "'5','7'," becomes "cfc in
                // ('5','7')".
                cfcSel = cfcSel.Substring(0, cfcSel.Length - 1);
                cfcSel = "cfc in (" + cfcSel + ")";
                // selNum counts the batch rows matching the selection; dataSummaryTemp holds those
                // same rows for all later grouping, so nothing outside the selection is counted
                // further on.
                selNum = mDataTable.Select(cfcSel).Length;
                dataSummaryTemp = mDataTable.Filter(cfcSel);
            }
            else
            {
                return;
            }

            // A batch with no matching rows returns before allNum or any counter changes.
            if (dataSummaryTemp.Rows.Count == 0)
            {
                return;
            }
            // allNum is the running grand total across calls, the base for the per-code
            // percentages in mCfcTable.
            allNum += selNum;


            //按分组方式统计cfc数量
            cfcMean = "";
            cfcSel = "";
            allBscNum = 0;
            if (isGroup)
            {
                // For each kept group, counts its rows and then walks each code of the group to
                // record code and qualifier counts.
                foreach (KeyValuePair<string, string> pd in dicSelCfcTemp)
                {
                    cfcTempString = pd.Key;
                    List<string> Cfctemp = CfcQryFunc.getCfcInfo(cfcTempString);
                    // The second element from getCfcInfo is the group id; dicGroupName must
                    // contain the same key or the lookup throws.
                    groupId = Cfctemp[1];
                    groupName = dicGroupName[pd.Key];
                    dataLoc = dataSummaryTemp.Filter("cfc in (" + pd.Value + ")");
                    selNum = dataLoc.Rows.Count;

                    // Accumulate pattern used throughout: add the stored total for this key,
                    // remove it, then add the new sum. Example: stored 12, this batch 5, so 17 is
                    // stored and used as selNum.
                    if (dicCfcGroupNum.ContainsKey(groupId))
                    {
                        selNum += dicCfcGroupNum[groupId];
                        dicCfcGroupNum.Remove(groupId);
                    }
                    dicCfcGroupNum.Add(groupId, selNum);

                    // Splits the group's code list into single quoted codes such as "'12'".
                    string[] split = pd.Value.Split(',');
                    for (int ii = 0; ii < split.Length; ii++)
                    {
                        cfcMean = "";
                        // Elements of two characters or fewer (an empty pair of quotes or a blank)
                        // cannot hold a code and are skipped.
                        if (split[ii].Length > 2)
                        {
                            dataLoc = dataSummaryTemp.Filter("cfc in (" + split[ii] + ")");
                            allBscNum = dataLoc.Rows.Count;

                            // Per-group-per-code counter keyed "groupId_'code'", quotes included,
                            // so the stored total feeds the cfcNum written by the totals overload.
                            if (!dicCfcAltQualifiNum.ContainsKey(groupId + "_" + split[ii]))
                            {
                                dicCfcAltQualifiNum.Add(groupId + "_" + split[ii], allBscNum);
                            }
                            else
                            {
                                allBscNum += dicCfcAltQualifiNum[groupId + "_" + split[ii]];
                                dicCfcAltQualifiNum.Remove(groupId + "_" + split[ii]);
                                dicCfcAltQualifiNum.Add(groupId + "_" + split[ii], allBscNum);
                            }

                            // Codes with no rows so far, in this or earlier batches, produce no
                            // group-table rows.
                            if (allBscNum > 0)
                            {
                               
                                // Strips the surrounding quotes, e.g. "'12'" becomes "12", for the
                                // definition lookup and the cfc column of the result row.
                                cfcSel = split[ii].Substring(1, split[ii].Length - 2);
                                if (cycCfcDefMap.ContainsKey(curVendorId + "," + cfcSel))
                                {
                                    // The meaning is looked up under "vendor,code"; when no
                                    // definition exists it stays the empty string set above.
                                    cfcMean = cycCfcDefMap[curVendorId + "," + cfcSel].LcMeaning;
                                }
                                // Counts this batch's rows per cfc_1_qualifier value; the count
                                // comes back in a column named "countof" plus the grouped column.
                                dataLocGroupBy = dataLoc.SelectGroupByInto("", "count(cfc_1_qualifier),cfc_1_qualifier", "", "cfc_1_qualifier");
                                if (dataLocGroupBy.Rows.Count > 0)
                                {
                                    foreach (DataRow drTemp in dataLocGroupBy.Rows)
                                    {
                                        // Rows with a null qualifier are left out of the qualifier
                                        // breakdown, though they are still part of the code count.
                                        if (drTemp["cfc_1_qualifier"] != DBNull.Value)
                                        {
                                            string qualifier = drTemp["cfc_1_qualifier"].ToString();
                                            int allGroupBscNum1 = Convert.ToInt32(drTemp["countofcfc_1_qualifier"].ToString());
                                            // selNum here is the group's accumulated total and
                                            // allBscNum the code's accumulated total; the
                                            // qualifier count is this batch's only and is added to
                                            // any stored value.
                                            saveAltGroupMtRst(mGroupTable, groupId, groupName, selNum, allNum, cfcSel, allBscNum, cfcMean, qualifier, allGroupBscNum1);
                                        }
                                    }
                                }

                                // Called after all qualifier rows exist, so the cfcNum and
                                // percentage refresh covers the rows just created as well.
                                saveAltGroupMtRst(mGroupTable, groupId, groupName, selNum, allNum, cfcSel, allBscNum);
                            }
                           
                        }
                    }
                }

            }


            //按单个统计cfc数量
            if (!isGroup)
            {
                // The vendor key is known to exist because single mode returned earlier when it
                // was missing.
                selCfcIdTemp = dicSelCfcBscId[curVendorId];
                for (int xx = 0; xx < selCfcIdTemp.Count; xx++)
                {
                    cfcSel = selCfcIdTemp[xx].ToString();

                    // Counts the batch rows with exactly this code; codes with no rows are not
                    // saved.
                    selNum = mDataTable.Select(" cfc ='" + cfcSel + "' ").Length;
                    if (selNum > 0)
                    {
                        
                        cfcMean = "";
                        if (cycCfcDefMap.ContainsKey(curVendorId + "," + cfcSel))
                        {
                            cfcMean = cycCfcDefMap[curVendorId + "," + cfcSel].LcMeaning;
                        }
                        // Writes the code's count against the running grand total allNum.
                        CfcQryFunc.saveMtRst(mCfcTable, cfcSel, cfcMean, selNum, allNum);
                    }
                }
            }


            //收集故障代码字典，用于查它的定义
            foreach (KeyValuePair<string, string> pd in dicSelCfcBsc)
            {
                // Builds the vendor's code-to-group map so that each grouped row's code can be
                // resolved to its group id and name.
                cfcTempString = pd.Key;
                List<string> Cfctemp = CfcQryFunc.getCfcInfo(cfcTempString);
                cfcTemp = Cfctemp[0];
                if (curVendorId != cfcTemp)
                {
                    continue;
                }
                if (!dicSelCfcBscTemp.ContainsKey(pd.Key))
                {
                    dicSelCfcBscTemp.Add(pd.Key, pd.Value);
                }
            }


            // Group mode per BSC: rows are grouped by BSC, call start time and code, with the
            // count returned in "countofinit_bsc_oid".
            if (isGroup)
            {
                //按用户选择的分组符合条件的cfc个数统计
                dataLocTemp = dataSummaryTemp.SelectGroupByInto("", "count(init_bsc_oid),init_bsc_oid,call_start_time,cfc", "", "init_bsc_oid,call_start_time,cfc");

                foreach (DataRow dr in dataLocTemp.Rows)
                {
                    // Grouped rows without a BSC id are ignored.
                    if (dr["init_bsc_oid"] != DBNull.Value)
                    {
                        bscOid = dr["init_bsc_oid"].ToString();
                        // The display name is taken from CBsc when the id resolves.
                        if (CBsc.GetById(bscOid) != null)
                        {
                            bscName = CBsc.GetById(bscOid).ChinaName;
                        }

                        // Identifies one BSC at one call start time, the unit whose row total is
                        // added to dicCfcTimeAllNum.
                        cfcFilter = " init_bsc_oid= '" + bscOid + "' and call_start_time = '" + dr["call_start_time"].ToString().Trim() + "' ";
                        // Each BSC + time pair adds to the BSC total only once, even though the
                        // grouped rows list it once per code. Later rows for a seen pair reuse
                        // allBscNum as last set.
                        if (!dicErrorSummaryTemp.ContainsKey(cfcFilter))
                        {
                            // Counts all selected rows of this BSC at this time, across every
                            // code, then adds the BSC's stored total. Example: 6 rows now and 20
                            // stored gives 26.
                            allBscNum = dataSummaryTemp.Select(cfcFilter).Length;
                            if (dicCfcTimeAllNum.ContainsKey(bscOid))
                            {
                                allBscNum += dicCfcTimeAllNum[bscOid];
                                dicCfcTimeAllNum.Remove(bscOid);
                            }
                            dicCfcTimeAllNum.Add(bscOid, allBscNum);

                            dicErrorSummaryTemp.Add(cfcFilter, "");
                        }
                        cfcTempString = dr["cfc"].ToString();
                        // Only codes mapped to a group for this vendor contribute to the group
                        // tables; others are only counted in the BSC total above.
                        if (dicSelCfcBscTemp.ContainsKey(curVendorId + "_" + cfcTempString))
                        {
                            cfcId = dicSelCfcBscTemp[curVendorId + "_" + cfcTempString];
                            // The group name is keyed "vendor_groupId", so every group id in the
                            // code map must also appear in dicGroupName.
                            groupName = dicGroupName[curVendorId + "_" + cfcId];
                            curBscNum = Convert.ToInt32(dr["countofinit_bsc_oid"]);
                            // Running count per BSC and group, keyed "bsc_groupId", summing every
                            // code of the group across calls.
                            if (dicCfcTimeCurNum.ContainsKey(bscOid + "_" + cfcId))
                            {
                                curBscNum += dicCfcTimeCurNum[bscOid + "_" + cfcId];
                                dicCfcTimeCurNum.Remove(bscOid + "_" + cfcId);
                            }
                            dicCfcTimeCurNum.Add(bscOid + "_" + cfcId, curBscNum);


                            cfcMean = "";
                            if (cycCfcDefMap.ContainsKey(curVendorId + "," + cfcTempString))
                            {
                                cfcMean = cycCfcDefMap[curVendorId + "," + cfcTempString].LcMeaning;
                            }
                            // selNum is this row's own count; groupNum becomes the running count
                            // per BSC and code, keyed "bsc_code".
                            selNum = Convert.ToInt32(dr["countofinit_bsc_oid"]);
                            groupNum = selNum;
                            if (dicCfcTimeCfcNum.ContainsKey(bscOid + "_" + cfcTempString))
                            {
                                groupNum += dicCfcTimeCfcNum[bscOid + "_" + cfcTempString];
                                dicCfcTimeCfcNum.Remove(bscOid + "_" + cfcTempString);
                            }
                            dicCfcTimeCfcNum.Add(bscOid + "_" + cfcTempString, groupNum);

                            // The BSC-group row receives the running group count, the BSC total
                            // and this row's code count.
                            CfcQryFunc.saveNeGroupMtRst(mNeGroupTable, bscOid, bscName, cfcId, groupName, curBscNum, allBscNum, cfcTempString, selNum, cfcMean);

                            // The same values go to the accumulated time-group table and to the
                            // per-call "last" table, both tagged with this row's call start time.
                            CfcQryFunc.saveTimeGroupMtRst(mTimeGroupTable, bscOid, bscName, cfcId, groupName, curBscNum, allBscNum, dr["call_start_time"].ToString(), cfcTempString, groupNum, cfcMean);
                            CfcQryFunc.saveTimeGroupMtRst(lastTimeGroupTable, bscOid, bscName, cfcId, groupName, curBscNum, allBscNum, dr["call_start_time"].ToString(), cfcTempString, groupNum, cfcMean);
                        }
                    }
                }
            }
            else
            {
                //按单个cfc用户选择的范围收集台站数据
                dataLocTemp = dataSummaryTemp.SelectGroupByInto("", "count(cfc),init_bsc_oid,cfc,call_start_time", "", "init_bsc_oid,cfc,call_start_time");
                // Single mode per BSC: the count column is "countofcfc", and rows need both a BSC
                // id and a code.
                foreach (DataRow dr in dataLocTemp.Rows)
                {
                    if (dr["init_bsc_oid"] != DBNull.Value && dr["cfc"] != DBNull.Value)
                    {
                        bscOid = dr["init_bsc_oid"].ToString();
                        if (CBsc.GetById(bscOid) != null)
                        {
                            bscName = CBsc.GetById(bscOid).ChinaName;
                        }

                        // The pair total is handled exactly as in group mode, counted once per BSC
                        // + time pair.
                        cfcFilter = " init_bsc_oid= '" + bscOid + "' and call_start_time = '" + dr["call_start_time"].ToString().Trim() + "' ";
                        if (!dicErrorSummaryTemp.ContainsKey(cfcFilter))
                        {
                            allBscNum = dataSummaryTemp.Select(cfcFilter).Length;
                            if (dicCfcTimeAllNum.ContainsKey(bscOid))
                            {
                                allBscNum += dicCfcTimeAllNum[bscOid];
                                dicCfcTimeAllNum.Remove(bscOid);
                            }
                            dicCfcTimeAllNum.Add(bscOid, allBscNum);
                            dicErrorSummaryTemp.Add(cfcFilter, "");
                        }

                        cfcTempString = dr["cfc"].ToString();
                        cfcMean = "";
                        if (cycCfcDefMap.ContainsKey(curVendorId + "," + cfcTempString))
                        {
                            cfcMean = cycCfcDefMap[curVendorId + "," + cfcTempString].LcMeaning;
                        }
                           

                        selCfcIdTemp = dicSelCfcBscId[curVendorId];
                        // The code must parse as an integer to be checked against the vendor's
                        // numeric selection; a non-numeric value makes Convert throw.
                        if (selCfcIdTemp.Contains(Convert.ToInt32(cfcTempString)))
                        {

                            // Running count per BSC and code, keyed "bsc_code", built with the
                            // same accumulate pattern.
                            curBscNum = Convert.ToInt32(dr["countofcfc"]);
                            if (dicCfcTimeCurNum.ContainsKey(bscOid + "_" + cfcTempString))
                            {
                                curBscNum += dicCfcTimeCurNum[bscOid + "_" + cfcTempString];
                                dicCfcTimeCurNum.Remove(bscOid + "_" + cfcTempString);
                            }
                            dicCfcTimeCurNum.Add(bscOid + "_" + cfcTempString, curBscNum);

                            // The BSC table receives this row's own count, while the time tables
                            // below receive the running count.
                            CfcQryFunc.saveNeMtRst(mNeTable, bscOid, bscName, dr["cfc"].ToString(), cfcMean, Convert.ToInt32(dr["countofcfc"]), allBscNum);

                            // Written to both the accumulated time table and the per-call "last"
                            // table.
                            CfcQryFunc.saveTimeMtRst(mTimeTable, bscOid, bscName, dr["cfc"].ToString(), cfcMean, curBscNum, allBscNum, dr["call_start_time"].ToString());
                            CfcQryFunc.saveTimeMtRst(lastTimeTable, bscOid, bscName, dr["cfc"].ToString(), cfcMean, curBscNum, allBscNum, dr["call_start_time"].ToString());
                        }
                    }
                }
            }
            
            //总统计条数
            cfcQryResult.CfcAllNum = allNum;
            // Writes the counters back so the next call continues from them, including the
            // dictionaries newly created above for a first call.
            cfcQryResult.CfcDicGroupNum = dicCfcGroupNum;
            cfcQryResult.CfcDicTimeAllNum = dicCfcTimeAllNum;
            cfcQryResult.CfcDicTimeCurNum = dicCfcTimeCurNum;
            cfcQryResult.CfcDicTimeCfcNum = dicCfcTimeCfcNum;
            cfcQryResult.CfcDicAltGroupCfcNum = dicCfcAltQualifiNum;
            //数据表结果
            cfcQryResult.CfcGroupTable = mGroupTable;
            cfcQryResult.CfcTable = mCfcTable;
            cfcQryResult.CfcNeGroupTable = mNeGroupTable;
            cfcQryResult.CfcNeTable = mNeTable;
            cfcQryResult.CfcTimeGroupTable = mTimeGroupTable;
            cfcQryResult.CfcTimeTable = mTimeTable;

            // The "last" tables are replaced on every call and hold this batch's time rows only.
            cfcQryResult.CfcLastTimeGroupTable = lastTimeGroupTable;
            cfcQryResult.CfcLastTimeTable = lastTimeTable;

            // The pair-dedup map is local, so clearing it only frees its entries.
            dicErrorSummaryTemp.Clear();
        }

        //统计累计或时间分布数据表，并生成结果
        public static void AlysAltNewCellMtRst(Boolean isGroup, Boolean isLast, string curVendorId, int CountMin, MDataTable mDataTable, CfcQryCfg cfcQryCfg, CfcQryResult cfcQryResult)
        {
            // Sector-level variant that reads the sector column chosen by isLast. It fills the
            // same group and single-code tables, then per-sector tables, then time tables bucketed
            // to the nearest earlier entry of cfcQryResult._cfcTotalTime. Early returns match the
            // BSC method and happen before any counter or table changes.
            String cfcTemp, cfcId, groupId, groupName, cfcFilter;

            int selNum = 0;
            int cfcNum = 0;
            string cfcSel = "";
            string cfcMean = "";
            string cfcTempString;

            // Display name resolved through CSector for each sector id met.
            string sectorOid = "";
            string sectorName = "";
            CSector sector;
            int allSectorNum = 0;
            int curSectorNum = 0;
            // Running per-sector-per-code count written to dicNeCfcNum.
            int cfcSectorNum = 0;
            // Cumulative row count for a sector up to the current time slot, plus the stored base
            // from earlier calls.
            int allTimeNum = 0;

            //包含导出字段数据
            MDataTable mGroupTable = cfcQryResult.CfcGroupTable;
            MDataTable mCfcTable = cfcQryResult.CfcTable;
            MDataTable mNeGroupTable = cfcQryResult.CfcNeGroupTable;
            MDataTable mNeTable = cfcQryResult.CfcNeTable;
            MDataTable mTimeGroupTable = cfcQryResult.CfcTimeGroupTable;
            MDataTable mTimeTable = cfcQryResult.CfcTimeTable;

            //包含故障定义的数据表
            MDataTable dataLoc;
            MDataTable dataLocTemp;
            MDataTable dataSummaryTemp = new MDataTable();
            MDataTable dataLocGroupBy = new MDataTable();

            //时间分布表
            DateTime callStartTime;
            DateTime callTimeTemp;
            string cfcTime = "";
            //m分析处理总记录数
            int m = 0;
            // Parsed from the s_hour and s_5min columns; only the five-minute slot takes part in
            // the time filter.
            int callStartTimeHour;
            int callStartTime5Min;

            Dictionary<string, string> dicSelCfc, dicGroupfilter, dicGroupName;
            Dictionary<string, string> dicSelCfcTemp = new Dictionary<string, string>();
            Dictionary<string, string> dicSelCfcBsc;
            Dictionary<string, string> dicSelCfcBscTemp = new Dictionary<string, string>();
            Dictionary<string, string> dicErrorSummaryTemp = new Dictionary<string, string>();
            // Remembers which sector/time cutoff filters were already evaluated, so each
            // cumulative count is computed once per distinct cutoff.
            Dictionary<string, string> dicTimeFilterTemp = new Dictionary<string, string>();
            Dictionary<string, List<int>> dicSelCfcBscId = new Dictionary<string, List<int>>();
            List<int> selCfcIdTemp = new List<int>();

            //总数
            int allNum = cfcQryResult.CfcAllNum;
            // Latest cumulative total per sector for this call; merged into dicCfcTimeAllNum only
            // after both time loops finish.
            Dictionary<string, int> dicTimeAllNumTemp = new Dictionary<string, int>();
            // Per-sector counters (dicNe...) are kept apart from the per-time counters
            // (dicCfcTime...); all eight are null-checked below so a first call starts from empty
            // maps.
            Dictionary<string, int> dicCfcGroupNum = cfcQryResult.CfcDicGroupNum;
            Dictionary<string, int> dicCfcTimeAllNum = cfcQryResult.CfcDicTimeAllNum;
            Dictionary<string, int> dicCfcTimeCurNum = cfcQryResult.CfcDicTimeCurNum;
            Dictionary<string, int> dicCfcTimeCfcNum = cfcQryResult.CfcDicTimeCfcNum;
            Dictionary<string, int> dicNeAllNum = cfcQryResult.CfcDicNeAllNum;
            Dictionary<string, int> dicNeCurNum = cfcQryResult.CfcDicNeCurNum;
            Dictionary<string, int> dicNeCfcNum = cfcQryResult.CfcDicNeCfcNum;
            Dictionary<string, int> dicCfcAltQualifiNum = cfcQryResult.CfcDicAltGroupCfcNum;
            if (dicCfcGroupNum == null)
            {
                dicCfcGroupNum = new Dictionary<string, int>();
            }
            if (dicCfcTimeCfcNum == null)
            {
                dicCfcTimeCfcNum = new Dictionary<string, int>();
            }
            if (dicCfcTimeCurNum == null)
            {
                dicCfcTimeCurNum = new Dictionary<string, int>();
            }
            if (dicCfcTimeAllNum == null)
            {
                dicCfcTimeAllNum = new Dictionary<string, int>();
            }
            if (dicNeCfcNum == null)
            {
                dicNeCfcNum = new Dictionary<string, int>();
            }
            if (dicNeCurNum == null)
            {
                dicNeCurNum = new Dictionary<string, int>();
            }
            if (dicNeAllNum == null)
            {
                dicNeAllNum = new Dictionary<string, int>();
            }
            if (dicCfcAltQualifiNum == null)
            {
                dicCfcAltQualifiNum = new Dictionary<string, int>();
            }
            //用于返回配置文件中的故障/错误定义
            IDictionary<string, CfcDef> cycCfcDefMap = CfcDef.GetDictionary();

            // Chooses whether sectors are taken from the initial or the last sector column; the
            // same name is used in filters and in the "countof" column of the group-by results.
            string mzSectorOid = "init_sector_oid";
            if (isLast)
            {
                mzSectorOid = "last_sector_oid";
            }

            //按用户选择或默认方案类型进行运算
            if (cfcQryCfg.IsUserSet)
            {
                // Same choice of user or default maps as in the BSC method, with the same
                // single-mode override below.
                dicSelCfcBscId = cfcQryCfg.CfcUserSelectCfcId;
                dicGroupfilter = cfcQryCfg.CfcUserGroupFilter;
                dicSelCfc = cfcQryCfg.CfcUserGroupId;
                dicSelCfcBsc = cfcQryCfg.CfcUserCfcId;
            }
            else
            {
                dicSelCfcBscId = cfcQryCfg.CfcDefaultSelectCfcId;
                dicGroupfilter = cfcQryCfg.CfcGroupFilter;
                dicSelCfc = cfcQryCfg.CfcGroupId;
                dicSelCfcBsc = cfcQryCfg.CfcCfcId;
            }

            if (!isGroup)
            {
                dicGroupfilter = cfcQryCfg.CfcGroupFilter;
                dicSelCfc = cfcQryCfg.CfcGroupId;
            }

            dicGroupName = cfcQryCfg.CfcGroupName;
            // Without a group filter map nothing is analysed and the result object is left
            // unchanged.
            if (dicGroupfilter == null)
            {
                return;
            }

            //统计总数，做为计算百分比的基准
            //按照用户选择的cfc定义组装过滤条件
            selNum = 0;
            cfcSel = "";
            if (isGroup)
            {
                foreach (KeyValuePair<string, string> pd in dicGroupfilter)
                {
                    cfcTempString = pd.Key;
                    List<string> Cfctemp = CfcQryFunc.getCfcInfo(cfcTempString);
                    cfcTemp = Cfctemp[0];
                    if (curVendorId != cfcTemp)
                    {
                        continue;
                    }
                    if (pd.Value.Length > 0)
                    {
                        cfcSel = cfcSel + pd.Value + ",";
                    }

                    if (pd.Value.Length > 0)
                    {
                        if (!dicSelCfcTemp.ContainsKey(pd.Key))
                        {
                            dicSelCfcTemp.Add(pd.Key, pd.Value);
                        }
                    }
                }
            }
            else
            {
                // Single mode returns when the vendor has no selected id list.
                if (!dicSelCfcBscId.ContainsKey(curVendorId))
                {
                    return;
                }
                selCfcIdTemp = dicSelCfcBscId[curVendorId];                    
                for (int xx = 0; xx < selCfcIdTemp.Count; xx++)
                {                        
                    if (selCfcIdTemp[xx].ToString().Length > 0)
                    {
                        cfcSel = cfcSel + "'" + selCfcIdTemp[xx].ToString() + "',";
                    }
                }
            }


            if (cfcSel.Length > 0)
            {
                // Trims the trailing comma and wraps the list, e.g. "'5','7'," becomes "cfc in
                // ('5','7')".
                cfcSel = cfcSel.Substring(0, cfcSel.Length - 1);
                cfcSel = "cfc in (" + cfcSel + ")";
                selNum = mDataTable.Select(cfcSel).Length;
                dataSummaryTemp = mDataTable.Filter(cfcSel);
            }
            else
            {
                return;
            }

            if (dataSummaryTemp.Rows.Count == 0)
            {
                return;
            }
            // Adds this batch's matching rows to the running grand total.
            allNum += selNum;


            //按分组方式统计cfc数量
            cfcMean = "";
            cfcNum = 0;
            if (isGroup)
            {
                // Same per-group and per-code-per-qualifier accounting as the BSC method, with
                // cfcNum holding the code's running total.
                foreach (KeyValuePair<string, string> pd in dicSelCfcTemp)
                {
                    cfcTempString = pd.Key;
                    List<string> Cfctemp = CfcQryFunc.getCfcInfo(cfcTempString);
                    groupId = Cfctemp[1];
                    groupName = dicGroupName[pd.Key];
                    dataLoc = dataSummaryTemp.Filter("cfc in (" + pd.Value + ")");
                    selNum = dataLoc.Rows.Count;

                    if (dicCfcGroupNum.ContainsKey(groupId))
                    {
                        selNum += dicCfcGroupNum[groupId];
                        dicCfcGroupNum.Remove(groupId);
                    }
                    dicCfcGroupNum.Add(groupId, selNum);

                    string[] split = pd.Value.Split(',');
                    for (int ii = 0; ii < split.Length; ii++)
                    {
                        cfcMean = "";
                        if (split[ii].Length > 2)
                        {
                            dataLoc = dataSummaryTemp.Filter("cfc in (" + split[ii] + ")");
                            cfcNum = dataLoc.Rows.Count;

                            // Keys include the quotes, e.g. "g1_'12'", the same format the BSC
                            // method uses for this counter.
                            if (!dicCfcAltQualifiNum.ContainsKey(groupId + "_" + split[ii]))
                            {
                                dicCfcAltQualifiNum.Add(groupId + "_" + split[ii], cfcNum);
                            }
                            else
                            {
                                cfcNum += dicCfcAltQualifiNum[groupId + "_" + split[ii]];
                                dicCfcAltQualifiNum.Remove(groupId + "_" + split[ii]);
                                dicCfcAltQualifiNum.Add(groupId + "_" + split[ii], cfcNum);
                            }

                            // Codes with a zero running total produce no group-table rows.
                            if (cfcNum > 0)
                            {                                    
                                cfcSel = split[ii].Substring(1, split[ii].Length - 2);
                                if (cycCfcDefMap.ContainsKey(curVendorId + "," + cfcSel))
                                {
                                    cfcMean = cycCfcDefMap[curVendorId + "," + cfcSel].LcMeaning;
                                }
                                dataLocGroupBy = dataLoc.SelectGroupByInto("", "count(cfc_1_qualifier),cfc_1_qualifier", "", "cfc_1_qualifier");
                                if (dataLocGroupBy.Rows.Count > 0)
                                {
                                    foreach (DataRow drTemp in dataLocGroupBy.Rows)
                                    {
                                        if (drTemp["cfc_1_qualifier"] != DBNull.Value)
                                        {
                                            string qualifier = drTemp["cfc_1_qualifier"].ToString();
                                            int allGroupBscNum = Convert.ToInt32(drTemp["countofcfc_1_qualifier"].ToString());
                                            // Qualifier rows first, then the totals overload
                                            // below, so cfcNum and the percentages cover every
                                            // qualifier row.
                                            saveAltGroupMtRst(mGroupTable, groupId, groupName, selNum, allNum, cfcSel, cfcNum, cfcMean, qualifier, allGroupBscNum);
                                        }
                                    }
                                }

                                saveAltGroupMtRst(mGroupTable, groupId, groupName, selNum, allNum, cfcSel, cfcNum);
                            }
                            
                        }
                    }
                }

            }


            //按单个统计cfc数量
            if (!isGroup)
            {
                // The vendor key exists here because single mode returned earlier without it.
                selCfcIdTemp = dicSelCfcBscId[curVendorId];
                for (int xx = 0; xx < selCfcIdTemp.Count; xx++)
                {
                    cfcSel = selCfcIdTemp[xx].ToString();

                    // Counts batch rows of exactly this code and saves it against the running
                    // grand total.
                    selNum = mDataTable.Select(" cfc ='" + cfcSel + "' ").Length;
                    if (selNum > 0)
                    {
                        cfcMean = "";
                        if (cycCfcDefMap.ContainsKey(curVendorId + "," + cfcSel))
                        {
                            cfcMean = cycCfcDefMap[curVendorId + "," + cfcSel].LcMeaning;
                        }
                        CfcQryFunc.saveMtRst(mCfcTable, cfcSel, cfcMean, selNum, allNum);
                    }

                }
            }


            //收集故障代码字典，用于查它的定义
            foreach (KeyValuePair<string, string> pd in dicSelCfcBsc)
            {
                cfcTempString = pd.Key;
                List<string> Cfctemp = CfcQryFunc.getCfcInfo(cfcTempString);
                cfcTemp = Cfctemp[0];
                if (curVendorId != cfcTemp)
                {
                    continue;
                }
                if (!dicSelCfcBscTemp.ContainsKey(pd.Key))
                {
                    dicSelCfcBscTemp.Add(pd.Key, pd.Value);
                }
            }


            // Group mode per sector: rows are grouped by sector, call start time and code.
            if (isGroup)
            {
                //按用户选择的分组符合条件的cfc个数统计
                dataLocTemp = dataSummaryTemp.SelectGroupByInto("", "count(" + mzSectorOid + ")," + mzSectorOid + ",call_start_time,cfc", "", 
                                                                                mzSectorOid + ",call_start_time,cfc");                    
                if (dataLocTemp.Rows.Count > 0)
                {
                    foreach (DataRow dr in dataLocTemp.Rows)
                    {
                        // Rows with no sector id are skipped.
                        if (dr[mzSectorOid] != DBNull.Value)
                        {
                            sectorOid = dr[mzSectorOid].ToString();
                            sector = CSector.GetById(sectorOid);
                            if (sector != null)
                            {
                                sectorName = sector.ChinaName;
                            }

                            // Sector + call start time identifies one unit whose row total is
                            // added once to dicNeAllNum.
                            cfcFilter = mzSectorOid + " = '" + sectorOid + "' and call_start_time = '" + dr["call_start_time"].ToString().Trim() + "' ";
                            if (!dicErrorSummaryTemp.ContainsKey(cfcFilter))
                            {
                                // All selected rows of this sector at this time plus the stored
                                // sector total. Example: 4 now and 10 stored gives 14.
                                allSectorNum = dataSummaryTemp.Select(cfcFilter).Length;
                                if (dicNeAllNum.ContainsKey(sectorOid))
                                {
                                    allSectorNum += dicNeAllNum[sectorOid];
                                    dicNeAllNum.Remove(sectorOid);
                                }
                                dicNeAllNum.Add(sectorOid, allSectorNum);
                                dicErrorSummaryTemp.Add(cfcFilter, "");
                            }
                            cfcTempString = dr["cfc"].ToString();
                            // Only codes mapped to a group for this vendor feed the sector-group
                            // table.
                            if (dicSelCfcBscTemp.ContainsKey(curVendorId + "_" + cfcTempString))
                            {
                                cfcId = dicSelCfcBscTemp[curVendorId + "_" + cfcTempString];
                                groupName = dicGroupName[curVendorId + "_" + cfcId];
                                // The count column name follows the chosen sector column, e.g.
                                // "countoflast_sector_oid" when isLast is set.
                                curSectorNum = Convert.ToInt32(dr["countof" + mzSectorOid]);
                                // Running count per sector and group, keyed "sector_groupId".
                                if (dicNeCurNum.ContainsKey(sectorOid + "_" + cfcId))
                                {
                                    curSectorNum += dicNeCurNum[sectorOid + "_" + cfcId];
                                    dicNeCurNum.Remove(sectorOid + "_" + cfcId);
                                }
                                dicNeCurNum.Add(sectorOid + "_" + cfcId, curSectorNum);


                                cfcMean = "";
                                if (cycCfcDefMap.ContainsKey(curVendorId + "," + cfcTempString))
                                {
                                    cfcMean = cycCfcDefMap[curVendorId + "," + cfcTempString].LcMeaning;
                                }
                                // cfcNum is this row's count; cfcSectorNum is the running
                                // per-sector-per-code total stored in dicNeCfcNum.
                                cfcNum = Convert.ToInt32(dr["countof" + mzSectorOid]);
                                cfcSectorNum = cfcNum;
                                if (dicNeCfcNum.ContainsKey(sectorOid + "_" + cfcTempString))
                                {
                                    cfcSectorNum += dicNeCfcNum[sectorOid + "_" + cfcTempString];
                                    dicNeCfcNum.Remove(sectorOid + "_" + cfcTempString);
                                }
                                dicNeCfcNum.Add(sectorOid + "_" + cfcTempString, cfcSectorNum);

                                // The sector-group table receives this row's own code count, not
                                // the running per-code total.
                                CfcQryFunc.saveNeGroupMtRst(mNeGroupTable, sectorOid, sectorName, cfcId, groupName, curSectorNum, allSectorNum, cfcTempString, cfcNum, cfcMean);
                            }
                        }
                    }
                }
            }
            else
            {
                //按单个cfc用户选择的范围收集扇区数据
                dataLocTemp = dataSummaryTemp.SelectGroupByInto("", "count(cfc)," + mzSectorOid + ",cfc,call_start_time", "", 
                                                                            mzSectorOid + ",call_start_time,cfc");
                // Single mode per sector: the count is read from "countofcfc", and rows need both
                // a sector id and a code.
                if (dataLocTemp.Rows.Count > 0)
                {
                    foreach (DataRow dr in dataLocTemp.Rows)
                    {
                        if (dr[mzSectorOid] != DBNull.Value && dr["cfc"] != DBNull.Value)
                        {
                            sectorOid = dr[mzSectorOid].ToString();
                            sector = CSector.GetById(sectorOid);
                            if (sector != null)
                            {
                                sectorName = sector.ChinaName;
                            }

                            cfcFilter = mzSectorOid + " = '" + sectorOid + "' and call_start_time = '" + dr["call_start_time"].ToString().Trim() + "' ";
                            if (!dicErrorSummaryTemp.ContainsKey(cfcFilter))
                            {
                                allSectorNum = dataSummaryTemp.Select(cfcFilter).Length;
                                if (dicNeAllNum.ContainsKey(sectorOid))
                                {
                                    allSectorNum += dicNeAllNum[sectorOid];
                                    dicNeAllNum.Remove(sectorOid);
                                }
                                dicNeAllNum.Add(sectorOid, allSectorNum);
                                dicErrorSummaryTemp.Add(cfcFilter, "");
                            }

                            cfcTempString = dr["cfc"].ToString();
                            selCfcIdTemp = dicSelCfcBscId[curVendorId];
                            // The code must parse as an integer for the membership test against
                            // the vendor's numeric selection.
                            if (selCfcIdTemp.Contains(Convert.ToInt32(cfcTempString)))
                            {
                                cfcMean = "";
                                if (cycCfcDefMap.ContainsKey(curVendorId + "," + cfcTempString))
                                {
                                    cfcMean = cycCfcDefMap[curVendorId + "," + cfcTempString].LcMeaning;
                                }
                                // Writes this row's count against the sector's accumulated total.
                                CfcQryFunc.saveNeMtRst(mNeTable, sectorOid, sectorName, dr["cfc"].ToString(), cfcMean, Convert.ToInt32(dr["countofcfc"]), allSectorNum);
                            }
                        }
                    }
                }
            }

            //统计时间段表
            Dictionary<DateTime, int> dicCallTime = new Dictionary<DateTime, int>();
            // Sorted time points used as buckets; it must be non-null, since both time loops
            // iterate it.
            dicCallTime = cfcQryResult._cfcTotalTime;

            int cfcBaseTotalTimeAllNum = 0;
            string CfcBaseTimeFilter = "";

            //按分组统计
            if (isGroup)
            {
                // Groups by sector, start time, time_stamp, hour, five-minute slot and code, so
                // each row is one code in one slot of one sector.
                dataLocTemp = dataSummaryTemp.SelectGroupByInto("", "count(" + mzSectorOid + ")," + mzSectorOid + ",call_start_time,time_stamp,s_hour,s_5min,cfc", "", mzSectorOid +
                                                                  ",call_start_time,time_stamp,s_hour,s_5min,cfc");
                if (dataLocTemp.Rows.Count > 0)
                {
                    foreach (DataRow dr in dataLocTemp.Rows)
                    {
                        if (dr[mzSectorOid] != DBNull.Value)
                        {
                            // call_start_time must hold a DateTime value; the cast fails on
                            // anything else.
                            callStartTime = (DateTime)dr["call_start_time"];
                            callTimeTemp = DateTime.MinValue;
                            // Picks the latest time point not after the call start. Example:
                            // points 10:00, 10:15, 10:30 and a call at 10:20 give 10:15; with no
                            // earlier point the bucket stays DateTime.MinValue.
                            foreach (KeyValuePair<DateTime, int> pd in dicCallTime)
                            {
                                if (pd.Key > callStartTime)
                                {
                                    continue;
                                }
                                if (pd.Key > callTimeTemp)
                                {
                                    callTimeTemp = pd.Key;
                                }
                            }
                            cfcTempString = dr["cfc"].ToString();
                            if (dicSelCfcBscTemp.ContainsKey(curVendorId + "_" + cfcTempString))
                            {
                                sectorOid = dr[mzSectorOid].ToString();
                                sector = CSector.GetById(sectorOid);
                                if (sector != null)
                                {
                                    sectorName = sector.ChinaName;
                                }

                                //计算小于当前时间的
                                callStartTime5Min = Convert.ToInt32(dr["s_5min"]);
                                callStartTimeHour = Convert.ToInt32(dr["s_hour"]);
                                cfcTime = dr["time_stamp"].ToString();

                                // Selects this sector's rows with an earlier time_stamp, or the
                                // same time_stamp and a five-minute slot up to the current one,
                                // giving a cumulative count up to this slot.
                                CfcBaseTimeFilter = mzSectorOid + "= '" + sectorOid + "' and ( time_stamp<'" + cfcTime +
                                                        "' or ( time_stamp='" + cfcTime + "' and s_5min <= " + callStartTime5Min + "))";
                                // Each distinct cutoff is counted once; repeated rows for the same
                                // cutoff reuse allTimeNum as last set.
                                if (!dicTimeFilterTemp.ContainsKey(CfcBaseTimeFilter))
                                {
                                    // The base is read from dicCfcTimeAllNum, which is not updated
                                    // until after both loops, so every cutoff in this call adds to
                                    // the same base from earlier calls.
                                    if (dicCfcTimeAllNum.ContainsKey(sectorOid))
                                    {
                                        cfcBaseTotalTimeAllNum = dicCfcTimeAllNum[sectorOid];
                                    }
                                    else
                                    {
                                        cfcBaseTotalTimeAllNum = 0;
                                    }

                                    // Example: base 50 and 8 rows up to this slot give 58, which
                                    // is also stored as the sector's latest cumulative total.
                                    allTimeNum = dataSummaryTemp.Select(CfcBaseTimeFilter).Length + cfcBaseTotalTimeAllNum;
                                    // Replaced, not added, so dicTimeAllNumTemp keeps the latest
                                    // cumulative value per sector.
                                    if (dicTimeAllNumTemp.ContainsKey(sectorOid))
                                    {
                                        dicTimeAllNumTemp.Remove(sectorOid);
                                    }
                                    dicTimeAllNumTemp.Add(sectorOid, allTimeNum);

                                    dicTimeFilterTemp.Add(CfcBaseTimeFilter, "");
                                }

                                cfcId = dicSelCfcBscTemp[curVendorId + "_" + cfcTempString];
                                groupName = dicGroupName[curVendorId + "_" + cfcId];

                                cfcMean = "";
                                if (cycCfcDefMap.ContainsKey(curVendorId + "," + cfcTempString))
                                {
                                    cfcMean = cycCfcDefMap[curVendorId + "," +
                                        cfcTempString].LcMeaning;
                                }
                                // curSectorNum accumulates per sector and group, cfcSectorNum per
                                // sector and code, both in the time counters.
                                cfcNum = Convert.ToInt32(dr["countof" + mzSectorOid]);
                                curSectorNum = cfcNum;
                                if (dicCfcTimeCurNum.ContainsKey(sectorOid + "_" + cfcId))
                                {
                                    curSectorNum += dicCfcTimeCurNum[sectorOid + "_" + cfcId];
                                    dicCfcTimeCurNum.Remove(sectorOid + "_" + cfcId);
                                }
                                dicCfcTimeCurNum.Add(sectorOid + "_" + cfcId, curSectorNum);

                                cfcSectorNum = cfcNum;
                                if (dicCfcTimeCfcNum.ContainsKey(sectorOid + "_" + cfcTempString))
                                {
                                    cfcSectorNum += dicCfcTimeCfcNum[sectorOid + "_" + cfcTempString];
                                    dicCfcTimeCfcNum.Remove(sectorOid + "_" + cfcTempString);
                                }
                                dicCfcTimeCfcNum.Add(sectorOid + "_" + cfcTempString, cfcSectorNum);

                                // The row is tagged with the bucket time string rather than the
                                // raw call start time.
                                CfcQryFunc.saveTimeGroupMtRst(mTimeGroupTable, sectorOid, sectorName, cfcId, groupName, curSectorNum, allTimeNum, callTimeTemp.ToString(), cfcTempString, cfcSectorNum, cfcMean);

                                // Counts the rows written to the time tables in this call.
                                m++;
                            }
                        }
                    }
                }
            }

            //按cfc统计
            else
            {
                // Same grouping as group mode; rows are then filtered by the vendor's numeric code
                // selection.
                dataLocTemp = dataSummaryTemp.SelectGroupByInto("", "count(" + mzSectorOid + ")," + mzSectorOid + ",call_start_time,time_stamp,s_hour,s_5min,cfc", "", mzSectorOid +
                                                                        ",call_start_time,time_stamp,s_hour,s_5min,cfc");
                if (dataLocTemp.Rows.Count > 0)
                {
                    foreach (DataRow dr in dataLocTemp.Rows)
                    {
                        if (dr[mzSectorOid] != DBNull.Value )
                        {
                            callStartTime = (DateTime)dr["call_start_time"];
                            callTimeTemp = DateTime.MinValue;
                            foreach (KeyValuePair<DateTime, int> pd in dicCallTime)
                            {
                                if (pd.Key > callStartTime)
                                {
                                    continue;
                                }
                                if (pd.Key > callTimeTemp)
                                {
                                    callTimeTemp = pd.Key;
                                }
                            }
                            cfcTempString = dr["cfc"].ToString();
                            selCfcIdTemp = dicSelCfcBscId[curVendorId];
                            // A non-numeric code makes Convert throw here.
                            if (selCfcIdTemp.Contains(Convert.ToInt32(cfcTempString)))
                            {
                                sectorOid = dr[mzSectorOid].ToString();
                                sector = CSector.GetById(sectorOid);
                                if (sector != null)
                                {
                                    sectorName = sector.ChinaName;
                                }

                                //计算小于当前时间的
                                callStartTime5Min = Convert.ToInt32(dr["s_5min"]);
                                callStartTimeHour = Convert.ToInt32(dr["s_hour"]);
                                cfcTime = dr["time_stamp"].ToString();
                                // Same cumulative cutoff filter as in group mode: earlier
                                // time_stamp, or the same time_stamp with a five-minute slot no
                                // later than this one.
                                CfcBaseTimeFilter = mzSectorOid + "= '" + sectorOid + "' and ( time_stamp<'" + cfcTime +
                                                        "' or ( time_stamp='" + cfcTime + "' and s_5min <= " + callStartTime5Min + "))";
                                if (!dicTimeFilterTemp.ContainsKey(CfcBaseTimeFilter))
                                {
                                    if (dicCfcTimeAllNum.ContainsKey(sectorOid))
                                    {
                                        cfcBaseTotalTimeAllNum = dicCfcTimeAllNum[sectorOid];
                                    }
                                    else
                                    {
                                        cfcBaseTotalTimeAllNum = 0;
                                    }

                                    allTimeNum = dataSummaryTemp.Select(CfcBaseTimeFilter).Length + cfcBaseTotalTimeAllNum;
                                    if (dicTimeAllNumTemp.ContainsKey(sectorOid))
                                    {
                                        dicTimeAllNumTemp.Remove(sectorOid);
                                    }
                                    dicTimeAllNumTemp.Add(sectorOid, allTimeNum);

                                    dicTimeFilterTemp.Add(CfcBaseTimeFilter, "");
                                }

                                // Running count per sector and code, keyed "sector_code".
                                cfcNum = Convert.ToInt32(dr["countof" + mzSectorOid]);
                                curSectorNum = cfcNum;
                                if (dicCfcTimeCurNum.ContainsKey(sectorOid + "_" + cfcTempString))
                                {
                                    curSectorNum += dicCfcTimeCurNum[sectorOid + "_" + cfcTempString];
                                    dicCfcTimeCurNum.Remove(sectorOid + "_" + cfcTempString);
                                }
                                dicCfcTimeCurNum.Add(sectorOid + "_" + cfcTempString, curSectorNum);

                                cfcMean = "";
                                if (cycCfcDefMap.ContainsKey(curVendorId + "," + cfcTempString))
                                {
                                    cfcMean = cycCfcDefMap[curVendorId + "," +
                                        cfcTempString].LcMeaning;
                                }
                                    
                                // Writes the running count against the cumulative sector total,
                                // under the bucket time.
                                CfcQryFunc.saveTimeMtRst(mTimeTable, sectorOid, sectorName, cfcTempString,
                                    cfcMean, curSectorNum, allTimeNum, callTimeTemp.ToString());

                                m++;
                            }
                        }
                    }
                }
            }


            int temp = 0;
            // Replaces each sector's stored time total with the latest cumulative value from this
            // call; it is not added, because allTimeNum already includes the earlier base.
            foreach (KeyValuePair<string, int> pdsw in dicTimeAllNumTemp)
            {
                if (dicCfcTimeAllNum.ContainsKey(pdsw.Key))
                {
                    temp = pdsw.Value;
                    dicCfcTimeAllNum.Remove(pdsw.Key);
                }
                else
                {
                    temp = pdsw.Value;
                }

                dicCfcTimeAllNum.Add(pdsw.Key, temp);
            }

            //总统计条数
            cfcQryResult.CfcAllNum = allNum;
            // Writes back every counter, both per-sector and per-time, so the next batch continues
            // the totals. Unlike the BSC method, no "last" tables are set here.
            cfcQryResult.CfcDicGroupNum = dicCfcGroupNum;
            cfcQryResult.CfcDicNeAllNum = dicNeAllNum;
            cfcQryResult.CfcDicNeCurNum = dicNeCurNum;
            cfcQryResult.CfcDicNeCfcNum = dicNeCfcNum;
            cfcQryResult.CfcDicTimeAllNum = dicCfcTimeAllNum;
            cfcQryResult.CfcDicTimeCurNum = dicCfcTimeCurNum;
            cfcQryResult.CfcDicTimeCfcNum = dicCfcTimeCfcNum;
            cfcQryResult.CfcDicAltGroupCfcNum = dicCfcAltQualifiNum;
            //数据表结果
            cfcQryResult.CfcGroupTable = mGroupTable;
            cfcQryResult.CfcTable = mCfcTable;
            cfcQryResult.CfcNeGroupTable = mNeGroupTable;
            cfcQryResult.CfcNeTable = mNeTable;
            cfcQryResult.CfcTimeGroupTable = mTimeGroupTable;
            cfcQryResult.CfcTimeTable = mTimeTable;
        }
    }
}
