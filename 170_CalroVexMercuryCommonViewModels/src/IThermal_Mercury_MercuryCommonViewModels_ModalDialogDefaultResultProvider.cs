using System.Windows.Forms;
using CalroVex.MercuryCommonViewModels.Annotations;

namespace CalroVex.MercuryCommonViewModels
{
    /// <summary>
    /// A ModalDialogSentinel default results provider for ThermalMercury layer project "MercuryCommonViewModels"
    /// </summary>
    public interface IThermal_Mercury_MercuryCommonViewModels_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels.BaseCalibrationDataTabViewModel
        /// PromptOpenFileDialogOnApplyFromFile
        /// </summary>
        (bool? DialogResult, string FileName) MercuryCommonViewModels_ViewModel_CalibrationViewModels_BaseCalibrationDataTabViewModel_PromptOpenFileDialogOnApplyFromFile();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels.BaseCalibrationDataTabViewModel
        /// PromptSaveFileDialogOnSaveAppliedCalibrationsToFile
        /// </summary>
        (bool? DialogResult, string FileName) MercuryCommonViewModels_ViewModel_CalibrationViewModels_BaseCalibrationDataTabViewModel_PromptSaveFileDialogOnSaveAppliedCalibrationsToFile(string initialFileName);

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.CommonServicePageViewModel
        /// PromptOpenFileDialogOnCsvFile
        /// </summary>
        (DialogResult DialogResult, string FileName) MercuryCommonViewModels_ViewModel_CommonServicePageViewModel_PromptOpenFileDialogOnCsvFile();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.CommonServicePageViewModel
        /// PromptPowerOffWarning
        /// </summary>
        DialogResult MercuryCommonViewModels_ViewModel_CommonServicePageViewModel_PromptPowerOffWarning();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.CommonServicePageViewModel
        /// PromptSaveFileDialogOnCsvFile
        /// </summary>
        (DialogResult DialogResult, string FileName) MercuryCommonViewModels_ViewModel_CommonServicePageViewModel_PromptSaveFileDialogOnCsvFile();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.DesignViewModel
        /// PromptOpenFileDialogOnReadSequence
        /// </summary>
        (bool? DialogResult, string FileName) MercuryCommonViewModels_ViewModel_DesignViewModel_PromptOpenFileDialogOnReadSequence(string initialDirectory);

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.DesignViewModel
        /// PromptSaveFileDialogOnSaveSequence
        /// </summary>
        (bool? DialogResult, string FileName) MercuryCommonViewModels_ViewModel_DesignViewModel_PromptSaveFileDialogOnSaveSequence();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.FileManagerToolbarViewModel
        /// PromptSaveFileDialogOnSaveSequenceCommand
        /// </summary>
        (bool? DialogResult, string FileName) MercuryCommonViewModels_ViewModel_FileManagerToolbarViewModel_PromptSaveFileDialogOnSaveSequenceCommand();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.FormViewModel
        /// GetDefaultDirectory
        /// </summary>
        (DialogResult DialogResult, string Path) MercuryCommonViewModels_ViewModel_FormViewModel_GetDefaultDirectory(string initialDirectory);

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.FormViewModel
        /// PromptOpenFileDialogOnLoadProcedureCommand
        /// </summary>
        (bool? DialogResult, string FileName) MercuryCommonViewModels_ViewModel_FormViewModel_PromptOpenFileDialogOnLoadProcedureCommand();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.FormViewModel
        /// PromptSaveFileDialogOnSaveProcedureCommand
        /// </summary>
        (bool? DialogResult, string FileName) MercuryCommonViewModels_ViewModel_FormViewModel_PromptSaveFileDialogOnSaveProcedureCommand();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.QueuedViewModel
        /// PromptOpenFileDialogOnReadSequence
        /// </summary>
        (bool? DialogResult, string FileName) MercuryCommonViewModels_ViewModel_QueuedViewModel_PromptOpenFileDialogOnReadSequence(string initialDirectory);

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.QueuedViewModel
        /// PromptOpenFileDialogOnSaveSequence
        /// </summary>
        (bool? DialogResult, string FileName) MercuryCommonViewModels_ViewModel_QueuedViewModel_PromptOpenFileDialogOnSaveSequence();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.Scheduling.SchedulingTabViewModel
        /// PromptAreYouSureDeleteSchedSequence
        /// </summary>
        DialogResult MercuryCommonViewModels_ViewModel_Scheduling_SchedulingTabViewModel_PromptAreYouSureDeleteSchedSequence();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.Scheduling.SchedulingTabViewModel
        /// PromptSomeVersionsOnInstrumentAreNewerThanFilesOnDisk
        /// </summary>
        DialogResult MercuryCommonViewModels_ViewModel_Scheduling_SchedulingTabViewModel_PromptSomeVersionsOnInstrumentAreNewerThanFilesOnDisk();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.TrayConfigViewModel
        /// PromptOpenFileDialogOnLoadFromDisk
        /// </summary>
        (bool? DialogResult, string FileName) MercuryCommonViewModels_ViewModel_TrayConfigViewModel_PromptOpenFileDialogOnLoadFromDisk();

        /// <summary>
        /// Represents:
        /// CalroVex.MercuryCommonViewModels.ViewModel.TrayConfigViewModel
        /// PromptSaveFileDialogOnSaveToDisk
        /// </summary>
        (DialogResult DialogResult, string FileName) MercuryCommonViewModels_ViewModel_TrayConfigViewModel_PromptSaveFileDialogOnSaveToDisk();
    }
}
