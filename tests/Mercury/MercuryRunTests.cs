using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.AppCommonContainer;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard;
using CalroVex.InstrumentMercurySa;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.InstrumentMercuryTypesSa.Segments;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosSa;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Stubs;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Utils;
using Xunit;
using Answers = System.Collections.Generic.Dictionary<string, System.Func<object[], object>>;
using Texts = CalroVex.ThermalResources.Properties.Resources;
using Service = CalroVex.Tests.Mercury.MercuryRunFileTests.Service;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// A Mercury DSC connected to the instrument stand-in as 101's TriosMercuryCommonInstrument.Connect
    /// connects it (a normal connection that waits for the nodes, with the user's name), with the
    /// procedure set, started and stopped as 138's ExecutionService sends them (StartProcedure,
    /// OnStop). Mono goes no higher: the factory's CreateAndConnect stops in the constructor of
    /// 136's TriosMercuryDSCInstrument, at CreateBootstrapper (060's MercuryDscBootstrapper.Bootstrapper
    /// holds a WPF UserControl field, from PresentationFramework), and ExecutionService, like every
    /// Mercury service, stops in the constructor of its base SelfService, which reads WPF's
    /// Application.Current; so neither HandleCmd nor ExecutionService.Start/Stop can run here.
    /// </summary>
    public class MercuryRunTests
    {
        private static readonly IPAddress Address = IPAddress.Parse("127.0.0.62");

        /// <summary>
        /// Runs the blocking Connect on the thread pool so it can be bounded at 30 seconds; if it
        /// overruns, the assert fails before Result is read. The two out values are discarded, and
        /// the last arguments pass true and the current Windows account name.
        /// </summary>
        private static InstrumentConnectResult Connect(MercuryInstrument instrument)
        {
            var connect = Task.Run(() => instrument.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
            Assert.True(connect.Wait(30000), "the connect did not finish");
            return connect.Result;
        }

        /// <summary>
        /// Checks the condition, then sleeps 20 ms between checks, for up to 20 seconds from the
        /// call. A condition already true returns at once with no sleep; one still false after the
        /// deadline fails with "timed out waiting for " followed by what.
        /// </summary>
        private static void WaitFor(Func<bool> condition, string what)
        {
            var until = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Connects a DSC, runs a two-segment procedure to completion, then starts a long
        /// single-segment run and stops it while it is in Test, checking the end status each time.
        /// </summary>
        [Fact]
        public void ADscConnectsRunsAProcedureToCompletionAndStopsASecondRunEarly()
        {
            // At 200 ms per procedure minute, the 2-minute ramp takes about 0.4 s and the
            // 60-minute isotherm about 12 s, both within WaitFor's 20 s.
            using (var instrument = new MercuryInstrumentStandIn(Address) { MillisecondsPerMinute = 200 })
            {
                var dsc = new DSCInstrument();
                Assert.Equal(InstrumentConnectResult.Ok, Connect(dsc));
                Assert.True(dsc.IsConnected);
                // Connect was asked for ConnectAs.Normal, yet the connection is expected to report
                // Master.
                Assert.Equal(ConnectAs.Master, dsc.ConnectedAs);
                Assert.Equal(MercuryInstrumentModels.DSC2500, dsc.Cortex.Model);
                // CanRunString becomes the failure message, so a refusal shows its reason.
                Assert.True(dsc.ValidateInstrumentCanRun(), dsc.CanRunString);

                // Equilibrate at 40 °C, ramp 10 °C/min to 60 °C (2 minutes).
                var procedure = new DSCStandardCustomProcedure();
                procedure.Add(new MercuryEquilibrateSegment(40f));
                procedure.Add(new MercuryRampSegment(10f, 60f));
                // SetProcedureBlocking returns a task whose Result is the command outcome; both
                // extra arguments are null.
                Assert.Equal(InstrumentCommandResult.Success, dsc.SetProcedureBlocking(procedure, null, null).Result);
                // Waits until the cortex reports a status for this procedure's guid before
                // starting it; the ?. covers the time before any status has arrived.
                WaitFor(() => dsc.Cortex.ProcedureStatus?.ProcedureID == procedure.ProcedureGuid, "the procedure's status");
                Assert.Equal(InstrumentCommandResult.Success, dsc.StartProcedureBlocking(new List<IMercuryCalibrationBinaryReadableWritable>()).Result);
                // The waits run in phase order: Test, then the Complete end status, then Idle.
                WaitFor(() => dsc.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Test, "the run");
                WaitFor(() => dsc.Cortex.ProcedureEndStatus == MercuryProcedureEndStatus.Complete, "the end of the run");
                WaitFor(() => dsc.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle, "idle after the run");
                // The index is zero-based, so 1 is the ramp, the last of the two segments; 1u
                // matches its unsigned type.
                Assert.Equal(1u, dsc.Cortex.ProcedureStatus.CurrentSegmentIndex);
                // Polled, because the final temperature may arrive after the run has gone idle;
                // 60f is compared exactly.
                WaitFor(() => dsc.Cortex.CurrentTemperature == 60f, "the ramp's final temperature");

                // A second run of 60 minutes, stopped a little after it started.
                var longRun = new DSCStandardCustomProcedure();
                longRun.Add(new MercuryIsothermalSegment(60f));
                Assert.Equal(InstrumentCommandResult.Success, dsc.SetProcedureBlocking(longRun, null, null).Result);
                // This start uses the overload without a calibration list.
                Assert.Equal(InstrumentCommandResult.Success, dsc.StartProcedureBlocking().Result);
                WaitFor(() => dsc.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Test, "the second run");
                // The stop is sent as an Action command by name, and its task is not awaited; the
                // outcome is checked through the cortex end status below.
                dsc.SendCommandAsync(dsc.CreateCommandParameters(InstrumentCommandType.Action, "MercuryStopProcedureAction"));
                // UserStoppedInTest is expected because the stop arrives while the run is still in
                // Test.
                WaitFor(() => dsc.Cortex.ProcedureEndStatus == MercuryProcedureEndStatus.UserStoppedInTest, "the stop");
                WaitFor(() => dsc.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle, "idle after the stop");
                dsc.Disconnect();
            }
        }

        /// <summary>Job: a DSC and a TGA of the first commit's models connect and read back their model and localized type.</summary>
        [Fact]
        public void ADsc2500AndATga5500ConnectAndReadBackTheirModelAndType()
        {
            foreach (var (type, instrument, model, localized) in new (string, MercuryInstrument, MercuryInstrumentModels, string)[]
            {
                ("DSC", new DSCInstrument(), MercuryInstrumentModels.DSC2500, ThermalResources.Properties.Resources.DSC),
                ("TGA", new TGAInstrument(), MercuryInstrumentModels.TGA5500, ThermalResources.Properties.Resources.TGA),
            })
            using (new MercuryInstrumentStandIn(Address, type))
            {
                Assert.Equal(InstrumentConnectResult.Ok, Connect(instrument));
                Assert.Equal(model, instrument.Cortex.Model);
                // Both sides come from the same resources, so the comparison holds in whatever UI
                // culture the test runs.
                Assert.Equal(localized, instrument.GetLocalizedInstrumentTypeFromModel(instrument.Cortex.Model));
                instrument.Disconnect();
            }
        }

        /// <summary>
        /// Job: a run on the stand-in, which reports PreTest, Test and PostTest, followed
        /// by 138's ExecutionService from the cortex's ProcedureStatus changes (its constructor's
        /// handler, called here as the constructor joins it: the constructor stops at SelfService)
        /// and shown by 101's RealTimeStatus. Each phase is noted as the status arrives.
        /// </summary>
        [Fact]
        public void AnExecutionServiceFollowsARunsPhasesAndTheStatusReadsThem()
        {
            using (new MercuryInstrumentStandIn(Address) { MillisecondsPerMinute = 200 })
            {
                var dsc = new DSCInstrument();
                Assert.Equal(InstrumentConnectResult.Ok, Connect(dsc));
                // Two entries, one per segment of the run; the Test phase is expected to reach
                // segments[1], the entry at the ramp's index.
                var segments = new ObservableCollection<ISegment> { Service.Of<ISegment>(), Service.Of<ISegment>() };
                int postTest = 0;
                // Answers maps a member name to a function of the call's arguments. postTest
                // counts the calls to ApplyPostTestSegmentStatuses, and the final wait needs at
                // least one.
                var procedure = Service.Of<IProcedure>(new Answers { ["ApplyPostTestSegmentStatuses"] = _ => { postTest++; return null; } });
                var user = Service.Of<ICurrentGuardianUser>(new Answers { ["IsEnabled"] = _ => true });
                // Property getters are keyed as get_ names. The chain runs application service,
                // Guardian, CurrentUser, and ends at a user whose IsEnabled is true.
                var application = Service.Of<IApplicationService>(new Answers { ["get_Guardian"] = _ => Service.Of<IGuardian>(new Answers { ["get_CurrentUser"] = _ => user }) });
                var tests = Service.Of<ITestService>(new Answers { ["get_RunningSegmentCollection"] = _ => segments, ["get_FirstScheduled"] = _ => null, ["get_HasScheduled"] = _ => true });
                // The type is found by its full name in IExecutionService's assembly and used only
                // through reflection and the interface.
                Type type = typeof(IExecutionService).Assembly.GetType("CalroVex.MercuryCommonExecutionService.ExecutionService");
                // No constructor runs, so every field starts null or default until it is set
                // below.
                var execution = (IExecutionService)FormatterServices.GetUninitializedObject(type);
                // GetFields does not return base classes' private fields, so only this type's own
                // fields are filled. Each object field gets a fresh object, and each
                // ManualResetEvent is created signaled, so a wait on it returns at once.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                    if (field.FieldType == typeof(object) || field.FieldType == typeof(ManualResetEvent))
                        field.SetValue(execution, field.FieldType == typeof(object) ? new object() : new ManualResetEvent(true));
                // The names must match the private fields as declared; the instrument is the
                // connected DSC.
                MercuryRunFileTests.Set(execution, "_instrument", dsc);
                MercuryRunFileTests.Set(execution, "_testService", tests);
                MercuryRunFileTests.Set(execution, "_notificationService", Service.Of<INotificationService>());
                MercuryRunFileTests.Set(execution, "_applicationService", application);
                MercuryRunFileTests.Set(execution, "_current", Service.Of<ITest>(new Answers { ["get_Procedure"] = _ => procedure }));
                MercuryRunFileTests.Set(execution, "_instrumentDelegate", Service.Of<IExecutionServiceInstrumentDelegate>());
                // Built without its constructor, with only _theMercuryInstrument set, so
                // RealTimeStatus can be read for the DSC.
                var trios = (TriosMercuryDSCInstrument)FormatterServices.GetUninitializedObject(typeof(TriosMercuryDSCInstrument));
                // Keeps the finalizer from running on an object whose constructor never ran.
                GC.SuppressFinalize(trios);
                MercuryRunFileTests.Set(trios, "_theMercuryInstrument", dsc);

                // Each snapshot holds the service's run status, CanRun(true), the current segment
                // and the RealTimeStatus text.
                var seen = new List<Tuple<MercuryProcedureRunStatus, bool, ISegment, string>>();
                MethodInfo onStatus = type.GetMethod("InstrumentOnStatusChanged", BindingFlags.Instance | BindingFlags.NonPublic);
                // The handler runs on whatever thread raises PropertyChanged, so the list is
                // locked. It passes only ProcedureStatus changes to the private handler, then
                // records a snapshot; an exception from the handler arrives wrapped by Invoke.
                dsc.Cortex.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName != "ProcedureStatus")
                        return;
                    onStatus.Invoke(execution, new object[] { dsc.Cortex.ProcedureStatus });
                    lock (seen)
                        seen.Add(Tuple.Create(execution.ProcedureRunStatus, execution.CanRun(true), execution.CurrentSegment, trios.RealTimeStatus));
                };

                var run = new DSCStandardCustomProcedure();
                run.Add(new MercuryEquilibrateSegment(40f));
                run.Add(new MercuryRampSegment(10f, 60f));
                Assert.Equal(InstrumentCommandResult.Success, dsc.SetProcedureBlocking(run, null, null).Result);
                WaitFor(() => dsc.Cortex.ProcedureStatus?.ProcedureID == run.ProcedureGuid, "the procedure's status");
                // Before the start, the service must allow a run.
                Assert.True(execution.CanRun(true));
                Assert.Equal(InstrumentCommandResult.Success, dsc.StartProcedureBlocking().Result);
                // Done when the latest snapshot is Idle and the post-test statuses have been
                // applied; the list is read under its lock.
                WaitFor(() => { lock (seen) return seen.Count > 0 && seen[seen.Count - 1].Item1 == MercuryProcedureRunStatus.Idle && postTest > 0; }, "idle after the run");
                dsc.Disconnect();

                lock (seen)
                {
                    Assert.Contains(seen, s => s.Item1 == MercuryProcedureRunStatus.PreTest && s.Item4 == Texts.PreTest);
                    // During Test, the service's current segment must reach the second entry of
                    // the running segment collection.
                    Assert.Contains(seen, s => s.Item1 == MercuryProcedureRunStatus.Test && s.Item3 == segments[1]);
                    Assert.All(seen.FindAll(s => s.Item1 == MercuryProcedureRunStatus.Test), s => Assert.Equal(Texts.Running, s.Item4));
                    // Start must be refused throughout Test and PostTest.
                    Assert.All(seen.FindAll(s => s.Item1 == MercuryProcedureRunStatus.Test || s.Item1 == MercuryProcedureRunStatus.PostTest), s => Assert.False(s.Item2));
                    Assert.Contains(seen, s => s.Item1 == MercuryProcedureRunStatus.PostTest && s.Item4 == Texts.PostTest);
                    // The last snapshot is the Idle one found by the wait.
                    Assert.True(seen[seen.Count - 1].Item2, "Start is allowed again after the run");
                }
            }
        }

        /// <summary>
        /// Job: an SA's real-time values (163's cortex node reading the signals at the
        /// places 022's SA names) from a stand-in that sends as many signals as a real SA.
        /// </summary>
        [Fact]
        public void AnSasRealTimeTemperatureWeightAndHumidityUpdate()
        {
            using (new MercuryInstrumentStandIn(Address, "SA") { Weight = 12.5f, Humidity = 40f })
            {
                var sa = new SAInstrument();
                Assert.Equal(InstrumentConnectResult.Ok, Connect(sa));
                // Once the weight has arrived, both temperatures are asserted without waiting, on
                // the expectation that they came with it.
                WaitFor(() => sa.Cortex.CurrentWeightValue == 12.5f, "the weight");
                Assert.Equal(25f, sa.Cortex.CurrentTemperature);
                Assert.Equal(25f, sa.Cortex.CurrentControlTemperature);
                WaitFor(() => sa.Cortex.CurrentControlHumidity == 40f, "the control humidity");
                sa.Disconnect();
            }
        }

        /// <summary>
        /// Job: an SA run of a procedure of its own: the procedure the instrument gets (read back
        /// as the SA's cortex reads it) holds its id, pan and drying settings and its segments, and runs to its end.
        /// </summary>
        [Fact]
        public void AnSaRunsAProcedureOfItsOwnWithItsSetUp()
        {
            using (new MercuryInstrumentStandIn(Address, "SA") { MillisecondsPerMinute = 200 })
            {
                var sa = new SAInstrument();
                Assert.Equal(InstrumentConnectResult.Ok, Connect(sa));
                // The SA builds the procedure, so its SetupSection is the SA kind cast below; 600f
                // and 0f are passed as they stand.
                var procedure = sa.GetProcedureOfType(MercuryProcedureType.StandardCustom, 600f, 0f);
                var setup = (SASetupSectionData)procedure.SetupSection;
                setup.SamplePanNumberToLoad = 3;
                setup.MercuryPanType = MercuryPanTypesEnum.Platinum;
                setup.DryingTemperature = 60f;
                setup.MaxStabilizationDwellTime = 30f;
                setup.PretestDryingStabilizationPercent = 0.5f;
                setup.PretestDryingStabilizationTime = 15f;
                procedure.Add(new MercuryEquilibrateSegment(40f));
                procedure.Add(new SAHumidity { Humidity = 60f });
                procedure.Add(new MercuryIsothermalSegment(1f));
                Assert.Equal(InstrumentCommandResult.Success, sa.SetProcedureBlocking(procedure, null, null).Result);

                // Reads the procedure back from the cortex and compares it field by field with
                // what was written.
                var got = sa.Cortex.GetInitialProcedure(null);
                var gotSetup = (SASetupSectionData)got.SetupSection;
                Assert.Equal(procedure.ProcedureGuid, got.ProcedureGuid);
                // Written as 3u so the expected element has the same unsigned type as the value
                // read back; boxed values compare with Equals.
                Assert.Equal(new object[] { 3u, MercuryPanTypesEnum.Platinum, 60f, 30f, 0.5f, 15f }, new object[] { gotSetup.SamplePanNumberToLoad,
                    gotSetup.MercuryPanType, gotSetup.DryingTemperature, gotSetup.MaxStabilizationDwellTime, gotSetup.PretestDryingStabilizationPercent, gotSetup.PretestDryingStabilizationTime });
                Assert.Equal(new object[] { 40f, 60f, 1f }, new object[] { ((MercuryEquilibrateSegment)got[0]).EquilibrateTemperature,
                    ((SAHumidity)got[1]).Humidity, ((MercuryIsothermalSegment)got[2]).IsothermTime });
                // Three segments, so nothing was added beyond the ones written.
                Assert.Equal(3, got.Count);

                Assert.Equal(InstrumentCommandResult.Success, sa.StartProcedureBlocking().Result);
                WaitFor(() => sa.Cortex.ProcedureEndStatus == MercuryProcedureEndStatus.Complete, "the end of the run");
                WaitFor(() => sa.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle, "idle after the run");
                // Zero-based, so 2 is the third and last segment.
                Assert.Equal(2u, sa.Cortex.ProcedureStatus.CurrentSegmentIndex);
                sa.Disconnect();
            }
        }

        /// <summary>The program's bootstrapper as the SA ribbon reads it: its notification service.</summary>
        private sealed class SaHost : CalroVex.AppCommonBootstrapper.Bootstrapper
        {
            /// <summary>
            /// No shell is created; the test needs this object only for its NotificationService.
            /// </summary>
            protected override System.Windows.DependencyObject CreateShell() => null;
        }

        /// <summary>
        /// Job: the SA ribbon's furnace button (020's TriosSaInstrument.HandleCmd "FurnaceAction") on a
        /// furnace at rest at either end: a closed furnace is sent the open command and an open one the close.
        /// </summary>
        [Fact]
        public void TheSasFurnaceButtonOpensAClosedFurnaceAndClosesAnOpenOne()
        {
            using (new MercuryInstrumentStandIn(Address, "SA"))
            {
                var sa = new SAInstrument();
                // Collects each Debug message (the call's first argument) in a queue that is safe
                // to fill from other threads.
                var logged = new System.Collections.Concurrent.ConcurrentQueue<string>();
                sa.Log = Service.Of<IMercuryInstrumentLogDelegate>(new Answers { ["Debug"] = call => { logged.Enqueue((string)call[0]); return null; } });
                Assert.Equal(InstrumentConnectResult.Ok, Connect(sa));
                // Built the same way as the DSC's Trios object, with only the SA instrument set.
                var trios = (TriosSaInstrument)FormatterServices.GetUninitializedObject(typeof(TriosSaInstrument));
                GC.SuppressFinalize(trios);
                MercuryRunFileTests.Set(trios, "_theMercuryInstrument", sa);
                var bootstrapper = new SaHost();
                // Sets the backing field of the NotificationService auto-property directly.
                MercuryRunFileTests.Set(bootstrapper, "<NotificationService>k__BackingField", Service.Of<INotificationService>());
                FieldInfo singleton = typeof(BootstrapperSingleton).GetField("_theBootstrapper", BindingFlags.Static | BindingFlags.NonPublic);
                // Keeps the singleton's previous value so the finally block can put it back.
                object started = singleton.GetValue(null);
                singleton.SetValue(null, bootstrapper);
                try
                {
                    // Closed comes first, so the open command is expected before the close
                    // command.
                    foreach (var position in new[] { MercuryFurnacePositionState.Closed, MercuryFurnacePositionState.Open })
                    {
                        ((ISAASNode)sa.AutoSampler).FurnacePositionState = position;
                        // HandleCmd must report the button as handled for each position.
                        Assert.True(trios.HandleCmd(new MenuItemWrapper("FurnaceAction")));
                    }
                    // Waits for both success messages in either order, since they may arrive on
                    // other threads.
                    WaitFor(() => logged.Contains("Furnace open command sent successfully") && logged.Contains("Furnace close command sent successfully"), "both commands");
                    // The queue keeps enqueue order, so the two "sent to instrument" messages must
                    // be open then close.
                    Assert.Equal(new[] { "Furnace open command sent to instrument", "Furnace close command sent to instrument" },
                        logged.Where(message => message.EndsWith("command sent to instrument")));
                }
                finally
                {
                    // Restored even when an assert fails, so later tests see the original
                    // bootstrapper.
                    singleton.SetValue(null, started);
                    sa.Disconnect();
                }
            }
        }

        [Fact]
        public void ADscRefusesAnInstrumentThatReportsAnotherModel()
        {
            using (new MercuryInstrumentStandIn(Address, "TGA"))
            {
                var dsc = new DSCInstrument();
                Assert.Equal(InstrumentConnectResult.CommsConnectFailed, Connect(dsc));
                Assert.Equal(MercuryInstrumentModels.TGA5500, dsc.Cortex.Model);
                Assert.False(dsc.IsConnected);
            }
        }
    }
}
