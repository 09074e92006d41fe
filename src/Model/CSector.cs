/*
 * Holds a CDMA sector record mapped to the sector_c table and provides static lookups for it. Most
 * lookups go through one shared IEntityBuilder: each finder builds a QueryCondition from equality
 * terms and returns either the whole matching list or its first row. The two filter methods return
 * raw DataTables instead of entities, and the dated one asks a factory for a builder bound to the
 * given date. Properties tagged FieldMap carry column values; City, CellVendor and District load
 * their related objects through the same builder on first read and then keep them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.Model
{
    #region 小区类
    /// <summary>
    /// Key and name are not stored in fields of this class: Oid and LcName read and write ObjectKey
    /// and ObjectName inherited from Cell.
    /// </summary>
    [TableMapAttribute("sector_c", CacheScope.Full)]
    [PreloadableEntityAttribute("扇区")]
    public class CSector : RNOP.UIDS.Model.Share.Objects.Cell, IEntityWithKey
    {
        /// <summary>
        /// Resolved once, when the type is first initialized, so an IEntityBuilder must already be
        /// registered with the service locator before any CSector member is touched. All finders,
        /// and the lazy City, CellVendor and District getters, share this instance.
        /// </summary>
        private static readonly IEntityBuilder Builder = RNOP.Framework.ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// Looks up one sector by its key string, the same value that Oid returns.
        /// </summary>
        public static CSector GetById(string oid)
        {
            return Builder.GetOne<CSector>(oid);
        }

        /// <summary>
        /// Returns the sectors of any of the given cities by putting all ids into one OR group
        /// instead of issuing one query per city.
        /// </summary>
        public static IList<CSector> GetByCityId(uint[] cityIds)
        {
            // A null or empty array returns an empty list without querying, because the group
            // below needs cityIds[0] to start.
            if (cityIds == null || cityIds.Length == 0) return new List<CSector>();

            QueryCondition query = QueryCondition.Create<CSector>();
            // The first id opens the OR group and the loop adds the rest, so {5, 7, 9} gives
            // CityId=5 OR CityId=7 OR CityId=9.
            ConditionGroup group = query.AddOrExpression("CityId", cityIds[0]);
            for (int i = 1; i < cityIds.Length; i++)
            {
                group.Add("CityId", cityIds[i]);
            }
            var result = Builder.GetList<CSector>(query);
            return result;
        }

        /// <summary>
        /// Finds a sector of one BTS. With a sectorId the match is narrowed by OmcSectorid. With
        /// null, every sector of the BTS matches and only the first row the builder returns comes
        /// back.
        /// </summary>
        public static CSector GetByBtsOidAndSectorId(string btsOid, int? sectorId)
        {
            QueryCondition query = QueryCondition.Create<CSector>("RelatedBts", btsOid);
            if (sectorId != null) query.AddAndElement("OmcSectorid", sectorId.Value);
            IList<CSector> cells = Builder.GetList<CSector>(query);
            // Returns the first match or null, so extra matches are silently dropped and callers
            // must check for null.
            return cells.Count > 0 ? cells[0] : null;
        }

        /// <summary>
        /// Matches OMC cell id, owning BSC and OMC sector id together, all ANDed, and returns the
        /// first hit or null.
        /// </summary>
        public static CSector GetByCellIdAndSectorId(string bscOid, int cellId, int sectorId)
        {
            QueryCondition query = QueryCondition.Create<CSector>("OmcCellId", cellId);
            query.AddAndElement("RelatedBsc", bscOid);
            query.AddAndElement("OmcSectorid", sectorId);
            IList<CSector> cells = Builder.GetList<CSector>(query);
            return cells.Count > 0 ? cells[0] : null;
        }

        /// <summary>
        /// Returns every sector whose RelatedBts equals btsOid, or an empty list if there are none.
        /// </summary>
        public static IList<CSector> GetListByBtsOid( string btsOid)
        {
            QueryCondition query = QueryCondition.Create<CSector>( "RelatedBts", btsOid);
            IList<CSector> cells = Builder.GetList<CSector>(query);
            return cells;
        }

        /// <summary>
        /// Identifies a sector by BSC, OMC site id and OMC sector id together, and returns the
        /// first hit or null.
        /// </summary>
        public static CSector GetByBtsIdAndSectorId(string bscOid, int siteId, int sectorId)
        {
            QueryCondition query = QueryCondition.Create<CSector>("RelatedBsc", bscOid);
            query.AddAndElement("OmcSiteid", siteId);
            query.AddAndElement("OmcSectorid", sectorId);
            IList<CSector> cells = Builder.GetList<CSector>(query);
            return cells.Count > 0 ? cells[0] : null;
        }

        /// <summary>
        /// PN values can repeat inside a city, so this returns every match rather than one sector.
        /// </summary>
        public static IList<CSector> GetByPnCode(int pn,int cityId)
        {
            QueryCondition query = QueryCondition.Create<CSector>("Pn", pn);
            query.AddAndElement("CityId", cityId);
            return Builder.GetList<CSector>(query);
        }

        /// <summary>
        /// The filter text is parsed by CreateFromText for this entity, and the result is the
        /// builder's source DataTable rather than CSector objects.
        /// </summary>
        public static DataTable GetSourceDataTableByFilter(string filter)
        {
            QueryCondition query = QueryCondition.CreateFromText<CSector>(filter);
            DataTable dt = Builder.GetSourceDataTable<CSector>(query);
            return dt;
        }

        public static DataTable GetSourceDataTableByFilter(string filter, DateTime date)
        {
            QueryCondition query = QueryCondition.CreateFromText<CSector>(filter);
            // A new date-bound builder is fetched on each call; the static Builder is not used
            // here.
            IEntityBuilder builderWithDate = RNOP.Framework.ServiceLocator.GetInstance<IEntityBuilderWithDateFactory>().GetBuilderWithDate(date);
            DataTable dt = builderWithDate.GetSourceDataTable <CSector>(query);
            return dt;
        }


        /// <summary>
        /// Nullable, so a missing value reads as null rather than 0.
        /// </summary>
        [FieldMap("sys_type")]
        public int? SysType
        {
            get { return this.sysType; }
            set { this.sysType = value; }
        }

        [FieldMap("omc_siteid")]
        public string OmcSiteid
        {
            get { return this.omcSiteid; }
            set { this.omcSiteid = value; }
        }

        [FieldMap("oid")]
        public string Oid
        {
            // Never returns null: with no key it gives an empty string. This matters because
            // ToString relies on it.
            get { return ObjectKey == null ? "" : ObjectKey.ToString(); }
            set { ObjectKey = value; }
        }



        /// <summary>
        /// Also marked as the city sectioning field. Changing CityId after City has been read does
        /// not reload the cached City.
        /// </summary>
        [SectioningField(SectioningFields.City)]
        [FieldMap]
        public int CityId
        {
            get { return this.cityId; }
            set { this.cityId = value; }
        }

        [FieldMap]
        public int DistrictId
        {
            get { return this.districtId; }
            set { this.districtId = value; }
        }

        [FieldMap]
        public string RelatedOmc
        {
            get { return this.relatedOmc; }
            set { this.relatedOmc = value; }
        }

        [FieldMap]
        public string RelatedMsc
        {
            get { return this.relatedMsc; }
            set { this.relatedMsc = value; }
        }

        [FieldMap]
        public string RelatedMgw
        {
            get { return this.relatedMgw; }
            set { this.relatedMgw = value; }
        }

        [FieldMap]
        public string RelatedBsc
        {
            get { return this.relatedBsc; }
            set { this.relatedBsc = value; }
        }

        [FieldMap]
        public string RelatedBts
        {
            get { return this.relatedBts; }
            set { this.relatedBts = value; }
        }

        [FieldMap]
        public int VendorId
        {
            get { return this.vendorId; }
            set { this.vendorId = value; }
        }

        [FieldMap]
        public int VersionId
        {
            get { return this.versionId; }
            set { this.versionId = value; }
        }

        [FieldMap]
        public string LcName
        {
            // Stored in the inherited ObjectName, so setting LcName also changes the object's
            // name.
            get { return this.ObjectName; }
            set { this.ObjectName = value; }
        }

        [FieldMap]
        public string Lac
        {
            get { return this.lac; }
            set { this.lac = value; }
        }


        [FieldMap]
        public int Pn
        {
            get { return this.pn; }
            set { this.pn = value; }
        }
        

        [FieldMap]
        public string SectorType
        {
            get { return this.sectorType; }
            set { this.sectorType = value; }
        }

        [FieldMap]
        public double AntHigh
        {
            get { return this.antHigh; }
            set { this.antHigh = value; }
        }

        [FieldMap]
        public int AntAzimuth
        {
            get { return this.antAzimuth; }
            set { this.antAzimuth = value; }
        }

        [FieldMap]
        public int RepeaterNum
        {
            get { return this.repeaterNum; }
            set { this.repeaterNum = value; }
        }

        [FieldMap("ant_machangle")]
        public float AntMachangle
        {
            get { return this.antMachangle; }
            set { this.antMachangle = value; }
        }

        [FieldMap("ant_electangle")]
        public float AntElectangle
        {
            get { return this.antElectangle; }
            set { this.antElectangle = value; }
        }

        [FieldMap("longitude")]
        public double Lon
        {
            get { return this.lon; }
            set { this.lon = value; }
        }

        [FieldMap("latitude")]
        public double Lat
        {
            get { return this.lat; }
            set { this.lat = value; }
        }
         
        #region "不数据库字段"
        /// <summary>
        /// Has no FieldMap attribute, unlike the column properties, and is held only in the
        /// carrFreq field.
        /// </summary>
        public string CarrFreq
        {
            get { return this.carrFreq; }
            set { this.carrFreq = value; }
        }

        public Vendor CellVendor
        {
            get
            {
                 // Loads the vendor on first read by passing vendorId as a string key. If the
                 // lookup yields null, the next read tries again; once loaded, a later change to
                 // VendorId is not reflected until the setter replaces the object.
                 if(vendor == null)
                {
             		vendor = Builder.GetOne<Vendor>(vendorId.ToString());
				}
				return vendor;
            }
            set { vendor = value; }
        }

        public City City
        {
            get
            {

                // Same lazy pattern keyed by CityId. For example, with CityId 12 this calls
                // GetOne<City>("12") once and then reuses the result.
                if (city == null) city = Builder.GetOne<City>(CityId.ToString());
                return city;
            }
            set { city = value; }
        }

        /// <summary>
        /// Read-only, with no setter. The cached District stays tied to the districtId value seen
        /// on the first read.
        /// </summary>
        public District District
        {
            get
            {
                if (district == null)
                {
                    district = Builder.GetOne<District>(districtId.ToString());
                }
                return district;
            }
           
        }
        #endregion

        #region "扩展数据库字段"
        [FieldMap]
        public string GeoArea
        {
            get { return this.geoArea; }
            set { this.geoArea = value; }
        }

        [FieldMap]
        public string BtsLcName
        {
            get { return this.btsLcName; }
            set { this.btsLcName = value; }
        }

        [FieldMap("ci_1x")]
        public string Ci1X
        {
            get { return this.ci1X; }
            set { this.ci1X = value; }
        }

        [FieldMap]
        public string CiDo
        {
            get { return this.ciDo; }
            set { this.ciDo = value; }
        }



        [FieldMap]
        public int IsIndoor
        {
            get { return this.isIndoor; }
            set { this.isIndoor = value; }
        }

        [FieldMap]
        public int IsRruSec
        {
            get { return this.isRruSec; }
            set { this.isRruSec = value; }
        }

        [FieldMap]
        public int IsMulrruOnepnSec
        {
            get { return this.isMulrruOnepnSec; }
            set { this.isMulrruOnepnSec = value; }
        }
        [FieldMap]
        public int IsDivPowerSec
        {
            get { return this.isDivPowerSec; }
            set { this.isDivPowerSec = value; }
        }

        [FieldMap]
        public DateTime LastUpdateTime
        {
            get { return this.lastUpdateTime; }
            set { this.lastUpdateTime = value; }
        }

        [FieldMap]
        public string Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        [FieldMap]
        public string SiteroomFloor
        {
            get { return this.siteroomFloor; }
            set { this.siteroomFloor = value; }
        }

        [FieldMap]
        public string Siteroom
        {
            get { return this.siteroom; }
            set { this.siteroom = value; }
        }

        [FieldMap]
        public string BuildingType
        {
            get { return this.buildingType; }
            set { this.buildingType = value; }
        }
        [FieldMap]
        public string SceneDesc
        {
            get { return this.sceneDesc; }
            set { this.sceneDesc = value; }
        }

        [FieldMap]
        public int SceneType1
        {
            get { return this.sceneType1; }
            set { this.sceneType1 = value; }
        }

        [FieldMap]
        public int SceneType2
        {
            get { return this.sceneType2; }
            set { this.sceneType2 = value; }
        }

        [FieldMap]
        public int SceneType3
        {
            get { return this.sceneType3; }
            set { this.sceneType3 = value; }
        }
        [FieldMap]
        public string EnvDesc
        {
            get { return this.envDesc; }
            set { this.envDesc = value; }
        }

        [FieldMap]
        public int IndoorNum
        {
            get { return this.indoorNum; }
            set { this.indoorNum = value; }
        }
        [FieldMap]
        public string SiteDoModel
        {
            get { return this.siteDoModel; }
            set { this.siteDoModel = value; }
        }
        [FieldMap]
        public int ChannelDoNum
        {
            get { return this.channelDoNum; }
            set { this.channelDoNum = value; }
        }
        [FieldMap]
        public int ChannelPlateDoNum
        {
            get { return this.channelPlateDoNum; }
            set { this.channelPlateDoNum = value; }
        }

        [FieldMap]
        public string ChannelPlateDoType
        {
            get { return this.channelPlateDoType; }
            set { this.channelPlateDoType = value; }
        }
        [FieldMap]
        public int CarrDoNum
        {
            get { return this.carrDoNum; }
            set { this.carrDoNum = value; }
        }
        [FieldMap]
        public int IsDo
        {
            get { return this.isDo; }
            set { this.isDo = value; }
        }

        [FieldMap("site_1x_model")]
        public string Site1xModel
        {
            get { return this.site1xModel; }
            set { this.site1xModel = value; }
        }

        [FieldMap("channel_1x_num")]
        public int Channel1xNum
        {
            get { return this.channel1xNum; }
            set { this.channel1xNum = value; }
        }
        [FieldMap("channel_plate_1x_num")]
        public int ChannelPlate1xNum
        {
            get { return this.channelPlate1xNum; }
            set { this.channelPlate1xNum = value; }
        }

        [FieldMap("channel_plate_1x_type")]
        public string ChannelPlate1xType
        {
            get { return this.channelPlate1xType; }
            set { this.channelPlate1xType = value; }
        }
        public int Carr1xNum
        {
            get { return this.carr1xNum; }
            set { this.carr1xNum = value; }
        }
        [FieldMap]
        public int SectorNum
        {
            get { return this.sectorNum; }
            set { this.sectorNum = value; }
        }

        [FieldMap]
        public string BtsModel
        {
            get { return this.btsModel; }
            set { this.btsModel = value; }
        }

        [FieldMap]
        public string FeederShareMode
        {
            get { return this.feederShareMode; }
            set { this.feederShareMode = value; }
        }

        [FieldMap]
        public string AntDiversity
        {
            get { return this.antDiversity; }
            set { this.antDiversity = value; }
        }

        [FieldMap]
        public string AntDirectType
        {
            get { return this.antDirectType; }
            set { this.antDirectType = value; }
        }

        [FieldMap]
        public double AntTotalHigh
        {
            get { return this.antTotalHigh; }
            set { this.antTotalHigh = value; }
        }

        [FieldMap]
        public double HillFloorHigh
        {
            get { return this.hillFloorHigh; }
            set { this.hillFloorHigh = value; }
        }

        /// <summary>
        /// The finders above filter on this with an int value, next to RelatedBts, RelatedBsc,
        /// OmcSiteid or OmcCellId.
        /// </summary>
        [FieldMap]
        public int OmcSectorid
        {
            get { return this.omcSectorid; }
            set { this.omcSectorid = value; }
        }

        [FieldMap]
        public int SectorNo
        {
            get { return this.sectorNo; }
            set { this.sectorNo = value; }
        }

        /// <summary>
        /// OMC小区ID
        /// </summary>
        [FieldMap("OMC_CELLID")]
        public int OmcCellId
        {
            // Its column name is given explicitly as OMC_CELLID. GetByCellIdAndSectorId queries it
            // through the property name OmcCellId.
            get { return this.omcCellId; }
            set { this.omcCellId = value; }
        }



        #endregion

        #region "私有变量"

        private int cityId;

        private int districtId;

        private string relatedOmc;

        private string relatedMsc;

        private string relatedMgw;

        private string relatedBsc;

        private string relatedBts;

        private int vendorId;

        private int versionId;

        private string lac;

        private int pn;

        private string sectorType;

        private double antHigh;

        private int antAzimuth;

        private int repeaterNum;

        /// <summary>
        /// Backs the CarrFreq property, which has no column mapping here.
        /// </summary>
        private string carrFreq;
        private string omcSiteid;
        private int? sysType;

        private float antMachangle;
        private float antElectangle;
        private int omcSectorid;
        private int sectorNo;
        #endregion

        #region "扩展参数"
        private string geoArea;
        private string btsLcName;
        private string ci1X;
        private string ciDo;
        private int isIndoor ;
        private int isRruSec  ;
        private int isMulrruOnepnSec  ;
        private int isDivPowerSec ;
        private double hillFloorHigh  ;
        private double antTotalHigh  ;
        private string antDirectType  ;
        private string antDiversity  ;
        private string feederShareMode  ;
        private string btsModel  ;
        private int sectorNum  ;
        private int carr1xNum;
        private int omcCellId;
        private string channelPlate1xType  ;
        private int channelPlate1xNum  ;
        private int channel1xNum  ;
        private string site1xModel  ;
        private int isDo  ;
        private int carrDoNum  ;
        private string channelPlateDoType  ;
        private int channelPlateDoNum  ;
        private int channelDoNum  ;
        private string siteDoModel  ;
        private int indoorNum  ;
        private string envDesc  ;
        private int sceneType1;
        private int sceneType2  ;
        private int sceneType3  ;
        private string sceneDesc;
        private string buildingType  ;
        private string siteroom  ;
        private string siteroomFloor;
        private string address  ;
        private DateTime lastUpdateTime  ;
        private double lon;
        private double lat;
        /// <summary>
        /// These three stay null until the matching property is first read or assigned. They act
        /// only as caches for the lazy getters.
        /// </summary>
        private City city;
        private District district;
        private Vendor vendor;
        #endregion

        /// <summary>
        /// Returns Oid, so the text is the key string, or an empty string when no key is set.
        /// </summary>
        public override string ToString()
        {
            return this.Oid;
        }
    }
    #endregion
}
