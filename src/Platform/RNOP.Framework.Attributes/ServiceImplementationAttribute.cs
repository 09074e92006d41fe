/*
 * Marks a class for ServiceLocator.Register, carrying its service types, an optional registration
 * name and its lifetime.
 */
using System;

namespace RNOP.Framework.Attributes
{
    /// <summary>
    /// 标记服务实现类，由ServiceLocator注册。
    /// 未指定服务类型时，按类本身及其实现的所有接口注册。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ServiceImplementationAttribute : Attribute
    {
        public ServiceImplementationAttribute()
        {
            ServiceTypes = new Type[0];
            // Both constructors default to Singleton, so one shared instance is used unless
            // ResolveLifetime is set.
            ResolveLifetime = Lifetime.Singleton;
        }

        public ServiceImplementationAttribute(params Type[] serviceTypes)
        {
            // An explicit null array becomes empty, which makes Register use the class itself and
            // all its interfaces.
            ServiceTypes = serviceTypes ?? new Type[0];
            ResolveLifetime = Lifetime.Singleton;
        }

        /// <summary>注册的服务类型</summary>
        public Type[] ServiceTypes { get; private set; }

        /// <summary>注册名称</summary>
        public string Name { get; set; }

        /// <summary>实例的生命周期</summary>
        public Lifetime ResolveLifetime { get; set; }
    }
}
