using System;
using System.Collections.Generic;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TriosScripting
{
    /// <summary>
    /// An application that hosts Python scripting: script documents, the script handler and the
    /// variables given to each script.
    /// </summary>
    public interface IScriptApp : IMainApp
    {
        IScriptDocumentManager ScriptDocManager { get; }
        IWindowManager WindowManager { get; }
        IScriptHandler ScriptHandler { get; }

        event EventHandler<DocumentEventArgs> ActiveDocumentChanged;

        void AddDefaultVariables(IPythonScriptHost pythonHost);
        Dictionary<string, object> BuildVariableDictionary(Dictionary<string, object> additionalVariables);
    }
}
