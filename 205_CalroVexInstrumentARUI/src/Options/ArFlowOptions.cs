using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Options for starting a flow sweep
    /// </summary>
    partial class ArFlowOptions : ArOptionsBase
    {
        #region Fields and Constants
        public const string PanelName = "ArFlowOptions";   // Configuration panel name
        #endregion

        #region Constructor
        public ArFlowOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrument">instance of an AR Instrument</param>
        /// <remarks>
        /// We use a temporary scalar object and only update the instrument
        /// option objects at the last minute. If we put the instrument into
        /// a busy state when the acquisition is started, we won't allow any changes.
        /// </remarks>
        public ArFlowOptions(IInstrumentAr instrument)
            : base(instrument)
        {
            InitializeComponent();

            AddControl(Link_ArFlowMinimumVelocity_E);
            AddControl(Link_ARFlowTorqueLimit_E);
            AddControl(Link_ARFlowVelocityLimit_E);
            AddControl(Link_ARFlowVelocityTolerance_E);

            // Edits go to a clone, so the instrument's own flow options stay unchanged until
            // SaveDataChanges copies the clone back.
            FlowOptions = ((IArBaseOptions)InstrumentOptions.FlowOptions).Clone() as IArFlowOptions;
            CheckParameter.ForNull(FlowOptions);


            // This guard covers a Clone result that is not an IArFlowOptions; without a clone no
            // scalar pool is bound to the controls.
            if (FlowOptions != null)
            {
                InitializePanelHelper(Instrument, FlowOptions.GetScalarPool(), errorProvider);
            }

            // The panel needs its parent and name set after InitializeComponent, which leaves both
            // null.
            optionsPanel.ParentPanel = this;
            optionsPanel.PanelName = PanelName;
        }

        #endregion

        #region Public Properties

        public override Panel MasterForm
        {
            get { return optionsPanel; }
        }

        /// <summary>Flow options</summary>
        public IArFlowOptions FlowOptions { get; set; }
        #endregion


        #region Public Methods


        public override void SaveDataChanges()
        {
            base.SaveDataChanges();

            // Changes are written back only while the instrument is neither running nor busy; at
            // other times the edited copy is kept and nothing is saved.
            if ((Instrument.IsRunning == false) && (Instrument.IsBusy == false))
			{
				// Both checks must pass: a page with validation errors or with no changes leaves
				// the instrument options as they were.
				if (!AnyErrors() && AnyChanges)
				{
					InstrumentOptions.FlowOptions = FlowOptions;
				}
			}
		}

        #endregion

        #region Methods

        protected override void UpdateEnableStatus()
        {
            base.UpdateEnableStatus();
            // This matches the save rule above, so the panel cannot be edited while a save would
            // be refused.
            optionsPanel.Enabled = ((Instrument.IsRunning == false) && (Instrument.IsBusy == false));
        }


        #endregion

        #region Implementation - Methods

        #endregion
    }
}
