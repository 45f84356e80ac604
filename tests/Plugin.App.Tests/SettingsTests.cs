/*
 * Checks plug-in configuration on a fresh harness whose configs directory has no files. The
 * service is expected to return defaults: 10 minutes to change status, an empty source and the
 * server-config placeholder. Save must then raise Changed exactly once and write mcc_config.xml
 * into the host's configs directory. The container afterwards resolves the saved values.
 */
using System.Collections.Generic;
using System.IO;
using System;
using Autofac;
using Plugin.App.Models;
using Plugin.Sdk.Services;
using Xunit;

namespace Plugin.App.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void DefaultsWithoutFiles_SaveIsReadBackAndAnnounced()
        {
            using (var harness = new PluginHarness())
            {
                var service = harness.Container.Resolve<BaseConfigurationService<PluginConfiguration>>();
                Assert.Equal(10, service.Get().MinutesToChangeStatus);
                Assert.Equal(string.Empty, service.Get().YandexEatSource);
                Assert.Equal("<server-config>", harness.Container.Resolve<PluginExtensionConfig>().IikoWebServer);

                var changed = new List<PluginConfiguration>();
                // The subscription ends right after Save, so only events raised by this save are
                // counted.
                using (service.Changed.Subscribe(changed.Add))
                {
                    service.Save(new PluginConfiguration { MinutesToChangeStatus = 5, YandexEatSource = "Yandex", IsEnableSoundNotification = true });
                }

                Assert.Equal(5, Assert.Single(changed).MinutesToChangeStatus);
                Assert.True(File.Exists(Path.Combine(harness.Host.ConfigsDirectory, "mcc_config.xml")));
                // Resolving the configuration again after Save must yield the new values, not the
                // defaults.
                var saved = harness.Container.Resolve<PluginConfiguration>();
                Assert.Equal("Yandex", saved.YandexEatSource);
                Assert.True(saved.IsEnableSoundNotification);
            }
        }
    }
}
