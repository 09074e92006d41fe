/*
 * Runs SQL for a city and RNOS data type. It asks the address service for the query service URL,
 * logs that URL with the database name, and then executes the SQL through the IDatabase taken from
 * the service locator. One progress listener, resolved lazily, serves both the lookup and the
 * query.
 */
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.DAL;

namespace RNOP.UIDS.CDMA.Utils.RNOSWrapper
{
    /// <summary>
    /// IRnosDataBase的实现：按城市和数据类型向RNOS寻址服务取得通用SQL查询服务的地址，在该服务的库上执行SQL。
    /// 这里没有RNOS服务器：寻址服务是stubs中的替身，它指向的库就是程序自己的数据库（IDatabase）。
    /// </summary>
    [ServiceImplementation(typeof(IRnosDataBase), ResolveLifetime = Lifetime.Transient)]
    public class RnosDataBase : IRnosDataBase
    {
        private IJobProgressListener _progressListener;

        public IJobProgressListener JobProgressListener
        {
            // The listener is resolved on first read and kept; assigning one beforehand skips the
            // lookup.
            get { return _progressListener ?? (_progressListener = ServiceLocator.GetInstance<IJobProgressListener>()); }
            set { _progressListener = value; }
        }

        public CreateDataTableDelegate CreateDataTable { get; set; }

        public DataTable ExecuteDataTable(string sql, string dbName, int cityId, RnosDataType dataType)
        {
            string url = new RnosAddressServiceHelper { JobProgressListener = JobProgressListener }.GetRealServiceUrl(cityId, dataType);
            LogHandle.Debug("RNOS通用SQL查询服务 " + url + " 库 " + (string.IsNullOrEmpty(dbName) ? RnosAddressServiceHelper.GetDefaultDbName() : dbName));
            IDatabase database = ServiceLocator.GetInstance<IDatabase>();
            // The caller's table factory is handed to the database before the SQL runs.
            database.CreateDataTable = CreateDataTable;
            return database.ExecuteDataTable(sql, JobProgressListener);
        }
    }
}
