// Stand-in for the vendor's plug-in SDK, written from the plug-in's callers.
using System.Windows;
using Plugin.Sdk.Wpf.Views;
using ReactiveUI;

namespace Plugin.Sdk.Wpf.ViewModels
{
    public class AppRouterScreen : ReactiveObject, IScreen
    {
        public RoutingState Router { get; } = new RoutingState();
        // Kept in an object field so that this type still loads where WPF doesn't (Mono).
        private object _view;

        public AppRouter View
        {
            get => (AppRouter)_view;
            set => _view = value;
        }
    }
}

namespace Plugin.Sdk.Wpf.Views
{
    using Plugin.Sdk.Wpf.ViewModels;

    // The plug-in's dialog window; its screen knows it, so view models reach its Dispatcher.
    public class AppRouter : Window, IViewFor<AppRouterScreen>
    {
        public AppRouter(AppRouterScreen viewModel)
        {
            ViewModel = viewModel;
            viewModel.View = this;
        }

        public AppRouterScreen ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (AppRouterScreen)value;
        }
    }
}
