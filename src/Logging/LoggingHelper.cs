namespace MIRIVO.Cross.Logging
{
    /// <summary>
    /// Log of the app process: Mirivo.log. Analytics lines go to the same file, marked as such.
    /// </summary>
    public static class LoggingHelper
    {
        private static readonly LogFile _file = new LogFile("Mirivo.log");

        public static string LogFilePath => _file.FilePath;

        public static void Log(string text, LoggingLevel level)
        {
            _file.Append(text, level);
        }

        public static void AnalyticsLog(string text, LoggingLevel level)
        {
            _file.Append("Analytics: " + text, level);
        }
    }
}
