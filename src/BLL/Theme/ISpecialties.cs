/*
 * Declares special-topic analyses as a work component. Access distance comes in a cell form (BTS
 * oid plus sector number) and in sector forms that add service types and, in two variants,
 * business type IDs. All access distance forms take a hardware delay and an optional carrier.
 * Adjacent handover counts are requested by BTS and sector number or by sector oid. Carrier
 * pollution takes a filter, sector type and top N, with details per sector. Search window analysis
 * has a dated form and two DataSet forms with the same tuning thresholds, one by object filter and
 * one by oid list.
 */
using System;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// 专题分析：接入距离、切换次数、载频污染、搜索窗
    /// </summary>
    public interface ISpecialties : IWorkComponent
    {
        MDataTable CellConnDistance(string btsOid, int sector, int? carrFreq, AlysTime alysTime, int hardwareDelay);

        MDataTable SectorConnDistance5(string sectorOid, int? carrFreq, AlysTime alysTime, int hardwareDelay, ServiceTypes serviceTypes);

        MDataTable SectorConnDistance6(string sectorOid, int? carrFreq, AlysTime alysTime, int hardwareDelay, ServiceTypes serviceTypes, int[] businessTypes);

        MDataTable SectorConnDistance(string sectorOid, int? carrFreq, AlysTime alysTime, int hardwareDelay, ServiceTypes serviceTypes, int[] businessTypes);

        MDataTable GetZfzInfo(string oid, DateTime dtData);

        MDataTable AdjSwitchCount(string btsOid, int sectorNo, AlysTime alysTime);

        MDataTable AdjSwitchCount(string sectorOid, AlysTime alysTime);

        MDataTable CarrPolluteAlys(ObjFilter objFilter, CDLSectorType sectorType, AlysTime alysTime, int? carrFreqs, int topN);

        MDataTable CarrPolluteDetails(string sectorOid);

        MDataTable SWAnalysis(ObjFilter objFilter, DateTime timeStamp);

        DataSet SWAnalysis12(int cityId, int vendorId, int versionId, ObjFilter objFilter, AlysTime alysTime,
            double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale,
            double minGene, double nearAddValue);

        DataSet SWAnalysis(int cityId, int vendorId, int versionId, string[] oids, AlysTime alysTime,
            double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale,
            double minGene, double nearAddValue);
    }
}
