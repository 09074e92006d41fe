/*
 * Gives the two priority strategies the explicit values 0 and 1.
 */
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public enum ATLPriorStrategy
    {
        OrderPercent = 0,//按百分比指定信道切换优先顺序
        SwitchPercent = 1//按切换百分比指定信道切换优先顺序
    }

}
