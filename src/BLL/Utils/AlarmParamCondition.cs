/*
 * Contains has implicit value 0 and Exclude has value 1.
 */
namespace RNOP.UIDS.CDMA.BLL.Utils
{
    /// <summary>
    /// 告警查询条件的匹配方式：包含或排除条件的值
    /// </summary>
    public enum AlarmParamCondition
    {
        Contains,
        Exclude
    }
}
