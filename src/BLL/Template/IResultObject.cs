/*
 * Declares a result display template. It holds descriptive string properties and a Result of
 * fields. Templates are listed for an analysis type or fetched by string id. Save and DeleteMe
 * take no arguments and signal success through a bool.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Template
{
    /// <summary>
    /// 结果显示模板
    /// </summary>
    public interface IResultObject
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
        Result CurrentFieldsResult { get; set; }

        List<IResultObject> GetResultObjects(BaseObject analysisType);
        IResultObject GetResultObject(string id);
        bool Save();
        bool DeleteMe();
    }
}
