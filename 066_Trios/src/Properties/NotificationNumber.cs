/*
 * Collects the numbers that identify notification messages as ushort constants, grouped by area
 * into numeric blocks. The blocks cover general and save messages near 10000; file, document and
 * export messages in the 10300s and 10400s; automation and printing; graph and view event
 * failures; user log-in and Guardian settings; document initialization; instrument monitoring;
 * spreadsheets, graphs and worksheet; baseline, report and analysis messages; settings and
 * one-touch; read-only procedures; localization; and batch handling. The class holds no state or
 * behavior. Every member is a compile-time constant, so code reading one gets the value copied in
 * at compile time and needs rebuilding if a value changes. Every value here is distinct.
 */
namespace Trios.Properties
{
    /// <summary>
    /// Numbers identifying notification messages.
    /// </summary>
    public class NotificationNumber
    {
        // general messages
        #region Custom Error Messages
        public const ushort NotifyDEBUGMEMORYUSE = 10011;
        /// <summary>
        /// Declaration order is not numeric order, so a free number has to be found by checking
        /// values: 10011 is declared above this line, and 10027 to 10029 appear after 10126. The
        /// type is ushort, so any new value must lie between 0 and 65535; the highest used here is
        /// 15008.
        /// </summary>
        public const ushort NotifyUnhandledException = 10000;
        /// <summary>
        /// Saving steps has a success code and a failure code on adjacent numbers, 10001 and 10002.
        /// </summary>
        public const ushort NotifySaveSucceededSteps = 10001;
        public const ushort NotifySaveFailedSteps = 10002;
        public const ushort NotifyExperimentCreated = 10009;
        public const ushort NotifySavedFileSuccessString = 10010;
        public const ushort NotifySavedDirectoryCreatedString = 10012;
        public const ushort NotifySavedDirectoryFailedCreateString = 10103;
        public const ushort NotifySuccessDocSaved = 10104;
        /// <summary>
        /// From 10105 to 10114, each save or export target has a success code on the odd number
        /// followed by its failure code on the next even one. For example, text uses 10107 and
        /// 10108, and Excel uses 10113 and 10114.
        /// </summary>
        public const ushort NotifySuccessSaveToCVS = 10105;
        public const ushort NotifyFailedSaveToCVS = 10106;
        public const ushort NotifySuccessSaveToText = 10107;
        public const ushort NotifyFailedSaveToText = 10108;
        public const ushort NotifySuccessSaveToImage = 10109;
        public const ushort NotifyFailedSaveToImage = 10110;
        public const ushort NotifySuccessExportToFile = 10111;
        public const ushort NotifyFailedExportToFile = 10112;
        public const ushort NotifySuccessExportToExcel = 10113;
        public const ushort NotifyFailedExportToExcel = 10114;
        public const ushort NotifySuccessDocSavedAsPDF = 10115;
        public const ushort NotifyLoadSteps = 10116;
        public const ushort NotifyFailedLoadSteps = 10117;
        public const ushort NotifyWarningsDuringFileLoad = 10118;
        /// <summary>
        /// Separate from NotifyUnhandledException (10000), so the two unhandled-exception cases
        /// carry different numbers.
        /// </summary>
        public const ushort NotifyUnhandledThreadException = 10119;
        /// <summary>
        /// 10120 to 10123 cover experiment start and abort, and the same two events for a single
        /// step.
        /// </summary>
        public const ushort NotifyExperimentStarted = 10120;
        public const ushort NotifyExperimentAborted = 10121;
        public const ushort NotifyExperimentStepAborted = 10122;
        public const ushort NotifyExperimentStepStarted = 10123;
        public const ushort NotifyCommandLineFailed = 10124;
        public const ushort NotifyFailedToLoadStepFile = 10125;
        public const ushort NotifyExperimentFailed = 10126;
        public const ushort NotifyUiInitializationFailed = 10027;
        public const ushort NotifyMainFormLoadFailed = 10028;
        public const ushort NotifyFailedToOpenExcel = 10029;
        public const ushort NotifyNewDocCreatedUsingLast = 10130;
        public const ushort NotifyNewDocCreated = 10131;
        public const ushort NotifyBuild = 10132;
        public const ushort NotifyProcedureModified = 10133;
        public const ushort NotifyFileModified = 10134;
        public const ushort NotifyFileCheckSumNotWriten = 10135;
        public const ushort NotifyOSVer = 10136;
        public const ushort NotifyApplicationClosed = 10137;
        /// <summary>
        /// Numbering in this block resumes at 10140 after 10137; 10138 and 10139 are not assigned.
        /// </summary>
        public const ushort NotifyInstrument = 10140;
        public const ushort NotifyKeysInstalled = 10141;
        // range from 10300 to 10399; file messages
        public const ushort NotifyFailedFileSave = 10302;
        public const ushort NotifyFailedFileSuccessString = 10303;
        public const ushort NotifyFailedFileFormatString = 10304;
        public const ushort NotifyFailedFileListSave = 10305;
        public const ushort NotifyFailedActiveFileListSave = 10306;
        public const ushort NotifyFailedFileOpen = 10307;
        public const ushort NotifyFailedCreateResultsListDirectory = 10308;
        public const ushort NotifyFailedRenameResultsListFile = 10309;
        public const ushort NotifyFailedDeleteTemporaryResultsListFile = 10310;
        public const ushort NotifyFailedDeleteResultsListFile = 10311;
        public const ushort NotifyFailedCopyResultsListFile = 10312;
        public const ushort NotifyFailedFixActiveResultsListFile = 10313;
        public const ushort NotifyFailedCompleteFileLoad = 10314;
        public const ushort NotifyFailedCreateImageMetadata = 10315;
        public const ushort NotifyFailedCopyOldResultsListFile = 10316;
        public const ushort NotifyFailNotEnoughDiskSpace = 10317;
        public const ushort NotifyFailCannotWiteFile = 10318;
        public const ushort NotifyFailCreateDirectory = 10319;
        public const ushort NotifyFailLoadProcedureContents = 10320;
        public const ushort NotifyFailLoadProcedureFile = 10321;
        public const ushort NotifyLowMemoryClosingFile = 10322;
        public const ushort NotifySuccessDcrMethodSaved = 10323;
        // range from 10400 to 10499; document, file list and export messages
        public const ushort NotifyFailedDocSaved = 10401;
        public const ushort NotifyFileOpened = 10402;
        public const ushort NotifyFileListOpened = 10403;
        public const ushort NotifyFailedFileListOpen = 10404;
        public const ushort NotifyLastActiveFileListOpened = 10405;
        public const ushort NotifyFailedDocAutoSave = 10406;
        public const ushort NotifyBadCharactersInFileName = 10407;
        public const ushort NotifyFailedToCreateInstrumentFactory = 10410;
        public const ushort NotifyFailedToCreateFileLoaderFactory = 10411;
        public const ushort NotifyFailedToCreateFileSaverFactory = 10412;
        public const ushort NotifyFailedToLoadHelperDll = 10413;
        public const ushort NotifyFailedToCreateFileFactory = 10414;
        public const ushort NotifyFailedToLoadAttributeFile = 10415;
        public const ushort NotifyFailedToLoadDocumentTemplateFile = 10416;
        public const ushort NotifyApplyDocumentTemplateFailed = 10417;
        /// <summary>
        /// LIMS export has two targets, each with its failure code before its success code. The
        /// queue uses 10420 and 10422, with 10421 for a failed cleanup, and full text uses 10423
        /// and 10424.
        /// </summary>
        public const ushort NotifyLimsExportFailedToWriteToQueue = 10420;
        public const ushort NotifyLimsExportFailedToCleanupQueueAfterFailure = 10421;
        public const ushort NotifyLimsExportSucceeded = 10422;
        public const ushort NotifyLimsExportFailedToWriteToFullText = 10423;
        public const ushort NotifyLimsExportToFullTextSucceeded = 10424;
        public const ushort NotifySuccessExportParameters = 10425;

