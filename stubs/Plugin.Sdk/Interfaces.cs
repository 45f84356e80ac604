// Stand-in for the vendor's plug-in SDK, written from the plug-in's callers.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Autofac;

namespace Plugin.Sdk.Interfaces
{
    public interface IFrontPlugin : IDisposable
    {
        void Configuration(ContainerBuilder builder);
        void Run(IContainer container, CompositeDisposable subscription);
        void Stop(IContainer container);
        Dictionary<string, string> GetTags(IComponentContext context);
    }

    public interface IGeneralConstantsService
    {
        int PluginLicenseModuleId { get; }
        string IikoUserPin { get; }
        string AppMetricaToken { get; }
        string SentryDsn { get; }
        string ElkUrl { get; }
        string ProjectName { get; }
        string ReleaseVersion { get; }
        string ReleaseType { get; }
    }

    // Markers found by the AddAndRegister* scans: built once when the container is built and
    // disposed with the plug-in's subscriptions. The plug-in implements none of them.
    public interface IWorker : IDisposable { }
    public interface IHandler : IDisposable { }
    public interface IPaymentProcessor : IDisposable { }

    // Classes marked with it are resolved by CreateAllWithPrecreationAttribute right after Build.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PrecreationAttribute : Attribute { }
}
