// Stand-in for the vendor's plug-in SDK, written from the plug-in's callers.
using System.Linq;
using System.Windows;
using Autofac;
using Autofac.Core;
using Plugin.Sdk.Wpf.Enums;
using Plugin.Sdk.Wpf.Interfaces;
using Plugin.Sdk.Wpf.Views;
using ReactiveUI;
using Splat;

namespace Plugin.Sdk.Wpf.Services
{
    // Opens a modal AppRouter window over the given screen area showing TViewModel's view. The view
    // model is built in a scope of its own (with the window's AppRouterScreen as IScreen), disposed
    // when the window closes.
    public class DialogService : IDialogService
    {
        private readonly ILifetimeScope _scope;

        public DialogService(ILifetimeScope scope) => _scope = scope;

        public void ShowDialog<TViewModel>(ProcessAttachingType attachingType, Rect screen, params Parameter[] parameters) where TViewModel : class
        {
            var scope = _scope.BeginLifetimeScope();
            var window = scope.Resolve<AppRouter>();
            window.Closed += (_, __) => scope.Dispose();
            var host = window.ViewModel;
            var viewModel = scope.Resolve<TViewModel>(new Parameter[] { new TypedParameter(typeof(IScreen), host) }.Concat(parameters ?? new Parameter[0]));
            if (viewModel is IRoutableViewModel routable) host.Router.NavigationStack.Add(routable);
            var view = Locator.Current.GetService<IViewFor<TViewModel>>();
            if (view != null) view.ViewModel = viewModel;
            window.Content = view;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = screen.Left;
            window.Top = screen.Top;
            window.Width = screen.Width;
            window.Height = screen.Height;
            if (attachingType == ProcessAttachingType.Window)
                window.Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            window.ShowDialog();
        }
    }
}
