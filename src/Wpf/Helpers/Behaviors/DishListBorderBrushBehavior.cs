/*
 * Sets a Border's outline color from the order status: it is applied to the current status on load
 * and again on each later change of OrderStatus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using Plugin.App.Enums;

namespace Plugin.App.Wpf.Helpers.Behaviors
{
    public class DishListBorderBrushBehavior : Behavior<Border>
    {
        public static readonly DependencyProperty OrderStatusProperty = DependencyProperty.Register(
            "OrderStatus", typeof(DeliveryOrderStatus), typeof(DishListBorderBrushBehavior),
            new PropertyMetadata(DeliveryOrderStatus.New));

        public DeliveryOrderStatus OrderStatus
        {
            get { return (DeliveryOrderStatus)GetValue(OrderStatusProperty); }
            set { SetValue(OrderStatusProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (_, _) =>
            {
                UpdateControl(OrderStatus);
            };
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Skips changes that arrive before attach and changes that leave the status the same;
            // the new value is read from the event args rather than from the property.
            if (e.Property == OrderStatusProperty && AssociatedObject != null && (DeliveryOrderStatus)e.NewValue != (DeliveryOrderStatus)e.OldValue)
            {
                UpdateControl((DeliveryOrderStatus)e.NewValue);
            }
        }

        private void UpdateControl(DeliveryOrderStatus status)
        {
            // New gives the light gray brush, and Pending and Overdue the black one; any other
            // status leaves the current brush. The checks are separate ifs, but a status matches
            // at most one of them. A key missing from the resources gives a null brush.
            if (status == DeliveryOrderStatus.New)
            {
                AssociatedObject.BorderBrush = AssociatedObject.TryFindResource("LightGrayColorBrush") as Brush;
            }

            if (status == DeliveryOrderStatus.Pending)
            {
                AssociatedObject.BorderBrush = AssociatedObject.TryFindResource("BlackColorBrush") as Brush;
            }

            if (status == DeliveryOrderStatus.Overdue)
            {
                AssociatedObject.BorderBrush = AssociatedObject.TryFindResource("BlackColorBrush") as Brush;
            }
        }
    }
}
