using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using CalroVex.InstrumentMercuryDsc.Nodes;
using Prism.Mvvm;
using RequestCenter;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercuryDSCCalibrationService;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using static CalroVex.Utils.MainApp;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Verifications and Calibrations View Model for Cell Constant on the Autocal view
    /// </summary>
    internal class CellConstantAutoCalViewModel : AutoCalibrationBase<ICalibrationService>, ICellConstantAutoCalViewModel, IRequestHandler
    {
        #region Member Variables
        // local vars for holding signals and default command for add/remove buttons
        private List<KeyValuePair<int, string>> _verificationSignals;
        private List<KeyValuePair<int, string>> _calibrationSignals;

        // holds the values to be passed into calibration objects
        private readonly IDscCalibrationService _dscCalibrationService = null;

        // Property Setters hit multiple times when set so this is a control boolean
        private bool _haltNotifications;

        // Track the checked properties that don't belong to anything
        private bool _calIfVerifyFailsChecked;

        private IDscTest _commonTest = null;

        private bool _isothermalChecked;

        // select
        private ITest _selectedItemGrid1;

        /// <summary>
        /// Selected item for grid 2.
        /// </summary>
        private ITest _selectedItemGrid2;

        private bool _verificationRadioChecked;

        private bool _verifyAfterCalChecked;

        /// <summary>
        /// Global segments to be used throughout the calibration
        /// </summary>
        private RampSegment _globalRampSegment;

        private IsoThermalSegment _globalIsoSegment;
        #endregion

        #region Constructors

        /// <summary>
        /// AutoCal VM constructor
        /// </summary>
        /// <param name="instrumentService"></param>
        /// <param name="testService"></param>
        /// <param name="unitsService"></param>
        public CellConstantAutoCalViewModel(IMercuryInstrument instrumentService, ITestService testService, IUnitsService unitsService) : base(instrumentService, testService, unitsService)
        {
            // This sets the backing field rather than the property, so the setter's list handling
            // does not run before _dscCalibrationService is assigned on the next line.
            _calibrationRadioChecked = true; //So a property is bound to

            // This is null when Model is not an IDscCalibrationService, and most members below
            // dereference it without a check.
            _dscCalibrationService = Model as IDscCalibrationService;
            Initialize();
            TestService.PropertyChanged += (sender, args) =>
            {
                // Only the limits are copied from the service's segment source, never Value, so
                // the shared temperatures the user chose survive a source refresh.
                if (args.PropertyName == "SegmentSource")
                {
                    var rampSegment = (RampSegment)TestService.SegmentSource.FirstOrDefault(x => x.Type == SegmentType.Ramp);
                    var isoSegment = (IsoThermalSegment)TestService.SegmentSource.FirstOrDefault(x => x.Type == SegmentType.Isothermal);
                    // Both globals can still be null here, because the ramp global is set only
                    // when the template has a ramp segment.
                    if (rampSegment != null && GlobalRampSegment != null)
                    {
                        GlobalRampSegment.MinValue = rampSegment.MinValue; GlobalRampSegment.MaxValue = rampSegment.MaxValue;
                        GlobalRampSegment.MinValue2 = rampSegment.MinValue2; GlobalRampSegment.MaxValue2 = rampSegment.MaxValue2;
                        // Validation is rerun because narrowed limits can leave the current Value
                        // out of range.
                        GlobalRampSegment.ValidateProperties();
                    }
                    if (isoSegment != null && GlobalIsoSegment != null)
                    {
                        GlobalIsoSegment.MinValue = isoSegment.MinValue; GlobalIsoSegment.MaxValue = isoSegment.MaxValue;
                        GlobalIsoSegment.ValidateProperties();
                    }
                }
            };

            // Monitor when the user switches to multi sample mode
            InstrumentService.Cortex.PropertyChanged += Cortex_PropertyChanged;
            // Registering here lets HandleRequest receive requests from the request center for as
            // long as this instance lives.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }

        public bool HandleRequest(IRequest request)
        {

            // Requests for any other facility are declined with false so other handlers can take
            // them.
            if (!request.Facility.Equals("CalibrationService") && !request.Facility.Equals("AutoCalibrationTabView"))
            {
                return false;
            }
            var handled = false;

            // The radio change runs through the UI dispatcher because it raises bound property
            // notifications and rebuilds the test lists.
            App.InvokeForUI(new NoArgumentDelgate(() =>
            {
                // Only "KCell" is acted on; any other command from an accepted facility still
                // returns false.
                if (request.Command == "KCell")
                {
                    CalibrationRadioChecked = true;
                    handled = true;
                }
            }));
            return handled;
        }

        private delegate void NoArgumentDelgate();

        #endregion

        #region Private Methods

        /// <summary>
        /// Reacts to changes in the Cortex object, currently just monitoring multisample mode switch
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cortex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // See if the user switched sample a's in/out state
            if (e.PropertyName == "UseSampleA" && InstrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                ((IDscProcedure)CommonTest.Procedure).UseSampleA = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleA;
            }
            // See if the user switched sample b's in/out state
            if (e.PropertyName == "UseSampleB" && InstrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                ((IDscProcedure)CommonTest.Procedure).UseSampleB = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleB;
            }
            // See if the user switched sample c's in/out state
            if (e.PropertyName == "UseSampleC" && InstrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                ((IDscProcedure)CommonTest.Procedure).UseSampleC = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleC;
            }
        }
        #endregion

        #region Public Methods/Properties

        /// <summary>
        /// This runs from the constructor and again on "ReInitialize". It rebuilds the template,
        /// the shared segments, the signal lists and the calibration list.
        /// </summary>
        private void Initialize()
        {
            // set up the Common Test (Template Panel)
            var calTest = (IDscTest)TestService.CreateTest(MercuryTestStatus.Idle); // file already has all properties

            // These defaults are 0.1 for temperature and 2.0 for enthalpy.
            // LoadPropAndCommonWithTest falls back to the same numbers when no verification tests
            // exist.
            calTest.VerificationCriteriaTemperature = 0.1f;     // updated from autocal configurator
            calTest.VerificationCriteriaEnthalpy = 2.0f;        // updated from autocal configurator
            calTest.Status = MercuryTestStatus.Passed;          // forces the "need to save" to activate
            //Replace the calTest's procedure with a fresh one
            calTest.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.KCalibration, calTest.UpperLimit, calTest.LowerLimit)); //init to Calibration
            calTest.TestType = MercuryProcedureType.KCalibration;
            // Assigning through the property disposes any previous template, picks StandardList[0]
            // and subscribes to changes. A test with an empty StandardList would throw here.
            CommonTest = calTest; // sets off INotifyPropertyChanged and loads serial number, pan type, etc

            // if multi sample mode is on, load the sample state from the file
            if (InstrumentService.Cortex is DSCMultiSampleCortexNode cortex)
            {
                ((IDscProcedure)CommonTest.Procedure).UseSampleA = cortex.UseSampleA;
                ((IDscProcedure)CommonTest.Procedure).UseSampleB = cortex.UseSampleB;
                ((IDscProcedure)CommonTest.Procedure).UseSampleC = cortex.UseSampleC;
            }

            // Default some values for the checkboxes
            GlobalIsoSegment = new IsoThermalSegment(UnitsService, InstrumentService, 1.0);

            // The ramp global is only created when the template has a ramp segment. Later ramp
            // handling calls First() and assumes one exists.
            var temp = (RampSegment)CommonTest.Procedure.Segments.FirstOrDefault(x => x is RampSegment);
            if (temp != null)
            {
                // This is a clone, so editing the global does not edit the template directly.
                // Changes reach the template only through GlobalRampSegmentOnPropertyChanged.
                GlobalRampSegment = (RampSegment)temp.Clone();
            }

            // The calibration signal set is captured once here. Every conversion into a
            // calibration test reuses it.
            _calibrationSignals = new List<KeyValuePair<int, string>>(((ITest)CommonTest.Clone()).Procedure.Signals);

            // initialize commands
            DataGridAddCommand = new StrongDelegateCommand<object>(OnDataGridAddCommand);
            DataGridRemoveCommand = new StrongDelegateCommand<object>(OnDataGridRemoveCommand);

            // Set up the test lists in the model
            _dscCalibrationService.CellConstantCalTests = new List<ITest>() { CommonTest.Clone() as ITest };

            // create the verification tests
            var verifyTest = TestService.CreateNew();

            // The verification procedure uses the calibration template's limits. The throwaway
            // test exists only to capture the verification signal set.
            verifyTest.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.Verification, calTest.UpperLimit, calTest.LowerLimit));

            _verificationSignals = new List<KeyValuePair<int, string>>(verifyTest.Procedure.Signals);
        }

        /// <summary>
        /// Gets or sets the selected item in the grid 1.
        /// </summary>
        public ITest SelectedItemGrid1
        {
            get
            {
                return _selectedItemGrid1;
            }
            set
            {
                _selectedItemGrid1 = value;
                RaisePropertyChanged("SelectedItemGrid1");
            }
        }

        /// <summary>
        /// Gets or sets the selected item in the grid 2.
        /// </summary>
        public ITest SelectedItemGrid2
        {
            get
            {
                return _selectedItemGrid2;
            }
            set
            {
                _selectedItemGrid2 = value;
                RaisePropertyChanged("SelectedItemGrid2");
            }
        }

        /// <summary>
        /// Gets or sets the common test for new tests.
        /// </summary>
        public IDscTest CommonTest
        {
            get
            {
                return _commonTest;
            }
            set
            {
                if (_commonTest != null)
                {
                    _commonTest.PropertyChanged -= CommonTestOnPropertyChanged;
                    _commonTest.Dispose();
                }
                _commonTest = value;
                if (_commonTest != null)
                {
                    // Every new template is reset to the first standard, even when the incoming
                    // test carried a different one.
                    CommonTest.Standard = CommonTest.StandardList[0];
                    _commonTest.PropertyChanged += CommonTestOnPropertyChanged;
                }

                RaisePropertyChanged("CommonTest");
            }
        }

        /// <summary>
        /// Gets or sets the data grid add/remove commands.
        /// </summary>
        public ICommand DataGridAddCommand { get; set; }
        public ICommand DataGridRemoveCommand { get; set; }

        /// <summary>
        /// Calibration radio button state.
        /// </summary>
        private bool _calibrationRadioChecked;
        public bool CalibrationRadioChecked
        {
            get
            {
                return _calibrationRadioChecked;
            }
            set
            {
                // Without this guard, reselecting the same radio would wipe the opposite list and
                // the follow-up options again.
                if (_calibrationRadioChecked == value) { return; } // no need to do anything when nothing is changing
                _calibrationRadioChecked = value;
                RaisePropertyChanged("CalibrationRadioChecked");

                // The mode flag is written whether the value turns on or off. The list rebuilding
                // below only happens on the way on.
                if (Model is IDscCalibrationService service)
                {
                    service.CellConstantCalCalibrationMode = value;
                }
                //If calibration turns on and there's no calibration tests to make sure there's no nullpointer in the loader
                if (value)
                {
                    //Populate Calibration tests from Verification tests
                    if (_dscCalibrationService.CellConstantCalTests == null || _dscCalibrationService.CellConstantCalTests.Count == 0)
                    {
                        // Existing verification tests are converted one for one, so the replicate
                        // count carries over to calibration.
                        if (_dscCalibrationService.CellConstantVerifyTests != null && _dscCalibrationService.CellConstantVerifyTests.Count != 0)
                        {
                            CloneVerTestsIntoCal();
                        }
                        else
                        {
                            // With nothing to convert, one calibration test is built from the
                            // template with calibration signals and the first standard.
                            var tests = new List<ITest>() { CommonTest.Clone() as ITest };
                            tests[0].TestTypeField(MercuryProcedureType.CellConstantCalibration);
                            tests[0].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.CellConstantCalibration);
                            tests[0].Standard = CommonTest.StandardList[0];
                            tests[0].Procedure.Signals = _calibrationSignals.ToArray();
                            _dscCalibrationService.CellConstantCalTests = tests;
                        }
                    }
                    //Set the current mode to Calibration Mode
                    _dscCalibrationService.CellConstantVerifyTests = null;
                    _calIfVerifyFailsChecked = false;
                    _dscCalibrationService.CellConstVerifyCalIfFail = false;
                    RaisePropertyChanged("CalIfVerifyFailsChecked");
                    // The verify-after-calibration flag in the model is cleared, but
                    // _verifyAfterCalChecked is left unchanged here.
                    _dscCalibrationService.CellConstCalVerifyAfterCal = false;
                }
            }
        }

        /// <summary>
        /// Verification radio button state.
        /// </summary>
        public bool VerificationRadioChecked
        {
            get
            {
                return _verificationRadioChecked;
            }
            set
            {
                if (_verificationRadioChecked == value) { return; } // no need to do anything when nothing is changing
                _verificationRadioChecked = value;
                RaisePropertyChanged("VerificationRadioChecked");

                if (value)
                {
                    //Populate Verification tests from Calibration tests
                    if (_dscCalibrationService.CellConstantVerifyTests == null || _dscCalibrationService.CellConstantVerifyTests.Count == 0)
                    {

                        // This mirrors the calibration branch: existing calibration tests are
                        // converted, otherwise one verification test is made from the template.
                        if (_dscCalibrationService.CellConstantCalTests != null && _dscCalibrationService.CellConstantCalTests.Count != 0)
                        {
                            CloneCalTestsIntoVerify();
                        }
                        else
                        {
                            _dscCalibrationService.CellConstantVerifyTests = new List<ITest>() { CommonTest.Clone() as ITest };
                            _dscCalibrationService.CellConstantVerifyTests[0].TestTypeField(MercuryProcedureType.Verification);
                            _dscCalibrationService.CellConstantVerifyTests[0].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.Verification);
                            _dscCalibrationService.CellConstantVerifyTests[0].Standard = CommonTest.StandardList[0];
                            _dscCalibrationService.CellConstantVerifyTests[0].Procedure.Signals = _verificationSignals.ToArray();
                        }
                    }
                    //Set the current mode to Verification mode
                    _dscCalibrationService.CellConstantCalTests = null;
                    _verifyAfterCalChecked = false;
                    RaisePropertyChanged("VerifyAfterCalChecked");
                    _dscCalibrationService.CellConstCalVerifyAfterCal = false;
                }
            }
        }

        /// <summary>
        /// Verify after cal checked state.
        /// </summary>
        public bool VerifyAfterCalChecked
        {
            get
            {
                return _verifyAfterCalChecked;
            }
            set
            {
                _verifyAfterCalChecked = value;
                if (_verifyAfterCalChecked)
                {
                    // Verify-after-calibration reuses the calibration tests as verification tests,
                    // replicate for replicate, but only while calibration mode is selected.
                    if (_dscCalibrationService.CellConstantCalTests != null && CalibrationRadioChecked)
                    {
                        CloneCalTestsIntoVerify();
                    }
                    //Populate Verify after cal with Cal tests if it exists
                }
                else
                {
                    // Unchecking discards the follow-up verification tests entirely. Rechecking
                    // rebuilds them from the calibration list.
                    _dscCalibrationService.CellConstantVerifyTests = null;  //else set tests to null
                }
                _dscCalibrationService.CellConstCalVerifyAfterCal = value;
                RaisePropertyChanged("VerifyAfterCalChecked");  //So undo/redo conditions are met
            }
        }

        /// <summary>
        /// Clones current Cal tests giving them the correct verify test signals
        /// </summary>
        private void CloneCalTestsIntoVerify()
        {
            // The verification list is rebuilt from scratch, so earlier verification edits are
            // lost. A null calibration list throws on the Count access.
            _dscCalibrationService.CellConstantVerifyTests = new List<ITest>();
            for (int i = 0; i < _dscCalibrationService.CellConstantCalTests.Count; i++)
            {
                _dscCalibrationService.CellConstantVerifyTests.Add(_dscCalibrationService.CellConstantCalTests[i].Clone() as ITest);
                _dscCalibrationService.CellConstantVerifyTests[i].TestTypeField(MercuryProcedureType.Verification);
                _dscCalibrationService.CellConstantVerifyTests[i].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.Verification);
                // Signals are swapped for the captured verification set, because cloned tests
                // still carry calibration signals.
                _dscCalibrationService.CellConstantVerifyTests[i].Procedure.Signals = _verificationSignals.ToArray();
            }
        }

        /// <summary>
        /// Clones current verification tests to calibration tests and resets the signals to cal signals
        /// </summary>
        private void CloneVerTestsIntoCal()
        {
            // This replaces the calibration list outright. It expects a non-null verification
            // list.
            _dscCalibrationService.CellConstantCalTests = new List<ITest>();
            for (int i = 0; i < _dscCalibrationService.CellConstantVerifyTests.Count; i++)
            {
                _dscCalibrationService.CellConstantCalTests.Add(_dscCalibrationService.CellConstantVerifyTests[i].Clone() as ITest);
                _dscCalibrationService.CellConstantCalTests[i].TestTypeField(MercuryProcedureType.KCalibration);
                _dscCalibrationService.CellConstantCalTests[i].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.KCalibration);

                _dscCalibrationService.CellConstantCalTests[i].Procedure.Signals = _calibrationSignals.ToArray();
            }
        }


        /// <summary>
        /// Verify if _calIfVerifyFailsChecked.
        /// </summary>
        public bool CalIfVerifyFailsChecked
        {
            get
            {
                return _calIfVerifyFailsChecked;
            }
            set
            {
                _calIfVerifyFailsChecked = value;
                _dscCalibrationService.CellConstVerifyCalIfFail = value;
                if (_calIfVerifyFailsChecked)
                {

                    // In verification mode, the fallback calibration tests are copies of the
                    // verification tests with calibration type and signals.
                    if (VerificationRadioChecked)               //If this is checked and verification radio selected, 
                    {
                        CloneVerTestsIntoCal();//Put Verification Tests into Cal Test list
                    }
                }
                else
                {
                    // Unchecking drops the fallback calibration list in any mode, including
                    // calibration mode.
                    _dscCalibrationService.CellConstantCalTests = null;//clear calibration tests
                }
                RaisePropertyChanged("CalIfVerifyFailsChecked");
            }
        }

        /// <summary>
        /// Gets or sets the isotherm checked state
        /// </summary>
        public bool IsothermChecked
        {
            get
            {
                return _isothermalChecked;
            }
            set
            {
                // CheckBox2 marks whether a test takes the shared isothermal value. It is pushed
                // to the template and to every test in both lists.
                _isothermalChecked = value;
                RaisePropertyChanged("IsothermChecked");
                CommonTest.CheckBox2 = value;
                if (_dscCalibrationService.CellConstantCalTests != null)
                {
                    foreach (var test in _dscCalibrationService.CellConstantCalTests)
                    {
                        test.CheckBox2 = value;
                    }
                }
                if (_dscCalibrationService.CellConstantVerifyTests != null)
                {
                    foreach (var verifyTest in _dscCalibrationService.CellConstantVerifyTests)
                    {
                        verifyTest.CheckBox2 = value;
                    }
                }
                // Turning the isotherm on re-applies the shared value now, because the iso handler
                // only updates tests whose CheckBox2 is set.
                if (value) { GlobalIsoSegmentOnPropertyChanged(null, null); }

            }
        }

        public RampSegment GlobalRampSegment
        {
            get
            {
                return _globalRampSegment;
            }
            set
            {
                // Only one global segment is subscribed at a time. Assigning null would throw on
                // the subscribe line below.
                if (_globalRampSegment != null) { _globalRampSegment.PropertyChanged -= GlobalRampSegmentOnPropertyChanged; }
                _globalRampSegment = value;
                _globalRampSegment.PropertyChanged += GlobalRampSegmentOnPropertyChanged;
                // This forces an immediate push of the new segment's value into the template and
                // all tests. Null event arguments mean "apply regardless of which property
                // changed".
                GlobalRampSegmentOnPropertyChanged(null, null);
                RaisePropertyChanged("GlobalRampSegment"); //Required so that redo and saving know that autocal target temp changed
            }
        }

        public IsoThermalSegment GlobalIsoSegment
        {
            get
            {
                return _globalIsoSegment;
            }
            set
            {
                if (_globalIsoSegment != null) { _globalIsoSegment.PropertyChanged -= GlobalIsoSegmentOnPropertyChanged; }
                _globalIsoSegment = value;
                _globalIsoSegment.PropertyChanged += GlobalIsoSegmentOnPropertyChanged;
                // The same forced push happens for the isothermal value, limited to tests with
                // CheckBox2 set.
                GlobalIsoSegmentOnPropertyChanged(null, null);
                RaisePropertyChanged("GlobalIsoSegment"); // Required so that redo and saving know that autocal isothermal temp changed
            }
        }


        private void GlobalIsoSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a change to Value is propagated. Limit or validation changes on the global
            // segment are ignored.
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != "Value") { return; }

            //Apply to Template 1st Segment. Template segments don't different until after execution
            if (CommonTest.Procedure.Segments.OfType<IsoThermalSegment>().Any())
            {
                // Only the first isothermal segment of each procedure receives the shared value.
                CommonTest.Procedure.Segments.OfType<IsoThermalSegment>().First().Value = GlobalIsoSegment.Value;
            }

            //Apply to Calibration Tests iso segments
            if (_dscCalibrationService.CellConstantCalTests != null)
            {
                // Tests without the isotherm checkbox, or without an isothermal segment, keep
                // their own value.
                foreach (var test in _dscCalibrationService.CellConstantCalTests.Where(test => test.CheckBox2).Where(test => test.Procedure.Segments.OfType<IsoThermalSegment>().Any()))
                {
                    test.Procedure.Segments.OfType<IsoThermalSegment>().First().Value = GlobalIsoSegment.Value;
                }
            }

            //Apply to Verification Tests iso segments
            if (_dscCalibrationService.CellConstantVerifyTests != null)
            {
                foreach (var test in _dscCalibrationService.CellConstantVerifyTests.Where(test => test.CheckBox2).Where(test => test.Procedure.Segments.OfType<IsoThermalSegment>().Any()))
                {
                    test.Procedure.Segments.OfType<IsoThermalSegment>().First().Value = GlobalIsoSegment.Value;
                }
            }
        }
        private void GlobalRampSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != "Value") { return; }

            //Apply to Template 1st Segment. Template segments don't different until after execution
            CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value = GlobalRampSegment.Value;

            //Apply to Calibration Tests ramp segments

            if (_dscCalibrationService.CellConstantCalTests != null)
            {
                foreach (var test in _dscCalibrationService.CellConstantCalTests)
                {
                    test.Procedure.Segments.OfType<RampSegment>().First().Value = GlobalRampSegment.Value;
                    // Recalculating the template parameters after the ramp value changes keeps
                    // each test's derived template in step with the new target.
                    test.RecalculateTemplateParams.Execute(null);
                }
            }

            //Apply to Verification tests ramp segments
            if (_dscCalibrationService.CellConstantVerifyTests != null)
            {
                foreach (var test in _dscCalibrationService.CellConstantVerifyTests)
                {
                    test.Procedure.Segments.OfType<RampSegment>().First().Value = GlobalRampSegment.Value;
                    test.RecalculateTemplateParams.Execute(null);
                }
            }
        }
        /// <summary>
        /// Checks to see if the passed argument is a calibration parameter
        /// </summary>
        /// <param name="arg">Parameter to check</param>
        /// <returns>true if it is a calibration parameter, false if a verification parameter</returns>
        private static bool IsCalibrationGridParam(string arg)
        {
            // Any grid name not listed here is treated as a verification grid.
            return (arg == "CalibrationRadioDataGrid" || arg == "CalibrationCheckBoxDataGrid"
                || arg == "CalibrationFirstDataGrid" || arg == "CalibrationAfterDataGrid");
        }

        /// <summary>
        /// data grid add command for the list of tests
        /// </summary>
        /// <param name="arg"></param>
        private void OnDataGridAddCommand(object arg)
        {
            if (!(arg is string))
            {
                return;
            }

            // determine which test list this refers to - calibration or verification
            var testList = IsCalibrationGridParam((string)arg) ? _dscCalibrationService.CellConstantCalTests : _dscCalibrationService.CellConstantVerifyTests;
            // Grid 1 holds the calibration selection and grid 2 the verification selection,
            // matching the list chosen above.
            var selectedItem = IsCalibrationGridParam((string)arg) ? SelectedItemGrid1 : SelectedItemGrid2;

            // create a new list for testing purposes
            var newtestList = new List<ITest>();

            // Case of empty list, this can happen when the user unchecks the box to put a test first
            if (testList.Count == 0)
            {
                testList = new List<ITest>() { CommonTest.Clone() as ITest };
                if (!IsCalibrationGridParam((string)arg))
                {
                    testList[0].TestTypeField(MercuryProcedureType.Verification);
                    testList[0].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.Verification);
                    testList[0].Procedure.Signals = _verificationSignals.ToArray();
                }
            }
            else
            {
                // A copy is built so the model sees a new list instance on assignment.
                newtestList = new List<ITest>(testList);
            }

            // two cases - adding after selected (based on grid param) or to the end
            newtestList.Add(selectedItem != null ? selectedItem.Clone() as ITest : testList.Last().Clone() as ITest);

            // update the list in the model, propogates changes to viewmodel
            if (IsCalibrationGridParam((string)arg))
            {
                _dscCalibrationService.CellConstantCalTests = newtestList;
            }
            else
            {
                _dscCalibrationService.CellConstantVerifyTests = newtestList;
            }
        }

        /// <summary>
        /// data grid remove command for the list of tests
        /// </summary>
        /// <param name="arg"></param>
        private void OnDataGridRemoveCommand(object arg)
        {
            if (!(arg is string))
            {
                return;
            }


            // determine which test list this refers to - calibration or verification
            var testList = IsCalibrationGridParam((string)arg) ? _dscCalibrationService.CellConstantCalTests : _dscCalibrationService.CellConstantVerifyTests;
            var selectedItem = IsCalibrationGridParam((string)arg) ? SelectedItemGrid1 : SelectedItemGrid2;

            //Copy of test replicates
            var newtestList = new List<ITest>(testList);
            if (newtestList.Count != 0)
            {
                // Removing a selection that is not in this list leaves the list unchanged. The
                // result is still reassigned.
                newtestList.Remove(selectedItem ?? testList.Last()); // default to end if nothing is selected
            }

            // update the list in the model, propogates changes to viewmodel
            if (IsCalibrationGridParam((string)arg))
            {
                _dscCalibrationService.CellConstantCalTests = newtestList;
            }
            else
            {
                _dscCalibrationService.CellConstantVerifyTests = newtestList;
            }
        }

        /// <summary>
        /// property change - when one of the model lists change (number of tests changes)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e); // sets the current instrument serial number
            // After a last-used file loads, the view state is rebuilt from the loaded tests.
            if (e.PropertyName == "LastUsedLoaded")
            {
                LoadInTests();
            }
            if (e.PropertyName == "ReInitialize")
            {
                Initialize();
            }
        }

        private void CommonTestOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // This is suppressed while LoadPropAndCommonWithTest swaps the template, so its
            // half-built state is not copied onto the loaded tests.
            if (_haltNotifications) { return; }

            if (_dscCalibrationService.CellConstantCalTests != null)
            {
                foreach (IDscTest test in _dscCalibrationService.CellConstantCalTests)
                {
                    test.SampleName = CommonTest.SampleName;
                    test.Operator = CommonTest.Operator;
                    test.Project = CommonTest.Project;
                    test.Comments = CommonTest.Comments;
                    test.SelectedPanType = CommonTest.SelectedPanType;
                    test.ReferencePanNumber = CommonTest.ReferencePanNumber;
                    test.SelectedPanType = CommonTest.SelectedPanType;
                    // Pan masses are copied only for manual sampling and only when the template
                    // has a reference pan.
                    if (!InstrumentService.AutoSampler.IsEnabled && CommonTest.ReferencePan != null)
                    {
                        //Manual sampler doesn't require sample mass
                        test.ReferencePan.SampleMass = CommonTest.ReferencePan.SampleMass;
                        test.ReferencePan.PanMass = CommonTest.ReferencePan.PanMass;
                    }
                    test.VerificationCriteriaEnthalpy = CommonTest.VerificationCriteriaEnthalpy;
                    test.VerificationCriteriaTemperature = CommonTest.VerificationCriteriaTemperature;
                    // The ramp value is copied only on a "Procedure" change. Other template edits
                    // leave each test's ramp alone.
                    if (propertyChangedEventArgs.PropertyName == "Procedure")
                    {
                        test.Procedure.Segments.OfType<RampSegment>().First().Value = CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value;
                        // only applys to DSC test
                    }
                    ((IDscProcedure)test.Procedure).UseSampleA = ((IDscProcedure)CommonTest.Procedure).UseSampleA;
                    ((IDscProcedure)test.Procedure).UseSampleB = ((IDscProcedure)CommonTest.Procedure).UseSampleB;
                    ((IDscProcedure)test.Procedure).UseSampleC = ((IDscProcedure)CommonTest.Procedure).UseSampleC;
                }
            }
            if (_dscCalibrationService.CellConstantVerifyTests != null)
            {
                // Verification tests get the same header fields but no reference pan masses.
                foreach (IDscTest verifyTest in _dscCalibrationService.CellConstantVerifyTests)
                {
                    verifyTest.SampleName = CommonTest.SampleName;
                    verifyTest.Operator = CommonTest.Operator;
                    verifyTest.Project = CommonTest.Project;
                    verifyTest.Comments = CommonTest.Comments;
                    verifyTest.ReferencePanNumber = CommonTest.ReferencePanNumber;
                    verifyTest.SelectedPanType = CommonTest.SelectedPanType;

                    verifyTest.VerificationCriteriaEnthalpy = CommonTest.VerificationCriteriaEnthalpy;
                    verifyTest.VerificationCriteriaTemperature = CommonTest.VerificationCriteriaTemperature;
                    if (propertyChangedEventArgs.PropertyName == "Procedure")
                    {
                        verifyTest.Procedure.Segments.OfType<RampSegment>().First().Value = CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value;
                        // only applies to DSC test
                    }
                    ((IDscProcedure)verifyTest.Procedure).UseSampleA = ((IDscProcedure)CommonTest.Procedure).UseSampleA;
                    ((IDscProcedure)verifyTest.Procedure).UseSampleB = ((IDscProcedure)CommonTest.Procedure).UseSampleB;
                    ((IDscProcedure)verifyTest.Procedure).UseSampleC = ((IDscProcedure)CommonTest.Procedure).UseSampleC;
                }
            }
        }

        /// <summary>
        /// The calibration list takes precedence: its first test seeds the template, and the
        /// verification list is used only when the calibration list is empty.
        /// </summary>
        private void LoadInTests()
        {

            if (_dscCalibrationService.CellConstantCalTests != null && _dscCalibrationService.CellConstantCalTests.Count != 0)
            {
                LoadPropAndCommonWithTest((IDscTest)_dscCalibrationService.CellConstantCalTests[0]);
            }
            else if (_dscCalibrationService.CellConstantVerifyTests != null && _dscCalibrationService.CellConstantVerifyTests.Count != 0)
            {
                LoadPropAndCommonWithTest((IDscTest)_dscCalibrationService.CellConstantVerifyTests[0]);
            }

        }
        private void LoadPropAndCommonWithTest(IDscTest test)
        {
            // The flag stays set until the new template is in place. The global segment setters
            // below still push values into the lists.
            _haltNotifications = true;
            // This writes the backing field so the checkbox state is restored without rewriting
            // CheckBox2 on every test. An isotherm-checked test without an isothermal segment
            // throws on First().
            _isothermalChecked = test.CheckBox2;
            if (IsothermChecked)
            {
                var isoSegment = test.Procedure.Segments.OfType<IsoThermalSegment>().First();
                GlobalIsoSegment = (IsoThermalSegment)isoSegment.Clone();
            }

            var rampSegment = test.Procedure.Segments.OfType<RampSegment>().First();
            GlobalRampSegment = (RampSegment)rampSegment.Clone();

            // Backing fields are set directly so the radio and option setters do not rebuild or
            // null the lists that were just loaded. Calibration mode means there are calibration
            // tests that are not the verify-fails fallback.
            _calibrationRadioChecked = _dscCalibrationService.CellConstantCalTests != null && !_dscCalibrationService.CellConstVerifyCalIfFail && _dscCalibrationService.CellConstantCalTests.Count != 0;
            _verifyAfterCalChecked = _dscCalibrationService.CellConstCalVerifyAfterCal;
            // Verification mode means there are verification tests that are not follow-ups after
            // calibration.
            _verificationRadioChecked = _dscCalibrationService.CellConstantVerifyTests != null && !_dscCalibrationService.CellConstCalVerifyAfterCal && _dscCalibrationService.CellConstantVerifyTests.Count != 0;
            _calIfVerifyFailsChecked = _dscCalibrationService.CellConstVerifyCalIfFail;

            //DVF-64038: Tried putting this verification update logic in the model but it didn't work as expected (cal stoped updating once in verification mode)
            if (_dscCalibrationService.CellConstantVerifyTests != null && _dscCalibrationService.CellConstantVerifyTests.Count > 0)
            {
                // Criteria come from the first verification test when one exists. Otherwise the
                // 0.1 and 2.0 defaults are used.
                test.VerificationCriteriaTemperature = _dscCalibrationService.CellConstantVerifyTests[0].VerificationCriteriaTemperature;
                test.VerificationCriteriaEnthalpy = _dscCalibrationService.CellConstantVerifyTests[0].VerificationCriteriaEnthalpy;
            }
            else
            {
                test.VerificationCriteriaTemperature = 0.1f;
                test.VerificationCriteriaEnthalpy = 2.0f;
            }
            // A clone becomes the template, so edits to it do not alter the loaded test directly.
            CommonTest = test.Clone() as IDscTest;
            CommonTest.UpdateTemplate = true;   //Required to recalculate template script to get command for run estimate
            _haltNotifications = false;

            // update the multisample state, the file only contains a true or a false for sample a/b/c, not the multisample state
            if (InstrumentService.Cortex is DSCMultiSampleCortexNode cortex)
            {
                ((IDscProcedure)CommonTest.Procedure).UseSampleA = cortex.UseSampleA;
                ((IDscProcedure)CommonTest.Procedure).UseSampleB = cortex.UseSampleB;
                ((IDscProcedure)CommonTest.Procedure).UseSampleC = cortex.UseSampleC;
            }

            // Names are raised for every dependent binding, because the backing fields above were
            // changed without notification.
            RaisePropertyChanged("IsothermValue");
            RaisePropertyChanged("RampRate");
            RaisePropertyChanged("PreMeltChecked");
            RaisePropertyChanged("IsothermChecked");
            RaisePropertyChanged("CalibrationRadioChecked");
            RaisePropertyChanged("VerifyAfterCalChecked");
            RaisePropertyChanged("VerificationRadioChecked");
            RaisePropertyChanged("CalIfVerifyFailsChecked");
            RaisePropertyChanged("CommonTest");
        }

        #endregion

    }
}
