/*
 * Declares KPI change analysis as a work component. GetComputeModes lists the modes whose ID the
 * DF and DM methods take along with a reference time, while JF and JM take a fixed reference value
 * instead. DF and JF share a single range argument, and DM and JM a minimum and maximum threshold.
 * All four take related counters, the analysis time and a time type.
 */
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// KPI指标突变分析：按相对幅度（DF、JF，百分比）或绝对幅度区间（DM、JM），与参考时段的计算值（DF、DM）或给定的基准值（JF、JM）比较
    /// </summary>
    public interface IPmChangeAlys : IWorkComponent
    {
        List<BaseObject> GetComputeModes();

        MDataTable GetChangeResultDF(ObjFilter objFilter, string counterID, string[] relationCounterIDs, float range, AlysTime referenceTime, int computeModeID, AlysTime alysTime, string timeType);

        MDataTable GetChangeResultDM(ObjFilter objFilter, string counterID, string[] relationCounterIDs, AlysTime referenceTime, int computeModeID, float thresholdMin, float thresholdMax, AlysTime alysTime, string timeType);

        MDataTable GetChangeResultJF(ObjFilter objFilter, string counterID, string[] relationCounterIDs, float referenceValue, float range, AlysTime alysTime, string timeType);

        MDataTable GetChangeResultJM(ObjFilter objFilter, string counterID, string[] relationCounterIDs, float referenceValue, float thresholdMin, float thresholdMax, AlysTime alysTime, string timeType);
    }
}
