/*
 * Holds SQL text used for parameter management as static strings. The {n} placeholders in them are
 * filled with string.Format by the callers. The values are placed into the text as they are, so
 * any quoting must already be part of the template.
 */
namespace RNOP.UIDS.CDMA.DAL.ParaMgr
{
    public class SqlContent
    {
        /// <summary>
        /// {0} is the vendor id and {1} the version id. Both are unquoted numbers, and the object
        /// level is fixed to L00607.
        /// </summary>
        public static string sqlGetCompAdjPara = "select a.para_name, a.field_name from mod_datachange_para a,mod_datachange_data b where b.data_type=3 and b.vendor_id={0} and b.version_id={1} and b.objlevel_id='L00607' and b.is_valid=1 and a.is_valid=1 and a.data_id=b.data_id ";

        /// <summary>
        /// {0} is the extra parameter column list, {1} the table name and {2} any trailing clause
        /// such as a WHERE. An empty {2} returns all rows.
        /// </summary>
        public static string SqlGetParaAdjC = "select oid,time_stamp,serial_no,insert_time,city_id,district_id,related_msc,related_bsc,related_bts,related_sector,sector_id,carr_id,carr_freq,pn,adj_no,ho_method,tgt_oid,tgt_district_id,tgt_related_msc,tgt_related_bsc,tgt_related_bts,tgt_related_sector,tgt_sector_id,tgt_carr_id,tgt_carr_freq,tgt_pn,is_extnbr,{0} from {1} {2}";

        public static string paraLevel = "select level_id,level_name from plat_obj_level where level_id in (select distinct level_id from plat_vendor_table where para_table is not null and para_table<>' ') order by level_id";

        public static string paraLevelList = "select distinct level_id from plat_vendor_table ";

        public static string paraTypeList = "select group_id,group_name from plat_para_group ";

        /// <summary>
        /// {0} is placed without quotes, so the group id must be numeric text.
        /// </summary>
        public static string paraGroupField = "select para_id from plat_para_group_inparam where group_id = {0} ";

        public static string paraFields = "select para_id,field_ind,lc_name,data_type from plat_para_attrdef ";

        /// <summary>
        /// {0} is already wrapped in quotes in this template.
        /// </summary>
        public static string paraTableFields = "select table_name,field_ind,lc_name from plat_para_attrdef where para_id='{0}' ";

        public static string paraAdjChangeField = "select key_fieldlist,time_fieldname from mod_datachange_data where objlevel_id='L00607' and vendor_id={0} and version_id={1}";
    }
}
