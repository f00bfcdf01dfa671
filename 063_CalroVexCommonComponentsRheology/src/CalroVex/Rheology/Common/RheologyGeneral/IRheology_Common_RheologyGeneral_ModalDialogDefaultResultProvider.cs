/*
 * Declares a provider whose members each return a Windows Forms DialogResult for a named rheology
 * prompt. The WF alias keeps these long member signatures readable. Two members return a tuple:
 * one pairs the result with transformation data, and the other pairs it with a geometry document
 * chosen using a geometry factory, an instrument serial number and a wizard control.
 */
using WF = System.Windows.Forms;

namespace CalroVex.Rheology.Common.RheologyGeneral
{
	/// <summary>
	/// Interface for services that provide modal dialog default results.
	/// </summary>
	public interface IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider
	{
		/// <summary>
		/// These members take no arguments, so any result they give cannot depend on values passed
		/// in by the caller.
		/// </summary>
		WF.DialogResult CommonComponents_RheologyGeneral_FTRheology_FTToOscillationTransformation_PromptFTRheologyWarnings();
		WF.DialogResult CommonComponents_RheologyGeneral_GapChecker_PromptGapUnreferencedExperiment();
		WF.DialogResult CommonComponents_RheologyGeneral_GeometrySupport_GeometryManager_PromptDeleteGeometry();
		(WF.DialogResult, RheologyGeneral.FTRheology.FTToTransientTransformationData) CommonComponents_RheologyGeneral_FTRheology_FTToTransientTransformation_CreateNoShowDialogDataForTransform();
		WF.DialogResult RheologyGeneral_GapChecker_PromptSetToGeometryGap();
		WF.DialogResult RheologyGeneral_GapChecker_PromptExperimentCannotMoveHeadUp();

		(WF.DialogResult Result, CommonComponents.ResultsHandler.InstrumentGeneral.IGeometryDoc Doc)
		CommonComponents_RheologyGeneral_GeometrySupport_GetDefaultGeomtryDocToUse(
			CommonComponents.ResultsHandler.InstrumentGeneral.IGeometryFactory geometryFactory, long serialNumber,
			CommonComponents.Wizard.WizardControl wizardControl);
	}
}
