/*
 * Runs a performance-data SQL query for a city through the RNOS database service obtained from the
 * service locator. It configures the service to build MDataTable instances and to report progress
 * to the caller's listener.
 */
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Utils.RNOSWrapper;
using RNOP.UIDS.CDMA.Utils;
using RNOS = RNOP.UIDS.CDMA.Utils.RNOSWrapper;
using RNOP.Framework;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.DAL.Theme.OverCountAly
{
    public class OverCountProvider_RNOS:IOverCountDataProvider
    {
        public MDataTable ExecuteDataTable(string sql, int cityId, IJobProgressListener jobProgressListener)
        {
            IRnosDataBase db = ServiceLocator.GetInstance<RNOS.IRnosDataBase>();

            // Must be set before the query runs; the as-cast below turns any table that is not an
            // MDataTable into null.
            db.CreateDataTable = RNOP.UIDS.CustomObjects.MDataTable.CreateMDataTable;
            db.JobProgressListener = jobProgressListener;

            MDataTable table = db.ExecuteDataTable(sql, "", cityId, RnosDataType.Perf) as MDataTable;

            return table;
        }
    }
}
