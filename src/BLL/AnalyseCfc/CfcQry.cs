/*
 * Queries CFC rows for a job and tallies them into statistics per group, per cfc code, per network
 * element and per time slot. The QryCfcData methods report progress through the job listener and
 * hand the fetch to CfcQryFunc.QueryCfc. GetCfcCountData and GetCfcCellCountData take such a table
 * and send vendor "4" to CfcAltQryFunc and every other vendor to the private routines here. Those
 * routines filter the rows by the cfc codes configured for the current vendor in CfcQryCfg, count
 * them at BSC or sector level, and add result rows through the CfcQryFunc save helpers. Running
 * totals live in the CfcQryResult passed in and are written back to it, so successive calls with
 * the same result object keep adding to the same counts.
 */
using System;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.BLL.AnalyseCfc;
using Ralvitor.RNOP.Common;

namespace RNOP.UIDS.CDMA.BLL.AnalyseCfc
{
    /// <summary>
    /// Two kinds of method live here. The QryCfcData methods return raw CFC rows for a query. The
    /// count methods fold one such table into a CfcQryResult owned by the caller. The class holds
    /// no state of its own apart from the optional progress listener.
    /// </summary>
    [ServiceImplementation]
    public class CfcQry : ICfcQry, IWorkComponent
    {
        /// <summary>
        /// Stays null until a caller assigns a listener; the getter below then supplies a fallback.
        /// </summary>
        private IJobProgressListener _progressListener;
        /// <summary>
        /// On every read while the field is null, the getter resolves a listener from
        /// ServiceLocator. The resolved instance is not stored back in the field, so each such read
        /// may resolve again.
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }
        #region  8配置参数

        /// <summary>
        /// Query with the fixed sector type 初始, a carrFreq of -1 and an empty cfc value array. Only
        /// the remaining filters come from the caller.
        /// </summary>
        [JobDescription("查询CFC数据")]
        public MDataTable QryCfcData8(int cityId, int vendorId, int versionId, AlysTime alysTime, bool isGroup, string[] neOid, CfcBusinessTypes[] businessTypes, bool isNetOneX)
        {
            // The sector type is not a parameter of this overload; it is always 初始 here.
            CDLSectorType cdlSectorType = CDLSectorType.初始;
            JobProgressListener.ReportWorkProgress("准备数据查询");

            MDataTable mDataTable = CfcQryFunc.QueryCfc(JobProgressListener, cityId, vendorId, versionId, alysTime, isGroup, neOid, cdlSectorType, -1, businessTypes, isNetOneX, new int[0]);
            return mDataTable;
        }

        #endregion

        #region  10配置参数

        /// <summary>
        /// Same as QryCfcData8, but the carrier frequency and the cfc value list come from the
        /// caller. The sector type stays fixed at 初始.
        /// </summary>
        [JobDescription("查询CFC数据")]
        public MDataTable QryCfcData10(int cityId, int vendorId, int versionId, AlysTime alysTime, bool isGroup,
            string[] neOid, int carrFreq, CfcBusinessTypes[] businessTypes, bool isNetOneX, int[] cfcValues)
        {
            CDLSectorType cdlSectorType = CDLSectorType.初始;
            JobProgressListener.ReportWorkProgress("准备数据查询");
            MDataTable mDataTable = CfcQryFunc.QueryCfc(JobProgressListener, cityId, vendorId, versionId, alysTime, isGroup, neOid, cdlSectorType, carrFreq, businessTypes, isNetOneX, cfcValues);

            return mDataTable;
        }

        /// <summary>
        /// The most general overload: the caller also chooses the sector type. All arguments go
        /// unchanged to CfcQryFunc.QueryCfc.
        /// </summary>
        [JobDescription("查询CFC数据")]
        public MDataTable QryCfcData11(int cityId, int vendorId, int versionId, AlysTime alysTime, bool isGroup,
            string[] neOid, CDLSectorType cdlSectorType, int carrFreq, CfcBusinessTypes[] businessTypes, bool isNetOneX, int[] cfcValues)
        {
            JobProgressListener.ReportWorkProgress("准备数据查询");
            MDataTable mDataTable = CfcQryFunc.QueryCfc(JobProgressListener, cityId, vendorId, versionId, alysTime, isGroup, neOid, cdlSectorType, carrFreq, businessTypes, isNetOneX, cfcValues);

            return mDataTable;
        }

        #endregion
        /// <summary>
        /// Folds one table of CFC rows into cfcQryResult at BSC level, with counts added to the
        /// totals already held there.
        /// </summary>
        public void GetCfcCountData(bool isGroup, string vendorId, MDataTable mDataTable, CfcQryCfg cfcQryCfg, CfcQryResult cfcQryResult)
        {
            // vendorId is trimmed only for this comparison. The untrimmed string is what gets
            // passed on and later compared with vendor ids taken from the configuration keys.
            if (vendorId.Trim() != "4")
            {//非阿朗
                AlysNewMtRst(isGroup, vendorId, mDataTable, cfcQryCfg, cfcQryResult);
            }
            else
            {//阿朗
                CfcAltQryFunc.AlysAltNewMtRst(isGroup, vendorId, mDataTable, cfcQryCfg, cfcQryResult);
            }
        }

