namespace MetarExpression
{
    /// <summary>
    /// 公式计算的上下文：公式中的变量名按它取值（GlobalVariable.ComputeExpress）
    /// </summary>
    public interface IMContext : Evaluator.IContext
    {
    }
}
