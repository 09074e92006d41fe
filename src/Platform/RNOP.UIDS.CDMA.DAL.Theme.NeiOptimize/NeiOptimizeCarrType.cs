namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// 邻区关系的载频范围：同载频（第一张邻区参数表）、异载频（第二张邻区参数表）或全部
    /// </summary>
    public enum NeiOptimizeCarrType
    {
        /// <summary>同载频邻区</summary>
        SameCarr,

        /// <summary>异载频邻区</summary>
        DifferentCarr,

        /// <summary>全部邻区</summary>
        All
    }
}
