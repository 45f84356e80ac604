// Stand-in for the host's API (Resto.Front.Api), written from the plug-in's callers.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;

namespace Resto.Front.Api
{
    /// <summary>
    /// The PluginContext slots are plain settable statics, and InMemoryHost.Install fills them. The
    /// interfaces declare only members, and each exception carries nothing but an optional message.
    /// </summary>
    public static class PluginContext
    {
        public static IOperationService Operations { get; set; }
        public static INotificationService Notifications { get; set; }
        public static ILog Log { get; set; }
        public static IPluginIntegrationService Integration { get; set; }
    }

    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message, Exception e);
    }

    public interface IFrontPlugin : IDisposable { }

    public interface IPluginIntegrationService
    {
        string GetConfigsDirectoryPath();
        IDisposable AddButton(string caption, Action<UI.IViewManager> callback);
    }

    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged { get; }
        IObservable<EntityChangedEventArgs<IDeliveryCancelCause>> DeliveryCancelCauseChanged { get; }
    }

    public interface IOperationService
    {
        IReadOnlyList<IDeliveryOrder> GetDeliveryOrders(bool includeDeleted);
        IDeliveryOrder GetDeliveryOrderById(Guid id);
        IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses();
        IDeliveryCancelCause GetDeliveryCancelCauseById(Guid id);
        Editors.IEditSession CreateEditSession();
        void SubmitChanges(Editors.IEditSession session, ICredentials credentials);
        void PrintOrderItems(IDeliveryOrder order, IEnumerable<IOrderProductItem> items, ICredentials credentials);
        bool IsAllCafeSessionsClosed();
        void AddErrorMessage(string message, string source, TimeSpan timeout);
        IReadOnlyList<IRemovalType> GetActiveRemovalTypes();
        void UnprocessPayment(IDeliveryOrder order, IPaymentItem payment, ICredentials credentials);
        void DeleteExternalPaymentItem(IPaymentItem payment, IDeliveryOrder order, ICredentials credentials);
        void CancelNewDelivery(IDeliveryOrder order, IDeliveryCancelCause cause, string comment, ICredentials credentials);
        IProduct GetProductById(Guid id);
        void AddProductToStopList(IProduct product, decimal? amount, ICredentials credentials);
        ITerminal GetHostTerminal();
        IRestaurant GetHostRestaurant();
        ICredentials AuthenticateByPin(string pin);
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager { }
}

namespace Resto.Front.Api.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId) => ModuleId = moduleId;
        public int ModuleId { get; }
    }
}

namespace Resto.Front.Api.Exceptions
{
    public class ConstraintViolationException : Exception
    {
        public ConstraintViolationException(string message = null) : base(message) { }
    }

    public class CannotCancelNotNewDeliveryException : Exception
    {
        public CannotCancelNotNewDeliveryException(string message = null) : base(message) { }
    }

    public class CannotUseInactiveEntityException : Exception
    {
        public CannotUseInactiveEntityException(string message = null) : base(message) { }
    }
}
