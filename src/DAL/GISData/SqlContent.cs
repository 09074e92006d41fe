/*
 * Holds the SQL text used to load network-element data: base stations, WLAN hotspots, shared
 * rooms, sectors, multi-antenna and RRU records, virtual-network sites, repeaters, indoor sites,
 * GIS theme settings and CDL coverage ranges. Most queries come in pairs, one reading an ne_ table
 * and one reading the matching necur_ table, and many also have a New variant with a different
 * column list. Strings containing {0}, {1} or {2} are composite-format templates that must go
 * through string.Format before use; the others run as written. Every member is a constant, so no
 * state changes at run time.
 */
namespace RNOP.UIDS.CDMA.DAL.GISData
{
    class SqlContent
    {
        #region 表名

        /// <summary>
        /// These are the names of the base tables. The query strings below write the table names
        /// out inline instead of using these constants, so renaming a table means changing it in
        /// both places.
        /// </summary>
        private const string btsDtName = "ne_bts_c";
        private const string btsCurDtName = "necur_bts_c";

        private const string sectorDtName = "ne_sector_c";
        private const string sectorCurDtName = "necur_sector_c";

        private const string repeaterDtName = "ne_repeater_c";
        private const string repeaterCurDtName = "necur_repeater_c";

        private const string indoorDtName = "ne_indoor_c";
        private const string indoorCurDtName = "necur_indoor_c";

        private const string wlanDtName = "ne_hp_wlan";
        private const string wlanCurDtName = "necur_hp_wlan";

        #endregion

        #region 基本数据查询SQL

        /// <summary>
        /// Each base-station query keeps only rows with serial_no=0 and adds two constant columns:
        /// adminScope is always '0' and relatedCityName is always empty. Readers of the result
        /// therefore find these columns even though no source field backs them.
        /// </summary>
        public const string sqlBTS = "select city_id as cityID,oid,lc_name as lcName,site_type as siteType, '0' adminScope,'' relatedCityName,longitude,latitude  from ne_bts_c where serial_no=0 ";
        /// <summary>
        /// The New variants also read is_indoor and append one more constant '0' column. That
        /// column is aliased ContainOutdoorNotRruSectorBbu here and isIndoorSectorBbu in
        /// sqlBTSCurNew.
        /// </summary>
        public const string sqlBTSNew = "select city_id as cityID,oid,lc_name as lcName,site_type as siteType,is_indoor as isIndoor ,'0' adminScope,'' relatedCityName,longitude,latitude ,'0' ContainOutdoorNotRruSectorBbu from  ne_bts_c  where serial_no=0 ";
        public const string sqlBTSCur = "select city_id as cityID,oid,lc_name as lcName,site_type as siteType, '0' adminScope,'' relatedCityName,longitude,latitude  from necur_bts_c  where serial_no=0 ";
        public const string sqlBTSCurNew = "select city_id as cityID,oid,lc_name as lcName,site_type as siteType,is_indoor as isIndoor ,'0' adminScope,'' relatedCityName,longitude,latitude ,'0' isIndoorSectorBbu   from  necur_bts_c   where serial_no=0 ";

        /// <summary>
        /// Rows with a null or zero hp_lon or hp_lat are excluded, so every returned hotspot has
        /// nonzero coordinates.
        /// </summary>
        public const string sqlWlan = "select city_id,oid,lc_name,scene_type,hp_address,hp_lon,hp_lat from ne_hp_wlan  where serial_no=0 and  hp_lon is not null and  hp_lon<>0 and hp_lat is not null and hp_lat<>0";
        public const string sqlWlanCur = "select city_id,oid,lc_name,scene_type,hp_address,hp_lon,hp_lat from necur_hp_wlan  where serial_no=0 and  hp_lon is not null and  hp_lon<>0 and hp_lat is not null and hp_lat<>0 ";

        /// <summary>
        /// A shared-room row is returned only when both site1_oid and site2_oid are set; site3_oid
        /// may still be null.
        /// </summary>
        public const string sqlShareRoom = "select site1_oid,site2_oid,site3_oid from ne_shareroom where serial_no=0 and site1_oid is not null and site2_oid is not null ";

