using System.Windows.Forms;

namespace CalroVex.Common.TriosPythonScripting
{
    /// <summary>
    /// Results the scripting part's file dialogs give when they are not shown to a user (unit
    /// testing): the dialog result and the file name.
    /// </summary>
    public interface ICommon_TriosPythonScripting_ModalDialogDefaultResultProvider
    {
        (DialogResult, string) Common_TriosPythonScripting_ScriptHostFactory_PromptQueryScriptFile();
        (DialogResult, string) CommonComponents_TriosScripting_DebugUI_ScriptOutputControl_GetLogFileName(string fileName);
    }
}
