/*
 * Shows one experiment as three nodes in a WPF step control hosted in a WinForms tab: sample,
 * geometry (clamp) and a single-step procedure. The real setup waits for the first MakeActiveView,
 * which runs InitializeComponent and init. init subscribes to the document, geometry manager,
 * instrument and procedure factory, connects the sample and geometry scalar pools, and builds the
 * nodes in that order. Scalar and run-state events raised off the UI thread are passed to it with
 * BeginInvoke. While the document is in the run state, edits to editable sample or geometry
 * scalars are written to the results log against cloned baseline snapshots. The procedure node
 * keeps one step, which combo changes replace with a new factory-made procedure; disposeMain
 * undoes every subscription and clears the references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Helpers;
using CalroVex.UIComponents;
using CalroVex.Utils;
using Trios.Reports.Classes.Helpers;
using Panel = System.Windows.Controls.Panel;
using Button = System.Windows.Controls.Button;
using UserControl = System.Windows.Controls.UserControl;
using Color = System.Windows.Media.Color;
using FontFamily = System.Windows.Media.FontFamily;

#region NameSpace Trios.DocTabs
namespace Trios.DocTabs
{
    /// <summary>
    /// Summary description for ExperimentPanel.
    /// </summary>
    public class SimpleStepTab : DocTabBase , ISimpleStepConsumer , IExperimentTab, ISimpleStepProcedure
    {
		#region Locals
		private const double BarWidthRatio = 7.0 / 6.0;

        private IGeometry _geometry = null;
		private IGeometryManager _geometryManager;
		private IProcedure _procedure = null;
		private IProcedureFactoryEx _procedureFactory = null;
		private ResultsDoc _resultsDoc = null;
		private Sample _sample = null;
        /// <summary>
        /// Clone of the sample taken in connectSample and again after each batch of sample scalar
        /// changes; it supplies the old values when a change is written to the results log.
        /// </summary>
        private Sample _previousSample = null;
		/// <summary>
		/// Clone of the geometry scalar pool, used as the old values for results-log entries; null
		/// when the geometry has no scalar pool.
		/// </summary>
		private ScalarPool _previousGeometryScalars = null;
		private IInstrument _instrument = null;

        // Sample and geometry nodes
		private CDialogNode _sampleNode = null;
		/// <summary>
		/// Guards AddSampleBarButtons so the reload button is added only once, even though it is
		/// called again on every instrument run-state change.
		/// </summary>
		private bool _sampleButtonsAdded = false;

		// Procedure (experiment) node
		private CDialogNode _procNode = null;

		/// <summary>
		/// Colours and fonts for the three node bars; created in init before any node is built,
		/// because every init*Node method reads it.
		/// </summary>
		private ExperimentPropertiesWrap _barSettings = null;
		/// <summary>
		/// Started on first activation with the three nodes and disposed in disposeMain.
		/// </summary>
		private readonly ExperimentTabIdle _idleHandler = null;
        /// <summary>
        /// True only while ButtonReloadSampleClick runs, so DuringReload suppresses results-log
        /// entries for the scalar changes caused by the reload.
        /// </summary>
        private bool _duringSampleReload = false;
        
		
        /// <summary>
        /// Owns the geometry node; null until initGeomNode and again after disposeMain, so
        /// GeometryNode yields null at those times and callers must allow for it.
        /// </summary>
        private ExperimentTabGeometry GeometryNodeHelper { get; set; }

        /// <summary>
		/// Gets the geometry node.
        /// </summary>
		/// <value>The geometry node.</value>
        private CDialogNode GeometryNode
        {
            // Returns null instead of throwing when the helper does not exist yet or has been
            // released.
            get { return GeometryNodeHelper != null ? GeometryNodeHelper.GeometryNode : null; }
        }

        /// <summary>
        /// Prevent unwanted scalar changed events when reloading a file.
        /// </summary>
        private bool DuringReload
        {
            get
            {
                // Both the sample and geometry change handlers check this before logging, so a
                // reload started from either the sample bar or the geometry helper is not logged
                // scalar by scalar.
                return _duringSampleReload || (GeometryNodeHelper != null && GeometryNodeHelper.DuringReload);
            }
        }

        // Edit Procedure Buttons
		private bool _procButtonsAdded = false;
        private const int NumberOfSampleButtons = 1;
        /// <summary>
        /// Upper bound of procedure bar buttons; initProcBarButtons uses one fewer when the current
        /// user may not save procedures.
        /// </summary>
        private const int NumberOfProcedureButtons = 3;
        /// <summary>
        /// Re-entrancy guard: set while loadProcedureNode rebuilds the form, so combo-change
        /// callbacks fired during the rebuild do not replace the step again.
        /// </summary>
        private bool _inProcLoad = false;

		// Procedure Panel Info
		/// <summary>
		/// List of valid single-step types
		/// </summary>
		private List<ProcedureType> _procTypes = null;

		/// <summary>
		/// Display names for valid single-step types
		/// </summary>
		private List<string> _procTypeNames = null;

		/// <summary>
		/// List of valid subtypes for the selected single-step type
		/// </summary>
		private List<int> _rampTypes = null;

		/// <summary>
		/// Display names for valid subtypes for the selected single-step type
		/// </summary>
		private List<string> _rampTypeNames = null;

        /// <summary>
        /// Created lazily in SetXAMLControlChild and reused if the host is recreated; cleared in
        /// disposeMain.
        /// </summary>
        private SimpleStepControl _stepControl = null;
		private readonly WpfTextAligner _wpfTextAligner = null;

        /// <summary>
        /// Gets the step control.
        /// </summary>
		/// <value>The step control.</value>
		public SimpleStepControl StepControl
		{
			get { return _stepControl; }
            set { _stepControl = value; }
		}

        /// <summary>
        /// Helps control whether widgets can be modified
        /// </summary>
        public ExperimentTabEnableHelper TabHelper { get; set; }
        #endregion

		#region Constructors and Destructor

		/// <summary>
		/// For the purpose of the Visual Designer only.
		/// </summary>
		public SimpleStepTab()
		{
		    // The readonly aligner and idle handler can only be assigned in a constructor, so both
		    // constructors create them.
		    _wpfTextAligner = new WpfTextAligner();
		    _idleHandler = new ExperimentTabIdle();
			// The designer path builds the WinForms layout immediately; the document constructor
			// leaves this to MakeActiveView.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleStepTab"/> class.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <param name="settings">The viewsettings.</param>
		public SimpleStepTab(IAppDoc document, IAppViewSettings settings)
			: base(document, settings)
		{
		    _wpfTextAligner = new WpfTextAligner();
		    _idleHandler = new ExperimentTabIdle();

			// Tab caption, tooltip and icon come from resources so they are ready before the tab
			// is first shown.
			Title = Properties.Resources.ExperimentPanelTitle;
			ToolTipText = Properties.Resources.ExperimentPanelToolTip;
			Image = Properties.Resources.experiment16;
			// Cached early for members used before activation; init assigns it again from Doc.
			_resultsDoc = Doc as ResultsDoc;

            // Lets the tab restore its WPF host when it becomes visible again after first
            // activation.
            VisibleChanged += OnVisibleChng;
		}

		/// <summary>
		/// Creates the default view settings.
		/// </summary>
		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new SimpleStepViewSettings();
		}

		/// <summary>
		/// Inits this instance.
		/// </summary>
		private void init()
		{
			// Doc must be a ResultsDoc: the next line dereferences the result without a null
			// check.
			_resultsDoc = this.Doc as ResultsDoc;
			_resultsDoc.Events.OnChanged += ResultsDocChanged;
			// Created before any node is built, because the node builders and the enable logic
			// read its run-state flags.
			TabHelper = new ExperimentTabEnableHelper(_resultsDoc);

			_instrument = _resultsDoc.Instrument;
			
            _barSettings = new ExperimentPropertiesWrap();

			// "Geometry" is AKA "Clamp" or "Sample Holder"

			_geometryManager = ((IInstrumentGeometry)_instrument).GeometryManager;
			if (_geometryManager != null)
			{
				// Removal and change share one handler; addition has its own.
				_geometryManager.GeometryAdded += geomManager_GeometryAdded;
				_geometryManager.GeometryRemoved += geomManager_GeometryChanged;
				_geometryManager.GeometryChanged += geomManager_GeometryChanged;
			}
			// Subscribes on the application-wide instrument rather than _instrument; disposeMain
			// removes the handler from the same object.
			EuphylliaAppWrap.Instance.Instrument.RunStateChanged += Instrument_RunStateChanged;

			// The factory must be an IProcedureFactoryEx, since the next line subscribes on it
			// without a null check.
			_procedureFactory = ((IInstrumentProcedure) _instrument).ProcedureFactory as IProcedureFactoryEx;
			_procedureFactory.OnValidProcedureChanged += proceFactory_OnValidProcedureChanged;
			_procedure = _resultsDoc.Procedure;
			// An empty procedure is only traced here; loadProcedureNode later disables the
			// procedure node for it.
			if (_procedure.StepCount == 0)
				Trace.WriteLine("_procedure.StepCount == 0");

			// Sample and geometry are taken from the document so connectSample and connectGeom can
			// snapshot and subscribe to them.
			_sample = _resultsDoc.Sample;
			_geometry = _resultsDoc.Geometry;


            // Connecting before the nodes are built gives each change handler a baseline clone to
            // compare against from the start.
            connectSample();
            connectGeom();
			
            // Makes sure the element host exists and SetXAMLControlChild has created StepControl,
            // which every node builder below uses.
            AssureXAMLControl();

            // Nodes are added under the top-level parent in the order sample, geometry, procedure.
            initSampleNode();
			initGeomNode();
			initProcNode();

            // If this tab is being recreated and an experiment is running...
            if ((TabHelper.IsDocumentRun || TabHelper.IsDocumentRunning) && _procedure != null)           
            {
                // When the tab is rebuilt for a document that has run or is running, the stored
                // summary is shown again instead of the editable step form.
                if (!String.IsNullOrEmpty(_resultsDoc.Procedure.Summary))
                {
                    // Puts the stored summary text into the procedure node.
                    StepControl.SummaryToNode(_procNode, _resultsDoc.Procedure.Summary);
                }

                // Disable input widgets.
                EnableDisableExperiment(false);
            }
		}

        private void initSampleNode()
        {
            // The sample node is appended under the top-level parent; its bar colour uses the
            // configured alpha while the font colour below is always fully opaque (alpha 255).
            _sampleNode = StepControl.AddNode(StepControl.TopLevelParentNode, false);
		    StepControl.SetNodeBarColorBrush(_sampleNode,
		        new SolidColorBrush(Color.FromArgb(_barSettings.SampleBarColor.Color.A,
		            _barSettings.SampleBarColor.Color.R, _barSettings.SampleBarColor.Color.G,
		            _barSettings.SampleBarColor.Color.B)));
		    StepControl.SetNodeBarFont(_sampleNode, new FontFamily(_barSettings.BarFont.FontName),
		        _barSettings.BarFont.Size,
		        new SolidColorBrush(Color.FromArgb(255, _barSettings.BarFontColor.Color.R,
		            _barSettings.BarFontColor.Color.G, _barSettings.BarFontColor.Color.B)),
		        FontStyles.Normal);

            // Title is the resource format filled with the document's "samplename" metadata.
            SetSampleNodeTitle();

            // -- XAML forms --
            IXAMLFormLoader formLoader = GetFormLoader();
            if (formLoader != null)
            {
				// The named sample form is the default; it is replaced when the loader can build a
				// form from the procedure itself.
				object form = formLoader.LoadXAMLFormFromName("DMASample");

                // Procedure limits are used only when the instrument supports them; MakeLimitsList
                // then adds the instrument's active limits after them.
                ILimitsPool procedureLimits = null;
                if (_resultsDoc.Instrument is IInstrumentProcedureLimitsSupport)
                {
                    procedureLimits = ((IInstrumentProcedureLimitsSupport)_resultsDoc.Instrument).GetProcedureLimits(_procedure);
                }
                List<ILimitsPool> limitsList = MakeLimitsList(procedureLimits);

                // Returns null when no form loader is in use or the loader yields nothing, which
                // keeps the named form.
                object procedureForm = LoadXamlFormFromProcedure(_procedure, limitsList);
                if (procedureForm != null)
                    form = procedureForm;

                // The chosen form becomes the node's dialog before it is initialized, so
                // DisposeNodeDialogs and GetPanelAndHelper can find it later.
                StepControl.SetNodeDialog(_sampleNode, form);
                
                // Show results log buttons
                var enable = _resultsDoc.RunningState == RunningState.NotRun;
                // A document that has not run gets the Add view and editable fields; any other
                // state gets the Edit view with the form disabled.
                var viewType = enable ? DocumentViewType.DialogPanelSampleAdd : DocumentViewType.DialogPanelSampleEdit;

                // Only the named form is bound to a scalar helper; a procedure-built form is
                // treated as a UserControl and just enabled or disabled.
                if (procedureForm == null)
                {
                	// The sample form uses no extra limits, only the instrument's active limits
                	// from MakeLimitsList.
                	InitializeForm(form as Panel, "DMASample", _sample.ScalarPool, _sample as IScalarsEditable, null, enable, viewType);    
                }
                else
                {
                    ((UserControl) form).IsEnabled = enable;
                }
                
                // Keeps the file-name field in step with the document after the form is bound.
                UpdateSampleFileName();
            }
               
            // Adds the reload button only if TabHelper already reports the document as run.
            AddSampleBarButtons();
            // All three node bars are given the same fixed width of 640.
            _sampleNode.DialogNodeBar.Width = 640;
        }

	    /// <summary>
	    /// Returns the loader's procedure-specific form, or null when no form loader is active.
	    /// </summary>
	    private object LoadXamlFormFromProcedure(IProcedure procedure, List<ILimitsPool> limits)
        {
	        var formLoader = GetFormLoader();

	        if (formLoader != null)
	        {
                // A completed document loads its form without limits, so stored values are shown
                // without limit checks.
                if (_resultsDoc.RunningState == RunningState.Complete)
                    limits = null;
	            // The loader receives the document and the given procedure, which may be the
	            // parent procedure or a single step.
	            return formLoader.LoadXAMLFormFromProcedure(_resultsDoc, procedure, limits);
	        }
	        return null;
	    }

	    /// <summary>
	    /// Sets the sample node label; called again by handleSampleScalarUpdate when the Name
	    /// scalar changes.
	    /// </summary>
	    private void SetSampleNodeTitle()
        {
            var strSampleName = string.Format(Properties.Resources.DialogTreeControlSampleName, _resultsDoc.Metadata["samplename"]);
            StepControl.SetNodeTextLabel(_sampleNode, strSampleName);
        }

        /// <summary>
        /// Adds the sample bar buttons.
        /// </summary>
        private void AddSampleBarButtons()
        {
            // Only relevant if we don't have a saved results file.
            if (!_sampleButtonsAdded && TabHelper.IsDocumentRun)
            {
                // The three arrays are parallel: entry i of the icons, handlers and tooltips
                // describes the same button, here a single reload button.
                var sampleButtonMiscIconUris = new[] {
                                            new Uri(String.Format("pack://application:,,,/{0};component/Resources/refresh.png", CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Constants.ThisAssemblyName))
                                        };
                var sampleButtonMiscClickHandlers = new RoutedEventHandler[]
                                         {
                                             ButtonReloadSampleClick
                                         };
                var sampleMiscTooltips = new string[]
                                {
                                    Properties.Resources.SampleBarReload
                                };
                // Passes an empty string array for the first argument alongside the one icon,
                // handler and tooltip.
                StepControl.SetParentNodeMisc(_sampleNode, new string[0], sampleButtonMiscIconUris,
                                        sampleButtonMiscClickHandlers, sampleMiscTooltips);
                // Set only after the buttons are installed, so a later call in the run state does
                // not add them twice.
                _sampleButtonsAdded = true;
            }
        }

        /// <summary>
        /// Creates a list of scalar IDs that are copied from the sample object
        /// to the samplederived ("sample") scalars for the form fields.
        /// They are not copied for the experiment ("general") scalars, because
        /// PRS generated a separate ID for the sample's run number and serial
        /// results to use when copying back to the sample object.
        /// </summary>
        private List<Guid> _sampleScalarList = new List<Guid>
            {
                ScalarIds.SampleTemplate,
                ScalarIds.SampleResetRunNumber,
                ScalarIds.SampleTemplate,
                ScalarIds.SampleFileName,
                ScalarIds.SamplePath,
                ScalarIds.Name,
                ScalarIds.RunNumber,
                ScalarIds.Operator,
                ScalarIds.Project,
                ScalarIds.Notes,
                ScalarIds.RunDateTime
            };

        /// <summary>
        /// Handles our _sampleScalarChanged event.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MultipleEventArgs</param>
        protected void SampleScalarChanged(object sender, MultipleEventArgs e)
        {
            // Runs on the thread that raised the event, before any marshalling, and only forwards
            // to the document.
            UpdateSampleFileName();
            // Events all come off in the instrument thread, need to update in UI thread, so 
            // problems can be anywhere in the code.
            if (InvokeRequired)
            {
                // Marshalled asynchronously, so the handler runs later on the UI thread with the
                // same event-args object.
                BeginInvoke(new MultipleEventsDelegate(SampleScalarsChanged), new object[] { sender, e });
            }
            else
            {
                SampleScalarsChanged(sender, e);
            }
        }

        /// <summary>
        /// Report any changes to the sample scalars to the results log
        /// </summary>
        private void SampleScalarsChanged(object sender, MultipleEventArgs e)
	    {
            // Logging happens only while TabHelper reports the document as run and no reload is in
            // progress; other changes just refresh the baseline below.
            if (TabHelper.IsDocumentRun && !DuringReload)
            {
                var scalarsEditable = _sample as IScalarsEditable;
                if (scalarsEditable != null)
                {
                    for (var i = 0; i < e.Count; ++i)
                    {
                        var se = e[i] as ScalarChangedEventArgs;
                        if (se != null)
                        {
                            // Only scalars editable in the Edit visibility are logged, each
                            // compared against the value in _previousSample.
                            if (scalarsEditable.IsScalarEditable(se.ScalarId, ScalarVisibility.Edit))
                            {
                                ResultsLogHelper.AddResultsLogScalarChanged(_resultsDoc, se.ScalarId, _sample.ScalarPool, _previousSample.ScalarPool, Properties.Resources.ResultsLogSampleChanged, (ushort)MessageCodes.ResultsLogSampleChanged);
                            }
                        }
                    }
                }
            }
            // The baseline is refreshed after every batch, logged or not, so the next batch
            // compares against the state just reached.
            _previousSample = (Sample)_sample.Clone();
	    }

		/// <summary>
        /// Connects the sample.
        /// </summary>
	    private void connectSample()
	    {
	        // Assigned by implicit conversion; Clone on the next line means _sample must not be
	        // null when this runs.
	        IHasScalars iHasScalars = _sample;

            // The baseline is taken before subscribing, so the first change event already has old
            // values to compare with.
            _previousSample = (Sample)_sample.Clone();
	        
			if (iHasScalars != null)
				iHasScalars.ScalarPool.Events.OnChanged += SampleScalarChanged;
	    }

        /// <summary>
        /// Disconnects the sample.
        /// </summary>
	    private void DisconnectSample()
	    {
			// Unsubscribes only when the pool still exists, so it can run during disposal after
			// partial setup.
			IHasScalars iHasScalars = _sample;

			if (iHasScalars != null && iHasScalars.ScalarPool != null)
			{
				iHasScalars.ScalarPool.Events.OnChanged -= SampleScalarChanged;
			}
	    }


        /// <summary>
		/// Inits the geom node.
        /// </summary>
		private void initGeomNode()
		{
            // The helper owns the geometry node, added under the top-level parent with clamp
            // support turned on.
            GeometryNodeHelper = new ExperimentTabGeometry
            {
                DialogTreeControl = StepControl,
                ResultsDoc = _resultsDoc,
                GeometryNode = StepControl.AddNode(StepControl.TopLevelParentNode, false),
                UsesClamps = true
            };

			// Bar colour keeps the configured alpha; the font colour is forced opaque, the same as
			// the sample and procedure bars.
			StepControl.SetNodeBarColorBrush(GeometryNode,
				new SolidColorBrush(Color.FromArgb(_barSettings.GeometryBarColor.Color.A,
					_barSettings.GeometryBarColor.Color.R, _barSettings.GeometryBarColor.Color.G,
					_barSettings.GeometryBarColor.Color.B)));
			StepControl.SetNodeBarFont(GeometryNodeHelper.GeometryNode, new FontFamily(_barSettings.BarFont.FontName), _barSettings.BarFont.Size,
				new SolidColorBrush(Color.FromArgb(255, _barSettings.BarFontColor.Color.R, _barSettings.BarFontColor.Color.G, _barSettings.BarFontColor.Color.B)),
				FontStyles.Normal);

			// Layout, size and load events all realign the form's text columns through
			// AlignGeometryNode; disposeMain removes these handlers.
			GeometryNodeHelper.GeometryNode.LayoutUpdated += GeometryNode_LayoutUpdated;
			GeometryNodeHelper.GeometryNode.SizeChanged += GeometryNode_SizeChanged;
			GeometryNodeHelper.GeometryNode.Loaded += GeometryNode_Loaded;

            // Ability to add/remove clamps
            GeometryNodeHelper.AddGeometryBarButtons(TabHelper);
			// Builds the form for the current geometry; called again whenever the document reports
			// a new geometry.
			attachGeometryForm();

			// Enable state comes from TabHelper, applied to the node and its children.
			EnablePanel(TabHelper.DoEnableGeometryForm, GeometryNodeHelper.GeometryNode, true);
            GeometryNodeHelper.GeometryNode.DialogNodeBar.Width = 640;
		}

		/// <summary>
		/// Attaches the geometry form.
		/// </summary>
		private void attachGeometryForm()
		{
			// Disposes the node's current dialog but not its children before a new form replaces
			// it, so the old helper releases its bindings.
			DisposeNodeDialogs(GeometryNode, false);

			IHasScalars iHasScalars = _geometry as IHasScalars;
			if (iHasScalars != null)
			{
				// A form name with no extension gets ".taf" appended; for example "Clamp" becomes
				// "Clamp.taf" while "Clamp.xml" is kept.
				String strFormPath = _geometry.XAMLFileNameExperiment;
				if (!Path.HasExtension(strFormPath))
					strFormPath += ".taf";

				// -- XAML forms --
				IXAMLFormLoader formLoader = GetFormLoader();
				if (formLoader != null)
				{
					// A null form is still set on the node below, which leaves the node without a
					// dialog.
					object form = formLoader.LoadXAMLFormFromName(strFormPath);
					// Create a form to hold the XAML controls

					if (form != null)
					{
						// Add the scalar controls to the form:
						InitializeForm(form as Panel, strFormPath, iHasScalars.ScalarPool, _geometry as IScalarsEditable, _geometry.Limits, TabHelper.DoEnableGeometryForm,
							(_resultsDoc.RunningState == RunningState.NotRun) ? DocumentViewType.DialogPanelAdd : DocumentViewType.DialogPanelEdit);
					}
					
					// And add the form to the tree node.
                    StepControl.SetNodeDialog(GeometryNode, form);
				}
			}
			else
			{
				// No controls, no widgets -- just like in the real world!
				StepControl.SetNodeDialog(GeometryNode, null);
			}

			// The title is refreshed even when the geometry has no scalars.
			updateGeomNodeTitle();
		}

        /// <summary>
        /// Updates the node geom node title.
        /// </summary>
		private void updateGeomNodeTitle()
		{
		    // Label is the clamp resource followed by the geometry name, or the resource alone
		    // when there is no geometry.
		    string strClamp = Properties.Resources.ExperimentPanelClampNodeTitle;

			if (_geometry != null)
				StepControl.SetNodeTextLabel(GeometryNode, strClamp + _geometry.Name);
			else
				StepControl.SetNodeTextLabel(GeometryNode, strClamp);
        }

	    /// <summary>
		/// Inits the proc node.
	    /// </summary>
		private void initProcNode()
		{
			// The procedure node is built with the procedure and instrument so the control can
			// produce its summary.
			_procNode = StepControl.AddNode(StepControl.TopLevelParentNode, false, _procedure, _instrument);
            // Makes the node always use its summary display.
            _procNode.ForceSummary = true;
			StepControl.SetNodeBarColorBrush(_procNode,
				new SolidColorBrush(Color.FromArgb(_barSettings.ProcedureBarColor.Color.A,
					_barSettings.ProcedureBarColor.Color.R, _barSettings.ProcedureBarColor.Color.G,
					_barSettings.ProcedureBarColor.Color.B)));
			StepControl.SetNodeBarFont(_procNode, new FontFamily(_barSettings.BarFont.FontName), _barSettings.BarFont.Size,
				new SolidColorBrush(Color.FromArgb(255, _barSettings.BarFontColor.Color.R, _barSettings.BarFontColor.Color.G, _barSettings.BarFontColor.Color.B)),
				FontStyles.Normal);

			// Buttons go in before the combos and form, because they also set the node's label and
			// run state.
			initProcBarButtons();
			// Parallel lists: combo entry i names _procTypes[i], which is how combo indexes are
			// mapped back to types.
			_procTypes = _procedureFactory.GetPermittedProcedureTypesSingleStep();
			_procTypeNames = _procedureFactory.GetProcedureTypeNames(_procTypes);
			StepControl.InitProcTypeCombo(_procNode, _procTypeNames);
			// Fills the ramp-type lists for the current step as a side effect, which
			// MakeProcedureName below depends on.
			loadProcedureNode();
			if (String.IsNullOrEmpty(_procedure.Name))
			{
				// An unnamed procedure gets "<type name> <ramp name>", for example "A B" for type
				// name A and ramp name B.
				_procedure.Name = MakeProcedureName();
			}
			_procNode.DialogNodeBar.Width = 640;
		    // The procedure node starts expanded, unlike the others, which keep the control's
		    // default.
		    _procNode.DialogNodeBar.ExpandState = ExpandStates.Expanded;
		}

		private void initProcBarButtons()
		{
			// Runs once per tab; later calls leave the existing buttons untouched.
			if (!_procButtonsAdded)
			{
				// Three buttons normally; without the save-procedures permission the count drops
				// to two and the save button is left out.
				int iButtonCount = NumberOfProcedureButtons;
				if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid))
				{
					--iButtonCount;
				}
				var procButtonUris = new Uri[iButtonCount];
				var procedureButtonClickHandlers = new RoutedEventHandler[iButtonCount];
                var procedureButtonClickTooltips = new string[iButtonCount];
				string uri = CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Constants.ThisAssemblyName;
				// index advances with each post-increment: 0 is open template, 1 is load
				// procedure, 2 (if allowed) is save.
				int index = 0;
                procedureButtonClickTooltips[index] = Properties.Resources.ProcedureBarOpenTemplate;
                procedureButtonClickHandlers[index] = ButtonOpenTemplateClick;
				procButtonUris[index++] = new Uri(String.Format("pack://application:,,,/{0};component/Resources/folder_Templates.png", uri));

                procedureButtonClickTooltips[index] = Properties.Resources.ProcedureBarOpenProcedure;
                procedureButtonClickHandlers[index] = ButtonLoadProcedureClick;
				procButtonUris[index++] = new Uri(String.Format("pack://application:,,,/{0};component/Resources/open.png", uri));

				if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid))
				{
                    procedureButtonClickTooltips[index] = Properties.Resources.ProcedureBarSaveProcedure;
                    procedureButtonClickHandlers[index] = ButtonSaveProcedureClick;
					procButtonUris[index++] = new Uri(String.Format("pack://application:,,,/{0};component/Resources/save.png", uri));
				}

                string strSampleString = Properties.Resources.DialogTreeControlProcedureName;
				StepControl.SetNodeBarColorBrush(_procNode,
				                                 new SolidColorBrush(Color.FromArgb(_barSettings.ProcedureBarColor.Color.A,
				                                                                    _barSettings.ProcedureBarColor.Color.R,
				                                                                    _barSettings.ProcedureBarColor.Color.G,
				                                                                    _barSettings.ProcedureBarColor.Color.B)));
				StepControl.SetNodeBarFont(_procNode, new FontFamily(_barSettings.BarFont.FontName), _barSettings.BarFont.Size,
				                           new SolidColorBrush(Color.FromArgb(255, _barSettings.BarFontColor.Color.R,
				                                                              _barSettings.BarFontColor.Color.G,
				                                                              _barSettings.BarFontColor.Color.B)),
				                           FontStyles.Normal);
				StepControl.SetNodeTextLabel(_procNode, strSampleString);

				// Marks the node as run whenever the document is in any state other than NotRun.
				StepControl.SetNodeDocumentRun(_procNode, _resultsDoc.RunningState != RunningState.NotRun);
				// The three parallel arrays are handed over together; their lengths always equal
				// iButtonCount.
				StepControl.SetNodeButtons(_procNode, procButtonUris, procedureButtonClickHandlers, procedureButtonClickTooltips);
				_procButtonsAdded = true;
			}
		}

		/// <summary>
		/// Rebuilds the ramp list for the step's type, then selects both combos; IndexOf yields -1
		/// for a type or ramp not in the permitted lists.
		/// </summary>
		private void setProcTypeRampTypeCombos(IProcedure p)
		{
			_rampTypes = _procedureFactory.GetPermittedSubTypesSingleStep(p.ProcedureType);
			_rampTypeNames = _procedureFactory.GetSubTypeNames(p.ProcedureType, _rampTypes);
			StepControl.InitRampTypeCombo(_procNode, _rampTypeNames);
			int iProcTypeIndex = _procTypes.IndexOf(p.ProcedureType);
			int iRampTypeIndex = _rampTypes.IndexOf(p.RampType);
			StepControl.SetProcRampCombos(_procNode, iProcTypeIndex, iRampTypeIndex);
		}

		/// <summary>
		/// Returns the form for one procedure step, or null when no form loader is active.
		/// </summary>
		private object loadProcedureStepForm(IProcedure childProc)
		{
			// -- XAML forms --
			IXAMLFormLoader formLoader = GetFormLoader();
			if (formLoader != null)
			{
			    // The factory's form name is used only when the loader cannot build a
			    // procedure-specific form.
			    var strFormPath = _procedureFactory.GetFormName(childProc);
			    // Step limits are fetched only when the instrument supports procedure limits;
			    // otherwise only the instrument's active limits apply.
			    var procLimits = (_resultsDoc.Instrument is IInstrumentProcedureLimitsSupport) ? ((IInstrumentProcedureLimitsSupport)_resultsDoc.Instrument).GetProcedureLimits(childProc) : null;

			    var limitsList = MakeLimitsList(procLimits);

			    object procedureForm = LoadXamlFormFromProcedure(childProc, limitsList);
			    object form = procedureForm;
                if (form == null)
				    form = formLoader.LoadXAMLFormFromName(strFormPath);

			    // Always enabled here; loadProcedureNode disables the controls afterwards for
			    // users who may not save procedures.
			    var enable = true;
                
                if (procedureForm == null)
                {
                    // Named forms are bound to the step's own scalar pool, using the Dialog view
                    // type.
                    InitializeForm(form as Panel, strFormPath, childProc.ScalarPool, childProc as IScalarsEditable, procLimits, enable, DocumentViewType.Dialog);    
                }
                else
                {
                    ((UserControl)form).IsEnabled = enable;
                }

				return form;
			}
			return null;
		}

		/// <summary>
		/// Returns the instrument as a form loader only when it implements the interface and
		/// UseFormLoader is true; every form path treats null as no forms.
		/// </summary>
		private IXAMLFormLoader GetFormLoader()
		{
		    IXAMLFormLoader formLoader = null;
			
            if (_resultsDoc != null)
			{
				formLoader = _resultsDoc.Instrument as IXAMLFormLoader;
			}
			if (formLoader != null && !formLoader.UseFormLoader)
				formLoader = null;
			return formLoader;
		}

		/// <summary>
		/// Loads the procedure into the procedure node
		/// </summary>
		private void loadProcedureNode()
		{
		    // Returns at once when called while a load is already under way, for example from a
		    // combo change during the rebuild.
		    if (_inProcLoad)
		        return;

			// Removes steps from the end down to index 1, keeping step 0; for 3 steps it removes
			// index 2 then 1, so lower indexes do not shift.
			if (_procedure.StepCount > 1)
			{
				// Multistep procedure, remove all but first step
                for (var iStep = _procedure.StepCount-1; iStep > 0; iStep--)
					_procedure.RemoveStep(iStep);
			}

			// Add an IDialogNode for each child procedure, populating the
			// combo box with the procedure name.
			_inProcLoad = true;
			// Only the node's own dialog is disposed here, not its children.
			DisposeNodeDialogs(_procNode, false);

            // _inProcLoad is reset in finally, so a failing load cannot leave combo changes
            // blocked.
            try
			{
				// We support single step procedures here
				if (_procedure.StepCount == 1)
				{
				    // Title display is turned on first; the permission check below may turn it off
				    // again.
				    StepControl.EnableNodeTitleDisplay(_procNode, true);

					// Prepopulate the template form with last directories selected from earlier in this instance of the app.
					IProcedure childProc = _procedure.GetStep(0);
					// Selects the combos for the step while _inProcLoad is set, so their change
					// events do not replace the step.
					setProcTypeRampTypeCombos(childProc);
					// Fills in default analysis, report and control paths before the form is built
					// from the step.
					setProcBatchingDefaultPaths(_procedure);
					object form = loadProcedureStepForm(childProc);
				    // The new form replaces the node's dialog that was disposed above.
				    StepControl.SetNodeDialog(_procNode, form);

				    // The handlers are added each time a single-step procedure is loaded; all
				    // three realign the text columns.
				    _procNode.LayoutUpdated += ProcedureNode_LayoutUpdated;
				    _procNode.SizeChanged += ProcedureNode_SizeChanged;
				    _procNode.Loaded += ProcedureNode_Loaded;

					//if the current user does not belong to create procedures group then disable the edit controls.
					if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid))
					{
                        // Without the save-procedures permission the title display and the form's
                        // controls are disabled, so the step can be viewed but not edited.
                        StepControl.EnableNodeTitleDisplay(_procNode, false);
                        EnablePanelControls(false, _procNode, true);
					}
				}
				else 
				{
					// >1 step is blank procedure or an error condition, disable all
					EnablePanel((_procedure != null && _procedure.StepCount == 1), _procNode, true);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are only traced; the node can be left without a form, and the finally
				// block still clears the guard.
				Trace.WriteLine("loadProcedureNode() Exception: " + ex.Message);
			}
			finally
			{
				_inProcLoad = false;
			}
		}

		/// <summary>
		/// Each template path falls back to the shared settings directory when no directory has
		/// been used before; the control path comes from the SavePath preference.
		/// </summary>
		private void setProcBatchingDefaultPaths(IProcedure proc)
		{
			String strDefaultReportPath = ReportTemplateDirectory.LastDirectory;
			if (String.IsNullOrEmpty(strDefaultReportPath))
			{
				strDefaultReportPath = ResultsDocTemplateLoadHelperBase.GetSettingsDirectoryAllInstruments();
			}
			String strDefaultAnalysisPath = AnalysisTemplateDirectory.LastDirectory;
			if (String.IsNullOrEmpty(strDefaultAnalysisPath))
			{
				strDefaultAnalysisPath = ResultsDocTemplateLoadHelperBase.GetSettingsDirectoryAllInstruments();
			}
			// The preference is cast straight to string, so a missing value gives a null control
			// path.
			string strDefaultResultsPath = (string)EuphylliaAppWrap.Instance.Settings.GetPreferenceValue("SavePath");
			proc.DefaultAnalysisPath = strDefaultAnalysisPath;
			proc.DefaultReportPath = strDefaultReportPath;
			proc.DefaultControlPath = strDefaultResultsPath;
		}

		private void ProcedureNode_Loaded(object sender, RoutedEventArgs e)
		{
			// Loaded, SizeChanged and LayoutUpdated all realign the procedure form's text columns.
			AlignProcedureNode();
		}

		private void ProcedureNode_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			AlignProcedureNode();
		}

		private void ProcedureNode_LayoutUpdated(object sender, EventArgs e)
		{
			AlignProcedureNode();
		}

		private void AlignProcedureNode()
		{
			AlignText(_procNode);
		}

		private void GeometryNode_Loaded(object sender, RoutedEventArgs e)
		{
			// Same three triggers as the procedure node, for the geometry form.
			AlignGeometryNode();
		}

		private void GeometryNode_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			AlignGeometryNode();
		}

		private void GeometryNode_LayoutUpdated(object sender, EventArgs e)
		{
			AlignGeometryNode();
		}

		private void AlignGeometryNode()
		{
			AlignText(GeometryNode);
		}

		/// <summary>
		/// Called from layout events, so it runs often; a node whose content is not a Panel passes
		/// null to the aligner.
		/// </summary>
		private void AlignText(CDialogNode node)
		{
			// Align editor text columns after rendering
			var panel = node.Content as Panel;
			WpfTextAligner.UpdateTextWidths(panel);                    
		}

		/// <summary>
		/// Checks the procedure steps to see whether the procedures are considered to be loadable.
		/// </summary>
		/// <param name="errorMessage">A message explaining why they cannot be loaded.</param>
		private bool canLoadProcedure(ProcedureDocBase procedureDoc, out string errorMessage)
		{
			// The application first decides whether procedures of that instrument type can be
			// loaded at all.
			if (((IHasInstrument) EuphylliaAppWrap.Instance).CanLoadProcedure(procedureDoc.InstrumentType))
			{
				// Exactly one step is accepted; zero or several steps both give the multi-step
				// mismatch message.
				if (procedureDoc.Procedure.StepCount == 1)
				{
					IProcedure step = procedureDoc.Procedure.GetStep(0);
					errorMessage = CheckStepSupported(step);
				}
				else
				{
					// loadProcedureFile compares against this exact resource string to redirect
					// multi-step files.
					errorMessage = Properties.Resources.FailureMessageMultiStepSingleStepMismatch;
				}
			}
			else
				errorMessage = string.Format(Properties.Resources.FailureMessageLoadSteps, procedureDoc.InstrumentType);

            // Success is an empty message; the out message doubles as the failure reason.
            return string.IsNullOrEmpty(errorMessage);
		}

		/// <summary>
		/// Returns an empty string when the step's type is in _procTypes and its ramp is permitted
		/// for that type, otherwise the matching failure message.
		/// </summary>
		private string CheckStepSupported(IProcedure step)
		{
			string rc = string.Empty;
			if (!_procTypes.Contains(step.ProcedureType))
			{
				rc = Properties.Resources.FailureMessageUnsupportedProcedureType;
			}
			else
			{
				var lRampTypes = _procedureFactory.GetPermittedSubTypesSingleStep(step.ProcedureType);
				if (!lRampTypes.Contains(step.RampType))
				{
					rc = Properties.Resources.FailureMessageUnsupportedRampType;
				}
			}
			return rc;
		}

		/// <summary>
		/// Sets the procedure node's title.
		/// </summary>
		protected void ProcedureScalarChanged(object sender, MultipleEventArgs e)
		{
			// Sets the node label through setProcNodeName whenever procedure scalars change.
			setProcNodeName();
		}

		/// <summary>
		/// Attaches the sample procedure form
		/// </summary>
		/// <param name="procedureDoc">The procedure document to use for the form.</param>
		public string AttachProcedure(ProcedureDocBase procedureDoc)
		{
			// Returns the same message as setResultsDocProcedure: empty on success, a reason
			// otherwise.
			return setResultsDocProcedure(procedureDoc);
		}

		/// <summary>
		/// Attaches the specified procedure document
		/// </summary>
		/// <param name="procedureDoc"></param>
		private string setResultsDocProcedure(ProcedureDocBase procedureDoc)
		{
			string rc;
			// A null document cannot be checked, so it gets its own message instead of going
			// through canLoadProcedure.
			if (procedureDoc != null)
			{
				if (canLoadProcedure(procedureDoc, out rc))
				{
					// The copy into the document's existing procedure object runs inside a
					// document transaction that ends with the using block.
					using (Transaction.On(_resultsDoc))
					{
						_resultsDoc.Procedure.CopyFrom(procedureDoc.Procedure);
					}
					// Takes the document's procedure again after the copy, before the node is
					// rebuilt from it.
					_procedure = _resultsDoc.Procedure;
					loadProcedureNode();
				}
			}
			else
			{
				// A null document yields a non-empty message, so callers report it as a failure.
				rc = Properties.Resources.ReplaceProcedureNullDocument;
			}
			return rc;
		}

		/// <summary>
		/// Loads a <see cref="ProcedureDocBase"/> from file.
		/// </summary>
		/// <param name="bFromTemplate">This should be from a procedure file or procedure template.</param>
		private void loadProcedureFile(bool bFromTemplate)
		{
			// Opens one procedure document, from the template location or from a procedure file
			// depending on bFromTemplate.
			var docs = EuphylliaAppWrap.Instance.DocumentsManager.OpenSynchronous(DocumentType.Procedure,
																			 Documents.Multiselect.No, bFromTemplate);
			// A cancelled open returns no documents and nothing happens.
			if (docs.Count > 0)
			{
				// A document that is not a ProcedureDoc becomes null here and yields the
				// null-document message.
				var procedureDoc = docs[0] as ProcedureDoc;
				var errorMessage = setResultsDocProcedure(procedureDoc);
				// A multi-step file is not reported as an error; its file name is handed to the
				// "FromSimpleStep" command instead.
				if (errorMessage == Properties.Resources.FailureMessageMultiStepSingleStepMismatch)
				{
					var wrapper = new MenuItemWrapper("FromSimpleStep");
					wrapper.Parameter = procedureDoc.FileName;
					((ICmdConsumer)MainApp.App).HandleCmd(wrapper);
				}
				else if (!String.IsNullOrEmpty(errorMessage))
				{
					// Other failures are shown in a message box and also sent as an error
					// notification.
					TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.FailureTitleLoadSteps, errorMessage, MessageBoxIcon.Stop);
					EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, (ushort)MessageCodes.LoadProcedureStepsFailure, errorMessage, null);
				}
				else
				{
					// Success sends an information notification with the file name.
					EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Information, (ushort) MessageCodes.LoadProcedureStepsSuccess, String.Format(Properties.Resources.NotifyLoadSteps, procedureDoc.SaveAsFileName), null);
				} 
			}
		}

	    #region disposeMain

		/// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">bool</param>
        protected void disposeMain(bool disposing)
        {
			// Disconnect the element host so that we can safely manipulate it
			// (well, remove its child but that's all we need right now).
			LifetimeProvidingElementHost elementHost =
				(LifetimeProvidingElementHost)EuphylliaAppWrap.Instance.XAMLControlIfContains(this);
			// The element host is detached only when it is still a child of this tab; its own
			// child is cleared only when it still holds this tab's StepControl.
			if (elementHost != null)
			{
				if (Controls.Contains(elementHost))
				{
					// If we've been swapped (usually in a Procedure change)...
					if (elementHost.Child == StepControl)
					{
						// Then the event can come for another Doc, and we need to remove it.
						elementHost.Child = null;
					}
					Controls.Remove(elementHost);
				}

				// The application releases the host it kept for this tab, which is disposed here
				// if it is an element host of the expected type.
				var control = EuphylliaAppWrap.Instance.XAMLFreeControl(this) as LifetimeProvidingElementHost;
				if (control != null) 
					control.Dispose();
			}

			// Removes the same three handlers init attached, then drops the manager so this block
			// runs only once.
			if (_geometryManager != null)
			{  
				_geometryManager.GeometryAdded -= geomManager_GeometryAdded;
				_geometryManager.GeometryRemoved -= geomManager_GeometryChanged;
				_geometryManager.GeometryChanged -= geomManager_GeometryChanged;
				_geometryManager = null;
			}

			// Unhooks from the same application-wide instrument init subscribed to.
			EuphylliaAppWrap.Instance.Instrument.RunStateChanged -= Instrument_RunStateChanged;

			
			// Cleared after unsubscribing so a second disposal skips this block.
			if (_procedureFactory != null)
			{
				_procedureFactory.OnValidProcedureChanged -= proceFactory_OnValidProcedureChanged;
				_procedureFactory = null;
			}


			if (_resultsDoc != null)
			{
				// The preference handler is added only in MakeActiveView; removing a handler that
				// was never added has no effect.
				_resultsDoc.VariablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferences_PreferenceChanged;
				_resultsDoc.Events.OnChanged -= ResultsDocChanged;
			}

			// Both run before _geometry and _sample are cleared below, since they need the objects
			// to find the scalar pools.
			disconnectGeom();
            DisconnectSample();

		    // Removes the layout handlers added in loadProcedureNode.
		    if (_procNode != null)
		    {
                _procNode.LayoutUpdated -= ProcedureNode_LayoutUpdated;
                _procNode.SizeChanged -= ProcedureNode_SizeChanged;
                _procNode.Loaded -= ProcedureNode_Loaded;
		    }

		    // Removes the geometry layout handlers added in initGeomNode.
		    if (GeometryNodeHelper != null && GeometryNodeHelper.GeometryNode != null)
		    {
		        GeometryNodeHelper.GeometryNode.LayoutUpdated -= GeometryNode_LayoutUpdated;
		        GeometryNodeHelper.GeometryNode.SizeChanged -= GeometryNode_SizeChanged;
		        GeometryNodeHelper.GeometryNode.Loaded -= GeometryNode_Loaded;
		    }

		    if (_idleHandler != null)
			{
				_idleHandler.Dispose();
			}
			// Node dialogs are disposed while StepControl and the nodes are still set, because
			// that method reads them.
			DisposeNodeDialogs();

            // Clearing the references makes later handlers such as OnInstrRunStateChng, which
            // tests _resultsDoc, do nothing.
            _stepControl = null;
            _procNode = null;
            _sampleNode = null;
            GeometryNodeHelper = null;
            TabHelper = null;

            _resultsDoc = null;
            _barSettings = null;
            _instrument = null;
            _procedure = null;
            _sample = null;
            _geometry = null;
        }
		
		/// <summary>
		/// Destroys the node dialogs.
		/// </summary>
		private void DisposeNodeDialogs()
		{
			// Disposes the sample, geometry and procedure dialogs including their children; the
			// geometry helper is disposed before its node's dialog.
			DisposeNodeDialogs(_sampleNode, true);

			if (GeometryNodeHelper != null)
			{
				GeometryNodeHelper.Dispose();
				DisposeNodeDialogs(GeometryNodeHelper.GeometryNode, true);
			}

		    // Don't dispose the contorl wrappers (OpenTemplate, etc.), the PRS doesn't 
		    // like this and rather crashes, and the RuffleControl may contain additional wrappers
			if (_procNode != null)
			{
			    RoutedEventHandler[] buttonClickHandlers = new RoutedEventHandler[NumberOfProcedureButtons];
			    var index = 0;
			    buttonClickHandlers[index++] = ButtonOpenTemplateClick;
			    buttonClickHandlers[index++] = ButtonLoadProcedureClick;
			    buttonClickHandlers[index++] = ButtonSaveProcedureClick;
            }
			// The procedure node's dialog and its children are disposed last.
			DisposeNodeDialogs(_procNode, true);
		}

		/// <summary>
		/// Destroys the node dialogs.
		/// </summary>
		private void DisposeNodeDialogs(CDialogNode parentNode, bool includeChildren)
		{
			// A null node is ignored; otherwise the node's own dialog is released, then, if asked,
			// each child node recursively.
			if (parentNode != null)
			{
				Object obj = StepControl.GetNodeDialog(parentNode);
				if (obj != null)
				{
					Panel panel = obj as Panel;
					if (panel != null)
					{
						var wpfHelper = panel.Tag as WPFScalarFormControlHelper;
						if (wpfHelper != null)
						{
							// Tag and the helper's button callbacks are cleared before disposal,
							// so GetPanelAndHelper no longer finds the disposed helper and the
							// buttons cannot call back into this tab.
							panel.Tag = null;
                            wpfHelper.TemplateButtonClick = null;
						    wpfHelper.FilePathButtonClick = null;
						    wpfHelper.FilePathClearButtonClick = null;
							wpfHelper.Dispose(panel);
						}
					}
					else
					{
						// A dialog that is not a Panel is released only when the node's element
						// implements IDisposable.
						if (parentNode.DialogNodeElement is IDisposable)
							((IDisposable)parentNode.DialogNodeElement).Dispose();
					}
				} 
				if (includeChildren)
				{
					// Children are visited by index, so the count is read on each pass of the
					// loop.
					for (int i = 0; i < NodeHelper.CountOfChildNodes(parentNode); i++)
					{
						CDialogNode node = NodeHelper.NodeFromParentByNumber(parentNode, i);
						DisposeNodeDialogs(node, true);
					}
				}
			}
		}
        #endregion disposeMain

        /// <summary>
        /// Makes the active view.
        /// </summary>
        /// <summary>
        /// True until the tab is first made the active view.
        /// </summary>
        private bool firstActive = true;

        /// <summary>
        /// The first activation does the full setup under a wait cursor; every activation then
        /// makes sure the WPF host exists.
        /// </summary>
        public override void MakeActiveView(IDocTab oldTab = null)
        {
            if (firstActive)
			{
			    using (new WaitCursor())
                {
                    // Cleared before the setup runs, which is also the point from which
                    // OnVisibleChng starts restoring the host.
                    firstActive = false;

                    // Initialize Winform
                    InitializeComponent();

                    // Init our own conponents
                    init();

                    // we are called by this when the variable change affects the scalarpool
                    _resultsDoc.VariablesHandler.VariablePreferences.PreferenceChanged += VariablePreferences_PreferenceChanged;

				    // Needs all three nodes, so it runs after init has built them.
				    _idleHandler.Start(_sampleNode, GeometryNode, _procNode);   
				}
			}
			// Restores the WPF host on every activation, not only the first.
			AssureXAMLControl();

			base.MakeActiveView(oldTab);
        }

		private void Instrument_RunStateChanged(object sender, RunStateEventArgs e)
		{
			// Instrument events can arrive off the UI thread, so the work is posted to it
			// asynchronously.
			if (InvokeRequired)
				BeginInvoke(new NoParametersDelegate(OnInstrRunStateChng));
			else
				OnInstrRunStateChng();
		}

		private void geomManager_GeometryChanged(object sender, AppDocEventArgs e)
		{
			// Geometry manager events are marshalled the same way as the instrument event.
			if (InvokeRequired)
				BeginInvoke(new NoParametersDelegate(OnGeometryChanged));
			else
				OnGeometryChanged();
		}

		private void geomManager_GeometryAdded(object sender, AppDocEventArgs e)
		{
			if (InvokeRequired)
				BeginInvoke(new NoParametersDelegate(OnGeomAdded));
			else
				OnGeomAdded();
		}

	    private void OnGeomAdded()
	    {
	        
	    }

        private void OnGeometryChanged()
        {
            // Only traces the event; the form is rebuilt from the document's new-geometry event
            // instead.
            Trace.WriteLine("OnGeometryChanged()");
        }

        /// <summary>
        /// Runs on the thread raising the document event; the sample and geometry checks come
        /// first, then the running-state change.
        /// </summary>
        private void ResultsDocChanged(object sender, MultipleEventArgs e)
        {
            // Updates the sample title and file name before any UI work is posted.
            handleSampleScalarUpdate(e);
            handleGeometryChange(e);	        
			
           // Only the last event of that code in the batch is used, and only when it is a
           // running-state change.
           var guidOccur = e.GetLastOccurrence(12288) as ResultsDocRunningStateChangedEventArgs;
            if (guidOccur != null)
            {
                // The old and new states travel with the posted call, so the UI acts on this
                // transition even if the state moves on.
                if (InvokeRequired)
                    BeginInvoke(new RunningStateParameterDelegate(updateRunStateUI), 
                        guidOccur.OldRunningState, guidOccur.NewRunningState);
                else
                    updateRunStateUI(guidOccur.OldRunningState, guidOccur.NewRunningState);

            }

        }

	    /// <summary>
	    /// Reacts only to the NotRun to Running transition; every other transition leaves the nodes
	    /// unchanged.
	    /// </summary>
	    private void updateRunStateUI(
			RunningState runStateOld, RunningState runStateNew)
	    {
	        if (runStateOld == RunningState.NotRun && runStateNew == RunningState.Running)
	        {
                // We need a summary string, but we can't get it until the updateSummary
                // message is sent _and completed_, so wait for the message to complete
                if (_procedure != null && _procNode != null)
                {
                    // The summary is only available after the control finishes its update, so
                    // SummaryUpdateComplete is registered to receive it.
                    StepControl.SetSummaryEventFromNode(_procNode, SummaryUpdateComplete);
                }

	            // Disable all nodes
	            EnableDisableExperiment(false);
	        }
	    }

        /// <summary>
        /// Non-string results are ignored; a string is wrapped with the footer format, stored on
        /// the procedure and shown in the node.
        /// </summary>
        private void SummaryUpdateComplete(object summaryText, EventArgs e)
        {
            if (summaryText is string)
            {
                // The summary text fills the {0} slot of the resolved footer format.
                _resultsDoc.Procedure.Summary = String.Format(GetSummaryFooterFormatString(), summaryText as string);
                StepControl.SummaryToNode(_procNode, _resultsDoc.Procedure.Summary);
            }
        }

	    /// <summary>
	    /// The resource holds literal backslash-n and backslash-t sequences, which become a real
	    /// newline and tab before tokens are resolved.
	    /// </summary>
	    public string GetSummaryFooterFormatString()
	    {
	        return ResolveHeaderFooterTokens(Properties.Resources.SummaryFooterFormatStringClamp
					.Replace("\\n", "\n").Replace("\\t", "\t"));
        }

		/// <summary>
		/// Sample and geometry follow TabHelper whatever bEnable is; the procedure node is enabled
		/// only when bEnable is true and there is exactly one step.
		/// </summary>
		private void EnableDisableExperiment(bool bEnable)
		{
            EnablePanel(TabHelper.DoEnableSampleForm, _sampleNode, true);
            EnablePanel(TabHelper.DoEnableGeometryForm, GeometryNode, true);
            EnablePanel(bEnable && _procedure != null && _procedure.StepCount == 1, _procNode, true);
		}

        /// <summary>
        /// handleSampleScalarUpdate - copy the sample object scalars to the form side if one changes
        /// </summary>
        /// <param name="e"></param>
        private void handleSampleScalarUpdate(MultipleEventArgs e)
        {
            // Any changed scalar found in _sampleScalarList causes one file-name update after the
            // loop, however many matched.
            bool bFoundSampleScalar = false;
            for (var i = 0; i < e.Count; ++i)
            {
                var se = e[i] as ScalarChangedEventArgs;
                if (se != null)
                {
                    if (_sampleScalarList.Contains(se.ScalarId))
                    {
                        // Only a Name change retitles the sample node, and only after that node
                        // exists.
                        if (se.ScalarId == ScalarIds.Name && _sampleNode != null)
                            SetSampleNodeTitle();
                        bFoundSampleScalar = true;
                    }
                }
            }
            if (bFoundSampleScalar)
			    UpdateSampleFileName();
        }

        /// <summary>
        /// handleGeometryChange - resync the Geometry if it changes
        /// </summary>
        /// <param name="e"></param>
        private void handleGeometryChange(MultipleEventArgs e)
        {
            // Will be cleared if a procedure is reloaded (because there was no 
            // message identifying the geometry being changed).
            var guidOccur = e.GetLastOccurrence(8194) as ResultsFileNewGeometryEventArgs;
            // On a new geometry the old pool is unhooked before _geometry is replaced, because
            // disconnectGeom finds the pool through _geometry.
            if (guidOccur != null)
            {
                disconnectGeom();
                _geometry = _resultsDoc.Geometry;
                // connectGeom also takes a new baseline clone for results logging.
                connectGeom();
                // The form rebuild touches WPF controls, so it is posted to the UI thread when
                // needed.
                if (InvokeRequired)
                    BeginInvoke(new NoParametersDelegate(onResultsDocGeomChng));
                else
                    onResultsDocGeomChng();
            }
		}

		/// <summary>
        /// Sync the sample file name field to match real sample file name
		/// </summary>
		private void UpdateSampleFileName()
		{
			// The document updates its own sample file name; nothing happens once the tab is
			// disposed.
			if (_resultsDoc != null)
			{
				_resultsDoc.UpdateSampleFileName();
			}
		}

        /// <summary>
        /// Sets the procedure node's title to the procedure description
        /// </summary>
        private void setProcNodeName()
        {
            string strDescription = "This is the procedure summary";
            StepControl.SetNodeTextLabel(_procNode, strDescription);
        }

        private void OnInstrRunStateChng()
        {
            // Does nothing once disposal has cleared _resultsDoc.
            if (_resultsDoc != null)
            {
                CheckParameter.ForNull(_instrument, null);
                CheckParameter.ForNull(GeometryNode, null);
                CheckParameter.ForNull(_sampleNode, null);

                // Adds the reload button the first time the document reaches the run state; later
                // calls are ignored by the guard.
                AddSampleBarButtons();
                // The sample node is enabled without touching its children, while the geometry
                // node below includes them.
                EnablePanel(TabHelper.DoEnableSampleForm, _sampleNode, false);            
                // Gives the geometry helper the chance to update its bar buttons for the new
                // state.
                GeometryNodeHelper.AddGeometryBarButtons(TabHelper);
                EnablePanel(TabHelper.DoEnableGeometryForm, GeometryNode, true);
            }
        }

        private void proceFactory_OnValidProcedureChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Simulated Tab key presses move focus off the active field so its pending edit is
        /// committed before data is read for printing.
        /// </summary>
        void BeforePrint()
        {
            // Make sure current edits are committed before we extract the data
            ProcessDialogKey(Keys.Tab);
            ProcessTabKey(true);
        }

        public override void Print(bool showPrintDialog)
        {
            // Commits pending edits before the print helper reads the data.
            BeforePrint();
            // The helper is disposed as soon as printing finishes.
            using (var helper = GetPrintHelper())
            {
                helper.Print(showPrintDialog);
            }
            
        }

        public override void PrintPreview()
        {
            // Same commit-then-read order as Print.
            BeforePrint();
            using (var helper = GetPrintHelper())
            {
                helper.PrintPreview();
            }
        }

        /// <summary>
        /// Displays the page setup dialog.
        /// </summary>
        public override void PageSetup()
        {
            // Page setup uses its own helper and needs no document data.
            using (var helper = new ExperimentTabPageSetup())
            {
                helper.PageSetup();
            }
        }

        /// <summary>
        /// Creates a ExperimentPrintHelper object.
        /// </summary>
        /// <returns>The ExperimentPrintHelper object.</returns>
        private ExperimentTabPrinting GetPrintHelper()
        {
            WPFScalarFormControlHelper wpfHelper;
            var samplePanel = GetPanelAndHelper(_sampleNode, out wpfHelper);
            var geomPanel = GetPanelAndHelper(GeometryNode, out wpfHelper);
            var procPanel = GetPanelAndHelper(_procNode, out wpfHelper);

            // The run summary is the footer format with an empty string in its {0} slot, so
            // printing shows the header details without step text.
            var helper = new SimpleStepTabPrinting(GetDataExtractor())
            {
                RunSummary = ResolveHeaderFooterTokens(String.Format(
                    Properties.Resources.DMASummaryFooterFormatString.Replace("\\n", "\n").Replace("\\t", "\t"), String.Empty)),
                ProcedureName = MakeProcedureName()
            };
            return helper;
        }

        /// <summary>
        /// Collects the three node panels with the sample, geometry, procedure and document for the
        /// printing code.
        /// </summary>
        private ExperimentTabDataExtractor GetDataExtractor()
        {
            WPFScalarFormControlHelper wpfHelper;
            var samplePanel = GetPanelAndHelper(_sampleNode, out wpfHelper);
            var geomPanel = GetPanelAndHelper(GeometryNodeHelper.GeometryNode, out wpfHelper);
            var procPanel = GetPanelAndHelper(_procNode, out wpfHelper);

            return new ExperimentTabDataExtractor(_sample, _geometry, _procedure, samplePanel, geomPanel, procPanel, _resultsDoc);
        }

        /// <summary>
        /// Builds "&lt;type name&gt; &lt;ramp name&gt;" from step 0 through the parallel name
        /// lists; any missing step or out-of-range index gives an empty string.
        /// </summary>
        private string MakeProcedureName()
        {
            string rc = string.Empty;
            try
            {
                if (_procedure != null && _procedure.StepCount > 0)
                {
                    var proc = _procedure.GetStep(0);
                    if (proc != null)
                    {
                        // For example, if step 0's type is at index 2 and its ramp at index 0, the
                        // name is _procTypeNames[2] + " " + _rampTypeNames[0].
                        var procIdx = _procTypes.IndexOf(proc.ProcedureType);
                        if (procIdx >= 0 && procIdx < _procTypeNames.Count)
                        {
                            var rampIdx = _rampTypes.IndexOf(proc.RampType);
                            if (rampIdx >= 0 && rampIdx < _rampTypeNames.Count)
                            {
                                rc = _procTypeNames[procIdx] + " " + _rampTypeNames[rampIdx];
                            }
                            else
                            {
                                // Invalid indexes and exceptions are only sent as debug
                                // notifications and never reach the user.
                                MainAppNotify.NotifyNoDialogDebug(String.Format("Invalid ramp type {0} index={1} #names={2}, proc={3}", proc.RampType, rampIdx, _rampTypeNames.Count, proc.ProcedureType), null);
                            }
                        }
                        else
                        {
                            MainAppNotify.NotifyNoDialogDebug(String.Format("Invalid procedure type {0} index={1} #names={2}", proc.ProcedureType, procIdx, _procTypeNames.Count), null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialogDebug("MakeProcedureName failed", ex);
            }
            return rc;
        }

        public override bool CanPrint
        {
            // The tab always offers printing.
            get { return true; }
        }


        /// <summary>
        /// With no geometry or no scalar pool, the baseline is null and nothing is subscribed.
        /// </summary>
        private void connectGeom()
        {
		    IHasScalars iHasScalars = _geometry as IHasScalars;

		    if (iHasScalars?.ScalarPool == null)
			{
				_previousGeometryScalars = null;
				return;
			}
           
            // The baseline is cloned before subscribing, so the first change has old values to log
            // against.
            _previousGeometryScalars = (ScalarPool)iHasScalars.ScalarPool.Clone();			
			iHasScalars.ScalarPool.Events.OnChanged += OnGeomScalarChng;           
        }

		private void disconnectGeom()
		{
			// Unsubscribes only when the pool exists, so it is harmless after a failed or partial
			// connect.
			IHasScalars iHasScalars = _geometry as IHasScalars;
			if (iHasScalars != null && iHasScalars.ScalarPool != null)
				iHasScalars.ScalarPool.Events.OnChanged -= OnGeomScalarChng;
		}

        /// <summary>
        /// Pool events come from the instrument thread, so the work is posted to the UI thread when
        /// needed.
        /// </summary>
        protected void OnGeomScalarChng(object sender, MultipleEventArgs e)
        {
            // Events all come off in the instrument thread, need to update in UI thread, so 
            // problems can be anywhere in the code.
            if (InvokeRequired)
                BeginInvoke(new MultipleEventsDelegate(GeometryScalarsChanged), new object[] { sender, e });
            else
                GeometryScalarsChanged(sender, e);
        }

        private void onResultsDocGeomChng()
        {
            // Rebuilds the geometry form for the document's new geometry.
            attachGeometryForm();
        }

        /// <summary>
        /// Runs on the UI thread: refreshes the changed fields in the form, reapplies the enable
        /// state, then logs edits while the document is run.
        /// </summary>
        private void GeometryScalarsChanged(object sender, MultipleEventArgs e)
        {
			// Return if geometry wasn't ever initialized
			if (GeometryNodeHelper == null || GeometryNodeHelper.GeometryNode == null)
				return;

            // Update font pane for new scalar
            WPFScalarFormControlHelper wpfHelper;
            // The helper is null when the node's dialog is not a helper-bound Panel, which skips
            // the form update.
            Panel panel = GetPanelAndHelper(GeometryNodeHelper.GeometryNode, out wpfHelper);
            if (wpfHelper != null)
            {
                // Only the fields bound to the changed scalars are refreshed.
                var scalarIds = WPFScalarFormControlHelper.GetScalarIdsFromScalarsChangedEvents(sender, e);
                wpfHelper.UpdateForm(panel, scalarIds);
            }
            // Reapplied after every change, since a scalar change can alter what the form allows.
            EnablePanel(TabHelper.DoEnableGeometryForm, GeometryNodeHelper.GeometryNode, true);

            // Geometry logging follows the same run and reload rules as the sample.
            if (TabHelper.IsDocumentRun && !DuringReload)
            {
                var geometryScalarsEditable = _geometry as IScalarsEditable;
                var geometryIHasScalars = _geometry as IHasScalars;
                if (geometryIHasScalars != null && geometryScalarsEditable != null)
                {
                    var geometryScalarLogged = false;
                    for (var i = 0; i < e.Count; ++i)
                    {
                        var se = e[i] as ScalarChangedEventArgs;
                        if (se != null)
                        {
                            // Geometry uses the EditPanel visibility, whereas the sample check
                            // uses Edit.
                            if (geometryScalarsEditable.IsScalarEditable(se.ScalarId, ScalarVisibility.EditPanel))
                            {
                                ResultsLogHelper.AddResultsLogScalarChanged(_resultsDoc,
                                                                            se.ScalarId,
                                                                            geometryIHasScalars.ScalarPool,
                                                                            _previousGeometryScalars,
                                                                            Properties.Resources
                                                                                .ResultsLogClampChanged,
                                                                            (ushort)MessageCodes.ResultsLogClampChanged);
                                geometryScalarLogged = true;
                            }
                        }
                    }
                    // The snapshot is refreshed once after the batch, only if an editable scalar
                    // was logged. A batch with no logged scalar leaves the old baseline in place.
                    if (geometryScalarLogged)
                        _previousGeometryScalars =
                            (ScalarPool) geometryIHasScalars.ScalarPool.Clone();
                }
            }
        }

		/// <summary>
		/// Returns the node's dialog as a Panel, or null; helper is set only when that Panel's Tag
		/// is a WPFScalarFormControlHelper, so a Panel can come back with a null helper.
		/// </summary>
		public Panel GetPanelAndHelper(CDialogNode parentNode, out WPFScalarFormControlHelper helper)
		{
			helper = null;
			Object obj = StepControl.GetNodeDialog(parentNode);
			var panel = obj as Panel;
			if (panel != null)
			{
				helper = panel.Tag as WPFScalarFormControlHelper;
			}
			return panel;
		}

		/// <summary>
		/// Initializes the form.
		/// </summary>
		/// <param name="form">The form.</param>
		/// <param name="formName">Name of the form.</param>
		/// <param name="scalarPool">The scalar pool.</param>
		/// <param name="scalarsEditable">The editable scalars interface object.</param>
		/// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
		/// <param name="viewType">Type of the view.</param>
		private void InitializeForm(Panel form, string formName, ScalarPool scalarPool, IScalarsEditable scalarsEditable, ILimitsPool additionalLimits, bool isEnabled, DocumentViewType viewType)
		{
			// The given limits come first in the list, then the instrument's active limits.
			var limitsList = MakeLimitsList(additionalLimits);

			// Add the scalar controls to the form:
			WPFScalarFormControlHelper helper = new
				WPFScalarFormControlHelper
				(scalarPool,
				 _resultsDoc.VariablesHandler, _resultsDoc.VariablesHandler.VariablePreferences, limitsList,
				 scalarsEditable, (int)viewType, this);

			// Enable state and the three button callbacks are set before the form is bound, so the
			// controls are created with them.
			helper.IsEnabled = isEnabled;
			helper.FilePathButtonClick = FilePathButtonClick;
			helper.FilePathClearButtonClick = FilePathClearButtonClick;
			helper.TemplateButtonClick = TemplateButtonClick;
			helper.Form = form;
			
			WPFScalarFormControlHelper helperToUse = helper;
            // Tag is where GetPanelAndHelper, ReinitializeForm and DisposeNodeDialogs later look
            // for this helper.
            form.Tag = helperToUse;
		    // A non-empty result lists binding problems and is reported as an error notification
		    // naming the form; the form stays in use.
		    var sResults = helperToUse.InitializeForm(form, false);
		    if (sResults.Length > 0)
		        EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, (ushort)MessageCodes.FormLoadFailure, string.Format(DocumentManagers.DocumentManagerResources.SimpleStepTab_InitializeForm_, formName, sResults), null);
		}

		/// <summary>
		/// Shows a folder browser dialog.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">Event arguments.</param>
		private void FilePathButtonClick(object sender, RoutedEventArgs e)
		{
			// Does nothing unless the results settings can be read as editable properties.
			var prefs = EuphylliaAppWrap.Instance.ResultsManager.Settings as IApplicationPropertiesEdit;
			if (prefs != null)
			{
				var folderBrowserDialog = new TAFolderBrowser((string)prefs.GetPreferenceValue("SavePath"));
				// The lambda gives the dialog a directory from the registered default-result
				// provider, based on the dialog's initial directory.
				var result = folderBrowserDialog.ShowDialogTAFolderBrowser(
								  () =>
								  ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
								   .Get<ITriosModalDialogDefaultResultProvider>()
								   .Trios_DocTabs_SimpleStepTab_GetDefaultDirectory(
									  folderBrowserDialog.InitialDirectory));
				// Any result other than OK leaves the sample path unchanged.
				if (result != DialogResult.OK) { return; }
				
				// The chosen folder goes into the sample's SamplePath scalar; a pool without that
				// scalar is left alone.
				Scalar iScalar = _resultsDoc.Sample.ScalarPool[ScalarIds.SamplePath];
				if (iScalar != null) iScalar.SetValue(folderBrowserDialog.SelectedDirectory);
			}
		}

		/// <summary>
		/// Clears the file path.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">Event arguments.</param>
		private void FilePathClearButtonClick(object sender, RoutedEventArgs e)
		{
			// Sets the sample path to an empty string; a missing scalar is ignored.
			Scalar iScalar = _resultsDoc.Sample.ScalarPool[ScalarIds.SamplePath];
			if (iScalar != null) iScalar.SetValue("");
		}

		/// <summary>
		/// Loads the appropriate template.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">Event arguments.</param>
		private void TemplateButtonClick(object sender, RoutedEventArgs e)
		{
			// The sender must be a Button; the element named "Link_SampleTemplate_E" is looked up
			// only when the button sits in a StackPanel.
			object item = null;
			if (((Button)sender).Parent is StackPanel) {
				var panel = ((Button)sender).Parent as StackPanel;
				if (panel != null)
					item = panel.FindName("Link_SampleTemplate_E");
			}
			// Without that element nothing happens; otherwise the token dialog is shown for it.
			if (item != null)
			{
				ExperimentTabHelper.ShowTokenDialog(item, _instrument, this);
			}
		}

		/// <summary>
		/// resturns a list of limits that should be used
		/// </summary>
		/// <param name="additionalLimits">additional limits that should be added to the list in any case</param>
		/// <returns>List of instrumentlimits and additional limits</returns>
		private List<ILimitsPool> MakeLimitsList(ILimitsPool additionalLimits)
		{
			// Order is the given limits first, then the instrument's; null entries are skipped, so
			// both null gives an empty list.
			List<ILimitsPool> limits = new List<ILimitsPool>();
			if (additionalLimits != null)
				limits.Add(additionalLimits);

			ILimitsPool limitsPool = GetActiveLimits();
			if (limitsPool != null)
				limits.Add(limitsPool);
			return limits;
		}

		private ILimitsPool GetActiveLimits()
		{
			// Returns the instrument's limits when it supports data limits, otherwise null.
			ILimitsPool rc = null;
			if (rc == null)
			{
				if (_resultsDoc.Instrument is IInstrumentDataSupport) 
					rc = ((IInstrumentDataSupport)_resultsDoc.Instrument).Limits;
			}
			return rc;
		}

		/// <summary>
		/// Method EnableDisablePanel 
		/// Collaspes/Expands all nodes on the panel and sets the enable state of all
		/// editors in the node.
		/// </summary>
		public void EnablePanel(bool enable, CDialogNode parentNode, bool includeChildren)
		{
            // A null node is ignored, which covers nodes not yet built or already released.
            if (parentNode == null)
                return;

			// Action buttons and title display follow the same flag as the form controls.
			StepControl.EnableNodeAllActionButtons(parentNode, enable);
			StepControl.EnableNodeTitleDisplay(parentNode, enable);

			EnablePanelControls(enable, parentNode, includeChildren);
		}

		/// <summary>
		/// A helper-bound form is enabled through its helper; any other dialog is enabled through
		/// the node only when it implements IDisposable.
		/// </summary>
		private void EnablePanelControls(bool enable, CDialogNode parentNode, bool includeChildren)
		{
			WPFScalarFormControlHelper wpfHelper;
			Panel panel = GetPanelAndHelper(parentNode, out wpfHelper);
			if (wpfHelper != null)
			{
				wpfHelper.IsEnabled = enable;
				wpfHelper.UpdateFormEnable(panel);
                // Direct string scalar updates are turned off whenever the document has run or is
                // running, whatever enable is.
                wpfHelper.DisableDirectStringScalarUpdate = TabHelper.IsDocumentRun || TabHelper.IsDocumentRunning;
			}
			else
			{
				Object obj = StepControl.GetNodeDialog(parentNode);
				if (obj is IDisposable)
					parentNode.IsDialogNodeElementEnabled = enable;
			}
		}

		/// <summary>
		/// A change to the variable preferences rebuilds all three forms with changingUnits set.
		/// </summary>
		private void VariablePreferences_PreferenceChanged(object sender, VariablePreferenceEventArgs e)
		{
			ReinitializeForm(_sampleNode, true);
			ReinitializeForm(GeometryNode, true);
			ReinitializeForm(_procNode, true);
		}

		/// <summary>
		/// Only helper-bound Panel forms are rebuilt; other dialogs and empty nodes are skipped.
		/// </summary>
		private void ReinitializeForm(CDialogNode parentNode, bool changingUnits)
		{
			Object obj = StepControl.GetNodeDialog(parentNode);
			if (obj != null)
			{
				Panel panel = obj as Panel;
				if (panel != null)
				{
					var wpfHelper = panel.Tag as WPFScalarFormControlHelper;
					if (wpfHelper != null)
					{
						wpfHelper.InitializeForm(panel, changingUnits);
					}
				}
			}
		}

		#endregion

        #region Winform

        /// <summary>
        /// OnVisibleChng - if this tab becomes visible again after the form not existing, we need to
        /// recreate it
        /// </summary>
        private void OnVisibleChng(object sender, EventArgs e)
        {
            // Before first activation the host is created by MakeActiveView instead.
            if (Visible && !firstActive)
                AssureXAMLControl();
        }

        /// <summary>
        /// SetXAMLControlChild 
        /// This method overridden to create our control the first time it's needed.
        /// </summary>
        /// <param name="xamlControl">Set to our WPF child element host control.</param>
        protected override void SetXAMLControlChild(ElementHost xamlControl)
        {
            // Created once and kept, so a recreated host gets the same control and its nodes.
            if (StepControl == null)
				StepControl = new SimpleStepControl(this);
			
            xamlControl.Child = StepControl;
        }
		#endregion Winform

	    #region ISimpleStepProcedure

        // Used by the Library of Procedures and UDA manager dialogs
        public string GetSummaryFormatString()
		{
			// "{0}" is passed as argument 0, so the placeholder survives the format and is filled
			// later; for "H {0} {1}" and name P the result is "H {0} P".
			return ResolveHeaderFooterTokens(String.Format(Properties.Resources.SummaryHeaderFormatString
				.Replace("\\n", "\n").Replace("\\t", "\t"), "{0}", _procedure.Name));
		}

		// Used by the 'Run Experiment' tab and the SmartRun dialog
		public string GetStepSummaryFormatString()
		{
			// Only escape sequences are converted; the {0} style slots stay for the callers.
			return Properties.Resources.SummaryTemplateString
				.Replace("\\n", "\n").Replace("\\t", "\t");
		}

        public string GetDisabledStepSummaryFormatString()
        {
            return Properties.Resources.SummaryDisabledTemplatedString
                .Replace("\\n", "\n").Replace("\\t", "\t");
        }

        /// <summary>
        /// Replaces the sample, geometry, date, instrument-type and version tokens; other text is
        /// left as is.
        /// </summary>
        public string ResolveHeaderFooterTokens(string stringToResolve)
		{
			// Tokens that only apply to experiments:
			stringToResolve = stringToResolve.Replace("<SAMPLENAME>", _resultsDoc.Sample.Name);
			// A missing geometry turns the token into an empty string.
			stringToResolve = stringToResolve.Replace("<GEOMETRYNAME>", _resultsDoc.Geometry == null ? string.Empty : _resultsDoc.Geometry.Name);

			// Tokens that apply to procedures:
			string rc = string.Empty;
			// The results must implement IResultsFileEx; the run date is read whatever the state.
			var dateTime = ((IResultsFileEx)_resultsDoc.Results).RunDateTime;
			// The date token is today while running, the stored run date when complete, and empty
			// otherwise.
			if (_resultsDoc.RunningState == RunningState.Running)
			{
				rc = DateTime.Now.ToShortDateString();
			}
			else if (_resultsDoc.RunningState == RunningState.Complete)
			{
				rc = dateTime.ToShortDateString();
			}
			stringToResolve = stringToResolve.Replace("<DATE>", rc);
			stringToResolve = stringToResolve.Replace("<INSTRUMENTTYPE>", _resultsDoc.Instrument.InstrumentTypeName);
			// The version token is left in place when the results carry no version number.
			if (stringToResolve.Contains("<TRIOSVERSION>") && ((IResultsFileEx)_resultsDoc.Results).HasTriosVersionNumber)
			{
				stringToResolve = stringToResolve.Replace("<TRIOSVERSION>", ((IResultsFileEx)_resultsDoc.Results).TriosVersionNumber);
			}
			return stringToResolve;
		}

        public IAppDoc ActiveDoc
		{
			get { return Doc; }
		}

        public WpfTextAligner WpfTextAligner
		{
			get { return _wpfTextAligner; }
		}

		/// <summary>
		/// Loads a procedure by file name; unlike loadProcedureFile, a multi-step file is reported
		/// as an error, and success sends no notification.
		/// </summary>
		public void LoadProcedureFile(string procFile)
		{
			var instance = MainApp.App as IDocViewApp;
			// A document that is not a ProcedureDocBase becomes null and yields the null-document
			// message.
			var procedureDoc = instance.DocumentManager.FindOrLoadSynchronousProcedure(procFile) as ProcedureDocBase;
            var errorMessage = setResultsDocProcedure(procedureDoc);
			if (!String.IsNullOrEmpty(errorMessage))
			{
				TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.FailureTitleLoadSteps, errorMessage, MessageBoxIcon.Stop);
				EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, (ushort)MessageCodes.LoadProcedureStepsFailure, errorMessage, null);
			}
		}

        public void OnProcedureTypeComboChng(CDialogNode node, int selectedIndex)
		{
			// selectedIndex maps into _procTypes, which lines up with the combo entries.
			ProcedureType procType = _procTypes[selectedIndex];
			_rampTypes = _procedureFactory.GetPermittedSubTypesSingleStep(procType);
			_rampTypeNames = _procedureFactory.GetSubTypeNames(procType, _rampTypes);
			StepControl.InitRampTypeCombo(_procNode, _rampTypeNames);
			// Resetting the ramp index to 0 selects the first permitted ramp for the new type.
			StepControl.RampIndex = 0;
			// The step is replaced using the control's current indexes rather than selectedIndex.
			setProcedureRampType(StepControl.ProcIndex, StepControl.RampIndex);
		}

        public void OnRampTypeCombosChng(CDialogNode node, int selectedIndex)
		{
			// -1 means no selection, for example while the ramp combo is being filled, and is
			// ignored.
			if (selectedIndex == -1)
				return;
			setProcedureRampType(StepControl.ProcIndex, StepControl.RampIndex);
		}

		/// <summary>
		/// Maps both combo indexes to types; outside a load it replaces step 0 with a new factory
		/// step, rebuilds the node and renames the procedure.
		/// </summary>
		private void setProcedureRampType(int procIndex, int rampIndex)
		{
			var procType = _procTypes[procIndex];
			var rampType = _rampTypes[rampIndex];
			// During loadProcedureNode the combos are only being set to match, so the step is
			// kept.
			if (!_inProcLoad)
			{   
                if (_procedure.StepCount > 0)
				{
					// Removing step 0 first keeps the procedure at one step once the new one is
					// added.
					_procedure.RemoveStep(0);
				}
				IProcedure proc = _procedureFactory.CreateProcedure(_instrument.InstrumentType, procType, rampType, true);
				_procedure.AddStep(proc);
				loadProcedureNode();
				// The name is overwritten on every type or ramp change, unlike init, which sets it
				// only when empty.
				_procedure.Name = MakeProcedureName();
			} 
		}

        #endregion ISimpleStepProcedure

        #region Control Button Handler

        /// <summary>
        /// Reload the results from the file and recomputes the analysis results.
        /// </summary>
        private void ButtonReloadSampleClick(object sender, RoutedEventArgs e)
        {
            // Nothing happens without a document and results to reload from.
            if (_resultsDoc != null && _resultsDoc.Results != null)
            {
                try
                {
                    // Set before the reload so its scalar changes are not logged one by one; a
                    // single reload record is written instead.
                    _duringSampleReload = true;
                    ResultsLogHelper.AddResultsLogRecord(_resultsDoc, ResultsLogItemType.User,
                                                         (ushort)MessageCodes.ResultsLogSampleReloaded,
                                                         Properties.Resources.ResultsLogSampleReloaded);

                    ((IResultsFileEx)_resultsDoc.Results).ReloadSample();
                    // The file name is refreshed after the reload; finally clears the flag even if
                    // the reload throws.
                    _resultsDoc.UpdateSampleFileName();

                }
                finally
                {
                    _duringSampleReload = false;
                }
            }
        }

        #endregion ControlButton Handlers

        #region IExperimentTab

        /// <summary>
        /// Binds a modal dialog's panel to step 0's scalars when there is exactly one step and the
        /// panel has a master panel; returns whether it did.
        /// </summary>
        public bool InitializeSubForm(IModalOptionForm modalForm)
        {
            if (_procedure != null && _procedure.StepCount == 1)
            {
                IProcedure childProc = _procedure.GetStep(0);
                var form = modalForm.GetPanel();
                if (WPFScalarFormControlHelper.HasMasterPanel(form))
				{
                    // The dialog is editable only before the document has run.
                    var enable = _resultsDoc.RunningState == RunningState.NotRun;
                    InitializeForm(form, form.Name, childProc.ScalarPool, childProc as IScalarsEditable, null, enable, DocumentViewType.Dialog);    
				
					return true;
				}
			}
            return false;
		}

		public ScalarPool ProcedureScalars
		{
			get
			{
                ScalarPool rc = null;
                // Null unless the procedure has exactly one step.
                if (_procedure != null && _procedure.StepCount == 1)
                {
                    IProcedure childProc = _procedure.GetStep(0);
                    rc = childProc.ScalarPool;
                }

                return rc;
			}
		}

		public ILimitsPool InstrumentLimits
		{
			get
			{
				var limitedInstrument = _instrument as IInstrumentDataSupport;
				// Null when the instrument has no data limits.
				return limitedInstrument != null ? limitedInstrument.Limits : null;
			}
		}

        #endregion IExperimentTab

        #region Load/Save Procs

        private void ButtonOpenTemplateClick(object sender, RoutedEventArgs e)
        {
            // Both buttons share loadProcedureFile; true opens from templates, false from
            // procedure files.
            loadProcedureFile(true);
        }

        private void ButtonLoadProcedureClick(object sender, RoutedEventArgs e)
        {
            loadProcedureFile(false);
        }

        private void ButtonSaveProcedureClick(object sender, RoutedEventArgs e)
        {
            // Saves the current instrument and procedure as a new procedure document through the
            // documents manager.
            ProcedureDoc doc = new ProcedureDoc(_instrument, _procedure);

            var cancel = false;
            EuphylliaAppWrap.Instance.DocumentsManager.SaveProcedureSteps(doc, EuphylliaAppWrap.Instance.Prefs, ref cancel);
        }

		#endregion

		#region IRunExperimentSubconsumer Members

		public bool ValidateTab(bool doInformUser, out string message, out ushort errorCode)
		{
			// Validation covers the three nodes, this tab and the step control.
			SimpleStepTabValidator validator = new SimpleStepTabValidator(_sampleNode, GeometryNode, _procNode, this, StepControl);
			return validator.ValidateTab(doInformUser, out message, out errorCode);
		}

		/// <summary>
		/// Always reports the step as valid and unmodified with an empty message.
		/// </summary>
		public bool ValidateProcedureIfModified(IProcedure step, bool doInformUser, out string message, out bool isStepModified)
		{
			message = String.Empty;
			isStepModified = false;
			// Default step is always valid.
			bool isValid = true;
			return isValid;
		}

		#endregion

		#region Designer Code
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on explicit disposal.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
            
            // disposeMain runs on both paths, before the base class releases its own resources.
            disposeMain(disposing);
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    System.ComponentModel.ComponentResourceManager resources =
		        new System.ComponentModel.ComponentResourceManager(typeof (SimpleStepTab));
			this.SuspendLayout();
			// 
			// SimpleStepTab
			// 
			resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.BackColor = System.Drawing.SystemColors.Window;
			this.Name = "SimpleStepTab";
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

        /// <summary>
        /// Signatures used with BeginInvoke to post scalar, parameterless and running-state work to
        /// the UI thread.
        /// </summary>
        protected delegate void MultipleEventsDelegate(object sender, MultipleEventArgs e);
        private delegate void NoParametersDelegate();
        private delegate void RunningStateParameterDelegate(RunningState oldRunningState, RunningState newRunningState);
    }
}

#endregion // NameSpace Trios.DocTabs