        // range from 10500 - 10599; used for Automation Backchannel
        public const ushort NotifyAutomationInvalidExportType = 10500;
        public const ushort NotifyAutomationInvalidResultsFileName = 10501;
        public const ushort NotifyAutomationInvalidErrorFileName = 10502;
        public const ushort NotifyAutomationProcedureInvalidInstrumentType = 10503;
        public const ushort NotifyAutomationApplicationClosed = 10504;
        public const ushort NotifyAutomationInvalidSample = 10505;
        public const ushort NotifyAutomationInvalidGeometry = 10506;
        public const ushort NotifyAutomationInvalidProcedure = 10507;
        public const ushort NotifyAutomationErrorFileFailed = 10508;
        public const ushort NotifyAutomationCannotRunIfOffline = 10509;
        public const ushort NotifyAutomationInvalidDirectoryErrorFileName = 10510;
        public const ushort NotifyAutomationInvalidDirectoryResultsFileName = 10511;

        // range from 10548 to 10554; Used for Print Support
        public const ushort NotifyFailedGetPrinter = 10548;
        public const ushort NotifyNoPrinter = 10549;
        public const ushort NotifyInvalidPrinter = 10550;
        public const ushort NotifyPrintFailed = 10551;
        public const ushort NotifyPrintPreviewFailed = 10552;
        public const ushort NotifyPageSetupFailed = 10553;
        public const ushort NotifyPrintPdfFailed = 10554;

