/*
 * Keeps a static registry mapping each service type to named registrations, plus a cache of
 * instances. Register scans an assembly for [ServiceImplementation] classes and files each under
 * its declared service types, or under its interfaces and itself. RegisterInstance puts ready-made
 * objects straight into the cache. GetInstance checks the cache first, Find picks a registration
 * by name, and Create builds the object, caching singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RNOP.Framework.Attributes;

namespace RNOP.Framework
{
    /// <summary>
    /// 服务定位器：按[ServiceImplementation]注册服务实现，按服务类型（及名称）取得实例
    /// </summary>
    public static class ServiceLocator
    {
        private class Registration
        {
            public Type Implementation;
            public Lifetime Lifetime;
        }

        /// <summary>
        /// For each service type, a list of (name, registration) pairs; a null name marks an
        /// unnamed registration.
        /// </summary>
        private static readonly Dictionary<Type, List<KeyValuePair<string, Registration>>> registrations =
            new Dictionary<Type, List<KeyValuePair<string, Registration>>>();
        /// <summary>
        /// RegisterInstance keys this cache by service type and singleton creation keys it by
        /// implementation type, so an instance registered for a concrete class also serves as that
        /// class's singleton.
        /// </summary>
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        /// <summary>
        /// 注册程序集中所有标记了[ServiceImplementation]的类，返回注册的类的个数
        /// </summary>
        public static int Register(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // If some types fail to load, the ones that did load are still scanned; the failed
                // entries in ex.Types are null.
                types = ex.Types.Where(t => t != null).ToArray();
            }
            int count = 0;
            foreach (Type type in types)
            {
                ServiceImplementationAttribute attr = (ServiceImplementationAttribute)
                    Attribute.GetCustomAttribute(type, typeof(ServiceImplementationAttribute), false);
                // Interfaces, abstract classes and other non-class types are skipped even when
                // marked.
                if (attr == null || !type.IsClass || type.IsAbstract)
                    continue;
                // Without explicit service types, a class registers under every interface it
                // implements and under itself; for example, Foo : IFoo is found as IFoo and as
                // Foo.
                Type[] serviceTypes = attr.ServiceTypes.Length > 0
                    ? attr.ServiceTypes
                    : type.GetInterfaces().Concat(new[] { type }).ToArray();
                // One Registration object is shared by all of the class's service types.
                Registration registration = new Registration { Implementation = type, Lifetime = attr.ResolveLifetime };
                foreach (Type serviceType in serviceTypes)
                {
                    List<KeyValuePair<string, Registration>> list;
                    if (!registrations.TryGetValue(serviceType, out list))
                        registrations[serviceType] = list = new List<KeyValuePair<string, Registration>>();
                    // A later registration with the same name replaces the earlier one, so a list
                    // never holds two entries with the same name.
                    list.RemoveAll(r => r.Key == attr.Name);
                    list.Add(new KeyValuePair<string, Registration>(attr.Name, registration));
                }
                // The count is of classes, not of service types.
                count++;
            }
            return count;
        }

        /// <summary>
        /// 注册一个现成的实例，它优先于按特性注册的实现
        /// </summary>
        public static void RegisterInstance<T>(T instance)
        {
            instances[typeof(T)] = instance;
        }

        public static T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T));
        }

        /// <summary>
        /// 取得按名称注册的实现；给出构造参数时总是新建实例
        /// </summary>
        public static T GetInstance<T>(string name, params object[] args)
        {
            Registration registration = Find(typeof(T), name);
            if (registration == null)
                throw new InvalidOperationException(string.Format("没有名为{0}的{1}实现", name, typeof(T).Name));
            // Constructor arguments are passed through to Create, which never caches an instance
            // built with arguments.
            return (T)Create(registration, args);
        }

        public static object GetInstance(Type serviceType)
        {
            object instance;
            // Cached instances come first: those from RegisterInstance and singletons already
            // created.
            if (instances.TryGetValue(serviceType, out instance))
                return instance;
            Registration registration = Find(serviceType, null);
            if (registration == null)
            {
                // A concrete class with no usable registration is still created, as a transient
                // instance; only interfaces and abstract classes fail.
                if (!serviceType.IsClass || serviceType.IsAbstract)
                    throw new InvalidOperationException("没有注册服务" + serviceType.FullName + "的实现");
                registration = new Registration { Implementation = serviceType, Lifetime = Lifetime.Transient };
            }
            return Create(registration, new object[0]);
        }

        /// <summary>
        /// 按服务类型名（接口名、全名）或实现类名找出注册的服务类型
        /// </summary>
        public static Type FindService(string name)
        {
            // The first match in dictionary enumeration wins when several service types share a
            // simple name; a full name avoids the ambiguity.
            foreach (Type serviceType in registrations.Keys)
                if (serviceType.Name == name || serviceType.FullName == name)
                    return serviceType;
            return null;
        }

        /// <summary>
        /// 注册的实现类型；没有时返回null
        /// </summary>
        public static Type GetImplementation(Type serviceType, string name)
        {
            Registration registration = Find(serviceType, name);
            return registration == null ? null : registration.Implementation;
        }

        private static Registration Find(Type serviceType, string name)
        {
            List<KeyValuePair<string, Registration>> list;
            if (!registrations.TryGetValue(serviceType, out list))
                return null;
            foreach (KeyValuePair<string, Registration> pair in list)
                if (pair.Key == name)
                    return pair.Value;
            // An unnamed lookup with no null-named entry falls back to the single registration
            // only if there is exactly one. With two marked classes implementing the same
            // interface, the result is null.
            return name == null && list.Count == 1 ? list[0].Value : null;
        }

        private static object Create(Registration registration, object[] args)
        {
            Type type = registration.Implementation;
            // Only singletons requested without arguments are cached; any arguments produce a
            // fresh object.
            bool shared = registration.Lifetime == Lifetime.Singleton && args.Length == 0;
            object instance;
            if (shared && instances.TryGetValue(type, out instance))
                return instance;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // A constructor marked [InjectionConstructor], public or not, is invoked with no
            // arguments. Otherwise Activator picks a constructor that matches args, non-public
            // ones included.
            ConstructorInfo ctor = type.GetConstructors(flags)
                .FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), false));
            instance = ctor != null && args.Length == 0
                ? ctor.Invoke(new object[0])
                : Activator.CreateInstance(type, flags, null, args, null);
            // The cache key is the implementation type, so every service type of one class shares
            // the same singleton.
            if (shared)
                instances[type] = instance;
            return instance;
        }
    }
}
