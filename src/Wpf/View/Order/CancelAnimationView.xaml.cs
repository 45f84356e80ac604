/*
 * Code-behind through which ReactiveUI attaches a CancelAnimationViewModel; each new value of the
 * ViewModel dependency property is copied into DataContext for the cancel card's XAML bindings.
 */
using System.Windows;
using Plugin.App.Wpf.ViewModel.Order;
using ReactiveUI;

namespace Plugin.App.Wpf.View.Order;

/// <summary>
/// Interaction logic for CancelAnimationView.xaml
/// </summary>
public partial class CancelAnimationView : IViewFor<CancelAnimationViewModel>
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(CancelAnimationViewModel), typeof(CancelAnimationView),
        new PropertyMetadata((d, e) => ((FrameworkElement)d).DataContext = e.NewValue));

    public CancelAnimationView()
    {
        InitializeComponent();
    }

    public CancelAnimationViewModel ViewModel
    {
        get => (CancelAnimationViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // The untyped setter casts, so assigning another view model type throws
        // InvalidCastException.
        set => ViewModel = (CancelAnimationViewModel)value;
    }
}
