/*
 * Statistics result class that adds no members of its own; construction and all behaviour come
 * from the inherited DataResultShare base.
 */
using RNOP.UIDS.Share.BLL.DataMgr;
using RNOP.UIDS.CDMA.DAL.DataMgr;
using RNOP.UIDS.CDMA.BLL.DataMgr;
using RNOP.UIDS.CDMA.DAL;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using Ralvitor.RNOP.Common;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;

namespace RNOP.UIDS.CDMA.BLL.DataMgr
{
    /// <summary>
    /// 数据统计类
    /// </summary>
    public class DataResult : DataResultShare
    {
        public DataResult()
        {

        }


    }
}
