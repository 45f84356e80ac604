// Stand-in for the vendor's plug-in SDK, written from the plug-in's callers.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Resto.Front.Api.UI;

namespace Plugin.Sdk.Wpf.Controls
{
    // A text box for Text; ViewManager is kept for the host's on-screen keyboard, which it does not open.
    public class TouchInputWithDescription : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string),
            typeof(TouchInputWithDescription), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ViewManagerProperty = DependencyProperty.Register(nameof(ViewManager), typeof(IViewManager),
            typeof(TouchInputWithDescription));

        public TouchInputWithDescription()
        {
            var box = new TextBox();
            box.SetBinding(TextBox.TextProperty, new Binding(nameof(Text)) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            Content = box;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public IViewManager ViewManager
        {
            get => (IViewManager)GetValue(ViewManagerProperty);
            set => SetValue(ViewManagerProperty, value);
        }
    }
}
