/*
 * Implements the IBlind service by passing each request straight to BlindData, adding only an
 * input check before the sector query.
 */
using System;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.WorkOrder;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    [ServiceImplementation]
    public class Blind:IBlind
    {
        public MDataTable ExistBlindSector(int cityId, string[] oids)
        {
            if (oids==null || oids.Length==0)
            {
                throw new Exception("小区列表为空");
            }
            // Only the city and the oid list act as conditions; every other filter argument is
            // passed as null.
            return BlindData.BlindAndSectorQuery(cityId, oids, null, null, null, null,null, null, null,null,null,null, null, null, null, null, null);
        }
        /// <summary>
        /// 盲区编码的最大的id
        /// </summary>
        /// <returns></returns>
        public int GetNewSn()
        {
            return BlindData.GetNewSn();
        }

        public ActionResult AddBlindPoint(BlindPoint point)
        {
            return BlindData.AddBlindPoint(point);
        }

        public MDataTable GetBlindData()
        {
            BlindData bd = new BlindData();
            return bd.GetBlindDataCol();
        }
    }
}
