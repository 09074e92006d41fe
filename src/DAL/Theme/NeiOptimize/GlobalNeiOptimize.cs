/*
 * Builds neighbour-list optimisation suggestions for CDMA carriers by loading configured neighbour
 * relations and handover statistics, scoring each relation, and returning four tables: original
 * neighbours, suggested changes, the resulting neighbour list and all handover relations.
 * DoOptimize runs a fixed sequence: an optional temp table of filtered sectors, the neighbour
 * query into _dtOriginalAdjList, the handover query into _dtSwitchTimes, per-carrier scoring in
 * Optimize, ranking and output in SortAndFillResult, then lat/lon check ranking in
 * SortForCheckLatLon. Vendor-specific SQL and the handover query come from abstract members of the
 * subclass chosen by CreateInstance. Working tables, caches and parameters are instance fields
 * shared by these steps, so the steps depend on that order within one call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using ELVOLIX.UIDS.CDMA.DAL.Theme.NeiOptimize;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// Abstract base for one optimisation run. Subclasses provide QuerySwitchTimes,
    /// ActionBeforeReturn, the reverse-priority SQL and the neighbour query SQL, and this class
    /// holds the scoring and output logic around them.
    /// </summary>
    public abstract class GlobalNeiOptimize : IWorkComponent
    {
        //工作进度指示接口
        private IJobProgressListener _progressListener;

        public IJobProgressListener JobProgressListener
        {
            get
            {
                // While no listener has been set, every access asks ServiceLocator again rather
                // than storing the located instance.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set { _progressListener = value; }
        }

        #region 创建优化实例

        /// <summary>
        /// 创建具体优化实例
        /// </summary>
        /// <param name="vendorID">厂家ID</param>
        /// <param name="versionID">版本ID</param>
        /// <returns></returns>
        public static GlobalNeiOptimize CreateInstance(int vendorID,int versionID)
        {
            // Delegates with service type 0, which is then passed to PlatVendorTable when table
            // names are resolved.
            return CreateInstance(vendorID, versionID, 0);
        }

        /// <summary>
        /// Chooses the vendor subclass from the vendor ID and then stores the service type on it.
        /// </summary>
        public static GlobalNeiOptimize CreateInstance(int vendorID, int versionID, int serviceType)
        {
            GlobalNeiOptimize globalOptimize = null;
            // Only vendor IDs 1, 2 and 4 are mapped, and any other value, including 3, throws
            // before an instance exists.
            switch (vendorID)
            {
                case 1://HW
                    globalOptimize = new GlobalNeiOptimizeHW(vendorID, versionID);
                    break;
                case 2://TORTAVIA
                    globalOptimize = new GlobalNeiOptimizeTORTAVIA(vendorID, versionID);
                    break;
                case 4://ALT
                    globalOptimize = new GlobalNeiOptimizeALT(vendorID, versionID);
                    break;
                default:
                    throw new Exception("GlobalNeiOptimize 不支持未知厂商！");
            }

            // serviceType is assigned after the subclass constructor returns, so it holds the
            // requested value only from this point on, before GetParaTableName or GetPerfTableName
            // can be called.
            globalOptimize.serviceType = serviceType;

            return globalOptimize;
        }

        #endregion 创建优化实例

        #region "核心实现"

        /// <summary>
        /// 优化结果集
        ///  0-->原始邻区集合
        ///  1-->邻区优化列表
        ///  2-->优化后的新的邻区列表
        ///  3-->全部切换关系
        /// </summary>
        protected MDataTable[] _result;

        /// <summary>
        /// 优化主程序
        /// </summary>
        /// <param name="objFilter">数据过滤条件</param>
        /// <param name="timeStamp"></param>
        /// <param name="alysTime">分析时间</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="adjOptimPara"></param>
        /// <returns></returns>
        public MDataTable[] DoOptimize(ObjFilter objFilter, DateTime timeStamp, AlysTime alysTime, int? carrFreq,
                                       AdjOptimPara adjOptimPara)
        {
            // Every later step reads these fields rather than parameters, so they must be set
            // before anything else runs.
            _time = alysTime;
            _carrFreq = carrFreq;
            _objFilter = objFilter;
            _timeStamp = timeStamp;
            _adjOptimPara = adjOptimPara;

            JobProgressListener.ReportWorkProgress("初始化结果集");
            // Runs before the try block because AddRow2AjdTable writes into _result[0] while the
            // neighbour list is being read.
            InitReturnResult();
            try
            {
                // A filter counts as chosen only when it names at least one cell oid; this flag
                // decides whether the queries join the temp table or filter by city.
                isFilterChoosed = _objFilter.CellOid != null && _objFilter.CellOid.Length > 0;
                // Must run before GetAdjSectorList, GetAllAdjSectors and QueryImpCells, since
                // their SQL joins the table name it sets in _tmpTableName.
                CreateTempTable();

                JobProgressListener.ReportWorkProgress("获得当前邻区列表");
                GetAdjSectorList();

                JobProgressListener.ReportWorkProgress("查询切换次数数据");
                // The schema has to exist before QuerySwitchTimes runs, because GetSwitchTimes
                // later reads its columns by position.
                InitSwitchTimeTableSchema();
                QuerySwitchTimes();

                JobProgressListener.ReportWorkProgress("开始优化计算");
                // Optimize needs both _dtOriginalAdjList and _dtSwitchTimes filled; it tags rows
                // and appends candidate rows to the neighbour list.
                Optimize();

                JobProgressListener.ReportWorkProgress("开始排序输出邻区数据");
                // Turns the tagged rows into the change list (_result[1]) and the proposed final
                // list (_result[2]).
                SortAndFillResult();

                JobProgressListener.ReportWorkProgress("开始排序确定是否需要检查经纬度");
                // Reads the "finish" columns of _result[2], so it only has data once
                // SortAndFillResult has filled that table.
                SortForCheckLatLon();

                // Fills _result[3] and then calls the subclass hook as the last step before
                // returning.
                DoActionsBeforeReturn();
                JobProgressListener.ReportWorkProgress("分析完成");
            }
            catch (Exception e)
            {
                LogHandle.Debug(e.ToString());
                // The exception is logged and rethrown unchanged, so callers still see the
                // failure; the finally block still drops the temp table.
                throw;
            }
            finally
            {
                //如果选择了过滤条件，删除用到的中间表
                if (_tmpTableName != string.Empty)
                {
                    // _tmpTableName is only set by CreateTempTable, so this cleanup runs only for
                    // filtered runs, including failed or paused ones.
                    JobProgressListener.ReportWorkProgress("正在删除临时表...");
                    AdoNetHelper.Instance.DeleteMiddleTempTable(_tmpTableName);
                    JobProgressListener.ReportWorkProgress("删除完毕");
                }
            }

            // When pause or abort is requested, each step returns early, so the returned tables
            // can be partly filled.
            return _result;
        }

        protected void DoActionsBeforeReturn()
        {
            // Replaces the empty table created in InitReturnResult with dtTmpSwitchTimes; if that
            // field is null, slot 3 becomes null and no name or tag is set.
            _result[3] = dtTmpSwitchTimes;
            if (this._result[3] != null)
            {
                this._result[3].TableName = "allSwitchTimes";
                this._result[3].Tag = "全部切换关系";
            }

            // The subclass hook runs after slot 3 is in place, so it can read or change all four
            // result tables.
            this.ActionBeforeReturn();
        }

        /// <summary>
        /// 创建临时表，以提高效率
        /// </summary>
        private void CreateTempTable()
        {
            // Without a cell filter no temp table is created, and the later queries use the first
            // city ID or no restriction at all.
            if (!isFilterChoosed) { return; }

            JobProgressListener.ReportWorkProgress("查询过滤条件中的Sector集合");
            // Gets the sectors that match the filter; only their oid column is copied into the
            // temp table.
            MDataTable dtSectorOid = SectorData.FindSectors(_objFilter);

            JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
            // The returned name is kept so later queries can join on it and DoOptimize can delete
            // it in its finally block.
            _tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(dtSectorOid, new string[] { "oid" });
        }

        /// <summary>
        /// 扇区间的切换次数
        /// 表结构为：
        /// srcCarrOid：源载频ID
        /// tgtCarrOid：目标载频Id
        /// change_times：切换次数
        /// change_times_percent：切换比例
        /// </summary>
        protected MDataTable _dtSwitchTimes;

        /// <summary>
        /// Creates a fresh handover table for each run. GetSwitchTimes reads these columns by index
        /// 0 to 5, and LookUpSwitchTimesListLeft reads index 0, so the column order must not
        /// change.
        /// </summary>
        protected void InitSwitchTimeTableSchema()
        {
            _dtSwitchTimes = new MDataTable();
            _dtSwitchTimes.Columns.Add("srcCarrOid", typeof(string));
            _dtSwitchTimes.Columns.Add("tgtCarrOid", typeof(string));
            _dtSwitchTimes.Columns.Add("srcSectorOid", typeof(string));
            _dtSwitchTimes.Columns.Add("tgtSectoroid", typeof(string));
            _dtSwitchTimes.Columns.Add("change_times", typeof(int));
            _dtSwitchTimes.Columns.Add("change_times_percent", typeof(float));
        }

        /// <summary>
        /// 初始化返回结果集
        /// </summary>
        private void InitReturnResult()
        {
            // Slot indices are fixed: 0 original, 1 changes, 2 proposed list, 3 all handovers.
            // FillResult and the helpers that add rows write by these indices.
            _result = new MDataTable[4];
            _result[0] = GetSourceAdjTableSchema();
            _result[0].Tag = "原始邻区";

            _result[1] = GetResultTableSchema("update");
            _result[1].Tag = "邻区调整建议";

            _result[2] = GetResultTableSchema("finish");
            _result[2].Tag = "建议调整后的邻区列表";

            _result[3] = new MDataTable();
            _result[3].Tag = "全部切换关系";
        }

        /// <summary>
        /// AddRow2AjdTable fills this table by matching column names from the neighbour query. The
        /// "source" suffix is appended only after SetupCaptions, so that call sees the base name.
        /// </summary>
        public static MDataTable GetSourceAdjTableSchema()
        {
            MDataTable dt = new MDataTable();
            dt.TableName = "AdjacentOptimize";
            dt.Columns.Add("carrOid", typeof(string));
            dt.Columns.Add("oid", typeof(string));
            dt.Columns.Add("lcName", typeof(string));
            dt.Columns.Add("relatedBts", typeof (string));
            dt.Columns.Add("carrFreq", typeof(int));
            dt.Columns.Add("pn", typeof(int));
            dt.Columns.Add("adjNo", typeof(int));
            dt.Columns.Add("tgtCarrOid", typeof(string));
            dt.Columns.Add("tgtOid", typeof(string));
            dt.Columns.Add("tgtLcName", typeof(string));
            dt.Columns.Add("tgtRelatedBts", typeof(string));
            dt.Columns.Add("tgtCarrFreq", typeof(int));
            dt.Columns.Add("tgtPn", typeof(int));

            dt.SetupCaptions();
            dt.TableName += "source";

            return dt;
        }

        /// <summary>
        /// Shared layout for the change list and the final list. Only the exact, case-sensitive
        /// value "finish" adds the three ranking columns that SortForCheckLatLon fills; any other
        /// value gives the base columns and uses the value as the name suffix.
        /// </summary>
        public static MDataTable GetResultTableSchema(string typeString)
        {
            MDataTable dt = new MDataTable();
            dt.TableName = "AdjacentOptimize";
            dt.Columns.Add("carrOid", typeof(string));

            dt.Columns.Add("oid", typeof(string));
            dt.Columns.Add("updateType", typeof(string));
            dt.Columns.Add("lcName", typeof(string));
            dt.Columns.Add("sid", typeof(string));
            dt.Columns.Add("nid", typeof(string));
            dt.Columns.Add("district", typeof(string));
            dt.Columns.Add("relatedOmc", typeof(string));
            dt.Columns.Add("relatedBsc", typeof(string));
            dt.Columns.Add("relateBts", typeof(string));
            dt.Columns.Add("sectorNo", typeof(string));
            dt.Columns.Add("carrFreq", typeof(int));
            dt.Columns.Add("pn", typeof(int));

            dt.Columns.Add("tgtCarrOid", typeof(string));
            dt.Columns.Add("tgtOid", typeof(string));
            dt.Columns.Add("tgtLcName", typeof(string));
            dt.Columns.Add("tgtSID", typeof(string));
            dt.Columns.Add("tgtNID", typeof(string));
            dt.Columns.Add("tgtDistrict", typeof(string));
            dt.Columns.Add("tgtRelatedOmc", typeof(string));
            dt.Columns.Add("tgtRelatedBsc", typeof(string));
            dt.Columns.Add("tgtRelatedBts", typeof(string));
            dt.Columns.Add("tgtSectorNo", typeof(string));
            dt.Columns.Add("tgtCarrFreq", typeof(int));
            dt.Columns.Add("tgtPn", typeof(int));

            dt.Columns.Add("switchAtt", typeof(int));
            dt.Columns.Add("switchRate", typeof(float));
            dt.Columns.Add("distance", typeof(float));

            dt.Columns.Add("currentLevel", typeof(int));
            dt.Columns.Add("newLevel", typeof(int));
            dt.Columns.Add("isNbr", typeof(string));

            dt.Columns.Add("Remark", typeof(string));

            dt.Columns.Add("addchance", typeof(float));

            if (typeString.Equals("finish"))
            {
                dt.Columns.Add("checkLatLon", typeof(string));
                dt.Columns.Add("switchNo",typeof(int));
                dt.Columns.Add("distanceNo",typeof(int));
            }

            dt.SetupCaptions();
            dt.TableName += typeString;
            return dt;
        }

        #region "程序中使用的主要函数"
        /// <summary>
        /// 从内部扇区列表获得扇区信息
        /// 此函数使用了字典表进行小区对象的缓存
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <returns></returns>
        protected CSector GetSectorByOid(string sectorOid)
        {
            // The cache is created on first use and lives as long as the instance, so repeated
            // lookups of the same sector during one run hit the database once.
            if (sectorList == null)
            {
                sectorList = new Dictionary<string, CSector>(100);
            }

            if (sectorList.ContainsKey(sectorOid))
            {
                return sectorList[sectorOid];
            }
            else
            {
                // The lookup result is stored as returned, so a later request for the same oid is
                // answered from the dictionary even if the first lookup returned null.
                CSector variableCSector = CSector.GetById(sectorOid);
                sectorList.Add(sectorOid, variableCSector);
                return variableCSector;
            }
        }

        /// <summary>
        /// Builds the per-target handover map for one source carrier, keyed by target carrier oid.
        /// Configured neighbours are seeded with zero counts, handover statistics are laid over
        /// them, and the consumed handover rows are removed from _dtSwitchTimes.
        /// </summary>
        protected Dictionary<string, SwitchTimesStorage> GetSwitchTimes(string carrOid)
        {
            //Fill findRows
            DataRow[] findNeighbourRows = _dtOriginalAdjList.Select(string.Format("carrOid='{0}'", carrOid));
            // Both lookups embed the carrier oid in a quoted DataTable filter expression.
            DataRow[] findSwitchTimesRows = _dtSwitchTimes.Select(string.Format("srcCarrOid='{0}'", carrOid));
            Dictionary<string, SwitchTimesStorage> result = new Dictionary<string, SwitchTimesStorage>(findNeighbourRows.Length);
            // When the source has no rows in _dtOriginalAdjList, the empty dictionary is returned
            // before any handover row is read or removed.
            if (findNeighbourRows.Length < 1)
            {
                return result;
            }

            foreach (DataRow row in findNeighbourRows)
            {
                // Duplicate neighbour rows for the same target carrier are collapsed into one
                // entry.
                if (!result.ContainsKey(row["tgtcarrOid"].ToString()))
                {
                    result.Add(row["tgtcarrOid"].ToString(), new SwitchTimesStorage(row["carrOid"].ToString(), row["tgtcarrOid"].ToString(), row["sectorOid"].ToString(), row["tgtsectorOid"].ToString(), 0, 0));
                }
            }

            foreach (DataRow row in findSwitchTimesRows)
            {
                // Indices follow InitSwitchTimeTableSchema: 0 source carrier, 1 target carrier, 2
                // and 3 sectors, 4 change_times, 5 change_times_percent. The casts need those
                // cells to hold int and float values rather than DBNull.
                string tgtCarrierOid = row[1].ToString();
                if (result.ContainsKey(tgtCarrierOid))
                {
                    SwitchTimesStorage ss = result[row[1].ToString()];
                    ss.SwitchTimes = (int)row[4];
                    ss.SwitchPercent = (float)row[5];
                }
                else
                {
                    // A target with handovers but no configured neighbour relation is added here,
                    // and it later becomes a candidate for a new neighbour.
                    result.Add(tgtCarrierOid,
                        new SwitchTimesStorage(row[0].ToString(), tgtCarrierOid, row[2].ToString(), row[3].ToString(),
                                               (int)row[4], (float)row[5]));
                }

                // Rows can be removed inside the loop because it iterates the array returned by
                // Select, not Rows. The rows that remain in _dtSwitchTimes after Optimize are
                // those never consumed for any source.
                _dtSwitchTimes.Rows.Remove(row);
            }
            return result;
        }

        /// <summary>
        /// Ranks each carrier's proposed neighbours by handover rate and by distance, then flags
        /// which relations need a lat/lon check. Example with CheckLatLonDistance 5, MaxAdjCount
        /// 20, CheckLatLonRank1 5, CheckLatLonRank2 3: a 6 km relation is flagged; a 2 km relation
        /// ranked 16th by distance and 2nd by rate is flagged; the same one ranked 4th by rate is
        /// not.
        /// </summary>
        private void SortForCheckLatLon()
        {
            // 如果点击了暂停或取消的按钮，退出此函数，返回主程序
            if (JobProgressListener.CheckPauseAndAbort())
            {
                return;
            }
            // ------------------------
            string sortExp = string.Empty;
            MDataTable dtSec = _result[2];
            int rowIndex = 1;
            string lastLcName = string.Empty;
            bool isCheck;
            float dis;

            JobProgressListener.ReportWorkProgress("正在产生切换比例排名信息");
            // Rows are ordered by carrier and then by descending rate, so rowIndex below is the
            // 1-based handover rank within each carrier.
            sortExp = "carrOid asc, switchRate desc";
            dtSec = dtSec.Sort(sortExp);
            foreach (DataRow r in dtSec.Rows)
            {
                if (lastLcName != r["carrOid"].ToString())
                {
                    lastLcName = r["carrOid"].ToString();
                    rowIndex = 1;
                }
                else
                {
                    rowIndex++;
                }
                // The rank restarts at 1 whenever the carrier oid changes, which depends on the
                // sort keeping each carrier's rows together.
                r["switchNo"] = rowIndex;
            }
            // The second pass ranks by ascending distance, so distanceNo 1 is the nearest target
            // of that carrier.
            sortExp = "carrOid asc, distance asc";
            JobProgressListener.ReportWorkProgress("正在产生站距排名信息");
            dtSec = dtSec.Sort(sortExp);
            isCheck = false;
            rowIndex = 1;
            lastLcName = string.Empty;
            foreach (DataRow r in dtSec.Rows)
            {
                if (lastLcName != r["carrOid"].ToString())
                {
                    lastLcName = r["carrOid"].ToString();
                    rowIndex = 1;
                }
                else
                {
                    rowIndex++;
                }
                r["distanceNo"] = rowIndex;
                dis = 0f;
                float.TryParse(r["distance"].ToString(), out dis);
                // A distance that does not parse stays 0 and so passes this test only when the
                // threshold is 0 or less.
                isCheck = dis >= _adjOptimPara.CheckLatLonDistance;
                if (!isCheck)
                {
                    int swno = 0;
                    // An empty switchNo is treated as rank 0, which always satisfies the rank
                    // bound when CheckLatLonRank2 is not negative.
                    if (!r["switchNo"].Equals(DBNull.Value)) swno = (int)r["switchNo"];

                    isCheck = rowIndex >= _adjOptimPara.MaxAdjCount-_adjOptimPara.CheckLatLonRank1 && swno <= _adjOptimPara.CheckLatLonRank2;
                }
                if (isCheck)
                {
                    r["checkLatLon"] = "是";
                }
                else
                {
                    r["checkLatLon"] = "否";
                }
            }

            //恢复结果集原始顺序。
            sortExp = "carrOid asc, newLevel asc";
            
            // The final order is carrier, then new priority level; rows are copied back into
            // _result[2] by value from the sorted table.
            JobProgressListener.ReportWorkProgress("正在进行最终结果排序");
            _result[2].Rows.Clear();
            dtSec = dtSec.Sort(sortExp);
            foreach (DataRow r in dtSec.Rows)
            {
                _result[2].Rows.Add(r.ItemArray);
            }
        }

        /// <summary>
        /// 根据结果集，更改排序
        /// </summary>
        private void SortAndFillResult()
        {
            // 如果点击了暂停或取消的按钮，退出此函数，返回主程序
            if (JobProgressListener.CheckPauseAndAbort())
            {
                return;
            }
            // ------------------------
            MDataTable sortedDt;
            string sortExp = string.Empty;
            // With IsShareSiteAdjFirst, same-site rows sort ahead of the score within each
            // carrier. Ties in addchance keep the lower original priority (adjNo) first.
            if (_adjOptimPara.IsShareSiteAdjFirst)
			{
				sortExp = "carrOid asc,isSameSite desc, addchance desc,adjNo asc";
			}
            else
			{
				sortExp = "carrOid asc,addchance desc,adjNo asc";
			}

            // The sort groups rows by carrOid, and FillResult relies on that grouping to restart
            // its per-carrier position counter.
            sortedDt = _dtOriginalAdjList.Sort(sortExp);

            JobProgressListener.ReportWorkProgress("正在输出优化建议结果");

            // A failure while filling is logged and reported through the listener but not
            // rethrown, so DoOptimize continues with whatever rows were already written.
            try
            {
                FillResult(sortedDt);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                JobProgressListener.ReportWorkProgress("填充结果的时候出错，请联系管理员解决！");
            }
        }

        /// <summary>
        /// Maps a handover share to priority levels 0 to 3 using strict greater-than thresholds.
        /// With L0 0.2, L1 0.1 and L2 0.05, a share of 0.15 gives level 1 and exactly 0.05 gives
        /// level 3.
        /// </summary>
        private int GetAtlPriorBySwitchPercent(float switchPercent)
        {
            int result = 0;
            if (switchPercent > _adjOptimPara.ATL_L0SwitchPercent)
            {
                result = 0;
            }
            else if (switchPercent > _adjOptimPara.ATL_L1SwitchPercent)
            {
                result = 1;
            }
            else if (switchPercent > _adjOptimPara.ATL_L2SwitchPercent)
            {
                result = 2;
            }
            else
            {
                result = 3;
            }

            return result;
        }

        /// <summary>
        /// 填充结果集
        /// </summary>
        /// <param name="sortedDt">已排序的表</param>
        private void FillResult(MDataTable sortedDt)
        {
            // index is the 0-based position of a row within its carrier's sorted block, so index +
            // 1 is compared with MaxAdjCount.
            int index = 0;
            string lastLcName = "";

            // From here on the working list is the sorted table, with an added newNo column that
            // holds the proposed priority of each row.
            _dtOriginalAdjList = sortedDt;
            sortedDt.Columns.Add("newNo", typeof(int));

            string remarkSameSite = "同站扇区强制增设置邻区";
            string remarkExcessTrueAdded = "因为切换次数因素增加新邻区";
            string remarkExcessAdjDeleted = "因为超出最大邻区数量而删除原邻区";
            string remarkExcessTrueDeleted = "因为切换次数因素删除原邻区";
            string remarkPriorChanged = "调整邻区优先级";

            int totalRowCount = sortedDt.Rows.Count;
            float currentCount = 0;
            float reportPercentLast = 0;

            // Vendor 4 uses priority levels 0 to 3 instead of list positions, and counts any level
            // change as an update.
            bool isPriorLevelOrSegFit = vendorId == 4;
            // Cumulative position bounds for levels. With MaxAdjCount 20 and percents 0.1, 0.2 and
            // 0.3: L0 = 2, L1 = 2 + 4 = 6, L2 = 6 + 6 = 12, so positions 0 to 1 get level 0, 2 to
            // 5 level 1, 6 to 11 level 2, and the rest level 3.
            float atlL0Count = (float)Math.Ceiling(_adjOptimPara.ATL_L0Percent * _adjOptimPara.MaxAdjCount);
            float atlL1Count = atlL0Count + (float)Math.Ceiling(_adjOptimPara.ATL_L1Percent * _adjOptimPara.MaxAdjCount);
            float atlL2Count = atlL1Count + (float)Math.Ceiling(_adjOptimPara.ATL_L2Percent * _adjOptimPara.MaxAdjCount);
            bool isUpdated = false;

            int margin = 0;

            foreach (DataRow row in sortedDt.Rows)
            {
                //每次循环都检查一次是否暂停或取消
                if (JobProgressListener.CheckPauseAndAbort())
                {
                    return;
                }

                currentCount++;
                // Reports each time progress has grown by at least one percent since the last
                // report; the division is in float because currentCount is a float.
                if (currentCount/totalRowCount - reportPercentLast >= 0.01)
                {
                    reportPercentLast = currentCount/totalRowCount;
                    JobProgressListener.ReportWorkProgress("已经完成邻区调整优化结果 " + reportPercentLast.ToString("0.00%"));
                }

                if (row["carrOid"].ToString() != lastLcName)
                {
                    index = 0;
                    lastLcName = row["carrOid"].ToString();
                }
                else
                {
                    index++;
                }

                if (isPriorLevelOrSegFit)
                {
                    // With same-site preference on, a same-site target is always put at the top
                    // level 0, whatever its position.
                    if (this._adjOptimPara.IsShareSiteAdjFirst && row["isSameSite"].ToString() == "1")
                    {
                        row["newNo"] = 0;
                    }
                    else if (this._adjOptimPara.ATL_PriorStrategy == ATLPriorStrategy.OrderPercent)
                    {
                        if (index < atlL0Count)
                        {
                            row["newNo"] = 0;
                        }
                        else if (index < atlL1Count)
                        {
                            row["newNo"] = 1;
                        }
                        else if (index < atlL2Count)
                        {
                            row["newNo"] = 2;
                        }
                        else
                        {
                            row["newNo"] = 3;
                        }
                    }
                    else
                    {
                        // An empty or non-numeric switchRate counts as 0 and so falls to the
                        // lowest level.
                        float switch_percent = 0;
                        float.TryParse(row["switchRate"].ToString(), out switch_percent);
                        row["newNo"] = GetAtlPriorBySwitchPercent(switch_percent);
                    }
                }
                else
                {
                    // For other vendors the new priority is just the position after sorting.
                    row["newNo"] = index;
                }

                if (isPriorLevelOrSegFit)
                {
                    isUpdated = (int)row["newNo"] != (int)row["adjNo"];
                }
                else
                {
                    // Example: adjNo 3 and newNo 5 give a margin of 2, which counts as an update
                    // only when MinPriorMargin is 2 or less.
                    margin = Math.Abs((int)row["newNo"] - (int)row["adjNo"]);
                    isUpdated = margin >= this._adjOptimPara.MinPriorMargin;
                }
                // A deletion candidate that still fits within MaxAdjCount has its tag cleared, so
                // it is handled below as a kept neighbour rather than deleted.
                if (row["tag"].ToString() == "delete" && index + 1 <= _adjOptimPara.MaxAdjCount)
                {
                    row["tag"] = "";
                }

                if (row["tag"].ToString() == "add")
                {
                    // A new candidate that falls beyond MaxAdjCount is dropped and written to
                    // neither result table.
                    if (index + 1 > _adjOptimPara.MaxAdjCount) { }
                    else if ((int)row["isSameSite"] == 1)
                    {
                        AddAdjSector2Result(row, remarkSameSite);
                    }
                    else
                    {
                        AddAdjSector2Result(row, remarkExcessTrueAdded);
                    }
                }
                else if (row["tag"].ToString() == "delete" && index + 1 > _adjOptimPara.MaxAdjCount)
                {
                    // Reached only for rows still tagged for deletion, which by the check above
                    // lie beyond MaxAdjCount.
                    DeleteAdjSector2Result(row, remarkExcessTrueDeleted);
                }

                else if (index + 1 > _adjOptimPara.MaxAdjCount)
                {
                    // An untagged existing neighbour pushed past MaxAdjCount by higher-scored rows
                    // is also removed, with a capacity remark.
                    DeleteAdjSector2Result(row, remarkExcessAdjDeleted);
                }
                else if (isUpdated)
                {
                    //update
                    ModifyAdjSector2Result(row, remarkPriorChanged);
                }
                else
                {
                    // Kept neighbours whose priority did not change enough appear only in the
                    // final list.
                    AddNonUpdateAdjToResult(row);
                }
            }
        }

        /// <summary>
        /// 增加扇区到结果集
        /// </summary>
        /// <param name="newRow"></param>
        /// <param name="srcRow"></param>
        /// <param name="remark"></param>
        private void CommonAdjSector2Result(DataRow newRow, DataRow srcRow, string remark)
        {
            // Copies one working row into a result row and adds sector and base-station details.
            // Any exception is only logged, so callers still add the row with whatever fields were
            // set before the failure.
            try
            {
                // When the source sector cannot be found, its name, district and OMC/BSC/BTS
                // fields are left empty while the row's other values are still copied.
                CSector s = GetSectorByOid(srcRow["sectorOid"].ToString());

                newRow["carrOid"] = srcRow["carrOid"];

                if (s != null)
                {
                    newRow["oid"] = s.Oid;
                    newRow["lcName"] = s.LcName;
                    if (s.District != null)
                        newRow["district"] = s.District.DistrictName;
                    newRow["relatedOmc"] = s.RelatedOmc;
                    newRow["relatedBsc"] = s.RelatedBsc;
                    newRow["relateBts"] = s.RelatedBts;
                    newRow["sectorNo"] = s.OmcSectorid;

                    // The base station is looked up on each call and not cached, unlike sectors.
                    CBts bts = CBts.GetById(s.RelatedBts);
                    if (bts != null)
                    {
                        newRow["sid"] = bts.Sid;
                        newRow["nid"] = bts.Nid;
                    }
                }
                newRow["Pn"] = srcRow["Pn"];
                newRow["carrFreq"] = srcRow["carrFreq"];

                // The target sector comes from the same cache; the target oid and BTS are copied
                // from the working row even when the sector is not found.
                s = GetSectorByOid(srcRow["tgtSectorOid"].ToString());
                newRow["tgtOid"] = srcRow["tgtSectorOid"];
                newRow["tgtRelatedBts"] = srcRow["tgtRelatedBts"];
                if (s != null)
                {
                    newRow["tgtLcName"] = s.LcName;
                    if (s.District != null)
                        newRow["tgtDistrict"] = s.District.DistrictName;
                    newRow["tgtRelatedOmc"] = s.RelatedOmc;
                    newRow["tgtRelatedBsc"] = s.RelatedBsc;
                    newRow["tgtSectorNo"] = s.OmcSectorid;
                }
                newRow["tgtCarrOid"] = srcRow["tgtCarrOid"];
                if (newRow["tgtRelatedBts"].ToString().Length > 0)
                {
                    CBts bts = CBts.GetById(newRow["tgtRelatedBts"].ToString());
                    if (bts != null)
                    {
                        // A carrier oid is composed here only when the target carrier oid is empty
                        // and a '.' is found after the first character of the source value; the
                        // part after the last '.' becomes the carrier suffix.
                        if (newRow["tgtCarrOid"].ToString().Length == 0)
                        {
                            string carrno = "";
                            int idx = srcRow["tgtCarrOid"].ToString().LastIndexOf(".");
                            if(idx>0)
                            {
                                newRow["tgtCarrOid"] = string.Format("{0}.{1}.{2}.{3}", newRow["tgtRelatedBsc"].ToString(), bts.OmcSiteid, newRow["tgtSectorNo"].ToString(), srcRow["tgtCarrOid"].ToString().Substring(idx + 1));
                            }
                            
                        }
                        newRow["tgtSid"] = bts.Sid;
                        newRow["tgtNid"] = bts.Nid;
                    }
                }
                // Callers that delete rows overwrite this with -1 afterwards.
                newRow["newLevel"] = srcRow["newNo"];
                newRow["tgtPn"] = srcRow["tgtPn"];
                newRow["tgtCarrFreq"] = srcRow["tgtCarrFreq"];

                newRow["switchAtt"] = srcRow["switchAtt"];
                // A switchRate that does not parse, including DBNull, is written as 0.
                float switch_rate = 0;
                float.TryParse(srcRow["switchRate"].ToString(), out switch_rate);
                newRow["switchRate"] = switch_rate;
                newRow["Distance"] = srcRow["Distance"];

                // For rows added during optimisation the current level is the placeholder adjNo,
                // -1 or 0, because they had no configured priority.
                newRow["currentLevel"] = srcRow["adjNo"];

                newRow["remark"] = remark;
                newRow["addchance"] = srcRow["addchance"];
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
        }

        /// <summary>
        /// A priority change appears in both the change list and the final list, marked as an
        /// existing neighbour.
        /// </summary>
        private void ModifyAdjSector2Result(DataRow srcRow, string remark)
        {
            DataRow newRow = _result[1].NewRow();
            CommonAdjSector2Result(newRow, srcRow, remark);
            newRow["updateType"] = "更新";
            newRow["newLevel"] = srcRow["newNo"];
            newRow["isNbr"] = "是";
            _result[1].Rows.Add(newRow);

            newRow = _result[2].NewRow();
            CommonAdjSector2Result(newRow, srcRow, remark);
            newRow["newLevel"] = srcRow["newNo"];
            newRow["updateType"] = "更新";
            newRow["isNbr"] = "是";
            _result[2].Rows.Add(newRow);
        }

        /// <summary>
        /// A deletion is written only to the change list, with level -1, so it is missing from the
        /// proposed final list.
        /// </summary>
        private void DeleteAdjSector2Result(DataRow srcRow, string remark)
        {
            DataRow newRow = _result[1].NewRow();
            CommonAdjSector2Result(newRow, srcRow, remark);
            newRow["updateType"] = "删除";
            newRow["newLevel"] = -1;
            newRow["isNbr"] = "是";
            _result[1].Rows.Add(newRow);
        }

        /// <summary>
        /// A new neighbour appears in both lists, marked as not currently a neighbour.
        /// </summary>
        private void AddAdjSector2Result(DataRow srcRow, string remark)
        {
            DataRow newRow = _result[1].NewRow();
            CommonAdjSector2Result(newRow, srcRow, remark);
            newRow["newLevel"] = srcRow["newNo"];
            newRow["updateType"] = "新增";
            newRow["isNbr"] = "否";
            _result[1].Rows.Add(newRow);

            newRow = _result[2].NewRow();
            CommonAdjSector2Result(newRow, srcRow, remark);
            newRow["newLevel"] = srcRow["newNo"];
            newRow["updateType"] = "新增";
            newRow["isNbr"] = "否";
            _result[2].Rows.Add(newRow);
        }

        /// <summary>
        /// Unchanged neighbours go only to the final list, with an empty remark.
        /// </summary>
        private void AddNonUpdateAdjToResult(DataRow srcRow)
        {
            DataRow newRow = _result[2].NewRow();
            CommonAdjSector2Result(newRow, srcRow, "");
            newRow["updateType"] = "无需调整";
            newRow["isNbr"] = "是";
            _result[2].Rows.Add(newRow);
        }

        #region "待删除邻区的反向邻区优先级检查"

        /// <summary>
        /// Decides each removal candidate by the reverse relation's priority: if the target lists
        /// this carrier with a reverse adj_no below MaxPriorityOnRemove the tag is cleared,
        /// otherwise it becomes "delete". Example with MaxPriorityOnRemove 6: reverse priority 3
        /// keeps the neighbour and 8 deletes it.
        /// </summary>
        private void CheckDeleteWaitingList()
        {
            DataRow[] queryRows = _dtOriginalAdjList.Select("tag = 'deletewaitinglist'");
            if (queryRows == null || queryRows.Length == 0)
            {
                return;
            }

            // 如果点击了暂停或取消的按钮，退出此函数，返回主程序
            if (JobProgressListener.CheckPauseAndAbort())
            {
                return;
            }
            // ------------------------

            int queryCount = queryRows.Length;

            JobProgressListener.ReportWorkProgress("正在查询反向邻区优先级数据...");
            // One query covers all candidates, and the in-memory lookups below read its result.
            MDataTable dt = QueryReverseAdjNo(queryRows);

            string carrOid = string.Empty;
            string tgtOid = string.Empty;

            int count = 0;

            foreach (DataRow row in queryRows)
            {
                // The counter is incremented during the test, so a report is made on the 1st,
                // 11th, 21st and later rows, showing the share after that row.
                if (count++%10 == 0)
                {
                    float count2 = (float) count/(float) queryCount;
                    JobProgressListener.ReportWorkProgress("正在反向邻区确认，己经完成" + count2.ToString("0.00%"));
                }

                // 如果单击了暂停或取消按钮，则退出。
                if (JobProgressListener.CheckPauseAndAbort())
                {
                    return;
                }

                carrOid = row["carrOid"].ToString();
                tgtOid = row["tgtCarrOid"].ToString();
                DataRow drAdjNo = null;
                // When the query returned no rows, including after a failed query, every candidate
                // falls through to deletion.
                if (dt != null && dt.Rows.Count > 0)
                    drAdjNo = dt.Select1(string.Format("oid = '{0}' and tgtoid = '{1}'", carrOid, tgtOid));

                if (drAdjNo != null)
                {
                    int adjNo = 0;
                    // 如果在邻区表中查询出数据，则对当前小区的反向邻区优先级进行确认
                    // 如果反向邻区优先级小于最大优先级阈值，则仍然保留，否则确认删除
                    if (int.TryParse(drAdjNo["adj_no"].ToString(), out adjNo))
                    {
                        if (adjNo < _adjOptimPara.MaxPriorityOnRemove)
                        {
                            row["tag"] = "";
                            continue;
                        }
                    }
                }
                // Reached when no reverse row exists, adj_no is not numeric or the priority is too
                // high, and in each case the candidate is marked for deletion.
                row["tag"] = "delete";
            }
        }


        /// <summary>
        /// Writes the (carrier, target carrier) pairs to a temp table, runs the subclass SQL
        /// against it, and returns the rows. On a database error an empty table is returned.
        /// </summary>
        private MDataTable QueryReverseAdjNo(DataRow[] rows)
        {
            MDataTable dt = new MDataTable();
            dt.Columns.Add("oid", typeof(string));
            dt.Columns.Add("tgtoid", typeof(string));

            foreach (DataRow row in rows)
            {
                dt.Rows.Add(row["carrOid"].ToString(), row["tgtCarrOid"].ToString());
            }
            JobProgressListener.ReportWorkProgress("正在保存临时表...");
            // Key columns are oid and tgtoid, so the subclass SQL is expected to join on those
            // names, and CheckDeleteWaitingList filters the result on oid, tgtoid and adj_no.
            string tableName = AdoNetHelper.Instance.SaveMiddleTempTable(dt, new string[] { "oid", "tgtoid" });
            JobProgressListener.ReportWorkProgress("临时表保存完毕");
            string timeString = AdoNetHelper.Instance.GetDateExpression(_timeStamp);

            string querySql = BuildQueryOfReverseAdjNoSql(tableName, timeString);
            
            JobProgressListener.ReportWorkProgress("准备查询反向邻区优先级...");
            MDataTable resultDt = new MDataTable();
            try
            {
                IDatabase db = ServiceLocator.GetInstance<IDatabase>();
                db.JobProgressListener = JobProgressListener;
                // The database object gets this run's listener, so it can report progress during a
                // long query.
                db.FillDataTable(resultDt, querySql);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
            finally
            {
                // The temp table is dropped whether or not the query succeeded.
                AdoNetHelper.Instance.DeleteMiddleTempTable(tableName);
            }
            return resultDt;
        }
        
        #endregion "待删除邻区的反向邻区优先级检查"
        #endregion "程序中使用的主要函数"

        #region "查询相关函数"

        /// <summary>
        /// Important relations as oid/tgt_oid pairs; for vendor 4 these are sector oids, otherwise
        /// carrier oids, matching how IsImpRelation is called.
        /// </summary>
        private DataTable _dtImpRelationCells;

        /// <summary>
        /// Loads the important-relation table, restricted by the temp table, by the first city ID
        /// or not at all.
        /// </summary>
        private void QueryImpCells()
        {
            string colName = "oid";
            // For vendor 4 the temp table is joined on oid, otherwise on related_sector, since the
            // temp table holds sector oids.
            if (vendorId != 4)
            {
                colName = "related_sector";
            }

            string sql = string.Empty;
            if (isFilterChoosed)
            {
                sql = "select a.oid,a.tgt_oid from Mod_Para_Imp_Adj a,{0} b where a.{1}= b.oid";
            }
            else
            {
                if (_objFilter.CityID != null && _objFilter.CityID.Length > 0)
                    sql = "select a.oid,a.tgt_oid from Mod_Para_Imp_Adj a where a.city_id = " + _objFilter.CityID[0];
                else
                    sql = "select a.oid,a.tgt_oid from Mod_Para_Imp_Adj a ";
            }

            // The unfiltered statements have no placeholders, and string.Format returns them
            // unchanged.
            sql = string.Format(sql, _tmpTableName, colName);
            _dtImpRelationCells = new DataTable();
            AdoNetHelper.Instance.Fill(sql, _dtImpRelationCells);
        }

        private bool IsImpRelation(string oid, string tgtOid)
        {
            // The filter is run on each call, once per scored relation.
            DataRow[] rs = _dtImpRelationCells.Select(string.Format("oid='{0}' and tgt_oid='{1}'", oid, tgtOid));

            return rs.Length > 0;
        }
        #endregion "查询相关函数"

        #region "核心优化计算"

        /// <summary>
        /// 执行计算的入口函数。
        /// 分三步，
        /// 1、新增邻区
        /// 2、排重
        /// 3、对非同站的，优先级超出最大邻区数量的小区，增加删除标识
        /// </summary>
        private void Optimize()
        {
            // The row count is taken before the loop, so candidate rows that
            // OptimizeEverySourceSector appends at the end are never processed as sources.
            int rowCount = _dtOriginalAdjList.Rows.Count;

            int rowIndex = 0;
            int reportedRowCount = 0;
            // Both lookups must be loaded before the loop, because each source carrier's scoring
            // reads them.
            GetAllAdjSectors();  //获取所有小区的设备相关邻站信息
            QueryImpCells();//获取所有重要邻区集合
            while (rowIndex < rowCount)
            {
                // Progress is reported about every 100 processed rows rather than on every call.
                if (rowIndex - reportedRowCount >= 100)
                {
                    reportedRowCount = rowIndex;
                    float count2 = ((float)rowIndex) / ((float)rowCount);
                    JobProgressListener.ReportWorkProgress("正在优化邻区，己经完成" + count2.ToString("0.00%"));
                }
                // 如果点击了暂停或取消的按钮，退出此函数，返回主程序
                if (JobProgressListener.CheckPauseAndAbort())
                {
                    break;
                }
                // ------------------------
                try
                {
                    // Each call handles one carrier's block of consecutive rows and returns its
                    // length, which moves rowIndex to the next carrier.
                    rowIndex += OptimizeEverySourceSector(rowIndex, rowCount);
                }
                catch (Exception ex)
                {
                    // Errors for one block are only logged.
                    LogHandle.Debug(ex);
                }
            }

            //邻区优先级检查，检查删除标记
            //如果进行反向邻区优先级确认
            if (_adjOptimPara.CheckReverseAdjPrior == true)
            {
                // With the reverse check on, removal candidates can be kept; otherwise every
                // candidate is marked for deletion directly.
                JobProgressListener.ReportWorkProgress("正在通过反向邻区优先级来检查待删除邻区");
                CheckDeleteWaitingList(); // 原始邻区优化算法的条件之一(反向邻区优先级检查)
            }
            else//否则按原有删除标记进行删除
            {
                DataRow[] myDataRow = _dtOriginalAdjList.Select("tag = 'deletewaitinglist'");
                foreach (DataRow row in myDataRow)
                {
                    row["tag"] = "delete";
                }
            }
            JobProgressListener.ReportWorkProgress("正在检查还未配置邻区的小区切换数据...");
            // Handles the handover rows that no source carrier consumed, which may add new
            // neighbour candidates.
            LookUpSwitchTimesListLeft();
            JobProgressListener.ReportWorkProgress("优化计算已经完成，正在进行优先级排序");
        }


        #region "查询和准备切换数据"

        /// <summary>
        /// 通过基站，查询相关的(同基站不同扇区)扇区
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="btsOid"></param>
        /// <returns></returns>
        private List<string> GetAdjSectors(string sectorOid,string btsOid)
        {
            // Returns the other sectors on the same base station from the preloaded _dtAdjSectors,
            // excluding the source sector itself.
            string expr = "related_bts='{0}' and oid <> '{1}'";
            expr = string.Format(expr, btsOid, sectorOid);
            DataRow[] rs = _dtAdjSectors.Select(expr);
            List<string> sectors = new List<string>();
            foreach (DataRow r in rs)
            {
                sectors.Add(r["oid"].ToString());
            }

            return sectors;
        }

        //获取全部地市小区相关基站的扇区对象，添加到内存datatable中
        private void GetAllAdjSectors()
        {
            // Loads every sector sharing a base station with a sector in scope at the analysis
            // time stamp; GetAdjSectors reads this table for the same-site rule.
            StringBuilder sql = new StringBuilder(150);

            // The self-join on related_bts lets b select the sectors in scope while a returns all
            // their base-station siblings.
            sql.AppendFormat("select distinct a.oid,a.related_bts from ne_sector_c a,ne_sector_c b", new object[0]);
            if (isFilterChoosed)
            {
                sql.AppendFormat(", {0} c", _tmpTableName);
            }
            sql.Append(" where a.related_bts = b.related_bts ");
            if(isFilterChoosed)
            {
                sql.AppendFormat(" and c.oid = b.oid ", new object[0]);
            }
            // Both aliases are pinned to the same time stamp, so only sectors of that snapshot are
            // paired.
            sql.AppendFormat("and a.time_stamp={0} and b.time_stamp = {0}", AdoNetHelper.Instance.GetDateExpression(_timeStamp));
            if (_objFilter.CityID != null && _objFilter.CityID.Length > 0)
            {
                sql.AppendFormat(" and a.city_id={0} and b.city_id = {0}", _objFilter.CityID[0]);
            }
            _dtAdjSectors = new DataTable();
            AdoNetHelper.Instance.Fill(sql.ToString(), _dtAdjSectors);
        }
        
        /// <summary>
        /// 根据实际的切换比例计算切换因子
        /// </summary>
        private void CalcFactorValue(Dictionary<string, SwitchTimesStorage> switchTimesList)
        {
            // Normalises the handover share and distance over one carrier's targets to factors
            // between 0 and 1. Example: shares 0.1, 0.3 and 0.5 give the 0.3 target a switch
            // factor (0.3 - 0.1) / 0.4 = 0.5; distances 1, 2 and 5 km give the 2 km target a
            // distance factor 1 - (2 - 1) / 4 = 0.75.
            float minPercent = 1;
            float maxPercent = 0;

            // Starting bounds assume distances below 10000 km and shares no higher than 1.
            float mixDistance = 10000;
            float maxDistance = 0;

            if (switchTimesList == null || switchTimesList.Count == 0) { return; }

            foreach (KeyValuePair<string, SwitchTimesStorage> item in switchTimesList)
            {
                if (item.Value.SwitchPercent < minPercent)
                {
                    minPercent = item.Value.SwitchPercent;
                }

                if (item.Value.SwitchPercent > maxPercent)
                {
                    maxPercent = item.Value.SwitchPercent;
                }

                // Each target's distance is computed once here and stored, and later reused for
                // the distance column.
                float sectorDistance = GetSectorDistance(item.Value.SrcSectorOid, item.Value.TgtSectorOid);
                item.Value.Distance = sectorDistance;
                if (sectorDistance < mixDistance)
                {
                    mixDistance = sectorDistance;
                }

                if (sectorDistance > maxDistance)
                {
                    maxDistance = sectorDistance;
                }
            }

            float distDiff = maxDistance - mixDistance;
            float switchPercentDiff = maxPercent - minPercent;
            // When all values are equal the small divisor avoids division by zero: the numerators
            // are then 0, so every switch factor becomes 0 and every distance factor 1.
            if (switchPercentDiff == 0f) switchPercentDiff = 0.00001f;
            if (distDiff == 0f) distDiff = 0.00001f;

            //重新设定因子
            foreach (KeyValuePair<string, SwitchTimesStorage> item in switchTimesList)
            {
                item.Value.SiteDistanceFactor = 1 - (item.Value.Distance - mixDistance)/distDiff;
                item.Value.SwitchPercentFactor =
                    (item.Value.SwitchPercent - minPercent)/switchPercentDiff;
            }

        }

        /// <summary>
        /// Scores every configured neighbour of one carrier, tags removal candidates, adds forced
        /// same-site rows and adds the carrier's other handover targets as candidates, then returns
        /// how many existing rows it covered.
        /// </summary>
        private int OptimizeEverySourceSector(int rowIndex, int allRowCount)
        {
            DataRowCollection rows = _dtOriginalAdjList.Rows;
            DataRow myMainDataRow = rows[rowIndex];

            string carrOid = myMainDataRow["carrOid"].ToString();
            // Column 0 of the working table is sectorOid, so this is the source sector oid.
            string oid = myMainDataRow[0].ToString();
            List<string> adjSectors = null;
            // The same-site list is built only when that rule is enabled; otherwise it stays null
            // and the later same-site steps are skipped.
            if (_adjOptimPara.IsShareSiteAdj)
                adjSectors = GetAdjSectors(oid, myMainDataRow["relatedBts"].ToString());
            int rowCount = 0;

            // Takes this carrier's handover rows out of _dtSwitchTimes and normalises their
            // factors before any row is scored.
            Dictionary<string, SwitchTimesStorage> switchTimeList = GetSwitchTimes(carrOid);
            CalcFactorValue(switchTimeList);

            // Rows of one carrier must be consecutive, and the loop ends at the first row of
            // another carrier.
            while (rowIndex + rowCount < allRowCount)
            {
                #region "对每一个需做处理的小区进行循环"
                myMainDataRow = rows[rowIndex + rowCount];
                if (myMainDataRow["carrOid"].ToString() != carrOid)
                {
                    break;
                }
                rowCount++;
                // Cleared on every row before the same-site test, so a stale value from an earlier
                // run is not kept.
                myMainDataRow["isSameSite"] = 0;
                string tgtCarrOid = myMainDataRow["tgtCarrOid"].ToString();
                string tgtOid = myMainDataRow["tgtSectorOid"].ToString();

                SwitchTimesStorage switchTimesRow = null;

                if (switchTimeList.ContainsKey(tgtCarrOid))
                {
                    switchTimesRow = switchTimeList[tgtCarrOid];
                }

                //同站
                if (_adjOptimPara.IsShareSiteAdj)
                {
                    // A target already configured on the same base station is removed from the
                    // sibling list, so only missing siblings are forced in later.
                    if (myMainDataRow["relatedBts"].ToString() == myMainDataRow["tgtRelatedBts"].ToString())
                    {
                        myMainDataRow["isSameSite"] = 1;
                        adjSectors.Remove(tgtOid);
                    }
                }

                float addchance = 1;
                bool isImpRelation = false;
                // The important-relation key matches QueryImpCells: sector oids for vendor 4,
                // carrier oids otherwise.
                if (vendorId == 4)
                {
                    isImpRelation = IsImpRelation(oid, tgtOid);
                }
                else
                {
                    isImpRelation = IsImpRelation(carrOid, tgtCarrOid);   
                }
                // When matched, the handover entry is removed from the dictionary, so what remains
                // afterwards are targets that are not configured neighbours.
                if (switchTimesRow != null)
                {
                    myMainDataRow["switchAtt"] = switchTimesRow.SwitchTimes;
                    myMainDataRow["switchRate"] = switchTimesRow.SwitchPercent;
                    myMainDataRow["distance"] = switchTimesRow.Distance;
                    switchTimeList.Remove(tgtCarrOid);
                    // This is the removal score. With SwitchWeight 0.5, DistanceWeight 0.3, switch
                    // factor 0.8 and distance factor 0.5, it is 1 - 0.4 - 0.15 = 0.45, and an
                    // important relation lowers it by ImpCellWeight.
                    addchance = 1 - switchTimesRow.SwitchPercentFactor * _adjOptimPara.SwitchWeight - _adjOptimPara.DistanceWeight * switchTimesRow.SiteDistanceFactor;
                    if (isImpRelation)
                    {
                        addchance -= _adjOptimPara.ImpCellWeight;
                    }
                }
                else
                {
                    myMainDataRow["switchAtt"] = 0;
                    myMainDataRow["switchRate"] = 0;
                    // Without handover data the removal score starts at 1, so the relation is
                    // tagged for removal unless the important-relation weight brings it below
                    // MinAdjRemoveChance.
                    myMainDataRow["distance"] = GetSectorDistance(myMainDataRow["sectorOid"].ToString(),myMainDataRow["tgtSectorOid"].ToString());
                    addchance = 1;
                    if (isImpRelation)
                    {
                        addchance -= _adjOptimPara.ImpCellWeight;
                    }
                }
                // The stored value is the complement of the removal score, equal to the weighted
                // factor sum used for candidates below, so one descending sort ranks existing and
                // new relations together; in the example this is 0.55.
                myMainDataRow["addchance"] = 1 - addchance;

                // Same-site neighbours are never tagged for removal.
                if ((int)myMainDataRow["isSameSite"] == 1)
                {
                }
                else if (addchance >= _adjOptimPara.MinAdjRemoveChance)
                {
                    myMainDataRow["tag"] = "deletewaitinglist";
                }
                #endregion "对每一个需做处理的小区进行循环"
            }


            #region "对于同站扇区，强制增加邻区"

            // Forces in the siblings still missing; a failure here is logged and does not stop the
            // candidate step below.
            if (_adjOptimPara.IsShareSiteAdj && adjSectors != null && adjSectors.Count > 0)
            {
                try
                {
                    AddSameSiteSector(adjSectors, rows[rowIndex], switchTimeList);
                }
                catch (Exception ex)
                {
                    LogHandle.Debug(ex);
                }
            }

            #endregion "对于同站扇区，强制增加邻区"

            // 二类小区检查
            // 切换次数字典表中剩余的小区，将其作为2类小区添加
            try
            {
                // Targets left in the dictionary have handovers but no configured relation, and
                // are added as candidates when their score reaches MinAdjAddChance.
                foreach (KeyValuePair<string, SwitchTimesStorage> item in switchTimeList)
                {
                    bool isImpRelation = false;
                    if(vendorId == 4)
                    {
                        isImpRelation = IsImpRelation(item.Value.SrcSectorOid, item.Value.TgtSectorOid);
                    }
                    else
                    {
                        isImpRelation = IsImpRelation(item.Value.SrcCarrOid, item.Value.TgtCarrOid);
                    }
                    // Same scale as the stored addchance of existing rows. In the earlier example,
                    // 0.4 + 0.15 = 0.55, plus ImpCellWeight for an important relation.
                    float addchance = item.Value.SwitchPercentFactor * _adjOptimPara.SwitchWeight +
                                      _adjOptimPara.DistanceWeight * item.Value.SiteDistanceFactor+(isImpRelation?_adjOptimPara.ImpCellWeight:0);

                    if (addchance >= _adjOptimPara.MinAdjAddChance)
                    {
                        CSector sector = GetSectorByOid(item.Value.TgtSectorOid);
                        CSector srcSector = GetSectorByOid(item.Value.SrcSectorOid);
                        // Candidates whose source or target sector cannot be found are skipped, so
                        // the ternaries below always take their sector branch.
                        if (sector == null || srcSector == null)
                        {
                            continue;
                        }
                        int pn = sector == null ? 0 : sector.Pn;
                        string btsOid = sector == null ? "" : sector.RelatedBts;
                        string carrFreq = sector == null ? "" : sector.CarrFreq;

                        int isSameSite = 0;
                        if (srcSector.RelatedBts == sector.RelatedBts)
                        {
                            isSameSite = 1;
                        }
                        try
                        {
                            // Values are positional in InitOriginalAdjTableSchema order; adjNo -1
                            // marks a relation that had no configured priority.
                            this._dtOriginalAdjList.Rows.Add(srcSector.Oid, srcSector.CarrFreq, srcSector.Pn,
                                                             -1, item.Value.TgtSectorOid,
                                                             carrFreq, pn, srcSector.RelatedBts, btsOid,
                                                             item.Value.SrcCarrOid, item.Value.TgtCarrOid,
                                                             "add", isSameSite,
                                                             item.Value.SwitchTimes, item.Value.SwitchPercent,
                                                             item.Value.Distance, addchance);
                        }
                        catch (Exception ex)
                        {
                            LogHandle.Debug(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHandle.Debug(ex);
            }
            // Only rows that already existed are counted, so appended candidates do not move the
            // caller's index.
            return rowCount;

        }

        /// <summary>
        /// 计算切换因子，判断后续待添加列表，
        /// 列表信息放在datatable中，便于排序和判断
        /// </summary>
        /// <param name="switchTimesList"></param>
        private void CheckAddWaitingList(Dictionary<string, SwitchTimesStorage> switchTimesList)
        {
            // Adds candidates for a handover map whose score, here the weighted sum of the two
            // factors only, reaches MinAdjAddChance; added rows get adjNo 0.
            foreach (KeyValuePair<string, SwitchTimesStorage> item in switchTimesList)
            {
                float chance = 0;
                chance = item.Value.SwitchPercentFactor*_adjOptimPara.SwitchWeight +
                         item.Value.SiteDistanceFactor*_adjOptimPara.DistanceWeight;

                if (chance < _adjOptimPara.MinAdjAddChance)
                {
                    continue;
                }

                //增加小区
                CSector sector = GetSectorByOid(item.Value.TgtSectorOid);
                CSector srcSector = GetSectorByOid(item.Value.SrcSectorOid);
                if (srcSector == null || sector == null)
                {
                    continue;
                }
                
                int isSameSite = 0;
                if (srcSector.RelatedBts == sector.RelatedBts)
                {
                    isSameSite = 1;
                }
                // Candidate rows are appended with tag "add", so FillResult treats them as new
                // neighbours when they fit within MaxAdjCount.
                this._dtOriginalAdjList.Rows.Add(srcSector.Oid, srcSector.CarrFreq, srcSector.Pn, 0,
                                                 item.Value.TgtSectorOid, sector.CarrFreq, sector.Pn,
                                                 srcSector.RelatedBts, sector.RelatedBts,
                                                 item.Value.SrcCarrOid, item.Value.TgtCarrOid, "add", isSameSite,
                                                 item.Value.SwitchTimes, item.Value.SwitchPercent,
                                                 item.Value.Distance, chance);
            }
        }
        
        /// <summary>
        /// 处理查询出的切换比例列表
        /// </summary>
        private void LookUpSwitchTimesListLeft()
        {
            // Walks the handover rows still in _dtSwitchTimes. GetSwitchTimes removes the rows it
            // consumes, so the table shrinks as the loop advances.
            int count = 0;
            while (count < _dtSwitchTimes.Rows.Count)
            {
                if (JobProgressListener.CheckPauseAndAbort())
                {
                    return;
                }

                // Reports on every iteration, showing the loop counter.
                JobProgressListener.ReportWorkProgress("已经完成新邻区配置 " + count.ToString() + "个");
                // Column 0 is srcCarrOid, so the whole handover map for that source carrier is
                // built.
                Dictionary<string, SwitchTimesStorage> switchTimesList = GetSwitchTimes(_dtSwitchTimes.Rows[count][0].ToString());
                if (switchTimesList.Count > 0)
                {
                    CalcFactorValue(switchTimesList);
                    CheckAddWaitingList(switchTimesList);
                }
                count++;
            }
        }

        /// <summary>
        /// Appends a forced same-site neighbour for each missing sibling sector, and moves any
        /// handover data for it out of the candidate dictionary so it is not added twice.
        /// </summary>
        private void AddSameSiteSector(List<string> sectors, DataRow srcRow,
                                       Dictionary<string, SwitchTimesStorage> switchTimeList)
        {
            foreach (string item in sectors)
            {
                string carrOid = srcRow["carrOid"].ToString();
                // The target carrier oid is the sibling sector oid plus the source carrier's
                // suffix from its last '.'; for source carrier "A.2" and sibling "B" this gives
                // "B.2". Without a '.', Substring(-1) throws and the caller logs it.
                string tgtCarrOid = item + carrOid.Substring(carrOid.LastIndexOf("."));
                CSector tgtSector = GetSectorByOid(item);
                // The source carrFreq is reused as the target frequency, and the source pn when
                // the sibling sector is unknown; switchAtt, switchRate and distance start at 0 and
                // addchance stays empty.
                DataRow r = this._dtOriginalAdjList.Rows.Add(srcRow[0], srcRow[1], srcRow[2],
                                                 -1, item, srcRow[1], tgtSector == null ? srcRow[2] : (object)tgtSector.Pn,
                                                 srcRow["relatedBts"], srcRow["relatedBts"],
                                                 carrOid, tgtCarrOid, "add", 1,0,0,0);

                // Handover data, when present, overrides the zero counts, and its entry is removed
                // so the candidate step does not add the same target again.
                if (switchTimeList.ContainsKey(tgtCarrOid))
                {
                    SwitchTimesStorage variableSwitchTimesStorage = switchTimeList[tgtCarrOid];
                    r["switchAtt"] = variableSwitchTimesStorage.SwitchTimes;
                    r["switchRate"] = variableSwitchTimesStorage.SwitchPercent;
                    switchTimeList.Remove(tgtCarrOid);
                }
            }
        }

        /// <summary>
        /// 获得两个扇区之间的距离，单位为 km
        /// 距离使用的是扇区中保存的经纬度，因此要求使用者确保扇区已经查询了经纬度
        /// </summary>
        /// <param name="sSector">第一个扇区</param>
        /// <param name="tSector">第二个扇区</param>
        /// <returns>两个扇区直接的距离，如果出错，返回-1</returns>
        /// <remarks>此函数比较消耗性能，使用时请尽量减少调用次数，必要时可进行容错处理</remarks>
        private float GetSectorDistance(CSector sSector, CSector tSector)
        {
            // Returns 0 for a missing or identical sector and -1 if the distance call throws.
            try
            {
                if (sSector == null || tSector == null || sSector == tSector)
                {
                    return 0;
                }
                // The distance is treated as metres and converted to km with two decimals: 1234.5
                // becomes 1.23.
                return (float)Math.Round(Math.Abs(SectorData.GetSectorDistance(sSector, tSector)) / 1000, 2);
            }
            catch
            {
                return -1;
            }
        }

        private float GetSectorDistance(string sOid, string tOid)
        {
            try
            {
                // Identical oids short-circuit to 0 without a lookup; any exception gives -1,
                // which then counts as the smallest distance in CalcFactorValue.
                if (tOid == sOid)
                {
                    return 0;
                }
                return (float)Math.Round(Math.Abs(SectorData.GetSectorDistance(sOid, tOid)) / 1000, 2);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Replaces the working table with a fresh, empty one at the start of each run.
        /// </summary>
        private void InitOriginalAdjTable()
        {
            _dtOriginalAdjList = InitOriginalAdjTableSchema();
        }

        /// <summary>
        /// 初始化存储邻区扇区的表结构(结构见此函数)，其中 sectorOid 为扇区 ID，
        /// pn 为 pn，adjNo为邻区优先级，tgtSectorOid 为目标扇区 ID，
        /// tgtPn 为目标小区 pn。
        /// </summary>
        /// <returns></returns>
        private MDataTable InitOriginalAdjTableSchema()
        {
            // Several methods add rows by position and read column 0 as the sector oid, so the
            // column order here is part of the contract.
            return new MDataTable
                       {
                           TableName = "OriginalAdjList",
                           Columns =
                               {
                                   {"sectorOid", typeof (string)},{"carrFreq", typeof (int)}
                                   ,{"pn", typeof (int)}
                                   ,{"adjNo", typeof (int)}
                                   ,{"tgtSectorOid", typeof (string)}
                                   ,{"tgtCarrFreq", typeof(int)}
                                   ,{"tgtPn", typeof (int)}
                                   ,{"relatedBts", typeof (string)}
                                   ,{"tgtRelatedBts", typeof (string)}
                                   ,{"carrOid", typeof (string)}
                                   ,{"tgtCarrOid", typeof (string)}
                                   ,{"tag", typeof (string)}
                                   ,{"isSameSite", typeof (int)}
                                   ,{"switchAtt", typeof (int)}
                                   ,{"switchRate", typeof (float)}
                                   ,{"distance", typeof (float)}
                                   ,{"addchance", typeof (float)}
                               }
                       };
        }

        /// <summary>
        /// 获得数据库中存储的邻区。
        /// 并放进DataTable中
        /// </summary>
        private void GetAdjSectorList()
        {
            // Reads the configured neighbours with the subclass SQL and copies each record into
            // both the working table and _result[0].
            InitOriginalAdjTable();

            JobProgressListener.ReportWorkProgress("正在准备查询条件...");
            string querySql = string.Empty;

            // Only the first city ID is used when several are given.
            int? cityId = null;
            if (_objFilter.CityID != null && _objFilter.CityID.Length > 0)
            {
                cityId = Convert.ToInt32(_objFilter.CityID[0]);
            }

            string timeStampString = AdoNetHelper.Instance.GetDateExpression(_timeStamp);

            // The subclass builds the SQL, and its result columns must use the names of the
            // working and source schemas to be copied.
            CreateAdjQuerySql(ref querySql, _tmpTableName, cityId, timeStampString, _carrFreq,isFilterChoosed);

            JobProgressListener.ReportWorkProgress("开始查询数据");
            // The reader is disposed by the using block even when a pause request returns from
            // inside the loop.
            using (System.Data.Common.DbDataReader tempDataReader = AdoNetHelper.Instance.GetDataReader(querySql))
            {
            List<string> tempColumns = NeiOptimizeBaseHelper.GetColumnsFromDbDataReader(tempDataReader);
            double successCount = 0;
            while (tempDataReader.Read())
            {
                successCount++;
                // 如果点击了暂停或取消的按钮，退出此函数，返回主程序
                if (JobProgressListener.CheckPauseAndAbort()) return;
                // ------------------------
                AddRow2AjdTable(tempDataReader, tempColumns);

                // Progress is reported every 100 records.
                if (successCount % 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress("正在查询邻区数据，己经完成" + successCount.ToString());
                }
            }
            }
        }

        /// <summary>
        /// Copies only the reader columns that exist in each target table, so extra query columns
        /// are ignored and missing ones stay DBNull.
        /// </summary>
        private void AddRow2AjdTable(System.Data.Common.DbDataReader dr, List<string> cols)
        {
            DataRow r = _dtOriginalAdjList.NewRow();
            DataRow r2 = _result[0].NewRow();

            foreach (string col in cols)
            {
                if (_dtOriginalAdjList.Columns.Contains(col))
                    r[col] = dr[col];

                if (_result[0].Columns.Contains(col))
                    r2[col] = dr[col];
            }
            // The source table names these columns oid and tgtOid while the query returns
            // sectorOid and tgtSectorOid, so they are mapped explicitly and the reader must
            // contain both.
            r2["oid"] = dr["sectorOid"];
            r2["tgtoid"] = dr["tgtSectorOid"];

            _dtOriginalAdjList.Rows.Add(r);
            _result[0].Rows.Add(r2);
        }
        #endregion "查询和准备切换数据"
        #endregion "核心优化计算"
        #endregion "核心实现"

        /// <summary>
        /// Resolves the vendor- and service-specific parameter table name for the subclass SQL.
        /// </summary>
        protected string GetParaTableName()
        {
            return PlatVendorTable.GetAdjParaTableName(vendorId, serviceType);
        }

        /// <summary>
        /// Same as GetParaTableName, for the performance table.
        /// </summary>
        protected string GetPerfTableName()
        {
            return PlatVendorTable.GetAdjPerfTableName(vendorId, serviceType);
        }

        /// <summary>
        /// Instances are created through CreateInstance, which picks the vendor subclass.
        /// </summary>
        protected GlobalNeiOptimize()
        {
        }

        /// <summary>
        /// vendorId 4 switches several rules: sector-keyed important relations, level-based
        /// priorities and the join column in QueryImpCells.
        /// </summary>
        protected int vendorId = 0;
        protected int versionId = 0;

        /// <summary>
        /// Set in DoOptimize from the cell filter; it decides whether the queries join
        /// _tmpTableName.
        /// </summary>
        protected bool isFilterChoosed = false;
        /// <summary>
        /// Empty means no temp table exists, so DoOptimize skips deleting it.
        /// </summary>
        protected string _tmpTableName = string.Empty;

        //核心实现所需的数据源和全局变量

        private DataTable _dtAdjSectors;
        /// <summary>
        /// Stored from the caller in DoOptimize for use by subclasses.
        /// </summary>
        protected AlysTime _time;
        /// <summary>
        /// Passed to CreateAdjQuerySql to restrict the neighbour query by frequency when it has a
        /// value.
        /// </summary>
        protected int? _carrFreq;
        protected ObjFilter _objFilter;
        protected DateTime _timeStamp;
        /// <summary>
        /// 查询出之后，进行调整优化的邻区列表
        /// </summary>
        private MDataTable _dtOriginalAdjList;

        /// <summary>
        /// Assigned to result slot 3 in DoActionsBeforeReturn; it may be null there.
        /// </summary>
        protected MDataTable dtTmpSwitchTimes;
        //外部设置优化参数的业务对象
        protected AdjOptimPara _adjOptimPara;
        //内存里的扇区对象，只在当前计算的过程中保存
        private Dictionary<string, CSector> sectorList;

        /// <summary>
        /// Set by CreateInstance, with 0 by default, and used only to resolve table names.
        /// </summary>
        protected int serviceType = 0;
        /// <summary>
        /// Runs after InitSwitchTimeTableSchema and before Optimize, which reads _dtSwitchTimes.
        /// </summary>
        protected abstract void QuerySwitchTimes();

        /// <summary>
        /// Called last in DoActionsBeforeReturn, after result slot 3 is set.
        /// </summary>
        protected abstract void ActionBeforeReturn();

        /// <summary>
        /// Receives the temp table name and a date expression for _timeStamp, and its result must
        /// provide oid, tgtoid and adj_no.
        /// </summary>
        protected abstract string BuildQueryOfReverseAdjNoSql(string templateTableName, string timeStamp);

        /// <summary>
        /// Writes the neighbour query into querySql; hasCells tells whether tempTableName holds
        /// filtered sectors.
        /// </summary>
        public abstract void CreateAdjQuerySql(ref string querySql, string tempTableName, int? cityId, string timeStampString,
                                               int? carrFreq,bool hasCells);
    }
}
