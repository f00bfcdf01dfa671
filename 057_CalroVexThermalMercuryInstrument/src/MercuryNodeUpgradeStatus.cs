/*
 * Numbers the outcome of a node firmware upgrade. Values 0 to 10 are the base statuses, most later
 * names are aliases of those, and 11 to 24 add further statuses.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryNodeUpgradeStatus
    {
        Offline = 0,
        Success = 1,
        Failure = 2,
        BadMatchBin = 3,
        BadMatchVersion = 4,
        HeaderNotFound = 5,
        EmptyBytesList = 6,
        VersionNotFound = 7,
        UnknownType = 8,
        InProgress = 9,
        NotStarted = 10,
        // Names the upgrade and verify code uses for the same statuses
        UpgradeSuccessful = Success,
        /// <summary>
        /// STATUS_UPGRADE_IDLE shares the value 1 of Success, so an idle status compares equal to a
        /// successful upgrade.
        /// </summary>
        STATUS_UPGRADE_IDLE = Success,
        UpgradeRequestFailed = Failure,
        UpgradeError = Failure,
        STATUS_UPGRADE_FAIL = Failure,
        /// <summary>
        /// Failure, value 2, carries six names, and ToString on 2 may return any of them.
        /// </summary>
        BadFile = Failure,
        UpgradeTypeNotFound = UnknownType,
        Unknown = UnknownType,
        NodeNotOnline = Offline,
        InvalidBinType = BadMatchBin,
        BadBinFile = BadMatchBin,
        BinHeaderNotFound = HeaderNotFound,
        BinVersionNotFound = VersionNotFound,
        STATUS_UPGRADE_FAIL_NO_VERSION = VersionNotFound,
        ManifestMismatch = BadMatchVersion,
        NodesDiffer = BadMatchVersion,
        STATUS_UPGRADE_FAIL_VERSION_MISMATCH = BadMatchVersion,
        STATUS_UPGRADE_FAIL_NULL = EmptyBytesList,
        UpgradePending = NotStarted,
        // Names the firmware upgrade view model and status image converter use
        Failed = Failure,
        VersionDataNotFound = VersionNotFound,
        FileContainsOldVersion = BadMatchVersion,
        /// <summary>
        /// Busy resumes the numbering at 11, after NotStarted at 10, and the run continues without
        /// gaps to 24.
        /// </summary>
        Busy = 11,
        NoFileProvided = 12,
        FileNameIncorrect = 13,
        FileContainsBadData = 14,
        NotReady = 15,
        Current = 16,
        Empty = 17,
        EqualToSchedulerVersion = 18,
        ModuleNotFound = 19,
        NotSet = 20,
        ReplaceRequested = 21,
        UpgradeFilenameIssue = 22,
        UpdateAvailable = 23,
        NetworkDisabled = 24
    }
}
