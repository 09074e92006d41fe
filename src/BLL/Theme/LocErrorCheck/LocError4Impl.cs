/*
 * Produces location-error check results from the TCH traffic performance records returned by
 * CellPerfRecordTCHTraffic.PerformCheck1. Each record becomes a LocErrorCheckResult whose sector,
 * district, MSC and BSC names are filled by lookups, plus its traffic and switch counters. A
 * Stopwatch times the query and the conversion for Debug output, which only appears in debug
 * builds. buildResultRecord fills the same name fields from an AdjHoStatResult, with an hour
 * offset and no counters.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.BLL.Share.Theme.LocErrorCheck;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.DAL.CDMA;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.Model.Share;
using System.Diagnostics;
using RNOP.UIDS.CDMA.BLL.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.LocErrorCheck
{
    class LocError4Impl : LocErrorCheckBase
    {
        protected override IEnumerable<LocErrorCheckResult> PerformCheck(ObjFilter filter, AlysTime alysTime)
        {
            var result = new List<LocErrorCheckResult>();
            var watch = Stopwatch.StartNew();
            Debug.WriteLine("--PerformCheck begin: " + watch.Elapsed);

            var cellPerfRecords = CellPerfRecordTCHTraffic.PerformCheck1(filter, alysTime);

            Debug.WriteLine("CellPerfRecordTCHTraffic query finished: " + watch.Elapsed);
            // Results keep the order of the returned records, one result per record.
            foreach (var p in cellPerfRecords)
            {
                var ret = buildCheckResultRecord(p);
                result.Add(ret);
            }
            Debug.WriteLine("Result created:" + watch.Elapsed);
            Debug.WriteLine("--PerformCheck finished.");

            return result;
        }

        private static LocErrorCheckResult buildResultRecord(AdjHoStatResult statRecord, int hourIndex)
        {
            var result = new LocErrorCheckResult();
            var recTime = statRecord.StatDate;
            // An hourIndex of -1 or less keeps StatDate; otherwise it is added as hours, e.g.
            // hourIndex 3 on a midnight date gives 03:00.
            if (hourIndex > -1) recTime = recTime.AddHours(hourIndex);
            result.timestamp = recTime;
            result.oid = statRecord.SourceOId;
            result.lcName = SectorData.GetName(result.oid).ToString();
            result.vendor = SectorData.GetVendorId(result.oid);
            // A zero DistrictId skips the district lookup, and a district that is not found leaves
            // the field unset.
            if (statRecord.DistrictId != 0)
            {
                var districtModel = CityData.GetDistrict(statRecord.DistrictId.ToString());
                if (districtModel != null) result.district = districtModel.DistrictName;
            }
            if (statRecord.RelatedMsc != null)
            {
                var relatedMsc = MscData.GetName(statRecord.RelatedMsc).ToString();
                // When the name lookup yields an empty string, the raw MSC id is shown instead;
                // the BSC field below follows the same rule.
                result.relatedMsc = string.IsNullOrEmpty(relatedMsc) ? statRecord.RelatedMsc : relatedMsc;
            }
            if (statRecord.RelatedBsc != null)
            {
                var relatedBsc = BscData.GetName(statRecord.RelatedBsc).ToString();
                result.relatedBsc = string.IsNullOrEmpty(relatedBsc) ? statRecord.RelatedBsc : relatedBsc;
            }
            return result;
        }

        private static LocErrorCheckResult buildCheckResultRecord(CellPerfRecordTCHTraffic p)
        {
            var result = new LocErrorCheckResult();
            result.timestamp = p.StartTime;
            result.oid = p.Oid;
            result.lcName = SectorData.GetName(result.oid).ToString();
            result.vendor = SectorData.GetVendorId(result.oid);
            // Only a positive DistrictId triggers the lookup here, so negative ids are skipped as
            // well as zero.
            if (p.DistrictId > 0)
            {
                var districtModel = CityData.GetDistrict(p.DistrictId.ToString());
                if (districtModel != null) result.district = districtModel.DistrictName;
            }
            if (p.RelatedMsc != null)
            {
                var relatedMsc = MscData.GetName(p.RelatedMsc).ToString();
                result.relatedMsc = string.IsNullOrEmpty(relatedMsc) ? p.RelatedMsc : relatedMsc;
            }
            if (p.RelatedBsc != null)
            {
                var relatedBsc = BscData.GetName(p.RelatedBsc).ToString();
                result.relatedBsc = string.IsNullOrEmpty(relatedBsc) ? p.RelatedBsc : relatedBsc;
            }
            // A missing traffic value stays null instead of becoming 0; otherwise it is converted
            // to double.
            result.Traffic = p.Traffic == null ? (double?)null : (double)p.Traffic.GetValueOrDefault();
            result.SwitchSuccessCount = p.SwitchSuccessCount;
            result.SwitchSuccessRate = p.SwitchSuccessRate;
            result.SwitchCount = p.SwitchCount;
            return result;
        }
    }
}
