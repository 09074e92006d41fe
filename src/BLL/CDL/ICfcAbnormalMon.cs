/*
 * Declares a work component that returns abnormal CFC data as an MDataTable for an object filter,
 * time range, CFC list and thresholds.
 */
using System;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    public interface ICfcAbnormalMon: IWorkComponent
    {
        MDataTable GetCFCAbnormalData(ObjFilter objFilter, DateTime startTime, DateTime endTime, int[] cfcList, int statPeriod, int thresNum, double thresRate,int lastNum);

  
    }
}
