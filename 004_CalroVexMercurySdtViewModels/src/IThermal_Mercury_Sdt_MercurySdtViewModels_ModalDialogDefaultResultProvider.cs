using System.Windows.Forms;

namespace CalroVex.MercurySdtViewModels
{
	/// <summary>
	/// Default results for Thermal_Mercury_Sdt_MercurySdtViewModels ModalDialog calls.
	/// ATTN:  This interface and implementation need to be in the assembly being unit tested.
	/// </summary>
	public interface IThermal_Mercury_Sdt_MercurySdtViewModels_ModalDialogDefaultResultProvider
    {
		(DialogResult Result, string FileName) MercurySdtViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory);
		/// <summary>
		/// Returns the default answer used when the service page asks to restore factory defaults
		/// for the autosampler.
		/// </summary>
		DialogResult MercurySdtViewModels_ViewModels_ServicePageViewModel_PromptFactoryDefaultToAutoSampler();
		(DialogResult Result, string FileName) MercurySdtViewModels_ViewModels_ServicePageViewModel_PromptOpenFileDialogOnLoadAutoSamplerCSV();
		(DialogResult Result, string FileName) MercurySdtViewModels_ViewModels_ServicePageViewModel_PromptSaveFileDialogOnSaveAutoSamplerCSV();
	}
}
