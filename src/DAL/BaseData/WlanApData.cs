/*
 * Loads CWlanAp records as an MDataTable through the shared entity builder. A non-empty filter
 * text is parsed into a QueryCondition for CWlanAp. A null or empty filter passes a null condition
 * to the builder instead.
 */
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.DAL;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    public class WlanApData
    {
        /// <summary>
        /// Resolved once, when the class is first used, and shared by every call.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        public static MDataTable GetWlanApList(string filterString)
        {
            QueryCondition condition = null;
            if (!string.IsNullOrEmpty(filterString))
            {
                condition = QueryCondition.CreateFromText<CWlanAp>(filterString);
            }
            System.Data.DataTable dataTable = Builder.GetSourceDataTable<CWlanAp>(condition);
            MDataTable dt = MDataTable.TableToMTable(dataTable);
            return dt;
        }

    }
}
