using System;
using System.Drawing;

namespace RNOP.UIDS.CDMA.Model.Template
{
    /// <summary>
    /// 结果显示模板的自定义字段：满足条件的单元格的显示颜色，及汇总行的统计方式
    /// </summary>
    [Serializable]
    public class CustomField
    {
        /// <summary>字段（指标ID）</summary>
        public string field;

        /// <summary>显示颜色</summary>
        public Color displayColor;

        /// <summary>统计方式（sum、avg、min、max）</summary>
        public string statType;

        /// <summary>操作符（&gt;、[ ]等）</summary>
        public string operatorType;

        /// <summary>操作值（区间为“下限,上限”）</summary>
        public string operatorValue;
    }
}
