/*
 * Entity for rows of cfg_carrfreq_define, cached at application scope, together with static
 * lookups over it. Each lookup builds a QueryCondition of AND-ed equality filters, adding one only
 * for arguments that have a value. It sorts by CarrFreq ascending and fetches through the shared
 * IEntityBuilder. The string variants join the frequencies with commas. Cell, BTS and OMC lookups
 * first resolve the element and filter by its vendor, while the city lookup uses the city's first
 * vendor and drops repeated frequencies. BlindPoint is a separate plain holder of blind-spot
 * sample data.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Utils.Logger;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.Framework;
using RNOP.UIDS.Model.Share.BaseData;


namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// 符合业务要求的频率数目定义
    /// </summary>
    [TableMap("cfg_carrfreq_define", CacheScope = CacheScope.App)]
    public class CfgCarrFreqDefine
    {
		/// <summary>
		/// Resolved once from the ServiceLocator when the class is initialised, and shared by every
		/// query method.
		/// </summary>
		private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        /// <summary>
        /// 载频本地索引号
        /// </summary>
        private int carrId;
        /// <summary>
        /// 载频所用频率
        /// </summary>
        private int carrFreq;
        /// <summary>
        /// 厂家ID
        /// </summary>
        private int vendorId;
        /// <summary>
        /// 版本ID
        /// </summary>
        private int versionId;
        private int sysType;

        /// <summary>
        /// The main query that most other overloads reduce to. A null argument adds no filter, so
        /// GetCarrFreqs(3, null, null, null) returns every row for vendor 3 across all versions,
        /// carrier ids and system types, lowest frequency first.
        /// </summary>
        public static IList<CfgCarrFreqDefine> GetCarrFreqs(int? vendorId, int? versionId, int? carrId, int? sysType)
        {
            QueryCondition queryCdt = QueryCondition.Create<CfgCarrFreqDefine>();
            if (vendorId != null)
            {
                // The condition strings match the property names below, not the column names, so
                // renaming a property requires updating these strings too.
                queryCdt.AddAndElement("VendorId", ConditionOp.Equals, vendorId);
            }
            if (versionId != null)
            {
                queryCdt.AddAndElement("VersionId", ConditionOp.Equals, versionId);
            }
            if (carrId != null)
            {
                queryCdt.AddAndElement("CarrId", ConditionOp.Equals, carrId);
            }
            if (sysType != null)
            {
                queryCdt.AddAndElement("SysType", ConditionOp.Equals, sysType);
            }
            SortSpec orderBy = SortSpec.Create<CfgCarrFreqDefine>("CarrFreq", SortOrder.Asc);
            return Builder.GetList<CfgCarrFreqDefine>(queryCdt, orderBy);
        }
        /// <summary>
        /// 取得载频表中的频率列表
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="versionId">设备版本Id</param>
        /// <param name="carrId">载频同本地索引号</param>
        /// <returns></returns>
        public static IList<CfgCarrFreqDefine> GetCarrFreqs(int? vendorId, int? versionId, int? carrId)
        {
            // The same query with no system-type filter.
            return GetCarrFreqs(vendorId, versionId, carrId, null);
        }
        /// <summary>
        /// 取得载频表中的频率列表
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="versionId">设备版本Id</param>
        /// <param name="carrId">载频同本地索引号</param>
        /// <returns></returns>
        public static string GetCarrFreqLists(int? vendorId, int? versionId, int? carrId)
        {
            // Rows come back sorted, so frequencies 201 and 283 build ",201,283", and the leading
            // comma is then cut to give "201,283". A null or empty list gives an empty string.
            string result = "";
            IList<CfgCarrFreqDefine> carrList = GetCarrFreqs(vendorId, versionId, carrId);
            if (carrList == null || carrList.Count == 0)
                return result;
            foreach (CfgCarrFreqDefine carrFreq in carrList)
            {
                result += "," + carrFreq.carrFreq.ToString();
            }
            if (result.StartsWith(","))
            {
                result = result.Substring(1);
            }
            return result;
        }

        #region 过时属性或方法
        /// <summary>
        /// Resolves the OMC to get its vendor. A null id, an unknown OMC, or a VendorId of zero or
        /// below returns null rather than an empty list. No version or system-type filter is
        /// applied.
        /// </summary>
        [Obsolete("GetCarrFreqs(int? vendorId,int? versionId,int? carrId)")]
		public static IList<CfgCarrFreqDefine> GetCarrFreqs(string omcId, int? carrId)
		{
			if (omcId == null) {
				return null;
			}
			
			COmc omc=COmc.GetById(omcId);
			if (omc == null || omc.VendorId<=0) {
				return null;
			}
			
			QueryCondition cond = QueryCondition.Create<CfgCarrFreqDefine>();
            cond.AddAndElement("VendorId", ConditionOp.Equals, omc.VendorId);
            if (carrId != null)
            {
                cond.AddAndElement("CarrId", ConditionOp.Equals, carrId);
            }
			SortSpec orderBy = SortSpec.Create<CfgCarrFreqDefine>("CarrFreq", SortOrder.Asc);
			return Builder.GetList<CfgCarrFreqDefine>(cond, orderBy);
		}
		
		
		[Obsolete("GetCarrFreqs(int? vendorId,int? versionId,int? carrId)")]
		public static IList<CfgCarrFreqDefine> GetCarrFreqs(string omcId,string bscId,int? cityId, int? carrId)
		{
			// bscId and cityId are not used; the result depends only on omcId and carrId.
			return GetCarrFreqs(omcId, carrId);
		}
        /// <summary>
        /// 按小区OID返回频率列表
        /// </summary>
		public static IList<CfgCarrFreqDefine> GetCarrFreqsByCell(string cellOid, int? carrId)
        {
			// An unknown cell returns null. Otherwise the cell's vendor drives the query, with no
			// version or system-type filter.
			CSector cell = CSector.GetById(cellOid);
            if (cell == null)
            {
                return null;
            }
            return GetCarrFreqs(cell.VendorId, null, carrId);
        }
        /// <summary>
        /// 按小区OID返回频率列表
        /// </summary>
        public static IList<CfgCarrFreqDefine> GetCarrFreqsByCell(string cellOid, int? carrId, int sysType)
        {
            CSector cell = CSector.GetById(cellOid);
            if (cell == null)
            {
                return null;
            }
            // The same cell-based lookup with an added system-type filter.
            return GetCarrFreqs(cell.VendorId, null, carrId, sysType);
        }
        /// <summary>
        /// 获取地市CDMA频点列表
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="carrId"></param>
        /// <returns></returns>
        public static IList<CfgCarrFreqDefine> GetCarrFreqsByCity(int cityId, int? carrId, int? sysType)
        {
            QueryCondition cond = QueryCondition.Create<CfgCarrFreqDefine>();
            // Only the first vendor listed for the city is used. A city with no vendors returns
            // null, not an empty list.
            IList<CityVendor> list = CityVendor.GetCityVendorList(cityId);
            if (list == null || list.Count == 0) return null;
            cond.AddAndElement("VendorId", ConditionOp.Equals, list[0].VendorId);
            if (carrId != null) cond.AddAndElement("CarrId", ConditionOp.Equals, carrId);
            if (sysType != null)
            {
                cond.AddAndElement("SysType", ConditionOp.Equals, sysType.Value);
            }
            SortSpec orderBy = SortSpec.Create<CfgCarrFreqDefine>("CarrFreq", SortOrder.Asc);
            IList<CfgCarrFreqDefine> rs = Builder.GetList<CfgCarrFreqDefine>(cond, orderBy);
            // Keeps the first row for each frequency, in ascending order. For example, rows (201,
            // carrier 1), (201, carrier 2) and (283, carrier 1) reduce to two entries, 201 and
            // 283.
            IList<CfgCarrFreqDefine> result = new List<CfgCarrFreqDefine>();
            bool b;
            foreach (CfgCarrFreqDefine def in rs)
            {
                b = false;
                foreach (CfgCarrFreqDefine cfgadded in result)
                {
                    if (cfgadded.CarrFreq == def.CarrFreq)
                    {
                        b = true;
                        break;
                    }
                }
                if (!b) result.Add(def);
            }
            return result;
        }
         /// <summary>
        /// 获取地市频点列表
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="carrId"></param>
        /// <returns></returns>
        public static IList<CfgCarrFreqDefine> GetCarrFreqsByCity(int cityId, int? carrId)
        {
            return GetCarrFreqsByCity(cityId, carrId, null);
        }

        /// <summary>
        /// Returns every distinct frequency of the city's first vendor, whatever the carrier or
        /// system type.
        /// </summary>
        public static IList<CfgCarrFreqDefine> GetCarrFreqsByCity(int cityId)
        {
            return GetCarrFreqsByCity(cityId, null, null);
        }

        /// <summary>
        /// Here sysType is required and comes before carrId; the call reorders the arguments to
        /// match the main city overload.
        /// </summary>
        public static IList<CfgCarrFreqDefine> GetCarrFreqsByCity(int cityId, int sysType, int? carrId)
        {
            return GetCarrFreqsByCity(cityId, carrId, sysType);
        }
		/// <summary>
		/// 按OMC取载频表中的频率列表，用逗号分割
		/// </summary>
		/// <param name="omcId"></param>
		/// <returns></returns>
        [Obsolete("GetCarrFreqs(int? vendorId,int? versionId,int? carrId)")]
		public static string GetCarrFreqs(string omcId)
		{
			// Each frequency is appended with a trailing comma, and the last comma is removed, so
			// 201 and 283 give "201,283". When the OMC lookup returns null or no rows, the result
			// is an empty string.
			StringBuilder buf = new StringBuilder();
			IList<CfgCarrFreqDefine> lst = GetCarrFreqs(omcId, null);
			if (lst != null  &&  lst.Count > 0)
			{
                foreach (CfgCarrFreqDefine carrFreq in lst) {
                    buf.Append(carrFreq.CarrFreq + ",");
				}
				buf.Remove(buf.Length - 1, 1);
			}
			return buf.ToString();
		}
		/// <summary>
		/// 按Omc、bsc、城市取载频表中的频率列表，用逗号分割
		/// </summary>
		/// <param name="omcId"></param>
		/// <param name="bscId"></param>
		/// <param name="cityId"></param>
		/// <returns></returns>
		[Obsolete("GetCarrFreqs(int? vendorId,int? versionId,int? carrId)")]
		public static string GetCarrFreqs(string omcId,string bscId,int? cityId)
		{
			// Goes through the four-argument overload, which ignores bscId and cityId, so this
			// gives the same string as GetCarrFreqs(omcId).
			StringBuilder buf = new StringBuilder();
			IList<CfgCarrFreqDefine> lst = GetCarrFreqs(omcId, bscId, cityId, null);
			if (lst != null  &&  lst.Count > 0)
			{
				foreach(CfgCarrFreqDefine carrFreq in lst) {
					buf.Append(carrFreq.CarrFreq + ",");
				}
				buf.Remove(buf.Length - 1, 1);
			}
			return buf.ToString();
		}
        /// <summary>
		/// 按BTS oid 查询载频列表
		/// </summary>
		/// <param name="btsOid"></param>
        public static string GetCarrFreqsbyBts(string btsOid) {
			 // An unknown BTS gives an empty string. Otherwise the result lists every frequency of
			 // the BTS's vendor, across versions, carriers and system types.
			 CBts bts= CBts.GetById(btsOid);
			 if (bts== null) return "";
            return GetCarrFreqLists(bts.VendorId, null, null);
        }
		/// <summary>
		/// 按小区OID返回
		/// </summary>
		public static string GetCarrFreqsByCell(string cellOid)
        {
			// Same as the BTS variant but keyed by cell; an unknown cell gives an empty string.
			CSector cell = CSector.GetById(cellOid);
            if (cell == null)
            {
                return "";
            }
            return GetCarrFreqLists(cell.VendorId, null, null);
        }
        #endregion 过时属性或方法

        /// <summary>
        /// Prints only the frequency, so a list of these entities displays as its frequency
        /// numbers.
        /// </summary>
        public override string ToString()
        {
            return carrFreq.ToString();
        }
        
		/// <summary>
		/// Same as GetCarrFreqsByCity(cityId): the first city vendor's distinct frequencies, or
		/// null when the city has no vendors.
		/// </summary>
		public static IList<CfgCarrFreqDefine> Find(int cityId)
		{
			return GetCarrFreqsByCity(cityId);
		}
		
		public static IList<CfgCarrFreqDefine> Find(string[] omcOid)
		{
			return null;
		}

        #region 映射数据库属性
        /// <summary>
		/// 版本ID
		/// </summary>
		[FieldMap("version_id")]
        public int VersionId {
			get { return versionId; }
			set { versionId = value; }
		}
        /// <summary>
        /// 厂家ID
        /// </summary>
        [FieldMap("vendor_id")]
        public int VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }
        /// <summary>
		/// 载频所用频点
		/// </summary>
		[FieldMap("carr_freq")]
		public int CarrFreq {
			get { return carrFreq; }
			set { carrFreq = value; }
		}
		/// <summary>
		/// 载频ID
		/// </summary>
		[FieldMap("carr_id")]
		public int CarrId {
			get { return carrId; }
			set { carrId = value; }
		}
        /// <summary>
        /// 系统类型（0：GSM，1：WCDMA,2、CDMA）
        /// </summary>
        [FieldMap("sys_type")]
        public int SysType
        {
            get { return sysType; }
            set { sysType = value; }
        }
        #endregion
    }

    #region 盲点样本页面需添加类
    /// <summary>
    /// Plain holder for one blind-spot sample. It records when the sample was added, its city,
    /// area, town, address and coordinates, its environment and indoor/outdoor labels, string flags
    /// for 1x, DO and planned status, and the sectors linked to it. It has no behaviour and no
    /// table mapping.
    /// </summary>
    public class BlindPoint
    {
        DateTime addDate;

        public DateTime AddDate
        {
            get { return addDate; }
            set { addDate = value; }
        }
        int pointSn;

        public int PointSn
        {
            get { return pointSn; }
            set { pointSn = value; }
        }
        int cityId;

        public int CityId
        {
            get { return cityId; }
            set { cityId = value; }
        }
        string cityName;

        public string CityName
        {
            get { return cityName; }
            set { cityName = value; }
        }
        string areaName;

        public string AreaName
        {
            get { return areaName; }
            set { areaName = value; }
        }
        string townName;

        public string TownName
        {
            get { return townName; }
            set { townName = value; }
        }
        string detailAdress;

        public string DetailAdress
        {
            get { return detailAdress; }
            set { detailAdress = value; }
        }
        double longitude;

        public double Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }
        double latitude;

        public double Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }
        string envType;

        public string EnvType
        {
            get { return envType; }
            set { envType = value; }
        }
        string inOrOutDoor;

        public string InOrOutDoor
        {
            get { return inOrOutDoor; }
            set { inOrOutDoor = value; }
        }
        string is1xBlind;

        public string Is1xBlind
        {
            get { return is1xBlind; }
            set { is1xBlind = value; }
        }
        string isDoblind;

        public string IsDoblind
        {
            get { return isDoblind; }
            set { isDoblind = value; }
        }
        string isPlaned;

        public string IsPlaned
        {
            get { return isPlaned; }
            set { isPlaned = value; }
        }
        /// <summary>
        /// The linked sectors, held as an array that stays null until it is set.
        /// </summary>
        BlindSector[] blindSectors;
        

        public BlindSector[] BlindSectors
        {
            get { return blindSectors; }
            set { blindSectors = value; }
        }
    }

    #endregion
}
