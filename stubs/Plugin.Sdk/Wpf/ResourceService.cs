// Stand-in for the vendor's plug-in SDK, written from the plug-in's callers.
using System;
using System.Linq;
using System.Windows;

namespace Plugin.Sdk.Wpf.Services
{
    public abstract class ResourceService
    {
        protected abstract string DarkThemeUri { get; }
        protected abstract string LightThemeUri { get; }
        protected abstract bool IsDarkTheme { get; }

        // Merges the chosen theme into the application's resources, once.
        protected void Load()
        {
            var application = Application.Current;
            if (application == null) return;
            var path = IsDarkTheme ? DarkThemeUri : LightThemeUri;
            var uri = new Uri(path.StartsWith("/") ? "pack://application:,,," + path : path, UriKind.RelativeOrAbsolute);
            var merged = application.Resources.MergedDictionaries;
            if (merged.Any(d => d.Source == uri)) return;
            merged.Add(new ResourceDictionary { Source = uri });
        }
    }
}
