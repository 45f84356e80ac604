// Stand-in for the host's API (Resto.Front.Api editors), written from the plug-in's callers.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Orders;

namespace Resto.Front.Api.Editors
{
    /// <summary>
    /// Edit session interface, plus write-off options that hold only a removal type.
    /// </summary>
    public interface IEditSession
    {
        void ChangeDeliveryConfirmTime(DateTime? time, IDeliveryOrder order);
        void DeletePrintedOrderItems(string comment, WriteoffOptions options, IDeliveryOrder order, IEnumerable<IOrderProductItem> items);
    }

    public class WriteoffOptions
    {
        private WriteoffOptions(IRemovalType removalType) => RemovalType = removalType;
        internal IRemovalType RemovalType { get; }
        public static WriteoffOptions WithoutWriteoff(IRemovalType removalType) => new WriteoffOptions(removalType);
    }
}
