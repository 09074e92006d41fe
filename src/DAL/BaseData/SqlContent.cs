/*
 * Holds fixed SQL SELECT texts as public static strings. Each reads the rows of one
 * network-element or parameter table. Several queries take their table names from TableNameDic,
 * built into the text when the class is first used. The element queries restrict rows to
 * serial_no=0, while the carrier query uses an always-true condition and the parameter query has
 * no WHERE clause.
 */
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    public class SqlContent
    {
        /// <summary>
        /// Has no state to set up; every query is reached through the static fields.
        /// </summary>
        public SqlContent()
        {
        }

        /// <summary>
        /// The table name is written into the text here. Tab characters sit between many column
        /// names and act as ordinary whitespace in the column list.
        /// </summary>
        public static string BTSConfigQuery = "select oid,ext_oid,\ttime_stamp,\tinsert_time,\tserial_no,\tprovince_id,\tcity_id,\tdistrict_id,\trelated_omc,\trelated_msc,\trelated_mgw,\trelated_bsc,\tvendor_id,\tversion_id,\tsite_code,\tlc_name,\tpy_name,\talias_name,site_level,\tlac,\treg_zone,nid,\tsid,sector_num,site_type,\tsys_type,project_state,\twork_state,\twork_state_time,\tbirth_date,\tdeviser,\t\tmaintain_vendor,\tmaintain_person,\tmaintain_tel,\tmarket_area,\tcov_area_desc,\tshare_room_info,repeater_num,\tlongitude,\tlatitude,\tverge_type,\tpole_type,\ttank_type,\tr_capacity_d,env_id,\tbuilding_type,\tsite_power,\ttrans_mode,\ttrans_equip,\tis_cascade,\tis_indoor,\tomc_siteid,\tomc_cellid,\tremark,\treserved1,\treserved2,\treserved3,\treserved4,\treserved5 from   necur_bts_c  where  serial_no=0 ";

        /// <summary>
        /// Built from TableNameDic.neCell.TableName, so changing that name changes this query. The
        /// column list includes the position-independent keys (related_omc, related_bts,
        /// related_msc, related_bsc) that SectorData filters on.
        /// </summary>
        public static string SectorConfigQuery = "select oid,city_id,lc_name,pn,cid,related_omc,related_bts,time_stamp,city_id, district_id, geo_area_id, related_msc, related_bsc, vendor_id, version_id, cell_name, lac, sector_no, sector_type, ant_high, ant_azimuth,repeater_num, related_repeater, omc_bscid, omc_siteid  from   " + TableNameDic.neCell.TableName + " where serial_no=0";

        /// <summary>
        /// Uses CurrTableName rather than TableName and aliases oid as lc_name, so the result has a
        /// name column without reading one. "where 1=1" lets callers append further "and"
        /// conditions.
        /// </summary>
        public static string CarrCurConfigQuery = @"select oid,time_stamp,serial_no,insert_time,oid as lc_name,city_id,district_id,related_msc,related_bsc,related_bts,related_cell,related_cell,carr_id,carr_freq  from " + TableNameDic.neCarr.CurrTableName + " where 1=1";

        public static string BSCConfigQuery = "select  oid, ext_oid, time_stamp, insert_time, serial_no, city_id, related_msc, related_omc, vendor_id, version_id, equip_name, lc_name, r_capacity, r_capacity_d, bts_capacity, sector_capacity, design_bhca, bts_num, sector_num, carr_1_bts_num, carr_2_bts_num, carr_3_bts_num, carr_4_bts_num, carr_5_bts_num, carr_6_bts_num, carr_7_bts_num, bts_num_indoor, bts_num_micro, bts_num_verge, repeater_num, carr_num, carr_num_used, carr_1x_num, carr_1x_num_used, carr_do_num, carr_do_num_used, assi_abis_e1num, assi_abis_signallink_num, abis_signallink_rate, assi_a_e1num, assi_a_signallink_num, postion, room, longitude, latitude, remark from   " + TableNameDic.neBsc.TableName + " where serial_no=0 ";

        /// <summary>
        /// The alias T is declared but not used in the condition.
        /// </summary>
        public static string MSCConfigQuery = "select oid, ext_oid, time_stamp, insert_time, serial_no, city_list, vendor_id, version, equip_name, lc_name, postion, remark from  " + TableNameDic.neMsc.TableName + " T where  serial_no=0 ";

        public static string OMCConfigQuery = "SELECT oid, ext_oid, time_stamp, insert_time, serial_no, equip_name, lc_name, city_list, vendor_id, version, ip_address, remark FROM " + TableNameDic.neOmc.TableName + " T where  serial_no=0 ";

        /// <summary>
        /// Aliases lc_name as name, para_id as value and field_ind as id alongside the original
        /// columns, and pads several columns with constant text. No WHERE clause, so every
        /// definition row is returned.
        /// </summary>
        public static string paraAttDef = "select t.para_id, t.vendor_id,'' vendor_name, t.version_id,'' version_name,lc_name name,para_id value, t.vgroup_id, t.table_name, t.field_ind,'' fieldname,field_ind id, t.en_name, t.lc_name, t.equip_name, t.data_type, t.level_id, t.unit_id, t.health_min, t.health_max, t.advice_value, t.default_value, t.step_value, t.is_used, t.is_valid, t.promote_info, t.v_comment, t.s_comment, t.batch_id from plat_para_attrdef t";
    }
}
