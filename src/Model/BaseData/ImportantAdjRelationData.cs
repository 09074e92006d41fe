/*
 * Maps one row of MOD_PARA_IMP_ADJ, which relates a record keyed by Oid to a target keyed by
 * TgtOid. Most source columns have a Tgt_-prefixed twin holding the same kind of data for the
 * target side. Lookups run through one IEntityBuilder taken from the service locator when the type
 * is first used. GetOneRelationData filters on city, oid and tgt_oid, and IsAlreadyExists is built
 * on it. The same three values, concatenated, form the Key that ToString also returns.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// 重要邻区
    /// </summary>
    [TableMap("MOD_PARA_IMP_ADJ", CacheScope = CacheScope.Disabled)]
    public class ImportantAdjRelationData : IEntityWithKey
    {
        /// <summary>
        /// Shared by every static query in this class and resolved once during type initialization,
        /// so the service locator must already be able to supply an IEntityBuilder when this type
        /// is first touched.
        /// </summary>
        private static readonly IEntityBuilder Builder = Framework.ServiceLocator.GetInstance<IEntityBuilder>();

        #region 属性
	    
		private string _oid;
        [FieldMap("oid")]
        public string Oid
		{
			get{ return _oid; }
			set{ _oid = value; }
		}
		
		private string _lc_name;
        [FieldMap("Lc_Name")]
        public string LcName
		{
			get{ return _lc_name; }
			set{ _lc_name = value; }
		}
		
		private DateTime _time_stamp;
        [FieldMap("Time_Stamp")]
        public DateTime TimeStamp
		{
			get{ return _time_stamp; }
			set{ _time_stamp = value; }
		}
		
		private int _province_id;
        [FieldMap("Province_Id")]
        public int ProvinceId
		{
			get{ return _province_id; }
			set{ _province_id = value; }
		}
        /// <summary>
        /// CityId is one of the three values in Key and the first filter in GetOneRelationData, so
        /// changing it on a loaded object changes that object's identity.
        /// </summary>
        private int _city_id;
        [FieldMap("City_Id")]
        public int CityId
        {
            get { return _city_id; }
            set { _city_id = value; }
        }
        private int _district_id;
        [FieldMap("District_Id")]
        public int DistrictId
        {
            get { return _district_id; }
            set { _district_id = value; }
        }

		private string _related_msc;
        [FieldMap("Related_Msc")]
        public string RelatedMsc
		{
			get{ return _related_msc; }
			set{ _related_msc = value; }
		}
		
		private int _vendor_id;
        [FieldMap("Vendor_Id")]
        public int VendorId
		{
			get{ return _vendor_id; }
			set{ _vendor_id = value; }
		}
		
		private string _related_mgw;
        [FieldMap("Related_Mgw")]
        public string RelatedMgw
		{
			get{ return _related_mgw; }
			set{ _related_mgw = value; }
		}
		
		private string _related_bsc;
        [FieldMap("Related_Bsc")]
        public string RelatedBsc
		{
			get{ return _related_bsc; }
			set{ _related_bsc = value; }
		}
		
		private string _related_bts;
        [FieldMap("Related_Bts")]
        public string RelatedBts
		{
			get{ return _related_bts; }
			set{ _related_bts = value; }
		}
		
		private string _related_sector;
        [FieldMap("Related_Sector")]
        public string RelatedSector
		{
			get{ return _related_sector; }
			set{ _related_sector = value; }
		}
		
		private string _related_sector_lcname;
        [FieldMap("Related_Sector_LcName")]
        public string RelatedSectorLcName
		{
			get{ return _related_sector_lcname; }
			set{ _related_sector_lcname = value; }
		}
		
		/// <summary>
		/// Sector, carrier, frequency and PN values on both sides are nullable ints, so an absent
		/// value stays null instead of reading as 0 like the plain int ids.
		/// </summary>
		private Nullable<Int32> _sector_id;
        [FieldMap("Sector_Id")]
        public Nullable<int> SectorId
		{
			get{ return _sector_id; }
			set{ _sector_id = value; }
		}
		
		private Nullable<Int32> _carr_id;
        [FieldMap("Carr_Id")]
        public Nullable<int> CarrId
		{
			get{ return _carr_id; }
			set{ _carr_id = value; }
		}
		
		private Nullable<Int32> _carr_freq;
        [FieldMap("Carr_Freq")]
        public Nullable<int> CarrFreq
		{
			get{ return _carr_freq; }
			set{ _carr_freq = value; }
		}
		
		private Nullable<Int32> _pn;
        [FieldMap("PN")]
        public Nullable<int> Pn
		{
			get{ return _pn; }
			set{ _pn = value; }
		}
		
		/// <summary>
		/// TgtOid is the last part of Key and the value GetOneRelationData matches against tgt_oid,
		/// alongside Oid and CityId.
		/// </summary>
		private string _tgt_oid;
        [FieldMap("Tgt_Oid")]
        public string TgtOid
		{
			get{ return _tgt_oid; }
			set{ _tgt_oid = value; }
		}
		
		private string _tgt_lcname;
        [FieldMap("Tgt_LcName")]
        public string TgtLcName
		{
			get{ return _tgt_lcname; }
			set{ _tgt_lcname = value; }
		}
		
		private int _tgt_district_id;
        [FieldMap("Tgt_District_Id")]
        public int TgtDistrictId
		{
			get{ return _tgt_district_id; }
			set{ _tgt_district_id = value; }
		}
		
		private string _tgt_related_msc;
        [FieldMap("Tgt_Related_Msc")]
        public string TgtRelatedMsc
		{
			get{ return _tgt_related_msc; }
			set{ _tgt_related_msc = value; }
		}
		
		private string _tgt_related_mgw;
        [FieldMap("Tgt_Related_Mgw")]
        public string TgtRelatedMgw
		{
			get{ return _tgt_related_mgw; }
			set{ _tgt_related_mgw = value; }
		}
		
		private string _tgt_related_bsc;
        [FieldMap("Tgt_Related_Bsc")]
        public string TgtRelatedBsc
		{
			get{ return _tgt_related_bsc; }
			set{ _tgt_related_bsc = value; }
		}
		
		private string _tgt_related_bts;
        [FieldMap("Tgt_Related_Bts")]
        public string TgtRelatedBts
		{
			get{ return _tgt_related_bts; }
			set{ _tgt_related_bts = value; }
		}
		
		private string _tgt_related_sector;
        [FieldMap("Tgt_Related_Sector")]
        public string TgtRelatedSector
		{
			get{ return _tgt_related_sector; }
			set{ _tgt_related_sector = value; }
		}
		
		private string _tgt_related_sector_lcname;
        [FieldMap("Tgt_Related_Sector_LcName")]
        public string TgtRelatedSectorLcName
		{
			get{ return _tgt_related_sector_lcname; }
			set{ _tgt_related_sector_lcname = value; }
		}
		
		private Nullable<Int32> _tgt_sector_id;
        [FieldMap("Tgt_Sector_Id")]
        public Nullable<int> TgtSectorId
		{
			get{ return _tgt_sector_id; }
			set{ _tgt_sector_id = value; }
		}
		
		private Nullable<Int32> _tgt_carr_id;
        [FieldMap("Tgt_Carr_Id")]
        public Nullable<int> TgtCarrId
		{
			get{ return _tgt_carr_id; }
			set{ _tgt_carr_id = value; }
		}
		
		private Nullable<Int32> _tgt_carr_freq;
        [FieldMap("Tgt_Carr_Freq")]
        public Nullable<int> TgtCarrFreq
		{
			get{ return _tgt_carr_freq; }
			set{ _tgt_carr_freq = value; }
		}
		
		private Nullable<Int32> _tgt_pn;
        [FieldMap("Tgt_Pn")]
        public Nullable<int> TgtPn
		{
			get{ return _tgt_pn; }
			set{ _tgt_pn = value; }
		}
		
		private int _tgt_city_id;
        [FieldMap("Tgt_City_Id")]
        public int TgtCityId
		{
			get{ return _tgt_city_id; }
			set{ _tgt_city_id = value; }
		}
		
		private int _border_type;
        [FieldMap("Border_Type")]
        public int BorderType
		{
			get{ return _border_type; }
			set{ _border_type = value; }
		}
		
		private int _tgt_vendor_id;
        [FieldMap("Tgt_Vendor_Id")]
        public int TgtVendorId
		{
			get{ return _tgt_vendor_id; }
			set{ _tgt_vendor_id = value; }
		}
		
		private int _is_extnbr;
        /// <summary>
        /// The attribute marks this column as selected and not part of a key, and names IntToBool
        /// as its conversion, matching the int-to-bool mapping the property does itself.
        /// </summary>
        [FieldMap("Is_Extnbr", IncludeInSelect=true, IsKey=false, ConvertMethod=ConvertMethods.IntToBool)]
        public bool IsExtnbr
		{
			// The value is stored as an int and reads true only when it is exactly 1, so any other
			// number that reaches the field reads false; the setter writes back only 1 or 0.
			get{ return _is_extnbr==1; }
			set{ _is_extnbr = value == true ? 1 : 0; }
		}
		
		private string _level_id;
        [FieldMap("Level_Id")]
        public string LevelId
		{
			get{ return _level_id; }
			set{ _level_id = value; }
		}
		
		private string _user_id;
        [FieldMap("User_Id")]
        public string UserId
		{
			get{ return _user_id; }
			set{ _user_id = value; }
		}
		
		private int _service_type;
        [FieldMap("Service_Type")]
        public int ServiceType
		{
			get{ return _service_type; }
			set{ _service_type = value; }
		}
		
		private string _remark;
        [FieldMap("Remark")]
        public string Remark
		{
			get{ return _remark; }
			set{ _remark = value; }
		}

        #endregion

        /// <summary>
        /// 获取一条记录
        /// </summary>
        public static ImportantAdjRelationData GetOneRelationData(int cityId, string oid, string tgtOid)
        {
            // Builds an AND of three equality tests on city_id, oid and tgt_oid; for cityId 5, oid
            // "A" and tgtOid "B", only rows with all three values match.
            QueryCondition c = QueryCondition.Create<ImportantAdjRelationData>("city_id", cityId);
            c.AddAndElement("oid", oid);
            c.AddAndElement("tgt_oid", tgtOid);

            IList<ImportantAdjRelationData> list = Builder.GetList<ImportantAdjRelationData>(c);
            // A null or empty result yields null; when several rows match, only the first one the
            // builder returned is kept.
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public static bool IsAlreadyExists(int cityId, string oid, string tgtOid)
        {
            // Runs the full fetch of GetOneRelationData and only checks whether a row came back,
            // so it costs as much as loading the entity.
            return GetOneRelationData(cityId, oid, tgtOid) != null;
        }



        private static string CreateKey(int cityId, string oid, string tgtOid)
        {
            // Joins the three parts with no separator, e.g. cityId 12, oid "A1" and tgtOid "B7"
            // give "12A1B7"; a null string part formats as empty text.
            return string.Format("{0}{1}{2}", cityId, oid, tgtOid);
        }

        #region IEntityWithKey 成员

        public string Key
        {
            // Recomputed on every read from the current CityId, Oid and TgtOid, so the key follows
            // any later change to those properties rather than keeping the values from load time.
            get { return CreateKey(CityId, Oid, TgtOid); }
        }

        #endregion

        public override string ToString()
        {
            // Returns the same composite text as Key.
            return Key;
        }
    }
}
