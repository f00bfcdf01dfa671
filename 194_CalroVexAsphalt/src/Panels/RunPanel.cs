namespace CalroVex.Asphalt.Panels
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using CalroVex.Utils;

    /// <summary>
    /// <see cref="UserControl"/> that provides the interface for an <see cref="AsphaltRun"/>
    /// </summary>
    public class RunPanel : UserControl
    {
        /// <summary>
        /// Current stage control being displayed
        /// </summary>
        private Control currentStageControl;

        /// <summary>
        /// Current stage being displayed
        /// </summary>
        private AsphaltAdd.AsphaltRunStage currentDisplayedRunStage;

        /// <summary>
        /// Designer components container.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Panel hosting the current stage control.
        /// </summary>
        private Panel currentStagePanel;

        /// <summary>
        /// Initializes a new instance of the <see cref="RunPanel"/> class.
        /// </summary>
        public RunPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Delegate for showing a run stage.
        /// </summary>
        /// <param name="isLoading">
        /// True if the panel is loading and should assume nothing is displayed.
        /// </param>
        private delegate void ShowStageDelegate(bool isLoading);

        /// <summary>
        /// Gets or sets the run this panel supports.
        /// </summary>
        public AsphaltRun Handler { get; set; }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Unhooking Load here means a Load raised during teardown cannot resubscribe to the
            // run.
            this.Load -= this.RunPanelLoad;
            if (disposing)
            {
                this.DisposeMain();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Disposes of the <see cref="RunPanel"/>
        /// </summary>
        private void DisposeMain()
        {
            if (this.Handler != null)
            {
                this.Handler.RunStageChanged -= this.HandlerRunStageChanged;
                // The stage control is hosted in currentStagePanel and is disposed with it by the
                // base class, so only the reference is released here.
                this.currentStageControl = null;
                this.Handler = null;
            }
        }

        /// <summary>
        /// Sets the colors of the view components to match the form and initialize the stage panel
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Args of the event.</param>
        private void RunPanelLoad(object sender, EventArgs e)
        {
            this.currentStagePanel.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            this.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            // Handler must be assigned before the panel loads, otherwise this throws.
            this.Handler.RunStageChanged += this.HandlerRunStageChanged;
            // isLoading forces the first view to be built even when the run's stage equals the
            // field's default value, which would otherwise count as already shown.
            this.ShowStage(true);
        }

        /// <summary>
        /// Handles the run stage changing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void HandlerRunStageChanged(object sender, EventArgs e)
        {
            // The run can raise this after the panel is disposed or the run is stopped. Either
            // case would touch a disposed control or a cleared Handler, so the event is ignored.
            AsphaltRun handler = this.Handler;
            if (!this.IsDisposed && handler != null && !handler.Stopped)
            {
                if (MainApp.App.InvokeRequiredForUI)
                {
                    // The stage event can arrive on a worker thread, and WinForms controls may
                    // only be changed on the thread that created them, so the call is marshalled
                    // there.
                    MainApp.App.InvokeForUI(new ShowStageDelegate(this.ShowStage), new object[] { false });
                }
                else
                {
                    this.ShowStage(false);
                }
            }
        }

        /// <summary>
        /// Shows a run stage.
        /// </summary>
        /// <param name="isLoading">
        /// True if the panel is loading and should assume nothing is displayed.
        /// </param>
        private void ShowStage(bool isLoading)
        {
            if (this.IsDisposed || this.Handler == null)
            {
                return;
            }

            AsphaltAdd.AsphaltRunStage stage = this.Handler.RunStage;
            bool stageChanged = this.currentDisplayedRunStage != stage;

            if (isLoading || stageChanged)
            {
                this.currentDisplayedRunStage = stage;

                // Remove the old stage panel if any is present
                if (this.currentStagePanel.Controls.Count > 0)
                {
                    // At most one stage control is hosted at a time, so only index 0 is removed.
                    // It is removed before being disposed so the panel does not keep a disposed
                    // child.
                    this.currentStagePanel.Controls.RemoveAt(0);
                }

                // Dispose of the previous panel if any is present
                if (this.currentStageControl != null)
                {
                    // The field is cleared before Dispose so it never refers to a disposed
                    // control, even if Dispose throws.
                    Control oldControl = this.currentStageControl;
                    this.currentStageControl = null;
                    oldControl.Dispose();
                }

                // Load the stage panel
                this.currentStageControl = this.Handler.GetRunStagePanel();
                // A null result leaves the hosting panel empty for this stage.
                if (this.currentStageControl != null)
                {
                    this.currentStageControl.Dock = DockStyle.Fill;
                    this.currentStagePanel.Controls.Add(this.currentStageControl);
                }
            }
        }

        #region Designer Code

        /// <summary>
        /// Initializes the control.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RunPanel));
            this.currentStagePanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // currentStagePanel
            // 
            this.currentStagePanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.currentStagePanel, "currentStagePanel");
            this.currentStagePanel.Name = "currentStagePanel";
            // 
            // RunPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.currentStagePanel);
            this.DoubleBuffered = true;
            this.Name = "RunPanel";
            this.Load += new System.EventHandler(this.RunPanelLoad);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
