namespace Plugin.App.Models
{
    public class PluginConfiguration
    {
        /// <summary>
        /// Источник Яндекс
        /// </summary>
        public string YandexEatSource { get; set; }

        /// <summary>
        /// Источник DeliveryClub
        /// </summary>
        public string DeliveryClubSource { get; set; }

        /// <summary>
        /// Источник своя доставка
        /// </summary>
        public string OwnDeliverySource { get; set; }

        /// <summary>
        /// Источник другие заказы
        /// </summary>
        public string OtherSource { get; set; }

        /// <summary>
        /// Включить/выключить звуковое уведомление
        /// </summary>
        public bool IsEnableSoundNotification { get; set; }

        /// <summary>
        /// Временной интервал перехода статуса заказа
        /// </summary>
        public int MinutesToChangeStatus { get; set; } = 10;

        public bool IsDebug { get; set; }

        /// <summary>
        /// Шаг для отображения времени до передачи заказа курьеру
        /// </summary>
        public int StepTimeTransferDelivery { get; set; } = 15;

        /// <summary>
        /// Шаг для отображения времени до передачи предварительного заказа
        /// </summary>
        public int StepTimeTransferPreorder { get; set; } = 15;
    }
}
