// In-memory host standing in for the POS host, written from the plug-in's callers of Resto.Front.Api.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.Host
{
    /// <summary>
    /// Keeps orders, causes, products and lookups in public lists, which tests fill directly or
    /// through AddOrder and AddCancelCause. Install points the static PluginContext at this one
    /// object for all four services. An operation finds the live order by id, changes it in place
    /// and announces it as Updated through a Subject; Find throws ArgumentException for an unknown
    /// id. Edit sessions only record lambdas, and SubmitChanges runs them in order before
    /// announcing each touched order once. Any PIN authenticates, and a button added under an
    /// existing caption replaces the earlier one.
    /// </summary>
    public class Product : IProduct
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public string MeasuringUnitName { get; set; }
    }

    public class OrderModifierItem : IOrderModifierItem
    {
        public IProduct Product { get; set; }
        public decimal Amount { get; set; }
    }

    public class OrderProductItem : IOrderProductItem
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public OrderItemStatus Status { get; set; }
        public DateTime? PrintTime { get; set; }
        public bool Deleted { get; set; }
        public IProduct Product { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
        public decimal ResultSum { get; set; }
        public List<OrderModifierItem> Modifiers { get; set; } = new List<OrderModifierItem>();
        IReadOnlyList<IOrderModifierItem> IOrderProductItem.Modifiers => Modifiers;
    }

    public class PaymentItem : IPaymentItem
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public PaymentStatus Status { get; set; }
        public bool IsProcessedExternally { get; set; }
        public decimal Sum { get; set; }
    }

    public class DeliveryOrder : IDeliveryOrder
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public int Number { get; set; }
        public OrderStatus Status { get; set; }
        public List<OrderProductItem> Items { get; set; } = new List<OrderProductItem>();
        IReadOnlyList<IOrderProductItem> IDeliveryOrder.Items => Items;
        public List<PaymentItem> Payments { get; set; } = new List<PaymentItem>();
        IReadOnlyList<IPaymentItem> IDeliveryOrder.Payments => Payments;
        public TimeSpan Duration { get; set; }
        public decimal ResultSum { get; set; }
        public OrderServiceTypes OrderServiceType { get; set; }
        public string MarketingSource { get; set; }
        public DateTime OpenTime { get; set; } = DateTime.Now;
        public DateTime ExpectedDeliverTime { get; set; }
        public bool IsPreorder { get; set; }
        public string Comment { get; set; }
        public string DeliveryZone { get; set; }
        public DateTime? ConfirmTime { get; set; }
        public IDeliveryCancelCause CancelCause { get; set; }
        public string CancelComment { get; set; }
    }

    public class DeliveryCancelCause : IDeliveryCancelCause
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
    }

    public class RemovalType : IRemovalType
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public WriteoffType WriteoffType { get; set; }
    }

    public class Terminal : ITerminal
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
    }

    public class Restaurant : IRestaurant
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
    }

    public class Credentials : ICredentials
    {
        public string Pin { get; set; }
    }

    // Records changes by order id; InMemoryHost.SubmitChanges applies them.
    internal class EditSession : IEditSession
    {
        internal readonly List<(Guid OrderId, Action<DeliveryOrder> Apply)> Changes = new List<(Guid, Action<DeliveryOrder>)>();

        public void ChangeDeliveryConfirmTime(DateTime? time, IDeliveryOrder order) =>
            Changes.Add((order.Id, o => o.ConfirmTime = time));

        public void DeletePrintedOrderItems(string comment, WriteoffOptions options, IDeliveryOrder order, IEnumerable<IOrderProductItem> items)
        {
            var ids = items.Select(i => i.Id).ToList();
            Changes.Add((order.Id, o => o.Items.Where(i => ids.Contains(i.Id)).ToList().ForEach(i => i.Deleted = true)));
        }
    }

    public class InMemoryHost : IOperationService, INotificationService, IPluginIntegrationService, ILog
    {
        private readonly Subject<EntityChangedEventArgs<IDeliveryOrder>> _orderChanged = new Subject<EntityChangedEventArgs<IDeliveryOrder>>();
        private readonly Subject<EntityChangedEventArgs<IDeliveryCancelCause>> _causeChanged = new Subject<EntityChangedEventArgs<IDeliveryCancelCause>>();

        public List<DeliveryOrder> Orders { get; } = new List<DeliveryOrder>();
        public List<DeliveryCancelCause> CancelCauses { get; } = new List<DeliveryCancelCause>();
        public List<Product> Products { get; } = new List<Product>();
        public List<RemovalType> RemovalTypes { get; } = new List<RemovalType>();
        public List<IProduct> StopList { get; } = new List<IProduct>();
        public List<IOrderProductItem> Printed { get; } = new List<IOrderProductItem>();
        public List<string> ErrorMessages { get; } = new List<string>();
        public Dictionary<string, Action<IViewManager>> Buttons { get; } = new Dictionary<string, Action<IViewManager>>();
        public bool CafeSessionOpen { get; set; } = true;
        public Terminal Terminal { get; set; } = new Terminal { Name = "Terminal 1" };
        public Restaurant Restaurant { get; set; } = new Restaurant { Name = "Restaurant 1" };
        public string ConfigsDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "front-plugin-configs");

        public void Install()
        {
            PluginContext.Operations = this;
            PluginContext.Notifications = this;
            PluginContext.Log = this;
            PluginContext.Integration = this;
        }

        public void AddOrder(DeliveryOrder order)
        {
            Orders.Add(order);
            Announce(order, EntityEventType.Created);
        }

        public void AddCancelCause(DeliveryCancelCause cause)
        {
            CancelCauses.Add(cause);
            _causeChanged.OnNext(new EntityChangedEventArgs<IDeliveryCancelCause>(EntityEventType.Created, cause));
        }

        public void PressButton(string caption, IViewManager viewManager) => Buttons[caption](viewManager);

        private void Announce(DeliveryOrder order, EntityEventType type) =>
            _orderChanged.OnNext(new EntityChangedEventArgs<IDeliveryOrder>(type, order));

        private DeliveryOrder Find(Guid id) =>
            Orders.FirstOrDefault(o => o.Id == id) ?? throw new ArgumentException($"Unknown order {id}");

        // INotificationService
        public IObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged => _orderChanged;
        public IObservable<EntityChangedEventArgs<IDeliveryCancelCause>> DeliveryCancelCauseChanged => _causeChanged;

        // IPluginIntegrationService
        public string GetConfigsDirectoryPath() => Directory.CreateDirectory(ConfigsDirectory).FullName;

        public IDisposable AddButton(string caption, Action<IViewManager> callback)
        {
            Buttons[caption] = callback;
            return Disposable.Create(() => Buttons.Remove(caption));
        }

        // ILog
        public void Info(string message) => Console.WriteLine("INFO  " + message);
        public void Warn(string message) => Console.WriteLine("WARN  " + message);
        public void Error(string message, Exception e) => Console.WriteLine($"ERROR {message} {e}");

        // IOperationService
        public IReadOnlyList<IDeliveryOrder> GetDeliveryOrders(bool includeDeleted) =>
            Orders.Where(o => includeDeleted || o.Status != OrderStatus.Deleted).ToList();

        public IDeliveryOrder GetDeliveryOrderById(Guid id) => Orders.FirstOrDefault(o => o.Id == id);
        public IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses() => CancelCauses.ToList();
        public IDeliveryCancelCause GetDeliveryCancelCauseById(Guid id) => CancelCauses.FirstOrDefault(c => c.Id == id);
        public IEditSession CreateEditSession() => new EditSession();

        public void SubmitChanges(IEditSession session, ICredentials credentials)
        {
            var changes = ((EditSession)session).Changes;
            foreach (var (orderId, apply) in changes) apply(Find(orderId));
            foreach (var id in changes.Select(c => c.OrderId).Distinct()) Announce(Find(id), EntityEventType.Updated);
        }

        public void PrintOrderItems(IDeliveryOrder order, IEnumerable<IOrderProductItem> items, ICredentials credentials)
        {
            var live = Find(order.Id);
            foreach (var item in items.ToList())
            {
                var it = live.Items.First(i => i.Id == item.Id);
                it.PrintTime = DateTime.Now;
                it.Status = OrderItemStatus.CookingStarted;
                Printed.Add(it);
            }
            Announce(live, EntityEventType.Updated);
        }

        public bool IsAllCafeSessionsClosed() => !CafeSessionOpen;
        public void AddErrorMessage(string message, string source, TimeSpan timeout) => ErrorMessages.Add(message);
        public IReadOnlyList<IRemovalType> GetActiveRemovalTypes() => RemovalTypes;

        public void UnprocessPayment(IDeliveryOrder order, IPaymentItem payment, ICredentials credentials)
        {
            var live = Find(order.Id);
            live.Payments.First(p => p.Id == payment.Id).Status = PaymentStatus.New;
            Announce(live, EntityEventType.Updated);
        }

        public void DeleteExternalPaymentItem(IPaymentItem payment, IDeliveryOrder order, ICredentials credentials)
        {
            var live = Find(order.Id);
            live.Payments.RemoveAll(p => p.Id == payment.Id);
            Announce(live, EntityEventType.Updated);
        }

        public void CancelNewDelivery(IDeliveryOrder order, IDeliveryCancelCause cause, string comment, ICredentials credentials)
        {
            var live = Find(order.Id);
            if (live.Status != OrderStatus.New)
                throw new CannotCancelNotNewDeliveryException($"Order {live.Number} is {live.Status}, not New");
            live.Status = OrderStatus.Deleted;
            live.CancelCause = cause;
            live.CancelComment = comment;
            Announce(live, EntityEventType.Updated);
        }

        public IProduct GetProductById(Guid id) => Products.FirstOrDefault(p => p.Id == id);

        public void AddProductToStopList(IProduct product, decimal? amount, ICredentials credentials) =>
            StopList.Add(product ?? throw new ArgumentNullException(nameof(product)));

        public ITerminal GetHostTerminal() => Terminal;
        public IRestaurant GetHostRestaurant() => Restaurant;
        public ICredentials AuthenticateByPin(string pin) => new Credentials { Pin = pin };
    }
}
