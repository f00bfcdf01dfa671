using AsphaltAdd;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.Asphalt.Properties;
using CalroVex.CommonComponents.Graph;
using static CalroVex.CommonComponents.Graph.Capabilities;
using CalroVex.CommonComponents.Graph.Curves;
using Axis = CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARUI;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.General;
using CalroVex;

namespace CalroVex.Asphalt.ClonedComponents
{
	/// <summary>
	/// Control to handle the Temp gap calibration 
	/// </summary>
	public class GapTemperatureCompensationCalibrationControl : CalibrationControlBase
	{
		/// <summary>
		/// Default value for the font size of the graph's axes
		/// </summary>
		private const int DefaultAxisFontSize = 8;

		/// <summary>
		/// Initializes a new instance of the <see cref="GapTemperatureCompensationCalibrationControl"/> class.
		/// </summary>
		public GapTemperatureCompensationCalibrationControl()
		{
			// The font size is set after the designer code, so it replaces any value the designer
			// might have written.
			InitializeComponent();

			// Set initial property values
			GraphAxisFontSize = DefaultAxisFontSize;
		}

		/// <summary>
		/// Gets or sets a bool indicating whether a label with the result of the latest gap temp comp
		/// should be displayed
		/// </summary>
		public bool ShowPreviousValues { get; set; }

		/// <summary>
		/// Gets or sets the size to be used for the font used for the axes of the gap temp comp
		/// calibration graph
		/// </summary>
		[DefaultValue(DefaultAxisFontSize)]
		public int GraphAxisFontSize { get; set; }
		#region Overrides

		/// <summary>
		/// Gets an indication whether or not there are validation errors on the screen
		/// </summary>
		[Browsable(false)]
		public override bool AnyErrors => base.AnyErrors || gapTemperatureCompensationSettingsControl1.AnyErrors;

		/// <summary>
		/// Gets the error provider used to show any validation errors on the screen.
		/// </summary>
		protected override ErrorProvider ErrorProvider => errorProvider;

		/// <summary>
		/// Gets a reference to the main panel that can hold all other controls
		/// </summary>
		protected override Panel MainPanel => panelMain;

		/// <summary>
		/// Implements the updating of any changes within the displayed calibration
		/// object which may lead to changes on the display. Updates the display according
		/// to the current state of the calibration object.
		/// </summary>
		protected override void UpdateControls()
		{
			// The before-calibration box and the settings are only shown while the handler is
			// idle, even if the display flags ask for them.
			groupBoxBeforeCalibration.Visible = ShowBeforeCalibrationInformation && CalibrationHandler.IsIdle && !DoHideBeforeInformation;
			gapTemperatureCompensationSettingsControl1.Visible = ShowSettings && CalibrationHandler.IsIdle;
			zeroGapControl1.Visible = ShowZeroGap;
			calibratingPanel.Visible = ShowProgressBar;
			// This tests the Status flag directly on the raw value; it agrees with ShowStatus,
			// which reads the same flag.
			informationPanel.Visible = (CalibrationHandler.WhatToDisplay & (int)CalibrationDisplayItems.Status) != 0;
			graph.Visible = ShowGraph;
			statusControl1.Visible = ShowStatus;
			tableLayoutValues.Visible = ShowValues;

			// The completed label is updated every time, whatever the display flags say.
			UpdateCompletedLabel(labelCompleted);
		}

