namespace CalroVex.Common.PublicInterfaces.Guardian
{
    /// <summary>
    ///     Notifications messages used for Guardian model that are triggered from the ViewModel
    ///     The IDs for these messages exist in the NotificationIDs in the app's code
    /// </summary>
    public enum NotificationMessageEnum
    {
        /// <summary>
        /// Values are numbered from 1 and later members follow in order, so inserting or reordering
        /// a member shifts every later value and breaks any stored or mapped IDs.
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
        UserAddedToLevel,
        SettingImportStarted,
        SettingsExported,
        UserAssociatedToSignatureLevel,
        UserRemovedFromSignatureLevel,
        FileSaveFailure = 25,
        MasterPasswordFailure = 26,
        Timeout = 27,
        UserRemoved = 28,
        // Members the main program's callers use.
        ExportFileSuccess = 1000,
        FailureSaving = FailedToSaveSettings,
        ImportFileCorrupted = 1002,
        ImportFileLoaded = 1003,
        SignatureAdded = ElectronicSignatureAdded,
        SignatureAddedTo = UserAssociatedToSignatureLevel,
        SignatureChanged = ElectronicSignatureModified,
        SignatureLevelAdded = LevelAdded,
        SignatureLevelChanged = LevelModified,
        SignatureLevelRemoved = LevelRemoved,
        SignatureRemoved = ElectronicSignatureRemoved,
        SignatureRemovedFrom = UserRemovedFromSignatureLevel,
    }
}
