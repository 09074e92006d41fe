/*
 * Wrapper around the IDatabase service for running SQL text. ExecuteDataTable returns query
 * results as an MDataTable, and RunSql executes a statement. Each method logs any exception and
 * reports failure as null or false instead of throwing.
 */
using System;
using RNOP.UIDS.DAL;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.DAL.DataMgr
{
    public class NeClusetMgrDAL:IWorkComponent
    {
        /// <summary>
        /// Resolved from the service locator once per instance; both methods reconfigure this same
        /// object before each call.
        /// </summary>
        private IDatabase db = ServiceLocator.GetInstance<IDatabase>();
        public NeClusetMgrDAL()
        {
            

        }
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            // Falls back to the locator's listener the first time it is read if none was set.
            get { return _progressListener ?? (_progressListener = ServiceLocator.GetInstance<IJobProgressListener>()); }
            set { _progressListener = value; }
        }

        /// <summary>
        /// 读取数据表
        /// </summary>
        public MDataTable ExecuteDataTable(string sql)
        {
            try
            {
                db.CreateDataTable = MDataTable.CreateMDataTable;
                db.JobProgressListener = JobProgressListener;
                // The as cast yields null when the returned table is not an MDataTable, so callers
                // get null for that case as well as for an exception.
                MDataTable dt = db.ExecuteDataTable(sql) as MDataTable;
                return dt;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }
      
        public bool RunSql(string sql)
        {
            try
            {
                db.CreateDataTable = MDataTable.CreateMDataTable;
                db.JobProgressListener = JobProgressListener;
                db.ExecuteNonQuery(sql);
                return true;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return false;
            }

        }
    }
}
