namespace RNOP.UIDS.Share.Model.BaseData
{
    /// <summary>
    /// 设备厂家的ID（vendor_id），可用于switch
    /// </summary>
    public static class VendorDictionary
    {
        /// <summary>华为</summary>
        public const int HUAWEI = 1;

        /// <summary>TORTAVIA</summary>
        public const int TORTAVIA = 2;

        /// <summary>阿尔卡特朗讯</summary>
        public const int ALU = 4;
    }
}
