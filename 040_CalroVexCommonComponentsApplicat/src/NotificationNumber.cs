/*
 * Numeric notification codes shared by callers of the notification handler, grouped by feature
 * area, with each group in its own numeric range. The values are ushort to match the handler's
 * code parameter, which rejects codes below 1, so every code here passes that check. Nothing in
 * this class checks that the values are unique, so a new code must be picked by hand from a free
 * slot in its group's range.
 */
namespace CalroVex.CommonComponents.ApplicationSupport
{


    public class NotificationNumber
    {
        #region Document

        /// <summary>
        /// The document group lies in the 10xxx range, with related codes sharing a block, for
        /// example the JSON export codes 10430 to 10432 and the connected balance codes 10440 to
        /// 10444.
        /// </summary>
        public const ushort NotifyProcedureModified = 10133;
        public const ushort NotifyFileModified = 10134;
        public const ushort NotifyFileCheckSumNotWritten = 10135;
        public const ushort NotifyFailedDocAutoSave = 10406;
        public const ushort NotifyFailedDocSave = 10407;
        public const ushort NotifyFailedToCreateInstrumentFactory = 10410;
        public const ushort NotifyFailedToCreateFileLoaderFactory = 10411;
        public const ushort NotifyFailedToCreateFileSaverFactory = 10412;
        public const ushort NotifyFailedToLoadHelperDll = 10413;
        public const ushort NotifyFailedToCreateFileFactory = 10414;
        public const ushort NotifyFailedToLoadAttributeFile = 10415;
        public const ushort NotifyFailedToLoadDocumentTemplateFile = 10416;
        public const ushort NotifyJsonExportFailed = 10430;
        public const ushort NotifyJsonExportSucceeded = 10431;
        public const ushort NotifyJsonExportEncounteredDuplicatePropertyNames = 10432;
        public const ushort NotifyConnectedBalanceOperationFailed = 10440;
        public const ushort NotifyConnectedBalanceNoSupportedBalanceFound = 10441;
        public const ushort NotifyConnectedBalanceMultipleSupportedBalancesFound = 10442;
        public const ushort NotifyConnectedBalanceWritingOfWorkInProgressFailed = 10443;
        public const ushort NotifyConnectedBalanceReadingOfWorkInProgressFailed = 10444;
        public const ushort NotifyFailedDocSaveCopy = 10480;
        public const ushort NotifyFailedCreateToolWindow = 10481;
        public const ushort NotifyFailedLoadWindowLayout = 10482;
        public const ushort NotifyFailedShowToolWindow = 10483;
        public const ushort NotifyFailedShowHideToolWindows = 10484;
        public const ushort NotifyFailedHideToolWindow = 10485;
        public const ushort NotifyRestApiOscillationPanelCloseBlocked = 10490;
        public const ushort NotifyRestApiFtOscillationTransformValidationFailed = 10491;

        #endregion

        #region ResultsView

        /// <summary>
        /// The results view group defines a single code, 12002.
        /// </summary>
        public const ushort ResultsLogFileSaveAs = 12002;

        #endregion

        #region TriosPythonScripting

        /// <summary>
        /// This scripting group is contiguous: the base 14450 is followed by 14451 to 14454.
        /// </summary>
        public const ushort TriosPythonScriptingBase = 14450;
        public const ushort TriosPythonScriptingEnvironmentNotFound = 14451;
        public const ushort TriosPythonScriptingRunAutomated = 14452;
        public const ushort TriosPythonScriptingPdfSaveFailed = 14453;
        public const ushort TriosPythonScriptingPdfSaveSuccess = 14454;

        #endregion

        #region UserScripting
        /// <summary>
        /// This group and the next two declare only one value each: 15000, 16000 and 17000.
        /// </summary>
        public const ushort ScriptingUserNotifyBase = 15000;
        #endregion

        #region TA Visual Method Builder
        public const ushort VisualMethodBuilderNotifyBase = 16000;
        #endregion

        #region RheoGuide
        public const ushort RheoGuideNofifyFailedToTrackFile = 17000;
        #endregion  
    }
}
