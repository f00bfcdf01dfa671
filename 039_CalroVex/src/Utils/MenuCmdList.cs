/*
 * Holds command identifiers as public string constants, plus one helper, CmdStringToNumber, that
 * splits a trailing integer off a command string. Almost every constant's value is exactly the
 * text of its own name. Code that dispatches commands can compare incoming strings against these
 * constants. For the numbered families, such as TabSelect1 to TabSelect10 or DocumentTemplateMRU1
 * to DocumentTemplateMRU4, that code can instead call CmdStringToNumber with the unnumbered prefix
 * to learn which member was chosen. The constants share no state and the helper keeps none, so no
 * call order is required.
 */
#region Using

using System;

using System.ComponentModel;

#endregion Using

namespace CalroVex.Utils
{
    /// <summary>
    /// The class is not static, but it has no instance state: every member is const or static, so
    /// an instance carries nothing. Because the fields are const, C# copies their values into each
    /// assembly that reads them when that assembly compiles. A changed value here therefore reaches
    /// other assemblies only after they are rebuilt.
    /// </summary>
    public class MenuCmdList
    {
        /// <summary>
        /// Value equals its name, as with nearly every constant below. Renaming a field alone
        /// changes nothing at runtime. Changing a value breaks any code or data that compares
        /// against the old literal. Equality with == or string.Equals is ordinal and case-sensitive
        /// by default, so the text must match letter for letter.
        /// </summary>
        public const string Undefined = "Undefined";

        /// <summary>
        /// Separator is a string like the rest and is compared by value; nothing in this class
        /// treats it differently from a command.
        /// </summary>
        public const string Separator = "Separator";

        /// <summary>
        /// One of several constants ending in Chunk, with GeometryChunk, ConnectInstrumentChunk and
        /// the Spreadsheet...Chunk set. The suffix is only part of the text and means nothing to
        /// CmdStringToNumber.
        /// </summary>
        public const string HomeTabExperimentChunk = "HomeTabExperimentChunk";

        /// <summary>
        /// From here to FileSaveAll most values begin with File. Grouping in the source gives no
        /// order or relation at runtime; each constant is an independent string.
        /// </summary>
        public const string FileSetupExperiment = "FileSetupExperiment";
        public const string FileNewJelly = "FileNewJelly";
        public const string FileNewExperiment = "FileNewExperiment";
        public const string FileNewOverlay = "FileNewOverlay";
        public const string FileNewAnalysis = "FileNewAnalysis";
        public const string FileCloneLast = "FileCloneLast";
        public const string FileOpen = "FileOpen";
        public const string FileImportTextJelly = "FileImportTextJelly";
        public const string FileOpenLocation = "FileOpenLocation";
        public const string FileClose = "FileClose";
        public const string FileCloseJelly = "FileCloseJelly";
        public const string FileCloseAll = "FileCloseAll";
        public const string ShowOutputWindow = "ShowOutputWindow";
        public const string BQRCommunicationTestForm = "BQRCommunicationTestForm";
        public const string ScriptFileNew = "ScriptFileNew";
        public const string AnalysisUserModels = "AnalysisUserModels";
        /// <summary>
        /// Several commands come in pairs where one adds the Jelly suffix, such as FileSave and
        /// FileSaveJelly or FileSaveAs and FileSaveAsJelly. The two values differ, so an equality
        /// test sees separate commands. FileSaveAsJelly is also a prefix of FileSaveAsJellyTrios.
        /// </summary>
        public const string FileSave = "FileSave";
        public const string FileSaveJelly = "FileSaveJelly";
        public const string FileSaveAs = "FileSaveAs";
        public const string FileSaveAsJelly = "FileSaveAsJelly";
        public const string FileSaveAsJellyTrios = "FileSaveAsJellyTrios";
        public const string FileSaveAsOther = "FileSaveAsOther";
        public const string FileSaveAsOtherJelly = "FileSaveAsOtherJelly";
        public const string FileSaveAll = "FileSaveAll";

        /// <summary>
        /// FileExport is a prefix of every FileExport... value below it. Traced:
        /// CmdStringToNumber(FileExport, FileExportText, out n) passes the prefix test and leaves
        /// the tail Text, which fails to parse. The call then returns false, with n set to 0 by
        /// TryParse rather than -1.
        /// </summary>
        public const string FileExport = "FileExport";
        public const string FileExportText = "FileExportText";
        public const string FileExportCSV = "FileExportCSV";
        public const string FileExportExcel = "FileExportExcel";
        public const string FileExportXml = "FileExportXml";

        /// <summary>
        /// The Jelly export variants mirror the plain ones above, though not one for one.
        /// FileExportMSWordJelly, FileExportReportTextJelly and FileExportLimsJelly have no plain
        /// twin here.
        /// </summary>
        public const string FileExportTextJelly = "FileExportTextJelly";
        public const string FileExportMSWordJelly = "FileExportMSWordJelly";
        public const string FileExportCSVJelly = "FileExportCSVJelly";
        /// <summary>
        /// FileExportFullText is distinct from FileExportText. The extra word sits in the middle,
        /// so neither value is a prefix of the other.
        /// </summary>
        public const string FileExportFullText = "FileExportFullText";
        public const string FileExportFullTextJelly = "FileExportFullTextJelly";
        public const string FileExportReportTextJelly = "FileExportReportTextJelly";

        public const string FileExportExcelJelly = "FileExportExcelJelly";
        public const string FileExportXmlJelly = "FileExportXmlJelly";

        public const string FileExportJelly = "FileExportJelly";

        /// <summary>
        /// ParameterExportText and its Jelly twin sit among the export constants but begin with
        /// Parameter, so a FileExport prefix test does not match them.
        /// </summary>
        public const string ParameterExportText = "ParameterExportText";

        public const string ParameterExportTextJelly = "ParameterExportTextJelly";
        public const string FileExportLimsJelly = "FileExportLimsJelly";

        /// <summary>
        /// The Json exports follow the same plain and Jelly pairing as the other formats.
        /// </summary>
        public const string FileExportJson = "FileExportJson";
        public const string FileExportJsonJelly = "FileExportJsonJelly";

        /// <summary>
        /// FilePrint is a prefix of the seven FilePrint... values after it, and FilePrintPDF is a
        /// prefix of FilePrintPDFCurrentName and FilePrintPDFAllViews. A StartsWith check on these
        /// matches more than one command, so only exact comparison tells them apart.
        /// </summary>
        public const string FilePrint = "FilePrint";
        public const string FilePrintAllViews = "FilePrintAllViews";
        public const string FilePrintNoDialog = "FilePrintNoDialog";
        public const string FilePrintPDF = "FilePrintPDF";
        public const string FilePrintPDFCurrentName = "FilePrintPDFCurrentName";
        public const string FilePrintPDFAllViews = "FilePrintPDFAllViews";
        public const string FilePrintPreview = "FilePrintPreview";
        public const string FilePrintPageSetup = "FilePrintPageSetup";

        /// <summary>
        /// FileView is likewise a prefix of the three FileView... values that follow it.
        /// </summary>
        public const string FileView = "FileView";
        public const string FileViewExperimentDetails = "FileViewExperimentDetails";
        public const string FileViewGraph = "FileViewGraph";
        public const string FileViewSpreadsheet = "FileViewSpreadsheet";
        public const string FileToSpreadsheet = "FileToSpreadsheet";    // Instrument: Send file to a new spreadsheet if one already displayed
        /// <summary>
        /// FileToNewSpreadsheet and FileOffSpreadsheet complete a To, ToNew and Off trio, which
        /// FileToGraph, FileToNewGraph and FileOffGraph repeat for graphs.
        /// </summary>
        public const string FileToNewSpreadsheet = "FileToNewSpreadsheet";
        public const string FileOffSpreadsheet = "FileOffSpreadsheet";
        public const string FileToGraph = "FileToGraph";                // Instrument: Send file to a new graph if one already displayed
        public const string FileToNewGraph = "FileToNewGraph";
        public const string FileOffGraph = "FileOffGraph";

        /// <summary>
        /// FileListOpen is a prefix of FileListOpenLast, so a prefix match on the shorter value
        /// also catches the longer one.
        /// </summary>
        public const string FileSendImage = "FileSendImage";
        public const string FileListSave = "FileListSave";
        public const string FileListOpen = "FileListOpen";
        public const string FileListOpenLast = "FileListOpenLast";
        public const string FileBatchAnalysis = "FileBatchAnalysis";

        /// <summary>
        /// ToggleQC, GuidedMethods and Exit carry no File prefix, although they sit among the File
        /// commands.
        /// </summary>
        public const string ToggleQC = "ToggleQC";
        public const string GuidedMethods = "GuidedMethods";
        public const string Exit = "Exit";
        public const string FileCopyExperiment = "FileCopyExperiment";