        // range from 10555 to 10587; Used by graph and ElteVanBaseView to indicate a failure
        // ElteVanBaseView
        public const ushort NotifyOpenSettingsFileFailed = 10555;
        public const ushort NotifySaveSettingsFileFailed = 10556;
        public const ushort NotifyResetToDefaultsFailed = 10557;
        public const ushort NotifyResetObjectToDefaultsFailed = 10558;
        public const ushort NotifyGraphDelayedUpdateFailed = 10559;
        public const ushort NotifyGraphViewSettingsChangedFailed = 10560;
        public const ushort NotifyGraphSelectionChangedFailed = 10561;
        public const ushort NotifyGraphActionOccurredFailed = 10562;
        public const ushort NotifyGraphShowPropertiesFailed = 10563;
        public const ushort NotifyGraphPropertiesChangedFailed = 10564;
        public const ushort NotifyGraphAvailableObjectsChangedFailed = 10565;
        public const ushort NotifyGraphTitleTextChangedFailed = 10566;
        public const ushort NotifyGraphCurvesCurveMovedFailed = 10567;
        public const ushort NotifyGraphDisplayedVariablesChangedFailed = 10568;
        public const ushort NotifyGraphAxisSettingsChangedFailed = 10569;
        public const ushort NotifyGraphAxisUnitsOverrideChangedFailed = 10570;
        public const ushort NotifyGraphCurvesDisplaySettingsChangedFailed = 10571;
        public const ushort NotifyGraphSpecialCurvesSettingsReplacedFailed = 10572;
        public const ushort NotifyGraphMouseDoubleClickFailed = 10573;
        public const ushort NotifyGraphDragDropFailed = 10574;
        public const ushort NotifyGraphDragEnterFailed = 10575;
        public const ushort NotifyGraphModelFinishedFailed = 10576;
        // TAAnalysisGraphControl
        public const ushort NotifyAnalysisColorBankChangedFailed = 10577;
        // classes derived from TAAnalysisGraphModel
        public const ushort NotifyGraphCursorMovedFailed = 10578;
        public const ushort NotifyGraphEndCursorMovingFailed = 10579;
        public const ushort NotifyGraphModelCursorListChangedFailed = 10580;
        public const ushort NotifyGraphModelParameterChangedFailed = 10581;
        public const ushort NotifyGraphModelSecondaryCursorListChangedFailed = 10582;
        public const ushort NotifyGraphModelLabelVisibilityChangedFailed = 10583;
        public const ushort NotifyGraphModelAppearanceChangedFailed = 10584;
        public const ushort NotifyGraphModelPointValuesChangedFailed = 10585;
        public const ushort NotifyGraphAnnotationTextLogFailed = 10586;
        public const ushort NotifyGraphZoneRemoveFailed = 10587;

        // range from 10588 to 10599; used for GraphWorkspace
        public const ushort NotifyFailedToActivateDocTab = 10588;
        public const ushort NotifyFailedLoadGraphViewSettings = 10589;
        public const ushort NotifyFailedCloseDocument = 10590;
        public const ushort NotifyFailedLoadGraph = 10591;

        // Range from 10600 to 10699; used for User Log In Success and Failed Attempts
        public const ushort NotifyUserLoggedIn = 10600;
        public const ushort NotifyUserAdded = 10601;
        public const ushort NotifyUserDeleted = 10602;
        public const ushort NotifyUserModified = 10603;
        public const ushort NotifyUserCorruptedUserFile = 10604;

        // Guardian Notice Enable and Display Type Change
        public const ushort NotifyStrictEnableChanged = 10605;
        public const ushort NotifyResultsLogActiveChanged = 10606;
        public const ushort NotifyGuardianSettingFileCorrupted = 10607;
        public const ushort NotifyFailedToSaveGuardianFile = 10608;

        /// <summary>
        /// A separate number from NotifyUserLoggedIn (10600), although both names refer to logging
        /// in.
        /// </summary>
        public const ushort NotifyFailedToLogIn = 10609;
        public const ushort NotifyLoggedIn = 10610;
        /// <summary>
        /// Guardian key expiry and remaining-days codes are adjacent, 10611 and 10612, the last
        /// values of the 10600 hundred.
        /// </summary>
        public const ushort NotifyGuardianKeyExpire = 10611;
        public const ushort NotifyGuardianKeyRemainingDays = 10612;

