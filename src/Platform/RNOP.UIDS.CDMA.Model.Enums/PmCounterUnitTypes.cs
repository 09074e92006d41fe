namespace RNOP.UIDS.CDMA.Model.Enums
{
    /// <summary>
    /// 性能指标的单位（plat_pm_counter_def.unit_id）
    /// </summary>
    public enum PmCounterUnitTypes
    {
        /// <summary>百分比</summary>
        PERCENT = 6
    }
}
