namespace RNOP.UIDS.CDMA.Model.GISKpi
{
    /// <summary>
    /// 单点阀值模板的阀值范围（表mod_commongis_kpi_temprange）：范围内的值按该颜色显示
    /// </summary>
    public class SKpiTempRange
    {
        /// <summary>KPI模板ID</summary>
        public int TemplateID { get; set; }

        /// <summary>范围ID</summary>
        public int RangeID { get; set; }

        /// <summary>颜色值（ARGB）</summary>
        public int ColorValue { get; set; }

        /// <summary>最小值</summary>
        public float MinValue { get; set; }

        /// <summary>最大值</summary>
        public float MaxValue { get; set; }
    }
}
