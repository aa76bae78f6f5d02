// Stand-in support: the host folder that every stand-in in this project reads and writes.
// MIRIVO_HOST names it; unset, it is the current directory. host.json there describes the machine.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    internal static class HostFolder
    {
        public const string Variable = "MIRIVO_HOST";

        public static string FolderPath =>
            Environment.GetEnvironmentVariable(Variable) is string folder && folder.Length > 0
                ? folder
                : Directory.GetCurrentDirectory();

        public static string PathOf(string fileName) => Path.Combine(FolderPath, fileName);

        /// <summary>
        /// host.json as it is now; an empty object when there is none.
        /// </summary>
        public static JObject Machine()
        {
            var path = PathOf("host.json");
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        /// <summary>
        /// A value of host.json by property name, case-insensitively; null when absent.
        /// </summary>
        public static JToken Get(JToken parent, string name) =>
            (parent as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);
    }
}
