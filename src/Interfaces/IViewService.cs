/*
 * Opens the settings screen through the host's view manager, and the widget.
 */
using Resto.Front.Api.UI;

namespace Plugin.App.Interfaces
{
    public interface IViewService
    {
        void ShowConfiguration(IViewManager viewManager);

        void ShowWidget();
    }
}
