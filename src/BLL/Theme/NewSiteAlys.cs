/*
 * Builds the tables behind an analysis of newly opened base stations (BTS). GetNewSiteTable lists
 * the new stations in a date range. The two GetNeiSites overloads list nearby stations with their
 * distance in kilometres. GetPmStatData takes a chosen station and its neighbour stations, queries
 * counter statistics for three periods, and returns a DataSet of five tables: per-carrier counter
 * rows, traffic totals, and info tables for the new and neighbour stations. GetNewSiteBirthday
 * reads one station's opening date with a direct SQL query.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.CustomObjects;

using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CDMA.DAL.BaseData;

using RNOP.UIDS.Model;
using RNOP.UIDS.DAL.Share;

using System.Data;
namespace RNOP.UIDS.CDMA.BLL.Theme
{
    [RNOP.Framework.Attributes.ServiceImplementation]
    public class NewSiteAlys : INewSiteAlys
    {
        #region [方法]创建实例
        /// <summary>
        /// Factory method that returns a new, separate instance on every call; the class keeps no
        /// fields, so instances share no state.
        /// </summary>
        public static INewSiteAlys Create()
        {
            return new NewSiteAlys();
        }
        #endregion


        #region [方法]新增站点
        /// <summary>
        /// 新增站点
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="StartDate"></param>
        /// <param name="StopDate"></param>
        /// <returns></returns>
        public MDataTable GetNewSiteTable(int cityId, DateTime StartDate, DateTime StopDate)
        {
            // When the query returns null, the result stays an empty MDataTable with no columns,
            // but it still gets its table name, captions and aliases.
            MDataTable queryDt = NewSiteAlysQuery.GetNewSiteTable(cityId, StartDate, StopDate);
            MDataTable dtRet = new MDataTable();
            if (queryDt != null)
                dtRet = queryDt.Clone();
            // 剔除重复
            List<string> oids = new List<string>();
            // Keeps only the first row seen for each oid and copies it column by column into the
            // clone. For example, oids A, B, A give rows A and B.
            if (queryDt != null)
            foreach (DataRow row in queryDt.Rows)
            {
                string oid = row["oid"].ToString();
                // A linear search of a List, so duplicate removal costs time proportional to the
                // number of rows squared.
                if (oids.Contains(oid))
                    continue;
                DataRow newRow = dtRet.NewRow();
                for (int i = 0; i < queryDt.Columns.Count; i++)
                    newRow[i] = row[i];
                dtRet.Rows.Add(newRow);
                oids.Add(oid);
            }
            // The table name and the alias map (column name to Chinese display caption) are set
            // after the rows, whether or not any rows were copied.
            dtRet.TableName = "DTNewSite";
            dtRet.SetupCaptions();
            // 别名设置
            Hashtable aliasTable = new Hashtable();
            aliasTable.Add("oid", "对象ID");
            aliasTable.Add("lcName", "对象名称");
            aliasTable.Add("birthDate", "开通日期");
            dtRet.AliasTable = aliasTable;
            return dtRet;
        }
        #endregion

        #region [方法]GetTchTraffic
        /// <summary>
        /// 获得相应开通的基站话务量统计数据
        /// </summary>
        /// <returns></returns>
        public List<BaseObject> GetTchTraffic()
        {
            // Passes the query layer's result through unchanged.
            return NewSiteAlysQuery.GetTchTraffic();
        }
        #endregion


        #region [方法]获得邻区基站
        /// <summary>
        /// 获得该基站MS2、MS4集合内等于开通日期(默认)的新基站的站间距集合
        /// </summary>
        /// <returns></returns>
        public MDataTable GetNeiSites(int cityId, string btsOid, DateTime? birthDate)
        {
            // 获得dt
            MDataTable dt = NewSiteAlysQuery.GetNeiSitesData();
            // Any exception in this block, such as a null birthDate or an unknown btsOid, is
            // written to the console. The method then returns whatever rows were added so far,
            // often none.
            try
            {
                // Reading .Value on a null birthDate throws, which the catch below turns into an
                // empty result. This overload has no fallback to the station's stored date.
                DateTime birth = birthDate.Value;
                CBts bts = CBts.GetById(btsOid);
                double longitude = bts.Longitude;
                double latitude = bts.Latitude;
                // The source station only needs one positive coordinate. Neighbours further down
                // need both to be positive.
                if (longitude > 0 || latitude > 0)
                {
                    IList<string> btsOids = NewSiteAlysQuery.GetNeiSites(bts, birth);
                    foreach (string soid in btsOids)
                    {
                        string boid = soid;
                        // The source station may appear in its own neighbour list, so it is
                        // skipped here.
                        if (boid == btsOid)
                            continue;
                        // The row is created and filled before the coordinate check. A neighbour
                        // with a zero or negative coordinate leaves its row unadded and discarded.
                        DataRow dr = dt.NewRow();
                        CBts o = CBts.GetById(boid);
                        dr["oid"] = boid;
                        dr["lcName"] = o.LcName;

                        //后台统计经纬度为0的数据，前台显示过滤。
                        // 统计基站经纬度为0的数据，地图解析有问题
                        double longitude1 = o.Longitude;
                        double latitude1 = o.Latitude;
                        if (longitude1 <= 0 || latitude1 <= 0)
                            continue;

                        // 取站距
                        double dbtsDistance = BtsData.GetBtsDistance(bts, o);
                        // BtsData.GetBtsDistance is divided by 1000 and labelled kilometres, so
                        // its result is treated as metres. The km value keeps four decimals:
                        // 1234.5 gives 1.2345.
                        double dist = dbtsDistance / 1000;//换算成公里
                        dr["distance"] = Math.Round(dist, 4);

                        // 插入数据行
                        dt.Rows.Add(dr);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // 别名设置
            MDataTable dTable = dt;
            Hashtable aliasTable = new Hashtable();
            aliasTable.Add("oid", "基站ID");
            aliasTable.Add("lcName", "基站名称");
            aliasTable.Add("distance", "站距（与源基站的站距）");
            dTable.AliasTable = aliasTable;

            return dTable;
        }

        /// <summary>
        /// 获得该基站MS2、MS4集合内等于开通日期(默认)且指定的新基站的站间距集合
        /// </summary>
        /// <param name="btsOid"></param>
        /// <param name="range">站距范围,公里</param>
        /// <param name="birthDate">基站开通日期，null则取基站表开通日期</param>
        /// <returns>
        ///		OID(基站编号), LCNAME(基站名称), DISTANCE(站距,单位公里)
        /// </returns>
        public MDataTable GetNeiSites(int cityId, string btsOid, float? range, DateTime? birthDate)
        {
            // 获得dt
            MDataTable dt = NewSiteAlysQuery.GetNeiSitesData();
            // Same structure as the overload above. This one adds a date fallback, walks the
            // city's full station list, and applies a distance limit.
            try
            {
                CBts bts = CBts.GetById(btsOid);
                DateTime birth = default(DateTime);
                // The explicit birthDate wins. Otherwise the station's stored BirthDate is used,
                // and if that is missing too, the still-empty table is returned before aliases are
                // set.
                if (!birthDate.HasValue)
                {
                    if (bts.BirthDate.HasValue)
                        birth = bts.BirthDate.Value;
                    else
                        return dt;
                }
                else
                    birth = birthDate.Value;
                double longitude = bts.Longitude;
                double latitude = bts.Latitude;
                if (longitude > 0 || latitude > 0)
                {
                    // Only stations that belong to cityId and also appear in the neighbour oid
                    // list are kept. Output order follows the city list, not the neighbour list.
                    IList<CBts> btss = CBts.GetListByCity(cityId);
                    IList<string> neiOids = NewSiteAlysQuery.GetNeiSites(bts, birth);
                    foreach (CBts boid in btss)
                    {
                        if (boid.Oid == btsOid || !neiOids.Contains(boid.Oid))
                            continue;
                        DataRow dr = dt.NewRow();
                        dr["oid"] = boid.Oid;
                        dr["lcName"] = boid.LcName;

                        //后台统计经纬度为0的数据，前台显示过滤。
                        double longitude1 = boid.Longitude;
                        double latitude1 = boid.Latitude;
                        if (longitude1 <= 0 || latitude1 <= 0)
                            continue;

                        // 获得基站距离
                        double dbtsDistance = BtsData.GetBtsDistance(bts, boid);
                        // Unlike the other overload, the distance is rounded to whole kilometres:
                        // 2600 m becomes 3.
                        double dist = Math.Round(dbtsDistance / 1000);
                        // Comparing with a null range yields false in C#, so a null range keeps
                        // every neighbour. A range of 2 drops a 3 km neighbour.
                        if (dist > range)
                            continue;

                        dr["distance"] = dist;


                        // 插入数据行
                        dt.Rows.Add(dr);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. The alias map is still applied to whatever rows were
                // added before the failure.
                Console.WriteLine(ex.Message);
            }

            // 别名设置
            MDataTable dTable = dt;
            Hashtable aliasTable = new Hashtable();
            aliasTable.Add("oid", "基站ID");
            aliasTable.Add("lcName", "基站名称");
            aliasTable.Add("distance", "站距（与源基站的站距）");
            dTable.AliasTable = aliasTable;

            return dTable;
        }

        #endregion

        #region [方法]获得所选的新基站及邻站的统计指标
        /// <summary>
        /// 获得所选的新基站及邻站的统计指标
        /// </summary>
        /// <param name="btsOid">基站oid</param>
        /// <param name="neiBtsOids">邻区基站oid</param>
        /// <param name="counterIDs">所分析的指标</param>
        /// <param name="severalDay">统计天数</param>
        /// <param name="alysTime"></param>
        /// <param name="dpflag">多余导频标记</param>
        /// <returns></returns>
        public DataSet GetPmStatData(
            int cityId,
            string btsOid,
            string[] neiBtsOids,
            string[] counterIDs,
            int severalDay,
            int alysTime,
            bool dpflag)
        {
            // Returns null for an unknown station. A station with no stored opening date raises a
            // prompt exception instead of being analysed.
            CBts bts = CBts.GetById(btsOid);
            if (bts == null)
                return null;
            DateTime? birth = bts.BirthDate;
            if (!birth.HasValue)
                throw new UIDSPromptException("该基站没有开通日期！");
            return this.GetPmStatData(cityId, btsOid, neiBtsOids, counterIDs, severalDay, birth.Value, alysTime, dpflag);
        }

        /// <summary>
        /// 获得所选的新基站及邻站的统计指标
        /// </summary>
        /// <param name="btsOid"></param>
        /// <param name="neiBtsOids"></param>
        /// <param name="counterIDs"></param>
        /// <param name="severalDay"></param>
        /// <param name="birthDate">基站的开通日期（扇区生成日期）</param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public DataSet GetPmStatData(
            int cityId,
            string btsOid,
            string[] neiBtsOids,
            string[] counterIDs,
            int severalDay,
            DateTime birthDate,
            int alysTime,
            bool dpflag)
        {

            #region 获取配置信息
            // Valid config items for module "NewSiteAnlys" are appended to the caller's counter
            // IDs, caller's first, with duplicates skipped. For example, caller {A,B} plus config
            // {B,C} gives {A,B,C}.
            IList<ModCommCfgData> datas = ModCommCfgData.Find("ModName", "NewSiteAnlys", "IsValid", 1);
            IList<string> datasItemValue = new List<string>(counterIDs);
            foreach (ModCommCfgData data in datas)
            {
                ModCommCfgData newdata = data;
                if (!datasItemValue.Contains(newdata.ItemValue))
                {
                    datasItemValue.Add(newdata.ItemValue);
                }

            }

            // Copies the merged list back into counterIDs, so every counter loop below runs over
            // the merged set.
            counterIDs = new string[datasItemValue.Count];
            for (int i = 0; i < counterIDs.Length; i++)
            {
                counterIDs[i] = datasItemValue[i];
            }
            #endregion

            #region 原来的代码
            DataSet ds = new DataSet();
            CBts bts = CBts.GetById(btsOid);
            if (bts == null)
                return null;

            // Three hashtables keyed by carrier oid hold rows with counter columns. Two are
            // queried from the day before birthDate with final argument 1; the neighbour one from
            // birthDate uses final argument -1.
            string[] btsOids = new string[] { btsOid };
            //邻站统计指标、新站统计指标
            Hashtable htNew = NewSiteAlysQuery.GetPmStatData(cityId, btsOids, counterIDs, birthDate.AddDays(-1), severalDay, alysTime, 1);//统计日期按开通日期的前一天进行统计
            //开通前邻站统计指标
            Hashtable htOldNei = NewSiteAlysQuery.GetPmStatData(cityId, neiBtsOids, counterIDs, birthDate.AddDays(-1), severalDay, alysTime, 1);//统计日期按开通日期的前一天进行统计
            //开通后邻站统计指标
            Hashtable htNewNei = NewSiteAlysQuery.GetPmStatData(cityId, neiBtsOids, counterIDs, birthDate, severalDay, alysTime, -1);

            //----------------------------------
            //统计并填充指标数据集DTPmStatData
            //----------------------------------
            MDataTable DTPmStatData = NewSiteAlysQuery.GetDTPmStatData();
            DTPmStatData.TableName = "DTPmStatData";
            // hashCounter maps counter ID to a BaseObject whose ObjectName supplies each row's
            // counterName. An ID missing from it makes o null and throws on the next line.
            Hashtable hashCounter = CounterData.GetCounter();
            double newTraffic = 0.00;
            double oldTraffic = 0.00;

            // 获取开通前的邻区话务量
            foreach (DictionaryEntry dictEntry in htOldNei)
            {
                // Each carrier row yields one output row per counter, with bts, sector, carrier,
                // PN and the value. Matching rows from htNewNei are found by the same carrier oid.
                DataRow rowOldNei = (DataRow)htOldNei[dictEntry.Key.ToString()];
                DataRow rowNewNei = null;
                if (htNewNei.Contains(rowOldNei["oid"].ToString()))
                {
                    rowNewNei = (DataRow)htNewNei[rowOldNei["oid"].ToString()];
                }
                for (int i = 0; i < counterIDs.Length; i++)
                {
                    DataRow newrow = DTPmStatData.NewRow();
                    newrow["btsOid"] = rowOldNei["related_bts"].ToString();
                    newrow["btsName"] = BtsData.GetName(rowOldNei["related_bts"].ToString());
                    newrow["cellOid"] = rowOldNei["related_sector"].ToString();
                    newrow["cellName"] = SectorData.GetName(rowOldNei["related_sector"].ToString());
                    newrow["carrOid"] = rowOldNei["oid"].ToString();
                    newrow["carrName"] = CarrData.GetName(rowOldNei["oid"].ToString());
                    newrow["pn"] = SectorData.GetPN(rowOldNei["related_sector"].ToString());
                    BaseObject o = (BaseObject)hashCounter[counterIDs[i]];
                    newrow["counterName"] = o.ObjectName;
                    // Prefixing "0" lets an empty cell, such as DBNull, whose ToString is "",
                    // parse as 0. "12.5" becomes "012.5", which is 12.5.
                    newrow["counterValue2"] = Math.Round(double.Parse("0" + ToString(rowOldNei[counterIDs[i]])), 4);
                    if (rowNewNei != null)//开通后
                    {
                        newrow["counterValue1"] =
                            Math.Round(double.Parse("0" + rowNewNei[counterIDs[i]]), 4);
                        // diffValue = counterValue2 − counterValue1, using the already rounded
                        // values. For example, 20.5 − 18.25 = 2.25.
                        newrow["diffValue"] = Math.Round(double.Parse(newrow["counterValue2"].ToString()) - double.Parse(newrow["counterValue1"].ToString()), 4);
                    }
                    else
                    {
                        // With no matching carrier in htNewNei, counterValue1 stays empty and
                        // diffValue equals counterValue2.
                        newrow["diffValue"] = Math.Round(double.Parse(newrow["counterValue2"].ToString()), 4);
                    }

                    DTPmStatData.Rows.Add(newrow);
                }
                // The first valid config item's ItemValue is used as the traffic column. The
                // config is read again for every carrier; if it is empty, lsCounters[0] throws and
                // only this carrier's traffic is skipped.
                try
                {
                    List<BaseObject> lsCounters = new List<BaseObject>();
                    IList<ModCommCfgData> configs = ModCommCfgData.Find("ModName", "NewSiteAnlys", "IsValid", 1);
                    foreach (ModCommCfgData data in configs)
                    {
                        ModCommCfgData tmpdata = data;
                        BaseObject o = new BaseObject(tmpdata.ItemText, tmpdata.ItemValue);
                        lsCounters.Add(o);
                    }
                    BaseObject counter = (BaseObject)hashCounter[lsCounters[0].ObjectKey];
                    // newTraffic sums this column from htOldNei rows and oldTraffic sums it from
                    // matching htNewNei rows. The names are used as they stand in the result
                    // columns below.
                    newTraffic += double.Parse("0" + ToString(rowOldNei[lsCounters[0].ObjectKey.ToString()]));
                    if (rowNewNei != null)
                    {
                        // This sum parses without the "0" prefix, so an empty cell throws here.
                        // That lands in the catch after newTraffic has already been added.
                        oldTraffic += double.Parse(rowNewNei[lsCounters[0].ObjectKey.ToString()].ToString());
                    }
                }
                catch (Exception exp)
                {
                    Console.WriteLine("[CDMA.Theme.NewSiteAlys]话务量获取有问题！" + exp.Message);
                }
            }

            // Same per-counter rows for the queried station's carriers, but only counterValue2 is
            // filled. A failure in one carrier's rows is logged and the loop moves on.
            double newBtsTraffic = 0.00;
            foreach (DictionaryEntry dictEntry in htNew)
            {
                try
                {
                    DataRow rowOldNei = (DataRow)htNew[dictEntry.Key.ToString()];
                    for (int i = 0; i < counterIDs.Length; i++)
                    {
                        DataRow newrow = DTPmStatData.NewRow();
                        newrow["btsOid"] = rowOldNei["related_bts"].ToString();
                        newrow["btsName"] = BtsData.GetName(rowOldNei["related_bts"].ToString());
                        newrow["cellOid"] = rowOldNei["related_sector"].ToString();
                        newrow["cellName"] = SectorData.GetName(rowOldNei["related_sector"].ToString());
                        newrow["carrOid"] = rowOldNei["oid"].ToString();
                        newrow["carrName"] = CarrData.GetName(rowOldNei["oid"].ToString());
                        newrow["pn"] = SectorData.GetPN(rowOldNei["related_sector"].ToString());
                        BaseObject o = (BaseObject)hashCounter[counterIDs[i]];
                        newrow["counterName"] = o.ObjectName;
                        newrow["counterValue2"] = Math.Round(double.Parse("0" + ToString(rowOldNei[counterIDs[i]])), 4);
                        DTPmStatData.Rows.Add(newrow);
                    }
                    //添加导频污染数据到表里面
                    if (dpflag)
                    {
                        // When dpflag is set, one pilot-pollution row is appended after each
                        // carrier's counter rows.
                        AddDpPollute1(rowOldNei, DTPmStatData);
                    }
                    List<BaseObject> lsCounters = new List<BaseObject>();
                    IList<ModCommCfgData> configs = ModCommCfgData.Find("ModName", "NewSiteAnlys", "IsValid", 1);
                    foreach (ModCommCfgData data in configs)
                    {
                        ModCommCfgData tmpdata = data;
                        BaseObject o = new BaseObject(tmpdata.ItemText, tmpdata.ItemValue);
                        lsCounters.Add(o);
                    }
                    BaseObject counter = (BaseObject)hashCounter[lsCounters[0].ObjectKey];
                    // newBtsTraffic sums the same first-config traffic column over the queried
                    // station's carriers.
                    newBtsTraffic += double.Parse("0" + ToString(rowOldNei[lsCounters[0].ObjectKey.ToString()]));
                }
                catch (Exception exp)
                {
                    Console.WriteLine("[CDMA.Theme.NewSiteAlys]话务量获取有问题！" + exp.Message);
                }

            }
            // DTPmStatData is added to the DataSet first, then the traffic summary and the two
            // info tables, so tables are in that order.
            DTPmStatData.TableName = "DTPmStatData";
            DTPmStatData.SetupCaptions();
            ds.Tables.Add(DTPmStatData);
            //----------------------------------
            //话务量计算（分析结果）
            //----------------------------------
            MDataTable dtAlysResult = NewSiteAlysQuery.GetDTAlysResult();
            DataRow rowNew = dtAlysResult.NewRow();
            rowNew["newBtsTraff"] = Math.Round(newBtsTraffic, 4);
            rowNew["neiBtsTraff2"] = Math.Round(newTraffic, 4);
            rowNew["allTraffic"] = Math.Round(newBtsTraffic + newTraffic, 4);
            rowNew["neiBtsTraff1"] = Math.Round(oldTraffic, 4);
            // For example, newBts 10, neighbour sum from htOldNei 30, and sum from htNewNei 35
            // give allTraffic 40 and addTraffic 5.
            rowNew["addTraffic"] = Math.Round(newBtsTraffic + newTraffic - oldTraffic, 4);
            dtAlysResult.Rows.Add(rowNew);
            MDataTable dtable = dtAlysResult;
            dtable.TableName = "DTNewSiteAlysResult";
            dtable.SetupCaptions();
            Hashtable aliasTable = new Hashtable();
            aliasTable.Add("newBtsTraff", "新基站话务量");
            aliasTable.Add("neiBtsTraff2", "开通后邻站话务量");
            aliasTable.Add("allTraffic", "开通后新站和邻站话务量");
            aliasTable.Add("neiBtsTraff1", "开通前邻站话务量");
            aliasTable.Add("addTraffic", "实际增加话务量");
            dtable.AliasTable = aliasTable;
            ds.Tables.Add(dtable);


            //----------------------------------
            //新站基站扇区信息
            //----------------------------------
            DataTable dtNewBts = CBts.GetDtByOid(btsOid);

            // Each station table is converted and formatted, then named columns are renamed to
            // Chinese captions. A missing column makes the indexer return null and the rename
            // throws.
            MDataTable newBtsDt = RNOP.UIDS.CustomObjects.MDataTable.TableToMTable(dtNewBts);
            newBtsDt = TablesManager.TableFormat(newBtsDt);
            
            newBtsDt.Columns["lc_name"].ColumnName = "基站名称";
            newBtsDt.Columns["oid"].ColumnName = "基站OID";
            newBtsDt.Columns["district_id"].ColumnName = "行政区";
            newBtsDt.Columns["site_code"].ColumnName = "站号";
            newBtsDt.Columns["sector_num"].ColumnName = "扇区数量";
            newBtsDt.Columns["carr_1x_num"].ColumnName = "1X载频数量";
            newBtsDt.Columns["carr_do_num"].ColumnName = "DO载频数量";
            newBtsDt.SetupCaptions();
            newBtsDt.TableName = "dtNewBtsInfo";
            ds.Tables.Add(newBtsDt);
            // 获得邻站表
            DataTable dtDtNeiBtsInfo = new DataTable("dtNeiBtsInfo");
            // Neighbour info tables are merged one by one into a single table. Merge brings
            // columns over from the first table. An empty neiBtsOids array leaves dtNeiBtsInfo
            // with no columns or rows.
            for (int i = 0; i < neiBtsOids.Length; i++)
            {
                DataTable dtNeiBts = CBts.GetDtByOid(neiBtsOids[i]);
                MDataTable neiBtsDt = RNOP.UIDS.CustomObjects.MDataTable.TableToMTable(dtNeiBts);
                neiBtsDt = TablesManager.TableFormat(neiBtsDt);
                neiBtsDt.Columns["lc_name"].ColumnName = "基站名称";
                neiBtsDt.Columns["oid"].ColumnName = "基站OID";
                neiBtsDt.Columns["district_id"].ColumnName = "行政区";
                neiBtsDt.Columns["site_code"].ColumnName = "站号";
                neiBtsDt.Columns["sector_num"].ColumnName = "扇区数量";
                neiBtsDt.Columns["carr_1x_num"].ColumnName = "1X载频数量";
                neiBtsDt.Columns["carr_do_num"].ColumnName = "DO载频数量";
                neiBtsDt.SetupCaptions();
                dtDtNeiBtsInfo.Merge(neiBtsDt);
            }
            ds.Tables.Add(dtDtNeiBtsInfo);

            return ds;
            #endregion
        }


        /// <summary>
        /// 对象转字符串
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static string ToString(object obj)
        {
            // DBNull gives an empty string here, which callers turn into 0 by prefixing "0"; a
            // null object throws.
            return obj.ToString();
        }

        #endregion


        #region [方法]添加导频污染数据
        /// <summary>
        /// 添加导频污染数据
        /// newrow 导频污染扇区数据
        /// </summary>
        /// <param name="newrow"></param>
        /// <param name="DTPmStatData1"></param>
        private void AddDpPollute1(DataRow newrow, DataTable DTPmStatData1)
        {
            //导频污染程度
            DataTable DTPmStatData = DTPmStatData1;
            // Uses the row's oid as cellOid and for the name and PN lookups, while the counter
            // rows use related_sector. The pollution value is always the constant 2.
            DataRow newrow1 = DTPmStatData.NewRow();
            newrow1["btsOid"] = newrow["related_bts"].ToString();
            newrow1["btsName"] = BtsData.GetName(newrow["related_bts"].ToString());
            newrow1["cellOid"] = newrow["oid"].ToString();
            newrow1["cellName"] = SectorData.GetName(newrow["oid"].ToString());
            newrow1["pn"] = SectorData.GetPN(newrow["oid"].ToString());
            newrow1["counterName"] = "导频污染程度";
            newrow1["counterValue2"] = 2;
            DTPmStatData.Rows.Add(newrow1);
        }

        /// <summary>
        /// Builds a pollution row with fixed values 4 and 2, so diffValue is always 4 − 2 = 2.
        /// </summary>
        private void AddDpPollute2(DataRow newrow, DataTable DTPmStatData1)
        {
            //导频污染程度
            DataTable DTPmStatData = DTPmStatData1;
            DataRow newrow1 = DTPmStatData.NewRow();
            newrow1["btsOid"] = newrow["related_bts"].ToString();
            newrow1["btsName"] = BtsData.GetName(newrow["related_bts"].ToString());
            newrow1["cellOid"] = newrow["oid"].ToString();
            newrow1["cellName"] = SectorData.GetName(newrow["oid"].ToString());
            newrow1["pn"] = SectorData.GetPN(newrow["oid"].ToString());
            newrow1["counterName"] = "导频污染程度";
            newrow1["counterValue2"] = 4;
            newrow1["counterValue1"] = 2;
            newrow1["diffValue"] = Math.Round(double.Parse(newrow1["counterValue2"].ToString()) - double.Parse(newrow1["counterValue1"].ToString()), 4);
            DTPmStatData.Rows.Add(newrow1);
        }

        #endregion


        #region 获取开通日期
        /// <summary>
        /// 获取开通日期
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="StartDate"></param>
        /// <param name="StopDate"></param>
        /// <returns></returns>
        public DateTime GetNewSiteBirthday(string oid, DateTime StartDate, DateTime StopDate)
        {
            // A null oid becomes empty, and each single quote is doubled so the value stays inside
            // the quoted SQL literal.
            string safeOid = (oid ?? string.Empty).Replace("'", "''");
            // Both bounds are inclusive. The date literals come from AdoNetHelper so their format
            // fits the connected database.
            string strSql = string.Format("select birth_date from necur_bts_c where oid ='{0}' and   birth_date>={1} and  birth_date<={2}",
                safeOid, AdoNetHelper.Instance.GetDateExpression(StartDate), AdoNetHelper.Instance.GetDateExpression(StopDate));
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(strSql);
            // No matching row means the station did not open inside the range, which is reported
            // as a prompt exception.
            if (dt.Rows.Count == 0)
                throw new UIDSPromptException("该基站在所选时间内没有开通日期！");
            // If several rows match, only the first row's birth_date is returned.
            return Convert.ToDateTime(dt.Rows[0][0]);
        }
        #endregion
    }
}
