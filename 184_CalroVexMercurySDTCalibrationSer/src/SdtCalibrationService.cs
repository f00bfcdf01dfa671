/*
 * Holds the SDT calibration selection: which steps are checked, how the temperature and
 * cell-constant steps order their calibration and verification runs, and the tests behind each
 * step, all exposed as properties that raise change notifications. Requests from RequestCenter
 * toggle steps. SaveTestsToLastUsedFile packs the whole selection into a versioned binary file and
 * sends it to the instrument. LoadLastUsedTests reads it back field by field in the same order, so
 * the two methods must change together. GatherTests turns the checked steps into an ordered list
 * of cloned, GUID-stamped tests. CheckForInputs and ValidateAllTests check masses, criteria and
 * tests before a run.
 */
using RequestCenter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySDTTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.MercurySDTCalibrationService
{
    /// <summary>
    /// An implementation of CalibrationService specific to the SDT
    /// </summary>
    internal class SdtCalibrationService : CalibrationService, ISdtCalibrationService, RequestCenter.IRequestHandler
    {
        #region Fields (other)

        /// <summary>
        /// Written as the first Int32 of the last-used file. LoadLastUsedTests branches on the
        /// value it reads back: 2 or less means a single heat flow test, 2 or more means the RevCp
        /// block is present, and 4 or more means the cell-constant tails follow. Raising this needs
        /// a matching read branch.
        /// </summary>
        private const int LastUsedVersion = 4;

        #endregion

        #region Public properties

        /// <summary>
        /// Each property in this region stores the value and raises PropertyChanged under its own
        /// name, with no equality check, so assigning the same value still notifies. Replacing a
        /// list notifies, but adding to it in place does not, which is why loading raises the list
        /// names again by hand.
        /// </summary>
        public List<ITest> HeatFlowTests
        {
            get => _heatFlowTests;
            set
            {
                _heatFlowTests = value;
                RaisePropertyChanged(nameof(HeatFlowTests));
            }
        }

        public List<ITest> TempCalTests
        {
            get => _tempCalTests;
            set
            {
                _tempCalTests = value;
                RaisePropertyChanged(nameof(TempCalTests));
            }
        }

        public List<ITest> TempVerifyTests
        {
            get => _tempVerifyTests;
            set
            {
                _tempVerifyTests = value;
                RaisePropertyChanged(nameof(TempVerifyTests));
            }
        }

        /// <summary>
        /// Saved as a first test plus a separately counted tail of the remaining tests, and read
        /// back the same way.
        /// </summary>
        public List<ITest> CellConstantVerifyTests
        {
            get => _cellConstantVerifyTests;
            set
            {
                _cellConstantVerifyTests = value;
                RaisePropertyChanged(nameof(CellConstantVerifyTests));
            }
        }

        public List<ITest> CellConstantCalTests
        {
            get => _cellConstantCalTests;
            set
            {
                _cellConstantCalTests = value;
                RaisePropertyChanged(nameof(CellConstantCalTests));
            }
        }

        /// <summary>
        /// Index [1] is used when saving, gathering and checking inputs, and GatherTests overwrites
        /// [0], so the list must hold two entries whenever the weight step is used. [1] is the test
        /// that is saved and checked, and [0] is rebuilt from it.
        /// </summary>
        public List<ITest> WeightCalTests
        {
            get => _weightCalTests;
            set
            {
                _weightCalTests = value;
                RaisePropertyChanged(nameof(WeightCalTests));
            }
        }

        /// <summary>
        /// Null until set or loaded. ValidateAllTests skips it when null.
        /// </summary>
        public ISdtTest RevCpTest
        {
            get => _revCpTest;
            set
            {
                _revCpTest = value;
                RaisePropertyChanged(nameof(RevCpTest));
            }
        }

        public ISdtTest BaselineTest
        {
            get => _baselineTest;
            set
            {
                _baselineTest = value;
                RaisePropertyChanged(nameof(BaselineTest));
            }
        }

        /// <summary>
        /// When true, the temperature step runs calibration tests first, followed by verification
        /// tests if TempCalVerifyAfterCal is set. When false, it runs verification first, followed
        /// by calibration tests if TempVerifyCalIfFail is set. The field defaults to true.
        /// </summary>
        public bool TempCalCalibrationMode
        {
            get => _tempCalCalibrationMode;
            set
            {
                _tempCalCalibrationMode = value;
                RaisePropertyChanged(nameof(TempCalCalibrationMode));
            }
        }
        public bool TempCalVerifyAfterCal
        {
            get => _tempCalVerifyAfterCal;
            set
            {
                _tempCalVerifyAfterCal = value;
                RaisePropertyChanged(nameof(TempCalVerifyAfterCal));
            }
        }

        /// <summary>
        /// Chooses between calibration-first and verification-first for the cell-constant step, in
        /// the same way as TempCalCalibrationMode. It defaults to true.
        /// </summary>
        public bool CellConstantCalCalibrationMode
        {
            get => _cellConstantCalCalibrationMode;
            set
            {
                _cellConstantCalCalibrationMode = value;
                RaisePropertyChanged(nameof(CellConstantCalCalibrationMode));
            }
        }

        public bool CellConstCalVerifyAfterCal
        {
            get => _cellConstCalVerifyAfterCal;
            set
            {
                _cellConstCalVerifyAfterCal = value;
                RaisePropertyChanged(nameof(CellConstCalVerifyAfterCal));
            }
        }

        public bool CellConstVerifyCalIfFail
        {
            get => _cellConstVerifyCalIfFail;
            set
            {
                _cellConstVerifyCalIfFail = value;
                RaisePropertyChanged(nameof(CellConstVerifyCalIfFail));
            }
        }

        public bool TempVerifyCalIfFail
        {
            get => _tempVerifyCalIfFail;
            set
            {
                _tempVerifyCalIfFail = value;
                RaisePropertyChanged(nameof(TempVerifyCalIfFail));
            }
        }

        /// <summary>
        /// The Checked flags decide which steps GatherTests includes and which tests CheckForInputs
        /// inspects. They are set by requests, by SelectCalibrationType or by loading the last-used
        /// file.
        /// </summary>
        public bool HeatFlowChecked
        {
            get => _heatFlowChecked;
            set
            {
                _heatFlowChecked = value;
                RaisePropertyChanged(nameof(HeatFlowChecked));
            }
        }

        public bool TempCalChecked
        {
            get => _tempCalChecked;
            set
            {
                _tempCalChecked = value;
                RaisePropertyChanged(nameof(TempCalChecked));
            }
        }

        public bool CellConstChecked
        {
            get => _cellConstChecked;
            set
            {
                _cellConstChecked = value;
                RaisePropertyChanged(nameof(CellConstChecked));
            }
        }

        public bool WeightCalChecked
        {
            get => _weightCalChecked;
            set
            {
                _weightCalChecked = value;
                RaisePropertyChanged(nameof(WeightCalChecked));
            }
        }

        public bool BaselineChecked
        {
            get => _baselineChecked;
            set
            {
                _baselineChecked = value;
                RaisePropertyChanged(nameof(BaselineChecked));
            }
        }

        public bool RevCpChecked
        {
            get => _revCpChecked;
            set
            {
                _revCpChecked = value;
                RaisePropertyChanged(nameof(RevCpChecked));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Registers the finished instance with the shared RequestCenter manager so that
        /// HandleRequest starts receiving requests.
        /// </summary>
        public SdtCalibrationService(
            IMercuryInstrument instrumentService,
            ITestService testService,
            IExecutionService executionService) : base(instrumentService, testService, executionService)
        {
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }

        #endregion

        #region Overrides

        public override bool HandleRequest(IRequest request)
        {
            // A request addressed to any other facility returns false before the base handler sees
            // it.
            if (!request.Facility.Equals("CalibrationService"))
            {
                return false;
            }

            // The base class gets the first chance, and the step toggles below are tried only when
            // it declines.
            if (base.HandleRequest(request))
            {
                return true;
            }

            bool handled = false;
            // The flags are set inside a delegate passed to App.InvokeForUI, and the method
            // returns the handled flag that this delegate sets.
            App.InvokeForUI(new NoArgumentDelgate(delegate
            {
                string valStr;
                if (request.Info.TryGetValue("checked", out valStr))
                {
                    // Only the exact string "true" checks a step; "True", "1" or any other text
                    // unchecks it. A request without a "checked" entry, or with a command not in
                    // this switch, leaves handled false.
                    bool val = valStr == "true";
                    switch (request.Command)
                    {
                        case "Baseline":
                            BaselineChecked = val;
                            handled = true;
                            break;
                        case "HeatFlow":
                            HeatFlowChecked = val;
                            handled = true;
                            break;
                        case "CellConstant":
                            CellConstChecked = val;
                            handled = true;
                            break;
                        case "Temperature":
                            TempCalChecked = val;
                            handled = true;
                            break;
                        case "WeightCal":
                            WeightCalChecked = val;
                            handled = true;
                            break;
                        case "ReversingHeatCp":
                            RevCpChecked = val;
                            handled = true;
                            break;
                    }
                }
            }));

            return handled;
        }

        /// <summary>
        /// Byte layout, in order: version, weight flag and WeightCalTests[1], baseline flag and
        /// test, three temperature flags, then the counted temperature calibration and verification
        /// lists, heat flow flag and both heat flow tests, three cell-constant flags, the first
        /// cell-constant calibration and verification tests each preceded by 1 or 0, both mode
        /// flags, RevCp flag and test, and finally the counted tails of both cell-constant lists.
        /// </summary>
        public override void SaveTestsToLastUsedFile()
        {
            try
            {
                List<byte> data = new List<byte>();
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (BinaryWriter writer = new BinaryWriter(memoryStream, Encoding.UTF8))
                    {
                        writer.Write(LastUsedVersion);

                        writer.Write(WeightCalChecked);
                        // Only [1] is written. The loader reads this one test and places it in
                        // both slots.
                        AddTestToStream(writer, WeightCalTests[1]);

                        writer.Write(BaselineChecked);
                        AddTestToStream(writer, BaselineTest);

                        writer.Write(TempCalChecked);
                        writer.Write(TempCalVerifyAfterCal);
                        writer.Write(TempVerifyCalIfFail);

                        // A null list is written with a count of 0, so it loads back as an empty
                        // list rather than null.
                        writer.Write(TempCalTests != null ? TempCalTests.Count : 0);
                        if (TempCalTests != null)
                        {
                            foreach (ITest test in TempCalTests)
                            {
                                AddTestToStream(writer, test);
                            }
                        }

                        writer.Write(TempVerifyTests != null ? TempVerifyTests.Count : 0);
                        if (TempVerifyTests != null)
                        {
                            foreach (ITest test in TempVerifyTests)
                            {
                                AddTestToStream(writer, test);
                            }
                        }

                        writer.Write(HeatFlowChecked);

                        // Both heat flow entries are indexed here. With fewer than two, the
                        // resulting exception is caught below and reported as an error
                        // notification.
                        AddTestToStream(writer, HeatFlowTests[0]);
                        AddTestToStream(writer, HeatFlowTests[1]);

                        writer.Write(CellConstChecked);
                        writer.Write(CellConstCalVerifyAfterCal);
                        writer.Write(CellConstVerifyCalIfFail);
                        // At most one test follows the 1 or 0 written here. The loader reads this
                        // value as a count, so it takes back exactly this first test.
                        writer.Write(CellConstantCalTests != null && CellConstantCalTests.Count != 0 ? 1 : 0);
                        if (CellConstantCalTests != null && CellConstantCalTests.Count != 0)
                        {
                            AddTestToStream(writer, CellConstantCalTests[0]);
                        }

                        writer.Write(CellConstantVerifyTests != null && CellConstantVerifyTests.Count != 0 ? 1 : 0);
                        if (CellConstantVerifyTests != null && CellConstantVerifyTests.Count != 0)
                        {
                            AddTestToStream(writer, CellConstantVerifyTests[0]);
                        }

                        writer.Write(TempCalCalibrationMode);
                        writer.Write(CellConstantCalCalibrationMode);

                        writer.Write(RevCpChecked);
                        AddTestToStream(writer, RevCpTest);

                        // The tail holds Count - 1 and then the tests from index 1 onward. It is
                        // written only for a non-empty list, which is the same condition the
                        // loader tests before reading it. For example, three verify tests are
                        // written as 1 and [0] earlier, then here as 2, [1] and [2]. The list's
                        // own Count decides how many tests follow, so a list with one test writes
                        // 0 and nothing else.
                        if (CellConstantVerifyTests != null && CellConstantVerifyTests.Count != 0)
                        {
                            writer.Write(CellConstantVerifyTests.Count() - 1);
                            if (CellConstantVerifyTests.Count > 1)
                            {
                                for (int i = 1; i < CellConstantVerifyTests.Count; i++)
                                {
                                    AddTestToStream(writer, CellConstantVerifyTests[i]);
                                }
                            }
                        }

                        if (CellConstantCalTests != null && CellConstantCalTests.Count != 0)
                        {
                            writer.Write(CellConstantCalTests.Count() - 1);
                            if (CellConstantCalTests.Count > 1)
                            {
                                for (int i = 1; i < CellConstantCalTests.Count; i++)
                                {
                                    AddTestToStream(writer, CellConstantCalTests[i]);
                                }
                            }
                        }
                        // The bytes are copied out while the writer is still open, inside both
                        // using blocks.
                        data.AddRange(memoryStream.ToArray());
                    }
                }
                // The bytes are sent as a write-file command under this name. A non-success result
                // is reported with its value, and the method returns without the saved notice.
                MercuryWriteFileCommand writeCommand = new MercuryWriteFileCommand("LastUsedCalSequence.calseq");
                writeCommand.Data.AddRange(data);
                InstrumentCommand instrumentCommand = Instrument.SendCommand(writeCommand, null);
                if (instrumentCommand.Result != InstrumentCommandResult.InstrumentCommandResult_Success)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                        10000,
                        "Failed uploading to instrument: " + instrumentCommand.Result.ToString(), null);
                    return;
                }

                MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 2020,
                    Resources.LastCalSequenceSaved, null);
            }
            catch (Exception exception)
            {
                // Any exception, from list indexing, from serialization or from sending, ends here
                // as an error notification and is not rethrown.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                    10000,
                    "Failed to send last used cal to the instrument due to exception: " + exception.ToString(), null);
            }
        }

        /// <summary>
        /// If the instrument read fails, the method returns with no notifications. Otherwise it
        /// parses the file in the order SaveTestsToLastUsedFile writes it. On an exception it logs
        /// the error and raises ReInitialize, and any values assigned before the failing read stay
        /// in place. LastUsedLoaded is raised after both a successful and a failed parse.
        /// </summary>
        public override void LoadLastUsedTests()
        {
            MercuryFile maintenanceFile = new MercuryFile(MercuryKnownFileType.MercuryKnownFileType_LastUsedCalSeq);
            if (!Instrument.Cortex.ReadFile(maintenanceFile, null))
            {
                return;
            }

            try
            {
                using (MemoryStream stream = new MemoryStream(maintenanceFile.Data.ToArray()))
                {
                    BinaryReader reader = new BinaryReader(stream);
                    int version = reader.ReadInt32();
                    WeightCalChecked = reader.ReadBoolean();
                    WeightCalTests = new List<ITest>() { ReadTestFromStream(reader) };
                    // The same test object fills both slots until GatherTests replaces [0] with a
                    // rebuilt copy.
                    WeightCalTests.Add(WeightCalTests[0]);
                    RaisePropertyChanged(nameof(WeightCalTests));

                    BaselineChecked = reader.ReadBoolean();
                    BaselineTest = (ISdtTest)ReadTestFromStream(reader);
                    // The baseline test's pan numbers are reset to 0 whatever the file held.
                    BaselineTest.ReferencePanNumber = 0;
                    BaselineTest.SamplePanNumber = 0;

                    TempCalChecked = reader.ReadBoolean();
                    TempCalVerifyAfterCal = reader.ReadBoolean();
                    TempVerifyCalIfFail = reader.ReadBoolean();
                    int tempCalTestsCount = reader.ReadInt32();
                    // The old tests are disposed before the list is replaced. The same
                    // dispose-then-rebuild pattern is used for each counted list below.
                    if (TempCalTests != null && TempCalTests.Count != 0)
                    {
                        foreach (ITest test in TempCalTests)
                        {
                            test.Dispose();
                        }
                    }

                    TempCalTests = new List<ITest>();
                    // The count read from the file drives this loop, so a count of 0 leaves an
                    // empty list.
                    for (int i = 0; i < tempCalTestsCount; i++)
                    {
                        TempCalTests.Add(ReadTestFromStream(reader));
                    }

                    RaisePropertyChanged(nameof(TempCalTests));
                    int tempVerifyTestsCount = reader.ReadInt32();
                    if (TempVerifyTests != null && TempVerifyTests.Count != 0)
                    {
                        foreach (ITest test in TempVerifyTests)
                        {
                            test.Dispose();
                        }
                    }

                    TempVerifyTests = new List<ITest>();
                    for (int i = 0; i < tempVerifyTestsCount; i++)
                    {
                        TempVerifyTests.Add(ReadTestFromStream(reader));
                    }

                    RaisePropertyChanged(nameof(TempVerifyTests));
                    HeatFlowChecked = reader.ReadBoolean();
                    //Versions up to 2 of the file only supported a single heat flow test, but we support a sample and background test now.
                    if (version <= 2)
                    {
                        HeatFlowTests = new List<ITest>() { ReadTestFromStream(reader) };
                        // A version 2 or older file has one heat flow test, so the second slot
                        // gets a clone of it, making the two entries separate objects.
                        HeatFlowTests.Add((ISdtTest)((ICloneable)HeatFlowTests[0]).Clone());
                    }
                    else
                    {
                        HeatFlowTests = new List<ITest>();
                        for (int i = 0; i < 2; i++)
                        {
                            HeatFlowTests.Add(ReadTestFromStream(reader));
                        }
                    }

                    RaisePropertyChanged(nameof(HeatFlowTests));
                    CellConstChecked = reader.ReadBoolean();
                    CellConstCalVerifyAfterCal = reader.ReadBoolean();
                    CellConstVerifyCalIfFail = reader.ReadBoolean();
                    // For cell-constant lists this is the 1 or 0 written by the save side, so at
                    // most one test is read here. The rest come from the version 4 tail.
                    int cellConstCalTestsCount = reader.ReadInt32();
                    if (CellConstantCalTests != null && CellConstantCalTests.Count != 0)
                    {
                        foreach (ITest test in CellConstantCalTests)
                        {
                            test.Dispose();
                        }
                    }

                    CellConstantCalTests = new List<ITest>();
                    for (int i = 0; i < cellConstCalTestsCount; i++)
                    {
                        CellConstantCalTests.Add(ReadTestFromStream(reader));
                    }

                    RaisePropertyChanged(nameof(CellConstantCalTests));
                    int cellConstVerifyTestsCount = reader.ReadInt32();
                    if (CellConstantVerifyTests != null && CellConstantVerifyTests.Count != 0)
                    {
                        foreach (ITest test in CellConstantVerifyTests)
                        {
                            test.Dispose();
                        }
                    }

                    CellConstantVerifyTests = new List<ITest>();
                    for (int i = 0; i < cellConstVerifyTestsCount; i++)
                    {
                        CellConstantVerifyTests.Add(ReadTestFromStream(reader));
                    }

                    RaisePropertyChanged(nameof(CellConstantVerifyTests));


                    TempCalCalibrationMode = reader.ReadBoolean();
                    CellConstantCalCalibrationMode = reader.ReadBoolean();
                    // A version 1 file ends its RevCp-free layout here, leaving RevCpChecked and
                    // RevCpTest unchanged.
                    if (version >= 2)
                    {
                        RevCpChecked = reader.ReadBoolean();
                        RevCpTest = (ISdtTest)ReadTestFromStream(reader);
                        // When no segment is of type Gas, the test's procedure is rebuilt from the
                        // instrument procedure that matches its type and limits. The UI procedure
                        // is converted before FromInstrument runs, its setup section is loaded
                        // back in afterwards, and the standard list is set to a new list built
                        // from the service's heat-capacity standards.
                        if (RevCpTest.Procedure.Segments.All(x => x.Type != SegmentType.Gas))
                        {
                            IMercuryProcedure instrumentProcOfType =
                                Instrument.GetProcedureOfType(RevCpTest.TestType, RevCpTest.UpperLimit, RevCpTest.LowerLimit);

                            var tempTest = RevCpTest.CreateInstrumentProcedureFromUiProcedure(Instrument, RevCpTest.Procedure, true);

                            RevCpTest.FromInstrument(instrumentProcOfType);
                            RevCpTest.LoadInstrumentProcedureSetupSectionIntoTest(tempTest, RevCpTest.Procedure, Instrument);
                            RevCpTest.StandardList = new List<MercuryStandard>(TestService.HeatCpStandardsList);
                        }
                    }

                    // Version 4 appends the remaining cell-constant tests after RevCp. Each tail
                    // is read only when the list already has its first test, matching how the save
                    // side writes a tail only for a non-empty list.
                    if (version >= 4)
                    {
                        if (CellConstantVerifyTests != null && CellConstantVerifyTests.Count >= 1)
                        {
                            // This count replaces the one read earlier. For a saved list of three,
                            // the earlier read gave 1 and one test, and this one gives 2 and the
                            // other two.
                            cellConstVerifyTestsCount = reader.ReadInt32();

                            for (var i = 0; i < cellConstVerifyTestsCount; i++)
                            {
                                CellConstantVerifyTests.Add(ReadTestFromStream(reader));
                            }
                        }

                        if (CellConstantCalTests != null && CellConstantCalTests.Count >= 1)
                        {
                            cellConstCalTestsCount = reader.ReadInt32();

                            for (var i = 0; i < cellConstCalTestsCount; i++)
                            {
                                CellConstantCalTests.Add(ReadTestFromStream(reader));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message goes to the debug log only, with no dialog. ReInitialize tells
                // listeners to fall back to new tests.
                NotificationService.LogDebugMessage(
                    "Could not load last used calibration file due to exception, defaulting to new experiments: " + ex.ToString(), false);
                RaisePropertyChanged("ReInitialize");
            }

            // Reached after both a successful parse and a caught failure, but not after a failed
            // file read, which returned earlier.
            RaisePropertyChanged("LastUsedLoaded");
        }

        /// <summary>
        /// Brings one test in line with a procedure type. A null test is ignored. A test of another
        /// type has its type and procedure name replaced. Its signals are taken from a fresh test
        /// built from the instrument's procedure of that type. Air cooling is then enabled with a
        /// cool-until temperature of 50, which requires the procedure to be an ISdtProcedure.
        /// </summary>
        private void EnsureTestSignalsAndType(ITest test, MercuryProcedureType testType)
        {
            if (test == null)
            {
                return;
            }

            if (test.TestType != testType)
            {
                test.TestTypeField(testType);
                test.ProcedureName = TestService.TriosPluginDelegate.GetTestTypeName(testType);
            }

            // The temporary test only supplies Signals and is disposed afterwards.
            ITest tempTest = TestService.CreateTest(MercuryTestStatus.MercuryTestStatus_Ready);
            tempTest.FromInstrument(Instrument.GetProcedureOfType(testType));
            test.Procedure.Signals = tempTest.Procedure.Signals;
            ((ISdtProcedure)test.Procedure).AirCoolEnable = true;
            ((ISdtProcedure)test.Procedure).CoolUntilTemperature.DoubleValue = 50;
            tempTest.Dispose();
        }

        /// <summary>
        /// Applies the single-test overload to every test in the list. A null list does nothing.
        /// </summary>
        private void EnsureTestSignalsAndType(List<ITest> tests, MercuryProcedureType testType)
        {
            if (tests == null)
            {
                return;
            }

            foreach (ITest test in tests)
            {
                EnsureTestSignalsAndType(test, testType);
            }
        }

        /// <summary>
        /// Steps are gathered in a fixed order: weight, baseline, temperature, heat flow, cell
        /// constant, RevCp, and only checked steps contribute. Each contribution is deep-cloned and
        /// stamped by ApplyGUID, and with nothing checked the result is an empty list. The stored
        /// tests are changed along the way: types and signals are enforced, sample names are set,
        /// and the weight and heat flow lists get a new [0].
        /// </summary>
        public override List<ITest> GatherTests()
        {
            List<ITest> _tests = new List<ITest>();

            if (WeightCalChecked)
            {
                // Assumes the weight list holds two entries, since [1] is read and [0] is
                // overwritten.
                EnsureTestSignalsAndType(WeightCalTests[1], MercuryProcedureType.CalibrationWeightCalibration);

                ((ISdtProcedure)WeightCalTests[1].Procedure).AirCoolEnable = true;
                ((ISdtProcedure)WeightCalTests[1].Procedure).CoolUntilTemperature.DoubleValue = 50;

                //we need to create a second test for the weight cal to upload to the instrument as a delta file uses the first test to check for material changes(and that would trigger a mass cal weight request)
                ISdtTest tempTest = (ISdtTest)((ICloneable)WeightCalTests[1]).Clone();
                // FromInstrument loads the instrument's weight calibration procedure, after which
                // the type and procedure are set back from [1]. Pan numbers, the reference pan
                // type and both masses are then cleared.
                tempTest.FromInstrument(Instrument.GetProcedureOfType(MercuryProcedureType.CalibrationWeightCalibration));
                tempTest.TestType = MercuryProcedureType.CalibrationWeightCalibration;
                tempTest.Procedure = WeightCalTests[1].Procedure;
                ((ISdtProcedure)tempTest.Procedure).AirCoolEnable = true;
                ((ISdtProcedure)tempTest.Procedure).CoolUntilTemperature.DoubleValue = 50;
                tempTest.ReferencePanNumber = 0;
                tempTest.ReferencePan.PanType = MercuryPanTypesEnum.MercuryPanTypes_AluminumStandard;
                tempTest.SamplePanNumber = 0;
                tempTest.SampleMassCal.DoubleValue = 0;
                tempTest.ReferenceMassCal.DoubleValue = 0;

                // The rebuilt test replaces [0], and both entries are cloned in the order [0],
                // [1].
                WeightCalTests[0] = tempTest;

                _tests.AddRange(TestService
                    .DeepCloneTests(ApplyGUID(WeightCalTests.ToList())));
            }

            if (BaselineChecked)
            {
                EnsureTestSignalsAndType(BaselineTest, MercuryProcedureType.CalibrationDeltaTBaseline);
                // The stored baseline test's sample pan type is set to aluminum standard before it
                // is cloned.
                BaselineTest.SamplePan.PanType = MercuryPanTypesEnum.MercuryPanTypes_AluminumStandard;
                _tests.Add(ApplyGUID((ISdtTest)((ICloneable)BaselineTest).Clone()));
            }

            // The four temperature cases, in order: calibration mode with verify-after gives
            // calibration then verification; calibration mode alone gives calibration;
            // verification mode with calibrate-if-fail gives verification then calibration;
            // verification mode alone gives verification.
            if (TempCalChecked)
            {
                if (TempCalTests != null)
                {
                    EnsureTestSignalsAndType(TempCalTests, MercuryProcedureType.CalibrationTemperature);
                }

                if (TempVerifyTests != null)
                {
                    EnsureTestSignalsAndType(TempVerifyTests, MercuryProcedureType.StandardVerifyTemperature);
                }

                if (TempCalCalibrationMode)
                {
                    if (TempCalVerifyAfterCal)
                    {
                        // Both lists must be non-null. An empty list simply adds nothing to the
                        // combined run.
                        if (TempCalTests != null && TempVerifyTests != null)
                        {
                            var list = TestService.DeepCloneTests(TempCalTests);
                            list.AddRange(TestService.DeepCloneTests(TempVerifyTests));
                            foreach (ITest test in list)
                            {
                                ReNameTempCalKCellSampleName(test);
                            }

                            _tests.AddRange(TestService
                                .DeepCloneTests(ApplyGUID(list)));
                        }
                    }
                    else
                    {
                        // In the single-list branches the stored tests themselves are renamed
                        // before cloning. In the combined branches only the clones are renamed.
                        if (TempCalTests != null && TempCalTests.Count != 0)
                        {
                            foreach (ITest test in TempCalTests)
                            {
                                ReNameTempCalKCellSampleName(test);
                            }

                            _tests.AddRange(TestService
                                .DeepCloneTests(ApplyGUID(TempCalTests)));
                        }
                    }
                }
                else
                {
                    if (TempVerifyCalIfFail)
                    {
                        if (TempCalTests != null && TempVerifyTests != null)
                        {
                            var list = TestService.DeepCloneTests(TempVerifyTests);
                            list.AddRange(TestService.DeepCloneTests(TempCalTests));
                            foreach (ITest test in list)
                            {
                                ReNameTempCalKCellSampleName(test);
                            }

                            _tests.AddRange(TestService
                                .DeepCloneTests(ApplyGUID(list)));
                        }
                    }
                    else
                    {
                        if (TempVerifyTests != null && TempVerifyTests.Count != 0)
                        {
                            foreach (ITest test in TempVerifyTests)
                            {
                                ReNameTempCalKCellSampleName(test);
                            }

                            _tests.AddRange(TestService
                                .DeepCloneTests(ApplyGUID(TempVerifyTests)));
                        }
                    }
                }
            }

            if (HeatFlowChecked)
            {
                // Assumes two heat flow entries. [1] supplies the procedure, reference pan and pan
                // type, and the old [0] supplies only its sample pan number to the rebuilt [0].
                EnsureTestSignalsAndType(HeatFlowTests[1], MercuryProcedureType.CalibrationHeatFlow);
                ISdtTest tempTest = (ISdtTest)((ICloneable)HeatFlowTests[1]).Clone();
                tempTest.FromInstrument(Instrument.GetProcedureOfType(MercuryProcedureType.CalibrationHeatFlow));
                //FromInstrument will keep exisiting types, we are interested in pushing the SHA, not the type it currently has
                tempTest.TestType = MercuryProcedureType.CalibrationHeatFlow;
                tempTest.Procedure = HeatFlowTests[1].Procedure;
                tempTest.ReferencePanNumber = ((ISdtTest)HeatFlowTests[1]).ReferencePanNumber;
                tempTest.SamplePanNumber = HeatFlowTests[0].SamplePanNumber;
                tempTest.SampleMassCal.DoubleValue = 0;//this mass wont be changed by FromInstrument so we clear it so that the user has to reweigh the file
                if (!Instrument.AutoSampler.IsAvailable)
                {
                    tempTest.SelectedPanType = HeatFlowTests[1].SelectedPanType; //don't want to reset SST Des to Alu Std. The sample type will still be reset if there is no sample pan number, like in the case of the autoloader
                }

                // The rebuilt test replaces [0], and both entries are cloned in order.
                HeatFlowTests[0] = tempTest;

                _tests.AddRange(TestService
                    .DeepCloneTests(ApplyGUID(HeatFlowTests.ToList())));
            }

            if (CellConstChecked)
            {
                if (CellConstantCalTests != null)
                {
                    // ToList copies the list but not the tests, so the stored cell-constant tests
                    // are still updated.
                    EnsureTestSignalsAndType(CellConstantCalTests.ToList(), MercuryProcedureType.CalibrationCellConstant);
                }

                if (CellConstantVerifyTests != null)
                {
                    EnsureTestSignalsAndType(CellConstantVerifyTests.ToList(), MercuryProcedureType.StandardVerifyCellConstant);
                }

                // The four cell-constant cases follow the same ordering as the temperature cases
                // above, driven by the cell-constant mode and option flags.
                if (CellConstantCalCalibrationMode)
                {
                    if (CellConstCalVerifyAfterCal)
                    {
                        if (CellConstantCalTests != null && CellConstantVerifyTests != null)
                        {
                            var list = TestService.DeepCloneTests(CellConstantCalTests.ToList());
                            list.AddRange(TestService.DeepCloneTests(CellConstantVerifyTests.ToList()));
                            foreach (ITest test in list)
                            {
                                ReNameTempCalKCellSampleName(test);
                            }

                            _tests.AddRange(TestService.DeepCloneTests(ApplyGUID(list)));
                        }
                    }
                    else
                    {
                        if (CellConstantCalTests != null && CellConstantCalTests.Count != 0)
                        {
                            foreach (ITest test in CellConstantCalTests)
                            {
                                ReNameTempCalKCellSampleName(test);
                            }

                            _tests.AddRange(TestService
                                .DeepCloneTests(ApplyGUID(CellConstantCalTests.ToList())));
                        }
                    }
                }
                else
                {
                    if (CellConstVerifyCalIfFail)
                    {
                        if (CellConstantCalTests != null && CellConstantVerifyTests != null)
                        {
                            var list = TestService.DeepCloneTests(CellConstantVerifyTests.ToList());
                            list.AddRange(TestService.DeepCloneTests(CellConstantCalTests.ToList()));
                            foreach (ITest test in list)
                            {
                                ReNameTempCalKCellSampleName(test);
                            }

                            _tests.AddRange(TestService
                                .DeepCloneTests(ApplyGUID(list)));
                        }
                    }
                    else
                    {
                        if (CellConstantVerifyTests != null && CellConstantVerifyTests.Count != 0)
                        {
                            foreach (ITest test in CellConstantVerifyTests)
                            {
                                ReNameTempCalKCellSampleName(test);
                            }

                            _tests.AddRange(TestService
                                .DeepCloneTests(ApplyGUID(CellConstantVerifyTests)));
                        }
                    }
                }
            }

            if (RevCpChecked)
            {
                EnsureTestSignalsAndType(RevCpTest, MercuryProcedureType.CalibrationRevHeatCapacity);
                // RevCp is added last as a single clone with its own GUID.
                _tests.Add(ApplyGUID((ISdtTest)((ICloneable)RevCpTest).Clone()));
            }

            // The file directory and default tokens are set on the gathered clones, not on the
            // stored tests.
            foreach (ITest test in _tests)
            {
                test.FileDirectory = FileDirectory;
                test.Tokens = ApplicationService.DefaultTokens;
            }

            return _tests;
        }

        /// <summary>
        /// Returns false to stop the run. An out-of-range verification criterion shows a warning
        /// and returns false at once, before any weight prompt. Missing weights are collected into
        /// one Yes/No prompt, and every other case returns true.
        /// </summary>
        protected override bool CheckForInputs(bool silent = false)
        {
            List<string> missingMatList = new List<string>();
            if (WeightCalChecked && WeightCalTests != null)
            {
                // A weight test needs both masses, so a zero in either adds the entry.
                if (((ISdtTest)WeightCalTests[1]).ReferenceMassCal.DoubleValue == 0 ||
                    ((ISdtTest)WeightCalTests[1]).SampleMassCal.DoubleValue == 0)
                {
                    missingMatList.Add(Resources.WeightCalibration);
                }
            }

            if (HeatFlowChecked && HeatFlowTests != null)
            {
                if (((ISdtTest)HeatFlowTests[1]).SampleMassCal.DoubleValue == 0)
                {
                    missingMatList.Add(Resources.HeatFlowCalibration);
                }
            }

            if (CellConstantCalTests != null && CellConstChecked && CellConstantCalTests.Count() != 0)
            {
                // One name is added per zero-mass test, so two unweighed calibration tests add the
                // same name twice.
                missingMatList.AddRange(CellConstantCalTests.Where(test => ((ISdtTest)test).SampleMassCal.DoubleValue == 0)
                    .Select(test => Resources.CellConstant));
            }

            if (CellConstantVerifyTests != null && CellConstChecked && CellConstantVerifyTests.Count() != 0)
            {
                // The valid range is 0.01 to 100 inclusive. For example, 0.005 is rejected and 100
                // is accepted.
                if (CellConstantVerifyTests.Any(x => x.VerificationCriteriaEnthalpy < 0.01f || x.VerificationCriteriaEnthalpy > 100f))
                {
                    TAMessageBox.Show(App.MainForm, CalroVex.ThermalResources.Properties.Resources.String_Invalid_Entry,
                        CalroVex.ThermalResources.Properties.Resources.InvalidEnthalpyVerificationCriteria,
                        MessageBoxIcon.Warning);
                    return false;
                }
                if (CellConstantVerifyTests.Any(x => x.VerificationCriteriaTemperature < 0.01f || x.VerificationCriteriaTemperature > 100f))
                {
                    TAMessageBox.Show(App.MainForm, CalroVex.ThermalResources.Properties.Resources.String_Invalid_Entry,
                        CalroVex.ThermalResources.Properties.Resources.InvalidTempVerificationCriteria,
                        MessageBoxIcon.Warning);
                    return false;
                }
                missingMatList.AddRange(CellConstantVerifyTests.Where(test => ((ISdtTest)test).SampleMassCal.DoubleValue == 0)
                    .Select(test => Resources.CellConstantVerification));
            }

            // Temperature verification criteria are checked whenever the temperature step is
            // checked, in either mode.
            if (TempVerifyTests != null && TempCalChecked)
            {
                if (TempVerifyTests.Any(x => x.VerificationCriteriaTemperature < 0.01f || x.VerificationCriteriaTemperature > 100f))
                {
                    TAMessageBox.Show(App.MainForm, CalroVex.ThermalResources.Properties.Resources.String_Invalid_Entry,
                        CalroVex.ThermalResources.Properties.Resources.InvalidTempVerificationCriteria,
                        MessageBoxIcon.Warning);
                    return false;
                }
            }

            if (missingMatList.Count > 0)
            {
                // For example, missing weight and heat flow masses give the two resource names
                // joined by ", " followed by the plural template word. A single entry takes the
                // singular word.
                var matListStr = String.Join(", ", missingMatList) + " " + (missingMatList.Count > 1 ? CalroVex.ThermalResources.Properties.Resources.Templates : CalroVex.ThermalResources.Properties.Resources.Template);
                // The final argument is a callback into the modal-dialog default-result provider
                // for this specific prompt.
                DialogResult dlgResult = TAMessageBox.Show(App.MainForm, CalroVex.ThermalResources.Properties.Resources.NoWeightWarning, String.Format(Resources.SdtMissingMaterialWeight, matListStr),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Sdt_Model_MercurySDTCalibrationService_ModalDialogDefaultResultProvider>().MercurySDTCalibrationService_SdtCalibrationService_PromptSdtMissingMaterialWeight());
                // Any answer other than No lets the run continue without the weights.
                return dlgResult != DialogResult.No;
            }

            return true;
        }

        /// <summary>
        /// For the two cell-constant types and the two temperature types, the sample name is set to
        /// the standard's user name. Other types are left unchanged.
        /// </summary>
        private static void ReNameTempCalKCellSampleName(ITest test)
        {
            if (test.TestType == MercuryProcedureType.CalibrationCellConstant ||
                test.TestType == MercuryProcedureType.CalibrationTemperature ||
                test.TestType == MercuryProcedureType.StandardVerifyCellConstant ||
                test.TestType == MercuryProcedureType.StandardVerifyTemperature)
            {
                test.SampleName = test.Standard.UserName;
            }
        }

        /// <summary>
        /// Each list goes through the base ValidateListTests. The two single tests are validated
        /// only when they are non-null.
        /// </summary>
        protected override void ValidateAllTests()
        {
            ValidateListTests(HeatFlowTests);
            ValidateListTests(TempCalTests);
            ValidateListTests(TempVerifyTests);
            ValidateListTests(CellConstantCalTests);
            ValidateListTests(CellConstantVerifyTests);
            ValidateListTests(WeightCalTests);
            if (RevCpTest != null)
            {
                RevCpTest.ValidateTest();
            }

            if (BaselineTest != null)
            {
                BaselineTest.ValidateTest();
            }
        }

        /// <summary>
        /// Checks the step of the given calibration type; types this service has no step for
        /// leave the selection unchanged.
        /// </summary>
        public override void SelectCalibrationType(CalibrationTypes calibrationType)
        {
            // Only sets flags and never clears another step, so several steps can end up selected
            // together.
            switch (calibrationType)
            {
                case CalibrationTypes.HeatFlow:
                    HeatFlowChecked = true;
                    break;
                case CalibrationTypes.Temperature:
                    TempCalChecked = true;
                    break;
                case CalibrationTypes.CellConstant:
                    CellConstChecked = true;
                    break;
                case CalibrationTypes.Weight:
                    WeightCalChecked = true;
                    break;
                case CalibrationTypes.RevCp:
                    RevCpChecked = true;
                    break;
                case CalibrationTypes.Baseline:
                    BaselineChecked = true;
                    break;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The lists start empty rather than null. The weight and heat flow lists still need two
        /// entries before the code that indexes them runs.
        /// </summary>
        private List<ITest> _cellConstantVerifyTests = new List<ITest>();
        private List<ITest> _cellConstantCalTests = new List<ITest>();
        private List<ITest> _weightCalTests = new List<ITest>();
        private List<ITest> _tempCalTests = new List<ITest>();
        private List<ITest> _tempVerifyTests = new List<ITest>();
        private List<ITest> _heatFlowTests = new List<ITest>();
        private ISdtTest _revCpTest;
        private ISdtTest _baselineTest;
        /// <summary>
        /// Both modes start as true, so calibration-first is the default ordering.
        /// </summary>
        private bool _tempCalCalibrationMode = true;
        private bool _cellConstantCalCalibrationMode = true;
        private bool _cellConstCalVerifyAfterCal;
        private bool _cellConstVerifyCalIfFail;
        private bool _tempCalVerifyAfterCal;
        private bool _tempVerifyCalIfFail;
        private bool _heatFlowChecked;
        private bool _tempCalChecked;
        private bool _cellConstChecked;
        private bool _weightCalChecked;
        private bool _baselineChecked;
        private bool _revCpChecked;

        #endregion

        /// <summary>
        /// Lets HandleRequest pass an anonymous method to App.InvokeForUI.
        /// </summary>
        private delegate void NoArgumentDelgate();
    }
}