        /// <summary>
        /// FileShowScalars differs from the ShowScalars constant further down. The values are
        /// different strings, so each must be matched on its own.
        /// </summary>
        public const string FileShowScalars = "FileShowScalars";
        public const string FileShowResultsLog = "FileShowResultsLog";
        public const string FileShowOptions = "FileShowOptions";

        /// <summary>
        /// These two values differ only in the Frequency or Temperature word in the middle, so
        /// neither is a prefix of the other.
        /// </summary>
        public const string FileTransformationSplitFrequencyCycles = "FileTransformationSplitFrequencyCycles";
        public const string FileTransformationSplitTemperatureCycles = "FileTransformationSplitTemperatureCycles";

        public const string FileDeleteStep = "FileDeleteStep";
        public const string FileReduceData = "FileReduceData";
        public const string FileCleanData = "FileCleanData";

        /// <summary>
        /// Plain edit names with no Jelly or Context variants, unlike the row, column and bookmark
        /// commands below.
        /// </summary>
        public const string EditUndo = "EditUndo";
        public const string EditRedo = "EditRedo";
        public const string EditCut = "EditCut";
        public const string EditCopy = "EditCopy";
        public const string EditPaste = "EditPaste";
        public const string EditDelete = "EditDelete";
        public const string EditSelectAll = "EditSelectAll";

        /// <summary>
        /// ViewScope and the other View constants are not a numbered family, and CmdStringToNumber
        /// on them with a View prefix would find no integer tail.
        /// </summary>
        public const string ViewParameters = "ViewParameters";
        public const string ViewScope = "ViewScope";

        public const string ViewCamera = "ViewCamera";
        public const string Automate = "Automate";
        public const string ViewNotifications = "ViewNotifications";

        public const string ViewVisualMethodBuilder = "ViewVisualMethodBuilder";
        public const string AddUserScriptButton = "AddUserScriptButton";

        /// <summary>
        /// ViewProperties, ViewGeometryManager and ViewHistoryManager share only the View prefix.
        /// GeometryChunk, which follows them, is a separate Chunk value.
        /// </summary>
        public const string ViewProperties = "ViewProperties";
        public const string ViewGeometryManager = "ViewGeometryManager";
        public const string ViewHistoryManager = "ViewHistoryManager";
        public const string GeometryChunk = "GeometryChunk";

        public const string ViewResultsManager = "ViewResultsManager";

        /// <summary>
        /// LayoutOverLayLegend keeps its capital L inside OverLay. Case-sensitive equality means
        /// text written as Overlay would not match it.
        /// </summary>
        public const string LayoutPlot = "LayoutPlot";
        public const string LayoutAutoScale = "LayoutAutoScale";
        public const string LayoutColOrg = "LayoutColOrg";
        public const string LayoutOverLayLegend = "LayoutOverLayLegend";

        /// <summary>
        /// ControlStart is a prefix of ControlStartRemote, so a StartsWith test for ControlStart
        /// would also fire for the remote variant.
        /// </summary>
        public const string ControlStart = "ControlStart";
        public const string ControlStop = "ControlStop";
        public const string ControlHold = "ControlHold";
        public const string ControlResume = "ControlResume";
        public const string ControlStartRemote = "ControlStartRemote";

        /// <summary>
        /// PointAccept and PointAbandon share only the Point prefix with the PointData commands
        /// further down.
        /// </summary>
        public const string PointAccept = "PointAccept";
        public const string PointAbandon = "PointAbandon";

        public const string ToolsOptions = "ToolsOptions";

        /// <summary>
        /// WindowNewHorizontal is a prefix of WindowNewHorizontalTabGroup, and WindowNewVertical of
        /// WindowNewVerticalTabGroup. Exact comparison is what keeps the four apart.
        /// </summary>
        public const string WindowNewHorizontalTabGroup = "WindowNewHorizontalTabGroup";
        public const string WindowNewVerticalTabGroup = "WindowNewVerticalTabGroup";
        public const string WindowNewHorizontal = "WindowNewHorizontal";
        public const string WindowNewVertical = "WindowNewVertical";
        public const string WindowMoveToNextTabGroup = "WindowMoveToNextTabGroup";
        public const string WindowMoveToPreviousTabGroup = "WindowMoveToPreviousTabGroup";

        /// <summary>
        /// WindowDocument1 to WindowDocument10 have no unnumbered constant, so the prefix for
        /// CmdStringToNumber has to be supplied as the literal text WindowDocument. Traced: that
        /// prefix with WindowDocument10 leaves the tail 10, which parses, so the call returns true
        /// with 10.
        /// </summary>
        public const string WindowDocument1 = "WindowDocument1";
        public const string WindowDocument2 = "WindowDocument2";
        public const string WindowDocument3 = "WindowDocument3";
        public const string WindowDocument4 = "WindowDocument4";
        public const string WindowDocument5 = "WindowDocument5";
        public const string WindowDocument6 = "WindowDocument6";
        public const string WindowDocument7 = "WindowDocument7";
        public const string WindowDocument8 = "WindowDocument8";
        public const string WindowDocument9 = "WindowDocument9";
        public const string WindowDocument10 = "WindowDocument10";

        /// <summary>
        /// WindowWindows starts with Window but not with WindowDocument. A WindowDocument prefix
        /// test on it fails at StartsWith, so the helper returns false and leaves valueReturned at
        /// -1.
        /// </summary>
        public const string WindowWindows = "WindowWindows";

        /// <summary>
        /// Four independent help values with no numbering; HelpHelp's value is exactly that doubled
        /// word.
        /// </summary>
        public const string HelpHelp = "HelpHelp";
        public const string HelpAutoPilot = "HelpAutoPilot";
        public const string HelpKinetics = "HelpKinetics";
        public const string HelpDmaClamps = "HelpDmaClamps";

        public const string ViewAnalysisToolWindow = "ViewAnalysisToolWindow";

        /// <summary>
        /// Row commands come first, then user-column commands. EditUserColumn and DeleteUserColumn
        /// each have a twin ending in Context whose value differs, so an equality test treats each
        /// twin as its own command.
        /// </summary>
        public const string InsertRow = "InsertRow";
        public const string DeleteRow = "DeleteRow";
        public const string AppendRow = "AppendRow";
        public const string InsertUserColumn = "InsertUserColumn";
        public const string EditUserColumn = "EditUserColumn";
        public const string EditUserColumnContext = "EditUserColumnContext";
        public const string DeleteUserColumn = "DeleteUserColumn";
        public const string DeleteUserColumnContext = "DeleteUserColumnContext";
        public const string AddUserColumnToUserVariables = "AddUserColumnToUserVariables";

        /// <summary>
        /// ResetColumnsToUserDefaults and ResetColumnsToFactoryDefaults share the ResetColumnsTo
        /// prefix, but neither is a prefix of the other.
        /// </summary>
        public const string DefineColumns = "DefineColumns";
        public const string ResetColumnsToUserDefaults = "ResetColumnsToUserDefaults";
        public const string ResetColumnsToFactoryDefaults = "ResetColumnsToFactoryDefaults";

        /// <summary>
        /// SpreadsheetVariablesTemplateMRU1 to 4 end in a number and have no unnumbered constant.
        /// With the literal prefix SpreadsheetVariablesTemplateMRU, CmdStringToNumber returns 1 to
        /// 4 for them.
        /// </summary>
        public const string SpreadsheetLoadVariables = "SpreadsheetLoadVariables";
        public const string SpreadsheetSaveAsVariables = "SpreadsheetSaveAsVariables";
        public const string SpreadsheetSetAsDefaultVariables = "SpreadsheetSetAsDefaultVariables";
        public const string SpreadsheetVariablesTemplateMRU1 = "SpreadsheetVariablesTemplateMRU1";
        public const string SpreadsheetVariablesTemplateMRU2 = "SpreadsheetVariablesTemplateMRU2";
        public const string SpreadsheetVariablesTemplateMRU3 = "SpreadsheetVariablesTemplateMRU3";
        public const string SpreadsheetVariablesTemplateMRU4 = "SpreadsheetVariablesTemplateMRU4";

        /// <summary>
        /// The presentation set repeats the variables pattern: Load, SaveAs, SetAsDefault and two
        /// resets, then numbered MRU1 to MRU4 entries that parse to 1 to 4 with the prefix
        /// SpreadsheetPresentationTemplateMRU.
        /// </summary>
        public const string SpreadsheetSaveAsPresentation = "SpreadsheetSaveAsPresentation";
        public const string SpreadsheetLoadPresentation = "SpreadsheetLoadPresentation";
        public const string SpreadsheetSetAsDefaultPresentation = "SpreadsheetSetAsDefaultPresentation";
        public const string SpreadsheetResetToUserDefaultPresentation = "SpreadsheetResetToUserDefaultPresentation";
        public const string SpreadsheetResetToFactoryDefaultPresentation = "SpreadsheetResetToFactoryDefaultPresentation";
        public const string SpreadsheetPresentationTemplateMRU1 = "SpreadsheetPresentationTemplateMRU1";
        public const string SpreadsheetPresentationTemplateMRU2 = "SpreadsheetPresentationTemplateMRU2";
        public const string SpreadsheetPresentationTemplateMRU3 = "SpreadsheetPresentationTemplateMRU3";
        public const string SpreadsheetPresentationTemplateMRU4 = "SpreadsheetPresentationTemplateMRU4";

