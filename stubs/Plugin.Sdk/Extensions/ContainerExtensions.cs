// Stand-in for the vendor's plug-in SDK, written from the plug-in's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reflection;
using Autofac;
using Autofac.Core;
using Plugin.Sdk.Interfaces;
using ReactiveUI;
using Splat;

namespace Plugin.Sdk.Extensions.Container
{
    public static class ContainerExtensions
    {
        // Hands the container to the caller, then puts Splat's Locator over it: what the container
        // has comes from the container, everything else (and all registrations) from the previous
        // locator, which is put back when the container is disposed.
        public static IContainer SetContainerToLocator(this IContainer container, Action<IContainer> setContainer)
        {
            setContainer?.Invoke(container);
            var previous = Locator.GetLocator();
            if (previous is ContainerResolver resolver) previous = resolver.Fallback;
            var current = new ContainerResolver(container, previous);
            using (Locator.SuppressResolverCallbackChangedNotifications())
                Locator.SetLocator(current);
            container.CurrentScopeEnding += (_, __) =>
            {
                if (Locator.GetLocator() != current) return;
                using (Locator.SuppressResolverCallbackChangedNotifications())
                    Locator.SetLocator(previous);
            };
            return container;
        }

        // Makes sure ReactiveUI's own services are registered behind the locator set above.
        public static IContainer SetReactiveLifetimeScope(this IContainer container)
        {
            _ = RxApp.MainThreadScheduler;
            if (!Locator.CurrentMutable.HasRegistration(typeof(ICreatesObservableForProperty)))
            {
                Locator.CurrentMutable.InitializeSplat();
                Locator.CurrentMutable.InitializeReactiveUI();
            }
            return container;
        }

        public static IContainer CreateAllWithPrecreationAttribute(this IContainer container)
        {
            foreach (var registration in container.ComponentRegistry.Registrations.ToList())
            {
                bool marked;
                try { marked = registration.Activator.LimitType.GetCustomAttribute<PrecreationAttribute>() != null; }
                catch (Exception) { marked = false; }
                var service = registration.Services.OfType<TypedService>().FirstOrDefault();
                if (marked && service != null) container.Resolve(service.ServiceType);
            }
            return container;
        }

        public static IContainer RunPlugin(this IContainer container, IFrontPlugin plugin, CompositeDisposable subscription)
        {
            plugin.Run(container, subscription);
            return container;
        }
    }

    internal sealed class ContainerResolver : IDependencyResolver
    {
        private readonly IContainer _container;
        internal readonly IDependencyResolver Fallback;

        public ContainerResolver(IContainer container, IDependencyResolver fallback)
        {
            _container = container;
            Fallback = fallback;
        }

        public object GetService(Type serviceType, string contract = null) =>
            Has(serviceType, contract) ? Resolve(serviceType, contract) : Fallback.GetService(serviceType, contract);

        public IEnumerable<object> GetServices(Type serviceType, string contract = null)
        {
            var own = Has(serviceType, contract)
                ? ((IEnumerable)Resolve(typeof(IEnumerable<>).MakeGenericType(serviceType), contract)).Cast<object>()
                : Enumerable.Empty<object>();
            return own.Concat(Fallback.GetServices(serviceType, contract)).ToList();
        }

        public bool HasRegistration(Type serviceType, string contract = null) =>
            Has(serviceType, contract) || Fallback.HasRegistration(serviceType, contract);

        public void Register(Func<object> factory, Type serviceType, string contract = null) => Fallback.Register(factory, serviceType, contract);
        public void UnregisterCurrent(Type serviceType, string contract = null) => Fallback.UnregisterCurrent(serviceType, contract);
        public void UnregisterAll(Type serviceType, string contract = null) => Fallback.UnregisterAll(serviceType, contract);
        public IDisposable ServiceRegistrationCallback(Type serviceType, string contract, Action<IDisposable> callback) =>
            Fallback.ServiceRegistrationCallback(serviceType, contract, callback);

        public void Dispose() { }

        private bool Has(Type serviceType, string contract)
        {
            if (serviceType == null) return false;
            return string.IsNullOrEmpty(contract) ? _container.IsRegistered(serviceType) : _container.IsRegisteredWithName(contract, serviceType);
        }

        private object Resolve(Type serviceType, string contract) =>
            string.IsNullOrEmpty(contract) ? _container.Resolve(serviceType) : _container.ResolveNamed(contract, serviceType);
    }
}
