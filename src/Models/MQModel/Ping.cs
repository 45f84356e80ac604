/*
 * Heartbeat message body that identifies a terminal and a plugin, with a timestamp.
 */
using System;

namespace Plugin.App.Models.MQModel
{
    public class Ping
    {
        public Guid TerminalId { get; set; }

        public Guid PluginId { get; set; }

        public DateTimeOffset TimeMsg { get; set; }
    }
}
