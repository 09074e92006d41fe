using System;
using System.Collections.Generic;

using System.Data;

using RNOP.UIDS.CustomObjects;

using RNOP.Framework.Attributes;
using Ralvitor.RNOP.Common.Jobs;

using DA = RNOP.UIDS.CDMA.DAL.Theme.PnSitePlan;
using SectorData = RNOP.UIDS.CDMA.DAL.BaseData.SectorData;
using GeoUtils = RNOP.UIDS.Utils.Geography.GeoUtils;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme.PNSitePlan
{
    /// <summary>
    /// Stateful planner: the four MDataTable fields and the Curr* fields are rebuilt or overwritten
    /// by each planning call, and the result object receives references to the same tables the
    /// instance holds until the next call.
    /// </summary>
    [ServiceImplementation]
    public class PNPlan : IPNPlan, IWorkComponent
    {
        #region 总方法

        /// <summary>
        /// 单扇区PN规划模块
        /// </summary>
        /// <param name="cityId">地市</param>
        /// <param name="oid">扇区标识</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="radius">半径阀值</param>
        /// <param name="pnInc">PN增量</param>
        /// <param name="shareSitePNCountBy">共站PN个数</param>
        /// <param name="VendorID">制式</param>
        /// <param name="isIndoor">0：室外站，1：室分站，2：所有站</param>
        /// <param name="readPnList">需要读取PN列表,不含当前PN</param>
        /// <returns></returns>
        [JobDescription("单扇区PN规划")]
        public PNPlanResult PNPlanSector7(int cityId, string oid, DateTime timeStamp, double radius, int pnInc,
            int shareSitePNCountBy, int VendorID, int isIndoor, string[] readPnList)
        {
            // Must be set before GetDTPNReuse, which looks this sector up in the network table and
            // appends it from CSector when it is missing, and before InitCurr, which reads its PN,
            // coordinates and BTS.
            CurrPNoid = oid;
            JobProgressListener.ReportWorkProgress("正在分析...");
            // The three Init calls discard the tables of any earlier run and create empty ones
            // with fixed columns; every later step only appends to, re-sorts or edits these.
            InitDTPNReuse();                                       //不可用的PN列表
            InitDTPNIndisposed();                                  //不建议使用的PN列表
            InitDTPNCandidate();                                    //建议的PN列表
            PNPlanResult result = new PNPlanResult();
            JobProgressListener.ReportWorkProgress("正在计算PN复用次数和复用距离...");
            // Fills DTNetPN and DTPNReuse; InitCurr and every reuse-count or reuse-distance lookup
            // below read these two tables, so this step has to come first.
            GetDTPNReuse(timeStamp, cityId,isIndoor);               //得到网内数据中pn复用次数和复用距离，为DTPNReuse赋值

            // Sets CurrPN, its network reuse count and distance, the sector coordinates and
            // strBTS; throws when the sector row has no coordinates, and strBTS is what the
            // same-site checks in the next two steps compare against.
            InitCurr();                                             //初始化与当前PN相关的参数
            JobProgressListener.ReportWorkProgress("正在计算不可用PN列表与可用PN列表...");
            // Splits the PN space into candidates and rejected PNs; every PN other than the
            // sector's current one gets its network reuse count plus one, because assigning it
            // would add one more user.
            GetDTPNIndisposed(pnInc, oid, timeStamp, cityId, VendorID, readPnList);  //按条件查出建议使用的pn列表
            JobProgressListener.ReportWorkProgress("正在计算建议与不建议PN列表...");
            // Moves candidates that break the same-site spacing to the rejected table, marks ones
            // within interference range with isOK 0, and flags one remaining candidate with isOK
            // 1.
            GetAdvicePN(oid, shareSitePNCountBy, radius);           //根据制约条件得出推荐使用的PN与建议不使用的PN

            // Runs after both tables are final, because GetAdvicePN adds rows to DTPNIndisposed
            // and removes rows from DTPNCandidate.
            GetReusePercent();                                      //取得PN的复用比

            MDataTable DTPlanPNSameBorder = null;
            MDataTable DTCurPNSameBorder = null;
            // GetPlanPN returns the isOK = 1 PN or 0 when no candidate was flagged; each table
            // lists sectors using that PN and the PNs one pnInc above and below it, measured from
            // the current sector's stored coordinates.
            JobProgressListener.ReportWorkProgress("正在查询同邻PN列表...");
            //规划的同邻对应的PN列表
            DTPlanPNSameBorder = GetDTPNSameBorder(cityId, timeStamp, pnInc, CurrPNlng, CurrPNlat, GetPlanPN(), "DTPlanPNSameBorder");
            //当前小区的同邻对应的PN列表
            DTCurPNSameBorder = GetDTPNSameBorder(cityId, timeStamp, pnInc, CurrPNlng, CurrPNlat, int.Parse(CurrPN), "DTCurPNSameBorder");

            // Stay zero if no candidate was flagged, so a zero AdvicePN in the result means no
            // advice.
            int outAdvicePN = 0;
            double outAdviceDistance = 0.0;
            int outAdviceReuseCount = 0;
            // 1 when the current PN's shortest network reuse distance is positive and, in metres,
            // below five times radius.
            result.IsInterfere = CurrIsInterferce(radius);
            // Reads the advised row after the final sort, so the distance and count returned are
            // the same values shown in DTPNCandidate.
            GetAdvicePn(out outAdvicePN, out outAdviceDistance, out outAdviceReuseCount);
            JobProgressListener.ReportWorkProgress("分析完成！");
            result.CurPN = int.Parse(CurrPN);
            result.CurPNReuseCount = CurrPNCount;
            result.CurPNReuseDistance = CurrPNDistance;
            result.AdvicePN = outAdvicePN;
            result.AdvicePNReuseCount = outAdviceReuseCount;
            result.AdvicePNReuseDistance = outAdviceDistance;
            result.DTCurPNSameBorder = DTCurPNSameBorder;
            // Includes the row appended by GetDTPNReuse when the sector was not in the network
            // data.
            result.DTNetPN = DTNetPN;
            result.DTPlanPNSameBorder = DTPlanPNSameBorder;
            result.DTPNCandidate = DTPNCandidate;
            result.DTPNIndisposed = DTPNIndisposed;
            result.DTPNReuse = DTPNReuse;
            return result;
        }

        /// <summary>
        /// 新开扇区PN规划模块
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="timeStamp"></param>
        /// <param name="radius"></param>
        /// <param name="pnInc"></param>
        /// <param name="longitude"></param>
        /// <param name="latitude"></param>
        /// <param name="shareSitePNCountBy"></param>
        /// <param name="VendorID"></param>
        /// <param name="isIndoor"></param>
        /// <param name="readPnList"></param>
        /// <returns></returns>
        [JobDescription("新开扇区PN规划")]
        public PNPlanResult PNPlanSector8(int cityId, DateTime timeStamp, double radius, int pnInc, double longitude, double latitude, int shareSitePNCountBy
            , int VendorID, int isIndoor, string[] readPnList)
        {
            // New-sector path: no InitCurr and no oid, so the current-PN fields of the result are
            // left at their defaults.
            JobProgressListener.ReportWorkProgress("正在分析...");
            InitDTPNReuse();
            InitDTPNIndisposed();                                       //不可用的PN列表
            InitDTPNCandidate();                                    //建议的PN列表
            PNPlanResult result = new PNPlanResult();
            JobProgressListener.ReportWorkProgress("正在计算PN复用次数与复用距离...");
            GetDTPNReuse(timeStamp, cityId, isIndoor);
            JobProgressListener.ReportWorkProgress("正在计算出不可用PN列表与可用PN列表...");
            // Only the reserved list excludes PNs here; there are no same-site or neighbour
            // checks, and distances are measured from the given latitude and longitude.
            GetNewDTPNIndisposed(pnInc, latitude, longitude, timeStamp, cityId, VendorID, readPnList);

            // Must follow GetNewDTPNIndisposed so both tables are complete when the percentages
            // are written.
            GetReusePercent();                                      //取得PN的复用比

            MDataTable DTPlanPNSameBorder = null;
            // The advised PN was already flagged inside GetNewDTPNIndisposed, so GetPlanPN can be
            // used directly on the given coordinates.
            JobProgressListener.ReportWorkProgress("正在查询同邻PN列表...");
            //规划的同邻对应的PN列表
            DTPlanPNSameBorder = GetDTPNSameBorder(cityId, timeStamp, pnInc, longitude, latitude, GetPlanPN(), "DTPlanPNSameBorder");

            int outAdvicePN = 0;
            double outAdviceDistance = 0.0;
            int outAdviceReuseCount = 0;
            // Picks the first isOK = 1 row of the sorted candidates; IsInterfere is not set on
            // this path.
            GetAdvicePn(out outAdvicePN, out outAdviceDistance, out outAdviceReuseCount);
            JobProgressListener.ReportWorkProgress("分析完成！");
            result.AdvicePN = outAdvicePN;
            result.AdvicePNReuseCount = outAdviceReuseCount;
            result.AdvicePNReuseDistance = outAdviceDistance;
            result.DTNetPN = DTNetPN;
            result.DTPlanPNSameBorder = DTPlanPNSameBorder;
            result.DTPNCandidate = DTPNCandidate;
            result.DTPNIndisposed = DTPNIndisposed;
            result.DTPNReuse = DTPNReuse;
            return result;
        }

        /// <summary>
        /// Returns an int for the result field; a zero distance, meaning the PN has no other user
        /// with coordinates, never counts as interference.
        /// </summary>
        private int CurrIsInterferce(double radius)
        {
            bool isInterferce = this.CurrPNDistance > 0 && IsInterference(this.CurrPNDistance, radius);
            if (isInterferce == true)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Scans DTPNCandidate in its sorted order and stops at the first isOK = 1 row; at most one
        /// row is set to 1 per run, so this is the advised PN, with its distance in kilometres.
        /// </summary>
        private void GetAdvicePn(out int advicePN, out double adviceDistance, out int adviceReuseCount)
        {
            advicePN = 0;
            adviceDistance = 0;
            adviceReuseCount = 0;
            for (int i = 0; i < DTPNCandidate.Rows.Count; i++)
            {
                if (DTPNCandidate.Rows[i]["isOK"].ToString().Trim() == "1")//若为1则为推荐的值
                {
                    advicePN = int.Parse(DTPNCandidate.Rows[i]["pn"].ToString());
                    adviceDistance = double.Parse(DTPNCandidate.Rows[i]["reuseDistance"].ToString());
                    adviceReuseCount = int.Parse(DTPNCandidate.Rows[i]["reuseCount"].ToString());
                    break;
                }
            }
        }

        /// <summary>
        /// Builds a table of sectors using pn (type 0), pn + pnInc (type 1) and pn - pnInc (type
        /// 2), each with its distance in kilometres from the given point; for example pn 24 and
        /// pnInc 3 query PNs 24, 27 and 21.
        /// </summary>
        private MDataTable GetDTPNSameBorder(int cityId, DateTime timeStamp, int pnInc, double longitude, double latitude, int pn, string tableName)
        {
            MDataTable dt = new MDataTable(tableName);
            dt.Columns.Add(AddDataColumn("oid", "System.String"));
            dt.Columns.Add(AddDataColumn("lcName", "System.String"));
            dt.Columns.Add(AddDataColumn("pn", "System.Int32"));
            dt.Columns.Add(AddDataColumn("distance", "System.Double"));
            dt.Columns.Add(AddDataColumn("type", "System.Int32"));                //0，当前计算的pn，1规划的pn+增量，2规划的pn-增量
            dt.SetupCaptions();

            DA.PNPlanDataAccessing dataContent = new DA.PNPlanDataAccessing();
            // The data layer is queried by the PN's text form, once per PN, in the fixed order 0,
            // 1, 2 so rows in the result are grouped by type.
            MDataTable dtSamePN = dataContent.GetDtPNSameBorder(timeStamp, cityId, pn.ToString().Trim());
            AddDtPNSameBorder(dtSamePN, dt, 0, longitude, latitude);

            int pnInc7 = pn + pnInc;    //用7代替规划pn
            dtSamePN = dataContent.GetDtPNSameBorder(timeStamp, cityId, pnInc7.ToString().Trim());
            AddDtPNSameBorder(dtSamePN, dt, 1, longitude, latitude);

            int pnInc8 = pn - pnInc;    //用8代替规划pn
            dtSamePN = dataContent.GetDtPNSameBorder(timeStamp, cityId, pnInc8.ToString().Trim());
            AddDtPNSameBorder(dtSamePN, dt, 2, longitude, latitude);

            return dt;
        }

        /// <summary>
        /// Copies each row of dtSamePN into dt with the given type and a distance in kilometres
        /// rounded to two decimals by GetDistance.
        /// </summary>
        private void AddDtPNSameBorder(MDataTable dtSamePN, MDataTable dt, int type, double longitude, double latitude)
        {
            double distance = 0.0;
            for (int i = 0; i < dtSamePN.Rows.Count; i++)
            {
                double currLat = 0.0;
                double currLng = 0.0;

                // ConvertDouble turns blank or unparsable text into 0, which the positive check
                // below treats as missing coordinates.
                currLat = ConvertDouble(dtSamePN.Rows[i]["latitude"].ToString());
                currLng = ConvertDouble(dtSamePN.Rows[i]["longitude"].ToString());

                if (currLat > 0 && currLng > 0)
                {
                    distance = GetDistance(latitude, longitude, currLat, currLng);
                }

                DataRow dr = dt.NewRow();
                dr["oid"] = dtSamePN.Rows[i]["oid"].ToString();
                dr["lcName"] = dtSamePN.Rows[i]["lc_name"].ToString();
                // int.Parse throws if the data layer returns a non-numeric PN.
                dr["pn"] = int.Parse(dtSamePN.Rows[i]["pn"].ToString());
                dr["distance"] = distance;
                dr["type"] = type;
                dt.Rows.Add(dr);
            }
        }

        /// <summary>
        /// 得到网内数据中pn复用次数和复用距离
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="cityId"></param>
        /// <param name="isIndoor"></param>
        private void GetDTPNReuse(DateTime timeStamp, int cityId, int isIndoor)
        {
            // Groups DTNetPN by PN in a single pass, relying on rows with equal PN being adjacent:
            // ReuseCount counts the rows of the current run, startIndex marks its first row, and
            // ReuseDistance keeps the smallest pairwise distance in kilometres inside the run. For
            // PN rows 3, 3, 3, 7 this writes PN 3 with count 3 and the minimum of its three
            // pairwise distances, then PN 7 with count 1 and distance 0.
            string strPN = "";       //当前pn
            int ReuseCount = 0;      //当前PN复用个数
            double ReuseDistance = 0.0;//当前PN复用距离
            double currLat = 0.0;     //当前pn的纬度
            double otherLat = 0.0;    //其它pn的纬度
            double currLng = 0.0;     //当前pn的经度
            double otherLng = 0.0;    //其它pn的经度
            double distance = 0.0;    //当前pn相对其它pn的距离
            DA.PNPlanDataAccessing dataContent = new DA.PNPlanDataAccessing();
            // isIndoor is passed through to select outdoor, indoor or all sites, as documented on
            // PNPlanSector7.
            DTNetPN = dataContent.GetNetPN(timeStamp, cityId, isIndoor);      //得到网内数据的pn列表

            // If the sector has no row in the network data, one is built from CSector so that its
            // own PN and position take part in the reuse statistics and in later lookups.
            List<int> ls = GetCurrSectorPN(CurrPNoid);
            if (ls.Count == 0)
            {
                // An empty oid skips the append, so nothing is added to the network table.
                if (CurrPNoid.Trim() != "")
                {
                    CSector sec = CSector.GetById(CurrPNoid);
                    DataRow drPlus = DTNetPN.NewRow();
                    drPlus["oid"] = CurrPNoid;
                    drPlus["lc_name"] = sec.LcName;
                    drPlus["related_bts"] = sec.RelatedBts;
                    drPlus["pn"] = sec.Pn;
                    drPlus["latitude"] = sec.Lat;
                    drPlus["longitude"] = sec.Lon;
                    DTNetPN.Rows.Add(drPlus);
                }
            }

            // Index of the first row of the current PN run; the inner loop only looks back to
            // here.
            int startIndex = 0;      //每个分组的开始行
            // Percentage sent to the progress listener, 1 to 100.
            int progress = 1;

            for (int i = 0; i < DTNetPN.Rows.Count; i++)
            {

                // The first row opens the first run; it has no predecessor to compare with.
                if (i == 0)
                {
                    strPN = DTNetPN.Rows[i]["PN"].ToString().Trim();
                    ReuseCount = 1;
                }
                // A row with the same PN as the row before extends the current run.
                if (i > 0 && DTNetPN.Rows[i]["PN"].ToString().Trim() == DTNetPN.Rows[i - 1]["PN"].ToString().Trim())
                {
                    ReuseCount++;
                }
                // A PN change flushes the finished run with its minimum distance, then starts a
                // new run at this row with distance reset to 0.
                if (i > 0 && DTNetPN.Rows[i]["PN"].ToString().Trim() != DTNetPN.Rows[i - 1]["PN"].ToString().Trim())
                {
                    AddDTPNReuse(strPN, ReuseCount, ReuseDistance);
                    ReuseDistance = 0.0;
                    startIndex = i;
                    strPN = DTNetPN.Rows[i]["PN"].ToString().Trim();
                    ReuseCount = 1;
                }
                // Compares row i with every earlier row of the current run, so each pair is
                // measured once; the cost grows with the square of the run length.
                for (int j = startIndex; j < i; j++)
                {
                    if (strPN.Trim() == DTNetPN.Rows[j]["PN"].ToString().Trim())
                    {
                        currLat = ConvertDouble(DTNetPN.Rows[i]["latitude"].ToString().Trim());
                        otherLat = ConvertDouble(DTNetPN.Rows[j]["latitude"].ToString().Trim());
                        currLng = ConvertDouble(DTNetPN.Rows[i]["longitude"].ToString().Trim());
                        otherLng = ConvertDouble(DTNetPN.Rows[j]["longitude"].ToString().Trim());
                        // Any zero coordinate means unknown position, and that pair is left out of
                        // the minimum.
                        if (currLat == 0 || otherLat == 0 || currLng == 0 || otherLng == 0)
                        {
                            continue;
                        }
                        distance = GetDistance(currLat, currLng, otherLat, otherLng);
                        // 0 stands for no distance found yet, so the first measured distance is
                        // taken as is and later ones only lower it.
                        if (ReuseDistance == 0)
                        {
                            ReuseDistance = distance;
                        }
                        else
                        {
                            if (distance < ReuseDistance)
                            {
                                ReuseDistance = distance;
                            }
                        }
                    }
                }
                // The last row flushes the run still open, because no PN change follows it.
                if (DTNetPN.Rows.Count == i + 1)
                {
                    AddDTPNReuse(strPN, ReuseCount, ReuseDistance);
                }
                //处理只有1行的小区
                if (DTNetPN.Rows.Count == 1)
                {
                    AddDTPNReuse(strPN, ReuseCount, ReuseDistance);
                }
                // Reports every 100 rows; for example i = 200 of 1000 rows gives 100 * 201 / 1000
                // = 20 in integer arithmetic.
                if (i % 100 == 0)
                {
                    progress = 100 * (i + 1) / DTNetPN.Rows.Count;
                    JobProgressListener.ReportWorkProgress(string.Format("正在计算PN复用次数与复用距离...已完成：{0}%", progress), progress);
                }
            }
            // Least-reused PNs first, and among equal counts the one whose users are farthest
            // apart first.
            DTPNReuse = DTPNReuse.Sort("reuseCount asc,reuseDistance desc");
        }

        /// <summary>
        /// 串转换为double
        /// </summary>
        /// <param name="strNum"></param>
        /// <returns></returns>
        private double ConvertDouble(string strNum)
        {
            // Blank text and text that fails to parse both give 0, which callers treat as a
            // missing coordinate or distance; other exceptions from double.Parse, such as
            // overflow, are not caught.
            try
            {
                if (strNum.Trim() != "")
                {
                    return double.Parse(strNum);
                }
                else
                {
                    return 0.0;
                }
            }
            catch (FormatException)
            {
                return 0;
            }
        }

        /// <summary>
        /// 添加pn可用性
        /// </summary>
        /// <param name="PN"></param>
        /// <param name="reuseCount"></param>
        /// <param name="reuseDistance"></param>
        private void AddDTPNReuse(string PN, int reuseCount, double reuseDistance)
        {
            // PN arrives as text from the network table and is stored as an int; non-numeric text
            // throws.
            DataRow dr = DTPNReuse.NewRow();
            dr["pn"] = int.Parse(PN);
            dr["reuseCount"] = reuseCount;
            dr["reuseDistance"] = reuseDistance;
            DTPNReuse.Rows.Add(dr);
        }

        /// <summary>
        /// 得到当前扇区对应的PN
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        private List<int> GetCurrSectorPN(string oid)
        {
            // Returns every PN recorded for the oid in table order, or an empty list when the
            // sector is not present; InitCurr takes the first entry.
            List<int> lsPN = new List<int>();
            for (int i = 0; i < DTNetPN.Rows.Count; i++)
            {
                if (DTNetPN.Rows[i]["OID"].ToString().Trim() == oid.Trim())
                {
                    lsPN.Add(int.Parse(DTNetPN.Rows[i]["PN"].ToString()));
                }
            }
            return lsPN;
        }

        /// <summary>
        /// 得到当前扇区同站对应的PN
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        private List<int> GetSameSectorPN(string oid,string relatedBts)
        {
            // Returns the PNs of all other sectors whose related_bts equals relatedBts, in table
            // order and with duplicates kept; the sector itself is excluded by oid.
            List<int> lsPN = new List<int>();
            for (int i = 0; i < DTNetPN.Rows.Count; i++)
            {
                if (DTNetPN.Rows[i]["OID"].ToString().Trim() != oid.Trim() && DTNetPN.Rows[i]["related_bts"].ToString().Trim() == relatedBts.Trim())
                {
                    lsPN.Add(int.Parse(DTNetPN.Rows[i]["PN"].ToString()));
                }
            }
            return lsPN;
        }

        /// <summary>
        /// 获得当前扇区的PN复用次数
        /// </summary>
        /// <param name="PN"></param>
        /// <returns></returns>
        private int GetCurrSectorPNCount(string PN)
        {
            // Reads the network reuse count computed by GetDTPNReuse; a PN used nowhere in the
            // network gives 0.
            for (int i = 0; i < DTPNReuse.Rows.Count; i++)
            {
                if (DTPNReuse.Rows[i]["PN"].ToString().Trim() == PN.Trim())
                {
                    return int.Parse(DTPNReuse.Rows[i]["reuseCount"].ToString());
                }
            }
            return 0;
        }

        /// <summary>
        /// 获取PN网优数据最小距离,用于推荐时候进行比较
        /// </summary>
        /// <param name="PN"></param>
        /// <returns></returns>
        private double GetCurrNetSectorPNDis(string PN)
        {
            // Reads the network minimum reuse distance in kilometres; 0 when the PN is unused or
            // had no pair with coordinates.
            for (int i = 0; i < DTPNReuse.Rows.Count; i++)
            {
                if (DTPNReuse.Rows[i]["PN"].ToString().Trim() == PN.Trim())
                {
                    return double.Parse(DTPNReuse.Rows[i]["reuseDistance"].ToString());
                }
            }
            return 0;
        }

        /// <summary>
        /// 获得当前扇区相对某个扇区的复用距离
        /// </summary>
        /// <param name="PN"></param>
        /// <returns></returns>
        private double GetCurrSectorPNDis(string oid, string PN)
        {
            // Starts from the PN's network minimum and lowers it with the distance from this
            // sector to every other sector using the PN. For example a network minimum of 3.2 km
            // and another user 1.5 km from this sector give 1.5. The sector's position is taken
            // from the last row with its oid.
            double distanceMin = GetCurrNetSectorPNDis(PN);                    //两点间的最小距离
            double distance = 0.0;
            double lat1 = 0.0;
            double lng1 = 0.0;
            double lat2 = 0.0;
            double lng2 = 0.0;
            for (int i = 0; i < DTNetPN.Rows.Count; i++)
            {
                if (DTNetPN.Rows[i]["OID"].ToString().Trim() == oid.Trim())
                {
                    lat1 = ConvertDouble(DTNetPN.Rows[i]["latitude"].ToString().Trim());
                    lng1 = ConvertDouble(DTNetPN.Rows[i]["longitude"].ToString().Trim());
                }
            }
            for (int i = 0; i < DTNetPN.Rows.Count; i++)
            {
                if (DTNetPN.Rows[i]["PN"].ToString().Trim() != PN.Trim())
                {
                    continue;
                }
                if (DTNetPN.Rows[i]["OID"].ToString().Trim() == oid.Trim())
                {
                    continue;
                }
                lat2 = ConvertDouble(DTNetPN.Rows[i]["latitude"].ToString().Trim());
                lng2 = ConvertDouble(DTNetPN.Rows[i]["longitude"].ToString().Trim());
                // Users of the PN without coordinates are skipped rather than measured from the
                // origin.
                if (lat2 == 0 || lng2 == 0)
                {
                    continue;
                }
                distance = GetDistance(lat1, lng1, lat2, lng2);
                // 0 means no distance known yet, as in GetDTPNReuse, so the first measured value
                // replaces it.
                if (distanceMin == 0)
                {
                    distanceMin = distance;
                }
                else
                {
                    if (distance < distanceMin)
                    {
                        distanceMin = distance;
                    }
                }
            }
            return distanceMin;
        }

        /// <summary>
        /// 获得当前扇区相对某个扇区的复用距离(重载)
        /// </summary>
        /// <param name="PN"></param>
        /// <returns></returns>
        private double GetNewSectorPNDis(double lat, double lng, string PN)
        {
            // Same rule as GetCurrSectorPNDis but measured from a given point and without
            // excluding any sector, because a new site has no row in the network table.
            double distanceMin = GetCurrNetSectorPNDis(PN);                    //两点间的最小距离
            double distance = 0.0;
            double lat2 = 0.0;
            double lng2 = 0.0;
            for (int i = 0; i < DTNetPN.Rows.Count; i++)
            {
                if (DTNetPN.Rows[i]["PN"].ToString().Trim() != PN.Trim())
                {
                    continue;
                }
                lat2 = ConvertDouble(DTNetPN.Rows[i]["latitude"].ToString().Trim());
                lng2 = ConvertDouble(DTNetPN.Rows[i]["longitude"].ToString().Trim());
                if (lat2 == 0 || lng2 == 0)
                {
                    continue;
                }
                distance = GetDistance(lat, lng, lat2, lng2);
                if (distanceMin == 0)
                {
                    distanceMin = distance;
                }
                else
                {
                    if (distance < distanceMin)
                    {
                        distanceMin = distance;
                    }
                }
            }
            return distanceMin;
        }

        /// <summary>
        /// 是否为同频干扰
        /// </summary>
        /// <param name="Dis"></param>
        /// <returns></returns>
        private bool IsInterference(double Dis, double radius)
        {
            // Dis is in kilometres and radius in metres; interference is a distance under five
            // radii. For example 2.4 km with radius 500 gives 2400 < 2500, so true.
            if (Dis * 1000 < 5 * radius)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取当前小区的邻区
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="oid"></param>
        /// <param name="timeStamp"></param>
        private MDataTable GetCurrAdjCellDt(int vendorId, string[] oid, DateTime timeStamp)
        {
            // Returns neighbour rows for the given sectors; callers read their tgt_pn and
            // tgt_related_sector columns.
            NeiCellOptim nco = new NeiCellOptim();
            MDataTable dt = nco.QueryAdjCells(vendorId, oid, timeStamp, null);
            return dt;
        }

        /// <summary>
        /// 获取当前小区相邻小区中Oneway的邻区
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="oid"></param>
        /// <param name="timeStamp"></param>
        /// <param name="dtCurr">当前小区的邻区</param>
        private MDataTable GetCurrAdjCellDtOneWay(int vendorId, string[] oid, DateTime timeStamp, MDataTable dtCurr)
        {
            // An empty input yields an empty table without querying the neighbour source.
            if (dtCurr.Rows.Count == 0)
            {
                MDataTable err = new MDataTable();
                return err;
            }
            //得到Oneway的邻区
            List<string> ls = new List<string>();
            // Collects each distinct target sector of the direct neighbours, so the query below
            // returns the neighbours of the neighbours.
            for (int i = 0; i < dtCurr.Rows.Count; i++)
            {
                if (IsAgainAdd(ls, dtCurr.Rows[i]["tgt_related_sector"].ToString().Trim()) == false)
                {
                    ls.Add(dtCurr.Rows[i]["tgt_related_sector"].ToString().Trim());
                }
            }
            MDataTable mresult = new MDataTable();

            //得到Oneway的邻区
            mresult = GetCurrAdjCellDt(vendorId, ls.ToArray(), timeStamp);
            return mresult;
        }

        /// <summary>
        /// 获取当前小区相邻小区中Twoway的邻区
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="oid"></param>
        /// <param name="timeStamp"></param>
        /// <param name="dtone"></param>
        private MDataTable GetCurrAdjCellDtTwoWay(int vendorId, string[] oid, DateTime timeStamp, MDataTable dtone)
        {
            // Given the second-ring rows, returns the neighbours of their distinct target sectors,
            // the third ring; an empty input returns an empty table without a query.
            List<string> ls = new List<string>();
            if (dtone.Rows.Count == 0)
            {
                MDataTable err = new MDataTable();
                return err;
            }
            //得到twoway的邻区
            for (int i = 0; i < dtone.Rows.Count; i++)
            {
                if (IsAgainAdd(ls, dtone.Rows[i]["tgt_related_sector"].ToString().Trim()) == false)
                {
                    ls.Add(dtone.Rows[i]["tgt_related_sector"].ToString().Trim());
                }
            }

            MDataTable mresult = GetCurrAdjCellDt(vendorId, ls.ToArray(), timeStamp);
            return mresult;
        }

        /// <summary>
        /// 获得当前扇区不可用的PN
        /// </summary>
        /// <param name="pnInc"></param>
        /// <param name="oid"></param>
        private void GetDTPNIndisposed(int pnInc, string oid, DateTime timeStamp, int cityId, int vendorId, string[] readPnList)
        {
            // Builds both PN lists, then writes each PN with its reuse count and its distance from
            // this sector into DTPNIndisposed or DTPNCandidate and sorts both tables.
            List<string> lsPN = new List<string>();
            List<AdvicePNModel> lsDisPN = new List<AdvicePNModel>();
            GetEnableAndDisablePN(pnInc, oid, timeStamp, cityId, out lsPN, out lsDisPN, vendorId, readPnList);      //得到可用PN列表与不可用PN列表
            // The current PN keeps its network count, as this sector is already one of its users;
            // any other PN gets one added, so a PN used by four sectors is listed with five.
            int reuseCount = 0;
            double reuseDistance = 0;
            for (int i = 0; i < lsDisPN.Count; i++)                 //将不可用的PN列表添加到DTPNIndisposed表中
            {
                if (lsDisPN[i].Pn.ToString().Trim() == CurrPN.Trim())
                {
                    reuseCount = GetCurrSectorPNCount(lsDisPN[i].Pn.ToString());
                }
                else
                {
                    reuseCount = GetCurrSectorPNCount(lsDisPN[i].Pn.ToString()) + 1;
                }
                // Distance is the smaller of the network minimum and the nearest other user of the
                // PN measured from this sector.
                reuseDistance = GetCurrSectorPNDis(oid, lsDisPN[i].Pn.ToString());
                AddDTPNIndisposed(lsDisPN[i].Pn.ToString(), reuseCount, reuseDistance, lsDisPN[i].Remark);
            }
            for (int i = 0; i < lsPN.Count; i++)                        //将可用的PN列表添加到DTPNCandidate表中
            {
                if (lsPN[i].Trim() == CurrPN.Trim())
                {
                    reuseCount = GetCurrSectorPNCount(lsPN[i]);
                }
                else
                {
                    reuseCount = GetCurrSectorPNCount(lsPN[i]) + 1;
                }
                reuseDistance = GetCurrSectorPNDis(oid, lsPN[i]);
                AddDTPNCandidate(lsPN[i], reuseCount, reuseDistance);
            }
            // Both tables are sorted by fewest reuses, then longest reuse distance, the same order
            // GetAdvicePN and GetAdvicePn rely on.
            DTPNCandidate = DTPNCandidate.Sort("reuseCount asc,reuseDistance desc");
            DTPNIndisposed = DTPNIndisposed.Sort("reuseCount asc,reuseDistance desc");
        }

        /// <summary>
        /// 得到PN的复用比
        /// </summary>
        private void GetReusePercent()
        {
            // Divides by the number of sectors in the network table; for example reuseCount 5
            // among 800 sectors gives 0.625, rounded to four decimals.
            double cellCount = double.Parse(DTNetPN.Rows.Count.ToString());
            for (int i = 0; i < DTPNCandidate.Rows.Count; i++)
            {
                double percent = double.Parse(DTPNCandidate.Rows[i]["reuseCount"].ToString()) / cellCount * 100;
                DTPNCandidate.Rows[i]["reusePercent"] = (double)Math.Round(percent, 4);
            }
            for (int i = 0; i < DTPNIndisposed.Rows.Count; i++)
            {
                double percent = double.Parse(DTPNIndisposed.Rows[i]["reuseCount"].ToString()) / cellCount * 100;
                DTPNIndisposed.Rows[i]["reusePercent"] = (double)Math.Round(percent, 4);
            }
        }

        /// <summary>
        /// 添加pn不可用性
        /// </summary>
        /// <param name="PN"></param>
        /// <param name="reuseCount"></param>
        /// <param name="reuseDistance"></param>
        private void AddDTPNIndisposed(string PN, int reuseCount, double reuseDistance, string remark)
        {
            // remark carries the reason the PN was rejected and is returned to the caller with the
            // table.
            DataRow dr = DTPNIndisposed.NewRow();
            dr["pn"] = int.Parse(PN);
            dr["reuseCount"] = reuseCount;
            dr["reuseDistance"] = reuseDistance;
            dr["remark"] = remark;
            DTPNIndisposed.Rows.Add(dr);
        }

        /// <summary>
        /// 添加pn可使用性
        /// </summary>
        /// <param name="PN"></param>
        /// <param name="reuseCount"></param>
        /// <param name="reuseDistance"></param>
        private void AddDTPNCandidate(string PN, int reuseCount, double reuseDistance)
        {
            // reusePercent is left empty here and filled by GetReusePercent once the table is
            // complete.
            DataRow dr = DTPNCandidate.NewRow();
            dr["pn"] = int.Parse(PN);
            dr["reuseCount"] = reuseCount;
            dr["reuseDistance"] = reuseDistance;
            dr["isOK"] = -1;//-1表示未知；0：表示为规划pn；1：表示为建议pn
            dr["remark"] = "";
            DTPNCandidate.Rows.Add(dr);
        }

        /// <summary>
        /// 获取建议PN
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="shareSitePNCountBy"></param>
        /// <param name="radius"></param>
        private void GetAdvicePN(string oid, int shareSitePNCountBy, double radius)
        {
            // Checks each candidate in sorted order: a same-site spacing violation copies it to
            // DTPNIndisposed and deletes it, a reuse distance within interference range keeps it
            // with isOK 0, and anything else keeps isOK -1 for IsMaxDistance. A zero reuse
            // distance means no measured user and is never interference.
            for (int i = 0; i < DTPNCandidate.Rows.Count; i++)
            {
                double reuseDistance = ConvertDouble(DTPNCandidate.Rows[i]["reuseDistance"].ToString());
                int advicePN = int.Parse(DTPNCandidate.Rows[i]["pn"].ToString());
                if (IsShareSitePNCountBy(advicePN, shareSitePNCountBy, oid) == true)//同站扇区之间PN小于constSharesitePNCount 不满足
                {
                    DTPNCandidate.Rows[i]["remark"] = "不满足同站扇区PN最小间隔";
                    DTPNCandidate.Rows[i]["isOK"] = 0;
                    // The row is copied before RemoveAt because the values are read from the row
                    // being removed.
                    AddDTPNIndisposed(DTPNCandidate.Rows[i]["pn"].ToString().Trim(), int.Parse(DTPNCandidate.Rows[i]["reuseCount"].ToString()), double.Parse(DTPNCandidate.Rows[i]["reuseDistance"].ToString()), DTPNCandidate.Rows[i]["remark"].ToString());
                    DTPNCandidate.Rows.RemoveAt(i);
                    // Steps back so the row that slid into position i after the removal is checked
                    // next.
                    i--;
                }
                else if (reuseDistance > 0 && IsInterference(reuseDistance, radius) == true)//同频干扰不满足
                {
                    DTPNCandidate.Rows[i]["remark"] = "存在同PN干扰";
                    DTPNCandidate.Rows[i]["isOK"] = 0;
                }
                else
                { }
            }
            // The index points into the table as it stands now, so the flag is set before the
            // re-sort moves rows.
            int maxIndex = IsMaxDistance();//若不符合所有规则的情况下,离PN网优数据最远的PN
            if (maxIndex != -1)
            {
                DTPNCandidate.Rows[maxIndex]["isOK"] = 1;
            }

            // DTPNIndisposed gained rows above and has to be re-sorted; the candidate sort keeps
            // the flagged row's value with it.
            DTPNCandidate = DTPNCandidate.Sort("reuseCount asc,reuseDistance desc");
            DTPNIndisposed = DTPNIndisposed.Sort("reuseCount asc,reuseDistance desc");
        }

        /// <summary>
        /// 得到规划的PN
        /// </summary>
        /// <returns></returns>
        private int GetPlanPN()
        {
            // Returns the flagged PN, or 0 when no row is flagged, in which case the neighbour
            // lists are built around PN 0.
            for (int i = 0; i < DTPNCandidate.Rows.Count; i++)
            {
                if (DTPNCandidate.Rows[i]["isOK"].ToString().Trim() == "1")
                {
                    return int.Parse(DTPNCandidate.Rows[i]["pn"].ToString().Trim());
                }
            }
            return 0;
        }

        /// <summary>
        /// 与PN网优数据最小距离最远的PN
        /// </summary>
        /// <returns></returns>
        private int IsMaxDistance()
        {
            // Among rows still at isOK -1, returns the first one with reuse distance 0, a PN with
            // no measured user, otherwise the index of the largest distance; -1 when no such row
            // has a positive distance. Rows 2.1, 5.4 and 0 give the row with 0 if it is reached,
            // else the row with 5.4.
            double reuseDistance = 0.0;
            int itemp = -1;
            for (int i = 0; i < DTPNCandidate.Rows.Count; i++)
            {
                if (DTPNCandidate.Rows[i]["isOK"].ToString().Trim() == "-1")
                {
                    double dtemp = double.Parse(DTPNCandidate.Rows[i]["reuseDistance"].ToString());
                    if (dtemp == 0)//网内未复用的PN
                    {
                        return i;
                    }
                    if (dtemp > reuseDistance)
                    {
                        reuseDistance = dtemp;
                        itemp = i;
                    }
                }
            }
            return itemp;
        }

        /// <summary>
        /// 与网内同基站PN是否满足最小间隔
        /// </summary>
        /// <returns></returns>
        private bool IsShareSitePNCountBy(int AdvicePN, int shareSitePNCountBy, string oid)
        {
            // True when any other sector on this BTS (strBTS, set by InitCurr) has a PN closer
            // than shareSitePNCountBy; for example sibling PNs 12 and 180, spacing 6 and candidate
            // 15 give |12 - 15| = 3 < 6, so true.
            List<int> lsPN = GetSameSectorPN(oid, strBTS);
            for (int i = 0; i < lsPN.Count; i++)
            {
                int pnInc = Math.Abs(lsPN[i] - AdvicePN);
                if (pnInc < shareSitePNCountBy)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取允许使用PN与不允许可使用的PN
        /// </summary>
        /// <param name="pnInc">pn增量</param>
        /// <param name="oid">扇区标识</param>
        /// <param name="timeStamp"></param>
        /// <param name="cityId"></param>
        /// <param name="lsPN">允许使用的PN</param>
        /// <param name="lsDisPN">建议不使用的PN</param>
        private void GetEnableAndDisablePN(int pnInc, string oid, DateTime timeStamp, int cityId,out List<string> lsPN, out List<AdvicePNModel> lsDisPN
            ,int vendorId,string[] readPnList)
        {
            #region 默认不可用PN

            // readPnList is copied into a list for Contains; a null array makes AddRange throw.
            List<string> readList = new List<string>();
            readList.AddRange(readPnList);
            lsPN = new List<string>();
            lsDisPN = new List<AdvicePNModel>();
            
            // Walks PN 0 to 511 and keeps multiples of pnInc; pnInc 3 gives 0, 3, ..., 510, which
            // is 171 PNs, and pnInc 0 makes the modulo throw.
            for (int i = 0; i < 512; i++)
            {
                if (i % pnInc == 0)
                {
                    // Contains compares decimal text exactly, so reserved entries must be written
                    // like "12" without padding or spaces.
                    if (readList.Contains(i.ToString()) == false)                      //读取PN网优表中存在的PN
                    {
                        lsPN.Add(i.ToString());
                    }
                    else
                    {
                        AdvicePNModel model = new AdvicePNModel();
                        model.Pn = i;
                        model.Remark = "预留PN";
                        lsDisPN.Add(model);
                    }
                }
            }

            #endregion

            #region 同基站其它扇区

            // Only PNs still in the candidate list are moved, so a same-site PN that is not a
            // multiple of pnInc or is already reserved keeps its earlier entry.
            List<int> ls = GetSameSectorPN(oid,strBTS);
            for (int i = 0; i < ls.Count; i++)
            {
                if (IsPNOfList(lsPN, ls[i].ToString().Trim()))
                {
                    lsPN.Remove(ls[i].ToString().Trim());
                    if (IsAgainAdd(lsDisPN, ls[i].ToString().Trim()) == false)
                    {
                        AdvicePNModel model = new AdvicePNModel();
                        model.Pn = int.Parse(ls[i].ToString().Trim());
                        model.Remark = "存在同站同PN";
                        lsDisPN.Add(model);
                    }
                }
            }

            #endregion

            #region 得到相关联的邻区的信息

            // Each neighbour step returns the table the next one expands: direct neighbours feed
            // the second ring and the second ring feeds the third.
            MDataTable dtIn = new MDataTable();
            MDataTable dtInadj = new MDataTable();

            JobProgressListener.ReportWorkProgress("正在计算存在邻区同PN的PN...");
            // Every PN used by a direct neighbour is removed from the candidates.
            GetAdjPN(oid, lsPN, lsDisPN, timeStamp, vendorId, out dtIn);
            JobProgressListener.ReportWorkProgress("正在计算存在oneway的PN...");
            GetAdjOneWayPN(oid, lsPN, lsDisPN, timeStamp, vendorId, dtIn, out dtInadj);
            JobProgressListener.ReportWorkProgress("正在计算存在twoway的PN...");
            GetAdjTwoWayPN(oid, lsPN, lsDisPN, timeStamp, vendorId, dtInadj);

            #endregion
        }

        /// <summary>
        /// 获取允许使用PN与不允许可使用的PN(新开扇区)
        /// </summary>
        /// <param name="pnInc">pn增量</param>
        /// <param name="lsPN">允许使用的PN</param>
        /// <param name="lsDisPN">建议不使用的PN</param>
        private void GetEnableAndDisableNewPN(int pnInc, out List<string> lsPN, out List<string> lsDisPN, string[] readPnList)
        {
            #region 默认不可用PN
            // Same PN walk as GetEnableAndDisablePN but with plain text lists, since the
            // new-sector path records only one reason.
            lsPN = new List<string>();
            lsDisPN = new List<string>();
            
            List<string> readList = new List<string>();
            readList.AddRange(readPnList);
            for (int i = 0; i < 512; i++)
            {
                if (i % pnInc == 0)
                {
                    if (readList.Contains(i.ToString()) == false)                      //读取PN网优表中存在的PN
                    {
                        lsPN.Add(i.ToString());
                    }
                    else
                    {
                        lsDisPN.Add(i.ToString());
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 获得新扇区不可用的PN
        /// </summary>
        /// <param name="pnInc"></param>
        private void GetNewDTPNIndisposed(int pnInc, double lat, double lng, DateTime timeStamp, int cityId, int vendorId, string[] readPnList)
        {
            // Builds both tables from the reserved-list split, measures distances from the given
            // point, flags the advised PN and sorts; no same-site or interference pass is applied
            // here.
            List<string> lsPN = new List<string>();
            List<string> lsDisPN = new List<string>();
            GetEnableAndDisableNewPN(pnInc, out lsPN, out lsDisPN, readPnList);      //得到可用PN列表与不可用PN列表
            int reuseCount = 0;
            double reuseDistance = 0;
            for (int i = 0; i < lsDisPN.Count; i++)                 //将不可用的PN列表添加到DTPNIndisposed表中
            {
                // A PN equal to CurrPN keeps its network count; any other PN gets one added for
                // the new user.
                if (lsDisPN[i].Trim() == CurrPN.Trim())
                {
                    reuseCount = GetCurrSectorPNCount(lsDisPN[i]);
                }
                else
                {
                    reuseCount = GetCurrSectorPNCount(lsDisPN[i]) + 1;
                }
                reuseDistance = GetNewSectorPNDis(lat, lng, lsDisPN[i]);
                AddDTPNIndisposed(lsDisPN[i], reuseCount, reuseDistance, "预留PN");
            }
            for (int i = 0; i < lsPN.Count; i++)                        //将可用的PN列表添加到DTPNCandidate表中
            {
                if (lsPN[i].Trim() == CurrPN.Trim())
                {
                    reuseCount = GetCurrSectorPNCount(lsPN[i]);
                }
                else
                {
                    reuseCount = GetCurrSectorPNCount(lsPN[i]) + 1;
                }
                reuseDistance = GetNewSectorPNDis(lat, lng, lsPN[i]);
                AddDTPNCandidate(lsPN[i], reuseCount, reuseDistance);
            }
            // With every candidate still at isOK -1, the advice is simply the first unreused PN or
            // the one whose nearest user is farthest away.
            int maxIndex = IsMaxDistance();//若不符合所有规则的情况下,离PN网优数据最远的PN
            if (maxIndex != -1)
            {
                DTPNCandidate.Rows[maxIndex]["isOK"] = 1;
            }
            DTPNCandidate = DTPNCandidate.Sort("reuseCount asc,reuseDistance desc");
            DTPNIndisposed = DTPNIndisposed.Sort("reuseCount asc,reuseDistance desc");
        }

        /// <summary>
        /// 获取邻区中有相同PN的clpn
        /// </summary>
        /// <param name="oid">相关联的邻区</param>
        /// <param name="lspan">PN列表</param>
        /// <param name="lsDisPN">不可用PN列表</param>
        /// <param name="timeStamp"></param>
        /// <param name="vendorId"></param>
        /// <param name="dt">查询出来的数据信息</param>
        private void GetAdjPN(string oid, List<string> lspan, List<AdvicePNModel> lsDisPN, DateTime timeStamp, int vendorId, out MDataTable dt)
        {
            // Removes from lspan each PN used by a direct neighbour of oid and records it once in
            // lsDisPN; dt is handed back so GetAdjOneWayPN can expand it.
            string[] strTemp = new string[] { oid };
            dt = GetCurrAdjCellDt(vendorId, strTemp, timeStamp);
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                if (IsPNOfList(lspan, dt.Rows[j]["tgt_pn"].ToString().Trim()) == true)
                {
                    lspan.Remove(dt.Rows[j]["tgt_pn"].ToString().Trim());
                    if (IsAgainAdd(lsDisPN, dt.Rows[j]["tgt_pn"].ToString().Trim()) == false)
                    {
                        AdvicePNModel model2 = new AdvicePNModel();
                        model2.Pn = int.Parse(dt.Rows[j]["tgt_pn"].ToString().Trim());
                        model2.Remark = "存在邻区同PN";
                        lsDisPN.Add(model2);
                    }
                }
            }
        }

        /// <summary>
        /// 获取邻区中存在oneway的clpn
        /// </summary>
        /// <param name="oid">相关联的邻区</param>
        /// <param name="lspan">PN列表</param>
        /// <param name="lsDisPN">不可用PN列表</param>
        /// <param name="timeStamp"></param>
        /// <param name="vendorId"></param>
        /// <param name="dt">查询出来的数据信息</param>
        private void GetAdjOneWayPN(string oid, List<string> lspan, List<AdvicePNModel> lsDisPN, DateTime timeStamp, int vendorId, MDataTable dtInadj, out MDataTable dt)
        {
            // Rows whose target is the sector itself are ignored, so a neighbour's neighbour that
            // leads back to this sector does not block its own PN.
            string[] strTemp = new string[] { oid };
            dt = GetCurrAdjCellDtOneWay(vendorId, strTemp, timeStamp, dtInadj);
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                if (IsPNOfList(lspan, dt.Rows[j]["tgt_pn"].ToString().Trim()) == true
                    && dt.Rows[j]["tgt_related_sector"].ToString().Trim() != oid.Trim())
                {
                    lspan.Remove(dt.Rows[j]["tgt_pn"].ToString().Trim());
                    if (IsAgainAdd(lsDisPN, dt.Rows[j]["tgt_pn"].ToString().Trim()) == false)
                    {
                        AdvicePNModel model2 = new AdvicePNModel();
                        model2.Pn = int.Parse(dt.Rows[j]["tgt_pn"].ToString().Trim());
                        model2.Remark = "存在oneway";
                        lsDisPN.Add(model2);
                    }
                }
            }
        }

        /// <summary>
        /// 获取邻区中存在twoway的clpn
        /// </summary>
        /// <param name="oid">相关联的邻区</param>
        /// <param name="lspan">PN列表</param>
        /// <param name="lsDisPN">不可用PN列表</param>
        /// <param name="timeStamp"></param>
        /// <param name="vendorId"></param>
        private void GetAdjTwoWayPN(string oid, List<string> lspan, List<AdvicePNModel> lsDisPN, DateTime timeStamp, int vendorId, MDataTable dtInOne)
        {
            // Same rule as the one-way step applied to the third ring of neighbours; its table is
            // not passed further.
            string[] strTemp = new string[] { oid };
            MDataTable dt = GetCurrAdjCellDtTwoWay(vendorId, strTemp, timeStamp, dtInOne);
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                if (IsPNOfList(lspan, dt.Rows[j]["tgt_pn"].ToString().Trim()) == true
                    && dt.Rows[j]["tgt_related_sector"].ToString().Trim() != oid.Trim())
                {
                    lspan.Remove(dt.Rows[j]["tgt_pn"].ToString().Trim());
                    if (IsAgainAdd(lsDisPN, dt.Rows[j]["tgt_pn"].ToString().Trim()) == false)
                    {
                        AdvicePNModel model2 = new AdvicePNModel();
                        model2.Pn = int.Parse(dt.Rows[j]["tgt_pn"].ToString().Trim());
                        model2.Remark = "存在twoway";
                        lsDisPN.Add(model2);
                    }
                }
            }
        }

        /// <summary>
        /// pn是否在列表中
        /// </summary>
        /// <param name="ls"></param>
        /// <param name="strPN"></param>
        /// <returns></returns>
        private bool IsPNOfList(List<string> ls, string strPN)
        {
            // Compares trimmed text, so " 12" and "12" match; returns false for an empty list.
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i].Trim() == strPN.Trim())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否添加过
        /// </summary>
        /// <param name="ls"></param>
        /// <param name="strNew"></param>
        /// <returns></returns>
        private bool IsAgainAdd(List<string> ls, string strNew)
        {
            // Trimmed text comparison used to keep target sector lists free of duplicates.
            foreach (string str in ls)
            {
                if (str.Trim() == strNew.Trim())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否添加过
        /// </summary>
        /// <param name="ls"></param>
        /// <param name="strNew"></param>
        /// <returns></returns>
        private bool IsAgainAdd(List<AdvicePNModel> ls, string strNew)
        {
            // Compares the model's Pn as decimal text with the trimmed input, so each rejected PN
            // appears only once with its first remark.
            foreach (AdvicePNModel str in ls)
            {
                if (str.Pn.ToString().Trim() == strNew.Trim())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 添加datatable表头
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strTypeName"></param>
        private DataColumn AddDataColumn(string strName, string strTypeName)
        {
            // Builds a writable, non-unique, non-incrementing column whose type is resolved from
            // its .NET type name.
            DataColumn dataColumn = new System.Data.DataColumn()
            {
                DataType = Type.GetType(strTypeName),
                ColumnName = strName,
                AutoIncrement = false,
                ReadOnly = false,
                Unique = false

            };
            return dataColumn;
        }

        /// <summary>
        /// 得到两个扇区的距离
        /// </summary>
        /// <param name="sSector"></param>
        /// <param name="tSector"></param>
        /// <returns></returns>
        private float GetSectorDistance(CSector sSector, CSector tSector)
        {
            // Returns 0 for a null or identical sector, the distance in kilometres rounded to two
            // decimals otherwise, and -1 if the lookup throws.
            try
            {
                if (sSector == null || tSector == null || sSector == tSector)
                {
                    return 0;
                }

                return (float)Math.Round(Math.Abs(SectorData.GetSectorDistance(sSector, tSector)) / 1000, 2);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// 得到两个扇区的距离
        /// </summary>
        /// <param name="sOid"></param>
        /// <param name="tOid"></param>
        /// <returns></returns>
        private float GetSectorDistance(string sOid, string tOid)
        {
            // Same result rules as the CSector overload, keyed by sector id; equal ids give 0
            // without a lookup.
            try
            {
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
        /// 得到两点间的距离
        /// </summary>
        /// <param name="lat1"></param>
        /// <param name="lng1"></param>
        /// <param name="lat2"></param>
        /// <param name="lng2"></param>
        /// <returns></returns>
        private double GetDistance(double lat1, double lng1, double lat2, double lng2)
        {
            // Converts GeoUtils' metres to kilometres rounded to two decimals, so 2345.6 m becomes
            // 2.35; any exception yields -1.
            try
            {
                return Math.Round(Math.Abs(RNOP.UIDS.Utils.Geography.GeoUtils.GetDistanceMeters(lat1, lng1, lat2, lng2)) / 1000, 2);
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// related_bts of the current sector, set by InitCurr and used by every same-site check.
        /// </summary>
        private string strBTS = "";
        /// <summary>
        /// Current sector's PN as text; stays at its previous value when InitCurr finds no row for
        /// the sector.
        /// </summary>
        private string CurrPN = "";
        /// <summary>
        /// Network reuse count and minimum reuse distance of CurrPN, read from DTPNReuse by
        /// InitCurr.
        /// </summary>
        private int CurrPNCount = 0;
        private double CurrPNDistance = 0;
        /// <summary>
        /// Coordinates of the current sector, used as the origin for the neighbour-PN distance
        /// lists.
        /// </summary>
        private double CurrPNlat = 0;
        private double CurrPNlng = 0;
        /// <summary>
        /// Sector id of the running plan, set by PNPlanSector7 before the network data is loaded.
        /// </summary>
        private string CurrPNoid = "";

        #region 类级别变量

        /// <summary>
        /// Rejected PNs, candidate PNs, raw network sectors and per-PN reuse statistics; each is
        /// rebuilt per run and handed to the result.
        /// </summary>
        MDataTable DTPNIndisposed = null;
        MDataTable DTPNCandidate = null;
        MDataTable DTNetPN = null;
        MDataTable DTPNReuse = null;

        /// <summary>
        /// 初始化PN复用度表
        /// </summary>
        private void InitDTPNReuse()
        {
            // Columns pn, reuseCount and reuseDistance match the names AddDTPNReuse writes and the
            // lookups read.
            DTPNReuse = null;
            DTPNReuse = new MDataTable("DTPNReuse");
            DTPNReuse.Columns.Add(AddDataColumn("pn", "System.Int32"));
            DTPNReuse.Columns.Add(AddDataColumn("reuseCount", "System.Int32"));
            DTPNReuse.Columns.Add(AddDataColumn("reuseDistance", " System.Double"));
            DTPNReuse.SetupCaptions();
        }

        /// <summary>
        /// 初始化PN不可用表
        /// </summary>
        private void InitDTPNIndisposed()
        {
            // reusePercent is filled later by GetReusePercent; remark holds the reason for
            // rejection.
            DTPNIndisposed = null;
            DTPNIndisposed = new MDataTable("DTPNIndisposed");
            DTPNIndisposed.Columns.Add(AddDataColumn("pn", "System.Int32"));
            DTPNIndisposed.Columns.Add(AddDataColumn("reuseCount", "System.Int32"));
            DTPNIndisposed.Columns.Add(AddDataColumn("reuseDistance", "System.Double"));
            DTPNIndisposed.Columns.Add(AddDataColumn("reusePercent", "System.Double"));
            DTPNIndisposed.Columns.Add(AddDataColumn("remark", "System.String"));
            DTPNIndisposed.SetupCaptions();
        }

        /// <summary>
        /// 初始化PN建议表
        /// </summary>
        private void InitDTPNCandidate()
        {
            // isOK holds -1 for unchecked, 0 for failing a check and 1 for the single advised PN.
            DTPNCandidate = null;
            DTPNCandidate = new MDataTable("DTPNCandidate");
            DTPNCandidate.Columns.Add(AddDataColumn("pn", "System.Int32"));
            DTPNCandidate.Columns.Add(AddDataColumn("reuseCount", "System.Int32"));
            DTPNCandidate.Columns.Add(AddDataColumn("reuseDistance", "System.Double"));
            DTPNCandidate.Columns.Add(AddDataColumn("reusePercent", "System.Double"));
            DTPNCandidate.Columns.Add(AddDataColumn("isOK", "System.Int32"));
            DTPNCandidate.Columns.Add(AddDataColumn("remark", "System.String"));
            DTPNCandidate.SetupCaptions();
        }

        /// <summary>
        /// 初始化与当前PN相关的变量
        /// </summary>
        private void InitCurr()
        {
            // A sector with several PN rows uses the first one found.
            List<int> plist = GetCurrSectorPN(CurrPNoid);
            if (plist.Count > 0)
            {
                CurrPN = plist[0].ToString();
            }
            CurrPNCount = GetCurrSectorPNCount(CurrPN);
            CurrPNDistance = GetCurrNetSectorPNDis(CurrPN);
            for (int i = 0; i < DTNetPN.Rows.Count; i++)
            {
                // Only the row matching both the sector and CurrPN supplies coordinates and the
                // BTS.
                if (DTNetPN.Rows[i]["OID"].ToString().Trim() == CurrPNoid.Trim() && DTNetPN.Rows[i]["PN"].ToString().Trim() == CurrPN.Trim())
                {
                    CurrPNlat = ConvertDouble(DTNetPN.Rows[i]["latitude"].ToString().Trim());
                    CurrPNlng = ConvertDouble(DTNetPN.Rows[i]["longitude"].ToString().Trim());
                    if (CurrPNlat == 0 || CurrPNlng == 0)
                    {
                        // Stops the analysis, because every distance from this sector would
                        // otherwise be measured from the origin.
                        throw new Exception("当前扇区经纬度为空！无法执行分析！");
                    }
                    strBTS = DTNetPN.Rows[i]["related_bts"].ToString().Trim();
                }
            }
        }

        #endregion
        
         /// <summary>
         /// Parameterless so the service container can create it; all state is set up by the
         /// planning calls.
         /// </summary>
         public PNPlan()
        {
        }

         #region implement IWorkComponent
         private IJobProgressListener _progressListener;
         public IJobProgressListener JobProgressListener
         {
             // Resolved from ServiceLocator on first use and then cached; the setter lets a caller
             // supply its own listener beforehand.
             get { return _progressListener ?? (_progressListener = ServiceLocator.GetInstance<IJobProgressListener>()); }
             set { _progressListener = value; }
         }
         #endregion

        #endregion
    }
}
