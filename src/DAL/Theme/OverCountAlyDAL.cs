/*
 * Runs a SQL string through the data provider that the factory creates for the RNOS type, passing
 * this object's progress listener along. Any exception is logged with its message and turned into
 * a null return, so callers must check for null.
 */
using System;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.Theme.OverCountAly;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;


namespace RNOP.UIDS.CDMA.DAL.Theme
{
    public class OverCountAlyDAL : IWorkComponent
    {
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            // The located listener is cached on first read, so later reads return the same
            // instance until it is replaced.
            get { return _progressListener ?? (_progressListener = ServiceLocator.GetInstance<IJobProgressListener>()); }
            set { _progressListener = value; }
        }

        #region "KPI数据查询"

        public MDataTable RunSql(string sql, int cityId)
        {
            try
            {
                IOverCountDataProvider omidObj = OverCountDataProviderFactory.CreateDataProvider(OverCountDataProviderType.RNOS);
                MDataTable dt = omidObj.ExecuteDataTable(sql, cityId, this.JobProgressListener);
                return dt;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
                return null;
            }
        }

        #endregion


    }
}
