using System.Collections.Generic;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 结果图表的描述，供界面展现结果
    /// </summary>
    public class ChartDescriptor
    {
        /// <param name="title">图表标题</param>
        /// <param name="chartType">图表类型</param>
        /// <param name="tableName">数据表名</param>
        /// <param name="xColumn">横轴（分类）列</param>
        /// <param name="yColumns">数值列</param>
        public ChartDescriptor(string title, ChartTypes chartType, string tableName, string xColumn, IList<string> yColumns)
        {
        }
    }
}
