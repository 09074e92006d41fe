namespace MetarExpression
{
    /// <summary>
    /// 表达式的函数管理器：Expression按它计算公式。
    /// 公式中只有四则运算和括号（性能自定义指标的公式代入计数器值后即是如此），不需要另外登记函数。
    /// </summary>
    public class MFunctionManager
    {
    }
}
