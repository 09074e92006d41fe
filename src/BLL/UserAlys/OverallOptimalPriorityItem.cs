/*
 * Analysis item that returns SKIP when no cell id has been set (the int stays 0); otherwise it
 * runs OverallOptimalPriorityAnalysis for that cell and wraps the value in an
 * OVERALL_OPTIMAL_PRIORITY result.
 */
using RNOP.UIDS.UITools;
using RNOP.UIDS.Analysis;
using RNOP.UIDS.Analysis.CoverArea;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    /// <summary>
    /// 小区总体最佳优先级
    /// </summary>
    public class OverallOptimalPriorityItem : AlysItem
    {
        private int cellId;
        /// <summary>
        /// Write-only and an int, so a cell id of 0 cannot be told apart from one that was never
        /// set.
        /// </summary>
        public int CellId
        {
            set { cellId = value; } 
        }

        /// <summary>
        /// 获取结果
        /// </summary>
        /// <returns></returns>
        public override AlysResult GetResult()
        {
            //数据判断 如果 扇区oid为0 则不行计算。
            if (string.IsNullOrEmpty(cellId.ToString()) || cellId == 0)
            {
                return new AlysResult(ResultItemId.OVERALL_OPTIMAL_PRIORITY, "SKIP"
                , "");
            }
            //执行分析
            ICounterItemAnalysis cia = new OverallOptimalPriorityAnalysis(cellId);
            AlysResult ua = new AlysResult(ResultItemId.OVERALL_OPTIMAL_PRIORITY, cia.GetResultItemValue()
                , "");

            return ua;
        }
    }
}
