namespace CalroVex.Asphalt
{
	using System.Windows.Forms;
	using CalroVex.Common.General;

	internal sealed class ModalDialogDefaultResultProvider : CalroVex.Common.General.ModalDialogSentinel.IModalDialogDefaultResultProviderLocator,
															 IRheology_AR_FastTrack_ModalDialogDefaultResultProvider
	{
		/// <summary>
		/// This works only because this class implements the requested interface; any other T
		/// throws InvalidCastException.
		/// </summary>
		public T Get<T>()
			=> (T)(object)this;

		/// <summary>
		/// Unattended, the guardian password prompt aborts so the app shuts down.
		/// </summary>
		public DialogResult Asphalt_AsphaltApp_PromptGuardianPasswordForm()
			=> DialogResult.Abort; // So we quit the app in grace

		/// <summary>
		/// An out-of-range temperature is refused when no one can confirm it.
		/// </summary>
		public DialogResult Asphalt_AsphaltUtilities_GetTemperatureOutOfUPPConfirmation()
			=> DialogResult.No; // So we keep things safe

		public DialogResult Asphalt_MainAsphaltForm_GetPromptExitConfirmation()
			=> DialogResult.Cancel; // Assume the user did not want to exit

		/// <summary>
		/// Cancel is returned together with the unchanged directory, so callers keep their current
		/// setting.
		/// </summary>
		public (DialogResult dialogResult, string selectedDirectory) Asphalt_Panels_ConfigurePanel_GetDefaultDirectory(string initialDirectory)
			=> (DialogResult.Cancel, initialDirectory); // Keep the initial directory
	}
}
