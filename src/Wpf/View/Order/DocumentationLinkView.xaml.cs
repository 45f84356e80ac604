/*
 * Code-behind through which ReactiveUI attaches a DocumentationLinkViewModel; each new value of
 * the ViewModel dependency property is copied into DataContext, so the XAML bindings follow
 * whichever view model is assigned.
 */
using System.Windows;
using Plugin.App.Wpf.ViewModel.Order;
using ReactiveUI;

namespace Plugin.App.Wpf.View.Order;

/// <summary>
/// Interaction logic for DocumentationLinkView.xaml
/// </summary>
public partial class DocumentationLinkView : IViewFor<DocumentationLinkViewModel>
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(DocumentationLinkViewModel), typeof(DocumentationLinkView),
        new PropertyMetadata((d, e) => ((FrameworkElement)d).DataContext = e.NewValue));

    public DocumentationLinkView()
    {
        InitializeComponent();
    }

    public DocumentationLinkViewModel ViewModel
    {
        get => (DocumentationLinkViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // The untyped setter casts, so assigning another view model type throws
        // InvalidCastException.
        set => ViewModel = (DocumentationLinkViewModel)value;
    }
}
