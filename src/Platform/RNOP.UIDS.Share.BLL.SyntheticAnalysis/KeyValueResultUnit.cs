/*
 * Module result holding named values in a dictionary.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 以键值对为内容的模块结果
    /// </summary>
    public class KeyValueResultUnit : ResultUnit
    {
        /// <param name="moduleInfo">产生结果的模块</param>
        /// <param name="resultCategory">结果编号：模块结果分类的序号，从1开始</param>
        public KeyValueResultUnit(ModuleInfo moduleInfo, int resultCategory)
            : base(moduleInfo, resultCategory)
        {
            // Starts empty and is filled by the module after construction. The dictionary itself
            // cannot be replaced from outside.
            Content = new Dictionary<string, object>();
        }

        /// <summary>结果数据</summary>
        public IDictionary<string, object> Content { get; private set; }
    }
}
