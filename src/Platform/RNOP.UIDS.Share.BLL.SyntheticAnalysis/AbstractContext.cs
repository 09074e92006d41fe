/*
 * Base for module contexts that hold named analysis conditions in a dictionary only subclasses can
 * read. The parameterless constructor starts with an empty one.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 模块执行上下文的基类：按名称保存分析条件
    /// </summary>
    public abstract class AbstractContext
    {
        protected AbstractContext()
            : this(new Dictionary<string, object>())
        {
        }

        /// <summary>
        /// The dictionary reference is stored as given, so the caller's later changes show through
        /// Conditions.
        /// </summary>
        protected AbstractContext(IDictionary<string, object> conditions)
        {
            Conditions = conditions;
        }

        /// <summary>分析条件，键为条件名</summary>
        protected IDictionary<string, object> Conditions { get; private set; }
    }
}
