/*
 * Runs the temperature auto-calibration screen for a DSC instrument. A shared CommonTest holds the
 * settings the user edits once, and its changes are copied into the calibration and verification
 * test lists kept by the DSC calibration service. The calibration and verification radios decide
 * which list is filled. Switching mode, or toggling verify-after-calibration or
 * calibrate-if-verify-fails, builds one list by cloning the other and retyping each copy. Global
 * ramp and isothermal segments push their Value into matching segments of CommonTest and the
 * tests. Initialize must run first because it creates CommonTest, the global segments, the grid
 * commands and the signal lists that every setter and handler reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Prism.Regions;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercuryDSCCalibrationService;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using RequestCenter;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.PublicInterfaces;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Besides the calibration base behaviour, it is registered with the request center so menu
    /// commands can switch it into calibration mode.
    /// </summary>
    class TempAutoCalViewModel : AutoCalibrationBase<ICalibrationService>, ITempAutoCalViewModel, IRequestHandler
    {
        #region  Private Fields

        /// <summary>
        /// Model cast to the DSC service. Most setters and handlers use it without a null check, so
        /// the model must implement IDscCalibrationService.
        /// </summary>
        IDscCalibrationService _dscCalibrationService = null;
        /// <summary>
        /// While true, CommonTestOnPropertyChanged returns at once. LoadPropAndCommonWithTest sets
        /// it around the swap of CommonTest so that intermediate changes are not copied into the
        /// test lists.
        /// </summary>
        bool _haltNotifications = false;
        IApplicationService _applicationService;

        /// <summary>
        /// Signal list taken from a StandardVerifyTemperature procedure in Initialize. Every test
        /// converted to verification gets a fresh array of it.
        /// </summary>
        List<KeyValuePair<int, string>> _verificationSignals = null;
        /// <summary>
        /// Signal list taken from a clone of CommonTest's calibration procedure in Initialize.
        /// Every test converted to calibration gets a fresh array of it.
        /// </summary>
        List<KeyValuePair<int, string>> _calibrationSignals = null;

        bool _calIfVerifyFailsChecked = false;

        private IDscTest _commonTest;
        private bool _isothermalChecked = false;
        ITest _selectedItemGrid1;
        ITest _selectedItemGrid2;
        bool _verificationRadioChecked = false;
        private bool _verifyAfterCalChecked = false;
        /// <summary>
        /// Holds the ramp Value that is pushed into the first ramp segment of CommonTest and of
        /// every test in both lists.
        /// </summary>
        private RampSegment _globalRampSegment;
        /// <summary>
        /// Holds the isothermal Value that is pushed into CommonTest and into tests whose CheckBox2
        /// is set.
        /// </summary>
        private IsoThermalSegment _globalIsoSegment;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TempAutoCalViewModel(IMercuryInstrument instrumentService, ITestService testService, IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            // The field initializer has already set this to false, so the constructor sets it to
            // true afterwards. Writing the field bypasses the setter, so the service's
            // TempCalCalibrationMode and the test lists are left as they are.
            _calibrationRadioChecked = true;
            _dscCalibrationService = Model as IDscCalibrationService;
            
            // Must come before the subscriptions below, because they read GlobalRampSegment,
            // GlobalIsoSegment and CommonTest, which Initialize creates.
            Initialize();

            //Listen to segment source changes since Flow can have types we consider different
            TestService.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args)
            {
                // When the available segment types change, only the allowed ranges of the global
                // segments are refreshed. Their Values are not touched, and ValidateProperties
                // re-checks those Values against the new limits.
                if (args.PropertyName == nameof(ITestSupport.SegmentSource))
                {
                    var srcRamp = TestService.SegmentSource
                        .FirstOrDefault(x => x.Type == SegmentType.Ramp) as RampSegment;
                    var srcIso = TestService.SegmentSource
                        .FirstOrDefault(x => x.Type == SegmentType.Isothermal) as IsoThermalSegment;
                    
                    // Either side can be missing, for example a source with no ramp type, and then
                    // the ramp limits stay as they were.
                    if (srcRamp != null && GlobalRampSegment != null)
                    {
                        GlobalRampSegment.MinValue = srcRamp.MinValue;
                        GlobalRampSegment.MaxValue = srcRamp.MaxValue;
                        GlobalRampSegment.MinValue2 = srcRamp.MinValue2;
                        GlobalRampSegment.MaxValue2 = srcRamp.MaxValue2;

                        GlobalRampSegment.ValidateProperties();
                    }
                    if (srcIso != null && GlobalIsoSegment != null)
                    {
                        GlobalIsoSegment.MinValue = srcIso.MinValue;
                        GlobalIsoSegment.MaxValue = srcIso.MaxValue;

                        GlobalIsoSegment.ValidateProperties();
                    }
                }
            };
            
            // Keeps CommonTest's sample A/B/C flags in step with the instrument's multi-sample
            // node.
            instrumentService.Cortex.PropertyChanged += Cortex_PropertyChanged;
            // After this, HandleRequest receives menu requests routed through the request center.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }
        #endregion


        #region Handle Menu Item Requets
        bool _calibrationRadioChecked = false;

        /// <summary>
        /// Returns false at once for any facility other than the two named here, so other handlers
        /// can take the request. A Temperature command is answered by selecting calibration mode on
        /// the UI thread.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            if (!request.Facility.Equals("CalibrationService") &&
                !request.Facility.Equals("AutoCalibrationTabView"))
                return false;

            bool handled = false;
            // handled is captured by the delegate. The value returned is whatever the delegate has
            // set by the time InvokeForUI returns.
            App.InvokeForUI(new NoArgumentDelgate(delegate
                {
                    if (request.Command == "Temperature")
                    {
                        CalibrationRadioChecked = true;
                        handled = true;
                    }
                }
            ));
            return handled;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Each of the three checks fires only when the instrument's cortex is a
        /// DSCMultiSampleCortexNode. The matching flag is then copied onto CommonTest's procedure,
        /// which must implement IDscProcedure.
        /// </summary>
        private void Cortex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DSCMultiSampleCortexNode.UseSampleA)
                && _instrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                ((IDscProcedure)CommonTest.Procedure).UseSampleA = ((DSCMultiSampleCortexNode)_instrumentService.Cortex).UseSampleA;
            }
            if (e.PropertyName == nameof(DSCMultiSampleCortexNode.UseSampleB)
                && _instrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                ((IDscProcedure)CommonTest.Procedure).UseSampleB = ((DSCMultiSampleCortexNode)_instrumentService.Cortex).UseSampleB;
            }
            if (e.PropertyName == nameof(DSCMultiSampleCortexNode.UseSampleC)
                && _instrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                ((IDscProcedure)CommonTest.Procedure).UseSampleC = ((DSCMultiSampleCortexNode)_instrumentService.Cortex).UseSampleC;
            }
        }

        #endregion

        #region BindingProperties

        /// <summary>
        /// Data Grid UI layout
        /// </summary>
        public ITest SelectedItemGrid1
        {
            get { return _selectedItemGrid1; }
            set
            {
                _selectedItemGrid1 = value;
                RaisePropertyChanged("SelectedItemGrid1");
            }
        }

        /// <summary>
        /// Data Grid UI layout
        /// </summary>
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
        /// Replacing the test unhooks and disposes the old one before the new one is attached, so
        /// one CommonTest at most is ever listened to and the old instance must not be used
        /// afterwards.
        /// </summary>
        public IDscTest CommonTest
        {
            get { return _commonTest; }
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
                    // Index 0 requires a non-empty StandardList. The standard is assigned before
                    // the handler is attached, so this change is not copied into the test lists.
                    CommonTest.Standard = CommonTest.StandardList[0];

                    _commonTest.PropertyChanged += CommonTestOnPropertyChanged;
                }

                RaisePropertyChanged("CommonTest");
            }
        }

        #endregion

        public ICommand DataGridAddCommand { get; set; }

        public ICommand DataGridRemoveCommand { get; set; }

        /// <summary>
        /// Selecting calibration mode makes sure the calibration list has at least one test, then
        /// drops the verification list and clears both follow-up options. Clearing the radio only
        /// updates the service's mode flag.
        /// </summary>
        public bool CalibrationRadioChecked
        {
            get
            {
                return _calibrationRadioChecked;
            }
            set
            {
                // Equal values return early, so re-selecting the radio does not rebuild or clear
                // any list.
                if (_calibrationRadioChecked == value) return;
                _calibrationRadioChecked = value;
                RaisePropertyChanged("CalibrationRadioChecked");
                if ((Model as IDscCalibrationService) != null)
                    (Model as IDscCalibrationService).TempCalCalibrationMode = value;
                if (value == true)
                {
                    // Example: no calibration tests and three verification tests gives three
                    // calibration copies with the same standards. With both lists empty, a single
                    // calibration test is built from CommonTest instead.
                    if (_dscCalibrationService.TempCalTests == null ||
                        _dscCalibrationService.TempCalTests.Count == 0)
                    {
                        if (_dscCalibrationService.TempVerifyTests != null &&
                            _dscCalibrationService.TempVerifyTests.Count != 0)
                        {
                            CloneVerTestsIntoCal();
                        }
                        else
                        {
                            var defaultTest = new List<ITest> { (ITest) CommonTest.Clone() };
                            defaultTest[0].TestTypeField(MercuryProcedureType.CalibrationTemperature);
                            defaultTest[0].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.CalibrationTemperature);
                            defaultTest[0].Standard = CommonTest.StandardList[0];
                            defaultTest[0].Procedure.Signals = _calibrationSignals.ToArray();
                            _dscCalibrationService.TempCalTests = defaultTest;
                        }
                    }
                    // Runs after the calibration list is filled, because CloneVerTestsIntoCal
                    // reads the verification list that is dropped here.
                    _dscCalibrationService.TempVerifyTests = null;
                    _calIfVerifyFailsChecked = false;
                    _dscCalibrationService.TempVerifyCalIfFail = false;
                    // The backing field was set directly, so the UI is told here. The
                    // verify-after-cal field is not reset in this branch, only the service flag.
                    RaisePropertyChanged("CalIfVerifyFailsChecked");
                    _dscCalibrationService.TempCalVerifyAfterCal = false;
                }
            }

        }

        /// <summary>
        /// Mirror of CalibrationRadioChecked for verification mode. It makes sure the verification
        /// list is filled, then drops the calibration list and clears verify-after-calibration.
        /// </summary>
        public bool VerificationRadioChecked
        {
            get
            {
                return _verificationRadioChecked;
            }
            set
            {
                if (_verificationRadioChecked == value) return;
                _verificationRadioChecked = value;
                RaisePropertyChanged("VerificationRadioChecked");
                if (value == true)
                {
                    // With no calibration tests to convert, one verification test is built from a
                    // clone of CommonTest with the first standard and the verification signals.
                    if (_dscCalibrationService.TempVerifyTests == null ||
                        _dscCalibrationService.TempVerifyTests.Count == 0)
                    {
                        if (_dscCalibrationService.TempCalTests != null &&
                            _dscCalibrationService.TempCalTests.Count != 0)
                        {
                            CloneCalTestsIntoVerify();
                        }
                        else
                        {
                            _dscCalibrationService.TempVerifyTests = new List<ITest> {(ITest) CommonTest.Clone()};
                            _dscCalibrationService.TempVerifyTests[0].TestTypeField(MercuryProcedureType.StandardVerifyTemperature);
                            _dscCalibrationService.TempVerifyTests[0].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyTemperature);
                            _dscCalibrationService.TempVerifyTests[0].Standard = CommonTest.StandardList[0];
                            _dscCalibrationService.TempVerifyTests[0].Procedure.Signals = _verificationSignals.ToArray();
                        }
                    }
                    // Dropped only after CloneCalTestsIntoVerify has read it.
                    // CalIfVerifyFailsChecked is not changed here.
                    _dscCalibrationService.TempCalTests = null;
                    _verifyAfterCalChecked = false;
                    RaisePropertyChanged("VerifyAfterCalChecked");
                    _dscCalibrationService.TempCalVerifyAfterCal = false;
                }
            }

        }

        /// <summary>
        /// There is no equality guard, so every assignment re-runs the cloning or clearing and
        /// raises the change.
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
                if(_verifyAfterCalChecked)
                {
                    // Nothing is cloned unless calibration mode is active and calibration tests
                    // exist. In that case the verification list stays as it was while the flag
                    // still goes on.
                    if(_dscCalibrationService.TempCalTests != null
                        && CalibrationRadioChecked)
                    CloneCalTestsIntoVerify();
                }
                else
                {
                    // Unchecking discards all verification tests, not only ones made by the clone.
                    _dscCalibrationService.TempVerifyTests = null;
                }
                _dscCalibrationService.TempCalVerifyAfterCal = value;
                RaisePropertyChanged("VerifyAfterCalChecked");
            }

        }
        /// <summary>
        /// Builds the verification list from deep copies of the calibration tests, then retypes
        /// each copy. Each copy keeps the standard of its source at the same position and gets its
        /// own signal array. Precondition: TempCalTests is not null.
        /// </summary>
        private void CloneCalTestsIntoVerify()
        {
            _dscCalibrationService.TempVerifyTests = TestService.DeepCloneTests(_dscCalibrationService.TempCalTests);
            // Both lists are indexed by the same position, so the clone list must match the source
            // in length and order.
            for (int i = 0; i < _dscCalibrationService.TempCalTests.Count; i++)
            {
                _dscCalibrationService.TempVerifyTests[i].TestTypeField(MercuryProcedureType.StandardVerifyTemperature);
                _dscCalibrationService.TempVerifyTests[i].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyTemperature);
                _dscCalibrationService.TempVerifyTests[i].StandardField(_dscCalibrationService.TempCalTests[i].Standard);
                _dscCalibrationService.TempVerifyTests[i].Procedure.Signals = _verificationSignals.ToArray();
            }
        }

        /// <summary>
        /// Reverse of CloneCalTestsIntoVerify: calibration tests are built from deep copies of the
        /// verification tests. Precondition: TempVerifyTests is not null.
        /// </summary>
        private void CloneVerTestsIntoCal()
        {
            _dscCalibrationService.TempCalTests = TestService.DeepCloneTests(_dscCalibrationService.TempVerifyTests);
            for (int i = 0; i < _dscCalibrationService.TempVerifyTests.Count; i++)
            {
                _dscCalibrationService.TempCalTests[i].TestTypeField(MercuryProcedureType.CalibrationTemperature);
                _dscCalibrationService.TempCalTests[i].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.CalibrationTemperature);
                _dscCalibrationService.TempCalTests[i].StandardField(_dscCalibrationService.TempVerifyTests[i].Standard);
                _dscCalibrationService.TempCalTests[i].Procedure.Signals = _calibrationSignals.ToArray();
            }
        }

        /// <summary>
        /// In verification mode, checking builds calibration runs from the verification runs. In
        /// calibration mode the calibration list is kept as it is. Unchecking always discards the
        /// calibration list.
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
                // The service flag is written before the lists change. LoadPropAndCommonWithTest
                // later reads it to decide that the calibration radio is off.
                _dscCalibrationService.TempVerifyCalIfFail = value;
                if (_calIfVerifyFailsChecked)
                {
                    if (VerificationRadioChecked)
                    {
                        CloneVerTestsIntoCal();
                    }
                }
                else
                {
                    _dscCalibrationService.TempCalTests = null;
                }
                RaisePropertyChanged("CalIfVerifyFailsChecked");
            }

        }
        /// <summary>
        /// Global Isotherm Checkbox
        /// </summary>
        public bool IsothermChecked
        {
            get { return _isothermalChecked; }
            set
            {
                _isothermalChecked = value;

                RaisePropertyChanged("IsothermChecked");

                CommonTest.CheckBox2 = value;

                if (_dscCalibrationService.TempCalTests != null)
                    foreach (var test in _dscCalibrationService.TempCalTests)
                    {
                        test.CheckBox2 = value;
                    }
                if (_dscCalibrationService.TempVerifyTests != null)
                    foreach (var test in _dscCalibrationService.TempVerifyTests)
                    {
                        test.CheckBox2 = value;
                    }
                // Null arguments skip the property filter in the handler, so the current global
                // isothermal Value is pushed at once. Unchecking leaves existing segment values
                // unchanged.
                if (value)
                    GlobalIsoSegmentOnPropertyChanged(null, null);

            }
        }

        /// <summary>
        /// Global Ramp Segment
        /// </summary>
        public RampSegment GlobalRampSegment
        {
            get { return _globalRampSegment; }
            set
            {
                if (_globalRampSegment != null)
                {
                    _globalRampSegment.PropertyChanged -= GlobalRampSegmentOnPropertyChanged;
                }
                _globalRampSegment = value;
                // A null value is not handled here: the subscription assumes a segment.
                _globalRampSegment.PropertyChanged += GlobalRampSegmentOnPropertyChanged;

                GlobalRampSegmentOnPropertyChanged(null, null); 
                RaisePropertyChanged("GlobalRampSegment");
            }
        }

        /// <summary>
        /// Global Iso Segment
        /// </summary>
        public IsoThermalSegment GlobalIsoSegment
        {
            get { return _globalIsoSegment; }
            set
            {
                if (_globalIsoSegment != null)
                {
                    _globalIsoSegment.PropertyChanged -= GlobalIsoSegmentOnPropertyChanged;
                }
                _globalIsoSegment = value;
                _globalIsoSegment.PropertyChanged += GlobalIsoSegmentOnPropertyChanged;

                GlobalIsoSegmentOnPropertyChanged(null, null);
                RaisePropertyChanged("GlobalIsoSegment");
            }
        }

        /// <summary>
        /// Global Isothermal Property Changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        private void GlobalIsoSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Non-null arguments from the segment are filtered down to Value changes. Direct calls
            // pass null to force a push.
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != nameof(GlobalIsoSegment.Value))
            {
                return;
            }

            // Only the first isothermal segment of a procedure receives the value. Tests without
            // any isothermal segment, or with CheckBox2 cleared, are skipped.
            if (CommonTest.Procedure.Segments.OfType<IsoThermalSegment>().Any())
                CommonTest.Procedure.Segments.OfType<IsoThermalSegment>().First().Value = GlobalIsoSegment.Value;

            if (_dscCalibrationService.TempCalTests != null)
                foreach (var test in _dscCalibrationService.TempCalTests.Where(test => test.CheckBox2).Where(test => test.Procedure.Segments.OfType<IsoThermalSegment>().Any()))
                {
                    test.Procedure.Segments.OfType<IsoThermalSegment>().First().Value = GlobalIsoSegment.Value;
                }

            if (_dscCalibrationService.TempVerifyTests != null)
                foreach (var test in _dscCalibrationService.TempVerifyTests.Where(test => test.CheckBox2).Where(test => test.Procedure.Segments.OfType<IsoThermalSegment>().Any()))
                {
                    test.Procedure.Segments.OfType<IsoThermalSegment>().First().Value = GlobalIsoSegment.Value;
                }
        }

        /// <summary>
        /// Global property changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        private void GlobalRampSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Same filter as the isothermal handler. Changes other than Value, such as limits, are
            // not pushed.
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != nameof(GlobalRampSegment.Value))
            {
                return;
            }

            // Unlike the isothermal case there is no CheckBox2 or Any() guard. First() throws
            // InvalidOperationException if CommonTest or any listed test has no ramp segment.
            CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value = GlobalRampSegment.Value;

            if (_dscCalibrationService.TempCalTests != null)
                foreach (var test in _dscCalibrationService.TempCalTests)
                {
                    test.Procedure.Segments.OfType<RampSegment>().First().Value = GlobalRampSegment.Value;
                    // Each test rebuilds its template values after its ramp changes.
                    test.RecalculateTemplateParams.Execute(null);
                }

            if (_dscCalibrationService.TempVerifyTests != null)
                foreach (var test in _dscCalibrationService.TempVerifyTests)
                {
                    test.Procedure.Segments.OfType<RampSegment>().First().Value = GlobalRampSegment.Value;
                    test.RecalculateTemplateParams.Execute(null);
                }
        }

        //---------------------------- Methods -------------------------------------

        private void OnDataGridAddCommand(object arg)
        {
            if (!(arg is string))
                return;

            var testsInList = (((string)arg == "CalibrationRadioDataGrid")
                || ((string)arg == "CalibrationCheckBoxDataGrid"))
                          ? _dscCalibrationService.TempCalTests
                          : _dscCalibrationService.TempVerifyTests;

            var selectedItem = (((string)arg == "CalibrationRadioDataGrid")
            || ((string)arg == "CalibrationCheckBoxDataGrid"))
            ? SelectedItemGrid1
            : SelectedItemGrid2;

            var listTest = new List<ITest>();

            // From an empty list, the seed is a CommonTest clone (retyped for the verification
            // grid) that is only used as a template. listTest stays empty, so the result holds one
            // test, not two.
            if (testsInList.Count == 0)
            {
                testsInList = new List<ITest> { (ITest)CommonTest.Clone() };
                if (!(((string)arg == "CalibrationRadioDataGrid")
                    || ((string)arg == "CalibrationCheckBoxDataGrid")))
                {
                    testsInList[0].TestTypeField(MercuryProcedureType.StandardVerifyTemperature);
                    testsInList[0].ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.StandardVerifyTemperature);
                    testsInList[0].Procedure.Signals = _verificationSignals.ToArray();
                }
            }
            else
                listTest = new List<ITest>(testsInList);

            // Example: two calibration tests and no selection gives three, the third a copy of the
            // second. With a selection, the selected test is copied instead.
            listTest.Add(selectedItem != null ? (ITest) selectedItem.Clone() : (ITest) testsInList.Last().Clone());

            // A new list replaces the stored one rather than the old one being changed in place.
            if (((string) arg == "CalibrationRadioDataGrid")
                || ((string) arg == "CalibrationCheckBoxDataGrid"))
                _dscCalibrationService.TempCalTests = listTest;
            else
                _dscCalibrationService.TempVerifyTests = listTest;
        }

        /// <summary>
        /// Removes the selected test, or the last test when nothing is selected, from a copy of the
        /// chosen list, then stores the copy. A selection that is not in the list removes nothing.
        /// </summary>
        private void OnDataGridRemoveCommand(object arg)
        {
            if (!(arg is string))
                return;

            var testsInList = (((string)arg == "CalibrationRadioDataGrid")
                || ((string)arg == "CalibrationCheckBoxDataGrid"))
                          ? _dscCalibrationService.TempCalTests
                          : _dscCalibrationService.TempVerifyTests;

            var selectedItem = (((string)arg == "CalibrationRadioDataGrid")
                || ((string)arg == "CalibrationCheckBoxDataGrid"))
                                   ? SelectedItemGrid1
                                   : SelectedItemGrid2;

            var listTest = new List<ITest>(testsInList);

            // An empty list is stored again unchanged, because Last() would throw on it.
            if (listTest.Count != 0)
                listTest.Remove(selectedItem ?? testsInList.Last());

            if (((string)arg == "CalibrationRadioDataGrid")
                || ((string)arg == "CalibrationCheckBoxDataGrid"))
                _dscCalibrationService.TempCalTests = listTest;
            else
                _dscCalibrationService.TempVerifyTests = listTest;
        }

        /// <summary>
        /// The base handling runs first. LastUsedLoaded then rebuilds the screen from stored tests,
        /// and ReInitialize rebuilds CommonTest, the segments, the commands and the calibration
        /// list.
        /// </summary>
        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);

            if (e.PropertyName == "LastUsedLoaded")
            {
                LoadInTests();
            }

            if (e.PropertyName == "ReInitialize")
            {
                Initialize();
            }
        }

        /// <summary>
        /// Runs on any CommonTest change and copies the shared header fields, criteria and sample
        /// flags into every test of both lists. The ramp Value is copied only when the changed
        /// property is Procedure. The foreach casts each test to IDscTest and throws if one is not.
        /// </summary>
        void CommonTestOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (_haltNotifications)
                return;

            if (_dscCalibrationService.TempCalTests != null)
            {
                foreach (IDscTest test in _dscCalibrationService.TempCalTests)
                {
                    //Copy common fields to each test
                    test.SampleName = CommonTest.SampleName;
                    test.Operator = CommonTest.Operator;
                    test.Project = CommonTest.Project;
                    test.Comments = CommonTest.Comments;
                    test.ReferencePanNumber = CommonTest.ReferencePanNumber;
                    test.SelectedPanType = CommonTest.SelectedPanType;
                    // Reference pan details are copied only into calibration tests, and only when
                    // the autosampler is off and CommonTest has a reference pan.
                    if (!InstrumentService.AutoSampler.IsEnabled && CommonTest.ReferencePan != null)
                    {
                        test.ReferencePan.PanNumber = CommonTest.ReferencePan.PanNumber;
                        test.ReferencePan.SampleMass = CommonTest.ReferencePan.SampleMass;
                        test.ReferencePan.PanMass = CommonTest.ReferencePan.PanMass;
                    }
                    test.VerificationCriteriaEnthalpy = CommonTest.VerificationCriteriaEnthalpy;
                    test.VerificationCriteriaTemperature = CommonTest.VerificationCriteriaTemperature;

                    if (propertyChangedEventArgs.PropertyName == "Procedure")
                    {
                        test.Procedure.Segments.OfType<RampSegment>().First().Value = CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value;
                    }

                    ((IDscProcedure)test.Procedure).UseSampleA = ((IDscProcedure)CommonTest.Procedure).UseSampleA;
                    ((IDscProcedure)test.Procedure).UseSampleB = ((IDscProcedure)CommonTest.Procedure).UseSampleB;
                    ((IDscProcedure)test.Procedure).UseSampleC = ((IDscProcedure)CommonTest.Procedure).UseSampleC;

                }
            }
            // Verification tests get the same fields except the reference pan details.
            if (_dscCalibrationService.TempVerifyTests != null)
            {
                foreach (IDscTest test in _dscCalibrationService.TempVerifyTests)
                {
                    //Copy common fields to each test
                    test.SampleName = CommonTest.SampleName;
                    test.Operator = CommonTest.Operator;
                    test.Project = CommonTest.Project;
                    test.Comments = CommonTest.Comments;
                    test.SelectedPanType = CommonTest.SelectedPanType;
                    test.ReferencePanNumber = CommonTest.ReferencePanNumber;
                    test.SelectedPanType = CommonTest.SelectedPanType;
                    test.VerificationCriteriaEnthalpy = CommonTest.VerificationCriteriaEnthalpy;
                    test.VerificationCriteriaTemperature = CommonTest.VerificationCriteriaTemperature;

                    if (propertyChangedEventArgs.PropertyName == "Procedure")
                    {
                        test.Procedure.Segments.OfType<RampSegment>().First().Value = CommonTest.Procedure.Segments.OfType<RampSegment>().First().Value;
                    }

                    ((IDscProcedure)test.Procedure).UseSampleA = ((IDscProcedure)CommonTest.Procedure).UseSampleA;
                    ((IDscProcedure)test.Procedure).UseSampleB = ((IDscProcedure)CommonTest.Procedure).UseSampleB;
                    ((IDscProcedure)test.Procedure).UseSampleC = ((IDscProcedure)CommonTest.Procedure).UseSampleC;
                }
            }
        }

        /// <summary>
        /// This method should be called when prim is initialized
        /// and also when instrument type/name/model is changed 
        /// </summary>
        private void Initialize()
        {
            //Setup
            _applicationService = Resolve<IApplicationService>();

            // The new test starts with a temperature criterion of 0.1 and Loaded status. Its
            // procedure is fetched from the instrument for the temperature calibration type within
            // the test's own limits.
            var test = (IDscTest)TestService.CreateTest(MercuryTestStatus.Unknown);

            //Set test defaults for Temp Init
            test.VerificationCriteriaTemperature = 0.1f;
            test.VerificationCriteriaEnthalpy = 2;
            test.Status = MercuryTestStatus.Loaded;

            test.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.CalibrationTemperature, test.UpperLimit, test.LowerLimit));
            test.TestType = MercuryProcedureType.CalibrationTemperature;

            // Sets the enthalpy criterion again, so the 2 assigned above is replaced by -0.01 as a
            // float.
            test.VerificationCriteriaEnthalpy = decimal.ToSingle((decimal)-0.01);

            // Must come before the global segments are assigned, because their setters push values
            // into CommonTest's procedure.
            CommonTest = test;

            var cortex = _instrumentService.Cortex as DSCMultiSampleCortexNode;
            if (cortex != null)
            {
                ((IDscProcedure)CommonTest.Procedure).UseSampleA = cortex.UseSampleA;
                ((IDscProcedure)CommonTest.Procedure).UseSampleB = cortex.UseSampleB;
                ((IDscProcedure)CommonTest.Procedure).UseSampleC = cortex.UseSampleC;
            }

            // A fresh isothermal segment is created rather than one taken from CommonTest. Its
            // setter immediately pushes its Value into CommonTest's first isothermal segment, if
            // there is one.
            GlobalIsoSegment = new IsoThermalSegment(UnitsService, InstrumentService);

            // Without a ramp segment the global ramp is not replaced, and a previous one from an
            // earlier Initialize stays attached.
            var gRamp = CommonTest.Procedure.Segments.FirstOrDefault(x => x is RampSegment);
            if (gRamp != null)
            {
                // The handler runs here against the lists the service held before this call,
                // because the calibration list is only reset further down.
                GlobalRampSegment = (RampSegment)gRamp.Clone();
            }
            // The calibration signal list is copied from a clone, so later edits to CommonTest's
            // signals do not change it.
            _calibrationSignals = new List<KeyValuePair<int, string>>(((ITest)CommonTest.Clone()).Procedure.Signals);
            DataGridAddCommand = new StrongDelegateCommand<Object>(OnDataGridAddCommand);
            DataGridRemoveCommand = new StrongDelegateCommand<Object>(OnDataGridRemoveCommand);
            // The calibration list is reset to one CommonTest copy. The verification list in the
            // service is left untouched.
            _dscCalibrationService.TempCalTests = new List<ITest> { (ITest)CommonTest.Clone() };
            // This test is built only to read the signal list of a StandardVerifyTemperature
            // procedure with the same limits.
            ITest tempVerTest = TestService.CreateNew(null);
            tempVerTest.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.StandardVerifyTemperature, test.UpperLimit, test.LowerLimit));
            _verificationSignals = new List<KeyValuePair<int, string>>(tempVerTest.Procedure.Signals);
        }

        /// <summary>
        /// Prefers the first calibration test as the template and falls back to the first
        /// verification test. If both lists are empty or null, nothing changes.
        /// </summary>
        private void LoadInTests()
        {

            if (_dscCalibrationService.TempCalTests != null && _dscCalibrationService.TempCalTests.Count!=0)
            {
                LoadPropAndCommonWithTest((IDscTest) _dscCalibrationService.TempCalTests[0]);
            }
            else if (_dscCalibrationService.TempVerifyTests != null && _dscCalibrationService.TempVerifyTests.Count!=0)
            {
                LoadPropAndCommonWithTest((IDscTest)_dscCalibrationService.TempVerifyTests[0]);
            }

        }

        /// <summary>
        /// Rebuilds the UI state from a stored test. CommonTest becomes a clone of it, the global
        /// segments are cloned from its segments, and the radio and checkbox fields are worked out
        /// from the service flags.
        /// </summary>
        private void LoadPropAndCommonWithTest(IDscTest test)
        {
            _haltNotifications = true;
            //Forced to set private field to not do unncesssary operations in set functions
            _isothermalChecked = test.CheckBox2;
            // The getter reads the field just set, so this branch follows the loaded test's
            // CheckBox2. First() then requires that test to have an isothermal segment.
            if (IsothermChecked)
            {
                var iso = test.Procedure.Segments.OfType<IsoThermalSegment>().First();
                GlobalIsoSegment = (IsoThermalSegment)iso.Clone();
            }
            var rampseg = test.Procedure.Segments.OfType<RampSegment>().First();
            // The setters still push into the lists here, because _haltNotifications only guards
            // the CommonTest handler.
            GlobalRampSegment = (RampSegment)rampseg.Clone();

            // Example: two calibration and two verification tests with verify-after-cal on and
            // cal-if-fail off gives calibration radio on, verification radio off and
            // verify-after-cal on.
            _calibrationRadioChecked = (_dscCalibrationService.TempCalTests != null && !_dscCalibrationService.TempVerifyCalIfFail && _dscCalibrationService.TempCalTests.Count != 0);
            _verifyAfterCalChecked = _dscCalibrationService.TempCalVerifyAfterCal;
            _verificationRadioChecked = (_dscCalibrationService.TempVerifyTests != null && !_dscCalibrationService.TempCalVerifyAfterCal && _dscCalibrationService.TempVerifyTests.Count != 0);
            _calIfVerifyFailsChecked = _dscCalibrationService.TempVerifyCalIfFail;
            // The criteria are taken from the first verification run when one exists. Otherwise
            // only the temperature criterion on the loaded test is reset before it is cloned into
            // CommonTest.
            if (_dscCalibrationService.TempVerifyTests != null && _dscCalibrationService.TempVerifyTests.Count > 0)
            {
                test.VerificationCriteriaTemperature = _dscCalibrationService.TempVerifyTests[0].VerificationCriteriaTemperature;
                test.VerificationCriteriaEnthalpy = _dscCalibrationService.TempVerifyTests[0].VerificationCriteriaEnthalpy;
            }
            else
            {
                test.VerificationCriteriaTemperature = 0.1f;
            }
            // The loaded test is cloned, so later edits to CommonTest do not reach the stored test
            // directly. The setter picks the first standard again.
            CommonTest = (IDscTest) test.Clone();
            // Set while notifications are still halted, so this change is not copied into the test
            // lists.
            CommonTest.UpdateTemplate = true;
            _haltNotifications = false;
            var cortex = _instrumentService.Cortex as DSCMultiSampleCortexNode;
            if (cortex != null)
            {
                ((IDscProcedure)CommonTest.Procedure).UseSampleA = cortex.UseSampleA;
                ((IDscProcedure)CommonTest.Procedure).UseSampleB = cortex.UseSampleB;
                ((IDscProcedure)CommonTest.Procedure).UseSampleC = cortex.UseSampleC;
            }

            //Update UI
            RaisePropertyChanged("IsothermChecked");
            RaisePropertyChanged("CalibrationRadioChecked");
            RaisePropertyChanged("VerifyAfterCalChecked");
            RaisePropertyChanged("VerificationRadioChecked");
            RaisePropertyChanged("CalIfVerifyFailsChecked");
            RaisePropertyChanged("CommonTest");
        }
        /// <summary>
        /// Wraps the anonymous method passed to App.InvokeForUI in HandleRequest.
        /// </summary>
        private delegate void NoArgumentDelgate();
    }
}
