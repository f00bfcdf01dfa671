/*
 * Runs a Windows Forms panel that walks the user through a gap and temperature compensation
 * calibration and shows its progress and results. When the base class assigns a calibration
 * handler, OnCalibrationHandlerChanged passes it to the status, settings and zero-gap child
 * controls. The handler's WhatToDisplay bit flags, combined with whether it is idle, decide in
 * UpdateControls which child panels are visible. Every state change reruns UpdateControls and then
 * reacts to the new state. Entering Calibrating in the RunningCompensation substate builds a
 * temperature-versus-gap graph from the handler's ResultsFile, or rebuilds its curves. Entering
 * Fail shows one failure message per run.
 */
#region Using

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARUI.ControlPanels;
using static CalroVex.CommonComponents.Graph.Capabilities;

#endregion Using

namespace CalroVex.InstrumentARUI.Panels
{
    /// <summary>
    /// Panel for doing gap and temperature calibration.
    /// </summary>
    public class GapTemperatureCompensationCalibrationControl : CalroVex.InstrumentARUI.Panels.CalibrationControlBase
    {
        #region Constants and statics

        /// <summary>
        /// Used at construction, and as the fallback in InitializeGraph when GraphAxisFontSize is 1
        /// or less.
        /// </summary>
        private const int DefaultAxisFontSize = 8;

        #endregion Constants and statics

        /// <summary>
        /// Initializes a new instance of the GapTemperatureCompensationCalibrationControl class.
        /// </summary>
        public GapTemperatureCompensationCalibrationControl()
        {
            InitializeComponent();
            // Assigned here because DefaultValue on the property only guides the designer's
            // serialization and does not set the value.
            GraphAxisFontSize = DefaultAxisFontSize;
        }

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether show previous or current values between calibrations.
        /// </summary>
        public bool ShowPreviousValues { get; set; }

        [System.ComponentModel.DefaultValue(DefaultAxisFontSize)]
        public int GraphAxisFontSize { get; set; }

        /// <summary>
        /// Gets if there are any errors
        /// </summary>
        [Browsable(false)]
        public override bool AnyErrors
        {
            get
            {
                // Reports errors from both the base checks and the embedded settings control.
                return base.AnyErrors || gapTemperatureCompensationSettingsControl1.AnyErrors;
            }
        }

        #endregion Public properties

        #region Protected properties

        protected override ErrorProvider ErrorProvider
        {
            get { return errorProvider; }
        }

        protected override Panel MainPanel
        {
            get { return panelMain; }
        }

        #endregion Protected properties

        #region Private properties

        /// <summary>
        /// Becomes true after InitializeGraph's first full setup; later calls only replace the
        /// curves.
        /// </summary>
        private bool GraphInitialized { get; set; }

        /// <summary>
        /// The handler stores the flags as an int, so they are cast back to the enum for the bit
        /// tests below. Each Show property tests one flag; for example, a value holding only Graph
        /// and Values shows the graph and value table and hides the rest. Reading it needs a
        /// non-null CalibrationHandler.
        /// </summary>
        private CalibrationDisplayItems WhatToDisplay
        {
            get { return (CalibrationDisplayItems)CalibrationHandler.WhatToDisplay; }
        }

        private bool ShowBeforeCalibrationInformation
        {
            get { return (WhatToDisplay & CalibrationDisplayItems.PreviousValues) != 0; }
        }

        private bool ShowSettings
        {
            get { return (WhatToDisplay & CalibrationDisplayItems.Settings) != 0; }
        }

        private bool ShowZeroGap
        {
            get { return (WhatToDisplay & CalibrationDisplayItems.ZeroGap) != 0; }
        }

        private bool ShowProgressBar
        {
            get { return (WhatToDisplay & CalibrationDisplayItems.Measurement) != 0; }
        }

        private bool ShowGraph
        {
            get { return (WhatToDisplay & CalibrationDisplayItems.Graph) != 0; }
        }

