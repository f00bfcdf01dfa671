using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis
{
    /// A base class for all Analysis step types. 
    public partial class AnalysisStep : IWritable, ILegacyFormatReadable, ISimplexClient, IDisposable
    {
        #region Variables and Initialization

        protected AnalysisModel _model;
        private AnalysisStepState _state = AnalysisStepState.SelectingData;

        private readonly AnalysisCalculatedParameters _parameters = new AnalysisCalculatedParameters();
        protected bool ParametersLoaded = false;

        private readonly AnalysisParameters _inputParameters = new AnalysisParameters();
        protected bool InputParametersLoaded = false;

        private readonly AnalysisParameters _limitParameters = new AnalysisParameters();

        private readonly AnalysisParameters _outputParameters = new AnalysisParameters();

        private readonly List<AnalysisInputData> _inputData = new List<AnalysisInputData>();

        private AnalysisStepDefinition _definition;

        private AnalysisStepTerminationReason _terminationReason;

        protected Control inputLimitsForm = null;
        protected IAnalysisInputParametersForm inputParametersForm = null;
        private IAnalysisOutputParametersForm _outputParametersForm = null;
        protected IBespokeInputOptions BespokeInputOptions = null;
        private int _iterations;
        private double _standardError;
        private double _rMSE;
        private bool _accepted;
        private bool _aborted;
        private bool _regenerateIfOutputValuesChange;

        //The possible additional data options
        protected List<AdditionalInputZoneData> _additionalInputZoneData = new List<AdditionalInputZoneData>()
            { new AdditionalInputZoneData() };
        protected readonly AdditionalInputZoneScalar _additionalInputZoneScalar = new AdditionalInputZoneScalar();

        //Appearance
        private AnalysisPointCalculations _pointCalculations;
        private AnalysisPassFailDefinitions _passFailDefinitions;
        private AnalysisAppearanceForm _appearanceForm;
        private AnalysisPointValuesForm _pointCalculationsForm;
        private AnalysisPassFailForm _passFailForm;
        private AnalysisStepLabelVisibility _labelVisibility;
        private AnalysisStepAppearance _appearance;

        private readonly AnalysisSendToScalarDetails _sendToScalarDetails = new AnalysisSendToScalarDetails();

        protected List<int> xCursorIndices;
        internal bool SuppressLabels { get; set; }
        private List<QueuedAnalysis> _queuedAnalyses = new List<QueuedAnalysis>();

        public bool ForceArrows { get; set; }

        public Guid AssociatedAutoAnalysis { get; set; }
        public bool HasAssociatedAutoAnalysis => AssociatedAutoAnalysis != Guid.Empty;
        public int AutoAnalysisColorIndex { get; set; }

        private readonly List<string> _warnings = new List<string>();

        protected bool _deserialized = false;
        private bool _forceEditingDisabled;

        protected bool _defaultModelNameLabelVisibility = false;

        private bool _columnsNegated;

        //Copies kept so that the step can be restored after adjusting
        private AnalysisParameters _restoreInputParameters;
        private AnalysisParameters _restoreLimitParameters;
        private AnalysisCalculatedParameters _restoreParameters;
        private AnalysisStepAppearance _restoreAppearance;
        private AnalysisStepLabelVisibility _restoreLabelVisibility;
        private AnalysisPointCalculations _restorePointCalculations;
        private IBespokeInputOptions _restorePointBespokeInputParameters;
        private AnalysisPassFailDefinitions _restorePassFailDefinitions;

        private readonly Timer _timer;
        private List<AnalysisPassFailResult> _passFailResults;

        protected Guid[] AnalysisZoneLimitXVariables = new Guid[]
        {
            AnalysisVariableConstants.EndpointX1Mapped,
            AnalysisVariableConstants.EndpointX2Mapped,
            AnalysisVariableConstants.EndpointX3Mapped,
            AnalysisVariableConstants.EndpointX4Mapped,
            AnalysisVariableConstants.EndpointX5Mapped,
            AnalysisVariableConstants.EndpointX6Mapped
        };

        protected Guid[] AnalysisZoneLimitYVariables = new Guid[]
        {
            AnalysisVariableConstants.EndpointY1Mapped,
            AnalysisVariableConstants.EndpointY2Mapped,
            AnalysisVariableConstants.EndpointY3Mapped,
            AnalysisVariableConstants.EndpointY4Mapped,
            AnalysisVariableConstants.EndpointY5Mapped,
            AnalysisVariableConstants.EndpointY6Mapped
        };

        /// <summary>
        /// The order of the creation calls matters. Parameter sets must exist before the defaults
        /// are loaded and before MonitorParameters subscribes to them, and input data is created
        /// after the parameters.
        /// </summary>
        public AnalysisStep( AnalysisModel model, AnalysisStepDefinition definition )
        {
            CheckParameter.ForNull( model );
            CheckParameter.ForNull( definition );
            _model = model;
            _definition = definition;
            CreateInputParameters();
            CreateOutputParameters();
            CreateParameters();
            CreateLimitParameters();
            LoadDefaultInputParameters();
            MonitorParameters();
            CreateInputData();
            CreateBespokeInputOptions();
            CreateAppearance();
            CreatePointCalculations();
            CreatePassFailDefinitions();
            _defaultModelNameLabelVisibility = false;
            _passFailResults = null;
            // The tick handler fires every 200 ms for as long as the timer is enabled.
            _timer = new Timer { Interval = 200 };
            _timer.Tick += new EventHandler( ScalarSuperValueChanged );
        }

        /// <summary>
        /// This constructor creates no parameters, input data or definition. Any member that reads
        /// _definition or MatrixInputData fails until those are supplied.
        /// </summary>
        internal AnalysisStep( AnalysisModel model )
        {
            _model = model;
            CreateAppearance();
            CreatePointCalculations();
            CreatePassFailDefinitions();
            _defaultModelNameLabelVisibility = false;
            _passFailResults = null;
            _timer = new Timer { Interval = 200 };
            _timer.Tick += new EventHandler( ScalarSuperValueChanged );
        }

        /// <summary>
        /// Leaves _model, the appearance objects and the timer unset, so nearly all members will
        /// fail until the instance has been filled in.
        /// </summary>
        public AnalysisStep()
        { }

        #endregion

        #region Properties

        /// Gets the minimum number of points the input zone must contain for the step to run
        protected virtual int MinPointsAllowed => 2;

        public int AdditionalInputZoneDataCount
            => _additionalInputZoneData.Count;

        /// Gets the calculated parameters with which the analysis step was run
        public AnalysisCalculatedParameters Parameters => _parameters;

        /// Gets the user-editable parameters which are used when calculating the analysis step
        public AnalysisParameters InputParameters => _inputParameters;

        /// Gets the value of each parameter which was calculated after the analysis step was run
        public AnalysisParameters OutputParameters => _outputParameters;

        /// Gets the user-editable limit parameters which define the input zone on which the analysis step is run
        public AnalysisParameters LimitParameters => _limitParameters;

        public List<AnalysisInputData> InputData => _inputData;

        /// Gets the number of input zones which the analysis step requires
        public int RequiredInputCount => _definition.RequiredInputCount;

        /// Gets the definitions for each of the input zones which the analysis step requires
        public List<AnalysisInputDefinition> RequiredInputDefinitions => _definition.RequiredInputDefinitions;

        /// Gets the variables for each of the input zones which the analysis step requires
        public List<AnalysisVariables> RequiredInputVariables => _definition.RequiredInputVariables;

        /// Gets or sets the number of iterations which the analysis step used in the last run
        public int Iterations
        {
            get => _iterations;
            set => _iterations = value;
        }

        /// Gets or sets the standard error value from the last run
        public double StandardError
        {
            get => _standardError;
            // Also writes the value into the standard-error output parameter when one exists, so
            // the two stay equal.
            private set
            {
                _standardError = value;
                if (OutputParameters.ContainsStandardError(out int index))
                {
                    OutputParameters[index].Value = _standardError;
                }
            }
        }

        public double RSME
        {
            get => _rMSE;
            // Mirrors the value into the RMSE output parameter when one exists.
            private set
            {
                _rMSE = value;
                if (OutputParameters.ContainsRMSE(out int index))
                {
                    OutputParameters[index].Value = _rMSE;
                }
            }
        }

		/// Gets the number of parameters which are not locked
		public int NonFixedParameterCount => _parameters.NonLockedCount;

        /// Gets or sets a value indicating whether the user accepted the last run of this analysis
        public bool Accepted
        {
            get => _accepted;
            // Any assignment, including false, records AcceptedByUser as the termination reason.
            set
            {
                _accepted = value;
                _terminationReason = AnalysisStepTerminationReason.AcceptedByUser;
            }
        }

        /// Gets or sets a value indicating whether the user aborted the last run of this analysis
        public bool Aborted
        {
            get => _aborted;
            // Any assignment, including false, records AbortedByUser as the termination reason.
            set
            {
                _aborted = value;
                _terminationReason = AnalysisStepTerminationReason.AbortedByUser;
            }
        }

        /// Defines the reason for termination of the last run
        public AnalysisStepTerminationReason TerminationReason
        {
            get => _terminationReason;
            set => _terminationReason = value;
        }

		/// Gets the result of the last run as display text
		public string TerminationReasonText
        {
            get
            {
                string s = string.Empty;
                if (_terminationReason == AnalysisStepTerminationReason.AbortedByUser)
                {
                    s = Resources.AnalysisStepTerminationReasonAbortedByUser;
                }
                else if (_terminationReason == AnalysisStepTerminationReason.AcceptedByUser)
                {
                    s = Resources.AnalysisStepTerminationReasonAcceptedByUser;
                }
                else if (_terminationReason == AnalysisStepTerminationReason.FatalError)
                {
                    s = Resources.AnalysisStepTerminationReasonFatalError;
                }
                else if (_terminationReason == AnalysisStepTerminationReason.FinishedNormally)
                {
                    s = Resources.AnalysisStepTerminationReasonFinishedNormally;
                }
                else if (_terminationReason == AnalysisStepTerminationReason.MaxIterationsExceeded)
                {
                    s = Resources.AnalysisStepTerminationReasonMaxIterationsExceeded;
                }
                else
                {
                    // An unlisted termination reason asserts in debug builds and yields empty
                    // text.
                    Debug.Assert(false);
                }

                return s;
            }
        }

        /// Gets a list of the output zone IDs generated by this step
        public List<Guid> OutputZoneIds
        {
            get
            {
                List<Guid> zoneIds = new List<Guid>();
                // Only matrix inputs contribute output zone ids. Other input kinds are skipped.
                foreach (AnalysisInputData raw in _inputData)
                {
                    if (raw is AnalysisMatrixInputData matrixData)
                    {
                        zoneIds.AddRange(matrixData.OutputZones.Select(zone => zone.Id));
                    }
                }
                return zoneIds;
            }
        }

        /// Whether this step should be listed as one which can display an inputOptionsForm
        public virtual bool HasInputOptionsForm => false;

        /// Displays the inputOptionsForm associated with this step
        public virtual void DisplayInputOptionsForm()
        { }

        /// Gets descriptive text to be displayed for the input options of the step
        public virtual string InputOptionsText
            => string.Empty;

        /// Gets or sets a value indicating whether graphs for this step
        /// should be regenerated whenever its input values change.
        public bool RegenerateIfOutputValuesChange
        {
            get => _regenerateIfOutputValuesChange;
            set
            {
                //Monitoring is being switched off
                if (value == false && _regenerateIfOutputValuesChange)
                {
                    //Stop Monitoring the parameters
                    foreach (AnalysisCalculatedParameter param in Parameters)
                    {
                       ((SuperValue)param.Scalar).SuperValueChanged -= new EventHandler<SuperValueChangedEventArgs>(Scalar_SuperValueChanged);
                    }

                    foreach (AnalysisParameter param in LimitParameters)
                    {
                        ((SuperValue)param.Scalar).SuperValueChanged -= new EventHandler<SuperValueChangedEventArgs>(Scalar_SuperValueChanged);
                    }

                    foreach (AnalysisParameter param in InputParameters)
                    {
                        ((SuperValue)param.Scalar).SuperValueChanged -= new EventHandler<SuperValueChangedEventArgs>(Scalar_SuperValueChanged);
                    }
                    _regenerateIfOutputValuesChange = false;
                }
                //Monitoring is being switched on
                else if (value && !_regenerateIfOutputValuesChange)
                {
                    //Start monitoring the parameters
                    foreach (AnalysisCalculatedParameter param in Parameters)
                    {
                       ((SuperValue)param.Scalar).SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(Scalar_SuperValueChanged);
                    }

                    foreach (AnalysisParameter param in LimitParameters)
                    {
                        ((SuperValue)param.Scalar).SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(Scalar_SuperValueChanged);
                    }

                    foreach (AnalysisParameter param in InputParameters)
                    {
                        ((SuperValue)param.Scalar).SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(Scalar_SuperValueChanged);
                    }
                    _regenerateIfOutputValuesChange = true;
                }
            }
        }

        public AnalysisPointCalculations PointCalculations => _pointCalculations;
        public AnalysisPassFailDefinitions PassFailDefinitions => _passFailDefinitions;

        internal IReadOnlyList<AnalysisPassFailResult> PassFailResults => _passFailResults;

        /// Gets the form for editing this step's user-editable input parameters, if any
        public virtual IAnalysisInputParametersForm InputParametersForm => null;

        /// Gets whether the text returned by this.inputParametersForm should be
        /// used as the title for the non-base-class section and maybe the dropdown too.
        public virtual bool UseInputParametersFormTextAsTitle => false;

        /// Gets any additional input parameters forms which may be present
        public virtual List<IAnalysisInputParametersForm> AdditionalInputParametersForms =>
            null;

        /// Gets the form for selecting this step's limit parameters, if any
        public virtual Control InputLimitsForm => null;

        /// <summary>
        /// The form is created lazily on first access and then reused for the life of the step.
        /// </summary>
        public IAnalysisOutputParametersForm OutputParametersForm =>
            _outputParametersForm ?? ( _outputParametersForm = new AnalysisOutputParametersForm( this._model ) );

        public AnalysisAppearanceForm AppearanceForm =>
            _appearanceForm ?? ( _appearanceForm = new AnalysisAppearanceForm( this._model ) );

        public AnalysisPointValuesForm PointCalculationsForm =>
            _pointCalculationsForm ?? ( _pointCalculationsForm = new AnalysisPointValuesForm( this._model ) );

        public AnalysisPassFailForm PassFailForm =>
            _passFailForm ?? ( _passFailForm = new AnalysisPassFailForm( this._model ) );

        public Guid InputZoneId
        {
            get => MatrixInputData.InputZoneId;
            set => MatrixInputData.InputZoneId = value;
        }

        /// Gets a string which describes the input zone on which this step is run
        public string InputZoneDescriptor
        {
            get
            {
                string descriptor = "Not set TODO";
                if (InputZoneId != Guid.Empty)
                {
                    descriptor =
                        $"{this.MatrixInputData.FileName} - {this.MatrixInputData.StepName}";
                }
                return descriptor;
            }
        }

        public string AnalyzedFilePath => MatrixInputData.FilePath;

        public string HostFilePath => MatrixInputData.HostFilePath;

        public string AnalyzedFileName => MatrixInputData.FileName;

        public string AnalyzedStepName => MatrixInputData.StepName;

        public virtual AnalysisStepState State
        {
            get => _state;
            set
            {
                // The old state is captured before the assignment so that listeners receive both
                // the old and the new value.
                var old = _state;
                _state = value;

                //Raise the state changed event on the model
                //If we don't do this, we don't get the graph updated all the time
                if (_model.StateChanged != null)
                {
                    _model.StateChanged(this._model, new AnalysisModelStateChangedEventArgs(this._model, old, _state));
                }

                //Regenerate on value changes only while the model is in one of the finished states
                if(_model.State == AnalysisStepState.Finished || 
                   _model.State == AnalysisStepState.FinishedAndAdjusting ||
                   _model.State == AnalysisStepState.FinishedAndSecondaryAdjusting ||
                   _model.State == AnalysisStepState.FinishedAndTertiaryAdjusting)
                {
                    _model.RegenerateIfOutputValuesChange = true;
                }
                else
                {
                    _model.RegenerateIfOutputValuesChange = false;
                }
            }
        }
        
        // Whether the output parameters are now to be used
        protected bool UseOutputParameters =>
            State == AnalysisStepState.Running ||
            State == AnalysisStepState.Finished ||
            State == AnalysisStepState.FinishedAndAdjusting ||
            State == AnalysisStepState.FinishedAndSecondaryAdjusting ||
            State == AnalysisStepState.FinishedAndTertiaryAdjusting;

        // Gets the number of cursors used in this step
        public virtual int XCursorCount => 0;

        // Gets the number of secondary cursors used in this step
        public virtual int SecondaryXCursorCount => 0;

        // Gets the number of tertiary cursors used in this step
        public virtual int TertiaryXCursorCount => 0;

        // Gets the parameter type of each cursor used within this analysis step
        public virtual List<int> XCursorParameterTypes
        {
            get
            {
                // Defaults to one zero entry per cursor. Example: XCursorCount 3 gives [0, 0, 0].
                var ret = new List<int>(XCursorCount);
                for (int i = 0; i < XCursorCount; i++)
                {
                    ret.Add(0);
                }
                return ret;
            }
        }

        // A list of which cursors are visible in this analysis step
        public virtual List<int> XCursorParametersVisible => new List<int>();

        // A list of which cursors are enabled in this analysis step
        public virtual List<int> XCursorParametersEnabled => new List<int>();

        // A list of which secondary cursors are enabled in this analysis step
        public virtual List<int> SecondaryXCursorParametersEnabled => new List<int>();

        // A list of which tertiary cursors are enabled in this analysis step
        public virtual List<int> TertiaryXCursorParametersEnabled => new List<int>();

        public virtual List<int> XCursorIndices
        {
            get
            {
                // Indices are computed on first read. After that they are rebuilt only when a
                // derived step calls UpdateXCursorIndices.
                if ( this.xCursorIndices == null )
                {
                    this.UpdateXCursorIndices();
                }
                return xCursorIndices;
            }
        }

        protected virtual void UpdateXCursorIndices()
        { }

        public AnalysisStepLabelVisibility LabelVisibility => _labelVisibility;
        public AnalysisStepAppearance Appearance => _appearance;

        /// Gets the tooltips for the x-cursor parameters
        public virtual string[] XCursorParametersTooltip => null;

        /// <summary>
        /// Gets the tooltips for the secondary x-cursor parameters        
        /// </summary>
        public virtual string[] SecondaryXCursorParametersTooltip =>
            null;

        /// <summary>
        /// Gets the tooltips for the tertiary x-cursor parameters
        /// </summary>
        public virtual string[] TertiaryXCursorParametersTooltip => null;

        /// Whether there is any usage for point values if this one step type is active
        public virtual bool SupportsPointValues => true;

        /// Whether there is any usage for pass/fail if this step type is active
        public virtual bool SupportsPassFail => true;

        /// Whether this step's curve can have shading applied
        public virtual bool SupportsShading => false;

        /// Whether this step acts as a wizard
        public virtual bool IsWizard => false;

        public bool CanForceFit => ( State == AnalysisStepState.Finished
            && SupportsForceFit );

        public bool CanAdjust => ( State == AnalysisStepState.Finished
            && !EditingDisabled );
 
        public bool CanFinishAdjust => ( State == AnalysisStepState.FinishedAndAdjusting );

        public virtual bool CanSecondaryAdjust => ( State == AnalysisStepState.Finished
            && !EditingDisabled
            && SupportsLimitAdjust
            && SecondaryXCursorCount > 0 );

        public bool CanFinishTertiaryAdjust => ( State == AnalysisStepState.FinishedAndTertiaryAdjusting );

        /// Gets whether the RestoreLimitParameters and EditLimitParameters can
        /// legitimately be called on this instance
        internal virtual bool SupportsLimitAdjust => false;

        /// Gets whether the RestoreInputParameters and EditInputParameters can
        /// legitimately be called on this instance
        internal virtual bool SupportsParameterAdjust => false;

        public virtual bool CanTertiaryAdjust => ( State == AnalysisStepState.Finished
            && !EditingDisabled
            && SupportsLimitAdjust
            && TertiaryXCursorCount > 0 );

        public bool CanFinishSecondaryAdjust => ( State == AnalysisStepState.FinishedAndSecondaryAdjusting );

        protected virtual bool SupportsForceFit => true;

        protected virtual bool RequiresClipping => false;

        protected virtual bool RequiresUnclipping => false;

        public bool EditingDisabled
        {
            // Editing is disabled when the step was loaded from storage and the type forbids edits
            // after loading, or whenever it has been forced off.
            get => ( _deserialized &&
                EditingDisabledAfterDeserialization ) || _forceEditingDisabled;
            set => _forceEditingDisabled = value;
        }

        internal AnalysisMatrixInputData MatrixInputData
        {
            get
            {
                // The first input is always taken to be the matrix input. Any other type fails the
                // cast check.
                CheckParameter.ForNull(_inputData);
                CheckParameter.ForMinimum(_inputData.Count, 0);
                AnalysisMatrixInputData data = _inputData[0] as AnalysisMatrixInputData;
                CheckParameter.ForAsFailure(data);
                return data;
            }
        }

        protected AnalysisMatrixInputDefinition MatrixInputDefinition
        {
            get
            {
                CheckParameter.ForNull(_definition);
                CheckParameter.ForMinimum(_definition.RequiredInputDefinitions.Count, 0);
                AnalysisMatrixInputDefinition data = _definition.RequiredInputDefinitions[0] as AnalysisMatrixInputDefinition;
                CheckParameter.ForAsFailure(data);
                return data;
            }
        }

        /// Whether negative values found within the scope of this step should
        /// have their values inverted so that the algorithm will function
        protected virtual bool NegateDataIfNegative => false;

        /// Used with NegateDataIfNegative - whether only the x is negated, and not the y
        protected virtual bool NegateJustXWhenNegating => false;

        // Determines whether parameter changes are ignored by the step
        public bool IgnoreParameterChanges
        { get; set; } = false;

        // Determines whether the model reruns upon entering a parameter
        public bool DontRerun
        { get; set; } = false;

        // Whether the user is allowed to revert to the original parameters
        protected virtual bool CanRevertParameters => true;

        // Whether the step should not respond instantly to parameter changes
        public bool DontRespondInstantlyToParameterChanges
        { get; set; } = false;

        // Whether the dropdown bar and step section use a single label
        protected virtual bool DefaultUseSingleLabel => false;

        // Whether a default label stating the analysed Y variable is added
        protected virtual bool DefaultAddAnalysedYVariableLabelForModelsTakingAnyY
            => true;

        // Whether the additional data section is shown
        public virtual bool ShowAdditionalData => true;

        // Whether this step has any usage for additional zone scalar data
        public bool IsAdditionalScalarPresent =>
            _additionalInputZoneScalar.Present;

        public bool IsAdditionalScalarRegistered =>
            _additionalInputZoneScalar.Registered;

        public bool GetIsAdditionalDataPresent( int index = 0 )
        {
            bool isPresent = false;
            // An index past the end returns false rather than throwing. No lower bound is checked.
            if ( index < _additionalInputZoneData.Count )
            {
                isPresent = _additionalInputZoneData[index].Present;
            }
            return isPresent;
        }

        public virtual bool PreserveTimeOrderForInitialLimits => false;

        /// Whether this step type can legitimately run
        public bool CanRun
        {
            get
            {
                // A step that is running or in any finished or adjusting state cannot be rerun.
                bool ret = ( State != AnalysisStepState.Running &&
                             State != AnalysisStepState.Finished &&
                             State != AnalysisStepState.FinishedAndAdjusting &&
                             State != AnalysisStepState.FinishedAndSecondaryAdjusting &&
                             State != AnalysisStepState.FinishedAndTertiaryAdjusting );

                if ( ret )
                {
                    int requiredInputCount = this.RequiredInputCount;
                    // Every required input must be set. _inputData must hold at least
                    // RequiredInputCount items, or this loop throws.
                    for ( int i = 0; i < requiredInputCount; i++ )
                    {
                        if ( !this._inputData[i].Set )
                        {
                            ret = false;
                        }
                    }
                }
                if ( ret )
                {
                    List<AnalysisInputDefinition> requiredInputDefinitions =
                        this.RequiredInputDefinitions;
                    // Each input is checked against the definition at the same index, so the
                    // definition list must be at least as long as _inputData.
                    for ( int i = 0; i < this._inputData.Count && ret; i++ )
                    {
                        if ( !this._inputData[i].SatisfiesRequirements(
                                requiredInputDefinitions[i], this._model ) )
                        {
                            ret = false;
                        }
                    }
                }
                return ret;
            }
        }

        public virtual AnalysisSendToScalarDetails SendToScalarDetails
        {
            get => _sendToScalarDetails;
        }

        protected virtual bool EditingDisabledAfterDeserialization => false;

        public List<QueuedAnalysis> QueuedAnalyses => _queuedAnalyses;

        /// Which label within the step is used for the dropdown bar, and when
        /// the step tabs are combined to remain as one node.
        protected virtual int SingleLabelIndex => 0;

        /// Whether the respective step requires the first derivative of the
        /// data before running.
        public virtual bool NeedToAddDerivativeBeforeRunning => false;

        public virtual bool AlwaysAdjust => false;

        public virtual bool NeverAdjust => false;

        internal virtual bool SupportsControlChart => true;

        /// Gets the display text of the analysed Y variable
        private string AnalyzedYVariableText
        {
            get
            {
                // Index 1 of the input variables is taken as Y and index 0 as X.
                IVariableDisplay variable = GetVariable( MatrixInputData.Variables[1] );
                string units = variable.GetCurrentUnits( _model.VariablePreferences, null );
                string name = variable.GetCurrentName( _model.VariablePreferences, "{0}", null );
                return YVariableTextIncludeUnits ? $"{name} ({units})" : name;
            }
        }

        /// Gets the display text of the analysed X variable
        private string AnalyzedXVariableText
        {
            get
            {
                IVariableDisplay variable = GetVariable( MatrixInputData.Variables[0] );
                return variable.GetCurrentName( _model.VariablePreferences, "{0}", null );
            }
        }

        /// Whether the Y variable text includes its units
        protected virtual bool YVariableTextIncludeUnits => false;

        /// Whether the step needs a standard error to be calculated
        protected virtual bool NeedStandardError => OutputParameters.ContainsStandardError( out int index );

        public bool UseSpecificYAxisIndexForAdditionalData { get; set; }

        public int YAxisIndexToUseForAdditionalData { get; set; }
        #endregion 

        #region IFastSerialize Interface

        protected virtual void FastReadContentRestoreLabelVisibility( byte thisVersion )
        { }

        #endregion

        #region Analysis Execution

        /// Copies the input data, and optionally the limits, from another step
        internal virtual bool CopyInputDataFrom( AnalysisStep step, bool ignoreLimits = false, bool overrideInput = true )
        {
            AnalysisMatrixInputData source = step.MatrixInputData;
            // The limits are copied and the pointers re-initialised only when the source matrix
            // input was actually copied. On failure the step is left unchanged.
            bool copied = MatrixInputData.CopyFrom( source );
            if ( copied )
            {
                // Outputs from the earlier run are discarded so they never pair with the newly
                // copied input.
                MatrixInputData.ResetOutputData();
                InitializeMatrixPointers();
                if ( !ignoreLimits )
                {
                    LimitParameters.CopyFrom( step.LimitParameters );
                }
                // Variable ids are refreshed after the copy so that parameters refer to the
                // variables of the new input.
                UpdateParameterVariableIds();
            }
            return copied;
        }

        /// Whether a step type can be set, and the step itself should be fully
        /// initialized
        public virtual bool SetInputData( IAnalyseableView view, IResultsZone zone, string fileName, string stepName,
                                  AnalysisVariables variables, IAnalyseableViewAxis[] graphAxes,
                                  AnalysisAxesNeedGraphValues axesNeedGraphValues, bool registerErrors, ref AnalysisErrors errors )
        {
            _deserialized = false;
            // A derived step can veto the zone before any input data or errors are touched.
            if ( !BespokeInitializationPrologue( zone, variables ) )
            {
                return false;
            }
            bool setOk = false;
            errors.Clear();
            AnalysisMatrixInputData dst = this.MatrixInputData;
            if ( zone == null )
            {
                // A null zone clears the first region and returns false, because setOk is never
                // set.
                dst.InputData[0] = null;
            }
            else
            {
                AnalysisMatrixInputDefinition def = this.MatrixInputDefinition;
                // Every read from the zone happens inside a transaction on that zone. A return
                // inside the block still disposes it.
                using ( Transaction xactInput = Transaction.On( zone ) )
                {
                    dst.GraphAxes = graphAxes;
                    if ( axesNeedGraphValues != null )
                    {
                        dst.ViewAxesNeedGraphValues.CopyFrom( axesNeedGraphValues );
                    }
                    ResultsMatrix results = zone.Matrix;
                    foreach ( AdditionalInputZoneData data in _additionalInputZoneData )
                    {
                        data.Matrix = results;
                    }
                    _additionalInputZoneScalar.Matrix = results;
                    int pointCount = results.PointCount;
                    dst.FileName = fileName;
                    dst.StepName = stepName;
                    dst.FilePath = ( zone.File != null && zone.File.Doc != null ) ? zone.File.Doc.FileName : string.Empty;
                    dst.HostFilePath = ( view != null && view.HostDocument != null ) ? view.HostDocument.FileName : string.Empty;
                    dst.Variables.CopyFrom( variables );
                    // Returns before the input zone id is recorded, but GraphAxes, file names and
                    // variables have already been overwritten on the input data.
                    if ( !results.ContainsVariables( dst.Variables.Items ) )
                    {
                        return false;
                    }
                    dst.InputZoneId = zone.Id;
                    dst.InputZone = zone;

                    for ( int region = 0; region < def.RequiredRegionCount; region++ )
                    {
                        AnalysisMatrix data = new AnalysisMatrix( pointCount, dst.Variables.AxisCount + 1 );
                        List<Guid> varItems = dst.Variables.Items;
                        int pointCountTemp = pointCount;
                        int axisCount = dst.Variables.AxisCount;
                        int a = 0;
                        // Annotation points are skipped. So are points where any axis value is
                        // hidden, NaN or infinite. The index a counts only accepted rows, so a ≤ p
                        // at every step, and rows past a are never written.
                        for ( int p = 0; p < pointCountTemp; p++ )
                        {
                            if ( !results.GetPointFlag( p, ResultsPointStoredFlags.IsAnnotation ) )
                            {
                                bool pointIsOk = true;
                                for ( int axis = 0; axis < variables.Count(); axis++ )
                                {
                                    if ( results.GetValueHidden( varItems[axis], p ) )
                                    {
                                        // The continue only skips the rest of this axis. Later
                                        // axes are still read, but the point is already rejected,
                                        // and any values written into row a get overwritten by the
                                        // next accepted point.
                                        pointIsOk = false;
                                        continue;
                                    }
                                    double value = results.GetDouble( variables[axis], p );
                                    if ( axesNeedGraphValues != null )
                                    {
                                        if ( axesNeedGraphValues[axis] )
                                        {
                                            // When the axis is shown on a converted graph scale,
                                            // the value is mapped to that scale before it is
                                            // checked and stored. The fit then runs in graph units
                                            // rather than base units.
                                            value = graphAxes[axis].BaseValueToAxisValue( value, variables[axis] );
                                        }
                                    }
                                    if ( double.IsNaN( value ) || double.IsInfinity( value ) )
                                    {
                                        pointIsOk = false;
                                    }
                                    else
                                    {
                                        data[a, axis] = value;
                                    }
                                }
                                if ( pointIsOk )
                                {
                                    data[a, axisCount] = p;
                                    a++;
                                }
                            }
                        }
                        // Example: of 100 result points, 3 annotations and 2 NaN rows are dropped,
                        // giving a = 95. RowCount is cut to 95 so that unused zero rows do not
                        // take part in the fit.
                        if ( a < pointCountTemp )
                        {
                            // we have to resize the row count of the matrix
                            data.RowCount = a;
                        }

                        // DecreasingX compares only the first and last accepted x values. With no
                        // accepted points it keeps its previous value.
                        if ( a > 0 )
                        {
                            dst.DecreasingX = data[ 0, 0 ] > data[ a - 1, 0 ];
                        }
                        List<int> pointNums = new List<int>();
                        for ( int j = 0; j < a; j++ )
                        {
                            pointNums.Add( (int)data[ j, axisCount ] );
                        }
                        // The point number list is cleared and given a single entry on each region
                        // pass. After the loop it holds only the last region's numbers.
                        dst.InputDataPointNumbers.Clear();
                        dst.InputDataPointNumbers.Add( pointNums );
                        data.RemoveColumn( axisCount );
                        dst.InputData[ region] = data;
                        // Each output matrix receives its own copy of the cleaned input, so
                        // editing one output cannot change the input or the other outputs.
                        for ( int i = 0; i < dst.OutputData.Count; i++ )
                        {
                            // each output matrix gets its own copy of the input data
                            dst.OutputData[ i ] = new AnalysisMatrix();
                            dst.OutputData[ i ].CopyFrom( data );
                        }
                        if ( this.IsWizard )
                        {
                            this.CheckLimitParametersSet();
                        }
                        this.UpdateParameterVariableIds();
                        // Set becomes true even when too few points remain. CanRun can then go
                        // past the Set check, but setOk stays false, so State does not move to
                        // SelectingInputParameters.
                        dst.Set = true;
                        // Example: with the default MinPointsAllowed of 2, a zone left with a
                        // single valid point records InsufficientPointsInCurveToRun and the call
                        // returns false.
                        if ( a < MinPointsAllowed )
                        {
                            errors.Add( AnalysisErrorType.InsufficientPointsInCurveToRun, MinPointsAllowed );
                        }
                        else
                        {
                            setOk = true;
                        }
                        if ( setOk )
                        {
                            this.SetInputResultsScalars( zone );
                        }
                    }
                }
            }
            if ( setOk )
            {
                // State is set only on success, and its setter raises the model's StateChanged
                // event. A null zone never gets setOk, so this branch only ever gives
                // SelectingInputParameters.
                this.State = ( zone == null ) ? AnalysisStepState.SelectingData : AnalysisStepState.SelectingInputParameters;
            }
            if ( _model.ErrorRegistered )
            {
                MainAppNotify.NotifyNoDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 40001, _model.ErrorMessage, null, false );
            }
            if ( setOk )
            {
                // The epilogue runs only after a successful load, and its result becomes the
                // return value. Its failure therefore overrides a successful data load.
                setOk = BespokeInitializationEpilogue();
            }
            return setOk;
        }

        public Guid GetAdditionalDataVariable(int index)
        {
            Guid gotGuid = Guid.Empty;
            // An index past the end gives Guid.Empty.
            if (index < _additionalInputZoneData.Count)
            {
                gotGuid = _additionalInputZoneData[index].Variable;
            }
            return gotGuid;
        }

        #endregion
    }
}
