/*
 * A single-method contract that returns a float result for the chosen PilotPollution.TotalUpWay
 * value.
 */
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;


namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary> 
    /// 性能指标计算取值.
    /// </summary>  
    public interface ICalcStorage
    {
        float GetResult(PilotPollution.TotalUpWay way);
    }
}
