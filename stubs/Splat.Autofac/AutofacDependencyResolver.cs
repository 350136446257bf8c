// Stand-in for the package Splat.Autofac (not served): Splat's IDependencyResolver over Autofac.
// Registrations go into the ContainerBuilder until the lifetime scope is set; services come
// from that scope, a contract being the registration's key. Until then, look-ups (ReactiveUI's
// initialisation makes some) are answered from what has been registered so far.
namespace Splat.Autofac
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using global::Autofac;

    public class AutofacDependencyResolver : IDependencyResolver
    {
        private readonly ContainerBuilder m_builder;
        private readonly ModernDependencyResolver m_registered = new();
        private ILifetimeScope? m_lifetimeScope;

        public AutofacDependencyResolver(ContainerBuilder builder) =>
            this.m_builder = builder ?? throw new ArgumentNullException(nameof(builder));

        /// <summary>From now on, services come from this scope and no more can be registered.</summary>
        public void SetLifetimeScope(ILifetimeScope lifetimeScope) =>
            this.m_lifetimeScope = lifetimeScope ?? throw new ArgumentNullException(nameof(lifetimeScope));

        public object? GetService(Type? serviceType, string? contract = null) =>
            this.GetServices(serviceType, contract).LastOrDefault();

        public IEnumerable<object> GetServices(Type? serviceType, string? contract = null)
        {
            if (this.m_lifetimeScope == null)
            {
                return this.m_registered.GetServices(serviceType, contract);
            }

            var all = typeof(IEnumerable<>).MakeGenericType(serviceType ?? typeof(NullServiceType));
            var services = contract == null
                ? this.m_lifetimeScope.Resolve(all)
                : this.m_lifetimeScope.ResolveKeyed(contract, all);
            return ((IEnumerable)services).Cast<object>().ToList();
        }

        public bool HasRegistration(Type? serviceType, string? contract = null)
        {
            var type = serviceType ?? typeof(NullServiceType);
            if (this.m_lifetimeScope == null)
            {
                return this.m_registered.HasRegistration(serviceType, contract);
            }

            return (contract == null
                ? this.m_lifetimeScope.IsRegistered(type)
                : this.m_lifetimeScope.IsRegisteredWithKey(contract, type));
        }

        public void Register(Func<object?> factory, Type? serviceType, string? contract = null)
        {
            if (this.m_lifetimeScope != null)
            {
                throw new InvalidOperationException("The lifetime scope is set: the container can no longer be changed.");
            }

            this.m_registered.Register(factory, serviceType, contract);
            var registration = this.m_builder.Register(_ => factory()!);
            if (contract == null)
            {
                registration.As(serviceType ?? typeof(NullServiceType));
            }
            else
            {
                registration.Keyed(contract, serviceType ?? typeof(NullServiceType));
            }
        }

        /// <summary>
        /// Removing a registration and asking for registration callbacks throw
        /// NotSupportedException in this stub, while the published Splat.Autofac resolver throws
        /// NotImplementedException for these members.
        /// </summary>
        public void UnregisterCurrent(Type? serviceType, string? contract = null) =>
            throw new NotSupportedException("Autofac registrations cannot be removed.");

        public void UnregisterAll(Type? serviceType, string? contract = null) =>
            throw new NotSupportedException("Autofac registrations cannot be removed.");

        public IDisposable ServiceRegistrationCallback(Type serviceType, string? contract, Action<IDisposable> callback) =>
            throw new NotSupportedException("Autofac does not announce registrations.");

        public void Dispose()
        {
            this.m_lifetimeScope?.Dispose();
            this.m_registered.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
