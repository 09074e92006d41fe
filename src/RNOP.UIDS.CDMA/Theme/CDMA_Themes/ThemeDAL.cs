using RNOP.UIDS.CDMA.BLL.Theme.Defines;
using RalviTor.DBAccess;
using Ralvitor.RNOP.Common.OracleClient;
using Ralvitor.RNOP.Analysis.Theme.Enums;
using Ralvitor.RNOP.Analysis.Theme.Models.Theme;
using Ralvitor.RNOP.Analysis.Theme.Service;
using RalviTor.UIDS.Common;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// 数据模型OID
    /// </summary>
    class DataModelOid
    {
        public string date = "";
        public string bsc = "";
        public string SectorOid = "";
        public string SectorName = "";
        public string Level = "";
        public string oid = "";
        public string lcName = "";
    }
    
}