        /// <summary>
        /// SpreadsheetUnhideSelected and SpreadsheetUnhideAll share SpreadsheetUnhide, but neither
        /// is a prefix of the other.
        /// </summary>
        public const string SpreadsheetHideSelected = "SpreadsheetHideSelected";
        public const string SpreadsheetUnhideSelected = "SpreadsheetUnhideSelected";
        public const string SpreadsheetUnhideAll = "SpreadsheetUnhideAll";

        public const string SpreadsheetAnalysisOpenFile = "SpreadsheetAnalysisOpenFile";

        /// <summary>
        /// Six Spreadsheet...Chunk values; each ends in Chunk, so no numeric tail can be parsed
        /// from them.
        /// </summary>
        public const string SpreadsheetVariablesChunk = "SpreadsheetVariablesChunk";
        public const string SpreadsheetViewsChunk = "SpreadsheetViewsChunk";
        public const string SpreadsheetMarkersChunk = "SpreadsheetMarkersChunk";
        public const string SpreadsheetHideChunk = "SpreadsheetHideChunk";
        public const string SpreadsheetColumnPropertiesChunk = "SpreadsheetColumnPropertiesChunk";
        public const string SpreadsheetPresentationChunk = "SpreadsheetPresentationChunk";

        /// <summary>
        /// MarkInvalid is a prefix of MarkInvalidContext. Traced: CmdStringToNumber(MarkInvalid,
        /// MarkInvalidContext, out n) leaves the tail Context, which fails to parse, so the call
        /// returns false and n is 0.
        /// </summary>
        public const string MarkInvalid = "MarkInvalid";
        public const string MarkInvalidContext = "MarkInvalidContext";
        public const string ClearInvalid = "ClearInvalid";
        public const string ClearInvalidContext = "ClearInvalidContext";

        public const string AddComment = "AddComment";

        /// <summary>
        /// ExportImages and ExportAllImages differ by the inner word All. CopyImages stands alone.
        /// </summary>
        public const string ExportImages = "ExportImages";
        public const string ExportAllImages = "ExportAllImages";
        public const string CopyImages = "CopyImages";

        /// <summary>
        /// ClearComment has no Context twin, while EditComments does; NextComment and
        /// PreviousComment have none either.
        /// </summary>
        public const string ClearComment = "ClearComment";
        public const string EditComments = "EditComments";
        public const string EditCommentsContext = "EditCommentsContext";
        public const string NextComment = "NextComment";
        public const string PreviousComment = "PreviousComment";

        /// <summary>
        /// Each of the five bookmark commands has a Context twin, ten values in all. Each twin is a
        /// different string from its plain form.
        /// </summary>
        public const string SetBookmark = "SetBookmark";
        public const string SetBookmarkContext = "SetBookmarkContext";
        public const string ClearBookmark = "ClearBookmark";
        public const string ClearBookmarkContext = "ClearBookmarkContext";
        public const string NextBookmark = "NextBookmark";
        public const string NextBookmarkContext = "NextBookmarkContext";
        public const string PreviousBookmark = "PreviousBookmark";
        public const string PreviousBookmarkContext = "PreviousBookmarkContext";
        public const string ClearAllBookmarks = "ClearAllBookmarks";
        public const string ClearAllBookmarksContext = "ClearAllBookmarksContext";

        /// <summary>
        /// RevertPoint and RevertAllPoints share only the Revert prefix, and GoToPoint is spelled
        /// with a capital T in To.
        /// </summary>
        public const string GoToPoint = "GoToPoint";
        public const string EditValue = "EditValue";
        public const string RevertPoint = "RevertPoint";
        public const string RevertAllPoints = "RevertAllPoints";

        public const string NextImage = "NextImage";
        public const string PreviousImage = "PreviousImage";

        /// <summary>
        /// ShowNearestPreviousEvent has a Context twin; ShowNearestSubsequentPoint has none.
        /// </summary>
        public const string NextPointGraph = "NextPointGraph";
        public const string PreviousPointGraph = "PreviousPointGraph";
        public const string ShowNearestPreviousEvent = "ShowNearestPreviousEvent";
        public const string ShowNearestPreviousEventContext = "ShowNearestPreviousEventContext";
        public const string ShowNearestSubsequentPoint = "ShowNearestSubsequentPoint";

        /// <summary>
        /// Sample1 and Sample2 end in digits. With the literal prefix Sample, CmdStringToNumber
        /// returns 1 and 2 for them, though no Sample constant exists.
        /// </summary>
        public const string Sample1 = "Sample1";
        public const string Sample2 = "Sample2";

        public const string TabsTabs = "TabsTabs";

        /// <summary>
        /// NewSpreadsheetTab and NewGraphTab differ only in the middle word. CloseTab is not a
        /// prefix of CloseAllTabsButThis.
        /// </summary>
        public const string NewSpreadsheetTab = "NewSpreadsheetTab";
        public const string NewGraphTab = "NewGraphTab";
        public const string CloseTab = "CloseTab";
        public const string CloseAllTabsButThis = "CloseAllTabsButThis";
        /// <summary>
        /// The three grouping values share TabsGrouping and end in None, Type or Zone.
        /// </summary>
        public const string TabsGroupingNone = "TabsGroupingNone";
        public const string TabsGroupingType = "TabsGroupingType";
        public const string TabsGroupingZone = "TabsGroupingZone";
        /// <summary>
        /// TabSelect1 is itself a prefix of TabSelect10. CmdStringToNumber(TabSelect1, TabSelect10,
        /// out n) therefore returns true with n = 0; only the unnumbered TabSelect prefix gives 10.
        /// </summary>
        public const string TabSelect1 = "TabSelect1";
        public const string TabSelect2 = "TabSelect2";
        public const string TabSelect3 = "TabSelect3";
        public const string TabSelect4 = "TabSelect4";
        public const string TabSelect5 = "TabSelect5";
        public const string TabSelect6 = "TabSelect6";
        public const string TabSelect7 = "TabSelect7";
        public const string TabSelect8 = "TabSelect8";
        public const string TabSelect9 = "TabSelect9";
        public const string TabSelect10 = "TabSelect10";
        /// <summary>
        /// TabSelect is the unnumbered prefix for TabSelect1 to TabSelect10. Traced: with
        /// TabSelect7, the nine-character prefix is removed, leaving 7, so the call returns true
        /// with 7. TabSelect against itself leaves no tail, so the length check fails and the call
        /// returns false with -1.
        /// </summary>
        public const string TabSelect = "TabSelect";

        public const string TabExportToNewOverlayDocument = "TabExportToNewOverlayDocument";

        public const string GotoActiveDocument = "GotoActiveDocument";

        /// <summary>
        /// The template commands come plain and with an Active suffix. LoadDocumentTemplate is a
        /// prefix of LoadDocumentTemplateActive, and SaveDocumentTemplate of
        /// SaveDocumentTemplateActive.
        /// </summary>
        public const string LoadDocumentTemplate = "LoadDocumentTemplate";
        public const string SaveDocumentTemplate = "SaveDocumentTemplate";
        public const string LoadDocumentTemplateActive = "LoadDocumentTemplateActive";
        public const string SaveDocumentTemplateActive = "SaveDocumentTemplateActive";
        /// <summary>
        /// DocumentTemplateMRU is the unnumbered prefix for DocumentTemplateMRU1 to 4.
        /// DocumentTemplateActiveMRU1 does not start with DocumentTemplateMRU, because Active comes
        /// first, so that prefix returns false for it instead of a number.
        /// </summary>
        public const string DocumentTemplateMRU = "DocumentTemplateMRU";
        public const string DocumentTemplateMRU1 = "DocumentTemplateMRU1";
        public const string DocumentTemplateMRU2 = "DocumentTemplateMRU2";
        public const string DocumentTemplateMRU3 = "DocumentTemplateMRU3";
        public const string DocumentTemplateMRU4 = "DocumentTemplateMRU4";
        /// <summary>
        /// DocumentTemplateActiveMRU plays the same role for the Active series: with it as prefix,
        /// DocumentTemplateActiveMRU3 gives true and 3.
        /// </summary>
        public const string DocumentTemplateActiveMRU = "DocumentTemplateActiveMRU";
        public const string DocumentTemplateActiveMRU1 = "DocumentTemplateActiveMRU1";
        public const string DocumentTemplateActiveMRU2 = "DocumentTemplateActiveMRU2";
        public const string DocumentTemplateActiveMRU3 = "DocumentTemplateActiveMRU3";
        public const string DocumentTemplateActiveMRU4 = "DocumentTemplateActiveMRU4";

