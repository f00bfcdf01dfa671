using System.Windows.Forms;

namespace CalroVex.Common.VisualMethodBuilder
{
    /// <summary>
    /// Supplies the result a modal dialog of the script and visual method builder UI returns when
    /// dialogs are not shown. It's up to the calling software to implement and check the DialogResult.
    /// </summary>
    public interface ICommon_VisualMethodBuilder_ModalDialogDefaultResultProvider
    {
        (DialogResult, (string directory, string[] fileNames, int filterIndex)) CommonComponents_UI_ScriptDocumentManager_GetOpenFileDirectory(string directory, int filterIndex);

        (DialogResult, string) CommonComponents_UI_ScriptFileHelper_GetSaveFileDirectory(string filePath);

        (DialogResult, string) CommonComponents_UI_MenuCmdChooser_GetSelectedCommand();

        (DialogResult, string) CommonComponents_UI_SignalChooser_PromptChooseSignalName();

        (DialogResult, string) Common_VisualMethodBuilder_ApiLibrary_AutoPilotPrompt();

        (DialogResult, string) Common_VisualMethodBuilder_ApiLibrary_GetDefaultDirectory(string initialDirectory);

        (DialogResult, string) Common_VisualMethodBuilder_ApiLibrary_GetFilePath();

        (DialogResult, string) Common_VisualMethodBuilder_ApiLibrary_GetSaveFilePath();
    }
}
