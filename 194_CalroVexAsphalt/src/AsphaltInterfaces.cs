using System.Windows.Forms;

namespace CalroVex.Asphalt
{
	/// <summary>
	/// Supplies the results of the modal dialogs without showing them
	/// </summary>
	public interface IRheology_AR_FastTrack_ModalDialogDefaultResultProvider
	{
		/// <summary>
		/// The answer to the confirmation that the temperature is outside the UPP range
		/// </summary>
		DialogResult Asphalt_AsphaltUtilities_GetTemperatureOutOfUPPConfirmation();

		/// <summary>
		/// The answer to the confirmation of exiting the application
		/// </summary>
		DialogResult Asphalt_MainAsphaltForm_GetPromptExitConfirmation();

		/// <summary>
		/// The result and the directory selected when browsing for the default directory
		/// </summary>
		/// <param name="initialDirectory">The directory the browse starts in</param>
		(DialogResult dialogResult, string selectedDirectory) Asphalt_Panels_ConfigurePanel_GetDefaultDirectory(string initialDirectory);

		/// <summary>
		/// The result of the password prompt
		/// </summary>
		DialogResult Asphalt_AsphaltApp_PromptGuardianPasswordForm();
	}

	/// <summary>
	/// Handles the answer to a yes/no prompt
	/// </summary>
	internal interface IYesNoHandler
	{
		/// <summary>
		/// Called when the user answers yes
		/// </summary>
		void ActionYes();

		/// <summary>
		/// Called when the user answers no
		/// </summary>
		void ActionNo();
	}
}