        /// <summary>
        /// FileDocumentTemplatesRoot starts with File but shares no longer prefix with the
        /// DocumentTemplate values above.
        /// </summary>
        public const string FileDocumentTemplatesRoot = "FileDocumentTemplatesRoot";

        /// <summary>
        /// NewReportTab is a prefix of the three NewReportTabFrom... values, and
        /// NewReportTabFromCurrentView is a prefix of NewReportTabFromCurrentViewActive.
        /// </summary>
        public const string NewReportTab = "NewReportTab";
        public const string NewReportTabFromCurrentView = "NewReportTabFromCurrentView";
        public const string NewReportTabFromCurrentViewActive = "NewReportTabFromCurrentViewActive";
        public const string NewReportTabFromAllGraphViewsActive = "NewReportTabFromAllGraphViewsActive";

        /// <summary>
        /// SaveReportTemplate is a prefix of SaveReportTemplateActive.
        /// </summary>
        public const string SaveReportTemplate = "SaveReportTemplate";
        public const string SaveReportTemplateActive = "SaveReportTemplateActive";

        public const string FileNewReport = "FileNewReport";

        /// <summary>
        /// GenerateNewReport is a prefix of the other three; the FromTemplate and Active parts make
        /// each a separate value.
        /// </summary>
        public const string GenerateNewReport = "GenerateNewReport";
        public const string GenerateNewReportFromTemplate = "GenerateNewReportFromTemplate";
        public const string GenerateNewReportActive = "GenerateNewReportActive";
        public const string GenerateNewReportFromTemplateActive = "GenerateNewReportFromTemplateActive";

        /// <summary>
        /// Three Active analysis commands and CopyColumnStatistics, each an independent value.
        /// </summary>
        public const string SaveAnalysisTemplateActive = "SaveAnalysisTemplateActive";
        public const string ApplyAnalysisTemplateActive = "ApplyAnalysisTemplateActive";
        public const string ApplyBatchProcessingActive = "ApplyBatchProcessingActive";
        public const string CopyColumnStatistics = "CopyColumnStatistics";

        /// <summary>
        /// GraphFirst and GraphLast are plain strings like the others. Their place around the Graph
        /// constants gives no order or range at runtime, since nothing here compares values by
        /// position.
        /// </summary>
        public const string GraphFirst = "GraphFirst";
        public const string GraphObjectEdit = "GraphObjectEdit";
        public const string GraphStampMenu = "GraphStampMenu";
        /// <summary>
        /// GraphStampPoints ends in s, while GraphStampPointX, Y and XY do not. GraphStampPointX is
        /// a prefix of GraphStampPointXY, so exact comparison is needed to tell them apart.
        /// </summary>
        public const string GraphStampPoints = "GraphStampPoints";
        public const string GraphStampPointX = "GraphStampPointX";
        public const string GraphStampPointY = "GraphStampPointY";
        public const string GraphStampPointXY = "GraphStampPointXY";
        public const string GraphStampPointLastStyle = "GraphStampPointLastStyle";
        public const string GraphStampPointZone = "GraphStampPointZone";
        public const string GraphStampPointPrompt = "GraphStampPointPrompt";

        /// <summary>
        /// GraphAnnotateCurve and GraphCurveStatistics share only the Graph prefix.
        /// </summary>
        public const string GraphAnnotateCurve = "GraphAnnotateCurve";
        public const string GraphCurveStatistics = "GraphCurveStatistics";

        /// <summary>
        /// GraphSelectObjects and GraphSelectAllObjects differ by the inner word All, so neither is
        /// a prefix of the other.
        /// </summary>
        public const string GraphObjectHide = "GraphObjectHide";
        public const string GraphSelectObjects = "GraphSelectObjects";
        public const string GraphSelectAllObjects = "GraphSelectAllObjects";

        public const string GraphVariablesSetup = "GraphVariablesSetup";

        /// <summary>
        /// GraphMatchVariables is a prefix of GraphMatchVariablesItem.
        /// </summary>
        public const string GraphMatchVariables = "GraphMatchVariables";
        public const string GraphMatchVariablesItem = "GraphMatchVariablesItem";

        /// <summary>
        /// A save-as-defaults and two-reset trio. The GraphCurve constants further down repeat it,
        /// with GraphCurve in place of GraphVariables.
        /// </summary>
        public const string GraphVariablesSaveAsDefaults = "GraphVariablesSaveAsDefaults";
        public const string GraphVariablesResetToFactoryDefaults = "GraphVariablesResetToFactoryDefaults";
        public const string GraphVariablesResetToUserDefaults = "GraphVariablesResetToUserDefaults";

        /// <summary>
        /// Import, export and apply-to-all values for the graph variables; ApplySettingsToAllGraphs
        /// shares only the GraphVariables prefix with the other two.
        /// </summary>
        public const string GraphVariablesImportSettings = "GraphVariablesImportSettings";
        public const string GraphVariablesExportSettings = "GraphVariablesExportSettings";
        public const string GraphVariablesApplySettingsToAllGraphs = "GraphVariablesApplySettingsToAllGraphs";

        /// <summary>
        /// Load and save-as values for variables and, just below, presentations; each is an
        /// independent string.
        /// </summary>
        public const string GraphLoadVariables = "GraphLoadVariables";
        public const string GraphSaveAsVariables = "GraphSaveAsVariables";

        public const string GraphLoadPresentation = "GraphLoadPresentation";
        public const string GraphSaveAsPresentation = "GraphSaveAsPresentation";

        /// <summary>
        /// These two MRU values have no numbered members, unlike the spreadsheet and document
        /// template MRU families.
        /// </summary>
        public const string GraphVariablesTemplateMRU = "GraphVariablesTemplateMRU";
        public const string GraphPresentationTemplateMRU = "GraphPresentationTemplateMRU";

        /// <summary>
        /// Axis values, none numbered. GraphFullScaleAxis and GraphFullScaleAll share
        /// GraphFullScale but neither is a prefix of the other.
        /// </summary>
        public const string GraphAxisLog = "GraphAxisLog";
        public const string GraphAxisAbsolute = "GraphAxisAbsolute";
        public const string GraphAxisNormalize = "GraphAxisNormalize";
        public const string GraphAxisInvert = "GraphAxisInvert";
        public const string GraphAxisGrid = "GraphAxisGrid";
        public const string GraphFullScaleAxis = "GraphFullScaleAxis";
        public const string GraphFullScaleAll = "GraphFullScaleAll";
        public const string GraphScaling = "GraphScaling";
        public const string GraphStackAxes = "GraphStackAxes";
        public const string GraphStackCurves = "GraphStackCurves";
        public const string GraphAxisTickMarkSettingsToAllAxes = "GraphAxisTickMarkSettingsToAllAxes";

        /// <summary>
        /// GraphGroup and GraphUngroup are distinct, and neither is a prefix of the other.
        /// </summary>
        public const string GraphGroup = "GraphGroup";
        public const string GraphUngroup = "GraphUngroup";

        /// <summary>
        /// GraphEditAnnotation and GraphEndEditAnnotation differ by the word End, so a StartsWith
        /// test on GraphEdit catches only the first.
        /// </summary>
        public const string GraphAddAnnotation = "GraphAddAnnotation";
        public const string GraphEditAnnotation = "GraphEditAnnotation";
        public const string GraphEndEditAnnotation = "GraphEndEditAnnotation";
        public const string GraphDeleteAllAnnotations = "GraphDeleteAllAnnotations";
        public const string GraphUseAnnotationAsDefault = "GraphUseAnnotationAsDefault";

        public const string GraphAddInsetGraph = "GraphAddInsetGraph";

        /// <summary>
        /// GraphDraw is a prefix of the four GraphDraw... shape values. GraphShowLegend,
        /// GraphShowTitle and GraphShowHeader follow as separate values.
        /// </summary>
        public const string GraphDraw = "GraphDraw";
        public const string GraphDrawLine = "GraphDrawLine";
        public const string GraphDrawArrow = "GraphDrawArrow";
        public const string GraphDrawRectangle = "GraphDrawRectangle";
        public const string GraphDrawEllipse = "GraphDrawEllipse";
        public const string GraphShowLegend = "GraphShowLegend";
        public const string GraphShowTitle = "GraphShowTitle";
        public const string GraphShowHeader = "GraphShowHeader";

