/*
 * Shows or hides a button on load from the bound IsOwnDelivery flag, which defaults to true.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Plugin.App.Wpf.Helpers.Behaviors
{
    public class ButtonVisibleBehavior : Behavior<Button>
    {
        public static readonly DependencyProperty IsOwnDeliveryProperty = DependencyProperty.Register(
            "IsOwnDelivery", typeof(bool), typeof(ButtonVisibleBehavior), new PropertyMetadata(true));
        
        public bool IsOwnDelivery  
        {  
            get { return (bool)GetValue(IsOwnDeliveryProperty); }  
            set { SetValue(IsOwnDeliveryProperty, value); }  
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (_, _) =>
            {
                // Hidden rather than Collapsed, so the hidden button still takes its space in the
                // layout. The check runs only in Loaded, so a flag changed afterwards is not
                // applied.
                AssociatedObject.Visibility = IsOwnDelivery == true ?  Visibility.Visible : Visibility.Hidden;
            };
        }
    }
}
