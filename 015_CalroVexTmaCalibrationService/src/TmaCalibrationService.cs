/*
 * Manages temperature calibration and CTE calibration tests: it holds the calibration and
 * verification test lists plus two single CTE templates, and stores them as one binary blob on the
 * instrument. The run, schedule and queue commands take a string argument: "TempCal" goes to the
 * base class, while "CTECal" and "MTMACTECal" clone the matching template and send that clone on.
 * Each CTE path saves the last-used blob before the test leaves this class. LoadLastUsedTests
 * reads the blob back in the same field order that SaveTestsToLastUsedFile writes it. GatherTests
 * returns cloned, renamed copies of the two lists, ordered by one flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.TmaTestService;
using CalroVex.Utils;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.ThermalResources.Properties;

// ReSharper disable once CheckNamespace
namespace CalroVex.TmaCalibrationService
{
    // ReSharper disable PossiblyImpureMethodCallOnReadonlyVariable

    internal class TmaCalibrationService : CalroVex.MercuryCommonCalibrationService.CalibrationService, ITmaCalibrationService
    {
        // ReSharper restore PossiblyImpureMethodCallOnReadonlyVariable

        private IUnitsService _unitService = null;
        /// <summary>
        /// Written as the first Int32 of the saved blob; LoadLastUsedTests reads that Int32 and
        /// discards it, so the value does not change how the data is read.
        /// </summary>
        private const int LastUsedVersion = 1;

        /// <summary>
        /// Neither written by SaveTestsToLastUsedFile nor read by LoadLastUsedTests, so it keeps
        /// its in-memory value across a save and a load.
        /// </summary>
        private bool _tempCalCalibrationMode = false;

        /// <summary>
        /// Each setter stores the new list reference and raises a notification named by a literal
        /// string, so renaming a property means updating that string; adding to or removing from
        /// the list raises nothing.
        /// </summary>
        public List<CalroVex.MercuryCommonTestService.ITest> TempCalTests
        {
            get { return _tempCalTests; }
            set
            {
                _tempCalTests = value;
                RaisePropertyChanged("TempCalTests");
            }
        }
        public List<CalroVex.MercuryCommonTestService.ITest> TempVerifyTests
        {
            get { return _tempVerifyTests; }
            set
            {
                _tempVerifyTests = value;
                RaisePropertyChanged("TempVerifyTests");
            }
        }

        public bool TempCalCalibrationMode
        {
            get { return _tempCalCalibrationMode; }
            set
            {
                _tempCalCalibrationMode = value;
                RaisePropertyChanged("TempCalCalibrationMode");
            }
        }

        private bool _tempCalVerifyAfterCal = false;
        /// <summary>
        /// Sets the order in GatherTests: true puts calibration tests before verification tests,
        /// and false puts verification tests first.
        /// </summary>
        public bool TempCalVerifyAfterCal
        {
            get { return _tempCalVerifyAfterCal; }
            set
            {
                _tempCalVerifyAfterCal = value;
                RaisePropertyChanged("TempCalVerifyAfterCal");
            }
        }

        private bool _tempVerifyCalIfFail = false;
        /// <summary>
        /// Persisted as the second Boolean of the saved blob, right after TempCalVerifyAfterCal.
        /// </summary>
        public bool TempVerifyCalIfFail
        {
            get { return _tempVerifyCalIfFail; }
            set
            {
                _tempVerifyCalIfFail = value;
                RaisePropertyChanged("TempVerifyCalIfFail");
            }
        }

        /// <summary>
        /// Both lists start empty rather than null, so GatherTests takes its first branch unless a
        /// caller assigns null.
        /// </summary>
        private List<CalroVex.MercuryCommonTestService.ITest> _tempCalTests = new List<CalroVex.MercuryCommonTestService.ITest>();
        private List<CalroVex.MercuryCommonTestService.ITest> _tempVerifyTests = new List<CalroVex.MercuryCommonTestService.ITest>();
        public ITmaTest CteTest
        {
            get { return _cteTest; }
            set
            {
                _cteTest = value;
                RaisePropertyChanged("CteTest");
            }
        }

        public ITmaTest MTMACteTest
        {
            get { return _mtmaCteTest; }
            set
            {
                _mtmaCteTest = value;
                RaisePropertyChanged("MTMACteTest");
            }
        }

        /// <summary>
        /// Null until a caller assigns it or LoadLastUsedTests reads it from the instrument.
        /// </summary>
        private ITmaTest _cteTest = null;
        private ITmaTest _mtmaCteTest = null;
        public TmaCalibrationService(CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrumentService,
            ITestService testService, IExecutionService executionService)
            : base(instrumentService, testService, executionService)
        {
            // Resolved once, when the service is constructed.
            _unitService = Resolve<IUnitsService>();
        }


        /// <summary>
        /// Starts one CTE test at once, and "TempCal" goes to the base class unchanged. The cast
        /// throws InvalidCastException for a non-string argument, and any other string leaves
        /// calTests empty while the save, queue, start and message steps still run.
        /// </summary>
        protected override void OnRunAllCommand(object arg)
        {
            List<ITest> calTests = new List<ITest>();

            if ((string)arg == "TempCal")
            {
                base.OnRunAllCommand(arg);
                return;
            }
            else if ((string)arg == "CTECal")
            {
                // ApplyGUID is called on the stored template, and the clone, not CteTest itself,
                // is what receives the directory, tokens and sample name below.
                calTests.Add((ITmaTest)(ApplyGUID(CteTest) as ICloneable).Clone());
            }
            else if ((string)arg == "MTMACTECal")
            {
                calTests.Add((ITmaTest)(ApplyGUID(MTMACteTest) as ICloneable).Clone());
            }

            foreach (var test in calTests)
            {
                test.FileDirectory = FileDirectory;
                test.Tokens = ApplicationService.DefaultTokens;
                // Renames only the four test types checked in ReNameTempCalKCellSampleName; a test
                // of any other type keeps its sample name.
                ReNameTempCalKCellSampleName(test);
            }
            // The lists and both templates are written to the instrument before the test is queued
            // and started. SaveTestsToLastUsedFile reports upload errors without throwing, so the
            // run goes ahead either way.
            SaveTestsToLastUsedFile();
            // The same list is added to the running queue and then passed to the Start command.
            SendToRunningQueue(calTests);
            ExecutionService.Start.Execute(calTests);
            TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm,
                ThermalResources.Properties.Resources.CalibrationStartTitle,
                ThermalResources.Properties.Resources.CalitionStartedMessage,
                MessageBoxIcon.Information);
        }

        /// <summary>
        /// Schedules instead of running. Unlike OnRunAllCommand, the clone here gets no
        /// FileDirectory, Tokens or sample name before it goes to the scheduling popup.
        /// </summary>
        protected override void OnSchedAllCommand(object arg)
        {
            List<ITest> calTests = new List<ITest>();

            if ((string)arg == "TempCal")
            {
                base.OnSchedAllCommand(arg);
                return;
            }
            else if ((string)arg == "CTECal")
            {
                calTests.Add((ITmaTest)(ApplyGUID(CteTest) as ICloneable).Clone());
            }
            else if ((string)arg == "MTMACTECal")
            {
                calTests.Add((ITmaTest)(ApplyGUID(MTMACteTest) as ICloneable).Clone());
            }
           
            SaveTestsToLastUsedFile();
            // CheckForInputs is overridden in this class to return true, so this line does not
            // return early here.
            if (!CheckForInputs()) return;
            SchedulingService.PopUpAddNewSchedule(calTests);
        }

        /// <summary>
        /// Queues the CTE or MTMACTE clone and then asks whether to switch views; a string other
        /// than the three known ones does nothing.
        /// </summary>
        protected override void OnQueueAllCommand(object arg)
        {
            if ((string)arg == "TempCal")
            {
                base.OnQueueAllCommand(arg);
                return;
            }
            else if ((string)arg == "CTECal")
            {
                // The returned test is discarded; this call is made only to queue the test and
                // save the blob.
                SendCTEToQueue();
                // The resource holds '|'-separated parts; only the first is used, formatted with a
                // count of 1 for the single queued test.
                string[] resource = ThermalResources.Properties.Resources.CalibrationSentToRunningQueueFormat.Split('|');

                // The last argument is a lambda, so the provider lookup through the locator
                // singleton runs only if TAMessageBox invokes it, not when this call is made.
                if (TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm,
                    ThermalResources.Properties.Resources.CalibrationGeneratedTitle,
                    String.Format(resource[0],1),
                   MessageBoxButtons.YesNo,
                   MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tma_Model_CalibrationService_TmaCalibrationService_ModalDialogDefaultResultProvider>().TmaCalibrationService_TmaCalibrationService_PromptCalibrationGenerated()) != DialogResult.Yes)
                {
                    // Any answer other than Yes leaves the current view as it is; Yes switches the
                    // application context to "Experiments".
                    return;
                }
                (MainApp.App as IDocViewApp).CurrentContext = "Experiments";
            }
            else if ((string)arg == "MTMACTECal")
            {
                SendMTMACTEToQueue();
                string[] resource = ThermalResources.Properties.Resources.CalibrationSentToRunningQueueFormat.Split('|');

                if (TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm,
                    ThermalResources.Properties.Resources.CalibrationGeneratedTitle,
                    String.Format(resource[0], 1),
                   MessageBoxButtons.YesNo,
                   MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tma_Model_CalibrationService_TmaCalibrationService_ModalDialogDefaultResultProvider>().TmaCalibrationService_TmaCalibrationService_PromptCalibrationGeneratedMTMACTECal()) != DialogResult.Yes)
                {
                    return;
                }
                (MainApp.App as IDocViewApp).CurrentContext = "Experiments";
            }
        }

        /// <summary>
        /// Clones the CTE template, fills in the directory, tokens and sample name, saves the blob,
        /// and adds the clone to the running queue without starting it.
        /// </summary>
        private ITest SendCTEToQueue()
        {
            var cteTest = (ITmaTest)(ApplyGUID(CteTest) as ICloneable).Clone();
            cteTest.FileDirectory = FileDirectory;
            cteTest.Tokens = ApplicationService.DefaultTokens;
            ReNameTempCalKCellSampleName(cteTest);
            SaveTestsToLastUsedFile();
            SendToRunningQueue(new List<ITest>() { cteTest });
            return cteTest;
        }

        /// <summary>
        /// Same steps as SendCTEToQueue, but starting from MTMACteTest.
        /// </summary>
        private ITest SendMTMACTEToQueue()
        {
            var cteTest = (ITmaTest)(ApplyGUID(MTMACteTest) as ICloneable).Clone();
            cteTest.FileDirectory = FileDirectory;
            cteTest.Tokens = ApplicationService.DefaultTokens;
            ReNameTempCalKCellSampleName(cteTest);
            SaveTestsToLastUsedFile();
            SendToRunningQueue(new List<ITest>() { cteTest });
            return cteTest;
        }

        /// <summary>
        /// Reads fields in the exact order the save writes them: Int32 version, two Booleans, an
        /// Int32 count with that many calibration tests, an Int32 count with that many verification
        /// tests, then the CTE and MTMACTE templates.
        /// </summary>
        public override void LoadLastUsedTests()
        {

            var mercuryFile = new CalroVex.Thermal.Mercury.InstrumentSupport.MercuryFile(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryKnownFileType.LastUsedCalSequence);
            // Returns without raising LastUsedLoaded when the read fails or the data is shorter
            // than the four-byte version field; the current lists then stay as they were.
            if (!Instrument.Cortex.ReadFile(mercuryFile)) return;
            if (mercuryFile.Data.Count < 4) return;
            try
            {
                using (var stream = new MemoryStream(mercuryFile.Data.ToArray()))
                {
                    var br = new BinaryReader(stream);
                    // Version 
                    br.ReadInt32();
                    TempCalVerifyAfterCal = br.ReadBoolean();
                    TempVerifyCalIfFail = br.ReadBoolean();
                    int TempCalCount = br.ReadInt32();
                    TempCalTests = new List<ITest>();
                    for (int i = 0; i < TempCalCount; i++)
                    {
                        var t = (ReadTestFromStream(br));

                        // Only the first Equilibrate segment is removed when there are several.
                        // For example, [Equilibrate, Ramp, Equilibrate] becomes [Ramp,
                        // Equilibrate], and three Equilibrate segments would leave two.
                        if (t.Procedure.Segments.Where(x => x.Type == CalroVex.MercuryCommonTestService.Enums.SegmentType.Equilibrate).Count() > 1)
                        {
                            t.Procedure.Segments.Remove(t.Procedure.Segments.Where(x => x.Type == CalroVex.MercuryCommonTestService.Enums.SegmentType.Equilibrate).First());
                        }
                        (t as CalroVex.TmaTestService.ITmaTest)?.ReconcileTemperatureCalCheckboxFlagsFromProcedure();
                        TempCalTests.Add(t);
                    }
                    // Raised again because the setter fired while the new list was still empty,
                    // and the Add calls in the loop raise nothing.
                    RaisePropertyChanged("TempCalTests");

                    var TempVerifyCount = br.ReadInt32();
                    // The old verification tests are disposed before the list is replaced; the old
                    // calibration list above is replaced without disposal.
                    if (TempVerifyTests != null && TempVerifyTests.Count > 0)
                    {
                        foreach (var test in TempVerifyTests)
                        {
                            ((IDisposable)test).Dispose();
                        }
                    }
                    TempVerifyTests = new List<ITest>();
                    for (int i = 0; i < TempVerifyCount; i++)
                    {
                        var t = (ReadTestFromStream(br));
                        // Same Equilibrate trimming and flag reconciliation as for the calibration
                        // tests.
                        if (t.Procedure.Segments.Where(x => x.Type == CalroVex.MercuryCommonTestService.Enums.SegmentType.Equilibrate).Count() > 1)
                        {
                            t.Procedure.Segments.Remove(t.Procedure.Segments.Where(x => x.Type == CalroVex.MercuryCommonTestService.Enums.SegmentType.Equilibrate).First());
                        }
                        (t as CalroVex.TmaTestService.ITmaTest)?.ReconcileTemperatureCalCheckboxFlagsFromProcedure();
                        // Reset ramp verification temperature
                        if (t.VerificationCriteriaTemperature == 0) t.VerificationCriteriaTemperature = 2;
                        TempVerifyTests.Add(t);
                    }

                    RaisePropertyChanged("TempVerifyTests");

                    // Both templates are cast directly to ITmaTest, so a stored test of another
                    // type throws and ends up in the catch below.
                    CteTest = (ITmaTest)ReadTestFromStream(br);
                    MTMACteTest = (ITmaTest)ReadTestFromStream(br);
                }
            }
            catch (Exception ex)
            {
                // Any read failure logs the exception text and raises ReInitialize; the
                // lists may already be partly replaced by then.
                NotificationService.LogDebugMessage("Could not load last used calibration file " +
                    "due to exception, defaulting to new experiments: " + ex.ToString(), false, null);

                RaisePropertyChanged("ReInitialize");
            }

            // Raised after a full read and after the catch, but not after the two early returns.
            RaisePropertyChanged("LastUsedLoaded");
        }

        /// <summary>
        /// Orders the output by TempCalVerifyAfterCal. With calibration tests [A, B] and
        /// verification tests [V], true gives A, B, V and false gives V, A, B.
        /// </summary>
        public override List<ITest> GatherTests()
        {
            List<ITest> newCalTests = new List<ITest>();
            if (TempCalTests != null && TempVerifyTests != null)
            {
                if (TempCalVerifyAfterCal)
                {
                    // Both lists are deep-cloned before renaming, so the stored tests keep their
                    // sample names in this branch. The result of ApplyGUID is deep-cloned once
                    // more before it is added.
                    var clonedTempCalTests = TestService.DeepCloneTests(TempCalTests);
                    clonedTempCalTests.AddRange(TestService.DeepCloneTests(TempVerifyTests));

                    foreach (var test in clonedTempCalTests)
                    {
                        ReNameTempCalKCellSampleName(test);
                    }
                    newCalTests.AddRange(TestService.DeepCloneTests(ApplyGUID(clonedTempCalTests)));
                }
                else
                {
                    List<ITest> clonedTempVerifyTests = TestService.DeepCloneTests(TempVerifyTests);
                    clonedTempVerifyTests.AddRange(TestService.DeepCloneTests(TempCalTests));
                    foreach (var test in clonedTempVerifyTests)
                    {
                        ReNameTempCalKCellSampleName(test);
                    }
                    newCalTests.AddRange(TestService.DeepCloneTests(ApplyGUID(clonedTempVerifyTests)));
                }
            }
            else if (TempVerifyTests != null)
            {
                // In this branch and the next one, the rename runs on the stored tests themselves,
                // not on copies, before they are cloned.
                if (TempVerifyTests.Count > 0)
                {
                    foreach (var test in TempVerifyTests)
                    {
                        ReNameTempCalKCellSampleName(test);
                    }
                    newCalTests.AddRange(TestService.DeepCloneTests(ApplyGUID(TempVerifyTests)));
                }
            }
            else if (TempCalTests != null && (TempCalTests.Count > 0))
            {
                foreach (var test in TempCalTests)
                {
                    ReNameTempCalKCellSampleName(test);
                }
                newCalTests.AddRange(TestService.DeepCloneTests(ApplyGUID(TempCalTests)));
            }

            // Every gathered test gets the shared directory and the default tokens, and the rename
            // is applied once more to these final copies.
            foreach (var test in newCalTests)
            {
                test.FileDirectory = FileDirectory;
                test.Tokens = ApplicationService.DefaultTokens;
                ReNameTempCalKCellSampleName(test);
            }

            // An empty list comes back when both lists are null, or when whichever lists exist are
            // empty.
            return newCalTests;
        }

        /// <summary>
        /// Serialises the flags, both lists and both templates into bytes and writes them to the
        /// instrument as LastUsedCalSequence.calseq; the layout must match LoadLastUsedTests field
        /// for field.
        /// </summary>
        public override void SaveTestsToLastUsedFile()
        {
            try
            {
                List<byte> outData = new List<byte>();
                using (var stream = new MemoryStream())
                {
                    using (var bw = new BinaryWriter(stream, System.Text.Encoding.UTF8))
                    {
                        // Version
                        bw.Write((Int32)LastUsedVersion);
                        bw.Write(TempCalVerifyAfterCal);
                        bw.Write(TempVerifyCalIfFail);

                        // A null list is written as a count of 0 with no tests, so it loads back
                        // as an empty list, not null.
                        bw.Write((TempCalTests == null) ? 0 : TempCalTests.Count);
                        if (TempCalTests != null)
                        {
                            foreach (var test in TempCalTests)
                            {
                                AddTestToStream(bw, test);
                            }
                        }

                        bw.Write((TempVerifyTests == null) ? 0 : TempVerifyTests.Count);
                        if (TempVerifyTests != null)
                        {
                            foreach (var test in TempVerifyTests)
                            {
                                AddTestToStream(bw, test);
                            }
                        }

                        // The two templates are written with no count in front, so the reader
                        // expects exactly two more tests after the verification list.
                        AddTestToStream(bw, CteTest);
                        AddTestToStream(bw, MTMACteTest);

                        outData.AddRange(stream.ToArray());
                    }
                }

                var command = new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryWriteFileCommand("LastUsedCalSequence.calseq");
                command.Data.AddRange(outData);
                var c = Instrument.SendCommand(command);

                // A non-success result is reported by its enum name. Neither this path nor the
                // catch throws, so callers such as the run and queue commands carry on.
                if (c.Result != CalroVex.MercuryDeviceSupport.InstrumentCommandResult.Success)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Failed uploading to instrument: " + c.Result.ToString(), null);
                }
                else
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Notification, 2020, ThermalResources.Properties.Resources.LastCalSequenceSaved, null);
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Failed to send last used cal to the instrument due to exception: " + ex.ToString(), null);
            }
        }

        /// <summary>
        /// Sets the sample name to the user name of the test's standard, for the four listed test
        /// types only; Standard is cast to InstrumentItemBase, and tests of other types are left
        /// unchanged.
        /// </summary>
        private static void ReNameTempCalKCellSampleName(ITest test)
        {
            if (test.TestType == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType.ActiveTempCalTg ||
                test.TestType == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType.ActiveTempCalMelt ||
                test.TestType == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType.TempCalAutoTg ||
                test.TestType == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType.ActiveTempCalGlass_MDSC)
            {
                test.SampleName = ((CalroVex.MercuryDeviceSupport.InstrumentItemBase)test.Standard).UserName;
            }
        }
        /// <summary>
        /// Reports inputs as valid whatever the silent flag is.
        /// </summary>
        protected override bool CheckForInputs(bool silent = false)
        {
            return true;
        }

        /// <summary>
        /// Empty override, so validation does nothing for this service.
        /// </summary>
        protected override void ValidateAllTests()
        {
            
        }

        /// <summary>
        /// Empty override, so selecting a calibration type has no effect here.
        /// </summary>
        public override void SelectCalibrationType(CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes calibrationType)
        {
        }
    }
}
