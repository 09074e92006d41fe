namespace RNOP.UIDS.DAL.Share
{
    /// <summary>
    /// 设备厂商，值即vendor_id（1-华为，2-TORTAVIA，4-阿尔卡特朗讯）
    /// </summary>
    public enum VendorType
    {
        /// <summary>华为</summary>
        HW = 1,

        /// <summary>TORTAVIA</summary>
        TORTAVIA = 2,

        /// <summary>UT斯达康</summary>
        UTStarcomCDMA = 3,

        /// <summary>阿尔卡特朗讯</summary>
        Alcatel = 4
    }
}
