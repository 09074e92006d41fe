/*
 * Subclass of ForwardInterfereQuery that overrides the forward interference check. It takes a
 * city, an object filter, an optional carrier frequency, a time range, an ECIO change threshold
 * and a background process wrapper.
 */
using System;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Utils.Background;

namespace RNOP.UIDS.CDMA.DAL.Theme.ForwardInterfereCheck
{
    /// <summary>
    /// 华为的前向干扰检查：判定规则不在代码中
    /// </summary>
    internal class ForwardInterfereHw : ForwardInterfereQuery
    {
        public override MDataTable ForwardInterfereCheck(int cityId, ObjFilter objFilter,
            int? carrFreq, AlysTime alysTime, double ecioChangeThreshold, IBackgroundProcessWrapper bgProcess)
        {
            throw new NotImplementedException("华为的前向干扰检查还没有实现！");
        }
    }
}
