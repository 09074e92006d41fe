/*
 * Holds fixed SQL text as string constants for reading dataslice, datachange and platform log
 * tables. Several carry {0} or {1} composite-format placeholders, so callers fill in IDs, a table
 * name or a filter clause, typically with string.Format, before running the text.
 */
using System.Linq;

namespace RNOP.UIDS.CDMA.DAL.DataMgr
{
    public class SqlContent
    {
        public const string sqlHoliday = "select holiday_id,holiday_name from mod_dataslice_holiday";

        public const string sqlSliceDataType = "select distinct datatype_id from mod_dataslice_data";

        public const string sqlProject = "select project_id,project_name,parent_id from mod_dataslice_project";

        public const string sqlDataType = "select data_id, data_name, objlevel_id from mod_datachange_data where data_type=2 and is_valid=1 order by order_id";

        /// <summary>
        /// Needs two values: {0} takes the vendor id and {1} the version id, and both become part
        /// of the SQL text itself.
        /// </summary>
        public const string sqlParaType = "select data_id, data_name, objlevel_id from mod_datachange_data where data_type=3 and vendor_id={0} and version_id={1} and is_valid=1 order by order_id";
       
        public const string sqlParaName = "select para_name, field_name from mod_datachange_para where data_id={0}  and is_valid=1 order by order_id";

        public const string SqlDataTable = "select data_id,data_name,table_name from mod_datachange_data";

        /// <summary>
        /// {0} comes after is_succ=1, so any added condition must begin with its own AND.
        /// </summary>
        public const string SqlPlatGapPmLoginfo = "select bscoid,start_time,level_id,bsc_name from plat_gap_pm_loginfo where is_succ=1 {0}";

        /// <summary>
        /// {0} follows the table name directly, so it must hold the whole where clause or be empty.
        /// </summary>
        public const string SqlPerfCellG3 = "select oid,start_time from perf_cell_g_3 {0}";

        public const string SqlPlatGapParaBscloginfo = "select bscoid, time_stamp,level_id,bsc_name from plat_gap_para_bscloginfo where  is_succ=1 {0}";

        /// <summary>
        /// Both parts come from the caller: {0} is the table name and {1} the optional clause after
        /// it.
        /// </summary>
        public const string SqlParaCellGVendor = "select oid,time_stamp from {0} {1}";
    }
}
