/*
 * Edits widget settings through bindings between a WPF view and its view model. Once activated,
 * the view mirrors its ViewModel into DataContext, binds a sound-notification checkbox both ways,
 * shows a QR code image one-way, wires the accept button to a command, hands one ViewManager to
 * seven input controls and binds four source texts and three timing texts both ways. All bindings
 * are tied to the activation disposable, so they are dropped on deactivation.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using Plugin.App.Wpf.ViewModel;
using ReactiveUI;
using Resto.Front.Api.UI;

namespace Plugin.App.Wpf.View;

/// <summary>
/// Логика взаимодействия для WidgetSettingsView.xaml
/// </summary>
public partial class WidgetSettingsView : IViewFor<WidgetSettingsViewModel>
{
    public static readonly DependencyProperty ViewModelProperty =  DependencyProperty.Register(
        nameof(ViewModel), typeof(WidgetSettingsViewModel), typeof(WidgetSettingsView));
    
    public WidgetSettingsView()
    {
        InitializeComponent();
        this.WhenActivated(dispose =>
        {
            // Copies each ViewModel change into DataContext, so any plain WPF bindings in the
            // markup resolve against the same object.
            this.WhenAnyValue(x => x.ViewModel).BindTo(this, x => x.DataContext).DisposeWith(dispose);

            this.Bind(ViewModel,
                vm => vm.IsEnableSoundNotification,
                v => v.IsEnableSoundNotificationCheckBox.IsChecked).DisposeWith(dispose);
            this.OneWayBind(ViewModel, 
                vm => vm.QrCode, 
                v => v.QrCode.Source)
                .DisposeWith(dispose);
            // Команды
            this.BindCommand(
                ViewModel,
                vm => vm.AcceptSettingsCommand, 
                v => v.AcceptSettingsButton).DisposeWith(dispose);
            // Bind view managers
            this.Bind(ViewModel, viewModel => viewModel.ViewManager, view => view.YandexSourceTextBox.ViewManager).DisposeWith(dispose);
            // These bindings are two-way, so if any control assigned its own ViewManager, that
            // value would be written back into the view model and reach all seven controls.
            this.Bind(ViewModel, viewModel => viewModel.ViewManager, view => view.DeliveryClubSourceTextBox.ViewManager).DisposeWith(dispose);
            this.Bind(ViewModel, viewModel => viewModel.ViewManager, view => view.OwnDeliverySource.ViewManager).DisposeWith(dispose);
            this.Bind(ViewModel, viewModel => viewModel.ViewManager, view => view.OtherSource.ViewManager).DisposeWith(dispose);
            this.Bind(ViewModel, viewModel => viewModel.ViewManager, view => view.MinutesToChangeStatus.ViewManager).DisposeWith(dispose);
            this.Bind(ViewModel, viewModel => viewModel.ViewManager, view => view.StepTimeTransferDelivery.ViewManager).DisposeWith(dispose);
            this.Bind(ViewModel, viewModel => viewModel.ViewManager, view => view.StepTimeTransferPreorder.ViewManager).DisposeWith(dispose);

      
            // Bind inputs
            this.Bind(ViewModel, viewModel => viewModel.YandexEatSource, view => view.YandexSourceTextBox.Text).DisposeWith(dispose);
            this.Bind(ViewModel, viewModel => viewModel.DeliveryClubSource, view => view.DeliveryClubSourceTextBox.Text).DisposeWith(dispose);
            // OwnDeliverySource and OtherSource name both a view-model property and a control; the
            // first lambda reads the view model, the second the control.
            this.Bind(ViewModel, viewModel => viewModel.OwnDeliverySource, view => view.OwnDeliverySource.Text).DisposeWith(dispose);
            this.Bind(ViewModel, viewModel => viewModel.OtherSource, view => view.OtherSource.Text).DisposeWith(dispose);
            
            this.Bind(ViewModel, viewModel => viewModel.MinutesToChangeStatus, view => view.MinutesToChangeStatus.Text).DisposeWith(dispose);
            this.Bind(ViewModel, viewModel => viewModel.StepTimeTransferDelivery, view => view.StepTimeTransferDelivery.Text).DisposeWith(dispose);
            this.Bind(ViewModel, viewModel => viewModel.StepTimeTransferPreorder, view => view.StepTimeTransferPreorder.Text).DisposeWith(dispose);
        });
    }

    /// <summary>
    /// The getter's null-forgiving operator hides that the dependency property holds null until a
    /// view model is assigned; the setter's cast throws for any other type.
    /// </summary>
    object IViewFor.ViewModel
    {
        get => ViewModel!;
        set => ViewModel = (WidgetSettingsViewModel)value;
    }

    public WidgetSettingsViewModel ViewModel
    {
        get => (WidgetSettingsViewModel)this.GetValue(ViewModelProperty);
        set => this.SetValue(ViewModelProperty, value);
    }
}
