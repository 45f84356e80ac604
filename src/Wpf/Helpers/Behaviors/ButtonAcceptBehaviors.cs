/*
 * Colors a Border from an order status and a time shift, both bound as dependency properties.
 * Update runs once on attach and again on every property change of the behavior, so border and
 * background follow the bound values; it does nothing until the behavior is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using Plugin.App.Enums;

namespace Plugin.App.Wpf.Helpers.Behaviors
{
    public class ButtonAcceptBehaviors : Behavior<Border>
    {
        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register(
            "Status", typeof(DeliveryOrderStatus), typeof(ButtonAcceptBehaviors),
            new PropertyMetadata(DeliveryOrderStatus.New));
        
        public DeliveryOrderStatus? Status  
        {  
            get { return (DeliveryOrderStatus)GetValue(StatusProperty); }  
            set { SetValue(StatusProperty, value);}  
        }

        public static readonly DependencyProperty TimeTransferProperty = DependencyProperty.Register(
            "TimeTransfer", typeof(TimeSpan), typeof(ButtonAcceptBehaviors),
            new PropertyMetadata(default(TimeSpan)));

        public TimeSpan? TimeTransfer
        {
            get { return (TimeSpan)GetValue(TimeTransferProperty); }
            set { SetValue(TimeTransferProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Update();
        }

        void Update()
        {
            if (AssociatedObject != null && Status.HasValue && TimeTransfer.HasValue)
            {
                // A New order is green when no time shift is set (TimeTransfer is zero) and orange
                // otherwise; for example, a shift of 00:15 makes both the border and the
                // background orange. The return keeps the status switches below from repainting
                // it. Brushes are looked up by key up the element tree, and a missing key gives a
                // null brush.
                if (Status == DeliveryOrderStatus.New)
                {
                    AssociatedObject.BorderBrush = (TimeTransfer == TimeSpan.Zero)
                        ? AssociatedObject.TryFindResource("GreenColorBrush") as Brush
                        : AssociatedObject.TryFindResource("OrangeColorBrush") as Brush;
                    
                    AssociatedObject.Background = (TimeTransfer == TimeSpan.Zero)
                        ? AssociatedObject.TryFindResource("GreenColorBrush") as Brush
                        : AssociatedObject.TryFindResource("OrangeColorBrush") as Brush;
                    return;
                }
                
                // Pending and Overdue both get the white border, so only the background below
                // tells them apart.
                AssociatedObject.BorderBrush = Status switch
                {
                    DeliveryOrderStatus.Pending => AssociatedObject.TryFindResource("WhiteColorBrush")
                        as Brush,
                    DeliveryOrderStatus.Overdue => AssociatedObject.TryFindResource("WhiteColorBrush")
                        as Brush
                };
                
                // Pending gets orange and Overdue red; any other status keeps its current
                // background.
                AssociatedObject.Background = Status switch
                {
                    DeliveryOrderStatus.Pending => AssociatedObject.TryFindResource("OrangeColorBrush")
                        as Brush,
                    DeliveryOrderStatus.Overdue => AssociatedObject.TryFindResource("RedColorBrush")
                        as Brush,
                    _ => AssociatedObject.Background
                };
            }
        }

        /// <summary>
        /// Fires for each dependency property change on the behavior, so Status and TimeTransfer
        /// both recolor through Update; before attach, the null check in Update makes this a no-op.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            Update();
        }
    }
}
