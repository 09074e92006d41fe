/*
 * Exposes problem-sector operations as a service, passing each call straight to the static
 * ProblemSectorData methods and returning their results unchanged.
 */
using RNOP.UIDS.CDMA.DAL.WorkOrder;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    [ServiceImplementation]
    public class ProblemSector : IProblemSector
    {
        public MDataTable ExistProblemSector(int cityId, string[] oids)
        {
            // Only city and oids are supplied; every remaining parameter of
            // ActiveProblemSectorQuery is passed as null.
            return ProblemSectorData.ActiveProblemSectorQuery(cityId, oids, null, null, null, null, null, null, null, null, null, null);
        }

        public ActionResult AddProblemSectorActive(ProblemSectorActive entity)
        {
            return ProblemSectorData.AddProblemSectorActive(entity);
        }

        public ActionResult CancelProblemSectorActive(int cityId, string oid, string cancelCause)
        {
            return ProblemSectorData.CancelProblemSectorActive(cityId, oid, cancelCause);
        }

        public ActionResult DeleteProblemSectorActive(int cityId, string oid)
        {
            return ProblemSectorData.DeleteProblemSectorActive(cityId, oid);
        }

        public ActionResult DeleteProblemSectorHistory(int cityId, string oid)
        {
            return ProblemSectorData.DeleteProblemSectorHistory(cityId, oid);
        }
    }
}
