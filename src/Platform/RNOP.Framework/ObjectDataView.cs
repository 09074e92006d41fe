using System.Collections.Generic;

namespace RNOP.Framework
{
    /// <summary>
    /// 对象属性视图：名称、数据表、时间字段及各列
    /// </summary>
    public class ObjectDataView
    {
        /// <summary>视图名（结果表名）</summary>
        public string Name { get; set; }

        /// <summary>数据表</summary>
        public string TableName { get; set; }

        /// <summary>时间字段</summary>
        public string DateField { get; set; }

        /// <summary>列</summary>
        public List<ObjectPara> ObjectParas { get; set; }
    }
}
