/*
 * Sets a TextBlock's caption to one of two localized, upper-cased strings, depending on whether a
 * time shift is set. The text is first written when the TextBlock loads and is rewritten whenever
 * TimeTransfer changes after that.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using Plugin.App.Wpf.Resources.Localization;

namespace Plugin.App.Wpf.Helpers.Behaviors
{
    public class ButtonAcceptTextBehaviors : Behavior<TextBlock>
    {
        public static readonly DependencyProperty TimeTransferProperty = DependencyProperty.Register(
            "TimeTransfer", typeof(TimeSpan), typeof(ButtonAcceptTextBehaviors),
            new PropertyMetadata(default(TimeSpan)));

        public TimeSpan? TimeTransfer
        {
            get { return (TimeSpan)GetValue(TimeTransferProperty); }
            set { SetValue(TimeTransferProperty, value); }
        }
        
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (_, _) =>
            {
                if (TimeTransfer.HasValue)
                {
                    AssociatedObject.Text = GetTextElement(TimeTransfer);
                }
            };
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only TimeTransfer changes matter here, and only once attached, because the text is
            // written onto AssociatedObject.
            if (e.Property == TimeTransferProperty && e.NewValue != null && AssociatedObject != null)
            {
                AssociatedObject.Text = GetTextElement(TimeTransfer);
            }
        }

        private string GetTextElement(TimeSpan? timeTransfer)
        {
            // A non-zero shift picks the TimeTransfer resource string and zero picks Accept; for
            // example, 00:10 gives the former. ToUpper follows the current culture.
            if (timeTransfer != TimeSpan.Zero)
            {
                return Widget.TimeTransfer.ToUpper();
            }
            return Widget.Accept.ToUpper();
        }
    }
}