        // Range from 10700 to 10799; used for Document; Document geometry initialization
        public const ushort NotifyFailInitialize = 10700;
        public const ushort NotifyFailInitializeVariables = 10701;
        public const ushort NotifyFailInitializeScalars = 10702;
        public const ushort NotifyFailCreateInstrument = 10703;
        public const ushort NotifyFailInitializeGeometries = 10704;
        public const ushort NotifyFailImportUserVariables = 10705;
        public const ushort NotifyFailExportUserVariables = 10706;
        public const ushort NotifyFailSaveGlobalUserVariables = 10707;

        public const ushort NotifyMultipleGuardianLevels = 10708;

        // range from 10950 to 10999; used for Instrument Monitor
        public const ushort NotifyInstrumentConnectionLost = 10966;
        public const ushort NotifyInstrumentConnectionRegained = 10967;
        public const ushort NotifyInstrumentConnectionUserTerminated = 10968;

        // used for file save and failure
        public const ushort NotifyFailedDocSavedOther = 10900;

        // range from 11000 to 11099; used for Results spreadsheet error messages
        public const ushort NotifySpreadsheetStatsMissingRows = 11001;
        public const ushort NotifySpreadsheetHandleCommandFailed = 11002;
        public const ushort NotifySpreadsheetTweakMenuFailed = 11003;
        public const ushort NotifySpreadsheetDataRequestFailed = 11004;
        public const ushort NotifySpreadsheetPasteFailed = 11005;
        public const ushort NotifySpreadsheetCopyFailed = 11006;
        public const ushort NotifySpreadsheetLoadPresentationSettingsFailed = 11011;
        public const ushort NotifySpreadsheetSavePresentationSettingsFailed = 11012;
        public const ushort NotifySpreadsheetLoadDataProcedureSettingsFailed = 11013;
        public const ushort NotifySpreadsheetSaveDataProcedureSettingsFailed = 11014;

        // range from 11050 to 11099; used for Results Model Scalars error messages
        public const ushort NotifyResultsScalarsSaveFailed = 11050;
        public const ushort NotifyResultsScalarsLoadFailed = 11051;
        public const ushort NotifyResultsScalarsFailedToCreate = 11052;

        // range from 11900 to 11999; used for Graph error messages
        public const ushort NotifyGraphLoadPresentationSettingsFailed = 11911;
        public const ushort NotifyGraphSavePresentationSettingsFailed = 11912;
        public const ushort NotifyGraphLoadDataProcedureSettingsFailed = 11913;
        public const ushort NotifyGraphSaveDataProcedureSettingsFailed = 11914;
        public const ushort NotifyGraphFailedToCreateGraphPanel = 11915;
        public const ushort NotifyGraphFailedToCreateGraphControl = 11916;
        /// <summary>
        /// Distinct from 11911 and 11912 despite the similar wording; the save counterpart of this
        /// code is 11928, not 11918.
        /// </summary>
        public const ushort NotifyFailLoadGraphPresentationSettings = 11917;
        public const ushort NotifyFailSaveGraphPresentationSettings = 11928;
        public const ushort NotifyFailLoadAutoCurvesSettings = 11950;
        public const ushort NotifyFailSaveAutoCurvesSettings = 11951;
        public const ushort NotifyFailLoadReportSettings = 11952;
        public const ushort NotifyFailedLoadGlobalSettings = 11953;
        public const ushort NotifyFailedSaveGlobalSettings = 11954;

        // range from 12500 to 12599; used for Worksheet tab
        public const ushort NotifyTweakMenuFailed = 12500;
        public const ushort NotifyHandleCommandFailed = 12501;
        public const ushort NotifySelectedItemChangedFailed = 12502;
        public const ushort NotifyValueEditedFailed = 12503;
        public const ushort NotifyBeforeDropDownFailed = 12504;
        public const ushort NotifyColorPickedFailed = 12505;
        public const ushort NotifyStartLivePreviewFailed = 12506;
        public const ushort NotifyFailedUpgradeUserSettings = 12507;

        // range from 12600 to 12699; used for Baseline notifications
        public const ushort NotifyBaselineSubtractionFailed = 12600;
        public const ushort NotifyLinearTransformFailed = 12601;
        public const ushort NotifyBaselineSubtraction = 12602;

