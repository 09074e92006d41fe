/*
 * Runs SQL templates from SqlContent through AdoNetHelper and returns the results as DataTables.
 * GetParaAdjC formats its query from caller-supplied table, field and condition text and is never
 * cached. The other two methods key their results by vendor and version in the ASP.NET HttpRuntime
 * cache, so only a cache miss reaches the database.
 */
using System.Data;

using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.ParaMgr
{
   public class AdjChangeAlysData
   {
       /// <summary>
       /// The arguments fill the SqlGetParaAdjC slots in this order: fieldName as {0}, tableName as
       /// {1}, sqlOther as {2}.
       /// </summary>
       public static DataTable GetParaAdjC(string tableName, string fieldName, string sqlOther)
        {
            DataTable dt = new DataTable();
            string sql = string.Format(SqlContent.SqlGetParaAdjC, fieldName, tableName, sqlOther);
            dt = AdoNetHelper.Instance.QueryDataTable(sql);
            return dt;
        }

        /// <summary>
        /// 得到邻区参数对比结果表
        /// </summary>
        /// <param name="vendorID">厂家ID</param>
        /// <param name="versionID">版本ID</param>
        /// <returns></returns>
        public static DataTable GetCompAdjPara(int vendorID, int versionID)
        {
            DataTable dtr;
            // For example, vendor 3 and version 12 give a key ending in "3_12". Insert with no
            // expiry arguments keeps the table until the cache evicts it, so later database
            // changes are not seen.
            string CacheKey = "RNOPUIDSDALGSMParaMgrGetCompAdjPara" + vendorID + "_" + versionID; //创建 CacheKey
            dtr = (DataTable)System.Web.HttpRuntime.Cache.Get(CacheKey);  //查看系统是否已经缓存了        
            if (dtr == null)  
            {
                string sql = string.Format(SqlContent.sqlGetCompAdjPara, vendorID, versionID);
                dtr = AdoNetHelper.Instance.QueryDataTable(sql);
                System.Web.HttpRuntime.Cache.Insert(CacheKey, dtr);
            }
            else
            {
                return dtr;
            }
            return dtr;
        }

        /// <summary>
        /// 获取邻区部分
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <returns></returns>
        public static DataTable GetCompAdjField(int vendorId, int versionId)
        {
            DataTable dtr ;
            // The prefix differs from the GetCompAdjPara key, so the two cached tables for the
            // same vendor and version never overwrite each other.
            string CacheKey = "CompAdjField" + vendorId + "_" + versionId; //创建 CacheKey
            dtr = (DataTable)System.Web.HttpRuntime.Cache.Get(CacheKey);  //查看系统是否已经缓存了        
            if (dtr == null)    
            {
                string sql = string.Format(SqlContent.paraAdjChangeField, vendorId, versionId);
                
                dtr = AdoNetHelper.Instance.QueryDataTable(sql);
                System.Web.HttpRuntime.Cache.Insert(CacheKey,dtr);
            }
            return dtr;
        }
    }
}
