/*
 * Answers the InstrumentAR modal-dialog default-result provider by splitting its members between
 * two collaborators. Warnings and confirmations are sent to the shared RestApiDialogSession, each
 * with a fixed upper-case code and a readable message, and whatever the session returns becomes
 * the dialog result. The other members forward to the host-registered fallback, with their
 * arguments and return values unchanged. These include the "do not show" flags, file-name and
 * input pickers, and document-close prompts. Both collaborators are set once in the constructor,
 * and every member reads them without further checks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Rheology.AR.InstrumentAR;

namespace Trios.Bqr.RestApi
{
    /// <summary>
    /// Routes <see cref="IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider"/> through the REST session policy
    /// while delegating to the host-registered provider for the remaining members.
    /// </summary>
    internal sealed class RestApiInstrumentArModalOverride : IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// Shared policy object; each routed member passes it a code and message and returns its
        /// answer as the dialog result.
        /// </summary>
        private readonly RestApiDialogSession _session;
        /// <summary>
        /// Host-registered provider used for every member not routed through the session; its
        /// results pass straight through.
        /// </summary>
        private readonly IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider _fallback;

        /// <summary>
        /// Both arguments are required; a null for either throws ArgumentNullException, so no
        /// instance can exist with a missing collaborator.
        /// </summary>
        public RestApiInstrumentArModalOverride(
            RestApiDialogSession session,
            IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider fallback)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _fallback = fallback ?? throw new ArgumentNullException(nameof(fallback));
        }

        /// <summary>
        /// The "do not show" flag and the microscope file-name picker stay with the host provider,
        /// because they are not yes/no answers the session produces.
        /// </summary>
        public bool CommonComponents_InstrumentAR_Accessories_Microscope_DoNotShowMissingCameraWarning()
            => _fallback.CommonComponents_InstrumentAR_Accessories_Microscope_DoNotShowMissingCameraWarning();

        public (DialogResult, IEnumerable<string>) CommonComponents_InstrumentAR_Accessories_Microscope_GetFileNames()
            => _fallback.CommonComponents_InstrumentAR_Accessories_Microscope_GetFileNames();

        public bool CommonComponents_InstrumentAR_CanRunChecker_DoNotShowTemperatureTooHighWarning()
            => _fallback.CommonComponents_InstrumentAR_CanRunChecker_DoNotShowTemperatureTooHighWarning();

        /// <summary>
        /// The dialog result here comes from the session, while the matching "do not show" flag for
        /// the same warning still comes from the fallback; the two are resolved independently.
        /// </summary>
        public DialogResult CommonComponents_InstrumentAR_CanRunChecker_GetDefaultDialogResultForTemperatureTooHighForm()
            => _session.Tier2YesNo(
                "TEMPERATURE_EXCEEDS_GEOMETRY_MAX",
                "The experiment maximum temperature is higher than the maximum allowed for the current geometry.");

        public DialogResult CommonComponents_InstrumentAR_Accessories_MagnetoRheology_MagnetoRheologyAccessory_WarnUnknownMagnetoCalibration()
            => _session.Tier2YesNo(
                "MAGNETO_UNKNOWN_CALIBRATION",
                "Unknown magneto rheology calibration data was detected.");

        public DialogResult CommonComponents_InstrumentAR_Accessories_Microscope_MicroscopeAccessory_StartCapturingVideoConfirmation()
            => _session.Tier2YesNo(
                "MICROSCOPE_START_VIDEO_CONFIRM",
                "The microscope is about to start capturing video during the run.");

        public DialogResult CommonComponents_InstrumentAR_Accessories_Microscope_MicroscopeAccessory_PromptMicroscopeTooManyFramesForRun()
            => _session.Tier2YesNo(
                "MICROSCOPE_TOO_MANY_FRAMES",
                "The microscope capture settings exceed the recommended frame count for this run.");

        /// <summary>
        /// With only an OK button there is no choice to make, so OK is returned without consulting
        /// the session. For example, buttons == OK gives DialogResult.OK, while YesNo or any other
        /// set goes to Tier2YesNo.
        /// </summary>
        public DialogResult CommonComponents_InstrumentAR_ARInstrument_TouchscreenVersionUpdateConfirmation(MessageBoxButtons buttons)
        {
            if (buttons == MessageBoxButtons.OK)
            {
                return DialogResult.OK;
            }

            // The code and message are the same for every non-OK button set, so the session cannot
            // tell, for example, YesNo from OKCancel.
            return _session.Tier2YesNo(
                "TOUCHSCREEN_VERSION_UPDATE",
                "A touchscreen firmware update confirmation is required before continuing.");
        }

        public DialogResult CommonComponents_InstrumentAR_ARInstrument_PromptCloseCalibratingGeometry()
            => _session.Tier2YesNo(
                "CLOSE_CALIBRATING_GEOMETRY_CONFIRM",
                "Closing geometry while a calibration is active requires confirmation.");

        public DialogResult CommonComponents_InstrumentAR_ARInstrument_PromptCloseRunningTest()
            => _session.Tier2YesNo(
                "CLOSE_RUNNING_TEST_CONFIRM",
                "Stopping the running test is required to continue this operation.");

        /// <summary>
        /// Uses the Tier3Cancel variant rather than a yes/no tier, so the caller receives whatever
        /// Cancel-style answer the session gives for an incompatible procedure.
        /// </summary>
        public DialogResult CommonComponents_InstrumentAR_ARProcedureFactory_PromptIncompatibleProcedureModificationMessage()
            => _session.Tier3Cancel(
                "PROCEDURE_INCOMPATIBLE_WITH_GEOMETRY",
                "The procedure is not compatible with the current geometry or instrument configuration.");

        public DialogResult CommonComponents_InstrumentAR_ARTemperatureControl_PromptTemperatureOutOfUPPContinuousOperationRangeWarning()
            => _session.Tier2YesNo(
                "TEMPERATURE_OUTSIDE_UPP_CONTINUOUS_RANGE",
                "The temperature is outside the recommended continuous operating range for UPP.");

        /// <summary>
        /// Uses Tier3No, like the geometry send error, rather than the Tier2YesNo used for most
        /// warnings here.
        /// </summary>
        public DialogResult CommonComponents_InstrumentAR_Calibrations_NetworkIdsSetupHandler_PromptRebootRequired()
            => _session.Tier3No(
                "NETWORK_IDS_REBOOT_REQUIRED",
                "Network ID changes require a controller reboot before a run can start.");

        public DialogResult CommonComponents_InstrumentAR_CanRunChecker_PromptParamCheckWarningTemplate()
            => _session.Tier2YesNo(
                "STEP_PARAMETER_WARNING",
                "One or more steps have parameters outside the recommended range for this configuration.");

        public DialogResult CommonComponents_InstrumentAR_CanRunChecker_PromptCheckGeometryAndTemperatureSystemMatch()
            => _session.Tier2YesNo(
                "GEOMETRY_TEMPERATURE_SYSTEM_MISMATCH",
                "The geometry and temperature system selection may not match the intended configuration.");

        public DialogResult CommonComponents_InstrumentAR_Geometries_Arg2SmartSwapHandler_PromptSmartSwapRead()
            => _session.Tier2YesNo(
                "SMART_SWAP_READ_CONFIRM",
                "Smart swap read operation requires confirmation before continuing.");

        public DialogResult CommonComponents_InstrumentAR_Geometries_ARGeometryManager_PromptSendGeometryError()
            => _session.Tier3No(
                "GEOMETRY_SEND_ERROR",
                "The geometry could not be sent to the instrument.");

        public DialogResult CommonComponents_InstrumentAR_Geometries_GeometryArHelper_PromptBeforeZeroGapThreadSafe()
            => _session.Tier2YesNo(
                "GAP_NOT_ZEROED",
                "The gap is not zeroed and a zero-gap confirmation is required before starting.");

        /// <summary>
        /// Document-close prompts, from here through the method-tab close, are left to the host
        /// provider.
        /// </summary>
        public DialogResult CommonComponents_InstrumentAR_InstrumentBaseDoc_PromptCanCloseDocument()
            => _fallback.CommonComponents_InstrumentAR_InstrumentBaseDoc_PromptCanCloseDocument();

        public DialogResult CommonComponents_InstrumentAR_Accessories_Microscope_ImageFileManager_MicroscopePromptSaveResultsNoImage()
            => _session.Tier2YesNo(
                "MICROSCOPE_SAVE_RESULTS_NO_IMAGE",
                "Microscope results would be saved without an image.");

        public DialogResult CommonComponents_InstrumentAR_ArInstrument_BeforeCloseDocument_PromptCanCloseBqrMethodTab()
            => _fallback.CommonComponents_InstrumentAR_ArInstrument_BeforeCloseDocument_PromptCanCloseBqrMethodTab();

        /// <summary>
        /// The directory name is handed to the fallback unchanged, and its (result, file name)
        /// tuple is returned as is.
        /// </summary>
        public (DialogResult, string) CommonComponents_InstrumentAR_StoreEventLogHandler_PromptFileName(string directoryName)
            => _fallback.CommonComponents_InstrumentAR_StoreEventLogHandler_PromptFileName(directoryName);

        public (DialogResult, string) CalroVex_InstrumentARUI_Options_BqrListManagerOptions_PromptInput()
            => _fallback.CalroVex_InstrumentARUI_Options_BqrListManagerOptions_PromptInput();

        /// <summary>
        /// The touchscreen-version-too-low prompt at initialization forwards to the host, unlike
        /// the touchscreen update confirmation above, which may go through the session.
        /// </summary>
        public DialogResult CommonComponents_InstrumentAR_ArInstrument_OnInitializationComplete_PromptTouchscreenVersionLowerThanDesired()
            => _fallback.CommonComponents_InstrumentAR_ArInstrument_OnInitializationComplete_PromptTouchscreenVersionLowerThanDesired();
    }
}
