/*
 * Keeps the operator's selection of DSC calibration runs (one checked flag per kind plus stored
 * template tests for each) and turns that selection into a list of cloned tests to run. Requests
 * routed through the request center toggle the flags on the UI thread, GatherTests walks the flags
 * in a fixed order and emits deep clones of the templates, and CheckForInputs warns about
 * high-temperature settings and zero masses before a run. SaveTestsToLastUsedFile and
 * LoadLastUsedTests persist the flags and templates as a versioned binary stream whose field order
 * must match exactly between the two methods. Instrument property changes re-run template
 * validation, and every property setter raises a change notification for bound views.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Unity;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCTestService;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;

namespace CalroVex.MercuryDSCCalibrationService
{
    /// <summary>
    /// Adds the DSC-specific calibration kinds to the base calibration service. It also acts as a
    /// request handler, so it receives selection requests from the UI. Most public properties are
    /// plain field wrappers that raise change notifications, and the working logic sits in
    /// HandleRequest, GatherTests, CheckForInputs and the save/load pair.
    /// </summary>
    class DscCalibrationService : CalibrationService, IDscCalibrationService, RequestCenter.IRequestHandler
    {
        /// <summary>
        /// Parameterless delegate type used to wrap the HandleRequest body so it can be passed to
        /// InvokeForUI and run on the UI thread.
        /// </summary>
        private delegate void NoArgumentDelgate();

        /// <summary>
        /// Resolved from the Unity container in the constructor. Only HandleRequest reads this
        /// field directly, to check the user level before offering manufacturing stabilization; the
        /// other methods go through the inherited ApplicationService.
        /// </summary>
        private MercuryCommonApplicationService.IApplicationService _applicationService;
        /// <summary>
        /// The same instance that is passed to the base constructor. It is kept here so the class
        /// can cast it to DSCInstrument for the multi-sample checks and can send the write-file
        /// command when saving.
        /// </summary>
        private IMercuryInstrument _instrument;
        /// <summary>
        /// GatherTests treats index 1 as the editable Tzero template and rebuilds index 0 from it.
        /// An optional index 2 holds a verification copy, so the list is expected to hold two or
        /// three entries whenever Tzero is checked.
        /// </summary>
        private List<ITest> _tzeroTests = new List<ITest>();
        private List<ITest> _tempCalTests = new List<ITest>();
        /// <summary>
        /// The verification lists are emitted alone, or together with the calibration lists in the
        /// order that the mode flags select.
        /// </summary>
        private List<ITest> _tempVerifyTests = new List<ITest>();
        private List<ITest> _cellConstantVerifyTests = new List<ITest>();
        private List<ITest> _cellConstantCalTests = new List<ITest>();
        private IDscTest _directCpTest;
        private IDscTest _mfgStabilizationTest;
        private IDscTest _revCpTest;
        private IDscTest _cellConditioningTest;
        private IDscTest _mfgBaselineTest;
        private IDscTest _baselineTest;
        /// <summary>
        /// Index 0 is the T1 calibration test. When the list has two entries, GatherTests rebuilds
        /// index 1 as a verification copy of index 0 each time it runs.
        /// </summary>
        private List<ITest> _t1CalibrationTest = new List<ITest>();

        /// <summary>
        /// When this flag is true, temperature runs start with the calibration list. When it is
        /// false, they start with the verification list. TempCalVerifyAfterCal and
        /// TempVerifyCalIfFail only take effect in the matching mode.
        /// </summary>
        private bool _tempCalCalibrationMode = true;
        private bool _tempCalVerifyAfterCal = false;
        /// <summary>
        /// This is the cell-constant counterpart of the temperature mode flag.
        /// CellConstCalVerifyAfterCal applies in calibration mode, and CellConstVerifyCalIfFail
        /// applies in verification mode.
        /// </summary>
        private bool _cellConstantCalCalibrationMode = true;
        private bool _cellConstCalVerifyAfterCal = false;
        private bool _cellConstVerifyCalIfFail = false;
        private bool _tempVerifyCalIfFail = false;
        /// <summary>
        /// Changes how strictly CheckForInputs checks masses. In this mode, reference and pan
        /// masses are required as well as the sample mass. Within this class the flag is only read.
        /// </summary>
        private bool _inT4PMode = false;

        /// <summary>
        /// Each checked flag turns on one block in GatherTests and the matching mass checks in
        /// CheckForInputs. HandleRequest clears them all before setting one, so a UI request leaves
        /// at most one of these selected.
        /// </summary>
        private bool _cellConditioningChecked = false;
        private bool _baselineCycleChecked = false;
        private bool _tzeroChecked = false;
        private bool _tzeroVerifyChecked = false;
        private bool _t1Checked = false;
        private bool _tempCalChecked = false;
        private bool _cellConstChecked = false;
        private bool _directCpChecked = false;
        private bool _mfgStabilizationChecked = false;
        private bool _revCpChecked = false;
        /// <summary>
        /// When set, a manufacturing baseline test is emitted after the Tzero tests, but only for
        /// users below Technician level. LoadLastUsedTests forces it off for technicians.
        /// </summary>
        private bool _useMfgBaselineTest = false;
        /// <summary>
        /// Unlike the other lists, the two isothermal lists start out null. They stay null until
        /// they are assigned or until a version 5 or later file is loaded, so every reader here
        /// checks them for null first.
        /// </summary>
        private List<ITest> _isothermalCellConstantCalTests;
        private List<ITest> _isothermalCellConstantVerifyTests;
        private bool _isothermalCellConstantChecked = false;
        /// <summary>
        /// The initial values match the two constants below. A file written before version 6 leaves
        /// these values unchanged on load.
        /// </summary>
        private double _isothermalKCellPulseWidthSeconds = 120.0; // DefaultIsothermalKCellPulseWidthSeconds
        private double _isothermalKCellHoldTimeMinutes = 60.0; // DefaultIsothermalKCellHoldTimeMinutes

        private const double DefaultIsothermalKCellPulseWidthSeconds = 120.0;
        private const double DefaultIsothermalKCellHoldTimeMinutes = 60.0;
        /// <summary>
        /// Written as the first Int32 of the saved stream. The loader uses it to choose the
        /// optional sections: version 2 and later adds the two mode flags, version 3 uses an older
        /// T1 layout, versions above 3 use the counted T1 list, version 5 and later adds the
        /// isothermal lists, and version 6 and later adds the two timing doubles.
        /// </summary>
        private const int LastUsedVersion = 6;

        /// <summary>
        /// Subscribes to property changes on both the Cortex and FEP nodes, so a model or hardware
        /// change re-validates the templates. It resolves the application service through the
        /// service locator before registering as a request handler, so a request handled afterwards
        /// can rely on _applicationService being set.
        /// </summary>
        public DscCalibrationService(IMercuryInstrument instrumentService, ITestService testService, IExecutionService executionService)
            : base(instrumentService, testService, executionService)
        {
            _instrument = instrumentService;
            _instrument.Cortex.PropertyChanged += InstrumentPropertyChanged;
            _instrument.FEP.PropertyChanged += InstrumentPropertyChanged;                       

            var uc = CommonServiceLocator.ServiceLocator.Current.GetInstance<IUnityContainer>();
            _applicationService = uc.Resolve<MercuryCommonApplicationService.IApplicationService>();

            // register for specific requests
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }

        /// <summary>
        /// Only three property names are acted on, and all other changes from either node are
        /// ignored.
        /// </summary>
        private void InstrumentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if ((args.PropertyName == "HeatFlowType") || (args.PropertyName == "CoolerType") || (args.PropertyName == "Model"))
            {
                if (args.PropertyName == "Model")
                {
                    // IsCoinCell is computed from the cortex model and has no backing field.
                    // Bindings therefore have to be told explicitly that it changed when Model
                    // changes.
                    RaisePropertyChanged("IsCoinCell");
                }

                // Also clears the Direct Cp and Reversing Cp flags when the new model is a coin
                // cell, because ValidateAllTests enforces that rule.
                ValidateAllTests();
            }
        }

        /// <summary>
        /// Returns false for any facility other than the two named ones. The base class gets the
        /// first chance to handle the request. The rest runs inside InvokeForUI, and the handled
        /// flag it sets is read after that call returns.
        /// </summary>
        public override bool HandleRequest(RequestCenter.IRequest request)
        {
            if (!request.Facility.Equals("CalibrationService") && !request.Facility.Equals("AutoCalibrationTabView"))
                return false;

            if (base.HandleRequest(request))
                return true;

            // would have liked to use an Action delegate, but found a bug in it...
            //   (i'm sure it can be fixed, just don't have time to test alternatives)
            bool handled = false;
            // All flag changes below happen on the UI thread, so the property-changed events they
            // raise reach bound controls on that thread.
            CalroVex.Utils.MainApp.App.InvokeForUI(new NoArgumentDelgate(() =>
            {
                // This branch answers a query for the calibrations on offer. It runs only while
                // the instrument is disconnected, for the SupportedCalibrations command, and when
                // the caller passed a list under that key. Entries are added in pairs: a display
                // name followed by the command string that the switch below accepts. For example,
                // "Cell Constant" is followed by "KCell".
                if (!Instrument.IsConnected && (request.Command == "SupportedCalibrations") && request.InfoEx != null && request.InfoEx.ContainsKey("SupportedCalibrations"))
                {
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Cell Constant");
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("KCell");

                    // The heat-capacity pairs are offered only when the model is not a coin cell.
                    // The isothermal pair below is offered only when it is, so the two groups
                    // never appear together.
                    if (!IsCoinCell)
                    {
                        (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Direct Heat Capacity");
                        (request.InfoEx["SupportedCalibrations"] as List<string>).Add("DirectCp");
                        (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Reversing Heat Capacity");
                        (request.InfoEx["SupportedCalibrations"] as List<string>).Add("RevCp");
                    }

                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("T1");
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("T1");
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Temperature");
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Temperature");
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("T Zero");
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Tzero");
                    if (IsCoinCell)
                    {
                        (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Isothermal Cell Constant");
                        (request.InfoEx["SupportedCalibrations"] as List<string>).Add("IsothermalKCell");
                    }

                    // Manufacturing stabilization is offered only when the caller's "Which" entry
                    // equals "0" and the user is at one of the two listed levels.
                    if (request.InfoEx["Which"].Equals("0"))
                    {
                        if ((_applicationService.UserLevel == ApplicationUserLevel.TaSuperUser) || (_applicationService.UserLevel == ApplicationUserLevel.ManufacturingTest))
                        {
                            (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Manufacturing Stabilization");
                            (request.InfoEx["SupportedCalibrations"] as List<string>).Add("MfgStabilization");
                        }
                    }

                    // always handled by this method
                    handled = true;
                }
                else if (request.Info != null && request.Info.TryGetValue("checked", out string check))
                {
                    // The comparison is exact and case-sensitive, so only the lowercase string
                    // "true" selects. "True", "1" and any other value all leave the flag cleared.
                    bool chk = (check == "true");
                    
                    // Every selection flag is cleared before the switch runs, even when the
                    // command matches no case. An unknown command therefore deselects everything
                    // and still returns false. TzeroVerifyChecked and UseMfgBaselineTest are not
                    // part of this reset.
                    BaselineCycleChecked = false;
                    CellConditioningChecked = false;
                    CellConstChecked = false;
                    DirectCpChecked = false;
                    MfgStabilizationChecked = false;
                    RevCpChecked = false;
                    T1Checked = false;
                    TempCalChecked = false;
                    TzeroChecked = false;
                    IsothermalCellConstantChecked = false;

                    switch (request.Command)
                    {
                        case "Baseline":
                            BaselineCycleChecked = chk;
                            handled = true;
                            break;
                        case "CellConditioning":
                            CellConditioningChecked = chk;
                            handled = true;
                            break;
                        // Forces cell-constant calibration mode with no verification afterwards,
                        // so GatherTests emits only the calibration list for this selection.
                        case "KCell":
                            CellConstCalVerifyAfterCal = false;
                            CellConstantCalCalibrationMode = true;
                            CellConstChecked = chk;
                            // NOTE: return handled only when checking for input
                            break;
                        // On a coin cell the request is reported as handled, but DirectCpChecked
                        // keeps the false value from the reset above.
                        case "DirectCp":
                            if (IsCoinCell)
                            {
                                handled = true;
                                break;
                            }
                            DirectCpChecked = chk;
                            handled = true;
                            break;
                        case "MfgStabilization":
                            MfgStabilizationChecked = chk;
                            handled = true;
                            break;
                        case "RevCp":
                            if (IsCoinCell)
                            {
                                handled = true;
                                break;
                            }
                            RevCpChecked = chk;
                            handled = true;
                            break;
                        // Selecting T1 also switches off Tzero verification and the manufacturing
                        // baseline, so a later Tzero selection starts from those defaults.
                        case "T1":
                            UseMfgBaselineTest = false;                           
                            TzeroVerifyChecked = false;
                            T1Checked = chk;
                            handled = true;
                            break;
                        // Resets the verify-after-calibration option but leaves
                        // TempCalCalibrationMode unchanged. Whether calibration or verification
                        // runs first therefore still follows the last mode set.
                        case "Temperature":
                            TempCalChecked = chk;
                            TempCalVerifyAfterCal = false;
                            // NOTE: return handled only when checking for input
                            break;
                        case "Tzero":
                            TzeroVerifyChecked = false;
                            UseMfgBaselineTest = false;
                            TzeroChecked = chk;
                            handled = true;
                            break;
                        // The flag is set whatever the model is. GatherTests emits isothermal
                        // tests only when IsCoinCell is also true.
                        case "IsothermalKCell":                            
                            IsothermalCellConstantChecked = chk;
                            handled = true;
                            break; 
                    }
                }
            }));

            return handled;
        }

        /// <summary>
        /// Builds the run list in this fixed order: conditioning, baseline, stabilization, Tzero
        /// (with optional verification and manufacturing baseline), T1, cell constant, temperature,
        /// Direct Cp, Reversing Cp, isothermal. Every emitted test is a clone, but several steps
        /// also change the stored templates themselves: their signals and types, Tzero and
        /// stabilization pan fields, the T1 slot 1 test, and the sample names in the single-list
        /// branches.
        /// </summary>
        public override List<ITest> GatherTests()
        {
            List<ITest> Tests = new List<ITest>();

            if (CellConditioningChecked)
            {
                // The repair is applied to the stored template before it is cloned, so the fixed
                // type and signals persist in the template and are saved on the next save.
                EnsureTestSignalsAndType(CellConditioningTest, MercuryProcedureType.StandardCellConditioning); // this is a sanity/back-up if we are corrupted
                Tests.Add(CellConditioningTest.Clone() as IDscTest);
            }

            if (BaselineCycleChecked)
            {
                EnsureTestSignalsAndType(BaselineTest, MercuryProcedureType.ShortBaseline); // this is a sanity/back-up if we are corrupted
                Tests.Add(BaselineTest.Clone() as IDscTest);
            }

            if (MfgStabilizationChecked)
            {
                EnsureTestSignalsAndType(MfgStabilizationTest, MercuryProcedureType.MfgStabilization); // this is a sanity/back-up if we are corrupted
                // These pan fields are cleared on the template, not on the clone, so the saved
                // stabilization template also ends up with them cleared.
                MfgStabilizationTest.ReferencePanNumber = 0;
                MfgStabilizationTest.ReferencePan.PanType = MercuryPanTypesEnum.None;
                MfgStabilizationTest.SamplePanNumber = 0;
                MfgStabilizationTest.SamplePan.PanMass.DoubleValue = 0;
                MfgStabilizationTest.SamplePan.SampleMass.DoubleValue = 0;

                Tests.Add(ApplyGUID(MfgStabilizationTest.Clone() as IDscTest));
            }

            // Requires TzeroTests to hold at least two entries, because index 1 is read without a
            // count check. LoadLastUsedTests guarantees two entries by adding slot 0 a second
            // time.
            if (TzeroChecked)
            {
                EnsureTestSignalsAndType(TzeroTests[1], MercuryProcedureType.CalibrationTzero); // this is a sanity/back-up if we are corrupted
                // The clone takes the instrument's stored Tzero procedure through FromInstrument.
                // Its test type and procedure are then set back from the template, so only the
                // other fields that FromInstrument set are kept.
                var tzeroTest = TzeroTests[1].Clone() as IDscTest;
                tzeroTest.FromInstrument(Instrument.GetProcedureOfType(MercuryProcedureType.CalibrationTzero), null);
                tzeroTest.TestType = MercuryProcedureType.CalibrationTzero;
                tzeroTest.Procedure = TzeroTests[1].Procedure; // propogate this...

                // Slot 0 is the copy that runs, so every reference and sample pan number, type and
                // mass is cleared on it.
                tzeroTest.ReferencePanNumber = 0;
                tzeroTest.ReferencePan.PanType = MercuryPanTypesEnum.None;
                tzeroTest.ReferencePan.SampleMass.DoubleValue = 0;
                tzeroTest.ReferencePan.PanMass.DoubleValue = 0;
                tzeroTest.SamplePanNumber = 0;
                tzeroTest.SamplePan.PanMass.DoubleValue = 0;
                tzeroTest.SamplePan.SampleMass.DoubleValue = 0;

                // Multi-sample instruments carry two more pans, B and C, which are cleared the
                // same way through the multi-sample interface.
                if ((_instrument as DSCInstrument).IsMultiSample)
                {
                    (tzeroTest as IDscMultiSampleSupport).SampleBPanNumber = 0;
                    (tzeroTest as IDscMultiSampleSupport).SampleBPan.PanNumber = 0;
                    (tzeroTest as IDscMultiSampleSupport).SampleBPan.PanType = MercuryPanTypesEnum.None;
                    (tzeroTest as IDscMultiSampleSupport).SampleBPan.SampleMass.DoubleValue = 0;
                    (tzeroTest as IDscMultiSampleSupport).SampleBPan.PanMass.DoubleValue = 0;
                    (tzeroTest as IDscMultiSampleSupport).SampleCPanNumber = 0;
                    (tzeroTest as IDscMultiSampleSupport).SampleCPan.PanNumber = 0;
                    (tzeroTest as IDscMultiSampleSupport).SampleCPan.PanType = MercuryPanTypesEnum.None;
                    (tzeroTest as IDscMultiSampleSupport).SampleCPan.SampleMass.DoubleValue = 0;
                    (tzeroTest as IDscMultiSampleSupport).SampleCPan.PanMass.DoubleValue = 0;
                }

                // Replaces slot 0. After a load, slots 0 and 1 point at the same object, and from
                // this point slot 0 is a separate clone.
                TzeroTests[0] = tzeroTest;

                // This reference is slot 1 itself, not a copy. Only pan masses are cleared here,
                // and sample masses are left in place because CheckForInputs reads them from slot
                // 1.
                var clonedTest = TzeroTests[1] as IDscTest;
                clonedTest.ReferencePan.PanMass.DoubleValue = 0;
                clonedTest.SamplePan.PanMass.DoubleValue = 0;
                if ((_instrument as DSCInstrument).IsMultiSample)
                {
                    (clonedTest as IDscMultiSampleSupport).SampleBPan.PanMass.DoubleValue = 0;
                    (clonedTest as IDscMultiSampleSupport).SampleCPan.PanMass.DoubleValue = 0;
                }

                // Only collect T-Zero Verification Data if the available option is checked AND we are in Technician Status
                if (TzeroVerifyChecked && ApplicationService.UserLevel == ApplicationUserLevel.Technician)
                {
                    // A verification slot is added only when the list does not already have three
                    // entries, so an existing slot 2 is reused. Its signals are set aside, its
                    // procedure is replaced with the procedure from a fresh clone of slot 0, and
                    // the saved signals are put back. On the first pass, slot 2 is itself a clone
                    // of slot 0, so the signals kept are slot 0's.
                    if (TzeroTests.Count != 3)
                        TzeroTests.Add(TzeroTests[0].Clone() as IDscTest);
                    TzeroTests[2].TestType = MercuryProcedureType.DSC_Standard_TzeroSampleVerification;

                    // The signals are copied into a new list before Procedure is replaced.
                    // Replacing the procedure first would discard the signals that slot 2 should
                    // keep.
                    var verifyClone = new List<KeyValuePair<int, string>>(TzeroTests[2].Procedure.Signals);

                    TzeroTests[2].Procedure = (TzeroTests[0].Clone() as ITest).Procedure;
                    TzeroTests[2].Procedure.Signals = verifyClone.ToArray();
                }
                else if ((TzeroTests.Count == 3) && !TzeroVerifyChecked)
                {
                    TzeroTests.RemoveAt(2);
                }

                // Every slot is emitted in list order, including slot 1 with its cleared pan
                // masses. That gives two tests, or three with verification, before ApplyGUID and
                // the deep clone.
                if (TzeroChecked)
                    Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(TzeroTests.ToList())));

                // Runs only after the Tzero slots have been emitted. Sample name, comments,
                // project and operator are copied from slot 0 so the baseline run matches the
                // Tzero run it follows.
                if (UseMfgBaselineTest && ApplicationService.UserLevel != ApplicationUserLevel.Technician)
                {
                    EnsureTestSignalsAndType(MfgBaselineTest, MercuryProcedureType.DscScan); // this is a sanity/back-up if we are corrupted
                    MfgBaselineTest.AutoCalibrationGuid = TzeroTests[0].AutoCalibrationGuid; // this is the key to all this!
                    MfgBaselineTest.SampleName = TzeroTests[0].SampleName;
                    MfgBaselineTest.Comments = TzeroTests[0].Comments;
                    MfgBaselineTest.Project = TzeroTests[0].Project;
                    MfgBaselineTest.Operator = TzeroTests[0].Operator;
                    MfgBaselineTest.ReferencePanNumber = 0;
                    MfgBaselineTest.ReferencePan.PanMass.DoubleValue = 0;
                    MfgBaselineTest.ReferencePan.SampleMass.DoubleValue = 0;
                    MfgBaselineTest.ReferencePan.PanType = MercuryPanTypesEnum.None;
                    MfgBaselineTest.SamplePanNumber = 0;
                    MfgBaselineTest.SamplePan.PanMass.DoubleValue = 0;
                    MfgBaselineTest.SamplePan.SampleMass.DoubleValue = 0;
                    MfgBaselineTest.Operator = TzeroTests[0].Operator;

                    if (ApplicationService.UserLevel != ApplicationUserLevel.Technician)
                    {
                        // NOTE: only add for non-technician
                        Tests.Add(MfgBaselineTest.Clone() as IDscTest);
                    }
                }
            }

            // With exactly two entries, slot 1 is rebuilt from slot 0 on every call. With any
            // other count, the list is emitted as it is, without the repair call.
            if (T1Checked)
            {
                if (T1CalibrationTest.Count == 2)
                {
                    EnsureTestSignalsAndType(T1CalibrationTest[0], MercuryProcedureType.CalibrationT1); // this is a sanity/back-up if we are corrupted

                    // Same pattern as the T-Zero verify: the signals of the existing slot 1 are
                    // taken before slot 1 is replaced by a clone of slot 0.
                    var verifyClone = new List<KeyValuePair<int, string>>(T1CalibrationTest[1].Procedure.Signals);

                    T1CalibrationTest[1] = T1CalibrationTest[0].Clone() as IDscTest; // Make a verify test clone
                    // The T1 verification copy gets the same verification test type that the Tzero
                    // verification slot uses.
                    T1CalibrationTest[1].TestType = MercuryProcedureType.DSC_Standard_TzeroSampleVerification;

                    T1CalibrationTest[1].Procedure = (T1CalibrationTest[0].Clone() as ITest).Procedure;
                    T1CalibrationTest[1].Procedure.Signals = verifyClone.ToArray();
                }

                Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(T1CalibrationTest.ToList())));
            }

            // The two mode flags pick one of four outputs: calibration mode with verify-after
            // gives calibration then verification, calibration mode alone gives calibration only,
            // verification mode with calibrate-if-fail gives verification then calibration, and
            // verification mode alone gives verification only. The combined outputs need both
            // lists to be non-null, and nothing is added otherwise.
            if (CellConstChecked)
            {
                if (CellConstantCalTests != null)
                {
                    // ToList copies the list but not the tests, so the repair still applies to the
                    // stored template objects.
                    EnsureTestSignalsAndType(CellConstantCalTests.ToList(), MercuryProcedureType.CalibrationCellConstant); // this is a sanity/back-up if we are corrupted
                }

                if (CellConstantVerifyTests != null)
                {
                    EnsureTestSignalsAndType(CellConstantVerifyTests.ToList(), MercuryProcedureType.StandardVerifyCellConstant); // this is a sanity/back-up if we are corrupted
                }

                if (CellConstantCalCalibrationMode)
                {
                    if (CellConstCalVerifyAfterCal)
                    {
                        if ((CellConstantCalTests != null) && (CellConstantVerifyTests != null))
                        {
                            var cellConstTests = TestService.DeepCloneTests(CellConstantCalTests.ToList());
                            cellConstTests.AddRange(TestService.DeepCloneTests(CellConstantVerifyTests.ToList()));
                            // In the combined branches, the sample names are rewritten on the
                            // clones. In the single-list branches below, they are rewritten on the
                            // stored templates before cloning.
                            cellConstTests.ForEach(t => ReNameTempCalKCellSampleName(t));

                            Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(cellConstTests)));
                        }
                    }
                    else
                    {
                        if (CellConstantCalTests != null && CellConstantCalTests.Count > 0)
                        {
                            CellConstantCalTests.ForEach(t => ReNameTempCalKCellSampleName(t));
                            Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(CellConstantCalTests.ToList())));
                        }
                    }
                }
                else
                {
                    if (CellConstVerifyCalIfFail)
                    {
                        if ((CellConstantCalTests != null) && (CellConstantVerifyTests != null))
                        {
                            var cellConstTests = TestService.DeepCloneTests(CellConstantVerifyTests.ToList());
                            cellConstTests.AddRange(TestService.DeepCloneTests(CellConstantCalTests.ToList()));
                            cellConstTests.ForEach(t => ReNameTempCalKCellSampleName(t));

                            Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(cellConstTests)));
                        }
                    }
                    else
                    {
                        if (CellConstantVerifyTests != null && CellConstantVerifyTests.Count > 0)
                        {
                            CellConstantVerifyTests.ForEach(t => ReNameTempCalKCellSampleName(t));
                            Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(CellConstantVerifyTests.ToList())));
                        }
                    }
                }
            }

            // Follows the same four-way choice as the cell-constant block, controlled by the
            // temperature mode flags. The lists are passed directly rather than through ToList.
            if (TempCalChecked)
            {
                if (TempCalTests != null)
                {
                    EnsureTestSignalsAndType(TempCalTests, MercuryProcedureType.CalibrationTemperature); // this is a back-up if we are corrupted
                }

                if (TempVerifyTests != null)
                {
                    EnsureTestSignalsAndType(TempVerifyTests, MercuryProcedureType.StandardVerifyTemperature); // this is a sanity/back-up if we are corrupted
                }

                if (TempCalCalibrationMode)
                {
                    if (TempCalVerifyAfterCal)
                    {
                        if (TempCalTests != null && TempVerifyTests != null)
                        {
                            var temperatureTests = TestService.DeepCloneTests(TempCalTests);
                            temperatureTests.AddRange(TestService.DeepCloneTests(TempVerifyTests));
                            temperatureTests.ForEach(t => ReNameTempCalKCellSampleName(t));

                            Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(temperatureTests)));
                        }
                    }
                    else
                    {
                        if (TempCalTests != null && TempCalTests.Count > 0)
                        {
                            TempCalTests.ForEach(t => ReNameTempCalKCellSampleName(t));

                            Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(TempCalTests)));
                        }
                    }
                }
                else
                {
                    if (TempVerifyCalIfFail)
                    {
                        if ((TempCalTests != null) && (TempVerifyTests != null))
                        {
                            var temperatureTests = TestService.DeepCloneTests(TempVerifyTests);
                            temperatureTests.AddRange(TestService.DeepCloneTests(TempCalTests));
                            temperatureTests.ForEach(t => ReNameTempCalKCellSampleName(t));

                            Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(temperatureTests)));
                        }
                    }
                    else
                    {
                        if (TempVerifyTests != null && TempVerifyTests.Count > 0)
                        {
                            TempVerifyTests.ForEach(t => ReNameTempCalKCellSampleName(t));
                            Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(TempVerifyTests)));
                        }
                    }
                }
            }

            // Both outcomes of the multi-sample and user-level check repair the template and add
            // one clone. The run is skipped entirely on a coin cell.
            if (DirectCpChecked && !IsCoinCell)
            {
                if (!(Instrument as IDSCInstrument).IsMultiSample || ((Instrument as IDSCInstrument).IsMultiSample && ApplicationService.UserLevel <= ApplicationUserLevel.TaSuperUser))
                {
                    EnsureTestSignalsAndType(DirectCpTest, MercuryProcedureType.CalibrationStdHeatCapacity); // this is a sanity/back-up if we are corrupted
                    Tests.Add(ApplyGUID(DirectCpTest.Clone() as IDscTest));
                }
                else
                {
                    EnsureTestSignalsAndType(DirectCpTest, MercuryProcedureType.CalibrationStdHeatCapacity); // this is a sanity/back-up if we are corrupted
                    Tests.Add(ApplyGUID(DirectCpTest.Clone() as IDscTest));
                }
            }

            if (RevCpChecked && !IsCoinCell)
            {
                EnsureTestSignalsAndType(RevCpTest, MercuryProcedureType.CalibrationRevHeatCapacity); // this is a sanity/back-up if we are corrupted
                Tests.Add(ApplyGUID(RevCpTest.Clone() as IDscTest));
            }

            // Isothermal runs apply only to a coin cell. Calibration and verification lists are
            // emitted independently and in that order, with no mode flags, and both are repaired
            // to the same procedure type.
            if (IsothermalCellConstantChecked && IsCoinCell)
            {
                if (IsothermalCellConstantCalTests != null)
                {
                    EnsureTestSignalsAndType(IsothermalCellConstantCalTests, MercuryProcedureType.CalibrationIsothermalKCell); // this is a sanity/back-up if we are corrupted
                }

                if ((IsothermalCellConstantCalTests != null) && (IsothermalCellConstantCalTests.Count > 0))
                {
                    Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(IsothermalCellConstantCalTests)));
                }

                if (IsothermalCellConstantVerifyTests != null)
                {
                    EnsureTestSignalsAndType(IsothermalCellConstantVerifyTests, MercuryProcedureType.CalibrationIsothermalKCell); // this is a sanity/back-up if we are corrupted
                }

                if ((IsothermalCellConstantVerifyTests != null) && (IsothermalCellConstantVerifyTests.Count > 0))
                {
                    Tests.AddRange(TestService.DeepCloneTests(ApplyGUID(IsothermalCellConstantVerifyTests)));
                }
            }

            // Runs after all the cloning, so only the emitted copies get the directory and tokens,
            // not the templates.
            foreach (var test in Tests)
            {
                test.FileDirectory = FileDirectory;
                test.Tokens = ApplicationService.DefaultTokens;
            }

            return Tests;
        }

        /// <summary>
        /// Serialises the flags and templates in a fixed order that LoadLastUsedTests reads back
        /// field by field. The bytes are sent to the instrument as a file-write command. Any
        /// exception is caught and reported as an error notification, so this method never throws
        /// to its caller.
        /// </summary>
        public override void SaveTestsToLastUsedFile()
        {
            try
            {
                // The bytes are copied out before the writer and stream are disposed at the end of
                // the using blocks.
                List<byte> data = new List<byte>();

                using (var memoryStream = new System.IO.MemoryStream())
                using (var writer = new System.IO.BinaryWriter(memoryStream, System.Text.Encoding.UTF8))
                {
                    // The version is written first because the loader reads it before anything
                    // else to decide which sections follow.
                    writer.Write(LastUsedVersion);
                    writer.Write(BaselineCycleChecked);
                    AddTestToStream(writer, BaselineTest);
                    writer.Write(CellConditioningChecked);
                    AddTestToStream(writer, CellConditioningTest);
                    writer.Write(TzeroChecked);
                    writer.Write(TzeroVerifyChecked);
                    // Only the Tzero template in slot 1 is saved. Slot 0 and any verification slot
                    // are rebuilt by GatherTests, and the loader recreates a two-entry list from
                    // this single test.
                    AddTestToStream(writer, TzeroTests[1]);
                    writer.Write(UseMfgBaselineTest);
                    AddTestToStream(writer, MfgBaselineTest);
                    writer.Write(MfgStabilizationChecked);
                    AddTestToStream(writer, MfgStabilizationTest);
                    writer.Write(CellConstChecked);
                    writer.Write(CellConstCalVerifyAfterCal);
                    writer.Write(CellConstVerifyCalIfFail);
                    // A list is written as an Int32 count followed by that many tests. A null list
                    // is written as count 0 and is loaded back as an empty list rather than null.
                    writer.Write((CellConstantCalTests != null) ? CellConstantCalTests.Count : 0);
                    if (CellConstantCalTests != null)
                    {
                        foreach (ITest test in CellConstantCalTests)
                        {
                            AddTestToStream(writer, test);
                        }
                    }

                    writer.Write((CellConstantVerifyTests != null) ? CellConstantVerifyTests.Count : 0);
                    if (CellConstantVerifyTests != null)
                    {
                        foreach (ITest test in CellConstantVerifyTests)
                        {
                            AddTestToStream(writer, test);
                        }
                    }

                    writer.Write(TempCalChecked);
                    writer.Write(TempCalVerifyAfterCal);
                    writer.Write(TempVerifyCalIfFail);
                    writer.Write((TempCalTests != null) ? TempCalTests.Count : 0);
                    if (TempCalTests != null)
                    {
                        foreach (ITest test in TempCalTests)
                        {
                            AddTestToStream(writer, test);
                        }
                    }

                    writer.Write((TempVerifyTests != null) ? TempVerifyTests.Count : 0);
                    if (TempVerifyTests != null)
                    {
                        foreach (ITest test in TempVerifyTests)
                        {
                            AddTestToStream(writer, test);
                        }
                    }

                    writer.Write(DirectCpChecked);
                    AddTestToStream(writer, DirectCpTest);
                    writer.Write(RevCpChecked);
                    AddTestToStream(writer, RevCpTest);
                    // These two flags form the version 2 section and have to stay right after the
                    // Reversing Cp test.
                    writer.Write(TempCalCalibrationMode);
                    writer.Write(CellConstantCalCalibrationMode);
                    // The T1 section is written in the counted form that the loader accepts for
                    // versions above 3. Unlike the other lists, T1CalibrationTest is not checked
                    // for null here.
                    writer.Write(T1Checked);
                    writer.Write(T1CalibrationTest.Count);
                    foreach (ITest test in T1CalibrationTest)
                    {
                        AddTestToStream(writer, test);
                    }

                    // The isothermal lists and the two timing doubles below make up the version 5
                    // and version 6 sections, in the order the loader expects.
                    writer.Write(IsothermalCellConstantChecked);
                    writer.Write((IsothermalCellConstantCalTests != null) ? IsothermalCellConstantCalTests.Count : 0);
                    if (IsothermalCellConstantCalTests != null)
                    {
                        foreach (ITest test in IsothermalCellConstantCalTests)
                        {
                            AddTestToStream(writer, test);
                        }
                    }

                    writer.Write((IsothermalCellConstantVerifyTests != null) ? IsothermalCellConstantVerifyTests.Count : 0);
                    if (IsothermalCellConstantVerifyTests != null)
                    {
                        foreach (ITest test in IsothermalCellConstantVerifyTests)
                        {
                            AddTestToStream(writer, test);
                        }
                    }

                    writer.Write(IsothermalKCellPulseWidthSeconds);
                    writer.Write(IsothermalKCellHoldTimeMinutes);

                    data.AddRange(memoryStream.ToArray());
                }

                // Any result other than Success is reported with the result name, and no exception
                // is raised for it.
                MercuryWriteFileCommand cmd = new MercuryWriteFileCommand("LastUsedCalSequence.calseq");
                cmd.Data.AddRange(data);
                var cmdRet = _instrument.SendCommand(cmd);

                if (cmdRet.Result == MercuryDeviceSupport.InstrumentCommandResult.Success)
                {
                    Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Status, 2020, CalroVex.ThermalResources.Properties.Resources.LastCalSequenceSaved);
                }
                else
                {
                    Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10000, "Failed uploading to instrument: " + cmdRet.Result.ToString());
                }
            }
            catch (Exception ex)
            {
                Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10000, "Failed to send last used cal to the instrument due to exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Reads the file type requested here from the cortex. If the read fails, the method
        /// returns at once, leaving every field unchanged and raising neither LastUsedLoaded nor
        /// ReInitialize.
        /// </summary>
        public override void LoadLastUsedTests()
        {
            MercuryFile f = new MercuryFile(MercuryKnownFileType.RecentCfgStates);

            if (Instrument.Cortex.ReadFile(f) == false)
                return;

            try
            {
                using (var memoryStream = new System.IO.MemoryStream(f.Data.ToArray()))
                using (var reader = new System.IO.BinaryReader(memoryStream))
                {
                    // The version-1 fields that follow are read unconditionally. Only the later
                    // sections depend on this value.
                    int version = reader.ReadInt32();

                    // first element in all versions
                    BaselineCycleChecked = reader.ReadBoolean();
                    BaselineTest = ReadTestFromStream(reader) as IDscTest;

                    CellConditioningChecked = reader.ReadBoolean();
                    CellConditioningTest = ReadTestFromStream(reader) as IDscTest;

                    TzeroChecked = reader.ReadBoolean();
                    TzeroVerifyChecked = reader.ReadBoolean();
                    TzeroTests = new List<ITest> { ReadTestFromStream(reader) }; // NOTE: it's stored in a list, but we read back into a new list...
                    // Copies the cortex's current sample A, B and C usage onto the loaded Tzero
                    // procedure, so the template reflects the present instrument setup rather than
                    // the saved one.
                    if (TzeroTests.Count > 0 && TzeroTests[0] != null)
                    {
                        if (Instrument.Cortex is DSCMultiSampleCortexNode)
                        {
                            (TzeroTests[0].Procedure as IDscProcedure).UseSampleA = (Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleA;
                            (TzeroTests[0].Procedure as IDscProcedure).UseSampleB = (Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleB;
                            (TzeroTests[0].Procedure as IDscProcedure).UseSampleC = (Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleC;
                        }
                    }

                    // Slots 0 and 1 now hold the same object. If the read produced null, both
                    // slots are null. GatherTests later replaces slot 0 with its own clone.
                    TzeroTests.Add(TzeroTests[0]); // enforce two tests to be loaded
                    RaisePropertyChanged("TzeroTests");

                    UseMfgBaselineTest = reader.ReadBoolean();
                    MfgBaselineTest = ReadTestFromStream(reader) as IDscTest;
                    // A Technician cannot restore the manufacturing baseline or stabilization
                    // selection. Both flags are cleared after loading even if they were saved as
                    // checked.
                    if ((ApplicationService.UserLevel == ApplicationUserLevel.Technician) && UseMfgBaselineTest)
                        UseMfgBaselineTest = false;

                    MfgStabilizationChecked = reader.ReadBoolean();
                    MfgStabilizationTest = ReadTestFromStream(reader) as IDscTest;
                    if ((ApplicationService.UserLevel == ApplicationUserLevel.Technician) && MfgStabilizationChecked)
                        MfgStabilizationChecked = false;

                    CellConstChecked = reader.ReadBoolean();
                    CellConstCalVerifyAfterCal = reader.ReadBoolean();
                    CellConstVerifyCalIfFail = reader.ReadBoolean();

                    // The count has to be read at this exact point in the stream. The old tests
                    // are then disposed when they implement IDisposable, before a new list
                    // replaces them.
                    int count1 = reader.ReadInt32();
                    if ((CellConstantCalTests != null) && CellConstantCalTests.Count != 0)
                    {
                        foreach (var item in CellConstantCalTests)
                        {
                            (item as IDisposable)?.Dispose();
                        }
                    }

                    CellConstantCalTests = new List<ITest>();
                    for (int i = 0; i < count1; i++)
                    {
                        CellConstantCalTests.Add(ReadTestFromStream(reader));
                    }
                    RaisePropertyChanged("CellConstantCalTests");

                    int count2 = reader.ReadInt32();
                    if ((CellConstantVerifyTests != null) && CellConstantVerifyTests.Count > 0)
                    {
                        foreach (var item in CellConstantVerifyTests)
                        {
                            (item as IDisposable)?.Dispose();
                        }
                    }

                    CellConstantVerifyTests = new List<ITest>();
                    for (int i = 0; i < count2; i++)
                    {
                        CellConstantVerifyTests.Add(ReadTestFromStream(reader));
                    }
                    RaisePropertyChanged("CellConstantVerifyTests");

                    // The temperature flags and lists follow the same layout as the cell-constant
                    // section: three flags, then a calibration list and a verification list, each
                    // with a count prefix.
                    TempCalChecked = reader.ReadBoolean();
                    TempCalVerifyAfterCal = reader.ReadBoolean();
                    TempVerifyCalIfFail = reader.ReadBoolean();

                    int count3 = reader.ReadInt32();
                    if ((TempCalTests != null) && TempCalTests.Count > 0)
                    {
                        foreach (var item in TempCalTests)
                        {
                            (item as IDisposable)?.Dispose();
                        }
                    }

                    TempCalTests = new List<ITest>();
                    for (int i = 0; i < count3; i++)
                    {
                        TempCalTests.Add(ReadTestFromStream(reader));
                    }
                    RaisePropertyChanged("TempCalTests");

                    int count4 = reader.ReadInt32();
                    if ((TempVerifyTests != null) && TempVerifyTests.Count > 0)
                    {
                        foreach (var item in TempVerifyTests)
                        {
                            (item as IDisposable)?.Dispose();
                        }
                    }

                    TempVerifyTests = new List<ITest>();
                    for (int i = 0; i < count4; i++)
                    {
                        TempVerifyTests.Add(ReadTestFromStream(reader));
                    }
                    RaisePropertyChanged("TempVerifyTests");

                    DirectCpChecked = reader.ReadBoolean();
                    DirectCpTest = ReadTestFromStream(reader) as IDscTest;
                    // Like the Tzero template, the Direct Cp and Reversing Cp procedures have
                    // their sample usage overwritten from the cortex on a multi-sample instrument.
                    if (DirectCpTest != null && Instrument.Cortex is DSCMultiSampleCortexNode)
                    {
                        (DirectCpTest.Procedure as IDscProcedure).UseSampleA = (Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleA;
                        (DirectCpTest.Procedure as IDscProcedure).UseSampleB = (Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleB;
                        (DirectCpTest.Procedure as IDscProcedure).UseSampleC = (Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleC;
                    }

                    RevCpChecked = reader.ReadBoolean();
                    RevCpTest = ReadTestFromStream(reader) as IDscTest;
                    if (RevCpTest != null && Instrument.Cortex is DSCMultiSampleCortexNode)
                    {
                        (RevCpTest.Procedure as IDscProcedure).UseSampleA = (Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleA;
                        (RevCpTest.Procedure as IDscProcedure).UseSampleB = (Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleB;
                        (RevCpTest.Procedure as IDscProcedure).UseSampleC = (Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleC;
                    }

                    // v2
                    if (version >= 2)
                    {
                        // Files older than version 2 leave both mode flags at their current
                        // values. A fresh instance starts with both in calibration mode.
                        TempCalCalibrationMode = reader.ReadBoolean();
                        CellConstantCalCalibrationMode = reader.ReadBoolean();
                    }

                    // v3
                    if (version == 3)
                    {
                        // The version 3 layout stores a flag followed by one or two T1 tests, with
                        // the number of tests chosen by a boolean rather than a count. On a
                        // multi-sample cortex no tests are read, and the T1 list is left empty.
                        T1Checked = reader.ReadBoolean();

                        List<ITest> temp = new List<ITest>();

                        if (reader.ReadBoolean())
                        {
                            if (!(Instrument.Cortex is DSCMultiSampleCortexNode)) // enforce our new procedure in v4
                            {
                                temp.Add(ReadTestFromStream(reader));
                                temp.Add(ReadTestFromStream(reader));
                            }
                        }
                        else
                        {
                            if (!(Instrument.Cortex is DSCMultiSampleCortexNode)) // enforce our new procedure in v4
                                temp.Add(ReadTestFromStream(reader));
                        }

                        T1CalibrationTest = temp;
                    }

                    // v4
                    if (version > 3)
                    {
                        // Every version above 3, up to the current version 6, stores T1 as a flag,
                        // an Int32 count and the tests, in the same form as the save method
                        // writes.
                        T1Checked = reader.ReadBoolean();

                        List<ITest> temp = new List<ITest>();
                        int count = reader.ReadInt32();
                        for (int i = 0; i < count; i++)
                        {
                            temp.Add(ReadTestFromStream(reader));
                        }

                        T1CalibrationTest = temp;
                    }

                    // v5
                    if (version >= 5)
                    {
                        // The isothermal lists are loaded whatever the model is. When these
                        // sections are present, both lists are replaced with new lists and are
                        // never left null.
                        IsothermalCellConstantChecked = reader.ReadBoolean();

                        int countIsothermalCal = reader.ReadInt32();
                        IsothermalCellConstantCalTests = new List<ITest>();
                        for (int i = 0; i < countIsothermalCal; i++)
                        {
                            IsothermalCellConstantCalTests.Add(ReadTestFromStream(reader));
                        }
                        RaisePropertyChanged("IsothermalCellConstantCalTests");

                        int countIsothermalVerify = reader.ReadInt32();
                        IsothermalCellConstantVerifyTests = new List<ITest>();
                        for (int i = 0; i < countIsothermalVerify; i++)
                        {
                            IsothermalCellConstantVerifyTests.Add(ReadTestFromStream(reader));
                        }
                        RaisePropertyChanged("IsothermalCellConstantVerifyTests");
                    }

                    // v6
                    if (version >= 6)
                    {
                        // Files older than version 6 leave the pulse width and hold time at their
                        // current values, which are 120 and 60 on a fresh instance.
                        IsothermalKCellPulseWidthSeconds = reader.ReadDouble();
                        IsothermalKCellHoldTimeMinutes = reader.ReadDouble();
                    }

                    // Sanity checks (incase an old preferences file is loaded)
                    if (IsCoinCell)
                    {
                        // Same rule as ValidateAllTests: a coin cell never keeps the heat-capacity
                        // selections, even if an older file saved them as checked.
                        DirectCpChecked = false;
                        RevCpChecked = false;
                    }
                }
            }
            catch (Exception e)
            {
                // A truncated or malformed stream is reported through this handler, for example as
                // an end-of-stream exception from the reader. Fields already read before the
                // failure keep their new values, and ReInitialize is raised before LastUsedLoaded.
                NotificationService.LogDebugMessage("Could not load last used calibration file due to exception, defaulting to new experiments: " + e.ToString(), false);
                RaisePropertyChanged("ReInitialize");
            }

            // All tests should be loaded now...
            RaisePropertyChanged("LastUsedLoaded");
        }

        /// <summary>
        /// Restores the expected test type and takes the signals from the instrument's procedure of that type.
        /// </summary>
        private void EnsureTestSignalsAndType(ITest test, MercuryProcedureType testType)
        {
            // A null template is ignored, so callers can pass unset tests without checking them
            // first.
            if (test == null)
                return;

            // The type and procedure name are rewritten only when the type differs. A template
            // that already has the right type keeps its current procedure name.
            if (test.TestType != testType)
            {
                test.TestTypeField(testType); // we can change here ... no need to use SetTestTypeButDontChangeDataFileName
                test.ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(testType);
            }
           
            // A temporary test is built only to read the instrument's stored procedure of this
            // type. It is disposed once its signals have been assigned to the template.
            ITest instrumentTest = TestService.CreateTest(MercuryTestStatus.Partial);
            instrumentTest.FromInstrument(Instrument.GetProcedureOfType(testType), null);

            // Only the signal list is replaced, and the template's segments and other procedure
            // settings are left as they are.
            test.Procedure.Signals = instrumentTest.Procedure.Signals;

            // A Tzero template always ends up with its reference pan type set to None, whatever
            // the instrument procedure contains.
            if (test.TestType == MercuryProcedureType.CalibrationTzero)
                (test as IDscTest).ReferencePan.PanType = MercuryPanTypesEnum.None;

            instrumentTest.Dispose();
        }

        private void EnsureTestSignalsAndType(List<ITest> tests, MercuryProcedureType testType)
        {
            // A null list is ignored, and any null entries inside the list are skipped by the
            // single-test overload.
            if (tests == null)
                return;

            foreach (ITest test in tests)
                EnsureTestSignalsAndType(test, testType);
        }

        /// <summary>
        /// Returns false only when the user answers No to one of the prompts. The silent flag
        /// suppresses only the final missing-mass prompt, so the high-temperature prompts for T1
        /// and Tzero can still appear when silent is true.
        /// </summary>
        protected override bool CheckForInputs(bool silent = false)
        {
            var missingPans = new List<string>();
                                  
            // Checks the first ramp segment and the last isothermal segment of the T1 calibration
            // test. Last throws InvalidOperationException when the procedure has no isothermal
            // segment.
            if (!IsCoinCell && T1Checked && (T1CalibrationTest != null) && T1CalibrationTest.Count > 0)
            {
                var rampSeg = T1CalibrationTest[0].Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.Ramp) as RampSegment;
                var isoSeg = T1CalibrationTest[0].Procedure.Segments.Last(x => x.Type == SegmentType.Isothermal) as IsoThermalSegment;
                // A prompt appears only when the ramp ends at 550 or above and either the ramp
                // value is below 20 or the isothermal value is above 1. For example, a ramp to 600
                // with value 10 prompts, while a ramp to 600 with value 20 and an isothermal value
                // of 1.0 does not, because both comparisons are strict.
                if ((rampSeg.EndTemperature >= 550f))
                {
                    if ((rampSeg.DoubleValue < 20.0) || (isoSeg.DoubleValue > 1.0))
                    {
                        if (CalroVex.Utils.TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm,
                                                             CalroVex.ThermalResources.Properties.Resources.HighTemperatureWarning,
                                                             CalroVex.ThermalResources.Properties.Resources.HighTemperatureT1Check,
                                                             System.Windows.Forms.MessageBoxButtons.YesNo,
                                                             System.Windows.Forms.MessageBoxIcon.Warning,
                                                             () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_Model_CalibrationService_MercuryDSCCalibrationService_ModalDialogDefaultResultProvider>().MercuryDSCCalibrationService_DscCalibrationService_PromptHighTemperatureT1Warning())
                             == System.Windows.Forms.DialogResult.No)
                        {
                            return false;
                        }

                        // Answering Yes is logged, and the checks continue with the remaining
                        // calibrations.
                        TestService.NotificationService.LogDebugMessage("User continued T1 calibration even though warned about high temperature.");
                    }
                }
            }

            // Applies the same high-temperature rule to the Tzero template in slot 1, so the list
            // must hold at least two entries here as well.
            if (!IsCoinCell && (TzeroTests != null) && TzeroChecked)
            {
                var rampSeg = TzeroTests[1].Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.Ramp) as RampSegment;
                var isoSeg = TzeroTests[1].Procedure.Segments.Last(x => x.Type == SegmentType.Isothermal) as IsoThermalSegment;

                if ((rampSeg.EndTemperature >= 550f))
                {
                    if ((rampSeg.DoubleValue < 20.0) || (isoSeg.DoubleValue > 1.0))
                    {
                        if ((CalroVex.Utils.TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm,
                                                             CalroVex.ThermalResources.Properties.Resources.HighTemperatureWarning,
                                                             CalroVex.ThermalResources.Properties.Resources.HighTemperatureTzeroCheck,
                                                             System.Windows.Forms.MessageBoxButtons.YesNo,
                                                             System.Windows.Forms.MessageBoxIcon.Warning,
                                                                 () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_Model_CalibrationService_MercuryDSCCalibrationService_ModalDialogDefaultResultProvider>().MercuryDSCCalibrationService_DscCalibrationService_PromptHighTemperatureTzeroWarning())
                             == System.Windows.Forms.DialogResult.No))
                        {
                            return false;
                        }

                        TestService.NotificationService.LogDebugMessage("User continued TZero calibration even though warned about high temperature.");
                    }
                }

                // On a multi-sample instrument the reference sample mass is always checked, but
                // the sample checks form an else-if chain. If sample A is enabled with zero mass,
                // only A is reported. If A has a mass, B is checked next, and so on, so at most
                // one sample is reported.
                if ((Instrument as DSCInstrument).IsMultiSample)
                {
                    if ((TzeroTests[1] as IDscTest).ReferencePan.SampleMass.DoubleValue == 0)
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.Tzero + " " + CalroVex.ThermalResources.Properties.Resources.Reference + " " + CalroVex.ThermalResources.Properties.Resources.Mass);

                    if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleA && TzeroTests[1].SamplePan.SampleMass.DoubleValue == 0)
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.Tzero + " " + CalroVex.ThermalResources.Properties.Resources.SampleA + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                    else if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleB && (TzeroTests[1] as IDscMultiSampleSupport).SampleBPan.SampleMass.DoubleValue == 0)
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.Tzero + " " + CalroVex.ThermalResources.Properties.Resources.SampleB + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                    else if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleC && (TzeroTests[1] as IDscMultiSampleSupport).SampleCPan.SampleMass.DoubleValue == 0)
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.Tzero + " " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                }
                else
                {
                    // On a single-sample instrument, one Tzero entry is reported if either the
                    // reference or the sample mass is zero.
                    if ((TzeroTests[1] as IDscTest).ReferencePan.SampleMass.DoubleValue == 0 || TzeroTests[1].SamplePan.SampleMass.DoubleValue == 0)
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.Tzero);
                }
            }

            // On a multi-sample instrument, the reference pan mass of the first test acts as a
            // gate. If it is zero, only that message is added and the per-sample checks are
            // skipped. Otherwise each enabled sample's mass and pan mass are checked on every
            // test, with the enabled samples taken from the first test's procedure.
            if ((TempCalTests != null) && TempCalChecked && TempCalTests.Count > 0)
            {
                if ((Instrument as DSCInstrument).IsMultiSample)
                {
                    // NOTE: This may come up for old configurations?
                    if ((TempCalTests.FirstOrDefault() as IDscTest).ReferencePan.PanMass.DoubleValue == 0)
                    {
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.TemperatureCalibration + " " + CalroVex.ThermalResources.Properties.Resources.SReferencePanMass);
                    }
                    else
                    {
                        if ((TempCalTests.FirstOrDefault().Procedure as DscProcedure).UseSampleA)
                        {
                            // Labels use the test's 1-based position in the list. For example, a
                            // zero sample mass on the third test is reported as the
                            // temperature-calibration label followed by "(3)" and the sample A
                            // mass label.
                            missingPans.AddRange(from test in TempCalTests where test.SamplePan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureCalibration + "(" + (TempCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleAMass);
                            missingPans.AddRange(from test in TempCalTests where test.SamplePan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureCalibration + "(" + (TempCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleA + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }

                        if ((TempCalTests.FirstOrDefault().Procedure as DscProcedure).UseSampleB)
                        {
                            missingPans.AddRange(from test in TempCalTests where (test as DscTest).SampleBPan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureCalibration + "(" + (TempCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleBMass);
                            missingPans.AddRange(from test in TempCalTests where (test as DscTest).SampleBPan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureCalibration + "(" + (TempCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleB + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }

                        if ((TempCalTests.FirstOrDefault().Procedure as DscProcedure).UseSampleC)
                        {
                            missingPans.AddRange(from test in TempCalTests where (test as DscTest).SampleCPan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureCalibration + "(" + (TempCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                            missingPans.AddRange(from test in TempCalTests where (test as DscTest).SampleCPan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureCalibration + "(" + (TempCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }
                    }
                }
                else if (InT4PMode)
                {
                    if ((TempCalTests.FirstOrDefault() as IDscTest).ReferencePan.PanMass.DoubleValue == 0)
                    {
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.TemperatureCalibration + " " + CalroVex.ThermalResources.Properties.Resources.SReferencePanMass);
                    }
                    else
                    {
                        missingPans.AddRange(from test in TempCalTests where test.SamplePan.SampleMass.DoubleValue == 0 || test.SamplePan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.Temperature + "(" + (TempCalTests.IndexOf(test) + 1).ToString() + ")");
                    }
                }
                else
                {
                    // Outside the multi-sample and T4P cases, only the sample mass of each test is
                    // required.
                    missingPans.AddRange(from test in TempCalTests where test.SamplePan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.Temperature + "(" + (TempCalTests.IndexOf(test) + 1).ToString() + ")");
                }
            }

            // The verification list is checked under TempCalChecked as well, because there is no
            // separate flag for temperature verification.
            if ((TempVerifyTests != null) && TempCalChecked && TempVerifyTests.Count > 0)
            {
                if ((Instrument as DSCInstrument).IsMultiSample)
                {
                    // NOTE: This may come up for old configurations?
                    if ((TempVerifyTests.FirstOrDefault() as IDscTest).ReferencePan.PanMass.DoubleValue == 0)
                    {
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.TemperatureVerification + " " + CalroVex.ThermalResources.Properties.Resources.SReferencePanMass);
                    }
                    else
                    {
                        if ((TempVerifyTests.FirstOrDefault().Procedure as DscProcedure).UseSampleA)
                        {
                            missingPans.AddRange(from test in TempVerifyTests where test.SamplePan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureVerification + "(" + (TempVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleAMass);
                            missingPans.AddRange(from test in TempVerifyTests where test.SamplePan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureVerification + "(" + (TempVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleA + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }

                        if ((TempVerifyTests.FirstOrDefault().Procedure as DscProcedure).UseSampleB)
                        {
                            missingPans.AddRange(from test in TempVerifyTests where (test as DscTest).SampleBPan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureVerification + "(" + (TempVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleBMass);
                            missingPans.AddRange(from test in TempVerifyTests where (test as DscTest).SampleBPan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureVerification + "(" + (TempVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleB + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }

                        if ((TempVerifyTests.FirstOrDefault().Procedure as DscProcedure).UseSampleC)
                        {
                            missingPans.AddRange(from test in TempVerifyTests where (test as DscTest).SampleCPan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureVerification + "(" + (TempVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                            missingPans.AddRange(from test in TempVerifyTests where (test as DscTest).SampleCPan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureVerification + "(" + (TempVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }
                    }
                }
                else if (InT4PMode)
                {
                    if ((TempVerifyTests.FirstOrDefault() as IDscTest).ReferencePan.PanMass.DoubleValue == 0)
                    {
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.TemperatureVerification + " " + CalroVex.ThermalResources.Properties.Resources.SReferencePanMass);
                    }
                    else
                    {
                        missingPans.AddRange(from test in TempVerifyTests where test.SamplePan.SampleMass.DoubleValue == 0 || test.SamplePan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureVerification + "(" + (TempVerifyTests.IndexOf(test) + 1).ToString() + ")");
                    }
                }
                else
                {
                    missingPans.AddRange(from test in TempVerifyTests where test.SamplePan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.TemperatureVerification + "(" + (TempVerifyTests.IndexOf(test) + 1).ToString() + ")");
                }
            }

            // Cell-constant calibration tests follow the same three-way check as temperature. The
            // labels use the cell-constant resource strings.
            if ((CellConstantCalTests != null) && CellConstChecked && CellConstantCalTests.Count > 0)
            {
                if ((Instrument as DSCInstrument).IsMultiSample)
                {
                    if ((CellConstantCalTests.FirstOrDefault() as IDscTest).ReferencePan.PanMass.DoubleValue == 0)
                    {
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.CellConstantCalibration + " " + CalroVex.ThermalResources.Properties.Resources.SReferencePanMass);
                    }
                    else
                    {
                        if ((CellConstantCalTests.FirstOrDefault().Procedure as DscProcedure).UseSampleA)
                        {
                            missingPans.AddRange(from test in CellConstantCalTests where test.SamplePan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.CellConstant + "(" + (CellConstantCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleAMass);
                            missingPans.AddRange(from test in CellConstantCalTests where test.SamplePan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.CellConstant + "(" + (CellConstantCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleA + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }

                        if ((CellConstantCalTests.FirstOrDefault().Procedure as DscProcedure).UseSampleB)
                        {
                            missingPans.AddRange(from test in CellConstantCalTests where (test as DscTest).SampleBPan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.CellConstant + "(" + (CellConstantCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleBMass);
                            missingPans.AddRange(from test in CellConstantCalTests where (test as DscTest).SampleBPan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.CellConstant + "(" + (CellConstantCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleB + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }

                        if ((CellConstantCalTests.FirstOrDefault().Procedure as DscProcedure).UseSampleC)
                        {
                            missingPans.AddRange(from test in CellConstantCalTests where (test as DscTest).SampleCPan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.CellConstant + "(" + (CellConstantCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                            missingPans.AddRange(from test in CellConstantCalTests where (test as DscTest).SampleCPan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.CellConstant + "(" + (CellConstantCalTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }
                    }
                }
                else if (InT4PMode)
                {
                    if ((CellConstantCalTests.FirstOrDefault() as IDscTest).ReferencePan.PanMass.DoubleValue == 0)
                    {
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.CellConstantCalibration + " " + CalroVex.ThermalResources.Properties.Resources.SReferencePanMass);
                    }
                    else
                    {
                        if (CellConstantCalTests.Count > 0)
                            missingPans.AddRange(from test in CellConstantCalTests where test.SamplePan.SampleMass.DoubleValue == 0 || test.SamplePan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.CellConstant + "(" + (CellConstantCalTests.IndexOf(test) + 1).ToString() + ")");
                    }
                }
                else
                {
                    if (CellConstantCalTests.Count > 0)
                        missingPans.AddRange(from test in CellConstantCalTests where test.SamplePan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.CellConstant + "(" + (CellConstantCalTests.IndexOf(test) + 1).ToString() + ")");
                }
            }

            // Cell-constant verification tests are checked under CellConstChecked and use the
            // verify-cell-constant labels.
            if ((CellConstantVerifyTests != null) && CellConstChecked && CellConstantVerifyTests.Count > 0)
            {
                if ((Instrument as DSCInstrument).IsMultiSample)
                {
                    // NOTE: This may come up for old configurations?
                    if ((CellConstantVerifyTests.FirstOrDefault() as IDscTest).ReferencePan.PanMass.DoubleValue == 0)
                    {
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.CellConstantVerification + " " + CalroVex.ThermalResources.Properties.Resources.SReferencePanMass);
                    }
                    else
                    {
                        if ((CellConstantVerifyTests.FirstOrDefault().Procedure as DscProcedure).UseSampleA)
                        {
                            missingPans.AddRange(from test in CellConstantVerifyTests where test.SamplePan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.VerifyCellConstant + "(" + (CellConstantVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleAMass);
                            missingPans.AddRange(from test in CellConstantVerifyTests where test.SamplePan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.VerifyCellConstant + "(" + (CellConstantVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleA + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }

                        if ((CellConstantVerifyTests.FirstOrDefault().Procedure as DscProcedure).UseSampleB)
                        {
                            missingPans.AddRange(from test in CellConstantVerifyTests where (test as DscTest).SampleBPan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.VerifyCellConstant + "(" + (CellConstantVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleBMass);
                            missingPans.AddRange(from test in CellConstantVerifyTests where (test as DscTest).SampleBPan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.VerifyCellConstant + "(" + (CellConstantVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleB + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }

                        if ((CellConstantVerifyTests.FirstOrDefault().Procedure as DscProcedure).UseSampleC)
                        {
                            missingPans.AddRange(from test in CellConstantVerifyTests where (test as DscTest).SampleCPan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.VerifyCellConstant + "(" + (CellConstantVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                            missingPans.AddRange(from test in CellConstantVerifyTests where (test as DscTest).SampleCPan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.VerifyCellConstant + "(" + (CellConstantVerifyTests.IndexOf(test) + 1).ToString() + ") " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                        }
                    }
                }
                else if (InT4PMode)
                {
                    if ((CellConstantVerifyTests.FirstOrDefault() as IDscTest).ReferencePan.PanMass.DoubleValue == 0)
                    {
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.CellConstantVerification + " " + CalroVex.ThermalResources.Properties.Resources.SReferencePanMass);
                    }
                    else
                    {
                        if (CellConstantVerifyTests.Count > 0)
                            missingPans.AddRange(from test in CellConstantVerifyTests where test.SamplePan.SampleMass.DoubleValue == 0 || test.SamplePan.PanMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.VerifyCellConstant + "(" + (CellConstantVerifyTests.IndexOf(test) + 1).ToString() + ")");
                    }
                }
                else
                {
                    if (CellConstantVerifyTests.Count > 0)
                        missingPans.AddRange(from test in CellConstantVerifyTests where test.SamplePan.SampleMass.DoubleValue == 0 select CalroVex.ThermalResources.Properties.Resources.VerifyCellConstant + "(" + (CellConstantVerifyTests.IndexOf(test) + 1).ToString() + ")");
                }
            }

            // In T4P mode on a multi-sample instrument, the enabled samples come from the cortex
            // rather than the procedure. Each enabled sample is checked on its own, so several
            // samples can be reported at once, unlike the Tzero chain.
            if ((DirectCpTest != null) && DirectCpChecked && !IsCoinCell)
            {
                if (InT4PMode)
                {
                    if ((Instrument as DSCInstrument).IsMultiSample)
                    {
                        if (DirectCpTest.ReferencePan.PanMass.DoubleValue == 0)
                        {
                            missingPans.Add(CalroVex.ThermalResources.Properties.Resources.DirectHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SReferencePanMass);
                        }
                        else
                        {
                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleA && DirectCpTest.SamplePan.SampleMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.DirectHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleAMass);
                            }

                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleA && DirectCpTest.SamplePan.PanMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.DirectHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleA + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                            }

                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleB && (DirectCpTest as IDscMultiSampleSupport).SampleBPan.SampleMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.DirectHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleB + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                            }

                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleB && (DirectCpTest as IDscMultiSampleSupport).SampleBPan.PanMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.DirectHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleB + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                            }

                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleC && (DirectCpTest as IDscMultiSampleSupport).SampleCPan.SampleMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.DirectHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                            }

                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleC && (DirectCpTest as IDscMultiSampleSupport).SampleCPan.PanMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.DirectHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                            }
                        }
                    }
                    else
                    {
                        // On a single-sample instrument in T4P mode, reference pan mass, sample
                        // mass and sample pan mass are all required, and any zero value adds one
                        // Direct Cp entry.
                        if (DirectCpTest.ReferencePan.PanMass.DoubleValue == 0 || DirectCpTest.SamplePan.SampleMass.DoubleValue == 0 || DirectCpTest.SamplePan.PanMass.DoubleValue == 0)
                        {
                            missingPans.Add(CalroVex.ThermalResources.Properties.Resources.DirectHeatCapacity);
                        }
                    }
                }
                else
                {
                    // Outside T4P mode only the sample mass is required.
                    if (DirectCpTest.SamplePan.SampleMass.DoubleValue == 0)
                    {
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.DirectHeatCapacity);
                    }
                }
            }

            // Reversing Cp is checked in the same way as Direct Cp, using the
            // reversing-heat-capacity labels.
            if ((RevCpTest != null) && RevCpChecked && !IsCoinCell)
            {
                if (InT4PMode)
                {
                    if ((Instrument as DSCInstrument).IsMultiSample)
                    {
                        if (RevCpTest.ReferencePan.PanMass.DoubleValue == 0)
                        {
                            missingPans.Add(CalroVex.ThermalResources.Properties.Resources.ReversingHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SReferencePanMass);
                        }
                        else
                        {
                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleA && RevCpTest.SamplePan.SampleMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.ReversingHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleAMass);
                            }

                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleA && RevCpTest.SamplePan.PanMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.ReversingHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleA + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                            }

                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleB && (RevCpTest as IDscMultiSampleSupport).SampleBPan.SampleMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.ReversingHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleB + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                            }

                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleB && (RevCpTest as IDscMultiSampleSupport).SampleBPan.PanMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.ReversingHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleB + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                            }

                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleC && (RevCpTest as IDscMultiSampleSupport).SampleCPan.SampleMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.ReversingHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.Mass);
                            }

                            if ((Instrument.Cortex as DSCMultiSampleCortexNode).UseSampleC && (RevCpTest as IDscMultiSampleSupport).SampleCPan.PanMass.DoubleValue == 0)
                            {
                                missingPans.Add(CalroVex.ThermalResources.Properties.Resources.ReversingHeatCapacity + " " + CalroVex.ThermalResources.Properties.Resources.SampleC + " " + CalroVex.ThermalResources.Properties.Resources.PanMass);
                            }
                        }
                    }
                    else
                    {
                        if (RevCpTest.ReferencePan.PanMass.DoubleValue == 0 || RevCpTest.SamplePan.SampleMass.DoubleValue == 0 || RevCpTest.SamplePan.PanMass.DoubleValue == 0)
                        {
                            missingPans.Add(CalroVex.ThermalResources.Properties.Resources.ReversingHeatCapacity);
                        }
                    }
                }
                else
                {
                    if (RevCpTest.SamplePan.SampleMass.DoubleValue == 0)
                    {
                        missingPans.Add(CalroVex.ThermalResources.Properties.Resources.ReversingHeatCapacity);
                    }
                }
            }

            // Returns true when nothing is missing, or when the caller asked for a silent check,
            // in which case missing masses are ignored.
            if ((missingPans.Count <= 0) || silent)
            {
                return true;
            }
            else if ((Instrument as DSCInstrument).IsMultiSample)
            {
                // The user sees the joined list and can continue anyway. Only a No answer returns
                // false.
                return !(((System.Windows.Forms.DialogResult)CalroVex.Utils.TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, CalroVex.ThermalResources.Properties.Resources.NoWeightWarning, string.Format(CalroVex.ThermalResources.Properties.Resources.MissingMaterialWeightDSC, string.Join(", ", missingPans)), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_Model_CalibrationService_MercuryDSCCalibrationService_ModalDialogDefaultResultProvider>().MercuryDSCCalibrationService_DscCalibrationService_PromptMissingMaterialWeightDSCWarning())) == System.Windows.Forms.DialogResult.No);
            }
            else
            {
                // The single-sample message adds a singular or plural word after the list. For
                // example, two missing entries use the plural resource, and one entry uses the
                // singular.
                return !(((System.Windows.Forms.DialogResult)CalroVex.Utils.TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, CalroVex.ThermalResources.Properties.Resources.NoWeightWarning, string.Format(CalroVex.ThermalResources.Properties.Resources.MissingMaterialWeight, string.Join(", ", missingPans) + " " + ((missingPans.Count > 1) ? CalroVex.ThermalResources.Properties.Resources.Templates : CalroVex.ThermalResources.Properties.Resources.Template)), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_Model_CalibrationService_MercuryDSCCalibrationService_ModalDialogDefaultResultProvider>().MercuryDSCCalibrationService_DscCalibrationService_PromptMissingMaterialWeightWarning())) == System.Windows.Forms.DialogResult.No);
            }
        }

        /// <summary>
        /// Renames only the four cell-constant and temperature test types, and any other test
        /// passes through unchanged. GatherTests calls it on clones in some branches and on stored
        /// templates in others.
        /// </summary>
        private void ReNameTempCalKCellSampleName(ITest test)
        {
            if (test.TestType == MercuryProcedureType.CalibrationCellConstant || test.TestType == MercuryProcedureType.CalibrationTemperature || test.TestType == MercuryProcedureType.StandardVerifyCellConstant || test.TestType == MercuryProcedureType.StandardVerifyTemperature)
            {
                // The sample name is taken from the standard's user name. On a multi-sample
                // instrument, samples B and C get the same name as well.
                test.SampleName = test.Standard.UserName;
                if ((Instrument as DSCInstrument).IsMultiSample)
                {
                    (test as IDscMultiSampleSupport).SampleBName = test.Standard.UserName;
                    (test as IDscMultiSampleSupport).SampleCName = test.Standard.UserName;
                }
            }
        }

        /// <summary>
        /// Called when the model, heat-flow type or cooler type changes. The coin-cell rule is
        /// applied first, and then every list and single template is passed to validation.
        /// </summary>
        protected override void ValidateAllTests()
        {
            if (IsCoinCell)
            {
                DirectCpChecked = false;
                RevCpChecked = false;
            }

            ValidateListTests(TzeroTests);
            // The T1 list is passed as a copy made by ToList, so validation cannot change which
            // tests the stored list holds.
            ValidateListTests(T1CalibrationTest.ToList());
            ValidateListTests(TempCalTests);
            ValidateListTests(TempVerifyTests);
            ValidateListTests(CellConstantCalTests);
            ValidateListTests(CellConstantVerifyTests);
            ValidateListTests(IsothermalCellConstantCalTests);
            ValidateListTests(IsothermalCellConstantVerifyTests);

            // The single templates can be null before a file has been loaded, so each one is
            // checked first.
            if (DirectCpTest != null)
                DirectCpTest.ValidateTest();
            if (RevCpTest != null)
                RevCpTest.ValidateTest();
            if (CellConditioningTest != null)
                CellConditioningTest.ValidateTest();
            if (BaselineTest != null)
                BaselineTest.ValidateTest();
            if (MfgBaselineTest != null)
                MfgBaselineTest.ValidateTest();
            if (MfgStabilizationTest != null)
                MfgStabilizationTest.ValidateTest();
        }

        /// <summary>
        /// Only the K_Cell type has an effect. Unlike HandleRequest, this method does not clear the
        /// other selections, so earlier checked flags stay set.
        /// </summary>
        public override void SelectCalibrationType(CalibrationTypes calibrationType)
        {
            if (calibrationType == CalibrationTypes.K_Cell)
            {
                CellConstChecked = true;
            }
        }

        #region Properties

        /// <summary>
        /// Assigning a new list raises the notification, but in-place changes such as Add, RemoveAt
        /// or replacing an element do not. GatherTests and LoadLastUsedTests make such changes
        /// without raising anything.
        /// </summary>
        public List<ITest> TzeroTests
        {
            get { return _tzeroTests; }
            set
            {
                _tzeroTests = value;
                RaisePropertyChanged("TzeroTests");
            }
        }

        public List<ITest> TempCalTests
        {
            get { return _tempCalTests; }
            set
            {
                _tempCalTests = value;
                RaisePropertyChanged("TempCalTests");
            }
        }

        public List<ITest> TempVerifyTests
        {
            get { return _tempVerifyTests; }
            set
            {
                _tempVerifyTests = value;
                RaisePropertyChanged("TempVerifyTests");
            }
        }

        public List<ITest> CellConstantVerifyTests
        {
            get { return _cellConstantVerifyTests; }
            set
            {
                _cellConstantVerifyTests = value;
                RaisePropertyChanged("CellConstantVerifyTests");
            }
        }

        public List<ITest> CellConstantCalTests
        {
            get { return _cellConstantCalTests; }
            set
            {
                _cellConstantCalTests = value;
                RaisePropertyChanged("CellConstantCalTests");
            }
        }

        public IDscTest DirectCpTest
        {
            get { return _directCpTest; }
            set
            {
                _directCpTest = value;
                RaisePropertyChanged("DirectCpTest");
            }
        }

        public IDscTest MfgStabilizationTest
        {
            get { return _mfgStabilizationTest; }
            set
            {
                _mfgStabilizationTest = value;
                RaisePropertyChanged("MfgStabilizationTest");
            }
        }

        public IDscTest RevCpTest
        {
            get { return _revCpTest; }
            set
            {
                _revCpTest = value;
                RaisePropertyChanged("RevCpTest");
            }
        }

        public IDscTest CellConditioningTest
        {
            get { return _cellConditioningTest; }
            set
            {
                _cellConditioningTest = value;
                RaisePropertyChanged("CellConditioningTest");
            }
        }

        public IDscTest MfgBaselineTest
        {
            get { return _mfgBaselineTest; }
            set
            {
                _mfgBaselineTest = value;
                RaisePropertyChanged("MfgBaselineTest");
            }
        }

        public IDscTest BaselineTest
        {
            get { return _baselineTest; }
            set
            {
                _baselineTest = value;
                RaisePropertyChanged("BaselineTest");
            }
        }

        /// <summary>
        /// GatherTests replaces slot 1 of this list in place when it holds two entries, which
        /// raises no notification.
        /// </summary>
        public List<ITest> T1CalibrationTest
        {
            get { return _t1CalibrationTest; }
            set
            {
                _t1CalibrationTest = value;
                RaisePropertyChanged("T1CalibrationTest");
            }
        }
        
        public bool TempCalCalibrationMode
        {
            get { return _tempCalCalibrationMode; }
            set { _tempCalCalibrationMode = value; RaisePropertyChanged("TempCalCalibrationMode"); }
        }

        public bool TempCalVerifyAfterCal
        {
            get { return _tempCalVerifyAfterCal; }
            set { _tempCalVerifyAfterCal = value; RaisePropertyChanged("TempCalVerifyAfterCal"); }
        }

        public bool CellConstantCalCalibrationMode
        {
            get { return _cellConstantCalCalibrationMode; }
            set { _cellConstantCalCalibrationMode = value; RaisePropertyChanged("CellConstantCalCalibrationMode"); }
        }

        public bool CellConstCalVerifyAfterCal
        {
            get { return _cellConstCalVerifyAfterCal; }
            set { _cellConstCalVerifyAfterCal = value; RaisePropertyChanged("CellConstCalVerifyAfterCal"); }
        }

        public bool CellConstVerifyCalIfFail
        {
            get { return _cellConstVerifyCalIfFail; }
            set { _cellConstVerifyCalIfFail = value; RaisePropertyChanged("CellConstVerifyCalIfFail"); }
        }

        public bool TempVerifyCalIfFail
        {
            get { return _tempVerifyCalIfFail; }
            set { _tempVerifyCalIfFail = value; RaisePropertyChanged("TempVerifyCalIfFail"); }
        }

        /// <summary>
        /// Read by CheckForInputs to require pan and reference masses as well as sample masses.
        /// Nothing in this class sets it.
        /// </summary>
        public bool InT4PMode
        {
            get { return _inT4PMode; }
            set { _inT4PMode = value; RaisePropertyChanged("InT4PMode"); }
        }

        public bool CellConditioningChecked
        {
            get { return _cellConditioningChecked; }
            set { _cellConditioningChecked = value; RaisePropertyChanged("CellConditioningChecked"); }
        }

        public bool BaselineCycleChecked
        {
            get { return _baselineCycleChecked; }
            set { _baselineCycleChecked = value; RaisePropertyChanged("BaselineCycleChecked"); }
        }

        public bool TzeroChecked
        {
            get { return _tzeroChecked; }
            set { _tzeroChecked = value; RaisePropertyChanged("TzeroChecked"); }
        }

        public bool TzeroVerifyChecked
        {
            get { return _tzeroVerifyChecked; }
            set { _tzeroVerifyChecked = value; RaisePropertyChanged("TzeroVerifyChecked"); }
        }

        public bool T1Checked
        {
            get { return _t1Checked; }
            set { _t1Checked = value; RaisePropertyChanged("T1Checked"); }
        }

        public bool TempCalChecked
        {
            get { return _tempCalChecked; }
            set { _tempCalChecked = value; RaisePropertyChanged("TempCalChecked"); }
        }

        public bool CellConstChecked
        {
            get { return _cellConstChecked; }
            set { _cellConstChecked = value; RaisePropertyChanged("CellConstChecked"); }
        }

        public bool DirectCpChecked
        {
            get { return _directCpChecked; }
            set { _directCpChecked = value; RaisePropertyChanged("DirectCpChecked"); }
        }

        public bool MfgStabilizationChecked
        {
            get { return _mfgStabilizationChecked; }
            set { _mfgStabilizationChecked = value; RaisePropertyChanged("MfgStabilizationChecked"); }
        }

        public bool RevCpChecked
        {
            get { return _revCpChecked; }
            set { _revCpChecked = value; RaisePropertyChanged("RevCpChecked"); }
        }

        public bool UseMfgBaselineTest
        {
            get { return _useMfgBaselineTest; }
            set { _useMfgBaselineTest = value; RaisePropertyChanged("UseMfgBaselineTest"); }
        }

        /// <summary>
        /// When there is no instrument or cortex, the null-conditional chain makes the comparison
        /// false, so the instrument is treated as not being a coin cell.
        /// </summary>
        public bool IsCoinCell => _instrument?.Cortex?.Model == MercuryInstrumentModels.mDSC2C;

        public bool IsothermalCellConstantChecked
        {
            get { return _isothermalCellConstantChecked; }
            set 
            { 
                _isothermalCellConstantChecked = value; 
                RaisePropertyChanged("IsothermalCellConstantChecked"); 
            }
        }

        /// <summary>
        /// Can be null until assigned or loaded from a version 5 or later file.
        /// </summary>
        public List<ITest> IsothermalCellConstantCalTests
        {
            get { return _isothermalCellConstantCalTests; }
            set
            {
                _isothermalCellConstantCalTests = value;
                RaisePropertyChanged("IsothermalCellConstantCalTests");
            }
        }

        public List<ITest> IsothermalCellConstantVerifyTests
        {
            get { return _isothermalCellConstantVerifyTests; }
            set
            {
                _isothermalCellConstantVerifyTests = value;
                RaisePropertyChanged("IsothermalCellConstantVerifyTests");
            }
        }

        /// <summary>
        /// Saved and restored as doubles in the version 6 section. When a file is older, the
        /// current value, 120 by default, is kept.
        /// </summary>
        public double IsothermalKCellPulseWidthSeconds
        {
            get { return _isothermalKCellPulseWidthSeconds; }
            set
            { 
                _isothermalKCellPulseWidthSeconds = value; 
                RaisePropertyChanged("IsothermalKCellPulseWidthSeconds"); 
            }
        }

        /// <summary>
        /// Saved right after the pulse width. When a file predates version 6, the current value, 60
        /// by default, is kept.
        /// </summary>
        public double IsothermalKCellHoldTimeMinutes
        {
            get { return _isothermalKCellHoldTimeMinutes; }
            set
            { 
                _isothermalKCellHoldTimeMinutes = value; 
                RaisePropertyChanged("IsothermalKCellHoldTimeMinutes"); 
            }
        }
        #endregion
    }
}
