/*
 * Shows a time of day on a TextBlock in 24-hour HH:mm form: the expected time plus the time shift.
 * The text is written when the TextBlock loads and again whenever TimeTransfer changes; a later
 * change to ExpectedTime alone does not rewrite it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Plugin.App.Wpf.Helpers.Behaviors
{
    public class ButtonAcceptTimeBehaviors : Behavior<TextBlock>
    {
        public static readonly DependencyProperty TimeTransferProperty = DependencyProperty.Register(
            "TimeTransfer", typeof(TimeSpan), typeof(ButtonAcceptTimeBehaviors),
            new PropertyMetadata(default(TimeSpan)));

        public TimeSpan? TimeTransfer
        {
            get { return (TimeSpan)GetValue(TimeTransferProperty); }
            set { SetValue(TimeTransferProperty, value); }
        }
        
        public static readonly DependencyProperty ExpectedTimeProperty = DependencyProperty.Register(
            "ExpectedTime", typeof(DateTime), typeof(ButtonAcceptTimeBehaviors),
            new PropertyMetadata(default(DateTime)));

        public DateTime? ExpectedTime
        {
            get { return (DateTime)GetValue(ExpectedTimeProperty); }
            set { SetValue(ExpectedTimeProperty, value); }
        }
        
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (_, _) =>
            {
                if (ExpectedTime.HasValue)
                {
                    // The shift is added to the full DateTime and only hours and minutes are
                    // shown, so 18:40 plus 00:30 reads 19:10, and 23:50 plus 00:20 reads 00:10
                    // with the day change hidden.
                    AssociatedObject.Text = TimeTransfer == null
                        ? ExpectedTime?.ToString("HH:mm")
                        : ExpectedTime?.Add(TimeTransfer.Value).ToString("HH:mm");
                }
            };
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Applies the same formula as on load when the TimeTransfer binding updates after
            // attach.
            if (e.Property == TimeTransferProperty && e.NewValue != null && AssociatedObject != null)
            {
                AssociatedObject.Text = TimeTransfer == null
                    ? ExpectedTime?.ToString("HH:mm")
                    : ExpectedTime?.Add(TimeTransfer.Value).ToString("HH:mm");
            }
        }
    }
}
