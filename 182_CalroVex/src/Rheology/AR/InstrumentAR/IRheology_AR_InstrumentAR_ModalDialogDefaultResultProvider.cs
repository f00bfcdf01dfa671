using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using R2Data = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using R4Data = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.Rheology.AR.InstrumentAR {
	/// <summary>
	/// This interface is used to provide the "compile-time safe" way for CalroVex.IrInstrumentAR
	/// classes to inject modal result providers during their automated or unattended testing.
	/// </summary>
	public interface IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider {
		// 1. We don't show a message dialog and assume the RIGHT option was clicked:
		bool CommonComponents_InstrumentAR_Accessories_Microscope_DoNotShowMissingCameraWarning();
		// 2. We are in a unit test and get a pre-canned file name returned.
		(DialogResult dialogResult, IEnumerable<string> fileNames) CommonComponents_InstrumentAR_Accessories_Microscope_GetFileNames();
		// 3. When set, the DoNotShowTemperatureWarning returns true for this AR session and the 
		//   GetDefaultDialogResultForTemperatureTooHighForm will be skipped. Otherwise, we go through the
		//   full gauntlet of returning the appropriate message or using the default one from the DB.
		bool CommonComponents_InstrumentAR_CanRunChecker_DoNotShowTemperatureTooHighWarning();
		/// <summary>
		/// This default is used only when DoNotShowTemperatureTooHighWarning returns false.
		/// </summary>
		DialogResult CommonComponents_InstrumentAR_CanRunChecker_GetDefaultDialogResultForTemperatureTooHighForm();
		// 4. This routine is called to ask the user if they wish to (re)read the unknown magnetic calibration.
		DialogResult CommonComponents_InstrumentAR_Accessories_MagnetoRheology_MagnetoRheologyAccessory_WarnUnknownMagnetoCalibration();
		// 5. This method asks the user what to do about a scenario where they are pausing an experiment and asking for a microscope image
		// to be captured, but an earlier attempt failed. We'll ask them if they want to cancel the experiment, wait for the new frame,
		// or end the microscope image capture for this test.
		DialogResult CommonComponents_InstrumentAR_Accessories_Microscope_MicroscopeAccessory_StartCapturingVideoConfirmation();
		// 6. This method asks the user what to do about a scenario where they are stopping an experiment, but there are more microscope frames collected than
		// we were expecting, and the TRIOS DB is not large enough to hold them.
		// This allows the user to abort while changing the settings, and restart.
		DialogResult CommonComponents_InstrumentAR_Accessories_Microscope_MicroscopeAccessory_PromptMicroscopeTooManyFramesForRun();
		// 7. Prompts the user about a required or optional touchscreen upgrade
		DialogResult CommonComponents_InstrumentAR_ARInstrument_TouchscreenVersionUpdateConfirmation(MessageBoxButtons buttons);
		// 8: confirm closing instrument while calibration is running
		DialogResult CommonComponents_InstrumentAR_ARInstrument_PromptCloseCalibratingGeometry();
		// 9: confirm closing instrument while test is running
		DialogResult CommonComponents_InstrumentAR_ARInstrument_PromptCloseRunningTest();
		// 10 Asks that a procedure be updated from the old steps to a new set. The steps can't be simply
		// converted without risk, so we ask the user if they want to do so.
		DialogResult CommonComponents_InstrumentAR_ARProcedureFactory_PromptIncompatibleProcedureModificationMessage();
		// 11 prompt user about trying to run a test in a temperature condition outside the UPP continuous operation range
		DialogResult CommonComponents_InstrumentAR_ARTemperatureControl_PromptTemperatureOutOfUPPContinuousOperationRangeWarning();
		// 12. This method is used to display a message to the user, asking them if they are sure they want to update
		// their network IDs, and will likely need to reboot the software/instrument.
		DialogResult CommonComponents_InstrumentAR_Calibrations_NetworkIdsSetupHandler_PromptRebootRequired();
		// 13: This method prompts the user about continuing with outstanding alerts at the time of test start.
		DialogResult CommonComponents_InstrumentAR_CanRunChecker_PromptParamCheckWarningTemplate();
		// 14. This method confirms that a user wants to spend 90 seconds reading a SmartSwap geometry, and that they understand that they may lose data,
		// and if the UPP was moved, its best to exit and see if warnings are present and run data collection first.
		DialogResult CommonComponents_InstrumentAR_CanRunChecker_PromptCheckGeometryAndTemperatureSystemMatch();
		// 16. This method prompts the user to let them know they took longer than 5 min to read the SmartSwap reader. 
		DialogResult CommonComponents_InstrumentAR_Geometries_Arg2SmartSwapHandler_PromptSmartSwapRead();
		// 17. This method asks the user if they want to resend the geometry when a problem is detected.
		DialogResult CommonComponents_InstrumentAR_Geometries_ARGeometryManager_PromptSendGeometryError();
		// 18: This method asks the user if they are ready for the instrument to do the gap zero.
		DialogResult CommonComponents_InstrumentAR_Geometries_GeometryArHelper_PromptBeforeZeroGapThreadSafe();
		// 19. Ask the user if its ok to close this document.
		DialogResult CommonComponents_InstrumentAR_InstrumentBaseDoc_PromptCanCloseDocument();
		/// <summary>
		/// This member has no numbered comment, like the others without one nearby. It supplies the
		/// answer to the prompt about saving results when there is no image.
		/// </summary>
		DialogResult CommonComponents_InstrumentAR_Accessories_Microscope_ImageFileManager_MicroscopePromptSaveResultsNoImage();
		// 21: user close BqrListManager Tab
		DialogResult CommonComponents_InstrumentAR_ArInstrument_BeforeCloseDocument_PromptCanCloseBqrMethodTab();
		// 22: ask the user for the filename to write the event log conten
		(DialogResult dialogResult, string fileName) CommonComponents_InstrumentAR_StoreEventLogHandler_PromptFileName(string directoryName);
		(DialogResult dialogResult, string fileName) CalroVex_InstrumentARUI_Options_BqrListManagerOptions_PromptInput();
		// 34: touchscreen version has been detected to be lower than desired t instrument after it is connected.
		DialogResult CommonComponents_InstrumentAR_ArInstrument_OnInitializationComplete_PromptTouchscreenVersionLowerThanDesired();
	}
}
