using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARUI.NonGeometryCalibrations;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Misc.CustomControls;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using static CalroVex.CommonComponents.Graph.Capabilities;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    /// Control for Friction Adjustment.
    /// </summary>
    public class FrictionAdjustmentSection : ArCalibrationSectionBase
    {
        /// <summary>
        /// The maximum number of zones to display on the graph.
        /// </summary>
        private const int MaxZonesOnGraph = 2;

        private delegate void NoParametersDelegate();

        #region Designer variables

        /// <summary>
        /// ControlExpander for the Calibration.
        /// </summary>
        private ControlExpander controlExpander;

        /// <summary>
        /// Panel with the Start and Stop buttons.
        /// </summary>
        private Panel buttonsPanel;

        /// <summary>
        /// Button to Accept the zeroing.
        /// </summary>
        private Button finishAdjustButton;

        /// <summary>
        /// Button to start the calibration.
        /// </summary>
        private Button startButton;

        /// <summary>
        /// Error Provider to show there is a problem with the edited data.
        /// </summary>
        private ErrorProvider errorProvider1;

        /// <summary>
        /// Main panel of the UI.
        /// </summary>
        private FlowLayoutPanel panelCalibration;

        /// <summary>
        /// Panel to stack all panels.
        /// </summary>
        private FlowLayoutPanel panelMain;

        /// <summary>
        /// Graph to show the measured data.
        /// </summary>
        private ElteVan graph;

        /// <summary>
        /// Progress bar to show how far the calibration process has come.
        /// </summary>
        private ProgressBar Link_ARProgress_P;

        /// <summary>
        /// Button to stop the calibration.
        /// </summary>
        private Button stopButton;

        /// <summary>
        /// Panel to show the progress bar.
        /// </summary>
        private FlowLayoutPanel progressPanel;

        /// <summary>
        /// Label to show "progress..." text.
        /// </summary>
        private Label label1;

        /// <summary>
        /// Panel to include start, stop and accept button.
        /// </summary>
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Designer variables

        /// <summary>
        /// Initializes a new instance of the FrictionAdjustmentSection class.
        /// </summary>
        public FrictionAdjustmentSection()
        {
            InitializeComponent();
            Expander = controlExpander;
        }

        /// <summary>
        /// Gets a value indicating whether to close the expander when State is Pass. (Expander will not close if
        /// last calibration was a successful FrictionAdjustmentCalibration)
        /// </summary>
        [Browsable(false)]
        public override bool DoCloseExpander
        {
            get
            {
                // After a successful friction adjustment the expander stays open, so the user
                // still sees the result instead of the section collapsing on Pass.
                if ((CalibrationHandler != null) && CalibrationHandler.IsCompletedSuccessfully)
                {
                    return (false);
                }

                return (base.DoCloseExpander);
            }
        }

        /// <summary>
        /// Gets the MasterForm to use when an instrument is connected.
        /// </summary>
        protected override System.Windows.Forms.Control MasterForm => panelCalibration;

        /// <summary>
        /// Gets the Calibration State.
        /// </summary>
        protected override CalibrationRequiredState CalibrationState => CalibrationRequiredState.Unknown;

        private bool GraphInitialized { get; set; }

        /// <summary>
        /// Gets or sets the delayed update handler that takes care of updating the graph without overloading
        /// the ior when the graph does many updates in a row.
        /// </summary>
        private DelayedUpdateHandler DelayedUpdateHandler { get; set; }

        #region Methods

        /// <summary>
        /// Gets called when the Instrument is Connected.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();

            // The handler is looked up by name; if it is missing or not an ICalibrationBase, the
            // failure is reported and the panel keeps every button disabled.
            CalibrationHandler = ArInstrument.GetHandler("ARFrictionAdjustmentCorrection") as ICalibrationBase;
            CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");
            if (CalibrationHandler != null)
            {
                // handler for changing calibration state
                CalibrationHandler.CalibrationStateChanged += CalibrationHandlerCalibrationStateChanged;

                InitializePanelHelper(Instrument, components, CalibrationHandler.ScalarPool);

                UpdateControls();
            }
        }

        /// <summary>
        /// Called when the user interface controls should be updated.
        /// </summary>
        protected override void UpdateControls()
        {
            // Only the master instance may drive the calibration; any other instance, or no
            // handler, disables all buttons and hides the graph.
            if ((CalibrationHandler != null) && Instrument.IsMaster)
            {
                // update buttons, etc...
                var isBusy = Instrument.IsBusy || Instrument.IsRunning;

                // Accept stays enabled while calibrating, so the user can accept the current
                // adjustment without waiting for the run to end.
                finishAdjustButton.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;
                // Starting is blocked while the instrument is busy or running anything else, even
                // if this calibration is idle.
                startButton.Enabled = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !isBusy;
                stopButton.Enabled = CalibrationHandler.IsCalibrating;

                // Layout is suspended from the outside in and resumed from the inside out, so
                // changing graph and progress visibility causes one layout pass instead of one per
                // panel.
                SuspendLayout();
                panelMain.SuspendLayout();
                panelCalibration.SuspendLayout();

                graph.Visible = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;

                progressPanel.Visible = CalibrationHandler.IsCalibrating;
                panelCalibration.ResumeLayout(false);
                panelCalibration.PerformLayout();
                panelMain.ResumeLayout(false);
                panelMain.PerformLayout();
                ResumeLayout(false);
                PerformLayout();
            }
            else
            {
                finishAdjustButton.Enabled = false;
                startButton.Enabled = false;
                stopButton.Enabled = false;

                graph.Visible = false;
            }

            // CalibrationState is always Unknown here, so this section never reports a required or
            // passed state of its own.
            State = CalibrationState;
        }

        /// <summary>
        /// Gets called when the instrument disconnects.
        /// </summary>
        protected override void Disconnect()
        {
            if (CalibrationHandler != null)
            {
                // handler for changing calibration state
                CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerCalibrationStateChanged;
            }
        }

        /// <summary>
        /// Called when the dispose was called, but the object was not disposed before
        /// </summary>
        /// <param name="disposing">true if the control is disposing (vs. finalizing)</param>
        protected override void DisposeMain(bool disposing)
        {
            // The graph reference is cleared before the update handler is released; disposing the
            // graph itself is left to the components and base disposal.
            graph = null;

            DisposeDelayedUpdateHandler();

            base.DisposeMain(disposing);
        }

        /// <summary>
        /// Called when the calibration state of the handler changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">CalibrationStateChangedEventArgs event parameters.</param>
        private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // State changes may be raised from a non-UI thread; BeginInvoke queues the work on the
            // UI thread without blocking the caller, so control updates never run off the UI
            // thread.
            if (InvokeRequired)
            {
                // call once to get out of non-UI thread
                BeginInvoke(new NoParametersDelegate(OnCalibrationStateChanged));
            }
            else
            {
                OnCalibrationStateChanged();
            }
        }

        /// <summary>
        /// Called when anything about the calibration changed.
        /// </summary>
        private void OnCalibrationStateChanged()
        {
            UpdateOnCalibrationStateChanged();

            // The Initialized state marks the start of a run, so the graph is set up and its
            // curves rebuilt before UpdateControls makes it visible.
            if (CalibrationHandler.CalibratingState == CalibratingState.Calibrating)
            {
                // start of calibration
                InitializeGraph();
                // The handler is created once and reused for later runs; it is only released on
                // Failed, Idle or disposal, after which the next Initialized state creates a
                // new one.
                if (DelayedUpdateHandler == null)
                {
                    // only start that update after the first showing of the graph (got a layout event, which led to a PreferencesChanged)
                    DelayedUpdateHandler = new DelayedUpdateHandler(graph, 1);
                }
                // Updates through the handler start only once this flag is set, which happens
                // after the graph has been initialized for the run.
                DelayedUpdateHandler.DelayedUpdateEnabled = true; // now delayed update thread can start
            }

            UpdateControls();

            // Failed and Idle are final states, so the update handler is released; on Failed
            // the user is also told the calibration failed.
            if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
            {
                DisposeDelayedUpdateHandler();
                InformCalibrationFailed(Resources.FrictionAdjustmentTitle, false);
            }
            else if (CalibrationHandler.CalibratingState == CalibratingState.Idle)
            {
                // no more messages, so get rid of the thread
                DisposeDelayedUpdateHandler();
            }
        }

        /// <summary>
        /// Called when the form loaded.
        /// </summary>
        /// <param name="sender">See Control.Load</param>
        /// <param name="e">See Control.Load</param>
        private void FrictionAdjustmentSectionLoad(object sender, EventArgs e)
        {
            // Skipped in the designer, where there is no instrument or calibration to show.
            if (DesignMode == false)
            {
                // adjust the expander to the passed Showing parameter
                controlExpander.ExpandedState = ShowCalibration;
                UpdateControls();
            }
        }

        /// <summary>
        /// Called when the start button was clicked.
        /// </summary>
        /// <param name="sender">See Control.Click</param>
        /// <param name="e">See Control.Click</param>
        private void StartButtonClick(object sender, EventArgs e)
        {
            StartCalibration(false);
        }

        /// <summary>
        /// Called when the stop button was clicked.
        /// </summary>
        /// <param name="sender">See Control.Click</param>
        /// <param name="e">See Control.Click</param>
        private void StopButtonClick(object sender, EventArgs e)
        {
            CancelCalibration();
        }

        /// <summary>
        /// Called when the finish adjusting button was clicked.
        /// </summary>
        /// <param name="sender">See Control.Click</param>
        /// <param name="e">See Control.Click</param>
        private void FinishAdjustButtonClick(object sender, EventArgs e)
        {
            if (CalibrationHandler != null)
            {
                CalibrationHandler.Accept();
            }
        }

        /// <summary>
        /// Initialize the graph.
        /// </summary>
        private void InitializeGraph()
        {
            // see if we have the necessary information
            if (CalibrationHandler is ICalibrationWithResults calibrationHasResults)
            {
                // Graph settings are applied only on the first run; later runs only swap curves,
                // so the graph does not get slower with repeated use.
                if (!GraphInitialized)
                {
                    graph.BackgroundColor1 = BackColor;
                    graph.BackgroundColor2 = BackColor;

                    IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
                    graph.VariablesHandler = variablesHandler;
                    graph.Preferences = variablesHandler.VariablePreferences;
                    graph.AxisX1.DisplayedVariables.Add(VariableConstants.ZoneTimeSeconds);

                    graph.AxisY1.DisplayedVariables.Add(VariableConstants.Torque);

                    // special settings just for the friction adjustment
                    graph.AxisY1.Scaling.IsManualScale = true;
                    // Torque is shown on a fixed 0 to 50 scale with 5 intervals, giving gridlines
                    // every 10, so the trace does not rescale as data arrives.
                    graph.AxisY1.Scaling.ManualRange = new DoubleRange(0, 50);
                    graph.AxisY1.TickMarkCalculation.LinearTickIntervalCountSpecified = true;
                    graph.AxisY1.TickMarkCalculation.LinearTickIntervalCount = 5;
                    if (graph.AxisY1 is IGridSettings gridSettings)
                    {
                        gridSettings.MajorGridLine = true;
                    }

                    // One 8-point font is shared by labels and major ticks to keep the small graph
                    // readable.
                    FontSettings font = graph.AxisY1.TickMarkPresentation.MajorTickFont;
                    font.Size = 8;
                    graph.AxesCommonSettings.LabelFont = font;
                    graph.AxesCommonSettings.MajorTickFont = font;

                    graph.WhatToDraw.Set(DrawingPart.Header_Outline, false);
                    graph.WhatToDraw.Set(DrawingPart.Header_Testname, false);
                    graph.WhatToDraw.Set(DrawingPart.Header_Filename, false);
                    graph.WhatToDraw.Set(DrawingPart.Header_Date, false);
                    graph.WhatToDraw.Set(DrawingPart.Header_Time, false);

                    graph.Title.Visible = false;

                    graph.AutoSizeAxes = true;

                    // The graph is display only; selection and all commands are turned off so the
                    // user cannot change it during a run.
                    GraphDisallowInterraction();

                    InitializeCurveSettings();

                    GraphInitialized = true;
                }
                else
                {
                    // don't reallocate stuff... just reuse, so the graph doesn't get slower after each use
                    graph.Curves.RemoveAll();
                }

                // Only the first MaxZonesOnGraph result zones (two) are plotted; if the results
                // file holds fewer, only those are added, and an empty file leaves the graph with
                // no curves.
                for (var index = 0; (index < calibrationHasResults.ResultsFile.Count) && (index < MaxZonesOnGraph); index++)
                {
                    IResultsZoneMain zone = calibrationHasResults.ResultsFile[index];
                    graph.Curves.Add(zone.Matrix, GraphCurveSelectionType.DoNotAllowMultiSelect, GraphCurveMoveType.DoNotAllowMove,
                        (IPlottingDataSource)null);
                }
            }
        }

        /// <summary>
        /// Initializes the curve settings to blue color.
        /// </summary>
        private void InitializeCurveSettings()
        {
            graph.CurvesDisplaySettings.AutoGenerateStyle = false;
            if (graph.CurvesDisplaySettings is ICurvesManualSettings settings)
            {
                // Only curve index 0 gets a manual style, and automatic styles are turned off
                // beforehand so the style generator cannot replace it.
                settings.SetManualSettings(0, new CurveSettings(Color.Blue, -1, -1, LineSettings.ThinSolid));
            }
        }

        /// <summary>
        /// Disable any interaction for the graph control.
        /// </summary>
        private void GraphDisallowInterraction()
        {
            graph.WhatCanBeSelected.Set(DrawingPart.Curve, false);
            graph.WhatCanBeSelected.Set(DrawingPart.CurveSyncMarker, false);
            graph.WhatCanBeSelected.Set(DrawingPart.CurveAnalyzeMarker, false);

            graph.Capabilities.AllAllowed = false;
            graph.Capabilities.ClearCommands();
            graph.Capabilities.AllowListedCommands = ListedCommands.None;
        }

        /// <summary>
        /// Cleans up the delayed update handler.
        /// </summary>
        private void DisposeDelayedUpdateHandler()
        {
            if (DelayedUpdateHandler != null)
            {
                // The flag is cleared before Dispose so no further delayed update starts while the
                // handler is being released.
                DelayedUpdateHandler.DelayedUpdateEnabled = false;
                DelayedUpdateHandler.Dispose();
                DelayedUpdateHandler = null;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrictionAdjustmentSection));
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.graph = new CalroVex.CommonComponents.Graph.ElteVan();
            this.progressPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ARProgress_P = new System.Windows.Forms.ProgressBar();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.finishAdjustButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panelCalibration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
            this.progressPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlExpander
            // 
            this.controlExpander.AttachedPanel = panelCalibration;
            resources.ApplyResources(this.controlExpander, "controlExpander");
            this.controlExpander.BackColor = System.Drawing.Color.Transparent;
            this.controlExpander.ExclusiveOpen = true;
            this.controlExpander.ExpandedState = true;
            this.controlExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.controlExpander.ForwardFocus = false;
            this.controlExpander.Name = "controlExpander";
            this.controlExpander.SimpleExpander = true;
            // 
            // panelCalibration
            // 
            resources.ApplyResources(this.panelCalibration, "panelCalibration");
            this.panelCalibration.Controls.Add(this.graph);
            this.panelCalibration.Controls.Add(this.progressPanel);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // graph
            // 
            this.graph.AutoSizeAxes = true;
            this.graph.AxisToLabelSpacing = 800;
            this.graph.BackgroundArea = CalroVex.CommonComponents.Graph.BackgroundArea.SolidColor;
            this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
            this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
            this.graph.DelayedUpdateEnabled = false;
            this.graph.GraphNotDefinedString = "The graph has not been defined yet";
            this.graph.IgnoreDataChangeIfWithinScaleRange = false;
            this.graph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.None;
            this.graph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.None;
            this.graph.IsPrinting = false;
            resources.ApplyResources(this.graph, "graph");
            this.graph.MouseClickPoint = new System.Drawing.Point(0, 0);
            this.graph.Name = "graph";
            this.graph.UseLocalBuffering = true;
            this.graph.YAxesLayout = CalroVex.CommonComponents.Graph.YAxesLayout.Default;
            // 
            // progressPanel
            // 
            resources.ApplyResources(this.progressPanel, "progressPanel");
            this.progressPanel.Controls.Add(this.label1);
            this.progressPanel.Controls.Add(this.Link_ARProgress_P);
            this.progressPanel.Name = "progressPanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ARProgress_P
            // 
            resources.ApplyResources(this.Link_ARProgress_P, "Link_ARProgress_P");
            this.Link_ARProgress_P.Name = "Link_ARProgress_P";
            this.Link_ARProgress_P.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.flowLayoutPanel1);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.startButton);
            this.flowLayoutPanel1.Controls.Add(this.stopButton);
            this.flowLayoutPanel1.Controls.Add(this.finishAdjustButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // startButton
            // 
            resources.ApplyResources(this.startButton, "startButton");
            this.startButton.Name = "startButton";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.StartButtonClick);
            // 
            // stopButton
            // 
            resources.ApplyResources(this.stopButton, "stopButton");
            this.stopButton.Name = "stopButton";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.StopButtonClick);
            // 
            // finishAdjustButton
            // 
            resources.ApplyResources(this.finishAdjustButton, "finishAdjustButton");
            this.finishAdjustButton.Name = "finishAdjustButton";
            this.finishAdjustButton.UseVisualStyleBackColor = true;
            this.finishAdjustButton.Click += new System.EventHandler(this.FinishAdjustButtonClick);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.controlExpander);
            this.panelMain.Controls.Add(this.panelCalibration);
            this.panelMain.Name = "panelMain";
            // 
            // FrictionAdjustmentSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "FrictionAdjustmentSection";
            this.Load += new System.EventHandler(this.FrictionAdjustmentSectionLoad);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
            this.progressPanel.ResumeLayout(false);
            this.progressPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Methods
    }
}
