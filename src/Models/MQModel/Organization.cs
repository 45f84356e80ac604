/*
 * Organization details sent on the message bus inside a Terminal; WidgetService uses its Id to
 * name the organization's status queue.
 */
using System;

namespace Plugin.App.Models.MQModel
{
    public class Organization
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string LegalName { get; set; }

        public string Address { get; set; }

        public string LegalAddress { get; set; }

        public long TaxNumber { get; set; }

        public string IikoUid { get; set; }
    }
}
