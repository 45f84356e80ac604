/*
 * Renders text as a QR image in vector form with error-correction level Q; null text is encoded as
 * an empty string and pixelsPerModule sets each module's size.
 */
using System.Windows.Media;
using QRCoder;

namespace Plugin.App.Wpf.Extension
{
    public static class QrCodeExtensions
    {
        /// <summary>
        /// The text as a QR code image.
        /// </summary>
        public static DrawingImage GetQrCode(this string text, int pixelsPerModule)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(text ?? string.Empty, QRCodeGenerator.ECCLevel.Q))
            {
                return new XamlQRCode(data).GetGraphic(pixelsPerModule);
            }
        }
    }
}
