/*
 * Shows the progress and results of a running asphalt test held by an AsphaltRun handler: a
 * temperature prompt, prompt text, a pass/fail verdict, a fail temperature, a graph of result
 * curves, a matrix table, a zone table and yes/no/continue/stop buttons. Handler and scalar-pool
 * events may arrive off the UI thread, so they are re-posted with BeginInvoke. They all end in
 * UpdateVisibleStatus, which reads the handler's WhatToDisplay flags and shows, fills and sizes
 * each part while layout is suspended. The graph and both tables are built once, when a test is
 * running, and the *Initialized flags record this so that definition changes can force a rebuild.
 * For failure tests, pass/fail annotations are added by an idle-time callback that keeps retrying
 * while some zone's graph curve still lacks points. Dispose unhooks every event and the button
 * helper's registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Asphalt.Definitions;
using CalroVex.Rheology.AR;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.Graph;

namespace CalroVex.Asphalt.Panels
{
	/// <summary>
	/// Panel to handle running a test
	/// </summary>
	public class RunTestPanel : UserControl
	{
		#region Fields...

		/// <summary>
		/// Set on the first disposing pass so the unhooking in DisposeMain runs once;
		/// OnMatrixChanged also checks it so a BeginInvoke call still queued after disposal does
		/// nothing.
		/// </summary>
		private bool _alreadyDisposed;
        /// <summary>
        /// The run being displayed. It is null with the parameterless constructor and after
        /// DisposeMain, which is why nearly every method tests it first.
        /// </summary>
        private AsphaltRun _handler;
        /// <summary>
        /// Backing store for ResultsFileForDisplay. It records which results file this panel is
        /// subscribed to, so the subscription can be moved or dropped even when the handler's own
        /// file has changed.
        /// </summary>
        private IResultsFile _resultsFileForDisplay;

	    /// <summary>
	    /// Wraps the continue, stop/cancel, yes and no buttons. It is registered with the
	    /// RequestCenter manager in the constructor and removed in DisposeMain, and it stays null
	    /// with the parameterless constructor.
	    /// </summary>
	    private readonly PanelControlsHelper _buttons;

        #endregion

        #region Constructor...

        /// <summary>
        /// Builds the controls only, with no handler and no button helper. The update methods test
        /// for a null handler and leave the controls as the load handler hid them.
        /// </summary>
        public RunTestPanel()
		{
			InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="handler">Session handler</param>
        public RunTestPanel(AsphaltRun handler)
		{
			// Must run first: the button helper and the handlers hooked below refer to controls
			// that InitializeComponent creates.
			InitializeComponent();

		    _handler = handler;
			// Both handler subscriptions are removed again in DisposeMain.
			_handler.StageChanged += HandlerStageChanged;
			_handler.DataDisplayChanged += HandlerDataDisplayChanged;
			SizeChanged += PanelSizeChanged;

			_handler.DoAllowCancel = false;

			// Set up button support
			_buttons = new PanelControlsHelper(_handler, continueButton, stopCancelButton, yesButton, noButton, this);
			// DisposeMain calls RemoveHandler with the same helper to undo this registration.
			RequestCenter.RequestCenter.Manager.RegisterHandler(_buttons);
		}

        #endregion

	    #region Properties...

        /// <summary>
        /// Null until InitializePanelHelper succeeds. SetTemperatureMethod calls EnsurePanelHelper
        /// before using it, but GetTemperature reads it directly, so GetTemperature needs the
        /// helper to exist already.
        /// </summary>
        protected WinFormScalarFormControlHelper ScalarPanelHelper { get; private set; }

	    /// <summary>
	    /// True once InitializeGraph has built the graph from a definition. While true,
	    /// InitializeGraph only rebuilds the curves; HandlerDataDisplayChanged clears it to force a
	    /// full rebuild.
	    /// </summary>
	    private bool GraphInitialized { get; set; }

        /// <summary>
        /// True once the matrix table's columns have been set from zone graph 0's axes. After that,
        /// InitializeDataTableMatrix only rebinds the matrix.
        /// </summary>
        private bool DataTableMatrixInitialized { get; set; }

        /// <summary>
        /// True once the zone table's columns have been set. After that, InitializeDataTableFile
        /// only rebinds the results file.
        /// </summary>
        private bool DataTableFileInitialized { get; set; }

        /// <summary>
        /// Set when AddFailureLine has placed the failure cursor, so later visibility changes of
        /// the graph do not add a second one.
        /// </summary>
        private bool CursorAdded { get; set; }

        #region WhatToDisplayForSize...

        /// <summary>
        /// The WhatToDisplayOverall value that SizeGraph last laid the panel out for.
        /// UpdateVisibleStatus calls SizeGraph only when the handler's current value differs from
        /// it.
        /// </summary>
        private AsphaltRun.AsphaltRunWhatToDisplay WhatToDisplayForSize { get; set; }

        #endregion

	    #region WhatToDisplayForLayout...

	    /// <summary>
	    /// Results file to display
	    /// </summary>
	    private IResultsFile ResultsFileForDisplay
        {
            get
            {
                return _resultsFileForDisplay;
            }
            // Moves the OnChanged subscription from the old file to the new one, so at most one
            // file feeds ResultsMatrixChanged. Assigning the same file again unsubscribes and
            // resubscribes it, leaving a single subscription; assigning null, as DisposeMain does,
            // only unsubscribes.
            set
            {
                // Remove old matrices
                if (_resultsFileForDisplay != null)
                {
                    ((IResultsFileMain)_resultsFileForDisplay).Events.OnChanged -= ResultsMatrixChanged;
                }

                // Set new one
                _resultsFileForDisplay = value;

                // add new ones
                if (_resultsFileForDisplay != null)
                {
                    ((IResultsFileMain)_resultsFileForDisplay).Events.OnChanged += ResultsMatrixChanged;
                }
            }
        }

        /// <summary>
        /// Returns true if we should disable the continue button because of the values in the prompt panel
        /// </summary>
        private bool DisableContinueButton
        {
            get
            {
                // We don't really have the panel open, so get the data from the "real" one.
                var result = false;
                // The error text on the temperature box counts only while the TemperaturePrompt
                // flag is set. For example, a leftover error with the prompt hidden still leaves
                // the continue button enabled.
                if ((_handler.WhatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.TemperaturePrompt) != AsphaltRun.AsphaltRunWhatToDisplay.None)
                {
                    result = !String.IsNullOrEmpty(errorProvider.GetError(Link_AsphaltInitialTemperature_E));
                }

                return result;
            }
        }

        /// <summary>
        /// True if idle handing is active
        /// </summary>
        private bool IdleHandlingActive { get; set; }


        #endregion

        #endregion

	    ///<summary>
        /// Returns true if the temperature prompt is currently visible, false otherwise
        /// </summary>
        public bool DisplayTemperaturePrompt
        {
            get
            {
                // Reflects the handler's flag, not the control's actual Visible state, and is
                // false when there is no handler.
                return _handler != null && ((_handler.WhatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.TemperaturePrompt) != AsphaltRun.AsphaltRunWhatToDisplay.None);
            }
        }

	    #region Overrides...

        /// <summary>
        /// Handler for layout events
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            // The base layout runs first so the button panel has its final size before the buttons
            // are centered in it.
            base.OnLayout(e);

            // Be sure everything is centered
            CenterButtons();
        }

        #endregion

        #region Event handlers...

				#region RunTestPanelLoad...

				/// <summary>
				/// Handler for load event
				/// </summary>
				/// <param name="sender"></param>
				/// <param name="e"></param>
				private void RunTestPanelLoad(object sender, EventArgs e)
        {
            // Hide some things until visibility can be determined
            temperaturePromptPanel.Visible = false;
				resultOnlyPanel.Visible = false;
				dataTablePanel.Visible = false;
            graph.Visible = false;
            promptPanel.Visible = false;
            resultsPanel.Visible = false;

            // Set colors
            failTemperatureLabel.ForeColor = Color.Black;
	            // The fail temperature label and the additional information text are forced to
	            // black here, whatever colours the designer or resources set.
	            Link_AsphaltAdditionalInformation_E.ForeColor = Color.Black;

            // Initialize the FailTemperature result table
            dataTableViewFile.Width = panelFailTemperature.Width;
            // The zone table is stretched to the fail temperature panel's width and fills the
            // space down to that panel's top. For example, a table top of 10 and a panel top of
            // 210 give a height of 200.
            dataTableViewFile.Height = panelFailTemperature.Top - dataTableViewFile.Top;

	        // Do initial layout
            dataTableViewMatrix.BorderColor = Color.White;
            dataTableViewFile.BorderColor = Color.White;
	        // Buttons are centered before EnsurePanelHelper, so they are placed even when no test
	        // is running yet and the helper is not created.
	        CenterButtons();

	        // The scalar helper and the graph and tables are only set up when a test is already
	        // running at load time, unless a refresh before the load set them up already. Otherwise
	        // they are set up on the first refresh once a test runs.
	        EnsurePanelHelper();
        }

        #endregion

        #endregion

	    /// <summary>
	    /// Order matters here. The scalar helper is created first, then the graph and both tables,
	    /// then UpdateVisibleStatus, which needs all of them, and the scalar-pool subscriptions
	    /// come last. ScalarPanelHelper is assigned before UpdateVisibleStatus runs, so that call's
	    /// EnsurePanelHelper does not re-enter this method. If PanelHelper returns null, nothing
	    /// else is set up, and EnsurePanelHelper tries again on the next update.
	    /// </summary>
	    private void InitializePanelHelper()
	    {
		    if (_handler != null)
		    {
			    // Initialize the helper that gets scalar values from the task panel and writes them to the form
			    ScalarPanelHelper = PanelHelper.InitializePanelHelper(temperaturePromptPanel, _handler.RunScalars.ScalarPool, this, errorProvider, false, true);

			    // A null helper skips all graph and table setup; ScalarPanelHelper stays null, so
			    // EnsurePanelHelper retries.
			    if (ScalarPanelHelper != null)
			    {
				    // Note in-error changes
				    ScalarPanelHelper.ControlsInError.ControlsInErrorChanged += ScalarPanelHelperControlsInErrorChanged;

				    // Initialize table and matrix
				    InitializeGraph();
				    // The application's variables handler supplies the display preferences that
				    // both tables use for units and formatting.
				    InitializeDataTableMatrix(ApplicationHelper.VariablesHandler);
				    InitializeDataTableFile(ApplicationHelper.VariablesHandler);

				    // Call after all initialization so all panels are initialized
				    UpdateVisibleStatus();

				    // Both scalar-pool subscriptions are removed again in DisposeMain.
				    _handler.RunScalars.ScalarPool.Events.OnChanged += ScalarsChanged;
				    _handler.LastResultScalars.ScalarPool.Events.OnChanged += LastResultsScalarsChanged;
			    }
		    }
	    }

	    /// <summary>
	    /// Set up the scalar helper if it was not set up at load time and a test is now running
	    /// </summary>
	    private void EnsurePanelHelper()
	    {
		    // Runs setup only when no helper exists yet, a handler is present and a test is
		    // running; in every other case it does nothing. This makes it cheap to call at the
		    // start of each update.
		    if (ScalarPanelHelper == null && _handler != null && _handler.RunningTest != null)
		    {
			    InitializePanelHelper();
		    }
	    }

        /// <summary>
        /// Update controls based on handler state
        /// </summary>
        private void UpdateVisibleStatus()
        {
            // Makes sure the helper, graph and tables exist before flags are applied, for the case
            // where the test started after the panel loaded.
            EnsurePanelHelper();
            // All changes below happen under suspended layout. The finally block resumes it even
            // if an update throws, so the panel never stays frozen.
            SuspendAllLayout();

            try
            {
                // With no handler or no RunScalars nothing is changed, but layout is still
                // suspended and resumed.
                if (_handler != null && _handler.RunScalars != null)
                {
                    // Do certain layout things if the overall results have changed
                    if (_handler.WhatToDisplayOverall != WhatToDisplayForSize)
                    {
                        // SizeGraph stores the new overall value in WhatToDisplayForSize, so
                        // resizing happens once per change. For example, going from Graph to Graph
                        // plus Prompt shrinks the graph to make room for the prompt panel.
                        SizeGraph();
                    }

	                // One snapshot of the flags drives each section below; each section tests its
	                // own bit against None.
	                var whatToDisplay = _handler.WhatToDisplay;

	                UpdateFailTemperature((whatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.FailTemperature) != AsphaltRun.AsphaltRunWhatToDisplay.None);

                    Link_AsphaltAdditionalInformation_E.Visible = (whatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.AdditionalInformation) != AsphaltRun.AsphaltRunWhatToDisplay.None;

					 if(Link_AsphaltAdditionalInformation_E.Visible)
					 {
						 // The additional information text is refreshed only while it is shown, so
						 // a hidden label keeps its last text.
						 Link_AsphaltAdditionalInformation_E.Text = _handler.RunScalars.ScalarPool[AsphaltScalarIds.AsphaltAdditionalInformation].GetString();
					 }

					 UpdateTableFile((whatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.ResultsTableFile) != AsphaltRun.AsphaltRunWhatToDisplay.None);
	                UpdateGraph((whatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.Graph) != AsphaltRun.AsphaltRunWhatToDisplay.None);
	                UpdateTableMatrix((whatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.ResultsTableMatrix) != AsphaltRun.AsphaltRunWhatToDisplay.None);
	                temperaturePromptPanel.Visible = (whatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.TemperaturePrompt) != AsphaltRun.AsphaltRunWhatToDisplay.None;
	                promptPanel.Visible = (_handler.WhatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.Prompt) != AsphaltRun.AsphaltRunWhatToDisplay.None;
                    // The secondary prompt is set before UpdateButtons because ShowHideButtons
                    // passes promptLabel2.Text on to DisplayMapper.
                    promptLabel2.Text = _handler.RunScalars.GetString(AsphaltScalarIds.AsphaltSecondaryPrompt);
                    ShowPrompt();
	                // IsTestFinished decides, together with the flags, whether the stop/cancel
	                // button reads Stop or Cancel.
	                UpdateButtons(whatToDisplay, _handler.IsTestFinished);
	                UpdateResultTextOnly((whatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.ResultTextOnly) != AsphaltRun.AsphaltRunWhatToDisplay.None);
                }
            }
            finally
            {
                ResumeAllLayout();
            }
        }

        /// <summary>
        /// Suspend layout of all panels
        /// </summary>
        private void SuspendAllLayout()
        {
            // Must list the same panels as ResumeAllLayout. A panel added to one list but not the
            // other would stay suspended or be resumed without being suspended.
            tableLayoutPanel1.SuspendLayout();
            buttonsPanel.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            temperaturePromptPanel.SuspendLayout();
	            temperaturePositionPanel.SuspendLayout();
				resultOnlyPanel.SuspendLayout();
            passPanel.SuspendLayout();
            failPanel.SuspendLayout();
				dataTablePanel.SuspendLayout();
	            panelAdditionalInformation.SuspendLayout();
            graphPanel.SuspendLayout();
            promptPanel.SuspendLayout();
            resultsPanel.SuspendLayout();
            panelFailTemperature.SuspendLayout();
            SuspendLayout();
        }

        /// <summary>
        /// Resume layout of all panels
        /// </summary>
        private void ResumeAllLayout()
        {
            // Each panel is resumed with ResumeLayout(false) and then laid out explicitly, and the
            // control itself is handled last, so each lays out once with its children already
            // settled.
            tableLayoutPanel1.ResumeLayout(false);
            buttonsPanel.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            temperaturePromptPanel.ResumeLayout(false);
            temperaturePromptPanel.PerformLayout();
            temperaturePositionPanel.ResumeLayout(false);
            temperaturePositionPanel.PerformLayout();
            resultOnlyPanel.ResumeLayout(false);
            resultOnlyPanel.PerformLayout();
            passPanel.ResumeLayout(false);
            passPanel.PerformLayout();
            failPanel.ResumeLayout(false);
            failPanel.PerformLayout();
				dataTablePanel.ResumeLayout(false);
				dataTablePanel.PerformLayout();
	            panelAdditionalInformation.ResumeLayout(false);
	            panelAdditionalInformation.PerformLayout();
            graphPanel.ResumeLayout(false);
            graphPanel.PerformLayout();
            promptPanel.ResumeLayout(false);
            promptPanel.PerformLayout();
            resultsPanel.ResumeLayout(false);
            resultsPanel.PerformLayout();
            panelFailTemperature.ResumeLayout(false);
            panelFailTemperature.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #region UpdateButtons...

	    /// <summary>
	    /// Update all buttons
	    /// </summary>
	    /// <param name="whatToDisplay"></param>
	    /// <param name="testComplete"></param>
	    private void UpdateButtons(AsphaltRun.AsphaltRunWhatToDisplay whatToDisplay, bool testComplete)
	    {
		    if (_handler != null && _buttons != null)
		    {
			    // Cancel is shown when yes/no answers are allowed, the temperature prompt is up,
			    // or the test has finished; only otherwise does the button read Stop. For example,
			    // a running test with no prompt and no yes/no shows Stop.
			    if ((_handler.DoAllowYesNo || ((whatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.TemperaturePrompt) != AsphaltRun.AsphaltRunWhatToDisplay.None)) || testComplete)
			    {
				    stopCancelButton.Text = Properties.Resources.CancelButtonText;
			    }
			    else
			    {
				    stopCancelButton.Text = Properties.Resources.StopButtonText;
			    }

			    // ShowHideButtons settles which buttons are visible before the helper centers the
			    // visible ones.
			    ShowHideButtons();
			    _buttons.CenterActiveButtons();
		    }
	    }
	    #endregion

	    #region UpdateFailTemperature...

	    /// <summary>
	    /// Set the Fail Temperature
	    /// </summary>
	    /// <param name="doDisplayFailTemperature"></param>
	    private void UpdateFailTemperature(bool doDisplayFailTemperature)
	    {
		    if (_handler != null)
		    {
			    // The label is hidden when the flag is off, but it keeps its old text.
			    failTemperatureLabel.Visible = doDisplayFailTemperature;

			    if (doDisplayFailTemperature)
			    {
				    var failTemperature = _handler.RunScalars.GetString(AsphaltScalarIds.AsphaltFailTemperature);

				    // An empty fail temperature scalar gives an empty label rather than the
				    // formatted resource text around an empty value.
				    failTemperatureLabel.Text = String.IsNullOrEmpty(failTemperature) ?
					    "" : string.Format(Properties.Resources.EstimatedFailTemperature, failTemperature);
			    }
		    }
	    }

	    #endregion

	    #region UpdateGraph...

	    /// <summary>
	    /// Update the graph
	    /// </summary>
	    /// <param name="doDisplayGraph"></param>
	    private void UpdateGraph(bool doDisplayGraph)
	    {
		    // Curves are only ever appended here. A full rebuild happens in InitializeGraph,
		    // driven by HandlerDataDisplayChanged.
		    if (graph != null && _handler != null)
		    {
			    // Get the results file
			    if (_handler.ResultsFileForDisplay != null)
			    {
				    var graphDefinition = _handler.GraphDefinition;

				    if (graphDefinition != null && graph != null)
				    {
					    // See if the graph should be limited to one zone
					    int zonetoLoad;
					    // A negative zonetoLoad means every zone is graphed; zero or more means
					    // the graph is limited to that one zone.
					    var zonedefinition = GetZoneGraphDefinition(graphDefinition, out zonetoLoad);

					    // Only proceed if we are initialized
					    if (graph.Curves.Count < _handler.ResultsFileForDisplay.Count && zonetoLoad < 0)
					    {
						    // Subscribes to the file's changes before its curves are added, so
						    // growth from now on reaches ResultsMatrixChanged.
						    ResultsFileForDisplay = _handler.ResultsFileForDisplay;

						    // Add curves as necessary
						    for (var i = graph.Curves.Count; i < ResultsFileForDisplay.Count; i++)
						    {
							    graph.Curves.Add(ResultsFileForDisplay[i].Matrix, default(GraphCurveSelectionType), default(GraphCurveMoveType), null);
						    }
					    }

					    // Curve colours are reapplied on each update, so zones that have gained
					    // points since the last call get their pass or fail colour.
					    SetManualSettings();
				    }
			    }

			    // The failure cursor is placed only when the graph goes from hidden to shown and
			    // none has been added yet. If no axis showed the variable last time, the next show
			    // tries again.
			    if (doDisplayGraph && !graph.Visible && !CursorAdded)
			    {
				    AddFailureLine();
			    }

			    // Visibility follows the flag even when there is no results file or definition
			    // yet.
			    graph.Visible = doDisplayGraph;
		    }
	    }

	    #region SetManualSettings...

	    /// <summary>
	    /// Set the graph manual settings
	    /// </summary>
	    private void SetManualSettings()
	    {
		    // Only failure tests colour curves. Zone 0 is skipped, as in AddAnnotations and in the
		    // zone table's DoIgnoreFirstZone.
		    if (_handler.IsFailureTest)
		    {
			    var manualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;

			    if (manualSettings != null)
			    {
				    // No listening to events while this is going on
				    using (Transaction.On(_handler.ResultsFileForDisplay))
				    {
					    // Set the per-curve details
					    for (var i = 1; i < _handler.ResultsFileForDisplay.Count; i++)
					    {
						    // Get the zone
						    var z = _handler.ResultsFileForDisplay[i];

						    // Can only proceed if there valid data
						    if (z != null && z.Matrix.PointCount > 0)
						    {
							    // Set settings into graph
							    var passFail = z.ScalarPool[AsphaltScalarIds.AsphaltPassFail].GetBool();

							    // A zone that passed gets a green curve and one that failed gets a
							    // red one. Zones with no points yet keep their current settings
							    // until a later update.
							    manualSettings.SetManualSettings(
								    i,
								    new CurveSettings(passFail ? Color.Green : Color.Red, 46, -1, LineSettings.ThinSolid));
						    }
					    }
				    }
			    }
		    }
	    }

	    #endregion

	    #endregion

	    #region UpdateTableMatrix...

	    /// <summary>
	    /// Set the table matrix
	    /// </summary>
	    /// <param name="doDisplayTable"></param>
	    private void UpdateTableMatrix(bool doDisplayTable)
	    {
		    // The matrix is bound only once, while the table has none, and always from zone 0.
		    // Later rebinding happens in InitializeDataTableMatrix.
		    if (dataTableViewMatrix != null && _handler != null)
		    {
			    // Get and set matrix
			    if (doDisplayTable && dataTableViewMatrix.ResultsMatrix == null && _handler.ResultsFileForDisplay != null &&
			        _handler.ResultsFileForDisplay.Count > 0)
			    {
				    // Zone 0 is the source for the matrix table; the zone table shows the whole
				    // file instead.
				    dataTableViewMatrix.ResultsMatrix = _handler.ResultsFileForDisplay[0].Matrix;
			    }

			    // The table and its panel are shown or hidden together, whether or not a matrix
			    // could be bound.
			    dataTableViewMatrix.Visible = doDisplayTable;
			    dataTablePanel.Visible = doDisplayTable;
		    }
	    }

	    #endregion

	    #region UpdateTableFile...

	    /// <summary>
	    /// Set the table file
	    /// </summary>
	    /// <param name="doDisplayTable"></param>
	    private void UpdateTableFile(bool doDisplayTable)
	    {
		    // The file is bound only once, while the table has none and the file has at least one
		    // zone. Rebinding after a table definition change happens in InitializeDataTableFile.
		    if (dataTableViewFile != null && _handler != null)
		    {
				// Get and set matrix
				if (doDisplayTable && dataTableViewFile.ResultsFile == null && _handler.ResultsFileForDisplay != null && _handler.ResultsFileForDisplay.Count > 0)
			    {
				    dataTableViewFile.ResultsFile = _handler.ResultsFileForDisplay;
				    // Failure tests leave zone 0 out of the table and stretch the last column,
				    // which holds the pass/fail value that InitializeDataTableFile appends.
				    dataTableViewFile.DoIgnoreFirstZone = _handler.IsFailureTest;
				    dataTableViewFile.StretchLast = _handler.IsFailureTest;
			    }

			    dataTableViewFile.Visible = doDisplayTable;
			    resultsPanel.Visible = doDisplayTable;
		    }
	    }

	    #endregion

	    #region UpdateResultTextOnly...

	    /// <summary>
	    /// Set the result
	    /// </summary>
	    /// <param name="doDisplayResultTextOnly"></param>
	    private void UpdateResultTextOnly(bool doDisplayResultTextOnly)
	    {
		    // Pass and fail texts come from run scalars. Only the panel matching the pass/fail
		    // scalar is shown, and it is recentred because the label width depends on the text.
		    if (doDisplayResultTextOnly && _handler != null)
		    {
			    // Get results
			    passLabel.Text = _handler.RunScalars.GetString(AsphaltScalarIds.AsphaltPassText);
			    failLabel.Text = _handler.RunScalars.GetString(AsphaltScalarIds.AsphaltFailText);

			    // Get images
			    var passed = _handler.RunScalars.GetBool(AsphaltScalarIds.AsphaltPassFail);

			    passPanel.Visible = passed;
			    failPanel.Visible = !passed;
			    // The outer panel is shown only while a verdict is displayed; otherwise all three
			    // panels are hidden together.
			    resultOnlyPanel.Visible = true;

			    if (passed)
			    {
				    CenterImageAndText(pictureBoxPass, passLabel, passPanel);
			    }
			    else
			    {
				    CenterImageAndText(pictureBoxFail, failLabel, failPanel);
			    }
		    }
		    else
		    {
			    passPanel.Visible = false;
			    failPanel.Visible = false;
			    resultOnlyPanel.Visible = false;
		    }
	    }

	    /// <summary>
	    /// Position an image in a panel with a label immediater after to the right
	    /// </summary>
	    /// <param name="image"></param>
	    /// <param name="label"></param>
	    /// <param name="panel"></param>
	    private static void CenterImageAndText(Control image, Control label, Control panel)
	    {
		    // Set relationships
		    var gap = label.Left - image.Left;
		    // The gap between the image and the label is kept while the pair is centred. Example:
		    // image left 10, width 32 (right 42), label left 50, width 100. Then gap = 40 and
		    // width = 32 + 50 − 42 + 100 = 140; in a panel 300 wide, left = 80, so the image moves
		    // to 80 and the label to 120.
		    var width = image.Width + label.Left - image.Right + label.Width;
		    var left = (panel.Width - width) / 2;

		    // Save new placements
		    image.Left = left;
		    label.Left = left + gap;
	    }

	    #endregion

	    #region ShowPrompt...

	    /// <summary>
	    /// Show the message
	    /// </summary>
	    private void ShowPrompt()
        {
            // The current prompt is written to the main form's Message. If the main form is not a
            // MainAsphaltForm, nothing is shown.
            if (_handler != null)
            {
                var asphaltMainForm = MainApp.App.MainForm as MainAsphaltForm;

                if (asphaltMainForm != null)
                {
                    asphaltMainForm.Message = _handler.CurrentPrompt;
                }
            }
        }

        #endregion

	    #region AddFailureLine...

	    /// <summary>
	    /// Add the failure cursor if any is required by this particular test
	    /// </summary>
	    private void AddFailureLine()
	    {
		    // Only failure tests get a failure line, and only when the handler names a failure
		    // variable. The value is converted with the zone table's preferences, so it uses the
		    // same display units as the tables.
		    if (_handler != null && _handler.IsFailureTest)
		    {
			    // Get the failure value
			    var failureValue = _handler.FailureTestValue;

			    // Format for display
			    var failureVariable = _handler.FailureTestVariable;

			    if (failureVariable != null)
			    {
				    var failureVariableValue = failureVariable.ConvertToDisplay(failureValue, dataTableViewFile.Preferences, null);

				    // Find an axis to display it on
				    foreach (var axis in graph.YAxes)
				    {
					    // The cursor goes on the first Y axis that displays the failure variable.
					    // If no axis shows it, no cursor is added and CursorAdded stays false.
					    if (axis.DisplayedVariables.Contains(failureVariable.Id))
					    {
						    // Add a cursor
						    var cursor =
							    graph.Cursors.AddCursor(GraphCursorStyles.Perpendicular2Axes, 0, axis.Index, 0, failureVariableValue, Color.DimGray);

						    // The cursor cannot be moved, is drawn dashed, and counts in the axis
						    // scaling so the failure level stays in view. Its name carries the
						    // formatted value and units from the resource text.
						    cursor.CanMove = false;
						    cursor.LineStyle = GraphLineStyle.Dash;
						    cursor.IncludeInScalingRange = true;
						    cursor.Name = string.Format(Properties.Resources.FailureValueDisplay, failureVariable.Format(failureValue, dataTableViewFile.Preferences, null, false, 0, false), failureVariable.GetCurrentUnits(dataTableViewFile.Preferences, null));

						    CursorAdded = true;

						    // One cursor at most, even if several axes show the variable.
						    break;
					    }
				    }
			    }
		    }
	    }

	    #endregion

	    #region InitializeGraph...

	    /// <summary>
	    /// Initialize the graph control
	    /// </summary>
	    private void InitializeGraph()
        {
            // Get handler
            if (_handler != null)
            {
                // Do some things once
                if (!GraphInitialized)
                {
                    // Get graph from task
                    var graphDefinition = _handler.GraphDefinition;

                    // Initialize
                    if (graphDefinition != null && graph != null)
                    {
                        // See if the graph should be limited to one zone
                        int zonetoLoad;
                        // The zone index decides below whether every curve or just one zone's
                        // curve is added.
                        var zonedefinition = GetZoneGraphDefinition(graphDefinition, out zonetoLoad);

                        // Only proceed if we have a definition
                        if (zonedefinition != null)
                        {
                            // Full setup needs a zone graph definition. Without one
                            // GraphInitialized stays false, so the next call tries again.
                            AsphaltGraph.InitializeGraph(graph, zonedefinition, BackColor, _handler.IsFailureTest);

                            // Add all curves, or only the one zone if the graph is limited to it
                            if (_handler.ResultsFileForDisplay != null)
                            {
                                if (zonetoLoad < 0)
                                {
                                    // All zones are graphed when the definition has at most one
                                    // zone graph.
                                    AsphaltGraph.AddCurves(graph, _handler.ResultsFileForDisplay);
                                }
                                else
                                {
                                    // Only the last zone in the file is graphed when the
                                    // definition has several zone graphs.
                                    AsphaltGraph.AddCurve(graph, _handler.ResultsFileForDisplay, zonetoLoad);
                                }

                                // Subscribes to the file so added points and zones reach
                                // ResultsMatrixChanged.
                                ResultsFileForDisplay = _handler.ResultsFileForDisplay;
                            }

	                        SetSymbolSize();

                            // Set only after a successful build, so a failed attempt is retried on
                            // the next call.
                            GraphInitialized = true;
                        }
                    }
                }
                else
                {
                    // Have to redo the curves
                    graph.Curves.RemoveAll();

                    // On later calls every zone in the file is added back, without the one-zone
                    // limit used on the first build. The curve settings come from the definition
                    // for the current last zone.
                    if (_handler.ResultsFileForDisplay != null)
                    {
                        graph.Curves.Add(_handler.ResultsFileForDisplay);
                        ResultsFileForDisplay = _handler.ResultsFileForDisplay;

	                    SetSymbolSize();

                        // Assume it's the same as we started with, no need to soo the new one
                        int zonetoLoad;
                        AsphaltGraph.InitializeCurveSettings(graph, GetZoneGraphDefinition(_handler.GraphDefinition, out zonetoLoad), _handler.IsFailureTest);
                    }
                 }
            }
        }

	    #region GetZoneGraphDefinition...

	    /// <summary>
	    /// Gets the definition to use for the graph. This can depend on whether more than one temperature is involved
	    /// </summary>
	    /// <param name="graphDefinition">Definition</param>
	    /// <param name="zoneIndexToLoad">Zone to refer to in the file if only one zone is to be displayed, -1 if all</param>
	    /// <returns>Definition, null if there is none</returns>
	    private ZoneGraph GetZoneGraphDefinition(GraphDefinition graphDefinition, out int zoneIndexToLoad)
	    {
		    // The last zone in the file picks the zone graph, with index 0 for a null or empty
		    // file. If the definition has two or more zone graphs, that index is also returned so
		    // one zone is graphed; otherwise −1 means all zones. Example: 3 zones and 4 zone
		    // graphs give zone graph 2 and index 2; with 1 zone graph the index is −1.
		    if (graphDefinition != null)
		    {
			    // See if the number of zones requires us to freeze the graph
			    var zonesToFreeze = graphDefinition.GetZoneGraphCount();

			    // The last zone in the file is the one to display
			    var zoneIndexNumToDisplay = _handler.ResultsFileForDisplay != null && _handler.ResultsFileForDisplay.Count > 0 ? _handler.ResultsFileForDisplay.Count - 1 : 0;

			    var zonedefinition = graphDefinition.GetZoneGraph(zoneIndexNumToDisplay);

			    zoneIndexToLoad = zonesToFreeze <= 1 ? -1 : zoneIndexNumToDisplay;

			    return zonedefinition;
		    }

		    // A null definition gives no zone graph and means all zones.
		    zoneIndexToLoad = -1;

		    return null;
	    }

	    #endregion

	    /// <summary>
		 /// Set the curve symbol size depending on whether it's failure or balanced
		 /// </summary>
		 private void SetSymbolSize()
	    {
		    // Failure tests use a fixed symbol size of 14; other tests use the graph's default.
		    graph.CurvesDisplaySettings.SymbolSize = _handler.IsFailureTest ? 14 : GraphSymbol.DefaultSymbolSize;
	    }

	    #endregion

	    #region InitializeDataTable...

	    /// <summary>
	    /// Initialize the data table
	    /// </summary>
	    private void InitializeDataTableMatrix(IVariablesHandler variablesHandler)
        {
            // Get handler
            if (_handler != null)
            {
                // Do some things once
                if (!DataTableMatrixInitialized)
                {
                    // Set values
                    dataTableViewMatrix.Preferences = variablesHandler.VariablePreferences;

                    // Get table variables from task
                    var graphDefinition = _handler.GraphDefinition;

                    // Columns come from zone graph 0's axes. Axes with no Axis, an empty variable
                    // name or an unknown variable are skipped and traced. If there is no
                    // definition or no axes, the flag stays false so the next call retries.
                    if (graphDefinition != null)
                    {
                        var zoneGraph = graphDefinition.GetZoneGraph(0);

                        if (zoneGraph != null)
                        {
                            var axes = zoneGraph.Axes;

                            if (axes != null && axes.Count > 0)
                            {
                                dataTableViewMatrix.ClearList();

                                var variables = new List<IVariableDisplay>();

                                foreach (var anAxis in axes)
                                {
                                    // See if this is an axis we should add to the table
                                    if (anAxis.Axis != null)
                                    {
                                        // See if the value is set
                                        var name = anAxis.Variable;

                                        if (!String.IsNullOrEmpty(name))
                                        {
                                            var variable = AsphaltVariableSupport.Instance.FindVariable(name);

                                            if (variable != null)
                                            {
                                                // Add to the list
                                                variables.Add(variable);
                                            }
                                            else
                                            {
                                                Trace.WriteLine("Unknown axis variable " + anAxis.Axis + " - " + name);
                                            }
                                        }
                                        else
                                        {
                                            Trace.WriteLine("Invalid axis variable " + anAxis.Axis + " - " + name);
                                        }
                                    }
                                    else
                                    {
                                        Trace.WriteLine("Invalid axis name " + anAxis.Axis);
                                    }
                                }

                                // Only the variables that were found become columns, in axis
                                // order.
                                dataTableViewMatrix.SetVariables(variables);

                                DataTableMatrixInitialized = true;
                            }
                            else
                            {
                                Trace.WriteLine("No axes defined for the table");
                            }
                        }
                    }
                }
                else
                {
                    // Subsequent loads always come from the existing gadm value
                    ResultsMatrix matrix = null;

                    // Later calls rebind to zone 0's matrix. An empty or missing file binds null,
                    // which clears the table.
                    if (_handler.ResultsFileForDisplay != null && _handler.ResultsFileForDisplay.Count > 0)
                    {
                        matrix = _handler.ResultsFileForDisplay[0].Matrix;
                    }

                    dataTableViewMatrix.ResultsMatrix = matrix;
                }
            }
        }

        /// <summary>
        /// Initialize the data file
        /// </summary>
        private void InitializeDataTableFile(IVariablesHandler variablesHandler)
        {
            // Get handler
            if (_handler != null)
            {
                // Do some things once
                if (!DataTableFileInitialized)
                {
                    // Set values
                    dataTableViewFile.Preferences = variablesHandler.VariablePreferences;
                    // Columns start with the point number, then every variable in the current
                    // test's table that can be found; unknown ids are dropped without a trace.
                    // Failure tests add pass/fail last. This only sets up columns; the file itself
                    // is bound by UpdateTableFile or by later calls here.
                    dataTableViewFile.ClearList();

                    // Get variables that will be displayed

						  // Always start with point number
						  var variables = new List<IVariableDisplay> { AsphaltVariableSupport.Instance.FindVariable(AsphaltVariableConstants.AsphaltPointNumber) };

						  // Get the variable Ids from the table
						  foreach (var variableId in _handler.CurrentTest.Test.Table)
						  {
							  // Ids that FindVariable cannot resolve give null and are skipped, so
							  // the column count can be smaller than the table's.
							  var variable = AsphaltVariableSupport.Instance.FindVariable(variableId);

							  if (variable != null)
							  {
								  variables.Add(variable);
							  }
						  }

						  // Add pass fail at the end if failure
						  if (_handler.IsFailureTest)
						  {
							  variables.Add(AsphaltVariableSupport.Instance.FindVariable(AsphaltVariableConstants.AsphaltPassFail));
						  }

						  // Column can only be this long
						  var shortNameOverrides =
							  new Dictionary<Guid, string>
								  {
									  { VariableConstants.AngularFrequency, Properties.Resources.ShortNameAngularFrequency },
									  { VariableConstants.Temperature, Properties.Resources.ShortNameTemperature },
									  { VariableConstants.OscillatoryStress, Properties.Resources.ShortNameOscillatoryStress },
									  { VariableConstants.OscillatoryStrain, Properties.Resources.ShortNameOscillatoryStrain },
									  { VariableConstants.Delta, Properties.Resources.ShortNameDelta },
								  };

                    // Five common variables get short header names so their columns stay narrow.
                    dataTableViewFile.SetVariables(variables, shortNameOverrides);

                    DataTableFileInitialized = true;
                }
                else
                {
                    // Only one zone so get it from results file
                    IResultsFile rf = null;

                    if (_handler.ResultsFileForDisplay != null && _handler.ResultsFileForDisplay.Count > 0)
                    {
                        rf = _handler.ResultsFileForDisplay;
                    }

                    // Later calls rebind the whole file. An empty or missing file binds null,
                    // which clears the table.
                    dataTableViewFile.ResultsFile = rf;
					}
            }
        }

	    #endregion

	    #region ScalarsChanged...

	    /// <summary>
	    /// Event handler
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
	    private void ScalarsChanged(object sender, MultipleEventArgs e)
	    {
		    // Pool events may be raised off the UI thread, so the call is re-posted without
		    // blocking the sender.
		    if (InvokeRequired)
		    {
			    BeginInvoke(new MultipleEventsDelegate(ScalarsChanged), e);
			    return;
		    }

		    ScalarsChanged(e);
	    }

	    /// <summary>
	    /// Event handler
	    /// </summary>
	    /// <param name="e"></param>
	    private void ScalarsChanged(MultipleEventArgs e)
	    {
		    // Only the last-result-available scalar matters here. Any matching event in the batch
		    // triggers one full update; for example, a batch of three changes with one match
		    // updates once.
		    if (_handler != null)
		    {
			    // No listening to events while this is going on
			    using (Transaction.On(_handler.RunScalars.ScalarPool))
			    {
				    // Look for the scalars we want
				    var available = false;

				    for (var i = 0; i < e.Count; i++)
				    {
					    // The OR keeps a single match even if later events in the batch do not
					    // match.
					    available |= ScalarEventHelper.GetScalarIdFromEventArgs(e[i]) == AsphaltScalarIds.AsphaltLastResultAvailable;
				    }

				    // See if a change to the displayed data has occurred
				    if (available)
				    {
					    // Update display
					    UpdateVisibleStatus();
				    }
			    }
		    }
	    }

	    #endregion

	    #region LastResultsScalarsChanged...

	    /// <summary>
	    /// Event handler
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
	    private void LastResultsScalarsChanged(object sender, MultipleEventArgs e)
	    {
		    // Re-posted to the UI thread before any control is touched.
		    if (InvokeRequired)
		    {
			    BeginInvoke(new MultipleEventsDelegate(LastResultsScalarsChanged), e);

			    return;
		    }

		    // Any change to the last-result scalars refreshes the whole view, because pass/fail
		    // and related values can be shown in several places.
		    LastResultsScalarsChanged(e);
	    }

	    /// <summary>
	    /// Event handler
	    /// </summary>
	    /// <param name="e"></param>
	    private void LastResultsScalarsChanged(MultipleEventArgs e)
	    {
		    // Recalculate
		    UpdateVisibleStatus();
	    }

	    #endregion

	    #region HandlerStageChanged...

	    /// <summary>
	    /// Update the window when the handler changes stage
	    /// </summary>
	    /// <param name="sender">Ignored</param>
	    /// <param name="e">Ignored</param>
	    private void HandlerStageChanged(object sender, EventArgs e)
        {
            // Handle cross-thread
            if (InvokeRequired)
            {
                // The stage change has no useful arguments, so the update itself is posted.
                BeginInvoke(new NoParametersDelegate(UpdateVisibleStatus));
                return;
            }

            // Update view
            UpdateVisibleStatus();
        }

        #endregion

        #region HandlerDataDisplayChanged...

        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandlerDataDisplayChanged(object sender, DataDisplayChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                // The arguments go with the posted call because they decide what is rebuilt.
                BeginInvoke(new DataDisplayChangedDelegate(HandlerDataDisplayChanged), e);
                return;
            }

            HandlerDataDisplayChanged(e);
        }

        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="e"></param>
        private void HandlerDataDisplayChanged(DataDisplayChangedEventArgs e)
        {
            // Redo stuff if the number of graph zones can change
            var freezeZones = false;

            // A new zone forces a graph rebuild when the panel has not subscribed to a file yet,
            // or when the definition has several zone graphs and the zone count has not gone past
            // them. For example, 3 zone graphs with 2 zones gives a rebuild; with 4 zones (4 > 3)
            // it does not. A single zone graph never triggers a rebuild here.
            if (e.ZoneAdded)
            {
                if (ResultsFileForDisplay == null)
                {
                    freezeZones = true;
                }
                else
                {
                    var graphDefinition = _handler.GraphDefinition;

                    if (graphDefinition != null)
                    {
                        var zonesToFreeze = graphDefinition.GetZoneGraphCount();
                        freezeZones = zonesToFreeze > 1 && !(ResultsFileForDisplay.Count > zonesToFreeze);
                    }
                }
            }

            // Only re-init if we were originally initialized
            if (e.GraphDefinitionChanged || freezeZones)
            {
                // Curves are removed only if the graph was built; then the flag is cleared so
                // InitializeGraph takes its first-time path and rebuilds from the definition.
                if (GraphInitialized)
                {
                    // Remove old curves
                    graph.Curves.RemoveAll();
                }

                GraphInitialized = false;

                InitializeGraph();
            }

            // Only re-init if we were originally initialized
            if (e.TableDefinitionChanged)
            {
                // Both tables are unbound and marked uninitialized so their columns are rebuilt
                // from the new definitions. Their data is bound again by the UpdateVisibleStatus
                // call below.
                if (DataTableMatrixInitialized)
                {
                    dataTableViewMatrix.ResultsMatrix = null;
                }

                DataTableMatrixInitialized = false;

                InitializeDataTableMatrix(ApplicationHelper.VariablesHandler);

                if (DataTableFileInitialized)
                {
                    dataTableViewFile.ResultsFile = null;
                }

                DataTableFileInitialized = false;

                InitializeDataTableFile(ApplicationHelper.VariablesHandler);
            }

            // Runs after every data display change, whether or not anything was rebuilt, so
            // visibility and contents follow the new state.
            UpdateVisibleStatus();
        }

        #endregion

        #region DisposeMain...

        /// <summary>
        /// Main Dispose handler
        /// </summary>
        private void DisposeMain(bool disposing)
        {
            // Only the first disposing call unhooks; the finaliser path with disposing false does
            // nothing here.
            if (disposing && !_alreadyDisposed)
            {
                _alreadyDisposed = true;

                // Release graph
                graph = null;

                // Release shortcuts
                if (_buttons != null)
                {
                    // Undoes the constructor's registration so the manager no longer holds this
                    // panel's button helper.
                    RequestCenter.RequestCenter.Manager.RemoveHandler(_buttons);
                }

                if (_handler != null)
                {
                    _handler.StageChanged -= HandlerStageChanged;
                    _handler.DataDisplayChanged -= HandlerDataDisplayChanged;

                    // Each pool is unsubscribed only when it exists, so disposal works whatever
                    // the handler has set up.
                    if (_handler.RunScalars.ScalarPool != null)
                    {
                        _handler.RunScalars.ScalarPool.Events.OnChanged -= ScalarsChanged;
                    }

                    if (_handler.LastResultScalars.ScalarPool != null)
                    {
                        _handler.LastResultScalars.ScalarPool.Events.OnChanged -= LastResultsScalarsChanged;
                    }

                    if (_handler.InstrumentAr != null)
                    {
                        _handler.InstrumentAr.StatusScalarPool.Events.OnChanged -= StatusScalarsChanged;
                    }

                    // Clearing the property unsubscribes from the results file through its setter;
                    // this happens before the handler reference is dropped.
                    ResultsFileForDisplay = null;

                    _handler = null;
                }

                // Get rid of the scalar helper
                if (ScalarPanelHelper != null)
                {
                    // The error-change subscription is removed before the helper is disposed and
                    // released.
                    ScalarPanelHelper.ControlsInError.ControlsInErrorChanged -= ScalarPanelHelperControlsInErrorChanged;
                    ScalarPanelHelper.Dispose();
                    ScalarPanelHelper = null;
                }
            }
        }

        #endregion

        #region ResultsChanged...

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResultsMatrixChanged(object sender, MultipleEventArgs e)
	    {
			 // Re-posts to OnMatrixChanged on the UI thread; the disposal check there covers calls
			 // that were queued before Dispose.
			 if (InvokeRequired)
		    {
			    BeginInvoke(new MultipleEventsDelegate(OnMatrixChanged), e);
			    return;
		    }

		    OnMatrixChanged(e);
	    }

	    /// <summary>
	    /// Event handler
	    /// </summary>
	    /// <param name="e"></param>
	    private void OnMatrixChanged(MultipleEventArgs e)
        {
            // Does nothing once disposed, without a handler, or before a results file has been
            // subscribed.
            if (_handler != null && ResultsFileForDisplay != null && !_alreadyDisposed)
            {
	            // Add annotations
	            if (_handler.IsFailureTest)
	            {
		            using (Transaction.On(_handler.ResultsFileForDisplay))
		            {
			            if (_handler.ResultsFileForDisplay.Count > 0)
			            {
				            // If there IS data, add the text for the annotations
				            if (!IdleHandlingActive)
				            {
					            // Registers the annotation retry with the idle scheduler at a
					            // one-second interval, only once while it is active.
					            // TryAddAnnotations clears the flag when it unregisters, so a
					            // later change can register it again.
					            AsphaltApp.Instance.IdleScheduler.AddClientForIdleProcessing(0, TimeSpan.FromSeconds(1), TryAddAnnotations);

					            IdleHandlingActive = true;
				            }
			            }
		            }
	            }

		        // See if this is one of the changes we need to be concerned with
					 var whatToDisplay = _handler.WhatToDisplay;
					 var doDisplayGraph = (whatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.Graph) != AsphaltRun.AsphaltRunWhatToDisplay.None;
					 var doDisplayTable = (whatToDisplay & AsphaltRun.AsphaltRunWhatToDisplay.ResultsTableMatrix) != AsphaltRun.AsphaltRunWhatToDisplay.None;

					 // A full update runs only when the graph's or matrix table's visibility
					 // disagrees with the flags; other data changes skip it.
					 if (graph.Visible != doDisplayGraph || dataTableViewMatrix.Visible != doDisplayTable)
				 {
					 UpdateVisibleStatus();
				 }
			 }
        }

	    /// <summary>
	    /// Event handler
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
	    private void TryAddAnnotations(object sender, EventArgs e)
        {
            // If we are, we are done
            if (!AddAnnotations())
            {
                // All done with real data, remove ourselves
                IdleHandlingActive = false;

                // Stops retrying once AddAnnotations reports that no curve is still waiting for
                // points, and clears the flag so OnMatrixChanged can register again later.
                AsphaltApp.Instance.IdleScheduler.RemoveClientForIdleProcessing(TryAddAnnotations);
            }
        }

        /// <summary>
        /// Add annotations (the pass/fail symbol) if it is not already there
        /// </summary>
        /// <returns>True if additional attempts are to be made because not all curves have data yet.</returns>
        private bool AddAnnotations()
	    {
		    // Zone 0 is skipped. Each zone with points and no annotation yet for its matrix gets a
		    // Passed or Failed label in green or red, drawn with an arrow from the Y axis to the
		    // curve's end point. A curve that is defined but has no graph points yet makes the
		    // method return true, so the idle retry continues.
		    var trueDataPresent = false;

		    // Get annotations to be sure of what's already there
			 for (var i = 1; i < _handler.ResultsFileForDisplay.Count; i++)
			 {
				 var zone = _handler.ResultsFileForDisplay[i];

				 if (zone != null && zone.Matrix.PointCount > 0)
				 {
					 var passFail = zone.ScalarPool[AsphaltScalarIds.AsphaltPassFail].GetBool();
					 var found = false;

					 foreach (var annotation in graph.Annotations)
					 {
						 // Annotations are matched to zones by matrix id, so a zone that already
						 // has one is not labelled twice.
						 if (annotation.UsesAxisCoordinates && annotation.Curve.GraphResultsMatrix.MatrixId == zone.Matrix.Id)
						 {
							 found = true;
							 break;
						 }
					 }

					 if (!found)
					 {
						 // Look for this matrix in the graph curves
						 var gm = graph.Curves.Find(zone.Matrix);

						 if (gm != null)
						 {
							 // Get the curve
							 var curve = graph.FindGraphCurve(gm, graph.AxisX1, graph.AxisY1, 0);

							 // Zones whose matrix is not on the graph, or whose curve is not
							 // defined, are skipped without asking for a retry.
							 if (curve.IsDefined)
							 {
								 if (gm.NumberOfPoints > 0)
								 {
									 graph.Annotations.AddAnnotation(
										 passFail ? Properties.Resources.Passed : Properties.Resources.Failed,
										 passFail ? Color.Green : Color.Red,
										 zone.Matrix.Id,
										 curve,
										 DrawArrowLine.YAxisToEndPoint,
										 ArrowheadStyle.Filled,
										 true,
										 false,
										 true, false);
								 }
								 else
								 {
									 // The zone has data but its curve has no points yet, so
									 // another idle pass is requested.
									 trueDataPresent = true;
								 }
							 }
						 }
					 }
				 }
			 }

		    return trueDataPresent;
	    }

	    #endregion

	    #region PanelSizeChanged...

	    /// <summary>
	    /// Event handler
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
	    private void PanelSizeChanged(object sender, EventArgs e)
        {
            // The graph is sized first because the temperature prompt, its centred inner panel and
            // the buttons are placed around it.
            SizeGraph();
            temperaturePromptPanel.Width = Size.Width;
	            temperaturePositionPanel.Left = ((Size.Width - temperaturePositionPanel.Width) / 2);
            CenterButtons();
        }

        #endregion

        #region SizeGraph...

        /// <summary>
        /// Size the graph to use all available sspace
        /// </summary>
        private void SizeGraph()
        {
            // Records the overall flags so UpdateVisibleStatus can tell when another resize is
            // needed.
            WhatToDisplayForSize = _handler.WhatToDisplayOverall;

            // Count the space used so far
            var height = buttonsPanel.Height;
            // Adds up the fixed heights: the button panel, plus each panel the overall flags
            // include, or every panel when the flags are None. Then 6 pixels per counted panel are
            // added. Example: buttons 50, prompt 40 and file table 120 give 210 + 2 × 6 = 222.
            var panelCount = 0;

            // Each panel will have a 3-pixel buffer above and below, so calculate just once here
            if (WhatToDisplayForSize == AsphaltRun.AsphaltRunWhatToDisplay.None ||
                (WhatToDisplayForSize & AsphaltRun.AsphaltRunWhatToDisplay.TemperaturePrompt) != AsphaltRun.AsphaltRunWhatToDisplay.None)
            {
                height += temperaturePromptPanel.Height;
                panelCount++;
            }

            if (WhatToDisplayForSize == AsphaltRun.AsphaltRunWhatToDisplay.None ||
                (WhatToDisplayForSize & AsphaltRun.AsphaltRunWhatToDisplay.ResultTextOnly) != AsphaltRun.AsphaltRunWhatToDisplay.None)
            {
                // The result row is as tall as the lower bottom edge of the pass image and the
                // pass label.
                height += Math.Max(pictureBoxPass.Top + pictureBoxPass.Height, passLabel.Top + passLabel.Height);
                panelCount++;
            }

            if (WhatToDisplayForSize == AsphaltRun.AsphaltRunWhatToDisplay.None ||
                (WhatToDisplayForSize & AsphaltRun.AsphaltRunWhatToDisplay.Prompt) != AsphaltRun.AsphaltRunWhatToDisplay.None)
            {
                height += GetHeight(promptPanel, promptLabel2);
                panelCount++;
            }

            if (WhatToDisplayForSize == AsphaltRun.AsphaltRunWhatToDisplay.None ||
                (WhatToDisplayForSize & AsphaltRun.AsphaltRunWhatToDisplay.ResultsTableMatrix) != AsphaltRun.AsphaltRunWhatToDisplay.None)
            {
                height += GetHeight(dataTablePanel, dataTableViewMatrix);
                panelCount++;
            }

            if (WhatToDisplayForSize == AsphaltRun.AsphaltRunWhatToDisplay.None ||
                (WhatToDisplayForSize & AsphaltRun.AsphaltRunWhatToDisplay.ResultsTableFile) != AsphaltRun.AsphaltRunWhatToDisplay.None)
            {
                height += GetHeight(resultsPanel, dataTableViewFile);
                panelCount++;
            }

            // Each panel has a 3 pixcel buffer above and below
            height += panelCount * 6;

            // Size the graph to just fit. To prevent scrolling, limit the width to match the aspect ratio based on the height
            var screen = Screen.FromControl(this);
            // The graph takes the remaining height, and its width follows the screen's
            // working-area ratio so the panel does not scroll. Example: a 1920×1040 area gives
            // 1.846; a 1000×800 panel with 300 used leaves height 500 and width 923. If the file
            // table needs 950 + 5 + a scrollbar of say 17 = 972, the width grows to 972, capped at
            // 1000.
            var aspectRatio = (double)screen.WorkingArea.Width / screen.WorkingArea.Height;

            var size = Size;
            var graphHeight = size.Height - height;
            var graphWidth = (int)(graphHeight * aspectRatio);
            // The width is capped by the panel first; only an uncapped graph is widened to fit the
            // zone table's columns.
            if (graphWidth > size.Width)
            {
                graphWidth = size.Width;
            }
				else
	         {
				 var widths = dataTableViewFile.GetRequiredWidths();
				 var ok = widths.Sum() + 5 + dataTableViewFile.ScrollBarWidth;

				 if (ok > graphWidth)
				 {
					 graphWidth = ok > size.Width ? size.Width : ok;
				 }
	         }

	            // The matrix table, fail temperature panel, zone table and additional information
	            // panel all take the graph's width and left edge, so they line up as one centred
	            // column.
	            graph.Size = new Size(graphWidth, graphHeight);
				graph.Left = (graphPanel.Width - graphWidth) / 2;
			 dataTableViewMatrix.Width = graphWidth;
	            dataTableViewMatrix.Left = graph.Left;
	            panelFailTemperature.Left = graph.Left;
	            panelFailTemperature.Width = graphWidth;
				 dataTableViewFile.Width = graphWidth;
	 	        // Column widths are fixed after the new width is set so the columns fill the new
	 	        // table width.
	 	        dataTableViewFile.FixColumnWidths();
				 dataTableViewFile.Left = graph.Left;
	            panelAdditionalInformation.Left = graph.Left;
	            panelAdditionalInformation.Width = graphWidth;
        }

	    #region GetHeight...

	    /// <summary>
	    /// Return the total height the controls inside the panel use (including the panel gap)
	    /// </summary>
	    /// <param name="panel"></param>
	    /// <param name="contentControl"></param>
	    /// <returns></returns>
	    private static int GetHeight(Control panel, Control contentControl)
	    {
            // The content's bottom edge counts, plus the panel's own top unless it is docked to
            // fill, and the larger of that and the panel height is returned. Example: content top
            // 5, height 100, panel top 3 not filling gives 108; with a panel height of 90 the
            // result is 108.
            var contentHeight = contentControl.Height + contentControl.Top;

            if (panel.Dock != DockStyle.Fill)
            {
			    contentHeight += panel.Top;
            }
            
            return Math.Max(panel.Height, contentHeight);
	    }

	    #endregion

	    #endregion

	    #region CenterButtons...

	    /// <summary>
        /// Center the buttons in the button panel
        /// </summary>
        private void CenterButtons()
        {
            // Does nothing for the parameterless constructor, where there is no button helper.
            if (_buttons != null)
            {
                _buttons.CenterActiveButtons();
            }
        }

        #endregion

        #region Event handlers...

        #region StatusScalarsChanged...

        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StatusScalarsChanged(object sender, MultipleEventArgs e)
        {
            if (InvokeRequired)
            {
                // The sender is passed along because OnScalarsChanged compares it with the
                // instrument's status pool.
                BeginInvoke(new ScalarsChangedDelegate(OnScalarsChanged), sender, e);

                return;
            }

            OnScalarsChanged(sender, e);
        }

        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Event args</param>
        private void OnScalarsChanged(object sender, MultipleEventArgs e)
        {
            var statusScalarPool = sender as ScalarPool;

            // Reacts only to the instrument's status pool and only to the StatusWhatToDisplay
            // scalar. A batch with several such events refreshes the prompt once per event.
            if (statusScalarPool != null && _handler != null && _handler.InstrumentAr != null && statusScalarPool == _handler.InstrumentAr.StatusScalarPool)
            {
                // See if it is a change we want
                for (var i = 0; i < e.Count; i++)
                {
                    if (ScalarEventHelper.GetScalarIdFromEventArgs(e[i]) == ScalarIds.StatusWhatToDisplay)
                    {
                        ShowPrompt();
                    }
                }
            }
        }

        #endregion

        #region ScalarPanelHelperControlsInErrorChanged...

        /// <summary>
        /// Show or hide buttons as needed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScalarPanelHelperControlsInErrorChanged(object sender, EventArgs e)
        {
            // An error appearing on or clearing from the temperature box can enable or disable the
            // continue button.
            ShowHideButtons();
        }

        private void ShowHideButtons()
        {
            // Error-change events may come off the UI thread, so the call re-posts itself.
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(ShowHideButtons));
                return;
            }

            // Hides or disables continue while the visible temperature prompt has an error,
            // through DisableContinueButton.
            _buttons.ShowHideButtons(DisableContinueButton);

            // See if any button is displayed
            var buttonsVisible = _buttons.GetButtonsVisible();

            // If any button is visible, the current prompt and secondary text go to DisplayMapper
            // along with button states, flags and the prompt temperature; otherwise empty texts
            // are sent. Both calls read the temperature through the scalar helper.
            foreach (var buttonVisible in buttonsVisible)
            {
                if (buttonVisible)
                {
                    // Display what's supposed to be there
                    DisplayMapper.Instance.MapDisplay(_handler.CurrentPrompt, promptLabel2.Text, buttonsVisible, _buttons.GetButtonsEnabled(), _handler.WhatToDisplay, GetTemperature());
                    return;
                }
            }

            // Otherise tell it there is nothing
            DisplayMapper.Instance.MapDisplay("", "", buttonsVisible, _buttons.GetButtonsEnabled(), _handler.WhatToDisplay, GetTemperature());

        }

        #endregion

        #endregion

        #region SetTemperature...

        /// <summary>
        /// Delegate
        /// </summary>
        /// <param name="value"></param>
        private delegate void SetTemperatureDelegate(double value);

		/// <summary>
		/// Set the temperature in the temperature prompt
		/// </summary>
		/// <param name="value"></param>
		private void SetTemperatureMethod(double value)
		{
			// Sets up the helper first if a test is running, so a temperature pushed before the
			// first refresh can still be written.
			EnsurePanelHelper();
			ScalarPanelHelper.Scalars.GetScalar(AsphaltScalarIds.AsphaltInitialTemperature).SetValue(value);
		}


		/// <summary>
        /// Set the temperature in the temperature prompt, called from the handler
        /// </summary>
        /// <param name="value"></param>
        public void SetTemperature(double value)
        {
            // The handler may call from another thread. The value is then posted, and this returns
            // before it is written.
            if (InvokeRequired)
            {
                BeginInvoke(new SetTemperatureDelegate(SetTemperatureMethod), value);
                return;
            }

            SetTemperatureMethod(value);
        }

		/// <summary>
		/// Get the temperature from the temperature prompt
		/// </summary>
		/// <returns></returns>
		public double GetTemperature()
        {
	        // Reads the prompt's initial temperature from the helper's scalars on the calling
	        // thread. The helper must already exist.
	        return ScalarPanelHelper.Scalars.GetScalar(AsphaltScalarIds.AsphaltInitialTemperature).GetDouble();
        }

        #endregion

		#region Delegates...

		/// <summary>
		/// The delegate types below match the BeginInvoke targets, so each handler can re-post
		/// itself with its own arguments.
		/// </summary>
		private delegate void DataDisplayChangedDelegate(DataDisplayChangedEventArgs e);

		private delegate void MultipleEventsDelegate(MultipleEventArgs e);

		private delegate void NoParametersDelegate();

		private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);

		#endregion

		#region Dispose...

		/// <summary>
		/// Component disposal
		/// </summary>
		/// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
		{
			// The component container owns the error provider, so disposing it releases that
			// provider before the panel's own cleanup and the base disposal.
			if (disposing && components != null)
			{
				components.Dispose();
			}

            // Unhooks handler, pool and helper events before the base class disposes the child
            // controls.
            DisposeMain(disposing);

            base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunTestPanel));
			this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.buttonsPanel = new System.Windows.Forms.Panel();
			this.noButton = new AsphaltAdd.CustomButton();
			this.continueButton = new AsphaltAdd.CustomButton();
			this.stopCancelButton = new AsphaltAdd.CustomButton();
			this.yesButton = new AsphaltAdd.CustomButton();
			this.tableLayoutPanel2 = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.temperaturePromptPanel = new System.Windows.Forms.Panel();
			this.temperaturePositionPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.Link_AsphaltInitialTemperature_U = new System.Windows.Forms.Label();
			this.Link_AsphaltInitialTemperature_E = new System.Windows.Forms.TextBox();
			this.resultOnlyPanel = new System.Windows.Forms.Panel();
			this.passPanel = new System.Windows.Forms.Panel();
			this.pictureBoxPass = new System.Windows.Forms.PictureBox();
			this.passLabel = new System.Windows.Forms.Label();
			this.failPanel = new System.Windows.Forms.Panel();
			this.pictureBoxFail = new System.Windows.Forms.PictureBox();
			this.failLabel = new System.Windows.Forms.Label();
			this.dataTablePanel = new System.Windows.Forms.Panel();
			this.panelAdditionalInformation = new System.Windows.Forms.Panel();
			this.Link_AsphaltAdditionalInformation_E = new System.Windows.Forms.Label();
			this.dataTableViewMatrix = new CalroVex.Asphalt.Panels.MatrixListView();
			this.graphPanel = new System.Windows.Forms.Panel();
			this.graph = new CalroVex.CommonComponents.Graph.ElteVan();
			this.promptPanel = new System.Windows.Forms.Panel();
			this.promptLabel2 = new System.Windows.Forms.Label();
			this.resultsPanel = new System.Windows.Forms.Panel();
			this.panelFailTemperature = new System.Windows.Forms.Panel();
			this.failTemperatureLabel = new System.Windows.Forms.Label();
			this.dataTableViewFile = new CalroVex.Asphalt.Panels.ZonesListView();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.tableLayoutPanel1.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.temperaturePromptPanel.SuspendLayout();
			this.temperaturePositionPanel.SuspendLayout();
			this.resultOnlyPanel.SuspendLayout();
			this.passPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPass)).BeginInit();
			this.failPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFail)).BeginInit();
			this.dataTablePanel.SuspendLayout();
			this.panelAdditionalInformation.SuspendLayout();
			this.graphPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
			this.promptPanel.SuspendLayout();
			this.resultsPanel.SuspendLayout();
			this.panelFailTemperature.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Controls.Add(this.noButton);
			this.buttonsPanel.Controls.Add(this.continueButton);
			this.buttonsPanel.Controls.Add(this.stopCancelButton);
			this.buttonsPanel.Controls.Add(this.yesButton);
			resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
			this.buttonsPanel.Name = "buttonsPanel";
			// 
			// noButton
			// 
			resources.ApplyResources(this.noButton, "noButton");
			this.noButton.BackColor = System.Drawing.Color.Transparent;
			this.noButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.noButton.FlatAppearance.BorderSize = 0;
			this.noButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.noButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.noButton.ForeColor = System.Drawing.Color.White;
			this.noButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.noButton.Name = "noButton";
			this.noButton.UseVisualStyleBackColor = false;
			// 
			// continueButton
			// 
			resources.ApplyResources(this.continueButton, "continueButton");
			this.continueButton.BackColor = System.Drawing.Color.Transparent;
			this.continueButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.continueButton.FlatAppearance.BorderSize = 0;
			this.continueButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.continueButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.continueButton.ForeColor = System.Drawing.Color.White;
			this.continueButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.continueButton.Name = "continueButton";
			this.continueButton.UseVisualStyleBackColor = false;
			// 
			// stopCancelButton
			// 
			resources.ApplyResources(this.stopCancelButton, "stopCancelButton");
			this.stopCancelButton.BackColor = System.Drawing.Color.Transparent;
			this.stopCancelButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.stopCancelButton.FlatAppearance.BorderSize = 0;
			this.stopCancelButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.stopCancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.stopCancelButton.ForeColor = System.Drawing.Color.White;
			this.stopCancelButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.stopCancelButton.Name = "stopCancelButton";
			this.stopCancelButton.UseVisualStyleBackColor = false;
			// 
			// yesButton
			// 
			resources.ApplyResources(this.yesButton, "yesButton");
			this.yesButton.BackColor = System.Drawing.Color.Transparent;
			this.yesButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.yesButton.FlatAppearance.BorderSize = 0;
			this.yesButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.yesButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.yesButton.ForeColor = System.Drawing.Color.White;
			this.yesButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.yesButton.Name = "yesButton";
			this.yesButton.UseVisualStyleBackColor = false;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.temperaturePromptPanel, 0, 8);
			this.tableLayoutPanel2.Controls.Add(this.resultOnlyPanel, 0, 5);
			this.tableLayoutPanel2.Controls.Add(this.dataTablePanel, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.graphPanel, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.promptPanel, 0, 7);
			this.tableLayoutPanel2.Controls.Add(this.resultsPanel, 0, 2);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// temperaturePromptPanel
			// 
			resources.ApplyResources(this.temperaturePromptPanel, "temperaturePromptPanel");
			this.temperaturePromptPanel.Controls.Add(this.temperaturePositionPanel);
			this.temperaturePromptPanel.Name = "temperaturePromptPanel";
			// 
			// temperaturePositionPanel
			// 
			resources.ApplyResources(this.temperaturePositionPanel, "temperaturePositionPanel");
			this.temperaturePositionPanel.Controls.Add(this.label1);
			this.temperaturePositionPanel.Controls.Add(this.Link_AsphaltInitialTemperature_U);
			this.temperaturePositionPanel.Controls.Add(this.Link_AsphaltInitialTemperature_E);
			this.temperaturePositionPanel.Name = "temperaturePositionPanel";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// Link_AsphaltInitialTemperature_U
			// 
			resources.ApplyResources(this.Link_AsphaltInitialTemperature_U, "Link_AsphaltInitialTemperature_U");
			this.Link_AsphaltInitialTemperature_U.Name = "Link_AsphaltInitialTemperature_U";
			// 
			// Link_AsphaltInitialTemperature_E
			// 
			resources.ApplyResources(this.Link_AsphaltInitialTemperature_E, "Link_AsphaltInitialTemperature_E");
			this.Link_AsphaltInitialTemperature_E.Name = "Link_AsphaltInitialTemperature_E";
			// 
			// resultOnlyPanel
			// 
			resources.ApplyResources(this.resultOnlyPanel, "resultOnlyPanel");
			this.resultOnlyPanel.Controls.Add(this.passPanel);
			this.resultOnlyPanel.Controls.Add(this.failPanel);
			this.resultOnlyPanel.Name = "resultOnlyPanel";
			// 
			// passPanel
			// 
			resources.ApplyResources(this.passPanel, "passPanel");
			this.passPanel.Controls.Add(this.pictureBoxPass);
			this.passPanel.Controls.Add(this.passLabel);
			this.passPanel.Name = "passPanel";
			// 
			// pictureBoxPass
			// 
			this.pictureBoxPass.Image = global::CalroVex.Asphalt.Properties.Resources.check32;
			resources.ApplyResources(this.pictureBoxPass, "pictureBoxPass");
			this.pictureBoxPass.Name = "pictureBoxPass";
			this.pictureBoxPass.TabStop = false;
			// 
			// passLabel
			// 
			resources.ApplyResources(this.passLabel, "passLabel");
			this.passLabel.BackColor = System.Drawing.Color.Transparent;
			this.passLabel.ForeColor = System.Drawing.Color.Green;
			this.passLabel.Name = "passLabel";
			// 
			// failPanel
			// 
			resources.ApplyResources(this.failPanel, "failPanel");
			this.failPanel.Controls.Add(this.pictureBoxFail);
			this.failPanel.Controls.Add(this.failLabel);
			this.failPanel.Name = "failPanel";
			// 
			// pictureBoxFail
			// 
			this.pictureBoxFail.Image = global::CalroVex.Asphalt.Properties.Resources.delete2;
			resources.ApplyResources(this.pictureBoxFail, "pictureBoxFail");
			this.pictureBoxFail.Name = "pictureBoxFail";
			this.pictureBoxFail.TabStop = false;
			// 
			// failLabel
			// 
			resources.ApplyResources(this.failLabel, "failLabel");
			this.failLabel.BackColor = System.Drawing.Color.Transparent;
			this.failLabel.ForeColor = System.Drawing.Color.Red;
			this.failLabel.Name = "failLabel";
			// 
			// dataTablePanel
			// 
			resources.ApplyResources(this.dataTablePanel, "dataTablePanel");
			this.dataTablePanel.Controls.Add(this.panelAdditionalInformation);
			this.dataTablePanel.Controls.Add(this.dataTableViewMatrix);
			this.dataTablePanel.Name = "dataTablePanel";
			// 
			// panelAdditionalInformation
			// 
			this.panelAdditionalInformation.BackColor = System.Drawing.Color.White;
			this.panelAdditionalInformation.Controls.Add(this.Link_AsphaltAdditionalInformation_E);
			resources.ApplyResources(this.panelAdditionalInformation, "panelAdditionalInformation");
			this.panelAdditionalInformation.Name = "panelAdditionalInformation";
			// 
			// Link_AsphaltAdditionalInformation_E
			// 
			resources.ApplyResources(this.Link_AsphaltAdditionalInformation_E, "Link_AsphaltAdditionalInformation_E");
			this.Link_AsphaltAdditionalInformation_E.Name = "Link_AsphaltAdditionalInformation_E";
			// 
			// dataTableViewMatrix
			// 
			this.dataTableViewMatrix.AlternateDataColor = false;
			this.dataTableViewMatrix.CellHeight = 30;
			this.dataTableViewMatrix.CellSelected = new System.Drawing.Point(-1, -1);
			this.dataTableViewMatrix.ColumnSorted = 0;
			this.dataTableViewMatrix.ColumnsRearrangable = false;
			this.dataTableViewMatrix.ColumnsSizable = false;
			this.dataTableViewMatrix.ColumnsSortable = false;
			this.dataTableViewMatrix.ColumnWidths = null;
			this.dataTableViewMatrix.CustomDrawFilter = null;
			this.dataTableViewMatrix.DisableMouseSelection = true;
			this.dataTableViewMatrix.EmptyRowMarker = "DO NOT TRANSLATE";
			resources.ApplyResources(this.dataTableViewMatrix, "dataTableViewMatrix");
			this.dataTableViewMatrix.FrozenView = null;
			this.dataTableViewMatrix.HasHyperLinkColumn = false;
			this.dataTableViewMatrix.HideSelection = true;
			this.dataTableViewMatrix.HotTracking = false;
			this.dataTableViewMatrix.HyperLinkColumnID = 0;
			this.dataTableViewMatrix.ICE_enabled = false;
			this.dataTableViewMatrix.LightData = ((System.Collections.ArrayList)(resources.GetObject("dataTableViewMatrix.LightData")));
			this.dataTableViewMatrix.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("dataTableViewMatrix.LightHeaders")));
			this.dataTableViewMatrix.LockPaintingToImage = false;
			this.dataTableViewMatrix.MasterTitle = false;
			this.dataTableViewMatrix.MasterTitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
			this.dataTableViewMatrix.Name = "dataTableViewMatrix";
			this.dataTableViewMatrix.Preferences = null;
			this.dataTableViewMatrix.PromptClickInFirstBlankRow = false;
			this.dataTableViewMatrix.RefillWhenVisibilityChanges = false;
			this.dataTableViewMatrix.ResultsMatrix = null;
			this.dataTableViewMatrix.ShowIcons = false;
			this.dataTableViewMatrix.StretchLast = true;
			this.dataTableViewMatrix.Title = null;
			this.dataTableViewMatrix.UseTreeExpanders = false;
			// 
			// graphPanel
			// 
			resources.ApplyResources(this.graphPanel, "graphPanel");
			this.graphPanel.Controls.Add(this.graph);
			this.graphPanel.Name = "graphPanel";
			// 
			// graph
			// 
			this.graph.AdditionalGraphAllowedHandler = null;
			this.graph.AutoSizeAxes = false;
			this.graph.AxisToLabelSpacing = 200;
			this.graph.BackgroundArea = CalroVex.CommonComponents.Graph.BackgroundArea.LowerGraphRegion;
			this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
			this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
			this.graph.DelayedUpdateEnabled = false;
			this.graph.GraphNotDefinedString = "The graph has not been defined yet";
			this.graph.IgnoreDataChangeIfWithinScaleRange = false;
			this.graph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Zone;
			this.graph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Zone;
			this.graph.IsPrinting = false;
			resources.ApplyResources(this.graph, "graph");
			this.graph.MouseClickPoint = new System.Drawing.Point(0, 0);
			this.graph.Name = "graph";
			this.graph.UseLocalBuffering = true;
			this.graph.YAxesLayout = CalroVex.CommonComponents.Graph.YAxesLayout.YAXESLAYOUT_TREEAXES;
			// 
			// promptPanel
			// 
			resources.ApplyResources(this.promptPanel, "promptPanel");
			this.promptPanel.Controls.Add(this.promptLabel2);
			this.promptPanel.Name = "promptPanel";
			// 
			// promptLabel2
			// 
			resources.ApplyResources(this.promptLabel2, "promptLabel2");
			this.promptLabel2.Name = "promptLabel2";
			// 
			// resultsPanel
			// 
			resources.ApplyResources(this.resultsPanel, "resultsPanel");
			this.resultsPanel.Controls.Add(this.panelFailTemperature);
			this.resultsPanel.Controls.Add(this.dataTableViewFile);
			this.resultsPanel.Name = "resultsPanel";
			// 
			// panelFailTemperature
			// 
			this.panelFailTemperature.BackColor = System.Drawing.Color.White;
			this.panelFailTemperature.Controls.Add(this.failTemperatureLabel);
			resources.ApplyResources(this.panelFailTemperature, "panelFailTemperature");
			this.panelFailTemperature.Name = "panelFailTemperature";
			// 
			// failTemperatureLabel
			// 
			resources.ApplyResources(this.failTemperatureLabel, "failTemperatureLabel");
			this.failTemperatureLabel.Name = "failTemperatureLabel";
			// 
			// dataTableViewFile
			// 
			this.dataTableViewFile.AlternateColumnColor = true;
			this.dataTableViewFile.AlternateDataColor = false;
			this.dataTableViewFile.CellHeight = 30;
			this.dataTableViewFile.CellSelected = new System.Drawing.Point(-1, -1);
			this.dataTableViewFile.ColumnSorted = 0;
			this.dataTableViewFile.ColumnsRearrangable = false;
			this.dataTableViewFile.ColumnsSizable = false;
			this.dataTableViewFile.ColumnsSortable = false;
			this.dataTableViewFile.ColumnWidths = null;
			this.dataTableViewFile.CustomDrawFilter = null;
			this.dataTableViewFile.DisableMouseSelection = true;
			this.dataTableViewFile.DoIgnoreFirstZone = false;
			this.dataTableViewFile.FrozenView = null;
			this.dataTableViewFile.HasHyperLinkColumn = false;
			this.dataTableViewFile.HideSelection = true;
			this.dataTableViewFile.HotTracking = false;
			this.dataTableViewFile.HyperLinkColumnID = 0;
			this.dataTableViewFile.LightData = ((System.Collections.ArrayList)(resources.GetObject("dataTableViewFile.LightData")));
			resources.ApplyResources(this.dataTableViewFile, "dataTableViewFile");
			this.dataTableViewFile.LockPaintingToImage = false;
			this.dataTableViewFile.MasterTitle = false;
			this.dataTableViewFile.Name = "dataTableViewFile";
			this.dataTableViewFile.Preferences = null;
			this.dataTableViewFile.RefillWhenVisibilityChanges = false;
			this.dataTableViewFile.ResultsFile = null;
			this.dataTableViewFile.ShowIcons = false;
			this.dataTableViewFile.StretchLast = true;
			this.dataTableViewFile.Title = null;
			this.dataTableViewFile.UseTreeExpanders = false;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.DoubleBuffered = true;
			this.Name = "RunTestPanel";
			this.Load += new System.EventHandler(this.RunTestPanelLoad);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.temperaturePromptPanel.ResumeLayout(false);
			this.temperaturePromptPanel.PerformLayout();
			this.temperaturePositionPanel.ResumeLayout(false);
			this.temperaturePositionPanel.PerformLayout();
			this.resultOnlyPanel.ResumeLayout(false);
			this.resultOnlyPanel.PerformLayout();
			this.passPanel.ResumeLayout(false);
			this.passPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPass)).EndInit();
			this.failPanel.ResumeLayout(false);
			this.failPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFail)).EndInit();
			this.dataTablePanel.ResumeLayout(false);
			this.panelAdditionalInformation.ResumeLayout(false);
			this.panelAdditionalInformation.PerformLayout();
			this.graphPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
			this.promptPanel.ResumeLayout(false);
			this.resultsPanel.ResumeLayout(false);
			this.panelFailTemperature.ResumeLayout(false);
			this.panelFailTemperature.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.ComponentModel.IContainer components;
		private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
		/// <summary>
		/// Holds per-control error text; DisableContinueButton reads the entry for the temperature
		/// box.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider;
		/// <summary>
		/// Shows the result curves, failure cursor and pass/fail annotations. DisposeMain sets it
		/// to null.
		/// </summary>
		private CalroVex.CommonComponents.Graph.ElteVan graph;
		private System.Windows.Forms.Panel graphPanel;
		private System.Windows.Forms.Panel buttonsPanel;
		private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel2;
		private System.Windows.Forms.Panel temperaturePromptPanel;
		private System.Windows.Forms.Label Link_AsphaltInitialTemperature_U;
		/// <summary>
		/// The text box for the initial temperature, inside the temperature prompt panel that the
		/// scalar helper is built on; an error on it can disable continue.
		/// </summary>
		private System.Windows.Forms.TextBox Link_AsphaltInitialTemperature_E;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel resultOnlyPanel;
		private System.Windows.Forms.Panel passPanel;
		private System.Windows.Forms.PictureBox pictureBoxPass;
		private System.Windows.Forms.Label passLabel;
		private System.Windows.Forms.Panel failPanel;
		private System.Windows.Forms.PictureBox pictureBoxFail;
		private System.Windows.Forms.Label failLabel;
		private System.Windows.Forms.Label failTemperatureLabel;
		private System.Windows.Forms.Panel dataTablePanel;
		private System.Windows.Forms.Label Link_AsphaltAdditionalInformation_E;
		/// <summary>
		/// Shows zone 0's matrix, with columns taken from zone graph 0's axes.
		/// </summary>
		private CalroVex.Asphalt.Panels.MatrixListView dataTableViewMatrix;
		private AsphaltAdd.CustomButton noButton;
		private AsphaltAdd.CustomButton continueButton;
		private AsphaltAdd.CustomButton stopCancelButton;
		private AsphaltAdd.CustomButton yesButton;
		private System.Windows.Forms.Panel promptPanel;
		/// <summary>
		/// Shows the secondary prompt text, which ShowHideButtons also passes to DisplayMapper.
		/// </summary>
		private System.Windows.Forms.Label promptLabel2;
		private System.Windows.Forms.Panel resultsPanel;
		private System.Windows.Forms.Panel temperaturePositionPanel;
		/// <summary>
		/// Shows every zone of the results file, skipping zone 0 for failure tests, with columns
		/// from the test's table.
		/// </summary>
		private CalroVex.Asphalt.Panels.ZonesListView dataTableViewFile;
		private System.Windows.Forms.Panel panelFailTemperature;
		private System.Windows.Forms.Panel panelAdditionalInformation;
		#endregion
    }
}
