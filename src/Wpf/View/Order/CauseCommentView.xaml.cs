/*
 * Code-behind through which ReactiveUI attaches a CauseCommentViewModel; each new value of the
 * ViewModel dependency property becomes the DataContext that the comment card's XAML binds to.
 */
using System.Windows;
using Plugin.App.Wpf.ViewModel.Order;
using ReactiveUI;

namespace Plugin.App.Wpf.View.Order;

/// <summary>
/// Interaction logic for CauseCommentView.xaml
/// </summary>
public partial class CauseCommentView : IViewFor<CauseCommentViewModel>
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(CauseCommentViewModel), typeof(CauseCommentView),
        new PropertyMetadata((d, e) => ((FrameworkElement)d).DataContext = e.NewValue));

    public CauseCommentView()
    {
        InitializeComponent();
    }

    public CauseCommentViewModel ViewModel
    {
        get => (CauseCommentViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // The untyped setter casts, so assigning another view model type throws
        // InvalidCastException.
        set => ViewModel = (CauseCommentViewModel)value;
    }
}
