using System.Windows.Forms;

namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport.Wizard
{
	/// <summary>
	/// Interrupt handler interface.
	/// </summary>
	public interface IInterruptHandler
	{
		/// <summary>
		/// Shows the wizard help message box.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <param name="message">The message.</param>
		/// <param name="buttons">The buttons.</param>
		/// <param name="icon">The icon.</param>
		/// <param name="defaultButton">The default button.</param>
		/// <returns>Message box result.</returns>
		DialogResult WizardHelpMessageBox(string title, string message, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);
	}
}
