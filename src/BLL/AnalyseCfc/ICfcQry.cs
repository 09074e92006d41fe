/*
 * Declares a work component for CFC queries with three query variants that return an MDataTable.
 * The variants differ in their filters: carrier frequency, a CDL sector type and a set of CFC
 * values are added step by step. Two count methods take an MDataTable with a CfcQryCfg and a
 * CfcQryResult, and return nothing. Every query takes city, vendor, version, an AlysTime and NE
 * oids.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.AnalyseCfc
{
    public interface ICfcQry : IWorkComponent
    {
        MDataTable QryCfcData8(int cityId, int vendorId, int versionId, AlysTime alysTime, bool isGroup, string[] neOid, CfcBusinessTypes[] businessTypes, bool isNetOneX);

        MDataTable QryCfcData10(int cityId, int vendorId, int versionId, AlysTime alysTime, bool isGroup, string[] neOid, int carrFreq, CfcBusinessTypes[] businessTypes, bool isNetOneX, int[] cfcValues);

        MDataTable QryCfcData11(int cityId, int vendorId, int versionId, AlysTime alysTime, bool isGroup, string[] neOid, CDLSectorType cdlSectorType, int carrFreq, CfcBusinessTypes[] businessTypes, bool isNetOneX, int[] cfcValues);

        void GetCfcCountData(bool isGroup, string vendorId, MDataTable mDataTable, CfcQryCfg cfcQryCfg, CfcQryResult cfcQryResult);

        void GetCfcCellCountData(bool isGroup, bool isLast, string vendorId, int countMin, MDataTable mDataTable, CfcQryCfg cfcQryCfg, CfcQryResult cfcQryResult);
    }
}
