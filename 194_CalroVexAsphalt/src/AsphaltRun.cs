using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RequestCenter;
using CalroVex.Asphalt.Definitions;
using CalroVex.Asphalt.Panels;
using CalroVex.Asphalt.Reports;
using CalroVex.Asphalt.Properties;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using AsphaltAdd;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.Asphalt {
    /// <summary>
    /// This is the mechanical handler for the current Asphalt run (includes all steps for current procedure from
    /// defining the parameters of the test until cleanup
    /// </summary>
    public class AsphaltRun : ActivityHandlerBase, IAsphaltRun, IAsphaltActivityHandler, IRequestHandler {
        #region Types

        /// <summary>
        /// Bit flags that are OR-ed together to tell the run panel which parts to show.
        /// WhatToDisplay rebuilds the set on every read from the current state, while
        /// WhatToDisplayOverall holds a fixed set chosen when a test or optional procedure starts.
        /// </summary>
        [Flags]
        public enum AsphaltRunWhatToDisplay {
            None = 0,
            TemperaturePrompt = 1 << 0,
            Graph = 1 << 1,
            ResultsTableMatrix = 1 << 2,
            LastResult = 1 << 3,
            ResultsTableFile = 1 << 4,
            ResultTextOnly = 1 << 5,
            FailTemperature = 1 << 6,
            AdditionalInformation = 1 << 9,
            Prompt = 1 << 10,
        }

        /// <summary>
        /// Sub-stages of the running stage
        /// </summary>
        private enum RunSubStage {
            /// <summary>
            /// Idle is set by ResetForTest before each test, and Running is set while heating or an
            /// instrument run is in progress. The prompt and report values drive DoPromptUser and
            /// hold the remaining-time estimate at zero.
            /// </summary>
            Idle,
            Running,
            PromptAdditionalTemperature,
            PromptAdditionalTest,
            GeneratingReport,
            PromptCleanUp,
        }

        #endregion

        #region Constants

        /// <summary>
        /// Upper bound on temperatures in a repeat sequence. It is the test count when testing
        /// continues until failure, it caps the additional-temperature prompt and it picks the
        /// "complete, not failed" prompt text. GetRepeatIndexString has ordinal text for exactly
        /// this many indices, 0 to 7.
        /// </summary>
        public const int MaxRepeatTests = 8;

        /// <summary>
        /// Time to wait for first temperature
        /// </summary>
        private const double InitialTemperatureWaitTime = 10.0;

        /// <summary>
        /// Extra time for oscillation tests before and after test
        /// </summary>
        private const double TestExtraTimeOscillation = 10.0;

        /// <summary>
        /// Average number of times the geometry will reflow before temperature is stable
        /// </summary>
        private const double AverageNumberOfTries = 2.5;

        /// <summary>
        /// Name used with a test name to indicate test information used for Asphalt tests
        /// at time AdditionalFileInformation1 and AdditionalFileInformation2 were added was a version changed
        /// </summary>
        public const string AsphaltTestInformationName = "Asphalt";

        /// <summary>
        /// Scalar Ids of the scalars that are copied from Run Definition to the Local Scalar
        /// </summary>
        private static readonly Guid[] ScalarsToCopyToLocal = new Guid[] {
            AsphaltScalarIds.AsphaltTestTemperature,
            AsphaltScalarIds.AsphaltEquilibrationTime,
            AsphaltScalarIds.AsphaltNumberOfCycles };

        #endregion

        #region Fields

        #region Run Info

        /// <summary>
        /// Backing field for RunStage, written only through that property so that the stage exit
        /// and entry hooks run on every change.
        /// </summary>
        private AsphaltAdd.AsphaltRunStage _runStage;

        /// <summary>
        /// Pass or fail text for the temperature just judged. MakeRepeatTestPrompt puts it at the
        /// front of the next temperature's "after fail" prompt, and ResetForTest clears it.
        /// </summary>
        [Localizable(true)]
        private string PreviousRepeatResult { get; set; }

        /// <summary>
        /// Pass or fail wording for the final temperature, inserted into the Yes/No message shown
        /// when the repeat sequence ends and the user is offered more temperatures or the optional
        /// procedure.
        /// </summary>
        [Localizable(true)]
        private string LastRepeatResult { get; set; }

        #endregion

        #region Other

        /// <summary>
        /// Scalar ids of scalars associated with variables in the Test.Table list
        /// </summary>
        private readonly Dictionary<string, Guid> _scalarsFromVariables = new Dictionary<string, Guid>();
        /// <summary>
        /// Manual-reset event that joins CancelRun and InstrumentRunStateChanged. CancelRun resets
        /// it before telling the instrument to stop, and the handler sets it on the change to
        /// Stopped, so CancelRun can block until the run has really ended.
        /// </summary>
        private readonly ManualResetEvent _runEndEvent = new ManualResetEvent(false);
        /// <summary>
        /// Backing field for CurrentTest. Its setter detaches the scalar-change handler from the
        /// outgoing test, and Dispose disposes the test held here.
        /// </summary>
        private TestHelper _currentTest;
        /// <summary>
        /// Loaded procedure document that CreateResultsDocument copies into every new results
        /// document. Replacing it, for example when the optional procedure is loaded, disposes the
        /// earlier one.
        /// </summary>
        private ProcedureDocBase _procedureDoc;
        /// <summary>
        /// Document the instrument is writing to now. In a repeat test or a standard test with
        /// discarded steps it is a temporary per-run document, and its content is later copied to
        /// _targetResultsDocument.
        /// </summary>
        private AsphaltResultsDoc _resultsDocument;
        /// <summary>
        /// Document that gathers the kept data across runs: one summary zone per temperature in
        /// repeat tests, or the zones left after discarding steps in a standard test.
        /// </summary>
        private AsphaltResultsDoc _targetResultsDocument;
        private ScalarHelper _lastResultScalars;
        /// <summary>
        /// Results file shown in the graph and tables. For repeat tests it is a separate file built
        /// from the graph definition, and for a standard test or the optional procedure it is the
        /// live results of ResultsDocument.
        /// </summary>
        private IResultsFile _resultsFileForDisplay;
        /// <summary>
        /// Backing field for SubStage, which raises RunStageChanged on every write so the panel
        /// refreshes even when the value repeats.
        /// </summary>
        private RunSubStage _subStage = RunSubStage.Idle;
        /// <summary>
        /// Cleared only when the external display's Abort button starts the cancel, so that Cancel
        /// skips resetting the touch poster. Cancel sets it back to true after use.
        /// </summary>
        private bool _cancelFromApp = true;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Create an AsphaltRun
        /// </summary>
        /// <param name="applicationStartingUp">This flags specifies whether this is a newly started application</param>
        public AsphaltRun(bool applicationStartingUp) {
            // A newly started application waits in Startup until StartupCompleted moves it to
            // Select. Otherwise the run goes straight to Select, and setting the value through
            // RunStage runs the stage hooks whenever it differs from the field's current value.
            if (applicationStartingUp) {
                RunStage = AsphaltAdd.AsphaltRunStage.Startup;
            } else {
                RunStage = AsphaltAdd.AsphaltRunStage.Select;
            }

            // Holds the results documents that are kept for the report and disposed together.
            // Temporary per-run documents are created with addToList false and never enter this
            // list.
            ResultsDocumentList = new List<IResultsDoc>();

            // Registration lets HandleRequest receive the external display's button presses.
            // Dispose removes the handler first.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);

            // Temperature monitoring runs for the whole life of this object, and Dispose stops it.
            StartMonitorTemperature();
        }

        #endregion

        #region Events

        /// <summary>
        /// Notification when the run stage changes
        /// </summary>
        public event EventHandler RunStageChanged;

        /// <summary>
        /// Event raised when data to for this activity
        /// </summary>
        public event EventHandler<DataDisplayChangedEventArgs> DataDisplayChanged;

        #endregion

        #region ActivityHandlerBase Implementation

        /// <summary>
        /// <c>true</c> if the run has started and not completed or cleaned up after
        /// </summary>
        public override bool IsRunning {
            // True in every stage except Select and Startup, so Define, Load, Running and Cleanup
            // all count as running.
            get { return (RunStage != AsphaltAdd.AsphaltRunStage.Select && RunStage != AsphaltAdd.AsphaltRunStage.Startup); }
        }

        #endregion

        #region IAsphaltRun Implementation

        public bool IsTestFinished {
            // TestFinished is set at the start of TestHasFinished and cleared by ResetForTest, so
            // this is true only from the end of the last run until the next test starts or the
            // stage leaves Running.
            get { return (RunStage == AsphaltAdd.AsphaltRunStage.Running && TestFinished); }
        }

        /// <summary>
        /// Stage of AsphaltRun procedure, this determine what screen is shown
        /// </summary>
        public AsphaltAdd.AsphaltRunStage RunStage {
            // Read by the panel to choose which stage screen to show, as in GetRunStagePanel.
            get { return _runStage; }
            protected set {
                // Assigning the current value does nothing, so the stage hooks never run twice for
                // the same stage.
                if (_runStage != value) {
                    // Called while _runStage still holds the old stage, so CompleteRunStage sees
                    // the stage being left. Leaving Define is when the local scalars are built.
                    CompleteRunStage();

                    // Between the two hooks the field takes the new value, so RunStageChanged
                    // listeners and StartRunStage both see the new stage.
                    _runStage = value;

                    // Listeners are told before StartRunStage, because entering Running starts the
                    // test inside StartRunStage, on this same call.
                    OnRunStageChanged();

                    // Entering Running calls StartTest and entering Cleanup clears the display
                    // data, both before this setter returns.
                    StartRunStage();
                }
            }
        }

        /// <summary>
        /// This stores the current test and associated state
        /// </summary>
        public TestHelper CurrentTest {
            get { return _currentTest; }

            private set {
                // Detaches RunDefinitionScalarsChanged from the outgoing test's run definition
                // pool so that pool can no longer call back into this run. Each null check guards
                // a level that may not exist yet.
                if ((_currentTest != null) && (_currentTest.RunDefinitionScalars != null) && (_currentTest.RunDefinitionScalars.ScalarPool != null)) {
                    _currentTest.RunDefinitionScalars.ScalarPool.Events.OnChanged -= RunDefinitionScalarsChanged;
                }
                _currentTest = value;
            }
        }

        /// <summary>
        /// Test name (for display)
        /// </summary>
        public string TestTitle {
            // Empty when no test is selected or the selected test is not defined, so the title
            // label never shows a stale or partial name.
            get {
                if (CurrentTest != null) {
                    if (CurrentTest.IsDefined == false) {
                        return string.Empty;
                    }
                    return CurrentTest.Test.DisplayName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The document being written at this moment. In a repeat test this is the temporary
        /// document for the current temperature, not the target document that gathers all
        /// temperatures.
        /// </summary>
        public AsphaltResultsDoc OnlineDoc => ResultsDocument;

        /// <summary>
        /// Sample, operator, project and notes are all stored in the local scalars. Each getter
        /// returns empty until CreateLocalScalars has built the pool, and the setters write through
        /// SetLocalString.
        /// </summary>
        public string SampleName {
            get {
                if ((LocalScalars != null) && (LocalScalars.ScalarPool != null)) {
                    return GetLocalString(AsphaltScalarIds.AsphaltSampleName);
                }
                return string.Empty;
            }

            set { SetLocalString(AsphaltScalarIds.AsphaltSampleName, value); }
        }

        /// <summary>
        /// Same pattern as SampleName, backed by the operator scalar.
        /// </summary>
        public string OperatorName {
            get {
                if ((LocalScalars != null) && (LocalScalars.ScalarPool != null)) {
                    return GetLocalString(AsphaltScalarIds.AsphaltOperator);
                }
                return string.Empty;
            }

            set { SetLocalString(AsphaltScalarIds.AsphaltOperator, value); }
        }

        /// <summary>
        /// Same pattern as SampleName, backed by the project scalar.
        /// </summary>
        public string Project {
            get {
                if ((LocalScalars != null) && (LocalScalars.ScalarPool != null)) {
                    return GetLocalString(AsphaltScalarIds.AsphaltProject);
                }
                return string.Empty;
            }

            set { SetLocalString(AsphaltScalarIds.AsphaltProject, value); }
        }

        /// <summary>
        /// Same pattern as SampleName, backed by the notes scalar.
        /// </summary>
        public string Notes {
            get {
                if ((LocalScalars != null) && (LocalScalars.ScalarPool != null)) {
                    return GetLocalString(AsphaltScalarIds.AsphaltNotes);
                }
                return string.Empty;
            }

            set { SetLocalString(AsphaltScalarIds.AsphaltNotes, value); }
        }

        /// <summary>
        /// Full path used to name the results documents. A value typed in the run definition wins,
        /// and otherwise a default is built from the settings path and file template.
        /// </summary>
        [Localizable(false)]
        public string FileName {
            get {
                string fileName = GetLocalString(AsphaltScalarIds.AsphaltFileName);
                // Example: with no stored name, a DefaultPath of "%AppData%\Data" and a template
                // "Run", the result is the machine-wide application data folder followed by
                // "\Data\" and then "Run".
                if (string.IsNullOrEmpty(fileName)) {
                    // get file name from settings when there is no file name
                    fileName = AsphaltSettings.DefaultPath + @"\";
                    // Contains and Replace are case-sensitive here, so only the exact token
                    // "%AppData%" is expanded.
                    if (fileName.Contains("%AppData%")) {
                        fileName = fileName.Replace("%AppData%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                    }
                    fileName += AsphaltSettings.FileTemplate;
                }
                return fileName;
            }

            set { SetLocalString(AsphaltScalarIds.AsphaltFileName, value); }
        }

        /// <summary>
        /// Number of times to raise temperature & measure
        /// </summary>
        public int NumberOfTests {
            // Number of temperatures the user asked for. BeforeStartRepeatTest copies it into
            // LocalNumberOfTests and TestCount when the run starts.
            get { return GetLocalInt(AsphaltScalarIds.AsphaltNumberOfTests); }

            set { SetLocalInt(AsphaltScalarIds.AsphaltNumberOfTests, value); }
        }

        /// <summary>
        /// Initial temperature for temperature raising test (repeat test)
        /// </summary>
        public double InitialTemperature {
            // Start value for the repeat sequence and the temperature of a standard test.
            // PromptUserForAdditionalTemperature overwrites it with the user's extra temperature,
            // and the optional procedure reads it for its run message and TestTemperature.
            get { return GetLocalDouble(AsphaltScalarIds.AsphaltInitialTemperature); }

            set { SetLocalDouble(AsphaltScalarIds.AsphaltInitialTemperature, value); }
        }

        /// <summary>
        /// Temperature for temperature raising test (repeat test) to equilibrate during
        /// </summary>
        public double ResetTemperature {
            // Stored in the local scalar pool only. No method of this class reads it.
            get { return GetLocalDouble(AsphaltScalarIds.AsphaltResetTemperature); }

            set { SetLocalDouble(AsphaltScalarIds.AsphaltResetTemperature, value); }
        }

        /// <summary>
        /// Temperature that sample is loaded with
        /// </summary>
        public double LoadingTemperature {
            // Stored in the local scalar pool only. No method of this class reads it.
            get { return GetLocalDouble(AsphaltScalarIds.AsphaltLoadingTemperature); }

            set { SetLocalDouble(AsphaltScalarIds.AsphaltLoadingTemperature, value); }
        }

        /// <summary>
        /// Continue testing after the failure has occurred
        /// if chose not to end at first failure (repeat test)
        /// </summary>
        public bool ContinueTestingUntilFailure {
            // A number-of-tests type of 1 means keep going up to MaxRepeatTests temperatures until
            // a failure is found, and any other value means run exactly NumberOfTests.
            get { return GetLocalInt(AsphaltScalarIds.AsphaltNumberOfTestsType) == 1; }
        }

        /// <summary>
        /// Ask for extra temperature if all reached (Run Define if test is a repeat test)
        /// </summary>
        public bool PromptForAdditionalTemperatures {
            // Read by ContinueRepeatTest when the planned temperatures are used up, to decide
            // whether to offer more temperatures before MaxRepeatTests is reached.
            get { return GetLocalBool(AsphaltScalarIds.AsphaltPromptForAdditionalTemperatures); }
        }

        /// <summary>
        /// Are we prompting for an additional temperature (true we are prompting for an additional temperature, otherwise false)
        /// </summary>
        public bool PromptingForAdditionalTemperature { get; set; }

        /// <summary>
        /// Ask for extra linearity check
        /// </summary>
        public bool PromptForLinearityCheck {
            // Together with a defined optional procedure that has a procedure name, this decides
            // whether ContinueRepeatTest offers the optional procedure once testing is complete.
            get { return GetLocalBool(AsphaltScalarIds.AsphaltPromptForLinearityCheck); }
        }

        #endregion

        #region IAsphaltActivityHandler Members

        /// <summary>
        /// Handler for circles, rectangles and MCSR tests
        /// </summary>
        public AsphaltBase SubHandler { get; set; }

        #endregion

        #region IPrompt implementation

        /// <summary>
        /// <c>true</c> if we are prompting for a different sort of procedure
        /// </summary>
        public bool PromptingForAdditionalProcedure { get; set; }

        #endregion

        #region Public Properties

        /// <summary>
        /// The Number of times temperature measured (includes repeats and failure point check)
        /// </summary>
        public int TestCount { get; private set; }

        /// <summary>
        /// Test number in repeat test
        /// </summary>
        public int TestNumber { get; private set; }

        /// <summary>
        /// <c>true</c> if test is a failure test and not running an Additional Procedure
        /// </summary>
        public bool IsFailureTest {
            // False while the optional procedure runs, so failure checking, the fail-temperature
            // display and the failure analysis are all bypassed for that extra run.
            get { return ((CurrentTest != null) && (CurrentTest.IsDefined) && (CurrentTest.Test.GetIsFailureTest())&& (RunningAdditionalProcedure == false)); }
        }

        /// <summary>
        /// <c>true</c> if test is a repeat test and not running an Additional Procedure
        /// </summary>
        public bool IsRepeatTest {
            // Also false during the optional procedure. This is why TotalTime, RemainingTime and
            // OnRunCompleted test RunningAdditionalProcedure alongside it.
            get { return ((CurrentTest != null) && (CurrentTest.IsDefined) && (CurrentTest.Test.GetIsRepeatTest())&& (RunningAdditionalProcedure == false)); }
        }

        /// <summary>
        /// <c>true</c> if current test definition has at least one graph defined
        /// </summary>
        public bool IsGraphDefined {
            // Chooses the same graph definition as GraphDefinition and counts it as defined only
            // when its first zone graph exists and has at least one axis. Example: a graph whose
            // zone 0 has two axes gives true, and a missing optional-procedure graph gives false.
            get {
                bool isDefined = false;

                if ((CurrentTest != null) && (CurrentTest.IsDefined)) {
                    GraphDefinition graphDefinition = null;
                    if (RunningAdditionalProcedure == false) {
                        // not running optional procedure so use graph from current test
                        graphDefinition = CurrentTest.Test.Graph;
                    } else {
                        // otherwise use optional procedure
                        if (CurrentTest.Test.OptionalProcedure != null) {
                            graphDefinition = CurrentTest.Test.OptionalProcedure.Graph;
                        }
                    }
                    if (graphDefinition != null) {
                        ZoneGraph zoneGraph = graphDefinition.GetZoneGraph(0);
                        if (zoneGraph != null) {
                            isDefined = ((zoneGraph.Axes != null) && (zoneGraph.Axes.Count > 0));
                        }
                    }
                }
                return isDefined;
            }
        }

        /// <summary>
        /// This is the set of local scalars created from the current test, used for binding to the display
        /// </summary>
        public ScalarHelper RunScalars {
            // Same object as LocalScalars, exposed under this name for the panel's data binding.
            get { return LocalScalars; }
        }

        /// <summary>
        /// This is a set of scalars created from test in test table
        /// </summary>
        public ScalarHelper LastResultScalars {
            // Scalars for the latest temperature's table values, which UpdateValueFromResults
            // fills and the results table binds to.
            get { return _lastResultScalars; }
            private set {
                // Replacing the pool disposes the previous one, and setting null disposes it and
                // leaves no pool. Assigning the same instance does nothing, so the live pool is
                // never disposed by mistake.
                if (ReferenceEquals(_lastResultScalars, value) == false) {
                    if (_lastResultScalars != null) {
                        _lastResultScalars.Dispose();
                        _lastResultScalars = null;
                    }
                    _lastResultScalars = value;
                }
            }
        }

        /// <summary>
        /// Selected test definition
        /// </summary>
        public TestDefinition RunningTest {
            // Null when no test is selected. Otherwise the definition inside CurrentTest.
            get {
                if (CurrentTest == null) {
                    return null;
                }
                return CurrentTest.Test;
            }
        }

        /// <summary>
        /// This is the results file created and updated by the run
        /// </summary>
        public IResultsFile ResultsFileForDisplay {
            // Source of the graph and table data. DoDisplayGraph, DoDisplayTable and the failure
            // analysis all read from it.
            get { return _resultsFileForDisplay; }
            private set {
                // A new file disposes the old one. ClearTestData and Dispose set null to release
                // it.
                if (ReferenceEquals(_resultsFileForDisplay, value) == false) {
                    _resultsFileForDisplay?.Dispose();
                    _resultsFileForDisplay = value;
                }
            }
        }
        /// <summary>
        /// Built fresh on each read, so it always matches the current state. It is empty once the
        /// run is cancelled or stopped.
        /// </summary>
        public AsphaltRunWhatToDisplay WhatToDisplay {
            get {
                AsphaltRunWhatToDisplay display = AsphaltRunWhatToDisplay.None;

                // Example: the third temperature of a repeat failure test, with the last-result
                // table on and nothing else prompting, gives Graph once enough points exist,
                // ResultsTableFile, and FailTemperature (TestNumber is 2).
                if ((Cancelled == false) && (Stopped == false)) {
                    if (DoDisplayGraph) {
                        display |= AsphaltRunWhatToDisplay.Graph;
                    }

                    if (DoDisplayTable) {
                        display |= AsphaltRunWhatToDisplay.ResultsTableMatrix;
                    }

                    // Reads the local scalars, so this getter expects CreateLocalScalars to have
                    // run. The last-result table is hidden while the optional procedure's
                    // information prompt is shown.
                    if (RunScalars.GetBool(AsphaltScalarIds.AsphaltShowLastResultTable) && PromptingAdditionalProcedureInformation == false) {
                        display |= AsphaltRunWhatToDisplay.ResultsTableFile;
                    }

                    if (ShowResultTextOnly) {
                        display |= AsphaltRunWhatToDisplay.ResultTextOnly;
                    }

                    if (PromptingForAdditionalTemperature) {
                        display |= AsphaltRunWhatToDisplay.TemperaturePrompt;
                    }

                    // FailTemperature appears only once TestNumber is above 1, that is after at
                    // least two temperatures have been judged and a failure range can be shown.
                    if (IsFailureTest && RunningAdditionalProcedure == false && TestNumber > 1) {
                        display |= AsphaltRunWhatToDisplay.FailTemperature;
                    }

                    // Set by OnAdditionalProcedureComplete, so the extra information appears only
                    // after the optional procedure's result is known.
                    if (AdditionalProcedureFinished) {
                        display |= AsphaltRunWhatToDisplay.AdditionalInformation;
                    }

                    if (ShowSecondaryPrompt) {
                        display |= AsphaltRunWhatToDisplay.Prompt;
                    }
                }
                return display;
            }
        }

        /// <summary>
        /// Every part the panel may show at some point during this test: Graph and Prompt for a
        /// standard test, plus TemperaturePrompt and ResultsTableFile for repeat tests, and the
        /// table matrix and text-only parts for the optional procedure.
        /// </summary>
        public AsphaltRunWhatToDisplay WhatToDisplayOverall { get; private set; }

        /// <summary>
        /// Graph definitions
        /// </summary>
        public GraphDefinition GraphDefinition {
            // Uses the optional procedure's graph while it runs and the test's own graph
            // otherwise. Null when no defined test is selected or the optional procedure has no
            // graph.
            get {
                GraphDefinition definition = null;
                if ((CurrentTest != null) && (CurrentTest.IsDefined)) {
                    if (RunningAdditionalProcedure == false) {
                        definition = CurrentTest.Test.Graph;
                    } else {
                        if (CurrentTest.Test.OptionalProcedure != null) {
                            definition = CurrentTest.Test.OptionalProcedure.Graph;
                        }
                    }
                }
                return definition;
            }
        }

        /// <summary>
        /// NaN instead of a value when the test is not a failure test or the optional procedure is
        /// running, so callers can tell "no limit" from a real limit.
        /// </summary>
        public double FailureTestValue {
            get {
                if (!IsFailureTest)
                    return double.NaN;
                return CurrentTest.Test.FailureTest.Value;
            }
        }

        /// <summary>
        /// Temperature of the run in progress. OnRunCompleted stamps it on zone 0 before saving,
        /// and for failure tests DocumentChanged stamps it as soon as a zone is added.
        /// </summary>
        public double TestTemperature { get; set; }

        /// <summary>
        /// The variable for Failure test
        /// </summary>
        public IVariableDisplay FailureTestVariable {
            // Null unless a failure test with a non-empty parameter name is selected and the
            // variable support can resolve that name.
            get {
                IVariableDisplay variable = null;
                if (IsFailureTest == true) {
                    string parameter = CurrentTest.Test.FailureTest.Parameter;
                    if (!string.IsNullOrEmpty(parameter)) {
                        variable = AsphaltVariableSupport.Instance.FindVariable(parameter);
                    }
                }

                return variable;
            }
        }

        /// <summary>
        /// Secondary instruction for user on what to do next
        /// </summary>
        public string CurrentPrompt {

            // Turns a null prompt into an empty string so display bindings always receive text.
            get {
                if (string.IsNullOrEmpty(PromptMessage)) {
                    return string.Empty;
                }

                return PromptMessage;
            }
        }

        /// <summary>
        /// Non Null if there is a calibration warning (the instrument temperature accuracy has not been checked)
        /// </summary>
        public string CalibrationWarning { get; set; }

        #region Time display
        /// <summary>
        /// Total time for standard test
        /// </summary>
        private int TotalTimeStandardTest {
            // Standard test estimate: the definition's time estimate plus the equilibration time,
            // rounded up to the next 10 seconds. Example: estimate 300 and equilibration 45 give
            // 345, which becomes 350.
            get {
                // Reads CurrentTest.Test without a null check, so it is only reached while a test
                // is selected.
                StandardTest standardTest = CurrentTest.Test.StandardTest;
                if (standardTest != null) {
                    return RoundUpTime(standardTest.TimeEstimate + (int)EquilibrationTime, 10);
                }
                return 0;
            }
        }

        /// <summary>
        /// Total time for repeat test
        /// </summary>
        private int TotalTimeRepeatTest {
            // Repeat test estimate: the number of temperatures times the rounded-up time for one
            // temperature, then rounded up to a multiple of 5.
            get {
                if (RunningAdditionalProcedure) {
                    return TotalTimeAdditionalProcedure;
                }
                // Progress count first, falling back to TestCount when it is 0. Example: 4
                // temperatures at 83.2 seconds each give 84 × 4 = 336, which becomes 340.
                int testCount = NumberOfTestsForProgress == 0 ? TestCount : NumberOfTestsForProgress;
                int time = (int)Math.Ceiling(EquilibrationTime + TimeEstimatePerOscillationPoint);
                return RoundUpTime(testCount * time, 5);
            }
        }

        /// <summary>
        /// Time for additional procedure, 
        /// </summary>
        private int TotalTimeAdditionalProcedure {
            get {
                // Only the per-point estimate is multiplied by 6. Example: equilibration 60 and a
                // per-point estimate of 20 give 60 + 120 = 180, which stays 180.
                return RoundUpTime((int)(Math.Ceiling(EquilibrationTime + TimeEstimatePerOscillationPoint * 6)), 10);
            }
        }

        /// <summary>
        /// Time for each temperature
        /// </summary>
        private double TimeEstimatePerOscillationPoint {
            // Estimate of one temperature's oscillation time, using the local cycle count that run
            // definition parameters may have overwritten.
            get {
                double cyclesPerTest = LocalScalars.GetDouble(AsphaltScalarIds.AsphaltNumberOfCycles);
                // A fixed angular frequency of 10 is converted here for the estimate, whatever the
                // procedure will actually use.
                double frequency = RheologyProcedureScalarHandler.AngularFrequencyToFrequency(10.0); // this is a usable guess

                // add extra time before and after oscillation tests as per doc, then allow
                // for number of times that the geometry will reflow before temperature is stable
                return ((cyclesPerTest * 2 * AverageNumberOfTries * frequency) + TestExtraTimeOscillation);
            }
        }

        /// <summary>
        /// Equilibration time
        /// </summary>
        private double EquilibrationTime {
            // Local value, which CopyTestParameterToProcedure overwrites when the run definition
            // supplies the equilibration parameter.
            get { return LocalScalars.GetDouble(AsphaltScalarIds.AsphaltEquilibrationTime); }
        }

        /// <summary>
        /// Time remaining in seconds, includes all tests
        /// </summary>
        private int RemainingTimeStandardTest {
            // Time left for a standard test, which is 0 when the definition has no standard test
            // section.
            get {
                if (CurrentTest.Test.StandardTest != null) {
                    return GetTimeRemaining(TotalTimeStandardTest);
                }
                return 0;
            }
        }

        /// <summary>
        /// Time remaining in seconds, includes all tests
        /// </summary>
        private int RemainingTimeRepeatTest {
            // Reports 0 while prompting or generating the report, so the countdown is hidden
            // outside active runs.
            get {
                if (SubStage != RunSubStage.Running) {
                    return 0;
                }

                if (RunningAdditionalProcedure) {
                    return GetTimeRemaining(TotalTimeAdditionalProcedure);
                }

                int totalTime = TotalTimeRepeatTest;
                // A zero or negative estimate, for example with no temperatures planned, gives 0
                // instead of a negative countdown.
                if (totalTime > 0) {
                    return GetTimeRemaining(totalTime);
                }

                return 0;
            }
        }

        #endregion

        #endregion

        #region Underlying IPrompt Members

        /// <summary>
        /// <c>true</c> to display time from ActivityHandlerBase
        /// </summary>
        public override bool DoShowTime {
            // The time display is shown only while TotalTime gives a positive estimate, which
            // needs stage Running and sub-stage Running.
            get { return TotalTime > 0; }
        }

        /// <summary>
        /// Estimate for the whole running phase. Repeat tests and the optional procedure share the
        /// repeat formula, and TotalTimeRepeatTest itself switches to the optional-procedure
        /// estimate.
        /// </summary>
        public override int TotalTime {
            get {
                // Outside stage Running with sub-stage Running the estimate is 0, which also
                // switches off DoShowTime.
                if (RunStage == AsphaltAdd.AsphaltRunStage.Running && SubStage == RunSubStage.Running) {
                    if (IsRepeatTest || RunningAdditionalProcedure) {
                        return TotalTimeRepeatTest;
                    }
                    return TotalTimeStandardTest;
                }
                return 0;
            }
        }

        /// <summary>
        /// Checks only the stage. RemainingTimeRepeatTest applies its own sub-stage check, while
        /// the standard case counts down whatever the sub-stage is.
        /// </summary>
        public override int RemainingTime {
            get {
                if (RunStage == AsphaltRunStage.Running) {
                    if (IsRepeatTest || RunningAdditionalProcedure) {
                        return RemainingTimeRepeatTest;
                    }
                    return RemainingTimeStandardTest;
                }
                return 0;
            }
        }

        /// <summary>
        /// Prompt the user
        /// </summary>
        public override bool DoPromptUser {
            // True whenever the sub-stage waits on the user or is producing the report.
            get {
                return SubStage == RunSubStage.PromptAdditionalTemperature || SubStage == RunSubStage.PromptAdditionalTest || SubStage == RunSubStage.GeneratingReport || SubStage == RunSubStage.PromptCleanUp;
            }
        }

        /// <summary>
        /// Flag test stage (<<GeneratingReport>> or <<PromptCleanUp>>)
        /// </summary>
        public override bool DoFlashTime {
            // Flashes the time while the report is being generated and at the cleanup prompt.
            get { return ((DoPromptUser == false && SubStage == RunSubStage.GeneratingReport) || (SubStage == RunSubStage.PromptCleanUp)); }
        }

        /// <summary>
        /// Integer view of RunStage for the base class.
        /// </summary>
        protected override int Stage {
            get { return (int)RunStage; }
            set {
                // Integers outside the Startup to Cleanup range are ignored, so the base class
                // cannot set an undefined stage.
                if ((value >= (int)AsphaltRunStage.Startup) && (value <= (int)AsphaltRunStage.Cleanup)) {
                    RunStage = (AsphaltAdd.AsphaltRunStage)value;
                }
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Original Procedure before copying   
        /// </summary>
        private ProcedureDocBase ProcedureDoc {
            // The procedure loaded for the current test, or for the optional procedure after
            // RunOptionalProcedure has loaded it.
            get { return _procedureDoc; }
            set {
                // Loading a new procedure disposes the old document. Dispose sets null to release
                // the last one.
                if (ReferenceEquals(_procedureDoc, value) == false) {
                    _procedureDoc?.Dispose();
                    _procedureDoc = value;
                }
            }
        }

        /// <summary>
        /// Results Document that we are saving the test to, this might change when graph displayed
        /// </summary>
        private AsphaltResultsDoc ResultsDocument {
            // The document that receives the next instrument run. StartRepeatTest and
            // StartStandardTest move it into TargetResultsDocument before creating a temporary
            // one.
            get { return _resultsDocument; }
            set {
                if (ReferenceEquals(_resultsDocument, value) == false) {
                    // The outgoing document always loses the DocumentChanged handler. It is
                    // disposed only when it is not in ResultsDocumentList, so temporary per-run
                    // documents go away here while listed ones wait for DisposeResultsDocuments.
                    if (_resultsDocument != null) {
                        _resultsDocument.Events.OnChanged -= DocumentChanged;
                        if (ResultsDocumentList.Contains(_resultsDocument) == false) {
                            _resultsDocument.Dispose();
                        }
                    }
                    _resultsDocument = value;
                    if (_resultsDocument != null) {
                        // Only the current document reports added zones, which is what drives
                        // DataDisplayChanged and the temperature stamping.
                        _resultsDocument.Events.OnChanged += DocumentChanged;
                    }
                }
            }
        }

        /// <summary>
        /// This is the first Results Document that we are saving the test to (updated with repeated test data)
        /// </summary>
        private AsphaltResultsDoc TargetResultsDocument {
            // Summary document for repeat tests and standard tests with discarded steps. Null for
            // a standard test with nothing to discard.
            get { return _targetResultsDocument; }
            set {
                // Replacing or clearing it disposes the previous target.
                if (ReferenceEquals(_targetResultsDocument, value) == false) {
                    _targetResultsDocument?.Dispose();
                    _targetResultsDocument = value;
                }
            }
        }

        /// <summary>
        /// List of all Results Documents
        /// </summary>
        private List<IResultsDoc> ResultsDocumentList { get; set; }

        /// <summary>
        /// true if we can run a test on the instrument
        /// </summary>
        private bool CanRun {
            // A test may start only when an instrument is present, the instrument reports it can
            // run and a procedure has been loaded.
            get {
                bool canRun = false;
                IInstrument instrument = Instrument;
                if (instrument != null) {
                    canRun = instrument.CanRun && (_procedureDoc != null);
                }
                return canRun;
            }
        }

        /// <summary>
        /// Number of times temperature should be measured
        /// </summary>
        private int LocalNumberOfTests { get; set; }

        /// <summary>
        /// Number of temperatures to use for calculating percentage complete (this might change if a different number of tests
        /// is enough to determine failure point)
        /// </summary>
        private int NumberOfTestsForProgress { get; set; }

        /// <summary>
        /// <c>true</c> if all tests finished
        /// </summary>
        private bool TestFinished { get; set; }

        /// <summary>
        /// <c>true</c> if test is running
        /// </summary>
        private bool TestRunning { get; set; }

        /// <summary>
        /// <c>true</c> if we are running an Additional Procedure after the main test
        /// </summary>
        private bool RunningAdditionalProcedure { get; set; }

        /// <summary>
        /// <c>true</c> if Additional Procedure has completed
        /// </summary>
        private bool AdditionalProcedureFinished { get; set; }

        /// <summary>
        /// <c>true</c> when prompting for Linearity check or equivalent
        /// </summary>
        private bool PromptingAdditionalProcedureInformation { get; set; }

        /// <summary>
        /// true if graph can be displayed
        /// </summary>
        private bool DoDisplayGraph {
            // Decides whether the graph may be shown. It always needs a defined graph and a
            // display file with at least one zone.
            get {
                if (IsGraphDefined) {
                    if (ResultsFileForDisplay != null) {
                        if (ResultsFileForDisplay.Count > 0) {
                            if (RunningAdditionalProcedure == false) {
                                // Repeat tests also need more than one planned temperature, a
                                // point in the first data zone and no optional-procedure prompt.
                                // Example: a failure test reads zone 1, because zone 0 of the
                                // display file is skipped.
                                if (IsRepeatTest) {
                                    // never show the failure test as at least one other point is needed
                                    int failureTestOffset = IsFailureTest ? 1 : 0;

                                    return ((TestCount > 1) &&
                                     (ResultsFileForDisplay.Count > failureTestOffset) &&
                                     (((ResultsFileForDisplay[failureTestOffset])).Matrix.PointCount > 0) &&
                                     (PromptingAdditionalProcedureInformation == false));
                                } else {
                                    // For a standard test the graph shows as soon as the display
                                    // file has a zone, even before it has points.
                                    return true;
                                }
                            }
                            // Reached only while the optional procedure runs. The graph appears
                            // once its live results have a first point.
                            return (((ResultsFileForDisplay[0])).Matrix.PointCount > 0);
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// true if table can be displayed
        /// </summary>
        private bool DoDisplayTable {
            // The results table matrix is used only by the optional procedure, once its first zone
            // has at least one point.
            get {
                if (IsGraphDefined) {
                    if (ResultsFileForDisplay != null) {
                        if (ResultsFileForDisplay.Count > 0) {
                            if (RunningAdditionalProcedure) {
                                return ((ResultsFileForDisplay[0])).Matrix.PointCount > 0;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// <c>true</c> to display text information only and skip full line information (as that is calculated but not suitable),
        /// as in the no failure detect case
        /// </summary>
        private bool ShowResultTextOnly { get; set; }

        /// <summary>
        /// Time to start counting
        /// </summary>
        private DateTime TimeStartCounting { get; set; }

        /// <summary>
        /// true to start counting time
        /// </summary>
        private bool CountingTime { get; set; }

        /// <summary>
        /// Time taken for run completed
        /// </summary>
        private int TimeTaken { get; set; }

        /// <summary>
        /// Type of secondary prompt
        /// </summary>
        private bool ShowSecondaryPrompt { get; set; }

        /// <summary>
        /// Discard steps per temperature
        /// </summary>
        private int StepsToDiscardCount {
            // Number of leading zones that CopyStandardTestData skips. It is 0 when there is no
            // standard test section.
            get {
                int stepsToDiscard = 0;
                StandardTest standardTest = CurrentTest.Test.StandardTest;
                if (standardTest != null) {
                    stepsToDiscard = standardTest.DiscardSteps;
                    // A negative setting counts as 0, so the copy loop always starts at a valid
                    // zone index.
                    if (stepsToDiscard < 0) {
                        stepsToDiscard = 0;
                    }
                }

                return stepsToDiscard;
            }
        }

        /// <summary>
        /// Sub-stage during GenerateTest
        /// </summary>
        private RunSubStage SubStage {
            // Changes only through this setter, which raises RunStageChanged even when the value
            // is unchanged.
            get { return _subStage; }
            set {
                _subStage = value;
                OnRunStageChanged();
            }
        }

        #endregion

        #region ActivityHandlerBase Members

        /// <summary>
        /// The tag is treated as a test name and goes through the same selection as the panel uses.
        /// </summary>
        public override void SetTag(string tag) {
            SelectTest(tag);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Get the test name from the document
        /// </summary>
        /// <param name="document">Document to get name from</param>
        /// <param name="extraName">Contains test setting if not empty</param>
        /// <returns>Test name</returns>
        public static string GetTestName(IResultsDoc document, out string extraName) {
            // Reads back what AddAsphaltInformation wrote. Returns null when the document or its
            // scalar pool is missing or has no first information scalar.
            extraName = null;
            string testName = null;
            if ((document != null) && (document.Results != null) && (document.Results.ScalarPool != null) &&
                document.Results.ScalarPool.ContainsScalar(ScalarIds.AdditionalFileInformation1)) {
                testName = document.Results.ScalarPool[ScalarIds.AdditionalFileInformation1].GetString();
                // Example: "AsphaltTestA" becomes "TestA". A value without the prefix is returned
                // whole and leaves extraName null.
                if ((string.IsNullOrEmpty(testName) == false) && (testName.StartsWith(AsphaltTestInformationName, StringComparison.InvariantCultureIgnoreCase))) {
                    testName = testName.Substring(AsphaltTestInformationName.Length);
                    // extraName is filled only for marked documents, from the second information
                    // scalar, such as "Temporary" for per-run files or an optional procedure's
                    // file name.
                    if (document.Results.ScalarPool.ContainsScalar(ScalarIds.AdditionalFileInformation2)) {
                        extraName = (document.Results.ScalarPool[ScalarIds.AdditionalFileInformation2].GetString());
                    }
                }
            }

            return testName;
        }

        /// <summary>
        /// Gets an activity panel
        /// </summary>
        /// <returns>Activity panel</returns>
        public override Control GetActivityPanel() {
            // A new panel is built on each call and bound to this run.
            return new RunPanel {
                Handler = this
            };
        }

        /// <summary>
        /// Moves to Select only from Startup. It does nothing in any other stage, so a run already
        /// in progress is not disturbed.
        /// </summary>
        public override void StartupCompleted() {
            if (RunStage == AsphaltAdd.AsphaltRunStage.Startup) {
                RunStage = AsphaltAdd.AsphaltRunStage.Select;
            }
        }


        /// <summary>
        /// Cancel before application closes
        /// </summary>
        public override void PreCloseApp() {
            // The run is cancelled before the sub-handler gets its own pre-close call. Cancel may
            // block while the instrument stops.
            base.PreCloseApp();

            Cancel();
            if (SubHandler != null) {
                SubHandler.PreCloseApp();
            }
        }

        /// <summary>
        /// Get the RunStage Panel given the current run stage
        /// </summary>
        /// <returns>Panel</returns>
        public Control GetRunStagePanel() {
            // Select and Load also push the method details to the external display. Define returns
            // null when the test has no configuration form.
            switch (RunStage) {
                case AsphaltAdd.AsphaltRunStage.Select:
                    SendMethodToTouchscreen();
                    return null;

                case AsphaltAdd.AsphaltRunStage.Define:
                    return GetTestDefinitionPanel();

                case AsphaltAdd.AsphaltRunStage.Load:
                    SendMethodToTouchscreen();
                    return new RunLoadPanel(new AsphaltRunLoad(this));

                case AsphaltAdd.AsphaltRunStage.Running:
                    return new RunTestPanel(this);

                case AsphaltAdd.AsphaltRunStage.Cleanup:
                    return new RunCleanUpPanel(new AsphaltRunCleanup(this));

                default:
                    return null;
            }
        }


        /// <summary>
        /// Clears the outcome flags of any earlier run, then selects the test by its trimmed name.
        /// An unknown name is only traced, and the stage does not change.
        /// </summary>
        public void SelectTest(string testName) {
            Cancelled = false;
            Stopped = false;
            FailReason = ActualCommsError.NoError;
            if (!string.IsNullOrEmpty(testName)) {
                testName = testName.Trim();
                TestDefinition testDefinition = AsphaltActivities.FindTestDefinition(testName);
                if (testDefinition != null) {
                    // The new helper replaces the old one, and its setter detaches the old run
                    // definition pool's change handler.
                    CurrentTest = new TestHelper(testDefinition);
                    RunningAdditionalProcedure = false;
                    AdditionalProcedureFinished = false;
                    // Dropping the local scalars makes CreateLocalScalars build them again for
                    // this test, because it only builds when none exist. The name-to-id map is
                    // cleared for the same reason.
                    ClearTestData(true);
                    _scalarsFromVariables.Clear();
                    // Loading the procedure file is what can fail. On failure Cancel returns the
                    // run to Select, and the Define stage is never entered.
                    if (InitializeTest()) {
                        // Entering Define subscribes RunDefinitionScalarsChanged through
                        // StartRunStage before the file name scalar is written.
                        RunStage = AsphaltAdd.AsphaltRunStage.Define;
                        CurrentTest.SetFileNameScalar();
                        // Exact, case-sensitive match on the definition name. The configuration
                        // value then picks the discard count, the time estimate and two procedure
                        // repeat counts.
                        if (string.CompareOrdinal(testDefinition.Name, "MSCR") == 0) {
                            int val = CurrentTest.ConfigurationScalars.ScalarPool[AsphaltScalarIds.AsphaltMSCR100MPaCycles].GetInt();
                            // A value of 1 keeps all steps (0 discarded) with a 200 second
                            // estimate and repeat values 10 and 20. Any other value discards 20
                            // steps with a 300 second estimate and values 20 and 30.
                            if (val == 1) {
                                CurrentTest.Test.StandardTest.DiscardSteps = 0;
                                CurrentTest.Test.StandardTest.TimeEstimate = 200;
                                // The values go into the loaded procedure document, so every
                                // results document created later copies them.
                                ProcedureDoc.Procedure.ScalarPool[ARScalarIds.ARProcedureMultiplyNumberOfRepeats].SetNumericValue(10);
                                ProcedureDoc.Procedure.ScalarPool[ARScalarIds.ARProcedureNumberOfRepeats].SetNumericValue(20);
                            } else {
                                CurrentTest.Test.StandardTest.DiscardSteps = 20;
                                CurrentTest.Test.StandardTest.TimeEstimate = 300;
                                ProcedureDoc.Procedure.ScalarPool[ARScalarIds.ARProcedureMultiplyNumberOfRepeats].SetNumericValue(20);
                                ProcedureDoc.Procedure.ScalarPool[ARScalarIds.ARProcedureNumberOfRepeats].SetNumericValue(30);
                            }
                        }
                    } else {
                        // Cancel leaves the stage at Select, and the return skips the rest.
                        Cancel();
                        return;
                    }
                } else {
                    Trace.WriteLine("Select test " + testName + " not found");
                }
            }
        }

        #region IPrompt implementation

        /// <summary>
        /// Cancel this run
        /// </summary>
        public override void Cancel() {
            // Repeated calls do nothing until something clears Cancelled, such as SelectTest or
            // ResetForTest. Without this, a second request would stop the instrument and move
            // stages again.
            if (Cancelled) {
                return;
            }

            base.Cancel();

            // Sets Cancelled, stops the instrument and may wait up to 15 seconds for the run to
            // end before the stage changes.
            CancelRun();

            if (RunStage == AsphaltAdd.AsphaltRunStage.Running) {
                // NextStage sees Cancelled and returns to Select, also dropping the sub-handler.
                NextStage();
            } else {
                // The poster is reset only when the cancel came from the application. A cancel
                // from the external display's own Abort button leaves its display as it is.
                if (RunStage == AsphaltAdd.AsphaltRunStage.Load && _cancelFromApp) {
                    //reset touch poster
                    DisplayMapper.Instance.MapDisplay("", "", new[] { false, false, false, false }, new[] { false, false, false, false }, AsphaltRunWhatToDisplay.None);
                }
                // Restored so the next cancel counts as coming from the application again.
                _cancelFromApp = true;
                RunStage = AsphaltAdd.AsphaltRunStage.Select;
            }
        }

        #endregion


        /// <summary>
        /// Failed
        /// </summary>
        /// <param name="failReason">Reason for fail</param>
        /// <param name="doInformUser">Inform user about failure</param>
        public void Failed(ActualCommsError failReason, bool doInformUser) {
            // User aborts are never reported. Other errors get a dialog only when doInformUser is
            // true.
            if (doInformUser) {
                if (!failReason.IsUserAborted) {
                    MainAppNotify.NotifyDialog(NotificationLevel.Error, failReason.ErrorCode, failReason.DisplayText, null, false);
                }
            }

            // Whatever the reason, the run returns to Select.
            RunStage = AsphaltAdd.AsphaltRunStage.Select;
        }

        /// <summary>
        /// Go to the next step, progress method forward stepping to next phase when required
        /// </summary>
        public void NextStage() {
            // Clears the sub-handler at every stage change, so the next stage must set a new one
            // if it needs one.
            SubHandler = null;
            // Cleanup, a cancel or a stop all end in Select instead of the next stage.
            if (RunStage == AsphaltAdd.AsphaltRunStage.Cleanup || Cancelled || Stopped) {
                RunStage = AsphaltAdd.AsphaltRunStage.Select;
                return;
            }
            // Steps forward by adding 1 to the enum value, so the enum's declared order is the
            // stage order.
            int stage = (int)RunStage + 1;
            // Sets TestCount, TestNumber and the temperature before the RunStage setter starts the
            // test. StartTest calls the same preparation again.
            if (stage == (int)AsphaltAdd.AsphaltRunStage.Running) {
                if (IsRepeatTest) {
                    BeforeStartRepeatTest();
                } else {
                    BeforeStartStandardTest();
                }
            }
            RunStage = (AsphaltAdd.AsphaltRunStage)stage;
        }

        /// <summary>
        /// Gets a local double given the name of a scalar
        /// </summary>
        /// <param name="scalarName">Scalar name</param>
        /// <param name="scalarId">Scalar id</param>
        /// <returns>The local double or NaN if unknown name</returns>
        public double GetLocalDouble(string scalarName, out Guid scalarId) {
            // Returns NaN with a trace for an unknown name. A known name with no local scalars yet
            // returns 0.0, and scalarId still holds the resolved id.
            scalarId = ScalarHelper.GetScalarId(scalarName);
            if (scalarId != Guid.Empty) {
                if (LocalScalars == null) {
                    return 0.0;
                }
                return LocalScalars.GetDouble(scalarId);
            }
            Trace.WriteLine("Scalar value not defined (GetLocalDouble) " + scalarName);
            return double.NaN;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// The request handler is removed first so no Abort request arrives while objects are being
        /// released.
        /// </summary>
        protected override void Dispose(bool isDisposing) {
            RequestCenter.RequestCenter.Manager.RemoveHandler(this);

            // These setters dispose the display file and the procedure document they held.
            ResultsFileForDisplay = null;
            ProcedureDoc = null;

            // Clears ResultsDocument and disposes every listed document, then the list itself is
            // dropped.
            DisposeResultsDocuments();
            ResultsDocumentList = null;

            if (Instrument != null) {
                // Detached so a late run-state event cannot reach a disposed run.
                Instrument.RunStateChanged -= InstrumentRunStateChanged;
            }

            StopMonitorTemperature();

            if (LastResultScalars != null) {
                LastResultScalars.Dispose();
            }

            if (_currentTest != null) {
                _currentTest.Dispose();
            }

            // The wait handle is closed last, after nothing can call CancelRun or the run-state
            // handler.
            if (_runEndEvent != null) {
                _runEndEvent.Close();
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Dispose of results documents (the result documents list when we are done with all of them)
        /// </summary>
        private void DisposeResultsDocuments() {
            // ResultsDocument is cleared first so its handler is detached and an unlisted
            // temporary document is disposed. The listed documents are then disposed one by one
            // and the list emptied.
            ResultsDocument = null;
            foreach (IResultsDoc resultsDoc in ResultsDocumentList) {
                if (resultsDoc is IDisposable disposable) {
                    disposable.Dispose();
                }
            }
            ResultsDocumentList.Clear();
        }

        #endregion

        #region parameter support

        /// <summary>
        /// Copy test parameters to the procedure being copied
        /// </summary>
        /// <param name="procedure">Sub procedure sample</param>
        /// <param name="parameter">Parameter definition</param>
        /// <param name="parameterScalarId">Scalar for definition</param>
        /// <param name="value">Value of definition</param>
        private void CopyTestParameterToProcedure(IProcedure procedure, TestParameter parameter, Guid parameterScalarId, double value) {
            // Writes one parameter value into each procedure step named by its copy targets. Each
            // target must have a step index in [0, StepCount), a step and a known scalar name, and
            // otherwise it is traced and skipped.
            foreach (CopyParameter copyParameter in parameter.CopyParameters) {
                if ((copyParameter.StepNumber >= 0) && (copyParameter.StepNumber < procedure.StepCount)) {
                    var step = procedure.GetStep(copyParameter.StepNumber);
                    if (step != null) {
                        Guid copyToId = ScalarHelper.GetScalarId(copyParameter.CopyTo);
                        if (copyToId != Guid.Empty) {
                            // The write is done in a transaction on the step's pool, and only when
                            // the procedure step really defines that scalar.
                            using (Transaction.On(step.ScalarPool)) {
                                if (step.ScalarPool.ContainsScalar(copyToId)) {
                                    Trace.WriteLine($"Copy parameter {copyParameter.CopyTo} to test (step {copyParameter.StepNumber}) - value {value}");
                                    step.ScalarPool.MainBucket[copyToId].SetValue(value);
                                } else {
                                    Trace.WriteLine($"Test parameter {parameter.Name} copy to {copyParameter.StepNumber} - the scalar is not defined in the procedure");
                                }
                            }
                            // When the parameter is the test temperature, equilibration time or
                            // cycle count, the value is also mirrored into the local scalars. This
                            // is how the time estimates and displays follow the run definition,
                            // and it happens once for each valid copy target.
                            foreach (Guid scalarToTest in ScalarsToCopyToLocal) {
                                if (parameterScalarId == scalarToTest) {
                                    LocalScalars.SetDouble(parameterScalarId, value);
                                }
                            }
                        } else {
                            Trace.WriteLine($"Test parameter {parameter.Name} is trying to write to an unknown scalar {copyParameter.CopyTo}");
                        }
                    } else {
                        Trace.WriteLine($"Test parameter {parameter.Name} is trying to write to an invalid step number {copyParameter.StepNumber} (step returned as null)");
                    }
                } else {
                    Trace.WriteLine($"Test parameter {parameter.Name} is trying to write to an invalid step number {copyParameter.StepNumber}");
                }
            }
        }

        /// <summary>
        /// Targets the procedure inside the current results document, so CreateResultsDocument must
        /// have assigned ResultsDocument before it calls CopyTestParameters.
        /// </summary>
        protected override void CopyTestParameterToProcedure(TestParameter parameter, Guid parameterScalarId, double value) {
            CopyTestParameterToProcedure(ResultsDocument.Procedure, parameter, parameterScalarId, value);
        }

        /// <summary>
        /// After the base handling, each copy target with a known name is written as a
        /// miscellaneous geometry value. This is skipped when the results document's geometry does
        /// not have the geometry-scalars interface.
        /// </summary>
        protected override void CopyTestParameterToGeometry(TestParameter parameter, Guid parameterScalarId, double value) {
            base.CopyTestParameterToGeometry(parameter, parameterScalarId, value);
            var miscellaneous = ResultsDocument.Geometry as IGeometryScalars;
            CheckParameter.ForAsFailure(miscellaneous, "geometry as IGeometryScalars");
            if (miscellaneous != null) {
                foreach (CopyParameter copyParameter in parameter.CopyParameters) {
                    Guid copyToId = ScalarHelper.GetScalarId(copyParameter.CopyTo);
                    if (copyToId != Guid.Empty) {
                        miscellaneous.SetMiscellaneous(copyToId, value);
                    } else {
                        Trace.WriteLine($"Test parameter {parameter.Name} is trying to write to an unknown scalar {copyParameter.CopyTo}");
                    }
                }
            }
        }

        /// <summary>
        /// Each copy target with a known name is written into the sample's main bucket. Nothing
        /// happens when the document has no sample.
        /// </summary>
        protected override void CopyTestParameterToSample(TestParameter parameter, Guid parameterScalarId, double value) {
            var sample = ResultsDocument.Sample;
            if (sample != null) {
                foreach (CopyParameter copyParameter in parameter.CopyParameters) {
                    Guid copyToId = ScalarHelper.GetScalarId(copyParameter.CopyTo);
                    if (copyToId != Guid.Empty) {
                        sample.ScalarPool.MainBucket[copyToId].SetValue(value);
                    } else {
                        Trace.WriteLine($"Test parameter {parameter.Name} is trying to write to an unknown scalar {copyParameter.CopyTo}");
                    }
                }
            }
        }

        #endregion

        #region test runs

        #region startrun

        /// <summary>
        /// Builds the local scalars only when none exist, so both CompleteRunStage and StartTest
        /// may call it for the same test without duplicating them.
        /// </summary>
        protected override void CreateLocalScalars(TestHelper test) {
            if (LocalScalars == null) {
                base.CreateLocalScalars(test);

                // A new last-result pool replaces the previous one, which the setter disposes.
                LastResultScalars = new ScalarHelper();

                CheckParameter.ForNull(LocalScalars, "LocalScalars");
                if (LocalScalars != null) {
                    using (Transaction.On(LocalScalars.ScalarPool)) {
                        // The user's entries from the run definition are copied in a single
                        // transaction, so bound displays see one change.
                        LocalScalars.SetString(AsphaltScalarIds.AsphaltSampleName, CurrentTest.RunDefinitionScalars.GetString(AsphaltScalarIds.AsphaltSampleName));
                        LocalScalars.SetString(AsphaltScalarIds.AsphaltOperator, CurrentTest.RunDefinitionScalars.GetString(AsphaltScalarIds.AsphaltOperator));
                        LocalScalars.SetString(AsphaltScalarIds.AsphaltFileName, CurrentTest.RunDefinitionScalars.GetString(AsphaltScalarIds.AsphaltFileName));
                        LocalScalars.SetString(AsphaltScalarIds.AsphaltProject, CurrentTest.RunDefinitionScalars.GetString(AsphaltScalarIds.AsphaltProject));
                        LocalScalars.SetString(AsphaltScalarIds.AsphaltNotes, CurrentTest.RunDefinitionScalars.GetString(AsphaltScalarIds.AsphaltNotes));

                        LocalScalars.SetString(AsphaltScalarIds.AsphaltAdditionalInformation, String.Empty);

                        // Repeat tests get the pass/fail, prompt and last-result scalars, while
                        // standard tests only get the temperature and table values.
                        if (IsRepeatTest) {
                            AddRepeatTestScalars();
                        } else {
                            AddStandardTestScalars();
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// While a run is in progress, reaching equilibrium starts the clock that GetTimeRemaining
        /// adds to TimeTaken, and a failed temperature stops it.
        /// </summary>
        protected override void TemperatureSetStateChanged(object sender, TemperatureSetStateChangedEventArgs e) {
            if (TestRunning) {
                if (e.State == TemperatureSetState.Equilibrated) {
                    TimeStartCounting = DateTime.UtcNow;
                    CountingTime = true;
                } else if (e.State == TemperatureSetState.Failed) {
                    CountingTime = false;
                }
            }
            // An Unknown temperature state during active running or a prompt is not passed to the
            // base handler. Other states and stages are.
            if (e.State == TemperatureSetState.Unknown) {
                if (RunStage == AsphaltAdd.AsphaltRunStage.Running) {
                    if (SubStage == RunSubStage.Running || SubStage == RunSubStage.PromptAdditionalTemperature || SubStage == RunSubStage.PromptAdditionalTest) {
                        return;
                    }
                }
            }

            base.TemperatureSetStateChanged(sender, e);
        }

        /// <summary>
        /// Raised for stage changes and for every sub-stage write.
        /// </summary>
        private void OnRunStageChanged() {
            RunStageChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Tells listeners whether a zone was added or the graph or table definition changed, so
        /// the display can rebuild only what is needed.
        /// </summary>
        private void OnDataDisplayChanged(bool zoneAdded, bool graphDefinitionChanged, bool tableDefinitionChanged) {
            DataDisplayChanged?.Invoke(this, new DataDisplayChangedEventArgs() { ZoneAdded = zoneAdded, GraphDefinitionChanged = graphDefinitionChanged, TableDefinitionChanged = tableDefinitionChanged });
        }

        /// <summary>
        /// Null when no test is selected or the test has no configuration form, and then the Define
        /// stage shows no panel.
        /// </summary>
        private Control GetTestDefinitionPanel() {
            Control panel = null;
            if (CurrentTest != null) {
                if (TestHelper.HasConfigurationForm(RunningTest)) {
                    panel = new DefineRunTestPanel(this, CurrentTest);
                }
            }
            return panel;
        }

        /// <summary>
        /// Only leaving Define does work here. Local scalars are built unless the run was cancelled
        /// or stopped, and the run definition change handler attached on entry is removed.
        /// </summary>
        private void CompleteRunStage() {
            if (RunStage == AsphaltAdd.AsphaltRunStage.Define) {
                if (Cancelled == false && Stopped == false) {
                    CreateLocalScalars(CurrentTest);
                }

                if ((CurrentTest != null) && (CurrentTest.RunDefinitionScalars != null) && (CurrentTest.RunDefinitionScalars.ScalarPool != null)) {
                    CurrentTest.RunDefinitionScalars.ScalarPool.Events.OnChanged -= RunDefinitionScalarsChanged;
                }
            }
        }

        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e) {
            // Only a change from an active state to Stopped (the AR's state once its run ends) counts as a run end; this both
            // releases CancelRun and, while in the Running stage, completes the test.
            if (e.OldRunState == RunState.Running || e.OldRunState == RunState.Pausing || e.OldRunState == RunState.Paused || e.OldRunState == RunState.NoResultFile) {
                if (e.NewRunState == RunState.Stopped) {
                    if (_runEndEvent != null) {
                        _runEndEvent.Set();
                    }
                }

                // Completion runs only in the Running stage. A stop in another stage just releases
                // the wait in CancelRun.
                if (e.NewRunState == RunState.Stopped && RunStage == AsphaltRunStage.Running) {
                    ActualCommsError failReason = ActualCommsError.NoError;
                    // Without an instrument of that interface type, the run counts as error-free.
                    if (InstrumentAr != null) {
                        failReason = InstrumentAr.LastRunFailReason;
                    }
                    OnRunCompleted(failReason);
                }
            }
        }

        /// <summary>
        /// Handles the end of each instrument run. Clean runs save and move their data, then either
        /// start the next run or finish the test, and failed runs go back to Select.
        /// </summary>
        private void OnRunCompleted(ActualCommsError failReason) {
            try {
                if (failReason.IsNoError) {
                    try {
                        if (ResultsDocument != null) {
                            if (ResultsDocument.Results.Count > 0) {
                                // The run's temperature is stamped on the first zone and the
                                // per-run document saved before its data is copied elsewhere.
                                ResultsDocument.Results[0].ScalarPool[ScalarIds.Temperature].SetValue(TestTemperature);
                                ResultsDocument.Save();
                            }
                        }

                        // Clearing TestRunning stops temperature events from restarting the clock,
                        // and UpdateTimeTaken then banks the elapsed time.
                        TestRunning = false;
                        UpdateTimeTaken();
                        bool testCompleted;
                        // Repeat tests and the optional procedure go through ContinueRepeatTest.
                        // Only repeat runs first copy their summary into the target and delete the
                        // temporary file.
                        if (IsRepeatTest || RunningAdditionalProcedure) {
                            if (IsRepeatTest) {
                                CopyRepeatTestData();
                                DeleteTemporaryResultsFile();
                            }
                            testCompleted = ContinueRepeatTest();
                        } else {
                            // A target exists for a standard test only when steps were discarded.
                            // The kept zones then move into it and the temporary file is deleted.
                            if (TargetResultsDocument != null) {
                                CopyStandardTestData();
                                DeleteTemporaryResultsFile();
                            }
                            UpdateLastResult(false, true, false, false); // its table's values, as AddStandardTestScalars made them
                            testCompleted = true;
                        }

                        // false means ContinueRepeatTest has already started the next temperature
                        // or the optional procedure, so this handler returns without finishing.
                        if (testCompleted) {
                            TestHasFinished();
                            NextStage();
                        }
                    } catch (Exception e) {
                        // Out-of-memory is rethrown, and any other error during completion is
                        // reported without a dialog while the stage stays as it is.
                        if (e is OutOfMemoryException) {
                            throw;
                        }
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 0x84EC, Resources.FailedRunStateChanged, e, false);
                    }
                } else {
                    // A failed run unlocks the keyboard and marks the run cancelled, so NextStage
                    // goes back to Select.
                    UnlockInstrumentKeyboard();
                    Cancelled = true;
                    NextStage();
                }
            } finally {
                // The temperature ramp status is cleared whichever branch ran, including when an
                // exception is rethrown.
                ClearTemperatureRampInStatus();
            }
        }

        /// <summary>
        /// Prevent unlocking the instruments keyboard just after this run.
        /// </summary>
        private void PreventUnlockInstrumentKeyboard() {
            // Keeps the instrument keyboard locked when one run ends, so it stays locked between
            // the runs of a repeat sequence. UnlockInstrumentKeyboard restores unlocking at the
            // end.
            if (InstrumentAr is IInstrumentArRun instrumentArRun) {
                instrumentArRun.DoUnlockKeyboardAtEndOfRun = false;
            }
        }

        /// <summary>
        /// Unlock the instruments keyboard.
        /// </summary>
        private void UnlockInstrumentKeyboard() {
            // Unlocks now and also restores unlocking at the end of later runs.
            if (InstrumentAr is IInstrumentArRun instrumentArRun) {
                instrumentArRun.InstrumentUnlock(CommsRequestFlags.None);
                instrumentArRun.DoUnlockKeyboardAtEndOfRun = true;
            }
        }

        /// <summary>
        /// Banks time only when the clock was running. A repeat temperature before the last two
        /// adds one rounded per-temperature estimate, and anything else sets TimeTaken to the full
        /// TotalTime so the countdown reaches 0.
        /// </summary>
        private void UpdateTimeTaken() {
            if (CountingTime) {
                int numTests = NumberOfTestsForProgress == 0 ? TestCount : NumberOfTestsForProgress;
                // Example: with 4 temperatures, TestNumber 0 or 1 adds the estimate, while
                // TestNumber 2 or 3 jumps to the total.
                if (IsRepeatTest && TestNumber < (numTests - 1)) {
                    // get the counted time for a temperature
                    int singleTemp = (int)Math.Ceiling(EquilibrationTime + TimeEstimatePerOscillationPoint);
                    TimeTaken += singleTemp;
                } else {
                    // we may have taken off time as temperatures reached the fully required time
                    TimeTaken = TotalTime;
                }
                CountingTime = false;
            }
        }

        /// <summary>
        /// Ends the test. The report is produced only for a clean run, then this blocks at the
        /// cleanup prompt until the user continues.
        /// </summary>
        private void TestHasFinished() {
            if (FailReason.IsNoError && !Cancelled && !Stopped) {
                SubStage = RunSubStage.GeneratingReport;
                GenerateReport();
            }

            TestFinished = true;
            // Repeat tests that reached MaxRepeatTests temperatures, for example TestNumber 8, get
            // the "complete, not failed" wording. All other endings get the plain "complete"
            // wording.
            PromptMessage = IsRepeatTest && TestNumber>=MaxRepeatTests ? Resources.PromptTestCompleteNotFailed:Resources.PromptTestComplete;
            try {
                ClearTemperatureRampInStatus();
                SubStage = RunSubStage.PromptCleanUp;
                OnStageChanged();

                DoAllowContinue = true;
                ShowSecondaryPrompt = true;
                LocalScalars.SetString(AsphaltScalarIds.AsphaltSecondaryPrompt, Resources.PromptTestCompleteClickButton);
                // Blocks until the user continues. Only then is the instrument handler detached
                // and the options reinstated.
                WaitForContinue();
                ShowSecondaryPrompt = false;

                RunningAdditionalProcedure = false;

                if (Instrument != null) {
                    Instrument.RunStateChanged -= InstrumentRunStateChanged;
                }

                ReinstateOptions();
            } finally {
                // Whatever happens while waiting, the prompt is hidden, continuing is disabled and
                // the instrument keyboard is unlocked.
                ShowSecondaryPrompt = false;
                DoAllowContinue = false;
                UnlockInstrumentKeyboard();
            }
        }

        /// <summary>
        /// Generate a report for the File
        /// </summary>
        private void GenerateReport() {
            // Skipped unless a test is selected, there is no fail reason and the configuration
            // asks for printing or a PDF.
            if (CurrentTest != null) {
                if (FailReason.IsNoError) {
                    bool doPrintReport = AsphaltApp.Instance.Configuration.DoPrintReport;
                    bool doGeneratePdfReport = AsphaltApp.Instance.Configuration.DoGeneratePdf;

                    if (doPrintReport || doGeneratePdfReport) {
                        try {
                            // Cancelling is turned off while the report is produced and turned
                            // back on in the finally block, even if printing throws.
                            DoAllowCancel = false;
                            PromptMessage = Resources.GeneratingReport;
                            OnStageChanged();

                            using (var reportHandle = new TestReportHelper()) {
                                // The report gets its own copy of the test helper and every listed
                                // results document, which includes the target document but not the
                                // temporary per-run files.
                                reportHandle.TestHelper = new TestHelper(CurrentTest);
                                reportHandle.ResultsDocuments = ResultsDocumentList;

                                // PDF - add file name of data doc without extension so
                                // that name is of style Test Page test name - file name.pdf
                                string reportFileName = string.Empty;
                                // Only the PDF case needs a base name. It comes from the first
                                // listed document without its extension, and it stays empty when
                                // there is none.
                                if (doGeneratePdfReport && (ResultsDocumentList.Count > 0)) {
                                    reportFileName = AsphaltUtilities.RemoveExtensionFromFileName(ResultsDocumentList[0].FileName);
                                }

                                ReportPrint.Print(reportHandle, doPrintReport, reportFileName);
                            }
                        } finally {
                            DoAllowCancel = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initialize the test (intialize paramters and scalar for the test display
        /// </summary>
        /// <returns><c>true</c> if successful</returns>
        private bool InitializeTest() {
            // Loads the test's procedure. For failure tests it also sets whether the
            // number-of-tests field is shown, before Define opens.
            if (LoadProcedure(CurrentTest.Test.ProcedureName)) {
                if (IsFailureTest) {
                    UpdateFailureTestShowScalars();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Load a procedure into the current test
        /// </summary>
        /// <param name="procedureName">Procedure to load</param>
        /// <returns><c>true</c> if successful</returns>
        private bool LoadProcedure(string procedureName) {
            // Searches the application's FastTrack\Procedures folder for "<InstrumentType>-<name>"
            // and falls back to "AR-<name>". Example: type "X" and name "P" try "X-P", then
            // "AR-P". Returns false with no instrument.
            bool success = false;

            IInstrument instrument = Instrument;
            if (instrument != null) {
                string common = System.Windows.Forms.Application.StartupPath;
                common = Path.Combine(common, @"FastTrack\Procedures");

                string testProcedure = instrument.InstrumentType + "-" + procedureName;
                testProcedure = Path.Combine(common, testProcedure);

                if (File.Exists(testProcedure)) {
                    // When the file exists but will not load, the log text is shown in an error
                    // dialog and false is returned.
                    success = LoadProcedure(testProcedure, out string errorMessage);
                    if (!success) {
                        string failStr = string.Format(Resources.FailLoadProcedure, testProcedure, CurrentTest.Test.DisplayName, errorMessage);
                        MainAppNotify.NotifyDialog(NotificationLevel.Error, 0x84E6, failStr, null, true);
                    }
                } else {
                    testProcedure = "AR-" + procedureName;
                    testProcedure = Path.Combine(common, testProcedure);

                    if (File.Exists(testProcedure)) {
                        success = LoadProcedure(testProcedure, out string errorMessage);
                        if (!success) {
                            string failStr = string.Format(Resources.FailLoadProcedure, testProcedure, CurrentTest.Test.DisplayName, errorMessage);
                            MainAppNotify.NotifyDialog(NotificationLevel.Error, 0x84E6, failStr, null, true);
                        }
                    } else {
                        // When neither file exists, the dialog names the fallback path.
                        string failStr = string.Format(Resources.FailFindProcedure, testProcedure, CurrentTest.Test.DisplayName);
                        MainAppNotify.NotifyDialog(NotificationLevel.Error, 0x84E5, failStr, null, true);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Load a procedure from the given file
        /// </summary>
        /// <param name="fileName">File containing the procedure</param>
        /// <param name="errorMessage">Non empty if failed for any reason</param>
        /// <returns><c>true</c> if successful</returns>
        private bool LoadProcedure(string fileName, out string errorMessage) {
            // Loads into a new document and keeps it only on success. The failed document is
            // disposed and the serialization log returned as the error text.
            bool success = false;
            var procedure = new ProcedureDocBase();
            var log = new FastSerializationLog();
            if (procedure.Load(fileName, log)) {
                // Replaces and disposes any earlier procedure. The summary is cleared because
                // AddVersion writes a new one into each results document.
                ProcedureDoc = procedure;
                ProcedureDoc.Procedure.Summary = string.Empty;
                success = true;
                errorMessage = string.Empty;
            } else {
                procedure.Dispose();
                errorMessage = log.ToString();
            }

            return success;
        }

        /// <summary>
        /// Cancel the current run
        /// </summary>
        private void CancelRun() {
            // Cancelled is set first so completion code that runs while the instrument stops takes
            // the cancel path.
            Cancelled = true;
            IInstrument instrument = Instrument;
            if (instrument != null) {
                bool waitForRunToEnd = false;
                // The event is reset before StopTest so a change to Stopped during StopTest is not
                // missed.
                _runEndEvent.Reset();
                // Waits only when the instrument is not already stopped, and then shows a waiting
                // prompt.
                if (Instrument.RunState != RunState.Stopped) {
                    waitForRunToEnd = true;
                    PromptMessage = Resources.WaitingForRunEnd;
                    OnStageChanged();
                }
                instrument.StopTest();
                if (waitForRunToEnd) {
                    // Waits at most 15 seconds and carries on even if the instrument has not
                    // reported Stopped.
                    _runEndEvent.WaitOne(15 * 1000 /* 15 seconds allows for complete run to end */);
                }
            }

            ClearTemperatureRampInStatus();
        }

        /// <summary>
        /// Running starts the test on this call, Define starts listening for run definition edits
        /// and Cleanup releases the display data.
        /// </summary>
        private void StartRunStage() {
            switch (RunStage) {
                case AsphaltAdd.AsphaltRunStage.Running:
                    StartTest();
                    break;

                case AsphaltAdd.AsphaltRunStage.Define:
                    if (CurrentTest != null) {
                        CurrentTest.RunDefinitionScalars.ScalarPool.Events.OnChanged += RunDefinitionScalarsChanged;
                    }
                    break;

                case AsphaltAdd.AsphaltRunStage.Cleanup:
                    // The local scalars are kept so the cleanup panel can still show the sample
                    // details.
                    ClearTestData(false);
                    break;
            }
        }

        /// <summary>
        /// Prepares a new test and starts it. When the instrument cannot run or is offline nothing
        /// starts, and the run stays in Running with an Idle sub-stage.
        /// </summary>
        private void StartTest() {
            ResetForTest();

            if (CanRun) {
                // Requires an online instrument that also has the AR interface.
                if (Instrument.IsOnline && (InstrumentAr != null)) {
                    if (IsRepeatTest) {
                        BeforeStartRepeatTest();
                    } else {
                        BeforeStartStandardTest();
                    }

                    InstrumentAr.UserAborted = false;
                    // Detaching before attaching leaves exactly one handler, even if an earlier
                    // test left one attached.
                    Instrument.RunStateChanged -= InstrumentRunStateChanged;
                    Instrument.RunStateChanged += InstrumentRunStateChanged;

                    // Does nothing if leaving Define already built the local scalars, and
                    // otherwise builds them now.
                    CreateLocalScalars(CurrentTest);

                    // we must increase the run number before we start the run on the tool
                    AsphaltSettings.RunNumber++;

                    // Set before the first run so TotalTime and RemainingTime report the running
                    // estimate.
                    SubStage = RunSubStage.Running;
                    if (IsRepeatTest) {
                        StartRepeatTest();
                    } else {
                        StartStandardTest();
                    }
                }
            }
        }

        /// <summary>
        /// Reset to new test
        /// </summary>
        private void ResetForTest() {
            // Clears the outcome, timing and prompt state of any earlier test. Its last line
            // writes a local scalar, so the local scalars must already exist.
            TestFinished = false;
            TestRunning = false;
            CountingTime = false;
            TimeTaken = 0;
            Cancelled = false;
            Stopped = false;
            PromptingForAdditionalProcedure = false;
            PromptingForAdditionalTemperature = false;
            ShowResultTextOnly = false;

            // The previous test's documents are released here, at the start of the next test.
            DisposeResultsDocuments();

            SubStage = RunSubStage.Idle;

            PreviousRepeatResult = string.Empty;
            LastRepeatResult = string.Empty;

            LocalScalars.SetString(AsphaltScalarIds.AsphaltSecondaryPrompt, String.Empty);
        }

        #region Repeat Test
        /// <summary>
        /// Add scalars for Repeat Tests
        /// </summary>
        private void AddRepeatTestScalars() {
            // general test data display
            LocalScalars.AddScalar(AsphaltScalarIds.AsphaltTestTemperature);
            // The pass/fail scalar drives the displayed outcome. The following scalars support the
            // last-result view and the prompts.
            LocalScalars.AddScalar(AsphaltScalarIds.AsphaltPassFail);

            // VM printout/most recent data display and prompts
            LocalScalars.AddScalar(AsphaltScalarIds.AsphaltLastResultAvailable);
            LocalScalars.AddScalar(AsphaltScalarIds.AsphaltHasLastResult);
            LocalScalars.AddScalar(AsphaltScalarIds.AsphaltPassText);
            LocalScalars.AddScalar(AsphaltScalarIds.AsphaltFailText);
            LocalScalars.AddScalar(AsphaltScalarIds.AsphaltShowLastResultTable);
            LocalScalars.AddScalar(AsphaltScalarIds.AsphaltLastResultTitle);
            LocalScalars.AddScalar(AsphaltScalarIds.AsphaltSecondaryPrompt);

            // The pass, fail and title texts start with the repeat-test wording, and
            // RunOptionalProcedure later swaps in the linearity wording.
            LocalScalars.SetString(AsphaltScalarIds.AsphaltPassText, Resources.PassTextForm);
            LocalScalars.SetString(AsphaltScalarIds.AsphaltFailText, Resources.FailTextForm);
            LocalScalars.SetString(AsphaltScalarIds.AsphaltLastResultTitle, Resources.LastResultTitle);

            // Every table variable, and for failure tests the failure parameter, gets a scalar in
            // LastResultScalars and an entry in the name-to-id map that CheckFailureState and
            // GetValueFromResults use.
            using (Transaction.On(LastResultScalars.ScalarPool)) {
                foreach (string scalarSource in CurrentTest.Test.Table) {
                    AddScalarFromVariable(scalarSource, LastResultScalars);
                }

                if (IsFailureTest) {
                    if (!string.IsNullOrEmpty(CurrentTest.Test.FailureTest.Parameter)) {
                        AddScalarFromVariable(CurrentTest.Test.FailureTest.Parameter, LastResultScalars);
                    }
                }
            }
        }

        /// <summary>
        /// Names the variable support cannot resolve are skipped without a trace. When a name
        /// appears twice, the first id stays in the map.
        /// </summary>
        private void AddScalarFromVariable(string variableName, ScalarHelper scalarPool) {
            IVariableDisplay variable = AsphaltVariableSupport.Instance.FindVariable(variableName);
            if (variable != null) {
                scalarPool.AddScalarFromVariable(variable.Id);
                if (!_scalarsFromVariables.ContainsKey(variableName)) {
                    _scalarsFromVariables.Add(variableName, variable.Id);
                }
            }
        }

        /// <summary>
        /// Update Pass Fail text and Failure Test Values if this is a failure test
        /// </summary>
        private void UpdateFailureTestShowScalars() {
            // Shows the number-of-tests field only when the configuration's test type is not 1 and
            // prompting for the number is on. Example: type 0 with prompting on shows it, and type
            // 1 always hides it.
            if (CurrentTest != null) {
                using (Transaction.On(CurrentTest.ConfigurationScalars.ScalarPool)) {
                    using (Transaction.On(CurrentTest.RunDefinitionScalars.ScalarPool)) {
                        // Both pools are held in transactions, so the two flags change together.
                        bool singleTest = (CurrentTest.ConfigurationScalars.GetInt(AsphaltScalarIds.AsphaltNumberOfTestsType) == 1);
                        bool promptNumberOfTimes = CurrentTest.ConfigurationScalars.GetBool(AsphaltScalarIds.AsphaltPromptNumberOfTests);
                        bool showNumberOfTimes = !singleTest && promptNumberOfTimes;
                        CurrentTest.RunDefinitionScalars.SetBool(AsphaltScalarIds.AsphaltNumberOfTestsShow, showNumberOfTimes);
                        CurrentTest.ConfigurationScalars.SetBool(AsphaltScalarIds.AsphaltNumberOfTestsShow, showNumberOfTimes);
                    }
                }
            }
        }

        #region Start Run

        /// <summary>
        /// Plans the sequence. Example: NumberOfTests 3 without continue-until-failure gives
        /// TestCount 3, and with it gives TestCount 8, with progress counted over the same number.
        /// </summary>
        private void BeforeStartRepeatTest() {
            LocalNumberOfTests = NumberOfTests;
            TestCount = ContinueTestingUntilFailure ? MaxRepeatTests : LocalNumberOfTests;
            NumberOfTestsForProgress = TestCount;
            TestNumber = 0;
        }

        /// <summary>
        /// Start a Repeat test
        /// </summary>
        private void StartRepeatTest() {
            // Sets up the displays and target document, then starts heating to the first
            // temperature.
            if (Instrument != null) {
                WhatToDisplayOverall = AsphaltRunWhatToDisplay.TemperaturePrompt | AsphaltRunWhatToDisplay.Graph | AsphaltRunWhatToDisplay.ResultsTableFile | AsphaltRunWhatToDisplay.Prompt;
                InitializeRepeatTestResultsFile();

                // The listed document becomes the target, and clearing ResultsDocument afterwards
                // does not dispose it because it is in the list. Each temperature later writes to
                // its own temporary document.
                CreateResultsDocument(CurrentTest.Test.Parameters);
                TargetResultsDocument = ResultsDocument;
                ResultsDocument = null;

                // Keeps the keyboard locked between the runs of the sequence.
                PreventUnlockInstrumentKeyboard();

                // The first temperature is the current value of the definition's update parameter.
                // The id is not needed here.
                double temperature = GetRepeatTestParameter(out _);
                PerformRepeatTest(temperature, TestCount);
            }
        }

        private void InitializeRepeatTestResultsFile() {
            // Builds the display file from the graph's first zone, then adds a column for each
            // table variable to every zone so values can be filled in per temperature.
            ResultsFileForDisplay = AsphaltGraph.InitializeRepeatTestResultsFile(CurrentTest.Test.Graph.GetZoneGraph(0), CurrentTest.Test);

            // add headers from test - values will be added later
            for (int resultsOffset = 0; resultsOffset < ResultsFileForDisplay.Count; resultsOffset++) {
                ResultsMatrix matrix = ResultsFileForDisplay[resultsOffset].Matrix;

                foreach (string variableName in CurrentTest.Test.Table) {
                    AsphaltGraph.AddVariableToMatrix(variableName, matrix);
                }
            }
        }

        /// <summary>
        /// Set everything up and perform a Repeat Test
        /// </summary>
        private void PerformRepeatTest() {
            if (Instrument != null) {
                MakeRepeatTestPrompt(Resources.RunningAtTemperature, Resources.RunningAtTemperatureAfterFail);

                CreateResultsDocument(CurrentTest.Test.Parameters, "Temp" + TestNumber, "Temporary", false);
                if (!SaveFileIfRequired()) {
                    StartRunTestOnInstrument();
                }
            }
        }

        /// <summary>
        /// Create the Stage Prompt message for Repeat Test
        /// </summary>
        /// <param name="valuePromptNoFailure">String for initial attempt</param>
        /// <param name="valuePromptAfterFailure">String for other attempts </param>
        private void MakeRepeatTestPrompt(string valuePromptNoFailure, string valuePromptAfterFailure) {
            // Formats the temperature with its variable's display format. The first temperature,
            // and every temperature of a non-failure test, use the plain format with the ordinal
            // and the value.
            double temperature = GetRepeatTestParameter(out Guid scalarId);
            string valueAsString = AsphaltVariableSupport.Instance.MakeValueMessage("{0}", temperature, scalarId);

            if (TestNumber == 0 || IsFailureTest == false) {
                PromptMessage = string.Format(valuePromptNoFailure, GetRepeatIndexString(), valueAsString);
            } else {
                // Later temperatures of a failure test put the previous pass or fail text first.
                // Example: TestNumber 1 gives "2nd" after the first temperature's result.
                PromptMessage = string.Format(valuePromptAfterFailure, PreviousRepeatResult, GetRepeatIndexString(), valueAsString);
            }

            OnStageChanged();
        }

        /// <summary>
        /// Heats to the next temperature and starts its run. The progress count is set to 1 for a
        /// single added temperature, so the time estimate covers only that run.
        /// </summary>
        private void PerformRepeatTest(double temperature, int testCountForProgress) {
            NumberOfTestsForProgress = testCountForProgress;
            TestTemperature = temperature;
            CountingTime = false;
            SubStage = RunSubStage.Running;

            MakeRepeatTestPrompt(Resources.HeatingToTemperature, Resources.HeatingToTemperatureAfterFail);

            // Blocks until the temperature is reached or the wait fails, and the result becomes
            // the run's fail reason.
            FailReason = InstrumentControllers.TemperatureControlBackground.SetTemperatureAndWait(temperature,
                                        true, // Wait is true
                                        0,    // Wait units irrelevant when Wait is true
                                        false,  // no limit
                                        TemperatureTolerance,
                                        InitialTemperatureWaitTime,
                                        false, // enough time over limit is irrelevant when limit is false
                                        true, // test going to run so SetTemperatureAndWait can exit with temperature still ramping
                                        true /* we are checking the temperature - not setting it */);

            if (FailReason.IsNoError) {
                // The gap move runs only after the temperature wait succeeds.
                FailReason = InstrumentControllers.GapControlBackground.GoToCurrentGeometryGap(false);
            }

            if (FailReason.IsNoError) {
                PerformRepeatTest();
            } else {
                // Any error goes through the failed branch of OnRunCompleted, which marks the run
                // cancelled and returns to Select.
                OnRunCompleted(FailReason);
            }
        }

        #endregion

        #region end run

        /// <summary>
        /// Move TestResults to TargetResultsDocument and update them
        /// </summary>
        private void CopyRepeatTestData() {
            // Adds one summary zone to the target for each temperature, taken from the temporary
            // document's last zone. The target is saved even when nothing was copied.
            if ((ResultsDocument != null) && (TargetResultsDocument != null)) {
                int testResultOffset = ResultsDocument.Results.Count;
                if (testResultOffset > 0) {
                    double offsetTime = 0;
                    if (TargetResultsDocument.Results.Count == 0) {
                        // For the first copy the target takes the file settings. Later copies
                        // offset times by the end of the target's last zone.
                        CopyFileSettingsToTarget();
                    } else {
                        IResultsZone targetLastZone = TargetResultsDocument.Results[TargetResultsDocument.Results.Count - 1];
                        if (targetLastZone != null) {
                            double targetStartTime = targetLastZone.ScalarPool[ScalarIds.RunTimeAtStart].GetDouble();
                            double targetElapsedTime = 0.0;
                            if (targetLastZone.Matrix.PointCount > 0) {
                                targetElapsedTime = targetLastZone.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, (targetLastZone.Matrix.PointCount - 1));
                            }
                            // Example: the last target zone started at 600 seconds and its last
                            // point is at 120 seconds, so the new zone's start time is shifted by
                            // 720 seconds.
                            offsetTime = targetStartTime + targetElapsedTime;
                        }
                    }

                    IResultsZone sourceZone = ResultsDocument.Results[testResultOffset - 1];

                    // The new zone uses the source zone's procedure type and the standard stored
                    // and calculated variables.
                    IResultsZone targetZone = TargetResultsDocument.Results.AddZone(sourceZone.ProcedureType, AddDefaultVariables.StandardStoredAndCalculated, FromExperiment.Yes, false, false, false, false);

                    if (targetZone != null) {
                        if (sourceZone.Matrix.PointCount > 0) {
                            ResultsMatrix sourceMatrix = sourceZone.Matrix;
                            ResultsMatrix targetMatrix = targetZone.Matrix;
                            // add point to add summary data
                            targetMatrix.AddPoint();
                            for (int variableIndex = 0; variableIndex < sourceMatrix.VariableCount; variableIndex++) {
                                // Copies every source variable's first-point value that the target
                                // zone also has, along with its flags.
                                CopyValueToResults(variableIndex, sourceMatrix, targetMatrix);
                            }
                            int pointCount = targetMatrix.PointCount;
                            if (pointCount > 0) {
                                // The source's first-point attachments go onto the new point.
                                AttachmentList attachments = sourceMatrix.GetPointAttachments(0);
                                targetMatrix.AddPointAttachments(pointCount - 1, attachments);
                            }

                            // associate source scalars with target scalars
                            targetZone.ScalarPool.CopyFrom(sourceZone.ScalarPool);
                            string zoneName = sourceZone.Name;
                            int lastSpace = zoneName.LastIndexOf(' ');
                            int temperatureIndex = 0;
                            // The number after the last space is replaced by the target's zone
                            // count. Example: "Oscillation 1" added as the third zone becomes
                            // "Oscillation 3". The parsed text keeps its leading space, which
                            // NumberStyles.Integer allows.
                            if ((lastSpace >= 0) && (int.TryParse(zoneName.Substring(lastSpace), NumberStyles.Integer, CultureInfo.InvariantCulture, out temperatureIndex))) {
                                zoneName = zoneName.Substring(0, lastSpace + 1) + TargetResultsDocument.Results.Count.ToString(CultureInfo.CurrentCulture);
                            }
                            targetZone.Name = zoneName;

                            // Shifts the zone's copied start time by the offset so the zones form
                            // one continuous time line.
                            double runTimeAtStart = targetZone.ScalarPool[ScalarIds.RunTimeAtStart].GetDouble() + offsetTime;
                            targetZone.ScalarPool[ScalarIds.RunTimeAtStart].SetNumericValue(runTimeAtStart);
                        }
                    }
                }
                TargetResultsDocument.Save();
            }
        }

        /// <summary>
        /// Copies the settings of the first temporary document into the target.
        /// </summary>
        private void CopyFileSettingsToTarget() {
            if ((ResultsDocument != null) && (TargetResultsDocument != null)) {
                // copy options scalar pool, used to indicate recalculate on zone insert
                // that zone is not active (by default, only the first zone is active in binary data report)
                TargetResultsDocument.Results.ScalarPool.CopyFrom(ResultsDocument.Results.ScalarPool);
                // Overwrites the information scalars just copied, so the target carries the test
                // name with an empty extra name in place of the temporary marker.
                AddAsphaltInformation(TargetResultsDocument, string.Empty);

                TargetResultsDocument.Options.ScalarPool.CopyFrom(ResultsDocument.Options.ScalarPool);

                // copy log
                if ((TargetResultsDocument.ResultsLog != null) && (ResultsDocument.ResultsLog != null)) {
                    // The log is copied only when the target log supports deep copy.
                    IDeepCopyableFrom targetLog = TargetResultsDocument.ResultsLog as IDeepCopyableFrom;
                    if (targetLog != null) {
                        targetLog.CopyFrom(ResultsDocument.ResultsLog);
                    }
                }
            }
        }

        /// <summary>
        /// Delete the temporary file
        /// </summary>
        private void DeleteTemporaryResultsFile() {
            // Only the file on disk is deleted. The temporary document object remains
            // ResultsDocument until it is replaced.
            if (ResultsDocument != null) {
                string fileName = ResultsDocument.FileName;
                if (!string.IsNullOrEmpty(fileName)) {
                    if (File.Exists(fileName)) {
                        File.Delete(fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Move TestResults to TargetResultsDocument and update them
        /// </summary>
        private void CopyStandardTestData() {
            // Moves the kept zones of a standard run into the target and saves it, even when the
            // run produced no zones.
            if ((ResultsDocument != null) && (TargetResultsDocument != null)) {
                if (ResultsDocument.Results.Count > 0) {
                    CopyFileSettingsToTarget();

                    bool foundOriginalTemperature = false;
                    double originalTemperature = 0.0;
                    // The first zone's temperature is applied to cloned zones that lack a
                    // temperature scalar.
                    if (ResultsDocument.Results[0].ScalarPool.ContainsScalar(ScalarIds.Temperature)) {
                        originalTemperature = ResultsDocument.Results[0].ScalarPool[ScalarIds.Temperature].GetDouble();
                        foundOriginalTemperature = true;
                    }

                    int targetOffset = 0;
                    // Skips the first StepsToDiscardCount zones and inserts the rest at positions
                    // 0, 1, 2 and so on. Example: 25 zones with 20 discarded insert zones 20 to 24
                    // at positions 0 to 4.
                    for (int resultIndex = StepsToDiscardCount; resultIndex < ResultsDocument.Results.Count; resultIndex++) {
                        IResultsZone zone = ResultsDocument.Results[resultIndex].Clone() as IResultsZone;
                        if (zone != null) {
                            if (foundOriginalTemperature && (zone.ScalarPool.ContainsScalar(ScalarIds.Temperature) == false)) {
                                zone.ScalarPool[ScalarIds.Temperature].SetValue(originalTemperature);
                            }
                            TargetResultsDocument.Results.InsertZone(targetOffset, zone, FromExperiment.Yes, false, false, false, false);
                        }
                        targetOffset++;
                    }
                }

                TargetResultsDocument.Save();
            }
        }

        /// <summary>
        /// Continue a repeat test after a single temperature has been tested
        /// </summary>
        /// <returns><c>true</c> if we are totally finished</returns>
        private bool ContinueRepeatTest() {
            // Decides what happens after one temperature. Returns true when the whole test is
            // finished, and false when another run has already been started from inside this call.
            bool completeTesting = false;

            if (Cancelled == false && Stopped == false) {
                // The optional procedure is always one run, so finishing it finishes the test.
                if (RunningAdditionalProcedure) {
                    completeTesting = true;
                    OnAdditionalProcedureComplete();
                } else {
                    // Failure tests judge the temperature and may end early. Other repeat tests
                    // only record the data and refresh the last-result table.
                    if (IsFailureTest) {
                        completeTesting = CheckFailureAtEndOfRepeat();
                    } else {
                        AddRepeatDataToResults();
                        UpdateLastResult(false, true, false, false);
                    }

                    if (completeTesting == false) {
                        // TestNumber counts judged temperatures. Example: with TestCount 3,
                        // finishing the third temperature makes it 3 and ends the planned
                        // sequence.
                        TestNumber++;
                        PromptingForAdditionalTemperature = false;
                        if (TestNumber >= TestCount) {
                            if (PromptForAdditionalTemperatures) {
                                // Offers another temperature only while fewer than MaxRepeatTests
                                // have been run.
                                if (TestNumber < MaxRepeatTests) {
                                    completeTesting = PromptUserForAdditionalTemperature();
                                } else {
                                    completeTesting = true;
                                }
                            } else {
                                completeTesting = true;
                            }
                        } else {
                            // Steps the update parameter, then heats and starts the next run. That
                            // call returns once the run has started, and false is returned.
                            double updatedTemperature = UpdateRepeatTestParameter();
                            PerformRepeatTest(updatedTemperature, TestCount);
                        }
                    }

                    // After completion the optional procedure is offered only when the linearity
                    // check is requested and the test defines an optional procedure with a
                    // procedure name.
                    if (completeTesting && (Cancelled == false) && (Stopped == false)) {
                        if (PromptForLinearityCheck && (CurrentTest.Test.OptionalProcedure != null) && (string.IsNullOrEmpty(CurrentTest.Test.OptionalProcedure.ProcedureName) == false)) {
                            ShowSecondaryPrompt = true;
                            LocalScalars.SetString(AsphaltScalarIds.AsphaltSecondaryPrompt, _currentTest.Test.OptionalProcedure.Prompt);
                            SubStage = RunSubStage.PromptAdditionalTest;
                            PromptingForAdditionalProcedure = true;

                            string message = string.Format(Resources.RequestedTestsCompleteFailureTest, LastRepeatResult);
                            // Blocks on the Yes/No prompt. Yes starts the optional procedure and
                            // returns false, so the test does not finish yet.
                            bool waitCompleted = WaitForYesNo(message);
                            PromptingForAdditionalProcedure = false;

                            ShowSecondaryPrompt = false;
                            if (waitCompleted && YesSelected) {
                                completeTesting = false;
                                RunOptionalProcedure();
                            }

                        }
                    }
                }
            }

            return completeTesting;
        }

        /// <summary>
        /// Asks whether to test another temperature. Yes, followed by continue, runs exactly one
        /// more temperature and returns false. No, or leaving the continue prompt without
        /// continuing, returns true, which finishes the test.
        /// </summary>
        private bool PromptUserForAdditionalTemperature() {
            bool continueTesting = false;

            try {
                string message = IsFailureTest ? string.Format(Resources.RequestedTestsCompleteFailureTest, LastRepeatResult) : Resources.RequestedTestsComplete;
                ShowSecondaryPrompt = true;
                LocalScalars.SetString(AsphaltScalarIds.AsphaltSecondaryPrompt, Resources.PromptAdditionalTemperatureRequired);
                SubStage = RunSubStage.PromptAdditionalTemperature;

                if (WaitForYesNo(message) && YesSelected) {
                    // The editable temperature is seeded with the current update-parameter value,
                    // so the user starts from the last temperature tested.
                    InitialTemperature = GetRepeatTestParameter(out _);
                    PromptingForAdditionalTemperature = true;
                    LocalScalars.SetString(AsphaltScalarIds.AsphaltSecondaryPrompt, Resources.PromptAdditionalTemperature);

                    bool completed = WaitForContinue(message);
                    PromptingForAdditionalTemperature = false;
                    ShowSecondaryPrompt = false;

                    if (completed) {
                        // One more planned test is counted. The time is reset and the progress
                        // count is 1, so the countdown covers just this temperature.
                        LocalNumberOfTests++;

                        TimeTaken = 0;
                        PerformRepeatTest(InitialTemperature, 1);
                    } else {
                        continueTesting = true;
                    }
                } else {
                    continueTesting = true;
                }
            } finally {
                // Both prompt flags are cleared even if waiting throws.
                ShowSecondaryPrompt = false;
                PromptingForAdditionalTemperature = false;
            }

            return continueTesting;
        }

        /// <summary>
        /// Judges a failure-test temperature and records its texts, last result and failure
        /// analysis. With no display file it returns true, which ends the sequence.
        /// </summary>
        private bool CheckFailureAtEndOfRepeat() {
            if (ResultsFileForDisplay != null) {
                using (Transaction.On(ResultsFileForDisplay)) {
                    bool additionalTests = false;
                    // Holds the value CheckFailureState returns, which is true when the comparison
                    // of the failure parameters is false. true selects the "Passed" resource texts
                    // below.
                    bool passed = CheckFailureState();
                    using (Transaction.On(LocalScalars.ScalarPool)) {
                        // create failed texts
                        if (passed) {
                            // The ordinal is taken before ContinueRepeatTest increments
                            // TestNumber, so it names the temperature just tested.
                            PreviousRepeatResult = string.Format(Resources.PassedNthTemperature, GetRepeatIndexString());
                            LastRepeatResult = Resources.PassedFinalTemperature;
                        } else {
                            PreviousRepeatResult = string.Format(Resources.FailedNthTemperature, GetRepeatIndexString());
                            LastRepeatResult = Resources.FailedFinalTemperature;
                        }

                        UpdateLastResult(passed, true, true, false);
                        AddFailureAnalysis();
                    }

                    // Returns true, ending the sequence, only when testing continues until failure
                    // and CheckFailureState returned false. Otherwise the planned count decides.
                    if (ContinueTestingUntilFailure && passed == false) {
                        TestCount = NumberOfTests + 1;
                        additionalTests = true;
                    }

                    return additionalTests;
                }
            }
            return true;
        }

        /// <summary>
        /// TestNumber 0 to 7 map to "1st" to "8th". Any other value gives an empty string.
        /// </summary>
        private string GetRepeatIndexString() {
            switch (TestNumber) {
                case 0:
                    return "1st";

                case 1:
                    return "2nd";

                case 2:
                    return "3rd";

                case 3:
                    return "4th";

                case 4:
                    return "5th";

                case 5:
                    return "6th";

                case 6:
                    return "7th";

                case 7:
                    return "8th";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Judges the optional procedure from the current results. A returned error message
        /// replaces the pass text with the "data failed" wording.
        /// </summary>
        private void OnAdditionalProcedureComplete() {
            // check failure state of the optional procedure
            bool notFailed = AnalysisHandler.CheckOptionalProcedureFailureState(ResultsDocument, LocalScalars, out string errorMessage);
            if (!string.IsNullOrEmpty(errorMessage)) {
                // message provided as failed to produce data to confirm whether linearity check was passed
                LocalScalars.SetString(AsphaltScalarIds.AsphaltPassText, Resources.LinearityCheckDataFail);
            }
            AdditionalProcedureFinished = true;
            // Hides the last-result table and shows only the result text.
            UpdateLastResult(notFailed, false, false, true);
            OnStageChanged();
        }

        /// <summary>
        /// Runs the optional procedure once. Loading it replaces and disposes the main procedure
        /// document, so the results document created here copies the optional procedure.
        /// </summary>
        private void RunOptionalProcedure() {
            if (LoadProcedure(CurrentTest.Test.OptionalProcedure.ProcedureName)) {
                if (Instrument != null) {
                    WhatToDisplayOverall = AsphaltRunWhatToDisplay.TemperaturePrompt | AsphaltRunWhatToDisplay.Graph | AsphaltRunWhatToDisplay.ResultsTableMatrix | AsphaltRunWhatToDisplay.ResultTextOnly | AsphaltRunWhatToDisplay.Prompt;
                    ShowResultTextOnly = false;
                    // Clears the last-result flags so no repeat-test values show during the
                    // optional procedure prompt.
                    using (Transaction.On(LocalScalars.ScalarPool)) {
                        LocalScalars.SetBool(AsphaltScalarIds.AsphaltHasLastResult, false);
                        LocalScalars.SetBool(AsphaltScalarIds.AsphaltLastResultAvailable, false);
                        LocalScalars.SetBool(AsphaltScalarIds.AsphaltShowLastResultTable, false);
                    }
                    ShowSecondaryPrompt = true;
                    PromptingForAdditionalTemperature = true;
                    PromptingAdditionalProcedureInformation = true;
                    LocalScalars.SetString(AsphaltScalarIds.AsphaltSecondaryPrompt, CurrentTest.Test.OptionalProcedure.PromptValue);

                    // Blocks while the user reviews the prompted value. If the user does not
                    // continue, nothing runs and the caller's false result leaves the test waiting
                    // for cancel.
                    bool waitCompleted = WaitForContinue(CurrentTest.Test.OptionalProcedure.PromptValueHeading);
                    PromptingAdditionalProcedureInformation = false;
                    PromptingForAdditionalTemperature = false;
                    ShowSecondaryPrompt = false;

                    if (waitCompleted) {
                        // The repeat display file is disposed, and the live results of the new
                        // document take its place below.
                        ResultsFileForDisplay = null;
                        using (Transaction.On(LocalScalars.ScalarPool)) {
                            LocalScalars.SetString(AsphaltScalarIds.AsphaltPassText, Resources.LinearityCheckPass);
                            LocalScalars.SetString(AsphaltScalarIds.AsphaltFailText, Resources.LinearityCheckFail);
                            LocalScalars.SetString(AsphaltScalarIds.AsphaltLastResultTitle, String.Empty);
                        }
                        // The run message is built from the temperature the user confirmed, which
                        // is also stamped on the run.
                        PromptMessage = AsphaltVariableSupport.Instance.MakeValueMessage(CurrentTest.Test.OptionalProcedure.RunMessage, InitialTemperature, AsphaltScalarIds.AsphaltInitialTemperature);
                        OnStageChanged();

                        TestTemperature = InitialTemperature;

                        // This document is listed, so it is kept for the report. Its file name and
                        // extra name both come from the optional procedure.
                        CreateResultsDocument(CurrentTest.Test.OptionalProcedure.Parameters, CurrentTest.Test.OptionalProcedure.FileName, CurrentTest.Test.OptionalProcedure.FileName);
                        if (!SaveFileIfRequired()) {
                            SubStage = RunSubStage.Running;
                            TimeTaken = 0;
                            CountingTime = false;
                            // Set before the run starts so OnRunCompleted sends its completion to
                            // OnAdditionalProcedureComplete.
                            RunningAdditionalProcedure = true;

                            ResultsFileForDisplay = ResultsDocument.Results;

                            // Tells the panel to rebuild the graph and table for the new data
                            // source before the run starts.
                            OnDataDisplayChanged(false, true, true);
                            StartRunTestOnInstrument();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check whether failure has occurred
        /// </summary>
        /// <returns><c>true</c> if failure has occurred, <c>false</c> if not</returns>
        private bool CheckFailureState() {
            // Reads each failure parameter from the first point of the last zone. Names are tried
            // as scalar names first and then through the map built from the table variables.
            bool failure = false;

            ParameterTest test = CurrentTest.Test.FailureTest;
            string[] parameters = test.GetParameters();

            IResultsFile results = ResultsDocument.Results;
            int resultCount = results.Count;
            if (resultCount > 0) {
                IResultsZone lastZone = results[resultCount - 1];
                ResultsMatrix matrix = lastZone.Matrix;
                if (matrix.PointCount > 0) {
                    List<double> names = new List<double>();
                    foreach (string scalarSource in parameters) {
                        Guid id = ScalarHelper.GetScalarId(scalarSource);
                        if (id == Guid.Empty) {
                            if (_scalarsFromVariables.ContainsKey(scalarSource)) {
                                id = _scalarsFromVariables[scalarSource];
                            }
                        }
                        // A name that resolves through neither route is still read, with an empty
                        // id.
                        names.Add(matrix.GetDouble(id, 0));
                    }

                    // The flag is true when the definition's comparison returns false. It is
                    // stored on the zone and then passed on to the display table.
                    failure = (test.CompareValues(names) == false);
                    lastZone.ScalarPool.MainBucket[AsphaltScalarIds.AsphaltPassFail].SetValue(failure);
                }
            }

            // Called even when the zone has no point, in which case AddTableDataToResults does
            // nothing.
            AddTableDataToResults(failure);

            return failure;
        }

        /// <summary>
        /// Add test table data to results (the last results to the results file for display)
        /// </summary>
        /// <param name="passed"><c>true</c> if passed, otherwise <c>false</c></param>
        private void AddTableDataToResults(bool passed) {
            // Adds one point per temperature to the display file. Failure tests write temperature
            // n into zone n + 1 (TestNumber 0 goes to zone 1), and other tests use zone 0.
            int count = ResultsDocument.Results.Count;
            if (count > 0) {
                IResultsZone lastZone = ResultsDocument.Results[count - 1];
                if (lastZone.Matrix.PointCount > 0) {
                    ResultsMatrix testValues = lastZone.Matrix;

                    IResultsZone destinationZone = ResultsFileForDisplay[IsFailureTest ? TestNumber + 1 : 0];
                    ResultsMatrix destinationMatrix = destinationZone.Matrix;
                    // Both the destination zone and the source values are held in transactions
                    // while the point is filled.
                    using (Transaction.On(destinationZone)) {
                        using (Transaction.On(testValues)) {
                            destinationMatrix.AddPoint();

                            foreach (string variableName in CurrentTest.Test.Table) {
                                CopyValueToResults(variableName, testValues, destinationMatrix);
                            }

                            if (IsFailureTest) {
                                string parameterName = CurrentTest.Test.FailureTest.Parameter;
                                if (!string.IsNullOrEmpty(parameterName)) {
                                    CopyValueToResults(parameterName, testValues, destinationMatrix);
                                }

                                // Stores the flag on the zone for that temperature so the display
                                // can mark the result.
                                destinationZone.ScalarPool[AsphaltScalarIds.AsphaltPassFail].SetValue(passed);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When we are performing a standard test just add the data to the last results file instead of creating a new one
        /// this data will be added to the temporary data file and then copied to the target results document when the test is complete
        /// </summary>
        private void AddRepeatDataToResults() {
            // Called only for non-failure repeat tests, so each temperature adds a point to zone 0
            // of the display file.
            int count = ResultsDocument.Results.Count;
            if (count > 0) {
                IResultsZone lastZone = ResultsDocument.Results[count - 1];
                if (lastZone.Matrix.PointCount > 0) {
                    // add temporary values to results file from test procedure results
                    ResultsMatrix testValues = lastZone.Matrix;
                    ResultsMatrix destinationMatrix = ResultsFileForDisplay[IsFailureTest ? 1 : 0].Matrix;
                    destinationMatrix.AddPoint();

                    List<string> variableAdded = new List<string>();
                    foreach (string variableName in CurrentTest.Test.Table) {
                        // Lowercase names prevent the same variable being copied twice when it
                        // appears in both the table and a graph axis.
                        if (!variableAdded.Contains(variableName.ToLower())) {
                            CopyValueToResults(variableName, testValues, destinationMatrix);
                            variableAdded.Add(variableName.ToLower());
                        }
                    }

                    // we need the graph axis data because it will be copied to Test.Table when prompting
                    // where we do not want to display data
                    if (CurrentTest.Test.Graph != null) {
                        ZoneGraph graph = CurrentTest.Test.Graph.GetZoneGraph(0);
                        if (graph != null) {
                            foreach (GraphAxisDefinition axis in graph.Axes) {
                                string variableName = axis.Variable;
                                
                                if (!variableAdded.Contains(variableName.ToLower())) {
                                    CopyValueToResults(variableName, testValues, destinationMatrix);
                                    variableAdded.Add(variableName.ToLower());
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the first-point value of a named variable into the destination's last point. It
        /// does nothing for NaN, for a variable the source lacks or for an empty destination, and
        /// unknown names are traced.
        /// </summary>
        private void CopyValueToResults(string variableName, ResultsMatrix sourceMatrix, ResultsMatrix destinationMatrix) {
            IVariableDisplay variable = AsphaltVariableSupport.Instance.FindVariable(variableName);
            if (variable != null) {
                if (sourceMatrix.ContainsVariable(variable.Id)) {
                    double value = sourceMatrix.GetDouble(variable.Id, (int)0);
                    if (!double.IsNaN(value)) {
                        int point = destinationMatrix.PointCount;
                        if (point > 0) {
                            // Written as not coming from the experiment, unlike the index
                            // overload, which marks copied values as from the experiment.
                            destinationMatrix.SetValue(variable.Id, (point - 1), value, FromExperiment.No);
                        }
                    }
                }
            } else {
                Trace.WriteLine("trying to add unknown variable " + variableName + " to matrix");
            }
        }

        /// <summary>
        /// Copies by source column index. Only variables the destination already has are written,
        /// and their value flags are copied as well.
        /// </summary>
        private static void CopyValueToResults(int index, ResultsMatrix sourceMatrix, ResultsMatrix destinationMatrix) {
            double value = sourceMatrix.GetDouble(index, (int)0);
            if (!double.IsNaN(value)) {
                Guid variable = sourceMatrix.GetVariable(index);
                if (destinationMatrix.ContainsVariable(variable)) {
                    int point = destinationMatrix.PointCount;
                    if (point > 0) {
                        destinationMatrix.SetValue(variable, (point - 1), value, FromExperiment.Yes);
                        destinationMatrix.SetValueFlags(destinationMatrix.GetVariableIndex(variable), point - 1, sourceMatrix.GetValueFlags(index, 0));
                    }
                }
            }
        }

        /// <summary>
        /// Update last result
        /// </summary>
        /// <param name="passed"><c>true</c> if passed, <c>false</c> if not</param>
        /// <param name="doShowLastResultTable">Show last result data (if false prompt for next temperature or additional procedure should be true)</param>
        /// <param name="hasLastResult">If this the last result</param>
        /// <param name="showResultTextOnly">Display result text only, used for the No Failure Detected case</param>
        private void UpdateLastResult(bool passed, bool doShowLastResultTable, bool hasLastResult, bool showResultTextOnly) {
            // All last-result flags change in one transaction on the local pool, so bound displays
            // update once.
            using (Transaction.On(LocalScalars.ScalarPool)) {
                LocalScalars.SetBool(AsphaltScalarIds.AsphaltLastResultAvailable, true);
                LocalScalars.SetBool(AsphaltScalarIds.AsphaltHasLastResult, hasLastResult);
                LocalScalars.SetBool(AsphaltScalarIds.AsphaltShowLastResultTable, doShowLastResultTable);
                LocalScalars.SetBool(AsphaltScalarIds.AsphaltPassFail, passed);
                ShowResultTextOnly = showResultTextOnly;

                // When the table is shown, every table variable is refreshed in LastResultScalars
                // from the last zone of the current results document.
                if (doShowLastResultTable) {
                    foreach (string scalarSource in CurrentTest.Test.Table) {
                        UpdateValueFromResults(scalarSource);
                    }
                }
            }
        }

        /// <summary>
        /// The analysis stores its result under the fail temperature scalar in the local scalars,
        /// then copies values into the display file's graph results.
        /// </summary>
        private void AddFailureAnalysis() {
            // pass Results documents list not data, as failure test does not include final data point
            if (IsFailureTest && ResultsDocumentList != null && ResultsDocumentList.Count >= 1) {
                AnalysisHandler analysisHandler = new AnalysisHandler(_currentTest);
                analysisHandler.AddAnalysis(AsphaltScalarIds.AsphaltFailTemperature, LocalScalars, ResultsDocumentList);
                TestReportHelper.CopyValuesToGraphResults(ResultsFileForDisplay, _currentTest.Test, analysisHandler, ResultsDocumentList);
            }
        }

        /// <summary>
        /// Update a scalar value in LastResultScalars given the name of a scalar from the previous TestResults
        /// </summary>
        /// <param name="variableName">Scalar name</param>
        private void UpdateValueFromResults(string variableName) {
            // Names that are not in the name-to-id map are ignored.
            double value = GetValueFromResults(variableName, out Guid id);
            if (id != Guid.Empty) {
                LastResultScalars.SetDouble(id, value);
            }
        }

        /// <summary>
        /// Get a scalar value from the previous TestResults
        /// </summary>
        /// <param name="scalarName">Scalar name</param>
        /// <param name="scalarId">Returned scalar id</param>
        /// <returns>The local double or NaN if unknown name</returns>
        private double GetValueFromResults(string scalarName, out Guid scalarId) {
            // Returns NaN when the name is not mapped or the current document has no zone or
            // point. Unmapped names also return an empty id.
            double returnValue = double.NaN;
            if (_scalarsFromVariables.ContainsKey(scalarName)) {
                scalarId = _scalarsFromVariables[scalarName];
                if (scalarId != Guid.Empty) {
                    int resultOffset = ResultsDocument.Results.Count;
                    if (resultOffset > 0) {
                        IResultsZone zone = ResultsDocument.Results[resultOffset - 1];
                        if (zone.Matrix.PointCount > 0) {
                            returnValue = zone.Matrix.GetDouble(scalarId, (int)0);
                        }
                    }
                }
            } else {
                scalarId = Guid.Empty;
            }

            return returnValue;
        }

        /// <summary>
        /// Get the parameter used for the repeat test
        /// </summary>
        /// <returns>New value</returns>
        private double UpdateRepeatTestParameter() {
            // Works out the next temperature. The update value moves by the step value, upward
            // when StepDirection is 0 or more and downward when it is negative, and is stored
            // back.
            RepeatTest test = CurrentTest.Test.RepeatTest;

            Guid updateParam = ScalarHelper.GetScalarId(test.UpdateParameter);
            if (updateParam != Guid.Empty) {
                using (Transaction.On(LocalScalars.ScalarPool)) {
                    double updatedValue = LocalScalars.GetDouble(updateParam);

                    Guid stepParam = ScalarHelper.GetScalarId(test.StepParameter);
                    if (stepParam != Guid.Empty) {
                        double stepValue = LocalScalars.GetDouble(stepParam);
                        // Example: 58 with a step of 6 becomes 64 with StepDirection 1, and 52
                        // with StepDirection -1.
                        if (test.StepDirection >= 0) {
                            updatedValue += stepValue;
                        } else {
                            updatedValue -= stepValue;
                        }

                        LocalScalars.SetDouble(updateParam, updatedValue);
                    } else {
                        Trace.WriteLine($"Repeat test step value {test.StepParameter} is not a known scalar name");
                    }

                    return updatedValue;
                }
            } else {
                Trace.WriteLine($"Repeat test update parameter {test.UpdateParameter} is not a known scalar name");
            }
            // An unknown update parameter gives NaN, which PerformRepeatTest then uses as the
            // temperature.
            return double.NaN;
        }

        
        /// <summary>
        /// Get the parameter used for the repeat test
        /// </summary>
        /// <param name="scalarId">Scalar associated with the parameter</param>
        /// <returns>New value</returns>
        private double GetRepeatTestParameter(out Guid scalarId) {
            // Current value of the update parameter without changing it. NaN with a trace when the
            // name is unknown.
            RepeatTest test = CurrentTest.Test.RepeatTest;
            scalarId = ScalarHelper.GetScalarId(test.UpdateParameter);
            if (scalarId != Guid.Empty) {
                return LocalScalars.GetDouble(scalarId);
            }

            Trace.WriteLine($"Repeat test update parameter {test.UpdateParameter} is not a known scalar name");
            return double.NaN;
        }
        #endregion // end run
        #endregion // repeat test
        #region Standard Test

        /// <summary>
        /// Add standard scalars used for a Standard Test
        /// </summary>
        private void AddStandardTestScalars() {
            // A standard test needs only the temperature and the table variables. The variables go
            // into LastResultScalars and the name-to-id map.
            LocalScalars.AddScalar(AsphaltScalarIds.AsphaltTestTemperature);

            foreach (string scalarSource in CurrentTest.Test.Table) {
                AddScalarFromVariable(scalarSource, LastResultScalars);
            }
        }

        /// <summary>
        /// Before starting a Standard Test
        /// </summary>
        private void BeforeStartStandardTest() {
            // A standard test is one run at InitialTemperature.
            TestCount = 1;
            TestNumber = 0;
            TestTemperature = InitialTemperature;
        }

        /// <summary>
        /// Start a Standard test
        /// </summary>
        private void StartStandardTest() {
            // Sets the same counts and temperature again, because StartTest may be reached without
            // NextStage.
            if (Instrument != null) {
                WhatToDisplayOverall = AsphaltRunWhatToDisplay.Graph | AsphaltRunWhatToDisplay.Prompt;
                TestCount = 1;
                TestNumber = 0;
                TestTemperature = InitialTemperature;

                CreateResultsDocument(CurrentTest.Test.Parameters);

                // With steps to discard, the first document becomes the listed target and the run
                // writes to an unlisted "Temp" document. CopyStandardTestData later moves only the
                // kept zones.
                if (StepsToDiscardCount > 0) {
                    TargetResultsDocument = ResultsDocument;
                    ResultsDocument = null;
                    CreateResultsDocument(CurrentTest.Test.Parameters, "Temp", "Temporary", false);
                }

                // The run starts only when SaveFileIfRequired returns false and a document exists.
                if (!SaveFileIfRequired()) {
                    if (ResultsDocument != null) {
                        if (IsGraphDefined) {
                            // The graph shows the live results only when the test defines a graph.
                            ResultsFileForDisplay = ResultsDocument.Results;
                        }
                        PromptMessage = Resources.RunningTest;
                        OnStageChanged();

                        CountingTime = false;
                        TimeTaken = 0;
                        StartRunTestOnInstrument();
                    }
                }
            }
        }
        #endregion // standard test

        /// <summary>
        /// Create the results document, the results document is the one created from the results template and has all the data required
        /// for the test like sample name, temperature, etc.
        /// </summary>
        /// <param name="parameters">Parameters to add</param>
        /// <param name="additionalFileName">null for using the file name created by the run definition, this is not null when the the
        /// test results are temporary and will be used to update the run results file</param>
        /// <param name="extraName">Test definition as additional information, used so that we can find tests of particular type</param>
        /// <param name="addToList"><c>true</c> to add this results document to the ResultsDocumentList</param>
        private void CreateResultsDocument(List<TestParameter> parameters, [Localizable(false)] string additionalFileName = null, [Localizable(false)] string extraName = null, bool addToList = true) {
            // Builds a document from the loaded procedure and the user's sample details. It names
            // the file, marks the document with the test name, makes it current and then copies
            // the test parameters into it.
            AsphaltResultsDoc document = new AsphaltResultsDoc(Instrument.InstrumentType);
            document.CreateExperiment();

            ConnectActiveGeometry(document);

            // the procedure here is a clone of the base procedure, it has been modified with controls
            // as per the run definition values
            document.Procedure.CopyFrom(ProcedureDoc.Procedure);

            document.Sample.Name = SampleName;
            document.Sample.Operator = OperatorName;
            document.Sample.Project = Project;
            document.Sample.Notes = Notes;

            if (!string.IsNullOrEmpty(CalibrationWarning)) {
                document.Results.ScalarPool.MainBucket[ARScalarIds.ArCalibrationWarning].SetValue(CalibrationWarning);
            }

            // Example: a FileName of "Run1.ext" gives "Run1". A listed document gets a unique name
            // from it, and a temporary one gets "Run1 Temp2" or similar, also made unique.
            string fileNameWithoutExtension = AsphaltUtilities.RemoveExtensionFromFileName(FileName);
            if (fileNameWithoutExtension != null) {
                if (string.IsNullOrEmpty(additionalFileName)) {
                    // Documents without an additional name are the main ones. Their unique name is
                    // written back to FileName when it differs.
                    fileNameWithoutExtension = TestHelper.MakeFileNameUnique(fileNameWithoutExtension);
                    document.FileName = fileNameWithoutExtension;
                    // only update the file name scalar if the unique name is different
                    if (document.FileName != fileNameWithoutExtension) {
                        FileName = document.FileName;
                    }
                }

                // Both information scalars are written for every document, so GetTestName can find
                // it later.
                AddAsphaltInformation(document, extraName);

                if (!string.IsNullOrEmpty(additionalFileName)) {
                    // then get original file name + this additional file name and use for the results doc file name
                    fileNameWithoutExtension = AsphaltUtilities.RemoveExtensionFromFileName(FileName);
                    if (fileNameWithoutExtension != null) {
                        fileNameWithoutExtension = fileNameWithoutExtension + " " + additionalFileName;
                        document.FileName = TestHelper.MakeFileNameUnique(fileNameWithoutExtension);
                    }
                }
            }

            // Views, instrument details and the version summary are set before the document
            // becomes current.
            CompleteNewResultsDocumentCreate(document);

            // Assigned before CopyTestParameters, because the copy overrides write into
            // ResultsDocument.
            ResultsDocument = document;
            if (addToList) {
                ResultsDocumentList.Add(document);
            }
            // Copies every parameter except those that belong to the results.
            CopyTestParameters(parameters, ParameterIsPartOf.AllExceptResults);
        }

        /// <summary>
        /// Add information to report data file so that we can find the data for the particular test 
        /// </summary>
        /// <param name="document"></param>
        /// <param name="extraName">new file name to add to test name</param>
        private void AddAsphaltInformation(IResults document, string extraName) {
            // The test name with the "Asphalt" prefix, which GetTestName strips. An empty extra
            // name is stored as an empty string.
            document.Results.ScalarPool[ScalarIds.AdditionalFileInformation1].SetValue(AsphaltTestInformationName + CurrentTest.Test.Name);
            document.Results.ScalarPool[ScalarIds.AdditionalFileInformation2].SetValue(!string.IsNullOrEmpty(extraName) ? extraName : string.Empty);
        }

        private void ConnectActiveGeometry(IResultsDoc document) {
            // Leaves an existing source geometry in place, and attaches the active geometry only
            // when there is one.
            if (document.SourceGeometry == null) {
                var geometryDoc = ActiveGeometryDocument;
                if (geometryDoc != null) {
                    document.SourceGeometry = geometryDoc;
                }
            }
        }

        /// <summary>
        /// Ends with Dirty false, so the setup writes do not count as unsaved changes.
        /// </summary>
        private void CompleteNewResultsDocumentCreate(IResultsDoc document) {
            IInstrument instrument = Instrument;
            document.CreateDefaultViews();
            // The serial number is set only when the instrument reports one, while the name is
            // always set.
            if (instrument.SerialNumber != null) {
                document.Results.InstrumentSerialNumber = instrument.SerialNumber;
            }
            document.Results.InstrumentName = instrument.Name;
            AddVersion(document);
            document.Dirty = false;
        }

        /// <summary>
        /// Stores the version and a three-line summary of date, geometry name and version.
        /// </summary>
        private void AddVersion(IResultsDoc document) {
            string version = TRIOSVersionNumber.ToString();
            // With no version number, the executable's product version is used in the form
            // major.minor.build. Example: 5, 3 and 123 give "5.03.00123".
            if (string.IsNullOrEmpty(version)) {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath);
                version = string.Format("{0}.{1}.{2}",
                    versionInfo.ProductMajorPart.ToString(CultureInfo.CurrentCulture),
                    versionInfo.ProductMinorPart.ToString("00"),
                    versionInfo.ProductBuildPart.ToString("00000"));
            }

            document.Results.TriosVersionNumber = version;

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(CultureInfo.CurrentCulture, Resources.DateRunSummary, DateTime.Now.ToShortDateString());
            builder.AppendLine();

            builder.AppendFormat(CultureInfo.CurrentCulture, Resources.GeometryNameSummary, document.Geometry != null ? document.Geometry.Name : string.Empty);
            builder.AppendLine();

            builder.AppendFormat(CultureInfo.CurrentCulture, Resources.VersionSummary, version);

            document.Procedure.Summary = builder.ToString();
        }

        /// <summary>
        /// The last-result scalars, the display file and the current document are always released,
        /// and the local scalars only when asked. Cleanup keeps them for its panel.
        /// </summary>
        private void ClearTestData(bool clearLocalScalars) {
            if (clearLocalScalars) {
                LocalScalars = null;
            }
            LastResultScalars = null;
            ResultsFileForDisplay = null;
            ResultsDocument = null;
        }

        /// <summary>
        /// Saves a document and reports the outcome. Failures show a message, may delete the
        /// partial file and mark the document dirty.
        /// </summary>
        private void Save(IAppDoc document, ref bool cancel, bool raiseNotification) {
            bool success = false;
            string exceptionMessage = string.Empty;
            bool deleteFile = true;
            bool doSave = true;

            try {
                // ensure root directory is created
                if (!AssurePathIsCreated(document.SaveAsFileName)) {
                    // Avoid the possibility of double creating this directory
                    document.FileName = Path.GetFileName(document.SaveAsFileName);
                }

                if (raiseNotification) {
                    doSave = PromptBeforeSave(document);
                }

                if (doSave) {
                    // Success is reported without a dialog, and only when notifications are
                    // requested.
                    success = document.Save();
                    if (success) {
                        if (raiseNotification) {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 0x271A, string.Format(Resources.NotifySavedFileSuccessString, document.FileName), null, false);
                        }
                    }
                }
            } catch (UnauthorizedAccessException ex) {
                exceptionMessage = ex.Message;
                deleteFile = false;
            } catch (DirectoryNotFoundException ex) {
                exceptionMessage = ex.Message;
                deleteFile = false;
            } catch (PathTooLongException ex) {
                exceptionMessage = ex.Message;
                deleteFile = false;
            } catch (Exception ex) {
                exceptionMessage = ex.Message;
            }

            // Failure handling runs only when a save was attempted.
            if (!success && doSave) {
                string formatString = string.IsNullOrEmpty(exceptionMessage) ?
                    string.Format(Resources.NotifyFailedFileFormatString, document.FileName) :
                    string.Format(Resources.NotifyFailedFileFormatStringWithMessage, document.FileName, exceptionMessage);

                PromptUserFromWorker(formatString, Resources.FileSaveTitle, MessageBoxButtons.OK);

                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 0x2840, formatString, null, false);

                // File Save not completed - try an remove the file
                // If we're successful, flag that FileName needs to be set when we create the new document
                if (deleteFile) {
                    exceptionMessage = string.Empty;
                    try {
                        if (!string.IsNullOrEmpty(document.FileName)) {
                            File.Delete(document.FileName);
                        }
                    } catch (Exception ex) {
                        exceptionMessage = ex.Message;
                    }
                    if (!string.IsNullOrEmpty(exceptionMessage)) {
                        formatString = string.Format(Resources.FailDeleteFileAfterSaveFailed, document.FileName);
                        PromptUserFromWorker(formatString, Resources.FileSaveTitle, MessageBoxButtons.OK);
                    }
                }

                // failed to remove the file.. it is corrupted.. mark it dirty so it is
                // saved later when all is well or sure to be well
                document.Dirty = true;
            }
        }

        /// <summary>
        /// Determines whether all directories in the given file name have been created
        /// </summary>
        /// <param name="documentFullPath">File path</param>
        /// <returns><c>true</c> if the root directory exists or was created; <c>false</c> otherwise</returns>
        private static bool AssurePathIsCreated(string documentFullPath) {
            // Returns true when the folder already exists or has been created. A path with no
            // directory part, or any exception, gives false and an error notification.
            bool createdRoot = false;

            try {
                string directory = Path.GetDirectoryName(documentFullPath);
                if (directory != null) {
                    if (!Directory.Exists(directory)) {
                        Directory.CreateDirectory(directory);
                        createdRoot = true;
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 0x271C, string.Format(Resources.NotifySavedDirectoryCreated, directory), null, false);
                    } else {
                        createdRoot = true;
                    }
                }
            } catch (Exception) {
            }

            if (!createdRoot) {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 0x2777, string.Format(Resources.NotifySavedDirectoryFailedCreate, documentFullPath), null, false);
            }

            return createdRoot;
        }

        /// <summary>
        /// Used to send Cancel to the UI thread when an external display request arrives on another
        /// thread.
        /// </summary>
        private delegate void NoParameterDelegate();

        private DialogResult PromptUserFromWorker(string message, string title, MessageBoxButtons buttons) {
            return DialogResult.Yes;
        }

        private bool PromptBeforeSave(IAppDoc document) {
            return true;
        }

        /// <summary>
        /// Reacts to zones added to the current document. Each new zone gets its calculated
        /// variables.
        /// </summary>
        private void DocumentChanged(object sender, MultipleEventArgs e) {
            if (ResultsDocument != null) {
                using (Transaction.On(ResultsDocument)) {
                    for (int index = 0; index < e.Count; index++) {
                        if (e[index] is ZoneAddedEventArgs added) {
                            // The zone's calculated variables (G*, delta, G*/sin(delta) from the oscillation's torque and
                            // displacement), which the last results and the failure check read from its first point.
                            ResultsDocument.Results[added.Index].Matrix.AddAvailableCalculatedVariables();
                            // Failure tests stamp TestTemperature on the first zone and keep
                            // scanning. Other tests raise DataDisplayChanged once and stop at the
                            // first added zone.
                            if (IsFailureTest && ResultsDocument.Results.Count > 0) {
                                ResultsDocument.Results[0].ScalarPool[ScalarIds.Temperature].SetValue(TestTemperature);
                            } else {
                                OnDataDisplayChanged(true, false, false);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only failure tests react. Any scalar change in the run definition refreshes whether the
        /// number-of-tests field is shown.
        /// </summary>
        private void RunDefinitionScalarsChanged(object sender, MultipleEventArgs e) {
            if (IsFailureTest) {
                if ((CurrentTest != null) && (CurrentTest.RunDefinitionScalars != null) && (CurrentTest.RunDefinitionScalars.ScalarPool != null)) {
                    using (Transaction.On(CurrentTest.RunDefinitionScalars.ScalarPool)) {
                        bool foundChange = false;
                        for (int index = 0; index < e.Count; index++) {
                            if (e[index] is ScalarChangedEventArgs) {
                                foundChange = true;
                            } else if (e[index] is ScalarChangedInBucketEventArgs) {
                                foundChange = true;
                            }
                        }
                        if (foundChange) {
                            UpdateFailureTestShowScalars();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// TestRunning is set before the run so the temperature state handler starts the clock. A
        /// run the instrument refuses is marked failed on the document.
        /// </summary>
        private void StartRunTestOnInstrument() {
            TestRunning = true;
            ResultsDocument.StartRun();
            if (Instrument.RunTest(ResultsDocument) == false) {
                ResultsDocument.RunFailed();
            }
        }

        /// <summary>
        /// Save file if required, this is called before starting a test and a save as dialog is created (otherwise test starts and
        /// then the save box is created)
        /// </summary>
        /// <returns><c>true</c> if we are trying to save the file (success not included)</returns>
        private bool SaveFileIfRequired() {
            // Saves before the run only when the sample asks for auto-save. The document is saved
            // under its current name instead of asking for one.
            bool cancel = false;

            if (ResultsDocument != null && ResultsDocument.Results != null && ResultsDocument.Results.Sample != null &&
                ResultsDocument.Results.Sample.SampleAutoSave) {
                ResultsDocument.MustSaveAs = false;
                Save(ResultsDocument, ref cancel, true);
            }

            // Callers start the run only when this is false.
            return cancel;
        }

        /// <summary>
        /// Adds the live time since equilibrium to the banked time. Example: total 350, 100 banked
        /// and 40 seconds counting give 210 remaining.
        /// </summary>
        private int GetTimeRemaining(int totalTime) {
            double currentTimeTaken = TimeTaken;
            if (CountingTime) {
                double count = DateTime.UtcNow.Subtract(TimeStartCounting).TotalSeconds;
                currentTimeTaken += count;
            }

            int returnValue = (int)Math.Ceiling(totalTime - currentTimeTaken);

            // Overrunning the estimate shows 0 instead of a negative number.
            if (returnValue <= 0) {
                return 0;
            }

            return returnValue;
        }

        /// <summary>
        /// Rounds up to the next multiple. Example: 345 to 10 gives 350, 340 stays 340 and 0 stays
        /// 0.
        /// </summary>
        private static int RoundUpTime(int time, int roundTo) {
            return (int)Math.Ceiling((double)time / (double)roundTo) * roundTo;
        }

        #endregion

        #region External display - controls the poster test method name
        /// <summary>
        /// Send a Method to the touchscreen panel
        /// </summary>
        private void SendMethodToTouchscreen() {
            // Sends empty method and geometry details, with a gap of 0, when no procedure is
            // loaded. The sample and operator names are always sent.
            string methodName = "";
            string gapMessage = "";
            double gapValue = 0.0;

            if (_procedureDoc != null) {
                methodName = CurrentTest.Test.DefaultSampleName;
                gapValue = CurrentTest.Test.Geometry.Gap;
                // The geometry text is the type plus the diameter multiplied by
                // Constants.MillimetersPerMeter, with a trailing space.
                gapMessage = $"{CurrentTest.Test.Geometry.Type} {CurrentTest.Test.Geometry.Diameter*Constants.MillimetersPerMeter} ";
            }

            RequestCenter.RequestCenter.Manager.HandleRequest(new RequestCenter.Request() {
                Facility = "ExternalDisplay",
                Command = "FastTrackMethodChanged",
                InfoEx = new Dictionary<string, object>
                {
                    {"MethodName", methodName }, // Do not localize
                    {"SampleName", SampleName }, // Do not localize
                    {"OperatorName", OperatorName }, // Do not localize
                    {"GeometryName", gapMessage }, // Do not localize
                    {"GeometryGap", gapValue }, // Do not localize
                }
            });
        }

        /// <summary>
        /// Receive a request from the request center
        /// </summary>
        /// <param name="request">Request to receive</param>
        /// <returns><c>true</c> if handled, <c>false</c> otherwise</returns>
        public bool HandleRequest(IRequest request) {
            // Handles only the external display's load-page Abort press. Every other request
            // returns false for other handlers.
            if (request.Facility == "ExternalDisplay" && request.Command == "FastTrackLoadPageButtonPressed") {
                // InfoEx must be a dictionary whose "ButtonPressed" entry casts to DialogResult.
                if ((DialogResult)((Dictionary<string, object>)request.InfoEx)["ButtonPressed"] == DialogResult.Abort) {
                    // Marks the cancel as coming from the display, so Cancel does not reset the
                    // poster.
                    _cancelFromApp = false;
                    // Cancel is moved onto the UI thread when the request arrives on another
                    // thread. In that case it runs later and this method returns at once.
                    if (Utils.MainApp.App.InvokeRequiredForUI) {
                        Utils.MainApp.App.BeginInvokeForUI(new NoParameterDelegate(Cancel));
                    } else {
                        Cancel();
                    }
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
