
/*
 * Holds seven plain string fields for one record (date, BSC, sector OID and name, level, OID,
 * lcName), with no behaviour.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// 数据模型OID
    /// </summary>
    class DataModelOid
    {
        /// <summary>
        /// Every field starts as an empty string, not null, until a caller assigns it.
        /// </summary>
        public string date = "";
        public string bsc = "";
        public string SectorOid = "";
        public string SectorName = "";
        public string Level = "";
        public string oid = "";
        public string lcName = "";
    }
    
}
