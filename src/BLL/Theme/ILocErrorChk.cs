/*
 * Declares queries that each return an MDataTable for an ObjFilter scope or a single oid. Some use
 * one DateTime and some an AlysTime span, and the interface extends no other interface.
 */
using System;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface ILocErrorChk
    {
        MDataTable GetLocError1Table(ObjFilter objFilter, DateTime paraTime);
        MDataTable GetLocError2Table(ObjFilter objFilter, DateTime paraTime);
        MDataTable GetLocError3Table(ObjFilter objFilter, AlysTime alysTime);
        MDataTable GetLocError4Table(ObjFilter objFilter, AlysTime alysTime);
        /// <summary>
        /// Takes a float distance between the filter and the time, the only numeric threshold in
        /// this interface.
        /// </summary>
        MDataTable GetLocError5Table(ObjFilter objFilter,float distance, DateTime paraTime);

        MDataTable GetAdjInfoTable(string oid, DateTime paraTime);

        MDataTable GetLocError6Table(ObjFilter objFilter, DateTime paraTime);
    }
}
