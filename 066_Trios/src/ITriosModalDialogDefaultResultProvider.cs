using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using CalroVex.CommonComponents.Analysis.TTS;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

using CalroVex.Common.RenmeDor.PyThunk;

using Trios.Dialogs;
using Trios.Spreadsheet;

using INotification = TANotificationCenter.INotification;

namespace Trios
{
    /// <summary>
    /// Supplies the answer each modal dialog would have produced, so automated runs can proceed
    /// without showing UI. Each member stands for one dialog; its name is the namespace path of the
    /// caller joined by underscores, plus the prompt name.
    /// </summary>
    public interface ITriosModalDialogDefaultResultProvider
    {
        #region Analysis
        DialogResult Trios_Analysis_AnalysisSettingsContent2_PromptAnalysisLibrarySwitchToIntelligentAnalysis();

        DialogResult Trios_Analysis_CurveManipulator_PromptAdjustmentRemoveAnalyses();
        #endregion

        #region Doc Tabs
        DialogResult Trios_DocTabs_GraphTab_PromptGraphTabReloadData();
        DialogResult Trios_DocTabs_GraphTab_PromptAnalysisLibrarySwitchToIntelligentAnalysis();

        DialogResult Trios_DocTabs_SpreadTab_PromptSpreadsheetReloadData();

        DialogResult Trios_DocTabs_ExperimentTabHelper_PromptShowTokenDialog();

        /// <summary>
        /// Returns DialogResult and Session name
        /// </summary>
        /// <returns>(DialogResult, Session Name)</returns>
        (DialogResult, string) Analysis_TTS_GetSessionName();
        #endregion

        #region Options Dialog
        DialogResult Trios_OptionsDialog_InitialSettingsPanel_PromptDefaultDirectoryDoesNotExist();

        DialogResult Trios_OptionsDialog_InitialSettingsPanel_PromptRheoGuideEnabledSaveDataChanges();

        DialogResult Trios_OptionsDialog_ResultsDoc_PromptSaveTemplateForReport();

        DialogResult Trios_OptionsDialog_ResultsDocTemplateSaveHelperBase_PromptIncludeLibraryAnalyses();
        #endregion

        #region Export directory is deleted
        /// <summary>
        /// Returns DialogResult and Default Directory
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Default Directory)</returns>
        (DialogResult, string) Trios_Dialogs_FileExportFilesControl_GetDefaultDirectory(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and Default Directory
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Default Directory)</returns>
        (DialogResult, string) Trios_Dialogs_FileExportFullTextForm_GetDefaultDirectory(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and Default Directory
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Default Directory)</returns>
        (DialogResult, string) Trios_DocTabs_SampleFormUserContro_GetDefaultDirectory(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and Default Directory
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Default Directory)</returns>
        (DialogResult, string) Trios_DocTabs_SampleFormUserControlDMAMulti_GetDefaultDirectory(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and Default Directory
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Default Directory)</returns>
        (DialogResult, string) Trios_DocTabs_SimpleStepTab_GetDefaultDirectory(string initialDirectory);


