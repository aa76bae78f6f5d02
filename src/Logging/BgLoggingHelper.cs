namespace MIRIVO.Cross.Logging
{
    /// <summary>
    /// Log of the background (Win32) process, kept apart from the app's: MirivoBg.log.
    /// </summary>
    public static class BgLoggingHelper
    {
        private static readonly LogFile _file = new LogFile("MirivoBg.log");

        public static string LogFilePath => _file.FilePath;

        public static void AnalyticsLog(string text, LoggingLevel level)
        {
            _file.Append("Analytics: " + text, level);
        }
    }
}
