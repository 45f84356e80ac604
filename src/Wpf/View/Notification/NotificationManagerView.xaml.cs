/*
 * Code-behind that lets ReactiveUI attach a NotificationManagerViewModel: the ViewModel dependency
 * property copies each new value into DataContext, so the XAML bindings follow whichever view
 * model is assigned.
 */
using System.Windows;
using Plugin.App.Wpf.ViewModel.Notification;
using ReactiveUI;

namespace Plugin.App.Wpf.View.Notification;

/// <summary>
/// Interaction logic for NotificationManagerView.xaml
/// </summary>
public partial class NotificationManagerView : IViewFor<NotificationManagerViewModel>
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(NotificationManagerViewModel), typeof(NotificationManagerView),
        new PropertyMetadata((d, e) => ((FrameworkElement)d).DataContext = e.NewValue));

    public NotificationManagerView()
    {
        InitializeComponent();
    }

    public NotificationManagerViewModel ViewModel
    {
        get => (NotificationManagerViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // The untyped setter casts, so assigning another view model type throws
        // InvalidCastException.
        set => ViewModel = (NotificationManagerViewModel)value;
    }
}
