/*
 * A TextBlock that shortens its text on load to CountChar characters plus an ellipsis.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Plugin.App.Wpf.Helpers
{
    public class TextBlockExt : TextBlock
    {
        public int CountChar  
        {  
            get { return (int)GetValue(CountCharProperty); }  
            set { SetValue(CountCharProperty, value); }  
        }  
        public static readonly DependencyProperty CountCharProperty = DependencyProperty.Register("CountChar", typeof(int), typeof(TextBlockExt), new PropertyMetadata(0));

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Loaded += (_, _) =>
            {
                // A CountChar of 0 turns this off; with 5, "Margherita" becomes "Margh...", eight
                // characters in all.
                if (!string.IsNullOrWhiteSpace(Text) && CountChar != 0 && Text.Length > CountChar)
                {
                    Text = Text[..CountChar] + "...";
                }
            };
        }
    }
}
