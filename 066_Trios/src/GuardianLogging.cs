/*
 * Turns Guardian notification events into readable log lines, built mostly from resource format
 * strings. GetLoggingText switches on the event's message number and either formats the text
 * itself or hands off to a private helper for that message. Each message carries its data in
 * OptionalObject, whose runtime type depends on the message, so every branch type-tests it first.
 * A null event, a null payload or an unexpected payload type gives an empty string rather than an
 * exception in most branches. The acting user's name comes from the application's Guardian
 * instance, reached through either MainApp.App or EuphylliaAppWrap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Trios
{
    public static class GuardianLogging
    {
        /// <summary>
        /// Returns the log text for one Guardian event, or an empty string when the message number
        /// has no case or the payload does not fit that case.
        /// </summary>
        static public string GetLoggingText(CalroVex.Common.PublicInterfaces.Guardian.IGuardianEventArg args)
        {
            string returnedString = "";
            // Read once before the switch, so it is evaluated for every message, including those
            // whose branch never uses it.
            string CurrentUserName = CalroVex.Utils.MainApp.App.Guardian.CurrentUser.Name;
            // Only the SignatureChanged branch assigns and reads these.
            CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel oldSettings, newSettings;
            
            switch(args.messageNumber)
            {
                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.SignatureLevelAdded:
                    return GetLevelAddedText(args);

                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.SignatureLevelChanged:
                    return GetLevelModifiedText(args);

                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.SignatureLevelRemoved:
                    return GetLevelRemovedText(args);

                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.UserAdded:
                    return GetUserAddedTest(args);

                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.UserAddedToLevel:
                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.UserRemovedFromLevel:
                    // Both messages share one branch: the payload shape and argument order are the
                    // same, and only the resource string differs.
                    if (IsNullCheck(args))
                        return "";
                    
                    if (args.OptionalObject is KeyValuePair<string, string>)
                    {
                        var kv = (KeyValuePair<string, string>)args.OptionalObject;
                        // The pair's Value fills placeholder {0} and its Key fills {1}. If the
                        // payload is some other type, returnedString stays "".
                        returnedString = string.Format(args.messageNumber == CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.UserRemovedFromLevel ? Properties.Resources.GuardianUserRemovedFromLevel : Properties.Resources.GuardianUserAddedToLevel, kv.Value, kv.Key);
                    }
                    return returnedString;


                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.UserRemoved:
                    if (IsNullCheck(args))
                        return "";
                    
                    // The removed users can arrive either as a list of names or as a single name
                    // string, and each shape is handled separately.
                    if (args.OptionalObject is List<string>)
                    {
                        var users = (List<string>)args.OptionalObject;
                        string combined = "";
                        foreach (string x in users)
                        {
                            // For ["ann", "bob"] this builds "ann, bob, ", and the trim below cuts
                            // it to "ann, bob".
                            combined += x + ", ";
                        }
                        // A non-empty list always leaves a trailing ", " of length 2, so it is
                        // removed. An empty list leaves "" untouched and formats an empty name.
                        if (combined.Length > 1)
                            combined = combined.Remove(combined.Length - 2, 2);
                        returnedString = string.Format(Properties.Resources.NotifyUserRemoved, combined);
                    }
                    if (args.OptionalObject is string)
                    {
                        returnedString = string.Format(Properties.Resources.NotifyUserRemoved, (String)args.OptionalObject);
                    }
                    return returnedString;

                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.SignatureAdded:
                    if (IsNullCheck(args))
                        return "";
                    
                    if (!(args.OptionalObject is CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel))
                        return "";
                    // Format arguments are the current user, the level's MeaningOfSignature, then
                    // its SignatureLevel.
                    return string.Format(Properties.Resources.GuardianAddedSignature, CurrentUserName, ((CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel)args.OptionalObject).MeaningOfSignature, ((CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel)args.OptionalObject).SignatureLevel);

                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.SignatureRemoved:
                    if (IsNullCheck(args))
                        return "";
                    
                    if (!(args.OptionalObject is CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel)) 
                        return "";
                    // Same argument order as SignatureAdded, with the removal resource string.
                    return string.Format(Properties.Resources.GuardianRemovedSignature, CurrentUserName, ((CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel)args.OptionalObject).MeaningOfSignature, ((CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel)args.OptionalObject).SignatureLevel);

                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.SignatureChanged:
                    if (IsNullCheck(args))
                        return "";
                    
                    if (!(args.OptionalObject is CalroVex.Common.PublicInterfaces.Guardian.ISignatureLevelChangedArgs))
                        return "";
                    oldSettings = ((CalroVex.Common.PublicInterfaces.Guardian.ISignatureLevelChangedArgs)args.OptionalObject).OldSetting;
                    newSettings = ((CalroVex.Common.PublicInterfaces.Guardian.ISignatureLevelChangedArgs)args.OptionalObject).NewSetting;
                    // Five arguments: current user, old meaning, old level, new meaning, new
                    // level, taken from the payload's OldSetting and NewSetting.
                    return string.Format(Properties.Resources.GuardianModifySignature, new object[] { CurrentUserName, oldSettings.MeaningOfSignature, oldSettings.SignatureLevel, newSettings.MeaningOfSignature, newSettings.SignatureLevel });
                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.SignatureAddedTo:
                    if (IsNullCheck(args))
                        return "";
                    
                    // The pair's Key is a string and goes last as {3}, after the user and the
                    // level's meaning and level number.
                    if (args.OptionalObject is KeyValuePair<string, CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel>)
                    {
                        var kv = (KeyValuePair<string, CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel>)args.OptionalObject;
                        return string.Format(Properties.Resources.GuardianUserAddedSignature, new object[] { CurrentUserName, kv.Value.MeaningOfSignature, kv.Value.SignatureLevel, kv.Key });
                    }
                    return "";

                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.SignatureRemovedFrom:
                    if (IsNullCheck(args))
                        return "";
                    
                    if (args.OptionalObject is KeyValuePair<string, CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel>)
                    {
                        var kv = (KeyValuePair<string, CalroVex.Common.PublicInterfaces.Guardian.IGuardianSignatureLevel>)args.OptionalObject;
                        // Mirrors SignatureAddedTo with the removal resource string.
                        return string.Format(Properties.Resources.GuardianUserRemovedSignature, new object[] { CurrentUserName, kv.Value.MeaningOfSignature, kv.Value.SignatureLevel, kv.Key });
                    }
                    return "";

                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.ImportFileCorrupted:
                    // This message has no payload, so there is no null check.
                    returnedString = (string)Properties.Resources.GuardianImportCorrupted;
                    return returnedString;
                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.ImportFileLoaded:
                    // The payload is cast to string directly instead of being type-tested. A null
                    // payload concatenates as nothing, leaving the text ending in ": ".
                    returnedString = Properties.Resources.GuardianImportCompleted + ": " + (string)args.OptionalObject;
                    return returnedString;
                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.ExportFileSuccess:
                    returnedString = Properties.Resources.GuardianExportSuccess + ": " + (string)args.OptionalObject;
                    return returnedString;
                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.SettingChanged:
                    return GetSettingChangedText(args);

                case CalroVex.Common.PublicInterfaces.Guardian.NotificationMessageEnum.FailureSaving:
                    // The text here is a literal English string, not a resource.
                    returnedString = "Guardian failed to save settings file: " + args.OptionalObject.ToString();
                    return returnedString;
                default:
                    // returnedString is still "" on this path.
                    return returnedString;
            }
        }

        /// <summary>
        /// Formats a signature-level change from a string pair. Unlike the added and removed
        /// helpers, Key goes into {1} and Value into {2}.
        /// </summary>
        private static string GetLevelModifiedText(CalroVex.Common.PublicInterfaces.Guardian.IGuardianEventArg args)
        {
            if (IsNullCheck(args))
                return "";

            string returnString = "";

            if (args.OptionalObject is KeyValuePair<string, string>)
            {
                var kv = (KeyValuePair<string, string>)args.OptionalObject;
                // This uses EuphylliaAppWrap for the user name, while GetLoggingText uses
                // CalroVex.Utils.MainApp.App.
                returnString = string.Format(Properties.Resources.LevelModified, EuphylliaAppWrap.Instance.Guardian.CurrentUser.Name, kv.Key, kv.Value);
            }
            return returnString;
        }

        /// <summary>
        /// Builds the text for a settings change. The pair's key type decides the scope label: a
        /// string key gives the global label, a current-user key gives "USER SETTING", and a group
        /// key gives LevelSettings formatted with the group's name.
        /// </summary>
        private static string GetSettingChangedText(CalroVex.Common.PublicInterfaces.Guardian.IGuardianEventArg args)
        {
            if (IsNullCheck(args))
                return "";

            string returnedString = "";
            CalroVex.Common.PublicInterfaces.Guardian.ISettingChangedArgs changedSetting = null;
            
            string settingLevelString = "";
            // A boxed KeyValuePair matches only its exact type arguments, so at most one of these
            // separate if-tests succeeds.
            if (args.OptionalObject is KeyValuePair<string, CalroVex.Common.PublicInterfaces.Guardian.ISettingChangedArgs>)
            {
                changedSetting = ((KeyValuePair<string, CalroVex.Common.PublicInterfaces.Guardian.ISettingChangedArgs>)args.OptionalObject).Value;
                settingLevelString = Properties.Resources.GlobalSetting;
            }

            if (args.OptionalObject is KeyValuePair<CalroVex.Common.PublicInterfaces.Guardian.ICurrentGuardianUser, CalroVex.Common.PublicInterfaces.Guardian.ISettingChangedArgs>)
            {
                changedSetting = ((KeyValuePair<CalroVex.Common.PublicInterfaces.Guardian.ICurrentGuardianUser, CalroVex.Common.PublicInterfaces.Guardian.ISettingChangedArgs>)args.OptionalObject).Value;
                settingLevelString = "USER SETTING";
            }

            if (args.OptionalObject is KeyValuePair<CalroVex.Common.PublicInterfaces.Guardian.IGuardianGroup, CalroVex.Common.PublicInterfaces.Guardian.ISettingChangedArgs>)
            {
                changedSetting = ((KeyValuePair<CalroVex.Common.PublicInterfaces.Guardian.IGuardianGroup, CalroVex.Common.PublicInterfaces.Guardian.ISettingChangedArgs>)args.OptionalObject).Value;
                settingLevelString = string.Format(Properties.Resources.LevelSettings, ((KeyValuePair<CalroVex.Common.PublicInterfaces.Guardian.IGuardianGroup, CalroVex.Common.PublicInterfaces.Guardian.ISettingChangedArgs>)args.OptionalObject).Key.Name);
            }

            // String-valued settings return straight away and show the old and new Value. The
            // other shapes fall through and show enabled or disabled instead.
            if (args.OptionalObject is KeyValuePair<string, CalroVex.Common.PublicInterfaces.Guardian.IGuardianStringSettingChanged>)
            {
                settingLevelString = Properties.Resources.GlobalSetting;
                var changedStringSetting = ((KeyValuePair<string, CalroVex.Common.PublicInterfaces.Guardian.IGuardianStringSettingChanged>)args.OptionalObject).Value;
                // The display name is found by matching the new setting's ItemId against the keys
                // of SettingToString.
                string friendlyName = Trios.OptionsDialog.GenericOptionsSubForm.SettingToString.Where(x => x.Key == changedStringSetting.NewSetting.ItemId).FirstOrDefault().Value;
                returnedString = string.Format(Properties.Resources.GuardianSettingChanged, new object[] { CalroVex.Utils.MainApp.App.Guardian.CurrentUser.Name, settingLevelString, friendlyName, changedStringSetting.OldSetting.Value, changedStringSetting.NewSetting.Value });
                return returnedString;
            }
            //if we made it here something is wrong with 1 or more passed parameters.
            if (changedSetting == null)
                return "";

            // Same lookup as above, for on/off settings.
            string friendlyString = Trios.OptionsDialog.GenericOptionsSubForm.SettingToString.Where(x => x.Key == changedSetting.NewSetting.ItemId).FirstOrDefault().Value;
            // The IsEnabled flags of the old and new settings are turned into the enabled and
            // disabled resource words, filling the last two of the five placeholders.
            returnedString = string.Format(Properties.Resources.GuardianSettingChanged, new[]
            { CalroVex.Utils.MainApp.App.Guardian.CurrentUser.Name, settingLevelString, friendlyString, changedSetting.OldSetting.IsEnabled ? Properties.Resources.enabled : Properties.Resources.disabled, changedSetting.NewSetting.IsEnabled ? Properties.Resources.enabled : Properties.Resources.disabled });
            return returnedString;
        }
        /// <summary>
        /// Shared guard used by each payload branch: it returns true when the event or its payload
        /// is null, and callers then return "".
        /// </summary>
        static private bool IsNullCheck(CalroVex.Common.PublicInterfaces.Guardian.IGuardianEventArg args)
        {
            if (args == null)
                return true;
            if (args.OptionalObject == null)
                return true;
            return false;
        }

        /// <summary>
        /// Formats a user-added message from an IGuardianUser payload. The group name is found by
        /// matching the user's GroupId against the Id of each group in GroupManager.Groups.
        /// </summary>
        static private string GetUserAddedTest(CalroVex.Common.PublicInterfaces.Guardian.IGuardianEventArg args)
        {
            if (IsNullCheck(args))
                return "";
            string returnString = "";
            if (args.OptionalObject is CalroVex.Common.PublicInterfaces.Guardian.IGuardianUser)
            {
                var user = args.OptionalObject as CalroVex.Common.PublicInterfaces.Guardian.IGuardianUser;
                returnString = string.Format(Properties.Resources.NotifyUserAdded, user.Name, EuphylliaAppWrap.Instance.Guardian.GroupManager.Groups.FirstOrDefault(x => x.Id == user.GroupId).Name);
            }

            return returnString;
        }

        /// <summary>
        /// A bare string payload names a new level (LevelAdded). A string pair means a level was
        /// given to a user (UserSignatureLevelAdded), with Value before Key, the reverse of the
        /// order GetLevelModifiedText uses.
        /// </summary>
        static private string GetLevelAddedText(CalroVex.Common.PublicInterfaces.Guardian.IGuardianEventArg args)
        {
            if (IsNullCheck(args))
                return "";

            string returnString = "";
            if (args.OptionalObject is string)
            {
                returnString = string.Format(Properties.Resources.LevelAdded, EuphylliaAppWrap.Instance.Guardian.CurrentUser.Name, args.OptionalObject);
            }
            if (args.OptionalObject is KeyValuePair<string, string>)
            {
                var kv = (KeyValuePair<string, string>)args.OptionalObject;
                returnString = string.Format(Properties.Resources.UserSignatureLevelAdded, EuphylliaAppWrap.Instance.Guardian.CurrentUser.Name, kv.Value, kv.Key);
            }

            return returnString;
        }
        /// <summary>
        /// Mirror of GetLevelAddedText for removals, using LevelRemoved or
        /// UserSignatureLevelRemoved with the same argument order.
        /// </summary>
        static private string GetLevelRemovedText(CalroVex.Common.PublicInterfaces.Guardian.IGuardianEventArg args)
        {
            if (IsNullCheck(args))
                return "";
            string returnString = "";
            if (args.OptionalObject is string)
            {
                returnString = string.Format(Properties.Resources.LevelRemoved, EuphylliaAppWrap.Instance.Guardian.CurrentUser.Name, args.OptionalObject);
            }
            if (args.OptionalObject is KeyValuePair<string, string>)
            {
                var kv = (KeyValuePair<string, string>)args.OptionalObject;
                returnString = string.Format(Properties.Resources.UserSignatureLevelRemoved, EuphylliaAppWrap.Instance.Guardian.CurrentUser.Name, kv.Value, kv.Key);
            }
            return returnString;
        }
    }
}
