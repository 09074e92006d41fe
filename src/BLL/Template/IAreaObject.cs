/*
 * Declares a network element range template. It has descriptive string properties and a Region.
 * Templates are listed per analysis type or fetched by string id. Save and DeleteMe take no
 * arguments and report success as a bool.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Template
{
    /// <summary>
    /// 网元范围模板
    /// </summary>
    public interface IAreaObject
    {
        string ModlId { get; set; }
        string ModlName { get; set; }
        string CreateUser { get; set; }
        string CreateDate { get; set; }
        string Remark { get; set; }
        string ModlType { get; set; }
        string AnalysisName { get; set; }
        string Parent { get; set; }
        string Netflag { get; set; }
        Region CurrentRegion { get; set; }

        List<IAreaObject> GetAreaObjects(BaseObject analysisType);
        IAreaObject GetAreaObject(string id);
        bool Save();
        bool DeleteMe();
    }
}
