using System;
using DynamicData;
using Plugin.App.Models;

namespace Plugin.App.Interfaces
{
    /// <summary>
    /// Delivery cancellation causes, real and virtual.
    /// </summary>
    public interface ICauseService
    {
        /// <summary>
        /// The first cause whose name contains the given text, or a virtual one.
        /// </summary>
        DeliveryCancelCauseDto GetCancelCause(string name);

        /// <summary>
        /// The cause list and its changes.
        /// </summary>
        IObservable<IChangeSet<DeliveryCancelCauseDto>> CauseListConnect();

        /// <summary>
        /// Loads the causes.
        /// </summary>
        void Start();

        /// <summary>
        /// Ends the cause list.
        /// </summary>
        void Stop();
    }
}
