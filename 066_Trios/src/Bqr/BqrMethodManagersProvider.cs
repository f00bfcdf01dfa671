/*
 * Lazily creates one shared document manager and one shared UI manager for bqr methods; each is
 * built on first request and reused afterwards. The document manager gets the app preferences, the
 * UI manager (so creating it also creates the UI manager), a document factory and the instrument's
 * procedure factory. It also gets two prompts: one asks which of the available methods to open,
 * the other asks whether unsaved documents should be saved. Both Lazy fields use
 * ExecutionAndPublication, so concurrent first callers run each factory once and share its result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.Variables;
using CalroVex.Utils;

using Trios.Dialogs;
using Trios.Properties;


using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;



namespace Trios.Bqr
{
	/// <summary>Provides managers for the BqrMethodDocument and the BqrMethod.View.</summary>
	public sealed class BqrMethodManagersProvider
	{
	#region DocumentManager

		/// <summary>Provides the document manager.</summary>
		public static BqrMethodDocumentManager GetDocumentManager()
		{
			return _docManager.Value;
		}

		private static readonly Lazy<BqrMethodDocumentManager> _docManager = new Lazy<BqrMethodDocumentManager>(
			() => new BqrMethodDocumentManager(
				MainApp.App.Prefs,
				GetUIManager(),
				new BqrMethodDocumentFactory(),
				((IInstrumentProcedure)ApplicationHelper.Instrument).ProcedureFactory,
				(IEnumerable<string> availables) =>
				{
					// Shows OpenBqrMethodForm over the available names; when no dialog can be
					// shown, the registered default result provider supplies the selection
					// instead.
					using (var dlg = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm(new OpenBqrMethodForm(availables)))
					{
						var (dlgResult, method) = dlg.ShowDialog(
							owner: MainApp.App.MainForm,
							initializeDialog: d =>
							{
								// no initialization code needed
							},
							getShowDialogResult: (res, d) => d.SelectedFileNames,
							getNoShowDialogResult: () => ModalDialogDefaultResultProviderLocatorSingleton.Instance
								.Get()
								.Get<ITriosModalDialogDefaultResultProvider>()
								.Trios_Bqr_PromptOpenBqrMethodForm()
						);
						// Only OK returns (true, selected file names); Cancel or any other result
						// returns (false, null).
						switch (dlgResult)
						{
							case DialogResult.OK:
								return (true, method);
							default:
								return (false, null);
						}
					}
				},
				(firstFileName, fileCount) =>
				{
					// A single file gets a Yes/No/Cancel message box, and the second tuple item is
					// false because that box offers no apply-to-all choice.
					if (fileCount == 1)
					{
						return (
							TAMessageBox.Show(
								owner: MainApp.App.MainForm,
								title: Resources.CheckSavedTitle,
								mainInstructions: string.Format(Resources.CheckSavedMessage, firstFileName),
								buttons: MessageBoxButtons.YesNoCancel,
								icon: MessageBoxIcon.Exclamation,
								getNoShowDialogResult: () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocumentManagers_ResultsManager_PromptReportDocSave()
							),
							false);
					}

					// For several files CheckSavedForm also reports whether Yes applies to all of
					// them, taken from its ToAllAction.
					using (var dlg = new CheckSavedForm(firstFileName))
					{
						return (
							dlg.ShowDialog(owner: EuphylliaAppWrap.Instance.MainForm),
							dlg.ToAllAction == DialogResult.Yes
						);
					}
				}
			), LazyThreadSafetyMode.ExecutionAndPublication);

		/// <summary>Is the document manager initialized.</summary>
		public static bool IsDocumentManagerInitialized => _docManager.IsValueCreated;

	#endregion

	#region UIManager

		/// <summary>Provides the UI manager.</summary>
		public static BqrMethodManager GetUIManager()
		{
			return _uiManager.Value;
		}

		private static Lazy<BqrMethodManager> _uiManager = new Lazy<BqrMethodManager>(LazyThreadSafetyMode.ExecutionAndPublication);

	#endregion
	}
}
