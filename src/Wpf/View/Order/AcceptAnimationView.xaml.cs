/*
 * Code-behind through which ReactiveUI attaches an AcceptAnimationViewModel; the ViewModel
 * dependency property's change callback sets DataContext, so the XAML bindings see the confirm
 * card's view model.
 */
using System.Windows;
using Plugin.App.Wpf.ViewModel.Order;
using ReactiveUI;

namespace Plugin.App.Wpf.View.Order;

/// <summary>
/// Interaction logic for AcceptAnimationView.xaml
/// </summary>
public partial class AcceptAnimationView : IViewFor<AcceptAnimationViewModel>
{
    /// <summary>
    /// The callback runs only when the value actually changes, so setting the same view model again
    /// leaves DataContext alone.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(AcceptAnimationViewModel), typeof(AcceptAnimationView),
        new PropertyMetadata((d, e) => ((FrameworkElement)d).DataContext = e.NewValue));

    public AcceptAnimationView()
    {
        InitializeComponent();
    }

    public AcceptAnimationViewModel ViewModel
    {
        get => (AcceptAnimationViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (AcceptAnimationViewModel)value;
    }
}
