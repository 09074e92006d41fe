namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 按哪一级关联网元取数：None按网元自身的oid，其余按related_omc、related_msc、related_bsc、
    /// related_bts、related_sector或tgt_oid
    /// </summary>
    public enum RelatedType
    {
        /// <summary>网元自身（oid）</summary>
        None,

        /// <summary>所属OMC</summary>
        Omc,

        /// <summary>所属MSC</summary>
        Msc,

        /// <summary>所属BSC</summary>
        Bsc,

        /// <summary>所属基站</summary>
        Bts,

        /// <summary>所属扇区</summary>
        Sector,

        /// <summary>目标网元（邻区）</summary>
        TgtOid
    }
}
