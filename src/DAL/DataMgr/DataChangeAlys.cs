using RNOP.Framework;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.Utils.Logger;
using RNOP.UIDS.Share.Model.BaseData;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Utils.Background;
using log4net;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.CDMA.DAL.DataMgr
{
	/// <summary>
	/// 2G/3G数据变化分析（BTS）查询
	/// </summary>
    public class DataChangeAlysQuery
    {
    }
}
