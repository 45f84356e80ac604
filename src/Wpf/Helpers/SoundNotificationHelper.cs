/*
 * Plays short WAV notification sounds for new, pending and overdue orders from a Sound folder
 * beside the running assembly. All three methods share one SoundPlayer, pointing it at their file
 * before each play, and none of them lets an exception escape.
 */
using System.IO;
using System.Media;
using System.Reflection;

namespace Plugin.App.Wpf.Helpers
{
    public static class SoundNotificationHelper
    {
        /// <summary>
        /// If the assembly location has no directory, the folder falls back to a path relative to
        /// the working directory.
        /// </summary>
        private static readonly string SoundFolderPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, "App\\Wpf\\Resources\\Sound");
        
        private static readonly SoundPlayer Player = new();

        public static void Pending()
        {
            var soundFilePath = Path.Combine(SoundFolderPath, "Pending.wav");
            try
            {
                Player.SoundLocation = soundFilePath;
                Player.Play();
            }
            catch
            {
                // ignored
            }
        }
        
        public static  void New()
        {
            var soundFilePath = Path.Combine(SoundFolderPath, "New.wav");
            try
            {
                Player.SoundLocation = soundFilePath;
                Player.Play();
            }
            catch
            {
                // ignored
            }
        }
        
        public static  void Overdue()
        {
            var soundFilePath = Path.Combine(SoundFolderPath, "Overdue.wav");
            try
            {
                Player.SoundLocation = soundFilePath;
                Player.Play();
            }
            catch
            {
                // ignored
            }
        }
    }
}
