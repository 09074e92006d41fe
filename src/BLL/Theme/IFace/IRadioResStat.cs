/*
 * Declares radio resource statistics: the available levels and resources, a resource table per oid
 * and date, and changes between a statistics date and a reference date. The changes come as
 * totals, per-resource details, or a trend over a date range.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme.IFace
{
    /// <summary>
    /// 无线资源统计
    /// </summary>
    public interface IRadioResStat
    {
        List<BaseObject> GetStatLevels();

        MDataTable GetStatResInfo();

        MDataTable GetResStatTable(string[] oids, string statLevelID, DateTime statDate);

        MDataTable GetResChangeTable(ObjFilter objFilter, string statLevelID, int[] resIDs, DateTime statDate, DateTime referenceDate);

        MDataTable GetChangeDetailTable(ObjFilter objFilter, string statLevelID, int resID, DateTime statDate, DateTime referenceDate);

        MDataTable GetChangeTrendTable(ObjFilter objFilter, string statLevelID, int[] resIDs, DateTime startDate, DateTime endDate);
    }
}
