/*
 * Loads WLAN hotspot records as an MDataTable, optionally narrowed by a textual filter that is
 * parsed into a query condition.
 */
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.Framework;
using System.Data.SqlClient;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;

using RNOP.UIDS.CustomObjects.Mapper;
namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    public class WlanHpData
    {
        private readonly static IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();


        /// <summary>
        /// 根据条件获取Wlan热点列表
        /// </summary>
        /// <param name="filterString">筛选条件</param>
        /// <returns></returns>
        public static MDataTable GetWlanHpList(string filterString)
        {
            QueryCondition condition = null;

            // Null or empty filter text leaves the condition null, and it is passed on as null.
            if (!string.IsNullOrEmpty(filterString))
                condition = QueryCondition.CreateFromText<CWlanHp>(filterString);

            DataTable dt = Builder.GetSourceDataTable<CWlanHp>(condition);
            // Converts the plain DataTable into the MDataTable type used by callers.
            MDataTable transDt = MDataTable.TableToMTable(dt);

            return transDt;
        }
    }
}