        /// <summary>
        /// GraphZoom is a prefix of every zoom value after it, and GraphZoomDock is shared by the
        /// four corner variants.
        /// </summary>
        public const string GraphZoom = "GraphZoom";
        public const string GraphZoomAll = "GraphZoomAll";
        public const string GraphZoomOut = "GraphZoomOut";
        public const string GraphZoomIn = "GraphZoomIn";
        public const string GraphZoomExactScalingX = "GraphZoomExactScalingX";
        public const string GraphZoomExactScalingY = "GraphZoomExactScalingY";
        public const string GraphZoomDockTopLeft = "GraphZoomDockTopLeft";
        public const string GraphZoomDockTopRight = "GraphZoomDockTopRight";
        public const string GraphZoomDockBottomLeft = "GraphZoomDockBottomLeft";
        public const string GraphZoomDockBottomRight = "GraphZoomDockBottomRight";
        public const string GraphZoomUndo = "GraphZoomUndo";

        /// <summary>
        /// CreateDataTable and CreateReport share only the Create prefix.
        /// </summary>
        public const string CreateDataTable = "CreateDataTable";

        public const string CreateReport = "CreateReport";

        /// <summary>
        /// The curve set mirrors the GraphVariables defaults trio and the import and export pair.
        /// </summary>
        public const string GraphCurveChangeFormat = "GraphCurveChangeFormat";
        public const string GraphCurveSaveAsDefaults = "GraphCurveSaveAsDefaults";
        public const string GraphCurveResetToFactoryDefaults = "GraphCurveResetToFactoryDefaults";
        public const string GraphCurveResetToUserDefaults = "GraphCurveResetToUserDefaults";

        public const string GraphCurveImportSettings = "GraphCurveImportSettings";
        public const string GraphCurveExportSettings = "GraphCurveExportSettings";

        /// <summary>
        /// GraphShapeFill is a prefix of seven fill values. GraphShapeMenu, which sits between
        /// them, does not start with GraphShapeFill.
        /// </summary>
        public const string GraphShapeFill = "GraphShapeFill";
        public const string GraphShapeFillAutomatic = "GraphShapeFillAutomatic";
        public const string GraphShapeFillNone = "GraphShapeFillNone";
        public const string GraphShapeFillThemeColors = "GraphShapeFillThemeColors";
        public const string GraphShapeFillStandardColors = "GraphShapeFillStandardColors";

        public const string GraphShapeMenu = "GraphShapeMenu";

        public const string GraphShapeFillRecentColors = "GraphShapeFillRecentColors";
        public const string GraphShapeFillMoreColors = "GraphShapeFillMoreColors";
        public const string GraphShapeFillGradients = "GraphShapeFillGradients";

        /// <summary>
        /// The outline values mirror the fill ones under GraphShapeOutline and add line style and
        /// width entries. The singular Item values are not prefixes of the plural Styles or Widths
        /// values.
        /// </summary>
        public const string GraphShapeOutline = "GraphShapeOutline";
        public const string GraphShapeOutlineAutomatic = "GraphShapeOutlineAutomatic";
        public const string GraphShapeOutlineNone = "GraphShapeOutlineNone";
        public const string GraphShapeOutlineThemeColors = "GraphShapeOutlineThemeColors";
        public const string GraphShapeOutlineStandardColors = "GraphShapeOutlineStandardColors";

        public const string GraphShapeOutlineRecentColors = "GraphShapeOutlineRecentColors";
        public const string GraphShapeOutlineMoreColors = "GraphShapeOutlineMoreColors";
        public const string GraphShapeOutlineLineStyles = "GraphShapeOutlineLineStyles";
        public const string GraphShapeOutlineLineStyleItem = "GraphShapeOutlineLineStyleItem";
        public const string GraphShapeOutlineLineWidths = "GraphShapeOutlineLineWidths";
        public const string GraphShapeOutlineLineWidthItem = "GraphShapeOutlineLineWidthItem";

        public const string GraphShowEvents = "GraphShowEvents";

        /// <summary>
        /// FontFamily is a prefix of FontFamilyItem, which is in turn a prefix of FontFamilyItems.
        /// These font and format values carry no Graph or Report prefix.
        /// </summary>
        public const string FontFamily = "FontFamily";
        public const string FontFamilyItems = "FontFamilyItems";
        public const string FontFamilyItem = "FontFamilyItem";
        public const string FontSize = "FontSize";
        public const string FontLarger = "FontLarger";
        public const string FontSmaller = "FontSmaller";
        public const string FontBold = "FontBold";
        public const string FontItalic = "FontItalic";
        public const string FontUnderline = "FontUnderline";
        public const string Superscript = "Superscript";
        public const string Subscript = "Subscript";
        /// <summary>
        /// BackgroundColor is a prefix of BackgroundColorPicker. TextColor prefixes
        /// TextColorPicker, which prefixes TextColorPickerMenu.
        /// </summary>
        public const string BackgroundColor = "BackgroundColor";
        public const string BackgroundColorPicker = "BackgroundColorPicker";
        public const string TextColor = "TextColor";
        public const string TextColorPicker = "TextColorPicker";
        public const string TextColorPickerMenu = "TextColorPickerMenu";
        public const string AlignLeft = "AlignLeft";
        public const string AlignCenter = "AlignCenter";
        public const string AlignRight = "AlignRight";

        /// <summary>
        /// GraphPredefinedVariables, GraphCopyShapeToDefaults and GraphOptions are independent
        /// values.
        /// </summary>
        public const string GraphPredefinedVariables = "GraphPredefinedVariables";
        public const string GraphCopyShapeToDefaults = "GraphCopyShapeToDefaults";

        public const string GraphOptions = "GraphOptions";

        /// <summary>
        /// GraphHide is a prefix of every GraphHide... value below it, so only exact comparison
        /// separates them.
        /// </summary>
        public const string GraphHide = "GraphHide";

        /// <summary>
        /// Selected or Unselected, SingleVariable or AllVariables, and an optional AllSteps suffix
        /// combine into eight values. Each value without AllSteps is a prefix of its AllSteps twin.
        /// </summary>
        public const string GraphHideSelectedSingleVariable = "GraphHideSelectedSingleVariable";
        public const string GraphHideSelectedAllVariables = "GraphHideSelectedAllVariables";

        public const string GraphHideUnselectedSingleVariable = "GraphHideUnselectedSingleVariable";
        public const string GraphHideUnselectedAllVariables = "GraphHideUnselectedAllVariables";

        public const string GraphHideSelectedSingleVariableAllSteps = "GraphHideSelectedSingleVariableAllSteps";
        public const string GraphHideSelectedAllVariablesAllSteps = "GraphHideSelectedAllVariablesAllSteps";

        public const string GraphHideUnselectedSingleVariableAllSteps = "GraphHideUnselectedSingleVariableAllSteps";
        public const string GraphHideUnselectedAllVariablesAllSteps = "GraphHideUnselectedAllVariablesAllSteps";

        /// <summary>
        /// Here the value is GraphHideSingleOrAllSteps, which is not the field's name. Any text
        /// comparison sees the Steps value, and nameof would give different text.
        /// </summary>
        public const string GraphHideSingleOrAllCurves = "GraphHideSingleOrAllSteps";

        public const string GraphUnhideAll = "GraphUnhideAll";

        /// <summary>
        /// GraphHideEnterRange, GraphHideSelectedRange and GraphHideUnselectedRange end in Range.
        /// GraphHideSelectedRange is not a prefix of the SingleVariable or AllVariables values
        /// above.
        /// </summary>
        public const string GraphHideEnterRange = "GraphHideEnterRange";
        public const string GraphHideSelectedRange = "GraphHideSelectedRange";
        public const string GraphHideUnselectedRange = "GraphHideUnselectedRange";

        /// <summary>
        /// Five legend content values, each an independent string.
        /// </summary>
        public const string GraphLegendFileName = "GraphLegendFileName";
        public const string GraphLegendStepName = "GraphLegendStepName";
        public const string GraphLegendVariable = "GraphLegendVariable";
        public const string GraphLegendSampleName = "GraphLegendSampleName";
        public const string GraphLegendUnits = "GraphLegendUnits";

        /// <summary>
        /// GraphLegendEntryType and the three entry-count values share the GraphLegend prefix only.
        /// </summary>
        public const string GraphLegendEntryType = "GraphLegendEntryType";
        public const string GraphLegendEveryCurve = "GraphLegendEveryCurve";
        public const string GraphLegendOnePerFile = "GraphLegendOnePerFile";
        public const string GraphLegendOnePerStep = "GraphLegendOnePerStep";

        public const string GraphLegendDisplayItems = "GraphLegendDisplayItems";

