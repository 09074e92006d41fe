/*
 * Keeps a DataSet named "SectorAlysReports" for one cell's analysis results and declares four
 * analysis kinds. It also exposes the IContext lookups Has and Get, both of which throw
 * NotSupportedException whenever they are called.
 */
using System;
using System.Data;

using RNOP.UIDS.CustomObjects;

using MetarExpression;
using Evaluator;

namespace RNOP.UIDS.CDMA.BLL.Reports
{
    public class SectorAlysReports : IMContext, IContext
    {
        //一个小区的分析的结果集
        private DataSet dataSet;

        /// <summary>
        /// The explicit values pin each kind to an integer code from 0 to 3, so stored or cast
        /// integers keep the same meaning if members are reordered.
        /// </summary>
        public enum AlysType
        {
            BlockAlys = 0,
            SwitchAlys = 1,
            DropAlys = 2,
            ConnAlys = 3,
        }

        public SectorAlysReports(string oid, AlysTime alysTime, AlysType alysType)
        {
            this.dataSet = new DataSet("SectorAlysReports");
            RNOP.UIDS.CDMA.Model.CSector sector = new RNOP.UIDS.CDMA.Model.CSector();
        }


        #region -----------------  前三层分析   -----------------------

        /// <summary>
        /// 获取报表配置信息
        /// </summary>
        /// <param name="alyType">用于分析的类型</param>
        /// <returns></returns>
        private RNOP.UIDS.CDMA.DAL.Reports.ReportConfig GetReportConfig(string alyType, int vendorId, int versionId)
        {
            return new RNOP.UIDS.CDMA.DAL.Reports.ReportConfig();
        }


        /// <summary>
        /// 执行小区级分析
        /// </summary>
        /// <returns></returns>
        public object DoAnalysis()
        {
            return null;
        }
        #endregion
        #region IContext 成员

        public bool Has(string name)
        {
            throw new NotSupportedException();
        }

        public Variant Get(string name)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
