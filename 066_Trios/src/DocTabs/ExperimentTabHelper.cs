/*
 * Opens the modal token dialog for an edit control, taking the token helper from the instrument
 * when the instrument supplies one. Before the dialog opens, a WPF TextBox whose whole text is
 * selected has its selection collapsed. This keeps a token insert from replacing all of the text.
 */
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace Trios.DocTabs
{
  internal static class ExperimentTabHelper
  {
    public static void ShowTokenDialog(object editControl, IInstrument instrument, IWin32Window parent)
    {
      FileTokenHelper thisHelper = null;
      // An instrument that does not implement IFileTokens gives a null helper, which is still
      // passed on to the dialog.
      IFileTokens fileTokens = instrument as IFileTokens;
      if (fileTokens != null)
      {
        thisHelper = fileTokens.TokenHelper;
      }

      ShowTokenDialog(editControl, thisHelper, parent);
    }

    public static void ShowTokenDialog(object editControl, FileTokenHelper tokenHelper, IWin32Window parent)
    {
      // This must run before the dialog takes the control, so the insert position is already set.
      FixInsertionPoint(editControl);

      using (var dialog = DialogWrapper.CreateFromForm(new TokenDialog(editControl, tokenHelper)))
      {
        // The lambda is passed to ShowDialog with a default result from the registered
        // modal-dialog result provider.
        dialog.ShowDialog(parent, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_DocTabs_ExperimentTabHelper_PromptShowTokenDialog());
      }
    }

    // Post 5.2 #150258 Trios - Token menu on text box with text highlighted - second insert does not insert after highlighted text
    private static void FixInsertionPoint(object editControl)
    {
      // Only WPF TextBoxes are adjusted; any other control is left as it is.
      System.Windows.Controls.TextBox textEdit = editControl as System.Windows.Controls.TextBox;
      if (textEdit != null)
      {
        int selectionLength = textEdit.SelectionLength;
        if (selectionLength > 0)
        {
          // select all. 
          if (selectionLength == textEdit.Text.Length)
          {
            textEdit.SelectionStart = textEdit.Text.Length;
            textEdit.SelectionLength = 0;
          }
        }
      }
    }
  }
}
