/*
 * Builds the data sets behind a map view and its element detail panels. Cell, BTS, RRU and mount
 * records come from the data layer as Hashtables of DataRows; each is copied into a template
 * MDataTable under new column names and given captions. When boundary data is requested, neighbour
 * cells from other cities are added first and recorded by parent BTS, and only afterwards are
 * those BTS rows appended, so the cell pass must run before the BTS pass. KPI values are sorted
 * into template ranges through GetKpiRangeID, and ThemeTableFormat expands rows keyed by
 * higher-level elements into one row per sector.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.UIDS.CDMA.BLL.GIS;
using RNOP.UIDS.CDMA.BLL.Utils;
using RNOP.UIDS.CDMA.DAL.GISData;
using RNOP.UIDS.CDMA.DAL.Theme;

using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.GISKpi;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.Framework.Attributes;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.GIS
{
    using BaseData = RNOP.UIDS.CDMA.BLL.Utils.BaseData;

    /// <summary>
    /// The class declares no fields, so every instance behaves the same and calls share nothing
    /// beyond what the data-layer classes keep. Nearly every public member either reshapes a
    /// data-layer result or passes the call straight through.
    /// </summary>
    [ServiceImplementation]
    public class CommonGis : ICommonGis
    {
        /// <summary>
        /// Factory that returns the concrete service typed as its interface, so a caller can hold
        /// the contract without naming this class. Nothing is cached, so two calls give two
        /// distinct objects.
        /// </summary>
        public static ICommonGis Create()
        {
            return new CommonGis();
        }

        /// <summary>
        /// 取得网元性能统计数据
        /// </summary>
        /// <param name="cellOid">小区OID数组</param>
        /// <param name="counterID">指标ID数组</param>
        /// <param name="computeModeID">计算方式数组</param>
        /// <param name="alysTime">分析时间</param>
        /// <returns>返回MDataTable表</returns>
        public MDataTable GetPerfStatData(string[] cellOid, string[] counterID, int[] computeModeID, AlysTime alysTime)
        {
            // Any exception during lookup or formatting is written to the console and becomes a
            // null result. That is the same value returned when the data layer yields no table, so
            // callers cannot tell the two cases apart.
            try
            {
                // counterName is sized to match counterID and is filled by the data layer through
                // the ref argument. The loop below pairs counterName[i] with counterID[i], so both
                // arrays must stay index-aligned.
                string[] counterName = new string[counterID.Length];
                // cellOid, computeModeID and alysTime are handed to the data layer unchanged; only
                // the shape of the returned table matters here.
                DataTable tmptable = CommonGisData.GetPerfStatData(cellOid, counterID, computeModeID, alysTime, ref counterName);

                if (tmptable == null)
                    return null;

                MDataTable table = CommonGisData.GetDTPerfStat();

                #region
                // Only the first row of the raw table is read. It carries two columns per counter,
                // named by appending "sum" and "avg" to the counter ID; for counterID {"C1","C2"}
                // those are C1sum, C1avg, C2sum and C2avg, and the result gets one row per
                // counter. When the raw table has no rows, the returned table is empty but still
                // named and captioned.
                if (tmptable.Rows.Count != 0)
                {
                    for (int i = 0; i < counterID.Length; i++)
                    {
                        DataRow row = table.NewRow();
                        row["counterName"] = counterName[i];
                        if (tmptable.Rows[0][counterID[i] + "sum"] != DBNull.Value)
                        {
                            row["statValueSum"] = Math.Round(Convert.ToDouble(tmptable.Rows[0][counterID[i] + "sum"]), 4);
                        }
                        if (tmptable.Rows[0][counterID[i] + "avg"] != DBNull.Value)
                        {
                            row["statValueAvg"] = Math.Round(Convert.ToDouble(tmptable.Rows[0][counterID[i] + "avg"]), 4);
                        }
                        table.Rows.Add(row);
                    }
                } 
                #endregion

                #region 设置显示名
                
                // Column captions come from this alias table, which maps each internal column name
                // to its Chinese display name. It is attached before SetupCaptions is called.
                table.TableName = "DTPerfStatTable";
                Hashtable alias = new Hashtable();
                alias.Add("counterName", "指标名称");
                alias.Add("statValueSum", "统计值(求和)");
                alias.Add("statValueAvg", "统计值(求平均)");
                table.AliasTable = alias;
                table.SetupCaptions(); 
                #endregion

                return table;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// 取得Gis对象数据集,包括扇区、基站、RRU数据
        /// 基础地图的扇区直接取地市自身的扇区，与网元树对应
        /// ----------------------------------
        /// 结果集包括：DTCellMap、DTRruMap、DTRruMapIndoor、DTBtsMap
        /// </summary>
        /// <param name="cityIDs">地市ID列表</param>
        /// <param name="isVerge">是否包含边界数据</param>
        /// <param name="isNeCurTable">是否取当前网元表</param>
        /// <param name="dateStamp">日期戳</param>
        /// <returns>对象数据集</returns>
        public DataSet GetMapData(List<int> cityIDs, bool isVerge, bool isNeCurTable, DateTime dateStamp)
        {
            // MapData is created outside the try, so when a step throws the caller still gets a
            // DataSet. It holds only the tables added before the failure; for example, DTCellMap
            // alone if the RRU fetch fails.
            DataSet MapData = new DataSet();
            try
            {
                //基站(bts)
                System.Collections.Hashtable btsTable = CommonGisData.GetBtsData(cityIDs, isNeCurTable, dateStamp);
                
                //小区(cell)
                System.Collections.Hashtable cellTable = CommonGisData.GetCellData(cityIDs, isNeCurTable, dateStamp);
                //整理小区
                MDataTable DTCellMap = CommonGisData.GetDTSectorMap();
                // Each own-city cell becomes one DTCellMap row. Coordinates are not taken from the
                // cell record but from the parent BTS, found in btsTable under the cell's
                // related_bts value. A cell whose BTS is missing keeps empty longitude and
                // latitude, and only a console message notes it. Hashtable enumeration order is
                // unspecified, so row order does not follow source order.
                foreach (System.Collections.DictionaryEntry row in cellTable)
                {
                    // The hashtable values are DataRows, and the cast relies on that; any other
                    // value type would throw before the per-row try is entered.
                    DataRow sourceRow = (DataRow)row.Value;
                    DataRow row1 = DTCellMap.NewRow();
                    try
                    {
                        row1["cityID"] = sourceRow["city_id"];
                        row1["oid"] = sourceRow["oid"];
                        row1["lcName"] = sourceRow["lc_name"];
                        row1["cellNo"] = sourceRow["sector_no"];
                        row1["pn"] = sourceRow["pn"];
                        row1["btsOid"] = sourceRow["related_bts"];
                        row1["relatedRepeater"] = sourceRow["related_repeater"];
                        // adminScope is translated through the ADMIN_SCOPE dictionary using the
                        // value stored on the cell. Boundary cells and BTS rows further down pass
                        // fixed keys instead.
                        row1["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, sourceRow["adminScope"]);
                        // The city lookup runs twice per row, once for the null test and once to
                        // read CityName. An unknown city ID gives an empty string rather than an
                        // exception.
                        row1["relatedCityName"] = RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(sourceRow["city_id"].ToString()) == null ? "" : RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(sourceRow["city_id"].ToString()).CityName;
                        try
                        {
                            // btsTable is keyed by BTS OID as a string, so related_bts is
                            // converted with ToString before the lookup. A missing key gives null
                            // from the Hashtable indexer rather than an exception.
                            DataRow btsRow = (DataRow)btsTable[sourceRow["related_bts"].ToString()];
                            if (btsRow != null)
                            {
                                row1["longitude"] = btsRow["longitude"];
                                row1["latitude"] = btsRow["latitude"];
                            }
                            else
                                Console.WriteLine("cell:" + sourceRow["oid"] + " not found related bts:" + sourceRow["related_bts"]);
                        }
                        catch (Exception e1)
                        {
                            Console.WriteLine(e1.Message);
                        }
                        row1["antAzimuth"] = sourceRow["ant_azimuth"];
                        row1["covType"] = sourceRow["cov_type"];
                        row1["HOR_BANDWIDTH"] = sourceRow["HOR_BANDWIDTH"];
                    }
                    catch (Exception e)
                    {
                        // A failure while copying fields is logged, and the row is still added
                        // below. A row can therefore reach the table with only the columns that
                        // were set before the exception.
                        Console.WriteLine(e.Message);
                    }
                    DTCellMap.Rows.Add(row1);
                }
                //整理边界小区
                Hashtable hashBtsVerge = new Hashtable();
                Hashtable hashCellVerge = new Hashtable();
                Hashtable cellTable2 = new Hashtable();
                if (isVerge)
                {
                    try
                    {
                        // The boundary caches are loaded without cityIDs, so they are not narrowed
                        // to the chosen cities; the neighbour list below decides which of their
                        // entries are used.
                        hashBtsVerge = CommonGisData.GetVergeBtsData(isNeCurTable, dateStamp);
                        hashCellVerge = CommonGisData.GetVergeCellData(isNeCurTable, dateStamp);
                        //记录已被添加到地图上的关联基站
                        cellTable2 = new Hashtable();
                        // GetAdjCell supplies neighbour relations for the chosen cities. Each
                        // tgt_oid that is not among the own cells in cellTable is treated as a
                        // boundary cell and added to DTCellMap, so DTCellMap ends up holding own
                        // and boundary cells together.
                        DataTable tTable = CommonGisData.GetAdjCell(cityIDs, dateStamp);
                        foreach (DataRow row in tTable.Rows)
                        {
                            DataRow row1 = (DataRow)row;
                            string oid = row1["tgt_oid"].ToString();
                            // The membership test treats cellTable's keys as cell OIDs. A
                            // neighbour that belongs to the chosen cities is already on the map
                            // and is skipped here.
                            if (!cellTable.Contains(oid))
                            {
                                #region verge sector
                                if (hashCellVerge.Contains(oid))
                                {
                                    try
                                    {
                                        DataRow rowCellVerge = (DataRow)hashCellVerge[oid];
                                        // A BTS tag is added only the first time that BTS is seen.
                                        // Whichever path meets it first fixes its tag, and a later
                                        // cell of the same BTS from the other path leaves it
                                        // unchanged.
                                        if (!cellTable2.Contains(rowCellVerge["related_bts"].ToString()))
                                        {
                                            cellTable2.Add(rowCellVerge["related_bts"].ToString(), "2");
                                        }
                                        DataRow tRow = DTCellMap.NewRow();
                                        tRow["cityID"] = rowCellVerge["city_id"];
                                        tRow["oid"] = rowCellVerge["oid"];
                                        tRow["lcName"] = rowCellVerge["lc_name"];
                                        tRow["cellNo"] = rowCellVerge["sector_no"];
                                        tRow["pn"] = rowCellVerge["pn"];
                                        tRow["btsOid"] = rowCellVerge["related_bts"];
                                        // Boundary cells always get ADMIN_SCOPE key "2", in both
                                        // branches, whatever their source record holds.
                                        tRow["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, "2");
                                        tRow["relatedCityName"] = RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(rowCellVerge["city_id"].ToString()) == null ? "" : RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(rowCellVerge["city_id"].ToString()).CityName;

                                        try
                                        {
                                            // If the BTS is absent from the boundary BTS cache,
                                            // the indexer returns null and reading its column
                                            // throws. The inner catch logs this, and the cell is
                                            // still added without coordinates.
                                            DataRow tBtsRow = (DataRow)hashBtsVerge[rowCellVerge["related_bts"].ToString()];
                                            tRow["longitude"] = tBtsRow["longitude"];
                                            tRow["latitude"] = tBtsRow["latitude"];
                                        }
                                        catch (Exception e1)
                                        {
                                            Console.WriteLine(e1.Message);
                                        }
                                        tRow["antAzimuth"] = rowCellVerge["ant_azimuth"];
                                        DTCellMap.Rows.Add(tRow);
                                    }
                                    catch (Exception e)
                                    {
                                        Console.WriteLine(e.Message);
                                    }
                                }
                                #endregion
                                else
                                {
                                    #region not verge sector
                                    try
                                    {
                                        // Cells outside the boundary cache are looked up as model
                                        // objects. An unknown OID makes GetById return null, and
                                        // the continue skips that neighbour entirely, adding
                                        // neither a row nor a BTS tag.
                                        CSector sector = CSector.GetById(oid);
                                        if (sector == null) continue;
                                        if (!cellTable2.Contains(sector.RelatedBts))
                                        {
                                            cellTable2.Add(sector.RelatedBts, "1");
                                        }
                                        DataRow tRow = DTCellMap.NewRow();
                                        tRow["cityID"] = sector.CityId;
                                        tRow["oid"] = sector.Oid;
                                        tRow["lcName"] = sector.LcName;
                                        tRow["cellNo"] = sector.OmcSectorid;
                                        tRow["pn"] = sector.Pn;
                                        tRow["btsOid"] = sector.RelatedBts;
                                        tRow["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, "2");
                                        string cityid = sector.CityId.ToString();
                                        tRow["relatedCityName"] = RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(cityid) == null ? "" : RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(cityid).CityName;
                                        try
                                        {
                                            // The BTS position is fetched once per cell. If no BTS
                                            // is found, reading its properties throws, and the
                                            // inner catch leaves both coordinates empty while the
                                            // row is still added.
                                            RNOP.UIDS.CDMA.Model.CBts bTS = RNOP.UIDS.CDMA.Model.CBts.GetById(sector.RelatedBts);
                                            tRow["longitude"] = bTS.Longitude;
                                            tRow["latitude"] = bTS.Latitude;
                                        }
                                        catch (Exception e1)
                                        {
                                            Console.WriteLine(e1.Message);
                                        }
                                        tRow["antAzimuth"] = sector.AntAzimuth;
                                        DTCellMap.Rows.Add(tRow);
                                    }
                                    catch (Exception e)
                                    {
                                        Console.WriteLine(e.Message);
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
                DTCellMap.TableName = "DTCellMap";
                DTCellMap.SetupCaptions();
                // DTCellMap is added to the DataSet here, before any RRU or BTS work, so it
                // survives a later failure in those steps.
                MapData.Tables.Add(DTCellMap);

                //RRU
                Hashtable rruTable = CommonGisData.GetRruData(cityIDs, isNeCurTable, dateStamp);
                // Both RRU tables come from the same template, so they share one schema. That
                // shared schema is what lets an indoor row built on DTRruMap be copied into
                // DTRruMapIn.
                MDataTable DTRruMap = CommonGisData.GetDTRruMap();
                MDataTable DTRruMapIn = CommonGisData.GetDTRruMap();
                foreach (System.Collections.DictionaryEntry row in rruTable)
                {
                    // Every RRU row is first built on DTRruMap. When IS_INDOOR holds "1" after
                    // trimming, only the row's ItemArray values go into DTRruMapIn, because a
                    // DataRow created by one table cannot be added to another. Any other value,
                    // DBNull included, sends the row to the outdoor table; for example " 1 " lands
                    // indoors, while "0" or null lands outdoors.
                    DataRow sourceRow = (DataRow)row.Value;
                    DataRow row1 = DTRruMap.NewRow();
                    try
                    {
                        row1["cityID"] = sourceRow["city_id"];
                        row1["oid"] = sourceRow["oid"];
                        row1["lcName"] = sourceRow["lc_name"];
                        row1["antFaceid"] = sourceRow["ant_faceid"];
                        row1["pn"] = sourceRow["pn"];
                        row1["sectorOid"] = sourceRow["related_sector"];
                        row1["btsOid"] = sourceRow["related_bts"];
                        row1["relatedCityName"] = RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(sourceRow["city_id"].ToString()) == null ? "" : RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(sourceRow["city_id"].ToString()).CityName;
                        // Unlike cells, RRUs carry their own longitude and latitude, so no BTS
                        // lookup is needed for their position.
                        row1["longitude"] = sourceRow["longitude"];
                        row1["latitude"] = sourceRow["latitude"];
                        row1["antAzimuth"] = sourceRow["ant_azimuth"];
                        row1["antDirectType"] = sourceRow["ant_direct_type"];
                        row1["HOR_BANDWIDTH"] = sourceRow["HOR_BANDWIDTH"];
                        row1["IS_INDOOR"] = sourceRow["IS_INDOOR"];
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    //室内RRU单独成表
                    if (row1["IS_INDOOR"] != DBNull.Value && row1["IS_INDOOR"].ToString().Trim() == "1")
                        DTRruMapIn.Rows.Add(row1.ItemArray);
                    else
                        DTRruMap.Rows.Add(row1);
                }
                DTRruMap.TableName = "DTRruMap";
                DTRruMap.SetupCaptions();
                MapData.Tables.Add(DTRruMap);

                // The indoor table is named DTRruMapIndoor, and callers find it in the DataSet by
                // that name next to DTRruMap.
                DTRruMapIn.TableName = "DTRruMapIndoor";
                DTRruMapIn.SetupCaptions();
                MapData.Tables.Add(DTRruMapIn);
                //RRU END

                MDataTable DTBtsMap = CommonGisData.GetDTBtsMap();
                // Own-city BTS rows use fixed ADMIN_SCOPE key "0". Unlike the cell and RRU
                // sources, this hashtable's rows already use camel-case column names such as
                // cityID and lcName.
                foreach (System.Collections.DictionaryEntry row in btsTable)
                {
                    DataRow sourceRow = (DataRow)row.Value;
                    DataRow row1 = DTBtsMap.NewRow();
                    try
                    {
                        row1["cityID"] = sourceRow["cityID"];
                        row1["oid"] = sourceRow["oid"];
                        row1["lcName"] = sourceRow["lcName"];
                        row1["siteType"] = RNOP.UIDS.CDMA.DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.SITE_TYPE, sourceRow["siteType"]);
                        row1["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, "0");
                        row1["relatedCityName"] = RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(sourceRow["cityID"].ToString()) == null ? "" : RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(sourceRow["cityID"].ToString()).CityName;
                        row1["longitude"] = sourceRow["longitude"];
                        row1["latitude"] = sourceRow["latitude"];
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    DTBtsMap.Rows.Add(row1);
                }
                // This block runs after all cell processing because it walks cellTable2, which the
                // boundary cell pass filled. Tag "1" queries the BTS list by OID and skips the
                // entry when nothing comes back; tag "2" reads the boundary BTS cache and sets no
                // siteType. The resulting row gets ADMIN_SCOPE key "1" or "2", matching its tag.
                if (isVerge)
                {
                    foreach (System.Collections.DictionaryEntry row in cellTable2)
                    {
                        try
                        {
                            DataRow tRow = DTBtsMap.NewRow();
                            string cellType = row.Value.ToString();
                            string Oid = row.Key.ToString();
                            if (cellType == "1")
                            {
                                #region from system
                                // The filter text is built by appending the OID to "oid = ". Only
                                // the first returned row is used.
                                MDataTable tmpDT = DAL.BaseData.BtsData.GetBTSList("oid = " + Oid, dateStamp);
                                if (tmpDT.Rows.Count == 0) continue;
                                tRow["cityID"] = tmpDT.Rows[0]["cityID"];
                                tRow["oid"] = tmpDT.Rows[0]["oid"];
                                tRow["lcName"] = tmpDT.Rows[0]["lcName"];
                                tRow["siteType"] = RNOP.UIDS.CDMA.DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.SITE_TYPE, tmpDT.Rows[0]["siteType"]);
                                tRow["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, "1");

                                string cityid = tmpDT.Rows[0]["cityID"].ToString();
                                tRow["relatedCityName"] = RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(cityid) == null ? "" : RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(cityid).CityName;

                                tRow["longitude"] = tmpDT.Rows[0]["longitude"];
                                tRow["latitude"] = tmpDT.Rows[0]["latitude"];
                                #endregion
                            }
                            else
                            {
                                // Only tags "1" and "2" are ever stored, so this branch covers the
                                // boundary cache case. A missing cache entry throws on the null
                                // row, and the catch drops that BTS.
                                DataRow orRow = (DataRow)hashBtsVerge[Oid];
                                tRow["cityID"] = orRow["city_id"];
                                tRow["oid"] = orRow["oid"];
                                tRow["lcName"] = orRow["lc_name"];
                                tRow["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, "2");
                                tRow["relatedCityName"] = RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(orRow["city_id"].ToString()) == null ? "" : RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(orRow["city_id"].ToString()).CityName;
                                tRow["longitude"] = orRow["longitude"];
                                tRow["latitude"] = orRow["latitude"];
                            }

                            DTBtsMap.Rows.Add(tRow);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }
                    }
                }
                DTBtsMap.TableName = "DTBtsMap";
                DTBtsMap.SetupCaptions();
                MapData.Tables.Add(DTBtsMap);
            }
            catch (Exception e)
            {
                // An exception outside the per-row catches ends the build early. The DataSet still
                // holds the tables already added.
                Console.WriteLine(e.Message);
            }

            return MapData;
        }

        /// <summary>
        /// 取得Gis对象数据集,包括扇区、RRU小区、基站、基站挂载数据
        /// 基础地图的扇区直接取地市自身的扇区，与网元树对应
        /// ----------------------------------
        /// 结果集包括：DTCellMap、DTRruMapOutdoor、DTRruMapIndoor、DTBtsMap、DTMulant
        /// </summary>
        /// <param name="cityIDs">地市ID列表</param>
        /// <param name="isVerge">是否包含边界数据</param>
        /// <param name="isNeCurTable">是否取当前网元表</param>
        /// <param name="dateStamp">日期戳</param>
        /// <returns>对象数据集</returns>
        public DataSet GetMapDataNew(List<int> cityIDs, bool isVerge, bool isNeCurTable, DateTime dateStamp)
        {
            // The outer behaviour matches GetMapData: the DataSet survives a failure with whatever
            // tables were already added. This version reads coordinates from the cell records
            // themselves and splits own cells across DTCellMap and two RRU tables. It then adds
            // DTBtsMap with an outdoor flag, and finally the mount table DTMulant.
            DataSet MapData = new DataSet();
            try
            {


                #region 取得小区基础数据
                // 小区基础数据
                System.Collections.Hashtable cellTable = CommonGisData.GetCellDataNew(cityIDs, isNeCurTable, dateStamp);
                // 获得小区地图模板
                DataRow TDataRow = null;
                MDataTable DTCellMap = CommonGisData.GetDTSectorMapNew();
                // 生成小区地图所需要的数据集
                foreach (System.Collections.DictionaryEntry row in cellTable)
                {
                    // The first pass keeps only the cells meant for DTCellMap. An RRU cell
                    // (is_rru_sec "1") is skipped, and so is a split-power cell whose is_indoor is
                    // exactly "0". Traced cases: is_rru_sec "0", is_div_power_sec "1", is_indoor
                    // "1" stays here; is_div_power_sec "1" with is_indoor "0" is skipped here and
                    // picked up later by the outdoor RRU pass.
                    DataRow sourceRow = (DataRow)row.Value;
                    if (sourceRow["is_rru_sec"] != DBNull.Value && sourceRow["is_rru_sec"].ToString().Trim() == "1")
                        continue;
                    if (sourceRow["is_div_power_sec"] != DBNull.Value && sourceRow["is_div_power_sec"].ToString() == "1" && sourceRow["is_indoor"].ToString() == "0")
                        continue;


                    // TDataRow is added inside the try. Unlike GetMapData, a field copy that
                    // throws therefore drops the row instead of adding it half filled.
                    TDataRow = DTCellMap.NewRow();
                    try
                    {
                        TDataRow["cityID"] = sourceRow["city_id"];
                        TDataRow["oid"] = sourceRow["oid"];
                        TDataRow["lcName"] = sourceRow["lc_name"];
                        TDataRow["cellNo"] = sourceRow["omc_sectorid"];
                        TDataRow["pn"] = sourceRow["pn"];
                        TDataRow["sectorType"] = sourceRow["sector_type"];
                        TDataRow["longitude"] = sourceRow["longitude"];
                        TDataRow["latitude"] = sourceRow["latitude"];
                        //基站分路功放判断字段
                        TDataRow["isDivPowerSec"] = sourceRow["is_div_power_sec"];
                        //RRU拉远小区判断字段
                        TDataRow["isRruSec"] = sourceRow["is_rru_sec"];
                        //多射频拉远单一PN判断字段
                        TDataRow["isMulrruOnepnSec"] = sourceRow["is_mulrru_onepn_sec"];
                        TDataRow["btsOid"] = sourceRow["related_bts"];
                        TDataRow["relatedRepeater"] = sourceRow["related_repeater"];
                        // adminScope is looked up from each cell's own value, as in GetMapData.
                        // The three flag columns are copied raw so the map can style split-power,
                        // RRU and multi-RRU single-PN cells.
                        TDataRow["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, sourceRow["adminScope"]);
                        TDataRow["antAzimuth"] = sourceRow["ant_azimuth"];
                        TDataRow["HOR_BANDWIDTH"] = sourceRow["HOR_BANDWIDTH"];
                        TDataRow["isIndoor"] = sourceRow["is_indoor"];
                        DTCellMap.Rows.Add(TDataRow);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }

                }
                #region 取得边界小区数据
                // 边界小区数据
                Hashtable hashBtsVerge = new Hashtable();
                Hashtable hashCellVerge = new Hashtable();
                // cellTable2 again records the BTS of each boundary cell, with tag "2" for cache
                // hits and "1" for CSector lookups. DTBtsMap reads it after the RRU tables are
                // built.
                Hashtable cellTable2 = new Hashtable();

                // 如果存在边界数据，则进行合并
                if (isVerge)
                {
                    try
                    {
                        // 获取边界小区数据
                        hashBtsVerge = CommonGisData.GetVergeBtsData(isNeCurTable, dateStamp);
                        hashCellVerge = CommonGisData.GetVergeCellData(isNeCurTable, dateStamp);

                        //记录已被添加到地图上的关联基站
                        cellTable2 = new Hashtable();
                        // Neighbour OIDs whose cell is not in cellTable become boundary cells. A
                        // neighbour that is an own RRU cell is still in cellTable, so it is not
                        // re-added here, even though the first pass left it out of DTCellMap.
                        DataTable tTable = CommonGisData.GetAdjCell(cityIDs, dateStamp);
                        foreach (DataRow row in tTable.Rows)
                        {
                            DataRow TempRow = (DataRow)row;
                            string oid = TempRow["tgt_oid"].ToString();

                            #region 如果存在边界小区,则进行相应的合并操作
                            // 如果列表中不存在，则为边界小区。否则为当前选择地市的非边界小区
                            if (!cellTable.Contains(oid))
                            {
                                #region 如果已经缓存了边界小区
                                // Boundary rows here carry no sector type, flags or city name.
                                // Longitude and latitude come from the parent BTS, and
                                // relatedCityName stays unset in both branches.
                                if (hashCellVerge.Contains(oid))
                                {
                                    try
                                    {
                                        DataRow rowCellVerge = (DataRow)hashCellVerge[oid];
                                        if (!cellTable2.Contains(rowCellVerge["related_bts"].ToString()))
                                        {
                                            cellTable2.Add(rowCellVerge["related_bts"].ToString(), "2");
                                        }
                                        DataRow tRow = DTCellMap.NewRow();
                                        tRow["cityID"] = rowCellVerge["city_id"];
                                        tRow["oid"] = rowCellVerge["oid"];
                                        tRow["lcName"] = rowCellVerge["lc_name"];
                                        tRow["cellNo"] = rowCellVerge["sector_no"];
                                        tRow["pn"] = rowCellVerge["pn"];
                                        tRow["btsOid"] = rowCellVerge["related_bts"];
                                        tRow["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, "2");

                                        try
                                        {
                                            // A BTS missing from the boundary cache makes the
                                            // indexer return null. Reading its column throws, the
                                            // inner catch logs it, and the cell is still added
                                            // without coordinates.
                                            DataRow tBtsRow = (DataRow)hashBtsVerge[rowCellVerge["related_bts"].ToString()];
                                            tRow["longitude"] = tBtsRow["longitude"];
                                            tRow["latitude"] = tBtsRow["latitude"];
                                        }
                                        catch (Exception e1)
                                        {
                                            Console.WriteLine(e1.Message);
                                        }
                                        tRow["antAzimuth"] = rowCellVerge["ant_azimuth"];

                                        DTCellMap.Rows.Add(tRow);
                                    }
                                    catch (Exception e)
                                    {
                                        Console.WriteLine(e.Message);
                                    }
                                }
                                #endregion
                                else
                                {
                                    #region 如果未缓存边界小区
                                    try
                                    {
                                        CSector sector = CSector.GetById(oid);
                                        // An unknown neighbour OID skips the entry without adding
                                        // a row or a BTS tag. cellNo is taken from SectorNum on
                                        // this path.
                                        if (sector == null) continue;
                                        if (!cellTable2.Contains(sector.RelatedBts))
                                        {
                                            cellTable2.Add(sector.RelatedBts, "1");
                                        }
                                        DataRow tRow = DTCellMap.NewRow();
                                        tRow["cityID"] = sector.CityId;
                                        tRow["oid"] = sector.Oid;
                                        tRow["lcName"] = sector.LcName;
                                        tRow["cellNo"] = sector.SectorNum;
                                        tRow["pn"] = sector.Pn;
                                        tRow["btsOid"] = sector.RelatedBts;
                                        tRow["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, "2");
                                        string cityid = sector.CityId.ToString();
                                        try
                                        {
                                            // The BTS is fetched per boundary cell; a null result
                                            // throws on property access and leaves coordinates
                                            // empty.
                                            RNOP.UIDS.CDMA.Model.CBts bTS = RNOP.UIDS.CDMA.Model.CBts.GetById(sector.RelatedBts);
                                            tRow["longitude"] = bTS.Longitude;
                                            tRow["latitude"] = bTS.Latitude;
                                        }
                                        catch (Exception e1)
                                        {
                                            Console.WriteLine(e1.Message);
                                        }
                                        tRow["antAzimuth"] = sector.AntAzimuth;
                                        DTCellMap.Rows.Add(tRow);
                                    }
                                    catch (Exception e)
                                    {
                                        Console.WriteLine(e.Message);
                                    }
                                    #endregion
                                }
                            }
                            #endregion
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
                #endregion

                // DTCellMap is added before the RRU pass, so it survives a failure there.
                DTCellMap.TableName = "DTCellMap";
                DTCellMap.SetupCaptions();
                MapData.Tables.Add(DTCellMap);
                #endregion 取得小区基础数据

                //RRU小区
                MDataTable rruOutMap = CommonGisData.GetDTSectorMapNew();
                // Both RRU tables use the cell map template, so their columns match DTCellMap. A
                // consumer can therefore treat all three tables alike.
                MDataTable rruInMap = CommonGisData.GetDTSectorMapNew();

                try
                {
                    // 生成小区地图所需要的数据集，RRU小区分为室内和室外
                    foreach (System.Collections.DictionaryEntry row in cellTable)
                    {
                        // The second pass walks the same own cells. A cell qualifies when
                        // is_rru_sec or is_div_power_sec is "1" after trimming; DBNull becomes an
                        // empty string through ToString, so it never qualifies. A qualifying cell
                        // goes indoors when is_indoor is "1" and outdoors otherwise. For example,
                        // is_rru_sec "1" with is_indoor "1" goes to DTRruMapIndoor, and is_rru_sec
                        // "1" with is_indoor "0" goes to DTRruMapOutdoor.
                        DataRow sourceRow = (DataRow)row.Value;
                        
                        if (sourceRow["is_rru_sec"].ToString().Trim() == "1"
                            || sourceRow["is_div_power_sec"].ToString().Trim() == "1")
                        {
                            if (sourceRow["is_indoor"] != DBNull.Value && sourceRow["is_indoor"].ToString().Trim() == "1")
                            {
                                //室内分路功放
                                if (sourceRow["is_div_power_sec"].ToString().Trim() == "1"
                                    && sourceRow["is_rru_sec"].ToString().Trim() != "1")
                                {
                                    // An indoor split-power cell that is not an RRU is skipped,
                                    // because the first pass already put it in DTCellMap. This
                                    // keeps it from appearing twice.
                                    continue;
                                }
                                DataRow row1 = rruInMap.NewRow();
                                row1["cityID"] = sourceRow["city_id"];
                                row1["oid"] = sourceRow["oid"];
                                row1["lcName"] = sourceRow["lc_name"];
                                row1["cellNo"] = sourceRow["omc_sectorid"];
                                row1["pn"] = sourceRow["pn"];
                                row1["sectorType"] = sourceRow["sector_type"];
                                row1["longitude"] = sourceRow["longitude"];
                                row1["latitude"] = sourceRow["latitude"];
                                //基站分路功放判断字段
                                row1["isDivPowerSec"] = sourceRow["is_div_power_sec"];
                                //RRU拉远小区判断字段
                                row1["isRruSec"] = sourceRow["is_rru_sec"];
                                //多射频拉远单一PN判断字段
                                row1["isMulrruOnepnSec"] = sourceRow["is_mulrru_onepn_sec"];
                                row1["btsOid"] = sourceRow["related_bts"];
                                row1["relatedRepeater"] = sourceRow["related_repeater"];
                                row1["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, sourceRow["adminScope"]);
                                row1["antAzimuth"] = sourceRow["ant_azimuth"];
                                row1["HOR_BANDWIDTH"] = sourceRow["HOR_BANDWIDTH"];
                                row1["isIndoor"] = sourceRow["is_indoor"];
                                rruInMap.Rows.Add(row1);
                            }
                            else
                            {
                                DataRow row1 = rruOutMap.NewRow();
                                row1["cityID"] = sourceRow["city_id"];
                                row1["oid"] = sourceRow["oid"];
                                row1["lcName"] = sourceRow["lc_name"];
                                row1["cellNo"] = sourceRow["omc_sectorid"];
                                row1["pn"] = sourceRow["pn"];
                                row1["sectorType"] = sourceRow["sector_type"];
                                row1["longitude"] = sourceRow["longitude"];
                                row1["latitude"] = sourceRow["latitude"];
                                //基站分路功放判断字段
                                row1["isDivPowerSec"] = sourceRow["is_div_power_sec"];
                                //RRU拉远小区判断字段
                                row1["isRruSec"] = sourceRow["is_rru_sec"];
                                //多射频拉远单一PN判断字段
                                row1["isMulrruOnepnSec"] = sourceRow["is_mulrru_onepn_sec"];
                                row1["btsOid"] = sourceRow["related_bts"];
                                row1["relatedRepeater"] = sourceRow["related_repeater"];
                                row1["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, sourceRow["adminScope"]);
                                row1["antAzimuth"] = sourceRow["ant_azimuth"];
                                row1["HOR_BANDWIDTH"] = sourceRow["HOR_BANDWIDTH"];
                                row1["isIndoor"] = sourceRow["is_indoor"];
                                rruOutMap.Rows.Add(row1);
                            }
                            
                        }
                    }
                }
                catch (Exception e)
                {
                    // One bad row stops the rest of this pass, since the try wraps the whole loop
                    // rather than each row. Both tables keep the rows added so far.
                    Console.WriteLine(e.Message);
                }
                MDataTable DTRruMapOut = rruOutMap;
                DTRruMapOut.TableName = "DTRruMapOutdoor";
                DTRruMapOut.SetupCaptions();
                // The outdoor RRU table is added under DTRruMapOutdoor, a different name from
                // GetMapData's DTRruMap.
                MapData.Tables.Add(DTRruMapOut);

                //室内小区
                MDataTable DTRruMapIn = rruInMap;
                DTRruMapIn.TableName = "DTRruMapIndoor";
                DTRruMapIn.SetupCaptions();
                MapData.Tables.Add(DTRruMapIn);
                //RRU小区END

                //基站
                #region 生成基站数据
                MDataTable DTBtsMap = CommonGisData.GetDTBtsMapNew();
                Hashtable btsTable = CommonGisData.GetBtsDataNew(cityIDs, isNeCurTable, dateStamp);
                // The helper returns the set of BTS OIDs that have an outdoor non-RRU sector. Each
                // BTS row gets ContainOutdoorNotRruSectorBbu 1 when its oid is in that set, and 0
                // otherwise.
                Dictionary<string, string> dic = GetContainOutdoorNotRruSectorBbu(cityIDs, isNeCurTable, dateStamp);
                // 生成基站数据表
                foreach (System.Collections.DictionaryEntry row in btsTable)
                {
                    DataRow sourceRow = (DataRow)row.Value;
                    // Own-city BTS rows use ADMIN_SCOPE key "0" and also copy isIndoor from the
                    // source row.
                    DataRow row1 = DTBtsMap.NewRow();
                    try
                    {
                        row1["cityID"] = sourceRow["cityID"];
                        row1["oid"] = sourceRow["oid"];
                        row1["lcName"] = sourceRow["lcName"];
                        row1["siteType"] = RNOP.UIDS.CDMA.DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.SITE_TYPE, sourceRow["siteType"]);
                        row1["isIndoor"] = sourceRow["isIndoor"];
                        row1["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, "0");
                        row1["relatedCityName"] = RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(sourceRow["cityID"].ToString()) == null ? "" : RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(sourceRow["cityID"].ToString()).CityName;
                        row1["longitude"] = sourceRow["longitude"];
                        row1["latitude"] = sourceRow["latitude"];
                        if (dic.ContainsKey(sourceRow["oid"].ToString()))
                        {
                            row1["ContainOutdoorNotRruSectorBbu"] = 1;
                        }
                        else
                        {
                            row1["ContainOutdoorNotRruSectorBbu"] = 0;
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    DTBtsMap.Rows.Add(row1);
                }

                // This block adds the boundary BTS rows. Tag "1" queries the BTS list and reads
                // its snake-case columns city_id, lc_name and site_type, skipping the OID when
                // nothing is found. Tag "2" reads the boundary cache and sets no siteType or
                // outdoor flag. The ADMIN_SCOPE key follows the tag, so each boundary BTS gets "1"
                // or "2".
                if (isVerge)
                {
                    #region  取 边界关联的基站
                    foreach (System.Collections.DictionaryEntry row in cellTable2)
                    {
                        try
                        {
                            DataRow tRow = DTBtsMap.NewRow();
                            string cellType = row.Value.ToString();
                            string Oid = row.Key.ToString();
                            if (cellType == "1")
                            {
                                #region from system
                                // The filter text is the OID appended to "oid = ". Only the first
                                // returned row is read.
                                MDataTable tmpDT = DAL.BaseData.BtsData.GetBTSList("oid = " + Oid, dateStamp);
                                if (tmpDT.Rows.Count == 0) continue;
                                tRow["cityID"] = tmpDT.Rows[0]["city_id"];
                                tRow["oid"] = tmpDT.Rows[0]["oid"];
                                tRow["lcName"] = tmpDT.Rows[0]["lc_name"];
                                tRow["siteType"] = RNOP.UIDS.CDMA.DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.SITE_TYPE, tmpDT.Rows[0]["site_type"]);
                                tRow["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, "1");

                                string cityid = tmpDT.Rows[0]["city_id"].ToString();
                                tRow["relatedCityName"] = RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(cityid) == null ? "" : RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(cityid).CityName;

                                tRow["longitude"] = tmpDT.Rows[0]["longitude"];
                                tRow["latitude"] = tmpDT.Rows[0]["latitude"];
                                #endregion
                            }
                            else
                            {
                                // Only tags "1" and "2" are stored, so this is the cache path. A
                                // missing cache entry throws, and the catch drops that BTS.
                                DataRow orRow = (DataRow)hashBtsVerge[Oid];
                                tRow["cityID"] = orRow["city_id"];
                                tRow["oid"] = orRow["oid"];
                                tRow["lcName"] = orRow["lc_name"];
                                tRow["adminScope"] = DAL.BaseData.DataTrans.GetDictVal(Constant.Dict.ADMIN_SCOPE, "2");
                                tRow["relatedCityName"] = RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(orRow["city_id"].ToString()) == null ? "" : RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(orRow["city_id"].ToString()).CityName;
                                tRow["longitude"] = orRow["longitude"];
                                tRow["latitude"] = orRow["latitude"];
                            }

                            DTBtsMap.Rows.Add(tRow);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }
                    }
                    #endregion
                }
                DTBtsMap.TableName = "DTBtsMap";
                DTBtsMap.SetupCaptions();
                MapData.Tables.Add(DTBtsMap);
                #endregion 生成基站数据
                //基站END

                //基站挂载表
                MDataTable DTMulantMap = CommonGisData.GetDTMulant();
                // Mount records are copied one to one into DTMulant, and the source column
                // ant_hor_bandwidth lands in HOR_BANDWIDTH. A row whose copy throws is still added
                // with the fields set before the failure.
                Hashtable mulantTable = CommonGisData.GetMulantData(cityIDs, isNeCurTable, dateStamp);
                foreach (System.Collections.DictionaryEntry row in mulantTable)
                {
                    DataRow sourceRow = (DataRow)row.Value;
                    DataRow row1 = DTMulantMap.NewRow();
                    try
                    {
                        row1["oid"] = sourceRow["oid"];
                        row1["antId"] = sourceRow["ant_id"];
                        row1["cityID"] = sourceRow["city_id"];
                        row1["btsOid"] = sourceRow["related_bts"];
                        row1["sectorOid"] = sourceRow["related_sector"];
                        row1["lcName"] = sourceRow["lc_name"];
                        row1["isMulrruOnepnSec"] = sourceRow["is_mulrru_onepn_sec"]; //多射频拉远单一PN判断字段
                        row1["isDivPowerSec"] = sourceRow["is_div_power_sec"]; //分路功放判断字段
                        row1["longitude"] = sourceRow["longitude"];
                        row1["latitude"] = sourceRow["latitude"];
                        row1["antAzimuth"] = sourceRow["ant_azimuth"];
                        row1["HOR_BANDWIDTH"] = sourceRow["ant_hor_bandwidth"];
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    DTMulantMap.Rows.Add(row1);

                }
                DTMulantMap.TableName = "DTMulant";
                DTMulantMap.SetupCaptions();
                MapData.Tables.Add(DTMulantMap);
                //基站挂载表END
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return MapData;
        }

        /// <summary>
        /// 查询包含室外非RRU扇区的基站
        /// </summary>
        /// <param name="cityIDs">地市ID列表</param>
        /// <param name="isNeCurTable">是否取当前网元表</param>
        /// <param name="dateStamp">时间</param>
        /// <returns>基站oid集合</returns>
        private Dictionary<string, string> GetContainOutdoorNotRruSectorBbu(List<int> cityIDs, bool isNeCurTable, DateTime dateStamp)
        {
            // Builds a set from the first column of the query result, using a dictionary whose key
            // and value are the same OID. Repeated OIDs are skipped, so Add never meets a
            // duplicate key. On any exception the method logs to the console and returns null.
            try
            {
                DataTable oids = CommonGisData.GetContainOutdoorNotRruSectorBbu(cityIDs, isNeCurTable, dateStamp);
                Dictionary<string, string> tmp = new Dictionary<string, string>();
                foreach (DataRow row in oids.Rows)
                {
                    if (tmp.ContainsKey(row[0].ToString()))
                    {
                        continue;
                    }
                    else
                    {
                        tmp.Add(row[0].ToString(), row[0].ToString());
                    }
                }
                return tmp;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 取得中继器地图数据
        /// </summary>
        /// <param name="cityID">地市ID</param>
        /// <param name="dateStamp">日期戳</param>
        /// <returns>对象数据集</returns>
        public MDataTable GetRepeaterMapData(int cityID, DateTime dateStamp)
        {
            // This overload passes no isNeCurTable flag. Like the other repeater, indoor and WLAN
            // readers, it only delegates to the data layer and sets up captions on the returned
            // table.
            MDataTable DTOmcMap = CommonGisData.GetRepeaterMapData(cityID, dateStamp);
            DTOmcMap.SetupCaptions();
            return DTOmcMap;
        }

        /// <summary>
        /// 取得中继器地图数据
        /// </summary>
        /// <param name="cityID">地市ID</param>
        /// <param name="isNeCurTable"></param>
        /// <param name="dateStamp">日期戳</param>
        /// <returns>对象数据集</returns>
        public MDataTable GetRepeaterMapData(int cityID, bool isNeCurTable, DateTime dateStamp)
        {
            // Passes isNeCurTable through, so the data layer chooses which element table to read.
            MDataTable DTOmcMap = CommonGisData.GetRepeaterMapData(cityID, isNeCurTable, dateStamp);
            DTOmcMap.SetupCaptions();
            return DTOmcMap;
        }

        /// <summary>
        /// 取得中继器地图数据
        /// </summary>
        /// <param name="cityID">地市ID</param>
        /// <param name="isNeCurTable"></param>
        /// <param name="dateStamp">日期戳</param>
        /// <returns>对象数据集</returns>
        public MDataTable GetRepeaterMapDataNew(int cityID, bool isNeCurTable, DateTime dateStamp)
        {
            MDataTable DTOmcMap = CommonGisData.GetRepeaterMapDataNew(cityID, isNeCurTable, dateStamp);
            DTOmcMap.SetupCaptions();
            return DTOmcMap;
        }

        /// <summary>
        /// 取得资源统计数据
        /// </summary>
        /// <param name="cellOid"></param>
        /// <param name="btsOid"></param>
        /// <param name="statDate"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetResStatData(string[] cellOid, string[] btsOid, DateTime statDate)
        {
            // Six counters are filled from the SysType of the model objects. For sectors and BTS
            // alike, 0 and any value other than 1 or 2 count as 1X, 1 counts as 1X&DO, and 2
            // counts as DO. For example, sector SysTypes 0, 1 and 5 give 1X扇区 = 2 and 1X&DO扇区 = 1.
            // Duplicate OIDs are counted each time.
            int sumNum1X = 0, sumNumDO = 0, sumNum1XDO = 0;
            int sumNumCell1X = 0, sumNumCellDO = 0, sumNumCell1XDO = 0;
            string oid = string.Empty;
            CSector objSector = null;
            CBts objBts = null;
            foreach (string cOid in cellOid)
            {
                oid = cOid;
                objSector = CSector.GetById(oid);
                // An OID with no model object is skipped without error, so it adds to no counter.
                if (objSector == null) continue;
                switch (objSector.SysType)
                {
                    case 0:
                        sumNumCell1X++;
                        break;
                    case 1:
                        sumNumCell1XDO++;
                        break;
                    case 2:
                        sumNumCellDO++;
                        break;
                    default:
                        sumNumCell1X++;
                        break;
                }
            }
            foreach (string bOid in btsOid)
            {
                oid = bOid;
                // BTS OIDs go through the same switch as the sectors, but feed the BTS counters.
                objBts = CBts.GetById(oid);
                if (objBts == null) continue;
                switch (objBts.SysType)
                {
                    case 0:
                        sumNum1X++;
                        break;
                    case 1:
                        sumNum1XDO++;
                        break;
                    case 2:
                        sumNumDO++;
                        break;
                    default:
                        sumNum1X++;
                        break;
                }
            }

            //构建统计表
            MDataTable table = new MDataTable("DTResStatTable");
            //表结构
            table.Columns.Add("resName");
            table.Columns.Add("num");

            //行真实内容加载
            DataRow row = table.NewRow();
            // Rows are added in a fixed order, BTS counts first and then sector counts. The table
            // therefore always has exactly six rows, even when every count is zero.
            row["resName"] = "1X站";
            row["num"] = sumNum1X;
            table.Rows.Add(row);

            row = table.NewRow();
            row["resName"] = "DO站";
            row["num"] = sumNumDO;
            table.Rows.Add(row);

            row = table.NewRow();
            row["resName"] = "1X&DO站";
            row["num"] = sumNum1XDO;
            table.Rows.Add(row);

            row = table.NewRow();
            row["resName"] = "1X扇区";
            row["num"] = sumNumCell1X;
            table.Rows.Add(row);

            row = table.NewRow();
            row["resName"] = "DO扇区";
            row["num"] = sumNumCellDO;
            table.Rows.Add(row);

            row = table.NewRow();
            row["resName"] = "1X&DO扇区";
            row["num"] = sumNumCell1XDO;
            table.Rows.Add(row);


            table.SetupCaptions();
            return table;
        }

        /// <summary>
        /// 取得室内分布系统数据
        /// </summary>
        /// <param name="cityID">地市ID</param>
        /// <param name="dateStamp"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetIndoorMapData(int cityID, DateTime dateStamp)
        {
            // Delegates and sets captions only. The overloads below differ only in whether
            // isNeCurTable is passed and which data-layer method is called.
            MDataTable table = CommonGisData.GetIndoorMapData(cityID, dateStamp);
            table.SetupCaptions();
            return table;
        }

        /// <summary>
        /// 查找指定区域内的室内分布系统
        /// </summary>
        /// <param name="cityID">地市ID</param>
        /// <param name="isNeCurTable"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetIndoorMapData(int cityID, bool isNeCurTable, DateTime dateStamp)
        {
            MDataTable table = CommonGisData.GetIndoorMapData(cityID, isNeCurTable, dateStamp);
            table.SetupCaptions();

            return table;
        }

        /// <summary>
        /// 查找指定区域内的室内分布系统
        /// </summary>
        /// <param name="cityID">地市ID</param>
        /// <param name="isNeCurTable"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetIndoorMapDataNew(int cityID, bool isNeCurTable, DateTime dateStamp)
        {
            MDataTable table = CommonGisData.GetIndoorMapDataNew(cityID, isNeCurTable, dateStamp);
            table.SetupCaptions();

            return table;
        }
        /// <summary>
        /// 查找指定区域内的wlan
        /// </summary>
        /// <param name="cityID">地市ID</param>
        /// <param name="isNeCurTable"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetWlanMapDataNew(int cityID, bool isNeCurTable, DateTime dateStamp)
        {
            // The WLAN reader follows the same delegate-and-caption pattern as the indoor readers.
            MDataTable table = CommonGisData.GetWlanMapDataNew(cityID, isNeCurTable, dateStamp);
            table.SetupCaptions();

            return table;
        }
        /// <summary>
        /// 取得GIS模块支持的专题参数
        /// </summary>
        /// <returns>MDataTable</returns>
        public MDataTable GetGisThemePara()
        {
            // Unlike the neighbouring readers, this one returns the data-layer table without
            // calling SetupCaptions.
            MDataTable table = CommonGisData.GetGisThemePara();
            return table;
        }

        /// <summary>
        /// 取得网元专题参数数据
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="themeParaID"></param>
        /// <param name="dateStamp"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetThemeParaData(ObjFilter objFilter, int themeParaID, DateTime dateStamp)
        {
            
            // TargetType is filled by the data layer through ref. It then tells GetName which kind
            // of element each oid names, so every row's lcName is replaced with the name looked up
            // for that type.
            string TargetType = "";
            MDataTable table = CommonGisData.GetThemeParaData(objFilter, themeParaID, dateStamp, ref TargetType);
            foreach (DataRow row in table.Rows)
            {
                row["lcName"] = DAL.BaseData.DataTrans.GetName(TargetType, row["oid"].ToString());
            }
            //过滤选择小区
            if (objFilter.SectorOid!=null &&  objFilter.SectorOid.Length>0)
            {
                // Rows not listed in objFilter.SectorOid are collected first and removed after the
                // loop, because removing from Rows while enumerating it breaks the enumeration.
                // Each row is checked with a linear Array.Exists scan. A null or empty SectorOid
                // leaves every row in place; filter {"A","B"} on rows A and C keeps A and removes
                // C.
                List<DataRow> deleteDr = new List<DataRow>();
                foreach (DataRow dr in table.Rows)
                {
                    bool exists = Array.Exists(objFilter.SectorOid, delegate(string Find)
                    { return Find == dr["oid"].ToString(); });
                    if (!exists)
                    {
                        deleteDr.Add(dr);
                    }
                }
                foreach (DataRow dr in deleteDr)
                {
                    table.Rows.Remove(dr);
                }
            }
            return table;
        }

        /// <summary>
        /// 取得网元专题参数数据
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="carrFreq"></param>
        /// <param name="themeParaID"></param>
        /// <param name="dateStamp"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetThemeParaData(ObjFilter objFilter, int? carrFreq, string themeParaID, DateTime dateStamp)
        {
            // Passes straight through, with the arguments reordered to the data-layer overload's
            // order: dateStamp before carrFreq.
            return CommonGisData.GetThemeParaData(objFilter, dateStamp, carrFreq, themeParaID);
        }

        /// <summary>
        /// 取得网元专题参数数据
        /// </summary>
        /// <param name="objFilter">对象过滤参数</param>
        /// <param name="carrFreq">载频过滤参数</param>
        /// <param name="mKpiRange">专题参数比较范围</param>
        /// <param name="alysTime">分析时间</param>
        /// <returns>MDataTable</returns>
        public MDataTable GetMParaRangeData(ObjFilter objFilter, int? carrFreq, MKpiRange[] mKpiRange, DateTime alysTime)
        {
            // The DateTime alysTime goes to the data-layer overload that takes MKpiRange[]. The
            // result is returned without renaming or captions.
            MDataTable table = CommonGisData.GetThemeParaData(objFilter, alysTime, carrFreq, mKpiRange);
            return table;
        }

        /// <summary>
        /// 统计某一指标不同范围的值
        /// </summary>
        /// <param name="cityID"></param>
        /// <param name="counterID"></param>
        /// <param name="rangeNum"></param>
        /// <param name="alysTime"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetCounterRangeValue(int cityID, string counterID, int rangeNum, AlysTime alysTime)
        {
            //数据服务接口不足，暂时无法支持该功能
            return null;
        }

        /// <summary>
        /// 取得专题图模板：SKpi
        /// </summary>
        /// <returns>MDataTable</returns>
        public MDataTable GetSKpiTemplate(string userID)
        {
            // Captions are set up first, then an alias table of Chinese display names is attached.
            // The three template readers below follow the same sequence with their own table names
            // and column aliases.
            MDataTable table = CommonGisData.GetSKpiTemplate(userID);
            table.TableName = "DTSKpiTemplate";
            table.SetupCaptions();
            Hashtable alias = new Hashtable();
            alias.Add("templateID", "模板ID");
            alias.Add("templateName", "模板名称");
            alias.Add("counterID", "指标ID");
            alias.Add("counterName", "指标名称");
            alias.Add("rangeNum", "区间数量");
            alias.Add("userID", "用户ID");
            alias.Add("isSystem", "是否为系统模块");
            table.AliasTable = alias;
            return table;
        }

        /// <summary>
        /// 取得专题图模板：МKpi
        /// </summary>
        /// <returns>MDataTable</returns>
        public MDataTable GetMKpiTemplate(string userID)
        {
            MDataTable table = CommonGisData.GetMKpiTemplate(userID);
            table.TableName = "DTMKpiTemplate";
            table.SetupCaptions();
            Hashtable alias = new Hashtable();
            alias.Add("templateID", "模板ID");
            alias.Add("templateName", "模板名称");
            alias.Add("templateType", "模板类型");
            alias.Add("colorValue", "颜色值");
            alias.Add("userID", "用户ID");
            alias.Add("isSystem", "是否为系统模块");
            table.AliasTable = alias;
            return table;
        }

        /// <summary>
        /// 取得专题模板区间集：SKpi
        /// </summary>
        /// <returns>MDataTable</returns>
        public MDataTable GetSKpiTempRange(int templateID)
        {
            MDataTable table = CommonGisData.GetSKpiTempRange(templateID);
            table.TableName = "DTSKpiTempRange";
            table.SetupCaptions();
            Hashtable alias = new Hashtable();
            alias.Add("templateID", "模板ID");
            alias.Add("rangeID", "区间编号");
            alias.Add("colorValue", "颜色值");
            alias.Add("minValue", "最小值");
            alias.Add("maxValue", "最大值");
            table.AliasTable = alias;
            return table;
        }

        /// <summary>
        /// 取得专题模板区间集：МKpi
        /// </summary>
        /// <returns>MDataTable</returns>
        public MDataTable GetMKpiTempRange(int templateID)
        {
            MDataTable table = CommonGisData.GetMKpiTempRange(templateID);
            table.TableName = "DTMKpiTempRange";
            table.SetupCaptions();
            Hashtable alias = new Hashtable();
            alias.Add("templateID", "模板ID");
            alias.Add("rangeID", "区间编号");
            alias.Add("counterID", "指标ID");
            alias.Add("counterName", "指标名称");
            alias.Add("minValue", "最小值");
            alias.Add("maxValue", "最大值");
            table.AliasTable = alias;
            return table;
        }

        /// <summary>
        /// 增加专题模板：SKpi
        /// </summary>
        /// <param name="skpiTemplate"></param>
        /// <param name="skpiTempRange"></param>
        /// <returns></returns>
        public ActionResult AddSKpiTemplate(SKpiTemplate skpiTemplate, SKpiTempRange[] skpiTempRange)
        {
            // The ActionResult produced by the data layer is returned unchanged. The same holds
            // for the update and delete template methods below.
            return CommonGisData.AddSKpiTemplate(skpiTemplate, skpiTempRange);
        }

        /// <summary>
        /// 增加专题模板：МKpi
        /// </summary>
        /// <param name="mkpiTemplate"></param>
        /// <param name="mkpiTempRange"></param>
        /// <returns></returns>
        public ActionResult AddMKpiTemplate(MKpiTemplate mkpiTemplate, MKpiTempRange[] mkpiTempRange)
        {
            return CommonGisData.AddMKpiTemplate(mkpiTemplate, mkpiTempRange);
        }

        /// <summary>
        /// 修改专题模板：SKpi
        /// </summary>
        /// <param name="skpiTemplate"></param>
        /// <param name="skpiTempRange"></param>
        /// <returns></returns>
        public ActionResult UpdateSKpiTemplate(SKpiTemplate skpiTemplate, SKpiTempRange[] skpiTempRange)
        {
            return CommonGisData.UpdateSKpiTemplate(skpiTemplate, skpiTempRange);
        }

        /// <summary>
        /// 修改专题模板：МKpi
        /// </summary>
        /// <param name="mkpiTemplate"></param>
        /// <param name="mkpiTempRange"></param>
        /// <returns></returns>
        public ActionResult UpdateMKpiTemplate(MKpiTemplate mkpiTemplate, MKpiTempRange[] mkpiTempRange)
        {
            return CommonGisData.UpdateMKpiTemplate(mkpiTemplate, mkpiTempRange);
        }

        /// <summary>
        /// 删除专题模板
        /// </summary>
        /// <param name="templateID"></param>
        /// <returns></returns>
        public ActionResult DeleteKpiTemplate(int templateID)
        {
            return CommonGisData.DeleteKpiTemplate(templateID);
        }

        /// <summary>
        /// 按SKPI指标区间内容取值
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="counterID"></param>
        /// <param name="alysTime"></param>
        /// <param name="levelId"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetSKpiRange(ObjFilter objFilter, string counterID, AlysTime alysTime, string levelId)
        {
            // Any exception is logged to the console and becomes a null return. That includes the
            // one raised when a null data-layer result has its TableName set.
            try
            {
                MDataTable t = CommonGisData.GetSKpiRange(objFilter, counterID, alysTime, levelId);
                t.TableName = "DTSKpiRangeData";
                t.SetupCaptions();
                return t;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// 按МKPI指标区间内容取值
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="counterIDs"></param>
        /// <param name="alysTime"></param>
        /// <param name="levelID"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetMKpiRange(ObjFilter objFilter, string[] counterIDs, AlysTime alysTime, string levelID)
        {
            try
            {
                // The table is named DTSKpiRangeData here, the same name GetSKpiRange uses.
                // Callers that look tables up by name see no difference between the two results.
                MDataTable t = CommonGisData.GetMKpiRange(objFilter, counterIDs, alysTime, levelID);
                t.TableName = "DTSKpiRangeData";
                t.SetupCaptions();
                return t;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }
        /// <summary>
        /// 按SKPI指标区间内容取值
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="kpiRange"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetSKpiRangeData(MDataTable mDataTable, KpiRange[] kpiRange)
        {
            try
            {
                // rangeID is filled for each row from the fourth column by position, row[3], so
                // the caller's table must keep its value there. lcName is looked up as a sector
                // name by oid. A failure stops the loop, leaving earlier rows updated and later
                // ones not, and the same table object is returned either way.
                foreach (DataRow row in mDataTable.Rows)
                {
                    row["rangeID"] = GetKpiRangeID(row[3], kpiRange);
                    row["lcName"] = DAL.BaseData.SectorData.GetName(row["oid"].ToString());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return mDataTable;
        }
        /// <summary>
        /// 获取区间索引
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="kpiRange"></param>
        /// <returns></returns>
        private static int GetKpiRangeID(object obj, KpiRange[] kpiRange)
        {
            try
            {
                double v = CounterData.ToDouble(obj, CPub.RoundingType.Round_4_5);
                //最后一个区间定义为最大区间全包含模式
                for (int j = 0; j < kpiRange.Length; j++)
                {
                    if (j == kpiRange.Length - 1)
                    {
                        // Closing the last range lets the top of the whole scale, such as 100 in a
                        // 0 to 100 template, fall into a range instead of none.
                        if (v >= kpiRange[j].MinValue && v <= kpiRange[j].MaxValue)
                        {
                            return kpiRange[j].RangeID;
                        }
                    }
                    else
                    {
                        if (v >= kpiRange[j].MinValue && v < kpiRange[j].MaxValue)
                        {
                            return kpiRange[j].RangeID;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            // -1 means no range matched. It is also the result for an empty range array or a value
            // the conversion rejects, because the catch falls through to here.
            return -1;
        }

        /// <summary>
        /// 按SKPI指标区间内容取值
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="counterID"></param>
        /// <param name="kpiRange"></param>
        /// <param name="alysTime"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetSKpiRangeData(ObjFilter objFilter, string counterID, KpiRange[] kpiRange, AlysTime alysTime)
        {
            // The data layer already assigns ranges here, so this overload only replaces lcName
            // with sector names and sets the table name and captions.
            MDataTable table = CommonGisData.GetSKpiRangeData(objFilter, counterID, kpiRange, alysTime);
            foreach (DataRow row in table.Rows)
                row["lcName"] = DAL.BaseData.SectorData.GetName(row["oid"].ToString());
            table.TableName = "DTSKpiRangeData";
            table.SetupCaptions();
            return table;
        }
        /// <summary>
        /// 按МKPI指标区间内容取值
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="mKpiRange"></param>
        /// <param name="alysTime"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetMKpiRangeData(ObjFilter objFilter, MKpiRange[] mKpiRange, AlysTime alysTime)
        {
            MDataTable table = CommonGisData.GetMKpiRangeData(objFilter, mKpiRange, alysTime);
            foreach (DataRow row in table.Rows)
                row["lcName"] = DAL.BaseData.SectorData.GetName(row["oid"].ToString());
            table.TableName = "DTMKpiRangeData";
            table.SetupCaptions();
            return table;
        }

        /// <summary>
        /// 获取设备配置
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="levelID"></param>
        /// <param name="dateStamp"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetNeBaseData(string oid, string levelID, DateTime dateStamp)
        {
            //利用用框架封装好的Common.CBaseData方法进行配置网元的配置数据
            BaseData bpC = new BaseData();

            // The level code "L00603" takes the BTS configuration path. Any other levelID is
            // treated as a cell or carrier OID and resolved through FindSector, and a null result
            // raises UIDSException.
            if (levelID == "L00603")
            {
                //Bts的Ne_Bts_C数据
                return RNOP.UIDS.BLL.Share.Utils.BaseData.GetBtsConfigData(dateStamp, oid);
            }
            else
            {
                //小区和载频的配置
                SectorProc secProc = bpC.FindSector(oid);
                if (secProc == null) throw new UIDSException("没有找到指定OID对应的小区对象");
                return secProc.GetCellConfig(dateStamp);
            }
        }

        /// <summary>
        /// 获取设备配置
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="levelID"></param>
        /// <param name="dateStamp"></param>
        /// <param name="isTrans"></param>
        /// <returns>MDataTable</returns>
        public MDataTable GetNeBaseData(string oid, string levelID, DateTime dateStamp,bool isTrans)
        {
            //利用用框架封装好的Common.CBaseData方法进行配置网元的配置数据
            BaseData bpC = new BaseData();

            // Dispatches the same way as the overload above, but isTrans is passed only on the BTS
            // path; the sector path does not use it.
            if (levelID == "L00603")
            {
                //信源设备的配置
                return RNOP.UIDS.BLL.Share.Utils.BaseData.GetBtsConfigData(dateStamp, oid,isTrans);
            }
            else
            {
                //小区和载频的配置
                SectorProc secProc = bpC.FindSector(oid);
                if (secProc == null) throw new UIDSException("没有找到指定OID对应的小区对象");
                return secProc.GetCellConfig(dateStamp);
            }
        }
       

        /// <summary>
        /// Builds a comma-joined city list by prefixing each ID with a comma and then removing the
        /// first character: cityIDs {3, 7, 12} gives ",3,7,12" and then "3,7,12". The early return
        /// for a null or empty list matters, because Remove(0, 1) on an empty string throws.
        /// "L00603" and "L00604" select the two loaders, and any other levelID returns null.
        /// </summary>
        public MDataTable GetNeBaseData(string levelID,List<int> cityIDs, DateTime dateStamp,bool isTrans)
        {
            if (cityIDs == null || cityIDs.Count == 0)
            {
                return null;
            }
            string cityids = string.Empty;
            foreach (int id in cityIDs)
            {
                cityids += "," + id;
            }
            cityids = cityids.Remove(0, 1);
            //利用用框架封装好的Common.CBaseData方法进行配置网元的配置数据
            BaseData bpC = new BaseData();

            if (levelID == "L00603")
            {
                //信源设备的配置
                return RNOP.UIDS.BLL.Share.Utils.BaseData.GetBtsConfigData( cityids, dateStamp, isTrans);
            }
            else if (levelID == "L00604")
            {
                return RNOP.UIDS.BLL.Share.Utils.BaseData.GetCellConfig(cityids, dateStamp);
            }

            return null;
        }

        /// <summary>
        /// 获取RRU设备配置
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetRRUBaseData(string oid, DateTime dateStamp)
        {
            // The OID is trimmed and each single quote is doubled before it goes inside the quoted
            // literal. The time_stamp comparison uses the helper's date expression for dateStamp.
            string sql = "select oid,ext_oid,time_stamp,insert_time,serial_no,city_id,district_id,lc_name,related_bts,related_sector,address,longitude,latitude,ant_num "
                + " from ne_rru_c "
                + " where oid = '" + oid.Trim().Replace("'", "''") + "' "
                + "  and time_stamp = " + RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.GetDateExpression(dateStamp) + "";
            MDataTable mTable = new MDataTable("ne_rru_c");
            try
            {
                RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.Fill(sql, mTable);
            }
            catch
            {
                // A failed Fill sets the table to null, so the method returns null instead of
                // passing the exception on.
                mTable = null;
            }
            if (mTable == null)
            {
                return null;
            }
            // The filled table is replaced by the formatted one from TablesManager, then captioned
            // using the ne_rru_c table name.
            mTable = RNOP.UIDS.DAL.Share.BaseData.TablesManager.TableFormat(mTable);
            mTable.SetupCaptions("ne_rru_c");
            return mTable;
        }

        /// <summary>
        /// 获取室内设备配置
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetIndoorBaseData(string oid, DateTime dateStamp)
        {
            // Same query shape and error handling as GetRRUBaseData, over ne_indoor_c with fewer
            // columns (no address and no ant_num).
            string sql = "select oid,ext_oid,time_stamp,insert_time,serial_no,city_id,district_id,lc_name,related_bts,related_sector,longitude,latitude "
                + " from ne_indoor_c "
                + " where oid = '" + oid.Trim().Replace("'", "''") + "' "
                + "  and time_stamp = " + RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.GetDateExpression(dateStamp) + "";
            MDataTable mTable = new MDataTable("ne_indoor_c");
            try
            {
                RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.Fill(sql, mTable);
            }
            catch
            {
                mTable = null;
            }
            if (mTable == null)
            {
                return null;
            }
            mTable = RNOP.UIDS.DAL.Share.BaseData.TablesManager.TableFormat(mTable);
            mTable.SetupCaptions("ne_indoor_c");
            return mTable;
        }
        /// <summary>
        /// 获取设备参数
        /// oid支持小区OID或载频OID
        /// </summary>
        /// <param name="cellOid"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetNeParaData(string cellOid, DateTime dateStamp)
        {
            // Returns the first table of the sector's parameter DataSet. The as cast yields null
            // if that table is not an MDataTable, and an unknown OID or an empty DataSet also
            // gives null.
            BaseData bpC = new BaseData();
            SectorProc secProc = bpC.FindSector(cellOid);
            if (secProc != null)
            {
                DataSet ds = secProc.GetCellPara(dateStamp);
                if(ds.Tables.Count>0)
                    return ds.Tables[0] as MDataTable;
            }
            return null;
        }
        /// <summary>
        /// 获取设备参数
        /// oid支持小区OID或载频OID
        /// </summary>
        /// <param name="cellOid"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetNeParaDataDO(string cellOid, DateTime dateStamp)
        {
            // Same as GetNeParaData, but reads the DO parameter set through GetCellParaDO.
            BaseData bpC = new BaseData();
            SectorProc secProc = bpC.FindSector(cellOid);
            if (secProc != null)
            {
                DataSet ds = secProc.GetCellParaDO(dateStamp);
                if (ds.Tables.Count > 0)
                    return ds.Tables[0] as MDataTable;
            }
            return null;
        }
        /// <summary>
        /// 获取小区性能数据
        /// oid支持小区OID或载频OID
        /// </summary>
        /// <param name="cellOid"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetNePerfData(string cellOid, DateTime dateStamp)
        {
            // An unknown OID returns null here, whereas GetNeBaseData throws for the same case.
            BaseData bpC = new BaseData();
            SectorProc secProc = bpC.FindSector(cellOid);
            return secProc != null ? secProc.GetCellPerformance(dateStamp) : null;
        }

        /// <summary>
        /// 获取小区性能数据
        /// oid支持小区OID或载频OID
        /// </summary>
        /// <param name="cellOid"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetNePerfDataDO(string cellOid, DateTime dateStamp)
        {
            BaseData bpC = new BaseData();
            SectorProc secProc = bpC.FindSector(cellOid);
            return secProc != null ? secProc.GetCellPerformanceDO(dateStamp) : null;
        }

        /// <summary>
        /// 获取告警数据GetNeAlarmData
        /// </summary>
        /// <param name="cellOid"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public MDataTable GetNeAlarmData(string cellOid, AlysTime alysTime)
        {
            // The alarm service is resolved from ServiceLocator on each call and queried with the
            // CURRENT_HISTORY type. The overload below also passes a level argument.
            IAlarmInfo qryAlarm = ServiceLocator.GetInstance<IAlarmInfo>();
            return qryAlarm.QueryAlarm(cellOid, alysTime, (int)RNOP.UIDS.CDMA.BLL.Utils.QueryAlarm.ALARMQRYTYPE.CURRENT_HISTORY);
        }

        /// <summary>
        /// 获取告警数据GetNeAlarmData
        /// </summary>
        /// <param name="cellOid"></param>
        /// <param name="alysTime"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public MDataTable GetNeAlarmData(string cellOid, AlysTime alysTime, string level)
        {
            IAlarmInfo qryAlarm = ServiceLocator.GetInstance<IAlarmInfo>();
            return qryAlarm.QueryAlarm(cellOid, alysTime, (int)RNOP.UIDS.CDMA.BLL.Utils.QueryAlarm.ALARMQRYTYPE.CURRENT_HISTORY, level);
        }

        /// <summary>
        /// 获取MR数据
        /// </summary>
        /// <param name="cellOid"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public MDataTable GetNeMRData(string cellOid, AlysTime alysTime)
        {
            // Every call returns null, so callers must treat this source as empty.
            return null;
        }

        /// <summary>
        /// 获取中继器配置数据
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public  MDataTable GetRepeaterConfig(string oid, DateTime dateStamp)
        {
            // The QueryBaseData helper is created before the OID check. A null or empty OID
            // returns null without querying; otherwise the single OID is wrapped in an array for
            // the batch call. The two BTS performance readers below follow the same pattern.
            RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize.QueryBaseData baseConfig = new RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize.QueryBaseData();
            if (string.IsNullOrEmpty(oid))
            {
                return null;
            }
            return baseConfig.GetRepeaterConfig(dateStamp, new string[] { oid });
        }

        /// <summary>
        /// 获取指定基站下DO小区性能数据
        /// </summary>
        /// <param name="btsOid"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetBtsPerfDataDO(string btsOid, DateTime dateStamp)
        {
            RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize.QueryBaseData baseConfig = new RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize.QueryBaseData();
            if (string.IsNullOrEmpty(btsOid))
            {
                return null;
            }
            return baseConfig.GetBtsPerformance_DO(dateStamp, new string[] { btsOid });
        }


        /// <summary>
        /// 获取指定基站下1X小区性能数据
        /// </summary>
        /// <param name="btsOid"></param>
        /// <param name="dateStamp"></param>
        /// <returns></returns>
        public MDataTable GetBtsPerfData1X(string btsOid, DateTime dateStamp)
        {
            RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize.QueryBaseData baseConfig = new RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize.QueryBaseData();
            if (string.IsNullOrEmpty(btsOid))
            {
                return null;
            }
            return baseConfig.GetBtsPerformance_1X(dateStamp, new string[] { btsOid });
        }
        public ActionResult DeleteNeBaseData(string oid, string levelID, DateTime dateStamp)
        {
            // Pass-through: the ActionResult from the data layer is returned as is, as in
            // UpdateNeBaseData below.
            return CommonGisData.DeleteNeBaseData(oid, levelID, dateStamp);
        }
        public ActionResult UpdateNeBaseData(string oid, string levelID, DateTime dateStamp, string updateContent)
        {
            return CommonGisData.UpdateNeBaseData(oid, levelID, dateStamp, updateContent);
        }

        /// <summary>
        /// 将普通表转换为专题对象包含：
        /// 1、转为MDataTable类型
        /// 2、列别名初始化
        /// 3、增加专题新需的lcName属性
        /// 4、增加专题新需的cellName属性
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        /// <history>
        /// 2010-03-02 修订专题对象属性类型适配问题：
        /// 加入fieldKey中对象类型检测
        /// </history>
        public MDataTable ThemeTableFormat(DataTable table, string fieldKey, string fieldValue)
        {
            // Plain exceptions are thrown for an empty table or a missing key or value column
            // name, so the caller gets a failure rather than null. Later failures during expansion
            // are logged and return null instead.
            if (table == null || table.Rows.Count == 0)
            {
                throw new Exception("原始数据表为空");
            }
            if (string.IsNullOrEmpty(fieldKey))
            {
                throw new Exception("没有指定关键字");
            }
            if (string.IsNullOrEmpty(fieldValue))
            {
                throw new Exception("没有指定数据列");
            }
            MDataTable rtValue = new MDataTable();

            #region   加载表结构
            // The result copies every column name and type of the source. Rows built below can
            // then copy values column by column before overwriting fieldKey.
            foreach (DataColumn col in table.Columns)
            {
                rtValue.Columns.Add(col.ColumnName, col.DataType);
            }

            #endregion

            #region 加载数据
            try
            {
                // The first row's key alone decides the branch for the whole table, so all rows
                // must name the same kind of element. The checks run in order: sector, BTS, BSC,
                // MSC, OMC, carrier. An OID that matches none returns the table unchanged, cast
                // directly if it already is an MDataTable.
                string oid = table.Rows[0][fieldKey].ToString();
                if (DAL.BaseData.SectorData.Exists(oid))
                {
                    #region  查询小区
                    //按系统定制要求，返回普通数据类型
                    return MDataTable.TableToMTable(table);
                    #endregion
                }
                else if (DAL.BaseData.BtsData.Exists(oid))
                {
                    #region 查询基站

                    //按系统定制要求，返回带扇区OID，小区名称，基站名称的数据
                    MDataTable sectorTable = DAL.BaseData.SectorData.GetSectorList("");
                    // Every sector is grouped by its trimmed related_bts, so each input BTS row
                    // can find its sectors without another query.
                    Dictionary<string, List<DataRow>> hash_relBts_sectorTable = new Dictionary<string, List<DataRow>>();
                    foreach (DataRow dr in sectorTable.Rows)
                    {
                        string related_bts = dr["related_bts"].ToString().Trim();
                        if (hash_relBts_sectorTable.ContainsKey(related_bts))
                        {
                            hash_relBts_sectorTable[related_bts].Add(dr);
                        }
                        else
                        {
                            List<DataRow> lstRow = new List<DataRow>();
                            lstRow.Add(dr);
                            hash_relBts_sectorTable.Add(related_bts, lstRow);
                        }
                    }
                    // Each BTS row is repeated once per sector of that BTS, with fieldKey replaced
                    // by the sector OID; a row (B1, 5) where B1 has sectors S1 and S2 yields (S1,
                    // 5) and (S2, 5). A BTS with no sectors is not in the dictionary, so the
                    // indexer throws KeyNotFoundException. The catch logs it, and that input row
                    // yields nothing.
                    foreach (DataRow dr in table.Rows)
                    {
                        try
                        {
                            List<DataRow> lstRelSect = hash_relBts_sectorTable[dr[fieldKey].ToString().Trim()];
                            if (lstRelSect != null && lstRelSect.Count > 0)
                            {
                                foreach (DataRow drRelSect in lstRelSect)
                                {
                                    DataRow dr1 = drRelSect;
                                    //系统定制返回值
                                    DataRow drRtValue = rtValue.NewRow();
                                    foreach (DataColumn col in rtValue.Columns)
                                    {
                                        drRtValue[col.ColumnName] = dr[col.ColumnName];
                                    }
                                    drRtValue[fieldKey] = dr1["oid"];
                                    rtValue.Rows.Add(drRtValue);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                    #endregion
                }
                else if (BLL.BaseData.BscData.Exists(oid))
                {
                    #region 查询BSC
                    // BSC rows expand the same way, but their sectors come from FindSectors per
                    // row, and a null or empty result produces no output row. The MSC and OMC
                    // branches below differ only in the object type passed.
                    foreach (DataRow dr in table.Rows)
                    {

                        MDataTable table1 =
                            DAL.BaseData.SectorData.FindSectors(new CBsc() { Oid = dr[fieldKey].ToString() });
                        if (table1 != null && table1.Rows.Count > 0)
                        {
                            foreach (DataRow dr1 in table1.Rows)
                            {
                                DataRow drRtValue = rtValue.NewRow();
                                foreach (DataColumn col in rtValue.Columns)
                                {
                                    drRtValue[col.ColumnName] = dr[col.ColumnName];
                                }
                                drRtValue[fieldKey] = dr1["oid"];
                                rtValue.Rows.Add(drRtValue);
                            }
                        }
                    }
                    #endregion
                }
                else if (DAL.BaseData.MscData.Exists(oid))
                {
                    #region 查询MSC

                    foreach (DataRow dr in table.Rows)
                    {
                        MDataTable table1 =
                            DAL.BaseData.SectorData.FindSectors(new CMsc() { Oid = dr[fieldKey].ToString() });
                        if (table1 != null && table1.Rows.Count > 0)
                        {
                            foreach (DataRow dr1 in table1.Rows)
                            {
                                DataRow drRtValue = rtValue.NewRow();
                                foreach (DataColumn col in rtValue.Columns)
                                {
                                    drRtValue[col.ColumnName] = dr[col.ColumnName];
                                }
                                drRtValue[fieldKey] = dr1["oid"];
                                rtValue.Rows.Add(drRtValue);
                            }
                        }
                    }
                    #endregion
                }
                else if (RNOP.UIDS.Model.Share.BaseData.OmcData.Exists(oid))
                {
                    #region 查询OMC
                    foreach (DataRow dr in table.Rows)
                    {
                        MDataTable table1 =
                            DAL.BaseData.SectorData.FindSectors(new COmc() { Oid = dr[fieldKey].ToString() });
                        if (table1 != null && table1.Rows.Count > 0)
                        {
                            foreach (DataRow dr1 in table1.Rows)
                            {
                                DataRow drRtValue = rtValue.NewRow();
                                foreach (DataColumn col in rtValue.Columns)
                                {
                                    drRtValue[col.ColumnName] = dr[col.ColumnName];
                                }
                                drRtValue[fieldKey] = dr1["oid"];
                                rtValue.Rows.Add(drRtValue);
                            }
                        }
                    }
                    #endregion
                }
                else if (DAL.BaseData.CarrData.Exists(oid))
                {
                    #region 查询载频
                    // Carrier rows are mapped to their parent sector, and only the first row for
                    // each sector is kept; later carriers of the same sector are dropped along
                    // with their values. Carriers C1 and C2 of sector S1 give one row keyed S1
                    // carrying C1's values. Carriers with no model object are skipped.
                    List<string> lstSector = new List<string>();
                    foreach (DataRow dr in table.Rows)
                    {
                        CCarr carr = CCarr.GetById(dr[fieldKey].ToString());
                        if (carr == null) continue;
                        oid = carr.RelatedSector;
                        if (lstSector.Contains(oid)) continue;
                        lstSector.Add(oid);
                        DataRow drRtValue = rtValue.NewRow();
                        foreach (DataColumn col in rtValue.Columns)
                        {
                            drRtValue[col.ColumnName] = dr[col.ColumnName];
                        }
                        drRtValue[fieldKey] = oid;
                        rtValue.Rows.Add(drRtValue);
                    }
                    #endregion
                }
                else//查询指定的表会话
                {
                    if (table is MDataTable) return (MDataTable)table;
                    return MDataTable.TableToMTable(table);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the branches is logged through LogHandle, and the method
                // returns null rather than the partly built table.
                LogHandle.Error(ex.Message, ex);
                return null;
            }

            #endregion

            return rtValue;
        }


        /// <summary>
        /// 获取告警信息
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public MDataTable GetAlarmData(int cityId, RNOP.UIDS.CustomObjects.AlysTime alysTime, int alarmQryType, string[] oids, string alarmCode, int[] isType, int[] isCategories, int[] isSeverity ,List<string>codes)
        {
            // alarms starts as an empty table, so the method returns a table, not null, even when
            // the first query throws. An exception after the sector query leaves the sector rows
            // in the result.
            MDataTable alarms = new MDataTable();
            try
            {
                IAlarmInfo qryAlarm = ServiceLocator.GetInstance<IAlarmInfo>();
                alarms = qryAlarm.QueryAlarm(oids, alarmCode, "SECTOR", isType, isCategories, isSeverity, cityId, alysTime, alarmQryType, null, codes);
                // Sector alarms are always queried. With no OIDs, the BTS query runs with the same
                // empty OID list and the cityId. With OIDs, each sector is mapped to its parent
                // BTS, with duplicates and unknown sectors dropped, and BTS alarms are queried
                // only if at least one BTS remains. Merge appends the BTS rows to the sector rows
                // in one table.
                if (oids == null || oids.Length == 0)
                {
                    alarms.Merge(
                    qryAlarm.QueryAlarm(oids, alarmCode, "BTS", isType, isCategories, isSeverity, cityId, alysTime, alarmQryType, null, codes));
                }
                else
                {
                    List<string> lstBtsOid = new List<string>();
                    foreach (string oid in oids)
                    {
                        CSector sector = CSector.GetById(oid);
                        if (sector == null) continue;
                        string btsOid = sector.RelatedBts;
                        if (lstBtsOid.Contains(btsOid)) continue;
                        lstBtsOid.Add(btsOid);
                    }
                    if (lstBtsOid.Count > 0)
                    {
                        alarms.Merge(
                       qryAlarm.QueryAlarm(lstBtsOid.ToArray(), alarmCode, "BTS", isType, isCategories, isSeverity, cityId, alysTime, alarmQryType, null, codes));
                    }
                }
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp.Message, exp);
            }
            return alarms;
        }

    }
}
