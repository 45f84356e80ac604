/*
 * Code-behind for an order card: ReactiveUI sets its OrderViewModel, the ViewModel dependency
 * property mirrors it into DataContext for the XAML bindings, and every size change writes the
 * rendered height back while a view model is set.
 */
using System.Windows;
using Plugin.App.Wpf.ViewModel.Order;
using ReactiveUI;

namespace Plugin.App.Wpf.View.Order;

/// <summary>
/// Interaction logic for OrderView.xaml
/// </summary>
public partial class OrderView : IViewFor<OrderViewModel>
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(OrderViewModel), typeof(OrderView),
        new PropertyMetadata((d, e) => ((FrameworkElement)d).DataContext = e.NewValue));

    public OrderView()
    {
        InitializeComponent();
        // Cards that replace this one keep its height.
        SizeChanged += (_, e) => { if (ViewModel != null) ViewModel.Height = e.NewSize.Height; };
    }

    public OrderViewModel ViewModel
    {
        get => (OrderViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // The untyped setter casts, so assigning another view model type throws
        // InvalidCastException.
        set => ViewModel = (OrderViewModel)value;
    }
}
