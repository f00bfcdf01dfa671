/*
 * Runs the multi-step UHP zero heat flow calibration from a collapsible panel. On connection it
 * asks the instrument for a handler by HandlerType, subscribes to its state-change event and gives
 * the handler's zero-gap handler to the embedded gap control. Each state change, which may arrive
 * off the UI thread, is moved onto the UI thread and runs UpdateControls. UpdateControls sets the
 * buttons from the handler's state and sub-state and shows or hides the panels from the Show
 * flags. The graph is fully configured on the first Calibrating event whose sub-state is at or
 * past GetReference; later such events only replace its curves, and a fit curve is added while the
 * handler waits for accept. The buttons forward to base-class start, cancel and accept, Reset goes
 * straight to the handler, and Disconnect removes the subscription.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
	/// <summary>
	/// Base user panel for the UHP zero heat flow calibration.
	/// </summary>
	public partial class UhpZeroHeatFlowSection : ArCalibrationSectionBase
	{
		#region Initialization
		/// <summary>
		/// Initializes a new instance of the <see cref="UhpZeroHeatFlowSection"/> class.
		/// </summary>
		public UhpZeroHeatFlowSection()
		{
			// Must come first: it creates every control field used below, so touching any of them
			// earlier would hit null fields.
			InitializeComponent();
			Expander = controlExpander;
            // InitializeComponent sets this flag to false, so this assignment must follow it to
            // turn the gap control's head buttons back on.
            zeroGapControl1.ShowHeadControlButtons = true;
		}
		#endregion

		/// <inheritdoc />
		protected override Control MasterForm { get { return panelMain; } }

		/// <summary>
		/// Cleared when a run enters Calibrating and set after the failure dialog is shown, so a
		/// run shows at most one failure dialog.
		/// </summary>
		private bool FailMessageShown{ get; set; }

        /// <summary>
        /// Set once InitializeGraph has done the full axis and style setup and never cleared, so
        /// later runs only swap curves.
        /// </summary>
        private bool GraphInitialized { get; set; }

        private bool ShowInsertProbe
        {
            get
            {
                // Tests the bit with value 256 in WhatToDisplay; together with ShowReverseProbe it
                // decides whether promptPanel is visible.
                return (WhatToDisplay & 256) != 0;
            }
        }

        private bool ShowReverseProbe
        {
            get
            {
                // Tests the bit with value 512; it drives both promptPanel and the warning panel
                // with its icon.
                return (WhatToDisplay & 512) != 0;
            }
        }

        #region handler
        /// <summary>
        /// Gets the HandlerType to be used to get the handler from the ArInstrument
        /// </summary>
        protected virtual string HandlerType
        {
            // Virtual so a derived section can ask for a different handler; OnConnected passes
            // this key to ArInstrument.GetHandler.
            get { return "ARUHPZeroHeatFlow"; }
        }

        /// <summary>
        /// Gets the calibration handler.
        /// </summary>
        /// <value>The calibration handler.</value>
        private IUhpZeroHeatFlowCalibration HeatFlowCalibrationHandler
        {
            get
            {
                // The as-cast gives null when CalibrationHandler is null or lacks this interface;
                // that result goes through ForAsFailure before it is returned.
                var handler = CalibrationHandler as IUhpZeroHeatFlowCalibration;
                CheckParameter.ForAsFailure(handler, null);
                return handler;
            }
        }

        #endregion

        /// <inheritdoc />
        protected override void OnConnected()
        {
            base.OnConnected();
            // The cast gives null if the instrument returns nothing or a handler of another type,
            // so the null test below decides whether the section is wired at all.
            CalibrationHandler = ArInstrument.GetHandler(HandlerType) as ICalibrationBase;
            CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");

            // Without a handler there is no subscription and no gap wiring, and UpdateControls
            // takes its else branch, disabling all three command buttons.
            if (CalibrationHandler != null)
            {
                CalibrationHandler.CalibrationStateChanged += CalibrationHandlerOnCalibrationStateChanged;
                zeroGapControl1.AutoStart = false;
                // The designer leaves Handler null; it can only be set here, because the zero-gap
                // handler comes from the calibration handler obtained above.
                zeroGapControl1.Handler = HeatFlowCalibrationHandler.ZeroGapHandler;
                InitializePanelHelper(Instrument, components, CalibrationHandler.ScalarPool);
            }
            // Runs whether or not a handler was found, since it depends only on the instrument
            // type.
            InitializeBeforeCalibrationPrompt();
            // Update the state of the section
            UpdateControls();
        }

        private void InitializeBeforeCalibrationPrompt()
        {
            // DHR instruments get a single prompt line with the second label cleared; other
            // instruments get two prompt lines.
            if (ArInstrument.IsDhrInstrument)
            {
                labelBeforeCalibration1.Text = Resources.UHPDHRBeforeCalibrationPrompt1;
                labelBeforeCalibration2.Text = string.Empty;
            }
            else
            {
                labelBeforeCalibration1.Text = Resources.UHPARBeforeCalibrationPrompt1;
                labelBeforeCalibration2.Text = Resources.UHPARBeforeCalibrationPrompt2;
            }
        }

        #region UpdateControlsHandling

        /// <summary>
        /// Updates the controls depending on the calibration state
        /// </summary>
        protected override void UpdateControls()
        {
            // Live control only happens with a handler and a master connection. Otherwise the
            // three command buttons are disabled and panel visibility is left as it was.
            if (CalibrationHandler != null && Instrument.IsMaster )
            {
                bool isBusy = Instrument.IsBusy || Instrument.IsRunning;
                // Cancel stays available both during a run and while results wait for acceptance.
                cancelButton.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;

                var heatFlowLowCalibration = HeatFlowCalibrationHandler;
                bool calibrateCanBeActivated = false;
                string promptLabelText = string.Empty;
                // During a run this button reads Continue. In AdjustGap it is enabled only once
                // the gap reports Success. The probe steps enable it at once and show a prompt.
                // Any other sub-state leaves it disabled with an empty prompt.
                if (CalibrationHandler.IsCalibrating)
                {
                    switch (heatFlowLowCalibration.SubState)
                    {
                        case UhpZeroHeatFlowSubState.AdjustGap:
                            calibrateCanBeActivated =
                                heatFlowLowCalibration.ZeroGapHandler.GapState == GapStatus.Success;
                            break;
                        case UhpZeroHeatFlowSubState.InsertProbe:
                            promptLabelText = ArInstrument.IsDhrInstrument
                                                  ? Resources.UHPInsertDHRProbePrompt
                                                  : Resources.UHPInsertARProbePrompt;
                            calibrateCanBeActivated = true;
                            break;
                        case UhpZeroHeatFlowSubState.ReverseProbe:
                            promptLabelText = Resources.UHPReverseProbePrompt;
                            calibrateCanBeActivated = true;
                            break;
                    }
                }
                else
                {
                    Trace.WriteLine("not calib " + CalibrationHandler.IsIdle + " busy " + isBusy + " state " + CalibrationHandler.CalibratingState);
                    // Outside a run a new calibration needs the handler idle or completed and the
                    // instrument neither busy nor running. For example, an idle handler with a
                    // running instrument leaves Calibrate disabled.
                    calibrateCanBeActivated = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !isBusy;
                }
                // The guardian permission gates every case, including Continue during a run.
                calibrateButton.Enabled = calibrateCanBeActivated && App.GuardianCanCalibrate;
                acceptButton.Enabled = CalibrationHandler.IsWaitingForAccept;
                promptLabel.Text = promptLabelText;

                groupBoxBeforeCalibration.Visible = ShowBeforeCalibrationInformation;
                settingsPanel.Visible = ShowSettings;
                zeroGapGroupBox.Visible = ShowZeroGap;
                zeroGapControl1.Visible = ShowZeroGap;
                calibratingPanel.Visible = ShowProgressBar;
                statusPanel.Visible = ShowStatus;
                graph.Visible = ShowGraph;
                tableLayoutValues.Visible = ShowValues;
                promptPanel.Visible = ShowInsertProbe || ShowReverseProbe;
                warningPanel.Visible = ShowReverseProbe;
                calibrateButton.Text = CalibrationHandler.IsCalibrating
                                           ? Resources.ContinueButtonText
                                           : Resources.CalibrateButtonText;

                // Only while waiting for accept and only if results exist: the last results zone's
                // matrix becomes the "Fit" special curve.
                if (CalibrationHandler.IsWaitingForAccept && heatFlowLowCalibration.ResultsFile.Count > 0)
                {
                    IResultsZone resultsZone = heatFlowLowCalibration.ResultsFile[heatFlowLowCalibration.ResultsFile.Count - 1];
                    // UpdateControls runs on every state change and on load, so these Contains
                    // checks keep the fit curve and its style entry from being added twice.
                    if (!graph.Curves.Contains(resultsZone.Matrix))
                    {
                        if (!graph.CurvesDisplaySettings.SpecialCurves.Contains("Fit"))
                        {
                            graph.CurvesDisplaySettings.SpecialCurves.Add("Fit", Resources.AutoAsphaltCalibrationControl_ShowFitLine_Fit, Color.Black);
                        }
                        graph.Curves.AddSpecialCurve(resultsZone.Matrix, "Fit", CalroVex.CommonComponents.Graph.Curves.GraphCurveSelectionType.Associate, CalroVex.CommonComponents.Graph.Curves.GraphCurveMoveType.None, null);
                    }

                }
            }
            else
            {
                cancelButton.Enabled = false;
                calibrateButton.Enabled = false;
                acceptButton.Enabled = false;
            }

            // Runs in both branches; CalibrationState here is always Unknown.
            State = CalibrationState;
        }

        /// <summary>
        /// <see cref="CalibrationHandler.CalibrationStateChanged"/> handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The CalibrationStateChangedEventArgs.</param>
        private void CalibrationHandlerOnCalibrationStateChanged(object sender,
                                                                 CalibrationStateChangedEventArgs e)
        {
            // The event may be raised on a worker thread. BeginInvoke queues the update on the UI
            // thread without blocking the raiser and passes both states through the private
            // delegate.
            if (InvokeRequired)
            {
                BeginInvoke(new CalibrationStateChangedDelegate(OnCalibrationStateChanged), e.OldState, e.NewState);
            }
            else
            {
                OnCalibrationStateChanged(e.OldState, e.NewState);
            }
        }

        private delegate void CalibrationStateChangedDelegate(CalibratingState oldState, CalibratingState newState);

        //handles calibration state changed
        private void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            UpdateOnCalibrationStateChanged();
            Trace.WriteLine("UHP ZHF section OnCalibStateChanged " + newState + " sub state " + HeatFlowCalibrationHandler.SubState);
            UpdateControls();
            switch (newState)
            {
                case CalibratingState.Calibrating:
                    FailMessageShown = false;
                    // Relies on the numeric order of the sub-state enum: only Calibrating events
                    // at or past GetReference set up or refresh the graph.
                    if (HeatFlowCalibrationHandler.SubState >= UhpZeroHeatFlowSubState.GetReference)
                    {
                        InitializeGraph();
                    }
                    break;
                case CalibratingState.Failed:
                    // Reacts only to a real transition into Failed, not to Failed being reported
                    // again, and only once per run until the next Calibrating resets the flag.
                    if (!FailMessageShown && !oldState.Equals(newState))
                    {
                        Trace.WriteLine("Failed - show user message " + CalibrationHandler.FailReason.DisplayText);
                        InformCalibrationFailed(null, false);
                        FailMessageShown = true;
                    }
                    break;
            }
        }

        #endregion

        #region Form event handlers

        private void UhpZeroHeatFlowSectionLoad(object sender, EventArgs e)
        {
            // Skipped in the designer so that neither the Show flags nor the handler are read at
            // design time.
            if (!DesignMode)
            {
                // The expander's open state follows ShowCalibration and overrides the designer's
                // expanded default.
                controlExpander.ExpandedState = ShowCalibration;
                UpdateControls();
            }
        }

        private void CalibrateButtonClick(object sender, EventArgs e)
        {
            OnCalibrateButtonClick();
        }

        /// <summary>
        /// bEhaviour of the calibrate button 
        /// </summary>
        protected virtual void OnCalibrateButtonClick()
        {
            // Virtual so a derived section can change what Calibrate does; this version passes
            // false to the base StartCalibration.
            StartCalibration(false);
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            CancelCalibration();
        }

        #endregion

        /// <summary>
        /// Gets the type of the status this instance is showing
        /// </summary>
        protected override CalibrationRequiredState CalibrationState
        {
            // A fixed Unknown, which UpdateControls copies into State on every call.
            get { return CalibrationRequiredState.Unknown; }
        }

        private void InitializeGraph()
        {
            // Unlike HeatFlowCalibrationHandler, this cast skips the failure check and simply does
            // nothing when the interface is missing.
            var handler = CalibrationHandler as IUhpZeroHeatFlowCalibration;
            if (handler != null)
            {
                if (!GraphInitialized)
                {
                    // Both gradient colours follow the control's BackColor, which the designer
                    // sets to the system Window colour.
                    graph.BackgroundColor1 = BackColor;
                    graph.BackgroundColor2 = BackColor;

                    IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
                    graph.VariablesHandler = variablesHandler;
                    graph.Preferences = variablesHandler.VariablePreferences;

                    // configure axes
                    graph.AxisX1.DisplayedVariables.Add(CalroVex.CommonComponents.Variables.VariableConstants.Temperature);
                    graph.AxisX1.TickMarkPresentation.LabelStyle = CommonComponents.Graph.Axis.TickLabelStyle.AllTicksLabeled;
                    graph.AxisY1.DisplayedVariables.Add(ARVariableConstants.UHPAdjustmentTemperature);
                    graph.AxisY1.TickMarkPresentation.LabelStyle = CommonComponents.Graph.Axis.TickLabelStyle.AllTicksLabeled;
                    // The Y1 tick font is resized to 8 and then used as the common tick and label
                    // font for the axes.
                    var font = graph.AxisY1.TickMarkPresentation.MajorTickFont;
                    font.Size = 8;
                    graph.AxesCommonSettings.MajorTickFont = font;
                    graph.AxesCommonSettings.LabelFont = font;

                    graph.WhatToDraw.Set(CommonComponents.Graph.DrawingPart.BorderAroundProcedures, false);
                    graph.WhatToDraw.Set(CommonComponents.Graph.DrawingPart.RectangleAroundTheGraph, false);
                    graph.WhatToDraw.Set(CommonComponents.Graph.DrawingPart.ActionArea, false);
                    graph.WhatToDraw.Set(CommonComponents.Graph.DrawingPart.V3AndV4Simulation, false);
                    graph.WhatToDraw.Set(CommonComponents.Graph.DrawingPart.ProcedureArrows, false);

                    graph.Title.Visible = false;
                    // The designer turns axis auto-sizing off; it is turned on only now, so the
                    // axes fit the calibration data.
                    graph.AutoSizeAxes = true;
                    // The order matters here: interaction is locked and the manual curve styles
                    // are set before any curve is added.
                    GraphDisallowInterraction();
                    InitializeCurveSettings();
                    // The whole results file is added with auto-segmentation; its first two curves
                    // take the blue and red styles by index.
                    graph.Curves.Add(handler.ResultsFile, CalroVex.CommonComponents.Graph.Curves.GraphCurveSelectionType.AssociateAndAutoSegment, CalroVex.CommonComponents.Graph.Curves.GraphCurveMoveType.None);
                    GraphInitialized = true;
                }
                else
                {
                    // On later runs the old curves are dropped and the handler's current results
                    // file is added again, keeping the earlier axis and style setup.
                    graph.Curves.RemoveAll();
                    graph.Curves.Add(handler.ResultsFile, CalroVex.CommonComponents.Graph.Curves.GraphCurveSelectionType.AssociateAndAutoSegment, CalroVex.CommonComponents.Graph.Curves.GraphCurveMoveType.None);
                }
            }
        }

        // initializes some of the curve settings to further distinguish between the two curves
        private void InitializeCurveSettings()
        {
            // Automatic styling is switched off so that the manual settings by curve index take
            // effect.
            graph.CurvesDisplaySettings.AutoGenerateStyle = false;
            var settings = graph.CurvesDisplaySettings as CalroVex.CommonComponents.Graph.Curves.ICurvesManualSettings;
            CheckParameter.ForAsFailure(settings, "CurvesDisplaySettings as ICurvesManualSettings");
            if (settings != null)
            {
                // Curves 0 and 1 are told apart by colour, blue and red, and both draw with no
                // connecting line.
                settings.SetManualSettings(0, new CommonComponents.Graph.Curves.CurveSettings(Color.Blue, 0, -1, CalroVex.CommonComponents.Graph.LineSettings.NoLine));
                settings.SetManualSettings(1, new CommonComponents.Graph.Curves.CurveSettings(Color.Red, 1, -1, CalroVex.CommonComponents.Graph.LineSettings.NoLine));
            }
        }


        private void GraphDisallowInterraction()
        {
            // Disable selecting points and setting the cursor
            graph.WhatCanBeSelected.Set(CalroVex.CommonComponents.Graph.DrawingPart.GraphPoint, false);
            // Marking-cursor position and label selection are turned off along with point
            // selection.
            graph.WhatCanBeSelected.Set(CalroVex.CommonComponents.Graph.DrawingPart.MarkPositionCursor, false);
            graph.WhatCanBeSelected.Set(CalroVex.CommonComponents.Graph.DrawingPart.MarkPositionLabel, false);

            // Disable everything: no panning, zooming, automatic definition of limits
            // On top of segmenting, zooming etc, because moving too
            graph.Capabilities.AllAllowed = false;
            // Allowed commands are cleared and the listed commands set to None as well as
            // AllAllowed being false, so the graph only displays data.
            graph.Capabilities.ClearCommands();
            graph.Capabilities.AllowListedCommands = CalroVex.CommonComponents.Graph.Capabilities.ListedCommands.None;
        }

        #region Command button handlers

        private void AcceptButtonClick(object sender, EventArgs e)
        {
            AcceptCalibration();
        }

        private void ResetButtonClick(object sender, EventArgs e)
        {
            // Goes straight to the handler with no state check; any resulting state change comes
            // back through the subscribed event.
            HeatFlowCalibrationHandler.Reset();
        }

        #endregion

        #region Disposal

        /// <inheritdoc />
        protected override void Disconnect()
        {
            // Mirrors the subscription made in OnConnected; the null test covers a connection
            // where no handler was found.
            if (CalibrationHandler != null)
            {
                CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerOnCalibrationStateChanged;
            }
        }


        /// <inheritdoc />
        protected override void DisposeMain(bool disposing)
        {
            // The graph field is cleared before the base disposal runs.
            graph = null;
            base.DisposeMain(disposing);
        }

        /// <summary>
        /// Disposes of the resources (other than memory) used by the <see cref="T:System.Windows.Forms.UserControl" />.
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the error provider created in InitializeComponent, so it is disposed
            // here before the base disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
