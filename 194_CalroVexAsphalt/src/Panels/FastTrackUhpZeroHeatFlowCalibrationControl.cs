/*
 * Drives the panel for a UHP zero heat flow calibration: it shows pre-calibration instructions, a
 * zero-gap control, a substate prompt, editable settings, a temperature graph and result values.
 * Attaching a handler casts it to IUhpZeroHeatFlowCalibration, wires the zero-gap control to that
 * handler's ZeroGapHandler, and fills the instructions for DHR or AR instruments. Each state
 * change clears the prompt flags, then UpdateControls shows or hides the sections from the
 * handler's WhatToDisplay bit flags. Entering Calibrating builds the graph, or refills it if it
 * was already built, while Failed shows a single failure dialog per run. GraphInitialized and
 * FailMessageShown carry state across runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using static CalroVex.CommonComponents.Graph.Capabilities;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Rheology.AR.InstrumentAR;

namespace CalroVex.Asphalt.Panels
{
	public partial class FastTrackUhpZeroHeatFlowCalibrationControl : CalibrationControlBase
	{
		public FastTrackUhpZeroHeatFlowCalibrationControl()
		{
			InitializeComponent();

            // Must come after InitializeComponent, which sets ShowHeadControlButtons to false;
            // reversing the order would hide the head buttons.
            zeroGapControl1.ShowHeadControlButtons = true;
        }

        /// <summary>
        /// The attribute only informs the designer; the initializer supplies the 8. The value is
        /// read once, when the graph is first built, so later changes have no effect.
        /// </summary>
        [System.ComponentModel.DefaultValue(8)]
        public int GraphAxisFontSize { get; set; } = 8;

        protected override Panel MainPanel
		{
			get { return panelMain; }
		}

		/// <summary>
		/// Returns the same panel as MainPanel.
		/// </summary>
		public Panel PanelForConnection
		{
			get { return panelMain; }
		}

		/// <summary>
		/// When true, the Failed state shows no dialog.
		/// </summary>
		public bool IgnoreFailureMessages { get; set; }

		protected bool PromptDisplayedToUser { get; set; }

		protected string LastPromptDisplayedToUser { get; set; }

		//--------------------------------------------------
		protected int WhatToDisplay => CalibrationHandler?.WhatToDisplay ?? 0;

		/// <summary>
		/// Cleared on entering Calibrating and set after the failure dialog, so each run shows at
		/// most one dialog.
		/// </summary>
		private bool FailMessageShown { get; set; }

		/// <summary>
		/// Set after the one-time axis, font and style setup; later runs only swap the curves.
		/// </summary>
		private bool GraphInitialized { get; set; }

		/// <summary>
		/// WhatToDisplay is a bit mask that is 0 with no handler, which hides every section. For
		/// example, 150 = 128+16+4+2 shows values, graph, zero gap and settings but not this
		/// information box.
		/// </summary>
		protected bool ShowBeforeCalibrationInformation => (WhatToDisplay & 1) != 0;

		protected bool ShowSettings => (WhatToDisplay & 2) != 0;

		protected bool ShowZeroGap => (WhatToDisplay & 4) != 0;

		protected bool ShowProgressBar => (WhatToDisplay & 8) != 0;

		protected bool ShowGraph => (WhatToDisplay & 16) != 0;

		protected bool ShowStatus => (WhatToDisplay & 64) != 0;

		protected bool ShowValues => (WhatToDisplay & 128) != 0;

        //--------------------------------------------------

        protected IUhpZeroHeatFlowCalibration UhpZeroHeatFlowCalibrationHandler { get; set; }

        //--------------------------------------------------
        internal void FixTableColor()
        {
            // Only direct Label children of tableLayoutValues are recoloured; nested controls are
            // not visited.
            foreach (var c in tableLayoutValues.Controls)
            {
                var label = c as Label;
                if (label != null)
                {
                    label.ForeColor = Color.Black;
                }
            }
        }
        //--------------------------------------------------
        protected override void UpdateControls()
		{
			// Nothing updates until the handler implements IUhpZeroHeatFlowCalibration.
			if (UhpZeroHeatFlowCalibrationHandler != null)
			{
				// Suspending first means all the visibility changes below produce one layout pass
				// per container.
				SuspendLayoutBeforeUpdate();

				UpdatePromptText();

				groupBoxBeforeCalibration.Visible = ShowBeforeCalibrationInformation;
				settingsPanel.Visible = ShowSettings;
				zeroGapGroupBox.Visible = ShowZeroGap;
				zeroGapControl1.Visible = ShowZeroGap;
				graph.Visible = ShowGraph;
				tableLayoutValuesOuter.Visible = ShowValues;

				// Count > 0 is required because ShowFitLine reads the zone at index Count - 1.
				if (CalibrationHandler.IsWaitingForAccept && UhpZeroHeatFlowCalibrationHandler.ResultsFile.Count > 0)
				{
					ShowFitLine();
				}

				ResumeLayoutAfterUpdate();
			}
		}

		/// <summary>
		/// Must be paired with ResumeLayoutAfterUpdate, which resumes the same containers.
		/// </summary>
		private void SuspendLayoutBeforeUpdate()
		{
			panelMain.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			groupBoxBeforeCalibration.SuspendLayout();
			promptPanel.SuspendLayout();
			zeroGapGroupBox.SuspendLayout();
			tableLayoutPanelResults.SuspendLayout();
			tableLayoutValuesOuter.SuspendLayout();
			tableLayoutValues.SuspendLayout();
			settingsPanel.SuspendLayout();
			settingsGroupBox.SuspendLayout();
			tableLayoutPanelSettings.SuspendLayout();
			SuspendLayout();
		}

		/// <summary>
		/// Each container resumes without an immediate layout, then PerformLayout forces one. This
		/// matches the sequence in InitializeComponent, including settingsPanel getting no
		/// PerformLayout.
		/// </summary>
		private void ResumeLayoutAfterUpdate()
		{
			panelMain.ResumeLayout(false);
			panelMain.PerformLayout();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			groupBoxBeforeCalibration.ResumeLayout(false);
			groupBoxBeforeCalibration.PerformLayout();
			promptPanel.ResumeLayout(false);
			promptPanel.PerformLayout();
			zeroGapGroupBox.ResumeLayout(false);
			zeroGapGroupBox.PerformLayout();
			tableLayoutPanelResults.ResumeLayout(false);
			tableLayoutPanelResults.PerformLayout();
			tableLayoutValuesOuter.ResumeLayout(false);
			tableLayoutValuesOuter.PerformLayout();
			tableLayoutValues.ResumeLayout(false);
			tableLayoutValues.PerformLayout();
			settingsPanel.ResumeLayout(false);
			settingsGroupBox.ResumeLayout(false);
			settingsGroupBox.PerformLayout();
			tableLayoutPanelSettings.ResumeLayout(false);
			tableLayoutPanelSettings.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// The prompt shows only while calibrating in the LoweringProbeManual or InsertProbe
		/// substate. Otherwise the text is cleared and the panel hidden, so a stale prompt never
		/// stays up.
		/// </summary>
		private void UpdatePromptText()
		{
			bool showPrompt = false;
			string promptText = string.Empty;

			if (UhpZeroHeatFlowCalibrationHandler is { IsCalibrating: true } uhpHandler)
			{
				switch (uhpHandler.SubState)
				{
					case UhpZeroHeatFlowSubState.LoweringProbeManual:
						promptText = CalroVex.Asphalt.Properties.Resources.PromptLowerHeadManual;
						showPrompt = true;
						break;

					case UhpZeroHeatFlowSubState.InsertProbe:
						promptText = ArInstrument.IsDhrInstrument ? CalroVex.Asphalt.Properties.Resources.UHPInsertDHRProbePrompt : CalroVex.Asphalt.Properties.Resources.UHPInsertARProbePrompt;
						showPrompt = true;
						break;
				}
			}

			promptLabel.Text = promptText;
			promptLabel.Visible = showPrompt;
			promptPanel.Visible = showPrompt;
		}

		/// <summary>
		/// UpdateControls runs on every state change. The Contains checks keep the fit curve and
		/// its "Fit" legend entry from being added twice.
		/// </summary>
		private void ShowFitLine()
		{
			if (UhpZeroHeatFlowCalibrationHandler != null)
			{
				IResultsZone lastZone = UhpZeroHeatFlowCalibrationHandler.ResultsFile[UhpZeroHeatFlowCalibrationHandler.ResultsFile.Count - 1];

				if (!graph.Curves.Contains(lastZone.Matrix))
				{
					if (!graph.CurvesDisplaySettings.SpecialCurves.Contains("Fit"))
					{
						graph.CurvesDisplaySettings.SpecialCurves.Add("Fit", Asphalt.Properties.Resources.AutoAsphaltCalibrationControl_ShowFitLine_Fit, Color.Black);
					}

					graph.Curves.AddSpecialCurve(lastZone.Matrix, "Fit");
				}
			}
		}

        protected override void OnCalibrationHandlerChanged()
        {
            // Any other handler type gives null, which turns UpdateControls, the graph and the
            // reset button into no-ops.
            UhpZeroHeatFlowCalibrationHandler = CalibrationHandler as IUhpZeroHeatFlowCalibration;

            // Keeps the zero-gap control from starting by itself when it gets its handler.
            zeroGapControl1.AutoStart = false;
            if (UhpZeroHeatFlowCalibrationHandler != null)
            {
                zeroGapControl1.Handler = UhpZeroHeatFlowCalibrationHandler.ZeroGapHandler;
            }
            // Runs before the base call, so the instruction labels are set before the base class
            // reacts.
            InitializeBeforeCalibrationPrompt();

            base.OnCalibrationHandlerChanged();
        } // OnCalibrationHandlerChanged

        protected override void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
		{
			// Prompt flags are reset before UpdateControls, so the refresh never sees values from
			// the previous state.
			UpdateOnCalibrationStateChanged();

			UpdateControls();

			switch (newState)
			{
				case CalibratingState.Calibrating:
					FailMessageShown = false;
                    // The check relies on enum order: any substate at or after Starting counts.
                    if (UhpZeroHeatFlowCalibrationHandler is { SubState: >= UhpZeroHeatFlowSubState.Starting })
					{
						InitializeGraph();
					}
					break;

				case CalibratingState.Failed:
					// The oldState != newState check ignores repeat reports of Failed.
					// FailMessageShown also blocks a second dialog within the same run.
					if (!FailMessageShown && !IgnoreFailureMessages && oldState != newState)
					{
						InformCalibrationFailed(CalroVex.Asphalt.Properties.Resources.UhpZeroHeatFlowCalibrationTitle, false);
						FailMessageShown = true;
					}
					break;
			}
		}

		protected void UpdateOnCalibrationStateChanged()
		{
			if (CalibrationHandler != null)
			{
				if (CalibrationHandler.CalibratingState == CalibratingState.Calibrating || CalibrationHandler.CalibratingState == CalibratingState.Incomplete)
				{
					PromptDisplayedToUser = false; // set to false in all the states EXCEPT the ones requring a prompt
					LastPromptDisplayedToUser = string.Empty;
				}
			}
		}

		private void InitializeGraph()
		{
			IUhpZeroHeatFlowCalibration uhpHandler = UhpZeroHeatFlowCalibrationHandler;

			if (uhpHandler != null)
			{
				if (!GraphInitialized)
				{
					graph.BackgroundColor1 = BackColor;
					graph.BackgroundColor2 = BackColor;

					IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;

					graph.VariablesHandler = variablesHandler;
					graph.Preferences = variablesHandler.VariablePreferences;

					// Temperature goes on the X axis and UHP adjustment temperature on the Y axis.
					graph.AxisX1.DisplayedVariables.Add(VariableConstants.Temperature);
					graph.AxisX1.TickMarkPresentation.LabelStyle = TickLabelStyle.ValuesAndUnits;

					graph.AxisY1.DisplayedVariables.Add(ARVariableConstants.UHPAdjustmentTemperature);
					graph.AxisY1.TickMarkPresentation.LabelStyle = TickLabelStyle.ValuesAndUnits;

                    // The Y axis tick font is resized and then used for both tick and label text
                    // on all axes.
                    var ticFont = graph.AxisY1.TickMarkPresentation.MajorTickFont;
                    ticFont.Size = GraphAxisFontSize; 
					graph.AxesCommonSettings.MajorTickFont = ticFont;
					graph.AxesCommonSettings.LabelFont = ticFont;

					graph.WhatToDraw.Set(DrawingPart.Graph_LegendBackground, false);
					graph.WhatToDraw.Set(DrawingPart.Graph_LegendBorder, false);
					graph.WhatToDraw.Set(DrawingPart.Graph_LegendShadow, false);
					graph.WhatToDraw.Set(DrawingPart.Graph_Toolbar, false);
					graph.WhatToDraw.Set(DrawingPart.Graph_Menu, false);

					graph.Title.Visible = false;
					graph.AutoSizeAxes = true;

					GraphDisallowInterraction();
					InitializeCurveSettings();

					// The results file becomes curve index 0, which takes the manual style set in
					// InitializeCurveSettings.
					graph.Curves.Add(uhpHandler.ResultsFile, GraphCurveSelectionType.Hidden, GraphCurveMoveType.Independent);

					GraphInitialized = true;
				}
				else
				{
					// RemoveAll also drops any Fit curve from the previous run; ShowFitLine adds
					// it again once the new results are waiting for acceptance.
					graph.Curves.RemoveAll();
					graph.Curves.Add(uhpHandler.ResultsFile, GraphCurveSelectionType.Hidden, GraphCurveMoveType.Independent);
				}
			}
		}

		private void InitializeCurveSettings()
		{
			// Turning off auto styles and blocking replacement means the manual style below is
			// what gets drawn.
			graph.CurvesDisplaySettings.AutoGenerateStyle = false;
			graph.CurvesDisplaySettings.PreventReplaceSettings = true;
			graph.CurvesDisplaySettings.ManualUsingStyles = CurveStyleSettings.All;
			ICurvesManualSettings curvesDisplaySettingsAsManualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;

			if (curvesDisplaySettingsAsManualSettings != null)
			{
				// Curve 0 is drawn as blue markers with no connecting line.
				curvesDisplaySettingsAsManualSettings.SetManualSettings(0, new CurveSettings(Color.Blue, 46, -1, LineSettings.NoLine));
			}
		}

		private void GraphDisallowInterraction()
		{
			graph.WhatCanBeSelected.Set(DrawingPart.Graph_Background, false);
			graph.WhatCanBeSelected.Set(DrawingPart.Graph_Legend, false);
			graph.WhatCanBeSelected.Set(DrawingPart.Graph_Title, false);
			// Disables every capability and listed command, so the graph is display-only.
			graph.Capabilities.AllAllowed = false;
			graph.Capabilities.ClearCommands();
			graph.Capabilities.AllowListedCommands = ListedCommands.None;
		}

		private void InitializeBeforeCalibrationPrompt()
		{
			if (CalibrationHandler != null)
			{
				// DHR instruments need only one instruction line, so the second label is cleared.
				if (ArInstrument.IsDhrInstrument)
				{
					labelBeforeCalibration1.Text = Asphalt.Properties.Resources.UHPDHRBeforeCalibrationPrompt1;
					labelBeforeCalibration2.Text = string.Empty;
				}
				else
				{
					labelBeforeCalibration1.Text = Asphalt.Properties.Resources.UHPARBeforeCalibrationPrompt1;
					labelBeforeCalibration2.Text = Asphalt.Properties.Resources.UHPARBeforeCalibrationPrompt2;
				}
			}
		}

		private void OnSettingsReset(object sender, EventArgs e)
		{
			if (UhpZeroHeatFlowCalibrationHandler != null)
			{
				// Asks the handler to restore its default parameters; with no handler the click
				// does nothing.
				UhpZeroHeatFlowCalibrationHandler.ResetParameters();
			}
		}

        /// <summary>
        /// Casts the sender to TextBox, which gives null for any other control, and passes it to
        /// the shared filter.
        /// </summary>
        private void OnParameterEditKeyPressIntOnly(object sender, KeyPressEventArgs e)
        {
            FilterKeyPress(sender as TextBox, ref e);
        }

        private void OnParameterEditKeyPress(object sender, KeyPressEventArgs e)
        {
            FilterKeyPress(sender as TextBox, ref e);
        }

        //---------------------------------------------
        private void FilterKeyPress(TextBox textBox, ref KeyPressEventArgs e)
        {
            // The actual numeric filtering happens in AsphaltUtilities.FilterNumericTextBoxInput.
            AsphaltUtilities.FilterNumericTextBoxInput(textBox, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer's components container only on an explicit dispose, then lets
            // the base class clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
