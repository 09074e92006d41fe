using System;

namespace RNOP.Framework.Attributes
{
    /// <summary>
    /// 标记ServiceLocator创建实例时使用的构造函数
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public class InjectionConstructorAttribute : Attribute
    {
    }
}