        /// <summary>
        /// Returns DialogResult and Default Directory
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Default Directory)</returns>
        (DialogResult, string) Trios_OptionsDialog_InitialSettingsPanel_GetDefaultDirectory(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and Default Directory
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Default Directory)</returns>
        (DialogResult, string) Trios_OptionsDialog_LimsExportSettingsPanel_GetDefaultDirectory(string initialDirectory);
        #endregion

        #region Other

        DialogResult Trios_DocTabs_ExperimentTab_PromptProcedureDeleteAllSteps();

        DialogResult Trios_DocTabs_ExperimentTabValidator_PromptTestValuesOutOfRangeWarning();

        DialogResult Trios_DocTabs_ExperimentTabValidator_PromptTestValuesOutOfRangeWarningOnValidateNode();

        DialogResult Trios_DocTabs_GraphTab_PromptWarnSaveManualScales();

        DialogResult Trios_DocTabs_GraphTabInformationTextAction_PromptAnalysesRemoveWarning();

        DialogResult Trios_DocTabs_ReportTab_PromptMultiDocumentReportFile();

        DialogResult Trios_Document_PromptReplaceNotRunExperiment();

        /// <summary>
        /// The buttons argument decides which results are valid answers, so the provider must
        /// return one that matches the buttons passed.
        /// </summary>
        DialogResult Trios_Document_PromptUserSettings(MessageBoxButtons buttons);

        DialogResult Trios_Document_PromptSaveToIncludeAllButtons();
        #endregion

        #region EuphylliaAppWrap
        DialogResult Trios_EuphylliaAppWrap_PromptClearLayout();
        #endregion


        #region EuphylliaAppWrap_Menu
        DialogResult Trios_EuphylliaAppWrap_Menu_PromptFileSetupExpress();
        
        DialogResult Trios_EuphylliaAppWrap_Menu_PromptPostTestTemplateFilePathsAreInvalidContinueExperiment();
        #endregion

        #region EuphylliaMainForm

        DialogResult Trios_EuphylliaMainForm_PromptGuardianKeyExpireWarning();
        #endregion

        #region OptionsDialog

        DialogResult Trios_OptionsDialog_LanguagePanel_PromptSaveDataChanges();

        DialogResult Trios_OptionsDialog_KeyPanel_PromptSaveDataChanges();
        #endregion

        #region ToolWindows

        DialogResult Trios_ToolWindows_UserVariablePanel_PromptDeleteAllVariable();
        #endregion

        #region DocumentManagers

        DialogResult DocumentManagers_ResultsManager_PromptReportDocSave();

        DialogResult DocumentManagers_ResultsManager_PromptDocSave();
        #endregion



        /// <summary>
        /// Returns DialogResult and Method File Paths
        /// </summary>
        /// <returns>(DialogResult, Method File Paths)</returns>
        (DialogResult, IEnumerable<string>) Trios_Bqr_PromptOpenBqrMethodForm();

        /// <summary>
        /// Returns DialogResult and Predefined Colors
        /// </summary>
        /// <param name="colors"></param>
        /// <returns>(DialogResult, Predefined Colors)</returns>
        (DialogResult, Color[]) Trios_Analysis_SelectPredefinedColors(Color[] colors);

        #region 

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <returns>DialogResult</returns>
        DialogResult Analysis_TTS_GetTTSRemoveShiftZonePromptFormResponse();

        /// <summary>
        /// Returns DialogResult and SelectedIndex
        /// </summary>
        /// <param name="temperatures"></param>
        /// <param name="selectedIndex"></param>
        /// <returns>(DialogResult, SelectedIndex)</returns>
        (DialogResult, int) Analysis_TTS_GetTTSSelectReferenceFormResponseAndIndex(List<string> temperatures,
            int selectedIndex);

        /// <summary>
        /// Returns DialogResult and VarableIndex
        /// </summary>
        /// <param name="variables"></param>
        /// <returns>(DialogResult, VariableIndex)</returns>
        (DialogResult, int) Analysis_TTS_GetTTSSelectShiftVariableFormResponseAndIndex(List<string> variables);


        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <param name="options"></param>
        /// <param name="variablePreferences"></param>
        /// <returns>(DialogResult)</returns>
        DialogResult Analysis_TTS_GetTTSGenerateMasterCurveFormResponse(TTSGenerateMasterCurveOptions options, IVariablePreferences variablePreferences);

        /// <summary>
        /// Returns DialogResult and suppress dialog
        /// </summary>
        /// <returns>(DialogResult, suppress dialog)</returns>
        (DialogResult, bool) Trios_Analysis_GetTTSWizardFormSuppressDialogResponse();

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <param name="tTSOptions"></param>
        /// <returns>(DialogResult)</returns>
        DialogResult Analysis_TTS_GetTTSOptionsFormResponse(TTSOptions tTSOptions);

        /// <summary>
        /// Returns DialogResult and ActiveTab
        /// </summary>
        /// <param name="tabNames"></param>
        /// <param name="activeTab"></param>
        /// <returns>(DialogResult, ActiveTab)</returns>
        (DialogResult, int) Trios_AppDocWindow_GetMoreViewsFormResponse(List<string> tabNames, int activeTab);

        /// <summary>
        /// Returns DialogResult and FilterIndex
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <param name="fileName"></param>
        /// <param name="filterIndex"></param>
        /// <returns>(DialogResult, FilterIndex)</returns>
        (DialogResult, (string file, int filterIndex)) Trios_AppPrintingHelper_GetReportFileNameAndFilterIndex(
            string initialDirectory, string fileName, int filterIndex);

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <returns>DialogResult</returns>
        DialogResult Trios_AppPrintingHelper_GetPrintPdfResponse();

        /// <summary>
        ///  Returns DialogResult and file name to print to pdf
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <param name="defaultFileName"></param>
        /// <returns>(DialogResult, File name)</returns>
        (DialogResult, string) Trios_AppPrintingHelper_GetPromptPdfFileName(string initialDirectory, string defaultFileName);

        /// <summary>
        /// Returns DialogResult and FilterIndex
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <param name="fileName"></param>
        /// <param name="filterIndex"></param>
        /// <returns>(DialogResult, FilterIndex)</returns>
        (DialogResult, (string file, int filterIndex)) Trios_AppPrintingHelper_GetNonEmbeddedReportsFileNameAndFilterIndex(
            string initialDirectory, string fileName, int filterIndex);

        /// <summary>
        /// Returns DialogResult and Data files
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Data files)</returns>
        (DialogResult, string[]) Trios_BatchProcessing_BatchProcessingViewModel_GetDataFiles(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and Selected analysis model ID
        /// </summary>
        /// <param name="analysisModelId"></param>
        /// <returns>(DialogResult, Selected analysis model ID)</returns>
        (DialogResult, System.Guid) Trios_DocTabs_GraphTab_GetSelectedAnalysisModelId(System.Guid analysisModelId);

        /// <summary>
        /// Returns DialogResult and Sensitivity Window Width
        /// </summary>
        /// <param name="sensitivityWindowWidth"></param>
        /// <returns>(DialogResult, Sensitivity Window Width)</returns>
        (DialogResult, double) Trios_DocTabs_GraphTab_GetWindowWidth(double sensitivityWindowWidth);

        /// <summary>
        /// These print members receive the document to configure and return only the result; any
        /// settings chosen are kept in printDocument.
        /// </summary>
        DialogResult DocTabs_GraphTabPrintSupport_GetDialogResult(PrintDocument printDocument);

        DialogResult DocTabs_GraphTabPrintSupport_GetPrintPreviewDialogResult(PrintDocument printDocument);

        DialogResult DocTabs_GraphTabPrintSupport_GetPageSetupDialogResult(PrintDocument printDocument);

        DialogResult DocTabs_PrintPreviewDialogEx_GetPrintDialogResult(PrintDocument printDocument);

        DialogResult DocTabs_ReportTab_GetPrintDialogResult(PrintDocument printDocument);

        DialogResult DocTabs_ReportTab_GetPrintPreviewDialogResult(PrintDocument printDocument);

        /// <summary>
        /// Returns DialogResult and Note Text
        /// </summary>
        /// <returns>(DialogResult, Note Text)</returns>
        (DialogResult, string) DocTabs_ResultsLogTab_GetAddNoteDialogResult();

        DialogResult DocTabs_SpreadTabPrintSupport_GetPrintPreviewDialogResult(UltraGridPrintDocument printDocument, System.ComponentModel.IContainer components);

        DialogResult DocTabs_SpreadTabPrintSupport_GetPageSetupDialogResult(UltraGridPrintDocument printDocument);

        /// <summary>
        /// Returns DialogResult and Open settings for Formula, Column Properties and Row Comments
        /// </summary>
        /// <returns>(DialogResult, Open settings for Formula, Column Properties and Row Comments)</returns>
        (DialogResult, (bool allSettings, bool presentation, bool variables)) DocTabs_SpreadTab_GetOpenSettingsFileDialogResult(
            bool allowDataProcedureSettings);

        /// <summary>
        /// Returns DialogResult and  Save settings for Formula, Column Properties and Row Comments
        /// </summary>
        /// <returns>(DialogResult, Save settings for Formula, Column Properties and Row Comments)</returns>
        (DialogResult, (bool allSettings, bool presentation)) DocTabs_SpreadTab_GetSaveSettingsFileDialogResult(
            bool allowDataProcedureSettings);

        /// <summary>
        /// Returns DialogResult and Variable Id
        /// </summary>
        /// <returns>(DialogResult, Variable Id)</returns>
        (DialogResult, System.Guid) DocTabs_SpreadTab_GetInsertUserColumnDialogResult(IVariablePreferences variablePreferences, ResultsMatrix resultsMatrix);

        /// <summary>
        /// Returns DialogResult, Edit Variable Id and Update dependent column
        /// </summary>
        /// <returns>(DialogResult, (Edit Variable Id, Update dependent column))</returns>
        (DialogResult, (bool, System.Guid)) DocTabs_SpreadTab_GetEditUserColumnDialogResult(UserDefinedVariable userDefinedVariable, IVariablePreferences variablePreferences, ResultsMatrix resultsMatrix);

        /// <summary>
        /// Returns DialogResult and dialogResult.SelectedColumns
        /// </summary>
        /// <returns>(DialogResult, dialogResult.SelectedColumns)</returns>
        (DialogResult, List<ColumnDataPersist>) DocTabs_SpreadTab_GetDefineColumnsDialogResult(TASpreadsheetTextData resultsGridData,
            SpreadsheetDataProcedureSettings spreadsheetDataProcedureSettings);

        /// <summary>
        /// Returns DialogResult and comment
        /// </summary>
        /// <returns>(DialogResult, comment)</returns>
        (DialogResult, string) DocTabs_SpreadTab_GetAddRowCommentDialogResult();

        /// <summary>
        /// Returns DialogResult and form comment
        /// </summary>
        /// <returns>(DialogResult, form comment)</returns>
        (DialogResult, CommentList) DocTabs_SpreadTab_GetEditRowCommentDialogResult(CommentList comments);

        /// <summary>
        /// Returns DialogResult and comment
        /// </summary>
        /// <returns>(DialogResult, comment)</returns>
        (DialogResult, string) DocTabs_SpreadTab_GetAddColumnCommentDialogResult();

        /// <summary>
        /// Returns DialogResult and form comment
        /// </summary>
        /// <returns>(DialogResult, form comment)</returns>
        (DialogResult, CommentList) DocTabs_SpreadTab_GetEditColumnCommentDialogResult(CommentList comments);

        /// <summary>
        /// Returns DialogResult and variables filename
        /// </summary>
        /// <returns>(DialogResult, comment)</returns>
        (DialogResult, string) DocTabs_SpreadTab_GetSaveAsVariablesFilename(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and variables filename
        /// </summary>
        /// <returns>(DialogResult, comment)</returns>
        (DialogResult, string) DocTabs_SpreadTab_GetLoadVariablesFilename(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and variables filename
        /// </summary>
        /// <returns>(DialogResult, comment)</returns>
        (DialogResult, string) DocTabs_SpreadTab_GetSaveAsPresentationFilename(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and variables filename
        /// </summary>
        /// <returns>(DialogResult, comment)</returns>
        (DialogResult, string) DocTabs_SpreadTab_GetLoadPresentationFilename(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and Open File List filename
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        (DialogResult, (string initialDirectory, string fileName)) DocumentManagers_ResultsManager_GetOpenFileListFilename(string initialDirectory, string title);

        /// <summary>
        /// Returns DialogResult and Save File List filename
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        (DialogResult, string) DocumentManagers_ResultsManager_GetSaveFileListFilename(string initialDirectory, string fileName);

        /// <summary>
        /// Returns DialogResult and opened file names and filter index
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="filterIndex"></param>
        /// <returns>(DialogResult, (fileNames, filterIndex))</returns>
        (DialogResult, (string[] synchronousFileLoadFileNames, string directory, int filterIndex))
            Documents_PromptOpenSynchronousFilesAndDialogResult(string directory, int filterIndex);

        /// <summary>
        /// Returns DialogResult and opened file names and filter index
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="filterIndex"></param>
        /// <returns>(DialogResult, (fileNames, filterIndex))</returns>
        (DialogResult, (string[] fileNames, string directory, int filterIndex))
            Documents_PromptOpenFilesAndDialogResult(string directory, int filterIndex);

        /// <summary>
        /// Returns DialogResult and fileName to save to
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <param name="fileName"></param>
        /// <returns>(DialogResult, File name)</returns>
        (DialogResult, (string directory, string fileName)) Documents_PromptSaveProcedureSteps(
            string initialDirectory, string fileName);

        /// <summary>
        /// Returns DialogResult and fileName to save to
        /// </summary>
        /// <param name="saveAsDirectory"></param>
        /// <param name="initialFileName"></param>
        /// <param name="document"></param>
        /// <returns>(DialogResult, File Name)</returns>
        (DialogResult, string) Documents_PromptSaveAsSpecifiedDocument(
            string saveAsDirectory,
            string initialFileName,
            CalroVex.Utils.IAppDoc document);

        /// <summary>
        /// Returns DialogResult and fileName and filter index to save to
        /// </summary>
        /// <param name="saveAsDirectory"></param>
        /// <param name="initialFileName"></param>
        /// <param name="initialFilter"></param>
        /// <returns>(DialogResult, (File Name, FilterIndex))</returns>
        (DialogResult, (string, int)) Documents_PromptSaveAsOtherSpecifiedDocumentWithFilter(
            string saveAsDirectory,
            string initialFileName,
            string initialFilter);

        /// <summary>
        /// Returns DialogResult and filename
        /// </summary>
        /// <returns>(DialogResult, Load Layout filename)</returns>
        (DialogResult, string) EuphylliaAppWrap_PromptLoadLayoutFile(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and filename
        /// </summary>
        /// <returns>(DialogResult, Save Layout filename)</returns>
        (DialogResult, string) EuphylliaAppWrap_PromptSaveLayoutFile(string initialDirectory);

        /// <summary>
        /// Returns DialogResult, FileName and FilterIndex
        /// </summary>
        /// <param name="saveAsTextDirectory"></param>
        /// <param name="lastFilterIndex"></param>
        /// <returns>(DialogResult, (FileName, FilterIndex))</returns>
        (DialogResult, (string saveAsTextDirectory, int lastFilterIndex)) EuphylliaAppWrap_PromptSaveImageFileName(
            string saveAsTextDirectory,
            int lastFilterIndex);

        /// <summary>
        /// Returns DialogResult and presentation filename
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, presentation filename)</returns>
        (DialogResult, string) Graph_GraphSettingsSupport_PromptSavePresentationFile(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and presentation filename
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, presentation filename)</returns>
        (DialogResult, string) Graph_GraphSettingsSupport_PromptLoadPresentationFile(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and variables filename
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, variables filename)</returns>
        (DialogResult, string) Graph_GraphSettingsSupport_PromptLoadVariablesFile(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and variables filename
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, variables filename)</returns>
        (DialogResult, string) Graph_GraphSettingsSupport_PromptSaveVariablesFile(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and key filename
        /// </summary>
        /// <returns>(DialogResult, key filename)</returns>
        (DialogResult, string) OptionsDialog_KeyPanel_PromptLoadKeyFile();

        /// <summary>
        /// Returns DialogResult and Load Report Template filename
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Load Report Template filename)</returns>
        (DialogResult, string) Reports_Classes_Helpers_ReportMenuHelper_PromptLoadReportTemplateFile(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and Load Analysis Template filename
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Load Analysis Template filename)</returns>
        (DialogResult, string) Reports_Classes_Helpers_ReportMenuHelper_PromptLoadAnalysisTemplateFile(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and Export Images FilterIndex
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, Export Images FilterIndex)</returns>
        (DialogResult, (string initialDirectory, int filterIndex)) ResultsDoc_PromptExportImages(string initialDirectory, int filterIndex);

        /// <summary>
        /// Returns DialogResult and template load file name
        /// </summary>
        /// <returns>(DialogResult, template load file name)</returns>
        (DialogResult, string) ResultsDocTemplateLoadHelperBase_PromptLoadFile(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and template save file name
        /// </summary>
        /// <returns>(DialogResult, template save file name)</returns>
        (DialogResult, string) ResultsDocTemplateSaveHelperBase_PromptSaveFile(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and user variable to import
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, user variable file )</returns>
        (DialogResult, string) ToolWindows_UserVariablePanel_PromptImportUserVariables(string initialDirectory);

        /// <summary>
        /// Returns DialogResult and user variable filename
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <returns>(DialogResult, user variable filename)</returns>
        (DialogResult, string) ToolWindows_UserVariablePanel_PromptExportUserVariables(string initialDirectory);

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <param name="variable"></param>
        /// <param name="variablePreferences"></param>
        /// <returns>(DialogResult)</returns>
        DialogResult ToolWindows_UserVariablePanel_PromptDisplayVariableAndRedraw(
            UserDefinedVariable variable,
            IVariablePreferences variablePreferences,
            ResultsMatrix resultsMatrix);

        /// <summary>
        /// Returns DialogResult and bFullScreen
        /// </summary>
        /// <param name="videoFile"></param>
        /// <param name="playback"></param>
        /// <param name="bFullScreen"></param>
        /// <returns>(DialogResult, bFullScreen)</returns>
        (DialogResult, bool) UI_ShowVideoForm_PromptShowVideo(string videoFile, VideoPlaybackMode playback, bool bFullScreen);

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <param name="imageFile"></param>
        /// <returns>(DialogResult)</returns>
        DialogResult UI_ShowImageForm_PromptShowImage(string imageFile);

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <param name="formTitle"></param>
        /// <returns>(DialogResult)</returns>
        DialogResult UI_CalibrationContainer_PromptShowCalibrationForm(string formTitle);

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="exType"></param>
        /// <param name="traceBack"></param>
        /// <returns>(DialogResult)</returns>
        DialogResult UI_AutoPilotErrorForm_PromptDisplayNotification(
            string fileName, string exType, string[] traceBack);

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <param name="note"></param>
        /// <returns>(DialogResult)</returns>
        DialogResult UI_AutoPilotErrorForm_PromptDisplayNotification(INotification note);

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <param name="model"></param>
        /// <returns>(DialogResult)</returns>
        DialogResult UI_AnalysisFormHolder_PromptQueryAnalysisForm(IScriptModelInterface model);

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <returns>(DialogResult)</returns>
        DialogResult PyThunkHelpers_GraphHelper_PromptHandleGraphVariablesForm();

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <param name="titleStr"></param>
        /// <param name="prompt"></param>
        /// <returns>(DialogResult)</returns>
        DialogResult PyThunkHelpers_FormHandlerHelper_PromptShowImageTextMessageBox(string titleStr, string prompt);

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <returns>(DialogResult)</returns>
        DialogResult OptionsDialog_KeyPanel_PromptOnEnterKey();

        /// <summary>
        /// Returns DialogResult and cancel
        /// </summary>
        /// <param name="message"></param>
        /// <returns>(DialogResult, cancel)</returns>
        (DialogResult, bool) DocumentManager_Documents_PromptBeforeSave(string message);

        /// <summary>
        /// Returns DialogResult and Combined DialogResult
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>(DialogResult, Combined DialogResult)</returns>
        (DialogResult, DialogResult) DocumentManager_Documents_PromptCheckSavedForm(string fileName);

        /// <summary>
        /// Returns DialogResult
        /// </summary>
        /// <param name="panelToDisplay"></param>
        /// <returns>(DialogResult)</returns>
        DialogResult EuphylliaAppWrap_PromptShowOptionsDialog(string panelToDisplay);

        /// <summary>
        /// Returns DialogResult, Selected Documents, and Window Selection Action
        /// </summary>
        /// <param name="documents"></param>
        /// <returns>(DialogResult, (Selected Selected Documents, Window Selection Action))</returns>
        (DialogResult, (List<CalroVex.Utils.IAppDoc> documents, WindowSelectionAction action)) UI_WindowSelection_PromptWindowWindows(
            List<CalroVex.Utils.IAppDoc> documents);
        #endregion

        /// <summary>
        /// Returns DialogResult and GetPrintDialogResult
        /// </summary>
        /// <param name="printDocument"></param>
        /// <returns>(DialogResult, GetPrintDialogResult)</returns>
        DialogResult DocTabs_SpreadTabPrintSupport_GetDialogResult(UltraGridPrintDocument printDocument);
    }
}
