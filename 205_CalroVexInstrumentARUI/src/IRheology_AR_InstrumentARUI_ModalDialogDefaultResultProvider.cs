/*
 * Declares one parameterless member per prompt of the AR instrument UI, and each returns the
 * DialogResult to use instead of showing that prompt. The two file-name prompts also return the
 * chosen path with the result. Each member name joins the owning namespace path, class and prompt
 * name, so every prompt site has its own member and its own default.
 */
using System.Windows.Forms;

namespace CalroVex.Rheology.AR.InstrumentARUI
{
    /// <summary>
    /// Default results for the modal dialogs of the AR instrument user interface. A host that must
    /// not block on a dialog (an automation or REST session) registers an implementation with the
    /// ModalDialogDefaultResultProviderLocatorSingleton; each member gives the result the dialog
    /// would have returned.
    /// </summary>
    public interface IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider
    {
        DialogResult InstrumentARUI_ArInstrumentUiWrapper_AxialMappingPromptCheckAlignment();
        DialogResult InstrumentARUI_ArInstrumentUiWrapper_AxialMappingPromptToVerifyCheckAlignment();
        DialogResult InstrumentARUI_ArInstrumentUiWrapper_PromptAxialMappingPromptRecalibrate();
        DialogResult InstrumentARUI_ArInstrumentUiWrapper_PromptCanCloseToolWindow();
        /// <summary>
        /// GapPanel and ZeroGapControl each have their own raise-head member, so the two controls
        /// can be given different defaults.
        /// </summary>
        DialogResult InstrumentARUI_ControlPanels_GapPanel_ZeroGapPromptRaiseHead();
        DialogResult InstrumentARUI_Forms_FirmwareUpdateForm_FirmwareDowngradeCheckConfirmation();
        /// <summary>
        /// The rotational mapping gap warning appears three times, once for each of three section
        /// classes, and each one is answered separately.
        /// </summary>
        DialogResult InstrumentARUI_NonGeometryCalibrations_AxialMappingSection_PromptRotationalMappingGapWarning();
        DialogResult InstrumentARUI_NonGeometryCalibrations_EhpZeroHeatFlowCalibrationSection_PromptCalibrationKitAvailable();
        DialogResult InstrumentARUI_NonGeometryCalibrations_GeometryRotationalMappingSection_PromptRotationalMappingGapWarning();
        /// <summary>
        /// Deleting one magneto calibration and deleting all of them are separate prompts with
        /// separate defaults.
        /// </summary>
        DialogResult InstrumentARUI_NonGeometryCalibrations_MagnetoCalibrationSection_PromptAreYouSureDeleteAllCalibration();
        DialogResult InstrumentARUI_NonGeometryCalibrations_MagnetoCalibrationSection_PromptAreYouSureDeleteCalibration();
        DialogResult InstrumentARUI_NonGeometryCalibrations_ProgramSmartSwapSection_PromptSmartSwapProgrammerRewriteSerail();
        DialogResult InstrumentARUI_NonGeometryCalibrations_RotationalMappingSection_PromptRotationalMappingGapWarning();
        (DialogResult, string) InstrumentARUI_Options_ARSettingsHelper_PromptOpenFileName();
        (DialogResult, string) InstrumentARUI_Options_ARSettingsHelper_PromptSaveFileName();
        DialogResult InstrumentARUI_Panels_ZeroGapControl_ZeroGapPromptRaiseHead();
        DialogResult CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_HandleCmd_SwitchMode();
        DialogResult CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_ShowPromptMapForm_PromptRotationalMappingForm();
        DialogResult CommonComponents_InstrumentAR_Accessories_MagnetoRheology_MagnetoRheologyAccessory_WarnUnknownMagnetoCalibration();
    }
}
