/*
 * Code-behind through which ReactiveUI attaches a CauseNoDishViewModel; each new value of the
 * ViewModel dependency property becomes the DataContext that this card's XAML binds to.
 */
using System.Windows;
using Plugin.App.Wpf.ViewModel.Order;
using ReactiveUI;

namespace Plugin.App.Wpf.View.Order;

/// <summary>
/// Interaction logic for CauseNoDishView.xaml
/// </summary>
public partial class CauseNoDishView : IViewFor<CauseNoDishViewModel>
{
    /// <summary>
    /// The callback runs only when the value actually changes, so reassigning the same view model
    /// does nothing.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(CauseNoDishViewModel), typeof(CauseNoDishView),
        new PropertyMetadata((d, e) => ((FrameworkElement)d).DataContext = e.NewValue));

    public CauseNoDishView()
    {
        InitializeComponent();
    }

    public CauseNoDishViewModel ViewModel
    {
        get => (CauseNoDishViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (CauseNoDishViewModel)value;
    }
}