        /// <summary>
        /// GraphLegendDisplayItem0 to 9 start at 0, unlike the families that start at 1. With the
        /// literal prefix GraphLegendDisplayItem, item 0 gives true and 0. So 0 is a real result
        /// here, and only the false return signals failure.
        /// </summary>
        public const string GraphLegendDisplayItem0 = "GraphLegendDisplayItem0";
        public const string GraphLegendDisplayItem1 = "GraphLegendDisplayItem1";
        public const string GraphLegendDisplayItem2 = "GraphLegendDisplayItem2";
        public const string GraphLegendDisplayItem3 = "GraphLegendDisplayItem3";
        public const string GraphLegendDisplayItem4 = "GraphLegendDisplayItem4";
        public const string GraphLegendDisplayItem5 = "GraphLegendDisplayItem5";
        public const string GraphLegendDisplayItem6 = "GraphLegendDisplayItem6";
        public const string GraphLegendDisplayItem7 = "GraphLegendDisplayItem7";
        public const string GraphLegendDisplayItem8 = "GraphLegendDisplayItem8";
        public const string GraphLegendDisplayItem9 = "GraphLegendDisplayItem9";

        /// <summary>
        /// GraphLegendUseCurveColor is a prefix of GraphLegendUseCurveColorMenu.
        /// GraphLegendTextColor prefixes the three TextColorPicker values, and
        /// GraphLegendTextColorPicker prefixes its Gallery and Item forms.
        /// </summary>
        public const string GraphLegendTextColor = "GraphLegendTextColor";
        public const string GraphLegendUseCurveColor = "GraphLegendUseCurveColor";
        public const string GraphLegendUseCurveColorMenu = "GraphLegendUseCurveColorMenu";
        public const string GraphLegendTextColorPicker = "GraphLegendTextColorPicker";
        public const string GraphLegendTextColorPickerGallery = "GraphLegendTextColorPickerGallery";
        public const string GraphLegendTextColorPickerItem = "GraphLegendTextColorPickerItem";

        /// <summary>
        /// GraphLegendShowTitle and GraphLegendMaxDisplayedLegendItems are separate values, neither
        /// numbered.
        /// </summary>
        public const string GraphLegendShowTitle = "GraphLegendShowTitle";
        public const string GraphLegendMaxDisplayedLegendItems = "GraphLegendMaxDisplayedLegendItems";

        /// <summary>
        /// Three justify values differing only in their last word.
        /// </summary>
        public const string GraphLegendTitleJustifyLeft = "GraphLegendTitleJustifyLeft";
        public const string GraphLegendTitleJustifyCenter = "GraphLegendTitleJustifyCenter";
        public const string GraphLegendTitleJustifyRight = "GraphLegendTitleJustifyRight";

        public const string GraphObjectManipulate = "GraphObjectManipulate";

        /// <summary>
        /// GraphLast is the closing Graph constant in the source; GraphObjectManipulate just before
        /// it is an ordinary command value.
        /// </summary>
        public const string GraphLast = "GraphLast";

        // Trios only

        public const string PointDataLiveWaveform = "PointDataLiveWaveform";
        /// <summary>
        /// The two waveform values differ only in the Live or Stored word, and the graph and table
        /// values below differ only in their last word.
        /// </summary>
        public const string PointDataStoredWaveform = "PointDataStoredWaveform";

        public const string PointGraphAsGraph = "PointGraphAsGraph";
        public const string PointGraphAsTable = "PointGraphAsTable";

        /// <summary>
        /// PointDataVariablesSelection1 to 6 are numbered from 1 with no unnumbered constant. The
        /// literal prefix PointDataVariablesSelection gives 1 to 6 for them.
        /// </summary>
        public const string PointDataVariablesSelection1 = "PointDataVariablesSelection1";
        public const string PointDataVariablesSelection2 = "PointDataVariablesSelection2";
        public const string PointDataVariablesSelection3 = "PointDataVariablesSelection3";
        public const string PointDataVariablesSelection4 = "PointDataVariablesSelection4";
        public const string PointDataVariablesSelection5 = "PointDataVariablesSelection5";
        public const string PointDataVariablesSelection6 = "PointDataVariablesSelection6";

        public const string PointDataCopy = "PointDataCopy";

        // End of Trios only

        public const string GotoNext = "GotoNext";

        /// <summary>
        /// InstrumentSetup and Utilities are independent values with no shared prefix.
        /// </summary>
        public const string InstrumentSetup = "InstrumentSetup";
        public const string Utilities = "Utilities";

        /// <summary>
        /// LoadLayout, SaveLayout and TALayout all end in Layout but share no leading text.
        /// </summary>
        public const string LoadLayout = "LoadLayout";
        public const string SaveLayout = "SaveLayout";
        /// <summary>
        /// Arrangeall and Arrangemenu keep a lowercase second word; case-sensitive equality means
        /// ArrangeAll would not match.
        /// </summary>
        public const string Arrangeall = "Arrangeall";
        public const string Arrangemenu = "Arrangemenu";
        public const string ViewInstrumentExplorer = "ViewInstrumentExplorer";
        public const string TALayout = "TALayout";
        public const string ReloadData = "ReloadData";
        /// <summary>
        /// ColumnUnits is a prefix of ColumnUnitsList and ColumnUnitsItem.
        /// </summary>
        public const string ColumnUnits = "ColumnUnits";
        public const string ColumnUnitsList = "ColumnUnitsList";
        public const string ColumnUnitsItem = "ColumnUnitsItem";
        /// <summary>
        /// NumericalFormat and NumericalPrecision share Numerical; ResetInstrument and
        /// UserDefinedVariables are separate values.
        /// </summary>
        public const string NumericalFormat = "NumericalFormat";
        public const string NumericalPrecision = "NumericalPrecision";
        public const string ResetInstrument = "ResetInstrument";
        public const string UserDefinedVariables = "UserDefinedVariables";

        /// <summary>
        /// ShowScalars and ShowEvents are distinct from FileShowScalars and GraphShowEvents; each
        /// pair holds different strings.
        /// </summary>
        public const string ShowStatistics = "ShowStatistics";
        public const string HideStatistics = "HideStatistics";
        public const string ShowEvents = "ShowEvents";
        public const string ShowScalars = "ShowScalars";
        /// <summary>
        /// RemoveZoneFromGraph and RemoveAllZonesFromGraph differ by the inner words All and Zones,
        /// so neither is a prefix of the other.
        /// </summary>
        public const string RemoveZoneFromGraph = "RemoveZoneFromGraph";
        public const string RemoveFileFromGraph = "RemoveFileFromGraph";
        public const string RemoveAllZonesFromGraph = "RemoveAllZonesFromGraph";

        // Explorer command strings:
        public const string CalibrateSubMenu = "CalibrateSubMenu";

        /// <summary>
        /// Override is a single value with no variants.
        /// </summary>
        public const string Override = "Override";

        /// <summary>
        /// Six UserScalars values. UserScalarsRemove is a prefix of UserScalarsRemoveAll.
        /// </summary>
        public const string UserScalarsAdd = "UserScalarsAdd";
        public const string UserScalarsRemove = "UserScalarsRemove";
        public const string UserScalarsRemoveAll = "UserScalarsRemoveAll";
        public const string UserScalarsLoad = "UserScalarsLoad";
        public const string UserScalarsSave = "UserScalarsSave";
        public const string UserScalarsEditValue = "UserScalarsEditValue";

        /// <summary>
        /// Three FileManager values, none a prefix of another.
        /// </summary>
        public const string FileManagerCollapseAll = "FileManagerCollapseAll";
        public const string FileManagerExpandAll = "FileManagerExpandAll";
        public const string FileManagerCalibrations = "FileManagerCalibrations";

        /// <summary>
        /// ToggleMinimizeTrios shares only the Toggle prefix with ToggleQC and ToggleXamlTaf.
        /// </summary>
        public const string ToggleMinimizeTrios = "ToggleMinimizeTrios";

        /// <summary>
        /// FileTransformationRoot shares the FileTransformation prefix with the two Split values
        /// near the top, but is not a prefix of either.
        /// </summary>
        public const string FileTransformationRoot = "FileTransformationRoot";

        /// <summary>
        /// ConnectInstrumentChunk ends in Chunk like the others of that kind. InformationTextAction
        /// stands alone.
        /// </summary>
        public const string ConnectInstrumentChunk = "ConnectInstrumentChunk";
        public const string InformationTextAction = "InformationTextAction";

        // Report Display Commands

        public const string ReportPaperSizeLetter = "ReportPaperSizeLetter";
        /// <summary>
        /// ReportPaperSize is a prefix of ReportPaperSizeLetter and ReportPaperSizeA4. With that
        /// prefix, the A4 value leaves the tail A4, which does not parse, so the helper returns
        /// false.
        /// </summary>
        public const string ReportPaperSizeA4 = "ReportPaperSizeA4";
        public const string ReportPaperSize = "ReportPaperSize";
        /// <summary>
        /// ReportPortrait and ReportLandscape share only Report with ReportOrientation.
        /// </summary>
        public const string ReportPortrait = "ReportPortrait";
        public const string ReportLandscape = "ReportLandscape";
        public const string ReportOrientation = "ReportOrientation";

