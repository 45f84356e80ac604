// In-process stand-in for the maker's message bus client: keeps the connection settings, connects nowhere.
using System;
using Autofac;
using MessageBusClient.Models;

namespace MessageBusClient.DI.Autofac
{
    public class RabbitMQClientModule : Module
    {
        public RabbitMQClientModule(Action<ConnectionConfig> configure) { configure?.Invoke(Connection); }

        public ConnectionConfig Connection { get; } = new ConnectionConfig();

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<InProcessPubSub>().As<IPubSub>().SingleInstance();
        }
    }
}
