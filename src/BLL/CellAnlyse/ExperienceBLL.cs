/*
 * Thin service facade over experience-detail records. The search, get, insert, update and delete
 * methods hand their work to the static ExperienseQuery, and GetMaxExpId asks the located
 * IDatabase for the largest exp_id in mod_expdb_detail. Create returns a fresh instance, and the
 * class holds no fields, so calls share no state.
 */
using System;

using RNOP.UIDS.DAL;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CustomObjects;

using RNOP.UIDS.CDMA.Model.CellAnalyse;
using RNOP.UIDS.CDMA.DAL.CellAnalyse;
using RNOP.UIDS.CDMA.BLL.CellAnalyse;

namespace RNOP.UIDS.CDMA.BLL.CellAnlyse
{
    [ServiceImplementation]
    public class Experiense : IExperiense
    {
        public static IExperiense Create()
        {
            return new Experiense();
        }

        public MDataTable SearchExpDetails(ExpDetail expDetail)
        {
            return ExperienseQuery.SearchExpDetails(expDetail);
        }

        public MDataTable GetExpDetails()
        {
            // The parameterless overload goes through the net_type variant with a null value, so
            // how a missing filter value is treated is decided by ExperienseQuery.
            return GetExpDetailsByNetType(null);
        }

        public MDataTable GetExpDetails(int? expId, int? netType)
        {
            return ExperienseQuery.GetExpDetails(expId, netType);
        }

        public MDataTable GetExpDetailsByNetType(int? netType)
        {
            return ExperienseQuery.GetExpDetails("net_type", netType);
        }

        public MDataTable GetExpDetailsByExpId(int? expId)
        {
            return ExperienseQuery.GetExpDetails("exp_id", expId);
        }

        /// <summary>
        /// 获取Exp_id最大值.
        /// </summary>
        /// <returns></returns>
        public int GetMaxExpId()
        {
            // The database is looked up through ServiceLocator on each call and is not cached in
            // the instance.
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();

            return db.MaxPrimaryValue("mod_expdb_detail", "exp_id");
        }

        public void InsetExpDetails(ExpDetail expDetail)
        {
            ExperienseQuery.InsetExpDetails(expDetail);
        }

        public void UpdateExpDetails(ExpDetail expDetail)
        {
            ExperienseQuery.UpdateExpDetails(expDetail);
        }

        public void DeleteExpDetails(int expId, int netType)
        {
            // A single id is wrapped in a one-element array, so both delete overloads end in the
            // same batch call.
            ExperienseQuery.DeleteExpDetails(new int[] { expId }, netType);
        }

        public void DeleteExpDetails(Int32[] expIds, int netType)
        {
            ExperienseQuery.DeleteExpDetails(expIds, netType);
        }
    }
}
