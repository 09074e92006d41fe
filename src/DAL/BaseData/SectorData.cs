/*
 * Static data access for sector (cell) records. Most queries build a filter text, escaping quoted
 * string values with EscapeSql, and hand it to GetSectorList. GetSectorList turns the text into a
 * QueryCondition and reads rows through the shared IEntityBuilder into an MDataTable. Single-value
 * getters load one CSector by Oid through the same builder and return a fallback value when the
 * Oid is empty or unknown. The nearest-sector searches scan a PN-filtered row set, measure
 * geographic distance to each row and reload the closest one as a CSector.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    using System;
    using System.Data;
    using RNOP.UIDS.CustomObjects;
    using RNOP.UIDS.CustomObjects.Mapper;
    using RNOP.Framework;
    using RNOP.UIDS.Share.Model;
    using RNOP.UIDS.Share.BLL;
    using RNOP.UIDS.CDMA.Model;
    using System.Data.Common;
    using RNOP.UIDS.Model.Share;
    using RNOP.UIDS.CDMA.BLL.Objects;

    /// <summary>
    /// 数据访问类:Sector
    /// </summary>
    public class SectorData
    {
        /// <summary>
        /// Resolved once when the type is first used and shared by every static method; the dated
        /// overload of GetSectorList gets its own builder instead.
        /// </summary>
        static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Hara
        /// becomes O''Hara; null goes through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 根据oid查询小区，返回Sector表

        /// <summary>
        /// 通过OId查找基本属性小区对象.
        /// </summary>
        /// <param name="oid">对象OID</param>
        /// <returns>该条记录内容</returns>
        public static MDataTable FindSector(string oid)
        {
            // Yields one equality condition, e.g. oid 'S1' gives oid='S1'; an empty table means no
            // sector has that Oid.
            string filterStr = "oid='" + EscapeSql(oid) + "'";
            return GetSectorList(filterStr);
        }

        #endregion

        /// <summary>
        /// 查询数据库，按小区名称和城市查询小区对象列表
        /// </summary>
        /// <param name="lcName">小区名称</param>
        /// <param name="city">城市ID</param>
        /// <returns>返回小区对象列表</returns>
        public static MDataTable FindSectors(string lcName, int city)
        {
            // {1} takes the city and {0} the escaped text, which is matched as a substring of four
            // columns; the parentheses keep the city condition applied to all four alternatives.
            // E.g. "abc" and 5 give city_id=5 and (lc_name like '%abc%' or oid like '%abc%' or
            // ...).
            string filterStr = " city_id={1} and (lc_name like '%{0}%' or oid like '%{0}%' or ci_1x like '%{0}%' or ci_do like '%{0}%')";
            filterStr = string.Format(filterStr, EscapeSql(lcName), city);
            return GetSectorList(filterStr);
        }

        public static MDataTable FindSectors(string lcName)
        {
            // No city restriction and only two columns searched, so this can return sectors of any
            // city.
            string filterStr = " lc_name like '%{0}%' or oid like '%{0}%'";
            filterStr = string.Format(filterStr, EscapeSql(lcName));
            return GetSectorList(filterStr);
        }

        #region 通过两个Oid[]三个字段,获取两个小区的距离
        public static double GetSectorDistance(string sOid, string tOid)
        {
            double meter = 0;
            // The same Oid twice returns 0 at once, without loading either sector.
            if (sOid == tOid)
            {
                return meter;
            }

            CSector source = CSector.GetById(sOid);
            CSector target = CSector.GetById(tOid);

            // An unknown Oid also gives 0, as does a failure during the calculation below, so
            // callers cannot tell a zero distance from a missing sector or an error.
            if (source == null || target == null)
            {
                return 0;
            }
            try
            {
                return GetSectorDistance(source, target);
            }
            catch (Exception es)
            {
                LogHandle.Error(es);
            }
            return 0;
        }

        public static double GetSectorDistance(CSector sSector, CSector tSector)
        {
            // Unlike the Oid overload, this one throws on a null sector instead of returning 0.
            if (sSector == null)
                throw new ArgumentNullException("sSector", "Sector with ID  not found.");
            if (tSector == null)
                throw new ArgumentNullException("tSector", "Sector with ID  not found.");

            double sLongitude = sSector.Lon;
            double sLatitude = sSector.Lat;
            double dLongitude = tSector.Lon;
            double dLatitude = tSector.Lat;

            // The GeoUtils call takes latitude before longitude, so the stored Lon/Lat values are
            // passed in swapped order.
            double meter = RNOP.UIDS.Utils.Geography.GeoUtils.GetDistanceMeters(sLatitude, sLongitude, dLatitude, dLongitude);
            return meter;
        }
        #endregion


        public static MDataTable FindSectors(RNOP.UIDS.Model.Share.City city)
        {
            // The city id is formatted as an unquoted number.
            string filterStr = " city_id={0} ";
            filterStr = string.Format(filterStr, city.CityId);
            return GetSectorList(filterStr);
        }
        public static MDataTable FindSectors(CBts bts)
        {
            string filterStr = " related_bts= '{0}'";
            filterStr = string.Format(filterStr, EscapeSql(bts.Oid));
            return GetSectorList(filterStr);
        }
        /// <summary>
        /// 查找最近一个小区，根据BSC的Oid和经纬度,PN。添加小区的搜索位置功能。
        /// 此方法只能查找最近的小区。如果最近的小区指标被删除了，后面的小区当成为最近的小区。
        /// </summary>
        /// <param name="bscOid"></param>
        /// <param name="longitude"></param>
        /// <param name="latitude"></param>
        /// <param name="pn"></param>
        /// <returns></returns>
        public static CSector FindSector(string bscOid, double longitude, double latitude, int pn)
        {
            // Passes null as the city, so only PN and BSC restrict the candidates.
            return FindSector(null, bscOid, longitude, latitude, pn);
        }
        /// <summary>
        /// 查找最近一个小区，根据城市ID和经纬度,PN。添加小区的搜索位置功能。
        /// 此方法只能查找最近的小区。如果最近的小区指标被删除了，后面的小区当成为最近的小区。
        /// </summary>
        /// <param name="city_id"></param>
        /// <param name="longitude"></param>
        /// <param name="latitude"></param>
        /// <param name="pn"></param>
        /// <returns></returns>
        public static CSector FindSector(int? city_id, double longitude, double latitude, int pn)
        {
            string filterStr = string.Empty;
            if (city_id.HasValue)
            {
                // Without a city only the PN restricts the candidates, so sectors from every city
                // sharing that PN are compared.
                filterStr = string.Format("city_id={0} and pn={1}", city_id, pn);

            }
            else
                filterStr = string.Format(" pn={0}", pn);
            MDataTable dt = GetSectorList(filterStr);
            double moreSmallValue = Double.MaxValue;
            string findOId = string.Empty;
            //开始循环
            foreach (System.Data.DataRow row in dt.Rows)
            {
                string rowLonString = row["Longitude"].ToString();
                string rowLatString = row["Latitude"].ToString();
                // Rows with an empty longitude or latitude are skipped, not treated as position
                // 0,0.
                if (rowLonString == string.Empty || rowLatString == string.Empty)
                {
                    continue;
                }
                // double.Parse uses the current culture and throws if a non-empty value is not
                // numeric, which ends the whole search.
                double rowLon = double.Parse(rowLonString);
                double rowLat = double.Parse(rowLatString);
                double distance = Math.Abs(RNOP.UIDS.Utils.Geography.GeoUtils.GetDistanceMeters(latitude, longitude, rowLat, rowLon));
                // Strict less-than keeps the first row on a tie: distances 120, 80, 80 select the
                // second row.
                if (distance < moreSmallValue)
                {
                    moreSmallValue = distance;
                    findOId = row["Oid"].ToString(); ;
                }
            }
            // Empty means no row had usable coordinates or no row matched; the winner is reloaded
            // by Oid to return a full CSector rather than the table row.
            if (findOId == string.Empty)
            {
                return null;
            }
            else
                return CSector.GetById(findOId);
        }
        /// <summary>
        /// 查找最近一个小区，根据城市ID和BSC的Oid和经纬度,PN。添加小区的搜索位置功能。
        /// 此方法只能查找最近的小区。如果最近的小区指标被删除了，后面的小区当成为最近的小区。
        /// </summary>
        /// <param name="bscOid"></param>
        /// <param name="longitude"></param>
        /// <param name="latitude"></param>
        /// <param name="pn"></param>
        /// <returns></returns>
        public static CSector FindSector(int? city_id, string bscOid, double longitude, double latitude, int pn)
        {
            string filterStr = string.Empty;
            if (city_id.HasValue)
            {
                filterStr = string.Format("city_id={0} and pn={1}", city_id, pn);
            }
            else
                filterStr = string.Format(" pn={0}", pn);
            // The BSC condition is always appended after the PN part, with or without a city. With
            // no city, PN 3 and BSC X give " pn=3 and related_bsc ='X'".
            filterStr += string.Format(" and related_bsc ='{0}'", EscapeSql(bscOid)); ;
            MDataTable dt = GetSectorList(filterStr);
            double moreSmallValue = Double.MaxValue;
            string findOId = string.Empty;
            //开始循环
            foreach (System.Data.DataRow row in dt.Rows)
            {
                string rowLonString = row["Longitude"].ToString();
                string rowLatString = row["Latitude"].ToString();
                if (rowLonString == string.Empty || rowLatString == string.Empty)
                {
                    continue;
                }
                double rowLon = double.Parse(rowLonString);
                double rowLat = double.Parse(rowLatString);
                double distance = Math.Abs(RNOP.UIDS.Utils.Geography.GeoUtils.GetDistanceMeters(latitude, longitude, rowLat, rowLon));
                if (distance < moreSmallValue)
                {
                    moreSmallValue = distance;
                    findOId = row["Oid"].ToString(); ;
                }
            }
            if (findOId == string.Empty)
            {
                return null;
            }
            else
                return CSector.GetById(findOId);
        }
        public static MDataTable FindSectors(CBsc bsc)
        {
            string filterStr = " related_bsc='{0}' ";
            // The BSC is read through BaseObject.ObjectKey, converted to text and escaped before
            // being quoted.
            filterStr = string.Format(filterStr, EscapeSql(Convert.ToString(((RNOP.UIDS.Model.BaseObject)bsc).ObjectKey)));
            return GetSectorList(filterStr);
        }
        public static MDataTable FindSectors(CMsc msc)
        {
            string filterStr = " related_msc='{0}' ";
            filterStr = string.Format(filterStr, EscapeSql(Convert.ToString(((RNOP.UIDS.Model.BaseObject)msc).ObjectKey)));
            return GetSectorList(filterStr);
        }
        public static MDataTable FindSectors(COmc omc)
        {
            string filterStr = " related_omc='{0}' ";
            // Unlike the BSC and MSC overloads, this reads ObjectKey from the COmc directly,
            // without a cast.
            filterStr = string.Format(filterStr, EscapeSql(Convert.ToString(omc.ObjectKey)));
            return GetSectorList(filterStr);
        }
        /// <summary>
        /// 通过过滤条件查询出小区列表
        /// </summary>
        /// <param name="filter">小区过滤条件</param>
        /// <returns>查询出的小区列表</returns>
        public static MDataTable FindSectors(RNOP.UIDS.Share.Model.ObjFilterShare filter)
        {
            // A null filter returns null rather than an empty table, so callers must check for
            // both.
            if (filter == null)
            {
                return null;
            }

            // Each non-empty array adds a "column in (...) and" clause. Oid arrays are quoted and
            // escaped; numeric id arrays go in unquoted.
            StringBuilder fileString = new StringBuilder();

            //根据传入的过滤条件参数组成SQL语句

            if (filter.BscOid != null && filter.BscOid.Length > 0)
            {
                fileString.Append(" related_bsc in (");
                foreach (string item in filter.BscOid)
                {
                    fileString.Append("'" + EscapeSql(item) + "',");
                }
                // Drops the comma after the last item before the closing parenthesis.
                fileString.Remove(fileString.Length - 1, 1);
                fileString.Append(") and");
            }
            if (filter.BtsOid != null && filter.BtsOid.Length > 0)
            {
                fileString.Append(" related_bts in (");
                foreach (string item in filter.BtsOid)
                {
                    fileString.Append("'" + EscapeSql(item) + "',");
                }
                fileString.Remove(fileString.Length - 1, 1);
                fileString.Append(") and");
            }
            if (filter.CellOid != null && filter.CellOid.Length > 0)
            {
                fileString.Append(" oid in (");
                foreach (string item in filter.CellOid)
                {
                    fileString.Append("'" + EscapeSql(item) + "',");
                }
                fileString.Remove(fileString.Length - 1, 1);
                fileString.Append(") and");
            }
            if (filter.CityID != null && filter.CityID.Length > 0)
            {
                fileString.Append(" city_id in (");
                foreach (uint item in filter.CityID)
                {
                    fileString.Append(item + ",");
                }
                fileString.Remove(fileString.Length - 1, 1);
                fileString.Append(") and");
            }
            if (filter.DistrictID != null && filter.DistrictID.Length > 0)
            {
                fileString.Append(" district_id in (");
                foreach (uint item in filter.DistrictID)
                {
                    fileString.Append(item + ",");
                }
                fileString.Remove(fileString.Length - 1, 1);
                fileString.Append(") and");
            }
            if (filter.GeoAreaID != null && filter.GeoAreaID.Length > 0)
            {
                fileString.Append(" geo_area_id in (");
                foreach (uint item in filter.GeoAreaID)
                {
                    fileString.Append(item + ",");
                }
                fileString.Remove(fileString.Length - 1, 1);
                fileString.Append(") and");
            }
            if (filter.VendorID != null && filter.VendorID.Length > 0)
            {
                fileString.Append(" vendor_id in (");
                foreach (uint item in filter.VendorID)
                {
                    fileString.Append(item + ",");
                }
                fileString.Remove(fileString.Length - 1, 1);
                fileString.Append(") and");
            }

            if (filter.MscOid != null && filter.MscOid.Length > 0)
            {
                fileString.Append(" related_msc in (");
                foreach (string item in filter.MscOid)
                {
                    fileString.Append("'" + EscapeSql(item) + "',");
                }
                fileString.Remove(fileString.Length - 1, 1);
                fileString.Append(") and");
            }

            if (filter.OmcOid != null && filter.OmcOid.Length > 0)
            {
                fileString.Append(" related_omc in (");
                foreach (string item in filter.OmcOid)
                {
                    fileString.Append("'" + EscapeSql(item) + "',");
                }
                fileString.Remove(fileString.Length - 1, 1);
                fileString.Append(") and");
            }

            // Closes the trailing "and" left by the last clause, and makes a filter with no arrays
            // set match every sector. E.g. BscOid A,B and CityID 5 give " related_bsc in ('A','B')
            // and city_id in (5) and 1=1".
            fileString.Append(" 1=1");
            return GetSectorList(fileString.ToString());
        }



        #region 通过Oid.获取小区属性.

        /// <summary>
        /// 通过Oid.获取 厂家.
        /// </summary>
        /// <param name="oid"></param>
        /// <returns>如果未找到返回空值</returns>
        public static string GetVendorId(string oid)
        {
            // Returns an empty string, not null, both for an empty Oid and for an unknown sector.
            if (string.IsNullOrEmpty(oid))
                return "";

            CSector target = Builder.GetOne<CSector>(oid);

            if (target == null)
                return "";

            return target.VendorId.ToString();
        }
        /// <summary>
        /// 通过Oid.获取 BSC名.
        /// </summary>
        /// <param name="oid"></param>
        /// <returns>如果未找到返回空值</returns>
        public static string GetBscNo(string oid)
        {
            if (string.IsNullOrEmpty(oid))
                return "";

            CSector target = Builder.GetOne<CSector>(oid);

            if (target == null)
                return "";

            // Returns RelatedBsc as stored, which can itself be null for a found sector.
            return target.RelatedBsc;
        }
        /// <summary>
        /// 通过Oid.获取小区的城市Id
        /// </summary>
        /// <param name="oid"></param>
        /// <returns>如果未找到返回空值</returns>
        public static int? GetCityId(string oid)
        {
            // Nullable return: null marks an empty Oid or an unknown sector.
            if (string.IsNullOrEmpty(oid))
                return null;

            CSector target = Builder.GetOne<CSector>(oid);

            if (target == null)
                return null;

            return target.CityId;
        }
        /// <summary>
        /// 通过Oid.获取 厂家.
        /// </summary>
        /// <param name="oid"></param>
        /// <returns>如果未找到返回空值</returns>
        /// <remarks>
        /// 由于Version已经作为一个独立的对象存在，为保持和其他对象获取版本的方式一致，返回BaseObject
        /// 方法已过时
        /// </remarks>
        [Obsolete("Why not use Verion class object")]
        public static RNOP.UIDS.Model.BaseObject GetVendorVersion(string oid)
        {
            if (string.IsNullOrEmpty(oid))
                return null;

            CSector target = Builder.GetOne<CSector>(oid);



            return target == null ? null : new RNOP.UIDS.Model.BaseObject(target.VersionId.ToString(), target.VendorId);
        }
        /// <summary>
        /// 通过Oid.获取 小区名.
        /// </summary>
        /// <param name="oid"></param>
        /// <returns>如果未找到返回oid,如果找到则返回小区名</returns>
        public static object GetName(string oid)
        {
            // Falls back to the Oid itself, including when the sector exists but has no LcName, so
            // the result is never null for a non-empty Oid.
            if (string.IsNullOrEmpty(oid))
                return oid;

            CSector target = Builder.GetOne<CSector>(oid);
            if (target == null)
                return oid;

            if (target.LcName == null)
                return oid;
            else return target.LcName;

        }
        public static CSector GetSector(string oid)
        {

            // Returns null for an empty Oid; otherwise whatever the builder returns for that key.
            if (string.IsNullOrEmpty(oid))
                return null;

            CSector sector;

            sector = Builder.GetOne<CSector>(oid);


            return sector;

        }
        /// <summary>
        /// 根据OId获得小区的扰码
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static object GetPN(string oid)
        {
            // An empty Oid gives null but an unknown sector gives an empty string, so callers of
            // this object-typed result see two different "not found" values.
            if (string.IsNullOrEmpty(oid))
                return null;
            CSector sector = Builder.GetOne<CSector>(oid);
            if (sector != null)
            {
                return sector.Pn;
            }
            return string.Empty;
        }




        #endregion

        #region 根据条件查询Sector表

        /// <summary>
        /// 查询满足条件的小区，返回小区列表.
        /// 未找到返回空表
        /// </summary>
        /// <param name="filterString">查询条件</param>
        /// <returns>记录列表表)</returns>
        public static MDataTable GetSectorList(string filterString, DateTime time)
        {
            // Unlike the overload below, this one always parses the filter text, even an empty
            // one.
            QueryCondition condition = QueryCondition.CreateFromText<CSector>(filterString);
            // Reads through a builder bound to the given time, not the shared Builder.
            IEntityBuilder iEntity= ServiceLocator.GetInstance<IEntityBuilderWithDateFactory>().GetBuilderWithDate(time);
            DataTable dt = iEntity.GetSourceDataTable<CSector>(condition);
            MDataTable mdt = MDataTable.TableToMTable(dt);
            return mdt;
        }

        /// <summary>
        /// 查询满足条件的小区，返回小区列表.
        /// 未找到返回空表
        /// </summary>
        /// <param name="filterString">查询条件</param>
        /// <returns>记录列表表)</returns>
        public static MDataTable GetSectorList(string filterString)
        {
            QueryCondition condition = null;
            // An empty or null filter leaves the condition null, and that null is passed to the
            // builder as is.
            if (!(string.IsNullOrEmpty(filterString)))
                condition = QueryCondition.CreateFromText<CSector>(filterString);
            DataTable dt = Builder.GetSourceDataTable<CSector>(condition);
            MDataTable mdt = MDataTable.TableToMTable(dt);
            return mdt;
        }
        #endregion

        #region 通过基站 OID 和小区编号得到小区的 OID
        /// <summary>
        /// 通过Oid.获取 小区的OID
        /// </summary>
        /// <param name="btsOid"></param>
        /// <param name="sectorNo"></param>
        /// <returns>如果未找到返回空值</returns>
        public static string GetOid(string btsOid, int? sectorNo)
        {
            string sectorOid = "";
            // Empty string when no sector matches the base station and sector number.
            CSector sector = CSector.GetByBtsOidAndSectorId(btsOid, sectorNo);
            if (sector != null)
                sectorOid = sector.Oid;
            return sectorOid;
        }
        #endregion
        /// <summary>
        /// 查询具体的小区
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="sectorProc"></param>
        /// <returns></returns>
        public static bool BuildSector(string oid, SectorProc sectorProc)
        {
            CSector sector = CSector.GetById(oid);
            // An unknown Oid returns false before anything is copied into sectorProc.
            if (sector == null) return false;
            SectorProc.Clone(sector, sectorProc);
            // Checked after Clone, so for a found sector the result depends only on whether the
            // sectorProc argument was null.
            return sectorProc != null ? true : false;
        }

        #region 根据基站的OID得到 MSCOID , BSCOID,BTSOID,小区的OID

        /// <summary>
        /// 通过Oid获得小区的MscOid
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static string GetMscOid(string oid)
        {
            // Unlike the getters above, these four do not test for an empty Oid before calling the
            // builder; each returns an empty string when no sector is found.
            CSector sector = Builder.GetOne<CSector>(oid);
            if (sector != null)
                return sector.RelatedMsc;
            return "";
        }

        /// <summary>
        /// 通过Oid获得小区的BscOid
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static string GetBscOid(string oid)
        {
            CSector sector = Builder.GetOne<CSector>(oid);
            if (sector != null)
                return sector.RelatedBsc;
            return "";
        }

        /// <summary>
        /// 通过Oid获得小区的BTS
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static string GetBtsOid(string oid)
        {
            CSector sector = Builder.GetOne<CSector>(oid);
            if (sector != null)
                return sector.RelatedBts;
            return "";
        }

        /// <summary>
        /// 通过Oid获得小区的OmcOid
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static string GetOmcOid(string oid)
        {
            CSector sector = Builder.GetOne<CSector>(oid);
            if (sector != null)
                return sector.RelatedOmc;
            return "";
        }

        #endregion

        #region 判断Oid的小区是否存在

        /// <summary>
        /// 判断相应的小区是否存在.
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static bool Exists(string oid)
        {
            // Runs the full oid-filter query and only counts rows; a null table is treated as
            // absent.
            MDataTable mdt = FindSector(oid);
            if (mdt != null && mdt.Rows.Count > 0)
                return true;

            return false;
        }

        #endregion


    }
}
