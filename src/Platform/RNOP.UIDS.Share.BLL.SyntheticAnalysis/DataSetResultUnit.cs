/*
 * Module result whose content is a DataSet. The longer constructor passes the module info and
 * result number on to ResultUnit.
 */
using System.Collections.Generic;
using System.Data;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 以数据集为内容的模块结果
    /// </summary>
    public class DataSetResultUnit : ResultUnit
    {
        /// <summary>
        /// Leaves ModuleInfo null and ResultCategory at 0. ModuleFlow.GetCategory counts 0 as 1,
        /// the continue result.
        /// </summary>
        public DataSetResultUnit(DataSet content)
        {
            Content = content;
        }

        /// <param name="moduleInfo">产生结果的模块</param>
        /// <param name="resultCategory">结果编号：模块结果分类的序号，从1开始</param>
        /// <param name="content">结果数据</param>
        /// <param name="chartDescriptors">图表描述（界面展现用）</param>
        /// <param name="columnDescriptors">各表（按表名）的列描述（界面展现用）</param>
        public DataSetResultUnit(ModuleInfo moduleInfo, int resultCategory, DataSet content,
            IList<ChartDescriptor> chartDescriptors = null,
            IDictionary<string, IList<ColumnDescriptor>> columnDescriptors = null)
            : base(moduleInfo, resultCategory)
        {
            Content = content;
        }

        /// <summary>结果数据</summary>
        public DataSet Content { get; private set; }
    }
}
