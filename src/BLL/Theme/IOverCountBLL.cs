/*
 * Declares three work-component methods that carry the same JobDescription text. One returns a
 * vendor's counter table, and two take a city, an AlyDateModel period, BSC oids, counter ids and
 * parameter conditions.
 */
using System.Collections.Generic;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface IOverCountBLL: IWorkComponent
    {
        #region 小区过载分析相关接口定义
        /// <summary>
        /// 获取指定厂商下重载分析关联的参数
        /// </summary>
        /// <param name="vendor_id"></param>
        /// <returns></returns>
        [JobDescription("重载网元分析")]
        MDataTable GetOverloadCounters(int vendor_id);
        [JobDescription("重载网元分析")]
        MDataTable OverloadCountAlys(int city_id, AlyDateModel alystime, string[] bscoids, string[] counterids, List<ParaModel> paraCondtions, List<string> lsSamePara);
        /// <summary>
        /// Has exactly the parameters of OverloadCountAlys, so callers choose between the two by
        /// name alone.
        /// </summary>
        [JobDescription("重载网元分析")]
        MDataTable OverloadCountAlysWeek(int city_id, AlyDateModel alystime, string[] bscoids, string[] counterids, List<ParaModel> paraCondtions, List<string> lsSamePara);
        #endregion
    }
}
