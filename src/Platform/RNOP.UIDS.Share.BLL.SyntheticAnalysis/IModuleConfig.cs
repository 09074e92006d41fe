namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 模块的配置参数
    /// </summary>
    public interface IModuleConfig
    {
        /// <summary>
        /// 取得参数的当前值：设置过的值，否则为缺省值
        /// </summary>
        object Get(string key);

        /// <summary>
        /// 以文本设置参数的值，文本按缺省值的类型转换
        /// </summary>
        void SetValue(string key, string text);
    }
}
