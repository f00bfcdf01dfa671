/*
 * Shows a wait dialog while a gap checker sets the gap, and closes the dialog when the checker
 * finishes. On Load it starts a named thread that calls SetGapAndWait(this) on the checker. While
 * that runs, InToleranceChanged events update a label with the time still to go. A Completed event
 * closes the form, first showing a warning with the fail reason if the activity did not complete
 * OK. Checker events may arrive on a non-UI thread, so both handlers pass the work to the UI
 * thread with BeginInvoke before touching controls. The override button asks the checker to stop
 * waiting for the gap, and disposal unsubscribes from the checker and clears the reference.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    public class GapSettingStatusForm : Form
    {
        #region Types

        /// <summary>
        /// Signatures used with BeginInvoke to run the Completed and InToleranceChanged work on the
        /// UI thread.
        /// </summary>
        private delegate void ActivityCompletedDelegate(ActivityCompletedEventArgs e);
        private delegate void NoParametersDelegate();

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for GapChecker; this form is subscribed to its events only while it is
        /// non-null.
        /// </summary>
        private GapChecker _gapChecker;

        #endregion

        #region Constructor

        public GapSettingStatusForm(GapChecker gapChecker)
        {
            this.InitializeComponent();

            // InitializeComponent here never assigns components, so a container is created to give
            // Dispose one to release.
            if (this.components == null)
            {
                this.components = new System.ComponentModel.Container();
            }

            // Assigned through the property, not the field, so the checker's events get connected.
            this.GapChecker = gapChecker;
        }
        #endregion

        #region Public Properties

        public GapChecker GapChecker
        {
            get
            {
                return _gapChecker;
            }
            set
            {
                // Unsubscribing from the previous checker first keeps a replaced checker from
                // still closing or updating this form.
                if (_gapChecker != null)
                {
                    DisconnectEvents();
                }

                _gapChecker = value;

                if (_gapChecker != null)
                {
                    ConnectEvents();
                }
            }
        }
        #endregion

        #region Event Handlers
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GapSettingStatusForm));
            this.label1 = new System.Windows.Forms.Label();
            this.overrideButton = new System.Windows.Forms.Button();
            this.labelTimeToGo = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.UseWaitCursor = true;
            // 
            // overrideButton
            // 
            resources.ApplyResources(this.overrideButton, "overrideButton");
            this.overrideButton.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.overrideButton.Name = "overrideButton";
            this.overrideButton.UseVisualStyleBackColor = true;
            this.overrideButton.UseWaitCursor = true;
            this.overrideButton.Click += new System.EventHandler(this.OverrideButtonClick);
            // 
            // labelTimeToGo
            // 
            resources.ApplyResources(this.labelTimeToGo, "labelTimeToGo");
            this.labelTimeToGo.Name = "labelTimeToGo";
            this.labelTimeToGo.UseWaitCursor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelTimeToGo, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // GapSettingStatusForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.SystemColors.Control;
            ControlBox = false;
            this.Controls.Add(this.overrideButton);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "GapSettingStatusForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            this.UseWaitCursor = true;
            Load += new System.EventHandler(this.GapSettingsStatusFormLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        /// <summary>
        /// BeginInvoke queues the call and returns at once, so the raising thread is not blocked
        /// waiting on the UI thread.
        /// </summary>
        private void GapCheckerCompleted(object sender, ActivityCompletedEventArgs e)
        {
            if(InvokeRequired)
            {
                BeginInvoke(
                    new ActivityCompletedDelegate(OnActivityCompleted),
                    e);
            }
            else
            {
                OnActivityCompleted(e);
            }
        }

        private void OnActivityCompleted(ActivityCompletedEventArgs e)
        {
            Trace.WriteLine("OnActivityCompleted");
            // The form closes in both cases; the warning only adds the fail reason before closing.
            if (!e.CompletedOk)
            {
                TAMessageBox.ShowWithRequest(this, Text, e.FailReason, MessageBoxIcon.Warning);
            }
            Close();
        }

        private void GapCheckerInToleranceChanged(object sender, EventArgs e)
        {

            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(InToleranceChanged));
            }
            else
            {
                InToleranceChanged();
            }
        
        }

        /// <summary>
        /// Shows the remaining time only while in tolerance with a positive TimeToGo. TimeToGo is
        /// divided by 1000 and rounded before formatting, so 12,600 gives 13. Otherwise the label
        /// is hidden.
        /// </summary>
        private void InToleranceChanged()
        {
           if(_gapChecker.InTolerance)
            {
                int ttg = _gapChecker.TimeToGo;

                if (ttg > 0)
                {
                    var variablesApp = MainApp.App as IVariablesApp;
                    CheckParameter.ForNull(variablesApp, null);
                    // If the application does not implement IVariablesApp, the label is left
                    // unchanged rather than hidden.
                    if (variablesApp != null)
                    {
                        CheckParameter.ForNull(variablesApp.VariablesHandler, null);
                        var prefs = variablesApp.VariablesHandler.VariablePreferences;

                        var timeVariable = VariablesManager.Instance.FindVariable(ScalarIds.StatusTimeLeft);
                        string text =
                            String.Format(CalroVex.CommonComponents.RheologyGeneral.Properties.Resources.TimeToGo,
                            timeVariable.Format(Math.Round(ttg / 1000.0), prefs, null, false, 0),
                            timeVariable.GetCurrentUnits(prefs, null));
                        labelTimeToGo.Text = text;
                        labelTimeToGo.Visible = true;
                    }
                }
                else
                {
                    labelTimeToGo.Visible = false;
                }
            }
            else
            {
                labelTimeToGo.Visible = false;
            }
        }

        /// <summary>
        /// Call only with a non-null checker; the GapChecker setter checks this before calling.
        /// </summary>
        private void ConnectEvents()
        {
            _gapChecker.Completed +=
                GapCheckerCompleted;
            _gapChecker.InToleranceChanged +=
                GapCheckerInToleranceChanged;
        }

        /// <summary>
        /// Tolerates a null checker, so disposal can run after the reference is already cleared.
        /// </summary>
        private void DisconnectEvents()
        {
            if (_gapChecker != null)
            {
                _gapChecker.Completed -=
                    GapCheckerCompleted;
                _gapChecker.InToleranceChanged -=
                    GapCheckerInToleranceChanged;
            }
        }

        private void OverrideButtonClick(object sender, EventArgs e)
        {
            _gapChecker.OverrideWaitForGap();
        }

        private void GapSettingsStatusFormLoad(object sender, EventArgs e)
        {
            // Starting the work here rather than in the constructor means the form exists to be
            // passed to SetGapAndWait and to receive the Completed close.
            CreateBackgroundThread();
        }

        private void CreateBackgroundThread()
        {
            // IsBackground is not set, so this is a foreground thread and keeps the process alive
            // until SetGapAndWait returns.
            var thread = new System.Threading.Thread(this.SetGapAndWaitMethod);
            thread.Name = "Set gap and wait";

            thread.Start();
        }

        private void SetGapAndWaitMethod()
        {
            // Reads the field on the worker thread, so a checker cleared by disposal before the
            // thread runs makes this do nothing.
            if (_gapChecker != null)
            {
                Trace.WriteLine("SetGapAndWaitMethod start");

                _gapChecker.SetGapAndWait(this);

                Trace.WriteLine("SetGapAndWaitMethod end");
            }
        }
        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Runs for both disposing and finalizer calls, so the checker's events are always
            // detached.
            DisposeMain(disposing);

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        public void DisposeMain(bool disposing)
        {
            DisconnectEvents();
            _gapChecker = null;
        }
        #endregion



        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button overrideButton;
        private System.Windows.Forms.Label labelTimeToGo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