        /// <summary>
        /// Sector-level counterpart of GetCfcCountData. isLast chooses whether rows are counted by
        /// their initial or their last sector. countMin is forwarded to the vendor routine.
        /// </summary>
        public void GetCfcCellCountData(bool isGroup, bool isLast, string vendorId, int countMin, MDataTable mDataTable, CfcQryCfg cfcQryCfg, CfcQryResult cfcQryResult)
        {
            // Same vendor split as in GetCfcCountData: "4" goes to the CfcAltQryFunc version and
            // every other id to AlysNewCellMtRst.
            if (vendorId.Trim() != "4")
            {//非阿朗
                AlysNewCellMtRst(isGroup, isLast, vendorId, countMin, mDataTable, cfcQryCfg, cfcQryResult);
            }
            else
            {//阿朗
                CfcAltQryFunc.AlysAltNewCellMtRst(isGroup, isLast, vendorId, countMin, mDataTable, cfcQryCfg, cfcQryResult);
            }
        }
        #region 新邻区定义下的结果整理
        /// <summary>
        /// 新定义下的邻区结果整理
        /// 主要统计cfc的个数、已定义cfc个数等
        /// 
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="cfcQryCfg"></param>
        private void AlysNewMtRst(bool isGroup, string curVendorId, MDataTable mDataTable, CfcQryCfg cfcQryCfg, CfcQryResult cfcQryResult)
        {
            string vendorId = "";
            string s = "", t = "";
            string cfcStrName = "";
            int selectedNum = 0;
            string cfcStr = "";
            int cfcNum = 0;
            string neOid = "";
            int countofweight = 0;
            string sWeight = "";
            int countsinglegroup = 0;
            int countof = 0;
            int countcfc = 0;
            string mmMeaning = "";
            IDictionary<string, CfcDef> cfcDefDic;
            
            MDataTable cfcGroupTable;
            MDataTable cfcTable;
            MDataTable cfcNeGroupTable;
            MDataTable cfcNeTable;
            MDataTable cfcTimeGroupTable;
            MDataTable cfcTimeTable;

            // The result tables come from cfcQryResult and receive rows in place. The same
            // references are assigned back at the end, so rows from earlier calls stay.
            cfcGroupTable = cfcQryResult.CfcGroupTable;
            cfcTable = cfcQryResult.CfcTable;
            cfcNeGroupTable = cfcQryResult.CfcNeGroupTable;
            cfcNeTable = cfcQryResult.CfcNeTable;
            cfcTimeGroupTable = cfcQryResult.CfcTimeGroupTable;
            cfcTimeTable = cfcQryResult.CfcTimeTable;
            
            // The "last" tables are created new on every call. After the write-back they hold only
            // the rows saved by this call.
            MDataTable cfcLastTimeGroupTable = CfcQryFunc.CreateRstTable(4);
            MDataTable cfcLastTimeTable = CfcQryFunc.CreateRstTable(5);

            MDataTable dt1 = new MDataTable();
            MDataTable dt2 = new MDataTable();
            MDataTable dt3 = new MDataTable();
            string curTimeClalseStr = "";
            int curTimeNum = 0;
            Dictionary<string, string> cfcFilterDic;
            Dictionary<string, string> cfcDicSel = new Dictionary<string, string>();
            Dictionary<string, string> cfcGroupIdDic;
            Dictionary<string, string> cfcIdDic = new Dictionary<string, string>();
            Dictionary<string, string> cfcDicCfc = new Dictionary<string, string>();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            Dictionary<string, List<int>> filterDefaultCfcDic = new Dictionary<string, List<int>>();
            List<int> curVendorNeList = new List<int>();

            // Counters carried over from earlier calls. Only dicGroup and dicTimeCfc get a new
            // dictionary when null. dicTimeAll and dicTimeCur are used directly further down, so
            // the caller must supply them.
            int countall = cfcQryResult.CfcAllNum;
            Dictionary<string, int> dicGroup = cfcQryResult.CfcDicGroupNum;
            Dictionary<string, int> dicTimeAll= cfcQryResult.CfcDicTimeAllNum;
            Dictionary<string, int> dicTimeCur = cfcQryResult.CfcDicTimeCurNum;
            Dictionary<string, int> dicTimeCfc = cfcQryResult.CfcDicTimeCfcNum;

            if (dicGroup == null)
            {
                dicGroup = new Dictionary<string, int>();
            }

            if (dicTimeCfc == null)
            {
                dicTimeCfc = new Dictionary<string, int>();
            }

            // Meanings of cfc codes, looked up with the key vendor + "," + cfc code; the LcMeaning
            // of a hit is written next to the count.
            cfcDefDic = CfcDef.GetDictionary();

            //定义默认值与用户定义

            if (cfcQryCfg.IsUserSet)
            {
                //用户定义
                filterDefaultCfcDic = cfcQryCfg.CfcUserSelectCfcId;
                // With IsUserSet, the user's choices from CfcQryCfg supply the cfc selection,
                // group filter, group ids and cfc-to-group map; otherwise the default versions do.
                cfcFilterDic = cfcQryCfg.CfcUserGroupFilter;
                cfcGroupIdDic = cfcQryCfg.CfcUserGroupId;
                cfcIdDic = cfcQryCfg.CfcUserCfcId;
            }
            else
            {
                filterDefaultCfcDic = cfcQryCfg.CfcDefaultSelectCfcId;
                cfcFilterDic = cfcQryCfg.CfcGroupFilter;
                cfcGroupIdDic = cfcQryCfg.CfcGroupId;
                cfcIdDic = cfcQryCfg.CfcCfcId;
            }

            //非分组情况
            if (!isGroup)
            {
                // Without grouping, the default group filter and group ids are used even when
                // IsUserSet is true. The cfc selection and the cfc map keep the choice made above.
                cfcFilterDic = cfcQryCfg.CfcGroupFilter;
                cfcGroupIdDic = cfcQryCfg.CfcGroupId;
            }

            // Group display names, later read with keys such as vendor + "_" + group id.
            Dictionary<string, string> cfcGroupName = cfcQryCfg.CfcGroupName;

            //通过过滤条件把数据过滤出来
            //1)分组情况          
            if (cfcFilterDic == null)
            {
                // With no filter there is nothing to count. Returning here leaves cfcQryResult
                // exactly as it came in.
                return;
            }

            string tahStr = "";
            if (isGroup)
            {

                //默认只查自己厂家的

                foreach (KeyValuePair<string, string> item in cfcFilterDic)
                {
                    // getCfcInfo splits a configuration key: element 0 is its vendor, element 1
                    // (used further down) its group id. Groups of any other vendor are skipped.
                    List<string> l3 = CfcQryFunc.getCfcInfo(item.Key);
                    vendorId = l3[0];
                    if (curVendorId != vendorId)
                    {
                        continue;
                    }
                    // Each value is a comma list of quoted cfc codes. Joining them gives the text
                    // of one IN clause that covers every group of this vendor.
                    if (item.Value.Length > 0)
                    {
                        tahStr = tahStr + item.Value + ",";
                    }

                    if (item.Value.Length > 0)
                    {
                        // Remembers each non-empty group so that the per-group pass further down
                        // counts only groups that took part in the filter.
                        if (!cfcDicSel.ContainsKey(item.Key))
                        {
                            cfcDicSel.Add(item.Key, item.Value);
                        }
                    }

                }

            }
            else
            {//单独
                // A vendor with no selected cfc list gets no counts, and the result is left
                // untouched.
                if (!filterDefaultCfcDic.ContainsKey(curVendorId))
                {
                    return;
                }
                curVendorNeList = filterDefaultCfcDic[curVendorId];

                for (int i = 0; i < curVendorNeList.Count; i++)
                {
                    if (curVendorNeList[i].ToString().Length > 0)
                    {
                        // Codes are quoted so the list has the same shape as the group filter
                        // values. For example, the list [12, 34] gives "'12','34',".
                        tahStr = tahStr + "'" + curVendorNeList[i].ToString() + "',";
                    }
                }
            }
            if (tahStr.Length > 0)
            {
                // Drops the trailing comma and wraps the list, so "'12','34'," becomes "cfc in
                // ('12','34')".
                tahStr = tahStr.Substring(0, tahStr.Length - 1);
                tahStr = "cfc in (" + tahStr + ")";
                // selectedNum is the number of matching rows in the whole table. dt1 holds those
                // same rows for every later count.
                selectedNum = mDataTable.Select(tahStr).Length;
                dt1 = mDataTable.Filter(tahStr);
            }
            else
            {
                return;
            }

            //确认是否有符合条件的结果
            if (dt1.Rows.Count == 0)
            {
                // No row matches the selected codes, so the method returns before any counter
                // changes.
                return;
            }


            // countall grows by this call's matching rows and is passed to the save helpers as the
            // overall total. Two calls of 40 and 60 rows give 100.
            countall = countall + selectedNum;


            //1分组情况

            string neIdName;
            if (isGroup)
            {
                foreach (KeyValuePair<string, string> item in cfcDicSel)
                {
                    List<string> l3 = CfcQryFunc.getCfcInfo(item.Key);
                    // The group id comes from the key. Groups of different keys that share a group
                    // id add into the same dicGroup entry.
                    neOid = l3[1];
                    cfcStrName = cfcGroupName[item.Key];
                    // The group count is this call's rows for the group plus the earlier total. A
                    // group with 5 rows now and 7 before stores and reports 12. Remove followed by
                    // Add replaces the stored entry.
                    dt2 = dt1.Filter("cfc in (" + item.Value + ")");
                    countsinglegroup = dt2.Rows.Count;
                    if (dicGroup.ContainsKey(neOid))
                    {
                        countsinglegroup = countsinglegroup + dicGroup[neOid];
                        dicGroup.Remove(neOid);
                    }
                    dicGroup.Add(neOid, countsinglegroup);


                    // Splitting the group value gives single quoted codes such as "'12'". Length >
                    // 2 skips empty pieces and bare quote pairs. Substring(1, Length - 2) strips
                    // the quotes, so "'12'" becomes "12".
                    string[] tagList = item.Value.Split(',');
                    for (int i = 0; i < tagList.Length; i++)
                    {
                        mmMeaning = "";
                        if (tagList[i].Length > 2)
                        {
                            // Counts rows of this call only for one code; that count is saved next
                            // to the group's accumulated count.
                            countofweight = dt1.Select("cfc in (" + tagList[i] + ")").Length;
                            if (countofweight > 0)
                            {
                                sWeight = tagList[i].Substring(1, tagList[i].Length - 2);
                                if (cfcDefDic.ContainsKey(curVendorId + "," + sWeight))
                                {
                                    mmMeaning = cfcDefDic[curVendorId + "," + sWeight].LcMeaning;
                                }
                                // One result row per code that has rows, carrying the group's
                                // running total, countall and the code's own count.
                                CfcQryFunc.saveGroupMtRst(cfcGroupTable, neOid, cfcStrName, countsinglegroup, countall, sWeight, countofweight, mmMeaning);
                            }
                        }
                    }
                }
            }


            if (!isGroup)
            {
                // Non-grouped case: one row per selected code that occurs. The code's count is
                // read from the whole table, which matches dt1 for any selected code.
                curVendorNeList = filterDefaultCfcDic[curVendorId];
                for (int i = 0; i < curVendorNeList.Count; i++)
                {
                    cfcStr = curVendorNeList[i].ToString();
                    cfcNum = mDataTable.Select(" cfc ='" + cfcStr + "' ").Length;
                    if (cfcNum > 0)
                    {
                        mmMeaning = "";
                        if (cfcDefDic.ContainsKey(curVendorId + "," + cfcStr))
                        {
                            mmMeaning = cfcDefDic[curVendorId + "," + cfcStr].LcMeaning;
                        }
                        CfcQryFunc.saveMtRst(cfcTable, cfcStr, mmMeaning, cfcNum, countall);
                    }
                }
            }
            //2)group by 获得单个邻区的数量

            foreach (KeyValuePair<string, string> item in cfcIdDic)
            {

                // cfcDicCfc keeps only the current vendor's entries of the cfc map. Its keys are
                // looked up below as vendor + "_" + cfc code, and its values are group ids.
                List<string> l3 = CfcQryFunc.getCfcInfo(item.Key);
                vendorId = l3[0];
                if (curVendorId != vendorId)
                {
                    continue;
                }
                if (!cfcDicCfc.ContainsKey(item.Key))
                {
                    cfcDicCfc.Add(item.Key, item.Value);
                }

            }


            if (isGroup)
            {
                // Counts rows per BSC, start time and code. The count column is named "countof"
                // plus the counted column, here "countofinit_bsc_oid", which the reads below use.
                dt3 = dt1.SelectGroupByInto("", "count(init_bsc_oid),init_bsc_oid,call_start_time,cfc", "", "init_bsc_oid,call_start_time,cfc");

                for (int j = 0; j < dt3.Rows.Count; j++)
                {
                    // Rows whose BSC id is null are not counted in the time statistics.
                    if (!(dt3.Rows[j]["init_bsc_oid"] == DBNull.Value))
                    {
                        t = dt3.Rows[j]["init_bsc_oid"].ToString();
                        // s receives the BSC's display name for the saved rows, and only when the
                        // lookup finds a BSC.
                        CBsc cbsc = CBsc.GetById(t);
                        if (cbsc != null)
                        {
                            s = cbsc.ChinaName;
                        }
                        // One clause per BSC and start time. dic makes sure the rows for that pair
                        // are added to the BSC's total only once, even though several codes share
                        // the pair.
                        curTimeClalseStr = " init_bsc_oid= '" + t + "' and call_start_time = '" + dt3.Rows[j]["call_start_time"].ToString().Trim() + "' ";
                        if (!dic.ContainsKey(curTimeClalseStr))
                        {
                            // curTimeNum is the BSC's running total. With 5 carried in dicTimeAll
                            // and 3 rows at this time it becomes 8, and 8 is stored back.
                            curTimeNum = dt1.Select(curTimeClalseStr).Length;
                            if (dicTimeAll.ContainsKey(t))
                            {
                                curTimeNum = curTimeNum + dicTimeAll[t];
                                dicTimeAll.Remove(t);
                            }
                            dicTimeAll.Add(t, curTimeNum);
                            dic.Add(curTimeClalseStr, "");
                        }
                        //保存按时间分组的cfc统计结果
                        neIdName = dt3.Rows[j]["cfc"].ToString();
                        // Only codes that map to a group are saved in grouped mode. Other codes at
                        // the BSC still count in curTimeNum.
                        if (cfcDicCfc.ContainsKey(curVendorId + "_" + neIdName))
                        {
                            neOid = cfcDicCfc[curVendorId + "_" + neIdName];
                            // The group name must exist for vendor + "_" + group id, because the
                            // dictionary indexer throws on a missing key.
                            cfcStrName = cfcGroupName[curVendorId + "_" + neOid];
                            // countof is the BSC's running count for the whole group, kept in
                            // dicTimeCur under "bsc_group".
                            countof = System.Convert.ToInt32(dt3.Rows[j]["countofinit_bsc_oid"]);
                            if (dicTimeCur.ContainsKey(t + "_" + neOid))
                            {
                                countof = countof + dicTimeCur[t + "_" + neOid];
                                dicTimeCur.Remove(t + "_" + neOid);
                            }
                            dicTimeCur.Add(t + "_" + neOid, countof);

                            mmMeaning = "";
                            if (cfcDefDic.ContainsKey(curVendorId + "," + neIdName))
                            {
                                mmMeaning = cfcDefDic[curVendorId + "," + neIdName].LcMeaning;
                            }
                            // countofweight is the raw count of this row. countcfc adds the
                            // running count for the single code, kept in dicTimeCfc under
                            // "bsc_code".
                            countofweight = System.Convert.ToInt32(dt3.Rows[j]["countofinit_bsc_oid"]);
                            countcfc = System.Convert.ToInt32(dt3.Rows[j]["countofinit_bsc_oid"]);
                            countcfc = countofweight;
                            if (dicTimeCfc.ContainsKey(t + "_" + neIdName))
                            {
                                countcfc = countcfc + dicTimeCfc[t + "_" + neIdName];
                                dicTimeCfc.Remove(t + "_" + neIdName);
                            }
                            dicTimeCfc.Add(t + "_" + neIdName, countcfc);

                            // The same figures go to the element table and to both time tables;
                            // the "last" copy holds only this call's rows.
                            CfcQryFunc.saveNeGroupMtRst(cfcNeGroupTable, t, s, neOid, cfcStrName, countof, curTimeNum, neIdName, countofweight, mmMeaning);
                            CfcQryFunc.saveTimeGroupMtRst(cfcTimeGroupTable, t, s, neOid, cfcStrName, countof, curTimeNum, dt3.Rows[j]["call_start_time"].ToString(), neIdName, countcfc, mmMeaning);
                            CfcQryFunc.saveTimeGroupMtRst(cfcLastTimeGroupTable, t, s, neOid, cfcStrName, countof, curTimeNum, dt3.Rows[j]["call_start_time"].ToString(), neIdName, countcfc, mmMeaning);
                        }
                    }
                }
            }
            else
            {
                // Non-grouped counts per BSC, code and start time. Here the count column is
                // "countofcfc".
                dt3 = dt1.SelectGroupByInto("", "count(cfc),init_bsc_oid,cfc,call_start_time", "", "init_bsc_oid,cfc,call_start_time");
                for (int j = 0; j < dt3.Rows.Count; j++)
                {
                    // Rows need both a BSC id and a code, since the code is parsed as a number
                    // below.
                    if (dt3.Rows[j]["init_bsc_oid"] != DBNull.Value && dt3.Rows[j]["cfc"] != DBNull.Value)
                    {
                        t = dt3.Rows[j]["init_bsc_oid"].ToString();
                        CBsc cbsc = CBsc.GetById(t);
                        if (cbsc != null)
                        {
                            s = cbsc.ChinaName;
                        }
                        curTimeClalseStr = " init_bsc_oid= '" + t + "' and call_start_time = '" + dt3.Rows[j]["call_start_time"].ToString().Trim() + "' ";
                        if (!dic.ContainsKey( curTimeClalseStr))
                        {
                            curTimeNum = dt1.Select(curTimeClalseStr).Length;
                            if (dicTimeAll.ContainsKey(t))
                            {
                                curTimeNum = curTimeNum + dicTimeAll[t];
                                dicTimeAll.Remove(t);
                            }
                            dicTimeAll.Add(t, curTimeNum);
                            dic.Add(curTimeClalseStr, "");
                        }
                        //保存按时间分组的cfc统计结果
                        neIdName = dt3.Rows[j]["cfc"].ToString();
                        mmMeaning = "";
                        if (cfcDefDic.ContainsKey(curVendorId + "," + neIdName))
                        {
                            mmMeaning = cfcDefDic[curVendorId + "," + neIdName].LcMeaning;
                        }
                        // The code text must parse as an integer; Convert.ToInt32 throws
                        // otherwise. Only codes in the vendor's selected list are saved.
                        curVendorNeList = filterDefaultCfcDic[curVendorId];

                        if (curVendorNeList.Contains(System.Convert.ToInt32(neIdName)))
                        {
                            // The running count per BSC and code is kept in dicTimeCur under
                            // "bsc_code". In this mode the key holds no group id.
                            countof = System.Convert.ToInt32(dt3.Rows[j]["countofcfc"]);
                            if (dicTimeCur.ContainsKey(t + "_" + neIdName))
                            {
                                countof = countof + dicTimeCur[t + "_" + neIdName];
                                dicTimeCur.Remove(t + "_" + neIdName);
                            }
                            dicTimeCur.Add(t + "_" + neIdName, countof);

                            // The element table gets this row's raw count, while both time tables
                            // get the running count.
                            CfcQryFunc.saveNeMtRst(cfcNeTable, t, s, dt3.Rows[j]["cfc"].ToString(), mmMeaning,
                                                   System.Convert.ToInt32(dt3.Rows[j]["countofcfc"]), curTimeNum);
                            CfcQryFunc.saveTimeMtRst(cfcTimeTable, t, s, dt3.Rows[j]["cfc"].ToString(), mmMeaning, countof, curTimeNum, dt3.Rows[j]["call_start_time"].ToString());

                            CfcQryFunc.saveTimeMtRst(cfcLastTimeTable, t, s, dt3.Rows[j]["cfc"].ToString(), mmMeaning, countof, curTimeNum, dt3.Rows[j]["call_start_time"].ToString());
                        }


                    }
                }
            }


            // All counters and tables go back into cfcQryResult, so the next call starts from
            // these totals.
            cfcQryResult.CfcAllNum = countall;
            cfcQryResult.CfcDicGroupNum = dicGroup;
            cfcQryResult.CfcDicTimeAllNum = dicTimeAll;
            cfcQryResult.CfcDicTimeCurNum = dicTimeCur;
            cfcQryResult.CfcDicTimeCfcNum = dicTimeCfc;
            cfcQryResult.CfcGroupTable = cfcGroupTable;
            cfcQryResult.CfcTable = cfcTable;
            cfcQryResult.CfcNeGroupTable = cfcNeGroupTable;
            cfcQryResult.CfcNeTable = cfcNeTable;
            cfcQryResult.CfcTimeGroupTable = cfcTimeGroupTable;
            cfcQryResult.CfcTimeTable = cfcTimeTable;

            // These replace whatever "last" tables the result held before, so they show only this
            // call.
            cfcQryResult.CfcLastTimeGroupTable = cfcLastTimeGroupTable;
            cfcQryResult.CfcLastTimeTable = cfcLastTimeTable;

            // dic only prevents double counting within one call and is not kept.
            dic.Clear();                   

        }
        /// <summary>
        /// Sector-level version of AlysNewMtRst. A first pass counts per sector and start time into
        /// the element tables. A second pass counts per sector and 5-minute slot into the time
        /// tables and labels each row with the latest _cfcTotalTime key not after its start time.
        /// Sector counters live in dicNe*, time counters in dicTime*, all carried in cfcQryResult.
        /// </summary>
        private void AlysNewCellMtRst(bool isGroup, bool isLast, string curVendorId, int CountMin, MDataTable mDataTable, CfcQryCfg cfcQryCfg, CfcQryResult cfcQryResult)
        {
            string vendorId = "";
            string s = "", t = "";
            string cfcStrName = "";
            int selectedNum = 0;
            string cfcStr = "";
            int cfcNum = 0;
            string neOid = "";
            int countofweight = 0;
            string sWeight = "";
            int timeNum = 0;
            int countsinglegroup = 0;
            int countof = 0;
            int countcfc = 0;
            string mmMeaning = "";
            IDictionary<string, CfcDef> cfcDefDic;

            MDataTable cfcGroupTable;
            MDataTable cfcTable;
            MDataTable cfcNeGroupTable;
            MDataTable cfcNeTable;
            MDataTable cfcTimeGroupTable;
            MDataTable cfcTimeTable;

            // Result tables come from cfcQryResult and receive rows in place, as in AlysNewMtRst.
            cfcGroupTable = cfcQryResult.CfcGroupTable;
            cfcTable = cfcQryResult.CfcTable;
            cfcNeGroupTable = cfcQryResult.CfcNeGroupTable;
            cfcNeTable = cfcQryResult.CfcNeTable;
            cfcTimeGroupTable = cfcQryResult.CfcTimeGroupTable;
            cfcTimeTable = cfcQryResult.CfcTimeTable;


            // Created new on every call, but no step here adds rows to them, so cfcQryResult
            // receives empty "last" tables.
            MDataTable cfcLastTimeGroupTable = CfcQryFunc.CreateRstTable(4);
            MDataTable cfcLastTimeTable = CfcQryFunc.CreateRstTable(5);
            MDataTable dt1;
            DataView dataView;
            MDataTable dt2=new MDataTable();
            MDataTable dt4;
            DateTime dt;
            int curTimeClalseStrSum = CountMin / 5;
            int curTimeNum=0;
            string curTimeClalseStr="";
            int curTimeStamp = 0;
            int curHourStamp = 0;
            Dictionary<string, string> cfcFilterDic;
            Dictionary<string, string> cfcDicSel = new Dictionary<string, string>();
            Dictionary<string, string> cfcGroupIdDic;
            Dictionary<string, string> cfcIdDic = new Dictionary<string, string>();
            int timeAllNum = 0;
            Dictionary<string, string> cfcGroupName;

            Dictionary<string, string> cfcDicCfc = new Dictionary<string, string>();
            Dictionary<string, string> dic3 = new Dictionary<string, string>();
            Dictionary<string, string> dic4 = new Dictionary<string, string>();
            Dictionary<string, List<int>> filterDefaultCfcDic = new Dictionary<string, List<int>>();
            List<int> curVendorNeList = new List<int>();

            // Every carried counter gets a new dictionary when null, so a result object that was
            // never filled can be passed.
            int countall = cfcQryResult.CfcAllNum;
            // dicCount collects the newest cumulative total per sector during the time pass.
            // dicTimeAll is only updated from it after that pass.
            Dictionary<string, int> dicCount = new Dictionary<string, int>();
            Dictionary<string, int> dicGroup = cfcQryResult.CfcDicGroupNum;
            Dictionary<string, int> dicTimeAll = cfcQryResult.CfcDicTimeAllNum;
            Dictionary<string, int> dicTimeCur = cfcQryResult.CfcDicTimeCurNum;
            Dictionary<string, int> dicTimeCfc = cfcQryResult.CfcDicTimeCfcNum;
            Dictionary<string, int> dicNeAll = cfcQryResult.CfcDicNeAllNum;
            Dictionary<string, int> dicNeCur = cfcQryResult.CfcDicNeCurNum;
            Dictionary<string, int> dicNeCfc = cfcQryResult.CfcDicNeCfcNum;

            if (dicGroup == null)
            {
                dicGroup = new Dictionary<string, int>();
            }

            if (dicTimeCfc == null)
            {
                dicTimeCfc = new Dictionary<string, int>();
            }
            if (dicTimeCur == null)
            {
                dicTimeCur = new Dictionary<string, int>();
            }
            if (dicTimeAll == null)
            {
                dicTimeAll = new Dictionary<string, int>();
            }

            if (dicNeCfc == null)
            {
                dicNeCfc = new Dictionary<string, int>();
            }
            if (dicNeCur == null)
            {
                dicNeCur = new Dictionary<string, int>();
            }
            if (dicNeAll == null)
            {
                dicNeAll = new Dictionary<string, int>();
            }
            cfcDefDic = CfcDef.GetDictionary();
            string neId = "";
            // The sector column is chosen once. Every group-by, clause and count column name below
            // is built from it, such as "countoflast_sector_oid" when isLast is true.
            if (!isLast)
            {
                neId = "init_sector_oid";
            }
            else
            {
                neId = "last_sector_oid";
            }
            //定义默认值与用户定义

            if (cfcQryCfg.IsUserSet)
            {
                //用户定义
                filterDefaultCfcDic = cfcQryCfg.CfcUserSelectCfcId;
                cfcFilterDic = cfcQryCfg.CfcUserGroupFilter;
                cfcGroupIdDic = cfcQryCfg.CfcUserGroupId;
                cfcIdDic = cfcQryCfg.CfcUserCfcId;
            }
            else
            {
                filterDefaultCfcDic = cfcQryCfg.CfcDefaultSelectCfcId ;
                cfcFilterDic = cfcQryCfg.CfcGroupFilter;
                cfcGroupIdDic = cfcQryCfg.CfcGroupId;
                cfcIdDic = cfcQryCfg.CfcCfcId;
            }

            //非分组情况
            if (!isGroup)
            {
                // As in AlysNewMtRst, the non-grouped case always uses the default group filter
                // and group ids.
                cfcFilterDic = cfcQryCfg.CfcGroupFilter;
                cfcGroupIdDic = cfcQryCfg.CfcGroupId;
            }
            cfcGroupName = cfcQryCfg.CfcGroupName;

            //通过过滤条件把数据过滤出来
            //1)分组情况          
            if (cfcFilterDic == null)
            {
                return;
            }

            int num3a = 0;

            string tahStr = "";
            if (isGroup)
            {

                //默认只查自己厂家的

                foreach (KeyValuePair<string, string> item in cfcFilterDic)
                {
                    List<string> l3 = CfcQryFunc.getCfcInfo(item.Key);
                    vendorId = l3[0];
                    if (curVendorId != vendorId)
                    {
                        continue;
                    }
                    if (item.Value.Length > 0)
                    {
                        tahStr = tahStr + item.Value + ",";
                    }

                    if (item.Value.Length > 0)
                    {
                        if (!cfcDicSel.ContainsKey(item.Key))
                        {
                            cfcDicSel.Add(item.Key, item.Value);
                        }
                    }

                }              
            }
            else
            {//单独
                if (!filterDefaultCfcDic.ContainsKey(curVendorId))
                {
                    return;
                }
                curVendorNeList =filterDefaultCfcDic[curVendorId];

                for (int i = 0; i < curVendorNeList.Count; i++)
                {
                    if (curVendorNeList[i].ToString().Length > 0)
                    {
                        tahStr = tahStr + "'" + curVendorNeList[i].ToString() + "',";
                    }
                }
            }
            if (tahStr.Length > 0)
            {
                tahStr = tahStr.Substring(0, tahStr.Length - 1);
                tahStr = "cfc in (" + tahStr + ")";
                // selectedNum counts matching rows in the whole table, and countall grows by that
                // amount below. With 30 matches and 70 carried in, countall becomes 100.
                selectedNum = mDataTable.Select(tahStr).Length;
                dt1 = mDataTable.Filter(tahStr);
            }
            else
            {
                return;
            }

            //确认是否有符合条件的结果
            if (dt1.Rows.Count == 0)
            {
                // No rows for the selected codes: the method returns before any counter or table
                // changes.
                return;
            }


            countall = countall + selectedNum;


            //1分组情况

            string neIdName;
            int num4a = 0;
            if (isGroup)
            {
                foreach (KeyValuePair<string, string> item in cfcDicSel)
                {
                    List<string> l3 = CfcQryFunc.getCfcInfo(item.Key);
                    neOid = l3[1];
                    // Group counts add up across calls in dicGroup, as in AlysNewMtRst.
                    cfcStrName = cfcGroupName[item.Key];
                    dt2 = dt1.Filter("cfc in (" + item.Value + ")");
                    countsinglegroup = dt2.Rows.Count;
                    if (dicGroup.ContainsKey(neOid))
                    {
                        countsinglegroup = countsinglegroup + dicGroup[neOid];
                        dicGroup.Remove(neOid);
                    }
                    dicGroup.Add(neOid, countsinglegroup);

                    string[] tagList = item.Value.Split(',');
                    for (int i = 0; i < tagList.Length; i++)
                    {
                        mmMeaning = "";
                        if (tagList[i].Length > 2)
                        {
                            // Per-code row count for this call. Tags of two characters or fewer
                            // (empty or bare quotes) are skipped.
                            countofweight = dt1.Select("cfc in (" + tagList[i] + ")").Length;
                            if (countofweight > 0)
                            {
                                sWeight = tagList[i].Substring(1, tagList[i].Length - 2);
                                if (cfcDefDic.ContainsKey(curVendorId + "," + sWeight))
                                {
                                    mmMeaning = cfcDefDic[curVendorId + "," + sWeight].LcMeaning;
                                }
                                CfcQryFunc.saveGroupMtRst(cfcGroupTable, neOid, cfcStrName, countsinglegroup, countall, sWeight, countofweight, mmMeaning);
                            }
                        }
                    }
                }
            }


            if (!isGroup)
            {
                // Non-grouped case: one summary row per selected code found in the table.
                curVendorNeList =filterDefaultCfcDic[curVendorId];
                for (int i = 0; i < curVendorNeList.Count; i++)
                {
                    cfcStr = curVendorNeList[i].ToString();
                    cfcNum = mDataTable.Select(" cfc ='" + cfcStr + "' ").Length;
                    if (cfcNum > 0)
                    {
                        mmMeaning = "";
                        if (cfcDefDic.ContainsKey(curVendorId + "," + cfcStr))
                        {
                            mmMeaning = cfcDefDic[curVendorId + "," + cfcStr].LcMeaning;
                        }
                        CfcQryFunc.saveMtRst(cfcTable, cfcStr, mmMeaning, cfcNum, countall);
                    }
                }
            }
            //2)group by 获得单个邻区的数量
            //4统计分析
            foreach (KeyValuePair<string, string> item in cfcIdDic)
            {

                // Keeps only the current vendor's code-to-group entries, keyed vendor + "_" +
                // code.
                List<string> l3 = CfcQryFunc.getCfcInfo(item.Key);
                vendorId = l3[0];
                if (curVendorId != vendorId)
                {
                    continue;
                }
                if (!cfcDicCfc.ContainsKey(item.Key))
                {
                    cfcDicCfc.Add(item.Key, item.Value);
                }

            }

            
            if (isGroup)
            {
                // First pass: counts per sector, start time and code. The count column is
                // "countof" plus the sector column.
                dt4 = dt1.SelectGroupByInto("", string.Concat(new object[] { "count(", neId, "),", neId, ",call_start_time,cfc" }), "", string.Concat(new object[] { neId, ",call_start_time,cfc" }));
                if (dt4.Rows.Count > 0)
                {

                    for (int j = 0; j < dt4.Rows.Count; j++)
                    {
                        if (!(dt4.Rows[j][neId] == DBNull.Value))
                        {
                            t = dt4.Rows[j][neId].ToString();
                            RNOP.UIDS.CDMA.Model.CSector csector = CSector.GetById(t);
                            if (csector != null)
                            {
                                s = csector.ChinaName;
                            }
                            // dic3 adds the rows of each sector and start time to dicNeAll only
                            // once. num3a is the sector's running total, e.g. 4 carried plus 6 now
                            // gives 10.
                            curTimeClalseStr = neId + " = '" + t + "' and call_start_time = '" + dt4.Rows[j]["call_start_time"].ToString().Trim() + "' ";
                            if (!dic3.ContainsKey(curTimeClalseStr))
                            {
                                num3a = dt1.Select(curTimeClalseStr).Length;
                                if (dicNeAll.ContainsKey(t))
                                {
                                    num3a = num3a + dicNeAll[t];
                                    dicNeAll.Remove(t);
                                }
                                dicNeAll.Add(t, num3a);
                                dic3.Add(curTimeClalseStr, "");
                            }

                            //保存按时间分组的cfc统计结果
                            neIdName = dt4.Rows[j]["cfc"].ToString();
                            // For codes mapped to a group, dicNeCur keeps the running count under
                            // "sector_group" and dicNeCfc keeps the per-code running count under
                            // "sector_code".
                            if (cfcDicCfc.ContainsKey(curVendorId + "_" + neIdName))
                            {
                                neOid = cfcDicCfc[curVendorId + "_" + neIdName];
                                cfcStrName = cfcGroupName[curVendorId + "_" + neOid];
                                countof = System.Convert.ToInt32(dt4.Rows[j]["countof" + neId]);
                                if (dicNeCur.ContainsKey(t + "_" + neOid))
                                {
                                    countof = countof + dicNeCur[t + "_" + neOid];
                                    dicNeCur.Remove(t + "_" + neOid);
                                }
                                dicNeCur.Add(t + "_" + neOid, countof);

                                mmMeaning = "";
                                if (cfcDefDic.ContainsKey(curVendorId + "," + neIdName))
                                {
                                    mmMeaning = cfcDefDic[curVendorId + "," + neIdName].LcMeaning;
                                }
                                countofweight = System.Convert.ToInt32(dt4.Rows[j]["countof" + neId]);
                                countcfc = System.Convert.ToInt32(dt4.Rows[j]["countof" + neId]);
                                countcfc = countofweight;
                                if (dicNeCfc.ContainsKey(t + "_" + neIdName))
                                {
                                    countcfc = countcfc + dicNeCfc[t + "_" + neIdName];
                                    dicNeCfc.Remove(t + "_" + neIdName);
                                }
                                dicNeCfc.Add(t + "_" + neIdName, countcfc);

                                // This pass writes only the element group table; the time tables
                                // are filled in the second pass.
                                CfcQryFunc.saveNeGroupMtRst(cfcNeGroupTable,t, s, neOid, cfcStrName, countof, num3a, neIdName, countofweight, mmMeaning);
                               
                            }

                        }

                    }

                }
            }
            else
            {
                 // Non-grouped first pass. The count column is "countofcfc", and the raw count
                 // goes to the element table with no running count per code.
                 dt4 = dt1.SelectGroupByInto("", string.Concat(new object[] { "count(cfc),", neId, ",cfc,call_start_time" }), "", string.Concat(new object[] { neId, ",call_start_time,cfc" }));
                if (dt4.Rows.Count > 0)
                {

                    for (int j = 0; j < dt4.Rows.Count; j++)
                    {
                        if (dt4.Rows[j][neId] != DBNull.Value && dt4.Rows[j]["cfc"] != DBNull.Value)
                        {
                            t = dt4.Rows[j][neId].ToString();
                            RNOP.UIDS.CDMA.Model.CSector csector = CSector.GetById(t);
                            if (csector != null)
                            {
                                s = csector.ChinaName;
                            }
                            curTimeClalseStr = neId + " = '" + t + "' and call_start_time = '" + dt4.Rows[j]["call_start_time"].ToString().Trim() + "' ";
                            if (!dic3.ContainsKey(curTimeClalseStr))
                            {
                                num3a = dt1.Select(curTimeClalseStr).Length;
                                if (dicNeAll.ContainsKey(t))
                                {
                                    num3a = num3a + dicNeAll[t];
                                    dicNeAll.Remove(t);
                                }
                                dicNeAll.Add(t, num3a);
                                dic3.Add(curTimeClalseStr, "");
                            }

                            //保存按时间分组的cfc统计结果
                            neIdName = dt4.Rows[j]["cfc"].ToString();                            
                            mmMeaning = "";
                            if (cfcDefDic.ContainsKey(curVendorId + "," + neIdName))
                            {
                                mmMeaning = cfcDefDic[curVendorId + "," + neIdName].LcMeaning;
                            }

                            curVendorNeList =filterDefaultCfcDic[curVendorId];
                            // The code must parse as an integer, and only codes in the vendor's
                            // selected list are saved.
                            if (curVendorNeList.Contains(System.Convert.ToInt32(neIdName)))
                            {
                                CfcQryFunc.saveNeMtRst(cfcNeTable, t, s, dt4.Rows[j]["cfc"].ToString(), mmMeaning,
                                                      System.Convert.ToInt32(dt4.Rows[j]["countofcfc"]), num3a);
                                
                                
                            }
                        }
                    }
                }

            }
            //统计当前区域的总数量
            //保存当前区域的总数
            Dictionary<DateTime, int> _cfcTotalTime = new Dictionary<DateTime, int>();
            // Time keys from the result. The loops below enumerate them, so
            // cfcQryResult._cfcTotalTime must not be null.
            _cfcTotalTime = cfcQryResult._cfcTotalTime;
            RNOP.UIDS.CustomObjects.AlysTime curAlysTime = cfcQryCfg.CfcAlysTime;

            string s_time = "";
            if (isGroup)
            {
                // Second pass: adds time_stamp, s_hour and s_5min to the grouping, so each row is
                // one sector, 5-minute slot and code.
                dt4 = dt1.SelectGroupByInto("", string.Concat(new object[] { "count(", neId, "),", neId, ",call_start_time,time_stamp,s_hour,s_5min,cfc" }), "", string.Concat(new object[] { neId, ",call_start_time,time_stamp,s_hour,s_5min,cfc" }));
                if (dt4.Rows.Count > 0)
                {
                    for (int j = 0; j < dt4.Rows.Count; j++)
                    {
                        if (!(dt4.Rows[j][neId] == DBNull.Value))
                        {
                            // call_start_time must hold a DateTime, because the cast throws on any
                            // other value, DBNull included.
                            dt = (DateTime)dt4.Rows[j]["call_start_time"];
                            DateTime newKey = System.DateTime.MinValue;
                            // Picks the latest key not after the row's start time. With keys
                            // 08:00, 09:00 and 10:00, a start at 09:30 gives 09:00. With no such
                            // key it stays DateTime.MinValue.
                            foreach (KeyValuePair<DateTime, int> item in _cfcTotalTime)
                            {

                                if (item.Key > dt)
                                {
                                    continue;
                                }
                                if (item.Key > newKey)
                                {
                                    newKey = item.Key;
                                }
                            }

                            neIdName = dt4.Rows[j]["cfc"].ToString();
                            // Grouped mode: only codes mapped to a group reach the cumulative
                            // count and the save.
                            if (cfcDicCfc.ContainsKey(curVendorId + "_" + neIdName))
                            {
                                t = dt4.Rows[j][neId].ToString();
                                RNOP.UIDS.CDMA.Model.CSector csector = CSector.GetById(t);
                                if (csector != null)
                                {
                                    s = csector.ChinaName;
                                }
                                curTimeStamp = System.Convert.ToInt32(dt4.Rows[j]["s_5min"]);
                                curHourStamp = System.Convert.ToInt32(dt4.Rows[j]["s_hour"]);
                                s_time = dt4.Rows[j]["time_stamp"].ToString();
                                // Counts the sector's rows up to and including this slot: earlier
                                // time_stamp values, or the same time_stamp with s_5min no greater
                                // than this one. Slot 3 takes s_5min 0 to 3 of the current stamp.
                                curTimeClalseStr = neId + "= '" + t + "' and ( time_stamp<'" + s_time + "' or ( time_stamp='" + s_time + "' and s_5min <= " + curTimeStamp + "))";
                                if (!dic4.ContainsKey(curTimeClalseStr))
                                {
                                    // dicTimeAll still holds the total from before this call,
                                    // since this loop never writes it. Every cumulative count here
                                    // adds the same carried-in total.
                                    if (dicTimeAll.ContainsKey(t))
                                    {
                                        timeAllNum = dicTimeAll[t];
                                    }
                                    else
                                    {
                                        timeAllNum = 0;
                                    }
                                    curTimeNum = dt1.Select(curTimeClalseStr).Length + timeAllNum;

                                    // Each sector keeps only its most recently computed cumulative
                                    // total. It goes into dicTimeAll after the loop.
                                    if (dicCount.ContainsKey(t))
                                    {
                                        dicCount.Remove(t);
                                    }
                                    dicCount.Add(t, curTimeNum);
                                    dic4.Add(curTimeClalseStr, "");
                                }
                                neOid = cfcDicCfc[curVendorId + "_" + neIdName];
                                cfcStrName = cfcGroupName[curVendorId + "_" + neOid];
                                countof = System.Convert.ToInt32(dt4.Rows[j]["countof" + neId]);
                                countcfc = System.Convert.ToInt32(dt4.Rows[j]["countof" + neId]);
                                // countcfc is the running count per sector and group, kept in
                                // dicTimeCur. countofweight is the running count per sector and
                                // code, kept in dicTimeCfc.
                                if (dicTimeCur.ContainsKey(t + "_" + neOid))
                                {
                                    countcfc = countcfc + dicTimeCur[t + "_" + neOid];
                                    dicTimeCur.Remove(t + "_" + neOid);
                                }
                                dicTimeCur.Add(t + "_" + neOid, countcfc);

                                countofweight = countof;
                                if (dicTimeCfc.ContainsKey(t + "_" + neIdName))
                                {
                                    countofweight = countofweight + dicTimeCfc[t + "_" + neIdName];
                                    dicTimeCfc.Remove(t + "_" + neIdName);
                                }
                                dicTimeCfc.Add(t + "_" + neIdName, countofweight);

                                mmMeaning = "";
                                if (cfcDefDic.ContainsKey(curVendorId + "," + neIdName))
                                {
                                    mmMeaning = cfcDefDic[curVendorId + "," + neIdName].LcMeaning;
                                }


                                // The time label is newKey, not the row's own start time, so rows
                                // from several slots can share one label.
                                CfcQryFunc.saveTimeGroupMtRst(cfcTimeGroupTable, t, s, neOid, cfcStrName, countcfc, curTimeNum, newKey.ToString(), neIdName, countofweight, mmMeaning);
                                num4a++;
                            }


                        }

                    }

                }
            }
            else
            {
                dt4 = dt1.SelectGroupByInto("", string.Concat(new object[] { "count(", neId, "),", neId, ",call_start_time,time_stamp,s_hour,s_5min,cfc" }), "", string.Concat(new object[] { neId, ",call_start_time,time_stamp,s_hour,s_5min,cfc" }));
                if (dt4.Rows.Count > 0)
                {
                    for (int j = 0; j < dt4.Rows.Count; j++)
                    {
                        if (!(dt4.Rows[j][neId] == DBNull.Value))
                        {
                            dt = (DateTime)dt4.Rows[j]["call_start_time"];
                            DateTime newKey = System.DateTime.MinValue;
                            foreach (KeyValuePair<DateTime, int> item in _cfcTotalTime)
                            {

                                if (item.Key > dt)
                                {
                                    continue;
                                }
                                if (item.Key > newKey)
                                {
                                    newKey = item.Key;
                                }
                            }
                            neIdName = dt4.Rows[j]["cfc"].ToString();
                            // Non-grouped second pass: only codes in the vendor's selected list
                            // are counted and saved.
                            curVendorNeList =filterDefaultCfcDic[curVendorId];

                            if (curVendorNeList.Contains(System.Convert.ToInt32(neIdName)))
                            {
                                t = dt4.Rows[j][neId].ToString();
                                RNOP.UIDS.CDMA.Model.CSector csector = CSector.GetById(t);
                                if (csector != null)
                                {
                                    s = csector.ChinaName;
                                }
                                curTimeStamp = System.Convert.ToInt32(dt4.Rows[j]["s_5min"]);
                                curHourStamp = System.Convert.ToInt32(dt4.Rows[j]["s_hour"]);
                                s_time = dt4.Rows[j]["time_stamp"].ToString();
                                curTimeClalseStr = neId + "= '" + t + "' and ( time_stamp<'" + s_time + "' or ( time_stamp='" + s_time + "' and s_5min <= " + curTimeStamp + "))";
                                if (!dic4.ContainsKey(curTimeClalseStr))
                                {
                                    if (dicTimeAll.ContainsKey(t))
                                    {
                                        timeAllNum = dicTimeAll[t];
                                    }
                                    else
                                    {
                                        timeAllNum = 0;
                                    }
                                    curTimeNum = dt1.Select(curTimeClalseStr).Length + timeAllNum;


                                    if (dicCount.ContainsKey(t))
                                    {
                                        dicCount.Remove(t);
                                    }
                                    dicCount.Add(t, curTimeNum);
                                    dic4.Add(curTimeClalseStr, "");
                                }
                                countof = System.Convert.ToInt32(dt4.Rows[j]["countof" + neId]);
                                countcfc = System.Convert.ToInt32(dt4.Rows[j]["countof" + neId]);
                                // Without groups, the running count is kept in dicTimeCur under
                                // "sector_code".
                                if (dicTimeCur.ContainsKey(t + "_" + neIdName))
                                {
                                    countcfc = countcfc + dicTimeCur[t + "_" + neIdName];
                                    dicTimeCur.Remove(t + "_" + neIdName);
                                }
                                dicTimeCur.Add(t + "_" + neIdName, countcfc);

                                
                                mmMeaning = "";
                                if (cfcDefDic.ContainsKey(curVendorId + "," + neIdName))
                                {
                                    mmMeaning = cfcDefDic[curVendorId + "," + neIdName].LcMeaning;
                                }


                                // The time table row gets the running count, the cumulative sector
                                // total and the label from _cfcTotalTime.
                                CfcQryFunc.saveTimeMtRst(cfcTimeTable, t, s, neIdName, mmMeaning, countcfc, curTimeNum, newKey.ToString());

                                num4a++;
                            }


                        }

                    }
                }
            }


            // Both branches store the dicCount value, so each sector's total in dicTimeAll is
            // replaced. That value already includes the old total: 10 carried plus 4 new rows
            // gives dicCount 14, which replaces 10.
            foreach (KeyValuePair<string, int> item in dicCount)
            {                
                if (dicTimeAll.ContainsKey(item.Key))
                {
                    timeNum = item.Value;
                    dicTimeAll.Remove(item.Key);
                }
                else
                {
                    timeNum = item.Value;
                }
                dicTimeAll.Add(item.Key, timeNum);
            }

            // Everything goes back into cfcQryResult for the next call. Sector counters are stored
            // in the dicNe* properties and slot counters in dicTime*.
            cfcQryResult.CfcAllNum = countall;
            cfcQryResult.CfcDicGroupNum = dicGroup;
            cfcQryResult.CfcDicNeAllNum = dicNeAll;
            cfcQryResult.CfcDicNeCurNum = dicNeCur;
            cfcQryResult.CfcDicNeCfcNum = dicNeCfc;
            cfcQryResult.CfcDicTimeAllNum = dicTimeAll;
            cfcQryResult.CfcDicTimeCurNum = dicTimeCur;
            cfcQryResult.CfcDicTimeCfcNum = dicTimeCfc;
            cfcQryResult.CfcGroupTable = cfcGroupTable;
            cfcQryResult.CfcTable = cfcTable;
            cfcQryResult.CfcNeGroupTable = cfcNeGroupTable;
            cfcQryResult.CfcNeTable = cfcNeTable;
            cfcQryResult.CfcTimeGroupTable = cfcTimeGroupTable;
            cfcQryResult.CfcTimeTable = cfcTimeTable;

            cfcQryResult.CfcLastTimeGroupTable = cfcLastTimeGroupTable;
            cfcQryResult.CfcLastTimeTable = cfcLastTimeTable;
        }

        #endregion
    }
}
