/*
 * Builds Windows toast notifications with the UWP notifications toolkit and shows them through the
 * app's toast notifier. Each public method assembles a ToastContent, itself or through a private
 * template, and passes it to CreateAndShowNotification. That method converts the content to an XML
 * document and sets the expiry time and group tag before showing it. Enum-typed arguments are
 * passed on as their member names, so launch ids, button commands and group names reach activation
 * handlers and RemoveToastNotificationHistory as those names. Most toasts show the package display
 * name as a one-line header above the message.
 */
using Microsoft.Toolkit.Uwp.Notifications;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;
using ToolkitActivationType = Microsoft.Toolkit.Uwp.Notifications.ToastActivationType;

namespace MIRIVO.Cross.CommonLib.Notification
{
    public static class ToastNotificationHelper
    {
        /// <summary>
        /// A toast with no buttons: only the package display name as a one-line
        /// header and the message, shown for the short duration.
        /// </summary>
        private static ToastContent TextOnlyToast(string launchid, string message2user)
        {
            var content = new ToastContent
            {
                Launch = launchid,
                Duration = ToastDuration.Short,
                Visual = new ToastVisual()
                {
                    BindingGeneric = new ToastBindingGeneric()
                    {
                        Children =
                        {
                            new AdaptiveText()
                            {
                                // HintMaxLines = 1 keeps the display name on one line, so a long
                                // name is cut off rather than pushing the message down.
                                Text = Windows.ApplicationModel.Package.Current.DisplayName,
                                HintMaxLines = 1
                            },
                            new AdaptiveText()
                            {
                                Text = message2user
                            }
                        }
                    }
                }
            };
            return content;
        }

        /// <summary>
        /// Serializes the toolkit content and reloads it into the Windows XmlDocument that
        /// ToastNotification takes. Once ExpirationTime passes, the toast leaves the notification
        /// center. Group is the tag that RemoveGroup later matches, so both must use the same
        /// string.
        /// </summary>
        private static void CreateAndShowNotification(ToastContent content, System.DateTimeOffset dateTimeOffset, string groupName)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(content.GetContent());
            var toast = new ToastNotification(doc)
            {
                ExpirationTime = dateTimeOffset,
                Group = groupName
            };
            // CreateToastNotifier without an id uses the current app's identity.
            ToastNotificationManager.CreateToastNotifier().Show(toast);

        }

        /// <summary>
        /// Short-duration toast with a two-item selection box and one background-activated button.
        /// Each item's id is its command string. Pressing the button delivers btnCmd as the
        /// arguments, and the chosen item's command under the selectionBoxGroup input key.
        /// </summary>
        private static ToastContent DropDownListAnd1BtnToastCreatorHandleByBackground(string launchid, string message2user,
            string selectionBoxGroup, string option1Content, string option2Content, string cmd1, string cmd2,
            string btnContent, string btnCmd)
        {
            var content = new ToastContent
            {
                Launch = launchid,
                Duration = ToastDuration.Short,
                Visual = new ToastVisual()
                {
                    BindingGeneric = new ToastBindingGeneric()
                    {
                        Children =
                        {
                            new AdaptiveText()
                            {
                                Text = Windows.ApplicationModel.Package.Current.DisplayName,
                                HintMaxLines = 1
                            },
                            new AdaptiveText()
                            {
                                Text = message2user
                            }
                        }
                    }
                },
                Actions = new ToastActionsCustom()
                {
                    Inputs =
                    {
                        new ToastSelectionBox(selectionBoxGroup)
                        {
                            // Pressing the button without touching the box submits cmd1.
                            DefaultSelectionBoxItemId = cmd1,
                            Items =
                            {
                                new ToastSelectionBoxItem (cmd1, option1Content),
                                new ToastSelectionBoxItem (cmd2, option2Content)
                            }
                        }
                    },
                    Buttons =
                    {
                        new ToastButton (btnContent, btnCmd)
                        {
                            // The press goes to the app's background activation path instead of
                            // launching the app in the foreground.
                            ActivationType = ToolkitActivationType.Background
                        }
                    }
                }
            };
            return content;
        }