        // range from 12600 to 12699; used for Report messages
        public const ushort NotifyReportInsertFailed = 12620;
        public const ushort NotifyReportInsertTableFailed = 12621;
        public const ushort NotifyReportUpdateFailed = 12622;
        public const ushort NotifyReportModelAddRemoveFailed = 12623;
        public const ushort NotifyReportTitleUpdateFailed = 12624;
        public const ushort NotifyReportFileNameUpdateFailed = 12625;
        public const ushort NotifyReportDocumentClosedFailed = 12626;
        public const ushort NotifyReportActivateGraphFailed = 12627;
        public const ushort NotifyReportKeyDownFailed = 12628;
        public const ushort NotifyReportImageSizedFailed = 12629;
        public const ushort NotifyReportTablePropertyChangedFailed = 12630;
        public const ushort NotifyReportViewSettingsChangedFailed = 12631;
        public const ushort NotifyReportSaveTemplateFailed = 12632;
        public const ushort NotifyReportGenerateNewFailed = 12633;
        public const ushort NotifyReportGenerateNewFromTemplateFailed = 12634;
        public const ushort NotifyReportNewTabFailed = 12635;
        public const ushort NotifyReportNewTabFromViewFailed = 12636;
        public const ushort NotifyReportDragDropFailed = 12637;
        public const ushort NotifyReportDragEnterFailed = 12638;
        public const ushort NotifyReportCreateBlockDefinitionFailed = 12639;

        /// <summary>
        /// Report codes continue at 12640 with messages that lack the Failed suffix, mixed with
        /// failure codes; 12641 is not assigned.
        /// </summary>
        public const ushort NotifyReportNewTabFromView = 12640;
        public const ushort NotifyReportLoadTextFile = 12642;
        public const ushort NotifyReportNewTab = 12643;
        public const ushort NotifyReportNewDocFromOverlay = 12644;
        public const ushort NotifyReportNewDocFromFiles = 12645;
        public const ushort NotifyReportNewTabFromTemplate = 12646;
        public const ushort NotifyReportSaveTemplate = 12647;
        public const ushort NotifySaveDocumentTemplateFailed = 12648;
        public const ushort NotifySaveDocumentTemplate = 12649;
        public const ushort NotifyFailGetPrintQueue = 12650;
        public const ushort NotifyReportExportFailed = 12651;
        public const ushort NotifyReportExport = 12652;
        public const ushort NotifyReportAddColumnFailed = 12653;
        public const ushort NotifyReportRemoveColumnFailed = 12654;
        public const ushort NotifyReportAddSubTextPartFailed = 12655;
        public const ushort NotifyReportRemoveSubTextPartFailed = 12656;
        public const ushort NotifyReportGraphMissingForUpdate = 12657;
        public const ushort NotifyReportAnalysisModelMissing = 12658;
        public const ushort NotifyReportAnalysisColumnMissing = 12659;
        public const ushort NotifyReportLoadFailed = 12660;
        public const ushort NotifyReportSaveFailed = 12661;

        // range from 12600 to 12699; used for Analysis messages
        public const ushort NotifyAnalysisSaveTemplateFailed = 12662;
        public const ushort NotifyAnalysisSaveTemplate = 12663;
        public const ushort NotifyAnalysisAddToDocFailed = 12664;

        // range from 12900 to 12949; settings
        public const ushort NotifyDeleteKeySucceeded = 12900;
        public const ushort NotifyDeleteKeyFailed = 12901;
        public const ushort NotifySettingChanged = 12902;
        public const ushort NotifyRestApiRemoteAccessDenied = 12903;

        // range from 12950 to 12999; one-touch
        public const ushort NotifyOneTouchFailedToLoadButtonData = 12950;
        public const ushort NotifyOneTouchFailedToSaveButtonData = 12951;

        // range from 14300 to 14398; for read-only open of procedures
        public const ushort NotifyOpenProcedureAsReadOnly = 14300;

        // range from 15000 - 15099 - for Localization
        public const ushort LoadLocalizationDllsFailed = 15000;

        // Batch Specific Range from 15000 to 15099
        public const ushort FailedToApplyBatchTemplateEndOfExperiment = 15001;
        public const ushort BatchTemplateErrorRedirect = 15002;
        public const ushort BatchExceptionOnLoad = 15003;
        public const ushort BatchFailedOnLoad = 15004;
        public const ushort BatchFailedOnApply = 15005;
        public const ushort BatchFailedFileNotFound = 15006;
        public const ushort BatchExcludeRunning = 15007;
        public const ushort BatchInvalidControlChart = 15008;

        #endregion
    }
}
