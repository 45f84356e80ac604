using Plugin.App.Enums;

namespace Plugin.App.Models
{
    public struct EntityPluginViewEvent<T> where T : class
    {
        public T Entity { get; }

        public OrderViewState State { get; }

        public DeliveryCancelCauseDto CancelCause { get; }

        public double Height { get; }

        public string Comment { get; }
    }
}
