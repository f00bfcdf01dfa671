/*
 * Shows and runs an automatic asphalt temperature calibration panel whose content is driven by a
 * calibration handler supplied through the base class. When the handler changes,
 * OnCalibrationHandlerChanged keeps a typed copy in AutoAsphaltCalibrationHandler. Each state
 * change resets prompt flags, then UpdateControls sets visibility from the WhatToDisplay bit
 * flags, binds the zero-gap control once and adds a fit curve while a result awaits acceptance. On
 * entering Calibrating at sub-state Complete or later, the graph is configured on the first call
 * and only has its curves rebuilt after that. A failure dialog is shown at most once per failing
 * transition, and DisposeMain detaches the zero-gap handler before the base dispose runs.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using static CalroVex.CommonComponents.Graph.Capabilities;
using CalroVex.CommonComponents.Graph.Interfaces;
using Axis = CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents;
using Properties = CalroVex.Rheology.AR.FastTrackResources.Properties;


namespace AsphaltAdd
{
    public partial class FastTrackAutoAsphaltCalibrationControl : CalroVex.InstrumentARUI.Panels.CalibrationControlBase
    {
        public FastTrackAutoAsphaltCalibrationControl()
        {
            // DefaultValue attributes only guide the designer and do not set the value, so the
            // font size is assigned here before the layout is built.
            GraphAxisFontSize = 8;
            InitializeComponent();
            // Set after InitializeComponent because the designer code sets this to false and would
            // overwrite an earlier assignment.
            this.zeroGapControl1.ShowHeadControlButtons = true;
        }

        [System.ComponentModel.DefaultValue(8)]
        public int GraphAxisFontSize { get; set; }        

        [System.ComponentModel.DefaultValue(true)]
        public bool ShowThermistorParameters { get; set; }


        /// <summary>
        /// When true, OnCalibrationStateChanged skips the failure dialog, though FailMessageShown
        /// is still reset on each new Calibrating state.
        /// </summary>
        public bool IgnoreFailureMessages { get; set; }

        protected override ErrorProvider ErrorProvider
        {
            get { return errorProvider; }
        }

        protected override Panel MainPanel
        {
            get { return panelMain; }
        }

        protected int WhatToDisplay
        {
            // With no handler every flag is zero, so every Show property below reads false.
            get { return CalibrationHandler == null ? 0 : CalibrationHandler.WhatToDisplay; }
        }

        protected bool PromptDisplayedToUser { get; set; }

        protected string LastPromptDisplayedToUser { get; set; }

        /// <summary>
        /// Needs both the general-information flag and DoHideBeforeInformation to be false.
        /// </summary>
        protected bool ShowBeforeCalibrationInformation { get { return (WhatToDisplay & (int)WhatToDisplayOptions.ShowGeneralInformation) != 0 && !DoHideBeforeInformation; } }

        protected bool ShowSettings { get { return (WhatToDisplay & (int)WhatToDisplayOptions.ShowSettings) != 0; } }

        protected bool ShowZeroGap { get { return (WhatToDisplay & (int)WhatToDisplayOptions.ShowZeroGap) != 0; } }

        protected bool ShowGraph { get { return (WhatToDisplay & (int)WhatToDisplayOptions.ShowGraph) != 0; } }

        protected bool ShowInformationText { get { return (WhatToDisplay & (int)WhatToDisplayOptions.ShowCalibratingText) != 0; } }

        protected bool ShowValues { get { return (WhatToDisplay & (int)WhatToDisplayOptions.ShowValues) != 0; } }

        /// <summary>
        /// Keeps the failure dialog to one showing; cleared each time the state becomes
        /// Calibrating.
        /// </summary>
        private bool FailMessageShown { get; set; }        

        /// <summary>
        /// False until the first InitializeGraph call with a typed handler; after that, calls only
        /// rebuild the curves.
        /// </summary>
        private bool GraphInitialized { get; set; }
        
        private bool ShowPreRamp { get { return (WhatToDisplay & (int)WhatToDisplayOptions.ShowPreRamp) != 0; } }

        private bool ShowTemperatureSystem { get { return (WhatToDisplay & (int)WhatToDisplayOptions.ShowTemperatureSystem) != 0; } }
                
        protected virtual string HandlerType => "ARAsphaltTemperatureCalibration";

        /// <summary>
        /// Null when the current handler does not implement the asphalt interface, which disables
        /// the sub-state, zero-gap and graph logic.
        /// </summary>
        protected IAsphaltTemperatureCalibration AutoAsphaltCalibrationHandler { get; set; }
        
        /// <summary>
        /// Fix the table color.
        /// </summary>
        public void FixTableColor()
        {
            // Only direct children of the values table are visited, and only Label instances are
            // recoloured.
            foreach (Control c in this.tableLayoutValues.Controls)
            {
                if (c is Label)
                {
                    Label l = c as Label;
                    l.ForeColor = System.Drawing.Color.Black;
                }
            }
        }

        /// <summary>
        /// Updates the control visibility settings based on the current state of the
        /// calibration handler.
        /// </summary>
        protected override void UpdateControls()
        {
            // With no handler nothing is touched, so the controls keep whatever visibility they
            // last had.
            if (CalibrationHandler != null)
            {
                // Layout is suspended so the many visibility changes below cause one layout pass;
                // every path through this block reaches the matching resume.
                SuspendLayoutBeforeUpdate();

                IAsphaltTemperatureCalibration autoAsphaltHandler = AutoAsphaltCalibrationHandler;
                
                // The status text is only refreshed while calibrating in the PreRamp sub-state;
                // otherwise the label keeps its last text.
                if (CalibrationHandler.IsCalibrating && autoAsphaltHandler != null && autoAsphaltHandler.SubState == AsphaltTemperatureCalibrationSubState.PreRamp)
                {
                    this.Link_StatusText2_E.Text = CalibrationHandler.ScalarPool[ScalarIds.StatusText2].GetString();
                }

                groupBoxBeforeCalibration.Visible = ShowBeforeCalibrationInformation;

                settingsPanel.Visible = ShowSettings;

                // Binding happens once, because later calls see a non-null handler; DisposeMain
                // sets it back to null.
                if (zeroGapControl1.Handler == null && autoAsphaltHandler != null)
                {
                    zeroGapControl1.AutoStart = false;
                    zeroGapControl1.Handler = autoAsphaltHandler.ZeroGapHandler;                    
                }
                zeroGapControl1.Visible = ShowZeroGap;

                graph.Visible = ShowGraph;

                tableLayoutValuesOuter.Visible = ShowValues;
                // Inner and outer value tables are toggled together by the same flag.
                tableLayoutValues.Visible = ShowValues;
                preRampGroupBox.Visible = ShowPreRamp;
                // This group box's visibility follows the temperature-system flag, while its text
                // follows the PreRamp condition above.
                Link_StatusText2_E.Visible = ShowTemperatureSystem;

                // The fit line is only added while waiting for acceptance and when the results
                // file holds at least one zone, since ShowFitLine indexes the last one.
                if (CalibrationHandler != null && CalibrationHandler.IsWaitingForAccept && autoAsphaltHandler != null && autoAsphaltHandler.ResultsFile != null && autoAsphaltHandler.ResultsFile.Count > 0)
                {
                    ShowFitLine(autoAsphaltHandler);
                }
                


                ResumeLayoutAfterUpdate();
            }
        }
        /// <summary>
        /// Mirrors the designer's suspend list; the graph is left out, as the designer handles it
        /// with BeginInit instead.
        /// </summary>
        private void SuspendLayoutBeforeUpdate()
        {
            this.panelMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxBeforeCalibration.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutValuesOuter.SuspendLayout();
            this.tableLayoutValues.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            this.settingsGroupBox.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.preRampGroupBox.SuspendLayout();
            this.Link_StatusText2_E.SuspendLayout();
            this.SuspendLayout();
        }

        /// <summary>
        /// Each container is resumed without immediate layout and then laid out explicitly,
        /// following the same order as the suspend.
        /// </summary>
        private void ResumeLayoutAfterUpdate()
        {
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxBeforeCalibration.ResumeLayout(false);
            this.groupBoxBeforeCalibration.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutValuesOuter.ResumeLayout(false);
            this.tableLayoutValuesOuter.PerformLayout();
            this.tableLayoutValues.ResumeLayout(false);
            this.tableLayoutValues.PerformLayout();
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();            
            this.preRampGroupBox.ResumeLayout(false);
            this.Link_StatusText2_E.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private void ShowFitLine(ICalibrationWithResults autoAsphaltHandler)
        {
            // The fit comes from the last results zone; with three zones this reads index 2.
            IResultsZone zone = autoAsphaltHandler.ResultsFile[autoAsphaltHandler.ResultsFile.Count - 1];
            // Skips the add when this matrix is already a curve, so repeated UpdateControls calls
            // do not stack duplicate fit lines.
            if (!this.graph.Curves.Contains(zone.Matrix))
            {
                // The "Fit" special-curve style, black with a localized caption, is registered
                // once and reused.
                if (!this.graph.CurvesDisplaySettings.SpecialCurves.Contains("Fit"))
                {
                    this.graph.CurvesDisplaySettings.SpecialCurves.Add("Fit",Properties.Resources.AutoAsphaltCalibrationControl_ShowFitLine_Fit, System.Drawing.Color.Black);
                }
                // Added as a special curve that cannot be selected or moved.
                this.graph.Curves.AddSpecialCurve(zone.Matrix, "Fit",GraphCurveSelectionType.None,GraphCurveMoveType.None,null);
            }
        }
        protected override void OnCalibrationHandlerChanged()
        {
            // The as-cast yields null for handlers of another type; it is set before the base call
            // so anything that call runs sees the new typed handler.
            this.AutoAsphaltCalibrationHandler = CalibrationHandler as IAsphaltTemperatureCalibration;

            base.OnCalibrationHandlerChanged();
        }

        protected override void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            // Prompt state is reset before the controls are refreshed for the new state.
            UpdateOnCalibrationStateChanged();

            UpdateControls();

            // Only Calibrating and FailingCalibration need extra work; any other state ends after
            // UpdateControls.
            switch (newState)
            {
                case CalibratingState.Calibrating:
                {
                    this.FailMessageShown = false;

                    // See if we are in the last state....
                    IAsphaltTemperatureCalibration autoAsphaltHandler = this.AutoAsphaltCalibrationHandler;
                    // Relies on enum order: Complete and every later sub-state trigger the graph
                    // set-up.
                    if (autoAsphaltHandler != null && autoAsphaltHandler.SubState >= AsphaltTemperatureCalibrationSubState.Complete)
                    {                        
                        InitializeGraph();
                    }
                    break;
                }
                case CalibratingState.FailingCalibration:
                {
                    // Example: Calibrating to FailingCalibration shows the dialog; a repeated
                    // FailingCalibration does not; a return to Calibrating clears the flag so the
                    // next failure shows it again.
                    if (!this.FailMessageShown && oldState != newState && !this.IgnoreFailureMessages)
                    {
                        InformCalibrationFailed(Properties.Resources.AutoAsphaltCalibrationTitle,false);
                        this.FailMessageShown = true;
                    }
                    break;
                }                
            }
        }

        protected void UpdateOnCalibrationStateChanged()
        {
            if (CalibrationHandler != null)
            {
                // Prompt tracking is cleared only in Idle or Calibrating; other states keep the
                // last prompt.
                if (CalibrationHandler.CalibratingState == CalibratingState.Idle ||
                    CalibrationHandler.CalibratingState == CalibratingState.Calibrating)
                {
                    PromptDisplayedToUser = false;
                    LastPromptDisplayedToUser = string.Empty;
                }
            }
        }



        #region Graph Specifics


        private void InitializeGraph()
        {

            IAsphaltTemperatureCalibration autoAsphaltHandler = this.AutoAsphaltCalibrationHandler;
            if (autoAsphaltHandler != null)
            {
                if (!this.GraphInitialized)
                {
                    // Both gradient colours follow the control's BackColor instead of the
                    // designer's Window colour.
                    graph.BackgroundColor1 = this.BackColor;
                    graph.BackgroundColor2 = this.BackColor;


                    // Variables and their preferences come from the application-wide helper, so
                    // axis units follow the app settings.
                    IVariablesHandler variablesHandler = AppVariablesHelper.VariablesHandler;
                    graph.VariablesHandler = variablesHandler;

                    graph.Preferences = variablesHandler.VariablePreferences;

                    // Axis Settings

                    graph.AxisX1.DisplayedVariables.Add(VariableConstants.Temperature);

                    graph.AxisX1.TickMarkPresentation.LabelStyle = Axis.TickLabelStyle.EngineeringUnits;

                    graph.AxisY1.DisplayedVariables.Add(ARVariableConstants.UHPAdjustmentTemperature);
                    graph.AxisY1.TickMarkPresentation.LabelStyle = Axis.TickLabelStyle.EngineeringUnits;
                    // The Y1 major-tick font is resized and then used for both tick and label
                    // fonts of all axes.
                    FontSettings fs = graph.AxisY1.TickMarkPresentation.MajorTickFont;
                    fs.Size = GraphAxisFontSize;
                    graph.AxesCommonSettings.MajorTickFont = fs;
                    graph.AxesCommonSettings.LabelFont = fs;

                    // Hide parts we do not want.

                    graph.WhatToDraw.Set(DrawingPart.Legend, false);
                    graph.WhatToDraw.Set(DrawingPart.QuickLegend, false);
                    graph.WhatToDraw.Set(DrawingPart.QuickLegendName, false);
                    graph.WhatToDraw.Set(DrawingPart.LowerRightYear, false);
                    graph.WhatToDraw.Set(DrawingPart.TopAxisMetrics, false);
                    graph.Title.Visible = false;
                    // The designer leaves automatic axis sizing off; it is switched on once the
                    // axes are configured.
                    graph.AutoSizeAxes = true;

                    GraphDisallowInterraction();
                    // Manual curve styles are set up before the results file is added as a curve.
                    InitializeCurveSettings();

                    // Setup results and curve settings
                    if (autoAsphaltHandler.ResultsFile != null)
                    {
                        // The results file becomes the data curve, with selection shown as a red
                        // asterisk.
                        graph.Curves.Add(autoAsphaltHandler.ResultsFile, GraphCurveSelectionType.RedAsterisk, GraphCurveMoveType.None);
                    }

                    this.GraphInitialized = true;
                }
                else
                {
                    // Later calls drop every curve, including a fit line, and re-add the results
                    // file; ShowFitLine adds the fit again when its Contains check fails.
                    graph.Curves.RemoveAll();
                    if (autoAsphaltHandler.ResultsFile != null)
                    {
                        graph.Curves.Add(autoAsphaltHandler.ResultsFile, GraphCurveSelectionType.RedAsterisk, GraphCurveMoveType.None);
                    }
                }
            }
        }

        private void InitializeCurveSettings()
        {
            // Automatic styling is off so the manual style slots below are the ones applied.
            graph.CurvesDisplaySettings.AutoGenerateStyle = false;
            graph.CurvesDisplaySettings.PreventReplaceSettings = true;
            graph.CurvesDisplaySettings.ManualUsingStyles = CurveStyleSettings.Colors | CurveStyleSettings.LineThicknesses | CurveStyleSettings.Invisibilites | CurveStyleSettings.FileLineTypes;
            // When the settings object does not expose manual settings, the slots are left unset.
            ICurvesManualSettings manualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
            if (manualSettings != null)
            {
                // Slot 0 is blue up-triangles with no line, slot 1 a thin solid black line.
                manualSettings.SetManualSettings(0, new CurveSettings(System.Drawing.Color.Blue, (int)CalroVex.CommonComponents.Graph.Symbols.GraphSymbolId.TriangleUp, -1, LineSettings.NoLine));
                manualSettings.SetManualSettings(1, new CurveSettings(System.Drawing.Color.Black, -1, -1, LineSettings.ThinSolid));
            }
        }

        private void GraphDisallowInterraction()
        {
            // Axes, zoom bar and legend items cannot be selected.
            graph.WhatCanBeSelected.Set(DrawingPart.Axis, false);
            graph.WhatCanBeSelected.Set(DrawingPart.ZoomBar, false);
            graph.WhatCanBeSelected.Set(DrawingPart.LegendItems, false);
            graph.WhatCanBeSelected.Set(DrawingPart.AxisX, false);

            // All capabilities are switched off and the command list cleared; only axis inversion
            // stays allowed.
            graph.Capabilities.AllAllowed = false;
            graph.Capabilities.ClearCommands();
            graph.Capabilities.AllowListedCommands = ListedCommands.InvertAxis;
        }

        #endregion


        #region Alternative

        protected override void DisposeMain(bool disposing)
        {
            // Detached before the base dispose so the zero-gap control drops its reference to the
            // calibration's zero-gap handler.
            zeroGapControl1.Handler = null;

            base.DisposeMain(disposing);
        }

        #endregion

    }
}
