/*
 * Factory building an ITemplateQuery, either with no arguments or from a template id string.
 */
namespace RNOP.UIDS.CDMA.BLL.Template
{
    /// <summary>
    /// 分析模板管理工厂
    /// </summary>
    public interface ITemplateQueryFactory
    {
        ITemplateQuery Create();
        ITemplateQuery Create(string templateId);
    }
}
