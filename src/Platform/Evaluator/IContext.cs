/*
 * Resolves formula variables by name: Has tests whether a name exists, and Get returns its
 * Variant.
 */
namespace Evaluator
{
    /// <summary>
    /// 表达式变量的上下文：公式中的变量名按它取值
    /// </summary>
    public interface IContext
    {
        bool Has(string name);

        Variant Get(string name);
    }
}
