namespace RNOP.Framework.Attributes
{
    /// <summary>
    /// 服务实例的生命周期
    /// </summary>
    public enum Lifetime
    {
        /// <summary>每个实现类一个实例</summary>
        Singleton,
        /// <summary>每次获取都创建新实例</summary>
        Transient
    }
}
