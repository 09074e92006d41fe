using System.Data;

namespace RNOP.UIDS.DAL.Share
{
    /// <summary>
    /// 平台配置表的缓存
    /// </summary>
    public static class CacheManager
    {
        private static DataTable pmCounterDef;

        /// <summary>
        /// 指标定义（plat_pm_counter_def），首次使用时读取
        /// </summary>
        public static DataTable platPmCounterDef
        {
            get
            {
                if (pmCounterDef == null)
                    pmCounterDef = AdoNetHelper.Instance.QueryDataTable("select * from plat_pm_counter_def");
                return pmCounterDef;
            }
        }
    }
}
