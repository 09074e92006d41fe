/*
 * Declares the location area optimisation job component. It covers registration density for a
 * filter and time range, LAC sizes computed from a LacSizeConfig, and a comparison of current
 * network LACs against two standard sizes. It also has a registration-zone consistency check.
 */
using System;
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.LACOptimize
{
    /// <summary>
    /// 位置区优化（各厂家实现）
    /// </summary>
    public interface ILacOptimize : IWorkComponent
    {
        MDataTable GetRegDensity(ObjFilter filter, AlysTime timeRange);

        Dictionary<string, double> CalcLacSize(LacSizeConfig objConfig, DateTime dt);

        MDataTable CompareLacWithCurNetLac(double standardLacSize4, double standardLacSize3, DateTime dt);

        MDataTable CheckConsistentWithRegZone(DateTime dataTime);
    }
}
