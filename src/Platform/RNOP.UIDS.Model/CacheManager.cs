/*
 * Keeps configuration tables in static fields shared by the whole process.
 */
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.Model
{
    /// <summary>
    /// 进程内缓存的配置表
    /// </summary>
    public static class CacheManager
    {
        private static DataTable pmCounterDef;

        /// <summary>数据字典（plat_dict），首次使用时载入</summary>
        public static MDataTable platDict;

        /// <summary>
        /// 指标定义（plat_pm_counter_def），首次使用时读取
        /// </summary>
        public static DataTable platPmCounterDef
        {
            get
            {
                // Queries plat_pm_counter_def on the first read and returns the same table
                // afterwards; nothing here reloads it, so later changes to that table are not seen
                // by this process.
                if (pmCounterDef == null)
                    pmCounterDef = AdoNetHelper.Instance.QueryDataTable("select * from plat_pm_counter_def");
                return pmCounterDef;
            }
        }
    }
}
