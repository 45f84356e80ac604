/*
 * Plugin identity and version string, sent inside a Terminal registration.
 */
using System;

namespace Plugin.App.Models.MQModel
{
    public class Plugin
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }
    }
}
