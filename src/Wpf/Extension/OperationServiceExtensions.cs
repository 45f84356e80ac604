/*
 * Builds the identity the message bus gets for this installation from two host queries: the
 * terminal's id and name, its restaurant as the organization, and the plugin's id, name and
 * version from GeneralConstantsService.
 */
using System;
using Plugin.App.Models.MQModel;
using Plugin.App.Services;
using Resto.Front.Api;

namespace Plugin.App.Wpf.Extension
{
    public static class OperationServiceExtensions
    {
        /// <summary>
        /// The host terminal as the message bus knows it: the terminal, its organization and this plugin.
        /// </summary>
        public static Terminal GetMQTerminal(this IOperationService operationService)
        {
            var terminal = operationService.GetHostTerminal();
            var restaurant = operationService.GetHostRestaurant();

            // Guid.Parse throws FormatException if the plugin id constant is not a GUID, so such a
            // constant makes every call here fail.
            return new Terminal
            {
                Id = terminal.Id,
                Name = terminal.Name,
                Organization = new Organization { Id = restaurant.Id, Name = restaurant.Name },
                Plugin = new Models.MQModel.Plugin
                {
                    Id = Guid.Parse(GeneralConstantsService.PluginId),
                    Name = GeneralConstantsService.PluginName,
                    Version = GeneralConstantsService.Version
                }
            };
        }
    }
}
