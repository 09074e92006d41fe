/*
 * Supplies region analysis objects. The factory builds a RegionAlys carrying the report flag it is
 * given, while the parameterless constructor, marked for injection, sets that flag to false. The
 * flag is fixed at construction and cannot change afterwards.
 */
using log4net;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.Model.Conditions;
using MetarExpression;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Share.Model;

namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    /// <summary>
    /// 区域分析工厂
    /// </summary>
    [ServiceImplementation]
    internal class RegionAlysFactory : IRegionAlysFactory
    {

        /// <summary>
        /// 构建一个区域分析
        /// </summary>
        /// <param name="forReport">区域用于报告的概况</param>
        /// <returns>区域分析对象</returns>
        public IRegionAlys Create(bool forReport)
        {
            return new RegionAlys(forReport);
        }
    }

    /// <summary>
    /// 区域分析
    /// </summary>
    [ServiceImplementation]
    public class RegionAlys : IRegionAlys
    {
        /// <summary>
        /// Fixed for the object's lifetime; true can only come from the bool constructor, which the
        /// factory uses.
        /// </summary>
        private readonly bool _forReports;

        ///<summary>
        /// 构建一个区域分析对象
        ///</summary>
        [InjectionConstructor]
        public RegionAlys()
        {
            _forReports = false;
        }

        ///<summary>
        /// 构建一个区域分析对象
        ///</summary>
        ///<param name="forReport">区域用于报告的概况</param>
        public RegionAlys(bool forReport)
        {
            _forReports = forReport;
        }

    }
}
