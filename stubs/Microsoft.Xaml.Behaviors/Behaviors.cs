// Stand-in for Microsoft.Xaml.Behaviors.Wpf, written from the plug-in's callers: Behavior<T> and Interaction.Behaviors.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior : Animatable
    {
        protected DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject obj)
        {
            if (ReferenceEquals(obj, AssociatedObject)) return;
            // Unlike the library, whose Attach also throws InvalidOperationException when the
            // element is not of the behavior's associated type, this stub accepts any element. A
            // mismatched Behavior<T> then fails only when its AssociatedObject is cast.
            if (AssociatedObject != null) throw new InvalidOperationException("A behavior can be attached to one element only.");
            AssociatedObject = obj;
            OnAttached();
        }

        public void Detach()
        {
            if (AssociatedObject == null) return;
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        DependencyObject owner;

        public BehaviorCollection() => ((INotifyCollectionChanged)this).CollectionChanged += OnItemsChanged;

        internal void Attach(DependencyObject obj)
        {
            owner = obj;
            foreach (var behavior in this) behavior.Attach(obj);
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (owner == null) return;
            if (e.OldItems != null) foreach (Behavior behavior in e.OldItems) behavior.Detach();
            if (e.NewItems != null) foreach (Behavior behavior in e.NewItems) behavior.Attach(owner);
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public static class Interaction
    {
        // Registered as "ShadowBehaviors" so that XAML goes through GetBehaviors instead of the property itself.
        static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj.GetValue(BehaviorsProperty) is BehaviorCollection behaviors) return behaviors;
            behaviors = new BehaviorCollection();
            obj.SetValue(BehaviorsProperty, behaviors);
            behaviors.Attach(obj);
            return behaviors;
        }
    }
}