        /// <summary>
        /// DebugViewMode is an independent value with no Report prefix.
        /// </summary>
        public const string DebugViewMode = "DebugViewMode";

        /// <summary>
        /// The ReportCmd values take the form ReportCmd, then a fragment such as Tab, Grp, Btn,
        /// SpltBtn, TglBtn, ChkBox or DrpDnBtn, then a name. The fragments are part of the text and
        /// must be kept exactly.
        /// </summary>
        public const string ReportCmdTabHome = "ReportCmdTabHome";
        public const string ReportCmdGrpClipboard = "ReportCmdGrpClipboard";
        /// <summary>
        /// ReportCmdSpltBtnPaste and ReportCmdBtnPaste differ by the fragment, and
        /// ReportCmdBtnPaste is a prefix of ReportCmdBtnPasteSpecial.
        /// </summary>
        public const string ReportCmdSpltBtnPaste = "ReportCmdSpltBtnPaste";
        public const string ReportCmdBtnPaste = "ReportCmdBtnPaste";
        public const string ReportCmdBtnCut = "ReportCmdBtnCut";
        public const string ReportCmdBtnCopy = "ReportCmdBtnCopy";
        public const string ReportCmdBtnPasteSpecial = "ReportCmdBtnPasteSpecial";
        public const string ReportCmdGrpFont = "ReportCmdGrpFont";
        public const string ReportCmdGrpParagraph = "ReportCmdGrpParagraph";
        /// <summary>
        /// The three list values end in Unordered, Ordered and MultiLvl, and the five
        /// ReportCmdTglBtnUL values below differ only in their last word.
        /// </summary>
        public const string ReportCmdBtnLstUnordered = "ReportCmdBtnLstUnordered";
        public const string ReportCmdBtnLstOrdered = "ReportCmdBtnLstOrdered";
        public const string ReportCmdBtnLstMultiLvl = "ReportCmdBtnLstMultiLvl";

        public const string ReportCmdTglBtnULBullet = "ReportCmdTglBtnULBullet";
        public const string ReportCmdTglBtnULDash = "ReportCmdTglBtnULDash";
        public const string ReportCmdTglBtnULAsterisk = "ReportCmdTglBtnULAsterisk";
        public const string ReportCmdTglBtnULDiamond = "ReportCmdTglBtnULDiamond";
        public const string ReportCmdTglBtnULArrow = "ReportCmdTglBtnULArrow";

        /// <summary>
        /// The three format values, the two indent values and the tab value all share ReportCmdBtn
        /// but no longer prefix.
        /// </summary>
        public const string ReportCmdBtnFmtBullets = "ReportCmdBtnFmtBullets";
        public const string ReportCmdBtnFmtNumbering = "ReportCmdBtnFmtNumbering";
        public const string ReportCmdBtnFmtMultiLvl = "ReportCmdBtnFmtMultiLvl";
        public const string ReportCmdBtnIndDecr = "ReportCmdBtnIndDecr";
        public const string ReportCmdBtnIndIncr = "ReportCmdBtnIndIncr";
        public const string ReportCmdBtnTabPos = "ReportCmdBtnTabPos";
        public const string ReportCmdTglBtnCntrlChar = "ReportCmdTglBtnCntrlChar";
        public const string ReportCmdSpltBtnGlryStyles = "ReportCmdSpltBtnGlryStyles";
        public const string ReportCmdGrpStyles = "ReportCmdGrpStyles";
        public const string ReportCmdBtnManageStyles = "ReportCmdBtnManageStyles";
        public const string ReportCmdGrpEditing = "ReportCmdGrpEditing";
        public const string ReportCmdBtnFind = "ReportCmdBtnFind";
        public const string ReportCmdBtnReplace = "ReportCmdBtnReplace";
        public const string ReportCmdBtnGoTo = "ReportCmdBtnGoTo";
        /// <summary>
        /// Four horizontal alignment values; only their final word differs.
        /// </summary>
        public const string ReportCmdTglBtnHorAlignLeft = "ReportCmdTglBtnHorAlignLeft";
        public const string ReportCmdTglBtnHorAlignCenter = "ReportCmdTglBtnHorAlignCenter";
        public const string ReportCmdTglBtnHorAlignRight = "ReportCmdTglBtnHorAlignRight";
        public const string ReportCmdTglBtnHorAlignJust = "ReportCmdTglBtnHorAlignJust";
        public const string ReportCmdDrpDnBtnLnSpace = "ReportCmdDrpDnBtnLnSpace";
        /// <summary>
        /// The line-space values end in digits joined by underscores, such as 1_15. With the prefix
        /// ReportCmdChkBoxLnSpace_, the tail 1_15 fails Int32.TryParse, so CmdStringToNumber cannot
        /// turn these into numbers.
        /// </summary>
        public const string ReportCmdChkBoxLnSpace_1_00 = "ReportCmdChkBoxLnSpace_1_00";
        public const string ReportCmdChkBoxLnSpace_1_15 = "ReportCmdChkBoxLnSpace_1_15";
        public const string ReportCmdChkBoxLnSpace_1_50 = "ReportCmdChkBoxLnSpace_1_50";
        public const string ReportCmdChkBoxLnSpace_2_00 = "ReportCmdChkBoxLnSpace_2_00";
        public const string ReportCmdChkBoxLnSpace_2_50 = "ReportCmdChkBoxLnSpace_2_50";
        public const string ReportCmdChkBoxLnSpace_3_00 = "ReportCmdChkBoxLnSpace_3_00";
        /// <summary>
        /// ReportCmdSpltBtnBorders is a separate value from the eight ReportCmdTglBtnBorder values.
        /// ReportCmdTglBtnBorderInside is shared by Hor and Vert.
        /// </summary>
        public const string ReportCmdSpltBtnBorders = "ReportCmdSpltBtnBorders";
        public const string ReportCmdTglBtnBorderLeft = "ReportCmdTglBtnBorderLeft";
        public const string ReportCmdTglBtnBorderTop = "ReportCmdTglBtnBorderTop";
        public const string ReportCmdTglBtnBorderRight = "ReportCmdTglBtnBorderRight";
        public const string ReportCmdTglBtnBorderBottom = "ReportCmdTglBtnBorderBottom";
        public const string ReportCmdTglBtnBorderOutside = "ReportCmdTglBtnBorderOutside";
        public const string ReportCmdTglBtnBorderAll = "ReportCmdTglBtnBorderAll";
        public const string ReportCmdTglBtnBorderInsideHor = "ReportCmdTglBtnBorderInsideHor";
        public const string ReportCmdTglBtnBorderInsideVert = "ReportCmdTglBtnBorderInsideVert";

        public const string ReportCmdBtnParFormat = "ReportCmdBtnParFormat";
        public const string ReportCmdFntCntrol = "ReportCmdFntCntrol";

        /// <summary>
        /// The two text-direction values differ only in their final LTR or RTL letters.
        /// </summary>
        public const string ReportCmdTglBtnTextDirLTR = "ReportCmdTglBtnTextDirLTR";
        public const string ReportCmdTglBtnTextDirRTL = "ReportCmdTglBtnTextDirRTL";

        public const string ReportCmdBtnSelectAll = "ReportCmdBtnSelectAll";

        public const string ReportCmdFontStrikethrough = "ReportCmdFontStrikethrough";

        /// <summary>
        /// ReportCmdPageLayoutMarginsPaper is independent of the column and break values that
        /// follow.
        /// </summary>
        public const string ReportCmdPageLayoutMarginsPaper = "ReportCmdPageLayoutMarginsPaper";

        /// <summary>
        /// ReportCmdPageLayoutColumns is not a prefix of the One, Two, Three and More column
        /// values, because those put the count before Column.
        /// </summary>
        public const string ReportCmdPageLayoutColumns = "ReportCmdPageLayoutColumns";
        public const string ReportCmdPageLayoutOneColumn = "ReportCmdPageLayoutOneColumn";
        public const string ReportCmdPageLayoutTwoColumns = "ReportCmdPageLayoutTwoColumns";
        public const string ReportCmdPageLayoutThreeColumns = "ReportCmdPageLayoutThreeColumns";
        public const string ReportCmdPageLayoutMoreColumns = "ReportCmdPageLayoutMoreColumns";

