/*
 * Enumerations shared by the widget: the time-based status ChangeOrderStatus gives a card, kinds
 * of order list change, the state an order's card is navigated to, notification levels and sound
 * kinds.
 */
namespace Plugin.App.Enums
{
    public enum DeliveryOrderStatus
    {
        New,
        Pending,
        Overdue
    }

    public enum OrderListEventType
    {
        Create,
        Update,
        Remove
    }

    public enum OrderViewState
    {
        Order,
        Information,
        CauseList,
        CauseComment,
        NoDishCause,
        CancelCard,
        ConfirmCard
    }

    public enum NotificationLevel
    {
        Information,
        Warning,
        Error,
        Debug,
        License
    }

    public enum SoundType
    {
        New,
        Pending,
        Overdue
    }
}
