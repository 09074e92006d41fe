/*
 * Hands out pilot-pollution results for a newly added site, as plain sector-keyed float lists. The
 * constructor takes three prepared SortedLists of PilotPollutionCalcStorage: one for the new site
 * and two for neighbouring sectors, before and after the site is added. SourceSiteValue copies the
 * new-site list whole. The two adjacent-site methods instead start from the sectors of a given
 * base station and keep only those that have a stored value. In every case only each storage's
 * result field is passed on.
 */
using System.Collections.Generic;
using RNOP.UIDS.Utils;
using System.Collections;
using System.Data.SqlClient;
using RNOP.UIDS.Utils.Geography;
using RNOP.UIDS.BLL;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.Framework;
using RNOP.UIDS.Share.BLL;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
	/// <summary>
	/// Read-only view: after construction nothing changes the three lists, and each accessor builds
	/// a new result list on every call.
	/// </summary>
	public class PilotPollutionResultForNewSite : IPilotPollutionResultForNewSite
    {

        private readonly SortedList<string, PilotPollutionCalcStorage> _adjSiteBeforeValues;
        private readonly SortedList<string, PilotPollutionCalcStorage> _adjSiteAfterValues;
        private readonly SortedList<string, PilotPollutionCalcStorage> _srcSiteValues;

        /// <summary>
        /// Internal, so the storages come from code in the same assembly; the fields keep
        /// references to the caller's lists, not copies, so later changes to those lists show up
        /// here.
        /// </summary>
        internal PilotPollutionResultForNewSite(
        SortedList<string, PilotPollutionCalcStorage> srcSiteValues,
            SortedList<string, PilotPollutionCalcStorage> adjSiteBeforeValues, SortedList<string, PilotPollutionCalcStorage> adjSiteAfterValues)
        {
            this._srcSiteValues = srcSiteValues;
            this._adjSiteBeforeValues = adjSiteBeforeValues;
            this._adjSiteAfterValues = adjSiteAfterValues;
        }

        /// <summary>
        /// 新站的值
        /// </summary>
        public SortedList<string, float> SourceSiteValue()
        {
            SortedList<string, float> result = new SortedList<string, float>();
            // Walks Keys and Values by the same index, so the result keeps the source's sort order
            // and key-to-value pairing; keys are unique in the source SortedList, so Add cannot
            // hit a duplicate.
            for (int i = 0; i < this._srcSiteValues.Count; i++)
            {
                result.Add(this._srcSiteValues.Keys[i], this._srcSiteValues.Values[i].result);
            }
            return result;

        }

        /// <summary>
        /// 新站的邻站在添加新站之前的导频污染度的值
        /// </summary>
        public SortedList<string, float> GetAdjSiteValueBefore(CBts site)
        {
            SortedList<string, float> result = new SortedList<string, float>();
            // Sectors of the given base station are reloaded by its Oid; each sector Oid is then
            // looked up as a key in the before-values.
            IList<CSector> sectorList = CSector.GetListByBtsOid(site.Oid);
            foreach (CSector item in sectorList)
            {
                // Sectors with no stored value are left out rather than given a default, so the
                // result can have fewer entries than the station has sectors, or none.
                if (this._adjSiteBeforeValues.ContainsKey(item.Oid))
                {
                    result.Add(item.Oid, this._adjSiteBeforeValues[item.Oid].result);
                }
            }
            return result;
        }

        /// <summary>
        /// 新站的邻站在添加新站之后的导频污染度的值
        /// </summary>
        public SortedList<string, float> GetAdjSiteValueAfter(CBts site)
        {
            SortedList<string, float> result = new SortedList<string, float>();
            IList<CSector> sectorList = CSector.GetListByBtsOid(site.Oid);
            foreach (CSector item in sectorList)
            {
                // Same filtering as GetAdjSiteValueBefore, but against the after-values, so the
                // two results for one station can differ in which sectors appear.
                if (this._adjSiteAfterValues.ContainsKey(item.Oid))
                {
                    result.Add(item.Oid, this._adjSiteAfterValues[item.Oid].result);
                }
            }
            return result;
        }
    }
}
