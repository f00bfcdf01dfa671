/*
 * Gives a settings panel a collapsible section that runs an external Python verification script
 * against the connected instrument's REST endpoint and then opens the HTML report the script
 * writes. The section control keeps two pieces of state: the chosen procedure file path and the
 * last report path. It hands every decision to the static runner. RefreshAvailability works out
 * the URL, the status text and which buttons are enabled from licence checks, the host interface
 * and whether files exist. RunVerification asks where to save the report, starts the script with
 * environment variables, and reports completion through callbacks that the section wires to its
 * own text boxes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Misc.CustomControls;
using CalroVex.Utils;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    public class HrRestApiVerificationSection : ArCalibrationSectionBase
    {
        private ErrorProvider errorProvider1;
        private FlowLayoutPanel panelMain;
        private ControlExpander controlExpander;
        private TableLayoutPanel panelContent;
        private Label labelUrl;
        private TextBox textBoxInstrumentUrl;
        private Label labelStatus;
        private TextBox textBoxStatus;
        private Label labelProcedureFile;
        private FlowLayoutPanel flowProcedureFile;
        private TextBox textBoxProcedureFile;
        private Button buttonBrowseProcedureFile;
        private FlowLayoutPanel flowButtons;
        private Button buttonRunExperiment;
        private Button buttonRunFull;
        private Button buttonOpenReport;
        /// <summary>
        /// Empty until a run finishes or times out. It is set only through the setLastReportPath
        /// callback. Open last report is enabled only while this names an existing file.
        /// </summary>
        private string _lastReportPath = "";
        /// <summary>User-selected TRIOS procedure (.tprc) for optional PUT /procedure path-load in full verification.</summary>
        private string _restApiVerificationProcedurePath = "";
        private System.ComponentModel.IContainer components = null;
        private Label labelLastReport;
        private TextBox textBoxLastReport;
        public HrRestApiVerificationSection()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, because controlExpander is created there; assigning
            // it earlier would give the base class null.
            base.Expander = this.controlExpander;
        }
        protected override InstrumentGeneral.CalibrationRequiredState CalibrationState
        {
            get
            {
                // Always None, so this section never reports that a calibration is required;
                // UpdateControls copies this value into base.State.
                return InstrumentGeneral.CalibrationRequiredState.None;
            }
        }
        protected override void OnConnected()
        {
            base.OnConnected();
            this.UpdateControls();
        }
        protected override void UpdateControls()
        {
            this.RefreshVerificationUi();
            base.State = this.CalibrationState;
        }
        private void HrRestApiVerificationSectionLoad(object sender, EventArgs e)
        {
            // Skips the refresh in the designer, where it would query MainApp.App for licences and
            // check the disk for the script.
            if (!this.DesignMode)
            {
                this.RefreshVerificationUi();
            }
        }

        /// <summary>
        /// Pulls URL, status, procedure path and report path into the read-only boxes. Both run
        /// buttons share the single runEnabled flag, and null strings are shown as empty.
        /// </summary>
        private void RefreshVerificationUi()
        {
            HrRestApiVerificationUiRunner.RefreshAvailability(out var url, out var status, out var runEnabled, out var openReportEnabled, this._lastReportPath, this._restApiVerificationProcedurePath);
            this.textBoxInstrumentUrl.Text = url ?? string.Empty;
            this.textBoxStatus.Text = status ?? string.Empty;
            this.textBoxProcedureFile.Text = this._restApiVerificationProcedurePath ?? string.Empty;
            this.textBoxLastReport.Text = this._lastReportPath ?? string.Empty;
            this.buttonRunExperiment.Enabled = runEnabled;
            this.buttonRunFull.Enabled = runEnabled;
            this.buttonOpenReport.Enabled = openReportEnabled;
        }
        private void ButtonRunExperimentClick(object sender, EventArgs e)
        {
            this.RunCore(false);
        }
        private void ButtonRunFullClick(object sender, EventArgs e)
        {
            this.RunCore(true);
        }

        private void RunCore(bool fullMode)
        {
            // Checks availability again just before starting, since the licence, connection or
            // script may have changed since the last refresh. Only the URL is used here;
            // RunVerification repeats the full check and explains any refusal in a message box.
            HrRestApiVerificationUiRunner.RefreshAvailability(out var instrumentUrl, out _, out var runEnabled, out _, this._lastReportPath, this._restApiVerificationProcedurePath);
            if (string.IsNullOrWhiteSpace(instrumentUrl))
            {
                // With no URL there is nothing to run against, so the UI is refreshed to show the
                // current reason and the click ends quietly.
                this.RefreshVerificationUi();
                return;
            }

            // The status and report-path lambdas write to controls directly. The dispatcher built
            // in RunVerification posts completion work through BeginInvoke when it is called off
            // the UI thread. RefreshVerificationUi is passed as the final refresh so the Open last
            // report button picks up the new file.
            HrRestApiVerificationUiRunner.RunVerification(
                fullMode,
                this,
                instrumentUrl,
                this._restApiVerificationProcedurePath,
                msg => this.textBoxStatus.Text = msg,
                path =>
                {
                    this._lastReportPath = path ?? "";
                    this.textBoxLastReport.Text = this._lastReportPath;
                },
                this.RefreshVerificationUi);
        }

        private void ButtonBrowseProcedureFileClick(object sender, EventArgs e)
        {
            // A cancelled or blank selection returns false and keeps the previous path. A
            // successful pick is refreshed so the status note names the new file.
            if (HrRestApiVerificationUiRunner.TryBrowseProcedureFile(this, this._restApiVerificationProcedurePath, out string selectedPath))
            {
                this._restApiVerificationProcedurePath = selectedPath;
                this.textBoxProcedureFile.Text = selectedPath;
                this.RefreshVerificationUi();
            }
        }

        private void ButtonOpenReportClick(object sender, EventArgs e)
        {
            HrRestApiVerificationUiRunner.OpenLastReport(this, this._lastReportPath, msg => this.textBoxStatus.Text = msg);
            // Refreshes even after a failed open, so the button becomes disabled if the report
            // file has since been deleted.
            this.RefreshVerificationUi();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds a two-column table with a fixed 160 px label column and five auto-sized rows. The
        /// expander starts collapsed and is attached to that table. All text boxes are read-only,
        /// so the buttons are the only inputs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.panelMain = new FlowLayoutPanel();
            this.controlExpander = new ControlExpander();
            this.panelContent = new TableLayoutPanel();
            this.labelUrl = new Label();
            this.textBoxInstrumentUrl = new TextBox();
            this.labelStatus = new Label();
            this.textBoxStatus = new TextBox();
            this.labelProcedureFile = new Label();
            this.flowProcedureFile = new FlowLayoutPanel();
            this.textBoxProcedureFile = new TextBox();
            this.buttonBrowseProcedureFile = new Button();
            this.flowButtons = new FlowLayoutPanel();
            this.buttonRunExperiment = new Button();
            this.buttonRunFull = new Button();
            this.buttonOpenReport = new Button();
            this.labelLastReport = new Label();
            this.textBoxLastReport = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.flowProcedureFile.SuspendLayout();
            this.flowButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panelMain
            // 
            this.panelMain.AutoSize = true;
            this.panelMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panelMain.FlowDirection = FlowDirection.TopDown;
            this.panelMain.Location = new System.Drawing.Point(3, 37);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(739, 280);
            this.panelMain.Controls.Add(this.controlExpander);
            this.panelMain.Controls.Add(this.panelContent);
            // 
            // controlExpander
            // 
            this.controlExpander.AttachedPanel = this.panelContent;
            this.controlExpander.AutoSize = true;
            this.controlExpander.ExclusiveOpen = true;
            this.controlExpander.ExpandedState = false;
            this.controlExpander.ExpanderText = "REST API";
            this.controlExpander.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.controlExpander.Location = new System.Drawing.Point(3, 3);
            this.controlExpander.Name = "controlExpander";
            this.controlExpander.SimpleExpander = true;
            this.controlExpander.Size = new System.Drawing.Size(120, 23);
            this.controlExpander.TabIndex = 0;
            // 
            // panelContent
            // 
            this.panelContent.AutoSize = true;
            this.panelContent.ColumnCount = 2;
            this.panelContent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            this.panelContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.panelContent.Controls.Add(this.labelUrl, 0, 0);
            this.panelContent.Controls.Add(this.textBoxInstrumentUrl, 1, 0);
            this.panelContent.Controls.Add(this.labelStatus, 0, 1);
            this.panelContent.Controls.Add(this.textBoxStatus, 1, 1);
            this.panelContent.Controls.Add(this.labelProcedureFile, 0, 2);
            this.panelContent.Controls.Add(this.flowProcedureFile, 1, 2);
            this.panelContent.Controls.Add(this.flowButtons, 1, 3);
            this.panelContent.Controls.Add(this.labelLastReport, 0, 4);
            this.panelContent.Controls.Add(this.textBoxLastReport, 1, 4);
            this.panelContent.Location = new System.Drawing.Point(3, 32);
            this.panelContent.Name = "panelContent";
            this.panelContent.RowStyles.Add(new RowStyle());
            this.panelContent.RowStyles.Add(new RowStyle());
            this.panelContent.RowStyles.Add(new RowStyle());
            this.panelContent.RowStyles.Add(new RowStyle());
            this.panelContent.RowStyles.Add(new RowStyle());
            this.panelContent.Size = new System.Drawing.Size(733, 240);
            this.panelContent.TabIndex = 1;
            // 
            // labelUrl
            // 
            this.labelUrl.AutoSize = true;
            this.labelUrl.Location = new System.Drawing.Point(3, 6);
            this.labelUrl.Margin = new Padding(3, 6, 3, 3);
            this.labelUrl.Name = "labelUrl";
            this.labelUrl.Size = new System.Drawing.Size(114, 13);
            this.labelUrl.TabIndex = 0;
            this.labelUrl.Text = "Instrument REST URL:";
            // 
            // textBoxInstrumentUrl
            // 
            this.textBoxInstrumentUrl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.textBoxInstrumentUrl.Location = new System.Drawing.Point(163, 3);
            this.textBoxInstrumentUrl.Multiline = true;
            this.textBoxInstrumentUrl.Name = "textBoxInstrumentUrl";
            this.textBoxInstrumentUrl.ReadOnly = true;
            this.textBoxInstrumentUrl.ScrollBars = ScrollBars.Vertical;
            this.textBoxInstrumentUrl.Size = new System.Drawing.Size(567, 44);
            this.textBoxInstrumentUrl.TabIndex = 1;
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(3, 56);
            this.labelStatus.Margin = new Padding(3, 6, 3, 3);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(40, 13);
            this.labelStatus.TabIndex = 2;
            this.labelStatus.Text = "Status:";
            // 
            // textBoxStatus
            // 
            this.textBoxStatus.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.textBoxStatus.Location = new System.Drawing.Point(163, 53);
            this.textBoxStatus.MinimumSize = new System.Drawing.Size(0, 48);
            this.textBoxStatus.Multiline = true;
            this.textBoxStatus.Name = "textBoxStatus";
            this.textBoxStatus.ReadOnly = true;
            this.textBoxStatus.ScrollBars = ScrollBars.Vertical;
            this.textBoxStatus.Size = new System.Drawing.Size(567, 52);
            this.textBoxStatus.TabIndex = 3;
            // 
            // labelProcedureFile
            // 
            this.labelProcedureFile.AutoSize = true;
            this.labelProcedureFile.Location = new System.Drawing.Point(3, 114);
            this.labelProcedureFile.Margin = new Padding(3, 6, 3, 3);
            this.labelProcedureFile.Name = "labelProcedureFile";
            this.labelProcedureFile.Size = new System.Drawing.Size(78, 13);
            this.labelProcedureFile.TabIndex = 7;
            this.labelProcedureFile.Text = "Procedure file:";
            // 
            // flowProcedureFile
            // 
            this.flowProcedureFile.AutoSize = true;
            this.flowProcedureFile.Controls.Add(this.textBoxProcedureFile);
            this.flowProcedureFile.Controls.Add(this.buttonBrowseProcedureFile);
            this.flowProcedureFile.Location = new System.Drawing.Point(160, 111);
            this.flowProcedureFile.Margin = new Padding(0);
            this.flowProcedureFile.Name = "flowProcedureFile";
            this.flowProcedureFile.Size = new System.Drawing.Size(573, 29);
            this.flowProcedureFile.TabIndex = 8;
            // 
            // textBoxProcedureFile
            // 
            this.textBoxProcedureFile.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.textBoxProcedureFile.Location = new System.Drawing.Point(3, 3);
            this.textBoxProcedureFile.Name = "textBoxProcedureFile";
            this.textBoxProcedureFile.ReadOnly = true;
            this.textBoxProcedureFile.Size = new System.Drawing.Size(455, 20);
            this.textBoxProcedureFile.TabIndex = 0;
            // 
            // buttonBrowseProcedureFile
            // 
            this.buttonBrowseProcedureFile.AutoSize = true;
            this.buttonBrowseProcedureFile.Location = new System.Drawing.Point(464, 3);
            this.buttonBrowseProcedureFile.Name = "buttonBrowseProcedureFile";
            this.buttonBrowseProcedureFile.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowseProcedureFile.TabIndex = 1;
            this.buttonBrowseProcedureFile.Text = "Browse…";
            this.buttonBrowseProcedureFile.UseVisualStyleBackColor = true;
            this.buttonBrowseProcedureFile.Click += new EventHandler(this.ButtonBrowseProcedureFileClick);
            // 
            // flowButtons
            // 
            this.flowButtons.AutoSize = true;
            this.flowButtons.Controls.Add(this.buttonRunExperiment);
            this.flowButtons.Controls.Add(this.buttonRunFull);
            this.flowButtons.Controls.Add(this.buttonOpenReport);
            this.flowButtons.Location = new System.Drawing.Point(160, 140);
            this.flowButtons.Margin = new Padding(0);
            this.flowButtons.Name = "flowButtons";
            this.flowButtons.Size = new System.Drawing.Size(395, 29);
            this.flowButtons.TabIndex = 4;
            // 
            // buttonRunExperiment
            // 
            this.buttonRunExperiment.AutoSize = true;
            this.buttonRunExperiment.Location = new System.Drawing.Point(3, 3);
            this.buttonRunExperiment.Name = "buttonRunExperiment";
            this.buttonRunExperiment.Size = new System.Drawing.Size(120, 23);
            this.buttonRunExperiment.TabIndex = 0;
            this.buttonRunExperiment.Text = "Configuration only…";
            this.buttonRunExperiment.UseVisualStyleBackColor = true;
            this.buttonRunExperiment.Click += new EventHandler(this.ButtonRunExperimentClick);
            // 
            // buttonRunFull
            // 
            this.buttonRunFull.AutoSize = true;
            this.buttonRunFull.Location = new System.Drawing.Point(129, 3);
            this.buttonRunFull.Name = "buttonRunFull";
            this.buttonRunFull.Size = new System.Drawing.Size(130, 23);
            this.buttonRunFull.TabIndex = 1;
            this.buttonRunFull.Text = "Full verification…";
            this.buttonRunFull.UseVisualStyleBackColor = true;
            this.buttonRunFull.Click += new EventHandler(this.ButtonRunFullClick);
            // 
            // buttonOpenReport
            // 
            this.buttonOpenReport.AutoSize = true;
            this.buttonOpenReport.Location = new System.Drawing.Point(265, 3);
            this.buttonOpenReport.Name = "buttonOpenReport";
            this.buttonOpenReport.Size = new System.Drawing.Size(120, 23);
            this.buttonOpenReport.TabIndex = 2;
            this.buttonOpenReport.Text = "Open last report";
            this.buttonOpenReport.UseVisualStyleBackColor = true;
            this.buttonOpenReport.Click += new EventHandler(this.ButtonOpenReportClick);
            // 
            // labelLastReport
            // 
            this.labelLastReport.AutoSize = true;
            this.labelLastReport.Location = new System.Drawing.Point(3, 178);
            this.labelLastReport.Margin = new Padding(3, 6, 3, 3);
            this.labelLastReport.Name = "labelLastReport";
            this.labelLastReport.Size = new System.Drawing.Size(87, 13);
            this.labelLastReport.TabIndex = 5;
            this.labelLastReport.Text = "Last report path:";
            // 
            // textBoxLastReport
            // 
            this.textBoxLastReport.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.textBoxLastReport.Location = new System.Drawing.Point(163, 175);
            this.textBoxLastReport.Multiline = true;
            this.textBoxLastReport.Name = "textBoxLastReport";
            this.textBoxLastReport.ReadOnly = true;
            this.textBoxLastReport.ScrollBars = ScrollBars.Vertical;
            this.textBoxLastReport.Size = new System.Drawing.Size(567, 44);
            this.textBoxLastReport.TabIndex = 6;
            // 
            // HrRestApiVerificationSection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.HeaderText = "REST API verification";
            this.MinimumSize = new System.Drawing.Size(671, 80);
            this.Name = "HrRestApiVerificationSection";
            this.Size = new System.Drawing.Size(745, 320);
            this.Load += new EventHandler(this.HrRestApiVerificationSectionLoad);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.flowProcedureFile.ResumeLayout(false);
            this.flowProcedureFile.PerformLayout();
            this.flowButtons.ResumeLayout(false);
            this.flowButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Starts the standalone HR validation script (RestApiVerification\Hr\run_hr_rest_validation_report.py) and refreshes UI state.
    /// </summary>
    internal static class HrRestApiVerificationUiRunner
    {
        /// <summary>
        /// Receives the procedure path in the script's environment, but only when a non-blank path
        /// was chosen.
        /// </summary>
        private const string HrRestVerificationExperimentPathEnvironmentVariable = "HR_REST_VERIFICATION_EXPERIMENT_PATH";
        /// <summary>
        /// Set to "full" or "configuration" to tell the script which checks to run.
        /// </summary>
        private const string TriosRestVerificationModeEnvironmentVariable = "TRIOS_REST_VERIFICATION_MODE";
        /// <summary>
        /// Timeouts are whole minutes. They are passed to StartWaitAndNotify and repeated in the
        /// timeout message.
        /// </summary>
        private const int ConfigurationVerificationTimeoutMinutes = 20;
        private const int FullVerificationTimeoutMinutes = 30;
        /// <summary>
        /// Option key identifier passed unchanged to IsOptionKeysEnabled.
        /// </summary>
        private const long RestApiOptionKey = 8589934592L;

        internal static void RefreshAvailability(
            out string instrumentUrl,
            out string statusMessage,
            out bool runEnabled,
            out bool openReportEnabled,
            string lastReportPath,
            string procedureFilePath)
        {
            // Every output starts empty or false, so any early return leaves both buttons
            // disabled. Open last report is then off even if a report file exists.
            instrumentUrl = "";
            statusMessage = "";
            runEnabled = false;
            openReportEnabled = false;

            // The checks run in a fixed order, and the first failure sets the status and stops. If
            // the app does not implement IKeyedOptionsApp, this check is skipped rather than
            // failed.
            if (MainApp.App is IKeyedOptionsApp keyedOptionsApp && !keyedOptionsApp.IsOptionKeysEnabled(RestApiOptionKey))
            {
                statusMessage = "REST API verification requires the REST API option key. Enable the option in TRIOS licensing.";
                return;
            }

            // Also skipped when the app lacks IRestApiLicenseContext.
            if (MainApp.App is IRestApiLicenseContext licenseContext && !licenseContext.IsRestApiHttpListenerPermitted())
            {
                statusMessage = "REST API is not licensed for the current instrument connection. Use a serial-matched key, a demo key, disconnect the instrument, or use offline mode.";
                return;
            }

            // Unlike the two checks above, a host without this interface blocks verification
            // entirely.
            if (!(MainApp.App is CalroVex.Common.PublicInterfaces.RestApi.IHrRestApiVerificationHost host))
            {
                statusMessage = "This application host does not support REST API verification.";
                return;
            }

            string url = null;
            string warning = null;
            if (!host.TryGetHrInstrumentRestVerificationBaseUrl(out url, out warning))
            {
                // The host's warning becomes the status text, and a null warning shows as blank.
                statusMessage = warning ?? "";
                return;
            }

            // The URL is recorded before the script check, so the URL box still shows it when the
            // script is missing and running is disabled.
            instrumentUrl = url ?? "";

            string scriptPath = GetHrRestApiVerificationScriptPath();
            if (!System.IO.File.Exists(scriptPath))
            {
                statusMessage = "Verification script was not found next to TRIOS (expected RestApiVerification\\Hr\\run_hr_rest_validation_report.py).";
            }
            else
            {
                // Three cases for the procedure note. A blank path says the load is skipped; an
                // existing file is named by file name only; a missing file is named by its full
                // path.
                string procedureHint = procedureFilePath ?? string.Empty;
                string restApiNote = string.IsNullOrWhiteSpace(procedureHint)
                    ? "Full verification skips PUT /procedure path-load until you choose a .tprc procedure file (Browse…)."
                    : (System.IO.File.Exists(procedureHint)
                        ? "Full verification PUT /procedure path-load uses \"" + System.IO.Path.GetFileName(procedureHint) + "\"."
                        : "Full verification skips PUT /procedure path-load (procedure file not found: " + procedureHint + ").");
                statusMessage =
                    "Ready. Connect TRIOS to the HR wire simulator (RunSimulators.bat → HR30 on port 20010 via QuadaRio) with REST API enabled. " +
                    "\"Configuration only\" runs status, experiment/sample/procedure, and common API (info, UI enable, auth) — no motion or test run. " +
                    "\"Full verification\" adds subsystem status reads, 4xx validation, and optional procedure load via PUT /procedure (not motion POSTs). " +
                    restApiNote +
                    " Full verification creates or activates the Experiment tab automatically for geometry REST calls; keep TRIOS responsive (do not block the UI with modal dialogs). Save the HTML report when prompted.";
            }

            // Both conditions are needed. For example, a valid URL with no script file on disk
            // gives runEnabled false even though the URL is shown.
            runEnabled = !string.IsNullOrWhiteSpace(instrumentUrl) && System.IO.File.Exists(scriptPath);
            openReportEnabled = !string.IsNullOrWhiteSpace(lastReportPath) && System.IO.File.Exists(lastReportPath);
        }

        internal static string GetHrRestApiVerificationScriptPath()
        {
            // Resolved from the AppDomain base directory, not the current working directory, so it
            // does not depend on how the application was launched.
            return System.IO.Path.Combine(
                System.AppDomain.CurrentDomain.BaseDirectory,
                "RestApiVerification",
                "Hr",
                "run_hr_rest_validation_report.py");
        }

        /// <summary>Picks a TRIOS procedure file to pass as HR_REST_VERIFICATION_EXPERIMENT_PATH for optional PUT /procedure path-load.</summary>
        internal static bool TryBrowseProcedureFile(
            System.Windows.Forms.Control uiOwner,
            string currentPath,
            out string selectedPath)
        {
            // Stays null on every false return.
            selectedPath = null;

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "TRIOS procedure (*.tprc)|*.tprc|All files (*.*)|*.*";
                ofd.Title = "Select procedure file for REST API verification";
                // Reopens where the previous file was, if its folder still exists, and preselects
                // its name. Without a previous file, the dialog starts in a fixed subfolder of the
                // common application data folder when that exists.
                if (!string.IsNullOrWhiteSpace(currentPath))
                {
                    string dir = System.IO.Path.GetDirectoryName(currentPath);
                    if (!string.IsNullOrEmpty(dir) && System.IO.Directory.Exists(dir))
                    {
                        ofd.InitialDirectory = dir;
                    }

                    ofd.FileName = System.IO.Path.GetFileName(currentPath);
                }
                else
                {
                    string commonDocs = System.IO.Path.Combine(
                        System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                        "CalroVex",
                        "TRIOS");
                    if (System.IO.Directory.Exists(commonDocs))
                    {
                        ofd.InitialDirectory = commonDocs;
                    }
                }

                DialogResult result = ofd.ShowDialog(uiOwner);
                if (result != DialogResult.OK)
                {
                    return false;
                }

                selectedPath = ofd.FileName;
                // False also for OK with a blank file name, so callers never receive an empty
                // path.
                return !string.IsNullOrWhiteSpace(selectedPath);
            }
        }

        internal static void RunVerification(
            bool fullMode,
            System.Windows.Forms.Control uiOwner,
            string instrumentUrl,
            string procedureFilePath,
            System.Action<string> setStatusMessage,
            System.Action<string> setLastReportPath,
            System.Action refreshAvailability)
        {
            // Passes an empty report path because only runEnabled and the status text matter here.
            // When running is not possible, the status explains why in the box below.
            RefreshAvailability(out _, out string statusMessage, out bool runEnabled, out _, "", procedureFilePath);
            if (!runEnabled)
            {
                TAMessageBox.Show(uiOwner, "REST API verification", 
                    statusMessage, 
                    MessageBoxIcon.Information);
                return;
            }

            string scriptPath = GetHrRestApiVerificationScriptPath();

            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "HTML report (*.html)|*.html|All files (*.*)|*.*";
                // Default file names and titles differ by mode, so reports from the two modes are
                // not saved over each other by default.
                sfd.FileName = fullMode ? "hr_rest_full_verification_report.html" : "hr_rest_configuration_verification_report.html";
                sfd.Title = fullMode ? "Save HR REST full verification report" : "Save HR REST configuration verification report";

                DialogResult dlg = sfd.ShowDialog(uiOwner);
                if (dlg != DialogResult.OK)
                {
                    return;
                }

                string reportPath = sfd.FileName;
                // The script runs from its own folder. The base directory is the fallback when
                // GetDirectoryName returns null.
                string workDir = System.IO.Path.GetDirectoryName(scriptPath) ?? System.AppDomain.CurrentDomain.BaseDirectory;

                Process process = null;
                // Tries each Python launch candidate in order. The environment variables are set
                // on each candidate before starting it, the first candidate that yields a process
                // wins, and exceptions are swallowed so the next candidate is tried.
                foreach (var windowedPython in CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi.TriosBundledPython312Resolver.EnumerateRestApiVerificationPythonVisibleConsoleCandidates(scriptPath, reportPath, workDir))
                {
                    windowedPython.EnvironmentVariables["TRIOS_HR_BASE_URL"] = instrumentUrl;
                    windowedPython.EnvironmentVariables[TriosRestVerificationModeEnvironmentVariable] = fullMode ? "full" : "configuration";
                    if (!string.IsNullOrWhiteSpace(procedureFilePath))
                    {
                        windowedPython.EnvironmentVariables[HrRestVerificationExperimentPathEnvironmentVariable] = procedureFilePath;
                    }

                    try
                    {
                        process = Process.Start(windowedPython);
                        if (process != null)
                        {
                            break;
                        }
                    }
                    catch
                    {
                        process = null;
                    }
                }

                // Reached when no candidates were offered or every start failed or threw.
                if (process == null)
                {
                    TAMessageBox.Show(uiOwner, "REST API verification", 
                        "Could not start the verification script (no Python launch succeeded). Install Python 3.12.x, ensure PATH includes python312.exe or the py launcher, or set environment variable TRIOS_PYTHON312_EXE to your python.exe before starting TRIOS.", 
                        MessageBoxIcon.Warning);
                    return;
                }

                TimeSpan timeout = TimeSpan.FromMinutes(fullMode ? FullVerificationTimeoutMinutes : ConfigurationVerificationTimeoutMinutes);
                // Ceiling turns the span back into a whole number for the message. Full mode gives
                // 30, configuration mode 20.
                int waitMinutesText = (int)Math.Ceiling(timeout.TotalMinutes);

                CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi.RestApiVerificationProcessRunner.StartWaitAndNotify(
                    process,
                    timeout,
                    "HR",
                    action =>
                    {
                        // Posts the action to the UI thread when called from another thread;
                        // otherwise it runs inline.
                        if (uiOwner.InvokeRequired)
                        {
                            uiOwner.BeginInvoke(action);
                        }
                        else
                        {
                            action();
                        }
                    },
                    (timedOut, exitCode) =>
                    {
                        try
                        {
                            if (timedOut)
                            {
                                string timeoutMessage = string.Format(
                                    "Verification timed out after {0} minutes.",
                                    waitMinutesText);
                                setStatusMessage(timeoutMessage);
                                // The report path is recorded even on timeout. Whether it can be
                                // opened is decided later by File.Exists in RefreshAvailability.
                                setLastReportPath(reportPath);

                                TAMessageBox.Show(uiOwner, "REST API verification", timeoutMessage, MessageBoxIcon.Warning);
                                return;
                            }

                            setLastReportPath(reportPath);

                            // Built from the exit code. Exit code 0 gets an Information icon, and
                            // any other code gets Warning.
                            string finalMessage = CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi.RestApiVerificationExitCodes.FormatCompletionStatusMessage(exitCode, reportPath);

                            setStatusMessage(finalMessage);
                            TAMessageBox.Show(uiOwner, "REST API verification", finalMessage, exitCode == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                        }
                        finally
                        {
                            // In finally, so the buttons are refreshed even when a message or
                            // callback throws.
                            refreshAvailability?.Invoke();
                        }
                    });
            }
        }

        internal static void OpenLastReport(
            System.Windows.Forms.Control uiOwner,
            string lastReportPath,
            System.Action<string> setStatusMessage)
        {
            // A blank or missing file only updates the status; no dialog is shown.
            if (string.IsNullOrWhiteSpace(lastReportPath) || !System.IO.File.Exists(lastReportPath))
            {
                setStatusMessage?.Invoke("No saved report file found.");
                return;
            }

            try
            {
                // UseShellExecute opens the report with the system's default handler for its file
                // type. The returned Process may be null, hence the null-conditional. It is
                // disposed at once because it is not tracked.
                Process.Start(new ProcessStartInfo
                {
                    FileName = lastReportPath,
                    UseShellExecute = true
                })?.Dispose();
            }
            catch (Exception ex)
            {
                TAMessageBox.Show(uiOwner, "REST API verification", "Could not open the report: " + ex.Message, MessageBoxIcon.Error);
            }
        }
    }
}
