/*
 * Extends the document manager with script-specific flags, close, save and open commands for
 * several file kinds, and loading by file name. CanLoadFile and IsScriptFileName let a caller test
 * a name before LoadScriptFile, and CanOpenScriptLocation pairs with OpenScriptLocation.
 * CloseAllFiles alone among the close calls returns a bool.
 */
namespace CalroVex.Utils
{
  public interface IScriptDocumentManager : IDocumentManager
  {
    bool ShowPython { get; }
    bool ShowArchives { get; }
    bool DisableUI { get; }
    bool CanRun { get; }
    void ShowNotLicensed();
    bool ShowDevTools { get; set; }

    void AddScriptDocument(IAppDoc scriptDocument);

    void CloseFile();

    bool CloseAllFiles();

    void CloseSelectedFiles();

    void SaveFile();

    void SaveAsFile();

    void SaveAll();

    IAppDoc SelectedScript { get; }

    void OpenBlocklyFile();

    void OpenExampleFile();

    void OpenPythonFile();

    bool CanLoadFile(string scriptFileName);

    bool IsScriptFileName(string scriptFileName);

    IAppDoc LoadScriptFile(string scriptFileName);

    bool CanOpenScriptLocation();

    void OpenScriptLocation();

    IWindowManager WindowManager { get; }
  }
}
