/*
 * Answers the InstrumentARUI modal-dialog default-result provider. Gap, raise-head, firmware,
 * smart-swap and mode-switch prompts are resolved by the shared RestApiDialogSession using a code
 * and message. Tool-window, axial-mapping, calibration-delete and file-name prompts, and the
 * UI-level magneto calibration warning, forward unchanged to the host-registered fallback. Several
 * members share one code, so the session treats prompts raised from different UI sections as the
 * same case.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Rheology.AR.InstrumentARUI;

namespace Trios.Bqr.RestApi
{
    /// <summary>
    /// Routes <see cref="IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider"/> through the REST session policy
    /// while delegating to the host-registered provider for the remaining members.
    /// </summary>
    internal sealed class RestApiInstrumentArUiModalOverride : IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// Shared policy object whose tier methods produce the results for the routed members.
        /// </summary>
        private readonly RestApiDialogSession _session;
        /// <summary>
        /// Host provider whose results are returned unchanged for the forwarded members.
        /// </summary>
        private readonly IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider _fallback;

        /// <summary>
        /// A null session or fallback throws ArgumentNullException, so members can use both fields
        /// without checks.
        /// </summary>
        public RestApiInstrumentArUiModalOverride(
            RestApiDialogSession session,
            IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider fallback)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _fallback = fallback ?? throw new ArgumentNullException(nameof(fallback));
        }

        /// <summary>
        /// This member and the two other rotational-mapping gap warnings send the same code and
        /// message, so the session cannot tell which section raised the prompt.
        /// </summary>
        public DialogResult InstrumentARUI_NonGeometryCalibrations_AxialMappingSection_PromptRotationalMappingGapWarning()
            => _session.Tier2YesNo(
                "ROTATIONAL_MAPPING_GAP_WARNING",
                "Rotational mapping reports a gap-related warning before starting.");

        public DialogResult InstrumentARUI_NonGeometryCalibrations_GeometryRotationalMappingSection_PromptRotationalMappingGapWarning()
            => _session.Tier2YesNo(
                "ROTATIONAL_MAPPING_GAP_WARNING",
                "Rotational mapping reports a gap-related warning before starting.");

        /// <summary>
        /// Tool-window close and the axial-mapping recalibrate and alignment prompts stay with the
        /// host provider.
        /// </summary>
        public DialogResult InstrumentARUI_ArInstrumentUiWrapper_PromptCanCloseToolWindow()
            => _fallback.InstrumentARUI_ArInstrumentUiWrapper_PromptCanCloseToolWindow();

        public DialogResult InstrumentARUI_ArInstrumentUiWrapper_PromptAxialMappingPromptRecalibrate()
            => _fallback.InstrumentARUI_ArInstrumentUiWrapper_PromptAxialMappingPromptRecalibrate();

        public DialogResult InstrumentARUI_ArInstrumentUiWrapper_AxialMappingPromptCheckAlignment()
            => _fallback.InstrumentARUI_ArInstrumentUiWrapper_AxialMappingPromptCheckAlignment();

        public DialogResult InstrumentARUI_ArInstrumentUiWrapper_AxialMappingPromptToVerifyCheckAlignment()
            => _fallback.InstrumentARUI_ArInstrumentUiWrapper_AxialMappingPromptToVerifyCheckAlignment();

        /// <summary>
        /// Shares ZERO_GAP_RAISE_HEAD with the ZeroGapControl panel prompt further down, so both
        /// raise-head prompts get the same session decision.
        /// </summary>
        public DialogResult InstrumentARUI_ControlPanels_GapPanel_ZeroGapPromptRaiseHead()
            => _session.Tier2YesNo(
                "ZERO_GAP_RAISE_HEAD",
                "Raising the head is recommended before continuing with zero-gap operations.");

        /// <summary>
        /// Firmware downgrade goes through Tier3No rather than a yes/no tier.
        /// </summary>
        public DialogResult InstrumentARUI_Forms_FirmwareUpdateForm_FirmwareDowngradeCheckConfirmation()
            => _session.Tier3No(
                "FIRMWARE_DOWNGRADE_BLOCKED",
                "Firmware downgrade confirmation is required and cannot be forced from the REST API.");

        public DialogResult InstrumentARUI_NonGeometryCalibrations_RotationalMappingSection_PromptRotationalMappingGapWarning()
            => _session.Tier2YesNo(
                "ROTATIONAL_MAPPING_GAP_WARNING",
                "Rotational mapping reports a gap-related warning before starting.");

        /// <summary>
        /// Calibration-kit and magneto calibration delete prompts forward to the host provider.
        /// </summary>
        public DialogResult InstrumentARUI_NonGeometryCalibrations_EhpZeroHeatFlowCalibrationSection_PromptCalibrationKitAvailable()
            => _fallback.InstrumentARUI_NonGeometryCalibrations_EhpZeroHeatFlowCalibrationSection_PromptCalibrationKitAvailable();

        public DialogResult InstrumentARUI_NonGeometryCalibrations_MagnetoCalibrationSection_PromptAreYouSureDeleteCalibration()
            => _fallback.InstrumentARUI_NonGeometryCalibrations_MagnetoCalibrationSection_PromptAreYouSureDeleteCalibration();

        public DialogResult InstrumentARUI_NonGeometryCalibrations_MagnetoCalibrationSection_PromptAreYouSureDeleteAllCalibration()
            => _fallback.InstrumentARUI_NonGeometryCalibrations_MagnetoCalibrationSection_PromptAreYouSureDeleteAllCalibration();

        public DialogResult InstrumentARUI_NonGeometryCalibrations_ProgramSmartSwapSection_PromptSmartSwapProgrammerRewriteSerail()
            => _session.Tier2YesNo(
                "SMART_SWAP_PROGRAMMER_REWRITE",
                "Smart swap programmer rewrite confirmation is required.");

        public DialogResult InstrumentARUI_Panels_ZeroGapControl_ZeroGapPromptRaiseHead()
            => _session.Tier2YesNo(
                "ZERO_GAP_RAISE_HEAD",
                "Raising the head is recommended before continuing with zero-gap operations.");

        /// <summary>
        /// Save and open file-name prompts return the host's (result, path) tuple unchanged.
        /// </summary>
        public (DialogResult, string) InstrumentARUI_Options_ARSettingsHelper_PromptSaveFileName()
            => _fallback.InstrumentARUI_Options_ARSettingsHelper_PromptSaveFileName();

        public (DialogResult, string) InstrumentARUI_Options_ARSettingsHelper_PromptOpenFileName()
            => _fallback.InstrumentARUI_Options_ARSettingsHelper_PromptOpenFileName();

        /// <summary>
        /// The session is still called with the code and message, but its return value is
        /// discarded. The caller always receives DialogResult.No, whatever the session answers.
        /// </summary>
        public DialogResult CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_HandleCmd_SwitchMode()
        {
            _session.Tier3No(
                "RHEOLOGY_MODE_SWITCH_BLOCKED",
                "Switching rheology modes requires interactive confirmation and cannot be completed from the REST API.");
            return DialogResult.No;
        }

        public DialogResult CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_ShowPromptMapForm_PromptRotationalMappingForm()
            => _fallback.CalroVex_Rheology_AR_InstrumentARUI_ArInstrumentUiWrapper_ShowPromptMapForm_PromptRotationalMappingForm();

        /// <summary>
        /// This member forwards to the fallback, whereas the InstrumentAR override resolves the
        /// member of the same name through the session.
        /// </summary>
        public DialogResult CommonComponents_InstrumentAR_Accessories_MagnetoRheology_MagnetoRheologyAccessory_WarnUnknownMagnetoCalibration()
            => _fallback.CommonComponents_InstrumentAR_Accessories_MagnetoRheology_MagnetoRheologyAccessory_WarnUnknownMagnetoCalibration();
    }
}
