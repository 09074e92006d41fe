/*
 * Hands out template queries: the parameterless overload returns a fresh TemplateQuery, and the id
 * overload returns whatever a fresh query's GetTemplate lookup yields for that id.
 */
namespace RNOP.UIDS.CDMA.BLL.Template
{
    using RNOP.Framework.Attributes;

    [RNOP.Framework.Attributes.ServiceImplementation]
    public class TemplateQueryFactory : ITemplateQueryFactory
    {
        #region ITemplateQueryFactory 成员

        public ITemplateQuery Create()
        {
            return new TemplateQuery();
        }

        public ITemplateQuery Create( string templateId )
        {
            TemplateQuery tq = new TemplateQuery();
            return tq.GetTemplate(templateId);
        }

        #endregion
    }
}
