using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Stubs.TartDB;
using CalroVex.Tests.MainProgram;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using Xunit;

namespace CalroVex.Tests.TartUI
{
    /// <summary>
    /// An ARES G3 connected to the stand-in instrument (stubs/TartDB), whose run data the wrapper
    /// reads over SFTP from the instrument's stream files (stubs/TartDB/start serves them; run as
    /// root) and the program's data pump over TLS (the instrument's file download service).
    /// AresG3Instrument loads under Mono with WPF's assembly answered (as the AR tests answer it):
    /// it is made by its factory (126's InstrumentFactory) and started as the main form starts it; New
    /// Experiment's step comes from the stand-in test-script library (ISECode.res), with which RunTest
    /// links the experiment, and the run is watched through the sequencer status as the program does.
    /// </summary>
    [Collection("MainApp")]
    public class AresG3RunTests : IDisposable
    {
        const string Address = "127.0.0.65";
        const string Root = "/run/calrovex-aresg3/root";
        const int Active = 0x01, Stopped = 0x08;

        static AresG3RunTests() { CalroVex.Tests.AR.ArInstrumentTests.AnswerPresentationFramework(); }

        public AresG3RunTests() { Script("start"); }

        public void Dispose() { Script("stop"); }

        static void Script(string name)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "stubs", "TartDB", name))) folder = Path.GetDirectoryName(folder);
            using (Process process = Process.Start(new ProcessStartInfo("bash", Path.Combine(folder, "stubs", "TartDB", name)) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
                Thread.Sleep(20);
        }

        /// <summary>The program, with the connected instrument as its current one.</summary>
        private sealed class RunningHost : JobsHost, IHasInstrument, IGeometryApp
        {
            public IInstrument Instrument { get; set; }
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
            public IGeometryManager GeometryManager => (Instrument as IInstrumentGeometry)?.GeometryManager;
        }

        [Fact]
        public void NewExperimentsStepFromTheLibraryRunsToItsEndWithItsDataOverSftpAndAnotherStopsEarly()
        {
            // The wrapper finds its folder beside the program (the entry assembly), which a test's AppDomain lacks.
            CalroVex.Tests.Dmc.DmcInstrumentTests.RunAsProgram();
            using var host = new RunningHost();
            var instrument = AresG3StandIn.Start(Address, Root);
            try
            {
                // Made by the program's factory, then set up as the program's start does.
                var ares = (AresG3Instrument)new CalroVex.Instruments.Tart.G3.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "ARES-G3", dotIP = Address });
                host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                // The stand-in serves the first-commit objects (the instrument id, tables and sequence status, the transducer's
                // status word, STAT_BITS_STEPPER): connected, the transducer shows its power.
                Assert.True(SpinWait.SpinUntil(() => ares.TransducerControl.XducerPower, 5000));
                // Its units applied, as EuphylliaAppWrap.InitializeVariablesHandlerForInstrument on connect (the display units reach it).
                ares.SetInstrumentVariablePreferences(host.VariablesHandler.VariablePreferences);

                // The program's idle ticks refresh the real-time values from the instrument's controls.
                instrument.SetValue((int)TocDef.TEMP_CONTROL_TEMP, 0, 42);
                Func<double> temperature = () => ares.RealTimeParameters.RealTimeScalars()[CalroVex.CommonComponents.InstrumentAres.TartScalarIds.TempCntrlSampleTempG].GetDouble();
                AresG2RunTests.Tick(host, () => temperature() == 42);
                Assert.Equal(42, temperature());
                // The idle handler catches what its refresh throws; called directly, the refresh runs without exception.
                ares.RealTimeParameters.Refresh();

                // New Experiment (NewEmptyExperimentFile): the experiment holds the factory's default step, made from the
                // stand-in library's template.
                var doc = NewExperiment(ares);
                IProcedure step = doc.Procedure.GetStep(0);
                Assert.Equal(1, doc.Procedure.StepCount);
                Assert.Equal(ProcedureType.Oscillation, step.ProcedureType);
                Assert.Equal((int)OscillationRampType.Time, step.RampType);
                Assert.Equal("Time sweep", step.Name);
                // It carries the parameters the template declares, and its form is named; a value set on it is sent.
                foreach (var id in new[] { RheologyScalarIds.ProcedureTotalTime, RheologyScalarIds.ProcedureSamplingRateType, RheologyScalarIds.ProcedureSecondsPerSample,
                    RheologyScalarIds.ProcedureTemperature, RheologyScalarIds.ProcedureOscillatoryStrain })
                    Assert.True(step.ScalarPool.ContainsScalar(id), id.ToString());
                Assert.Equal("Oscillation-Time.taf", ares.ProcedureFactory.GetFormName(step));
                step.ScalarPool[RheologyScalarIds.ProcedureTemperature].SetValue(35.0);
                host.ActiveDoc = doc;

                // The document's experiment view is the experiment tab, where the step is edited (Mono stops at its WPF
                // tree); the instrument's parameters tab is a view of its own.
                MainProgram.OpenedFileViewsTests.ExperimentTabTakes(doc, false);
                var parameters = ares.AppViewFactory.CreateViewSettings(AppViewType.AresExperimentDetailsTab);
                Assert.IsType<AresExperimentDetailsViewSettings>(parameters);
                Assert.Equal(typeof(AresExperimentDetails).FullName, MainProgram.OpenedFileViewsTests.Reached(type => ares.AppViewFactory.CreateView(doc, parameters), parameters));
                Assert.True(SpinWait.SpinUntil(() => ares.CanStartRun, 5000));

                var tart = ares.SuperTart;
                var status = new List<int>();
                // The instrument sends the status each period (a timed subscription): its changes are kept.
                int last = 0;
                tart.TartDic[TartScalars.SeqStatus].OnValueChanged += (tw, td) => { lock (status) if (tart.TartDic.GetTV(TartScalars.SeqStatus).GetInt() is int v && v != last) status.Add(last = v); };

                // The program's end-of-run rule (EuphylliaAppWrap.OnRunStateChanged): a change to Idle from an active state.
                var ends = new List<RunState>();
                ares.RunStateChanged += (sender, e) => { if (e.NewRunState == RunState.Idle && Discovery.DiscoveryInstrumentTests.RunEndsFrom.Contains(e.OldRunState)) lock (ends) ends.Add(e.OldRunState); };

                // Start (ControlStartMethod): the document starts its run and the instrument's RunTest links the
                // experiment with the library and sends it; the stand-in runs it to its end.
                doc.StartRun();
                Assert.True(ares.RunTest(doc), string.Join("\n", host.Notifications));
                WaitFor(() => status.Contains(Stopped));
                Assert.Equal(new[] { Active, Stopped }, status);
                Assert.True(SpinWait.SpinUntil(() => ares.CanStartRun, 5000));
                Assert.Equal(RunState.Running, Assert.Single(ends));
                // The step's value reached its register, and the test type sent is the step's.
                Assert.Equal(35.0, instrument.Parameters[4][0]);
                Assert.Equal((int)AresTestID.TimeStrn, instrument.Variables[(int)ScriptRegDef.TestType][0]);

                // Each op run in the step's zone is a point of channel 1's stream file, a data record: its time, then the op's
                // sequence number and id.
                int ops = instrument.OpsRun, points = instrument.Recorded.Count;
                Assert.InRange(points, 1, ops - 1);
                var data = new float[16];
                for (int point = 0; point < points; point++)
                {
                    Assert.Equal(1L, tart.GetFlatDataRow(0, point, out _, out _, out double time, out int bytes, data, out _, new int[4]));
                    Assert.Equal(instrument.DataRecordSize, bytes);
                    Assert.Equal(instrument.Recorded[point].Time, time);
                    Assert.Equal(instrument.Recorded[point].Values, new[] { (int)data[0], (int)data[1] });
                }
                Assert.Equal(0L, tart.GetFlatDataRow(0, points, out _, out _, out _, out _, data, out _, new int[4]));

                // Another experiment, stopped early as Stop does.
                var another = NewExperiment(ares);
                host.ActiveDoc = another;
                status.Clear();
                instrument.TickMs = 200;
                another.StartRun();
                Assert.True(ares.RunTest(another), string.Join("\n", host.Notifications));
                Assert.True(ares.StopTest());
                WaitFor(() => status.Contains(Stopped));
                Assert.Equal(new[] { Active, Stopped }, status);
                Assert.True(instrument.OpsRun < ops);

                // A run of two steps whose results file the instrument opens as it runs (its page, with the wipe-done bit): the program
                // reads the instrument's stream files as it records them; when its data ends, the program's idle ticks set the file
                // offline and post the data-complete note with its text.
                var online = NewExperiment(ares);
                online.Procedure.AddStep(ares.ProcedureFactory.CreateDefaultStep());
                double[] temperatures = { 45, 30 };
                for (int z = 0; z < 2; z++)
                    online.Procedure.GetStep(z).ScalarPool[RheologyScalarIds.ProcedureTemperature].SetValue(temperatures[z]);
                host.ActiveDoc = online;
                status.Clear();
                instrument.TickMs = 50;
                online.StartRun();
                Assert.True(ares.RunTest(online), string.Join("\n", host.Notifications));
                instrument.SetValue((int)TartIdNumbers.TocTiOperPageG, 0, 0x10001);
                Assert.True(SpinWait.SpinUntil(() => ares.ResultsFactory.ResultsFileOnline?.IsOnline == true, 5000));
                WaitFor(() => status.Contains(Stopped));
                string complete = $"{CalroVex.CommonComponents.TartUI.G3.TartUIWrapper.AresInfoMsgBase + (int)AresInfoMsg.DataComplete} Acquisition completed with all valid data ";
                AresG2RunTests.Tick(host, () => host.Notifications.Any(n => n.StartsWith(complete)));
                Assert.Contains(host.Notifications, n => n.StartsWith(complete));
                Assert.False(ares.ResultsFactory.ResultsFileOnline.IsOnline);
                // The run's document has a zone for each step, named for its step, holding the points the instrument recorded in it:
                // their times (in the program's time variable), their numbers in the zone, the op run's values and the temperature
                // channel (as the program's temperature) at the step's temperature.
                Assert.Equal(2, online.Results.Count);
                for (int z = 0; z < 2; z++)
                {
                    var recorded = instrument.Recorded.Where(p => p.Zone == z).ToList();
                    var matrix = online.Results[z].Matrix;
                    Assert.Equal(ProcedureType.Oscillation, online.Results[z].ProcedureType);
                    Assert.Equal(ProcedureFactoryGeneral.GetSubTypeNameStatic(ProcedureType.Oscillation, (int)OscillationRampType.Time) + " - " + z, online.Results[z].Name);
                    Assert.Equal(0, matrix.GetVariableIndex(CalroVex.CommonComponents.Variables.VariableConstants.TimeSeconds));
                    int pointIndex = matrix.GetVariableIndex(RheologyVariableConstants.ZonePointIndex), temperatureColumn = matrix.GetVariableIndex(CalroVex.CommonComponents.Variables.VariableConstants.Temperature);
                    Assert.Equal(4, temperatureColumn);
                    Assert.NotEmpty(recorded);
                    Assert.Equal(recorded.Count, matrix.PointCount);
                    for (int i = 0; i < recorded.Count; i++)
                    {
                        Assert.Equal((float)recorded[i].Time, (float)matrix.GetDouble(0, i));
                        Assert.Equal(i + 1, (int)matrix.GetDouble(pointIndex, i));
                        Assert.Equal(recorded[i].Values, new[] { (int)matrix.GetDouble(2, i), (int)matrix.GetDouble(3, i) });
                        Assert.Equal(temperatures[z], matrix.GetDouble(temperatureColumn, i));
                    }
                }

                // The temperature status follows the instrument's: its status word, and the power button it reads with it.
                instrument.SetValue((int)TocDef.TEMP_STATUS, 0, (int)TempStatBitDef.Error);
                Assert.True(SpinWait.SpinUntil(() => ares.TempControl.TempStat == TempControlStat.Error, 5000));
                instrument.SetValue((int)TocDef.BUTTON_MASK, 0, 0x0800);
                instrument.SetValue((int)TocDef.TEMP_STATUS, 0, 0);
                Assert.True(SpinWait.SpinUntil(() => ares.TempControl.TempStat == TempControlStat.TempPwrOff, 5000));
                Assert.DoesNotContain(host.Notifications, n => n.StartsWith("29500"));
                // The step terminator's settings are read at each change of zone (StepTerminator.ReBuildInfo) without fault.
                Assert.DoesNotContain(host.Notifications, n => n.Contains(nameof(InvalidCastException)));
            }
            finally
            {
                AresG3StandIn.Stop(Address);
            }
        }

        /// <summary>New Experiment's procedure on the connected G2 (stubs/TartDB's G2 stand-in), saved, is taken by the console
        /// converter, and the G3 takes the converted file's type (IsProcedureInstrumentTypeValid, as ExperimentTab.AttachProcedure asks).</summary>
        [Fact]
        public void AProcedureMadeOnTheG2ConvertsAndLoadsOnTheG3()
        {
            CalroVex.Tests.Dmc.DmcInstrumentTests.RunAsProgram();
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string file = Path.Combine(dir, "mine.tprc");
            // The G2 is connected, saves the procedure and is disconnected, as the program closes its connection.
            using (var host = new RunningHost())
            {
                AresG2StandIn.Start(Address);
                var g2 = (CalroVex.CommonComponents.InstrumentAresG2.AresG2Instrument)new CalroVex.Instruments.Tart.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "AresG2", dotIP = Address });
                try
                {
                    host.Instrument = g2;
                    g2.PostDeferredNotifications();
                    var experiment = new Trios.ResultsDoc(g2.CreateExperiment(), g2);
                    Assert.True(new ProcedureDocBase(g2, experiment.Procedure) { FileName = file }.Save(null));
                }
                finally
                {
                    g2.CloseConnection();
                    AresG2StandIn.Stop(Address);
                }
            }
            using var g3Host = new RunningHost();
            // The console converter takes the file, writes the G3 one and checks it against the G2 file to its end.
            string log = Converter.ConverterTests.RunConsoleConverter(file, dir);
            Assert.DoesNotContain("not a valid", log);
            Assert.Contains("Master file for mine_G3.tprc cannot be found", log);
            var converted = new ProcedureDocBase { FileName = Path.Combine(dir, "mine_G3.tprc"), IsInstrumentRequired = false };
            Assert.True(converted.Load(new FastSerializationLog()));
            Directory.Delete(dir, true);

            var instrument = AresG3StandIn.Start(Address, Root);
            try
            {
                var ares = (AresG3Instrument)new CalroVex.Instruments.Tart.G3.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "ARES-G3", dotIP = Address });
                Assert.True(ares.IsProcedureInstrumentTypeValid(converted.InstrumentType));
                // The experiment takes the converted procedure's steps (ExperimentTab.AttachProcedure) and runs them to their end.
                g3Host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                var doc = NewExperiment(ares);
                doc.Procedure.CopyFrom(converted.Procedure);
                g3Host.ActiveDoc = doc;
                var ends = new List<RunState>();
                ares.RunStateChanged += (sender, e) => { if (e.NewRunState == RunState.Idle && Discovery.DiscoveryInstrumentTests.RunEndsFrom.Contains(e.OldRunState)) lock (ends) ends.Add(e.OldRunState); };
                Assert.True(SpinWait.SpinUntil(() => ares.CanStartRun, 5000));
                doc.StartRun();
                Assert.True(ares.RunTest(doc), string.Join("\n", g3Host.Notifications));
                Assert.True(SpinWait.SpinUntil(() => { lock (ends) return ends.Count == 1; }, 10000));
                Assert.Equal((int)AresTestID.FreqStrn, instrument.Variables[(int)ScriptRegDef.TestType][0]);
            }
            finally
            {
                AresG3StandIn.Stop(Address);
            }
        }

        /// <summary>The G3's time sweep (New Experiment's step) and frequency sweep (made from the library's template as the step editor,
        /// RheologyStepEditor, makes it, not kept as the last step type): the summary of each step's form (OscillationTimeView's and
        /// OscillationFrequencyView's models, given the step's limits and the instrument's) names the step's values.</summary>
        [Fact]
        public void ATimeSweepsAndAFrequencySweepsSummariesNameTheirValues()
        {
            CalroVex.Tests.Dmc.DmcInstrumentTests.RunAsProgram();
            using var host = new RunningHost();
            AresG3StandIn.Start(Address, Root);
            try
            {
                var ares = (AresG3Instrument)new CalroVex.Instruments.Tart.G3.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "ARES-G3", dotIP = Address });
                host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                ares.SetInstrumentVariablePreferences(host.VariablesHandler.VariablePreferences);
                var doc = NewExperiment(ares);
                IProcedure time = doc.Procedure.GetStep(0);
                IProcedure frequency = ares.ProcedureFactory.CreateProcedure(ares.InstrumentType, ProcedureType.Oscillation, OscillationRampType.Frequency, false);
                Assert.Equal((int)OscillationRampType.Time, time.RampType);
                time.ScalarPool[RheologyScalarIds.ProcedureTemperature].SetValue(35.0);
                frequency.ScalarPool[RheologyScalarIds.ProcedureTemperature].SetValue(45.0);
                List<ILimitsPool> Limits(IProcedure step) => new List<ILimitsPool> { ares.GetProcedureLimits(step), ares.Limits }.Where(pool => pool != null).ToList();
                using var timeForm = new CalroVex.TartUI.AresWPFProcedureViewModels.BaseAresOscillationViewModel(doc, time.ScalarPool.MainBucket, Limits(time), ares, true, true);
                using var frequencyForm = new CalroVex.TartUI.AresWPFProcedureViewModels.AresOscillationFrequencyViewModel(doc, frequency.ScalarPool.MainBucket, Limits(frequency), ares, true, true);
                // The time sweep's temperature, frequency, strain (in percent, the user's strain unit) and duration; the frequency sweep's
                // temperature, sweep mode, frequency range and strain.
                Assert.Equal("35.0000 °C 10.0000 1.00000 60.0000 s ", timeForm.ThumbnailString);
                Assert.Equal("45.0000 °C 0.00000,  1.00000 → 100.000,  1.00000", frequencyForm.ThumbnailString);
            }
            finally
            {
                AresG3StandIn.Stop(Address);
            }
        }

        /// <summary>
        /// A G3 oscillation zone (as the data pump types its zones) with the OSP double wall couette gets the OSP steady
        /// strain and stress.
        /// </summary>
        [Fact]
        public void AnOscillationZoneGetsTheOspSteadyStrainAndStress()
        {
            using var host = new JobsHost();
            using var file = new ResultsFileAresG3();
            file.CreateDefaultObjects();
            file.SetGeometry(new CalroVex.CommonComponents.InstrumentAresG3.Geometries.AresG3OSPDblWallCouette());
            var zone = file.InsertZone(0, ProcedureType.Oscillation, (int)OscillationRampType.FastRamp, CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.No, CalroVex.CommonComponents.ResultsHandler.FromExperiment.Yes);
            zone.Matrix.AddVariable(RheologyVariableConstants.OspTransDispMagData);
            zone.Matrix.AddVariable(CalroVex.CommonComponents.Variables.VariableConstants.StdyNormalForce);
            zone.Matrix.AddAvailableCalculatedVariables();
            Assert.True(zone.Matrix.ContainsVariable(RheologyVariableConstants.OspStrain));
            Assert.True(zone.Matrix.ContainsVariable(RheologyVariableConstants.OspStress));
        }

        /// <summary>The motor panel with a plate left at its default 25 mm selected at the stage's 1.2 mm gap (TOC_GP_POS, in metres):
        /// Shear Rate chosen, 60 1/s typed and Enter send the plate's constants and the steady test at 60 × 1.2 / 12.5 = 5.76 rad/s.</summary>
        [Fact]
        public void AShearRateOnTheMotorPanelWithAPlateSelectedIsSentAtThePlatesVelocity()
        {
            CalroVex.Tests.Dmc.DmcInstrumentTests.RunAsProgram();
            using var host = new RunningHost();
            var instrument = AresG3StandIn.Start(Address, Root);
            try
            {
                var ares = (AresG3Instrument)new CalroVex.Instruments.Tart.G3.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "ARES-G3", dotIP = Address });
                host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                instrument.SetValue((int)TocDef.TOC_GP_POS, 0, 0.0012);
                Assert.True(SpinWait.SpinUntil(() => Math.Abs(ares.StageControl.CurrentGap - 0.0012) < 1e-9, 5000));
                // Selected within the limits' transaction: the limits take it, then the geometry's, on each frequency limit the
                // instrument sends (AresG3Limits.onFreqLimitChanged), while a selection takes them the other way round.
                using (Transaction.On((ITransactionable)ares.Limits))
                    AresG2RunTests.SelectPlate(ares);
                AresG2RunTests.EnterShearRate(new CalroVex.CommonComponents.TartUI.G3.ControlPanels.MotorPanel(ares), "60");
                Assert.Contains((int)CalroVex.ISLCode.BaseOp.OpId.MotorSteadyRateCmd, instrument.Commands);
                Assert.Equal(5.76, ares.MotorControl.VelCmd, 6);
            }
            finally
            {
                AresG3StandIn.Stop(Address);
            }
        }

        /// <summary>The transducer panel's Tare sends the transducer tare with the set flag (1), and Remove Tare with the clear flag (0).</summary>
        [Fact]
        public void TheTransducerPanelsTareSetsTheTareAndRemoveTareClearsIt()
        {
            CalroVex.Tests.Dmc.DmcInstrumentTests.RunAsProgram();
            using var host = new RunningHost();
            var instrument = AresG3StandIn.Start(Address, Root);
            try
            {
                var ares = (AresG3Instrument)new CalroVex.Instruments.Tart.G3.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "ARES-G3", dotIP = Address });
                host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                using var form = new System.Windows.Forms.Form();
                var panel = new CalroVex.CommonComponents.TartUI.G3.ControlPanels.TransducerPanel(ares);
                form.Controls.Add(panel);
                form.Show();
                int Tare(string button)
                {
                    int sent = instrument.Commands.Count;
                    CalroVex.Tests.DatabaseViewer.Programs.Get<System.Windows.Forms.ToolStripButton>(panel, button).PerformClick();
                    Assert.True(SpinWait.SpinUntil(() => instrument.Commands.Skip(sent).Contains((int)CalroVex.ISLCode.BaseOp.OpId.OP_TARE_TRANS), 5000));
                    return instrument.CommandValues[instrument.Commands.IndexOf((int)CalroVex.ISLCode.BaseOp.OpId.OP_TARE_TRANS, sent)];
                }
                Assert.Equal(1, Tare("tareTransducerButton"));
                Assert.Equal(0, Tare("removeTareTransducerButton"));
            }
            finally
            {
                AresG3StandIn.Stop(Address);
            }
        }

        // New Experiment's document takes the instrument's experiment (ResultsDocBase.CreateExperiment, whose file naming,
        // ResultsDoc.SavePath, reads EuphylliaAppWrap, which Mono does not load), then a copy of the selected geometry, as
        // SourceGeometry takes it (a parallel plate from the instrument's geometry factory: a geometry document, which the
        // geometry manager selects, fails to make its default view, GeometryCalibration, which its view factory lacks).
        static Trios.ResultsDoc NewExperiment(AresG3Instrument ares)
        {
            var doc = new Trios.ResultsDoc(ares.CreateExperiment(), ares);
            doc.Geometry = ares.GeometryFactory.Create(GeometryType.ParallelPlate);
            return doc;
        }
    }
}
