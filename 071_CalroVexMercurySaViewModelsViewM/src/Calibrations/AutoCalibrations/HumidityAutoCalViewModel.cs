/*
 * Keeps one editable humidity verification test (CommonTest) and a list of verify tests held on
 * the calibration service, and mirrors edits between them. Four global segments (isothermal,
 * equilibrate and two humidity ramps) and a verification criterion each push their value into
 * CommonTest and into every verify test when changed. Initialize builds a blank test from the
 * instrument's humidity verification procedure, sets CommonTest before the globals because their
 * setters write into CommonTest.Procedure, and then seeds the verify list with one clone. A
 * "LastUsedLoaded" notification reloads the globals and CommonTest from the first stored verify
 * test. A SegmentSource change on the test service copies limits into the globals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercurySACalibrationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercurySATestService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Each verify test here is an ITest whose procedure is expected to have the same segment
    /// layout as CommonTest, since the handlers below locate segments by type and by first or last
    /// position.
    /// </summary>
    public class HumidityAutoCalViewModel : AutoCalibrationTabViewModel, IHumidityAutoCalViewModel
    {
        #region Fields

        private ITest _commonTest;
        /// <summary>
        /// Set only by LoadPropAndCommonWithTest while it swaps segments and CommonTest, so that
        /// CommonTestOnPropertyChanged stops copying fields to the verify tests midway; the global
        /// segment handlers do not check it.
        /// </summary>
        private bool _haltNotifications;
        private readonly ISaCalibrationService saCalibrationService;
        /// <summary>
        /// Initial value of the isothermal global segment; 32 is the equilibrate default, and 33–34
        /// are the isothermal limits applied both at construction and again on every SegmentSource
        /// change.
        /// </summary>
        private double _defaultIsoValue = 60;
        private double _defaultEquilibrateValue = 25;
        private double _isothermalMinValue = .1;
        private double _isothermalMaxValue = 100000;
        private IsoThermalSegment _globalIsoSegment;
        private EquilibrateSegment _globalEquilibrateSegment;
        private MercuryRampHumiditySegment _globalRampHumiditySegment1;
        private MercuryRampHumiditySegment _globalRampHumiditySegment2;
        /// <summary>
        /// Row selected in the verify-test grid; the add command clones it and the remove command
        /// removes it, and each falls back to the last test when it is null.
        /// </summary>
        private ITest _selectedItemGrid;
        private readonly IMercuryVariable humidityVariable;
        private readonly IUnitsService unitService;
        private readonly IApplicationService applicationService;
        private readonly ISignalsService signalService;
        /// <summary>
        /// Filled at the end of Initialize with a copy of the signals of a separate, freshly
        /// created test's procedure.
        /// </summary>
        private List<KeyValuePair<int, string>> _verificationSignals;
        private IValidatableVariableProperty _verificationCriteria;


        #endregion



        /// <summary>
        /// Services are resolved before Initialize because Initialize needs the calibration
        /// service, the unit service and humidityVariable.
        /// </summary>
        public HumidityAutoCalViewModel()
        {
            saCalibrationService = Model as ISaCalibrationService;
            applicationService = Resolve<IApplicationService>();
            signalService = Resolve<ISignalsService>();
            unitService = Resolve<IUnitsService>();

            // Created before Initialize, which uses its VariableDisplay.Id for the verification
            // criterion.
            humidityVariable = signalService.Factory.Create(applicationService.VariablesHandler, ThermalVariableConstants.Humidity, string.Empty, string.Empty);

            Initialize();

            // Subscribed after Initialize, so SegmentSource limit updates only start applying once
            // the global segments exist.
            TestService.PropertyChanged += TestService_PropertyChanged;
        }


        #region The test UI should be bound to for editing and reading

        public ITest SelectedItemGrid
        {
            get => _selectedItemGrid;
            set
            {
                _selectedItemGrid = value;
                RaisePropertyChanged();

            }
        }

        public ICommand DataGridAddCommand { get; set; }
        public ICommand DataGridRemoveCommand { get; set; }



        /// <summary>
        /// Acts only when the command argument is a string, whatever its content. With an empty
        /// verify list, the fallback becomes a clone of CommonTest, but list stays empty, so the
        /// result holds exactly one clone (of the selected row if there is one). With 3 tests and
        /// no selection, the result holds 4, and the 4th is a clone of the 3rd. A new list is
        /// assigned rather than the stored one being changed.
        /// </summary>
        void OnDataGridAddCommand(object arg)
        {
            if (!(arg is string str)) return;

            var verifyTests = saCalibrationService.HumidityVerifyTests;

            ITest selectedTest = SelectedItemGrid;
            List<ITest> list = new List<ITest>();

            // if no verify tests then copy the current test
            if (verifyTests.Count == 0)
            {
                verifyTests = new List<ITest>() { CommonTest.Clone() as ITest };
            }
            else
            {
                list = verifyTests.ToList();
            }
            list.Add(selectedTest != null ? (selectedTest.Clone() as ITest) : verifyTests.Last().Clone() as ITest);

            saCalibrationService.HumidityVerifyTests = list;
        }

        /// <summary>
        /// Removes the selected row, or the last test when nothing is selected. List.Remove drops
        /// only the first equal entry and does nothing when the selected test is not in the list;
        /// an empty list is stored back as empty.
        /// </summary>
        void OnDataGridRemoveCommand(object arg)
        {
            if (!(arg is string str)) return;

            var verifyTests = saCalibrationService.HumidityVerifyTests;
            ITest selectedTest = SelectedItemGrid;
            List<ITest> list = verifyTests.ToList();
            if (list.Count != 0)
            {
                list.Remove(selectedTest ?? verifyTests.Last());
            }

            saCalibrationService.HumidityVerifyTests = list;
        }

        /// <summary>
        /// The setter unhooks and disposes the previous test before taking the new one. It also
        /// reads StandardList after the null check, so a non-null value with at least one standard
        /// is required.
        /// </summary>
        public ITest CommonTest
        {
            get => _commonTest;
            set
            {
                if (_commonTest != null)
                {
                    _commonTest.PropertyChanged -= new PropertyChangedEventHandler(CommonTestOnPropertyChanged);
                    _commonTest.Dispose();
                }
                _commonTest = value;

                if (_commonTest != null)
                {
                    CommonTest.PropertyChanged += new PropertyChangedEventHandler(CommonTestOnPropertyChanged);
                }

                RaisePropertyChanged();

                // Prefers the CRATED standard; when it is absent, index is -1 and the first entry
                // of the list is used.
                int index = CommonTest.StandardList.FindIndex(x => x.Standard == DefaultStandardsEnum.CRATED);
                CommonTest.Standard = index != -1 ? CommonTest.StandardList[index] : CommonTest.StandardList[0];
            }
        }

        /// <summary>
        /// The setter swaps the change handler from the old segment to the new one. It then calls
        /// the handler with null args, which bypasses the property-name filter and pushes the new
        /// value at once. The value must not be null, because the handler is attached to it
        /// unconditionally.
        /// </summary>
        public IsoThermalSegment GlobalIsoSegment
        {
            get => _globalIsoSegment;
            set
            {
                if (_globalIsoSegment != null)
                {
                    _globalIsoSegment.PropertyChanged -= new PropertyChangedEventHandler(this.GlobalIsoSegmentOnPropertyChanged);
                }

                _globalIsoSegment = value;
                _globalIsoSegment.PropertyChanged += new PropertyChangedEventHandler(this.GlobalIsoSegmentOnPropertyChanged);

                GlobalIsoSegmentOnPropertyChanged(null, null);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Same swap-and-push pattern as GlobalIsoSegment, targeting each test's first
        /// EquilibrateSegment.
        /// </summary>
        public EquilibrateSegment GlobalEquilibrateSegment
        {
            get => _globalEquilibrateSegment;
            set
            {
                if (_globalEquilibrateSegment != null)
                {
                    _globalEquilibrateSegment.PropertyChanged -= new PropertyChangedEventHandler(this.GlobalEquilibrateSegmentOnPropertyChanged);
                }

                _globalEquilibrateSegment = value;
                _globalEquilibrateSegment.PropertyChanged += new PropertyChangedEventHandler(this.GlobalEquilibrateSegmentOnPropertyChanged);

                GlobalEquilibrateSegmentOnPropertyChanged(null, null);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Same swap-and-push pattern, targeting the first MercuryRampHumiditySegment of each
        /// procedure.
        /// </summary>
        public MercuryRampHumiditySegment GlobalRampHumiditySegment1
        {
            get => _globalRampHumiditySegment1;
            set
            {
                if (_globalRampHumiditySegment1 != null)
                {
                    _globalRampHumiditySegment1.PropertyChanged -= new PropertyChangedEventHandler(this.GlobalRampHumidity1SegmentOnPropertyChanged);
                }

                _globalRampHumiditySegment1 = value;
                _globalRampHumiditySegment1.PropertyChanged += new PropertyChangedEventHandler(this.GlobalRampHumidity1SegmentOnPropertyChanged);

                GlobalRampHumidity1SegmentOnPropertyChanged(null, null);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Same swap-and-push pattern, targeting the last MercuryRampHumiditySegment. With a single
        /// ramp segment, this and segment 1 write to the same segment, and the later write wins.
        /// </summary>
        public MercuryRampHumiditySegment GlobalRampHumiditySegment2
        {
            get => _globalRampHumiditySegment2;
            set
            {
                if (_globalRampHumiditySegment2 != null)
                {
                    _globalRampHumiditySegment2.PropertyChanged -= new PropertyChangedEventHandler(this.GlobalRampHumidity2SegmentOnPropertyChanged);
                }

                _globalRampHumiditySegment2 = value;
                _globalRampHumiditySegment2.PropertyChanged += new PropertyChangedEventHandler(this.GlobalRampHumidity2SegmentOnPropertyChanged);

                GlobalRampHumidity2SegmentOnPropertyChanged(null, null);

                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Unlike the segment setters, this one accepts null and does not push the value
        /// immediately.
        /// </summary>
        public IValidatableVariableProperty VerificationCriteria
        {
            get => _verificationCriteria;
            set
            {
                if (_verificationCriteria != null)
                {
                    _verificationCriteria.PropertyChanged -= _verificationCriteria_PropertyChanged;
                }

                _verificationCriteria = value;

                if (_verificationCriteria != null)
                {
                    _verificationCriteria.PropertyChanged += _verificationCriteria_PropertyChanged;
                }

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Only a change to Value is forwarded; DoubleValue is narrowed to float and stored on
        /// CommonTest, which must implement ISaTest.
        /// </summary>
        private void _verificationCriteria_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VerificationCriteria.Value))
            {
                (CommonTest as ISaTest).VerificationCriteriaHumidity = (float)VerificationCriteria.DoubleValue;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs on a "Value" change or on a null-args call from the setter. It copies the global
        /// ramp 1 value into the first ramp segment of CommonTest and of each verify test that has
        /// a procedure. It then runs RecalculateTemplateParams on each of those verify tests, but
        /// not on CommonTest. First() requires every such procedure to contain a ramp segment.
        /// </summary>
        private void GlobalRampHumidity1SegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != nameof(SegmentType1.Value)) return;

            (CommonTest.Procedure.Segments.OfType<MercuryRampHumiditySegment>()
                .First() as SegmentType1).Value = (GlobalRampHumiditySegment1 as SegmentType1).Value;

            if (saCalibrationService.HumidityVerifyTests != null)
            {
                foreach (var test in saCalibrationService.HumidityVerifyTests)
                {
                    if (test.Procedure != null)
                    {
                        (test.Procedure.Segments.OfType<MercuryRampHumiditySegment>()
                            .First() as SegmentType1).Value = (GlobalRampHumiditySegment1 as SegmentType1).Value;

                        test.RecalculateTemplateParams.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the ramp 1 handler using Last(); for procedures with two ramp segments this
        /// reaches the second ramp.
        /// </summary>
        private void GlobalRampHumidity2SegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != nameof(SegmentType1.Value)) return;

            (CommonTest.Procedure.Segments.OfType<MercuryRampHumiditySegment>()
                .Last() as SegmentType1).Value = (GlobalRampHumiditySegment2 as SegmentType1).Value;

            if (saCalibrationService.HumidityVerifyTests != null)
            {
                foreach (var test in saCalibrationService.HumidityVerifyTests)
                {
                    if (test.Procedure != null)
                    {
                        (test.Procedure.Segments.OfType<MercuryRampHumiditySegment>()
                            .Last() as SegmentType1).Value = (GlobalRampHumiditySegment2 as SegmentType1).Value;

                        test.RecalculateTemplateParams.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the ramp handlers, this one checks Any() first, so tests without an isothermal
        /// segment are skipped. It also runs no template recalculation.
        /// </summary>
        private void GlobalIsoSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != nameof(SegmentType1.Value)) return;

            if (CommonTest.Procedure.Segments.OfType<IsoThermalSegment>().Any())
                (CommonTest.Procedure.Segments.OfType<IsoThermalSegment>()
                    .First() as SegmentType1).Value = (GlobalIsoSegment as SegmentType1).Value;

            if (saCalibrationService.HumidityVerifyTests != null)
                foreach (var test in saCalibrationService.HumidityVerifyTests.Where(test => test.Procedure != null && test.Procedure.Segments.OfType<IsoThermalSegment>().Any()))
                {
                    (test.Procedure.Segments.OfType<IsoThermalSegment>().First() as SegmentType1).Value = (GlobalIsoSegment as SegmentType1).Value;
                }
        }

        /// <summary>
        /// Same as the isothermal handler, for the first EquilibrateSegment of CommonTest and of
        /// each verify test that has one.
        /// </summary>
        private void GlobalEquilibrateSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs != null && propertyChangedEventArgs.PropertyName != nameof(SegmentType1.Value)) return;

            if (CommonTest.Procedure.Segments.OfType<EquilibrateSegment>().Any())
                (CommonTest.Procedure.Segments.OfType<EquilibrateSegment>()
                    .First() as SegmentType1).Value = (GlobalEquilibrateSegment as SegmentType1).Value;

            if (saCalibrationService.HumidityVerifyTests != null)
                foreach (var test in saCalibrationService.HumidityVerifyTests.Where(test => test.Procedure != null && test.Procedure.Segments.OfType<EquilibrateSegment>().Any()))
                {
                    (test.Procedure.Segments.OfType<EquilibrateSegment>().First() as SegmentType1).Value = (GlobalEquilibrateSegment as SegmentType1).Value;
                }
        }

        /// <summary>
        /// The base handler runs first; the two property names are matched as plain strings.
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
        /// Runs on every CommonTest property change unless halted. It copies the header fields and
        /// the humidity criterion into each verify test; every element must be an ISaTest, or the
        /// foreach cast throws. Ramp values are copied only on a "Procedure" change, and only into
        /// tests whose procedure has exactly two ramp segments. The args must not be null, since
        /// PropertyName is read.
        /// </summary>
        private void CommonTestOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (_haltNotifications) return;

            if (saCalibrationService.HumidityVerifyTests != null)
                foreach (ISaTest test in saCalibrationService.HumidityVerifyTests)
                {
                    test.SampleName = CommonTest.SampleName;
                    test.Operator = CommonTest.Operator;
                    test.Project = CommonTest.Project;
                    test.Comments = CommonTest.Comments;
                    test.VerificationCriteriaHumidity = (CommonTest as ISaTest).VerificationCriteriaHumidity;

                    if (propertyChangedEventArgs.PropertyName == "Procedure" && test.Procedure != null && test.Procedure.Segments.OfType<MercuryRampHumiditySegment>().Count() == 2)
                    {
                        (test.Procedure.Segments.OfType<MercuryRampHumiditySegment>()
                            .First() as SegmentType1).Value = (CommonTest.Procedure.Segments.OfType<MercuryRampHumiditySegment>()
                            .First() as SegmentType1).Value;

                        (test.Procedure.Segments.OfType<MercuryRampHumiditySegment>()
                            .Last() as SegmentType1).Value = (CommonTest.Procedure.Segments.OfType<MercuryRampHumiditySegment>()
                            .Last() as SegmentType1).Value;
                    }
                }
        }

        /// <summary>
        /// Also rerun on "ReInitialize". Each run rebuilds CommonTest, the globals and the
        /// commands, and replaces the verify list with a single clone.
        /// </summary>
        private void Initialize()
        {
            // create a blank test
            ISaTest test = TestService.CreateTest(MercuryTestStatus.RUNFILE) as ISaTest;
            // Created with RUNFILE status, then marked LOADED before the procedure is filled in.
            test.Status = MercuryTestStatus.LOADED;

            // Detect the procedure from the instrument
            test.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.HumidityVerificationSA, test.UpperLimit, test.LowerLimit), null);
            test.TestType = MercuryProcedureType.HumidityVerificationSA;
            // Assign the common test
            CommonTest = test;

            // Default Criteria
            VerificationCriteria = new ValidatableVariableProperty(.1, 10, (double)(CommonTest as ISaTest).VerificationCriteriaHumidity,
                humidityVariable.VariableDisplay.Id, false);

            // Default Segments
            GlobalIsoSegment = new IsoThermalSegment(unitService, InstrumentService, _defaultIsoValue, _isothermalMinValue, _isothermalMaxValue);
            // Both default globals are built here rather than cloned, so their values come from
            // the fields above, not from the instrument procedure.
            GlobalEquilibrateSegment = new EquilibrateSegment(unitService, InstrumentService, _defaultEquilibrateValue);
            // The ramp globals are clones, so editing them changes the procedure only through the
            // handlers. If no ramp segment exists, the property is left unchanged and its setter
            // is not called.
            var mercuryRampHumiditySegment1 = CommonTest.Procedure.Segments.FirstOrDefault(x => x is MercuryRampHumiditySegment);
            if (mercuryRampHumiditySegment1 != null)
                GlobalRampHumiditySegment1 = (MercuryRampHumiditySegment)mercuryRampHumiditySegment1.Clone();

            var mercuryRampHumiditySegment2 = CommonTest.Procedure.Segments.LastOrDefault(x => x is MercuryRampHumiditySegment);
            if (mercuryRampHumiditySegment2 != null)
                GlobalRampHumiditySegment2 = (MercuryRampHumiditySegment)mercuryRampHumiditySegment2.Clone();

            // New command instances are created on every Initialize, replacing any that are
            // already bound.
            DataGridAddCommand = new DelegateCommand<object>(OnDataGridAddCommand);
            DataGridRemoveCommand = new DelegateCommand<object>(OnDataGridRemoveCommand);

            // Start the list with a copy of the common test
            CommonTest.PropertyChanged += CommonTestOnPropertyChanged;
            // Because the globals were applied before this point, the seeded clone already carries
            // their values.
            saCalibrationService.HumidityVerifyTests = new List<ITest>() { (ITest)CommonTest.Clone() };

            // create a test for the signals
            ITest signalsTest = TestService.CreateNew(null);
            signalsTest.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.HumidityVerificationSA, test.UpperLimit, test.LowerLimit), null);
            _verificationSignals = new List<KeyValuePair<int, string>>(signalsTest.Procedure.Signals);
        }

        /// <summary>
        /// Only the first stored verify test is used as the source; a null or empty list leaves the
        /// state unchanged.
        /// </summary>
        private void LoadInTests()
        {
            if (saCalibrationService.HumidityVerifyTests != null && saCalibrationService.HumidityVerifyTests.Count != 0)
            {
                LoadPropAndCommonWithTest((ISaTest)saCalibrationService.HumidityVerifyTests[0]);
            }
        }

        /// <summary>
        /// Requires the test to contain an isothermal, an equilibrate and at least one ramp
        /// segment, because First() and Last() throw otherwise. Each global setter still pushes its
        /// value into the current CommonTest and all verify tests, since those handlers ignore the
        /// halt flag.
        /// </summary>
        private void LoadPropAndCommonWithTest(ISaTest test)
        {
            _haltNotifications = true;
            var isoSegment = test.Procedure.Segments.OfType<IsoThermalSegment>().First();
            GlobalIsoSegment = (IsoThermalSegment)isoSegment.Clone();

            var equilibrateSegment = test.Procedure.Segments.OfType<EquilibrateSegment>().First();
            GlobalEquilibrateSegment = (EquilibrateSegment)equilibrateSegment.Clone();

            var mercuryRampHumiditySegment1 = test.Procedure.Segments.OfType<MercuryRampHumiditySegment>().First();
            GlobalRampHumiditySegment1 = (MercuryRampHumiditySegment)mercuryRampHumiditySegment1.Clone();

            var mercuryRampHumiditySegment2 = test.Procedure.Segments.OfType<MercuryRampHumiditySegment>().Last();
            GlobalRampHumiditySegment2 = (MercuryRampHumiditySegment)mercuryRampHumiditySegment2.Clone();

            VerificationCriteria.DoubleValue = test.VerificationCriteriaHumidity;

            // The common test becomes a clone, so later edits do not alter the stored verify test
            // it came from. The setter disposes the previous common test.
            CommonTest = (ISaTest)test.Clone();
            CommonTest.UpdateTemplate = true;

            // Notifications resume before the explicit CommonTest change is raised, so bindings
            // refresh against the final state.
            _haltNotifications = false;
            RaisePropertyChanged("CommonTest");

        }

        /// <summary>
        /// Reacts only to SegmentSource changes. Ramp limits come from the first and last RH_RAMP
        /// entries, and equilibrate limits from the first EQUILIBRATE entry. The isothermal global
        /// instead gets this class's fixed limits, and only when the source has an ISOTHERMAL
        /// entry. A global is updated only when both it and its source entry exist, and
        /// ValidateProperties is called on it after its limits are set.
        /// </summary>
        private void TestService_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(TestService.SegmentSource))
            {
                var rampSegment1 = TestService.SegmentSource.FirstOrDefault(x => x.Type == SegmentType.RH_RAMP) as MercuryRampHumiditySegment;
                var rampSegment2 = TestService.SegmentSource.LastOrDefault(x => x.Type == SegmentType.RH_RAMP) as MercuryRampHumiditySegment;
                var isoSegment = TestService.SegmentSource.FirstOrDefault(x => x.Type == SegmentType.ISOTHERMAL) as IsoThermalSegment;
                var equilibrateSegment = TestService.SegmentSource.FirstOrDefault(x => x.Type == SegmentType.EQUILIBRATE) as EquilibrateSegment;
                var humGenSegment = TestService.SegmentSource.FirstOrDefault(x => x.Type == SegmentType.HUM_GEN) as MercuryHumiditySegment;

                if (rampSegment1 != null && GlobalRampHumiditySegment1 != null)
                {
                    GlobalRampHumiditySegment1.MinValue = rampSegment1.MinValue;
                    GlobalRampHumiditySegment1.MaxValue = rampSegment1.MaxValue;
                    GlobalRampHumiditySegment1.MinValue2 = rampSegment1.MinValue2;
                    GlobalRampHumiditySegment1.MaxValue2 = rampSegment1.MaxValue2;
                    GlobalRampHumiditySegment1.ValidateProperties();
                }

                if (rampSegment2 != null && GlobalRampHumiditySegment2 != null)
                {
                    GlobalRampHumiditySegment2.MinValue = rampSegment2.MinValue;
                    GlobalRampHumiditySegment2.MaxValue = rampSegment2.MaxValue;
                    GlobalRampHumiditySegment2.MinValue2 = rampSegment2.MinValue2;
                    GlobalRampHumiditySegment2.MaxValue2 = rampSegment2.MaxValue2;
                    GlobalRampHumiditySegment2.ValidateProperties();
                }

                if (isoSegment != null && GlobalIsoSegment != null)
                {
                    GlobalIsoSegment.MinValue = _isothermalMinValue;
                    GlobalIsoSegment.MaxValue = _isothermalMaxValue;
                    GlobalIsoSegment.ValidateProperties();
                }

                if (equilibrateSegment != null && GlobalEquilibrateSegment != null)
                {
                    GlobalEquilibrateSegment.MinValue = equilibrateSegment.MinValue;
                    GlobalEquilibrateSegment.MaxValue = equilibrateSegment.MaxValue;
                    GlobalEquilibrateSegment.ValidateProperties();
                }
            }
        }

        #endregion
    }
}
