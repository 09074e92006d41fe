/*
 * Declares the data source contract: run a SQL string for one city while reporting progress to a
 * listener, and get back an MDataTable.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.DAL.Theme.OverCountAly
{
    /// <summary>
    /// 重载网元分析的数据来源
    /// </summary>
    public interface IOverCountDataProvider
    {
        MDataTable ExecuteDataTable(string strSql, int cityId, IJobProgressListener jobProgressListener);
    }
}
