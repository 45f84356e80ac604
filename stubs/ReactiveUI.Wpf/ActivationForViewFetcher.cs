// Stand-in for ReactiveUI.WPF, written from the plug-in's needs: WhenActivated in a WPF view follows Loaded/Unloaded.
using System;
using System.Reactive.Linq;
using System.Windows;

namespace ReactiveUI.Wpf;

public class ActivationForViewFetcher : IActivationForViewFetcher
{
    // Asked for every activatable view, also under Mono: compares names so as to load no WPF type.
    public int GetAffinityForView(Type view)
    {
        for (var type = view; type != null; type = type.BaseType)
            if (type.FullName == "System.Windows.FrameworkElement") return 10;
        return 0;
    }

    public IObservable<bool> GetActivationForView(IActivatableView view)
    {
        var element = (FrameworkElement)view;
        var loaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
            h => element.Loaded += h, h => element.Loaded -= h).Select(_ => true);
        var unloaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
            h => element.Unloaded += h, h => element.Unloaded -= h).Select(_ => false);
        return loaded.Merge(unloaded).DistinctUntilChanged();
    }
}
