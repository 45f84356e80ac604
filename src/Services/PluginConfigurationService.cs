/*
 * Gives the base configuration service its defaults and the names of the base and the active
 * configuration files for this plugin.
 */
using LazyCache;
using Plugin.App.Models;
using Plugin.Sdk.Services;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App.Services
{
    public class PluginConfigurationService : BaseConfigurationService<PluginConfiguration>
    {
        public PluginConfigurationService(IPluginIntegrationService integrationService, IAppCache appCache,
            ILogger logger) : base(integrationService, appCache, logger)
        {
        }

        /// <summary>
        /// Defaults: MinutesToChangeStatus 10, both transfer steps 15, every source string empty,
        /// and both sound notification and debug off.
        /// </summary>
        protected override PluginConfiguration GetDefaultConfig()
        {
            return new PluginConfiguration()
            {
                MinutesToChangeStatus = 10,
                StepTimeTransferDelivery = 15,
                StepTimeTransferPreorder = 15,
                OtherSource = string.Empty,
                DeliveryClubSource = string.Empty,
                OwnDeliverySource = string.Empty,
                YandexEatSource = string.Empty,
                IsEnableSoundNotification = false,
                IsDebug = false,
            };
        }

        protected override string BaseConfigFileName => "base.mcc_config.xml";
        protected override string ConfigFileName => "mcc_config.xml";
    }
}
