/*
 * Wraps a list of analysis steps behind one model object. Nearly every public member forwards to
 * the step at index CurrentStep (zero), while the model keeps its own identity Guid, a private
 * copy of its definition, an error collection and the abort/accept request. Steps are built from
 * the definition by CreateSteps through the virtual CreateStep, and they must exist before any
 * per-step member is touched. A run goes through Start, which checks CanBeRun, marks the model
 * Running and calls Analyse inline or on a new thread; Analyse runs each step in order until one
 * fails or Abort or Accept registers an action, and ends in Finished whether it succeeds, fails or
 * throws. The model also writes itself through the fast serialization writer, reads the legacy
 * binary layout in the same field order, and turns its analysis log into key/value lines for LIMS
 * export.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Analysis;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Subclasses customise behaviour through BespokeCanRun, BespokePrepareForAnalyse, CreateStep
    /// and the virtual transform and cursor members. The base versions allow running, prepare
    /// nothing, create a plain AnalysisStep, and report no transform or auto-range support.
    /// </summary>
    public class AnalysisModel : ILimsExportTextSource, IWritable, ILegacyFormatReadable
    {
        // -------- Identity and definition

        private Guid _id;
        /// <summary>
        /// Holds this model's own copy of the definition. It stays null after the protected reading
        /// constructor until FastReadContent creates one, which is why the TypeId getter checks for
        /// null.
        /// </summary>
        private AnalysisModelDefinition _definition;

        // -------- Constants

        private const int CurrentStep = 0;

        // -------- Static state

        private static IVariableDisplay _iterationsVariable;
        /// <summary>
        /// These flags record that the variable lookup has already been tried, so a lookup that
        /// found nothing is not repeated. The variables and the flags are static, so every model
        /// instance shares them.
        /// </summary>
        private static bool _iterationsVariableInitialized;
        private static IVariableDisplay _standardErrorVariable;
        private static bool _standardErrorVariableInitialized;

        // -------- Events

        public EventHandler<AnalysisModelStateChangedEventArgs> StateChanged;
        public EventHandler<AnalysisModelParameterChangedEventArgs> ParameterChanged;
        /// <summary>
        /// The cursor list events are raised by OnCursorListChanged, OnSecondaryCursorListChanged
        /// and OnTertiaryCursorListChanged further down, with this model as sender and null event
        /// arguments.
        /// </summary>
        public EventHandler<AnalysisModelCursorListChangedEventArgs> CursorListChanged;
        public EventHandler<AnalysisModelCursorListChangedEventArgs> SecondaryCursorListChanged;
        public EventHandler<AnalysisModelCursorListChangedEventArgs> TertiaryCursorListChanged;

        // -------- Interface manipulation

        public bool UseSpecificYAxisIndexForAdditionalData
        {
            // Reads pass straight to the current step. When the step entry is null, the getter
            // returns false and the setter does nothing.
            get => Step?.UseSpecificYAxisIndexForAdditionalData ?? false;
            set
            {
                if (Step != null)
                    Step.UseSpecificYAxisIndexForAdditionalData = value;
            }
        }

        /// <summary>
        /// Same pattern as the flag above. When the step entry is null, the getter returns 0 and a
        /// set is dropped.
        /// </summary>
        public int YAxisIndexToUseForAdditionalData
        {
            get => Step?.YAxisIndexToUseForAdditionalData ?? 0;
            set
            {
                if (Step != null)
                    Step.YAxisIndexToUseForAdditionalData = value;
            }
        }

        public string OnAdjustedCommand { get; set; }


        // -------- Encapsulated steps

        protected List<AnalysisStep> Steps = new List<AnalysisStep>();

        /// <summary>
        /// Passed by reference into the step's SetInputData, so the step may replace this object.
        /// Analyse clears it at the start of every run, and ErrorRegistered, ErrorMessage and
        /// ErrorTitle read from it.
        /// </summary>
        private AnalysisErrors _errors = new AnalysisErrors();
        /// <summary>
        /// Records whether Abort or Accept was requested during the current run. Start resets it to
        /// None. While it holds anything else, the step loop in Analyse stops and CanAbort and
        /// CanAccept report false.
        /// </summary>
        private AnalysisRunAction _runActionRegistered = AnalysisRunAction.None;

        /// <summary>
        /// Instance lock for state shared with a worker-thread analysis. Monitor locks are
        /// re-entrant, so a getter such as CanRun can read State, which locks again, without
        /// deadlocking.
        /// </summary>
        private readonly object _key = new object();

        // -------- The singleton step, convenience accessor

        public AnalysisStep Step => Steps[CurrentStep];

        // -------- Gets/sets

        public Guid Id
        {
            get { lock (_key) { return _id; } }
            set { lock (_key) { _id = value; } }
        }

        /// <summary>
        /// Read from the current step. IterationsText calls this inside its own lock, which works
        /// because the lock is re-entrant.
        /// </summary>
        private int Iterations
        {
            get { lock (_key) { return Steps[CurrentStep].Iterations; } }
        }

        public string IterationsText
        {
            get
            {
                lock (_key)
                {
                    // The variable definition is looked up once, on first use, for the whole
                    // process. A missing variable stays null and is not searched for again.
                    if (!_iterationsVariableInitialized)
                    {
                        _iterationsVariable = VariablesManager.Instance.FindVariable(AnalysisVariableConstants.Iterations);
                        _iterationsVariableInitialized = true;
                    }
                    // Without a matching variable, the count is formatted with the current
                    // culture, so 25 iterations becomes "25". Otherwise the variable formats it
                    // using the application's variable preferences.
                    return _iterationsVariable?.Format(Iterations, VariablePreferences) ?? Iterations.ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        public double StandardError
        {
            get { lock (_key) { return Steps[CurrentStep].StandardError; } }
        }

        public string StandardErrorText
        {
            get
            {
                lock (_key)
                {
                    if (!_standardErrorVariableInitialized)
                    {
                        _standardErrorVariable = VariablesManager.Instance.FindVariable(AnalysisVariableConstants.StandardError);
                        _standardErrorVariableInitialized = true;
                    }
                    return _standardErrorVariable?.Format(StandardError, VariablePreferences) ?? StandardError.ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        /// <summary>
        /// Abort and Accept are offered only while the model is running and before either has been
        /// requested. These are the same checks that Abort and Accept themselves make.
        /// </summary>
        public bool CanAbort
        {
            get { lock (_key) { return (State == AnalysisStepState.Running) && (_runActionRegistered == AnalysisRunAction.None); } }
        }

        public bool CanAccept
        {
            get { lock (_key) { return (State == AnalysisStepState.Running) && (_runActionRegistered == AnalysisRunAction.None); } }
        }

        public bool CanRun
        {
            get { lock (_key) { return CanBeRun; } }
        }

        private bool CanBeRun
        {
            get
            {
                var result = false;
                // Running, Finished or any of the three Finished-and-adjusting states blocks a new
                // run.
                if ((State != AnalysisStepState.Running) &&
                    (State != AnalysisStepState.Finished) &&
                    (State != AnalysisStepState.FinishedAndAdjusting) &&
                    (State != AnalysisStepState.FinishedAndSecondaryAdjusting) &&
                    (State != AnalysisStepState.FinishedAndTertiaryAdjusting))
                {
                        var darker = true;
                        // Every step from CurrentStep to the last must report CanRun, and the loop
                        // stops at the first refusal. For example, with StepCount 3 and step 1
                        // refusing, step 2 is never asked and the result stays false. StepCount
                        // comes from the definition, so Steps must hold at least that many
                        // entries.
                        for (var step = CurrentStep; (step <= StepCount - 1) && darker; step++)
                            if (!Steps[step].CanRun)
                                darker = false;
                        // Only when every step agrees does the subclass hook get the final say.
                        if (darker)
                            result = BespokeCanRun;
                }
                return result;
            }
        }

        public bool CanAdjust
        {
            get { lock (_key) { return Steps[CurrentStep].CanAdjust; } }
        }

        public bool CanFinishAdjust
        {
            get { lock (_key) { return Steps[CurrentStep].CanFinishAdjust; } }
        }

        public bool CanSecondaryAdjust
        {
            get { lock (_key) { return Steps[CurrentStep].CanSecondaryAdjust; } }
        }

        public bool CanFinishSecondaryAdjust
        {
            get { lock (_key) { return Steps[CurrentStep].CanFinishSecondaryAdjust; } }
        }

        public bool CanTertiaryAdjust
        {
            get { lock (_key) { return Steps[CurrentStep].CanTertiaryAdjust; } }
        }

        public bool CanFinishTertiaryAdjust
        {
            get { lock (_key) { return Steps[CurrentStep].CanFinishTertiaryAdjust; } }
        }

        /// <summary>
        /// The private setter does not lock. Start calls it while already holding _key, and Analyse
        /// calls it on whichever thread runs the analysis.
        /// </summary>
        public AnalysisStepState State
        {
            get { lock (_key) { return Steps[CurrentStep].State; } }
            private set { Steps[CurrentStep].State = value; }
        }

        public bool ErrorRegistered
        {
            get { lock (_key) { return _errors.ErrorsRegistered; } }
        }

        public string ErrorMessage
        {
            get { lock (_key) { return _errors.ErrorMessage; } }
        }

        public string ErrorTitle
        {
            get { lock (_key) { return _errors.ErrorTitle; } }
        }

        public AnalysisStepTerminationReason TerminationReason
        {
            get { return Steps[CurrentStep].TerminationReason; }
            set { Steps[CurrentStep].TerminationReason = value; }
        }

        public bool SupportsPointCalculations => Steps[CurrentStep].SupportsPointValues;

        public bool SupportsPassFail => Steps[CurrentStep].SupportsPassFail;

        public virtual void DisplayInputOptionsForm()
        {
            Steps[CurrentStep].DisplayInputOptionsForm();
        }

        public IAnalysisInputParametersForm InputParametersForm => Steps[CurrentStep].InputParametersForm;

        public virtual bool UseInputParametersFormTextAsTitle => Steps[CurrentStep].UseInputParametersFormTextAsTitle;

        public List<IAnalysisInputParametersForm> AdditionalInputParametersForms => Steps[CurrentStep].AdditionalInputParametersForms;

        public Control InputLimitsForm => Steps[CurrentStep].InputLimitsForm;

        public IAnalysisOutputParametersForm OutputParametersForm => Steps[CurrentStep].OutputParametersForm;

        public AnalysisAppearanceForm AppearanceForm => Steps[CurrentStep].AppearanceForm;

        public AnalysisPointValuesForm PointCalculationsForm => Steps[CurrentStep].PointCalculationsForm;

        public AnalysisPassFailForm PassFailForm => Steps[CurrentStep].PassFailForm;

        /// <summary>
        /// A cursor kind counts as supported when the current step reports a count above zero for
        /// it; the secondary and tertiary checks work the same way.
        /// </summary>
        public bool SupportsXCursors => XCursorCount > 0;

        public bool SupportsSecondaryXCursors => SecondaryXCursorCount > 0;

        public bool SupportsTertiaryXCursors => TertiaryXCursorCount > 0;

        public int XCursorCount => Steps[CurrentStep].XCursorCount;

        public int SecondaryXCursorCount => Steps[CurrentStep].SecondaryXCursorCount;

        public int TertiaryXCursorCount => Steps[CurrentStep].TertiaryXCursorCount;

        public List<int> XCursorParameterTypes => Steps[CurrentStep].XCursorParameterTypes;

        public List<int> XCursorParametersVisible => Steps[CurrentStep].XCursorParametersVisible;

        public List<int> XCursorParametersEnabled => Steps[CurrentStep].XCursorParametersEnabled;

        public List<int> SecondaryXCursorParametersEnabled => Steps[CurrentStep].SecondaryXCursorParametersEnabled;

        public List<int> TertiaryXCursorParametersEnabled => Steps[CurrentStep].TertiaryXCursorParametersEnabled;

        public string[] XCursorParametersTooltip => Steps[CurrentStep].XCursorParametersTooltip;

        public string[] SecondaryXCursorParametersTooltip => Steps[CurrentStep].SecondaryXCursorParametersTooltip;

        public string[] TertiaryXCursorParametersTooltip => Steps[CurrentStep].TertiaryXCursorParametersTooltip;

        public bool RegenerateIfOutputValuesChange
        {
            get { return Steps[CurrentStep].RegenerateIfOutputValuesChange; }
            set { Steps[CurrentStep].RegenerateIfOutputValuesChange = value; }
        }

        internal AnalysisErrors Errors => _errors;
        
        public virtual bool CanForceFit => Steps[CurrentStep].CanForceFit;
        
        public AnalysisStepLabelVisibility LabelVisibility => Steps[CurrentStep].LabelVisibility;

        public AnalysisStepAppearance Appearance => Steps[CurrentStep].Appearance;

        public bool SupportsShading => Steps[CurrentStep].SupportsShading;

        public bool IsWizard => Steps[CurrentStep].IsWizard;

        public bool EditingDisabled
        {
            get { return Steps[CurrentStep].EditingDisabled; }
            set { Steps[CurrentStep].EditingDisabled = value; }
        }

        public bool SupportsParameterAdjust => Steps[CurrentStep].SupportsParameterAdjust;

        public bool SupportsLimitAdjust => Steps[CurrentStep].SupportsLimitAdjust;


        // -------- Helper gets/sets

        internal IVariablePreferences VariablePreferences
        {
            get
            {
                // The host application object must implement IVariablesApp.
                // CheckParameter.ForAsFailure checks it before its variables handler supplies the
                // preferences that IterationsText and StandardErrorText format with.
                CheckParameter.ForAsFailure(App as IVariablesApp);
                return (App as IVariablesApp).VariablesHandler.VariablePreferences;
            }
        }

        public bool IsLibraryDefinition => _definition.IsLibraryDefinition;

        public Guid OriginalTypeId => _definition.OriginalTypeId;

        public AnalysisModelDefinition ModelDefinition => _definition;

        public bool DontRespondInstantlyToParameterChanges
        {
            get { return Step.DontRespondInstantlyToParameterChanges; }
            set { Step.DontRespondInstantlyToParameterChanges = value; }
        }

        public int AdditionalDataCount => Step.AdditionalInputZoneDataCount;

        public bool ShowAdditionalData => Step.ShowAdditionalData;

        public bool IsAdditionalScalarPresent => Step.IsAdditionalScalarPresent;

        public bool IsAdditionalScalarRegistered => Step.IsAdditionalScalarRegistered;

        public ModelAllowOneOptions AllowOneOnly => Step.AllowOneOnly;

        /// <summary>
        /// Indicates whether the analysis model has been created for visibility or a paste.
        /// </summary>
        public bool LabelCreated { get; set; }
        /// <summary>
        /// The visibility watcher for the model (usually the input parameters form).
        /// </summary>
        public IAnalysisLabelsForm LabelVisibilityWatcher { get; set; }

        public bool PreserveTimeOrderForInitialLimits => Step.PreserveTimeOrderForInitialLimits;

        public AnalysisSendToScalarDetails SendToScalarDetails => Step.SendToScalarDetails;

        public bool NeedToAddDerivativeBeforeRunning => Step.NeedToAddDerivativeBeforeRunning;

        public bool IsQueued { get; internal set; }
        
        public bool AlwaysAdjust => Step.AlwaysAdjust;

        public bool NeverAdjust => Step.NeverAdjust;

        public Guid AssociatedAutoAnalysis
        {
            get { return Step.AssociatedAutoAnalysis; }
            set { Step.AssociatedAutoAnalysis = value; }
        }

        public bool HasAssociatedAutoAnalysis => Step.HasAssociatedAutoAnalysis;

        public bool SupportsControlChart => Step.SupportsControlChart;

        public virtual bool SupportAutoRange => false;


        // -------- Constructors

        public AnalysisModel(AnalysisModelDefinition definition)
        {
            // The definition must not be null. The model gets a new random id and copies the
            // caller's definition into its own instance instead of keeping the caller's reference.
            // Steps are not created here; CreateSteps does that.
            CheckParameter.ForNull(definition);

            _id = Guid.NewGuid();
            _definition = new AnalysisModelDefinition();
            _definition.CopyFrom(definition);
        }

        public AnalysisModel(AnalysisModelDefinition definition, Guid modelId)
            : this(definition)
        {
            // The chained constructor has already generated a random Guid, and it is replaced here
            // by the supplied id.
            _id = modelId;
        }

        /// <summary>
        /// Internal reading constructor.
        /// </summary>
        protected AnalysisModel()
        {
            // Only generates an id. The definition stays null and no steps are created.
            _id = Guid.NewGuid();
        }


        // -------- Worker methods

        public Guid GetAdditionalDataVariable(int index = 0)
        {
            return Step.GetAdditionalDataVariable(index);
        }

        public List<Guid> GetAdditionalNonDataVariables(int index = 0)
        {
            return Step.GetAdditionalNonDataVariables(index);
        }

        /// <summary>
        /// Returns false and changes nothing when CanBeRun refuses. Otherwise the state becomes
        /// Running and any earlier abort/accept request is cleared before Analyse runs. Analyse
        /// runs either inline on the caller's thread, holding _key throughout, or on a new thread
        /// that inherits the caller's culture so numbers are parsed and formatted the same way.
        /// </summary>
        public bool Start(AnalysisModelThreading threading)
        {
            lock (_key)
            {
                if (!CanBeRun)
                {
                    return false;
                }
                State = AnalysisStepState.Running;
                _runActionRegistered = AnalysisRunAction.None;
                if (threading == AnalysisModelThreading.Worker)
                {
                    var thread = new Thread(Analyse)
                    {
                        CurrentCulture = Thread.CurrentThread.CurrentCulture
                    };
                    thread.Start();
                }
                else
                {
                    Analyse();
                }
                // Inline, this reports whether the run registered errors. With a worker thread,
                // Analyse may not yet have cleared or added errors, so the value reflects whatever
                // is registered at the moment of return.
                return !ErrorRegistered;
            }
        }

        public bool GetIsAdditionalDataPresent(int index = 0)
        {
            return Step.GetIsAdditionalDataPresent(index);
        }

        /// <summary>
        /// Convenience overload that passes no graph axes and no axis value requirements.
        /// </summary>
        public bool SetInputData(IAnalyseableView view, IResultsZone zone, string fileName,
            string stepName, AnalysisVariables variables)
        {
            return SetInputData(view, zone, fileName, stepName, variables, null, null);
        }

        public bool SetInputData(IAnalyseableView view, IResultsZone zone, string fileName,
            string stepName, AnalysisVariables variables,
            IAnalyseableViewAxis[] graphAxes, AnalysisAxesNeedGraphValues viewAxesNeedGraphValues)
        {
            lock (_key)
            {
                // The step validates and stores the input. This call passes true and the model's
                // own errors; ClearInputData passes nulls, false and a throwaway error reference
                // instead.
                return Steps[CurrentStep].SetInputData(view, zone, fileName, stepName,
                        variables, graphAxes, viewAxesNeedGraphValues, true,
                        ref _errors);
            }
        }

        public void ClearInputData()
        {
            lock (_key)
            {
                // A local null error holder is passed so that clearing never records anything into
                // the model's own errors.
                AnalysisErrors ignoreErrors = null;
                Steps[CurrentStep].SetInputData(null, null, null, null, null, null, null, false, ref ignoreErrors);
            }
        }

        public void Abort()
        {
            lock (_key)
            {
                // Only the first request during a running analysis counts. A later Abort or
                // Accept, or one made when not running, is ignored. The step flag lets the step
                // react while it analyses, and the model flag stops Analyse before the next step.
                if ((State == AnalysisStepState.Running) && (_runActionRegistered == AnalysisRunAction.None))
                {
                    _runActionRegistered = AnalysisRunAction.Aborted;
                    Steps[CurrentStep].Aborted = true;
                }
            }
        }

        public void Accept()
        {
            lock (_key)
            {
                // Mirrors Abort but records Accepted. Both share the one request slot, so after an
                // abort an accept has no effect, and the other way round.
                if ((State == AnalysisStepState.Running) && (_runActionRegistered == AnalysisRunAction.None))
                {
                    _runActionRegistered = AnalysisRunAction.Accepted;
                    Steps[CurrentStep].Accepted = true;
                }
            }
        }

        public bool IsApplicableTo(int instrumentRange, int instrumentType, int procedureType, int rampType)
        {
            return _definition.IsApplicableTo(instrumentRange, instrumentType, procedureType, rampType);
        }

        // -------- Protected/private methods

        private void Analyse()
        {
            // Runs either on the caller's thread inside Start's lock or on a worker thread without
            // it. Errors from any previous run are discarded first.
            _errors.Clear();
            try
            {
                // The subclass may veto the run here. In that case no step runs, but the model
                // still reaches Finished.
                var result = BespokePrepareForAnalyse(true);
                if (result)
                {
                    // Steps run in order. The loop ends at the first step that returns false, or
                    // once Abort or Accept has been registered, leaving the later steps unrun. For
                    // example, with three steps and step 0 returning false, steps 1 and 2 are
                    // skipped.
                    for (var step = CurrentStep; (step < StepCount) && result && (_runActionRegistered == AnalysisRunAction.None); step++)
                        result = Steps[step].Analyse();
                }
                // Finished is set however the loop ended. A fatal termination reason left by a
                // step is also reported as a notification without a dialog.
                State = AnalysisStepState.Finished;
                if (TerminationReason == AnalysisStepTerminationReason.FatalError)
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 40001, ErrorMessage);
            }
            catch (Exception e)
            {
                // Any exception becomes an unexpected-error entry and a fatal termination. The
                // state still reaches Finished, and the exception is passed on to the
                // notification.
                Errors.Add(AnalysisErrorType.StepError, CalroVex.CommonComponents.Analysis.Properties.Resources.NotifyUnexpectedError);
                TerminationReason = AnalysisStepTerminationReason.FatalError;
                State = AnalysisStepState.Finished;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 40001, ErrorMessage, e);
            }
        }
        
        /// <summary>
        /// Default hooks: running is always allowed and preparation always succeeds. Analyse calls
        /// the preparation hook with registerErrors set to true.
        /// </summary>
        protected virtual bool BespokeCanRun => true;

        protected virtual bool BespokePrepareForAnalyse(bool registerErrors)
        {
            return true;
        }

        internal void CreateSteps()
        {
            // Builds one step per step definition, in definition order, creates each step's label
            // visibility, and appends the step to Steps. Existing entries are not cleared first.
            foreach (var stepDefinition in _definition)
            {
                var step = CreateStep(stepDefinition);
                step.CreateLabelVisibility();
                Steps.Add(step);
            }
        }

        protected void AddStep(AnalysisStep step)
        {
            Steps.Add(step);
        }

        /// <summary>
        /// Factory hook so subclasses can return their own step type. The base creates a plain
        /// AnalysisStep tied to this model.
        /// </summary>
        protected virtual AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new AnalysisStep(this, stepDefinition);
        }

        public void SetParameter(AnalysisParameterType type, int index, double value)
        {
            lock (_key)
            {
                Steps[CurrentStep].SetParameter(type, index, value);
            }
        }

        public double GetParameter(AnalysisParameterType type, int index)
        {
            lock (_key)
            {
                return Steps[CurrentStep].GetParameter(type, index);
            }
        }

        public string[] GetLabel(List<IVariableDisplay> variables, out int[] outputIndexToTagTo,
            out bool[] alwaysDrawArrows, out bool[] alwaysSuppressMarkers,
            bool forceCalculatePassFailResults)
        {
            return Steps[CurrentStep].GetLabel(variables, out outputIndexToTagTo,
                out alwaysDrawArrows, out alwaysSuppressMarkers, forceCalculatePassFailResults);
        }

        public string GetLogText()
        {
            return Steps[CurrentStep].GetLogText();
        }

        public IEnumerable<ParameterInformation> CreateDataExportParameterEnumerable(IResultsFile resultsFile)
        {
            return Steps[CurrentStep].CreateDataExportParameters(resultsFile);
        }

        public void GetShading(out double[] xPosition, out double[] yPosition, out int[] color,
            out bool[] enabled, out List<int>[] boundingCurveIndices)
        {
            // The step supplies shading positions in its own units. Each x is converted through
            // axis 0 and each y through axis 1, in place, so the returned arrays are in display
            // units. yPosition must be at least as long as xPosition.
            Steps[CurrentStep].GetShading(out xPosition, out yPosition, out color, out enabled, out boundingCurveIndices);
            var itemCount = xPosition.Length;
            for (var index = 0; index < itemCount; index++)
            {
                xPosition[index] = ConvertPositionToDisplayUnits(0, xPosition[index]);
                yPosition[index] = ConvertPositionToDisplayUnits(1, yPosition[index]);
            }
        }

        /// <summary>
        /// Needs input data that carries graph axes, because AnalysedAxes, NeedGraphValues and
        /// AnalysedVariables all come from the step's matrix input data.
        /// </summary>
        private double ConvertPositionToDisplayUnits(int axisIndex, double position)
        {
            double result = position;
            var axis = AnalysedAxes[axisIndex];
            // When the axis did not require graph values, the position is a base value and takes
            // two conversions: base to axis, then axis to display. Otherwise it is already an axis
            // value and only the display conversion is applied.
            if (!NeedGraphValues[axisIndex])
            {
                double graphValue = axis.BaseValueToAxisValue(position, AnalysedVariables[axisIndex]);
                graphValue = axis.AxisValueToDisplayValue(graphValue, AnalysedVariables[axisIndex]);
                result = graphValue;
            }
            else
            {
                double displayValue = axis.AxisValueToDisplayValue(position, AnalysedVariables[axisIndex]);
                result = displayValue;
            }
            return result;
        }

        public void Adjust()
        {
            Steps[CurrentStep].Adjust();
        }

        public void FinishAdjust()
        {
            Steps[CurrentStep].FinishAdjust();
        }

        public void SecondaryAdjust()
        {
            Steps[CurrentStep].SecondaryAdjust();
        }

        public void FinishSecondaryAdjust()
        {
            Steps[CurrentStep].FinishSecondaryAdjust();
        }

        public void TertiaryAdjust()
        {
            Steps[CurrentStep].TertiaryAdjust();
        }

        public void FinishTertiaryAdjust()
        {
            Steps[CurrentStep].FinishTertiaryAdjust();
        }

        public void SaveDefaultInputParameters()
        {
            Steps[CurrentStep].SaveDefaultInputParameters();
        }

        public void AddToAnalysisZone(IResultsFile file, bool appendOnly)
        {
            Steps[CurrentStep].AddToAnalysisZone(file, appendOnly);
        }

        public void AddToAnalysisZone(IResultsZone zone, bool appendOnly)
        {
            Steps[CurrentStep].AddToAnalysisZone(zone, appendOnly);
        }

        public void RemoveFromAnalysisZone(IResultsFile file)
        {
            Steps[CurrentStep].RemoveFromAnalysisZone(file);
        }

        public void CreateRestorePoint()
        {
            Steps[CurrentStep].CreateRestorePoint();
        }

        public void RevertToRestorePoint()
        {
            Steps[CurrentStep].RevertToRestorePoint();
        }

        public void RemoveAdditionalData()
        {
            Step.RemoveAdditionalData();
        }

        public void AddAdditionalScalar()
        {
            Step.AddAdditionalScalar();
        }

        public void RemoveAdditionalScalar()
        {
            Step.RemoveAdditionalScalar();
        }

        internal void OverrideRequiredInputVariables(List<Guid> variables)
        {
            Step.OverrideRequiredInputVariables(variables);
        }

        #region FastSerialization members

        #region IWriteable

        public Guid TypeId
        {
            get { return _definition == null ? Guid.Empty : _definition.TypeId; }
            set { _definition.TypeId = value; }
        }

        public string Name
        {
            get { return _definition.Name; }
            set { _definition.Name = value; }
        }

        public string TypeName => _definition.TypeName;

        public string Description
        {
            get { return _definition.Description; }
            set { _definition.Description = value; }
        }

        public string DisplayEquation => _definition.DisplayEquation;

        public int ApplicableInstrumentRange => _definition.ApplicableInstrumentRange;

        public int ApplicableInstrumentType => _definition.ApplicableInstrumentType;

        public int ApplicableProcedureType => _definition.ApplicableProcedureType;

        public int RequiredInputCount()
        {
            return _definition.RequiredInputCount();
        }

        public int RequiredInputCount(AnalysisScope scope)
        {
            //We should not break when accessing the scope-specific step definitions, as the interface design
            //intends external code to be scope-aware. If the model doesn't have a specific scope though we will
            //just use the first one, because we're a multi-scope interface and this way we are not breaking backward
            //compatibility.
            return scope == AnalysisScope.Model ? RequiredInputCount() : RequiredInputCount(CurrentStep);
        }

        public int RequiredInputCount(int step)
        {
            return _definition.RequiredInputCount(step);
        }

        public List<AnalysisInputDataType> RequiredInputTypes()
        {
            return _definition.RequiredInputTypes();
        }

        public List<AnalysisInputDataType> RequiredInputTypes(AnalysisScope scope)
        {
            //We should not break when accessing the scope-specific step definitions, as the interface design
            //intends external code to be scope-aware. If the model doesn't have a specific scope though we will
            //just use the first one, because we're a multi-scope interface and this way we are not breaking backward
            //compatibility.
            return scope == AnalysisScope.Model ? RequiredInputTypes() : RequiredInputTypes(CurrentStep);
        }

        public List<AnalysisInputDataType> RequiredInputTypes(int step)
        {
            return _definition.RequiredInputTypes(step);
        }

        public List<AnalysisVariables> RequiredInputVariables()
        {
            return _definition.RequiredInputVariables();
        }

        public List<AnalysisInputDefinition> RequiredInputs()
        {
            return _definition.RequiredInputs();
        }

        public List<AnalysisStepDefinition> StepDefinitions => _definition.StepDefinitions;

        public int StepCount => _definition.StepCount;

        /// <summary>
        /// Collects the ids from every step, not just the current one, in step order. Duplicates
        /// are kept.
        /// </summary>
        public List<Guid> OutputZoneIds
        {
            get
            {
                var result = new List<Guid>();
                foreach (var step in Steps)
                    result.AddRange(step.OutputZoneIds);
                return result;
            }
        }

        public IResultsZone GetOutputZone(Guid id)
        {
            IResultsZone result = null;
            // Searches all steps and keeps the result from the last step that lists the id, so if
            // two steps report the same id the later one wins. Returns null when no step lists it.
            foreach (var step in Steps)
            {
                if (step.OutputZoneIds.Contains(id))
                    result = step.GetOutputZone(id);
            }
            return result;
        }

        public AnalysisCalculatedParameters Parameters
        {
            get { return Steps[CurrentStep].Parameters; }
            set
            {
                // The existing parameter object is kept and its contents are overwritten, so
                // references held elsewhere see the new values. The step's monitoring is switched
                // off during the copy and back on afterwards. InputParameters and LimitParameters
                // follow the same pattern.
                Steps[CurrentStep].UnmonitorParameters();
                Steps[CurrentStep].Parameters.CopyFrom(value);
                Steps[CurrentStep].MonitorParameters();
            }
        }

        public AnalysisParameters InputParameters
        {
            get { return Steps[CurrentStep].InputParameters; }
            set
            {
                Steps[CurrentStep].UnmonitorParameters();
                Steps[CurrentStep].InputParameters.CopyFrom(value);
                Steps[CurrentStep].MonitorParameters();
            }
        }

        public AnalysisParameters LimitParameters
        {
            get { return Steps[CurrentStep].LimitParameters; }
            set
            {
                Steps[CurrentStep].UnmonitorParameters();
                Steps[CurrentStep].LimitParameters.CopyFrom(value);
                Steps[CurrentStep].MonitorParameters();
            }
        }

        public virtual List<int> XCursorIndices => Steps[CurrentStep].XCursorIndices;

        public AnalysisParameters OutputParameters => Steps[CurrentStep].OutputParameters;

        public string TerminationReasonText => Steps[CurrentStep].TerminationReasonText;

        public string InputZoneDescriptor => Steps[CurrentStep].InputZoneDescriptor;

        public string AnalyzedFilePath => Steps[CurrentStep].AnalyzedFilePath;

        /// <summary>
        /// Path of the actual current results file.
        /// </summary>
        public string HostFilePath => Steps[CurrentStep].HostFilePath;

        public string AnalyzedFileName => Steps[CurrentStep].AnalyzedFileName;

        public string AnalyzedStepName => Steps[CurrentStep].AnalyzedStepName;

        public Guid AnalysedXVariable
        {
            get
            {
                var data = Steps[CurrentStep].MatrixInputData;
                // Index 0 of the input variables is the X variable and index 1 is the Y variable.
                // Without input data, Guid.Empty is returned.
                return (data == null) ? Guid.Empty : data.Variables[0];
            }
        }

        public Guid AnalysedYVariable
        {
            get
            {
                var data = Steps[CurrentStep].MatrixInputData;
                return (data == null) ? Guid.Empty : data.Variables[1];
            }
        }

        public List<Guid> AnalysedVariables
        {
            get
            {
                var data = Steps[CurrentStep].MatrixInputData;
                if (data != null)
                {
                    // Returns the items of a clone rather than the step's own variable set.
                    // Returns null when there is no input data or the clone is not an
                    // AnalysisVariables.
                    var clone = data.Variables.Clone() as AnalysisVariables;
                    if (clone != null)
                        return clone.Items;
                }
                return null;
            }
        }

        public Guid InputZoneId
        {
            get { return Steps[CurrentStep].InputZoneId; }
            set { Steps[CurrentStep].InputZoneId = value; }
        }

        public List<string> PointCalculationsText => Steps[CurrentStep].PointCalculationsText;

        public AnalysisPointCalculations PointCalculations => Steps[CurrentStep].PointCalculations;

        public AnalysisPassFailDefinitions PassFailDefinitions => Steps[CurrentStep].PassFailDefinitions;

        public void SetPointCalculation(int index, string text)
        {
            Steps[CurrentStep].SetPointCalculation(index, text);
        }

        public virtual bool CanTransform()
        {
            return false;
        }

        public virtual TransformationResult Transform(IResultsFile file)
        {
            return new TransformationResult();
        }

        public virtual ResultsDocDefaultViews TransformDefaultViews => new ResultsDocDefaultViews();

        public double GetPointValue(double inputValue, int axis)
        {
            return Steps[CurrentStep].GetPointValue(inputValue, axis);
        }

        public List<int> InputDataPointNumbers
        {
            get
            {
                var data = Steps[CurrentStep].MatrixInputData;
                // Uses only the point numbers of the first input, and returns an empty list when
                // no input data is set.
                return data?.InputDataPointNumbers[0] ?? new List<int>();
            }
        }

        public void OnCursorListChanged()
        {
            // Raised with null arguments, so handlers must not rely on the event args. The same
            // holds for the secondary and tertiary variants below.
            if (CursorListChanged != null)
                CursorListChanged(this, null);
        }

        public void OnSecondaryCursorListChanged()
        {
            if (SecondaryCursorListChanged != null)
                SecondaryCursorListChanged(this, null);
        }

        public void OnTertiaryCursorListChanged()
        {
            if (TertiaryCursorListChanged != null)
                TertiaryCursorListChanged(this, null);
        }

        /// <summary>
        /// Empty hook for subclasses that need to react after cursors are added.
        /// </summary>
        public virtual void CursorsAdded()
        {
        }

        public IAnalyseableViewAxis[] AnalysedAxes
        {
            get
            {
                var data = Steps[CurrentStep].MatrixInputData;
                return (data == null) ? null : data.GraphAxes;
            }
            set
            {
                var data = Steps[CurrentStep].MatrixInputData;
                if (data != null)
                {
                    data.GraphAxes = value;
                }
            }
        }

        public AnalysisAxesNeedGraphValues NeedGraphValues
        {
            get
            {
                var data = Steps[CurrentStep].MatrixInputData;
                return (data == null) ? null : data.ViewAxesNeedGraphValues;
            }
        }

        public int YVariableIndexLimitsApplyTo
        {
            get
            {
                var data = Steps[CurrentStep].MatrixInputData;
                // Without input data, the getter reports 1 and the setter does nothing.
                return (data == null) ? 1 : data.YVariableIndexLimitsApplyTo;
            }
            set
            {
                var data = Steps[CurrentStep].MatrixInputData;
                if (data != null)
                    data.YVariableIndexLimitsApplyTo = value;
            }
        }

        public List<AnalysisLabelVisibility> GetLabelItemsAndText(AnalysisLabelItemsAndText toGet, out List<string[]>labelText)
        {
            return Steps[CurrentStep].GetLabelItemsAndText(toGet, out labelText, false);
        }

        public string GetLabelItemText(string labelVisibilityItem)
        {
            return Steps[CurrentStep].GetLabelItemText(labelVisibilityItem, false);
        }

        public double GetLabelItemValue(string labelVisibilityItem)
        {
            return Steps[CurrentStep].GetLabelItemValue(labelVisibilityItem, false);
        }

        public object GetLabelObject(string labelVisibilityItem)
        {
            return Steps[CurrentStep].GetLabelObject(labelVisibilityItem, false);
        }

        public string[] GetTokenizedPassFailText()
        {
            return Steps[CurrentStep].GetTokenizedPassFailText();
        }

        public bool? GetLastVisiblePassFailTestsResult()
        {
            // Returns null, meaning no verdict, when pass/fail is unsupported or no definitions
            // exist.
            if (!SupportsPassFail || PassFailDefinitions.Count == 0)
                return null;
            var axes = AnalysedAxes;
            var analysedVariables = AnalysedVariables;
            if (axes == null || analysedVariables == null)
                return null;
            // Each analysed variable must sit on the axis with the same index. A missing axis or a
            // mismatch also yields null, so a verdict is given only when the current axes still
            // match the analysed data.
            for (int i = 0, variablesCount = analysedVariables.Count; i < variablesCount; i++)
            {
                var axis = axes[i];
                if (axis == null || !axis.ContainsVariable(analysedVariables[i]))
                    return null;
            }
            var analysisStep = Steps[CurrentStep];
            var passFailResults = analysisStep.PassFailResults;
            // Cached results from the step are used when present. Otherwise they are computed from
            // the current parameters and definitions, and any exception during that returns null.
            if (passFailResults == null)
            {
                try
                {
                    passFailResults =
                        AnalysisPassFailCalculator.ApplyPassFailDefinitions(this, Parameters, OutputParameters,
                            PassFailDefinitions);
                }
                catch
                {
                    return null;
                }
            }
            // True when no result failed, so an empty result list also counts as passed.
            var success = !passFailResults.Any(p => !p.Passed);
            return success;
        }

        public string[] GetTokenizedNumericLabels()
        {
            return Steps[CurrentStep].GetTokenizedNumericLabels(null);
        }

        internal AnalysisPassFailDefinition DefaultPassFailDefinition => Steps[CurrentStep].DefaultPassFailDefinition;

        #endregion IWriteable

        #region IWritable members

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Immutable2.Keyword elementKeyword = null)
        {
            // Reserves an entity id (the supplied one if given) and lets the helper write the
            // object header with ObjectTypeId and Version. The helper then calls FastWriteContent
            // for the fields.
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version,
                FastWriteContent, context);
            return entityId;
        }

        private byte Version => 1;
        
        /// <summary>
        /// Read passes this same type id and version to its read helper.
        /// </summary>
        private short ObjectTypeId => 12036;

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The order of writes here defines the legacy layout that FastReadContent reads back:
            // id, definition, step count, steps, four zero counts, errors, run action.
            writer.WriteField(entityId, Fields.AnalysisModelId, _id, TargetFormatFlags.V3to6RiftBinaryTriF);
            var definitionId = _definition.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisModelDefinition, definitionId);
            var stepCount = Steps.Count;
            // The step count is written only in the legacy format. Other formats record each
            // step's order through its PositionInParent field instead.
            writer.WriteLegacyFormatOnly(stepCount);
            var steps = Steps;
            for (var index = 0; index < stepCount; index++)
            {
                var stepId = steps[index].Write(writer, context);
                // stepId.Value requires the step's Write to return an id. The index is stored on
                // the step's own entity, and only for non-legacy formats.
                writer.WriteField(stepId.Value, Fields.PositionInParent, index,
                    TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.AnalysisStep, stepId);
            }
            //Formerly the TransformDefinitions, TransformInputParameters, TransformLimitParameters, and
            //TransformInputData lists. Now unused, but kept for backward compatibility (trif and NC 2.X compatibility)
            writer.WriteLegacyFormatOnly(0);
            writer.WriteLegacyFormatOnly(0);
            writer.WriteLegacyFormatOnly(0);
            writer.WriteLegacyFormatOnly(0);
            var errorsId = _errors.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisErrors, errorsId);

            // The run action is mapped onto the legacy enum type for the formats named by the
            // flags.
            writer.WriteEnumField(entityId, Fields.AnalysisRunAction, typeof(AnalysisRunAction),
                typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisRunAction), (int)_runActionRegistered, TargetFormatFlags.V3to6RiftBinaryTriF);
        }

        #endregion IWritable members

        #region ILegacyFormatReadable members

        /// <summary>
        /// Reading descriptor intended for legacy format only
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Content is read only when the helper's PreRead accepts the header. PostRead runs
            // after the content, and the method returns PreRead's result.
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            var version = default(byte);
            var fastSerializationId = default(int);
            var result = helper.PreRead(out version, out fastSerializationId);
            if (result)
            {
                FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return result;
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Mirrors the legacy order of FastWriteContent. The id is read as 16 raw bytes in Guid
            // byte order.
            _id = new Guid(reader.ReadBytes(16));
            _definition = new AnalysisModelDefinition(reader, log, o);
            // Steps are not created here. The count from the stream is applied to entries already
            // in Steps, so CreateSteps or AddStep must have built at least that many first. The
            // definition read just above replaces the previous one but does not rebuild the steps.
            var stepCount = reader.ReadInt32();
            for (var index = 0; index < stepCount; index++)
                Steps[index].Read(reader, log, o);
            // The four retired list counts are read and discarded so the stream position stays
            // aligned with what was written.
            reader.ReadInt32();//Transform definitions count
            reader.ReadInt32();//Transform input parameters count
            reader.ReadInt32();//Transform limit parameters count
            reader.ReadInt32();//Transform input data count
            _errors.Read(reader, log, o);
            // The stored integer is cast directly to AnalysisRunAction.
            _runActionRegistered = (AnalysisRunAction)reader.ReadInt32();
        }

        #endregion ILegacyFormatReadable members

        #endregion FastSerialization members

        #region ILimsExportTextSource implementation

        /// <summary>
        /// Builds the sample info section text of this model.
        /// </summary>
        public IEnumerable<string> BuildLimsExportText(string sectionText, ResultsDocLimsExportParameters parameters)
        {
            // Section Names Header
            yield return SectionAndKeyValueTextBuilder.GetSection(sectionText, parameters.TextBuilderParameters);

            //Analysed zone key
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(
                Resources.LimsExportAnalysedZoneKey, InputZoneDescriptor, parameters.TextBuilderParameters);

            //Model key
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(
                Resources.LimsExportModelKey, Name, parameters.TextBuilderParameters);

            // The method is an iterator, so nothing runs, this log fetch included, until the
            // caller enumerates past the model key line. The replaces that follow use AZBY as a
            // temporary marker, so existing platform newlines survive while lone \n are widened.
            // Where Environment.NewLine is \r\n, "A\r\nB\nC" becomes "AAZBYB\nC", then
            // "AAZBYB\r\nC", then "A\r\nB\r\nC".
            var text = GetLogText();
            //Normalise all line endings of the log text to the environment's new line
            text = text.Replace(Environment.NewLine, "AZBY").Replace("\n", Environment.NewLine).Replace("AZBY", Environment.NewLine);
            // Rich-text markers are stripped before splitting so they do not end up inside keys or
            // values.
            text = RemoveKnownRichTextMarkersFromText(text);
            string[] separator = { "\r\n" };
            // Splits on \r\n and drops empty entries, so blank lines in the log produce no output.
            var lines = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in ConvertLinesToLimsFormat(lines, parameters))
                yield return line;
        }

        /// <summary>
        /// Formats the analysis log for the LIMS export file.
        /// </summary>
        public static IEnumerable<string> ConvertLinesToLimsFormat(string[] lines, ResultsDocLimsExportParameters parameters)
        {
            // A null array yields nothing, and lines without any colon are skipped.
            if (lines != null)
            {
                foreach (var line in lines)
                {
                    // The key is everything before the last colon, so any earlier colons stay in
                    // the key.
                    var lastSeparatorIndex = line.LastIndexOf(':');
                    if (lastSeparatorIndex == -1)
                        continue;
                    // The value starts two characters after the colon, skipping the colon and one
                    // following space, capped at the line length. "Peak: 12.5" gives key "Peak"
                    // and value "12.5", while "Peak:" gives an empty value instead of an
                    // out-of-range substring.
                    var valueStart = Math.Min(lastSeparatorIndex + 2, line.Length);
                    yield return SectionAndKeyValueTextBuilder.GetKeyValue(line.Substring(0, lastSeparatorIndex),
                        line.Substring(valueStart), parameters.TextBuilderParameters);
                }
            }
        }

        /// <summary>
        /// Some analyses attach strings to the analysis log output and have not stripped these markers from their text.
        /// This function does a simple text replace to remove them.
        /// </summary>
        public static string RemoveKnownRichTextMarkersFromText(string text)
        {
            // Only this exact literal sequence is removed, wherever it occurs. Other rich-text
            // control words are left in the text.
            return text.Replace(@"\f0\r", string.Empty);
        }

        #endregion ILimsExportTextSource implementation
    }
}
