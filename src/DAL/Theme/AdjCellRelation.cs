/*
 * Declares a class with only a public parameterless constructor and no fields.
 */
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.BLL.BaseData;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    public class AdjCellRelation
    {
        public AdjCellRelation()
        {
        }
    }
}
