using CalroVex.Utils;

namespace CalroVex.CommonComponents.UI
{
    /// <summary>
    /// The session's AutoPilot (scripting) settings. AutoPilot and AutoPilot Python follow the
    /// application's option keys; the script view preferences are held for the session.
    /// </summary>
    public class AutoPilotSettings : IAutoPilotSettings
    {
        // Option key bit for AutoPilot (OptionalKeyBits.Scripting).
        private const long AutoPilotOptionKey = 0x80000L;

        // Option key bit for AutoPilot Python (OptionalKeyBits.AutopilotPython).
        private const long AutoPilotPythonOptionKey = 0x40000L;

        private static AutoPilotSettings _instance;

        private bool _keyEnabled;
        private bool _pythonKeyEnabled;
        private bool _autoPilotPython = true;
        private bool _refreshed;

        public static AutoPilotSettings Instance()
        {
            if (_instance == null)
                _instance = new AutoPilotSettings();
            return _instance;
        }

        private AutoPilotSettings()
        {
        }

        /// <summary>
        /// Instrument type of the session, set at start up.
        /// </summary>
        public string InstrumentTypeStr { get; set; }

        /// <summary>
        /// True when the option keys enable AutoPilot.
        /// </summary>
        public bool AutoPilotKeyEnabled
        {
            get
            {
                EnsureRefreshed();
                return _keyEnabled;
            }
        }

        public bool AutoPilotEnabled => AutoPilotKeyEnabled;

        /// <summary>
        /// True when AutoPilot Python is keyed and not switched off for the session.
        /// </summary>
        public bool AutoPilotPython
        {
            get
            {
                EnsureRefreshed();
                return _keyEnabled && _pythonKeyEnabled && _autoPilotPython;
            }
            set { _autoPilotPython = value; }
        }

        /// <summary>
        /// True when AutoPilot may run scripts on the connected instrument.
        /// </summary>
        public bool CanRun
        {
            get
            {
                var keyed = MainApp.App as IKeyedOptionsApp;
                return AutoPilotEnabled && keyed != null && keyed.CanRunKeyedOptions(AutoPilotOptionKey);
            }
        }

        public bool DisableUI { get; set; }

        public bool ShowArchives { get; set; }

        public bool ShowDevTools { get; set; }

        /// <summary>
        /// Reads the option keys again.
        /// </summary>
        public void Refresh()
        {
            var keyed = MainApp.App as IKeyedOptionsApp;
            _keyEnabled = keyed != null && keyed.IsOptionKeysEnabled(AutoPilotOptionKey);
            _pythonKeyEnabled = keyed != null && keyed.IsOptionKeysEnabled(AutoPilotPythonOptionKey);
            _refreshed = true;
        }

        private void EnsureRefreshed()
        {
            if (!_refreshed)
                Refresh();
        }
    }
}
