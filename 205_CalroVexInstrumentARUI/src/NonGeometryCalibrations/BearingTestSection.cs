/*
 * A WinForms section that drives a bearing-test calibration through the instrument's
 * "ARBearingTest" handler and shows its progress. On connection it looks up the handler and
 * subscribes to its state-change event. Each state change is marshalled to the UI thread, where it
 * rebuilds the graph of up to two result curves, starts or stops a half-second idle tick that
 * pushes elapsed seconds into the progress scalar, and refreshes the controls. UpdateControls
 * reads the handler's flags and current stage, and from them sets which buttons and check boxes
 * are enabled and whether the stage label, graph and progress bar are shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using static CalroVex.CommonComponents.Graph.Capabilities;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    /// <summary>
    /// Relies on the base class for the instrument, the CalibrationHandler property, the start,
    /// cancel and messaging helpers, and panel binding through InitializePanelHelper.
    /// </summary>
    public class BearingTestSection : ArCalibrationSectionBase
    {
        /// <summary>
        /// Caps both the number of result curves plotted and the style slots filled in
        /// InitializeCurveSettings, which sets slots 0 and 1.
        /// </summary>
        private const int MaxZonesOnGraph = 2;
        private CalroVex.Misc.CustomControls.ControlExpander controlExpander;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.FlowLayoutPanel panelCalibration;
        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private CalroVex.CommonComponents.Graph.ElteVan graph;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Panel panelResiduals;
        private System.Windows.Forms.CheckBox Link_ARBearingTestResidualsRequired_E;
        private System.Windows.Forms.Label labelRunningState;
        private System.Windows.Forms.ProgressBar Link_ARProgress_P;
        private System.Windows.Forms.CheckBox Link_ARBearingTestFrictionCorrectionEnabled_E;
        /// <summary>
        /// Owns the designer components, such as errorProvider1, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public BearingTestSection()
        {
            InitializeComponent();
            // Hands the designer-created expander to the base class so it can be opened and closed
            // through the base.
            this.Expander = this.controlExpander;
        }

        protected override Control MasterForm
        {
            get { return this.panelCalibration; }
        }

        /// <summary>
        /// Always reports NoCalibrationRequired, so UpdateControls pushes that same value into
        /// State every time it runs.
        /// </summary>
        protected override CalibrationRequiredState CalibrationState
        {
            get
            {
                return CalibrationRequiredState.NoCalibrationRequired;
            }
        }

        /// <summary>
        /// Set once the first InitializeGraph run has applied the axis, font and interaction
        /// settings; later runs only clear and re-add curves.
        /// </summary>
        private bool GraphInitialized
        {
            get;
            set;
        }

        /// <summary>
        /// Created lazily when calibration starts and disposed when it fails or completes, or when
        /// the section is disposed.
        /// </summary>
        private DelayedUpdateHandler DelayedUpdateHandler
        {
            get;
            set;
        }

        private IBearingTest BearingTestHandler
        {
            get;
            set;
        }

        /// <summary>
        /// Guards StopIdleProcessing so that it removes the idle client only after
        /// StartIdleProcessing has added it.
        /// </summary>
        private bool IdleProcessingStarted
        {
            get;
            set;
        }

        protected override void OnConnected()
        {
            base.OnConnected();

            // A missing handler, or one that is not an ICalibrationBase, leaves CalibrationHandler
            // null, so nothing is subscribed and UpdateControls takes its disabled branch.
            CalibrationHandler = ArInstrument.GetHandler("ARBearingTest") as ICalibrationBase;
            CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");

            if (CalibrationHandler != null)
            {
                // Can still be null when the handler lacks the bearing-test interface;
                // UpdateControls and OnCalibrationStateChanged check for that before reading Stage
                // or PromptToRemap.
                BearingTestHandler = CalibrationHandler as IBearingTest;
                CheckParameter.ForAsFailure(BearingTestHandler, "CalibrationHandler as IBearingTest");

                // Removed again in Disconnect, because the handler would otherwise keep a
                // reference to this section.
                CalibrationHandler.CalibrationStateChanged += new EventHandler<CalibrationStateChangedEventArgs>(calibrationHandler_CalibrationStateChanged);
                InitializePanelHelper(this.Instrument, this.components, CalibrationHandler.ScalarPool);

                // Brings the controls in line with the handler's current state straight after
                // connecting, without waiting for the first state-change event.
                UpdateControls();
            }
        }

        protected override void UpdateControls()
        {
            // Only the master instrument gets live controls; any other instrument falls through to
            // the branch that disables all buttons.
            if (CalibrationHandler != null && this.Instrument.IsMaster)
            {
                // An instrument that is busy or running blocks both a new start and changes to the
                // two option check boxes.
                bool busy = this.Instrument.IsBusy || this.Instrument.IsRunning;

                // Cancel stays available while the handler is waiting for acceptance as well as
                // while it is measuring.
                cancelButton.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;

                // A completed run may be started again, but only while the instrument is free and
                // the application allows calibration.
                startButton.Enabled = ((CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) &&
                                       !busy && CalroVex.Utils.MainApp.App.GuardianCanCalibrate);

                saveButton.Enabled = CalibrationHandler.IsCompleted;

                // Layout is suspended from the outermost container inward and resumed from the
                // innermost outward, so the many visibility changes below trigger a single layout
                // pass.
                this.SuspendLayout();
                this.panelMain.SuspendLayout();
                this.panelCalibration.SuspendLayout();

                // Set the frame labels based on the stage 
                bool learningStage = false;
                // True when the stage is above None in enum order; combined with learningStage
                // below, it decides whether the graph or the progress bar is shown.
                bool isStage = false;

                if (BearingTestHandler != null)
                {
                    switch (BearingTestHandler.Stage)
                    {
                        case BearingTestStage.FrictionCalibration:
                            this.labelRunningState.Text = Resources.BearingTestFrictionCalibration;
                            learningStage = true;
                            break;

                        case BearingTestStage.Initializing:
                            this.labelRunningState.Text = Resources.BearingTestInitializing;
                            break;

                        case BearingTestStage.ClockWise:
                            this.labelRunningState.Text = Resources.BearingTestClockwiseData;
                            break;

                        case BearingTestStage.CounterClockWise:
                            this.labelRunningState.Text = Resources.BearingTestCounterClockwiseData;
                            break;

                        case BearingTestStage.ClockWiseResiduals:
                            this.labelRunningState.Text = Resources.BearingTestResidualsMapping;
                            learningStage = true;
                            break;

                        case BearingTestStage.CounterClockWiseResiduals:
                            this.labelRunningState.Text = Resources.BearingTestResidualsData;
                            learningStage = true;
                            break;

                        default:
                            this.labelRunningState.Text = string.Empty;
                            break;
                    }

                    // Any stage not handled by the switch, None included, leaves the label empty.
                    isStage = (BearingTestHandler.Stage > BearingTestStage.None);
                    // The stage label shows only while measuring, so the text set for a finished
                    // run stays hidden.
                    this.labelRunningState.Visible = CalibrationHandler.IsCalibrating;
                    // The two option check boxes share the start button's rule, so options can
                    // only be changed while no run is in progress.
                    Link_ARBearingTestResidualsRequired_E.Enabled = ((CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) &&
                                       !busy && CalroVex.Utils.MainApp.App.GuardianCanCalibrate);
                    Link_ARBearingTestFrictionCorrectionEnabled_E.Enabled = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) &&
                                       !busy && CalroVex.Utils.MainApp.App.GuardianCanCalibrate;
                }
                else
                {
                    this.labelRunningState.Visible = false;
                    Link_ARBearingTestResidualsRequired_E.Enabled = false;
                    Link_ARBearingTestFrictionCorrectionEnabled_E.Enabled = false;
                }

                // Set the graph visibility
                this.graph.Visible = ((CalibrationHandler.IsCalibrating && isStage && !learningStage) || CalibrationHandler.IsCompleted);

                // The graph and the progress bar take turns during a run. In FrictionCalibration
                // or either residuals stage, learningStage is true, so the bar shows and the graph
                // hides. In ClockWise the graph shows and the bar hides. After completion the
                // graph shows and the bar stays hidden.
                this.Link_ARProgress_P.Visible = (CalibrationHandler.IsCalibrating && learningStage);

                this.panelCalibration.ResumeLayout(false);
                this.panelCalibration.PerformLayout();
                this.panelMain.ResumeLayout(false);
                this.panelMain.PerformLayout();
                this.ResumeLayout(false);
                this.PerformLayout();
            }
            else
            {
                // With no handler, or on a non-master instrument, everything is disabled and the
                // graph is hidden. The check boxes and label keep whatever state they already had.
                cancelButton.Enabled = false;
                startButton.Enabled = false;
                saveButton.Enabled = false;
                this.graph.Visible = false;

            }

            // Runs on both branches, so State is refreshed even when the controls are disabled.
            this.State = CalibrationState;
        }

        /// <summary>
        /// Lets the parameterless OnCalibrationStateChanged be passed to BeginInvoke.
        /// </summary>
        private delegate void NoParametersDelegate();

        private void calibrationHandler_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // The handler can raise its event off the UI thread. BeginInvoke queues the update on
            // the control's thread without blocking the caller.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoParametersDelegate(this.OnCalibrationStateChanged));
            }
            else
            {
                this.OnCalibrationStateChanged();
            }
        }

        private void OnCalibrationStateChanged()
        {
            // The base-class bookkeeping runs before the graph and idle work, and before
            // UpdateControls reads the new flags.
            UpdateOnCalibrationStateChanged();

            // Every entry into Calibrating rebuilds the curves, because each stage change raises
            // this event again.
            if (CalibrationHandler.CalibratingState == CalibratingState.Calibrating)
            {
                InitializeGraph();

                if (this.DelayedUpdateHandler == null)
                {
                    // The second argument is passed unchanged to the DelayedUpdateHandler
                    // constructor; it is created once per run and reused across stages.
                    this.DelayedUpdateHandler = new DelayedUpdateHandler(this.graph, 1);
                }

                this.DelayedUpdateHandler.DelayedUpdateEnabled = true;

                // The idle tick feeds the progress bar only during friction calibration. Every
                // other stage stops it, and so does leaving the calibrating state.
                if (BearingTestHandler.Stage == BearingTestStage.FrictionCalibration)
                {
                    StartIdleProcessing();
                }
                else
                {
                    StopIdleProcessing();
                }
            }
            else // done, re-enable buttons
            {
                StopIdleProcessing();
            }

            UpdateControls();

            // Both failure and completion drop the delayed updater. The next run creates a new one
            // through the lazy check above.
            if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
            {
                // no need to keep this, because data will not get saved
                DisposeDelayedUpdateHandler();

                InformCalibrationFailed(Resources.BearingTestTitle, false);
            }
            else if (CalibrationHandler.CalibratingState == CalibratingState.Completed)
            {
                DisposeDelayedUpdateHandler();

                // Prompt to map
                if (BearingTestHandler != null)
                {
                    // Compared with true, which also covers a nullable flag; the remap prompt
                    // appears only after a completed run.
                    if (BearingTestHandler.PromptToRemap == true)
                    {
                        DisplayMessageToUser(Resources.BearingTestTitle, Resources.PromptRotationalMapping, false);
                    }
                }
            }
        }

        private void BearingTestSectionLoad(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                // Skipped in the designer, where no instrument state is available.
                this.controlExpander.ExpandedState = this.ShowCalibration;
                UpdateControls();
            }
        }

        private void StartButtonClick(object sender, EventArgs e)
        {
            StartCalibration(false);
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            CancelCalibration();
        }

        private void SaveButtonClick(object sender, EventArgs e)
        {
            // The handler is copied to a local so that the null check and the call use the same
            // reference.
            var instance = BearingTestHandler;
            if (instance != null)
            {
                instance.SaveResults();
            }
        }

        /// <summary>
        /// Initializes the graph.
        /// </summary>
        private void InitializeGraph()
        {
            // Some of these settings have already been done in the designer but they may be overriden if the user doesn't use the visual designer
            var calibrationResults = CalibrationHandler as ICalibrationWithResults;

            // When the handler provides no results, the graph is left exactly as it was.
            if (calibrationResults != null)
            {
                // The full setup runs only once per section instance; later calls only clear
                // curves so the next run can add its own.
                if (!GraphInitialized)
                {
                    // Basic Settings
                    graph.BackgroundColor1 = this.BackColor;
                    graph.BackgroundColor2 = this.BackColor;

                    // Variables and Preferences
                    IVariablesHandler variableHandler = ApplicationHelper.VariablesHandler;
                    graph.VariablesHandler = variableHandler;
                    graph.Preferences = variableHandler.VariablePreferences;

                    // X Axis
                    graph.AxisX1.DisplayedVariables.Add(VariableConstants.Displacement);
                    graph.AxisX1.TickMarkPresentation.LabelStyle = TickLabelStyle.LabelOnMajorTicks;

                    // Y Axis (Secondary)
                    graph.AxisY1.DisplayedVariables.Add(VariableConstants.Torque);
                    graph.AxisY1.TickMarkPresentation.LabelStyle = TickLabelStyle.LabelOnMajorTicks;

                    // Remaining Configurations
                    graph.AxisX1.Scaling.IsManualScale = true;
                    // Fixes the X axis to a single revolution, 0 to 2π, in place of autoscaling.
                    graph.AxisX1.Scaling.ManualRange = new DoubleRange(0.0, 2.0 * Math.PI);
                    FontSettings settings = graph.AxisY1.TickMarkPresentation.MajorTickFont;
                    settings.Size = 8; // Set a Font
                    graph.AxesCommonSettings.MajorTickFont = settings;
                    graph.AxesCommonSettings.LabelFont = settings;
                    graph.WhatToDraw.Set(DrawingPart.AxisX2Ticks, false);
                    graph.WhatToDraw.Set(DrawingPart.AxisY2Ticks, false);
                    graph.WhatToDraw.Set(DrawingPart.AxisY3Ticks, false);
                    graph.WhatToDraw.Set(DrawingPart.XYZPlane, false);
                    graph.WhatToDraw.Set(DrawingPart.SelectedCurveCross, false);
                    graph.Title.Visible = false;
                    graph.AutoSizeAxes = true;

                    GraphDisallowInterraction();
                    GraphInitialized = true;
                }
                else
                {
                    // Update the graph : Clear previously added curve (if any) and add to the graph the new added curve
                    graph.Curves.RemoveAll();
                }

                // Adds at most MaxZonesOnGraph curves. Three results plot the first two, and an
                // empty results file leaves the graph blank.
                for (int index = 0; index < calibrationResults.ResultsFile.Count && index < MaxZonesOnGraph; index++)
                {
                    graph.Curves.Add(calibrationResults.ResultsFile[index].Matrix, GraphCurveSelectionType.SnapToPoints, GraphCurveMoveType.OnlyX);
                }

                InitializeCurveSettings();
            }
        }

        private void InitializeCurveSettings()
        {
            // Automatic styling is turned off so that the manual red and blue settings below take
            // effect for curves 0 and 1.
            graph.CurvesDisplaySettings.AutoGenerateStyle = false;

            // For each ResultZone set a different style
            var curvesDsplaySettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
            CheckParameter.ForAsFailure(curvesDsplaySettings, "curvesDsplaySettings as ICurvesManualSettings");
            if (curvesDsplaySettings != null)
            {
                // Set curve setting wanted for each curve
                curvesDsplaySettings.SetManualSettings(0, new CurveSettings(Color.Red, -1, -1, LineSettings.ThinSolid));
                curvesDsplaySettings.SetManualSettings(1, new CurveSettings(Color.Blue, -1, -1, LineSettings.ThinSolid));
            }
        }

        private void GraphDisallowInterraction()
        {
            // Together with the capability reset below, this turns the graph into a read-only
            // display, so no point or curve can be picked or moved.
            graph.WhatCanBeSelected.Set(DrawingPart.Curve, false);
            graph.WhatCanBeSelected.Set(DrawingPart.SelectedCurveCross, false);
            graph.WhatCanBeSelected.Set(DrawingPart.GraphPoint, false);

            // Disable Interactions on the Graph
            graph.Capabilities.AllAllowed = false;
            // Commands are cleared and then disallowed, leaving no listed command available.
            graph.Capabilities.ClearCommands();
            graph.Capabilities.AllowListedCommands = ListedCommands.None;
        }

        protected override void Disconnect()
        {
            if (CalibrationHandler != null)
            {
                // A freshly created delegate still removes the earlier subscription, because
                // delegate equality compares target and method.
                CalibrationHandler.CalibrationStateChanged -= new EventHandler<CalibrationStateChangedEventArgs>(calibrationHandler_CalibrationStateChanged);
            }
        }

        protected override void DisposeMain(bool disposing)
        {
            // The graph field is cleared before the delayed updater, which was built around the
            // graph, is disposed.
            graph = null;

            DisposeDelayedUpdateHandler();
            StopIdleProcessing();

            base.DisposeMain(disposing);
        }

        private void DisposeDelayedUpdateHandler()
        {
            if (DelayedUpdateHandler != null)
            {
                // Updates are switched off before disposal so that no pending refresh runs against
                // the graph.
                DelayedUpdateHandler.DelayedUpdateEnabled = false;
                DelayedUpdateHandler.Dispose();
                DelayedUpdateHandler = null;
            }
        }

        /// <summary>
        /// Registers OnIdleTick with the application's idle scheduler, passing 5 and a 500 ms
        /// TimeSpan, and records that the registration exists.
        /// </summary>
        private void StartIdleProcessing()
        {
            // subscribe to idle tick (reduced rate)
            CalroVex.Utils.MainApp.App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 0, 0, 500), OnIdleTick);
            IdleProcessingStarted = true;
        }

        private void StopIdleProcessing()
        {
            // A stop before any start, or a second stop, does nothing.
            if (IdleProcessingStarted)
            {
                // stop subscription to idle tick
                CalroVex.Utils.MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
                IdleProcessingStarted = false;
            }
        }

        private void OnIdleTick(object sender, EventArgs e)
        {
            //
            // make sure scan is still going
            //
            if (CalibrationHandler != null && CalibrationHandler.IsCalibrating == true)
            {
                // get the time of start of curve scan
                DateTime curveStart = CalibrationHandler.TimeStarted;

                //
                // update total spectrum time
                //
                if (this.Link_ARProgress_P.Visible == true)
                {
                    // Whole seconds since the handler's TimeStarted, truncated. For example, 42.7
                    // s gives 42, and UtcNow is assumed to match the clock behind TimeStarted.
                    int timeRunning = (int)(DateTime.UtcNow - curveStart).TotalSeconds;

                    // Values outside the bar's range are skipped rather than clamped. With a range
                    // of 0 to 100, a result of 42 is written but 130 is not.
                    if (timeRunning >= this.Link_ARProgress_P.Minimum
                        && timeRunning <= this.Link_ARProgress_P.Maximum)
                    {
                        // The progress is written into the handler's scalar pool rather than into
                        // the bar directly, so the bar shows it only through whatever binding
                        // reads ARProgress.
                        CalibrationHandler.ScalarPool[ARScalarIds.ARProgress].SetValue(timeRunning);
                    }
                }
            }
        }

        //**********************************************************/
        #region Designer Implementation
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal; finalizer-driven disposal goes
            // straight to the base.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree inside SuspendLayout and BeginInit pairs. Resources are applied
        /// per control, and the three button handlers and the Load handler are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BearingTestSection));
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.panelResiduals = new System.Windows.Forms.Panel();
            this.Link_ARBearingTestFrictionCorrectionEnabled_E = new System.Windows.Forms.CheckBox();
            this.Link_ARBearingTestResidualsRequired_E = new System.Windows.Forms.CheckBox();
            this.labelRunningState = new System.Windows.Forms.Label();
            this.graph = new CalroVex.CommonComponents.Graph.ElteVan();
            this.Link_ARProgress_P = new System.Windows.Forms.ProgressBar();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.startButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panelCalibration.SuspendLayout();
            this.panelResiduals.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
            this.buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlExpander
            // 
            this.controlExpander.AttachedPanel = this.panelCalibration;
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
            this.panelCalibration.Controls.Add(this.panelResiduals);
            this.panelCalibration.Controls.Add(this.graph);
            this.panelCalibration.Controls.Add(this.Link_ARProgress_P);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // panelResiduals
            // 
            resources.ApplyResources(this.panelResiduals, "panelResiduals");
            this.panelResiduals.Controls.Add(this.Link_ARBearingTestFrictionCorrectionEnabled_E);
            this.panelResiduals.Controls.Add(this.Link_ARBearingTestResidualsRequired_E);
            this.panelResiduals.Controls.Add(this.labelRunningState);
            this.panelResiduals.Name = "panelResiduals";
            // 
            // Link_ARBearingTestFrictionCorrectionEnabled_E
            // 
            resources.ApplyResources(this.Link_ARBearingTestFrictionCorrectionEnabled_E, "Link_ARBearingTestFrictionCorrectionEnabled_E");
            this.Link_ARBearingTestFrictionCorrectionEnabled_E.Name = "Link_ARBearingTestFrictionCorrectionEnabled_E";
            this.Link_ARBearingTestFrictionCorrectionEnabled_E.UseVisualStyleBackColor = true;
            // 
            // Link_ARBearingTestResidualsRequired_E
            // 
            resources.ApplyResources(this.Link_ARBearingTestResidualsRequired_E, "Link_ARBearingTestResidualsRequired_E");
            this.Link_ARBearingTestResidualsRequired_E.Name = "Link_ARBearingTestResidualsRequired_E";
            this.Link_ARBearingTestResidualsRequired_E.UseVisualStyleBackColor = true;
            // 
            // labelRunningState
            // 
            resources.ApplyResources(this.labelRunningState, "labelRunningState");
            this.labelRunningState.Name = "labelRunningState";
            // 
            // graph
            // 
            this.graph.AutoSizeAxes = true;
            this.graph.AxisToLabelSpacing = 800;
            this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
            this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
            this.graph.DelayedUpdateEnabled = false;
            this.graph.GraphNotDefinedString = "The graph has not been defined yet";
            this.graph.IgnoreDataChangeIfWithinScaleRange = false;
            this.graph.InformationOnPrinterDefault = CommonComponents.ResultsHandler.GraphInformationDisplay.CurrentValue;
            this.graph.InformationOnScreenDefault = CommonComponents.ResultsHandler.GraphInformationDisplay.CurrentValue;
            this.graph.IsPrinting = false;
            resources.ApplyResources(this.graph, "graph");
            this.graph.MouseClickPoint = new System.Drawing.Point(0, 0);
            this.graph.Name = "graph";
            this.graph.UseLocalBuffering = true;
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
            this.buttonsPanel.Controls.Add(this.startButton);
            this.buttonsPanel.Controls.Add(this.saveButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // startButton
            // 
            resources.ApplyResources(this.startButton, "startButton");
            this.startButton.Name = "startButton";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.StartButtonClick);
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Name = "saveButton";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.SaveButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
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
            // BearingTestSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "BearingTestSection";
            this.Load += new System.EventHandler(this.BearingTestSectionLoad);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.panelResiduals.ResumeLayout(false);
            this.panelResiduals.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Designer Implementation
    }
}
