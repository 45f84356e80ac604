/*
 * Opens the plugin's two windows. The settings dialog goes through the dialog service, and the
 * widget window is resolved from the Splat locator and shown modally on the WPF dispatcher.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Plugin.App.Enums;
using Plugin.App.Interfaces;
using Plugin.App.Wpf.View;
using Plugin.App.Wpf.ViewModel;
using Plugin.App.Wpf.ViewModel.Widget;
using Plugin.Sdk.Wpf.Enums;
using Plugin.Sdk.Wpf.Helpers;
using Plugin.Sdk.Wpf.Interfaces;
using ReactiveUI;
using Resto.Front.Api.UI;
using Serilog;
using Splat;
using Window = System.Windows.Window;
using Autofac;

namespace Plugin.App.Services
{
    public class ViewService : IViewService
    {
        private readonly IDialogService _dialogService;
        private readonly ILogger _logger;
        
        public ViewService(IDialogService dialogService, ILogger logger)
        {
            _dialogService = dialogService;
            _logger = logger;
        }

        public void ShowConfiguration(IViewManager viewManager)
        {
            // The view manager is passed as the named parameter "viewManager" so the dialog
            // service can supply it to the settings view model, and the dialog opens on the
            // primary screen.
            _dialogService.ShowDialog<WidgetSettingsViewModel>(ProcessAttachingType.Process,
                ScreenHelper.GetPrimaryScreen(), new NamedParameter("viewManager", viewManager));
        }

        public void ShowWidget()
        {
            // The work is queued on the UI dispatcher, so this returns before the window appears.
            // If there is no current Application, nothing happens.
            Application.Current?.Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    // If the resolved view is not a Window, the cast gives null and nothing is
                    // shown. Any exception from resolving or showing the window is logged, not
                    // rethrown.
                    var window = Splat.Locator.Current.GetService<IViewFor<WidgetViewModel>>() as Window;
                    window?.ShowDialog();
                }
                catch (Exception ex)
                {
                    _logger?.Error(ex, ex.Message);
                }
            });
        }
    }
}
