/*
 * Holds one common test whose shared fields, ramp rate and isotherm value are copied into every
 * calibration and verification run. It keeps the run lists and two follow-on flags stored on the
 * SDT calibration service in step with the page's radios and checkboxes. The lists are read and
 * written through the subclass's abstract properties; switching a mode or flag rebuilds a list by
 * deep-cloning the other list or the common test and retyping the clones. Initialize builds the
 * common test and one calibration run, LoadInTests rebuilds the page state from lists the service
 * has loaded, and PropertyChanged handlers push edits to all runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercurySDTCalibrationService;
using CalroVex.MercurySDTTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// View model for the temperature and cell constant auto-calibration pages; it keeps the SDT
    /// calibration service's calibration and verification runs of one kind in step with the page's
    /// options. The subclass names the service's runs and flags of its kind and their procedure types.
    /// </summary>
    abstract class SdtStandardAutoCalViewModelBase : AutoCalibrationBase<ICalibrationService>
    {
        /// <summary>
        /// Null when Model is not an ISdtCalibrationService; the subclass's list and flag
        /// properties go through it.
        /// </summary>
        protected readonly ISdtCalibrationService _sdtCalibrationService;

        /// <summary>
        /// Owned by this view model: replacing or clearing it unhooks and disposes the previous
        /// test.
        /// </summary>
        private ISdtTest _commonTest;
        private bool _calibrationRadioChecked;
        private bool _verificationRadioChecked;
        private bool _verifyAfterCalChecked;
        private bool _calIfVerifyFailsChecked;
        /// <summary>
        /// Mirrors CheckBox2 on the runs; LoadInTests sets it from the first loaded run without
        /// going through the setter.
        /// </summary>
        private bool _isothermChecked;
        /// <summary>
        /// Clones of a segment rather than the common test's own, so their values reach the tests
        /// only through their PropertyChanged handlers.
        /// </summary>
        private RampSegment _globalRampSegment;
        private IsoThermalSegment _globalIsoSegment;

        protected SdtStandardAutoCalViewModelBase(IMercuryInstrument instrumentService, ITestService testService, IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            // The backing field is set so the setter does not build lists before Initialize.
            _calibrationRadioChecked = true;
            // Set before Initialize runs below, since the subclass's list properties go through
            // this service.
            _sdtCalibrationService = Model as ISdtCalibrationService;

            // The command argument is the grid name; grids named "Calibration..." edit the
            // calibration runs, the others the verification runs.
            DataGridAddCommand = new DelegateCommand<object>(OnDataGridAddCommand);
            DataGridRemoveCommand = new DelegateCommand<object>(OnDataGridRemoveCommand);

            // Calls abstract members before the subclass constructor body has run, so overrides
            // must not depend on subclass fields.
            Initialize();
        }

        protected abstract MercuryProcedureType CalProcedureType { get; }

        protected abstract MercuryProcedureType VerifyProcedureType { get; }

        protected abstract bool CalCalibrationMode { set; }

        protected abstract List<ITest> CalTests { get; set; }

        protected abstract List<ITest> VerifyTests { get; set; }

        protected abstract bool CalVerifyAfterCal { get; set; }

        protected abstract bool VerifyCalIfFail { get; set; }

        public ISdtTest CommonTest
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
                    // A new test starts on the first standard in its list, if the list has any.
                    if (_commonTest.StandardList != null && _commonTest.StandardList.Count > 0)
                        _commonTest.Standard = _commonTest.StandardList[0];

                    _commonTest.PropertyChanged += CommonTestOnPropertyChanged;
                }

                RaisePropertyChanged(nameof(CommonTest));
            }
        }

        public ICommand DataGridAddCommand { get; set; }

        public ICommand DataGridRemoveCommand { get; set; }

        public bool CalibrationRadioChecked
        {
            get { return _calibrationRadioChecked; }
            set
            {
                // Setting the same value again does nothing; a real change always writes the
                // calibration mode, whether true or false.
                if (_calibrationRadioChecked == value) return;
                _calibrationRadioChecked = value;
                RaisePropertyChanged(nameof(CalibrationRadioChecked));
                CalCalibrationMode = value;
                if (value)
                {
                    // An empty calibration list is rebuilt from the verification runs, or from
                    // CommonTest when there are none.
                    if (CalTests == null || CalTests.Count == 0)
                    {
                        // E.g. with no calibration runs and two verification runs, two clones
                        // retyped to CalProcedureType become the calibration list.
                        if (VerifyTests != null && VerifyTests.Count != 0)
                            CalTests = CloneTests(VerifyTests, CalProcedureType);
                        else
                            CalTests = CloneTests(new List<ITest> { CommonTest }, CalProcedureType);
                    }

                    // Calibration mode drops the verification runs and clears both follow-on
                    // flags; turning the radio off leaves the lists as they are.
                    VerifyTests = null;
                    _calIfVerifyFailsChecked = false;
                    VerifyCalIfFail = false;
                    RaisePropertyChanged(nameof(CalIfVerifyFailsChecked));
                    _verifyAfterCalChecked = false;
                    CalVerifyAfterCal = false;
                    RaisePropertyChanged(nameof(VerifyAfterCalChecked));
                }
            }
        }

        public bool VerificationRadioChecked
        {
            get { return _verificationRadioChecked; }
            set
            {
                if (_verificationRadioChecked == value) return;
                _verificationRadioChecked = value;
                RaisePropertyChanged(nameof(VerificationRadioChecked));
                if (value)
                {
                    // Mirrors the calibration case, but only the verify-after-calibration flag is
                    // cleared here; calibrate-if-verification-fails keeps its value.
                    if (VerifyTests == null || VerifyTests.Count == 0)
                    {
                        if (CalTests != null && CalTests.Count != 0)
                            VerifyTests = CloneTests(CalTests, VerifyProcedureType);
                        else
                            VerifyTests = CloneTests(new List<ITest> { CommonTest }, VerifyProcedureType);
                    }

                    CalTests = null;
                    _verifyAfterCalChecked = false;
                    RaisePropertyChanged(nameof(VerifyAfterCalChecked));
                    CalVerifyAfterCal = false;
                }
            }
        }

        public bool VerifyAfterCalChecked
        {
            get { return _verifyAfterCalChecked; }
            set
            {
                // No equality check, so each set, even of the same value, rebuilds or clears the
                // verification list.
                _verifyAfterCalChecked = value;
                if (value)
                {
                    // Only in calibration mode with a calibration list does turning this on copy
                    // those runs as verification runs; turning it off drops the verification list.
                    if (CalTests != null && CalibrationRadioChecked)
                        VerifyTests = CloneTests(CalTests, VerifyProcedureType);
                }
                else
                {
                    VerifyTests = null;
                }
                CalVerifyAfterCal = value;
                RaisePropertyChanged(nameof(VerifyAfterCalChecked));
            }
        }

        public bool CalIfVerifyFailsChecked
        {
            get { return _calIfVerifyFailsChecked; }
            set
            {
                _calIfVerifyFailsChecked = value;
                VerifyCalIfFail = value;
                // Only in verification mode with a verification list does turning this on copy
                // those runs as calibration runs; turning it off drops the calibration list.
                if (value)
                {
                    if (VerifyTests != null && VerificationRadioChecked)
                        CalTests = CloneTests(VerifyTests, CalProcedureType);
                }
                else
                {
                    CalTests = null;
                }
                RaisePropertyChanged(nameof(CalIfVerifyFailsChecked));
            }
        }

        /// <summary>
        /// Global isotherm checkbox; pushed to CommonTest and every run.
        /// </summary>
        public bool IsothermChecked
        {
            get { return _isothermChecked; }
            set
            {
                _isothermChecked = value;
                RaisePropertyChanged(nameof(IsothermChecked));

                // CheckBox2 is set on the common test and on every run in both lists.
                foreach (var test in AllTests())
                    test.CheckBox2 = value;

                // Turning it on pushes the current isotherm value at once; turning it off leaves
                // segment values as they are.
                if (value)
                    GlobalIsoSegmentOnPropertyChanged(null, null);
            }
        }

        /// <summary>
        /// Global ramp segment; its rate is pushed to CommonTest and every run.
        /// </summary>
        public RampSegment GlobalRampSegment
        {
            get { return _globalRampSegment; }
            set
            {
                if (_globalRampSegment != null)
                    _globalRampSegment.PropertyChanged -= GlobalRampSegmentOnPropertyChanged;
                _globalRampSegment = value;
                if (_globalRampSegment != null)
                {
                    _globalRampSegment.PropertyChanged += GlobalRampSegmentOnPropertyChanged;
                    // Called with nulls so the new segment's rate is pushed to every test straight
                    // away.
                    GlobalRampSegmentOnPropertyChanged(null, null);
                }
                RaisePropertyChanged(nameof(GlobalRampSegment));
            }
        }

        /// <summary>
        /// Global isothermal segment; its value is pushed to the runs that use the isotherm.
        /// </summary>
        public IsoThermalSegment GlobalIsoSegment
        {
            get { return _globalIsoSegment; }
            set
            {
                if (_globalIsoSegment != null)
                    _globalIsoSegment.PropertyChanged -= GlobalIsoSegmentOnPropertyChanged;
                _globalIsoSegment = value;
                if (_globalIsoSegment != null)
                {
                    _globalIsoSegment.PropertyChanged += GlobalIsoSegmentOnPropertyChanged;
                    GlobalIsoSegmentOnPropertyChanged(null, null);
                }
                RaisePropertyChanged(nameof(GlobalIsoSegment));
            }
        }

        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);

            // The service has already loaded its lists, so only the page state is rebuilt from
            // them.
            if (e.PropertyName == "LastUsedLoaded")
                LoadInTests();

            // Discards and rebuilds the common test and replaces the calibration list with one
            // fresh run.
            if (e.PropertyName == "ReInitialize")
                Initialize();
        }

        public override void Dispose()
        {
            CommonTest = null;
            base.Dispose();
        }

        private void Initialize()
        {
            // The common test gets the instrument's procedure of the calibration type, bounded by
            // the test's own upper and lower limits, and default verification criteria.
            var test = (ISdtTest)TestService.CreateTest(MercuryTestStatus.Unknown);
            test.FromInstrument(InstrumentService.GetProcedureOfType(CalProcedureType, test.UpperLimit, test.LowerLimit), null);
            test.TestType = CalProcedureType;
            test.Status = MercuryTestStatus.Loaded;
            test.VerificationCriteriaTemperature = 0.1f;
            test.VerificationCriteriaEnthalpy = 2.0f;
            CommonTest = test;

            // Setting this pushes its value to the common test and to any runs with CheckBox2
            // before the calibration list is replaced below.
            GlobalIsoSegment = new IsoThermalSegment(UnitsService, InstrumentService);
            // The ramp is cloned, so the global ramp and the common test's ramp are separate
            // objects linked only by the handler.
            var ramp = CommonTest.Procedure.Segments.OfType<RampSegment>().FirstOrDefault();
            if (ramp != null)
                GlobalRampSegment = (RampSegment)ramp.Clone();

            // Starts with one calibration run, to match the calibration radio default.
            CalTests = CloneTests(new List<ITest> { CommonTest }, CalProcedureType);
        }

        /// <summary>
        /// Restores the page from the runs the service loaded from its last-used file.
        /// </summary>
        private void LoadInTests()
        {
            // Calibration runs are preferred as the source of the common test, and verification
            // runs are used only when there are none; with neither, nothing changes.
            var tests = CalTests != null && CalTests.Count != 0
                ? CalTests
                : VerifyTests;
            if (tests == null || tests.Count == 0)
                return;

            // The common test is a clone of the first run, so setting it disposes the earlier
            // common test while the run itself stays in its list.
            CommonTest = (ISdtTest)tests[0].Clone();
            CommonTest.UpdateTemplate = true;
            _isothermChecked = CommonTest.CheckBox2;
            var iso = CommonTest.Procedure.Segments.OfType<IsoThermalSegment>().FirstOrDefault();
            // The global iso segment is replaced only when the loaded run uses the isotherm;
            // otherwise the previous one stays.
            if (_isothermChecked && iso != null)
                GlobalIsoSegment = (IsoThermalSegment)iso.Clone();
            var ramp = CommonTest.Procedure.Segments.OfType<RampSegment>().FirstOrDefault();
            if (ramp != null)
                GlobalRampSegment = (RampSegment)ramp.Clone();

            // Backing fields are set so the setters do not rebuild the lists just loaded.
            _calibrationRadioChecked = CalTests != null && !VerifyCalIfFail && CalTests.Count != 0;
            _verifyAfterCalChecked = CalVerifyAfterCal;
            _verificationRadioChecked = VerifyTests != null && !CalVerifyAfterCal && VerifyTests.Count != 0;
            _calIfVerifyFailsChecked = VerifyCalIfFail;

            // Each state was set on its backing field above, and these send the notifications the
            // setters would have sent. E.g. with two calibration and two verification runs and
            // calibrate-if-verification-fails on, the calibration radio shows off and the
            // verification radio on.
            RaisePropertyChanged(nameof(IsothermChecked));
            RaisePropertyChanged(nameof(CalibrationRadioChecked));
            RaisePropertyChanged(nameof(VerifyAfterCalChecked));
            RaisePropertyChanged(nameof(VerificationRadioChecked));
            RaisePropertyChanged(nameof(CalIfVerifyFailsChecked));
        }

        /// <summary>
        /// Deep-clones the runs and gives each clone the procedure type of the target list,
        /// keeping each run's own standard.
        /// </summary>
        private List<ITest> CloneTests(List<ITest> source, MercuryProcedureType type)
        {
            // Clones are matched to sources by index, so DeepCloneTests must return them in the
            // same order and number; each clone takes the standard of its own source.
            var clones = TestService.DeepCloneTests(source);
            for (int i = 0; i < clones.Count; i++)
            {
                clones[i].TestTypeField(type);
                clones[i].StandardField(source[i].Standard);
            }
            return clones;
        }

        private IEnumerable<ITest> AllTests()
        {
            // A new list in the order common test, calibration runs, verification runs; null lists
            // are skipped.
            var tests = new List<ITest>();
            if (CommonTest != null)
                tests.Add(CommonTest);
            if (CalTests != null)
                tests.AddRange(CalTests);
            if (VerifyTests != null)
                tests.AddRange(VerifyTests);
            return tests;
        }

        private void OnDataGridAddCommand(object arg)
        {
            // A non-string argument is ignored.
            var name = arg as string;
            if (name == null)
                return;

            // E.g. with three calibration runs, a grid whose name starts with Calibration gets a
            // fourth run cloned from the third. The list is copied and assigned back so the
            // service's setter receives a new list.
            bool calibration = name.StartsWith("Calibration");
            var testsInList = calibration ? CalTests : VerifyTests;
            var listTest = testsInList != null ? new List<ITest>(testsInList) : new List<ITest>();

            // A new run copies the last run, or CommonTest when the list is empty.
            var source = listTest.Count != 0 ? listTest.Last() : CommonTest;
            listTest.AddRange(CloneTests(new List<ITest> { source },
                calibration ? CalProcedureType : VerifyProcedureType));

            if (calibration)
                CalTests = listTest;
            else
                VerifyTests = listTest;
        }

        private void OnDataGridRemoveCommand(object arg)
        {
            var name = arg as string;
            if (name == null)
                return;

            bool calibration = name.StartsWith("Calibration");
            var testsInList = calibration ? CalTests : VerifyTests;
            // A null or empty list is left unchanged; removing the only run leaves an empty list,
            // not null.
            if (testsInList == null || testsInList.Count == 0)
                return;

            var listTest = new List<ITest>(testsInList);
            listTest.RemoveAt(listTest.Count - 1);

            if (calibration)
                CalTests = listTest;
            else
                VerifyTests = listTest;
        }

        /// <summary>
        /// Any property change, not just of the fields listed, copies all of them to every other
        /// test that is an ISdtTest.
        /// </summary>
        private void CommonTestOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The shared fields of CommonTest are copied to every run.
            foreach (var test in AllTests().Where(t => t != CommonTest).OfType<ISdtTest>())
            {
                test.SampleName = CommonTest.SampleName;
                test.Operator = CommonTest.Operator;
                test.Project = CommonTest.Project;
                test.Comments = CommonTest.Comments;
                test.ReferencePanNumber = CommonTest.ReferencePanNumber;
                test.SelectedPanType = CommonTest.SelectedPanType;
                test.VerificationCriteriaEnthalpy = CommonTest.VerificationCriteriaEnthalpy;
                test.VerificationCriteriaTemperature = CommonTest.VerificationCriteriaTemperature;
            }
        }

        private void GlobalIsoSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null event argument forces the push; a real event passes only when Value changed.
            if (GlobalIsoSegment == null || (e != null && e.PropertyName != nameof(GlobalIsoSegment.Value)))
                return;

            // The common test always takes the value, and other runs only when their CheckBox2 is
            // set; only the first isothermal segment of each is changed.
            foreach (var test in AllTests().Where(t => t == CommonTest || t.CheckBox2))
            {
                var iso = test.Procedure.Segments.OfType<IsoThermalSegment>().FirstOrDefault();
                if (iso != null)
                    iso.Value = GlobalIsoSegment.Value;
            }
        }

        private void GlobalRampSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (GlobalRampSegment == null || (e != null && e.PropertyName != nameof(GlobalRampSegment.Value)))
                return;

            // Every test, the common test included, gets the rate in its first ramp segment; tests
            // without one are skipped.
            foreach (var test in AllTests())
            {
                var ramp = test.Procedure.Segments.OfType<RampSegment>().FirstOrDefault();
                if (ramp != null)
                    ramp.Value = GlobalRampSegment.Value;
            }
        }
    }
}