        private bool ShowStatus
        {
            get { return (WhatToDisplay & CalibrationDisplayItems.Status) != 0; }
        }

        private bool ShowValues
        {
            get { return (WhatToDisplay & CalibrationDisplayItems.Values) != 0; }
        }

        /// <summary>
        /// Cleared when Calibrating begins and set after the failure dialog, so each calibration
        /// run reports failure at most once.
        /// </summary>
        private bool FailMessageShown { get; set; }

        #endregion Private properties

        #region Overridden functions CalibrationControlBase

        /// <summary>
        /// Does nothing while the handler is null. Otherwise it binds the status control to the
        /// instrument's status pool if an instrument exists, then runs the base logic. After that
        /// it hands the same handler to the settings control and wires the zero-gap control.
        /// </summary>
        protected override void OnCalibrationHandlerChanged()
        {
            if (CalibrationHandler != null)
            {
                if (ArInstrument != null)
                {
                    statusControl1.InitializePanelHelper(ArInstrument, ArInstrument.StatusScalarPool);
                }

                base.OnCalibrationHandlerChanged();

                gapTemperatureCompensationSettingsControl1.CalibrationHandler = CalibrationHandler;

                // Checked again after the base call; if the handler is null by then, the zero-gap
                // control is left without a handler.
                if (CalibrationHandler != null)
                {
                    //// The Zero gap control is a wrapper - it is handled in a separate way for all calibrations
                    zeroGapControl1.AutoStart = false;
                    IGapTemperatureCompensation handler = CalibrationHandler as IGapTemperatureCompensation;
                    if (handler != null)
                    {
                        // A handler that does not implement IGapTemperatureCompensation leaves the
                        // zero-gap control's handler unchanged.
                        zeroGapControl1.Handler = handler.ZeroGapHandler;
                    }
                }
                else
                {
                    zeroGapControl1.Handler = null;
                }
            }
        }

        /// <summary>
        /// The before-calibration group and the settings control appear only while the handler is
        /// idle. The before-calibration group is also hidden when DoHideBeforeInformation is set.
        /// The information panel tests the same Status flag as ShowStatus, so it and the status
        /// control are always shown or hidden together.
        /// </summary>
        protected override void UpdateControls()
        {
            groupBoxBeforeCalibration.Visible = ShowBeforeCalibrationInformation && CalibrationHandler.IsIdle && !DoHideBeforeInformation;
            gapTemperatureCompensationSettingsControl1.Visible = ShowSettings && CalibrationHandler.IsIdle;
            zeroGapControl1.Visible = ShowZeroGap;
            calibratingPanel.Visible = ShowProgressBar;
            informationPanel.Visible = (CalibrationHandler.WhatToDisplay & (int)CalibrationDisplayItems.Status) != 0;
            graph.Visible = ShowGraph;
            statusControl1.Visible = ShowStatus;
            tableLayoutValues.Visible = ShowValues;
            UpdateCompletedLabel(labelCompleted);
        }

