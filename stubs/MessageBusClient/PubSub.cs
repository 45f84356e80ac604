// In-process stand-in for the maker's message bus client: exchanges, queues and AMQP-style routing in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using MessageBusClient.Enums;
using MessageBusClient.Models;
using Newtonsoft.Json;

namespace MessageBusClient
{
    public interface IMessage<T> { T Body { get; } }

    public interface IPubSub
    {
        void Subscribe<T>(Action<SubscribeConfig> configure, Action<IMessage<T>> handler);
        void Publish<T>(Action<PublishConfig> configure, T body);
    }

    public class SubscribeConfig
    {
        public ExchangeDeclareConfig Exchange { get; set; }
        public string Queue { get; set; }
        public bool AutoDelete { get; set; }
    }

    public class PublishConfig
    {
        public ExchangeDeclareConfig Exchange { get; set; }
        public string RouteKey { get; set; }
    }

    public class Message<T> : IMessage<T>
    {
        public Message(T body) { Body = body; }
        public T Body { get; }
    }

    public class InProcessPubSub : IPubSub
    {
        private sealed class Exchange { public ExchangeType Type; public readonly List<string> Queues = new List<string>(); }
        private sealed class Queue { public readonly List<Action<string>> Consumers = new List<Action<string>>(); public int Next; }

        private readonly object _lock = new object();
        private readonly Dictionary<string, Exchange> _exchanges = new Dictionary<string, Exchange>();
        private readonly Dictionary<string, Queue> _queues = new Dictionary<string, Queue>();

        public void Subscribe<T>(Action<SubscribeConfig> configure, Action<IMessage<T>> handler)
        {
            var config = new SubscribeConfig();
            configure(config);
            Action<string> consumer = json => handler(new Message<T>(JsonConvert.DeserializeObject<T>(json)));
            lock (_lock)
            {
                var exchange = Declare(config.Exchange);
                if (!exchange.Queues.Contains(config.Queue)) exchange.Queues.Add(config.Queue);
                // The queue's auto-delete setting is ignored in this stub, so a queue outlives its
                // consumers, unlike a RabbitMQ auto-delete queue.
                if (!_queues.TryGetValue(config.Queue, out var queue)) _queues[config.Queue] = queue = new Queue();
                queue.Consumers.Add(consumer);
            }
        }

        public void Publish<T>(Action<PublishConfig> configure, T body)
        {
            var config = new PublishConfig();
            configure(config);
            var json = JsonConvert.SerializeObject(body);
            var targets = new List<Action<string>>();
            lock (_lock)
            {
                var exchange = Declare(config.Exchange);
                foreach (var name in exchange.Queues.Where(q => Matches(exchange.Type, config.RouteKey ?? "", q)))
                {
                    var queue = _queues[name];
                    if (queue.Consumers.Count == 0) continue;
                    targets.Add(queue.Consumers[queue.Next++ % queue.Consumers.Count]);
                }
            }
            foreach (var consumer in targets)
            {
                // Handlers run synchronously on the publishing thread once the lock is released,
                // whereas a RabbitMQ broker delivers to consumers asynchronously.
                try { consumer(json); }
                catch (Exception e) { Console.Error.WriteLine($"MessageBusClient: handler failed on exchange '{config.Exchange.Name}': {e}"); }
            }
        }

        private Exchange Declare(ExchangeDeclareConfig config)
        {
            // The first declaration fixes the exchange type and the durable and auto-delete flags
            // are ignored; RabbitMQ refuses a redeclaration with a different type.
            if (!_exchanges.TryGetValue(config.Name, out var exchange))
                _exchanges[config.Name] = exchange = new Exchange { Type = config.Type };
            return exchange;
        }

        private static bool Matches(ExchangeType type, string routeKey, string bindingKey)
        {
            switch (type)
            {
                case ExchangeType.Fanout: return true;
                case ExchangeType.Direct: return routeKey == bindingKey;
                default: return TopicMatches(bindingKey.Split('.'), 0, routeKey.Split('.'), 0);
            }
        }

        private static bool TopicMatches(string[] pattern, int p, string[] words, int w)
        {
            if (p == pattern.Length) return w == words.Length;
            if (pattern[p] == "#")
            {
                for (var skip = w; skip <= words.Length; skip++)
                    if (TopicMatches(pattern, p + 1, words, skip)) return true;
                return false;
            }
            return w < words.Length && (pattern[p] == "*" || pattern[p] == words[w]) && TopicMatches(pattern, p + 1, words, w + 1);
        }
    }
}
