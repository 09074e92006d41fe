/*
 * Exercises the static ServiceLocator with sample types, each marked with one form of the
 * ServiceImplementation attribute, and checks how each form resolves once the test assembly is
 * registered. A separate test checks which progress listener Program.Start registers.
 */
using System;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.Host;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public interface IPlainService { }
    public interface IOtherService { }
    public interface IExplicitService { }
    /// <summary>
    /// Contract for the named registrations; Argument shows which constructor argument the locator
    /// passed through.
    /// </summary>
    public interface IStep { object Argument { get; } }

    [ServiceImplementation]
    public class PlainService : IPlainService, IOtherService { }

    /// <summary>
    /// Registered for IExplicitService only, though the class also implements IOtherService.
    /// </summary>
    [ServiceImplementation(typeof(IExplicitService))]
    internal class ExplicitService : IExplicitService, IOtherService
    {
        public bool Injected;
        public ExplicitService(bool injected) { Injected = injected; }
        /// <summary>
        /// The locator must pick this private constructor; the public one needs a bool argument,
        /// and Injected being true is what the test reads.
        /// </summary>
        [InjectionConstructor]
        private ExplicitService() : this(true) { }
    }

    [ServiceImplementation(ResolveLifetime = Lifetime.Transient)]
    public class TransientService { }

    [ServiceImplementation(new Type[] { typeof(IStep) }, Name = "First")]
    public class FirstStep : IStep
    {
        public FirstStep(object argument) { Argument = argument; }
        public object Argument { get; private set; }
    }

    [ServiceImplementation(typeof(IStep), Name = "Second")]
    public class SecondStep : IStep
    {
        public SecondStep(object argument) { Argument = argument; }
        public object Argument { get; private set; }
    }

    public class UnregisteredService { }

    public class ServiceLocatorTests
    {
        [Fact]
        public void StartRegistersTheConsoleListener()
        {
            Program.Start();
            Assert.IsType<JobProgressListenerToConsole>(ServiceLocator.GetInstance<IJobProgressListener>());
        }

        [Fact]
        public void RegistrationFormsResolveAsDeclared()
        {
            // 9 is the number of registrations the attributes in this assembly produce.
            Assert.Equal(9, ServiceLocator.Register(typeof(ServiceLocatorTests).Assembly));

            // no argument: the class and all its interfaces, one shared instance
            IPlainService plain = ServiceLocator.GetInstance<IPlainService>();
            // Assert.Same: both interfaces and the class itself resolve to one shared object.
            Assert.Same(plain, ServiceLocator.GetInstance<IOtherService>());
            Assert.Same(plain, ServiceLocator.GetInstance<PlainService>());

            // typeof(I): only that type, built through [InjectionConstructor]
            Assert.True(((ExplicitService)ServiceLocator.GetInstance<IExplicitService>()).Injected);
            // Only IExplicitService is registered; ExplicitService itself has no implementation
            // entry.
            Assert.Null(ServiceLocator.GetImplementation(typeof(ExplicitService), null));

            // Transient: a new instance each time
            Assert.NotSame(ServiceLocator.GetInstance<TransientService>(), ServiceLocator.GetInstance<TransientService>());

            // Name =: looked up by name, built with the given arguments
            Assert.Equal("a", ServiceLocator.GetInstance<IStep>("First", "a").Argument);
            Assert.IsType<SecondStep>(ServiceLocator.GetInstance<IStep>("Second", "b"));
            // IStep has only named registrations; a lookup without a name throws
            // InvalidOperationException, and so does an unknown name.
            Assert.Throws<InvalidOperationException>(() => ServiceLocator.GetInstance<IStep>());
            Assert.Throws<InvalidOperationException>(() => ServiceLocator.GetInstance<IStep>("Third", "c"));

            // a concrete class nobody registers is created directly
            Assert.NotNull(ServiceLocator.GetInstance<UnregisteredService>());
            // FindService maps a bare type name to the registered service type.
            Assert.Equal(typeof(IPlainService), ServiceLocator.FindService("IPlainService"));
        }
    }
}
