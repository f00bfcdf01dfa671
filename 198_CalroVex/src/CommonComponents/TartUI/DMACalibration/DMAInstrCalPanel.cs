/*
 * Runs an instrument calibration panel that shows four calibration sections for the selected
 * clamp, plus a group that launches an external Python verification script against the
 * instrument's REST API. init registers the sections, wires them back to this panel, and starts a
 * two-second timer. While the panel is visible, that timer re-runs
 * RefreshRestApiVerificationAvailability, which decides what the REST controls show and enable. A
 * run goes from RunRestApiVerification to RunRestApiVerificationScript. That method asks where to
 * save the report, tries the Python launch candidates in turn, and hands the process to a runner
 * that calls back on the UI thread. The procedure path and the last report path are fields shared
 * by all these steps. Selected-geometry events from the instrument's geometry manager re-run
 * UpdateFromClamp.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;

namespace CalroVex.CommonComponents.TartUI.DMACalibration {
    public class DMAInstrCalPanel : CalPanelBase {
        /// <summary>
        /// Passed to the base constructor as the panel key and also assigned to Name in
        /// InitializeComponent.
        /// </summary>
        public const string KeyStr = "DMAInstrCalPanel";

        // Tells the verification script whether to run the full or the configuration-only sequence.
        private const string TriosRestVerificationModeEnvironmentVariable = "TRIOS_REST_VERIFICATION_MODE";

        // Procedure file handed to the verification script for loading.
        private const string DmaRestVerificationExperimentPathEnvironmentVariable = "DMA_REST_VERIFICATION_EXPERIMENT_PATH";
        /// <summary>
        /// Starting value of _restApiVerificationProcedurePath, and the folder the procedure picker
        /// opens in when no procedure path is set.
        /// </summary>
        private const string DefaultDmaRestVerificationExperimentPath = @"C:\ProgramData\CalroVex\TRIOS\Oscillation Fatigue Test.tprc";

        /// <summary>
        /// Checked through IKeyedOptionsApp.IsOptionKeysEnabled as the first availability test; a
        /// host that does not implement that interface skips this check.
        /// </summary>
        private const long RestApiOptionKey = 0x200000000L;

        /// <summary>
        /// Rebuilt on every UpdateFromClamp; the phase section is given this fixed rectangular
        /// geometry rather than the selected clamp.
        /// </summary>
        private IDmaClamp phaseCalClamp;
        /// <summary>
        /// Created in init, running only while the panel is visible, then stopped, disposed and set
        /// to null in disconnect; null means not yet created or already torn down.
        /// </summary>
        private Timer _restApiVerificationRefreshTimer;

        /// <summary>
        /// Calls only InitializeComponent; init, which registers the sections and creates the
        /// timer, runs only from the other constructor.
        /// </summary>
        public DMAInstrCalPanel() {
            InitializeComponent();
        }

        public DMAInstrCalPanel(CalroVex.CommonComponents.InstrumentAresG2.ITartInstrument instr, IVariablePreferences varPrefs)
            : base(KeyStr, instr, varPrefs) {
            DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.Float;
            InitializeComponent();
            // Must follow InitializeComponent, because init adds the section controls to
            // calSections and writes to the REST text boxes and buttons.
            init();
        }

        protected override void init() {
            Title = " Instrument Calibration";
            ImageName = "TAGears";
            base.init();
            AresG2Instrument aresInstr = instrument as AresG2Instrument;
            calSections.Add(dmaLevelingCalSection1);
            calSections.Add(dmaForceCalSection1);
            calSections.Add(dmaPhaseCalSection1);
            calSections.Add(dmaTempOffCalSection1);

            // Every 2000 ms the checks on licensing, host, script file and report file run again,
            // so the buttons follow changes on disk or in the connection.
            _restApiVerificationRefreshTimer = new Timer { Interval = 2000 };
            _restApiVerificationRefreshTimer.Tick += RestApiVerificationRefreshTimerTick;
            // OnVisibleChanged ignores changes while the timer is null, so a panel already visible
            // at this point would otherwise never start refreshing.
            if (Visible) _restApiVerificationRefreshTimer.Start();

            RefreshRestApiVerificationUi();
            UpdateFromClamp();

            dmaForceCalSection1.CalMgr = this;
            dmaLevelingCalSection1.CalMgr = this;
            dmaPhaseCalSection1.CalMgr = this;
            dmaTempOffCalSection1.CalMgr = this;
        }

        protected override void disconnect() {
            StopRestApiVerificationRefreshTimer();
            base.disconnect();
        }

        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            // Visibility can change before init creates the timer, for example during
            // InitializeComponent or after the parameterless constructor, so a null timer is
            // skipped.
            if (_restApiVerificationRefreshTimer == null) return;
            if (Visible) {
                // Refreshes at once on becoming visible instead of waiting up to two seconds for
                // the first tick.
                RefreshRestApiVerificationUi();
                _restApiVerificationRefreshTimer.Start();
            } else {
                _restApiVerificationRefreshTimer.Stop();
            }
        }

        private void RestApiVerificationRefreshTimerTick(object sender, EventArgs e) {
            if (Visible) RefreshRestApiVerificationUi();
        }

        /// <summary>
        /// Setting the field to null turns later OnVisibleChanged calls, and a second call here,
        /// into no-ops.
        /// </summary>
        private void StopRestApiVerificationRefreshTimer() {
            if (_restApiVerificationRefreshTimer == null) return;
            _restApiVerificationRefreshTimer.Stop();
            _restApiVerificationRefreshTimer.Tick -= RestApiVerificationRefreshTimerTick;
            _restApiVerificationRefreshTimer.Dispose();
            _restApiVerificationRefreshTimer = null;
        }

        /// <summary>
        /// Both run buttons share one enabled flag, so configuration and full mode are gated by the
        /// same checks; null outputs are shown as empty text.
        /// </summary>
        private void RefreshRestApiVerificationUi() {
            RefreshRestApiVerificationAvailability(out string instrumentUrl, out string statusMessage,
                out bool runEnabled, out bool openReportEnabled, _lastRestApiReportPath);
            textBoxRestApiInstrumentUrl.Text = instrumentUrl ?? string.Empty;
            textBoxRestApiStatus.Text = statusMessage ?? string.Empty;
            textBoxRestApiProcedureFile.Text = _restApiVerificationProcedurePath ?? string.Empty;
            textBoxRestApiLastReport.Text = _lastRestApiReportPath ?? string.Empty;
            buttonRestApiRunExperimentGeometry.Enabled = runEnabled;
            buttonRestApiRunFull.Enabled = runEnabled;
            buttonRestApiOpenReport.Enabled = openReportEnabled;
        }

        /// <summary>
        /// Runs configuration mode (fullMode false).
        /// </summary>
        private void ButtonRestApiRunExperimentGeometryClick(object sender, EventArgs e) {
            RunRestApiVerification(fullMode: false);
        }

        private void ButtonRestApiRunFullClick(object sender, EventArgs e) {
            RunRestApiVerification(fullMode: true);
        }

        /// <summary>
        /// The checks are repeated here because the last timer refresh may be up to two seconds
        /// old. Only an empty URL stops at this point; a case with a URL but a failed check
        /// continues to RunRestApiVerificationScript, which checks again and shows the reason in a
        /// message box.
        /// </summary>
        private void RunRestApiVerification(bool fullMode) {
            RefreshRestApiVerificationAvailability(out string instrumentUrl, out string statusMessage,
                out bool runEnabled, out bool _, _lastRestApiReportPath);
            if (string.IsNullOrWhiteSpace(instrumentUrl)) {
                RefreshRestApiVerificationUi();
                return;
            }

            // The callbacks let the runner set this panel's status text, store the report path
            // (null is stored as empty), and re-run the full UI refresh when the run ends.
            RunRestApiVerificationScript(fullMode, instrumentUrl,
                msg => textBoxRestApiStatus.Text = msg,
                path => {
                    _lastRestApiReportPath = path ?? "";
                    textBoxRestApiLastReport.Text = _lastRestApiReportPath;
                },
                RefreshRestApiVerificationUi
            );
        }

        private void ButtonRestApiBrowseProcedureFileClick(object sender, EventArgs e) {
            // On Cancel or a blank selection, the current procedure path is kept unchanged.
            if (!TryBrowseRestApiVerificationProcedureFile(_restApiVerificationProcedurePath, out string selectedPath))
                return;
            _restApiVerificationProcedurePath = selectedPath;
            textBoxRestApiProcedureFile.Text = selectedPath;
            RefreshRestApiVerificationUi();
        }

        /// <summary>
        /// Shows the procedure file picker for REST API verification. Starts in <paramref name="currentPath"/>'s directory
        /// when set; otherwise in the folder of the default procedure.
        /// </summary>
        private bool TryBrowseRestApiVerificationProcedureFile(string currentPath, out string selectedPath) {
            selectedPath = null;
            using (OpenFileDialog dialog = new OpenFileDialog()) {
                dialog.Filter = "TRIOS procedure (*.tprc)|*.tprc|All files (*.*)|*.*";
                dialog.Title = "Select procedure file for REST API verification";

                // Example: with currentPath C:\data\run.tprc, the dialog opens in C:\data with
                // run.tprc preselected. If C:\data no longer exists, only the file name is preset.
                if (!string.IsNullOrWhiteSpace(currentPath)) {
                    string dir = Path.GetDirectoryName(currentPath);
                    if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                        dialog.InitialDirectory = dir;
                    dialog.FileName = Path.GetFileName(currentPath);
                }
                else {
                    string defaultDir = Path.GetDirectoryName(DefaultDmaRestVerificationExperimentPath);
                    if (!string.IsNullOrEmpty(defaultDir) && Directory.Exists(defaultDir))
                        dialog.InitialDirectory = defaultDir;
                }

                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return false;

                selectedPath = dialog.FileName;
                // An OK with a blank file name still counts as no selection.
                return !string.IsNullOrWhiteSpace(selectedPath);
            }
        }

        private void ButtonRestApiOpenReportClick(object sender, EventArgs e) {
            OpenRestApiVerificationReport(_lastRestApiReportPath,
                msg => textBoxRestApiStatus.Text = msg);
            // Refreshes afterwards so the Open button turns off if the report file has
            // disappeared.
            RefreshRestApiVerificationUi();
        }

        /// <summary>
        /// Resolves the instrument REST base URL from the host and reports whether verification can run
        /// and whether a saved report can be opened.
        /// </summary>
        private void RefreshRestApiVerificationAvailability(out string instrumentUrl, out string statusMessage,
            out bool runEnabled, out bool openReportEnabled, string lastReportPath) {
            // All outputs start empty or false, so any failed check below leaves both run buttons
            // and the Open button disabled, with only the status message set.
            instrumentUrl = "";
            statusMessage = "";
            runEnabled = false;
            openReportEnabled = false;

            // Checks run in a fixed order and the first failure wins: option key, HTTP listener
            // license, host support, then the base URL lookup. A host that implements neither
            // license interface passes both license checks.
            if (MainApp.App is IKeyedOptionsApp keyed && !keyed.IsOptionKeysEnabled(RestApiOptionKey)) {
                statusMessage = "REST API verification requires the REST API option key. Enable the option in TRIOS licensing.";
            }
            else if (MainApp.App is IRestApiLicenseContext restLic && !restLic.IsRestApiHttpListenerPermitted()) {
                statusMessage = "REST API is not licensed for the current instrument connection. Use a serial-matched key, a demo key, disconnect the instrument, or use offline mode.";
            }
            else if (!(MainApp.App is IDmaRestApiVerificationHost verifyHost)) {
                statusMessage = "This application host does not support DMA REST API verification.";
            }
            else if (!verifyHost.TryGetDmaInstrumentRestVerificationBaseUrl(out string baseUrl, out string diag)) {
                // diag is the host's explanation of the failed URL lookup and becomes the status
                // text as it is; null becomes empty.
                statusMessage = diag ?? "";
            }
            else {
                instrumentUrl = baseUrl ?? "";
                string script = GetRestApiVerificationScriptPath();
                if (!File.Exists(script)) {
                    statusMessage = "Verification script was not found next to TRIOS (expected RestApiVerification\\Dma\\run_dma_rest_validation_report.py).";
                }
                else {
                    string proc = _restApiVerificationProcedurePath ?? string.Empty;
                    // Three cases: a blank path means procedure load is skipped, an existing file
                    // is named, and a missing file is reported with its full path.
                    string procHint = string.IsNullOrWhiteSpace(proc)
                       ? "POST /procedure/load is skipped until you choose a procedure file (Browse…)."
                       : File.Exists(proc) ? "POST /procedure/load uses \"" + Path.GetFileName(proc) + "\"."
                            : ("POST /procedure/load is skipped (procedure file not found: " + proc + ").");
                    statusMessage =
                       "Ready. Connect TRIOS to an NGDMA instrument with REST API enabled. " +
                       "\"Configuration…\" runs experiment, procedure, sample, geometry, and common API — no motor motion. " +
                       "\"Full verification…\" adds motor, temperature, and cooling-gas control. " +
                       procHint +
                       " Save the HTML report when prompted.";
                }

                // Neither flag is set on the earlier failure branches, so a saved report cannot be
                // opened while any check fails, even if the file exists.
                runEnabled = !string.IsNullOrWhiteSpace(instrumentUrl) && File.Exists(script);
                openReportEnabled = !string.IsNullOrWhiteSpace(lastReportPath) && File.Exists(lastReportPath);
            }
        }

        /// <summary>
        /// Resolved against the application base directory, not the process working directory.
        /// </summary>
        private static string GetRestApiVerificationScriptPath() {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RestApiVerification", "Dma",
                "run_dma_rest_validation_report.py");
        }

        private void RunRestApiVerificationScript(bool fullMode, string instrumentUrl,
            Action<string> setStatusMessage, Action<string> setLastReportPath,
            Action refreshAvailability) {
            // An empty lastReportPath is passed because only runEnabled and the status text are
            // used here. instrumentUrlCheck is not compared with instrumentUrl, which is the value
            // actually sent to the script.
            RefreshRestApiVerificationAvailability(out string instrumentUrlCheck, out string statusMessageCheck,
                out bool runEnabled, out bool _, lastReportPath: "");
            if (!runEnabled) {
                TAMessageBox.Show(this, "REST API verification", statusMessageCheck, MessageBoxIcon.Asterisk);
                return;
            }

            string script = GetRestApiVerificationScriptPath();
            using (SaveFileDialog dialog = new SaveFileDialog()) {
                dialog.Filter = "HTML report (*.html)|*.html|All files (*.*)|*.*";
                // The suggested file name and the dialog title depend on the mode, so reports from
                // the two modes don't overwrite each other by default.
                dialog.FileName = fullMode ? "dma_rest_full_verification_report.html" : "dma_rest_configuration_verification_report.html";
                dialog.Title = fullMode ? "Save DMA REST full verification report" : "Save DMA REST configuration verification report";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;

                string reportPath = dialog.FileName;
                // The script runs from its own folder. GetDirectoryName returns null for a root
                // path, in which case the base directory is used.
                string cwd = Path.GetDirectoryName(script) ?? AppDomain.CurrentDomain.BaseDirectory;

                Process process = null;
                // Candidates are tried in order until Process.Start returns a process. An
                // exception from one candidate is swallowed so the next one is tried. The
                // environment variables are set on each candidate before it is started.
                foreach (var startInfo in TriosBundledPython312Resolver.EnumerateRestApiVerificationPythonVisibleConsoleCandidates(script, reportPath, cwd)) {
                    // The script receives the instrument base URL through this variable.
                    startInfo.EnvironmentVariables["TRIOS_DMA_BASE_URL"] = instrumentUrl;
                    // The mode is passed as the literal value "full" or "configuration".
                    startInfo.EnvironmentVariables[TriosRestVerificationModeEnvironmentVariable] = fullMode ? "full" : "configuration";
                    // Only a non-blank path is passed, and it is not checked for existence here.
                    if (!string.IsNullOrWhiteSpace(_restApiVerificationProcedurePath))
                        startInfo.EnvironmentVariables[DmaRestVerificationExperimentPathEnvironmentVariable] = _restApiVerificationProcedurePath;
                    try {
                        process = Process.Start(startInfo);
                        if (process != null)
                            break;
                    }
                    catch {
                        process = null;
                    }
                }

                // Reached when every candidate threw or returned null, or when there were no
                // candidates at all.
                if (process == null) {
                    TAMessageBox.Show(this, "REST API verification",
                        "Could not start the verification script (no Python launch succeeded). Install Python 3.12.x, ensure PATH includes python312.exe or the py launcher, or set environment variable TRIOS_PYTHON312_EXE to your python.exe before starting TRIOS.",
                        MessageBoxIcon.Warning);
                    return;
                }

                // The completion callback may not run on the UI thread. marshalToUiThread posts it with
                // BeginInvoke, so every control update and message box below runs on the UI
                // thread.
                RestApiVerificationProcessRunner.StartWaitAndNotify(process, TimeSpan.FromMinutes(10),
                    statusBarInstrumentHint: "DMA",
                    marshalToUiThread: action => {
                        if (InvokeRequired) BeginInvoke(action);
                        else action();
                    },
                    onCompletedOnUiThread: (timedOut, exitCode) => {
                        try {
                            // The report path is still recorded on timeout, so Open last report
                            // becomes available if the file exists.
                            if (timedOut) {
                                setStatusMessage("Verification timed out after 10 minutes.");
                                setLastReportPath(reportPath);
                                TAMessageBox.Show(this, "REST API verification",
                                    "Verification timed out after 10 minutes.", MessageBoxIcon.Warning);
                                return;
                            }

                            // The path is recorded for any exit code. RestApiVerificationExitCodes
                            // builds the message; exit code 0 gets an information icon and any
                            // other code a warning.
                            setLastReportPath(reportPath);
                            string message =
                               RestApiVerificationExitCodes.FormatCompletionStatusMessage(exitCode, reportPath);
                            setStatusMessage(message);
                            TAMessageBox.Show(this, "REST API verification", message,
                               exitCode == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                        }
                        finally {
                            // Runs even if a callback or message box throws, so the URL, status,
                            // buttons and paths are re-synced after every completion.
                            refreshAvailability?.Invoke();
                        }
                    });
            }
        }

        private void OpenRestApiVerificationReport(string lastReportPath, Action<string> setStatusMessage) {
            // A blank or missing path only updates the status text; no exception is raised.
            if (string.IsNullOrWhiteSpace(lastReportPath) || !File.Exists(lastReportPath)) {
                setStatusMessage?.Invoke("No saved report file found.");
                return;
            }

            try {
                // The shell opens the report in whatever program is associated with its extension.
                // Process.Start can return null with UseShellExecute, hence the null-conditional
                // Dispose.
                Process.Start(new ProcessStartInfo {
                    FileName = lastReportPath,
                    UseShellExecute = true
                })?.Dispose();
            }
            catch (Exception ex) {
                TAMessageBox.Show(this, "REST API verification", "Could not open the report: " + ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The four sections and the select-a-clamp label are shown exclusively of each other. The
        /// force, leveling and temperature-offset sections use the selected clamp, while the phase
        /// section uses phaseCalClamp. That cast always succeeds because createPhaseCalClamp builds
        /// a DMAClampGeometry.
        /// </summary>
        protected void UpdateFromClamp() {
            // Null when the instrument is not an AresG2Instrument; it is passed to the sections as
            // it is.
            AresG2Instrument aresInstr = instrument as AresG2Instrument;
            phaseCalClamp = createPhaseCalClamp();
            DMAClampGeometry clamp = SelectedClamp;
            dmaForceCalSection1.Visible = clamp != null;
            dmaLevelingCalSection1.Visible = clamp != null;
            dmaPhaseCalSection1.Visible = clamp != null;
            dmaTempOffCalSection1.Visible = clamp != null;
            labelSelectClamp.Visible = (clamp == null);

            if (clamp != null) {
                dmaForceCalSection1.UpdateFromClamp(aresInstr, clamp);
                dmaLevelingCalSection1.UpdateFromClamp(aresInstr, clamp);
                dmaPhaseCalSection1.UpdateFromClamp(aresInstr, (DMAClampGeometry)phaseCalClamp);
                dmaPhaseCalSection1.InitClampCalibration(phaseCalClamp);
                dmaTempOffCalSection1.UpdateFromClamp(aresInstr, clamp);
            }
        }

        /// <summary>
        /// Returns a new instance on each call, so phase calibration state from an earlier clamp
        /// selection is not reused.
        /// </summary>
        private IDmaClamp createPhaseCalClamp() {
            IDmaClamp clamp = new DMAClampGeometry();
            clamp.GeomSet = SimpleStepGeomSet.Auto;
            clamp.GeomType = SimpleStepGeomType.Dma;
            clamp.GeomShape = DMAClampShape.Rectangular;
            ((IGeometry)clamp).Name = "Phase Cal Clamp Name";
            return clamp;
        }

        /// <summary>
        /// Subscribes and unsubscribes symmetrically. For an instrument that is not an
        /// AresG2Instrument, no geometry events are wired, so the clamp view updates only from
        /// init.
        /// </summary>
        protected override bool handleInstrEvents(bool bHandle) {
            AresG2Instrument aresInstr = instrument as AresG2Instrument;

            if (aresInstr != null) {
                IGeometryManager geomMgr = aresInstr.GeometryManager;
                if (bHandle)
                    geomMgr.SelectedGeometryChanged += geomMgr_SelectedGeometryChanged;
                else
                    geomMgr.SelectedGeometryChanged -= geomMgr_SelectedGeometryChanged;
            }

            return base.handleInstrEvents(bHandle);
        }

        /// <summary>
        /// Re-runs the whole clamp update, including a new phase clamp, on every selection change.
        /// </summary>
        void geomMgr_SelectedGeometryChanged(object sender, AppDocEventArgs e) {
            UpdateFromClamp();
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private InstrCal.DMAForceCalSection dmaForceCalSection1;
        private InstrCal.DMALevelingCalSection dmaLevelingCalSection1;
        private InstrCal.DMAPhaseCalSection dmaPhaseCalSection1;
        private InstrCal.DMATempOffCalSection dmaTempOffCalSection1;
        private System.Windows.Forms.GroupBox groupBoxRestApiVerification;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRestApi;
        private System.Windows.Forms.Label labelRestApiUrl;
        private System.Windows.Forms.TextBox textBoxRestApiInstrumentUrl;
        private System.Windows.Forms.Label labelRestApiStatus;
        private System.Windows.Forms.TextBox textBoxRestApiStatus;
        private System.Windows.Forms.Label labelRestApiProcedureFile;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelRestApiProcedure;
        private System.Windows.Forms.TextBox textBoxRestApiProcedureFile;
        private System.Windows.Forms.Button buttonRestApiBrowseProcedureFile;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelRestApiButtons;
        private System.Windows.Forms.Button buttonRestApiRunExperimentGeometry;
        private System.Windows.Forms.Button buttonRestApiRunFull;
        private System.Windows.Forms.Button buttonRestApiOpenReport;
        private System.Windows.Forms.Label labelRestApiLastReport;
        private System.Windows.Forms.TextBox textBoxRestApiLastReport;
        private System.Windows.Forms.Label labelSelectClamp;
        /// <summary>
        /// Empty until a run completes; after that, it holds the report path chosen in the save
        /// dialog, even for a timed-out or failed run.
        /// </summary>
        private string _lastRestApiReportPath = "";
        /// <summary>
        /// Starts at the default procedure path and changes only through Browse.
        /// </summary>
        private string _restApiVerificationProcedurePath = DefaultDmaRestVerificationExperimentPath;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds one top-down, non-wrapping, auto-scrolling column. It holds the leveling, force,
        /// phase and temperature-offset sections, then the REST verification group and the
        /// select-clamp label. Layout is suspended while the children are added and resumed at the
        /// end. Button enabled states are left to init's first refresh.
        /// </summary>
        private void InitializeComponent() {
            flowLayoutPanel1 = new FlowLayoutPanel();
            dmaForceCalSection1 = new InstrCal.DMAForceCalSection();
            dmaLevelingCalSection1 = new InstrCal.DMALevelingCalSection();
            dmaPhaseCalSection1 = new InstrCal.DMAPhaseCalSection();
            dmaTempOffCalSection1 = new InstrCal.DMATempOffCalSection();
            groupBoxRestApiVerification = new GroupBox();
            tableLayoutPanelRestApi = new TableLayoutPanel();
            labelRestApiUrl = new Label();
            textBoxRestApiInstrumentUrl = new TextBox();
            labelRestApiStatus = new Label();
            textBoxRestApiStatus = new TextBox();
            labelRestApiProcedureFile = new Label();
            flowLayoutPanelRestApiProcedure = new FlowLayoutPanel();
            textBoxRestApiProcedureFile = new TextBox();
            buttonRestApiBrowseProcedureFile = new Button();
            flowLayoutPanelRestApiButtons = new FlowLayoutPanel();
            buttonRestApiRunExperimentGeometry = new Button();
            buttonRestApiRunFull = new Button();
            buttonRestApiOpenReport = new Button();
            labelRestApiLastReport = new Label();
            textBoxRestApiLastReport = new TextBox();
            labelSelectClamp = new Label();
            flowLayoutPanel1.SuspendLayout();
            groupBoxRestApiVerification.SuspendLayout();
            tableLayoutPanelRestApi.SuspendLayout();
            flowLayoutPanelRestApiProcedure.SuspendLayout();
            flowLayoutPanelRestApiButtons.SuspendLayout();
            SuspendLayout();
            flowLayoutPanel1.AutoScroll = true;
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            flowLayoutPanel1.Controls.Add(dmaLevelingCalSection1);
            flowLayoutPanel1.Controls.Add(dmaForceCalSection1);
            flowLayoutPanel1.Controls.Add(dmaPhaseCalSection1);
            flowLayoutPanel1.Controls.Add(dmaTempOffCalSection1);
            flowLayoutPanel1.Controls.Add(groupBoxRestApiVerification);
            flowLayoutPanel1.Controls.Add(labelSelectClamp);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(720, 508);
            flowLayoutPanel1.TabIndex = 0;
            flowLayoutPanel1.WrapContents = false;
            dmaForceCalSection1.AutoSize = true;
            dmaForceCalSection1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dmaForceCalSection1.CalDateScalarId = new System.Guid("00000000-0000-0000-0000-000000000000");
            dmaForceCalSection1.CalMgr = null;
            dmaForceCalSection1.DmaClamp = null;
            dmaForceCalSection1.DmaInstr = null;
            dmaForceCalSection1.HeaderText = "<<heading>>";
            dmaForceCalSection1.Location = new System.Drawing.Point(3, 3);
            dmaForceCalSection1.LockFlag = false;
            dmaForceCalSection1.Name = "dmaForceCalSection1";
            dmaForceCalSection1.RunState = DMACalSection.CalRunState.None;
            dmaForceCalSection1.ShowCalibration = false;
            dmaForceCalSection1.Size = new System.Drawing.Size(663, 94);
            dmaForceCalSection1.TabIndex = 1;
            dmaLevelingCalSection1.AutoSize = true;
            dmaLevelingCalSection1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dmaLevelingCalSection1.CalDateScalarId = new System.Guid("00000000-0000-0000-0000-000000000000");
            dmaLevelingCalSection1.CalMgr = null;
            dmaLevelingCalSection1.DmaClamp = null;
            dmaLevelingCalSection1.DmaInstr = null;
            dmaLevelingCalSection1.HeaderText = "<<heading>>";
            dmaLevelingCalSection1.Location = new System.Drawing.Point(3, 103);
            dmaLevelingCalSection1.LockFlag = false;
            dmaLevelingCalSection1.Name = "dmaLevelingCalSection1";
            dmaLevelingCalSection1.RunState = DMACalSection.CalRunState.None;
            dmaLevelingCalSection1.ShowCalibration = false;
            dmaLevelingCalSection1.Size = new System.Drawing.Size(663, 94);
            dmaLevelingCalSection1.TabIndex = 2;
            dmaPhaseCalSection1.AutoSize = true;
            dmaPhaseCalSection1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dmaPhaseCalSection1.CalDateScalarId = new System.Guid("00000000-0000-0000-0000-000000000000");
            dmaPhaseCalSection1.CalMgr = null;
            dmaPhaseCalSection1.DmaClamp = null;
            dmaPhaseCalSection1.DmaInstr = null;
            dmaPhaseCalSection1.HeaderText = "<<heading>>";
            dmaPhaseCalSection1.Location = new System.Drawing.Point(3, 303);
            dmaPhaseCalSection1.LockFlag = false;
            dmaPhaseCalSection1.Name = "dmaPhaseCalSection1";
            dmaPhaseCalSection1.RunState = DMACalSection.CalRunState.None;
            dmaPhaseCalSection1.ShowCalibration = false;
            dmaPhaseCalSection1.Size = new System.Drawing.Size(663, 94);
            dmaPhaseCalSection1.TabIndex = 5;
            dmaTempOffCalSection1.AutoSize = true;
            dmaTempOffCalSection1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dmaTempOffCalSection1.CalDateScalarId = new System.Guid("00000000-0000-0000-0000-000000000000");
            dmaTempOffCalSection1.CalMgr = null;
            dmaTempOffCalSection1.DmaClamp = null;
            dmaTempOffCalSection1.DmaInstr = null;
            dmaTempOffCalSection1.HeaderText = "<<heading>>";
            dmaTempOffCalSection1.Location = new System.Drawing.Point(3, 303);
            dmaTempOffCalSection1.LockFlag = false;
            dmaTempOffCalSection1.Name = "dmaTempOffCalSection1";
            dmaTempOffCalSection1.RunState = DMACalSection.CalRunState.None;
            dmaTempOffCalSection1.ShowCalibration = false;
            dmaTempOffCalSection1.TabIndex = 3;
            groupBoxRestApiVerification.AutoSize = true;
            groupBoxRestApiVerification.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            groupBoxRestApiVerification.Controls.Add(tableLayoutPanelRestApi);
            groupBoxRestApiVerification.Location = new System.Drawing.Point(3, 3);
            groupBoxRestApiVerification.Margin = new Padding(3, 6, 3, 3);
            groupBoxRestApiVerification.Name = "groupBoxRestApiVerification";
            groupBoxRestApiVerification.Padding = new Padding(8);
            groupBoxRestApiVerification.Size = new System.Drawing.Size(714, 280);
            groupBoxRestApiVerification.TabIndex = 6;
            groupBoxRestApiVerification.TabStop = false;
            groupBoxRestApiVerification.Text = "REST API verification";
            tableLayoutPanelRestApi.AutoSize = true;
            tableLayoutPanelRestApi.ColumnCount = 2;
            tableLayoutPanelRestApi.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160f));
            tableLayoutPanelRestApi.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanelRestApi.Controls.Add(labelRestApiUrl, 0, 0);
            tableLayoutPanelRestApi.Controls.Add(textBoxRestApiInstrumentUrl, 1, 0);
            tableLayoutPanelRestApi.Controls.Add(labelRestApiStatus, 0, 1);
            tableLayoutPanelRestApi.Controls.Add(textBoxRestApiStatus, 1, 1);
            tableLayoutPanelRestApi.Controls.Add(labelRestApiProcedureFile, 0, 2);
            tableLayoutPanelRestApi.Controls.Add(flowLayoutPanelRestApiProcedure, 1, 2);
            tableLayoutPanelRestApi.Controls.Add(flowLayoutPanelRestApiButtons, 1, 3);
            tableLayoutPanelRestApi.Controls.Add(labelRestApiLastReport, 0, 4);
            tableLayoutPanelRestApi.Controls.Add(textBoxRestApiLastReport, 1, 4);
            tableLayoutPanelRestApi.Dock = DockStyle.Fill;
            tableLayoutPanelRestApi.Location = new System.Drawing.Point(8, 21);
            tableLayoutPanelRestApi.Name = "tableLayoutPanelRestApi";
            tableLayoutPanelRestApi.RowCount = 5;
            tableLayoutPanelRestApi.RowStyles.Add(new RowStyle());
            tableLayoutPanelRestApi.RowStyles.Add(new RowStyle());
            tableLayoutPanelRestApi.RowStyles.Add(new RowStyle());
            tableLayoutPanelRestApi.RowStyles.Add(new RowStyle());
            tableLayoutPanelRestApi.RowStyles.Add(new RowStyle());
            tableLayoutPanelRestApi.Size = new System.Drawing.Size(698, 251);
            tableLayoutPanelRestApi.TabIndex = 0;
            labelRestApiUrl.AutoSize = true;
            labelRestApiUrl.Location = new System.Drawing.Point(3, 6);
            labelRestApiUrl.Margin = new Padding(3, 6, 3, 3);
            labelRestApiUrl.Name = "labelRestApiUrl";
            labelRestApiUrl.Size = new System.Drawing.Size(114, 13);
            labelRestApiUrl.TabIndex = 0;
            labelRestApiUrl.Text = "Instrument REST URL:";
            textBoxRestApiInstrumentUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxRestApiInstrumentUrl.Location = new System.Drawing.Point(163, 3);
            textBoxRestApiInstrumentUrl.Multiline = true;
            textBoxRestApiInstrumentUrl.Name = "textBoxRestApiInstrumentUrl";
            textBoxRestApiInstrumentUrl.ReadOnly = true;
            textBoxRestApiInstrumentUrl.ScrollBars = ScrollBars.Vertical;
            textBoxRestApiInstrumentUrl.Size = new System.Drawing.Size(532, 44);
            textBoxRestApiInstrumentUrl.TabIndex = 1;
            labelRestApiStatus.AutoSize = true;
            labelRestApiStatus.Location = new System.Drawing.Point(3, 56);
            labelRestApiStatus.Margin = new Padding(3, 6, 3, 3);
            labelRestApiStatus.Name = "labelRestApiStatus";
            labelRestApiStatus.Size = new System.Drawing.Size(40, 13);
            labelRestApiStatus.TabIndex = 2;
            labelRestApiStatus.Text = "Status:";
            textBoxRestApiStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxRestApiStatus.Location = new System.Drawing.Point(163, 53);
            textBoxRestApiStatus.MinimumSize = new System.Drawing.Size(0, 48);
            textBoxRestApiStatus.Multiline = true;
            textBoxRestApiStatus.Name = "textBoxRestApiStatus";
            textBoxRestApiStatus.ReadOnly = true;
            textBoxRestApiStatus.ScrollBars = ScrollBars.Vertical;
            textBoxRestApiStatus.Size = new System.Drawing.Size(532, 52);
            textBoxRestApiStatus.TabIndex = 3;
            labelRestApiProcedureFile.AutoSize = true;
            labelRestApiProcedureFile.Location = new System.Drawing.Point(3, 114);
            labelRestApiProcedureFile.Margin = new Padding(3, 6, 3, 3);
            labelRestApiProcedureFile.Name = "labelRestApiProcedureFile";
            labelRestApiProcedureFile.Size = new System.Drawing.Size(78, 13);
            labelRestApiProcedureFile.TabIndex = 7;
            labelRestApiProcedureFile.Text = "Procedure file:";
            flowLayoutPanelRestApiProcedure.AutoSize = true;
            flowLayoutPanelRestApiProcedure.Controls.Add(textBoxRestApiProcedureFile);
            flowLayoutPanelRestApiProcedure.Controls.Add(buttonRestApiBrowseProcedureFile);
            flowLayoutPanelRestApiProcedure.Location = new System.Drawing.Point(160, 111);
            flowLayoutPanelRestApiProcedure.Margin = new Padding(0);
            flowLayoutPanelRestApiProcedure.Name = "flowLayoutPanelRestApiProcedure";
            flowLayoutPanelRestApiProcedure.Size = new System.Drawing.Size(538, 29);
            flowLayoutPanelRestApiProcedure.TabIndex = 8;
            textBoxRestApiProcedureFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxRestApiProcedureFile.Location = new System.Drawing.Point(3, 3);
            textBoxRestApiProcedureFile.Name = "textBoxRestApiProcedureFile";
            textBoxRestApiProcedureFile.ReadOnly = true;
            textBoxRestApiProcedureFile.Size = new System.Drawing.Size(420, 20);
            textBoxRestApiProcedureFile.TabIndex = 0;
            buttonRestApiBrowseProcedureFile.AutoSize = true;
            buttonRestApiBrowseProcedureFile.Location = new System.Drawing.Point(429, 3);
            buttonRestApiBrowseProcedureFile.Name = "buttonRestApiBrowseProcedureFile";
            buttonRestApiBrowseProcedureFile.Size = new System.Drawing.Size(75, 23);
            buttonRestApiBrowseProcedureFile.TabIndex = 1;
            buttonRestApiBrowseProcedureFile.Text = "Browse…";
            buttonRestApiBrowseProcedureFile.UseVisualStyleBackColor = true;
            buttonRestApiBrowseProcedureFile.Click += ButtonRestApiBrowseProcedureFileClick;
            flowLayoutPanelRestApiButtons.AutoSize = true;
            flowLayoutPanelRestApiButtons.Controls.Add(buttonRestApiRunExperimentGeometry);
            flowLayoutPanelRestApiButtons.Controls.Add(buttonRestApiRunFull);
            flowLayoutPanelRestApiButtons.Controls.Add(buttonRestApiOpenReport);
            flowLayoutPanelRestApiButtons.Location = new System.Drawing.Point(160, 140);
            flowLayoutPanelRestApiButtons.Margin = new Padding(0);
            flowLayoutPanelRestApiButtons.Name = "flowLayoutPanelRestApiButtons";
            flowLayoutPanelRestApiButtons.Size = new System.Drawing.Size(450, 29);
            flowLayoutPanelRestApiButtons.TabIndex = 4;
            buttonRestApiRunExperimentGeometry.AutoSize = true;
            buttonRestApiRunExperimentGeometry.Location = new System.Drawing.Point(3, 3);
            buttonRestApiRunExperimentGeometry.Name = "buttonRestApiRunExperimentGeometry";
            buttonRestApiRunExperimentGeometry.Size = new System.Drawing.Size(140, 23);
            buttonRestApiRunExperimentGeometry.TabIndex = 0;
            buttonRestApiRunExperimentGeometry.Text = "Experiment && geometry…";
            buttonRestApiRunExperimentGeometry.UseVisualStyleBackColor = true;
            buttonRestApiRunExperimentGeometry.Click += ButtonRestApiRunExperimentGeometryClick;
            buttonRestApiRunFull.AutoSize = true;
            buttonRestApiRunFull.Location = new System.Drawing.Point(149, 3);
            buttonRestApiRunFull.Name = "buttonRestApiRunFull";
            buttonRestApiRunFull.Size = new System.Drawing.Size(130, 23);
            buttonRestApiRunFull.TabIndex = 1;
            buttonRestApiRunFull.Text = "Full verification…";
            buttonRestApiRunFull.UseVisualStyleBackColor = true;
            buttonRestApiRunFull.Click += ButtonRestApiRunFullClick;
            buttonRestApiOpenReport.AutoSize = true;
            buttonRestApiOpenReport.Location = new System.Drawing.Point(285, 3);
            buttonRestApiOpenReport.Name = "buttonRestApiOpenReport";
            buttonRestApiOpenReport.Size = new System.Drawing.Size(120, 23);
            buttonRestApiOpenReport.TabIndex = 2;
            buttonRestApiOpenReport.Text = "Open last report";
            buttonRestApiOpenReport.UseVisualStyleBackColor = true;
            buttonRestApiOpenReport.Click += ButtonRestApiOpenReportClick;
            labelRestApiLastReport.AutoSize = true;
            labelRestApiLastReport.Location = new System.Drawing.Point(3, 178);
            labelRestApiLastReport.Margin = new Padding(3, 6, 3, 3);
            labelRestApiLastReport.Name = "labelRestApiLastReport";
            labelRestApiLastReport.Size = new System.Drawing.Size(87, 13);
            labelRestApiLastReport.TabIndex = 5;
            labelRestApiLastReport.Text = "Last report path:";
            textBoxRestApiLastReport.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxRestApiLastReport.Location = new System.Drawing.Point(163, 175);
            textBoxRestApiLastReport.Multiline = true;
            textBoxRestApiLastReport.Name = "textBoxRestApiLastReport";
            textBoxRestApiLastReport.ReadOnly = true;
            textBoxRestApiLastReport.ScrollBars = ScrollBars.Vertical;
            textBoxRestApiLastReport.Size = new System.Drawing.Size(532, 44);
            textBoxRestApiLastReport.TabIndex = 6;
            labelSelectClamp.AutoSize = true;
            labelSelectClamp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelSelectClamp.Location = new System.Drawing.Point(3, 3);
            labelSelectClamp.Margin = new Padding(15, 6, 3, 0);
            labelSelectClamp.Name = "labelSelectClamp";
            labelSelectClamp.Size = new System.Drawing.Size(166, 20);
            labelSelectClamp.TabIndex = 4;
            labelSelectClamp.Text = "Please select a clamp.";
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(flowLayoutPanel1);
            Name = KeyStr;
            Size = new System.Drawing.Size(720, 508);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            groupBoxRestApiVerification.ResumeLayout(false);
            groupBoxRestApiVerification.PerformLayout();
            tableLayoutPanelRestApi.ResumeLayout(false);
            tableLayoutPanelRestApi.PerformLayout();
            flowLayoutPanelRestApiProcedure.ResumeLayout(false);
            flowLayoutPanelRestApiProcedure.PerformLayout();
            flowLayoutPanelRestApiButtons.ResumeLayout(false);
            flowLayoutPanelRestApiButtons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
