/*
 * Checks whether the carriers of each sector share the same values for a chosen set of parameters
 * and, if enabled, the same neighbour sectors. It returns a per-sector result table, a per-carrier
 * detail table and a copy of the neighbour rows. CheckMutiCarr queries the source rows and fills
 * the detail and neighbour tables. It then cuts the source rows into runs of consecutive rows with
 * the same related_sector and passes each run's index range to CheckState and CheckAdj. AddDtMuti
 * writes the verdicts into Para1..ParaN columns matched to ParaIDs by index, while CheckAdj reads
 * the neighbour table kept in dtdbAdj and writes counts back into detail rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;
using System.Data;
using RNOP.UIDS.CDMA.DAL.Theme;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// All settings come from the constructor, and CheckMutiCarr is the only public entry point.
    /// The private helpers read ParaIDs, isCheckAdj and dtdbAdj from the instance rather than
    /// taking them as arguments.
    /// </summary>
    public class CarrFreqAdjCheck : IWorkComponent
    {
        /// <summary>
        /// Written into the cityId column of every output row and passed to both the parameter
        /// query and the neighbour query.
        /// </summary>
        private int CityID = 0;
        /// <summary>
        /// Only passed to the neighbour query in GetCurrAdjCellDt; the parameter query in
        /// CheckMutiCarr does not receive it.
        /// </summary>
        private int VendorID = 0;//中兴对中兴，华为对华为
        /// <summary>
        /// When false, no neighbour table is loaded, the adj and adjNum columns are never created
        /// and CheckAdj is never called. AddDtMuti and AddDtCheckDetail test the same flag, so they
        /// never write to a column that does not exist.
        /// </summary>
        private bool isCheckAdj = false;//是否核查邻区
        /// <summary>
        /// These three labels are the only values placed in the per-parameter verdict dictionaries
        /// and in the adj column.
        /// </summary>
        private readonly string STATE_Normal = "一致";//正常
        private readonly string STATE_NoNormal = "不一致";//不一致
        private readonly string STATE_NoState = "未知";//无状态
        private IJobProgressListener _jobListener;
        private DateTime TimeStamp;
        /// <summary>
        /// Column names in the source rows. Trimmed, they become the keys of the verdict
        /// dictionaries, and entry i maps to the output column "Para" + (i + 1).
        /// </summary>
        private string[] ParaIDs;
        /// <summary>
        /// Captions for the Para columns, read with the same index as ParaIDs, so it needs at least
        /// as many entries.
        /// </summary>
        private string[] ParaName;
        /// <summary>
        /// Scope filters for both queries. GetCurrAdjCellDt copies them into lists, so with
        /// neighbour checking on they must not be null, since the List constructor throws
        /// ArgumentNullException.
        /// </summary>
        private string[] bscOids;
        private string[] sectorOids;
        //邻区表
        private MDataTable dtdbAdj = new MDataTable();

        public virtual IJobProgressListener JobProgressListener
        {
            get
            {
                // Resolved from the service locator on first read and cached; a value assigned
                // through the setter takes its place.
                if (_jobListener == null) _jobListener = ServiceLocator.GetInstance<IJobProgressListener>();
                return _jobListener;
            }
            set { _jobListener = value; }
        }


        /// <summary>
        /// Stores the arguments without checking them. Null or mismatched arrays only fail later,
        /// when the table builders and checks index them.
        /// </summary>
        public CarrFreqAdjCheck(int _cityId, int _vendorId, DateTime _timeStamp, string[] _paraIds, string[] _paraName, bool _isCheckAdj, string[] _bscOids, string[] _sectorOids)
        {
            CityID = _cityId;
            VendorID = _vendorId;
            TimeStamp = _timeStamp;
            ParaIDs = _paraIds;
            isCheckAdj = _isCheckAdj;
            bscOids = _bscOids;
            sectorOids = _sectorOids;
            ParaName = _paraName;
        }

        /// <summary>
        /// 多载频一致性核查
        /// </summary>
        /// <returns></returns>
        public CheckMultiCarrierTables CheckMutiCarr()
        {
            MutiCarrierParaDAL ComMutiCarr = new MutiCarrierParaDAL();
            CheckMultiCarrierTables objCheck = new CheckMultiCarrierTables();
            // Any exception is logged by its message only and swallowed. The three tables are then
            // not assigned to objCheck by this call, but objCheck is still returned.
            try
            {
                JobProgressListener.ReportWorkProgress("正在提取数据...");
                // One source row per carrier. The grouping loop below only compares each row with
                // the next, so it assumes the rows of a sector are adjacent; a sector whose rows
                // are split apart yields more than one result row.
                MDataTable dtSorce = ComMutiCarr.ParaQuery(CityID, TimeStamp, bscOids, sectorOids, ParaIDs);
                MDataTable dtCheckResult = InitDtCheckResult();//核查结果表
                MDataTable dtCheckDetail = InitDtCheckDetail();//载频详细结果表
                MDataTable dtRsltAdj = InitDtAdj();//邻区表
                JobProgressListener.ReportWorkProgress("开始分析...");
                // Detail rows must exist before any CheckAdj call, because CheckAdj writes adjNum
                // into them by carrier oid.
                AddDtCheckDetail(dtCheckDetail, dtSorce);
                if (isCheckAdj)
                {
                    // Kept in the dtdbAdj field instead of a local so that CheckAdj and GetCarrAdj
                    // can read it. Without neighbour checking it stays the table created at field
                    // initialisation.
                    dtdbAdj = GetCurrAdjCellDt(VendorID, bscOids, sectorOids, TimeStamp, CityID);
                    AddDtAdj(dtdbAdj, dtRsltAdj);
                }
                //输入界面显示进度信息
                int intPostionValue = 1;
                //小区表索引
                int BeginIndex = 0;
                // BeginIndex is the first row of the current sector group and EndIndex the last;
                // AddDtMuti takes the sector name from BeginIndex.
                int EndIndex = 0;
                for (int j = 0; j < dtSorce.Rows.Count; j++)
                {
                    //存储核查结果列表
                    Dictionary<string, string> dictResult;
                    //存储邻区核查结果
                    string strAdj;

                    // A one-row table is a single group of one carrier. The two checks below need
                    // either a next row or j > 0, so this branch is the only one that handles it.
                    if (dtSorce.Rows.Count == 1)
                    {
                        //对参数进行诊断
                        dictResult = CheckState(0, 0, dtSorce);
                        strAdj = "";
                        if (isCheckAdj)
                        {
                            strAdj = CheckAdj(0, 0, dtSorce, dtCheckDetail, dtRsltAdj);
                        }
                        //添加多载频核查结果
                        AddDtMuti(dtSorce, BeginIndex, dtCheckResult, dictResult, strAdj);
                    }
                    // A group closes at row j when the next row has a different trimmed
                    // related_sector. Example: sectors A, A, B; at j = 1, A differs from B, so
                    // rows 0..1 are checked and BeginIndex becomes 2.
                    if (dtSorce.Rows.Count > j + 1 && dtSorce.Rows[j]["related_sector"].ToString().Trim() != dtSorce.Rows[j + 1]["related_sector"].ToString().Trim())
                    {
                        //扇区索引
                        EndIndex = j;
                        //对参数进行诊断
                        dictResult = CheckState(BeginIndex, EndIndex, dtSorce);
                        // strAdj stays empty when neighbour checking is off, and AddDtMuti ignores
                        // it in that case.
                        strAdj = "";
                        if (isCheckAdj)
                        {
                            strAdj = CheckAdj(BeginIndex, EndIndex, dtSorce, dtCheckDetail, dtRsltAdj);
                        }
                        //添加多载频核查结果
                        AddDtMuti(dtSorce, BeginIndex, dtCheckResult, dictResult, strAdj);
                        BeginIndex = j + 1;
                    }
                    // The last row closes the final group. For A, A, B this checks rows 2..2 as a
                    // single-carrier group; for A, A no boundary ever fires, and this branch
                    // checks rows 0..1.
                    if (j > 0 && j + 1 == dtSorce.Rows.Count)
                    {
                        //对参数进行诊断
                        dictResult = CheckState(BeginIndex, dtSorce.Rows.Count - 1, dtSorce);
                        strAdj = "";
                        if (isCheckAdj)
                        {
                            strAdj = CheckAdj(BeginIndex, dtSorce.Rows.Count - 1, dtSorce, dtCheckDetail, dtRsltAdj);
                        }
                        //添加多载频核查结果
                        AddDtMuti(dtSorce, BeginIndex, dtCheckResult, dictResult, strAdj);
                    }
                    //定时报告提取数据、计算完成百分比
                    if ((j % 100) == 0)
                    {
                        // Progress is reported at rows 0, 100, 200 and so on, and integer division
                        // rounds down. With 250 rows, j = 200 gives 100 * 201 / 250 = 80.
                        intPostionValue = 100 * (j + 1) / dtSorce.Rows.Count;
                        JobProgressListener.ReportWorkProgress(string.Format("已完成：{0}%", intPostionValue), intPostionValue);
                    }

                }
                objCheck.DtAdj = dtRsltAdj;
                objCheck.DtCheckDetail = dtCheckDetail;
                objCheck.DtCheckResult = dtCheckResult;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message);
            }
            return objCheck;
        }


        /// <summary>
        /// 邻区一致性诊断
        /// </summary>
        /// <param name="BeginIndex"></param>
        /// <param name="EndIndex"></param>
        /// <param name="dt"></param>
        /// <param name="dtDetail"></param>
        /// <param name="dtadj"></param>
        /// <returns></returns>
        private string CheckAdj(int BeginIndex, int EndIndex, MDataTable dt, MDataTable dtDetail, MDataTable dtadj)
        {
            // Returns a neighbour verdict for the sector in rows BeginIndex..EndIndex of dt and,
            // as a side effect, writes per-carrier neighbour counts into adjNum of dtDetail. A
            // single-carrier sector has nothing to compare, so it gets STATE_Normal whenever any
            // neighbour rows were loaded at all, regardless of its flag column.
            if (EndIndex - BeginIndex == 0)
            {
                if (dtdbAdj.Rows.Count == 0)
                {
                    return STATE_NoState;
                }
                else
                {
                    // In this case the count is refreshed for every detail row, not only this
                    // sector's, by filtering dtdbAdj on each row's trimmed oid; a carrier with no
                    // neighbours gets "0".
                    for (int i = 0; i < dtDetail.Rows.Count; i++)
                    {
                        dtDetail.Rows[i]["adjNum"] = dtdbAdj.Filter(" oid='" + dtDetail.Rows[i]["oid"].ToString().Trim() + "'").Rows.Count.ToString();
                    }
                    return STATE_Normal;
                }
            }
            else
            {
                List<CarrAdjInfo> lscarr = new List<CarrAdjInfo>();
                for (int i = BeginIndex; i <= EndIndex; i++)
                {
                    CarrAdjInfo CarAdj = new CarrAdjInfo();
                    // Carriers whose MP0160500100007 value is exactly "YES" are left out of the
                    // comparison. Their adjNum is not touched here and keeps the 0 set by
                    // AddDtCheckDetail.
                    if (dt.Rows[i]["MP0160500100007"].ToString().Trim() == "YES")
                    {
                        continue;
                    }
                    CarAdj.CarrOid = dt.Rows[i]["oid"].ToString().Trim(); //载频
                    CarAdj.AdjOid = GetCarrAdj(dtdbAdj, CarAdj.CarrOid);
                    lscarr.Add(CarAdj);
                }
                // Keys are trimmed carrier oids. Two rows with the same oid in one group make
                // Dictionary.Add throw, which ends the whole run in the catch of CheckMutiCarr.
                Dictionary<string, int> objAdj = GetAdjNumByoid(lscarr);
                AddAdjNum(dtDetail, objAdj);
                // IsAdjNumTrue returns 1 when every kept carrier has neighbours, 0 when only some
                // do, and 2 when none do or no carrier was kept.
                int flag = IsAdjNumTrue(objAdj, lscarr);
                //是否邻区数量一致
                if (flag == 1)
                {
                    int isSame = IsAdjSame(lscarr);
                    if (isSame == 1)
                    {
                        return STATE_Normal;
                    }
                    else if (isSame == 0)
                    {
                        return STATE_NoNormal;
                    }
                    else
                    {
                        return STATE_NoState;
                    }
                }
                else if (flag == 0)
                {
                    // Carriers without neighbours are dropped, so only those with neighbours are
                    // compared. Example: c1 with 3 neighbours, c2 with 0 and c3 with 3; c2 is
                    // removed and c1 is compared with c3.
                    List<string> lsNoAdj = GetNoAdj(objAdj, lscarr);
                    for (int i = 0; i < lsNoAdj.Count; i++)
                    {
                        for (int j = 0; j < lscarr.Count; j++)
                        {
                            if (lsNoAdj[i].Trim() == lscarr[j].CarrOid.Trim())
                            {
                                lscarr.Remove(lscarr[j]);
                            }
                        }
                    }
                    objAdj = GetAdjNumByoid(lscarr);
                    // Counts are recomputed from the shortened list, and a carrier still at zero
                    // makes the verdict STATE_NoState.
                    if (IssAdjNumTrue(objAdj, lscarr))
                    {
                        int isSame = IsAdjSame(lscarr);
                        if (isSame == 1)
                        {
                            return STATE_Normal;
                        }
                        else if (isSame == 0)
                        {
                            return STATE_NoNormal;
                        }
                        else
                        {
                            return STATE_NoState;
                        }
                    }
                    else
                    {
                        return STATE_NoState;
                    }
                }
                else
                {
                    // Reached when flag is 2: no kept carrier has a neighbour, so nothing can be
                    // compared.
                    return STATE_NoState;
                }
            }
        }

        /// <summary>
        /// 增加邻区信息
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dict"></param>
        private void AddAdjNum(MDataTable dt, Dictionary<string, int> dict)
        {
            // Every detail row whose trimmed oid matches a counted carrier gets that carrier's
            // count. Carriers absent from dict keep their previous value.
            foreach (var item in dict.Keys)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["oid"].ToString().Trim() == item.Trim())
                    {
                        dt.Rows[i]["adjNum"] = dict[item];
                    }
                }
            }
        }

        /// <summary>
        /// 统计每个载频对应的邻区数量
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, int> GetAdjNumByoid(List<CarrAdjInfo> lscarr)
        {
            // Maps each trimmed carrier oid to the length of its neighbour list; an empty list
            // yields an empty dictionary.
            Dictionary<string, int> dict = new Dictionary<string, int>();
            foreach (var item in lscarr)
            {
                dict.Add(item.CarrOid.Trim(), item.AdjOid.Count);
            }
            return dict;
        }

        /// <summary>
        /// 判断邻区数量是否一致
        /// </summary>
        /// <param name="objAdj"></param>
        /// <param name="lscarr"></param>
        /// <returns>0：有邻区数量不一致  1、邻区数量一致  2、没有邻区表</returns>
        private int IsAdjNumTrue(Dictionary<string, int> objAdj, List<CarrAdjInfo> lscarr)
        {
            // Counts the carriers with zero neighbours. With counts 2, 0, 2, zeroNum is 1, which
            // lies between 0 and 3, so the result is 0. Counts 0, 0, 0 give 2, and an empty list
            // also gives 2, because zeroNum 0 equals Count 0.
            int zeroNum = 0;
            for (int i = 0; i < lscarr.Count; i++)
            {
                if (objAdj[lscarr[i].CarrOid.Trim()] == 0)
                {
                    zeroNum++;
                }
            }
            if (zeroNum > 0 && zeroNum < lscarr.Count)
            {
                return 0;
            }
            else if (zeroNum == lscarr.Count)
            {
                return 2;
            }
            else
                return 1;
        }
        /// <summary>
        /// 判断邻区数量是否一致
        /// </summary>
        /// <param name="objAdj"></param>
        /// <param name="lscarr"></param>
        /// <returns></returns>
        private bool IssAdjNumTrue(Dictionary<string, int> objAdj, List<CarrAdjInfo> lscarr)
        {
            // The same zero test as a yes/no answer: false at the first carrier with no
            // neighbours, true for an empty list.
            for (int i = 0; i < lscarr.Count; i++)
            {
                if (objAdj[lscarr[i].CarrOid.Trim()] == 0)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 对于某一小区获取那些载频没有邻区
        /// </summary>
        /// <param name="objAdj"></param>
        /// <param name="lscarr"></param>
        /// <returns></returns>
        private List<string> GetNoAdj(Dictionary<string, int> objAdj, List<CarrAdjInfo> lscarr)
        {
            // Returns the oids whose count is 0, in list order. The lookup uses CarrOid unchanged,
            // which CheckAdj already trimmed, so it matches the trimmed keys.
            List<string> ls = new List<string>();
            for (int i = 0; i < lscarr.Count; i++)
            {
                if (objAdj[lscarr[i].CarrOid] == 0)
                {
                    ls.Add(lscarr[i].CarrOid);
                }
            }
            return ls;
        }



        /// <summary>
        /// 邻区一致性诊断
        /// 判断邻区是否一致
        /// </summary>
        /// <param name="lscarr"></param>
        /// <returns></returns>
        private int IsAdjSame(List<CarrAdjInfo> lscarr)
        {
            // Compares every ordered pair of distinct carriers, so each pair is checked in both
            // directions. The first differing pair returns 0 and the first pair of two empty lists
            // returns 2. With fewer than two carriers there is no pair, and the result is 1.
            List<string> lsS = new List<string>();
            int flag = 0;
            for (int i = 0; i < lscarr.Count; i++)
            {
                for (int j = 0; j < lscarr.Count; j++)
                {
                    if (i == j)
                    {
                        continue;
                    }
                    flag = IsSame(lscarr[i].AdjOid, lscarr[j].AdjOid);
                    //不一致
                    if (flag == 0)
                    {
                        return 0;
                    }
                    //都为空
                    if (flag == 2)
                    {
                        return 2;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// 是否一致
        /// </summary>
        /// <param name="Alist"></param>
        /// <param name="Blist"></param>
        /// <returns>0:不一致。1：一致 2：都为空</returns>
        private int IsSame(List<AjdModel> Alist, List<AjdModel> Blist)
        {
            // Lists are compared by the target sector oid of each neighbour, not by the target
            // carrier, and order is ignored. Example: {s1, s2} against {s2, s1} gives 1. {s1, s1}
            // against {s1, s2} gives 1 in this direction but 0 the other way, and IsAdjSame checks
            // both.
            if (Alist.Count != Blist.Count)
            {
                return 0;
            }
            else if (Alist.Count == 0 && Blist.Count == 0)
            {
                return 2;
            }
            foreach (var item in Alist)
            {
                if (!IsListExsit(item.RelateSectorOid.Trim(), Blist))
                {
                    return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="str"></param>
        /// <param name="ls"></param>
        /// <returns></returns>
        private bool IsListExsit(string str, List<AjdModel> ls)
        {
            // Linear search comparing trimmed RelateSectorOid values with the trimmed str.
            foreach (var item in ls)
            {
                if (item.RelateSectorOid.Trim() == str.Trim())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取载频的邻区列表
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="oid"></param>
        /// <returns></returns>
        private List<AjdModel> GetCarrAdj(MDataTable dt, string oid)
        {
            List<AjdModel> ls = new List<AjdModel>();
            // The filter expression is built by placing oid between single quotes.
            MDataTable dtAdj = dt.Filter(" oid='" + oid + "'");
            dtAdj = dtAdj.Sort(" tgt_oid asc ");
            for (int i = 0; i < dtAdj.Rows.Count; i++)
            {
                // Rows are checked again against the trimmed oid, so only exact matches after
                // trimming enter the list. The tgt_oid sort only sets the list order, which IsSame
                // does not depend on.
                if (dtAdj.Rows[i]["oid"].ToString().Trim() == oid.Trim())
                {
                    AjdModel ajd = new AjdModel();
                    ajd.AdjOid = dtAdj.Rows[i]["tgt_oid"].ToString().Trim();
                    // RelateSectorOid is the value IsSame compares; AdjOid, the neighbour carrier,
                    // is not compared.
                    ajd.RelateSectorOid = dtAdj.Rows[i]["tgt_related_sector"].ToString().Trim();
                    ls.Add(ajd);
                }
            }
            return ls;
        }
        

        /// <summary>
        /// 获取入库的邻区信息
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="bscoid"></param>
        /// <param name="sectoroid"></param>
        /// <param name="timeStamp"></param>
        /// <param name="cityID"></param>
        /// <returns></returns>
        private MDataTable GetCurrAdjCellDt(int vendorId, string[] bscoid, string[] sectoroid, DateTime timeStamp, int cityID)
        {
            // Wraps the single city id and both oid arrays into lists for QueryAdjCells and passes
            // 0 or null for the other arguments as shown.
            NeiCellOptim NeiCell = new NeiCellOptim();
            IList<int> cityIds = new List<int>();
            cityIds.Add(cityID);
            IList<string> bscoids = new List<string>(bscoid);
            IList<string> sectoroids = new List<string>(sectoroid);
            MDataTable dt = NeiCell.QueryAdjCells(vendorId, 0, cityIds, null, bscoids, null, sectoroids, null, timeStamp, null, null);
            return dt;
        }

        /// <summary>
        /// 给多载频数据表赋值
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="index"></param>
        /// <param name="dtmuti"></param>
        /// <param name="dtResult"></param>
        /// <param name="strAdj"></param>
        private void AddDtMuti(MDataTable dt, int index, MDataTable dtmuti, Dictionary<string, string> dtResult, string strAdj)
        {
            // Builds one result row for the group whose first row is index. Para columns are
            // filled by position: with ParaIDs {"A", "B"}, Para1 gets dtResult["A"] and Para2 gets
            // dtResult["B"]. A ParaID missing from dtResult throws KeyNotFoundException.
            DataRow drNew = dtmuti.NewRow();
            drNew["cityId"] = CityID;
            drNew["oid"] = dt.Rows[index]["related_sector"].ToString().Trim();
            drNew["lcName"] = dt.Rows[index]["related_sector_lcname"].ToString().Trim();
            // Written only under the same flag that makes InitDtCheckResult create the adj column.
            if (isCheckAdj)
            {
                drNew["adj"] = strAdj.Trim();
            }
            for (int i = 1; i < ParaIDs.Length + 1; i++)
            {
                drNew["Para" + i.ToString()] = dtResult[ParaIDs[i - 1].Trim()].Trim();
            }
            dtmuti.Rows.Add(drNew);
        }

        /// <summary>
        /// 添加载频明细表数据
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dtR"></param>
        private void AddDtCheckDetail(MDataTable dt, MDataTable dtR)
        {
            // Copies one detail row per carrier, in related_sector order. Para columns take the
            // raw text of each source column, matched by ParaIDs index.
            dtR = dtR.Sort(" related_sector asc ");
            for (int i = 0; i < dtR.Rows.Count; i++)
            {
                DataRow drNew = dt.NewRow();
                drNew["cityId"] = CityID;
                drNew["oid"] = dtR.Rows[i]["oid"].ToString();
                drNew["carrId"] = dtR.Rows[i]["carr_id"];
                drNew["carrFreq"] = dtR.Rows[i]["carr_freq"];
                drNew["relatedSector"] = dtR.Rows[i]["related_sector_lcname"].ToString();
                drNew["relatedSectorOID"] = dtR.Rows[i]["related_sector"].ToString();
                if (isCheckAdj)
                {
                    // Starts at 0, so carriers that CheckAdj skips or never counts still show a
                    // number.
                    drNew["adjNum"] = 0;
                }
                for (int j = 1; j < ParaIDs.Length + 1; j++)
                {
                    drNew["Para" + j.ToString()] = dtR.Rows[i][ParaIDs[j - 1].Trim()].ToString();
                }
                dt.Rows.Add(drNew);
            }
        }

        /// <summary>
        /// 添加邻区数据
        /// </summary>
        /// <param name="dtR"></param>
        /// <param name="dt"></param>
        private void AddDtAdj(MDataTable dtR, MDataTable dt)
        {
            // Copies the neighbour rows field by field in related_sector order. The column name
            // tgtRealtedBsc must match the spelling used in InitDtAdj.
            dtR = dtR.Sort(" related_sector asc ");
            for (int i = 0; i < dtR.Rows.Count; i++)
            {
                DataRow drNew = dt.NewRow();
                drNew["oid"] = dtR.Rows[i]["oid"].ToString();
                drNew["carrId"] = dtR.Rows[i]["carr_id"];
                drNew["carrFreq"] = dtR.Rows[i]["carr_freq"];
                drNew["cityId"] = CityID;
                drNew["relatedSector"] = dtR.Rows[i]["related_sector"];
                drNew["relatedBts"] = dtR.Rows[i]["related_bts"];
                drNew["relatedBsc"] = dtR.Rows[i]["related_bsc"];
                drNew["tgtOid"] = dtR.Rows[i]["tgt_oid"];
                drNew["tgtCarrId"] = dtR.Rows[i]["tgt_carr_id"];
                drNew["tgtCarrFreq"] = dtR.Rows[i]["tgt_carr_freq"];
                drNew["tgtCityId"] = dtR.Rows[i]["tgt_city_id"];
                drNew["tgtRelatedSector"] = dtR.Rows[i]["tgt_related_sector"];
                drNew["tgtRelatedBts"] = dtR.Rows[i]["tgt_related_bts"];
                drNew["tgtRealtedBsc"] = dtR.Rows[i]["tgt_related_bsc"];
                drNew["adjNo"] = dtR.Rows[i]["adj_no"];
                drNew["isExt"] = dtR.Rows[i]["is_extnbr"];
                dt.Rows.Add(drNew);
            }
        }

        /// <summary>
        /// 检查状态
        /// </summary>
        /// <param name="BeginIndex"></param>
        /// <param name="EndIndex"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private Dictionary<string, string> CheckState(int BeginIndex, int EndIndex, MDataTable dt)
        {
            // Returns one verdict per trimmed ParaID for the group. A single row is judged on its
            // own: a "YES" flag makes every parameter STATE_NoState; otherwise IsEmptyPara rates
            // each parameter by whether it has a value.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            if (EndIndex - BeginIndex == 0)
            {
                if (dt.Rows[BeginIndex]["MP0160500100007"].ToString().Trim() == "YES")
                {
                    for (int i = 0; i < ParaIDs.Length; i++)
                    {
                        dict.Add(ParaIDs[i].Trim(), STATE_NoState);
                    }
                    return dict;
                }
                else
                    return IsEmptyPara(dt.Rows[BeginIndex]);
            }
            // Only parameters with a value on every row of the group are compared. The others get
            // STATE_NoState in the final loop, so every ParaID ends up with an entry, as AddDtMuti
            // needs.
            List<string> lisEmptypara = GetNoEmptyPara(BeginIndex, EndIndex, dt);
            foreach (var strpara in lisEmptypara)
            {
                string para = strpara;
                // A parameter whose id contains MP0160500100007 is the flag column itself and is
                // rated STATE_Normal without comparison.
                if (para.Contains("MP0160500100007"))
                {
                    dict.Add(para, STATE_Normal);
                    continue;
                }
                string tempPara = "";
                // The reference value comes from the last row in the group whose flag is "NO"; if
                // there is no such row it stays "".
                for (int i = BeginIndex; i <= EndIndex; i++)
                {
                    if (dt.Rows[i]["MP0160500100007"].ToString().Trim() == "NO")
                    {
                        tempPara = dt.Rows[i][para.Trim()].ToString().Trim();
                    }
                }
                int rightNum = 0;
                // Rows flagged "YES" count as matching without being compared. Example: flags NO,
                // NO, YES with values 5, 5, 7 give reference 5; rows 1 and 2 match and row 3 is
                // skipped, so rightNum is 3 and the verdict is STATE_Normal. Values 5, 6, 7 give
                // reference 6, and row 1 stops the loop with STATE_NoNormal.
                for (int i = BeginIndex; i <= EndIndex; i++)
                {
                    if (dt.Rows[i]["MP0160500100007"].ToString().Trim() == "YES")
                    {
                        rightNum++;
                        continue;
                    }
                    if (tempPara != dt.Rows[i][para.Trim()].ToString().Trim())
                    {
                        dict.Add(para.Trim(), STATE_NoNormal);
                        break;
                    }
                    rightNum++;
                }
                // rightNum reaches the group size only when no break happened. The ContainsKey
                // check stops a verdict already added at the break from being added twice.
                if (rightNum == EndIndex - BeginIndex + 1)
                {
                    dict.Add(para, STATE_Normal);
                }
                else
                {
                    if (!dict.ContainsKey(para.Trim()))
                    {
                        dict.Add(para.Trim(), STATE_NoNormal);
                    }
                }
            }
            // Parameters left out of the comparison, those blank on at least one row, are rated
            // STATE_NoState.
            foreach (var paraid in ParaIDs)
            {
                string para = paraid;
                if (!lisEmptypara.Contains(para.Trim()))
                {
                    dict.Add(para.Trim(), STATE_NoState);
                }
            }
            return dict;
        }

        /// <summary>
        /// 判断参数是否有空
        /// </summary>
        /// <param name="dr"></param>
        private Dictionary<string, string> IsEmptyPara(DataRow dr)
        {
            // A database null converts to "" through ToString, so it counts as empty, and so does
            // a whitespace-only value after Trim.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (string paraid in ParaIDs)
            {
                if (dr[paraid].ToString().Trim() == "")
                {
                    dict.Add(paraid.Trim(), STATE_NoState);
                }
                else
                    dict.Add(paraid.Trim(), STATE_Normal);
            }
            return dict;
        }

        /// <summary>
        /// 获取没有空值的参数
        /// </summary>
        /// <param name="BeginIndex"></param>
        /// <param name="EndIndex"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private List<string> GetNoEmptyPara(int BeginIndex, int EndIndex, MDataTable dt)
        {
            // Collects the parameters that are blank on any row of the group, then returns the
            // trimmed ParaIDs, in their original order, that are not in that set. The returned
            // list therefore holds the parameters that are never blank, whatever the local names
            // say.
            List<string> lsEmptyPara = new List<string>();
            for (int i = BeginIndex; i <= EndIndex; i++)
            {
                foreach (var paraId in ParaIDs)
                {
                    string para = paraId;
                    if (dt.Rows[i][para].ToString().Trim() == "")
                    {
                        if (!IsAgainAdd(lsEmptyPara, para.Trim()))
                        {
                            lsEmptyPara.Add(para.Trim());
                        }
                    }
                }
            }
            List<string> lsright = new List<string>();
            foreach (var paraId in ParaIDs)
            {
                string para = paraId;
                if (!IsAgainAdd(lsEmptyPara, para.Trim()))
                {
                    lsright.Add(para.Trim());
                }
            }
            return lsright;
        }

        /// <summary>
        /// 判断是否重复增加
        /// </summary>
        /// <param name="ls"></param>
        /// <param name="strNew"></param>
        /// <returns></returns>
        private bool IsAgainAdd(List<string> ls, string strNew)
        {
            // Linear membership test on trimmed strings, used here instead of a set.
            foreach (var item in ls)
            {
                if (item.Trim() == strNew.Trim())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 初始化核查结果表
        /// </summary>
        /// <returns></returns>
        private MDataTable InitDtCheckResult()
        {
            // One row per sector; the column layout must match AddDtMuti. Captions come from
            // ParaName by the same index as ParaIDs, so a shorter ParaName throws
            // IndexOutOfRangeException.
            MDataTable dt = new MDataTable("DtCheckResult");
            dt.Columns.Add(AddDataColumn("cityId", "System.Int32", "城市"));
            dt.Columns.Add(AddDataColumn("oid", "System.String", "扇区OID"));
            dt.Columns.Add(AddDataColumn("lcName", "System.String", "扇区中文名"));
            if (isCheckAdj)
            {
                dt.Columns.Add(AddDataColumn("adj", "System.String", "邻区"));
            }
            for (int i = 1; i < ParaIDs.Length + 1; i++)
            {
                dt.Columns.Add(AddDataColumn("Para" + i.ToString(), "System.String", ParaName[i-1]));
            }
            return dt;
        }

        /// <summary>
        /// 初始化核查明细表
        /// </summary>
        /// <returns></returns>
        private MDataTable InitDtCheckDetail()
        {
            // One row per carrier, filled by AddDtCheckDetail. The Int32 adjNum column exists only
            // when isCheckAdj is set, and CheckAdj updates it later.
            MDataTable dt = new MDataTable("DtCheckDetail");
            dt.Columns.Add(AddDataColumn("cityId", "System.Int32", "城市"));
            dt.Columns.Add(AddDataColumn("oid", "System.String", "载频OID"));
            dt.Columns.Add(AddDataColumn("carrId", "System.String", "频点ID"));
            dt.Columns.Add(AddDataColumn("carrFreq", "System.String", "频点"));
            dt.Columns.Add(AddDataColumn("relatedSector", "System.String", "扇区名称"));
            dt.Columns.Add(AddDataColumn("relatedSectorOID", "System.String", "扇区OID"));
            if (isCheckAdj)
            {
                dt.Columns.Add(AddDataColumn("adjNum", "System.Int32", "邻区数量"));
            }
            for (int i = 1; i < ParaIDs.Length + 1; i++)
            {
                dt.Columns.Add(AddDataColumn("Para" + i.ToString(), "System.String", ParaName[i-1]));
            }
            return dt;
        }

        /// <summary>
        /// 初始化邻区表
        /// </summary>
        /// <returns></returns>
        private MDataTable InitDtAdj()
        {
            // The collection initializer adds each column in turn through Columns.Add. Unlike the
            // other two tables, this layout does not depend on ParaIDs or isCheckAdj.
            MDataTable dt = new MDataTable("DtAdj")
            {
                Columns = { AddDataColumn("oid", "System.String","载频OID"),
                AddDataColumn("carrId", "System.String","频点ID"),
                AddDataColumn("carrFreq", "System.String","频点"),
                AddDataColumn("cityId", "System.Int32","城市"),
                AddDataColumn("relatedSector", "System.String","扇区名称"),
                AddDataColumn("relatedBts", "System.String", "基站名称"),
                AddDataColumn("relatedBsc", "System.String", "所属BSC"),
                AddDataColumn("tgtOid", "System.String", "邻区载频OID"),
                AddDataColumn("tgtCarrId", "System.String", "邻区频点ID"),
                AddDataColumn("tgtCarrFreq", "System.String", "邻区频点"),
                AddDataColumn("tgtCityId", "System.String", "邻区所属城市"),
                AddDataColumn("tgtRelatedSector", "System.String", "邻区扇区名称"), 
                AddDataColumn("tgtRelatedBts", "System.String","邻区基站名称"),
                AddDataColumn("tgtRealtedBsc", "System.String","邻区所属BSC"),
                AddDataColumn("adjNo", "System.Int32","邻区序号"), 
                AddDataColumn("isExt", "System.String","是否外部邻区")
                }
            };
            return dt;
        }

        /// <summary>
        /// 添加MDataTable列
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strTypeName"></param>
        /// <param name="strCaption"></param>
        /// <returns></returns>
        private DataColumn AddDataColumn(string strName, string strTypeName, string strCaption)
        {
            // Type.GetType resolves type names such as "System.String" and "System.Int32" given as
            // full names.
            DataColumn column = new DataColumn()
            {
                DataType = Type.GetType(strTypeName),
                ColumnName = strName,//定义列名
                AutoIncrement = false,//自动增加
                ReadOnly = false,//是否只读
                Unique = false,//是否唯一
                Caption = strCaption
            };
            return column;
        }

        /// <summary>
        /// 添加MDataTable列
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strTypeName"></param>
        /// <returns></returns>
        private DataColumn AddDataColumn(string strName, string strTypeName)
        {
            // Same as the overload above but leaves Caption unset, so DataColumn reports the
            // column name as its caption.
            DataColumn column = new DataColumn()
            {
                DataType = Type.GetType(strTypeName),
                ColumnName = strName,//定义列名
                AutoIncrement = false,//自动增加
                ReadOnly = false,//是否只读
                Unique = false//是否唯一
            };
            return column;
        }
    }
}
