/*
 * Gathers, in one interface, the outcome of each modal prompt or file dialog raised by the thermal
 * components. Plain prompts return only a DialogResult. Dialogs that collect input return a tuple
 * of the DialogResult and the chosen directory, file names, schedule item or results list. Method
 * names join the raising area, class and action.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalGeneral.Analysis;
using CalroVex.ThermalGeneral.Scheduling;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral
{
  /// <summary>
  /// Names follow area_class_action; the ElsaFen-prefixed members come after the ThermalGeneral
  /// ones and mostly return tuples.
  /// </summary>
  public interface IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider
  {
    /// <summary>
    /// Answer to the prompt shown before deleting calibration records.
    /// </summary>
    DialogResult ThermalGeneral_Calibrations_CalFilterSelectionForm_PromptDeleteCalibrationRecords();
    /// <summary>
    /// The three GetDefaultDirectory members after this one take the initial directory and return
    /// the picked directory with the result.
    /// </summary>
    DialogResult ThermalGeneral_Scheduling_ScheduleForm_PromptSwitchToScheduleView();

    (DialogResult result, string directoryName) ThermalGeneral_ExperimentHistory_TAHistoryView_GetDefaultDirectory(string initialDirectory);
    (DialogResult result, string directoryName) ThermalGeneral_InstBackupPanel_GetDefaultDirectory(string initialDirectory);
    (DialogResult result, string directoryName) ThermalGeneral_ThermalControls_AutoSampler_GetDefaultDirectory(string initialDirectory);

    /// <summary>
    /// Two scheduling confirmations: one for a sequence already scheduled, and one for an incorrect
    /// date range.
    /// </summary>
    DialogResult ThermalGeneral_Scheduling_ScheduleForm_GetSameScheduledSequenceConfirmation();
    DialogResult ThermalGeneral_Scheduling_ScheduleForm_GetInCorrectDateRangeConfirmation();

    /// <summary>
    /// Backup restore prompts: a failed database restore, and a warning that tables will be
    /// dropped.
    /// </summary>
    DialogResult ThermalGeneral_BackupSettings_PromptFailedToRestoreInstrumentDatabase();
    DialogResult ThermalGeneral_BackupSettings_PromptRestoreTableDropWarning();



    /// <summary>
    /// Experiment history prompts for a database saved against a mismatched instrument, failed file
    /// access and a missing data file, plus the TAHistoryView file and send actions.
    /// </summary>
    DialogResult ThermalGeneral_ExperimentHistory_CalibrationAccessor_PromptSaveDBMissMatchedInstrument();
    DialogResult ThermalGeneral_ExperimentHistory_ProcedureHistoryAccessor_PromptFileAccessFailed();
    DialogResult ThermalGeneral_ExperimentHistory_ProcedureHistoryAccessor_PromptInstDataFileNotExist();
    DialogResult ThermalGeneral_ExperimentHistory_TAHistoryView_PromptDoYouWantToOverWriteFile();
    DialogResult ThermalGeneral_ExperimentHistory_TAHistoryView_PromptSendProcedureToRunningQueuee();
    DialogResult ThermalGeneral_ExperimentHistory_TAHistoryView_PromptSendProcedureToDesignView();
    DialogResult ThermalGeneral_ExperimentHistory_TAHistoryView_PromptDialogBoxErrorOpeningFiles();

    DialogResult ThermalGeneral_FileNamingHelper_PromptFileAccessFailed();
    
    /// <summary>
    /// Prompts raised by iiAccessor.
    /// </summary>
    DialogResult ThermalGeneral_iiAccessor_InstrumentRunningWarning();
    DialogResult ThermalGeneral_iiAccessor_PromptSomeOfSourceDataFileNotFound();
    DialogResult ThermalGeneral_iiAccessor_PromptUndeterminedXmlInstrumentType();

    /// <summary>
    /// Backup panel prompts: making sure the instrument is idle, and a warning before replacing the
    /// current database.
    /// </summary>
    DialogResult ThermalGeneral_InstBackupPanel_PromptMakeSureInstrumentIdle();
    DialogResult ThermalGeneral_InstBackupPanel_PromptWarningReplaceCurrentDatabase();

    /// <summary>
    /// Confirmations before overwriting or deleting an instrument procedure.
    /// </summary>
    DialogResult ThermalGeneral_InstrumentProcedureFiles_ConfirmOverwriteOfInstrumentProcedure();
    DialogResult ThermalGeneral_InstrumentProcedureFiles_ConfirmDeleteProcedure();

    /// <summary>
    /// The same bad-segment-data prompt, with one member for the method list view and one for the
    /// method form.
    /// </summary>
    DialogResult ThermalGeneral_TAMethodEditor_TAMethodEditListView_BadSegmentData();
    DialogResult ThermalGeneral_TAMethodEditor_TAMethodForm_BadSegmentData();

    /// <summary>
    /// Thermal control prompts for the embedded upgrade, the GDM service calibration file load and
    /// the LNP button press.
    /// </summary>
    DialogResult ThermalGeneral_ThermalControls_EmbeddedUpgrade_PromptEmbeddedUpdateDialog();
    DialogResult ThermalGeneral_ThermalControls_GDM_PromptServiceGDMLoadCalFile();
    DialogResult ThermalGeneral_ThermalControls_LNP_PromptLNPButtonPress();

    (DialogResult result, System.Collections.Generic.List<IResultsFile> resultFileList) ElsaFen_ThermalGeneral_Analysis_CalFilesetChecker_PromptGetResultsFileList(CalFilesetChecker.CalCheckType chkType, System.Collections.Generic.List<IResultsFile> resultFileList);
    (DialogResult result, string ) ElsaFen_ThermalGeneral_TAHistoryView_PromptGetDestFilePathToSave(string initialDirectory);
    (DialogResult result, string) ElsaFen_ThermalGeneral_iiAccessor_PromptSetSerialNumber();
    /// <summary>
    /// Returns only the result of the restore authentication prompt.
    /// </summary>
    DialogResult ElsaFen_ThermalGeneral_InstBackupPanel_PromptRestoreAuthentication();
    (DialogResult result, string[] folderNames) ElsaFen_ThermalGeneral_OptionInformation_PromptFileNamesToSendToInstrument();
    /// <summary>
    /// Receives the PrintDocument for the print prompt, like the GDM print member further down.
    /// </summary>
    DialogResult ElsaFen_ThermalGeneral_OptionInformation_PromptToPrint(PrintDocument printDocument);
    (DialogResult result, string fileName) ElsaFen_ThermalGeneral_ResetOptionForm_PromptFileNameOnOpenFile();

    (DialogResult result, ScheduleItem scheduleItem) ElsaFen_ThermalGeneral_Scheduling_ScheduleForm_PromptScheduleSequenceitem();
    (DialogResult result, ScheduleItem scheduleItem) ElsaFen_ThermalGeneral_Scheduling_ScheduleForm_PromptScheduleSequenceitemForSavedWeightCal();
    (DialogResult result, ScheduleItem scheduleItem) ElsaFen_ThermalGeneral_Scheduling_ThermalScheduleTab_PromptScheduleSequenceitem(IAppDoc doc);

    (DialogResult result, string fileName) ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToSaveProcedureToFile(string initialDirectory);
    (DialogResult result, string fileName) ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToSaveMethodToFile(string initialDirectory);
    (DialogResult result, string fileName) ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToLoadProcedureFromFile(string initialDirectory);
    (DialogResult result, string fileName) ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodForm_PromptFileNameToLoadMethodFromFile(string initialDirectory);
    (DialogResult result, string[] folderNames) ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodHelper_PromptFileNameOnTemplateButtonClick(string initialDirectory);
    (DialogResult result, string fileName) ElsaFen_ThermalGeneral_TAMethodEditor_TAMethodHelper_PromptFileNameToSelectSequenceFile(string initialDirectory);

    (DialogResult result, string fileName) ElsaFen_ThermalGeneral_TAProcedureListForm_PromptFileNameOnLoadASequenceFromFile(string initialDirectory);
    (DialogResult result, string fileName) ElsaFen_ThermalGeneral_TAProcedureListForm_PromptFileNameOnSaveASequenceToFile(string initialDirectory);

    (DialogResult result, (string[] fileParentNames, string[] fileNames)) ElsaFen_ThermalGeneral_TASequenceViewForm_PromptOpenFileDialogOnAddDesignSequenceFromFile(string initialDirectory);

    (DialogResult result, string) ElsaFen_ThermalGeneral_ThermalControls_AutoSampler_PromptOpenFileDialog();
    /// <summary>
    /// Receives the instrument startup info for the wait-for-restart prompt after an embedded
    /// upgrade.
    /// </summary>
    DialogResult ElsaFen_ThermalGeneral_ThermalControls_EmbeddedUpgrade_PromptWaitForInstrumentRestart(CalroVex.XmlRpc.BaseInterface.InstStartupInfo startup);
    
    /// <summary>
    /// Print prompt for GDM; the next member returns both a directory and a file name for loading
    /// values.
    /// </summary>
    DialogResult ElsaFen_ThermalGeneral_ThermalControls_GDM_PromptToPrint(PrintDocument printDocument);
    (DialogResult result, (string directoryName, string fileName)) ElsaFen_ThermalGeneral_ThermalControls_GDM_PromptOpenFileDialogOnLoadValuesFromFile();
  
  }
}
