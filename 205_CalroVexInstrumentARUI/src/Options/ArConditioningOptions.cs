using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Options for the conditioning step
    /// </summary>
    partial class ArConditioningOptions : ArOptionsBase
    {
        #region Fields and Constants

        public const string PanelName = "ArConditioningOptions";    // Configuration panel name

        #endregion

        #region Constructor
        public ArConditioningOptions()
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
        public ArConditioningOptions(IInstrumentAr instrument)
            : base(instrument)
        {
            InitializeComponent();

            // The page edits a clone, so the instrument's conditioning options change only when
            // SaveDataChanges assigns the clone back.
            ConditioningOptions = ((IArBaseOptions)InstrumentOptions.ConditioningOptions).Clone() as IArConditioningOptions;
            CheckParameter.ForNull(ConditioningOptions);

            // When Clone does not yield an IArConditioningOptions, the scalar pool is never bound,
            // so no control is linked to a value.
            if (ConditioningOptions != null)
            {
                InitializePanelHelper(Instrument, ConditioningOptions.GetScalarPool(), errorProvider);
            }

            // The parent and name set here replace the null values left by InitializeComponent.
            optionsPanel.ParentPanel = this;
            optionsPanel.PanelName = PanelName;
        }

        #endregion
        #region Public Properties

        public override Panel MasterForm
        {
            get { return optionsPanel; }
        }

        /// <summary>Conditioning options</summary>
        public IArConditioningOptions ConditioningOptions { get; set; }
        #endregion
        #region Public Methods



        public override void SaveDataChanges()
		{
			base.SaveDataChanges();
			// The write-back happens only while the instrument is idle; a save made during a run
			// is dropped and leaves the options unchanged.
			if ((Instrument.IsRunning == false) && (Instrument.IsBusy == false))
			{
				// Nothing is assigned while any field has a validation error or when nothing was
				// edited.
				if (!AnyErrors() && AnyChanges)
				{
					InstrumentOptions.ConditioningOptions = ConditioningOptions;
				}
			}
        }

        #endregion

        #region Methods
        protected override void UpdateEnableStatus()
        {
            base.UpdateEnableStatus();
            // The zero normal force option is shown only on instruments that support an air
            // bearing; elsewhere the checkbox stays hidden.
            Link_ARZeroNormalForceBeforeRun_E.Visible = Instrument.Supports(InstrumentCapability.AirBearing);
            // The panel is disabled under the same running and busy conditions that make
            // SaveDataChanges skip the save.
            optionsPanel.Enabled = ((Instrument.IsRunning == false) && (Instrument.IsBusy == false));
        }
        #endregion

        #region Implementation - Methods

        #endregion
    }
}
