/*
 * Plain data holder for one neighbour pair in a location error check. It holds the source cell and
 * the target cell, each with name, site type, district, BSC and MSC, and the distance between them
 * as a float.
 */
using System;

namespace RNOP.UIDS.BLL.Share.Theme.LocErrorCheck
{
    /// <summary>
    /// 定位类错误检查结果（相邻小区及其站距）
    /// </summary>
    public class LocErrorCheckResult2
    {
        public DateTime timeStamp;
        public string oid;
        public string lcName;
        public string siteType;
        public string district;
        public string relatedBsc;
        public string relatedMsc;
        public string tgtOid;
        public string tgtLcName;
        public string tgtSiteType;
        public string tgtDistrict;
        public string tgtRelatedBsc;
        public string tgtRelatedMsc;
        public float distance;
    }
}
