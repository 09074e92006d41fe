namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// PN核查类型：相同PN、相邻PN（PN±导频增量）或两者
    /// </summary>
    public enum PNCheckType
    {
        /// <summary>PN相同</summary>
        相同,

        /// <summary>PN相邻（相差一个导频增量）</summary>
        邻PN,

        /// <summary>相同或相邻</summary>
        全部
    }
}
