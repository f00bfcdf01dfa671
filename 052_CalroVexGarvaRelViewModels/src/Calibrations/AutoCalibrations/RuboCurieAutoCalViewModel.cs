/*
 * Runs a Curie-point auto-calibration screen around one shared template test, CommonTest, and
 * copies its edits into the calibration and verification test lists that the TGA calibration
 * service holds. The constructor builds the template and reads the signal sets for both procedure
 * types. The radio button and check box setters then create, convert between or clear the two
 * lists, and the grid add and remove commands swap a list for a new one. Changes to the ramp rate,
 * gas flow, gas line, gas segment and name fields spread from the template to every queued test,
 * and most of these handlers switch each test to TemplateMode for the edit and back to Locked.
 * When the model reports "LastUsedLoaded", the first stored test is copied back into the template
 * and the screen fields.
 */
using CalroVex.CommonComponents.Variables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.ZenvoTor;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.MercuryTGACalibrationService;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.AutoCalibrations
{
    internal partial class RuboCurieAutoCalViewModel : AutoCalibrationBase<MercuryCommonCalibrationService.ICalibrationService>, IRuboCurieAutoCalViewModel
    {
        #region Constructor

        /// <summary>
        /// The base class supplies Model, InstrumentService and TestService, which the body and
        /// Initialize use, so they are ready before any field here is set.
        /// </summary>
        public RuboCurieAutoCalViewModel(IMercuryInstrument instrumentService,
                                         ITestService testService,
                                         MercuryCommonUnitsService.IUnitsService unitsService) : base(instrumentService, testService, unitsService)
        {
            // Initialize copies this ±3 degree criterion into the template, so it must be set
            // before Initialize runs.
            _defaultDegreePlusMinusCriteria = 3;
            // Calibration mode is set through the backing field because the
            // CalibrationRadioChecked setter builds lists on _tgaCalibrationService, which is not
            // assigned yet at this point.
            _calibrationRadioChecked = true;
            // The cast with "as" gives null if Model is not an ITgaCalibrationService, and every
            // list operation in this class goes through this reference.
            _tgaCalibrationService = Model as ITgaCalibrationService;
            // Runs last because it assigns CurieCalTests on the service fetched just above.
            Initialize();
        }

        #endregion

        #region Private Vars

        /// <summary>
        /// Owns the CurieCalTests and CurieVerifyTests lists and the two follow-up flags; this
        /// class swaps in whole new lists or null rather than editing them in place.
        /// </summary>
        private readonly ITgaCalibrationService _tgaCalibrationService;
        private MercuryCommonApplicationService.IApplicationService _applicationService;
        /// <summary>
        /// The signal sets for each procedure type are read once in Initialize; each converted test
        /// gets its own ToArray copy.
        /// </summary>
        private List<KeyValuePair<int, string>> _verificationSignals;
        private List<KeyValuePair<int, string>> _calibrationSignals;
        private readonly float _defaultDegreePlusMinusCriteria;
        private bool _calibrationRadioChecked;
        private bool _calIfVerifyFailsChecked;
        private ITest _commonTest;
        /// <summary>
        /// The selection in the calibration grid, which the add command clones and the remove
        /// command deletes.
        /// </summary>
        private ITest _selectedItemGrid1;
        /// <summary>
        /// The selection in the verification grid, used the same way for the verify list.
        /// </summary>
        private ITest _selectedItemGrid2;
        private bool _verificationRadioChecked;
        private bool _verifyAfterCalChecked;
        /// <summary>
        /// Zero-based combo index; segments store it as a one-based string.
        /// </summary>
        private int _gasLineComboIndex;
        private IValidatableProperty _rampRate;
        private IValidatableProperty _gasFlow;

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Builds the template test, the ramp rate and gas inputs, the first calibration list and
        /// both signal sets, so the setters later have everything they need.
        /// </summary>
        private void Initialize()
        {
            _applicationService = Resolve<MercuryCommonApplicationService.IApplicationService>();

            // The template is created Locked; each later edit unlocks it to TemplateMode and locks
            // it again.
            var verificationTest = TestService.CreateTest(MercuryTestStatus.Locked);
            verificationTest.VerificationCriteriaTemperature = _defaultDegreePlusMinusCriteria;
            verificationTest.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.CalibrationCurie, verificationTest.UpperLimit, verificationTest.LowerLimit));
            verificationTest.TestType = MercuryProcedureType.CalibrationCurie;
            // Assigning through the property subscribes CommonTestOnPropertyChanged and picks
            // CommonGasSegment for the instrument model.
            CommonTest = verificationTest;

            // The ramp rate range comes from the ramp template in SegmentSource, and the default
            // is 20 in the TempRateCperMinFixedTime variable.
            var rampSegment = (RampSegment)TestService.SegmentSource.FirstOrDefault(x => x.Type == SegmentType.Ramp);
            RampRate = new ValidatableVariableProperty(rampSegment.MinValue, rampSegment.MaxValue, 20, ThermalVariableConstants.TempRateCperMinFixedTime);

            // Only the Tga75 gets a gas flow input, with a default of 50 and a range from
            // MinValue2/MaxValue2. Other models leave GasFlow null and use the template's
            // GasLine750_Blend segment instead.
            if (InstrumentService.Cortex.Model == MercuryInstrumentModels.Tga75)
            {
                var gasSegment = (SegmentType3)TestService.SegmentSource.FirstOrDefault(x => x.Type == SegmentType.GasSegment);
                GasFlow = new ValidatableVariableProperty(gasSegment.MinValue2, gasSegment.MaxValue2, 50, VariableConstants.Flow1);
            }
            else
            {
                var gasSegment = (GasLineSegment750)CommonTest.Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.GasLine750_Blend);
                // Gases 2 to 4 are turned off on the template, and the queued tests copy this
                // because they are cloned from it.
                gasSegment.Gas2Enabled = false;
                gasSegment.Gas3Enabled = false;
                gasSegment.Gas4Enabled = false;
            }

            // The template has the CalibrationCurie type, so its signals serve as the calibration
            // set; they are read from a clone, not the template itself.
            _calibrationSignals = new List<KeyValuePair<int, string>>(((ITest)((ITest)CommonTest).Clone()).Procedure.Signals);

            //DataGrid_Add/Remove button click
            DataGridAddCommand = new DelegateCommand<object>(OnDataGridAddCommand);
            DataGridRemoveCommand = new DelegateCommand<object>(OnDataGridRemoveCommand);
            // Calibration mode is checked at start, so the service starts with one calibration
            // test, a clone so that edits to the template do not reach it directly.
            _tgaCalibrationService.CurieCalTests = new List<ITest>() { (ITest)((ITest)CommonTest).Clone() };

            // This second test exists only to read the StandardVerifyCurie signal set and is not
            // kept.
            var verificationTest2 = TestService.CreateNew(null);
            verificationTest2.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.StandardVerifyCurie, verificationTest.UpperLimit, verificationTest.LowerLimit));
            _verificationSignals = new List<KeyValuePair<int, string>>(verificationTest2.Procedure.Signals);
        }

        /// <summary>
        /// The gas segment of the template being watched; the setter below keeps exactly one
        /// PropertyChanged subscription on it.
        /// </summary>
        private SegmentType3 _commonGasSegmentBacking;

        /// <summary>
        /// Unhooks the old segment before hooking the new one, so a replaced template no longer
        /// pushes its gas changes into the queued tests.
        /// </summary>
        private SegmentType3 CommonGasSegment
        {
            get
            {
                return _commonGasSegmentBacking;
            }
            set
            {
                if (_commonGasSegmentBacking != null)
                    _commonGasSegmentBacking.PropertyChanged -= GasSegmentPropChange;
                _commonGasSegmentBacking = value;
                if (_commonGasSegmentBacking != null)
                    _commonGasSegmentBacking.PropertyChanged += GasSegmentPropChange;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Mirrors a template gas segment property onto the segment of the same type in every
        /// queued test, using reflection on the changed property's name.
        /// </summary>
        private void GasSegmentPropChange(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The match ignores case, so "Gas2Enabled" or "Value2" pass, while a name with neither
            // "gas" nor "value" in it is ignored.
            if (!e.PropertyName.ToLower().Contains("gas") && !e.PropertyName.ToLower().Contains("value"))
                return;

            if (_tgaCalibrationService.CurieCalTests != null)
                foreach (var test in _tgaCalibrationService.CurieCalTests)
                {
                    // Every queued test must contain a segment of CommonGasSegment's type, because
                    // the FirstOrDefault result is used without a check.
                    var segment = test.Procedure.Segments.FirstOrDefault(x => x.Type == CommonGasSegment.Type);
                    var segmentType = segment.GetType();
                    // The value is read from the sender by the same property name and written onto
                    // the matching segment, so both segments must expose that property.
                    segmentType.GetProperty(e.PropertyName).SetValue(segment, segmentType.GetProperty(e.PropertyName).GetValue(sender));
                }
            if (_tgaCalibrationService.CurieVerifyTests != null)
                foreach (var test in _tgaCalibrationService.CurieVerifyTests)
                {
                    var segment = test.Procedure.Segments.FirstOrDefault(x => x.Type == CommonGasSegment.Type);
                    var segmentType = segment.GetType();
                    segmentType.GetProperty(e.PropertyName).SetValue(segment, segmentType.GetProperty(e.PropertyName).GetValue(sender));
                }
        }

        #endregion

        #region Public Props

        /// <summary>
        /// Bound to the calibration grid, whose add and remove command argument is
        /// "CalibrationRadioDataGrid" or "CalibrationCheckBoxDataGrid".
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
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Bound to the verification grid, used for any other grid name.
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
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Replacing the template moves the PropertyChanged handler from the old test to the new
        /// one and picks its gas segment.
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
                    _commonTest.PropertyChanged -= CommonTestOnPropertyChanged;

                _commonTest = value;
                if (_commonTest != null)
                {
                    CommonTest.PropertyChanged += CommonTestOnPropertyChanged;
                    // When the new test has no Procedure, CommonGasSegment is not replaced and the
                    // previous segment stays subscribed.
                    if (_commonTest.Procedure != null)
                    {
                        // The Tga75 watches its GasSegment and other models watch their
                        // GasLine750_Blend segment, both as SegmentType3.
                        if (isHPTGA75)
                            CommonGasSegment = (SegmentType3)_commonTest.Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.GasSegment);
                        else
                            CommonGasSegment = (SegmentType3)_commonTest.Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.GasLine750_Blend);
                    }
                }
                RaisePropertyChanged();
            }
        }

        public ICommand DataGridAddCommand { get; set; }

        public ICommand DataGridRemoveCommand { get; set; }

        /// <summary>
        /// Setting it false only notifies; setting it true enters calibration mode.
        /// </summary>
        public bool CalibrationRadioChecked
        {
            get
            {
                return _calibrationRadioChecked;
            }
            set
            {
                _calibrationRadioChecked = value;
                RaisePropertyChanged();
                if (value) //populate cal test(s) if empty, clear out verify
                {
                    // An empty or missing calibration list is filled from converted verify tests
                    // when they exist, or else from one fresh template clone.
                    if (_tgaCalibrationService.CurieCalTests == null || _tgaCalibrationService.CurieCalTests.Count == 0)
                    {
                        if (_tgaCalibrationService.CurieVerifyTests != null && _tgaCalibrationService.CurieVerifyTests.Count != 0)
                            CloneVerTestsIntoCal();
                        else
                        {
                            _tgaCalibrationService.CurieCalTests = new List<ITest> { (ITest)((ITest)this.CommonTest).Clone() };
                            _tgaCalibrationService.CurieCalTests[0].TestTypeField(MercuryProcedureType.CalibrationCurie);
                            _tgaCalibrationService.CurieCalTests[0].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.CalibrationCurie);
                            // The fresh test takes the first standard from the template's
                            // StandardList.
                            _tgaCalibrationService.CurieCalTests[0].Standard = CommonTest.StandardList[0];
                            _tgaCalibrationService.CurieCalTests[0].Procedure.Signals = _calibrationSignals.ToArray();
                        }
                    }
                    // Calibration mode keeps no verify list and clears both follow-up flags;
                    // VerifyAfterCalChecked can rebuild the verify list later.
                    _tgaCalibrationService.CurieVerifyTests = null;
                    // The backing field is used because the CalIfVerifyFailsChecked setter with
                    // false would null the calibration list just built.
                    _calIfVerifyFailsChecked = false;
                    RaisePropertyChanged("CalIfVerifyFailsChecked");
                    _tgaCalibrationService.CurieCalVerifyAfterCal = false;
                    _tgaCalibrationService.CurieVerifyCalIfFail = false;
                }
            }
        }

        /// <summary>
        /// Mirrors CalibrationRadioChecked: setting it true fills the verify list if needed and
        /// then drops the calibration list.
        /// </summary>
        public bool VerificationRadioChecked
        {
            get
            {
                return _verificationRadioChecked;
            }
            set
            {
                _verificationRadioChecked = value;
                RaisePropertyChanged();
                if (value)
                {
                    // The verify list is seeded from converted calibration tests if there are any,
                    // or else from one template clone converted to StandardVerifyCurie.
                    if (_tgaCalibrationService.CurieVerifyTests == null || _tgaCalibrationService.CurieVerifyTests.Count == 0)
                    {
                        if (_tgaCalibrationService.CurieCalTests != null && _tgaCalibrationService.CurieCalTests.Count != 0)
                            CloneCalTestsIntoVerify();
                        else
                        {
                            _tgaCalibrationService.CurieVerifyTests = new List<ITest> { (ITest)((ITest)this.CommonTest).Clone() };
                            _tgaCalibrationService.CurieVerifyTests[0].TestTypeField(MercuryProcedureType.StandardVerifyCurie);
                            _tgaCalibrationService.CurieVerifyTests[0].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyCurie);
                            _tgaCalibrationService.CurieVerifyTests[0].Standard = CommonTest.StandardList[0];
                            _tgaCalibrationService.CurieVerifyTests[0].Procedure.Signals = _verificationSignals.ToArray();
                        }
                    }
                    // The verify list has just been built, so the calibration list can be dropped.
                    _tgaCalibrationService.CurieCalTests = null;
                    // The backing field is used because the VerifyAfterCalChecked setter with
                    // false would null the verify list just built.
                    _verifyAfterCalChecked = false;
                    RaisePropertyChanged("VerifyAfterCalChecked");
                    _tgaCalibrationService.CurieCalVerifyAfterCal = false;
                    _tgaCalibrationService.CurieVerifyCalIfFail = false;
                }
            }
        }

        /// <summary>
        /// In calibration mode, checking this rebuilds the verify list as converted copies of the
        /// calibration tests; unchecking drops the verify list.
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
                    // Without a calibration list or outside calibration mode, only the flag is
                    // stored and the verify list is left as it is.
                    if (_tgaCalibrationService.CurieCalTests != null && CalibrationRadioChecked)
                        CloneCalTestsIntoVerify();
                }
                else
                {
                    _tgaCalibrationService.CurieVerifyTests = null;
                }
                // The service flag always follows the box, whichever branch ran.
                _tgaCalibrationService.CurieCalVerifyAfterCal = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Checking this in verification mode rebuilds the calibration list from the verify tests;
        /// unchecking drops the calibration list.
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
                if (_calIfVerifyFailsChecked)
                {
                    if (VerificationRadioChecked)
                        CloneVerTestsIntoCal();
                }
                else
                {
                    _tgaCalibrationService.CurieCalTests = null;
                }
                _tgaCalibrationService.CurieVerifyCalIfFail = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Deep-clones the calibration list into the verify list and converts each copy by
        /// position: for example, three calibration tests give three StandardVerifyCurie tests with
        /// the same standards in the same order and the verification signals.
        /// </summary>
        private void CloneCalTestsIntoVerify()
        {
            _tgaCalibrationService.CurieVerifyTests = TestService.DeepCloneTests(_tgaCalibrationService.CurieCalTests);
            // The loop is bounded by the source count, so DeepCloneTests must return the same
            // number of tests.
            for (var i = 0; i < _tgaCalibrationService.CurieCalTests.Count; ++i)
            {
                _tgaCalibrationService.CurieVerifyTests[i].TestTypeField(MercuryProcedureType.StandardVerifyCurie);
                _tgaCalibrationService.CurieVerifyTests[i].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyCurie);
                // The standard is copied with StandardField, not through the Standard property
                // used elsewhere.
                _tgaCalibrationService.CurieVerifyTests[i].StandardField(_tgaCalibrationService.CurieCalTests[i].Standard);
                _tgaCalibrationService.CurieVerifyTests[i].Procedure.Signals = _verificationSignals.ToArray();
            }
        }

        /// <summary>
        /// The reverse of CloneCalTestsIntoVerify: verify tests become CalibrationCurie tests with
        /// the calibration signals and the same standards in the same positions.
        /// </summary>
        private void CloneVerTestsIntoCal()
        {
            _tgaCalibrationService.CurieCalTests = TestService.DeepCloneTests(_tgaCalibrationService.CurieVerifyTests);
            for (var i = 0; i < _tgaCalibrationService.CurieVerifyTests.Count; ++i)
            {
                _tgaCalibrationService.CurieCalTests[i].TestTypeField(MercuryProcedureType.CalibrationCurie);
                _tgaCalibrationService.CurieCalTests[i].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.CalibrationCurie);
                _tgaCalibrationService.CurieCalTests[i].StandardField(_tgaCalibrationService.CurieVerifyTests[i].Standard);
                _tgaCalibrationService.CurieCalTests[i].Procedure.Signals = _calibrationSignals.ToArray();
            }
        }

        /// <summary>
        /// The old input is unsubscribed and disposed before the new one is hooked, so only one
        /// ramp rate input updates the tests.
        /// </summary>
        public IValidatableProperty RampRate
        {
            get { return _rampRate; }
            set
            {
                if (_rampRate != null)
                {
                    _rampRate.PropertyChanged -= _rampRate_PropertyChanged;
                    _rampRate.Dispose();
                }
                _rampRate = value;
                if (_rampRate != null)
                    _rampRate.PropertyChanged += _rampRate_PropertyChanged;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Writes the new rate into every RampSegment of the template and of each queued test and
        /// recalculates their template parameters.
        /// </summary>
        private void _rampRate_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            #region common test

            // The template is unlocked and recalculated, then gets the rate on every ramp segment
            // before it is locked again.
            CommonTest.Status = MercuryTestStatus.TemplateMode;
            CommonTest.RecalculateTemplateParams.Execute(null);
            foreach (var t in CommonTest.Procedure.Segments)
            {
                if (t is RampSegment)
                    ((RampSegment)t).Value = RampRate.Value;
            }
            CommonTest.Status = MercuryTestStatus.Locked;

            #endregion

            #region test list

            if (_tgaCalibrationService.CurieCalTests != null)
                foreach (var test in _tgaCalibrationService.CurieCalTests)
                {
                    // Each queued test gets the rate first and then recalculates while still in
                    // TemplateMode.
                    test.Status = MercuryTestStatus.TemplateMode;
                    foreach (var t in test.Procedure.Segments)
                    {
                        if (t is RampSegment)
                            ((RampSegment)t).Value = RampRate.Value;
                    }
                    test.RecalculateTemplateParams.Execute(null);
                    test.Status = MercuryTestStatus.Locked;
                }

            if (_tgaCalibrationService.CurieVerifyTests != null)
                foreach (var test in _tgaCalibrationService.CurieVerifyTests)
                {
                    test.Status = MercuryTestStatus.TemplateMode;
                    test.Status = MercuryTestStatus.TemplateMode;
                    foreach (var t in test.Procedure.Segments)
                    {
                        if (t is RampSegment)
                            ((RampSegment)t).Value = RampRate.Value;
                    }
                    test.RecalculateTemplateParams.Execute(null);
                    test.Status = MercuryTestStatus.Locked;
                }

            #endregion
        }

        /// <summary>
        /// Exists only on the Tga75, because Initialize creates it only there; the old input is
        /// unhooked and disposed like RampRate's.
        /// </summary>
        public IValidatableProperty GasFlow
        {
            get { return _gasFlow; }
            set
            {
                if (_gasFlow != null)
                {
                    _gasFlow.PropertyChanged -= _gasFlow_PropertyChanged;
                    _gasFlow.Dispose();
                }
                _gasFlow = value;
                if (_gasFlow != null)
                    _gasFlow.PropertyChanged += _gasFlow_PropertyChanged;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Copies the gas flow into the gas segment of the common test and of every queued test,
        /// switching each test to TemplateMode for the edit and locking it again.
        /// </summary>
        private void _gasFlow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CommonTest.Status = MercuryTestStatus.TemplateMode;
            foreach (var t in CommonTest.Procedure.Segments)
            {
                // Only segments of the GasSegment type that are SegmentType3 are changed; their
                // Value2 holds the flow.
                if (t.Type == SegmentType.GasSegment && t is SegmentType3)
                    ((SegmentType3)t).Value2 = GasFlow.Value;
            }
            CommonTest.Status = MercuryTestStatus.Locked;

            // One loop covers both lists; a list that is null because its mode is off is skipped.
            foreach (var tests in new[] { _tgaCalibrationService.CurieCalTests, _tgaCalibrationService.CurieVerifyTests })
            {
                if (tests == null)
                    continue;
                foreach (var test in tests)
                {
                    test.Status = MercuryTestStatus.TemplateMode;
                    foreach (var t in test.Procedure.Segments)
                    {
                        if (t.Type == SegmentType.GasSegment && t is SegmentType3)
                            ((SegmentType3)t).Value2 = GasFlow.Value;
                    }
                    test.Status = MercuryTestStatus.Locked;
                }
            }
        }

        /// <summary>
        /// Writes the chosen gas line into every GasLineSegment750 and GasLineAndPressureSegment of
        /// the template and the queued tests, as a one-based string: index 1 is stored as "2".
        /// </summary>
        public int GasLineComboIndex
        {
            get { return _gasLineComboIndex; }
            set
            {
                _gasLineComboIndex = value;
                RaisePropertyChanged();

                #region common test

                // The template's segments are written directly, without the TemplateMode switch
                // the queued tests get below.
                foreach (var seg in CommonTest.Procedure.Segments)
                {
                    if (seg is GasLineSegment750 || seg is GasLineAndPressureSegment)
                        ((SegmentType1)seg).Value = (GasLineComboIndex + 1).ToString();
                }

                #endregion

                #region test list

                if (_tgaCalibrationService.CurieCalTests != null)
                    foreach (var test in _tgaCalibrationService.CurieCalTests)
                    {
                        test.Status = MercuryTestStatus.TemplateMode;
                        foreach (var seg in test.Procedure.Segments)
                        {
                            if (seg is GasLineSegment750 || seg is GasLineAndPressureSegment)
                                ((SegmentType1)seg).Value = (GasLineComboIndex + 1).ToString();
                        }
                        test.Status = MercuryTestStatus.Locked;
                    }

                if (_tgaCalibrationService.CurieVerifyTests != null)
                    foreach (var test in _tgaCalibrationService.CurieVerifyTests)
                    {
                        test.Status = MercuryTestStatus.TemplateMode;
                        foreach (var seg in test.Procedure.Segments)
                        {
                            if (seg is GasLineSegment750 || seg is GasLineAndPressureSegment)
                                ((SegmentType1)seg).Value = (GasLineComboIndex + 1).ToString();
                        }
                        test.Status = MercuryTestStatus.Locked;
                    }

                #endregion
            }
        }

        /// <summary>
        /// True only for the Tga750L and Tga750LFC models.
        /// </summary>
        public bool isHPTGA750
        {
            get
            {
                return InstrumentService.Cortex.Model == MercuryInstrumentModels.Tga750L
                       || InstrumentService.Cortex.Model == MercuryInstrumentModels.Tga750LFC;
            }
        }

        /// <summary>
        /// True only for the Tga75; CommonTest uses it to watch GasSegment instead of
        /// GasLine750_Blend.
        /// </summary>
        public bool isHPTGA75
        {
            get
            {
                return InstrumentService.Cortex.Model == MercuryInstrumentModels.Tga75;
            }
        }
        #endregion

        #region Button Commands

        /// <summary>
        /// The argument is a grid name: the two calibration grid names select the calibration list
        /// and SelectedItemGrid1, and any other string selects the verify list and
        /// SelectedItemGrid2. Arguments that are not strings are ignored.
        /// </summary>
        private void OnDataGridAddCommand(object arg)
        {
            if (!(arg is string))
            {
                return;
            }

            var testList = (string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid" ? _tgaCalibrationService.CurieCalTests : _tgaCalibrationService.CurieVerifyTests;
            var selectedItem = (string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid" ? SelectedItemGrid1 : SelectedItemGrid2;
            var newList = new List<ITest>();

                                // For an empty list, a template clone becomes the source to copy,
                                // converted to StandardVerifyCurie for the verify grid. newList
                                // stays empty, so the result is one clone, either of the selection
                                // or of that source.
                                if (testList.Count == 0) //if list was empty add common test
                                {
                    testList = new List<ITest> { (ITest)((ITest)CommonTest).Clone() };
                    if (!((string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid"))
                    {
                        testList[0].TestTypeField(MercuryProcedureType.StandardVerifyCurie);
                        testList[0].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyCurie);
                        testList[0].Standard = CommonTest.StandardList[0];
                        testList[0].Procedure.Signals = _verificationSignals.ToArray();
                    }
                }
            else
            {
                // For a non-empty list, the result is a copy plus one clone: [A, B] with nothing
                // selected gives [A, B, B'], where B' is a clone of B.
                newList = new List<ITest>(testList);
            }

            newList.Add(selectedItem != null ? (ITest)((ITest)selectedItem).Clone() : (ITest)((ITest)testList.Last()).Clone());

            // The service's list is replaced by the new one, never changed in place.
            if ((string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid")
                _tgaCalibrationService.CurieCalTests = newList;
            else
                _tgaCalibrationService.CurieVerifyTests = newList;

        }

        /// <summary>
        /// Removes the selected test, or the last one when nothing is selected, and hands the
        /// service a new list; for example [A, B, C] with B selected gives [A, C].
        /// </summary>
        private void OnDataGridRemoveCommand(object arg)
        {
            if (!(arg is string))
            {
                return;
            }

            var testList = (string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid" ? _tgaCalibrationService.CurieCalTests : _tgaCalibrationService.CurieVerifyTests;
            var selectedItem = (string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid" ? SelectedItemGrid1 : SelectedItemGrid2;
            var newList = new List<ITest>(testList);

            // An empty list is passed back unchanged. A selection that is not in this list removes
            // nothing, because List.Remove only returns false.
            if (newList.Count != 0)
                newList.Remove(selectedItem ?? testList.Last());

            if ((string)arg == "CalibrationRadioDataGrid" || (string)arg == "CalibrationCheckBoxDataGrid")
                _tgaCalibrationService.CurieCalTests = newList;
            else
                _tgaCalibrationService.CurieVerifyTests = newList;
        }

        #endregion

        #region Events

        /// <summary>
        /// The base handler runs first; a "LastUsedLoaded" change then reloads the template and
        /// screen fields from the stored tests.
        /// </summary>
        protected override void Model_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);
            if (e.PropertyName == "LastUsedLoaded")
                LoadInTests();
        }

        /// <summary>
        /// Copies the sample name, operator, project, comments and pan type from the template to
        /// the queued tests.
        /// </summary>
        private void CommonTestOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            //if test name parameters change, change those parameters in test list too
            if (propertyChangedEventArgs.PropertyName == "SampleName" || propertyChangedEventArgs.PropertyName == "Operator"
                || propertyChangedEventArgs.PropertyName == "Project" || propertyChangedEventArgs.PropertyName == "Comments"
                || propertyChangedEventArgs.PropertyName == "SelectedPanType")
            {
                // Calibration tests are updated only when one of those five properties changes.
                if (_tgaCalibrationService.CurieCalTests != null)
                    foreach (var test in _tgaCalibrationService.CurieCalTests)
                    {
                        test.Status = MercuryTestStatus.TemplateMode;
                        test.SampleName = CommonTest.SampleName;
                        test.Operator = CommonTest.Operator;
                        test.Project = CommonTest.Project;
                        test.Comments = CommonTest.Comments;
                        test.SelectedPanType = CommonTest.SelectedPanType;
                        test.Status = MercuryTestStatus.Locked;
                    }
            }

            // Verify tests are updated on every template property change, and they also take the
            // verification temperature criterion.
            if (_tgaCalibrationService.CurieVerifyTests != null)
                foreach (var test in _tgaCalibrationService.CurieVerifyTests)
                {
                    test.Status = MercuryTestStatus.TemplateMode;
                    test.SampleName = CommonTest.SampleName;
                    test.Operator = CommonTest.Operator;
                    test.Project = CommonTest.Project;
                    test.Comments = CommonTest.Comments;
                    test.SelectedPanType = CommonTest.SelectedPanType;
                    test.VerificationCriteriaTemperature = CommonTest.VerificationCriteriaTemperature;
                    test.Status = MercuryTestStatus.Locked;
                }

        }

        /// <summary>
        /// Restores the screen fields from a stored test (the ramp rate, the gas flow and the
        /// calibration and verification choices) and makes a clone of the test the common test.
        /// </summary>
        private void LoadPropAndCommonWithTest(IRuboTGATest test)
        {
            // Calibration mode means there are calibration tests that are not the verify-fails
            // fallback; verification mode means verification tests that are not follow-ups after
            // a calibration. Backing fields are set so the setters do not rebuild the loaded lists.
            _calibrationRadioChecked = _tgaCalibrationService.CurieCalTests != null && !_tgaCalibrationService.CurieVerifyCalIfFail && _tgaCalibrationService.CurieCalTests.Count != 0;
            // The follow-up flags are copied directly from the service flags.
            _verifyAfterCalChecked = _tgaCalibrationService.CurieCalVerifyAfterCal;
            _verificationRadioChecked = _tgaCalibrationService.CurieVerifyTests != null && !_tgaCalibrationService.CurieCalVerifyAfterCal && _tgaCalibrationService.CurieVerifyTests.Count != 0;
            _calIfVerifyFailsChecked = _tgaCalibrationService.CurieVerifyCalIfFail;

            // A clone is used, so edits on the screen do not change the stored test; the
            // CommonTest setter rehooks its handlers.
            CommonTest = (ITest)test.Clone();

            var rampSegment = test.Procedure.Segments.OfType<RampSegment>().FirstOrDefault();
            // Assigning RampRate.Value can raise its PropertyChanged, which runs
            // _rampRate_PropertyChanged and writes the rate into the template and every queued
            // test.
            if (rampSegment != null && RampRate != null)
            {
                RampRate.Value = rampSegment.Value;
            }

            var gasSegment = test.Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.GasSegment) as SegmentType3;
            // GasFlow exists only on the Tga75, so other models skip restoring the flow.
            if (gasSegment != null && GasFlow != null)
            {
                GasFlow.Value = gasSegment.Value2;
            }

            // The mode fields were set through their backing fields, so the view is notified here
            // to show them.
            RaisePropertyChanged("CalibrationRadioChecked");
            RaisePropertyChanged("VerifyAfterCalChecked");
            RaisePropertyChanged("VerificationRadioChecked");
            RaisePropertyChanged("CalIfVerifyFailsChecked");
        }

        /// <summary>
        /// The first calibration test is preferred, then the first verify test; when both lists are
        /// null or empty, nothing is loaded.
        /// </summary>
        private void LoadInTests()
        {
            if (_tgaCalibrationService.CurieCalTests != null && _tgaCalibrationService.CurieCalTests.Count != 0)
            {
                LoadPropAndCommonWithTest((IRuboTGATest)_tgaCalibrationService.CurieCalTests[0]);
            }
            else if (_tgaCalibrationService.CurieVerifyTests != null && _tgaCalibrationService.CurieVerifyTests.Count != 0)
                LoadPropAndCommonWithTest((IRuboTGATest)_tgaCalibrationService.CurieVerifyTests[0]);
        }

        #endregion
    }
}
