// Stand-in for HP.Analytics.Session.AnalyticsSession, the analytics SDK's session: consent from
// host.json, registered data classes, checked events queued, and the queue written by SendEvents
// to analytics.jsonl in the host folder (the Local emitter).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using HP.Analytics.Client;
using HP.Analytics.Consent;
using HP.Analytics.DataClass;
using HP.Analytics.Emitters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs;

namespace HP.Analytics.Session
{
    public class AnalyticsSession
    {
        private readonly string _appName;
        private readonly string _appVersion;
        private readonly string _sessionId;
        private readonly string _user;
        private readonly HashSet<Type> _registered = new HashSet<Type>();
        private readonly List<JObject> _queue = new List<JObject>();

        /// <summary>
        /// emitterType is ignored here and events always go to analytics.jsonl, while the SDK picks
        /// its emitter from it.
        /// </summary>
        public AnalyticsSession(string appName, string appVersion, DataEmitterType emitterType, string sessionId, string user)
        {
            _appName = appName;
            _appVersion = appVersion;
            _sessionId = sessionId;
            _user = user;
        }

        public AnalyticsResult GetConsent(out ConsentObject consent)
        {
            consent = ReadConsent();
            return consent == null ? AnalyticsResult.ConsentNotFound : AnalyticsResult.Ok;
        }

        public AnalyticsResult RegisterDataClass(Type dataClass)
        {
            if (!typeof(BaseDataClass).IsAssignableFrom(dataClass) || dataClass.GetCustomAttribute<DataClassInfoAttribute>() == null)
            {
                return AnalyticsResult.InvalidDataClass;
            }
            _registered.Add(dataClass);
            return AnalyticsResult.Ok;
        }

        public AnalyticsResult CollectEvent(BaseDataClass data)
        {
            if (!_registered.Contains(data.GetType()))
            {
                return AnalyticsResult.DataClassNotRegistered;
            }
            if (ReadConsent()?.ProcessData != true)
            {
                return AnalyticsResult.ConsentNotGiven;
            }

            var info = data.GetType().GetCustomAttribute<DataClassInfoAttribute>();
            var fields = new JObject();
            foreach (var property in data.GetType().GetProperties())
            {
                var field = property.GetCustomAttribute<DataClassFieldInfoAttribute>();
                if (field == null)
                {
                    continue;
                }
                var value = property.GetValue(data) as string;
                if (value == null && !field.Nullable)
                {
                    return AnalyticsResult.RequiredFieldMissing;
                }
                var size = Regex.Match(field.Type ?? string.Empty, @"^varchar\((\d+)\)$");
                if (value != null && size.Success && value.Length > int.Parse(size.Groups[1].Value))
                {
                    return AnalyticsResult.FieldTooLong;
                }
                fields[field.Name ?? property.Name] = value;
            }

            _queue.Add(new JObject
            {
                ["app"] = _appName,
                ["appVersion"] = _appVersion,
                ["session"] = _sessionId,
                ["user"] = _user,
                ["dataClass"] = info.Name,
                ["dataClassId"] = info.Id,
                ["dataClassVersion"] = info.Version,
                ["dateTime"] = data.DateTime,
                ["fields"] = fields
            });
            return AnalyticsResult.Ok;
        }

        public AnalyticsResult SendEvents()
        {
            File.AppendAllLines(HostFolder.PathOf("analytics.jsonl"), _queue.Select(item => item.ToString(Formatting.None)));
            _queue.Clear();
            return AnalyticsResult.Ok;
        }

        private static ConsentObject ReadConsent()
        {
            var entry = HostFolder.Get(HostFolder.Machine(), "consent") as JObject;
            if (entry == null)
            {
                return null;
            }
            return new ConsentObject
            {
                ProcessData = (bool?)HostFolder.Get(entry, "processData") ?? false,
                ProcessingPermissions = new ProcessingPermissions
                {
                    Marketing = Permission(entry, "marketing"),
                    Support = Permission(entry, "support"),
                    ProductEnhancement = Permission(entry, "productEnhancement")
                }
            };
        }

        private static ProcessingPermissions.ProcessingPermissionValue Permission(JObject entry, string name) =>
            HostFolder.Get(entry, name)?.ToObject<ProcessingPermissions.ProcessingPermissionValue>()
                ?? ProcessingPermissions.ProcessingPermissionValue.NotSpecified;
    }
}
