/*
 * Hands out the three script debug panels, each built on first request and then reused. Tool
 * window keys map to those same instances, so the docking host and the script code share one
 * control per panel.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    /// <summary>
    /// Creates the script debug panels (code view, locals, output) on demand, one of each.
    /// </summary>
    public class ScriptToolWindowProvider : IScriptToolProvider
    {
        private CodeViewControl _codeView;
        private ScriptLocalControl _locals;
        private ScriptOutputControl _output;

        public ICodeViewControl ScriptViewer
        {
            // The ?? assignment creates the control only when the field is still null. Later reads
            // return that object, including reads from CreateToolWindow.
            get { return _codeView ?? (_codeView = new CodeViewControl()); }
        }

        public IScriptLocalControl ScriptLocals
        {
            get { return _locals ?? (_locals = new ScriptLocalControl()); }
        }

        public IScriptOutputControl ScriptOutput
        {
            get { return _output ?? (_output = new ScriptOutputControl()); }
        }

        public bool HandlesToolWindow(string key)
        {
            return key == CodeViewControl.KeyStr || key == ScriptLocalControl.KeyStr || key == ScriptOutputControl.KeyStr;
        }

        // The debug panels open when a script is debugged, not on application start.
        public bool ShouldRestoreToolWindow(string key)
        {
            return false;
        }

        /// <summary>
        /// Goes through the properties rather than new controls, so a panel opened by key is the
        /// instance the script side already holds. An unrecognised key gives null.
        /// </summary>
        public IDockCntrl CreateToolWindow(string key)
        {
            if (key == CodeViewControl.KeyStr)
                return (IDockCntrl)ScriptViewer;
            if (key == ScriptLocalControl.KeyStr)
                return (IDockCntrl)ScriptLocals;
            if (key == ScriptOutputControl.KeyStr)
                return (IDockCntrl)ScriptOutput;
            return null;
        }

        /// <summary>
        /// Closing is never refused. The field keeps its reference after a close.
        /// </summary>
        public bool CanCloseToolWindow(IDockCntrl control)
        {
            return true;
        }
    }
}
