using System;
using System.IO;

namespace MIRIVO.Cross.Logging
{
    /// <summary>
    /// One log file in the MIRIVO folder of the temporary directory; each call appends one line
    /// holding the time, the level and the text.
    /// </summary>
    internal sealed class LogFile
    {
        private readonly object _lock = new object();

        public LogFile(string fileName)
        {
            FilePath = Path.Combine(Path.GetTempPath(), "MIRIVO", fileName);
        }

        public string FilePath { get; }

        public void Append(string text, LoggingLevel level)
        {
            lock (_lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.AppendAllText(FilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {text}{Environment.NewLine}");
            }
        }
    }
}
