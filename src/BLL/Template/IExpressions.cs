/*
 * Declares a calculation expression template. It carries descriptive string properties and a
 * PerfExpression. It can list expressions for an analysis type, fetch one by string id, and save
 * or delete itself, with each of those two returning a bool.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Template
{
    /// <summary>
    /// 计算表达式模板
    /// </summary>
    public interface IExpressions
    {
        string CreateUser { get; set; }
        PerfExpression CurrentExpressionStruct { get; set; }
        string CreateDate { get; set; }
        string Remark { get; set; }
        string AnalysisName { get; set; }
        string ModlType { get; set; }
        string ModlId { get; set; }
        string ModlName { get; set; }
        string Netflag { get; set; }
        string Parent { get; set; }

        List<IExpressions> GetExpressions(BaseObject analysisType);
        IExpressions GetExpression(string id);
        bool Save();
        bool DeleteMe();
    }
}
