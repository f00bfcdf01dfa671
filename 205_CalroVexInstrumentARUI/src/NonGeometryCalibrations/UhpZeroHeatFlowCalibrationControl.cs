/*
 * Binds this control to the current calibration handler, viewed as IUhpZeroHeatFlowCalibration,
 * and drives its panels from that handler's state. OnCalibrationHandlerChanged stores the typed
 * handler and passes its zero-gap handler to the embedded zero-gap control before calling the base
 * class. On each state change the prompt text and panel visibility are refreshed from the
 * WhatToDisplay bit flags. Once the sub-state reaches MeasuringCalibrationPoints, a temperature
 * graph of the handler's ResultsFile is built. While the handler waits for acceptance, the last
 * results zone is drawn on that graph as a fit line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CalroVex;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using Axis = CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;

using CalroVex.CommonComponents.ApplicationSupport;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
  public partial class UhpZeroHeatFlowCalibrationControl : CalibrationControlBase
  {
    #region Constructors...
    /// <summary>
    /// The designer sets ShowHeadControlButtons to false, so this line must follow
    /// InitializeComponent for the head buttons to appear.
    /// </summary>
    public UhpZeroHeatFlowCalibrationControl()
    {
      InitializeComponent();

      zeroGapControl1.ShowHeadControlButtons = true;
    }
    #endregion


    #region Fields...
    /// <summary>
    /// Read only on the first InitializeGraph call, so changing it after the graph is set up has no
    /// effect.
    /// </summary>
    [DefaultValue(8)]
    public int GraphAxisFontSize { get; set; } = 8;

    #endregion


    #region Properties...

    protected override Panel MainPanel => panelMain;

    public Panel PanelForConnection => panelMain;

    /// <summary>
    /// When true, OnCalibrationStateChanged skips the failure dialog.
    /// </summary>
    public bool IgnoreFailureMessages { get; set; }

    /// <summary>
    /// This flag and LastPromptDisplayedToUser are cleared in UpdateOnCalibrationStateChanged
    /// whenever the state is Calibrating or Idle.
    /// </summary>
    protected bool PromptDisplayedToUser { get; set; }

    protected string LastPromptDisplayedToUser { get; set; }

    /// <summary>
    /// Falls back to 0 without a handler, which makes every Show flag below false.
    /// </summary>
    protected int WhatToDisplay => CalibrationHandler == null ? 0 : CalibrationHandler.WhatToDisplay;
    /// <summary>
    /// Cleared when calibration starts and set after the failure dialog, so each run shows at most
    /// one failure message.
    /// </summary>
    private bool FailMessageShown { get; set; }
    private bool GraphInitialized { get; set; }


    /// <summary>
    /// Each flag tests one bit of WhatToDisplay; for example 0x52 (0x40 + 0x10 + 0x02) shows
    /// status, graph and settings and hides the rest.
    /// </summary>
    private bool ShowReverseProbe => (WhatToDisplay & 0x200) > 0;
    protected bool ShowBeforeCalibrationInformation => (WhatToDisplay & 1) > 0;
    protected bool ShowSettings => (WhatToDisplay & 2) > 0;
    protected bool ShowZeroGap=> (WhatToDisplay & 4) > 0;
    protected bool ShowProgressBar => (WhatToDisplay & 8) > 0;
    protected bool ShowGraph => (WhatToDisplay & 0x10) > 0;
    protected bool ShowInformationText => (WhatToDisplay & 0x20) > 0;
    protected bool ShowStatus => (WhatToDisplay & 0x40) > 0;
    protected bool ShowValues => (WhatToDisplay & 0x80) > 0;              
    protected IUhpZeroHeatFlowCalibration UhpZeroHeatFlowCalibrationHandler { get; set; }
    #endregion


    #region Functions...
    /// <summary>
    /// Returns early while the typed handler is null, leaving panels as they were.
    /// </summary>
    protected override void UpdateControls()
    {
      // If we are reloading, this variable is null, so abort...
      if (UhpZeroHeatFlowCalibrationHandler == null) return;

      UpdatePromptText();

      groupBoxBeforeCalibration.Visible = ShowBeforeCalibrationInformation;
      settingsPanel.Visible = ShowSettings;
      zeroGapGroupBox.Visible = ShowZeroGap;
      zeroGapControl1.Visible = ShowZeroGap;
      calibratingPanel.Visible = ShowProgressBar;
      statusPanel.Visible = ShowStatus;
      graph.Visible = ShowGraph;
      tableLayoutValues.Visible = ShowValues;
      warningPanel.Visible = ShowReverseProbe;

      // ShowFitLine reads ResultsFile[Count - 1], so the Count > 0 test keeps that index from
      // going out of range.
      if (CalibrationHandler.IsWaitingForAccept && UhpZeroHeatFlowCalibrationHandler.ResultsFile.Count > 0)
      {
        this.ShowFitLine();
      }
    }

    /// <summary>
    /// While calibrating, only the blank and reverse probe sub-states show a prompt, and any other
    /// sub-state hides it with empty text. Otherwise GetCompletedLabelText supplies both the text
    /// and whether it is shown.
    /// </summary>
    private void UpdatePromptText()
    {
      bool bDisplayPrompt = false;
      string s = string.Empty;

      IUhpZeroHeatFlowCalibration handler = UhpZeroHeatFlowCalibrationHandler;
      if (handler != null)
      {
        if (handler.IsCalibrating)
        {
          switch (handler.SubState)
          {
            case (UhpZeroHeatFlowSubState.MeasuringBlankUhpPoint):
              // The blank-point prompt depends on whether the instrument is a DHR instrument.
              s = ArInstrument.IsDhrInstrument ? Resources.UHPInsertDHRProbePrompt : Resources.UHPInsertARProbePrompt;
              bDisplayPrompt = true;
              break;
            case (UhpZeroHeatFlowSubState.MeasuringReverseUhpPoint):
              s = Resources.UHPReverseProbePrompt;
              bDisplayPrompt = true;
              break;
          }
        }
        else
        {
          s = GetCompletedLabelText(out bDisplayPrompt);
        }
      }

      promptLabel.Text = s;
      promptLabel.Visible = bDisplayPrompt;
      promptPanel.Visible = bDisplayPrompt;
    }

    /// <summary>
    /// Returns if the last zone's matrix is already on the graph, so repeated UpdateControls calls
    /// add no duplicate. The "Fit" special-curve style is registered the first time only.
    /// </summary>
    private void ShowFitLine()
    {
      if (this.UhpZeroHeatFlowCalibrationHandler == null)
        return;
      IResultsZone resultsZone1 = this.UhpZeroHeatFlowCalibrationHandler.ResultsFile[this.UhpZeroHeatFlowCalibrationHandler.ResultsFile.Count - 1];
      if (this.graph.Curves.Contains(resultsZone1.Matrix))
        return;
      if (!this.graph.CurvesDisplaySettings.SpecialCurves.Contains("Fit"))
        this.graph.CurvesDisplaySettings.SpecialCurves.Add("Fit", Resources.AutoAsphaltCalibrationControl_ShowFitLine_Fit, Color.Black);
      this.graph.Curves.AddSpecialCurve(resultsZone1.Matrix, "Fit", GraphCurveSelectionType.Manual, GraphCurveMoveType.Manual, (List<Guid>)null);
    }

    /// <summary>
    /// The cast yields null for a handler of another type, and the zero-gap handler is then left
    /// unchanged. The base call comes last, after the typed handler and prompt labels are set.
    /// </summary>
    protected override void OnCalibrationHandlerChanged()
    {
      UhpZeroHeatFlowCalibrationHandler = CalibrationHandler as IUhpZeroHeatFlowCalibration;

      // Initialize the zero gap control...
      zeroGapControl1.AutoStart = false;
      if (UhpZeroHeatFlowCalibrationHandler != null)
        zeroGapControl1.Handler = UhpZeroHeatFlowCalibrationHandler.ZeroGapHandler;

      this.InitializeBeforeCalibrationPrompt();

      base.OnCalibrationHandlerChanged();
    }

    /// <summary>
    /// Controls are refreshed before the switch, so visibility reflects the new state even when the
    /// switch does nothing.
    /// </summary>
    protected override void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
    {
      this.UpdateOnCalibrationStateChanged();

      this.UpdateControls();
      switch (newState)
      {
        case CalibratingState.Calibrating:
          this.FailMessageShown = false;
          
          // The comparison relies on enum order: any sub-state at or after
          // MeasuringCalibrationPoints rebuilds or refreshes the graph.
          if (UhpZeroHeatFlowCalibrationHandler != null && UhpZeroHeatFlowCalibrationHandler.SubState >= UhpZeroHeatFlowSubState.MeasuringCalibrationPoints)
            this.InitializeGraph();
          break;
        case CalibratingState.Failed:
          // The oldState check stops a Failed-to-Failed notification from raising the dialog
          // again.
          if(!FailMessageShown && !IgnoreFailureMessages && !oldState.Equals(newState))
          {
            InformCalibrationFailed(Resources.UhpZeroHeatFlowCalibrationTitle, false);
            FailMessageShown = true;
          }
          break;
      }
    }

    protected void UpdateOnCalibrationStateChanged()
    {
      if (CalibrationHandler != null && (CalibrationHandler.CalibratingState == CalibratingState.Calibrating || CalibrationHandler.CalibratingState == CalibratingState.Idle))
      {
        this.PromptDisplayedToUser = false;
        this.LastPromptDisplayedToUser = string.Empty;
      }
    }

    /// <summary>
    /// The first call configures axes, fonts, drawing parts and curve styles, then adds the results
    /// file. Later calls only remove every curve, including a fit line, and add the results file
    /// again.
    /// </summary>
    private void InitializeGraph()
    {
      IUhpZeroHeatFlowCalibration handler = UhpZeroHeatFlowCalibrationHandler;
      if (handler == null)
        return;
      if (!this.GraphInitialized)
      {
        this.graph.BackgroundColor1 = this.BackColor;
        this.graph.BackgroundColor2 = this.BackColor;
        IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
        this.graph.VariablesHandler = variablesHandler;
        // The variables handler must be assigned before temperature variables are added to the
        // axes.
        this.graph.Preferences = variablesHandler.VariablePreferences;
        this.graph.AxisX1.DisplayedVariables.Add(VariableConstants.Temperature);
        this.graph.AxisX1.TickMarkPresentation.LabelStyle = Axis.TickLabelStyle.VariableName;
        this.graph.AxisY1.DisplayedVariables.Add(ARVariableConstants.UHPAdjustmentTemperature);
        this.graph.AxisY1.TickMarkPresentation.LabelStyle = Axis.TickLabelStyle.VariableName;
        FontSettings fontSettings = this.graph.AxisY1.TickMarkPresentation.MajorTickFont;
        // The Y1 tick font, resized, is shared as both the tick and label font for all axes.
        fontSettings.Size = (float) this.GraphAxisFontSize;
        this.graph.AxesCommonSettings.MajorTickFont = fontSettings;
        this.graph.AxesCommonSettings.LabelFont = fontSettings;
        // Hides the information box, keys, scale factors, provenance and sliding buttons.
        this.graph.WhatToDraw.Set(DrawingPart.InformationBox, false);
        this.graph.WhatToDraw.Set(DrawingPart.Keys, false);
        this.graph.WhatToDraw.Set(DrawingPart.ScaleFactors, false);
        this.graph.WhatToDraw.Set(DrawingPart.VariableProvenance, false);
        this.graph.WhatToDraw.Set(DrawingPart.AxesSlidingButton, false);
        this.graph.Title.Visible = false;
        this.graph.AutoSizeAxes = true;
        // Styles are set before the results curve is added in the next steps.
        this.GraphDisallowInterraction();
        this.InitializeCurveSettings();
        this.graph.Curves.Add(handler.ResultsFile, GraphCurveSelectionType.Automatic, GraphCurveMoveType.Manual);
        this.GraphInitialized = true;
      }
      else
      {
        this.graph.Curves.RemoveAll();
        this.graph.Curves.Add(handler.ResultsFile, GraphCurveSelectionType.Automatic, GraphCurveMoveType.Manual);
      }
    }

    private void InitializeCurveSettings()
    {
      // Automatic styling is switched off even when the settings object turns out not to support
      // manual settings.
      this.graph.CurvesDisplaySettings.AutoGenerateStyle = false;
      ICurvesManualSettings curvesDisplaySettings = this.graph.CurvesDisplaySettings as ICurvesManualSettings;
      if (curvesDisplaySettings == null)
        return;
      // Curve index 0 is drawn in blue and index 1 in red, both as markers with no line.
      curvesDisplaySettings.SetManualSettings(0, new CurveSettings(Color.Blue, 0, -1, LineSettings.NoLine));
      curvesDisplaySettings.SetManualSettings(1, new CurveSettings(Color.Red, 1, -1, LineSettings.NoLine));
    }

    /// <summary>
    /// Clears selectable parts and every command, so the graph accepts no user edits.
    /// </summary>
    private void GraphDisallowInterraction()
    {
      this.graph.WhatCanBeSelected.Set(DrawingPart.Border, false);
      this.graph.WhatCanBeSelected.Set(DrawingPart.AxisX1, false);
      this.graph.WhatCanBeSelected.Set(DrawingPart.AxisY1, false);
      this.graph.Capabilities.AllAllowed = false;
      this.graph.Capabilities.ClearCommands();
      this.graph.Capabilities.AllowListedCommands = Capabilities.ListedCommands.None;
    }

    /// <summary>
    /// DHR instruments use one before-calibration label and clear the second; others fill both.
    /// </summary>
    private void InitializeBeforeCalibrationPrompt()
    {
      if (this.CalibrationHandler == null)
        return;
      if (this.ArInstrument.IsDhrInstrument)
      {
        this.labelBeforeCalibration1.Text = Resources.UHPDHRBeforeCalibrationPrompt1;
        this.labelBeforeCalibration2.Text = string.Empty;
      }
      else
      {
        this.labelBeforeCalibration1.Text = Resources.UHPARBeforeCalibrationPrompt1;
        this.labelBeforeCalibration2.Text = Resources.UHPARBeforeCalibrationPrompt2;
      }
    }

    /// <summary>
    /// Wired to the reset button click in the designer; does nothing without a typed handler.
    /// </summary>
    private void OnSettingsReset(object sender, EventArgs e)
    {
      if (UhpZeroHeatFlowCalibrationHandler != null)
        UhpZeroHeatFlowCalibrationHandler.ResetParameters();
    }

    /// <summary>
    /// Attached to the number-of-points, equilibration-time and average-time boxes.
    /// </summary>
    private void OnParameterEditKeyPressIntOnly(object sender, KeyPressEventArgs e) =>
      FilterKeyPress(sender as TextBox, ref e,intVal:true);

    /// <summary>
    /// Attached to the temperature, tolerance and scale-factor boxes.
    /// </summary>
    private void OnParameterEditKeyPress(object sender, KeyPressEventArgs e) =>
      FilterKeyPress(sender as TextBox, ref e);

    private void FilterKeyPress(TextBox textBox, ref KeyPressEventArgs e, bool intVal = false, bool gtz =false)
    {
      
    }
    #endregion

  }
}
