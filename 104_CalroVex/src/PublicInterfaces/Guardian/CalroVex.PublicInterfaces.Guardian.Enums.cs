/*
 * Numbers the Guardian events carried by IGuardianEventArg.messageNumber.
 */
namespace CalroVex.PublicInterfaces.Guardian
{
    public enum NotificationMessageEnum
    {
        /// <summary>
        /// Starting at 1 leaves 0 unnamed, so a default value matches no member. Later members
        /// count up by one, so UserDeleted is 2.
        /// </summary>
        UserAdded = 1,
        UserDeleted,
        UserModified,
        SettingFileCorrupted,
        EnforceGuardianChanged,
        ResultsLogEnabledChanged,
        FailedToSaveSettings,
        FailedToLogIn,
        LoggedIn,
        SettingsImported,
        FailedToImportSettings,
        SettingChanged,
        LevelModified,
        ElectronicSignatureAdded,
        ElectronicSignatureRemoved,
        ElectronicSignatureModified,
        LevelAdded,
        LevelRemoved,
        UserRemovedFromLevel,
        UserAddedToLevel
    }
}
