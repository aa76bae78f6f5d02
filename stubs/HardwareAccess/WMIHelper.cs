// Stand-in for Hp.Bridge.Client.SDKs.WMISDK.WMIHelper, the hardware-access client's WMI and BIOS
// WMI command calls. WMI queries answer from host.json's "wmi" section:
//   { "namespace": { "class": [ { "property": value, ... }, ... ] } }
// BIOS commands answer from a table seeded by host.json's "bios" section, keyed by command number
// ("0x4C" or "76"); an entry is a byte array, an ASCII string, or { "returnCode": n } for a
// command that fails with that code. Writes are kept for the rest of the run, or until host.json
// changes that command's entry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Hp.Bridge.Client.Exceptions;
using Newtonsoft.Json.Linq;
using Stubs;

namespace Hp.Bridge.Client.SDKs.WMISDK
{
    public static class WMIHelper
    {
        private const int CommandRead = 1;
        private const int CommandWrite = 2;
        private const int ReturnCodeNotSupported = 4;

        private static readonly object _lock = new object();
        private static JObject _machine;
        private static readonly Dictionary<int, KeyValuePair<string, byte[]>> _writtenBios = new Dictionary<int, KeyValuePair<string, byte[]>>();

        /// <summary>
        /// The property of the first instance that matches the filter.
        /// </summary>
        public static Task<T> GetWmiPropertyValueAsync<T>(string property, string className, string filter = null, string wmiNamespace = "ROOT\\CIMV2")
        {
            var value = Values(property, className, filter, wmiNamespace).First();
            return Task.FromResult(value.ToObject<T>());
        }

        /// <summary>
        /// The property of every instance that matches the filter, as one JArray; array values are
        /// flattened into it.
        /// </summary>
        public static Task<T> GetWmiPropertyMultiValuesAsync<T>(string property, string className, string filter = null, string wmiNamespace = "ROOT\\CIMV2")
        {
            var result = new JArray();
            foreach (var value in Values(property, className, filter, wmiNamespace))
            {
                if (value is JArray items)
                {
                    foreach (var item in items)
                    {
                        result.Add(item);
                    }
                }
                else
                {
                    result.Add(value);
                }
            }
            return Task.FromResult(result.ToObject<T>());
        }

        public static Task<JObject> ExecuteBiosWmiCommandAsync(int commandType, int command, int inputDataSize, byte[] inputData, int returnDataSize)
        {
            lock (_lock)
            {
                var entry = BiosEntry(command);
                var returnCode = entry == null || (commandType != CommandRead && commandType != CommandWrite)
                    ? ReturnCodeNotSupported
                    : (int?)HostFolder.Get(entry, "returnCode") ?? 0;
                if (returnCode != 0)
                {
                    return Task.FromResult(new JObject { ["returnCode"] = returnCode });
                }

                var seed = entry.ToString();
                var stored = new byte[0];
                if (commandType == CommandWrite)
                {
                    _writtenBios[command] = new KeyValuePair<string, byte[]>(seed, (inputData ?? new byte[0]).Take(inputDataSize).ToArray());
                }
                else
                {
                    stored = _writtenBios.TryGetValue(command, out var written) && written.Key == seed ? written.Value : SeededBytes(entry);
                }
                var returnData = new byte[returnDataSize];
                Array.Copy(stored, returnData, Math.Min(stored.Length, returnDataSize));
                return Task.FromResult(new JObject { ["returnCode"] = 0, ["returnData"] = new JArray(returnData.Select(b => (int)b)) });
            }
        }

        /// <summary>
        /// Drops the loaded host.json, so the next call reads it again. Written BIOS data stays.
        /// </summary>
        public static void CloseWMIConnection()
        {
            lock (_lock)
            {
                _machine = null;
            }
        }

        private static JObject Machine()
        {
            lock (_lock)
            {
                return _machine ?? (_machine = HostFolder.Machine());
            }
        }

        private static IEnumerable<JToken> Values(string property, string className, string filter, string wmiNamespace)
        {
            var instances = HostFolder.Get(HostFolder.Get(HostFolder.Get(Machine(), "wmi"), wmiNamespace), className) as JArray;
            if (instances == null)
            {
                throw new HsaClientException($"Invalid class {wmiNamespace}:{className}");
            }

            var conditions = ParseFilter(filter);
            var values = instances.OfType<JObject>()
                .Where(instance => conditions.All(condition =>
                    string.Equals((string)HostFolder.Get(instance, condition.Key), condition.Value, StringComparison.OrdinalIgnoreCase)))
                .Select(instance => HostFolder.Get(instance, property))
                .Where(value => value != null)
                .ToList();
            if (values.Count == 0)
            {
                throw new HsaClientException($"No instance of {className} with {property} where {filter}");
            }
            return values;
        }

        /// <summary>
        /// WQL conditions of the form Prop = 'v' or Prop = "v", joined by AND.
        /// </summary>
        private static List<KeyValuePair<string, string>> ParseFilter(string filter)
        {
            var conditions = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrWhiteSpace(filter))
            {
                return conditions;
            }

            foreach (var part in Regex.Split(filter, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                var match = Regex.Match(part, @"^\s*(\w+)\s*=\s*(?:'([^']*)'|""([^""]*)"")\s*$");
                if (!match.Success)
                {
                    throw new HsaClientException("Invalid query condition " + part);
                }
                conditions.Add(new KeyValuePair<string, string>(match.Groups[1].Value,
                    match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value));
            }
            return conditions;
        }

        private static JToken BiosEntry(int command)
        {
            var table = HostFolder.Get(Machine(), "bios") as JObject;
            return table?.Properties().FirstOrDefault(item => CommandNumber(item.Name) == command)?.Value;
        }

        private static int CommandNumber(string key) =>
            key.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt32(key.Substring(2), 16) : int.Parse(key);

        private static byte[] SeededBytes(JToken entry) =>
            entry.Type == JTokenType.String ? Encoding.ASCII.GetBytes((string)entry) : entry.ToObject<byte[]>();
    }
}
