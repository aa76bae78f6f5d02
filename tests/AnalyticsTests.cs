/*
 * Exercises event building and the analytics session. DataClassBuilder turns a category, type,
 * name and up to six parameters into an event record. HpaHelper collects such records during a
 * session that InitAnalyticsSession opens and EndAnalyticsSession closes. The session test checks
 * the result by parsing analytics.jsonl in the host folder line by line as JSON, and by searching
 * the log files for rejected events. Both the consent flag and the session are static,
 * process-wide state, so each test depends on the runs before it being serial.
 */
using System;
using System.IO;
using System.Linq;
using MIRIVO.Cross.CommonLib.AppData;
using MIRIVO.Cross.CommonLib.HPA;
using MIRIVO.Cross.Logging;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MIRIVO.Cross.CommonLib.Tests
{
    public class AnalyticsTests
    {
        [Fact]
        public void EventsAreBuiltFromEnumsStringsAndArrays()
        {
            // Enum parameters are turned into text: the asserts expect the message-id value as its
            // number "5", Yes as its name, and NullData as null. With three parameters given, the
            // last three slots stay null.
            var fromEnums = DataClassBuilder.BuildData(HpaEventCategoryFieldOptions.Engagement, HpaEventTypeFieldOptions.Toast,
                HpaEventNameFieldOptions.ToastSent, HpaEventParms.ToastMessageId_promote_NetworkBooster, HpaEventParms.NullData, HpaEventParms.Yes);
            // EventID is generated fresh for each record, so only its GUID format can be checked.
            Assert.True(Guid.TryParse(fromEnums.EventID, out _));
            Assert.Equal(new[] { "Engagement", "Toast", "ToastSent" }, new[] { fromEnums.EventCategory, fromEnums.EventType, fromEnums.EventName });
            Assert.Equal(new[] { "5", null, "Yes", null, null, null },
                new[] { fromEnums.EventPar1, fromEnums.EventPar2, fromEnums.EventPar3, fromEnums.EventPar4, fromEnums.EventPar5, fromEnums.EventPar6 });

            var fromStrings = DataClassBuilder.BuildData(HpaEventCategoryFieldOptions.Setting, HpaEventTypeFieldOptions.Mode,
                HpaEventNameFieldOptions.SelectMode, "a", null, string.Empty);
            // String parameters are stored as given, so null and the empty string stay distinct,
            // and slots with no argument stay null.
            Assert.Equal(new[] { "a", null, string.Empty, null, null, null },
                new[] { fromStrings.EventPar1, fromStrings.EventPar2, fromStrings.EventPar3, fromStrings.EventPar4, fromStrings.EventPar5, fromStrings.EventPar6 });

            var fromArray = DataClassBuilder.BuildData(HpaEventCategoryFieldOptions.Setting, HpaEventTypeFieldOptions.Mode,
                HpaEventNameFieldOptions.SelectMode, new[] { "x", null });
            // The array overload differs from the others: slots past the end of the array get the
            // literal "NullData", while a null inside the array stays null.
            Assert.Equal(new[] { "x", null, "NullData", "NullData", "NullData", "NullData" },
                new[] { fromArray.EventPar1, fromArray.EventPar2, fromArray.EventPar3, fromArray.EventPar4, fromArray.EventPar5, fromArray.EventPar6 });

            // Message-id values come out as their number ("7"), while other values come out as
            // their name ("on").
            Assert.Equal("7", DataClassBuilder.GetParmeterAsString(HpaEventParms.ToastMessageId_take_a_break));
            Assert.Equal("on", DataClassBuilder.GetParmeterAsString(HpaEventParms.on));
        }

        [Fact]
        public void SessionCollectsCheckedEventsAndSendsThemAtTheEnd()
        {
            // A fresh marker per run lets the asserts pick out this run's events from anything
            // else written to the same analytics file.
            var marker = Guid.NewGuid().ToString("N");
            var sent = Path.Combine(TestHost.Folder, "analytics.jsonl");
            // Clearing the stored flag first shows that InitAnalyticsSession itself sets it back
            // to true.
            PrivacySettingStorageDataHelper.KnowPrivacyPremission = false;

            HpaHelper.InitAnalyticsSession(HpaHelper.ProcessType.UWP);
            Assert.True(HpaHelper.ProperConsent);
            Assert.True(HpaHelper.ProcessPermissionKnow);
            Assert.True(PrivacySettingStorageDataHelper.KnowPrivacyPremission);

            HpaHelper.CollectEvent(DataClassBuilder.BuildData(HpaEventCategoryFieldOptions.Status, HpaEventTypeFieldOptions.Startup,
                HpaEventNameFieldOptions.LaunchMode, marker));
            // This marker has 40 extra characters. The count assert below allows only two events
            // containing the marker (the plain one and the prepared exit), so this longer one is
            // expected to be left out of the output.
            HpaHelper.CollectEvent(DataClassBuilder.BuildData(HpaEventCategoryFieldOptions.Status, HpaEventTypeFieldOptions.Startup,
                HpaEventNameFieldOptions.LaunchMode, marker + new string('x', 40)));
            // With no exit event prepared yet, CollectExitEvent sends an Exit event whose first
            // parameter is "splash" (asserted below).
            HpaHelper.CollectExitEvent();
            HpaHelper.PrepareExitEvent(DataClassBuilder.BuildData(HpaEventCategoryFieldOptions.Navigation, HpaEventTypeFieldOptions.Exit,
                HpaEventNameFieldOptions.Exit, "prepared-" + marker));
            // After PrepareExitEvent, CollectExitEvent sends the prepared record instead of the
            // splash default.
            HpaHelper.CollectExitEvent();
            // With processData consent off in host.json, the event is expected to be logged as
            // "CollectEvent failed" with its parameter rather than sent. Disposing restores the
            // file.
            using (TestHost.Edit(json => json["consent"]["processData"] = false))
            {
                HpaHelper.CollectEvent(DataClassBuilder.BuildData(HpaEventCategoryFieldOptions.Status, HpaEventTypeFieldOptions.Startup,
                    HpaEventNameFieldOptions.LaunchMode, "no-consent-" + marker));
            }
            HpaHelper.EndAnalyticsSession();

            // Each output line is a JSON object whose "fields" member holds the event properties
            // by name.
            var events = File.ReadAllLines(sent).Select(JObject.Parse).Select(item => item["fields"]).ToList();
            Assert.Contains(events, item => (string)item["EventPar1"] == marker);
            Assert.Contains(events, item => (string)item["EventName"] == "Exit" && (string)item["EventPar1"] == "splash");
            Assert.Contains(events, item => (string)item["EventPar1"] == "prepared-" + marker);
            Assert.Equal(2, events.Count(item => ((string)item["EventPar1"] ?? string.Empty).Contains(marker)));
            Assert.Contains(File.ReadAllLines(LoggingHelper.LogFilePath), line => line.Contains("CollectEvent failed") && line.Contains("no-consent-" + marker));
            // The last line written is expected to carry the version text rather than an event.
            Assert.Contains("Version: 1.5.2.7", File.ReadAllLines(sent).Last());

            // A later init keeps the session and only moves the log lines to the background log.
            HpaHelper.InitAnalyticsSession(HpaHelper.ProcessType.Win32);
            HpaHelper.CollectEvent(DataClassBuilder.BuildData(HpaEventCategoryFieldOptions.Status, HpaEventTypeFieldOptions.Startup,
                HpaEventNameFieldOptions.LaunchMode, "background-" + marker));
            // Switching back to UWP by then, the event collected during the Win32 period must be
            // only in the background log.
            HpaHelper.InitAnalyticsSession(HpaHelper.ProcessType.UWP);
            Assert.Contains("background-" + marker, File.ReadAllText(BgLoggingHelper.LogFilePath));
            Assert.DoesNotContain("background-" + marker, File.ReadAllText(LoggingHelper.LogFilePath));
        }
    }
}
