/*
 * Picks which sector of a call record drives statistics. The aliases share values, so All equals
 * ALL (-1) and 接入 equals 初始 (0).
 */
namespace RNOP.UIDS.CDMA.Model.Enums
{
    /// <summary>
    /// 按话单的哪个扇区统计：初始（接入）扇区用init_*字段，终止扇区用last_*字段；
    /// ALL在话单查询中与初始扇区一样用init_*字段
    /// </summary>
    public enum CDLSectorType
    {
        /// <summary>全部，按初始扇区</summary>
        ALL = -1,
        All = ALL,

        /// <summary>初始扇区（接入扇区）</summary>
        初始 = 0,
        接入 = 初始,

        /// <summary>终止扇区</summary>
        终止 = 1
    }
}
