/*
 * Serves IPerfData by passing the object filter, counter IDs and analysis time straight to
 * PerfCellData.GetData and returning its table, with no checks or reshaping of its own.
 */
namespace RNOP.UIDS.CDMA.BLL.Utils
{
    using System.ComponentModel.Design;
    using RNOP.UIDS.CDMA.DAL.Utils;
    using RNOP.UIDS.CDMA.Model.Conditions;
    using RNOP.UIDS.CustomObjects;
    using RNOP.Framework.Attributes;

    [ServiceImplementation]
    public class PerfData : IPerfData
    {
        /// <summary>
        /// 获取小区级性能表（包括：ORG\R2\DO\HAND\HAND_S）
        /// </summary>
        /// <param name="objFilter">对象过滤</param>
        /// <param name="counterIDs">指标ID</param>
        /// <param name="alysTime">时间段</param>
        /// <returns></returns>
        public MDataTable GetCellPerfTable(ObjFilter objFilter, string[] counterIDs, AlysTime alysTime)
        {
            return PerfCellData.GetData(objFilter, counterIDs, alysTime);
        }
    }
}
