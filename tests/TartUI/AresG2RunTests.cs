using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.ISLCode.BaseOp;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.TartUI;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.Utils;
using CalroVex.Stubs.TartDB;
using CalroVex.Tests.MainProgram;
using CalroVex.Tests.DatabaseViewer;
using Xunit;

namespace CalroVex.Tests.TartUI
{
    /// <summary>
    /// An ARES G2 connected to the stand-in instrument (stubs/TartDB); Mono's missing WPF assembly is
    /// answered as in the AR tests. New Experiment's step comes from the procedure factory's templates,
    /// the script library ISECode.res beside the program (the stand-in library, stubs/ISECode/G2), and
    /// RunTest links it with the library's subroutines and sends it, watching SEQ_1_STAT as
    /// AresG2Instrument does.
    /// </summary>
    [Collection("MainApp")]
    public class AresG2RunTests
    {
        const string Address = "127.0.0.65";
        const int Busy = 0x0001, Ended = 0x0010;

        static AresG2RunTests() { AR.ArInstrumentTests.AnswerPresentationFramework(); }

        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
                Thread.Sleep(20);
        }

        /// <summary>Ticks the program's idle scheduler (which Application.Idle ticks) until done, for at most 30 s.</summary>
        internal static void Tick(JobsHost host, Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                ((Scheduler)host.IdleScheduler).OnIdle(host, EventArgs.Empty);
                Thread.Sleep(100);
            }
        }

        /// <summary>The program, with the instrument it makes as its current one.</summary>
        private sealed class Host : JobsHost, IHasInstrument, CalroVex.CommonComponents.ApplicationSupport.IAppInstruments, IToolWindowHost
        {
            public CalroVex.CommonComponents.ApplicationSupport.Instrument.StartupParametersBase StartupParametersBase => null;
            public IInstrument GetOfflineInstrument(InstrumentType type) => null;
            public void DisposeOfflineInstruments() { }
            public void ClearInstInfoCaches(bool clearAccessedData) { }
            public IInstrument Instrument { get; set; }
            // As EuphylliaAppWrap.CanLoadProcedure: the instrument's own rule.
            public bool CanLoadProcedure(InstrumentType instrumentType) => ((IInstrumentRunExtended)Instrument).IsProcedureInstrumentTypeValid(instrumentType);
            // Its tool windows (the camera's, which the end of a run turns off): none open.
            public bool ToolWindowPresent(string key) => false;
            public void ToggleToolWindowViewState(string key) { }
            public void ShowToolWindow(string key) { }
            public void HideToolWindow(string key) { }
        }

        /// <summary>An instrument made by the program's factory for the stand-in, then set up as the program's start does.</summary>
        static AresG2Instrument Connect(Host host, string type = "AresG2")
        {
            var ares = (AresG2Instrument)new CalroVex.Instruments.Tart.InstrumentFactory().CreateInstrument(new CalroVex.XmlRpc.INST_ACCESS { type = type, dotIP = Address });
            host.Instrument = ares;
            ares.InitializeGeometrySupport();
            ares.PostDeferredNotifications();
            ares.OnInitializationComplete();
            return ares;
        }

        [Fact]
        public void NewExperimentMakesTheLibrarysDefaultStepWhichStartRunsToItsEnd()
        {
            using var host = new Host();
            var instrument = AresG2StandIn.Start(Address);
            try
            {
                var ares = Connect(host);
                // The instrument reports its status: the motor (stestpwr's power-off bit clear) and the transducer (both ADC
                // power bits) are powered, and a temperature-status change reaches the temperature control, which reads the
                // power bits with it.
                instrument.SetValue((int)TocDef.stestpwr, 0, 0);
                instrument.SetValue((int)TocDef.CntrlAdcInputs1G, 0, 0x600);
                instrument.SetValue((int)TocDef.StatBitsLower, 0, 1);
                Assert.True(SpinWait.SpinUntil(() => ares.MotorControl.MotorPower && ares.TransducerControl.XducerPower, 5000));

                // New Experiment (EuphylliaAppWrap.NewEmptyExperimentFile): the document's CreateExperiment takes its
                // experiment from the instrument (then names its file through EuphylliaAppWrap, which Mono does not load).
                var doc = new Trios.ResultsDoc(ares.CreateExperiment(), ares);
                // The experiment's geometry, one of the kinds the geometry manager's New Geometry wizard makes from the
                // instrument's geometry factory (the geometry document, which EuphylliaAppWrap.ConnectActiveGeometry connects,
                // is not made here).
                doc.Geometry = ares.GeometryFactory.Create(GeometryType.ParallelPlate);
                host.ActiveDoc = doc;
                var procedure = doc.Procedure;
                Assert.Equal(1, procedure.StepCount);
                var step = procedure.GetStep(0);
                Assert.Equal(ProcedureType.Oscillation, step.ProcedureType);
                Assert.Equal((int)OscillationRampType.Frequency, step.RampType);
                Assert.Equal("Frequency Sweep", step.Name);
                // It carries the parameters the template declares, and its form is named; a value set on it is sent.
                foreach (var id in new[] { RheologyScalarIds.ProcedureTemperature, RheologyScalarIds.ProcedureOscillatoryStrain, RheologyScalarIds.ProcedureAngularFrequency,
                    RheologyScalarIds.ProcedureEndAngularFrequency, RheologyScalarIds.ProcedureFrequencyTypeSelect, RheologyScalarIds.ProcedureFrequencyType, RheologyScalarIds.ProcedureFrequencyPointsPerDecade,
                    RheologyScalarIds.ProcedureFrequency, RheologyScalarIds.ProcedureEndFrequency })
                    Assert.True(step.ScalarPool.ContainsScalar(id), id.ToString());
                Assert.Equal(100.0, step.ScalarPool[RheologyScalarIds.ProcedureEndAngularFrequency].GetDouble(), 3);
                Assert.Equal("Oscillation-Frequency.taf", ares.ProcedureFactory.GetFormName(step));
                step.ScalarPool[RheologyScalarIds.ProcedureTemperature].SetValue(40.0);

                // The document's experiment view is the experiment tab, where the step is edited (Mono stops at its WPF
                // tree); the instrument's parameters tab is a view of its own.
                MainProgram.OpenedFileViewsTests.ExperimentTabTakes(doc, false);
                var parameters = ares.AppViewFactory.CreateViewSettings(AppViewType.AresExperimentDetailsTab);
                Assert.IsType<AresExperimentDetailsViewSettings>(parameters);
                Assert.Equal(typeof(AresExperimentDetails).FullName, MainProgram.OpenedFileViewsTests.Reached(type => ares.AppViewFactory.CreateView(doc, parameters), parameters));

                // Start: RunTest links the step with the library and the stand-in runs it to its end, which the
                // instrument's run rule sees.
                Assert.True(ares.CanStartRun, string.Join("\n", host.Notifications));
                var tart = ares.SuperTart;
                var status = new List<int>();
                tart.TartDic[TocDef.SEQ_1_STAT].OnValueChanged += (tw, td) => status.Add(tart.TartDic.GetTV(TocDef.SEQ_1_STAT).GetInt());
                // The program's end-of-run rule (EuphylliaAppWrap.OnRunStateChanged): a change from an active state to Idle.
                var ends = new List<RunState>();
                ares.RunStateChanged += (sender, e) => { if (e.NewRunState == RunState.Idle && Discovery.DiscoveryInstrumentTests.RunEndsFrom.Contains(e.OldRunState)) ends.Add(e.OldRunState); };
                Assert.True(ares.RunTest(doc), string.Join("\n", host.Notifications));
                WaitFor(() => status.Contains(Ended));
                Assert.Equal(new[] { Busy, Ended }, status);
                Assert.True(SpinWait.SpinUntil(() => ends.Count == 1, 5000));
                Assert.True(instrument.OpsRun > 0);
                // The step's value reached its register, and the test type sent is the step's.
                Assert.Equal(40.0, instrument.Parameters[1][0]);
                Assert.Equal((int)AresTestID.FreqStrn, instrument.Variables[(int)ScriptRegDef.TestType][0]);
                // Start saved the step as its type's default (its template's file), which a new factory reads back.
                var again = new AresG2ProcedureFactory(ares, ares.Prefs, false).CreateDefaultStep();
                Assert.Equal(40.0, again.ScalarPool[RheologyScalarIds.ProcedureTemperature].GetDouble());
                Assert.True(SpinWait.SpinUntil(() => ares.CanStartRun, 5000));

                // Another run, whose results file the instrument opens as it runs (its page, with the wipe-done bit): at its end the
                // instrument is Terminating until the program's idle ticks see the file's data end, then Inactive, the end notified.
                int notified = 0;
                TANotificationCenter.NotificationCenter.Manager.addObserver("ES_COMPLETE", n => notified++);
                status.Clear();
                instrument.TickMs = 50;
                Assert.True(ares.RunTest(doc), string.Join("\n", host.Notifications));
                instrument.SetValue((int)TocDef.TV_PAGE_INDEX, 0, 0x10001);
                Assert.True(ares.ResultsFactory.ResultsFileOnline.IsOnline);
                Assert.True(SpinWait.SpinUntil(() => status.Contains(Ended), 30000));
                Assert.Equal(RunState.Terminating, ares.RunState);
                Tick(host, () => notified > 0);
                Assert.Equal(RunState.Inactive, ares.RunState);
                Assert.Equal(1, notified);
                // The temperature status was read with its power bits: the trigger posted no fault (TartDictionary's 29500), nor the template file its save or load fault (VMTFile's 2960x).
                Assert.DoesNotContain(host.Notifications, n => n.StartsWith("29500") || n.StartsWith("2960"));
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        /// <summary>A step set to merge similar steps into a single zone, the sample leaving it off: the run sends the step's
        /// setting to the instrument's merge register.</summary>
        [Fact]
        public void AStepsMergeSimilarSettingReachesTheInstrument()
        {
            using var host = new Host();
            var instrument = AresG2StandIn.Start(Address);
            try
            {
                var ares = Connect(host);
                instrument.SetValue((int)TocDef.stestpwr, 0, 0);
                instrument.SetValue((int)TocDef.CntrlAdcInputs1G, 0, 0x600);
                instrument.SetValue((int)TocDef.StatBitsLower, 0, 1);
                Assert.True(SpinWait.SpinUntil(() => ares.MotorControl.MotorPower && ares.TransducerControl.XducerPower, 5000));
                var doc = new Trios.ResultsDoc(ares.CreateExperiment(), ares);
                doc.Geometry = ares.GeometryFactory.Create(GeometryType.ParallelPlate);
                host.ActiveDoc = doc;
                var step = doc.Procedure.GetStep(0);
                step.ScalarPool.MainBucket.Add(new Scalar(ScalarIds.ProcedureMergeSimiliar, Guid.Empty, Guid.Empty, ValueStorageType.Bool, false, false, "true", true, true, false, true));
                var tart = ares.SuperTart;
                var status = new List<int>();
                tart.TartDic[TocDef.SEQ_1_STAT].OnValueChanged += (tw, td) => status.Add(tart.TartDic.GetTV(TocDef.SEQ_1_STAT).GetInt());
                Assert.True(ares.RunTest(doc), string.Join("\n", host.Notifications));
                WaitFor(() => status.Contains(Ended));
                Assert.Equal(1.0, instrument.Variables[(int)ScriptRegDef.MergeZones][0]);
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        /// <summary>A parallel plate typed on the geometry page as the user types it (the New Geometry wizard's dimensions page, in
        /// the units the G2 sets on connect), the stage's gap at 0.5 mm: the run sends the diameter and the measured gap in
        /// millimetres, and the stage holds its gap in metres.</summary>
        [Fact]
        public void APlateTypedOnTheGeometryPageReachesTheG2InMillimetres()
        {
            using var host = new Host();
            var instrument = AresG2StandIn.Start(Address);
            try
            {
                var ares = Connect(host);
                // As EuphylliaAppWrap.InitializeVariablesHandlerForInstrument on connect.
                ares.SetInstrumentVariablePreferences(host.VariablesHandler.VariablePreferences);
                instrument.SetValue((int)TocDef.stestpwr, 0, 0);
                instrument.SetValue((int)TocDef.CntrlAdcInputs1G, 0, 0x600);
                instrument.SetValue((int)TocDef.TOC_GAP, 0, 0.5);
                Assert.True(SpinWait.SpinUntil(() => ares.MotorControl.MotorPower && ares.TransducerControl.XducerPower, 5000));

                // The page bound as NewGeometryWizardForm.AddPages binds it; each value typed and tabbed from, which validates it.
                var plate = ares.GeometryFactory.Create(GeometryType.ParallelPlate);
                var page = (ParallelPlateDimensionsPage)((RheologyGeometry)plate).GetWizardPages()[0].Page;
                page.Geometry = plate;
                page.Preferences = RheologyGeometry.VariablesHandler.VariablePreferences;
                page.VariablesHandler = RheologyGeometry.VariablesHandler;
                using var form = new System.Windows.Forms.Form();
                form.Controls.Add(page);
                form.Show();
                foreach (var (name, text) in new[] { ("comboBoxDiameter", "20"), ("textBoxGap", "1.2"), ("textBoxBackoffDistance", null) })
                {
                    var box = page.Controls.Find(name, true).Single();
                    Assert.True(box.Focus(), name);
                    if (text != null) box.Text = text;
                }

                var doc = new Trios.ResultsDoc(ares.CreateExperiment(), ares) { Geometry = plate };
                host.ActiveDoc = doc;
                Assert.True(ares.RunTest(doc), string.Join("\n", host.Notifications));
                Assert.Equal(0.0005, ares.StageControl.CurrentGap, 6);
                // The plate's diameter, measured gap and set gap.
                Assert.Equal(new[] { 20.0, 0.5, 1.2 }, new[] { 0, 1, 14 }.Select(i => Math.Round(instrument.Value((int)TocDef.GAP_GEOMETRY_DIMS, i), 4)));
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        /// <summary>A G2 whose temperature offsets are in its legacy tables (the stand-in's correction mode, 0): the program's first idle
        /// ticks after connect (TartUIWrapper.QueryUpdate, TempOffsetHelper.CheckMigrate) move them to the enhanced tables, switch the
        /// mode and tell the user, and the idle call does not fail (the scheduler's 10470).</summary>
        [Fact]
        public void TheFirstIdleTicksAfterConnectMigrateALegacyG2sTemperatureOffsets()
        {
            using var host = new Host();
            AresG2StandIn.Start(Address);
            try
            {
                var ares = Connect(host);
                Assert.False(TempOffsetHelper.IsRev2(ares));
                string migrated = (TartUIWrapper.AresInfoMsgBase + (int)AresInfoMsg.TempOffsetMigrated) + " ";
                Tick(host, () => host.Notifications.Any(n => n.StartsWith(migrated) || n.StartsWith("10470")));
                Assert.Contains(host.Notifications, n => n.StartsWith(migrated));
                Assert.DoesNotContain(host.Notifications, n => n.StartsWith("10470"));
                Assert.True(TempOffsetHelper.IsRev2(ares));
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        /// <summary>The document the program makes for a G2 results file (ResultsDocBase for an instrument data file of its type,
        /// which ResultsFileAresG2 stamps) gets the connected G2, whose rule (IsProcedureInstrumentTypeValid, as
        /// EuphylliaAppWrap.CanLoadProcedure asks) takes that type.</summary>
        [Fact]
        public void AResultsFileOfTheG2LoadsOntoTheConnectedG2()
        {
            using var host = new Host();
            AresG2StandIn.Start(Address);
            try
            {
                var ares = Connect(host);
                Assert.Same(ares, new Trios.ResultsDoc(new ResultsFileAresG2().InstrumentType).Instrument);
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        /// <summary>The parameters of a DMA results file (the list its Parameters tab shows and prints) saved with fewer
        /// calibration constants (CalDMA_Consts, "|"-separated) than the program knows: those it holds are listed.</summary>
        [Fact]
        public void ADmaFileSavedWithFewerCalibrationConstantsListsItsParameters()
        {
            using var host = new JobsHost();
            var file = new ResultsFileAresG2();
            file.CreateDefaultObjects();
            file.InstrumentType = InstrumentType.DMA;
            var doc = new Trios.ResultsDoc(file, null);
            file.Options.ScalarPool.MainBucket[TartScalarIds.OptionTDBSave].SetValue("CalDMA_Consts [14400] = 0.5|2");
            var parameters = file.GetListOfParametersWithId(doc, CalroVex.Common.RenmeDor.ParameterInformationExportMode.All);
            Assert.Contains(parameters, p => p.Name == CalroVex.CommonComponents.InstrumentAresG2.DMACommand.DMACalibrationConsts.FloatConstString(CalroVex.CommonComponents.InstrumentAresG2.DMACommand.FloatConst.ToolCompliance));
        }

        /// <summary>The gap options page (one of the G2's pages of the options dialog, which TartUIWrapper.OptionsDialogAdditions adds) shows
        /// the stage's step and slew that the instrument reports as numbers, and the defaults as numbers once Use Defaults is ticked.</summary>
        [Fact]
        public void TheGapOptionsPageShowsTheStagesStepAndSlewAsNumbers()
        {
            using var host = new Host();
            var instrument = AresG2StandIn.Start(Address);
            try
            {
                var ares = Connect(host);
                ares.SetInstrumentVariablePreferences(host.VariablesHandler.VariablePreferences);
                instrument.SetValue((int)TocDef.TOC_GAP_MAX_STEP, 0, 0.002);
                instrument.SetValue((int)TocDef.TOC_GAP_MAX_SLEW, 0, 5);
                var stage = ares.StageControl.Bucket;
                Assert.True(SpinWait.SpinUntil(() => stage[RheologyScalarIds.ControlGapStageStep].GetDouble() > 0 && stage[RheologyScalarIds.ControlGapStageSlew].GetDouble() > 0, 5000));

                var page = new AresG2Options(ares).OptionItems.OfType<CalroVex.CommonComponents.TartUI.Options.AresGapOptions>().Single();
                Func<string, string> text = name => page.Controls.Find(name, true).Single().Text;
                Assert.Equal(new[] { "2.00000e-3", "5.00000" }, new[] { text("Link_ControlGapStageStep_E"), text("Link_ControlGapStageSlew_E") });
                ((System.Windows.Forms.CheckBox)page.Controls.Find("defaultCheckBox", true).Single()).Checked = true;
                Assert.Equal(new[] { "1.00000e-5", "0.0100000" }, new[] { text("Link_ControlGapStageStep_E"), text("Link_ControlGapStageSlew_E") });
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        /// <summary>A script's status proxy (the instrument's status_proxy) reads a value that the program already keeps, the
        /// transducer's ADC power bits, and reads it again alike.</summary>
        [Fact]
        public void TheStatusProxyReadsAValueTheProgramKeepsEachTime()
        {
            using var host = new Host();
            var instrument = AresG2StandIn.Start(Address);
            try
            {
                var ares = Connect(host);
                instrument.SetValue((int)TocDef.CntrlAdcInputs1G, 0, 0x600);
                Assert.True(SpinWait.SpinUntil(() => ares.TransducerControl.XducerPower, 5000));
                // A script calls it on the proxy itself (as PyThunk's status_proxy hands it over).
                var proxy = (CalroVex.CommonComponents.InstrumentAresG2.CmdProxy.TartDBProxy)ares.status_proxy;
                Assert.Equal(new[] { 0x600, 0x600 }, new[] { proxy.GetTartInt((int)TocDef.CntrlAdcInputs1G), proxy.GetTartInt((int)TocDef.CntrlAdcInputs1G) });
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        /// <summary>The firmware's instrument type (2 RSA-G2, 3 DMA 850) matches the one the factory made: no mismatch closes the program, and its real-time parameters refresh.</summary>
        [Theory]
        [InlineData("RSAG2", 2)]
        [InlineData("NGDMA", 3)]
        public void AnRsaG2AndADma850PassTheMismatchCheck(string type, int firmwareType)
        {
            using var host = new Host();
            var instrument = AresG2StandIn.Start(Address);
            try
            {
                instrument.SetValue((int)TocDef.INST_TYPE, 0, firmwareType);
                var ares = Connect(host, type);
                Assert.DoesNotContain(host.Notifications, n => n.StartsWith("1111"));
                ares.RealTimeParameters.Refresh();
                // The DMA 850's refresh while it levels and while it runs an oscillation's first step.
                ares.SuperTart.TartScalars.SetInt(ScriptScalar.CurrentProc, 1);
                if (type == "NGDMA")
                    foreach (var test in new[] { AresTestID.DMALeveling, AresTestID.DMAFreqSwp })
                    {
                        instrument.SetValue((int)TocDef.TestConfig, 0, (int)test);
                        instrument.SetValue((int)TocDef.SEQ_1_STAT, 0, Busy);
                        ares.RealTimeParameters.Refresh();
                    }
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        /// <summary>
        /// A DMA in single-step mode: New Experiment's default step is the first oscillation its single-step list offers,
        /// made from the stand-in library's DMA template.
        /// </summary>
        [Fact]
        public void ADmasSingleStepDefaultIsItsFirstOscillation()
        {
            using var host = new JobsHost();
            var dma = new AresG2Instrument("", host.Prefs, TartInstrType.NGDMAOffline);
            dma.SetSimpleStepMode(true);
            IProcedure step = new AresG2ProcedureFactory(dma, host.Prefs, false).CreateDefaultStep();
            Assert.Equal(ProcedureType.Oscillation, step.ProcedureType);
            Assert.Equal((int)OscillationRampType.DMAFrequency, step.RampType);
        }

        /// <summary>A DMA QS data file whose header has no form feed after it (no data yet) loads its header, as
        /// ResultsFileLoaderDMAQS opens it, instead of reading past its end for ever.</summary>
        [Fact]
        public void ADmaQsFileWithOnlyItsHeaderLoadsIt()
        {
            string file = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllText(file, "CLOSED\r\nSample film\r\n");
                QSDataFileInfo info = null;
                var load = System.Threading.Tasks.Task.Run(() => info = new QSDataFileInfo(file, false, true));
                Assert.True(load.Wait(10000));
                Assert.Equal("film", info.Parameters["Sample"]);
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        /// <summary>A DMA QS data file of an aborted run, whose first line is the run's "Run 2 of 3", loads as closed,
        /// as ResultsFileLoaderDMAQS opens it before it stores its parameters in the results file.</summary>
        [Fact]
        public void ADmaQsFileOfAnAbortedRunLoadsAsClosed()
        {
            string file = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllText(file, "Run 2 of 3\r\nSample film\r\n");
                QSDataFileInfo info = null;
                var load = System.Threading.Tasks.Task.Run(() => info = new QSDataFileInfo(file, false, true));
                Assert.True(load.Wait(10000));
                Assert.Equal("CLOSED", info.Parameters["FileStatus"]);
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        /// <summary>An ARES step view model made for a factory-made oscillation step (the DMA's, the G2's default) has the step's repeat-variable list (its first entry the temperature).</summary>
        [Fact]
        public void AnAresStepViewModelForAFactoryMadeStepHasItsRepeatVariables()
        {
            using var host = new JobsHost();
            var dma = new AresG2Instrument("", host.Prefs, TartInstrType.NGDMAOffline);
            dma.SetSimpleStepMode(true);
            IProcedure step = new AresG2ProcedureFactory(dma, host.Prefs, false).CreateDefaultStep();
            var viewModel = new CalroVex.TartUI.AresWPFProcedureViewModels.BaseAresProcedureViewModel(null, step.ScalarPool.MainBucket, new List<ILimitsPool>(), dma);
            Assert.Equal(RheologyVariableConstants.ProcedureTemperature, viewModel.RepeatVariables.ScalarIds[0]);
            Assert.NotNull(new CalroVex.TartUI.AresWPFProcedureViewModels.BaseAresProcedureViewModel(null, new AresG2ProcedureFactory(new AresG2Instrument("", host.Prefs, TartInstrType.AresG2Offline), host.Prefs, false).CreateDefaultStep().ScalarPool.MainBucket, new List<ILimitsPool>(), dma).RepeatVariables);
        }

        /// <summary>The motor panel (the real-time Motor pane) with a plate left at its default 25 mm selected at the stage's 1.2 mm gap:
        /// Shear Rate chosen, 30 1/s typed and Enter, which clicks Set velocity, send the steady test at 30 × 1.2 / 12.5 = 2.88 rad/s.</summary>
        [Fact]
        public void SetVelocityWithAShearRateOnTheMotorPanelSendsTheSteadyTestAtThePlatesVelocity()
        {
            using var host = new Host();
            var instrument = AresG2StandIn.Start(Address);
            try
            {
                var ares = Connect(host);
                instrument.SetValue((int)TocDef.stestpwr, 0, 0);
                instrument.SetValue((int)TocDef.CntrlAdcInputs1G, 0, 0x600);
                instrument.SetValue((int)TocDef.TOC_GAP, 0, 1.2);
                Assert.True(SpinWait.SpinUntil(() => ares.MotorControl.MotorPower && Math.Abs(ares.StageControl.CurrentGap - 0.0012) < 1e-9, 5000));
                SelectPlate(ares);
                EnterShearRate(new CalroVex.CommonComponents.TartUI.ControlPanels.MotorPanel(ares), "30");
                Assert.Contains((int)OpId.STEST_MODE_STEADY, instrument.Commands);
                Assert.Equal(2.88, ares.MotorControl.VelCmd, 6);
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        /// <summary>A script's MotorStepShearRate on the instrument's command proxy at 60 rpm sends the steady test at
        /// 60 × 2π / 60 = 2π rad/s.</summary>
        [Fact]
        public void AScriptsShearRateInRpmReachesTheMotorInRadiansPerSecond()
        {
            using var host = new Host();
            var instrument = AresG2StandIn.Start(Address);
            try
            {
                var ares = Connect(host);
                instrument.SetValue((int)TocDef.stestpwr, 0, 0);
                instrument.SetValue((int)TocDef.CntrlAdcInputs1G, 0, 0x600);
                Assert.True(SpinWait.SpinUntil(() => ares.MotorControl.MotorPower, 5000));
                var proxy = (CalroVex.CommonComponents.InstrumentAresG2.CmdProxy.AresRunProxy)ares.command_proxy;
                proxy.MotorStepShearRate(60, CalroVex.Common.RenmeDor.PyThunk.Units.AngularVelocityUnits.RPM);
                Assert.Contains((int)OpId.STEST_MODE_STEADY, instrument.Commands);
                Assert.Equal(2 * Math.PI, ares.MotorControl.VelCmd, 6);
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        /// <summary>A plate made by the instrument's geometry factory with its default dimensions (as Geometry › New makes it with its
        /// Dimensions page left as shown, or typed over with the same values), added to its geometries and selected.</summary>
        internal static void SelectPlate(IInstrumentGeometry ares)
        {
            var plate = ares.GeometryFactory.Create(GeometryType.ParallelPlate);
            var doc = ares.GeometryManager.CreateNewDocument(plate, Guid.NewGuid());
            ares.GeometryManager.AddGeometry(doc);
            ares.GeometryManager.SelectedGeometryDoc = doc;
        }

        /// <summary>The motor panel shown; in its Set velocity section Shear Rate chosen, the rate typed and Enter pressed (its key, then its character).</summary>
        internal static void EnterShearRate(System.Windows.Forms.Control panel, string rate)
        {
            using var form = new System.Windows.Forms.Form();
            form.Controls.Add(panel);
            form.Show();
            Programs.Get<System.Windows.Forms.ComboBox>(panel, "Link_VelocityOrShearRateEntered_N").SelectedIndex = 1;
            Programs.Get<CalroVex.Misc.CustomControls.ControlExpander>(panel, "expanderSetVelocity").ExpandedState = true;
            var box = Programs.Get<System.Windows.Forms.TextBox>(panel, "Link_ShearRateEntered_E");
            Assert.True(box.Focus());
            box.Text = rate;
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", flags).Invoke(box, new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Enter) });
            typeof(System.Windows.Forms.Control).GetMethod("OnKeyPress", flags).Invoke(box, new object[] { new System.Windows.Forms.KeyPressEventArgs('\r') });
        }

        [Fact]
        public void ConnectingWhereNoInstrumentAnswersFailsToReachItsDatabase()
        {
            using var host = new JobsHost();
            var ex = Assert.Throws<ApplicationException>(() => new TartInstrumentBase(Address, host.Prefs, TartInstrType.AresG2));
            Assert.IsType<BadInstrumentIPException>(ex.InnerException);
        }
    }
}
