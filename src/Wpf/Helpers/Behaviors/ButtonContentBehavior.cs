/*
 * Replaces a button's content with two bound strings joined end to end once the button loads.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Plugin.App.Wpf.Helpers.Behaviors
{
    public class ButtonContentBehavior : Behavior<Button>
    {
        public static readonly DependencyProperty FirstValueProperty = DependencyProperty.Register(
            "FirstValue", typeof(string), typeof(ButtonContentBehavior), new PropertyMetadata(string.Empty));
        
        public string FirstValue  
        {  
            get { return (string)GetValue(FirstValueProperty); }  
            set { SetValue(FirstValueProperty, value); }  
        }
        
        public static readonly DependencyProperty SecondValueProperty = DependencyProperty.Register(
            "SecondValue", typeof(string), typeof(ButtonContentBehavior), new PropertyMetadata(string.Empty));
        
        public string SecondValue  
        {  
            get { return (string)GetValue(SecondValueProperty); }  
            set { SetValue(SecondValueProperty, value); }  
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (_, _) =>
            {
                // Both parts must be non-empty, otherwise the existing content stays; for example,
                // "12" and "B" give "12B", while an unset SecondValue, which defaults to empty,
                // leaves the XAML content in place. Values bound later are not applied, because
                // this runs only in the Loaded handler.
                AssociatedObject.Content = !string.IsNullOrEmpty(FirstValue) && !string.IsNullOrEmpty(SecondValue)
                    ? FirstValue + SecondValue
                    : AssociatedObject.Content;
            };
        }
    }
}
