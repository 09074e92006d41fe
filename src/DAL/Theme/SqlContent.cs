/*
 * Holds SQL text for theme queries. The const strings run as they are, while the static ones are
 * composite format templates whose numbered slots callers fill with string.Format.
 */
namespace RNOP.UIDS.CDMA.DAL.Theme
{
    public class SqlContent
    {
        public const string sqlCounter = "select counter_id,field_ind,lc_name,unit_id from plat_pm_counter_def";
        public const string sqlStatLevel = "select item_value, item_text from mod_common_cfgdata where mod_name='RadioResStat' and is_valid=1 order by order_id";
        public const string sqlStatResInfo = "select res_id, res_name,parent_id,field_name from mod_radioresstat_cfg_resinfo where is_valid=1";
        public const string sqlRadioResStat = "select oid,lc_name,time_stamp,f0001,f0002,f0003,f0004,f0005,f0006,f0007,f0008,f0009,f0010,f0011,f0012,f0013,f0014,f0015,f0016 from alys_radiores_stat_data";
        /// <summary>
        /// {0} follows is_extnbr with no comma, so any extra columns passed there must begin with
        /// one. {1} is the table and {2} an optional trailing clause.
        /// </summary>
        public static string SqlGetParaAdjC = "select oid,time_stamp,serial_no,insert_time,city_id,district_id,related_msc,related_bsc,related_bts,related_sector,sector_id,carr_id,carr_freq,pn,adj_no,ho_method,tgt_oid,tgt_district_id,tgt_related_msc,tgt_related_bsc,tgt_related_bts,tgt_related_sector,tgt_sector_id,tgt_carr_id,tgt_carr_freq,tgt_pn,is_extnbr {0} from {1} {2}";
        /// <summary>
        /// Same slots as SqlGetParaAdjC: extra columns after is_nbr (starting with a comma), then
        /// the table and a trailing clause.
        /// </summary>
        public static string SqlGetPerfAdjC = "select  oid, city_id, district_id, related_msc, related_bsc, related_bts, pn, tgt_oid, tgt_district_id, tgt_related_msc, tgt_related_bsc, tgt_pn, start_time, s_hour, gp, ho_type_id, ho_level_id, is_nbr {0} from {1} {2}";

        /// <summary>
        /// {1} must open a where clause, because the template appends 'and serial_no=0' directly
        /// after it. Rows come back ordered by oid.
        /// </summary>
        public static string sqlGetEorrCell = "select c.oid,time_stamp, c.district_id,c.related_msc,c.related_bsc,c.related_bts,tgt_related_msc,tgt_related_bsc,tgt_related_bts, tgt_district_id,related_sector,tgt_related_sector,tgt_carr_freq,carr_freq from {0} {1}  and   serial_no=0 order by oid ";


        /// <summary>
        /// {0} is the extra select list, {1} the table and {2} a parenthesised list for the IN
        /// test. {3} is required because it follows 'and'; {4} can add more conditions.
        /// </summary>
        public static string sqlSectorAnalyse =
        @"select t.call_start_time,
                                                                           t.init_sector_oid,
                                                                          t.init_sector_lcname,
                                                                           t.init_carr_freq,
                                                                          {0}  from {1} t
                                                                          where t.init_sector_oid in  {2}   and    {3} {4}                                                                                                   
                                                                          order by  call_start_time";
        /// <summary>
        /// This variant filters sectors by joining the temporary table {2} on oid instead of using
        /// an IN list.
        /// </summary>
        public static string sqlSectorAnalyse1 =
       @"select t.call_start_time,
                                                                           t.init_sector_oid,
                                                                          t.init_sector_lcname,
                                                                           t.init_carr_freq,
                                                                          {0}  from {1} t ,{2} tmp
                                                                          where t.init_sector_oid =tmp.oid                                       
                                                                          and  {3} {4}
                                                                          order by  t.call_start_time";
        /// <summary>
        /// {1} sits inside single quotes, so the cell name is matched as a string literal; {2} is
        /// the remaining condition.
        /// </summary>
        public static string sqlGetCellCarrFreq = @"select  distinct t.init_carr_freq  from {0} t  where t.init_sector_lcname  = '{1}' and  {2}";
    }
}