        /// <summary>
        /// Text-only toast that expires one day after the current local time.
        /// </summary>
        public static void CreateAndShowDebugNotification(string lanuchid, string text, string groupName)
        {
            CreateAndShowNotification(TextOnlyToast(lanuchid, text), System.DateTime.Now.AddDays(1), groupName);
        }

        /// <summary>
        /// String-argument form of the selection-box toast; DismissTime becomes the expiry time.
        /// </summary>
        public static void CreateAndShowDropDownListAnd1BtnToastNotification(string launchid, string message2user,
            string selectionBoxGroup, string option1, string option2, string cmd1, string cmd2, string btnContent,
            string btnCmd, System.DateTimeOffset DismissTime, string toastGroupName)
        {
            CreateAndShowNotification(DropDownListAnd1BtnToastCreatorHandleByBackground(launchid, message2user, selectionBoxGroup,
                option1, option2, cmd1, cmd2, btnContent, btnCmd), DismissTime, toastGroupName);
        }

        /// <summary>
        /// Same toast as the string form, but the launch id, selection box key, commands and group
        /// are enums converted with ToString(). The group name must match the one later passed to
        /// RemoveToastNotificationHistory.
        /// </summary>
        public static void CreateAndShowDropDownListAnd1BtnToastNotificationPlus(ToastNotificationLaunchId launchid, string message2user,
            ToastNotificationSelectionBox selectionBoxGroup, string option1, string option2, ToastNotificationCommands cmd1,
            ToastNotificationCommands cmd2, string btnContent, ToastNotificationCommands btnCmd,
            System.DateTimeOffset DismissTime, ToastNotificationGroupName toastGroupName)
        {
            CreateAndShowNotification(DropDownListAnd1BtnToastCreatorHandleByBackground(launchid.ToString(), message2user, selectionBoxGroup.ToString(),
                option1, option2, cmd1.ToString(), cmd2.ToString(), btnContent, btnCmd.ToString()), DismissTime, toastGroupName.ToString());
        }

        /// <summary>
        /// Long-duration toast with two buttons whose arguments are the command names. Each
        /// activation type is cast to the toolkit enum by its underlying number, so each button's
        /// handling follows the value passed in, matched by number.
        /// </summary>
        public static void Create2ButtonToastNotification(ToastNotificationLaunchId launchid, string message2user,
            string btn1Content, string btn2Content, ToastNotificationCommands cmd1, ToastNotificationCommands cmd2,
            ToastActivationType cmd1ActivationType, ToastActivationType cmd2ActivationType, System.DateTimeOffset DismissTime, ToastNotificationGroupName toastGroupName)
        {
            var content = new ToastContent
            {
                Launch = launchid.ToString(),
                Duration = ToastDuration.Long,
                Visual = new ToastVisual()
                {
                    BindingGeneric = new ToastBindingGeneric()
                    {
                        Children =
                        {
                            new AdaptiveText()
                            {
                                Text = Windows.ApplicationModel.Package.Current.DisplayName,
                                HintMaxLines = 1
                            },
                            new AdaptiveText()
                            {
                                Text = message2user
                            }
                        }
                    }
                },
                Actions = new ToastActionsCustom()
                {
                    Buttons =
                    {
                        new ToastButton (btn1Content, cmd1.ToString())
                        {
                            ActivationType = (ToolkitActivationType)cmd1ActivationType,
                        },
                        new ToastButton (btn2Content, cmd2.ToString())
                        {
                            ActivationType = (ToolkitActivationType)cmd2ActivationType,
                        },
                    }
                }
            };

            CreateAndShowNotification(content, DismissTime, toastGroupName.ToString());
        }
        
        /// <summary>
        /// Removes every toast this app has in the notification center, whatever its group.
        /// </summary>
        public static void ClearToastNotificationHistory()
        {
            ToastNotificationManager.History.Clear();
        }
        
