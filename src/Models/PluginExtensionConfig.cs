namespace Plugin.App.Models
{
    public class PluginExtensionConfig
    {
        /// <summary>
        /// Адрес веб сервера
        /// </summary>
        public string IikoWebServer { get; set; }
    }
}