        //iue室分拉远bts
        public const string sqlIsIndoorSectorBbu = "select distinct a.oid\r\n                              from ne_bts_c a, ne_sector_c b\r\n                             where a.site_type = 3 \r\n                               and a.is_indoor = 0 and  b.is_indoor= 0 and  b.is_rru_sec = 0\r\n                               and a.time_stamp = {0}\r\n                               and b.time_stamp ={0}\r\n                               and b.related_bts = a.oid \r\n                               and a.city_id in ({1}) and b.city_id in ({1})";
        /// <summary>
        /// This query and the one before it are identical templates. {0} fills both time_stamp
        /// tests, and {1} fills both city_id in (...) lists, so {1} must already be a
        /// comma-separated list. The query selects each BTS of site_type 3 that is not indoor and
        /// has at least one related sector that is neither indoor nor an RRU sector. The distinct
        /// keyword removes repeats when several sectors match.
        /// </summary>
        public const string sqlIsIndoorSectorBbuNew = "select distinct a.oid\r\n                              from ne_bts_c a, ne_sector_c b\r\n                             where a.site_type = 3 \r\n                               and a.is_indoor = 0 and  b.is_indoor= 0 and  b.is_rru_sec = 0\r\n                               and a.time_stamp = {0}\r\n                               and b.time_stamp ={0}\r\n                               and b.related_bts = a.oid \r\n                               and a.city_id in ({1}) and b.city_id in ({1})";
        /// <summary>
        /// The Cur variants read the necur_ tables and have no time_stamp test. Only {0} remains,
        /// and it carries the city list.
        /// </summary>
        public const string sqlIsIndoorSectorBbuCur = "select distinct a.oid\r\n                              from necur_bts_c a, necur_sector_c b\r\n                             where a.site_type = 3 \r\n                               and a.is_indoor = 0 and  b.is_indoor= 0 and  b.is_rru_sec = 0                     \r\n                               and b.related_bts = a.oid \r\n                                and a.city_id in ({0}) and b.city_id in ({0})";
        public const string sqlIsIndoorSectorBbuCurNew = "select distinct a.oid\r\n                              from necur_bts_c a, necur_sector_c b\r\n                             where a.site_type = 3 \r\n                               and a.is_indoor = 0 and  b.is_indoor= 0 and  b.is_rru_sec = 0                     \r\n                               and b.related_bts = a.oid \r\n                                and a.city_id in ({0}) and b.city_id in ({0})";
        #endregion

        #region 小区数据查询SQL
        /// <summary>
        /// Cell queries set HOR_BANDWIDTH to the constant -1 and adminScope to '0'. This older form
        /// reads sector_no and renames extended_cov_type to cov_type.
        /// </summary>
        public const string sqlCell = "select city_id,oid,lc_name,sector_no,pn,sector_type,extended_cov_type as cov_type,related_bts,'0' adminScope,related_repeater,ant_azimuth,-1 HOR_BANDWIDTH from ne_sector_c where serial_no=0";
        /// <summary>
        /// The New form reads omc_sectorid instead of sector_no and adds coordinates plus the
        /// indoor, power-split, RRU and multi-RRU flags. It returns related_repeater as an empty
        /// string.
        /// </summary>
        public const string sqlCellNew = "select city_id,oid,lc_name,omc_sectorid,pn,sector_type,longitude,latitude,is_indoor,is_div_power_sec,is_rru_sec,is_mulrru_onepn_sec,related_bts,'0' adminScope,'' related_repeater,ant_azimuth,-1 HOR_BANDWIDTH from ne_sector_c  where serial_no=0";
        public const string sqlCellCur = "select city_id,oid,lc_name,sector_no,pn,sector_type,extended_cov_type as cov_type,related_bts,'0' adminScope,related_repeater,ant_azimuth,-1 HOR_BANDWIDTH from necur_sector_c where serial_no=0";
        public const string sqlCellCurNew = " select city_id,oid,lc_name,omc_sectorid,pn,sector_type,longitude,latitude,is_indoor,is_div_power_sec,is_rru_sec,is_mulrru_onepn_sec,related_bts,'0' adminScope,'' related_repeater,ant_azimuth,-1 HOR_BANDWIDTH from necur_sector_c  where serial_no=0";

        /// <summary>
        /// 多天线
        /// </summary>
        public const string sqlMulant = "select oid,ant_id,city_id,related_bts,related_sector,lc_name,is_mulrru_onepn_sec,\r\n                        is_div_power_sec,longitude,latitude,ant_azimuth,ant_hor_bandwidth from ne_mulant_c where 1=1";


        /// <summary>
        /// As in sqlMulant, where 1=1 matches every row and keeps the statement valid when further
        /// and-conditions are appended.
        /// </summary>
        public const string sqlMulantCur = "select oid,ant_id,city_id,related_bts,related_sector,lc_name,is_mulrru_onepn_sec,\r\n                        is_div_power_sec,longitude,latitude,ant_azimuth,ant_hor_bandwidth from necur_mulant_c where 1=1";

        /// <summary>
        /// 拉远
        /// </summary>
        public const string sqlRru = "select city_id,oid,lc_name,pn,ant_faceid,related_sector,related_bts,related_bts,ant_azimuth,ant_direct_type,longitude,latitude,HOR_BANDWIDTH,IS_INDOOR from ne_rru_c where serial_no=0";

        /// <summary>
        /// 拉远
        /// </summary>
        public const string sqlRruCur = "select city_id,oid,lc_name,pn,ant_faceid,related_sector,related_bts,related_bts,ant_azimuth,ant_direct_type,longitude,latitude,HOR_BANDWIDTH,IS_INDOOR from necur_rru_c where 1=1";

