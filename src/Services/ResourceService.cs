/*
 * Points the SDK resource service at the dark and light theme dictionaries in the SDK WPF
 * assembly, always reports the light theme, and loads the resources as soon as it is constructed.
 */
using Plugin.Sdk.Wpf.Services;

namespace Plugin.App.Services
{
    public class ResourceService : Plugin.Sdk.Wpf.Services.ResourceService
    {
        protected override string DarkThemeUri =>
            "/Plugin.Sdk.V8.Wpf;component/Styles/theme.colors.dark.xaml";

        protected override string LightThemeUri =>
            "/Plugin.Sdk.V8.Wpf;component/Styles/theme.colors.light.xaml";

        public ResourceService() => Load();

        protected override bool IsDarkTheme => false;
    }
}
