namespace RNOP.UIDS.CDMA.Model.Enums
{
    /// <summary>
    /// 性能指标的类型（plat_pm_counter_def.counter_type）
    /// </summary>
    public enum PmCounterType
    {
        /// <summary>自定义指标：值由公式（formula）中的其他指标算出</summary>
        Custom = 3
    }
}
