/*
 * Lists sectors whose traffic including handover exceeds their plain traffic. PerformCheck runs
 * the CellPerfRecordTCHTraffic query for the given filter and time. It turns each record into a
 * result through buildCheckResultRecord and drops the records that the builder rejects. During
 * conversion, sector, district, MSC and BSC names come from base-data lookups. Timings go only to
 * debug output.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using RNOP.Framework;
using RNOP.UIDS.BLL.Share.Theme.LocErrorCheck;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.BLL.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.LocErrorCheck
{
    internal class LocError3Impl : LocErrorCheckBase
    {
        protected override IEnumerable<LocErrorCheckResult> PerformCheck(ObjFilter objFilter, AlysTime alysTime)
        {
            List<LocErrorCheckResult> resultList = new List<LocErrorCheckResult>();

            // Feeds only the Debug.WriteLine timing lines, which are left out of builds without
            // DEBUG defined.
            Stopwatch swTest = Stopwatch.StartNew();
            Debug.WriteLine("--PerformCheck begin: " + swTest.Elapsed);
            
            IList<CellPerfRecordTCHTraffic> queryResult =
                CellPerfRecordTCHTraffic.PerformCheck(objFilter, alysTime);

            Debug.WriteLine("CellPerfRecordTCHTraffic query finished: " + swTest.Elapsed);
            LocErrorCheckResult item;
            foreach (CellPerfRecordTCHTraffic record in queryResult)
            {
                item = buildCheckResultRecord(record);
                // A null item means the builder filtered the record out.
                if (item != null)
                {
                    resultList.Add(item);
                }
            }

            Debug.WriteLine("Result created:" + swTest.Elapsed);
            Debug.WriteLine("--PerformCheck finished.");
            return resultList;
        }

        private static LocErrorCheckResult buildCheckResultRecord(CellPerfRecordTCHTraffic p)
        {
            LocErrorCheckResult item;
            // Records without plain traffic cannot be compared and are skipped.
            if (p.Traffic == null)
            {
                return null;
            }

            // Nullable arithmetic yields null when either operand is null, and null <= 0 is false,
            // so such a record is kept. Example: switch traffic 12.5 and traffic 10 give 2.5 and
            // the record is kept, while 10 and 10 give 0 and it is dropped.
            double? diff = p.TrafficSwitch - p.Traffic;
            if (diff <= 0)
            {
                return null;
            }

            item = new LocErrorCheckResult();
            item.timestamp = p.StartTime;
            item.oid = p.Oid;
            item.lcName = SectorData.GetName(p.Oid).ToString();
            item.vendor = SectorData.GetVendorId(p.Oid);
            District dist;
            // A district id of zero or less skips the lookup, and the district also stays unset
            // when the lookup returns null.
            if (p.DistrictId > 0)
            {
                dist = CityData.GetDistrict(p.DistrictId.ToString());
                if (dist != null)
                    item.district = dist.DistrictName;
            }


            if (p.RelatedMsc != null)
            {
                String name = MscData.GetName(p.RelatedMsc).ToString();
                // Falls back to the raw MSC id when the name lookup gives an empty string; the BSC
                // branch below does the same.
                item.relatedMsc = String.IsNullOrEmpty(name) ? p.RelatedMsc : name;
            }
            if (p.RelatedBsc != null)
            {
                String name2 = BscData.GetName(p.RelatedBsc).ToString();
                item.relatedBsc = String.IsNullOrEmpty(name2) ? p.RelatedBsc : name2; 
            }
            item.Traffic = (p.Traffic == null) ? null : (double?)p.Traffic;
            item.TrafficSwitch = p.TrafficSwitch;
            item.SwitchCount = p.SwitchCount;

            return item;
        }
    }
}
