/*
 * Checks how complete the collected data is for each BSC and each cell. The configured indicator
 * and parameter level lists are read once per instance. BSC checks load log rows by city, optional
 * vendor, date range and level ids, then group them into BSC and time pairs. A pair gets perfect 1
 * only if every configured level has at least one row, and 2 otherwise, along with a PerfectInfo
 * listing each level. Cell checks run a prepared query and mark each found cell and time as 1.
 * Every result uses the layout from CreateColumnsDTDataPerfect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CDMA.DAL.DataMgr;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Share.BLL.DataMgr;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.DataMgr {
    [ServiceImplementation]
    public class DataPerfectChk : DataPerfectChkShare, IDataPerfectChk {
        //完整性指标列表
        private readonly IList<ModCommCfgData> listPerf=ModCommCfgData.Find("ModName", "PerfPerfectChk","IsValid",1);
        //完整性参数列表
        private readonly IList<ModCommCfgData> listPara=ModCommCfgData.Find("ModName", "ParaPerfectChk","IsValid",1);
 

        #region IDataPerfectChk Members

        /// <summary>
        /// Passing -1 as the vendor means no vendor condition.
        /// </summary>
        public MDataTable GetBscList(Int32 cityID, DateTime dateStamp) {
            return GetBscList(cityID, -1, dateStamp);
        }

        /// <summary>
        /// Returns only oid and lcName for each BSC found. For example, city 5 and vendor 2 give
        /// "city_id=5 and vendor_id=2". With no matches, the result is the empty two-column table.
        /// </summary>
        public MDataTable GetBscList(Int32 cityID, Int32 vendorID, DateTime dateStamp) {
            MDataTable dtBscList = new MDataTable();
            MDataTable dtBscInfo = new MDataTable();
            string condstr = "";

            dtBscList.TableName = "DTBscList";
            dtBscList.Columns.Add("oid");
            dtBscList.Columns.Add("lcName");
            dtBscList.SetupCaptions();

            if (vendorID == -1) {
                condstr = "city_id=" + cityID;
            } else {
                condstr = "city_id=" + cityID + " and vendor_id=" + vendorID;
            }
            dtBscInfo = BscData.FindBsces(condstr, dateStamp);
            if (dtBscInfo != null && dtBscInfo.Rows.Count > 0) {
                foreach (DataRow row in dtBscInfo.Rows) {
                    DataRow r = dtBscList.NewRow();
                    r["oid"] = row["oid"];
                    r["lcName"] = row["lc_name"];
                    dtBscList.Rows.Add(r);
                }
            }
            return dtBscList;
        }

        public MDataTable GetBscPerfPerfect(Int32 cityID, DateTime dateStamp) {
            return GetBscPerfPerfect(cityID, -1, dateStamp);
        }

        /// <summary>
        /// Daily indicator completeness per BSC, built against the listPerf levels.
        /// </summary>
        public MDataTable GetBscPerfPerfect(Int32 cityID, Int32 vendorID, DateTime dateStamp) {
            MDataTable dtPerfect = CreateColumnsDTDataPerfect();
            MDataTable dtPerfInfo = new MDataTable();
            PerfectInfo info = GetPerfectInfo(listPerf);
            if (info == null) return null;

            //设置级别
            string condstr = "";
            if (!(vendorID==-1)) {
                // The condition starts with " and " and is placed into SqlPlatGapPmLoginfo. Level
                // ids come from GetLevelIds, and the day range comes from GetDateTimeExpress.
                condstr = string.Format(" and city_id={0} and {1} and level_id in ({2}) and vendor_id={3}",
                    cityID, GetDateTimeExpress(dateStamp), GetLevelIds(listPerf), vendorID);
            } else {
                condstr = string.Format(" and city_id={0} and {1} and level_id in ({2})",
                    cityID, GetDateTimeExpress(dateStamp), GetLevelIds(listPerf));
            }
            AdoNetHelper.Instance.Fill(string.Format(SqlContent.SqlPlatGapPmLoginfo, condstr), dtPerfInfo);
            
            if (dtPerfInfo != null && dtPerfInfo.Rows.Count > 0) {
                // Each grouped row stands for one BSC and start-time pair, and the loop produces
                // one result row for it.
                MDataTable bscTime = dtPerfInfo.Group("bscoid,start_time");
                foreach (DataRow rowTime in bscTime.Rows) {
                    DataRow myRow = dtPerfect.NewRow();
                    Int32 haveData = 0;
                    // A new PerfectInfo is built for each result row, because the object is stored
                    // in that row.
                    info = GetPerfectInfo(listPerf);
                    String time = rowTime["start_time"].ToString();
                    for (int j = 0; j < listPerf.Count; j++) {
                        haveData = 0;
                        DataResult result = new DataResult();
                        result.DataLevel = listPerf[j].ItemValue;
                        result.DataName = listPerf[j].ItemText;
                        // The time is compared as its ToString text against the start_time column.
                        DataRow[] rows = dtPerfInfo.Select(
                            " bscoid='" + rowTime["bscoid"] + "' and start_time='" + time + "' and level_id='" + listPerf[j].ItemValue + "'");
                        if (rows!=null && rows.Length>0) {
                            myRow["oid"] = rows[0]["bscoid"];
                            myRow["lcName"] = rows[0]["bsc_name"];
                            haveData = rows.Length;
                        }
                        if (haveData > 0) {
                            result.IsData = true;
                        }
                        info.DataResult[j] = result;
                    }
                    myRow["timeStamp"] = rowTime["start_time"];
                    // A pair is complete only when every configured level got a non-null entry
                    // with data. For example, with three levels where two have rows, perfect
                    // becomes 2.
                    if (Array.TrueForAll(info.DataResult, delegate(DataResultShare r) { return r != null && r.IsData; }))
                    {
                        myRow["perfect"] = 1;
                    }
                    else
                    {
                        myRow["perfect"] = 2;
                    }
                    myRow["perfectInfo"] = info;
                    dtPerfect.Rows.Add(myRow);
                }
            }
            return dtPerfect;
        }

        /// <summary>
        /// Daily cell check under one BSC. Single quotes in the BSC oid are doubled before the oid
        /// is placed in the quoted condition.
        /// </summary>
        public MDataTable GetCellPerfPerfect(string bscOid, DateTime dateStamp) {
            //设置级别
            string condstr = string.Format(" where  related_bsc='{0}' and {1} ",
                    bscOid.Replace("'", "''"), GetDateTimeExpress(dateStamp));
            return GetCellPerfect(string.Format(SqlContent.SqlPerfCellG3, condstr), "start_time");
        }
                

        public MDataTable GetBscParaPerfect(Int32 cityID, Int32 year, Int32 month) {
            return GetBscParaPerfect(cityID, -1, year, month);
        }

        /// <summary>
        /// The same grouping as GetBscPerfPerfect, but it uses the listPara levels, a monthly
        /// time_stamp range and SqlPlatGapParaBscloginfo.
        /// </summary>
        public MDataTable GetBscParaPerfect(Int32 cityID, Int32 vendorID, Int32 year, Int32 month) {
            MDataTable dtPerfect = CreateColumnsDTDataPerfect();
            MDataTable dtPerfInfo = new MDataTable();
            PerfectInfo info = GetPerfectInfo(listPara);
            if (info == null) return null;
            string condstr = "";

            //设置级别
            if (!(vendorID == -1))
            {
                condstr = string.Format(" and city_id={0} and {1} and level_id in ({2}) and vendor_id={3}",
                    cityID, GetDateExpress(year, month), GetLevelIds(listPara), vendorID);
            }
            else
            {
                condstr = string.Format(" and city_id={0} and {1} and level_id in ({2})",
                    cityID, GetDateExpress(year, month), GetLevelIds(listPara));
            }

            AdoNetHelper.Instance.Fill(string.Format(SqlContent.SqlPlatGapParaBscloginfo, condstr), dtPerfInfo);

            if (dtPerfInfo != null && dtPerfInfo.Rows.Count > 0)
            {
                MDataTable bscTime = dtPerfInfo.Group("bscoid,time_stamp");
                foreach (DataRow rowBsc in bscTime.Rows)
                {
                    DataRow myRow = dtPerfect.NewRow();
                    Int32 haveData = 0;
                    info = GetPerfectInfo(listPara);
                    String time = rowBsc["time_stamp"].ToString();
                    for (int j = 0; j < listPara.Count; j++)
                    {
                        haveData = 0;
                        DataResult result = new DataResult();
                        result.DataLevel = listPara[j].ItemValue;
                        result.DataName = listPara[j].ItemText;
                        DataRow[] rows = dtPerfInfo.Select(
                            " bscoid='" + rowBsc["bscoid"] + "' and time_stamp='" + time + "' and level_id='" + listPara[j].ItemValue + "'");
                        if (rows != null && rows.Length > 0)
                        {
                            myRow["oid"] = rows[0]["bscoid"];
                            myRow["lcName"] = rows[0]["bsc_name"];
                            haveData = rows.Length;
                        }
                        if (haveData > 0)
                        {
                            result.IsData = true;
                        }
                        info.DataResult[j] = result;
                    }
                    myRow["timeStamp"] = rowBsc["time_stamp"];
                    if (Array.TrueForAll(info.DataResult, delegate(DataResultShare r) { return r != null && r.IsData; }))
                    {
                        myRow["perfect"] = 1;
                    }
                    else
                    {
                        myRow["perfect"] = 2;
                    }
                    myRow["perfectInfo"] = info;
                    dtPerfect.Rows.Add(myRow);
                }
            }
            return dtPerfect;
        }

        /// <summary>
        /// The parameter table name is chosen from the BSC's vendor and version before the
        /// condition is inserted. If no table is found, an empty name is inserted.
        /// </summary>
        public MDataTable GetCellParaPerfect(string bscOid, Int32 year, Int32 month) {
            string condstr = string.Format(" where related_bsc='{0}' and {1} ", bscOid.Replace("'", "''"), GetDateExpress(year, month));
            return GetCellPerfect(string.Format(SqlContent.SqlParaCellGVendor, GetTableParaCellVendor(bscOid), condstr), "time_stamp");
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// Builds a half-open range over the calendar day. For example, a value at 15:30 gives
        /// start_time from that day's midnight up to, but not including, the next midnight.
        /// </summary>
        private static string GetDateTimeExpress(DateTime dateTime) {
            string DateFrom = AdoNetHelper.Instance.GetDateTimeExpression(dateTime.Date);
            string DateTo = AdoNetHelper.Instance.GetDateTimeExpression(dateTime.Date.AddDays(1));
            string DateExpress = string.Format("start_time>={0} and start_time<{1}", DateFrom, DateTo);
            return DateExpress;
        }

        /// <summary>
        /// The lower bound is the first of the month. The upper bound is the month's last day by
        /// fixed month lengths, where February has 29 days when the year is divisible by 4, and it
        /// is compared with "&lt;". Dates are built by parsing "year-month-day" strings.
        /// </summary>
        private static string GetDateExpress(int year, int month) {
            DateTime DateFrom = Convert.ToDateTime(year + "-" + month + "-01");
            DateTime DateTo = new DateTime();
            if (month == 1 || month == 3 || month == 5 || month == 7 || month == 8 || month == 10 || month == 12)
            {
                DateTo = Convert.ToDateTime(year + "-" + month + "-31");
            }
            else if (month == 2)
            {
                if (year % 4 == 0)
                {
                    DateTo = Convert.ToDateTime(year + "-" + month + "-29");
                }
                else
                {
                    DateTo = Convert.ToDateTime(year + "-" + month + "-28");
                }
            }
            else
            {
                DateTo = Convert.ToDateTime(year + "-" + month + "-30");
            }
            
            string from = AdoNetHelper.Instance.GetDateExpression(DateFrom);
            string to = AdoNetHelper.Instance.GetDateExpression(DateTo);
            
            string DateExpress = string.Format("time_stamp>={0} and time_stamp<{1}", from, to);
            return DateExpress;
        }

        private string GetBscOids(int vendorId) {
            StringBuilder sb = new StringBuilder();
            return sb.ToString();
        }

        /// <summary>
        /// Runs the given cell query and emits one row for each oid and time pair. Each row has a
        /// single "L00004" result marked as having data. One PerfectInfo instance is created up
        /// front and stored in every row, and lcName is not filled.
        /// </summary>
        private static MDataTable GetCellPerfect(string sql, string timeField) {
            MDataTable dtPerfect = CreateColumnsDTDataPerfect();
            MDataTable dtPerfInfo = new MDataTable();
            PerfectInfo info = new PerfectInfo();
            info.DataResult = new DataResult[1];
            AdoNetHelper.Instance.Fill(sql, dtPerfInfo);
            
            if (dtPerfInfo != null && dtPerfInfo.Rows.Count > 0) {
                MDataTable bscTime = dtPerfInfo.Group("oid," + timeField);
                foreach (DataRow rowTime in bscTime.Rows) {
                    DataRow myRow = dtPerfect.NewRow();
                    String time = rowTime[timeField].ToString();
                    DataRow[] rows = dtPerfInfo.Select(" oid='" + rowTime["oid"] + "' and " + timeField + "='" + time + "'");
                    if (rows != null && rows.Length > 0) {
                        DataResult result = new DataResult();
                        result.DataLevel = "L00004";
                        result.DataName = "小区";
                        result.IsData = true;
                        info.DataResult[0] = result;
                        myRow["oid"] = rows[0]["oid"].ToString();
                        myRow["timeStamp"] = rows[0][timeField].ToString();
                        myRow["perfect"] = 1;
                        myRow["perfectInfo"] = info;
                    }
                    dtPerfect.Rows.Add(myRow);
                }
            }
            return dtPerfect;
        }

        /// <summary>
        /// Defines the shared result layout: oid and lcName as strings, timeStamp as DateTime,
        /// perfect as Int32, and perfectInfo holding the PerfectInfo object.
        /// </summary>
        private static MDataTable CreateColumnsDTDataPerfect() {
            MDataTable dtBscCell = new MDataTable();
            //FIELD:ObjectoID
            DataColumn dc1 = new DataColumn("oid", typeof(string));
            dc1.Caption = "OID";
            dtBscCell.Columns.Add(dc1);
            //FIELD:ObjectLCName
            DataColumn dc2 = new DataColumn("lcName", typeof(string));
            dc2.Caption = "对象名称";
            dtBscCell.Columns.Add(dc2);
            //FIELD:TIMESTAMP
            DataColumn dc3 = new DataColumn("timeStamp", typeof(DateTime));
            dc3.Caption = "时间截";
            dtBscCell.Columns.Add(dc3);
            //FIELD:PERFECT
            DataColumn dc4 = new DataColumn("perfect", typeof(Int32));
            dc4.Caption = "完整性";
            dtBscCell.Columns.Add(dc4);

            DataColumn dc5 = new DataColumn("perfectInfo", typeof(PerfectInfo));
            dc5.Caption = "完整性详情";
            dtBscCell.Columns.Add(dc5);
            return dtBscCell;
        }
        /// <summary>
        /// Quotes and comma-joins the level values. For example, A and B give "'A','B'". An empty
        /// list yields an empty string.
        /// </summary>
        private static string GetLevelIds(IList<ModCommCfgData> list) {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++) {
                if (i != list.Count - 1) {
                    sb.Append("'" + list[i].ItemValue + "',");
                }
                else {
                    sb.Append("'" + list[i].ItemValue + "'");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Creates a result array sized to the configured list, with every entry null until the
        /// caller fills it.
        /// </summary>
        private static PerfectInfo GetPerfectInfo(IList<ModCommCfgData> list) {
            PerfectInfo info = new PerfectInfo();
            DataResult[] result = new DataResult[list.Count];
            info.DataResult = result;
            return info;
        }

        /// <summary>
        /// Reads the BSC's vendor and version, then takes para_table from the first vendor-table
        /// row at level L00604. It returns an empty string when nothing matches.
        /// </summary>
        private static string GetTableParaCellVendor(string bscOid) {
            string tableName = "";
            string vendorOid = "";
            string verOid = "";
            DataTable dtVendorTable = VendorTables.GetVendorTableRecords();
            DataRow bscRow = BscData.FindBsc(bscOid);
            if (bscRow != null) {
                vendorOid = bscRow["vendor_id"].ToString();
                verOid = bscRow["version_id"].ToString();
            }

            if (dtVendorTable != null) {
                DataRow[] rows = dtVendorTable.Select(
                    " version_id=" + verOid + " and vendor_id=" + vendorOid + " and level_id='L00604'");
                if (rows != null && rows.Length > 0) {
                    tableName = rows[0]["para_table"].ToString();
                }
            }

            return tableName;
        }

        #endregion
    }
}