        protected override void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            if (CalibrationHandler != null)
            {
                Trace.WriteLine("Control OnCalibStateChanged " + newState.ToString());
                // Visibility is refreshed on every transition, before any state-specific reaction.
                UpdateControls();

                switch (newState)
                {
                    case CalibratingState.Calibrating:

                        FailMessageShown = false;
                        IGapTemperatureCompensation handler = CalibrationHandler as IGapTemperatureCompensation;
                        if (handler != null)
                        {
                            // The graph is set up only in this substate; any other Calibrating
                            // substate leaves it as it is.
                            if (handler.SubState == GapTemperatureCompensationSubState.RunningCompensation)
                            {
                                Trace.WriteLine("InitializeGraph");
                                InitializeGraph();
                            }
                        }
                        break;

                    case CalibratingState.Fail:
                        // FailMessageShown stops repeat dialogs within a run, and the state
                        // comparison ignores a notification that repeats Fail.
                        if (!FailMessageShown && oldState != newState)
                        {
                            // Just tell the user once.
                            Trace.WriteLine("Failed - show user message " + CalibrationHandler.FailReason.DisplayText);
                            InformCalibrationFailed(CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.GapTemperatureCompensationCalibrationTitle, false);
                            FailMessageShown = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Releases the graph before the base class disposes the control.
        /// </summary>
        protected override void DisposeMain(bool disposing)
        {
            // From here on graph is null, so InitializeGraph must not run after disposal because
            // it dereferences graph without a check.
            graph = null;
            base.DisposeMain(disposing);
        }

        #endregion Overridden functions CalibrationControlBase

        #region Event handlers

        /// <summary>
        /// Wired to Load in InitializeComponent. The designer leaves ShowHeadControlButtons false,
        /// so the buttons appear only at run time and stay hidden in the designer view.
        /// </summary>
        private void GapTemperatureCompensationCalibrationControlLoad(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                // Always make it possible    to start without requery
                zeroGapControl1.ShowHeadControlButtons = true;
            }
        }

        #endregion Event handlers

        #region Private methods

        /// <summary>
        /// Does nothing unless the handler implements IGapTemperatureCompensation. The first call
        /// sets colours, axes (temperature on X, gap on Y), fonts and hidden decorations, locks
        /// mouse interaction, sets the curve style and adds ResultsFile as the curve. Later calls
        /// remove all curves and add ResultsFile again.
        /// </summary>
        private void InitializeGraph()
        {
            IGapTemperatureCompensation handler = CalibrationHandler as IGapTemperatureCompensation;
            if (handler != null)
            {
                if (!GraphInitialized)
                {
                    graph.BackgroundColor1 = this.BackColor;
                    graph.BackgroundColor2 = this.BackColor;

                    IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
                    graph.VariablesHandler = variablesHandler;
                    IVariablePreferences preferences = variablesHandler.VariablePreferences.Clone();
                    preferences["style"] = "text";
                    graph.Preferences = preferences;
                    graph.AxisX1.DisplayedVariables.Add(VariableConstants.Temperature);
                    graph.AxisX1.TickMarkPresentation.LabelStyle = TickLabelStyle.Numeric;
                    graph.AxisY1.DisplayedVariables.Add(VariableConstants.Gap);
                    graph.AxisY1.TickMarkPresentation.LabelStyle = TickLabelStyle.Numeric;
                    FontSettings font = graph.AxisY1.TickMarkPresentation.MajorTickFont;
                    // For example, a GraphAxisFontSize of 0 or 1 gives 8, while 10 stays 10. The
                    // resulting font is then applied to the common major-tick and label settings,
                    // so all axes follow it.
                    font.Size = GraphAxisFontSize > 1 ? GraphAxisFontSize : DefaultAxisFontSize;
                    graph.AxesCommonSettings.MajorTickFont = font;
                    graph.AxesCommonSettings.LabelFont = font;
                    graph.WhatToDraw.Set(DrawingPart.CurveListView, false);
                    graph.WhatToDraw.Set(DrawingPart.CurveSelectedPoints, false);
                    graph.WhatToDraw.Set(DrawingPart.MultipleCursorValues, false);
                    graph.WhatToDraw.Set(DrawingPart.Legend, false);
                    graph.WhatToDraw.Set(DrawingPart.GraphTitle, false);
                    graph.Title.Visible = false;
                    // The designer sets this to false; it is switched on only once the graph is
                    // configured.
                    graph.AutoSizeAxes = true;
                    GraphDisallowInterraction();

                    // Curve styling is set before ResultsFile is added. The one curve added below
                    // is the only curve, matching the index 0 slot that InitializeCurveSettings
                    // styles.
                    InitializeCurveSettings();

                    graph.Curves.Add(handler.ResultsFile, GraphCurveSelectionType.CanBeSelected, GraphCurveMoveType.Copy);
                    GraphInitialized = true;
                }
                else
                {
                    //Curves are currently not updated since the ResultsFile and its rows are (only) cleared and not replaced (and then added to the graph)
                    graph.Curves.RemoveAll();
                    graph.Curves.Add(handler.ResultsFile, GraphCurveSelectionType.CanBeSelected, GraphCurveMoveType.Copy);
                }
            }
        }

        private void InitializeCurveSettings()
        {
            // Automatic styling is turned off so the manual slot settings apply. If the display
            // settings do not implement ICurvesManualSettings, no manual style is set and the
            // curve has no explicit style.
            graph.CurvesDisplaySettings.AutoGenerateStyle = false;
            ICurvesManualSettings curves = graph.CurvesDisplaySettings as ICurvesManualSettings;
            if (curves != null)
            {
                curves.SetManualSettings(0, new CurveSettings(Color.Blue, -1, -1, LineSettings.ThinSolid));
            }
        }

        /// <summary>
        /// Disable use of mouse
        /// </summary>
        private void GraphDisallowInterraction()
        {
            // Makes the background and both cursors unselectable, switches off every capability,
            // clears the registered commands and allows no listed commands, so the graph only
            // displays.
            graph.WhatCanBeSelected.Set(DrawingPart.Background, false);
            graph.WhatCanBeSelected.Set(DrawingPart.LeftCursor, false);
            graph.WhatCanBeSelected.Set(DrawingPart.RightCursor, false);
            graph.Capabilities.AllAllowed = false;
            graph.Capabilities.ClearCommands();
            graph.Capabilities.AllowListedCommands = ListedCommands.None;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns errorProvider, which was created with it, so disposing the container
            // releases the provider; the base dispose always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GapTemperatureCompensationCalibrationControl));
            this.Link_ARCalibrationProgress_P = new System.Windows.Forms.ProgressBar();
            this.panelMain = new System.Windows.Forms.Panel();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.informationPanel = new System.Windows.Forms.Panel();
            this.Link_StatusText1_E = new System.Windows.Forms.Label();
            this.calibratingPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.gapTemperatureCompensationSettingsControl1 = new GapTemperatureCompensationSettingsControl();
            this.statusControl1 = new CalroVex.InstrumentARUI.ControlPanels.StatusControl();
            this.groupBoxBeforeCalibration = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.zeroGapControl1 = new ZeroGapControl();
            this.tableLayoutPanelGraphAndValues = new System.Windows.Forms.TableLayoutPanel();
            this.graph = new CalroVex.CommonComponents.Graph.ElteVan();
            this.tableLayoutValues = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ARGapTemperatureCompensationNewValue_E = new System.Windows.Forms.Label();
            this.Link_ARgapTemperatureCompensationNewValue_U = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.Link_ARRegressionNewValue_E = new System.Windows.Forms.Label();
            this.labelCompleted = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.informationPanel.SuspendLayout();
            this.calibratingPanel.SuspendLayout();
            this.groupBoxBeforeCalibration.SuspendLayout();
            this.tableLayoutPanelGraphAndValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
            this.tableLayoutValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // Link_ARCalibrationProgress_P
            // 
            resources.ApplyResources(this.Link_ARCalibrationProgress_P, "Link_ARCalibrationProgress_P");
            this.Link_ARCalibrationProgress_P.Name = "Link_ARCalibrationProgress_P";
            this.Link_ARCalibrationProgress_P.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.tableLayoutPanelMain);
            this.panelMain.Name = "panelMain";
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.informationPanel, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.calibratingPanel, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.gapTemperatureCompensationSettingsControl1, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.statusControl1, 0, 6);
            this.tableLayoutPanelMain.Controls.Add(this.groupBoxBeforeCalibration, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.zeroGapControl1, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelGraphAndValues, 0, 7);
            this.tableLayoutPanelMain.Controls.Add(this.labelCompleted, 0, 4);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // informationPanel
            // 
            resources.ApplyResources(this.informationPanel, "informationPanel");
            this.informationPanel.Controls.Add(this.Link_StatusText1_E);
            this.informationPanel.Name = "informationPanel";
            // 
            // Link_StatusText1_E
            // 
            resources.ApplyResources(this.Link_StatusText1_E, "Link_StatusText1_E");
            this.Link_StatusText1_E.Name = "Link_StatusText1_E";
            // 
            // calibratingPanel
            // 
            resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
            this.calibratingPanel.Controls.Add(this.label3);
            this.calibratingPanel.Controls.Add(this.Link_ARCalibrationProgress_P);
            this.calibratingPanel.Name = "calibratingPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // gapTemperatureCompensationSettingsControl1
            // 
            resources.ApplyResources(this.gapTemperatureCompensationSettingsControl1, "gapTemperatureCompensationSettingsControl1");
            this.gapTemperatureCompensationSettingsControl1.BackColor = System.Drawing.SystemColors.Window;
            this.gapTemperatureCompensationSettingsControl1.CalibrationHandler = null;
            this.gapTemperatureCompensationSettingsControl1.DoDisposeCalibrationHandler = false;
            this.gapTemperatureCompensationSettingsControl1.Name = "gapTemperatureCompensationSettingsControl1";
            this.gapTemperatureCompensationSettingsControl1.ShowCurrentValue = false;
            // 
            // statusControl1
            // 
            resources.ApplyResources(this.statusControl1, "statusControl1");
            this.statusControl1.Name = "statusControl1";
            this.statusControl1.Tag = "GTC";
            // 
            // groupBoxBeforeCalibration
            // 
            resources.ApplyResources(this.groupBoxBeforeCalibration, "groupBoxBeforeCalibration");
            this.groupBoxBeforeCalibration.Controls.Add(this.label4);
            this.groupBoxBeforeCalibration.Controls.Add(this.label1);
            this.groupBoxBeforeCalibration.Name = "groupBoxBeforeCalibration";
            this.groupBoxBeforeCalibration.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // zeroGapControl1
            // 
            resources.ApplyResources(this.zeroGapControl1, "zeroGapControl1");
            this.zeroGapControl1.AutoStart = true;
            this.zeroGapControl1.Handler = null;
            this.zeroGapControl1.Name = "zeroGapControl1";
            this.zeroGapControl1.ShowHeadControlButtons = false;
            // 
            // tableLayoutPanelGraphAndValues
            // 
            resources.ApplyResources(this.tableLayoutPanelGraphAndValues, "tableLayoutPanelGraphAndValues");
            this.tableLayoutPanelGraphAndValues.Controls.Add(this.graph, 0, 0);
            this.tableLayoutPanelGraphAndValues.Controls.Add(this.tableLayoutValues, 1, 0);
            this.tableLayoutPanelGraphAndValues.Name = "tableLayoutPanelGraphAndValues";
            // 
            // graph
            // 
            this.graph.AutoSizeAxes = false;
            this.graph.AxisToLabelSpacing = 200;
            this.graph.BackgroundArea = CalroVex.CommonComponents.Graph.BackgroundArea.GraphObjectArea;
            this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
            this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
            this.graph.DelayedUpdateEnabled = false;
            this.graph.GraphNotDefinedString = "The graph has not been defined yet";
            this.graph.IgnoreDataChangeIfWithinScaleRange = false;
            this.graph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Nothing;
            this.graph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Nothing;
            this.graph.IsPrinting = false;
            resources.ApplyResources(this.graph, "graph");
            this.graph.MouseClickPoint = new System.Drawing.Point(0, 0);
            this.graph.Name = "graph";
            this.graph.UseLocalBuffering = true;
            this.graph.YAxesLayout = CalroVex.CommonComponents.Graph.YAxesLayout.None;
            // 
            // tableLayoutValues
            // 
            resources.ApplyResources(this.tableLayoutValues, "tableLayoutValues");
            this.tableLayoutValues.Controls.Add(this.label2, 0, 0);
            this.tableLayoutValues.Controls.Add(this.Link_ARGapTemperatureCompensationNewValue_E, 1, 0);
            this.tableLayoutValues.Controls.Add(this.Link_ARgapTemperatureCompensationNewValue_U, 2, 0);
            this.tableLayoutValues.Controls.Add(this.label9, 0, 1);
            this.tableLayoutValues.Controls.Add(this.Link_ARRegressionNewValue_E, 1, 1);
            this.tableLayoutValues.Name = "tableLayoutValues";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ARGapTemperatureCompensationNewValue_E
            // 
            resources.ApplyResources(this.Link_ARGapTemperatureCompensationNewValue_E, "Link_ARGapTemperatureCompensationNewValue_E");
            this.Link_ARGapTemperatureCompensationNewValue_E.Name = "Link_ARGapTemperatureCompensationNewValue_E";
            // 
            // Link_ARgapTemperatureCompensationNewValue_U
            // 
            resources.ApplyResources(this.Link_ARgapTemperatureCompensationNewValue_U, "Link_ARgapTemperatureCompensationNewValue_U");
            this.Link_ARgapTemperatureCompensationNewValue_U.Name = "Link_ARgapTemperatureCompensationNewValue_U";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // Link_ARRegressionNewValue_E
            // 
            resources.ApplyResources(this.Link_ARRegressionNewValue_E, "Link_ARRegressionNewValue_E");
            this.Link_ARRegressionNewValue_E.Name = "Link_ARRegressionNewValue_E";
            // 
            // labelCompleted
            // 
            resources.ApplyResources(this.labelCompleted, "labelCompleted");
            this.labelCompleted.Name = "labelCompleted";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // GapTemperatureCompensationCalibrationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "GapTemperatureCompensationCalibrationControl";
            this.Load += new System.EventHandler(this.GapTemperatureCompensationCalibrationControlLoad);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.informationPanel.ResumeLayout(false);
            this.informationPanel.PerformLayout();
            this.calibratingPanel.ResumeLayout(false);
            this.calibratingPanel.PerformLayout();
            this.groupBoxBeforeCalibration.ResumeLayout(false);
            this.groupBoxBeforeCalibration.PerformLayout();
            this.tableLayoutPanelGraphAndValues.ResumeLayout(false);
            this.tableLayoutPanelGraphAndValues.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
            this.tableLayoutValues.ResumeLayout(false);
            this.tableLayoutValues.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Windows Form Designer generated code

        #endregion Private methods

        #region Private data
        /// <summary>
        /// These fields are created and laid out in InitializeComponent; the Link_-prefixed labels
        /// and progress bar are left without text or values by this class.
        /// </summary>
        private ProgressBar Link_ARCalibrationProgress_P;
        private Panel panelMain;
        private TableLayoutPanel tableLayoutPanelMain;
        private FlowLayoutPanel calibratingPanel;
        private Label label3;
        private ErrorProvider errorProvider;
        /// <summary>
        /// Configured lazily by InitializeGraph and set to null by DisposeMain.
        /// </summary>
        private ElteVan graph;
        private Panel informationPanel;
        private Label Link_StatusText1_E;
        private GapTemperatureCompensationSettingsControl gapTemperatureCompensationSettingsControl1;
        private StatusControl statusControl1;
        private GroupBox groupBoxBeforeCalibration;
        private Label label1;
        private TableLayoutPanel tableLayoutValues;
        private Label label2;
        private Label Link_ARGapTemperatureCompensationNewValue_E;
        private Label Link_ARgapTemperatureCompensationNewValue_U;
        private Label label9;
        private Label Link_ARRegressionNewValue_E;
        private ZeroGapControl zeroGapControl1;
        private Label label4;
        private TableLayoutPanel tableLayoutPanelGraphAndValues;
        private Label labelCompleted;
        /// <summary>
        /// Container passed to the ErrorProvider constructor; released in Dispose.
        /// </summary>
        private IContainer components = null;
        #endregion Private data
    }
}
