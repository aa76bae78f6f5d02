// Stand-in for Windows.UI.Notifications (WinRT toasts). Show prints the toast's text lines and
// buttons on standard output and adds the toast to the action-center list kept in
// actioncenter.json in the host folder; History takes toasts off that list, and expired toasts
// drop off whenever it changes.
using global::System;
using global::System.IO;
using global::System.Linq;
using Newtonsoft.Json.Linq;
using Windows.Data.Xml.Dom;

namespace Windows.UI.Notifications
{
    public sealed class ToastNotification
    {
        public ToastNotification(XmlDocument content)
        {
            Content = content;
        }

        public XmlDocument Content { get; }

        public DateTimeOffset? ExpirationTime { get; set; }

        public string Group { get; set; }
    }

    public static class ToastNotificationManager
    {
        public static ToastNotifier CreateToastNotifier() => new ToastNotifier();

        public static ToastNotificationHistory History { get; } = new ToastNotificationHistory();
    }

    public sealed class ToastNotifier
    {
        public void Show(ToastNotification notification)
        {
            var xml = notification.Content.Content;
            var texts = new JArray(xml.Descendants("text").Select(item => item.Value));
            var buttons = new JArray(xml.Descendants("action").Select(item => new JObject
            {
                ["content"] = (string)item.Attribute("content"),
                ["arguments"] = (string)item.Attribute("arguments"),
                ["activationType"] = (string)item.Attribute("activationType") ?? "foreground"
            }));

            Console.WriteLine("[toast " + notification.Group + "] " + string.Join(" | ", texts));
            foreach (var button in buttons)
            {
                Console.WriteLine($"  [button] {button["content"]} -> {button["arguments"]} ({button["activationType"]})");
            }

            ActionCenter.Change(list => list.Add(new JObject
            {
                ["group"] = notification.Group,
                ["expirationTime"] = notification.ExpirationTime,
                ["texts"] = texts,
                ["buttons"] = buttons
            }));
        }
    }

    public sealed class ToastNotificationHistory
    {
        public void Clear()
        {
            ActionCenter.Change(list => list.RemoveAll());
        }

        public void RemoveGroup(string group)
        {
            ActionCenter.Change(list =>
            {
                foreach (var toast in list.Where(item => (string)item["group"] == group).ToList())
                {
                    toast.Remove();
                }
            });
        }
    }

    internal static class ActionCenter
    {
        private static readonly object _lock = new object();

        private static string FilePath => global::Stubs.HostFolder.PathOf("actioncenter.json");

        public static void Change(Action<JArray> change)
        {
            lock (_lock)
            {
                var list = File.Exists(FilePath) ? JArray.Parse(File.ReadAllText(FilePath)) : new JArray();
                change(list);
                // A toast without an expiration time stays on this list indefinitely, whereas
                // Windows removes toasts from the action center after three days by default.
                foreach (var expired in list.Where(item => item["expirationTime"].Type != JTokenType.Null
                    && item["expirationTime"].ToObject<DateTimeOffset>() <= DateTimeOffset.Now).ToList())
                {
                    expired.Remove();
                }
                File.WriteAllText(FilePath, list.ToString());
            }
        }
    }
}
