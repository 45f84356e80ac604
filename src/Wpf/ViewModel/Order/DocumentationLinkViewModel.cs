/*
 * A card that shows a QR code. The code is built once, in the constructor, from the localized
 * LinkQrCode text by the GetQrCode extension with 150 passed in; everything else comes from
 * BaseCardViewModel.
 */
using Plugin.App.Interfaces;
using Plugin.App.Wpf.Extension;

namespace Plugin.App.Wpf.ViewModel.Order
{
    using System.Windows.Media;
    using Models;
    using Resources.Localization;
    using Resto.Front.Api.Data.Orders;
    using ReactiveUI.Fody.Helpers;

    public class DocumentationLinkViewModel : BaseCardViewModel
    {
        [Reactive] 
        public DrawingImage QrCode { get; set; }
        
        public DocumentationLinkViewModel(
            IOrderService orderService,
            EntityPluginViewEvent<IDeliveryOrder> viewEvent) : base(orderService, viewEvent)
        {
            QrCode = Setting.LinkQrCode.GetQrCode(150);
        }
    }
}
