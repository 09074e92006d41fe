namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// 邻区关系的级别：载频级（对象级别L00607）或扇区级（L00611）；Default取厂商的默认级别
    /// </summary>
    public enum AdjLevelType
    {
        /// <summary>厂商默认的级别</summary>
        Default,

        /// <summary>载频级邻区</summary>
        Carr,

        /// <summary>扇区级邻区</summary>
        Sector
    }
}
