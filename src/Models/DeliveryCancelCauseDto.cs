/*
 * Cancellation cause data with a target view state, carried in EntityPluginViewEvent as the
 * optional cancel cause.
 */
using System;
using Plugin.App.Enums;

namespace Plugin.App.Models
{
    public class DeliveryCancelCauseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool IsVisible { get; set; }

        public bool IsVirtual { get; set; }

        public OrderViewState NavigateTo { get; set; }
    }
}