		/// <summary>
		/// Implementation of getting called when the state of the calibration has changed
		/// </summary>
		/// <param name="oldState">The old calibration state</param>
		/// <param name="newState">The new calibration state</param>
		protected override void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
		{
			if (CalibrationHandler != null)
			{
				Trace.WriteLine("Control OnCalibStateChanged " + newState);
				// Controls are refreshed before the state-specific handling so the visible panels
				// already match the new state when a failure message is shown or the graph is set
				// up.
				UpdateControls();
				switch (newState)
				{
					case CalibratingState.Calibrating:
						// Each new calibration run clears the flag, so a failure in this run will
						// show its message again even if an earlier run already showed one.
						FailMessageShown = false;

							// The graph is only prepared once the handler reports the ApplyPoints
							// sub-state; in any other sub-state of Calibrating the graph is left
							// as it was.
							if (CalibrationHandler is IGapTemperatureCompensation gapTempCompCalibrationHandler)
							{
								if (gapTempCompCalibrationHandler.SubState == GapTemperatureCompensationSubState.ApplyPoints)
								{
									Trace.WriteLine("InitializeGraph");
									InitializeGraph();
								}
							}

						break;
					case CalibratingState.CalibrationFail:
						// The extra oldState check keeps a repeated notification of the same
						// failed state from showing the message a second time.
						if (!FailMessageShown && oldState != newState)
						{
							Trace.WriteLine("Failed - show user message " + CalibrationHandler.FailReason.DisplayText);
							InformCalibrationFailed(Resources.GapTemperatureCompensationCalibrationTitle);
							FailMessageShown = true;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Tracks whether the failure message has already been shown during the current calibration
		/// run.
		/// </summary>
		private bool FailMessageShown { get; set; }
		
		/// <summary>
		/// Gets called when the <see cref="CalibrationControlBase.CalibrationHandler"/>
		/// has changed.
		/// </summary>
		protected override void OnCalibrationHandlerChanged()
		{
			if (CalibrationHandler != null)
			{
				if (ArInstrument != null)
				{
					statusControl1.InitializePanelHelper(ArInstrument, ArInstrument.StatusScalarPool);
				}

				// The status panel is bound to the instrument before the base class handles the
				// new handler; the settings and zero-gap controls are only wired up after it.
				base.OnCalibrationHandlerChanged();
				gapTemperatureCompensationSettingsControl1.CalibrationHandler = CalibrationHandler;
				if (CalibrationHandler != null)
				{
					// AutoStart is turned off here although the designer sets it on, so the
					// zero-gap step does not run by itself once a handler is assigned.
					zeroGapControl1.AutoStart = false;
					// A handler that does not implement IGapTemperatureCompensation leaves the
					// zero-gap control with whatever handler it had before.
					if (CalibrationHandler is IGapTemperatureCompensation gapTempCompCalibrationHandler)
					{
						zeroGapControl1.Handler = gapTempCompCalibrationHandler.ZeroGapHandler;
					}
				}
				else
				{
					zeroGapControl1.Handler = null;
				}
			}
		}

		/// <summary>
		/// Releases the references held by this control.
		/// </summary>
		/// <param name="disposing">Flags whether the call came from the Dispose method or the object destructor.</param>
		protected override void DisposeMain(bool disposing)
		{
			// The graph reference is dropped before the base class disposes, so this control no
			// longer points at it afterwards.
			graph = null!;
			base.DisposeMain(disposing);
		}
		#endregion

		#region Private properties

		/// <summary>
		/// Get a bool indicating whether or not the graph has already been 
		/// initialized for a new measurement
		/// </summary>
		private bool GraphInitialized { get; set; }

		/// <summary>
		/// Gets access to the current content of the <see cref="ICalibrationBase.WhatToDisplay"/>
		/// property, which is rerquired in multiple places
		/// </summary>
		private CalibrationDisplayItems WhatToDisplay =>
			(CalibrationDisplayItems)CalibrationHandler.WhatToDisplay;

		private bool ShowBeforeCalibrationInformation =>
			WhatToDisplay.HasFlag(CalibrationDisplayItems.BeforeInformation);

		private bool ShowSettings => WhatToDisplay.HasFlag(CalibrationDisplayItems.Settings);

		private bool ShowZeroGap => WhatToDisplay.HasFlag(CalibrationDisplayItems.ZeroGapSettings);

		private bool ShowProgressBar => WhatToDisplay.HasFlag(CalibrationDisplayItems.ProgressBar);

		private bool ShowGraph => WhatToDisplay.HasFlag(CalibrationDisplayItems.Graph);

		private bool ShowStatus => WhatToDisplay.HasFlag(CalibrationDisplayItems.Status);

		private bool ShowValues => WhatToDisplay.HasFlag(CalibrationDisplayItems.Values);

		#endregion
		#region Event handling

		/// <summary>
		/// Gets called when the <see cref="UserControl"/> is loading.
		/// </summary>
		private void GapTemperatureCompensationCalibrationControlLoad(object sender, EventArgs e)
		{
			// Head control buttons are only enabled at run time; the designer keeps them off.
			if (!this.DesignMode)
			{
				this.zeroGapControl1.ShowHeadControlButtons = true;
			}
		}

		#endregion
		#region Class methods

		/// <summary>
		/// Initializes the graph bask on the current state of the calibration object
		/// </summary>
		private void InitializeGraph()
		{
			if (CalibrationHandler is IGapTemperatureCompensation cal)
			{
				// The full graph setup runs only on the first call; later runs only swap the curve
				// for the current results file.
				if (!GraphInitialized)
				{
					// Initialize graph settings
					graph.BackgroundColor1 = BackColor;
					graph.BackgroundColor2 = BackColor;
					IVariablesHandler temp = ApplicationHelper.VariablesHandler;
					graph.VariablesHandler = temp;
					// The preferences are cloned so that setting the style here does not change
					// the application-wide preferences.
					IVariablePreferences preferences = temp.VariablePreferences.Clone();
					// Show units with variable names
					preferences["style"] = "text";
					graph.Preferences = preferences;

					// Temperature is the X axis variable
					graph.AxisX1.DisplayedVariables.Add(VariableConstants.Temperature);
					graph.AxisX1.TickMarkPresentation.LabelStyle = Axis.TickLabelStyle.NameAndUnit;

					// Gap is the Y axis variable
					graph.AxisY1.DisplayedVariables.Add(VariableConstants.Gap);
					graph.AxisY1.TickMarkPresentation.LabelStyle = Axis.TickLabelStyle.NameAndUnit;

					// Set graph font size
					FontSettings font = graph.AxisY1.TickMarkPresentation.MajorTickFont;
					// A font size of 1 or less falls back to the default; for example 0 gives 8
					// and 12 stays 12.
					font.Size = GraphAxisFontSize > 1 ? GraphAxisFontSize : DefaultAxisFontSize;
					// The same font object read from the Y axis is used for tick marks and labels
					// on all axes.
					graph.AxesCommonSettings.MajorTickFont = font;
					graph.AxesCommonSettings.LabelFont = font;

					// Make an appropriate graph layout
					graph.WhatToDraw.Set(DrawingPart.Legend, false);
					graph.WhatToDraw.Set(DrawingPart.BackgroundArea, false);
					graph.WhatToDraw.Set(DrawingPart.PlotAreaBorder, false);
					graph.WhatToDraw.Set(DrawingPart.InformationArea, false);
					graph.WhatToDraw.Set(DrawingPart.YAxisTitle, false);
					graph.Title.Visible = false;
					// The designer turns axis auto-sizing off; it is turned on here so the axes
					// follow the incoming data.
					graph.AutoSizeAxes = true;
					GraphDisallowInterraction();
					InitializeCurveSettings();

					// Add data
					graph.Curves.Add(cal.ResultsFile, GraphCurveSelectionType.AllShown, GraphCurveMoveType.None);
					GraphInitialized = true;
				}
				else
				{
					// Curves are cleared first so a new run does not draw over the previous run's
					// curve.
					graph.Curves.RemoveAll();
					graph.Curves.Add(cal.ResultsFile, GraphCurveSelectionType.AllShown, GraphCurveMoveType.None);
				}
			}
		}

		/// <summary>
		/// Initializes the settings for showing curves in the graph
		/// </summary>
		private void InitializeCurveSettings()
		{
			// Automatic styles are turned off so the manual setting below decides how curve 0
			// looks.
			graph.CurvesDisplaySettings.AutoGenerateStyle = false;
			if (graph.CurvesDisplaySettings is ICurvesManualSettings curveSettings)
			{
				// Only curve 0 is styled, which matches the single results file added to the
				// graph.
				curveSettings.SetManualSettings(0, new CurveSettings(System.Drawing.Color.Blue, -1, -1, LineSettings.ThinSolid));
			}
		}

		/// <summary>
		/// Makes the graph un selectable and non-movable
		/// </summary>
		private void GraphDisallowInterraction()
		{
			graph.WhatCanBeSelected.Set(DrawingPart.None, false);
			graph.WhatCanBeSelected.Set(DrawingPart.PlotArea, false);
			graph.WhatCanBeSelected.Set(DrawingPart.NextBackToSelectedArea, false);
			// Together with clearing the selectable parts, this leaves the graph display-only with
			// no user commands.
			graph.Capabilities.AllAllowed = false;
			graph.Capabilities.ClearCommands();
			graph.Capabilities.AllowListedCommands = ListedCommands.None;
		}

		#endregion
		#region IDisposable functions

		/// <summary>
		/// Implementation of this functionality for releasing code objects used by the implementing class.
		/// </summary>
		/// <param name="disposing">Flags whether the call came from the Dispose method or the object destructor.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Volatile instance properties

		#region Controls

		/// <summary>
		/// Reference to the holder for the main page of this user control.
		/// </summary>
		private TableLayoutPanelNoFlicker tableLayoutPanelMain = null!;

		/// <summary>
		/// Used to show any validation errors.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider = null!;

		/// <summary>
		/// The Panel that can hold all controls on the UI
		/// </summary>
		private System.Windows.Forms.Panel panelMain = null!;

		#endregion Controls
		private System.Windows.Forms.ProgressBar Link_ARCalibrationProgress_P;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel calibratingPanel;
		private System.Windows.Forms.Label label3;
		private CalroVex.CommonComponents.Graph.ElteVan graph;
		private System.Windows.Forms.Panel informationPanel;
		private System.Windows.Forms.Label Link_StatusText1_E;
		private GapTemperatureCompensationSettingsControl gapTemperatureCompensationSettingsControl1;
		private CalroVex.InstrumentARUI.ControlPanels.StatusControl statusControl1;
		private System.Windows.Forms.GroupBox groupBoxBeforeCalibration;
		private System.Windows.Forms.Label label1;
		private TableLayoutPanelNoFlicker tableLayoutValues;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label Link_ARGapTemperatureCompensationNewValue_E;
		private System.Windows.Forms.Label Link_ARgapTemperatureCompensationNewValue_U;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label Link_ARRegressionNewValue_E;
		private CalroVex.InstrumentARUI.Panels.ZeroGapControl zeroGapControl1;
		private System.Windows.Forms.Label label4;
		private TableLayoutPanelNoFlicker tableLayoutPanelGraphAndValues;
		private System.Windows.Forms.Label labelCompleted;

		#endregion

		#region Designer generated code

		/// <summary>
		/// Implementation of the designer generated code for this page.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GapTemperatureCompensationCalibrationControl));
			this.Link_ARCalibrationProgress_P = new System.Windows.Forms.ProgressBar();
			this.panelMain = new System.Windows.Forms.Panel();
			this.tableLayoutPanelMain = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.informationPanel = new System.Windows.Forms.Panel();
			this.Link_StatusText1_E = new System.Windows.Forms.Label();
			this.calibratingPanel = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.gapTemperatureCompensationSettingsControl1 = new CalroVex.Asphalt.ClonedComponents.GapTemperatureCompensationSettingsControl();
			this.statusControl1 = new CalroVex.InstrumentARUI.ControlPanels.StatusControl();
			this.groupBoxBeforeCalibration = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.zeroGapControl1 = new CalroVex.InstrumentARUI.Panels.ZeroGapControl();
			this.tableLayoutPanelGraphAndValues = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.graph = new CalroVex.CommonComponents.Graph.ElteVan();
			this.tableLayoutValues = new AsphaltAdd.TableLayoutPanelNoFlicker();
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
			this.calibratingPanel.Controls.Add(this.label3);
			this.calibratingPanel.Controls.Add(this.Link_ARCalibrationProgress_P);
			resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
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
			this.gapTemperatureCompensationSettingsControl1.CalibrationHandler = null!;
			this.gapTemperatureCompensationSettingsControl1.DoDisposeCalibrationHandler = false;
			this.gapTemperatureCompensationSettingsControl1.DoHideBeforeInformation = false;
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
			this.graph.BackgroundArea = CalroVex.CommonComponents.Graph.BackgroundArea.PlotAndInformationArea;
			this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
			this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
			this.graph.DelayedUpdateEnabled = false;
			this.graph.GraphNotDefinedString = "The graph has not been defined yet";
			this.graph.IgnoreDataChangeIfWithinScaleRange = false;
			this.graph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.AsOnScreen;
			this.graph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.AsOnScreen;
			this.graph.IsPrinting = false;
			resources.ApplyResources(this.graph, "graph");
			this.graph.Name = "graph";
			this.graph.UseLocalBuffering = true;
			this.graph.YAxesLayout = CalroVex.CommonComponents.Graph.YAxesLayout.Standard;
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

		#endregion
	}
}
