/*
 * Issues new record ids by inserting a default row into plat_gen_id and reading back max(id). Both
 * steps run under one lock, so callers in this process never interleave them.
 */
using System;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CustomObjects.Persistence
{
    /// <summary>
    /// 新记录ID：表plat_gen_id的自增序号
    /// </summary>
    public static class GenNewId
    {
        private static readonly object SyncRoot = new object();

        public static long Generate()
        {
            lock (SyncRoot)
            {
                AdoNetHelper.Instance.DoExecute("insert into plat_gen_id default values");
                return Convert.ToInt64(AdoNetHelper.Instance.ExecuteScalar("select max(id) from plat_gen_id"));
            }
        }
    }
}
