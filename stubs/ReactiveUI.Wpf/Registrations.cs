// Stand-in for ReactiveUI.WPF, written from the plug-in's needs; ReactiveUI's start creates this class by name.
using System;
using System.Reactive.Concurrency;
using Splat;

namespace ReactiveUI.Wpf;

// Names no WPF type in its own bodies: it runs under Mono too, where PresentationFramework is missing.
public class Registrations : IWantsToRegisterStuff
{
    public void Register(Action<Func<object>, Type> registerFunction)
    {
        registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
        registerFunction(() => new DependencyObjectObservableForProperty(), typeof(ICreatesObservableForProperty));
        if (!ModeDetector.InUnitTestRunner())
            RxApp.MainThreadScheduler = new WaitForDispatcherScheduler(() => DispatcherScheduler.Current);
    }
}
