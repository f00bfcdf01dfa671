/*
 * View model for an isothermal cell-constant auto calibration. The user edits a list of
 * temperature rows, a pulse width and a hold time. Each row or hold-time change rebuilds the
 * calibration service's test list: one clone of CommonTest per row, with the row's temperature
 * placed in the clone's first equilibrate segment and the shared hold time in its last isothermal
 * segment. Pulse width and hold time are also written directly to the service. Model notifications
 * either reload the rows from saved tests or rerun Initialize. Edits to CommonTest are copied onto
 * every test already in the service list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using NaturalSort;
using System.Xml.Linq;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// One entry in the temperature list. RowNumber is the 1-based display position, kept
    /// contiguous by RenumberRows. Both setters raise PropertyChanged even when the value is
    /// unchanged.
    /// </summary>
    public class IsothermalTemperatureRow : NotificationObject
    {
        private int _rowNumber;
        private MercuryCommonTestService.Model.EquilibrateSegment _segment;

        public int RowNumber
        {
            get => _rowNumber;
            set { _rowNumber = value; RaisePropertyChanged(nameof(RowNumber)); }
        }

        public MercuryCommonTestService.Model.EquilibrateSegment Segment
        {
            get => _segment;
            set { _segment = value; RaisePropertyChanged(nameof(Segment)); }
        }
    }

    /// <summary>
    /// Holds the pulse width as text for binding. The range check comes from the attribute, which
    /// reads MinValue and MaxValue by name; the setter only rejects non-numeric text.
    /// </summary>
    public class ValidatedPulseWidth : ValidatableNotificationObject
    {
        private string _value;

        public ValidatedPulseWidth(double initialValue, double min, double max)
        {
            MinValue = min;
            MaxValue = max;
            _value = initialValue.ToString();
        }

        public double MinValue { get; set; }
        public double MaxValue { get; set; }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator(nameof(MinValue), nameof(MaxValue))]
        public string Value
        {
            get => _value;
            set
            {
                // Non-empty text that does not parse, such as "abc", leaves _value unchanged, but
                // a change is still raised so a bound view reads back the old value. Empty text is
                // accepted.
                if (!string.IsNullOrEmpty(value) && !double.TryParse(value, out _))
                {
                    RaisePropertyChanged(nameof(Value));
                    return;
                }
                SetProperty(ref _value, value);
            }
        }

        /// <summary>
        /// Falls back to 0 when the text does not parse, which includes the accepted empty string.
        /// </summary>
        public double DoubleValue => double.TryParse(_value, out var d) ? d : 0;
    }

    class IsothermalCellConstantAutoCalViewModel : AutoCalibrationBase<MercuryCommonCalibrationService.ICalibrationService>, IIsothermalCellConstantAutoCalViewModel
    {
        #region constants
        private const double DefaultIsothermalTimeMinutes = 60.0;
        private const double DefaultTemperature = 20;
        private const double DefaultPulseWidthSeconds = 120.0;
        private const double MinPulseWidthSeconds = 1.0;
        private const double MaxPulseWidthSeconds = 3600.0;
        /// <summary>
        /// Property names matched in change notifications. "Value" is shared by PulseWidth, the
        /// hold-time segment and every row segment.
        /// </summary>
        private const string PropertyNameLastUsedLoaded = "LastUsedLoaded";
        private const string PropertyNameReInitialize = "ReInitialize";
        private const string PropertyNameSegmentValue = "Value";
        private const string PropertyNameSelectedPanType = "SelectedPanType";
        private const string PropertyNameSegmentSource = "SegmentSource";
        #endregion

        #region Fields
        private readonly MercuryDSCCalibrationService.IDscCalibrationService _dscCalibrationService;
        private List<KeyValuePair<int, string>> _calibrationSignals;
        /// <summary>
        /// True while LoadInTests swaps in a loaded CommonTest, so CommonTestOnPropertyChanged does
        /// not copy half-loaded values onto the saved tests.
        /// </summary>
        private bool _haltNotifications;
        #endregion

        #region Constructors
        public IsothermalCellConstantAutoCalViewModel(Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrumentService,
            MercuryCommonTestService.ITestService testService,
            MercuryCommonUnitsService.IUnitsService unitsService) : base(instrumentService, testService, unitsService)
        {
            // Model must implement IDscCalibrationService, because the handlers below use this
            // field without a null check.
            _dscCalibrationService = Model as MercuryDSCCalibrationService.IDscCalibrationService;

            TemperatureRows = new ObservableCollection<IsothermalTemperatureRow>();
            RemoveTemperatureCommand = new StrongDelegateCommand<object>(OnRemoveTemperature, CanRemoveTemperature);
            AddTemperatureCommand = new StrongDelegateCommand<object>(OnAddTemperature);

            PulseWidth = new ValidatedPulseWidth(DefaultPulseWidthSeconds, MinPulseWidthSeconds, MaxPulseWidthSeconds);
            // Rejected text also raises "Value", but DoubleValue then still parses the old text,
            // so the service gets back the value it already had.
            PulseWidth.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == PropertyNameSegmentValue)
                    _dscCalibrationService.IsothermalKCellPulseWidthSeconds = PulseWidth.DoubleValue;
            };

            IsothermalTimeSegment = new MercuryCommonTestService.Model.IsoThermalSegment(
                UnitsService, InstrumentService, DefaultIsothermalTimeMinutes);
            // Text that does not parse leaves the service's hold time as it was, but the tests are
            // still rebuilt with that text copied into their segments.
            IsothermalTimeSegment.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == PropertyNameSegmentValue)
                {
                    if (double.TryParse(IsothermalTimeSegment.Value, out var minutes))
                        _dscCalibrationService.IsothermalKCellHoldTimeMinutes = minutes;
                    SyncTestsFromRows();
                }
            };

            // A new segment source can bring new ranges, so the range of every row and of the
            // hold-time segment is reapplied.
            TestService.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == PropertyNameSegmentSource)
                {
                    RefreshRowSegmentLimits();
                    RefreshIsothermalSegmentLimits();
                }
            };

            // Runs after the handlers above are attached, so the values Initialize writes back
            // flow through them to the service.
            Initialize();
        }
        #endregion

        #region Methods
        private void Initialize()
        {
            // The test is created with Step status and then switched to AutoCalibration. The
            // procedure is fetched with this test's own limits.
            var commonTest = TestService.CreateTest(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Step) as MercuryDSCTestService.IDscTest;
            commonTest.VerificationCriteriaTemperature = 0.1f;
            commonTest.VerificationCriteriaEnthalpy = 2.0f;
            commonTest.Status = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.AutoCalibration;

            var proc = InstrumentService.GetProcedureOfType(MercuryProcedureType.CalibrationIsothermalKCell, commonTest.UpperLimit, commonTest.LowerLimit);
            commonTest.FromInstrument(proc, null);
            commonTest.TestType = MercuryProcedureType.CalibrationIsothermalKCell;

            // Goes through the property setter, which detaches and disposes any previous test,
            // picks the first standard and attaches the change handler.
            CommonTest = commonTest;
            CommonTest.SampleName = "Coin Cell";

            // Snapshot of the procedure's signals, taken from a clone. SyncTestsFromRows gives
            // each rebuilt test its own array copy of it.
            _calibrationSignals = new List<KeyValuePair<int, string>>(((ITest)CommonTest.Clone()).Procedure.Signals);

            // The service's stored pulse width and hold time are written back into the editors.
            // The hold-time range is refreshed before its value is set.
            PulseWidth.Value = _dscCalibrationService.IsothermalKCellPulseWidthSeconds.ToString();
            RefreshIsothermalSegmentLimits();
            IsothermalTimeSegment.Value = _dscCalibrationService.IsothermalKCellHoldTimeMinutes.ToString();

            // Clear does not detach handlers, so the old segments are unsubscribed first.
            // Otherwise they would keep triggering rebuilds.
            UnsubscribeAllRows();
            TemperatureRows.Clear();
            var firstRow = new IsothermalTemperatureRow { RowNumber = 1, Segment = CreateSegment(DefaultTemperature) };
            SubscribeRow(firstRow);
            TemperatureRows.Add(firstRow);
            RefreshRemoveCanExecute();

            // Needed because the hold-time assignment above can run a sync before the rows were
            // rebuilt.
            SyncTestsFromRows();
        }

        /// <summary>
        /// The range comes from CommonTest's limits and falls back to the instrument's limits when
        /// there is no CommonTest.
        /// </summary>
        private MercuryCommonTestService.Model.EquilibrateSegment CreateSegment(double temperature)
        {
            float lower = CommonTest?.LowerLimit ?? InstrumentService.Limits.MinTemperature;
            float upper = CommonTest?.UpperLimit ?? InstrumentService.Limits.MaxTemperature;
            return new MercuryCommonTestService.Model.EquilibrateSegment(UnitsService, InstrumentService, temperature, lower, upper);
        }

        private MercuryDSCTestService.IDscTest _commonTest;
        public MercuryDSCTestService.IDscTest CommonTest
        {
            get => _commonTest;
            set
            {
                if (_commonTest != null)
                {
                    _commonTest.PropertyChanged -= CommonTestOnPropertyChanged;
                    (_commonTest as IDisposable)?.Dispose();
                }

                _commonTest = value;

                if (_commonTest != null)
                {
                    // When the standard list is empty or null, Standard stays as the test had it.
                    if (CommonTest.StandardList != null && CommonTest.StandardList.Count > 0)
                        CommonTest.Standard = CommonTest.StandardList[0];

                    _commonTest.PropertyChanged += CommonTestOnPropertyChanged;
                }

                RaisePropertyChanged(nameof(CommonTest));
            }
        }
        #endregion

        #region Properties

        /// <summary>Validated pulse width in seconds.</summary>
        public ValidatedPulseWidth PulseWidth { get; private set; }

        /// <summary>Isothermal hold time in minutes.</summary>
        public MercuryCommonTestService.Model.IsoThermalSegment IsothermalTimeSegment { get; private set; }

        /// <summary>Multi-temperature rows.</summary>
        public ObservableCollection<IsothermalTemperatureRow> TemperatureRows { get; }

        public ICommand AddTemperatureCommand { get; }
        public ICommand RemoveTemperatureCommand { get; }

        /// <summary>
        /// The new row's temperature is the last row's temperature plus 10, clamped to the current
        /// limits. It is 20 when there are no rows or the last segment is null. For example, with a
        /// last row of 20 and limits −90 to 25: 20 + 10 = 30, and Min(Max(30, −90), 25) gives 25.
        /// The upper limit wins if the limits are inverted.
        /// </summary>
        private void OnAddTemperature(object arg)
        {
            double nextTemp = 20.0;
            if (TemperatureRows.Count > 0)
            {
                var last = TemperatureRows.Last().Segment;
                if (last != null)
                {
                    double lower = CommonTest?.LowerLimit ?? InstrumentService.Limits.MinTemperature;
                    double upper = CommonTest?.UpperLimit ?? InstrumentService.Limits.MaxTemperature;
                    nextTemp = Math.Min(Math.Max(last.DoubleValue + 10.0, lower), upper);
                }
            }

            // Count + 1 is taken before Add, so numbering stays 1-based.
            var row = new IsothermalTemperatureRow { RowNumber = TemperatureRows.Count + 1, Segment = CreateSegment(nextTemp) };
            SubscribeRow(row);
            TemperatureRows.Add(row);
            SyncTestsFromRows();
            RefreshRemoveCanExecute();
        }

        /// <summary>
        /// The last remaining row is never removed. A row passed as the argument is removed;
        /// without one, the final row goes. Renumbering afterwards turns rows 1, 2, 3 with row 2
        /// removed into 1, 2.
        /// </summary>
        private void OnRemoveTemperature(object arg)
        {
            if (TemperatureRows.Count <= 1)
                return;

            if (arg is IsothermalTemperatureRow row)
            {
                UnsubscribeRow(row);
                TemperatureRows.Remove(row);
            }
            else if (TemperatureRows.Count > 1)
            {
                UnsubscribeRow(TemperatureRows[TemperatureRows.Count - 1]);
                TemperatureRows.RemoveAt(TemperatureRows.Count - 1);
            }

            RenumberRows();
            SyncTestsFromRows();
            RefreshRemoveCanExecute();
        }

        /// <summary>
        /// The command does not watch the collection, so RefreshRemoveCanExecute must follow every
        /// change in the row count.
        /// </summary>
        private bool CanRemoveTemperature(object arg) => TemperatureRows.Count > 1;

        private void RefreshRemoveCanExecute()
            => (RemoveTemperatureCommand as StrongDelegateCommand<object>)?.RaiseCanExecuteChanged();

        /// <summary>
        /// Subscribe and unsubscribe are paired per row. Rows with a null segment are skipped both
        /// ways.
        /// </summary>
        private void SubscribeRow(IsothermalTemperatureRow row)
        {
            if (row.Segment != null)
                row.Segment.PropertyChanged += RowSegmentOnPropertyChanged;
        }

        private void UnsubscribeRow(IsothermalTemperatureRow row)
        {
            if (row.Segment != null)
                row.Segment.PropertyChanged -= RowSegmentOnPropertyChanged;
        }

        private void UnsubscribeAllRows()
        {
            foreach (var row in TemperatureRows)
                UnsubscribeRow(row);
        }

        /// <summary>
        /// Only value edits rebuild the tests. Range or validation changes on a segment do not.
        /// </summary>
        private void RowSegmentOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyNameSegmentValue)
                SyncTestsFromRows();
        }

        /// <summary>
        /// Reapplies CommonTest's limits to every row and revalidates. Values outside the new range
        /// are flagged, not clamped.
        /// </summary>
        private void RefreshRowSegmentLimits()
        {
            if (CommonTest == null)
                return;

            foreach (var row in TemperatureRows)
            {
                if (row.Segment != null)
                {
                    row.Segment.MinValue = CommonTest.LowerLimit;
                    row.Segment.MaxValue = CommonTest.UpperLimit;
                    row.Segment.ValidateProperty(PropertyNameSegmentValue);
                }
            }
        }

        /// <summary>
        /// The range is taken from the first isothermal segment in the segment source. If there is
        /// none, the current range is kept.
        /// </summary>
        private void RefreshIsothermalSegmentLimits()
        {
            var srcIso = TestService.SegmentSource.FirstOrDefault(x => x.Type == MercuryCommonTestService.Enums.SegmentType.Isothermal)
                as MercuryCommonTestService.Model.IsoThermalSegment;
            if (srcIso != null && IsothermalTimeSegment != null)
            {
                IsothermalTimeSegment.MinValue = srcIso.MinValue;
                IsothermalTimeSegment.MaxValue = srcIso.MaxValue;
                IsothermalTimeSegment.ValidateProperties();
            }
        }

        private void RenumberRows()
        {
            for (var i = 0; i < TemperatureRows.Count; i++)
                TemperatureRows[i].RowNumber = i + 1;
        }

        /// <summary>
        /// Rebuilds <see cref="MercuryDSCCalibrationService.IDscCalibrationService.IsothermalCellConstantCalTests"/> from current rows and timing UI.
        /// </summary>
        private void SyncTestsFromRows()
        {
            // Without a CommonTest, the service keeps whatever list it had.
            if (CommonTest == null)
                return;

            // A new list replaces the old one each time, with one test per row in row order. Tests
            // from earlier lists are not updated.
            var list = new List<MercuryCommonTestService.ITest>();
            foreach (var row in TemperatureRows)
            {
                // Cloning CommonTest carries its metadata, pans and limits into every test.
                var t = (MercuryCommonTestService.ITest)CommonTest.Clone();
                t.TestTypeField(MercuryProcedureType.CalibrationIsothermalKCell);
                t.ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(MercuryProcedureType.CalibrationIsothermalKCell);
                t.Procedure.Signals = _calibrationSignals.ToArray();

                // Temperature and hold time are copied as text. If a clone lacks the segment, that
                // value is silently not set.
                var eq = t.Procedure.Segments.OfType<MercuryCommonTestService.Model.EquilibrateSegment>().FirstOrDefault();
                if (eq != null && row.Segment != null)
                    eq.Value = row.Segment.Value;

                var iso = t.Procedure.Segments.OfType<MercuryCommonTestService.Model.IsoThermalSegment>().LastOrDefault();
                if (iso != null)
                    iso.Value = IsothermalTimeSegment.Value;

                list.Add(t);
            }

            _dscCalibrationService.IsothermalCellConstantCalTests = list;
        }

        /// <summary>
        /// The two notifications are checked independently. LastUsedLoaded restores rows from saved
        /// tests, and ReInitialize resets to a single default row.
        /// </summary>
        protected override void Model_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);

            if (e.PropertyName == PropertyNameLastUsedLoaded)
                LoadInTests();

            if (e.PropertyName == PropertyNameReInitialize)
                Initialize();
        }

        /// <summary>
        /// Any CommonTest property change copies its metadata onto every test in the service list.
        /// A pan type change first reapplies CommonTest's limits to the rows. Reference pan masses
        /// are copied only when the autosampler is disabled and CommonTest has a reference pan. The
        /// foreach cast requires every listed test to be an IDscTest.
        /// </summary>
        private void CommonTestOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_haltNotifications)
                return;

            if (e.PropertyName == PropertyNameSelectedPanType)
                RefreshRowSegmentLimits();

            var list = _dscCalibrationService.IsothermalCellConstantCalTests;
            if (list == null)
                return;

            foreach (MercuryDSCTestService.IDscTest t in list)
            {
                t.SampleName = CommonTest.SampleName;
                t.Operator = CommonTest.Operator;
                t.Project = CommonTest.Project;
                t.Comments = CommonTest.Comments;
                t.SelectedPanType = CommonTest.SelectedPanType;
                t.ReferencePanNumber = CommonTest.ReferencePanNumber;

                if (!InstrumentService.AutoSampler.IsEnabled && CommonTest.ReferencePan != null)
                {
                    t.ReferencePan.SampleMass = CommonTest.ReferencePan.SampleMass;
                    t.ReferencePan.PanMass = CommonTest.ReferencePan.PanMass;
                }

                t.SelectedPanType = CommonTest.SelectedPanType;
                t.VerificationCriteriaEnthalpy = CommonTest.VerificationCriteriaEnthalpy;
                t.VerificationCriteriaTemperature = CommonTest.VerificationCriteriaTemperature;
            }
        }

        /// <summary>
        /// Rebuilds the view from the saved tests. CommonTest becomes a clone of the first test,
        /// with its procedure reloaded from the instrument. Each saved test yields one row whose
        /// temperature is parsed from its first equilibrate segment. For example, saved values "40"
        /// and "" give rows of 40 and 20. An empty or null list leaves everything unchanged.
        /// </summary>
        private void LoadInTests()
        {
            // Kept in a local because setting the hold time below can run SyncTestsFromRows, which
            // replaces the service list using the old rows. The loop still reads the saved tests.
            var list = _dscCalibrationService.IsothermalCellConstantCalTests;
            if (list == null || list.Count == 0)
                return;

            _haltNotifications = true;

            CommonTest = (MercuryDSCTestService.IDscTest)((MercuryDSCTestService.IDscTest)list[0]).Clone();

            // The setup is built from the loaded UI procedure before FromInstrument replaces that
            // procedure, and is then loaded back in. Reversing the order would lose the loaded
            // setup.
            var proc = CommonTest.CreateInstrumentProcedureFromUiProcedure(InstrumentService, CommonTest.Procedure, true);
            CommonTest.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.CalibrationIsothermalKCell, CommonTest.UpperLimit, CommonTest.LowerLimit), null);
            CommonTest.LoadInstrumentProcedureSetupSectionIntoTest(proc, CommonTest.Procedure, InstrumentService);
            CommonTest.UpdateTemplate = true;

            PulseWidth.Value = _dscCalibrationService.IsothermalKCellPulseWidthSeconds.ToString();
            IsothermalTimeSegment.Value = _dscCalibrationService.IsothermalKCellHoldTimeMinutes.ToString();

            UnsubscribeAllRows();
            TemperatureRows.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                double temp = DefaultTemperature;
                var eq = list[i].Procedure.Segments.OfType<MercuryCommonTestService.Model.EquilibrateSegment>().FirstOrDefault();
                if (eq != null && double.TryParse(eq.Value, out var parsed))
                    temp = parsed;

                var row = new IsothermalTemperatureRow { RowNumber = i + 1, Segment = CreateSegment(temp) };
                SubscribeRow(row);
                TemperatureRows.Add(row);
            }

            if (TemperatureRows.Count == 0)
            {
                var row = new IsothermalTemperatureRow { RowNumber = 1, Segment = CreateSegment(DefaultTemperature) };
                SubscribeRow(row);
                TemperatureRows.Add(row);
            }

            RefreshRemoveCanExecute();

            // The flag is cleared before the final sync so later CommonTest edits propagate again.
            // The last notification refreshes bindings to the replaced test.
            _haltNotifications = false;
            SyncTestsFromRows();
            RaisePropertyChanged(nameof(CommonTest));
        }
        #endregion

    }
}