        /// <summary>
        /// ReportCmdPageLayoutBreak is shared by the last six values here, and
        /// ReportCmdPageLayoutBreaks by none of them.
        /// </summary>
        public const string ReportCmdPageLayoutBreaks = "ReportCmdPageLayoutBreaks";
        public const string ReportCmdPageBreaks = "ReportCmdPageBreaks";
        public const string ReportCmdSectionBreaks = "ReportCmdSectionBreaks";
        public const string ReportCmdPageLayoutBreakPage = "ReportCmdPageLayoutBreakPage";
        public const string ReportCmdPageLayoutBreakColumn = "ReportCmdPageLayoutBreakColumn";
        public const string ReportCmdPageLayoutBreakTextWrap = "ReportCmdPageLayoutBreakTextWrap";
        public const string ReportCmdPageLayoutBreakNextPage = "ReportCmdPageLayoutBreakNextPage";
        public const string ReportCmdPageLayoutBreakContinuous = "ReportCmdPageLayoutBreakContinuous";
        public const string ReportCmdPageLayoutBreakPageBorders = "ReportCmdPageLayoutBreakPageBorders";

        /// <summary>
        /// ReportCmdInsertToken shares ReportCmdInsert with the image, table and shape insert
        /// values further down.
        /// </summary>
        public const string ReportCmdInsertToken = "ReportCmdInsertToken";

        /// <summary>
        /// Header, footer and page-number values each form a trio of a base and two actions. None
        /// of the bases is a prefix of its actions, because the action word comes before the
        /// object.
        /// </summary>
        public const string ReportCmdBtnHeader = "ReportCmdBtnHeader";
        public const string ReportCmdBtnEditHeader = "ReportCmdBtnEditHeader";
        public const string ReportCmdBtnRemoveHeader = "ReportCmdBtnRemoveHeader";

        public const string ReportCmdBtnFooter = "ReportCmdBtnFooter";
        public const string ReportCmdBtnEditFooter = "ReportCmdBtnEditFooter";
        public const string ReportCmdBtnRemoveFooter = "ReportCmdBtnRemoveFooter";

        public const string ReportCmdBtnPageNum = "ReportCmdBtnPageNum";
        public const string ReportCmdBtnPgNumInsert = "ReportCmdBtnPgNumInsert";
        public const string ReportCmdBtnPgNumRemove = "ReportCmdBtnPgNumRemove";

        /// <summary>
        /// ReportTextColor prefixes its picker menu and item values, and the highlight set repeats
        /// the pattern under ReportTextHighlightColor.
        /// </summary>
        public const string ReportTextColor = "ReportTextColor";
        public const string ReportTextColorPickerMenu = "ReportTextColorPickerMenu";
        public const string ReportTextColorPickerMenuItem = "ReportTextColorPickerMenuItem";

        public const string ReportTextHighlightColor = "ReportTextHighlightColor";
        public const string ReportTextHighlightColorPickerMenu = "ReportTextHighlightColorPickerMenu";
        public const string ReportTextHighlightColorPickerMenuItem = "ReportTextHighlightColorPickerMenuItem";

        /// <summary>
        /// Seven insert values sharing ReportCmdInsert, then two drawing-frame and shape values.
        /// </summary>
        public const string ReportCmdInsertImage = "ReportCmdInsertImage";
        public const string ReportCmdInsertTable = "ReportCmdInsertTable";
        public const string ReportCmdInsertTextFrame = "ReportCmdInsertTextFrame";
        public const string ReportCmdInsertLine = "ReportCmdInsertLine";
        public const string ReportCmdInsertEllipse = "ReportCmdInsertEllipse";
        public const string ReportCmdInsertRectangle = "ReportCmdInsertRectangle";
        public const string ReportCmdInsertArrow = "ReportCmdInsertArrow";

        public const string ReportCmdDrawingFrameLayout = "ReportCmdDrawingFrameLayout";
        public const string ReportCmdShapeDefault = "ReportCmdShapeDefault";

        /// <summary>
        /// ReportCmdBtnDateTime is not a prefix of ReportCmdBtnDateInsert or
        /// ReportCmdBtnTimeInsert.
        /// </summary>
        public const string ReportCmdBtnDateTime = "ReportCmdBtnDateTime";
        public const string ReportCmdBtnDateInsert = "ReportCmdBtnDateInsert";
        public const string ReportCmdBtnTimeInsert = "ReportCmdBtnTimeInsert";

        /// <summary>
        /// ReportCmdBtnSizeTextUp and Down differ from the SelectedText pair by the inner word
        /// Selected.
        /// </summary>
        public const string ReportCmdBtnSizeTextUp = "ReportCmdBtnSizeTextUp";
        public const string ReportCmdBtnSizeTextDown = "ReportCmdBtnSizeTextDown";
        public const string ReportCmdBtnSizeSelectedTextUp = "ReportCmdBtnSizeSelectedTextUp";
        public const string ReportCmdBtnSizeSelectedTextDown = "ReportCmdBtnSizeSelectedTextDown";

        /// <summary>
        /// SaveAsReportView and SaveReportView share only the Save prefix; SaveNonEmbeddedReports
        /// stands alone.
        /// </summary>
        public const string SaveAsReportView = "SaveAsReportView";
        public const string SaveReportView = "SaveReportView";
        public const string SaveNonEmbeddedReports = "SaveNonEmbeddedReports";

        /// <summary>
        /// The two DebugOnly values place DebugOnly at different points in their names.
        /// </summary>
        public const string FileDebugOnlyReopen = "FileDebugOnlyReopen";
        public const string FileAutoDSCAllDebugOnly = "FileAutoDSCAllDebugOnly";

        /// <summary>
        /// ScriptActivate is a prefix of ScriptActivateFromQC, which is in turn a prefix of
        /// ScriptActivateFromQCGuidedMethods.
        /// </summary>
        public const string ScriptActivate = "ScriptActivate";
        public const string ScriptActivateFromQC = "ScriptActivateFromQC";
        public const string ScriptActivateFromQCGuidedMethods = "ScriptActivateFromQCGuidedMethods";
        public const string ScriptStopInstrument = "ScriptStopInstrument";

        // Setup Express Command String

        public const string FileSetupExpress = "FileSetupExpress";
        /// <summary>
        /// FileSetupExpress and FileSetupUnlimitied share the FileSetup prefix with
        /// FileSetupExperiment near the top; each value is matched by its letters exactly as
        /// written.
        /// </summary>
        public const string FileSetupUnlimitied = "FileSetupUnlimitied";
        public const string ToggleXamlTaf = "ToggleXamlTaf";
        /// <summary>
        /// ToSimpleStep and FromSimpleStep end alike but start differently, so neither is a prefix
        /// of the other.
        /// </summary>
        public const string ToSimpleStep = "ToSimpleStep";
        public const string FromSimpleStep = "FromSimpleStep";
        public const string ConnectBalance = "ConnectBalance";
        public const string ApexGraph = "ApexGraph";

        /// <summary>
        /// Returns true with the parsed number when commandWithANumber starts with
        /// commandWithoutNumber and the rest is an integer; otherwise returns false. Traced:
        /// (TabSelect, TabSelect3) gives true and 3. [Localizable(false)] on the prefix parameter
        /// marks it as text not meant for translation for design and analysis tools. It has no
        /// effect at runtime.
        /// </summary>
        public static bool CmdStringToNumber(
            [Localizable(false)] string commandWithoutNumber,
            string commandWithANumber,
            out int valueReturned )
        {
            // Defaults that stand unless both tests pass. The -1 survives only when the prefix or
            // length test fails, because TryParse always writes valueReturned.
            bool returnValue = false;
            valueReturned = -1;

            // A null commandWithANumber throws NullReferenceException, and a null prefix makes
            // StartsWith throw ArgumentNullException. This StartsWith overload compares using the
            // current culture. An empty prefix matches any string, so the whole text is parsed:
            // ("", "42") gives 42. The length test rejects an exact match such as (TabSelect,
            // TabSelect), which would leave nothing to parse.
            if (commandWithANumber.StartsWith( commandWithoutNumber ) &&
                commandWithANumber.Length > commandWithoutNumber.Length)
            {
                // Start is the prefix length and the count is what remains, so this takes the
                // whole tail. Trim strips whitespace at both ends: prefix TabSelect with
                // "TabSelect 5 " gives 5. Whitespace inside the tail is kept and makes the parse
                // fail.
                string numberString = commandWithANumber.Substring(
                        commandWithoutNumber.Length, commandWithANumber.Length - commandWithoutNumber.Length ).Trim();

                // TryParse with default styles accepts a leading sign and surrounding whitespace,
                // so a tail of -2 returns true with -2 and +3 gives 3. On failure it sets
                // valueReturned to 0, so a false result can carry 0 rather than -1. Failure covers
                // values beyond 2147483647, a tail like Jelly or Context, and a lone sign. Sign
                // symbols follow the current culture.
                if (Int32.TryParse(numberString, out valueReturned))
                    returnValue = true;
            }

            // valueReturned alone cannot show success, since 0 may be a real index such as
            // GraphLegendDisplayItem0 or the result of a failed parse, so callers have to test
            // this return value.
            return (returnValue);
        }
    }
}
