using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows.Forms;

namespace CalroVex.Common.ApplicationSupport
{
	/// <summary>
	/// Lets a caller supply the answers that modal results-document prompts would otherwise ask the
	/// user for.
	/// </summary>
	public interface ICommon_ApplicationSupport_ModalDialogDefaultResultProvider
	{
		/// <summary>
		/// Prompt the user using the confirm setting for prompt on close
		/// </summary>
		/// <param name="buttons"></param>
		/// <returns></returns>
		DialogResult CommonComponents_ApplicationSupport_Results_ResultsDocBase_PromptUserUsingPromptSetting(
			MessageBoxButtons buttons);

		/// <summary>
		/// Get the note text for the current results doc.
		/// </summary>
		/// <returns>tuple containing the result and the note text.</returns>
		(DialogResult Result, string NoteText) CommonComponents_ApplicationSupport_Results_ResultsDocBase_GetNoteText();
	}
}
