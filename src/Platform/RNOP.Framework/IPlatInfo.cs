namespace RNOP.Framework
{
    /// <summary>
    /// 平台信息：性能指标、CDL字段的名称
    /// </summary>
    public interface IPlatInfo
    {
        /// <summary>性能指标（MC…）的名称</summary>
        string GetPmName(string counterId);

        /// <summary>CDL字段（ML…）的名称</summary>
        string GetCDLName(string fieldId);
    }
}
