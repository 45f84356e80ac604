// Plays the host's part for the start: fills the in-memory host of stubs/Resto.Front.Api, sets PluginContext,
// runs a WPF application as the host does, creates EntryPoint and disposes it when the application ends.
using System;
using System.Windows;
using System.Windows.Controls;
using Plugin;
using Plugin.App.Wpf.Resources.Localization;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Host;
using Resto.Front.Api.UI;

namespace Host
{
    public static class Program
    {
        private sealed class ViewManager : IViewManager
        {
        }

        [STAThread]
        public static void Main()
        {
            var host = new InMemoryHost();
            var soup = new Product { Name = "Soup", MeasuringUnitName = "pcs" };
            host.Products.Add(soup);
            host.RemovalTypes.Add(new RemovalType { Name = "No write-off", WriteoffType = WriteoffType.None });
            host.AddCancelCause(new DeliveryCancelCause { Name = Widget.DeleteData });
            host.AddCancelCause(new DeliveryCancelCause { Name = "Late courier" });
            for (var number = 1; number <= 3; number++)
            {
                host.AddOrder(new DeliveryOrder
                {
                    Number = number,
                    Status = OrderStatus.New,
                    ExpectedDeliverTime = DateTime.Now.AddMinutes(30 * number),
                    ResultSum = 250 * number,
                    Items = { new OrderProductItem { Product = soup, Amount = number, ResultSum = 250 * number, Status = OrderItemStatus.Added } }
                });
            }
            host.Install();

            var application = new Application();
            var plugin = new EntryPoint();

            // The host's window holds the buttons that plug-ins register, such as the settings screen's.
            var buttons = new StackPanel();
            foreach (var caption in host.Buttons.Keys)
            {
                var button = new Button { Content = caption, Padding = new Thickness(8) };
                button.Click += (_, _) => host.PressButton(caption, new ViewManager());
                buttons.Children.Add(button);
            }

            application.Run(new Window { Title = "Host", Width = 320, SizeToContent = SizeToContent.Height, Content = buttons });
            plugin.Dispose();
        }
    }
}
