/*
 * Gives the test process one temporary host folder and lets tests change host.json for a while.
 * Init runs as a module initializer before any test. Edit rewrites the file and closes the WMI
 * connection, and disposing the returned object writes back the original text and closes the
 * connection again.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Hp.Bridge.Client.SDKs.WMISDK;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MIRIVO.Cross.CommonLib.Tests
{
    /// <summary>
    /// The tests share one process, so they run one at a time against a copy of host/host.json in
    /// a new temporary host folder.
    /// </summary>
    internal static class TestHost
    {
        public static string Folder { get; private set; }

        public static string HostJson => Path.Combine(Folder, "host.json");

        [ModuleInitializer]
        internal static void Init()
        {
            // A GUID in the folder name keeps separate runs from sharing a folder.
            Folder = Path.Combine(Path.GetTempPath(), "mirivo-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "host", "host.json"), HostJson);
            // The folder is exported as MIRIVO_HOST; the other tests read settings.json and
            // analytics.jsonl from it.
            Environment.SetEnvironmentVariable("MIRIVO_HOST", Folder);
            // The folder and everything in it is deleted when the process exits.
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Changes host.json until the result is disposed.
        /// </summary>
        public static IDisposable Edit(Action<JObject> change)
        {
            // The original text, not the parsed object, is kept so that disposing puts back
            // exactly the file as it was.
            var original = File.ReadAllText(HostJson);
            var json = JObject.Parse(original);
            change(json);
            File.WriteAllText(HostJson, json.ToString());
            WMIHelper.CloseWMIConnection();
            return new Restore(original);
        }

        public static IDisposable EditBios(string command, JToken entry) => Edit(json => json["bios"][command] = entry);

        /// <summary>
        /// Returns the live ROOT\CIMV2 object inside the JSON being edited, so changes made through
        /// it are saved by Edit.
        /// </summary>
        public static JObject Cimv2(JObject json) => (JObject)json["wmi"]["ROOT\\CIMV2"];

        private sealed class Restore : IDisposable
        {
            private readonly string _original;

            public Restore(string original)
            {
                _original = original;
            }

            public void Dispose()
            {
                File.WriteAllText(HostJson, _original);
                WMIHelper.CloseWMIConnection();
            }
        }
    }
}
