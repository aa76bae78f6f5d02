/*
 * Checks that the toast helpers post notifications to an action center, which the test reads back
 * as JSON from a file in the test host folder, and that they can be removed by group or all at
 * once. The test clears the history first, posts seven toasts of several layouts and checks the
 * groups, texts, button activation types and arguments that arrive. It then removes one group and
 * clears the rest. Every list index in the assertions depends on the toasts being posted in this
 * order.
 */
using System;
using System.IO;
using System.Linq;
using MIRIVO.Cross.CommonLib.Notification;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MIRIVO.Cross.CommonLib.Tests
{
    public class ToastTests
    {
        /// <summary>
        /// The file is read again on every call, so each assertion sees the action center as it is
        /// after the latest add, remove or clear.
        /// </summary>
        private static JArray ActionCenter() => JArray.Parse(File.ReadAllText(Path.Combine(TestHost.Folder, "actioncenter.json")));

        [Fact]
        public void ToastsReachTheActionCenterAndLeaveByGroupOrAll()
        {
            // An expiry one hour ahead keeps these toasts listed while the assertions run.
            var later = DateTimeOffset.Now.AddHours(1);
            // Starting from an empty history makes the expected list exactly the toasts posted
            // below. Toasts left from an earlier run would shift every index.
            ToastNotificationHelper.ClearToastNotificationHistory();

            ToastNotificationHelper.CreateAndShowDebugNotification("debug", "debug text", "Debug");
            ToastNotificationHelper.CreateAndShowDropDownListAnd1BtnToastNotification("launch", "pick one", "box", "One", "Two",
                "cmd1", "cmd2", "Apply", "apply", later, "DropDown");
            ToastNotificationHelper.CreateAndShowDropDownListAnd1BtnToastNotificationPlus(ToastNotificationLaunchId.ItIsTabletModeForeground, "tablet",
                ToastNotificationSelectionBox.ItIsTabletMode, "One", "Two", ToastNotificationCommands.OkClicked, ToastNotificationCommands.Dismiss,
                "Ok", ToastNotificationCommands.OkClicked, later, ToastNotificationGroupName.ItIsTabletMode);
            ToastNotificationHelper.Create2ButtonToastNotification(ToastNotificationLaunchId.PromoteNetworkBooster, "try it", "Start", "Later",
                ToastNotificationCommands.StartNetworkBooster, ToastNotificationCommands.DontShowPromoteNetworkBooster,
                ToastActivationType.Foreground, ToastActivationType.Background, later, ToastNotificationGroupName.PromoteNetworkBooster);
            ToastNotificationHelper.Create3ButtonToastNotification(ToastNotificationLaunchId.ScreenTimeReminder, "take a break", "Snooze", "Off", "Settings",
                ToastNotificationCommands.ScreenTimeSnooze, ToastNotificationCommands.TurnOffScreenTime, ToastNotificationCommands.Settings,
                ToastActivationType.Background, ToastActivationType.Background, ToastActivationType.Protocol, later, ToastNotificationGroupName.ScreenTimeReminder);
            ToastNotificationHelper.Create3IconButtonToast(ToastNotificationLaunchId.PromoteSmartCamera, Microsoft.Toolkit.Uwp.Notifications.ToastScenario.Reminder,
                "Smart camera", "try the camera", "Start", "Never", "Close", new Uri("ms-appx:///a.png"), new Uri("ms-appx:///b.png"), new Uri("ms-appx:///c.png"),
                ToastNotificationCommands.StartSmartCamera, ToastNotificationCommands.DontShowPromoteSmartCamera, ToastNotificationCommands.Dismiss,
                ToastActivationType.Foreground, ToastActivationType.Background, ToastActivationType.Background, later, ToastNotificationGroupName.PromoteSmartCamera);
            // The expiry is one second in the past. The expected list has six groups and no
            // ScreenDistanceReminder, so an already expired toast is not kept.
            ToastNotificationHelper.Create2ButtonToastNotification(ToastNotificationLaunchId.ScreenDistanceReminder, "expired", "A", "B",
                ToastNotificationCommands.OkClicked, ToastNotificationCommands.Dismiss, ToastActivationType.Foreground, ToastActivationType.Foreground,
                DateTimeOffset.Now.AddSeconds(-1), ToastNotificationGroupName.ScreenDistanceReminder);

            var toasts = ActionCenter();
            // Groups appear in posting order, with the expired toast left out.
            Assert.Equal(new[] { "Debug", "DropDown", "ItIsTabletMode", "PromoteNetworkBooster", "ScreenTimeReminder", "PromoteSmartCamera" },
                toasts.Select(item => (string)item["group"]));
            // The first text is "MIRIVO Test" and not any argument given to the helper, followed
            // by the passed text.
            Assert.Equal(new[] { "MIRIVO Test", "debug text" }, toasts[0]["texts"].Select(item => (string)item));
            Assert.Equal(new[] { "Smart camera", "try the camera" }, toasts[5]["texts"].Select(item => (string)item));
            // The drop-down toast has a single button, and it activates in the background even
            // though no activation type was passed.
            Assert.Equal(new[] { "background" }, toasts[1]["buttons"].Select(item => (string)item["activationType"]));
            // Activation types passed to the helpers arrive on the buttons in argument order, here
            // and in the next line.
            Assert.Equal(new[] { "foreground", "background" }, toasts[3]["buttons"].Select(item => (string)item["activationType"]));
            Assert.Equal(new[] { "background", "background", "protocol" }, toasts[4]["buttons"].Select(item => (string)item["activationType"]));
            // Button arguments are the command names as strings.
            Assert.Equal(new[] { "StartSmartCamera", "DontShowPromoteSmartCamera", "Dismiss" }, toasts[5]["buttons"].Select(item => (string)item["arguments"]));

            // Removing one group takes out only that toast, so five of the six remain.
            ToastNotificationHelper.RemoveToastNotificationHistory(ToastNotificationGroupName.ItIsTabletMode);
            Assert.DoesNotContain(ActionCenter(), item => (string)item["group"] == "ItIsTabletMode");
            Assert.Equal(5, ActionCenter().Count);

            ToastNotificationHelper.ClearToastNotificationHistory();
            Assert.Empty(ActionCenter());
        }
    }
}
