/*
 * Code-behind through which ReactiveUI attaches a CauseCancelViewModel; each new value of the
 * ViewModel dependency property becomes the DataContext that the cause list's XAML binds to.
 */
using System.Windows;
using Plugin.App.Wpf.ViewModel.Order;
using ReactiveUI;

namespace Plugin.App.Wpf.View.Order;

/// <summary>
/// Interaction logic for CauseCancelView.xaml
/// </summary>
public partial class CauseCancelView : IViewFor<CauseCancelViewModel>
{
    /// <summary>
    /// The callback runs only when the value actually changes, so reassigning the same view model
    /// does nothing.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(CauseCancelViewModel), typeof(CauseCancelView),
        new PropertyMetadata((d, e) => ((FrameworkElement)d).DataContext = e.NewValue));

    public CauseCancelView()
    {
        InitializeComponent();
    }

    public CauseCancelViewModel ViewModel
    {
        get => (CauseCancelViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (CauseCancelViewModel)value;
    }
}
