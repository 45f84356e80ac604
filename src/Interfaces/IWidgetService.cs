/*
 * A widget service whose lifetime is bracketed by Start and Stop.
 */
namespace Plugin.App.Interfaces
{
    public interface IWidgetService
    {
        void Start();

        void Stop();
    }
}
