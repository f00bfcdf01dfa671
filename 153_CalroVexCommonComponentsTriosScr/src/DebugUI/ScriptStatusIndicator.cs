namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    /// <summary>
    /// The one shared script status indicator: it holds the script host whose state it reports.
    /// </summary>
    public class ScriptStatusIndicator
    {
        private static readonly ScriptStatusIndicator _instance = new ScriptStatusIndicator();

        private ScriptStatusIndicator()
        {
        }

        public static ScriptStatusIndicator Instance()
        {
            return _instance;
        }

        /// <summary>
        /// The script host the indicator reports on.
        /// </summary>
        public IPythonScriptHost Host { get; set; }
    }
}
