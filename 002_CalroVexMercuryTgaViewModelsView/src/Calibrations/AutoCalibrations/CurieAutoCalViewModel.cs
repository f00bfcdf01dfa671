/*
 * Keeps a template Curie test (CommonTest) and two lists of Curie tests on the TGA calibration
 * service, one for calibration and one for verification, and lets the screen edit them. Radio
 * properties pick the mode and drop the other list. Checkbox properties add the other list as a
 * follow-up run or a fallback. Switching copies tests across by cloning them, then changing each
 * clone's type, name, standard and signals. Edits to the ramp rate, the isotherm and the template
 * spread to both lists. When the model reports "LastUsedLoaded", the screen fields are rebuilt
 * from the first stored test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using RequestCenter;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercuryTGATestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonApplicationService;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    using System.ComponentModel;
    
    using CalroVex.MercuryCommonTestService.Model;
    
    using static CalroVex.Utils.MainApp;
    using CalroVex.MercuryTGACalibrationService;

    class CurieAutoCalViewModel : AutoCalibrationBase<ICalibrationService>, ICurieAutoCalViewModel, IRequestHandler
    {
        /// <summary>
        /// Model cast with "as", so it is null when Model does not implement
        /// ITgaCalibrationService; every list and flag below lives on this service, not on the view
        /// model.
        /// </summary>
        private readonly ITgaCalibrationService _tgaCalibrationService;
        private IApplicationService _applicationService;
        /// <summary>
        /// Copied into the template's VerificationCriteriaTemperature in Initialize, and from there
        /// into verification tests by CommonTestOnPropertyChanged.
        /// </summary>
        private readonly float _defaultDegreePlusMinusCriteria = 3.0f;
        /// <summary>
        /// Filled once in Initialize from a StandardVerifyCurie procedure and written into every
        /// test that is turned into a verification test.
        /// </summary>
        private List<KeyValuePair<int, string>> _verificationSignals;
        /// <summary>
        /// Filled once in Initialize from the CalibrationCurie template and written into every test
        /// that is turned into a calibration test.
        /// </summary>
        private List<KeyValuePair<int, string>> _calibrationSignals;
        /// <summary>
        /// Starts true to match Initialize, which seeds CurieCalTests with one test.
        /// </summary>
        private bool _calibrationRadioChecked = true;
        private bool _calIfVerifyFailsChecked;
        private ITest _commonTest;
        private bool _isothermalChecked = false;
        /// <summary>
        /// Written into isothermal segments as an "n3" string, so 1.0 becomes "1.000".
        /// </summary>
        private float _isoThermValue = 1.000f;
        private float _rampRate = 20f;
        /// <summary>
        /// Selection in the calibration grid; the add and remove commands use it for the two
        /// calibration grid names.
        /// </summary>
        private ITest _selectedItemGrid1;
        /// <summary>
        /// Selection in the verification grid, used for any other grid name.
        /// </summary>
        private ITest _selectedItemGrid2;
        private bool _verificationRadioChecked;
        private bool _verifyAfterCalChecked;
    
        /// <summary>
        /// Model is cast before Initialize, which needs the service. Registration comes last, so
        /// requests only reach a view model whose lists are already built.
        /// </summary>
        public CurieAutoCalViewModel(IMercuryInstrument instrumentService,
            ITestService testService,
            IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            _tgaCalibrationService = Model as ITgaCalibrationService;
            Initialize();
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }
    
        /// <summary>
        /// Only the two named facilities are handled. The result is true only for the "Temperature"
        /// command, and only if InvokeForUI has run the delegate before the method returns.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            if (!request.Facility.Equals("CalibrationService") && !request.Facility.Equals("AutoCalibrationTabView"))
            {
                return false;
            }
            bool handled = false;
            App.InvokeForUI(new NoArgumentDelgate(() =>
            {
                if (request.Command == "Temperature")
                {
                    // Clearing VerifyAfterCalChecked first removes the verification list and its
                    // flag; selecting calibration then makes sure calibration tests exist.
                    VerifyAfterCalChecked = false;
                    CalibrationRadioChecked = true;
                    handled = true;
                }
            }));
            return handled;
        }
    
        private void Initialize()
        {
            _applicationService = Resolve<IApplicationService>();
            // The template gets the default criterion and the CalibrationCurie procedure built
            // from its own upper and lower limits.
            var currentTest = TestService.CreateTest(MercuryTestStatus.Locked);
            currentTest.VerificationCriteriaTemperature = _defaultDegreePlusMinusCriteria;
    
            currentTest.FromInstrument(
                InstrumentService.GetProcedureOfType(MercuryProcedureType.CalibrationCurie, currentTest.UpperLimit,
                    currentTest.LowerLimit), null);
            currentTest.TestType = MercuryProcedureType.CalibrationCurie;
            CommonTest = currentTest;
            // Calibration signals are saved now, before any edit, so later retyped tests can get
            // them back.
            _calibrationSignals = new List<KeyValuePair<int, string>>(((ITest) CommonTest.Clone()).Procedure.Signals);
            DataGridAddCommand = new DelegateCommand<object>(OnDataGridAddCommand);
            DataGridRemoveCommand = new DelegateCommand<object>(OnDataGridRemoveCommand);
            // Seeds the calibration list with one clone, matching the default calibration mode.
            _tgaCalibrationService.CurieCalTests = new List<ITest> {(ITest)CommonTest.Clone()};
            // This second test is only used to read the verification signals; it takes the first
            // test's limits so both procedures span the same range.
            var currentTest2 = TestService.CreateNew();
            currentTest2.FromInstrument(
                InstrumentService.GetProcedureOfType(MercuryProcedureType.StandardVerifyCurie, currentTest.UpperLimit,
                    currentTest.LowerLimit), null);
            _verificationSignals = new List<KeyValuePair<int, string>>(currentTest2.Procedure.Signals);
        }
    
        public ITest SelectedItemGrid1
        {
            get { return _selectedItemGrid1; }
            set
            {
                _selectedItemGrid1 = value;
                RaisePropertyChanged("SelectedItemGrid1");
            }
        }
    
        public ITest SelectedItemGrid2
        {
            get { return _selectedItemGrid2; }
            set
            {
                _selectedItemGrid2 = value;
                RaisePropertyChanged("SelectedItemGrid2");
            }
        }
    
        /// <summary>
        /// The PropertyChanged subscription moves from the old template to the new one, so only the
        /// current template pushes edits into the lists. The setter then resets Standard to the
        /// first StandardList entry, so the value must be non-null and the list must be non-empty.
        /// </summary>
        public ITest CommonTest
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
                }
                _commonTest = value;
                if (_commonTest != null)
                {
                    CommonTest.PropertyChanged += CommonTestOnPropertyChanged;
                }
                RaisePropertyChanged("CommonTest");
                CommonTest.Standard = CommonTest.StandardList[0];
            }
        }
    
        public ICommand DataGridAddCommand { get; set; }
    
        public ICommand DataGridRemoveCommand { get; set; }
    
        /// <summary>
        /// Setting false only updates and notifies. Setting true builds calibration tests when
        /// there are none: from existing verification tests, keeping each test's standard, or else
        /// from one template clone. Then the verification list and both follow-up flags are
        /// cleared. Example: two verification tests and no calibration tests give two calibration
        /// tests and a null verification list.
        /// </summary>
        public bool CalibrationRadioChecked
        {
            get { return _calibrationRadioChecked; }
            set
            {
                _calibrationRadioChecked = value;
                RaisePropertyChanged("CalibrationRadioChecked");
                if (value)
                {
                    if (_tgaCalibrationService.CurieCalTests == null || _tgaCalibrationService.CurieCalTests.Count == 0)
                    {
                        if (_tgaCalibrationService.CurieVerifyTests != null &&
                            _tgaCalibrationService.CurieVerifyTests.Count != 0)
                        {
                            CloneVerTestsIntoCal();
                        }
                        else
                        {
                            _tgaCalibrationService.CurieCalTests = new List<ITest> {(ITest) CommonTest.Clone()};
                            _tgaCalibrationService.CurieCalTests[0]
                                .TestTypeField(MercuryProcedureType.CalibrationCurie);
                            _tgaCalibrationService.CurieCalTests[0].ProcedureName =
                                TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.CalibrationCurie);
                            _tgaCalibrationService.CurieCalTests[0].Standard = CommonTest.StandardList[0];
                            _tgaCalibrationService.CurieCalTests[0].Procedure.Signals = _calibrationSignals.ToArray();
                        }
                    }
                    _tgaCalibrationService.CurieVerifyTests = null;
                    // The backing field is written directly because the CalIfVerifyFailsChecked
                    // setter, given false, would null the calibration list just built.
                    _calIfVerifyFailsChecked = false;
                    RaisePropertyChanged("CalIfVerifyFailsChecked");
                    _tgaCalibrationService.CurieCalVerifyAfterCal = false;
                    _tgaCalibrationService.CurieVerifyCalIfFail = false;
                }
            }
        }
    
        /// <summary>
        /// The mirror of CalibrationRadioChecked: on true it makes sure verification tests exist,
        /// then drops the calibration list and clears both follow-up flags.
        /// </summary>
        public bool VerificationRadioChecked
        {
            get { return _verificationRadioChecked; }
            set
            {
                _verificationRadioChecked = value;
                RaisePropertyChanged("VerificationRadioChecked");
                if (value)
                {
                    if (_tgaCalibrationService.CurieVerifyTests == null || _tgaCalibrationService.CurieVerifyTests.Count == 0)
                    {
                        if (_tgaCalibrationService.CurieCalTests != null &&
                            _tgaCalibrationService.CurieCalTests.Count != 0)
                        {
                            CloneCalTestsIntoVerify();
                        }
                        else
                        {
                            _tgaCalibrationService.CurieVerifyTests = new List<ITest> {(ITest) CommonTest.Clone()};
                            _tgaCalibrationService.CurieVerifyTests[0]
                                .TestTypeField(MercuryProcedureType.StandardVerifyCurie);
                            _tgaCalibrationService.CurieVerifyTests[0].ProcedureName =
                                TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyCurie);
                            _tgaCalibrationService.CurieVerifyTests[0].Standard = CommonTest.StandardList[0];
                            _tgaCalibrationService.CurieVerifyTests[0].Procedure.Signals =
                                _verificationSignals.ToArray();
                        }
                    }
                    _tgaCalibrationService.CurieCalTests = null;
    
                    // Written directly because the VerifyAfterCalChecked setter, given false,
                    // would null the verification list just built.
                    _verifyAfterCalChecked = false;
                    RaisePropertyChanged("VerifyAfterCalChecked");
                    _tgaCalibrationService.CurieCalVerifyAfterCal = false;
                    _tgaCalibrationService.CurieVerifyCalIfFail = false;
                }
            }
        }
    
        /// <summary>
        /// On true, the verification list is rebuilt from the calibration tests, but only in
        /// calibration mode with a calibration list present. On false, the verification list is
        /// removed. Either way the service's CurieCalVerifyAfterCal flag follows the value.
        /// </summary>
        public bool VerifyAfterCalChecked
        {
            get { return _verifyAfterCalChecked; }
            set
            {
                _verifyAfterCalChecked = value;
                if (_verifyAfterCalChecked)
                {
                    if (_tgaCalibrationService.CurieCalTests != null && CalibrationRadioChecked)
                    {
                        CloneCalTestsIntoVerify();
                    }
                }
                else
                {
                    _tgaCalibrationService.CurieVerifyTests = null;
                }
                _tgaCalibrationService.CurieCalVerifyAfterCal = value;
    
                RaisePropertyChanged("VerifyAfterCalChecked");
            }
        }
    
        /// <summary>
        /// On true in verification mode, the calibration list is rebuilt from the verification
        /// tests as a fallback. On false, the calibration list is removed. The service's
        /// CurieVerifyCalIfFail flag follows the value.
        /// </summary>
        public bool CalIfVerifyFailsChecked
        {
            get { return _calIfVerifyFailsChecked; }
            set
            {
                _calIfVerifyFailsChecked = value;
                if (_calIfVerifyFailsChecked)
                {
                    if (VerificationRadioChecked)
                    {
                        CloneVerTestsIntoCal();
                    }
                }
                else
                {
                    _tgaCalibrationService.CurieCalTests = null;
                }
                _tgaCalibrationService.CurieVerifyCalIfFail = value;
    
                RaisePropertyChanged("CalIfVerifyFailsChecked");
            }
        }
    
        /// <summary>
        /// The loop reads verification tests by the index of each calibration test, so
        /// DeepCloneTests must return one clone per source test in the same order. Each clone
        /// becomes a verification test with that type's name and signals, and keeps the standard of
        /// its source.
        /// </summary>
        private void CloneCalTestsIntoVerify()
        {
            _tgaCalibrationService.CurieVerifyTests = TestService.DeepCloneTests(_tgaCalibrationService.CurieCalTests);
            for (int i = 0; i < _tgaCalibrationService.CurieCalTests.Count; i++)
            {
                _tgaCalibrationService.CurieVerifyTests[i].TestTypeField(MercuryProcedureType.StandardVerifyCurie);
                _tgaCalibrationService.CurieVerifyTests[i].ProcedureName =
                    TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyCurie);
                _tgaCalibrationService.CurieVerifyTests[i].StandardField(_tgaCalibrationService.CurieCalTests[i].Standard);
                _tgaCalibrationService.CurieVerifyTests[i].Procedure.Signals =
                    _verificationSignals.ToArray();
            }
        }
    
        /// <summary>
        /// The reverse of CloneCalTestsIntoVerify, with the same rule: each clone at index i
        /// matches the source test at index i.
        /// </summary>
        private void CloneVerTestsIntoCal()
        {
            _tgaCalibrationService.CurieCalTests =
                TestService.DeepCloneTests(_tgaCalibrationService.CurieVerifyTests);
            for (int i = 0; i < _tgaCalibrationService.CurieVerifyTests.Count; i++)
            {
                _tgaCalibrationService.CurieCalTests[i]
                    .TestTypeField(MercuryProcedureType.CalibrationCurie);
                _tgaCalibrationService.CurieCalTests[i].ProcedureName =
                    TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.CalibrationCurie);
                _tgaCalibrationService.CurieCalTests[i].StandardField(_tgaCalibrationService.CurieVerifyTests[i].Standard);
                _tgaCalibrationService.CurieCalTests[i].Procedure.Signals = _calibrationSignals.ToArray();
            }
        }
    
        /// <summary>
        /// The flag is set on the template and on every test in both lists. IsothermValue later
        /// uses it to decide which list tests get the isotherm value.
        /// </summary>
        public bool IsothermChecked
        {
            get { return _isothermalChecked; }
            set
            {
                _isothermalChecked = value;
                RaisePropertyChanged("IsothermChecked");
                CommonTest.CheckBox1 = value;
    
                if (_tgaCalibrationService.CurieCalTests != null)
                {
                    foreach (var test in _tgaCalibrationService.CurieCalTests)
                    {
                        test.CheckBox1 = value;
                    }
                }
    
                if (_tgaCalibrationService.CurieVerifyTests != null)
                {
                    foreach (var test in _tgaCalibrationService.CurieVerifyTests)
                    {
                        test.CheckBox1 = value;
                    }
                }
            }
        }
    
        /// <summary>
        /// Writes the rate as an "n3" string, using the current culture, into the first ramp
        /// segment of the template and of every listed test. First() throws if a test has no ramp
        /// segment. Example: 20 becomes "20.000". Only the listed tests run
        /// RecalculateTemplateParams.
        /// </summary>
        public float RampRate
        {
            get { return _rampRate; }
            set
            {
                _rampRate = value;
                RaisePropertyChanged("RampRate");
                CommonTest.Procedure.Segments
                        .OfType<RampSegment>().First().Value = _rampRate.ToString("n3");
                if (_tgaCalibrationService.CurieCalTests != null)
                {
                    foreach (var test in _tgaCalibrationService.CurieCalTests)
                    {
                        test.Procedure.Segments
                            .OfType<RampSegment>().First().Value = _rampRate.ToString("n3");
                        test.RecalculateTemplateParams.Execute(null);
                    }
                }
                if (_tgaCalibrationService.CurieVerifyTests != null)
                {
                    foreach (var test in _tgaCalibrationService.CurieVerifyTests)
                    {
                        test.Procedure.Segments
                            .OfType<RampSegment>().First().Value = _rampRate.ToString("n3");
                        test.RecalculateTemplateParams.Execute(null);
                    }
                }
            }
        }
    
        /// <summary>
        /// The template is updated only when it has an isothermal segment. In the lists, only tests
        /// with CheckBox1 set and an isothermal segment get the "n3" value; the rest keep theirs.
        /// </summary>
        public float IsothermValue
        {
            get { return _isoThermValue; }
            set
            {
                _isoThermValue = value;
                RaisePropertyChanged("IsothermValue");
                if (CommonTest.Procedure.Segments
                        .OfType<IsoThermalSegment>().Any())
                {
                    CommonTest.Procedure.Segments
                        .OfType<IsoThermalSegment>().First().Value = _isoThermValue.ToString("n3");
                }
                if (_tgaCalibrationService.CurieCalTests != null)
                {
                    foreach (var test in _tgaCalibrationService.CurieCalTests.Where(test => test.CheckBox1).Where(
                        test => test.Procedure.Segments
                            .OfType<IsoThermalSegment>().Any()))
                    {
                        test.Procedure.Segments
                            .OfType<IsoThermalSegment>().First().Value = _isoThermValue.ToString("n3");
                    }
                }
                if (_tgaCalibrationService.CurieVerifyTests != null)
                {
                    foreach (var test in _tgaCalibrationService.CurieVerifyTests.Where(test => test.CheckBox1).Where(
                        test => test.Procedure.Segments
                            .OfType<IsoThermalSegment>().Any()))
                    {
                        test.Procedure.Segments
                            .OfType<IsoThermalSegment>().First().Value = _isoThermValue.ToString("n3");
                    }
                }
            }
        }
    
        /// <summary>
        /// The grid name picks both the list and the selection. The two calibration names use
        /// CurieCalTests and SelectedItemGrid1; any other string uses the verification list. The
        /// method builds a new list with a clone of the selection appended, or a clone of the last
        /// test when nothing is selected, and replaces the service's list with it.
        /// </summary>
        private void OnDataGridAddCommand(object arg)
        {
            if (!(arg is string))
            {
                return;
            }
    
            List<ITest> currentTests = (string) arg == "CalibrationRadioDataGrid" ||
                                       (string) arg == "CalibrationCheckBoxDataGrid"
                ? _tgaCalibrationService.CurieCalTests
                : _tgaCalibrationService.CurieVerifyTests;
    
            ITest selectedTest = (string) arg == "CalibrationRadioDataGrid" ||
                                 (string) arg == "CalibrationCheckBoxDataGrid"
                ? SelectedItemGrid1
                : SelectedItemGrid2;
    
            List<ITest> newTests = new List<ITest>();
    
            // When the list is empty, currentTests becomes one template clone, turned into a
            // verification test for a verification grid. newTests stays empty, so the result is a
            // one-item list holding a clone of the selection, or a clone of that template when
            // nothing is selected.
            if (currentTests.Count == 0)
            {
                currentTests = new List<ITest> {(ITest) CommonTest.Clone()};
                if (!((string) arg == "CalibrationRadioDataGrid" || (string) arg == "CalibrationCheckBoxDataGrid"))
                {
                    currentTests[0].TestTypeField(MercuryProcedureType.StandardVerifyCurie);
                    currentTests[0].ProcedureName =
                        TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyCurie);
                    currentTests[0].Standard = CommonTest.StandardList[0];
                    currentTests[0].Procedure.Signals = _verificationSignals.ToArray();
                }
            }
            else
            {
                newTests = new List<ITest>(currentTests);
            }
            newTests.Add(selectedTest != null ? (ITest) selectedTest.Clone() : (ITest)currentTests.Last().Clone());
            if ((string) arg == "CalibrationRadioDataGrid" || (string) arg == "CalibrationCheckBoxDataGrid")
            {
                _tgaCalibrationService.CurieCalTests = newTests;
            }
            else
            {
                _tgaCalibrationService.CurieVerifyTests = newTests;
            }
        }
    
        /// <summary>
        /// Works on a copy of the chosen list and replaces the service's list with it. It removes
        /// the selected test, or the last one when nothing is selected. If the selection is not in
        /// the list, List.Remove finds nothing and the list is unchanged.
        /// </summary>
        private void OnDataGridRemoveCommand(object arg)
        {
            if (!(arg is string))
            {
                return;
            }
    
            List<ITest> currentTests = (string) arg == "CalibrationRadioDataGrid" ||
                                       (string) arg == "CalibrationCheckBoxDataGrid"
                ? _tgaCalibrationService.CurieCalTests
                : _tgaCalibrationService.CurieVerifyTests;
    
            ITest selectedTest = (string) arg == "CalibrationRadioDataGrid" ||
                                 (string) arg == "CalibrationCheckBoxDataGrid"
                ? SelectedItemGrid1
                : SelectedItemGrid2;
    
            List<ITest> newTests = new List<ITest>(currentTests);
            if (newTests.Count != 0)
            {
                newTests.Remove(selectedTest ?? currentTests.Last());
            }
            if ((string) arg == "CalibrationRadioDataGrid" || (string) arg == "CalibrationCheckBoxDataGrid")
            {
                _tgaCalibrationService.CurieCalTests = newTests;
            }
            else
            {
                _tgaCalibrationService.CurieVerifyTests = newTests;
            }
        }
    
        /// <summary>
        /// "LastUsedLoaded" means the service has stored tests, so the screen fields are rebuilt
        /// from them.
        /// </summary>
        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);
            if (e.PropertyName == "LastUsedLoaded")
            {
                LoadInTests();
            }
        }
    
        /// <summary>
        /// Wraps the HandleRequest lambda for App.InvokeForUI.
        /// </summary>
        private delegate void NoArgumentDelgate();
    
        /// <summary>
        /// On any template change, the shared text fields and pan type are copied to every test in
        /// both lists. Calibration tests take the template's ramp value only when "Procedure"
        /// changed. Verification tests always take the ramp value and the verification criterion.
        /// First() needs a ramp segment in each procedure.
        /// </summary>
        private void CommonTestOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (_tgaCalibrationService.CurieCalTests != null)
            {
                foreach (var test in _tgaCalibrationService.CurieCalTests)
                {
                    test.SampleName = CommonTest.SampleName;
                    test.Operator = CommonTest.Operator;
                    test.Project = CommonTest.Project;
                    test.Comments = CommonTest.Comments;
                    test.SelectedPanType = CommonTest.SelectedPanType;
                    if (propertyChangedEventArgs.PropertyName == "Procedure")
                    {
                        test.Procedure.Segments.OfType<RampSegment>().First().Value = CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value;
                    }
                }
            }
            if (_tgaCalibrationService.CurieVerifyTests != null)
            {
                foreach (var test in _tgaCalibrationService.CurieVerifyTests)
                {
                    test.SampleName = CommonTest.SampleName;
                    test.Operator = CommonTest.Operator;
                    test.Project = CommonTest.Project;
                    test.Comments = CommonTest.Comments;
                    test.SelectedPanType = CommonTest.SelectedPanType;
                    test.VerificationCriteriaTemperature = CommonTest.VerificationCriteriaTemperature;
                    test.Procedure.Segments.OfType<RampSegment>().First().Value = CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value;
                }
            }
        }
    
        /// <summary>
        /// Restores the screen fields from a stored test (the isotherm flag and value, the ramp rate
        /// and the calibration and verification choices) and makes a clone of the test the
        /// template.
        /// </summary>
        private void LoadPropAndCommonWithTest(ITgaTest test)
        {
            // Backing fields are set directly so the setters do not rewrite the loaded lists.
            _isothermalChecked = test.CheckBox1;
            // FirstOrDefault leaves the current isotherm value in place when the stored test has
            // no isothermal segment; the ramp lookup below works the same way.
            var isoSegment = test.Procedure.Segments.OfType<IsoThermalSegment>().FirstOrDefault();
            if (isoSegment != null)
            {
                _isoThermValue = (float)isoSegment.DoubleValue;
            }

            var rampSegment = test.Procedure.Segments.OfType<RampSegment>().FirstOrDefault();
            if (rampSegment != null)
            {
                _rampRate = (float)rampSegment.DoubleValue;
            }

            // Calibration mode means there are calibration tests that are not the verify-fails
            // fallback; verification mode means verification tests that are not follow-ups after
            // a calibration.
            _calibrationRadioChecked = _tgaCalibrationService.CurieCalTests != null && !_tgaCalibrationService.CurieVerifyCalIfFail && _tgaCalibrationService.CurieCalTests.Count != 0;
            // These flags come straight from the service; the two radio fields are worked out
            // above and below.
            _verifyAfterCalChecked = _tgaCalibrationService.CurieCalVerifyAfterCal;
            _verificationRadioChecked = _tgaCalibrationService.CurieVerifyTests != null && !_tgaCalibrationService.CurieCalVerifyAfterCal && _tgaCalibrationService.CurieVerifyTests.Count != 0;
            _calIfVerifyFailsChecked = _tgaCalibrationService.CurieVerifyCalIfFail;

            // Assigned after the fields so the template setter's subscription and Standard reset
            // act on the restored state.
            CommonTest = (ITest)test.Clone();

            // Every setter was bypassed, so each bound property is raised here so the view rereads
            // it.
            RaisePropertyChanged("IsothermChecked");
            RaisePropertyChanged("IsothermValue");
            RaisePropertyChanged("RampRate");
            RaisePropertyChanged("CalibrationRadioChecked");
            RaisePropertyChanged("VerifyAfterCalChecked");
            RaisePropertyChanged("VerificationRadioChecked");
            RaisePropertyChanged("CalIfVerifyFailsChecked");
        }

        /// <summary>
        /// Loads from the first calibration test, or else from the first verification test; if both
        /// lists are null or empty, nothing changes.
        /// </summary>
        private void LoadInTests()
        {
            if (_tgaCalibrationService.CurieCalTests != null && _tgaCalibrationService.CurieCalTests.Count != 0)
            {
                LoadPropAndCommonWithTest((ITgaTest) _tgaCalibrationService.CurieCalTests[0]);
            }
            else if (_tgaCalibrationService.CurieVerifyTests != null && _tgaCalibrationService.CurieVerifyTests.Count != 0)
            {
                LoadPropAndCommonWithTest((ITgaTest) _tgaCalibrationService.CurieVerifyTests[0]);
            }
        }
    }

}
