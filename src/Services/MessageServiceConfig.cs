/*
 * Ties PluginExtensionConfig to a base XML file, an installation XML file and a default instance,
 * through the SDK's BaseConfigurationService, which FrontPlugin resolves to register
 * PluginExtensionConfig.
 */
using LazyCache;
using Plugin.App.Models;
using Plugin.Sdk.Services;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App.Services
{
    /// <summary>
    /// Конфиг файлов плагина всего
    /// </summary>
    public class MessageServiceConfig : BaseConfigurationService<PluginExtensionConfig>
    {
        public MessageServiceConfig
        (
            IPluginIntegrationService integrationService,
            IAppCache appCache,
            ILogger logger
        )
            : base(integrationService, appCache, logger)
        {

        }

        /// <summary>
        /// Only IikoWebServer is set; every other property keeps its type default.
        /// </summary>
        protected override PluginExtensionConfig GetDefaultConfig()
        {
            return new PluginExtensionConfig
            {
				IikoWebServer = "<server-config>"
            };
        }

        protected override string BaseConfigFileName => "base.mcc_IikoWeb.config.xml";

        protected override string ConfigFileName => "mcc_IikoWeb.config.xml";
    }

}
