// Stand-in for Windows.Storage.ApplicationData (WinRT): the app's local settings, kept in
// settings.json in the host folder, loaded at first use and saved on each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Windows.Storage
{
    public sealed class ApplicationData
    {
        private static readonly ApplicationData _current = new ApplicationData();

        /// <summary>
        /// This stub never throws here, unlike the real ApplicationData.Current in a process that
        /// has no package identity.
        /// </summary>
        public static ApplicationData Current => _current;

        public ApplicationDataContainer LocalSettings { get; } = new ApplicationDataContainer();
    }

    public sealed class ApplicationDataContainer
    {
        public ApplicationDataContainerSettings Values { get; } = new ApplicationDataContainerSettings();
    }

    /// <summary>
    /// Values keep their type (string or bool); a missing key reads null; setting null removes the key.
    /// </summary>
    public sealed class ApplicationDataContainerSettings
    {
        private readonly object _lock = new object();
        private Dictionary<string, object> _values;

        private static string FilePath => global::Stubs.HostFolder.PathOf("settings.json");

        public object this[string key]
        {
            get
            {
                lock (_lock)
                {
                    return Load().TryGetValue(key, out var value) ? value : null;
                }
            }
            set
            {
                lock (_lock)
                {
                    if (value == null)
                    {
                        Load().Remove(key);
                    }
                    else
                    {
                        Load()[key] = value;
                    }
                    Save();
                }
            }
        }

        public bool Remove(string key)
        {
            lock (_lock)
            {
                var removed = Load().Remove(key);
                Save();
                return removed;
            }
        }

        private Dictionary<string, object> Load()
        {
            if (_values == null)
            {
                _values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (var item in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                    {
                        // Integers come back from settings.json as long, so an int stored in an
                        // earlier run reads back as long, whereas the real settings store returns
                        // Int32 values as Int32.
                        _values[item.Name] = ((JValue)item.Value).Value;
                    }
                }
            }
            return _values;
        }

        private void Save()
        {
            var json = new JObject();
            foreach (var item in _values)
            {
                json[item.Key] = JToken.FromObject(item.Value);
            }
            File.WriteAllText(FilePath, json.ToString());
        }
    }
}
