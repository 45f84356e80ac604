// In-process stand-in for the maker's message bus client: exchange, crypto and connection settings.
namespace MessageBusClient.Enums
{
    public enum ExchangeType { Direct, Fanout, Topic }
    public enum CryptoType { AES256 }
}

namespace MessageBusClient.Models
{
    using MessageBusClient.Enums;

    public class ExchangeDeclareConfig
    {
        public ExchangeDeclareConfig(string name, ExchangeType type, bool durable, bool autoDelete)
        {
            Name = name; Type = type; Durable = durable; AutoDelete = autoDelete;
        }
        public string Name { get; }
        public ExchangeType Type { get; }
        public bool Durable { get; }
        public bool AutoDelete { get; }
    }

    public class CryptoProperty
    {
        public CryptoProperty(CryptoType type, string key, string iv) { Type = type; Key = key; Iv = iv; }
        public CryptoType Type { get; }
        public string Key { get; }
        public string Iv { get; }
    }

    public class ConnectionConfig
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string VHost { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool UseCryptoMessage { get; set; }
        public CryptoProperty CryptoProperty { get; set; }
    }
}
