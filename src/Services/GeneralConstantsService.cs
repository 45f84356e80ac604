/*
 * Holds the plugin's fixed identity and release values: consts for use in attributes and other
 * code, plus the IGeneralConstantsService properties that the SDK reads for licensing, logging and
 * error reporting.
 */
using Plugin.Sdk.Interfaces;

namespace Plugin.App.Services
{
    public sealed class GeneralConstantsService : IGeneralConstantsService
    {
        /// <summary>
        /// Id модуля сборки
        /// </summary>
        public const int PluginLicense = 21016318;
        /// <summary>
        /// Имя плагина
        /// </summary>
        public const string PluginName = "iiko-Mini-Call-Center";
        /// <summary>
        /// Id плагина
        /// </summary>
        public const string PluginId = "708C9DAD-F769-4E6D-8B4D-5557D5E1D326";
        /// <summary>
        /// Причина переноса времени доставки
        /// </summary>
        public const string CausePostponementOfDeliveryTime = "956ac253-5644-48fa-b85a-4b71d35e0e10";
        /// <summary>
        /// Версия плагина
        /// </summary>
        public const string Version = "0.1.65";
        /// <inheritdoc/>
        public int PluginLicenseModuleId => PluginLicense;
        /// <inheritdoc/>
        public string IikoUserPin => "<user-pin>";
        /// <inheritdoc/>
        public string AppMetricaToken { get; }
        /// <inheritdoc/>
        public string SentryDsn => "https://<sentry-key>@sentry.vendor.example/37";
        /// <inheritdoc/>
        public string ElkUrl => "https://logs.vendor.example";
        /// <inheritdoc/>
        public string ProjectName => "iiko-mini-call-center-v8";
        /// <inheritdoc/>
        public string ReleaseVersion => Version;
        /// <inheritdoc/>
        public string ReleaseType => "dev";
    }
}
