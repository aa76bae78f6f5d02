namespace MIRIVO.Cross.Logging
{
    /// <summary>
    /// Severity written at the start of each log line.
    /// </summary>
    public enum LoggingLevel
    {
        Verbose,
        Information,
        Info,
        Warning,
        Error,
        Critical,
        Fault
    }
}