        /// <summary>
        /// Removes only toasts whose Group equals the enum's member name, which is how the methods
        /// here set it from toastGroupName.
        /// </summary>
        public static void RemoveToastNotificationHistory(ToastNotificationGroupName group)
        {
            ToastNotificationManager.History.RemoveGroup(group.ToString());
        }

        /// <summary>
        /// Three-button form of Create2ButtonToastNotification: same header, long duration and
        /// by-number cast of each activation type, with buttons shown in argument order.
        /// </summary>
        public static void Create3ButtonToastNotification(ToastNotificationLaunchId launchid, string message2user, string btn1Content, string btn2Content, string btn3Content, ToastNotificationCommands cmd1, ToastNotificationCommands cmd2, ToastNotificationCommands cmd3, ToastActivationType cmd1ActivationType, ToastActivationType cmd2ActivationType, ToastActivationType cmd3ActivationType, System.DateTimeOffset DismissTime, ToastNotificationGroupName toastGroupName)
        {
            var content = new ToastContent
            {
                Launch = launchid.ToString(),
                Duration = ToastDuration.Long,
                Visual = new ToastVisual()
                {
                    BindingGeneric = new ToastBindingGeneric()
                    {
                        Children =
                        {
                            new AdaptiveText()
                            {
                                Text = Windows.ApplicationModel.Package.Current.DisplayName,
                                HintMaxLines = 1
                            },
                            new AdaptiveText()
                            {
                                Text = message2user
                            }
                        }
                    }
                },
                Actions = new ToastActionsCustom()
                {
                    Buttons =
                    {
                        new ToastButton (btn1Content, cmd1.ToString())
                        {
                            ActivationType = (ToolkitActivationType)cmd1ActivationType,
                        },
                        new ToastButton (btn2Content, cmd2.ToString())
                        {
                            ActivationType = (ToolkitActivationType)cmd2ActivationType,
                        },
                        new ToastButton (btn3Content, cmd3.ToString())
                        {
                            ActivationType = (ToolkitActivationType)cmd3ActivationType,
                        }
                    }
                }
            };

            CreateAndShowNotification(content, DismissTime, toastGroupName.ToString());
        }

        /// <summary>
        /// Built with ToastContentBuilder rather than a hand-written ToastContent, so there is no
        /// display-name header. topicString is the first text line and message the second, and each
        /// button shows the icon at its URI. Launch and Scenario are set on the finished content
        /// after GetToastContent, because the builder calls here do not set them.
        /// </summary>
        public static void Create3IconButtonToast(ToastNotificationLaunchId launchId, ToastScenario toastScenario, string topicString, string message,
            string btn1Content, string btn2Content, string btn3Content, System.Uri btn1IconUri, System.Uri btn2IconUri, System.Uri btn3IconUri,
            ToastNotificationCommands cmd1, ToastNotificationCommands cmd2, 
            ToastNotificationCommands cmd3, ToastActivationType cmd1ActivationType, ToastActivationType cmd2ActivationType, 
            ToastActivationType cmd3ActivationType, System.DateTimeOffset DismissTime, ToastNotificationGroupName toastGroupName)
        {
            var content = new ToastContentBuilder()
                // Add title and content text
                .AddText(topicString)
                .AddText(message)
                .AddButton(btn1Content, (ToolkitActivationType)cmd1ActivationType, cmd1.ToString(), btn1IconUri)
                .AddButton(btn2Content, (ToolkitActivationType)cmd2ActivationType, cmd2.ToString(), btn2IconUri)
                .AddButton(btn3Content, (ToolkitActivationType)cmd3ActivationType, cmd3.ToString(), btn3IconUri)
                .GetToastContent();
            // Duration is not set here, unlike the explicit Short or Long used by the other
            // toasts.
            content.Launch = launchId.ToString();
            content.Scenario = toastScenario;

            CreateAndShowNotification(content, DismissTime, toastGroupName.ToString());
        }
        
    }
}
