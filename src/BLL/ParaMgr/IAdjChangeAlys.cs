/*
 * Declares a contract for comparing Adj parameters. It lists comparable parameters per vendor and
 * version, finds changes between two dates over an ObjFilter, optionally for named parameters, and
 * tracks one field between two cells.
 */
using System;
using System.Collections.Generic;

using System.Data;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.ParaMgr
{
    public interface IAdjChangeAlys
    {
        List<BaseObject> GetCompAdjPara(int vendorID, int versionID);
        DataSet GetAdjChangeResult(ObjFilter objFilter, DateTime compDate, DateTime referenceDate);
        DataSet GetAdjChangeResult(ObjFilter objFilter, string[] paraName, DateTime compDate, DateTime referenceDate);

        MDataTable GetAdjChangeTrack(string cellOid, string tgtCellOid, string filedName, TimeFilter timeFilter);
    }
}
