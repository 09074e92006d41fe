namespace RNOP.UIDS.CDMA.Model.Enums
{
    /// <summary>
    /// 设备厂商，值即vendor_id（1-华为，2-TORTAVIA，4-阿尔卡特朗讯）
    /// </summary>
    public enum Vendors
    {
        /// <summary>华为</summary>
        Huawei = 1,

        /// <summary>TORTAVIA</summary>
        TORTAVIA = 2,

        /// <summary>阿尔卡特朗讯</summary>
        ALU = 4
    }
}
