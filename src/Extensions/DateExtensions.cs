using System;

namespace Plugin.App.Extensions
{
    public static class DateExtensions
    {
        /// <summary>
        /// Local time of the date as shown to staff; a missing date is taken as now.
        /// </summary>
        public static string ConvertDateToString(this DateTimeOffset? date)
        {
            return (date ?? DateTimeOffset.Now).LocalDateTime.ToString("dd.MM.yyyy HH:mm");
        }
    }
}
