/*
 * Runs search-window analysis for a city. It first checks that the city, vendor and version ids
 * are non-zero, then picks the analysis class for the vendor and delegates the work to it. The
 * progress listener is handed to that class before it runs, so progress reaches whoever is
 * tracking the job.
 */
using System;
using System.Data;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.DAL.Theme.SWParaOptimize;
using RNOP.Framework.Attributes;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 搜索窗口分析
    /// </summary>
    [ServiceImplementation]
    class SearchWinQuery : ISearchWinQuery, IWorkComponent
    {
        #region 执行进度通知相关
        //执行进度
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            // An explicitly set listener wins; otherwise one is fetched from the service locator
            // on each read and is not stored.
            get { return this._progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { this._progressListener = value; }
        }
        #endregion

        #region 搜索窗口定义
        /// <summary>
        /// 搜索窗口分析
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="objFilter"></param>
        /// <param name="alysTime"></param>
        /// <param name="winValueScale"></param>
        /// <param name="maxMultiple"></param>
        /// <param name="maxGene"></param>
        /// <param name="minWinValue"></param>
        /// <param name="minDensityScale"></param>
        /// <param name="minGene"></param>
        /// <param name="nearAddValue"></param>
        /// <returns></returns>
        public DataSet SWAnalysis(int cityId, int vendorId, int versionId, ObjFilter objFilter, AlysTime alysTime,
            double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale,double minGene, 
            double nearAddValue)
        {
            // Zero ids are rejected before any vendor lookup.
            if(cityId==0)
            {
                throw new Exception("分析的城市不能为空");
            }
            if(vendorId == 0||versionId ==0)
            {
                throw new Exception("分析的厂商和版本不能为空");
            }
            SWAnalysisBase swQuery = null;
            // Only vendor ids 2, 1, 4 and 8 have an analysis class; any other non-zero id leaves
            // swQuery null and throws below.
            if (vendorId == 2) //中兴数据的搜索窗口分析
            {
                swQuery = new SWAnalysisTORTAVIA();
            }
            else if (vendorId == 1) //华为数据的搜索窗口分析
            {
                swQuery = new SWAnalysisHW();
            }
            else if (vendorId == 4)//阿朗数据的搜索窗口分析
            {
                swQuery = new SWAnalysisALT();
            }
            else if (vendorId == 8)//NRT的搜索窗口分析
            {
                swQuery = new SWAnalysisNRT();
            }
            if (swQuery == null)
                throw new Exception("该厂商不支持当前操作");

            // Set before GetSWAnalysisResult so the chosen class reports progress through the same
            // listener as this component.
            swQuery.JobProgressListener = JobProgressListener;//更新进度相关
            // versionId is only validated here and is not passed on; the thresholds go through
            // unchanged.
            return swQuery.GetSWAnalysisResult(cityId, objFilter, alysTime, winValueScale, maxMultiple, maxGene,
                           minWinValue, minDensityScale, minGene, nearAddValue);
        }
        #endregion
    }
}
