// Stand-in for ReactiveUI.WPF, written from the plug-in's needs: changes of dependency properties, so that Bind carries view edits back.
using System;
using System.ComponentModel;
using Expression = System.Linq.Expressions.Expression;
using System.Reactive.Linq;
using System.Reflection;
using System.Windows;

namespace ReactiveUI.Wpf;

public class DependencyObjectObservableForProperty : ICreatesObservableForProperty
{
    // Names only WindowsBase types, which Mono has: ReactiveUI asks this for every WhenAnyValue.
    public int GetAffinityForObject(Type type, string propertyName, bool beforeChanged = false) =>
        !beforeChanged && typeof(DependencyObject).IsAssignableFrom(type) && Find(type, propertyName) != null ? 4 : 0;

    public IObservable<IObservedChange<object, object>> GetNotificationForProperty(
        object sender, Expression expression, string propertyName, bool beforeChanged = false, bool suppressWarnings = false)
    {
        var descriptor = DependencyPropertyDescriptor.FromProperty(Find(sender.GetType(), propertyName), sender.GetType());
        return Observable.Create<IObservedChange<object, object>>(observer =>
        {
            EventHandler handler = (_, _) => observer.OnNext(new ObservedChange<object, object>(sender, expression, default));
            descriptor.AddValueChanged(sender, handler);
            return () => descriptor.RemoveValueChanged(sender, handler);
        });
    }

    static DependencyProperty Find(Type type, string propertyName) =>
        type.GetField(propertyName + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
            ?.GetValue(null) as DependencyProperty;
}
