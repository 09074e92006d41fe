/*
 * Finds pairs of neighbouring sectors whose base stations lie farther apart than a given distance,
 * and returns one result per pair. PerformCheck walks the vendor tables chosen by the filter and
 * loads each table's neighbour rows through LocErrorChkData. It then looks up both stations with
 * CBts.GetById and measures them with BasicOperatorHelper.GetDistance. Within one table a pair is
 * reported once whichever direction it appears in, and district and site type names are cached per
 * table. GetSiteType turns a site type code into its display name, and the inherited LogOutPut
 * receives the totals at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.DAL;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.BLL.Share.Theme.LocErrorCheck;

namespace RNOP.UIDS.CDMA.BLL.Theme.LocErrorCheck
{
    // 实现相邻小区中距离超过指定距离的检查
    class LocError5Impl : LocErrorCheckBase
    {
        /// <summary>
        /// One data-access instance serves every call to PerformCheck, and the readonly modifier
        /// keeps it from being reassigned after construction.
        /// </summary>
        readonly LocErrorChkData locErrorChkData = new LocErrorChkData();

        /// <summary>
        /// Each neighbour row gives a source sector and carrier frequency and a target sector and
        /// frequency, with their stations, districts, BSCs and MSCs. The distance argument is
        /// compared with the computed station separation, and paraTime is passed through to the
        /// table query.
        /// </summary>
        protected override IEnumerable<LocErrorCheckResult2> PerformCheck(CDMA.Model.Conditions.ObjFilter objFilter, float distance, DateTime paraTime)
        {
            List<LocErrorCheckResult2> resultSet = new List<LocErrorCheckResult2>();

            // A null list skips the loop entirely, so the result is empty and both counters are
            // logged as zero.
            IList<VendorTableInfo> CDMALCInfoList = VendorTableInfo.GetVendorInfoList((objFilter));           // 以传入的objFilter信息获取对应的CDMA的小区扇区信息表列表
            // vendorCount counts every table examined, while unqualifiedCount counts only tables
            // whose query returned at least one row, even if none of those rows ends up reported.
            int vendorCount = 0, unqualifiedCount = 0;
            if (CDMALCInfoList != null)
            {
                for (int i = 0; i < CDMALCInfoList.Count; i++)                                              // 循环列表信息
                {
                    vendorCount++;
                    // This queries the neighbour table named by the current vendor entry, narrowed
                    // by that entry's city ID, the given time and the filter.
                    DataTable dataSet = locErrorChkData.GetLocError5Table(CDMALCInfoList[i].ParaAdjTableName, CDMALCInfoList[i].CityId.ToString(), paraTime, objFilter);
                    if (dataSet != null && dataSet.Rows.Count > 0)
                    {
                        unqualifiedCount++;
                        // All three dictionaries are created anew for each table, so
                        // de-duplication and the name caches do not carry over from one vendor to
                        // the next.
                        Dictionary<string, string> dic = new Dictionary<string, string>();          // 通过处理，得到最终结果
                        Dictionary<string, string> sTDic = new Dictionary<string, string>();
                        Dictionary<string, string> districtDic = new Dictionary<string, string>();
                        for (int num = 0; num < dataSet.Rows.Count; num++)
                        {
                            // Each key joins a sector and its frequency, so sector 1201 on
                            // frequency 283 gives "1201_283".
                            String tempString1 = dataSet.Rows[num]["related_sector"] + "_" + dataSet.Rows[num]["carr_freq"];
                            String tempString2 = dataSet.Rows[num]["tgt_related_sector"] + "_" + dataSet.Rows[num]["tgt_carr_freq"];
                            string related_bts = dataSet.Rows[num]["related_bts"].ToString();
                            string tgt_related_bts = dataSet.Rows[num]["tgt_related_bts"].ToString();
                            // Both orders are tested because a relation may be listed from either
                            // end. Once A_283 to B_283 has been reported, a later row from B_283
                            // back to A_283 matches the stored reverse key and is skipped.
                            if (dic.ContainsKey(tempString1 + "_" + tempString2) || dic.ContainsKey(tempString2 + "_" + tempString1))            // 去重
                            {
                                continue;
                            }
                            else
                            {
                                CBts cBts;                                                    // 起始小区的Bts
                                double cBts_longitude;                                        // 起始小区的经度
                                double cBts_latitude;                                         // 起始小区的纬度
                                CBts tBts;                                                    // 终止小区的Bts
                                double tBts_longitude;                                        // 终止小区的经度
                                double tBts_latitude;                                         // 终止小区的纬度

                                // A station that cannot be found drops the row without storing the
                                // pair key, so the same pair can still be evaluated from another
                                // row.
                                cBts = CBts.GetById(related_bts);
                                if (cBts != null)
                                {
                                    cBts_longitude = cBts.Longitude;
                                    cBts_latitude = cBts.Latitude;
                                }
                                else
                                {
                                    continue;
                                }
                                tBts = CBts.GetById(tgt_related_bts);
                                if (tBts == null)
                                    continue;
                                tBts_longitude = tBts.Longitude;
                                tBts_latitude = tBts.Latitude;

                                // Non-positive coordinates are treated as missing, so a station
                                // with a longitude or latitude of zero is never measured.
                                if (cBts_longitude <= 0 || cBts_latitude <= 0 || tBts_longitude <= 0 || tBts_latitude <= 0)
                                    continue;


                                double calDistance_km = BasicOperatorHelper.GetDistance(cBts_longitude, cBts_latitude, tBts_longitude, tBts_latitude);                       // 采用工具类中提供的GetDistance()实现
                                // Separations above 10000 are only logged together with the four
                                // coordinates, and the row still goes on to the distance
                                // comparison.
                                if (calDistance_km > 10000)
                                {
                                    LogHandle.Info("information:"+ "站距超过一万公里，计算错误。lon,lat,tgtlon,tgtlat" + cBts_longitude + "," + cBts_latitude + "," + tBts_longitude + "," + tBts_latitude);
                                }
                                // Rows at or under the threshold are dropped without marking the
                                // pair, so a reverse row for that pair is still measured. With a
                                // distance of 5, a separation of 5.0 is not reported but 5.01 is.
                                if (calDistance_km > distance)                                   // 进行比较
                                {
                                    string districtId = dataSet.Rows[num]["district_id"].ToString();
                                    string tgt_districtId = dataSet.Rows[num]["tgt_district_id"].ToString();
                                    // sTDic maps a district ID to its district name. An ID with no
                                    // District is never cached, so it is looked up again on each
                                    // later hit, and the matching result field ends up null.
                                    if (!sTDic.ContainsKey(districtId))           // 如果sTDic不包含这个key。则通过CityData.GetDistrict(districtId)获取district对象，
                                    {                                       // 并将district.DistrictName添加到sTDic中。
                                        District district = CityData.GetDistrict(districtId);
                                        if (district != null)
                                        {
                                            sTDic.Add(districtId, district.DistrictName);
                                        }
                                    }
                                    if (!sTDic.ContainsKey(tgt_districtId))           // 如果sTDic不包含这个key。则通过CityData.GetDistrict(tgt_districtId)获取district对象，
                                    {                                       // 并将district.DistrictName添加到sTDic中。
                                        District district = CityData.GetDistrict(tgt_districtId);
                                        if (district != null)
                                        {
                                            sTDic.Add(tgt_districtId, district.DistrictName);
                                        }
                                    }
                                    // districtDic maps a station key to its site type name, and
                                    // this check keeps Add from throwing on a duplicate key when a
                                    // station appears again.
                                    if (!districtDic.ContainsKey(cBts.ObjectKey.ToString()))
                                    {
                                        string siteType = cBts.SiteType.ToString();
                                        if (!string.IsNullOrEmpty(siteType))
                                        {
                                            string siteTypeName = GetSiteType(siteType);
                                            districtDic.Add(cBts.ObjectKey.ToString(), siteTypeName);
                                        }
                                    }
                                    if (!districtDic.ContainsKey(tBts.ObjectKey.ToString()))
                                    {
                                        string siteType = tBts.SiteType.ToString();
                                        if (!string.IsNullOrEmpty(siteType))
                                        {
                                            string siteTypeName = GetSiteType(siteType);
                                            districtDic.Add(tBts.ObjectKey.ToString(), siteTypeName);
                                        }
                                    }
                                    // Dic的key:主小区名称、小区频点、邻小区名称、小区频点，  
                                    dic.Add(tempString1 + "_" + tempString2, "");
                                    // Storing both directions marks the pair as reported, which is
                                    // what the check at the top of the row loop looks for.
                                    dic.Add(tempString2 + "_" + tempString1, "");
                                    LocErrorCheckResult2 value = new LocErrorCheckResult2();

                                    // 设置value的相关域，如果DataTable有配置，需要从DataTable中得到我们所需要的值。
                                    value.timeStamp = Convert.ToDateTime(dataSet.Rows[num]["time_stamp"].ToString());
                                    // The value is rounded to two decimals before it is narrowed
                                    // to float, so 12.3456 becomes 12.35.
                                    value.distance = (float)Math.Round(calDistance_km, 2);
                                    // The field is null when the district lookup above found no
                                    // name for this ID.
                                    value.district = sTDic.ContainsKey(districtId) ? sTDic[districtId] : null;
                                    value.lcName = SectorData.GetName(dataSet.Rows[num]["related_sector"].ToString()).ToString();
                                    value.oid = dataSet.Rows[num]["related_sector"].ToString();
                                    value.relatedBsc = CBsc.GetById(dataSet.Rows[num]["related_bsc"].ToString()).LcName;
                                    // An empty MSC ID leaves relatedMsc unset. Otherwise the MSC
                                    // is fetched once to test for null and again to read its name.
                                    if (dataSet.Rows[num]["related_msc"].ToString() != "")
                                    {
                                        if (CMsc.GetById(dataSet.Rows[num]["related_msc"].ToString()) != null)
                                        {
                                            value.relatedMsc = CMsc.GetById(dataSet.Rows[num]["related_msc"].ToString()).LcName;
                                        }
                                    }
                                    value.tgtDistrict = sTDic.ContainsKey(tgt_districtId) ? sTDic[tgt_districtId] : null;
                                    value.tgtLcName = SectorData.GetName(dataSet.Rows[num]["tgt_related_sector"].ToString()).ToString();
                                    value.tgtOid = dataSet.Rows[num]["tgt_related_sector"].ToString();
                                    value.tgtRelatedBsc = CBsc.GetById(dataSet.Rows[num]["tgt_related_bsc"].ToString()).LcName;
                                    if (dataSet.Rows[num]["tgt_related_msc"].ToString() != "")
                                    {
                                        if (CMsc.GetById(dataSet.Rows[num]["tgt_related_msc"].ToString()) != null)
                                        {
                                            value.tgtRelatedMsc = CMsc.GetById(dataSet.Rows[num]["tgt_related_msc"].ToString()).LcName;
                                        }
                                    }
                                    // Both station keys must be present in districtDic at this
                                    // point, which holds when each station's site type text was
                                    // non-empty above.
                                    value.siteType = districtDic[cBts.ObjectKey.ToString()];
                                    value.tgtSiteType = districtDic[tBts.ObjectKey.ToString()];
                                    resultSet.Add(value);
                                }
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            // Runs once after all tables have been processed. It passes the number of tables
            // examined, the number with rows, the filter, the count of reported pairs and a
            // message that embeds the threshold.
            LogOutPut(vendorCount, unqualifiedCount, objFilter, resultSet.Count, "不存在“相邻小区中距离超过" + distance + "公里的小区”");

            return resultSet;
        }

        /// <summary>
        /// 获取站点类型名称，1.宏基站 2.微蜂窝 3.小基站 4.微微蜂窝 5.微基站 6.一体化基站 7.射频拉远
        /// </summary>
        /// <param name="siteType">1.宏基站 2.微蜂窝 3.小基站 4.微微蜂窝 5.微基站 6.一体化基站 7.射频拉远</param>
        private static string GetSiteType(string siteType)
        {
            // Any code outside "1" to "7" falls through to the default and yields an empty string,
            // and the caller still caches that string as the site type name.
            string result = "";
            switch (siteType)
            {
                case "1":
                    result = "宏基站";
                    break;
                case "2":
                    result = "微蜂窝";
                    break;
                case "3":
                    result = "小基站";
                    break;
                case "4":
                    result = "微微蜂窝";
                    break;
                case "5":
                    result = "微基站";
                    break;
                case "6":
                    result = "一体化基站";
                    break;
                case "7":
                    result = "射频拉远";
                    break;
                default:
                    break;
            }
            return result;
        }

    }
}
