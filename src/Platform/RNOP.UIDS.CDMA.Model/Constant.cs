namespace RNOP.UIDS.CDMA.Model
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// 平台字典（plat_dict）的类型编号
        /// </summary>
        public static class Dict
        {
            /// <summary>行政区域（基站、小区的admin_scope）</summary>
            public const int ADMIN_SCOPE = 10;

            /// <summary>站型（基站的site_type）</summary>
            public const int SITE_TYPE = 11;
        }
    }
}
