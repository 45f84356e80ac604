/*
 * Shows four order counts from a view model as text in a WPF panel. The view model is held in a
 * dependency property, and the non-generic IViewFor.ViewModel casts through to it. Once the view
 * is activated, four one-way bindings copy the counts into named text elements, and each binding
 * is disposed when the view deactivates.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using Plugin.App.Wpf.ViewModel.Widget;
using ReactiveUI;

namespace Plugin.App.Wpf.View.Widget;

/// <summary>
/// Interaction logic for StatusPanelView.xaml
/// </summary>
public partial class StatusPanelView : IViewFor<StatusPanelViewModel>
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(StatusPanelViewModel), typeof(StatusPanelView));

    public StatusPanelView()
    {
        InitializeComponent();
        this.WhenActivated(d =>
        {
            this.OneWayBind(ViewModel, vm => vm.CountOrders, 
                v => v.DeliveryOrderCount.Text)
                .DisposeWith(d);
            
            this.OneWayBind(ViewModel, vm => vm.CountNewOrders, 
                    v => v.NewOrdersCount.Text)
                .DisposeWith(d);
            
            this.OneWayBind(ViewModel, vm => vm.CountOverdueOrders, 
                    v => v.OverdueOrdersCount.Text)
                .DisposeWith(d);
            
            this.OneWayBind(ViewModel, vm => vm.CountPendingOrders, 
                    v => v.PendingOrdersCount.Text)
                .DisposeWith(d);
        });
    }

    public StatusPanelViewModel ViewModel
    {
        get => (StatusPanelViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // The cast throws InvalidCastException for any object that is not a StatusPanelViewModel,
        // while null passes through and clears the property.
        set => ViewModel = (StatusPanelViewModel)value;
    }
}
