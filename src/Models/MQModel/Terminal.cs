using System;

namespace Plugin.App.Models.MQModel
{
    public class Terminal
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Имя терминала
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Запущен ли в терминале плагин
        /// </summary>
        public bool? IsStarted { get; set; }

        /// <summary>
        /// Сведения об организации
        /// </summary>
        public Organization Organization { get; set; }

        /// <summary>
        /// Плагин
        /// </summary>
        public Plugin Plugin { get; set; }
    }
}