        #endregion

        #region 虚拟网数据查询SQL

        /// <summary>
        /// The virtual-network templates take the time stamp as {0}. The Cur forms read necur_
        /// tables without any condition and return every row.
        /// </summary>
        public const string sqlVBts = "select oid,lc_name,sector_num,longitude,latitude,city_id from ne_vergerbts_c where time_stamp={0}";

        public const string sqlVBtsCur = "select oid,lc_name,sector_num,longitude,latitude,city_id from necur_vergerbts_c";

        /// <summary>
        /// Virtual cells carry lac and cid next to oid, and related_bts next to the sector fields.
        /// </summary>
        public const string sqlVCell = "select oid,lac,cid,lc_name,ant_azimuth,sector_no,related_bts,pn,city_id from ne_vergersector_c where time_stamp={0}";

        public const string sqlVCellCur = "select oid,lac,cid,lc_name,ant_azimuth,sector_no,related_bts,pn,city_id from necur_vergersector_c ";

        #endregion

        #region 直放站数据查询SQL

        /// <summary>
        /// Repeater and indoor queries alias their columns to camelCase names such as cityID,
        /// lcName and relatedBts, so code reading the results must use those names.
        /// </summary>
        public const string sqlRepeater = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,related_cid relatedCid,pn,longitude,latitude, project_state projectState  from ne_repeater_c where serial_no=0 ";
        /// <summary>
        /// The New repeater forms omit related_cid and project_state.
        /// </summary>
        public const string sqlRepeaterNew = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,pn,longitude,latitude  from ne_repeater_c where serial_no=0 ";
        public const string sqlRepeaterCur = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,related_cid relatedCid,pn,longitude,latitude, project_state projectState  from necur_repeater_c where serial_no=0 ";
        public const string sqlRepeaterCurNew = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,pn,longitude,latitude  from  necur_repeater_c  where serial_no=0 ";

        #endregion

        #region 室分小区数据查询SQL

        /// <summary>
        /// Indoor queries follow the repeater layout; the New forms omit cover_model and
        /// related_cid.
        /// </summary>
        public const string sqlIndoor = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,related_cid relatedCid,pn,longitude,latitude from ne_indoor_c where serial_no=0 ";
        public const string sqlIndoorNew = "select city_id cityID,oid,lc_name lcName,related_bts relatedBts,related_sector relatedSector,pn,longitude,latitude from ne_indoor_c where serial_no=0 ";
        public const string sqlIndoorCur = "select city_id cityID,oid,lc_name lcName,cover_model coverModel,related_bts relatedBts,related_sector relatedSector,related_cid relatedCid,pn,longitude,latitude from necur_indoor_c where serial_no=0 ";
        public const string sqlIndoorCurNew = "select city_id cityID,oid,lc_name lcName,related_bts relatedBts,related_sector relatedSector,pn,longitude,latitude from necur_indoor_c  where serial_no=0 ";

        #endregion

        #region CDMA通用系统
        /// <summary>
        /// Returns only valid theme parameters, ordered by order_id.
        /// </summary>
        public const string sqlGisThemePara = "select theme_para_id themeParaID,theme_para_name themeParaName from mod_commongis_themepara  where is_valid=1 order by order_id";
        /// <summary>
        /// Both range queries read the whole of mod_commongis_kpi_temprange. This one returns each
        /// range's color_value, and the next returns counter_id and counter_name instead.
        /// </summary>
        public const string sqlSKpiRange = "select template_id templateID,range_id rangeID,color_value colorValue,min_value minValue,max_value maxValue from mod_commongis_kpi_temprange ";
        public const string sqlMKpiRange = "select template_id templateID,range_id rangeID,counter_id counterID,counter_name counterName,min_value minValue,max_value maxValue from mod_commongis_kpi_temprange ";
        #endregion

        #region Cdl仿真
        /// <summary>
        /// {0} is the vendor id and {1} is the version id. Rows with vendor_id=0 and version_id=6
        /// are returned alongside the requested pair, and only valid rows are kept.
        /// </summary>
        public const string sqlGetCdlList = "select * from mod_net_covering where is_valid=1 and ((vendor_id=0 and version_id=6) or (vendor_id={0} and version_id={1} )) and is_valid = 1 order by order_id";
        /// <summary>
        /// This applies the same vendor and version rule and narrows the result with {2}, written
        /// inside single quotes, to one cdl_field_name. It returns that field's minimum and maximum
        /// scope.
        /// </summary>
        public const string sqlGetOneCdlRange = "select cdl_min_scope,cdl_max_scope from mod_net_covering where is_valid=1 and ((vendor_id=0 and version_id=6) or (vendor_id={0} and version_id={1} )) and cdl_field_name = '{2}'";
        #endregion
    }
}
