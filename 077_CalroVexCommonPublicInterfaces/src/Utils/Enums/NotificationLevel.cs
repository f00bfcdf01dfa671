/*
 * Lists the notification levels, each with an explicit integer value. The first six levels use the
 * gapped values 0, 1, 2, 4, 9 and 10. Critical to ModalMessageOnly then take every integer from 11
 * to 127 in turn. The rest are aliases that reuse an existing value. Because every value is
 * written out, reordering lines changes no stored or serialized number. A new level needs a value
 * no member uses yet, and 128 is the next free one.
 */
namespace CalroVex.Common.PublicInterfaces.Utils.Enums
{
    using System;

    /// <summary>
    /// Notification level.
    /// </summary>
    [Serializable]
    public enum NotificationLevel
    {
        /// <summary>
        /// No notifications.
        /// </summary>
        None = 0,

        /// <summary>
        /// Only debug.
        /// </summary>
        Debug = 1,

        /// <summary>
        /// All information and above.
        /// </summary>
        Information = 2,

        /// <summary>
        /// Only warnings and above.
        /// </summary>
        Warning = 4,

        /// <summary>
        /// Only errors
        /// </summary>
        Error = 9,

        /// <summary>
        /// An exception was caught.
        /// </summary>
        Exception = 10,

        // Further levels the callers name; spelling variants share the value of the level they spell.
        Critical = 11,
        /// <summary>
        /// Past Exception the numbers follow list position, not severity. Numeric comparisons such
        /// as level &gt;= Warning therefore also accept Debug-like names such as Trace (58) or
        /// Verbose (26).
        /// </summary>
        Fatal = 12,
        Normal = 13,
        Diagnostic = 14,
        Severe = 15,
        Medium = 16,
        FatalError = 17,
        Status = 18,
        Alert = 19,
        DataDebugMsg = 20,
        Level2 = 21,
        Alarm = 22,
        High = 23,
        Low = 24,
        Notification = 25,
        Verbose = 26,
        Log = 27,
        InfoStat = 28,
        CannotRun = 29,
        Action = 30,
        Message = 31,
        NotificationLevel_ReqAttn = 32,
        Serious = 33,
        IndependentComponentAction = 34,
        BugCheck = 35,
        Failure = 36,
        Success = 37,
        RS232 = 38,
        InternalUi = 39,
        Major = 40,
        support = 41,
        Note = 42,
        ERROR_HARD = 43,
        SUCCESSFUL = 44,
        User = 45,
        CriticalError = 46,
        Notify = 47,
        BACKGROUND = 48,
        ErrorInvalidate = 49,
        EmergencyAlert = 50,
        Recoverable = 51,
        Resolve = 52,
        UnhandledException = 53,
        Settings = 54,
        JustLog = 55,
        Good = 56,
        SevereFault = 57,
        /// <summary>
        /// Trace is 58 and Error is 9, so Trace compares greater than Error even though it sits
        /// lower in severity.
        /// </summary>
        Trace = 58,
        ERROR_SOFT = 59,
        Resolved = 60,
        Minor = 61,
        ErrorExp = 62,
        Reject = 63,
        Stop = 64,
        INTERNAL_ERROR = 65,
        ErrorMajor = 66,
        InfoMinor = 67,
        PostAppFailure = 68,
        userMessage = 69,
        Standard = 70,
        InformationWarning = 71,
        FatalErrorContinuePerformance = 72,
        ErrorPrompt = 73,
        SEVERE_ERROR_REQUIRING_INSTRUMENT_SUPPORT = 74,
        DataFileError = 75,
        UnexpectedError = 76,
        Two = 77,
        Parameter = 78,
        InstrError = 79,
        ShowSupportError = 80,
        General = 81,
        Kind = 82,
        Insignificant = 83,
        Danger = 84,
        InformationalAlert = 85,
        UserWarning = 86,
        LogError = 87,
        OpComplete = 88,
        MoreInfo = 89,
        Important = 90,
        UserEvent = 91,
        DebugError = 92,
        ErrorReq = 93,
        PrintFailure = 94,
        Module = 95,
        Bug = 96,
        Developer = 97,
        ALARM_WARNING = 98,
        MessageDialogWarning = 99,
        MessageDialogInfo = 100,
        Event = 101,
        QuickMsg = 102,
        ComponentUnrecoverable = 103,
        TilModalDialog = 104,
        Unknown = 105,
        Level9_Issue_Crash_Unexpected_CH_NH = 106,
        Details = 107,
        Elevated = 108,
        InternalFinal = 109,
        RunTime = 110,
        Completed = 111,
        WarningNoSound = 112,
        ApplicationCritical = 113,
        ErrorWithUserActionContinue = 114,
        ConfigurationShowFirst = 115,
        PleaseCheckYourConfigurationBeforeContinuing = 116,
        Change = 117,
        Unrecoverable = 118,
        Significant = 119,
        TechnicalInfo = 120,
        plError = 121,
        ModalWarning = 122,
        Bad = 123,
        LogicalError = 124,
        ForcedSilentWithLog = 125,
        ShutdownApp = 126,
        ModalMessageOnly = 127,
        /// <summary>
        /// Aliases add names, not values: Info == Information is true because both are 2. Since
        /// several names share a value, ToString on 2 may give any of Information, Info, INFO,
        /// Inform and the others, so display or round-trip code should not rely on getting one
        /// particular name back.
        /// </summary>
        Info = Information,
        error = Error,
        Informational = Information,
        ERROR = Error,
        NotificationLevel_Medium = Medium,
        NotificationLevel_Fatal = Fatal,
        WARNING = Warning,
        Warn = Warning,
        fatal = Fatal,
        INFORMATION = Information,
        INFO = Information,
        WARN = Warning,
        Errors = Error,
        Inform = Information,
        InfoLevel = Information,
        ErrorLevel = Error,
        INFORM = Information,
        DEBUG = Debug,
        NONE = None,
        /// <summary>
        /// Aliases also point past the first six levels: DEVELOPER resolves to 97, TRACE to 58 and
        /// severe to 15. Enum.Parse matches case by default, so "severe" and "Severe" are both
        /// valid names for 15.
        /// </summary>
        DEVELOPER = Developer,
        TRACE = Trace,
        severe = Severe,
    }
}
