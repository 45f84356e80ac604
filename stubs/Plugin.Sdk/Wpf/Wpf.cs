// Stand-in for the vendor's plug-in SDK, written from the plug-in's callers.
using System.Windows;
using Autofac;
using Autofac.Core;
using Plugin.Sdk.Wpf.Enums;

namespace Plugin.Sdk.Wpf
{
    public static class PluginContext
    {
        public static IContainer Container { get; private set; }

        public static void SetContainer(IContainer container) => Container = container;
    }
}

namespace Plugin.Sdk.Wpf.Enums
{
    public enum ProcessAttachingType { Process, Window }
}

namespace Plugin.Sdk.Wpf.Extensions
{
    public static class ViewExtensions
    {
        public static Application Application { get; private set; }

        // Remembers the host's application; without one, creates one that only an explicit
        // Shutdown ends, so closing the plug-in's windows leaves the host running.
        public static void Initialize(Application application)
        {
            Application = application ?? Application.Current ?? new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
        }
    }
}

namespace Plugin.Sdk.Wpf.Helpers
{
    public static class ScreenHelper
    {
        public static Rect GetPrimaryScreen() => SystemParameters.WorkArea;
    }
}

namespace Plugin.Sdk.Wpf.Interfaces
{
    public interface IDialogService
    {
        void ShowDialog<TViewModel>(ProcessAttachingType attachingType, Rect screen, params Parameter[] parameters) where TViewModel : class;
    }
}
