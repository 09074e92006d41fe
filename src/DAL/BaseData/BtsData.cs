/*
 * Static query helpers for base-station (BTS) records. Each Find method turns its arguments into a
 * text filter, with quotes in text values doubled. GetBTSList parses that filter into a
 * QueryCondition, loads CBts rows through an entity builder, and returns them as an MDataTable.
 * One overload uses a builder obtained for a given time instead of the shared one. Single-record
 * helpers give a station's position, name, existence and the distance between two stations.
 */
using System;
using System.Text;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Utils.Geography;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    public class BtsData
    {
        /// <summary>
        /// The shared builder is resolved once, when the type is first used, and every query
        /// without a date goes through it.
        /// </summary>
        static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// Finds BTS by specified city info.
        /// </summary>
        /// <param name="city">The city.</param>
        /// <returns></returns>
        public static MDataTable FindBtses(City city)
        {
            // A null city returns null, not an unfiltered list.
            if (city == null)
                return null;
            string s_sql = "city_id=" + city.CityId;
            return GetBTSList(s_sql);
        }
        /// <summary>
        /// Finds BTSes by specified city id.
        /// </summary>
        /// <param name="cityId">The city id.</param>
        /// <returns></returns>
        public static MDataTable FindBtses(int cityId)
        {
            string s_sql = "city_id=" + cityId;
            return GetBTSList(s_sql);
        }

        /// <summary>
        /// Finds BTSes by specified BSC info.
        /// </summary>
        /// <param name="bsc">The BSC.</param>
        /// <returns></returns>
        public static MDataTable FindBtses(CBsc bsc)
        {
            if (bsc == null)
                return null;
            // Doubling quotes keeps an apostrophe inside the literal. For example, the key O'B
            // becomes 'O''B'.
            string s_sql = "related_bsc='" + EscapeText(bsc.ObjectKey) + "'";
            return GetBTSList(s_sql);
        }

        /// <summary>
        /// Gets all BTS list used data analysis(fuzzy like filter).
        /// </summary>
        /// <param name="name">The BTS name.</param>
        /// <returns></returns>
        public static MDataTable FindBtses(string name)
        {
            // The name is wrapped in % on both sides. A null name concatenates as empty text and
            // gives like '%%'.
            return GetBTSList("lc_name like '%" + EscapeText(name) + "%'");
        }
        /// <summary>
        /// Finds BTSes of the city (city id as text).
        /// </summary>
        public static MDataTable FindBtsesInCity(string cityId)
        {
            // int.Parse throws FormatException for non-numeric text. The parsed integer, not the
            // raw text, goes into the filter.
            return GetBTSList("city_id=" + int.Parse(cityId));
        }

        /// <summary>
        /// Finds BTSes by name (fuzzy), BSC and district; a null BSC or district is no condition.
        /// </summary>
        public static MDataTable FindBtses(string name, CBsc bsc, RNOP.UIDS.Model.Share.BaseData.District district)
        {
            // Optional conditions are joined with and. For example, name x, BSC key B1 and
            // district key 7 give "lc_name like '%x%' and related_bsc='B1' and district_id=7".
            string sql = "lc_name like '%" + EscapeText(name) + "%'";
            if (bsc != null)
                sql += " and related_bsc='" + EscapeText(bsc.ObjectKey) + "'";
            if (district != null)
                sql += " and district_id=" + int.Parse(district.ObjectKey.ToString());
            return GetBTSList(sql);
        }
        public static MDataTable FindBtses(string name, int cityId)
        {
            string sql = "lc_name like '%" + EscapeText(name) + "%' and city_id=" + cityId;
            return GetBTSList(sql);
        }
        /// <summary>
        /// Finds BTSes by specified ObjFilterShare.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public static MDataTable FindBtses(RNOP.UIDS.Share.Model.ObjFilterShare filter)
        {
            if (filter == null)
                return null;

            // Every non-empty array adds a clause of the form "column in (...) and". Text ids are
            // quoted and escaped, while numeric ids are written bare. For example, BscOid {a,b}
            // and CityID {3} give " related_bsc in ('a','b') and city_id in (3) and 1=1".
            StringBuilder sb = new StringBuilder();

            if (filter.BscOid != null && filter.BscOid.Length > 0)
            {
                sb.Append(" related_bsc in (");
                foreach (string oid in filter.BscOid)
                {
                    sb.Append("'" + EscapeText(oid) + "',");
                }
                // This drops the comma after the last value. The block only runs for a non-empty
                // array, so a comma is always there to remove.
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") and");
            }
            if (filter.BtsOid != null && filter.BtsOid.Length > 0)
            {
                sb.Append(" oid in (");
                foreach (string oid in filter.BtsOid)
                {
                    sb.Append("'" + EscapeText(oid) + "',");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") and");
            }
            if (filter.CityID != null && filter.CityID.Length > 0)
            {
                sb.Append(" city_id in (");
                // The foreach declares uint, so each element is converted to uint before it is
                // appended.
                foreach (uint oid in filter.CityID)
                {
                    sb.Append(oid + ",");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") and");
            }
            if (filter.DistrictID != null && filter.DistrictID.Length > 0)
            {
                sb.Append(" district_id in (");
                foreach (uint oid in filter.DistrictID)
                {
                    sb.Append(oid + ",");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") and");
            }
            if (filter.GeoAreaID != null && filter.GeoAreaID.Length > 0)
            {
                sb.Append(" geo_area_id in (");
                foreach (uint oid in filter.GeoAreaID)
                {
                    sb.Append(oid + ",");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") and");
            }
            if (filter.VendorID != null && filter.VendorID.Length > 0)
            {
                sb.Append(" vendor_id in (");
                foreach (uint oid in filter.VendorID)
                {
                    sb.Append(oid + ",");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") and");
            }

            if (filter.MscOid != null && filter.MscOid.Length > 0)
            {
                sb.Append(" related_msc in (");
                foreach (string oid in filter.MscOid)
                {
                    sb.Append("'" + EscapeText(oid) + "',");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") and");
            }

            // The constant 1=1 ends the trailing "and" left by each clause. It also gives a valid
            // filter when no array is set, which then matches every row.
            sb.Append(" 1=1");

            return GetBTSList(sb.ToString());

        }

        #region "公共方法"

        /// <summary>
        /// Finds btss by specified oid
        /// </summary>
        /// <param name="oid">The oid.</param>
        /// <returns></returns>
        public static MDataTable FindBts(string oid)
        {
            // This is an exact match on oid, unlike the name searches.
            return GetBTSList(" oid ='" + EscapeText(oid) + "'");
        }
        /// <summary>
        /// 获取BTS的列表，用于数据分析模块的查询（模糊查询）
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="time">The time.</param>
        /// <returns></returns>
        public static MDataTable FindBtses(string name, DateTime time)
        {
            // The escaped name is put into the pattern through string.Format, and the time is
            // passed on to the dated overload.
            string s_sql = " lc_name like '%{0}%'";
            s_sql = string.Format(s_sql, EscapeText(name));
            return GetBTSList(s_sql, time);
        }

        /// <summary>
        /// Gets the BTS list.
        /// </summary>
        /// <param name="filterString">The filter string.</param>
        /// <param name="time">The time.</param>
        /// <returns></returns>
        public static MDataTable GetBTSList(string filterString, DateTime time)
        {
            // A null or empty filter leaves the condition null, and it is passed on as null.
            QueryCondition condition = null;
            if (!string.IsNullOrEmpty(filterString))
                condition = QueryCondition.CreateFromText(filterString);

            // The factory is resolved on every call and asked for a builder for the given time, so
            // this overload does not use the shared Builder.
            IEntityBuilderWithDateFactory factory = ServiceLocator.GetInstance<IEntityBuilderWithDateFactory>();
            IEntityBuilder entityBuilder = factory.GetBuilderWithDate(time);

            System.Data.DataTable dt = entityBuilder.GetSourceDataTable<CBts>(condition);
            MDataTable mdt = MDataTable.TableToMTable(dt);
            return mdt;
        }

        /// <summary>
        /// Gets the BTS list.
        /// </summary>
        /// <param name="filterString">The filter string.</param>
        /// <returns></returns>
        public static MDataTable GetBTSList(string filterString)
        {
            QueryCondition condition = null;
            if (!string.IsNullOrEmpty(filterString))
                condition = QueryCondition.CreateFromText(filterString);

            System.Data.DataTable dt = Builder.GetSourceDataTable<CBts>(condition);
            MDataTable mdt = MDataTable.TableToMTable(dt);
            return mdt;
        }

        /// <summary>
        /// Gets the BTS postion.
        /// </summary>
        /// <param name="oid">The oid.</param>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        /// <returns></returns>
        [Obsolete("Use GetOne<CBts> go get entity object and use its properties.")]
        public static bool GetPostion(string oid, out double latitude, out double longitude)
        {
            // Both outputs are set to 0 first, so they hold a value even when false is returned.
            latitude = 0;
            longitude = 0;
            CBts bts = Builder.GetOne<CBts>(oid);
            if (bts == null) return false;
            latitude = bts.Latitude;
            longitude = bts.Longitude;
            return true;
        }

        /// <summary>
        /// 获取BTS名字
        /// </summary>
        /// <param name="oid">The oid.</param>
        /// <returns></returns>
        public static object GetName(string oid)
        {
            CBts bts = Builder.GetOne<CBts>(oid);
            // The oid itself is returned when no record is found or the name is empty, so the
            // result is always a string.
            if (bts == null) return oid;
            return string.IsNullOrEmpty(bts.LcName) ? oid : bts.LcName;
        }

        /// <summary>
        /// 获取基站之间的距离(sOid:源基站，tOid：目标基站)，单位：米
        /// </summary>
        /// <param name="sOid">The oid.</param>
        /// <param name="tOid">The t oid.</param>
        /// <returns></returns>
        public static double GetBtsDistance(string sOid, string tOid)
        {
            double dist = 0.0;
            // Equal ids return 0 at once, with no lookup, even if no such station exists.
            if (sOid == tOid) return dist;

            CBts sbts = CBts.GetById(sOid);
            CBts tbts = CBts.GetById(tOid);
            // A missing station throws ArgumentNullException that names the id parameter that
            // failed.
            if (sbts == null)
                throw new ArgumentNullException("sOid", "BTS with ID " + sOid + " not found.");
            if (tbts == null)
                throw new ArgumentNullException("tOid", "BTS with ID " + tOid + " not found.");
            double slog = sbts.Longitude;
            double slat = sbts.Latitude;
            double dlog = tbts.Longitude;
            double dlat = tbts.Latitude;
            // GeoUtils takes latitude before longitude for each point, which is the reverse of the
            // order the locals are read in.
            dist = GeoUtils.GetDistanceMeters(slat, slog, dlat, dlog);
            return dist;
        }

        /// <summary>
        /// 获取基站之间的距离(sOid:源基站，tOid：目标基站)，单位：米
        /// </summary>
        /// <param name="sBts">The S Bts.</param>
        /// <param name="tBts">The T Bts.</param>
        /// <returns></returns>
        public static double GetBtsDistance(CBts sBts, CBts tBts)
        {
            // No null check is done, so both stations must be non-null.
            double dist = GeoUtils.GetDistanceMeters(sBts.Latitude, sBts.Longitude, tBts.Latitude, tBts.Longitude);
            return dist;
        }

        /// <summary>
        /// 是否基站已存在
        /// </summary>
        /// <param name="oid">基站标识</param>
        /// <returns></returns>
        public static bool Exists(string oid)
        {
            // Existence is decided by whether the exact-oid query returns at least one row.
            MDataTable dt = FindBts(oid);
            if (dt != null && dt.Rows.Count > 0)
                return true;
            return false;
        }


        #endregion

        private static string EscapeText(string value)
        {
            // Null passes through unchanged. Otherwise each single quote becomes two, as the
            // text-literal filters require.
            return value == null ? value : value.Replace("'", "''");
        }

    }
}
