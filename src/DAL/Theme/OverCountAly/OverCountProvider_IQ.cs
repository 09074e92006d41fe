/*
 * Runs SQL against the Sybase IQ connection from the registered database factory and returns the
 * result as an MDataTable, forwarding the caller's progress listener to the database.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.DAL;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework;


namespace RNOP.UIDS.CDMA.DAL.Theme.OverCountAly
{
    public class OverCountProvider_IQ : IOverCountDataProvider
    {
        #region IOverCountDataProvider 成员

        public MDataTable ExecuteDataTable(string strSql, int cityId, IJobProgressListener jobProgressListener)
        {
            IDatabase database = ServiceLocator.GetInstance<IDatabaseFactory>().CreateDatabase(DatabaseConnections.SybaseIQ);
            (database as IWorkComponent).JobProgressListener = jobProgressListener;
            // Installing MDataTable.CreateMDataTable as the table factory is what lets the result
            // below be cast to MDataTable; any other table type would make the as-cast give null.
            database.CreateDataTable = new CreateDataTableDelegate(MDataTable.CreateMDataTable);
            MDataTable dtGet = database.ExecuteDataTable(strSql) as MDataTable;
            return dtGet;
        }

        #endregion
    }
}
