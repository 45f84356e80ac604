/*
 * Immutable payload for ChangeOrderView: an entity, its target view state, and an optional cancel
 * cause, height and comment, all fixed at construction.
 */
using Plugin.App.Enums;

namespace Plugin.App.Models
{
    /// <summary>
    /// As a struct, its default value has a null Entity, a null CancelCause, zero Height and the
    /// enum's default State.
    /// </summary>
    public struct EntityPluginViewEvent<T> where T : class
    {
        public EntityPluginViewEvent(T entity, OrderViewState state, DeliveryCancelCauseDto cancelCause = null, double height = 0d, string comment = null)
        {
            Entity = entity;
            State = state;
            CancelCause = cancelCause;
            Height = height;
            Comment = comment;
        }

        public T Entity { get; }

        public OrderViewState State { get; }

        public DeliveryCancelCauseDto CancelCause { get; }

        public double Height { get; }

        public string Comment { get; }
    }
}
