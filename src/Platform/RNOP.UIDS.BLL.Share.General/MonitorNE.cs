/*
 * Plain data holder for one monitored element, given either by element OID or by city, district,
 * BSC OID, or a named region with its points.
 */
namespace RNOP.UIDS.BLL.Share.General
{
    /// <summary>
    /// 自动监控实例的网元（表mod_mon_sevalm_ne）：网元OID，或区县、BSC、区域
    /// </summary>
    public class MonitorNE
    {
        public string Oid { get; set; }
        public int CityID { get; set; }
        public int DistrictID { get; set; }
        public string BscOid { get; set; }
        public string RegionName { get; set; }
        public string RegionPoint { get; set; }
    }
}
