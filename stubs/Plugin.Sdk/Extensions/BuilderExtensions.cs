// Stand-in for the vendor's plug-in SDK, written from the plug-in's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reflection;
using System.Runtime.CompilerServices;
using Autofac;
using Plugin.Sdk.Interfaces;
using Plugin.Sdk.Services;
using Plugin.Sdk.Wpf.Interfaces;
using Plugin.Sdk.Wpf.Services;
using Plugin.Sdk.Wpf.ViewModels;
using Plugin.Sdk.Wpf.Views;
using ReactiveUI;
using Resto.Front.Api;
using Resto.Front.Api.Data.Security;
using Serilog;

namespace Plugin.Sdk.Extensions.Builder
{
    public static class BuilderExtensions
    {
        // The host's services, read from its PluginContext each time they are resolved; the host owns them.
        public static ContainerBuilder AddIiko(this ContainerBuilder builder)
        {
            builder.Register(_ => Resto.Front.Api.PluginContext.Operations).As<IOperationService>().ExternallyOwned();
            builder.Register(_ => Resto.Front.Api.PluginContext.Notifications).As<INotificationService>().ExternallyOwned();
            builder.Register(_ => Resto.Front.Api.PluginContext.Integration).As<IPluginIntegrationService>().ExternallyOwned();
            builder.Register(ctx => ctx.Resolve<IOperationService>().AuthenticateByPin(ctx.Resolve<IGeneralConstantsService>().IikoUserPin))
                .As<ICredentials>().SingleInstance().ExternallyOwned();
            return builder;
        }

        // One Serilog logger: the caller's configuration, enriched with the plug-in's tags, writing a
        // daily file under <configs folder>/logs. It also becomes Serilog's static Log.Logger.
        public static ContainerBuilder AddLogger(this ContainerBuilder builder, Func<LoggerConfiguration> configuration,
            Func<IComponentContext, Dictionary<string, string>> getTags)
        {
            builder.Register(ctx =>
            {
                var config = configuration();
                foreach (var tag in getTags?.Invoke(ctx) ?? new Dictionary<string, string>())
                    config = config.Enrich.WithProperty(tag.Key, tag.Value);
                var folder = ctx.ResolveOptional<IPluginIntegrationService>()?.GetConfigsDirectoryPath() ?? AppDomain.CurrentDomain.BaseDirectory;
                var logger = config.WriteTo.File(Path.Combine(folder, "logs", "plugin-.log"), rollingInterval: RollingInterval.Day).CreateLogger();
                Log.Logger = logger;
                return logger;
            }).As<ILogger>().SingleInstance();
            return builder;
        }

        public static ContainerBuilder AddAndRegisterWorkers(this ContainerBuilder builder, Assembly assembly, CompositeDisposable subscription)
            => AddAndRegister<IWorker>(builder, assembly, subscription);

        public static ContainerBuilder AddAndRegisterHandlers(this ContainerBuilder builder, Assembly assembly, CompositeDisposable subscription)
            => AddAndRegister<IHandler>(builder, assembly, subscription);

        public static ContainerBuilder AddAndRegisterPaymentProcessors(this ContainerBuilder builder, Assembly assembly, CompositeDisposable subscription)
            => AddAndRegister<IPaymentProcessor>(builder, assembly, subscription);

        public static ContainerBuilder AddGeneralConstantsService<T>(this ContainerBuilder builder) where T : IGeneralConstantsService
        {
            builder.RegisterType<T>().As<IGeneralConstantsService>().SingleInstance();
            return builder;
        }

        // View models (ReactiveObject + IRoutableViewModel) as themselves, views as IViewFor<TViewModel>,
        // and the SDK's dialog service and router window.
        public static ContainerBuilder RegisterScreens(this ContainerBuilder builder, Assembly assembly)
        {
            foreach (var type in Scan(assembly, t => typeof(ReactiveObject).IsAssignableFrom(t) && typeof(IRoutableViewModel).IsAssignableFrom(t)))
                builder.RegisterType(type).AsSelf();
            foreach (var type in Scan(assembly, t => ViewInterfaces(t).Any()))
                builder.RegisterType(type).As(ViewInterfaces(type).ToArray());
            builder.RegisterType<DialogService>().As<IDialogService>().SingleInstance();
            // Without WPF in the runtime (Mono) there is no router window to register.
            if (HasWpf()) RegisterRouter(builder);
            return builder;
        }

        // Each concrete BaseConfigurationService<T> as that base type.
        public static ContainerBuilder RegisterServices(this ContainerBuilder builder, Assembly assembly)
        {
            foreach (var type in Scan(assembly, t => ConfigurationBase(t) != null))
                builder.RegisterType(type).As(ConfigurationBase(type)).SingleInstance();
            return builder;
        }

        public static ContainerBuilder AddPluginConfigurations(this ContainerBuilder builder, Interfaces.IFrontPlugin plugin)
        {
            plugin.Configuration(builder);
            return builder;
        }

        private static bool HasWpf()
        {
            try { return Type.GetType("System.Windows.Window, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null; }
            catch (Exception) { return false; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterRouter(ContainerBuilder builder)
        {
            builder.RegisterType<AppRouterScreen>().InstancePerDependency();
            builder.RegisterType<AppRouter>().InstancePerDependency();
        }

        private static ContainerBuilder AddAndRegister<TMarker>(ContainerBuilder builder, Assembly assembly, CompositeDisposable subscription)
            where TMarker : IDisposable
        {
            var types = Scan(assembly, t => typeof(TMarker).IsAssignableFrom(t));
            if (types.Length == 0) return builder;
            builder.RegisterTypes(types).As<TMarker>().SingleInstance().ExternallyOwned();
            builder.RegisterBuildCallback(scope =>
            {
                foreach (var item in scope.Resolve<IEnumerable<TMarker>>()) subscription.Add(item);
            });
            return builder;
        }

        private static IEnumerable<Type> ViewInterfaces(Type type) => type.GetInterfaces()
            .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IViewFor<>));

        private static Type ConfigurationBase(Type type)
        {
            for (var t = type.BaseType; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(BaseConfigurationService<>)) return t;
            return null;
        }

        // Concrete classes of the assembly that pass the test. Types that cannot load (the WPF ones
        // under Mono) are skipped, as is any type whose inspection throws.
        private static Type[] Scan(Assembly assembly, Func<Type, bool> test)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            return types.Where(t =>
            {
                try { return t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && test(t); }
                catch (Exception) { return false; }
            }).ToArray();
        }
    }
}
