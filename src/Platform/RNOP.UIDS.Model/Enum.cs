/*
 * Holds the platform enums; CfgDataCategory gives the plat_dict categories the explicit type
 * numbers 1 to 4.
 */
namespace RNOP.UIDS.Model
{
    /// <summary>
    /// 平台的枚举定义
    /// </summary>
    public class Enum
    {
        /// <summary>
        /// 配置字典（plat_dict）的类型编号
        /// </summary>
        public enum CfgDataCategory
        {
            AlarmType = 1,
            AlarmCategory = 2,
            AlarmSeverity = 3,
            AlarmNetType = 4
        }
    }
}
