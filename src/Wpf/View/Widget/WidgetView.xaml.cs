using System.Windows;
using Plugin.App.Helpers;
using Plugin.App.Services;
using Plugin.App.Wpf.ViewModel.Widget;
using ReactiveUI;

namespace Plugin.App.Wpf.View.Widget;

/// <summary>
/// Interaction logic for WidgetView.xaml
/// </summary>
public partial class WidgetView : IViewFor<WidgetViewModel>
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(WidgetViewModel), typeof(WidgetView),
        new PropertyMetadata((d, e) => ((FrameworkElement)d).DataContext = e.NewValue));

    public WidgetView(WidgetViewModel viewModel)
    {
        // Merges the theme whose brushes the cards and their behaviors look up.
        _ = new ResourceService();
        InitializeComponent();
        ViewModel = viewModel;

        // The widget reports its opening and closing; the view model shows the order list while it is open.
        Loaded += (_, _) => RxWindowHelper.WidgetOpenStatus.OnNext(true);
        Closed += (_, _) => RxWindowHelper.WidgetOpenStatus.OnNext(false);
    }

    public WidgetViewModel ViewModel
    {
        get => (WidgetViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (WidgetViewModel)value;
    }
}
