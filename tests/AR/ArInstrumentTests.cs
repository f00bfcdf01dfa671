using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using CalroVex.Asphalt;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.InstrumentARComms;
using CalroVex.InstrumentARUI;
using CalroVex.InstrumentARUI.ControlPanels;
using CalroVex.InstrumentARUI.NonGeometryCalibrations;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using CalroVex.Rheology.Common.RheologyGeneral.GeometrySupport;
using CalroVex.Stubs;
using CalroVex.Tests.MainProgram;
using CalroVex.Utils;
using Xunit;

namespace CalroVex.Tests.AR
{
    /// <summary>
    /// An AR rheometer (DHR-2) connected from the connection form: 182's ArInstrument, made by its
    /// factory as 205's ArInstrumentUiWrapper makes it, against the AR stand-in at 127.0.0.64.
    /// </summary>
    [Collection("MainApp")]
    public class ArInstrumentTests
    {
        private const string Address = "127.0.0.64";

        /// <summary>
        /// Mono lacks WPF: ArInstrument's one WPF-typed member (IXAMLFormLoader.PushLimitsIntoNewForms,
        /// never called here) names PresentationFramework's UserControl, so that assembly is answered
        /// with an empty one holding that type, and Mono loads the class. The ARES instruments' tests
        /// answer it so too, and the main form's ribbon and help tests (the form has a WPF Window field;
        /// EuphylliaAppWrap names WPF's Application and, printing, FixedDocument). A class may name more of its types (the
        /// asphalt forms' tests: TestHelper's report page is a WPF Panel), which its process alone then holds.
        /// </summary>
        static ArInstrumentTests() { AnswerPresentationFramework(); }

        internal static void AnswerPresentationFramework(params string[] more)
        {
            presentationFrameworkTypes.AddRange(more);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string assembly = new AssemblyName(e.Name).Name;
                lock (typeof(ArInstrumentTests))
                {
                    if (assembly == "WindowsFormsIntegration" && windowsFormsIntegration == null)
                    {
                        windowsFormsIntegration = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(assembly), AssemblyBuilderAccess.Run);
                        windowsFormsIntegration.DefineDynamicModule(assembly).DefineType("System.Windows.Forms.Integration.ElementHost", TypeAttributes.Public | TypeAttributes.Class).CreateType();
                    }
                    if (assembly != "PresentationFramework")
                        return assembly == "WindowsFormsIntegration" ? windowsFormsIntegration : null;
                    if (presentationFramework == null)
                    {
                        presentationFramework = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
                        ModuleBuilder module = presentationFramework.DefineDynamicModule("PresentationFramework");
                        module.DefineType("System.Windows.Controls.UserControl", TypeAttributes.Public | TypeAttributes.Class).CreateType();
                        foreach (string name in new[] { "System.Windows.Window", "System.Windows.Application", "System.Windows.Documents.FixedDocument" }.Concat(presentationFrameworkTypes))
                            module.DefineType(name, TypeAttributes.Public | TypeAttributes.Class).CreateType();
                        foreach (string name in new[] { "System.Windows.MessageBoxResult", "System.Windows.MessageBoxButton", "System.Windows.MessageBoxImage" })
                            module.DefineEnum(name, TypeAttributes.Public, typeof(int)).CreateType();
                    }
                    return presentationFramework;
                }
            };
        }

        private static AssemblyBuilder presentationFramework, windowsFormsIntegration;
        private static readonly List<string> presentationFrameworkTypes = new List<string>();

        /// <summary>The instrument's user interface (205's WPF wrapper) stands aside: every call answers a default, but for its
        /// view factory and its geometry pages (GeometryArUiHelper's, as the wrapper hands them).</summary>
        private sealed class NoUserInterface : RealProxy
        {
            public NoUserInterface() : base(typeof(IInstrumentArUserInterface)) { }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                object value = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                if (call.MethodName == "get_AppViewFactory")
                    value = new ArAppViewFactory(); // the wrapper's view factory
                else if (call.MethodName.StartsWith("GetGeometry"))
                    value = typeof(ArAppViewFactory).Assembly.GetType("CalroVex.InstrumentARUI.GeometrySupport.GeometryArUiHelper")
                        .GetMethod(call.MethodName.Replace("GetGeometry", "Get")).Invoke(null, call.Args);
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        internal static ArInstrument Connect(JobsHost host, string address = Address) => (ArInstrument)ArInstrumentFactory.CreateArInstrument(InstrumentType.DHR2, address,
            host.Prefs, (IInstrumentArUserInterface)new NoUserInterface().GetTransparentProxy());

        [Fact]
        public void ADhr2ConnectsToTheStandInAndMakesAnExperiment()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);

                Assert.True(instrument.IsOnline, instrument.Comms.LastError.DisplayText);
                Assert.Equal("5332-4103", instrument.SerialNumber);
                Assert.Equal(new[] { "INIT", "MTYPE", "VER", "CFRID", "GETNAME" }, device.Received.Take(5));
                var experiment = new Trios.ResultsDoc((ResultsFile)instrument.CreateExperiment(), instrument);
                IProcedure procedure = experiment.Procedure;
                Assert.Equal(1, procedure.StepCount);
                // The experiment's view; beneath it the step's node takes its names from the instrument's procedure factory.
                OpenedFileViewsTests.ExperimentTabTakes(experiment, false);
                IProcedureFactory factory = instrument.ProcedureFactory;
                Assert.Contains(factory.GetProcedureTypeName(procedure.GetStep(0).ProcedureType), factory.GetProcedureTypeNames(factory.GetPermittedProcedureTypes()));
                Assert.NotEmpty(factory.GetSubTypeName(procedure.GetStep(0).ProcedureType, procedure.GetStep(0).RampType));
                // The procedure node's Add Step (WPF), beneath the tab: the new experiment may take a step,
                // and the one added is the factory's default step.
                Assert.True(procedure.CanAddStep(procedure.StepCount));
                IProcedure added = factory.CreateDefaultStep();
                procedure.AddStep(added);
                Assert.Equal(2, procedure.StepCount);
                Assert.Equal((added.ProcedureType, added.RampType), (procedure.GetStep(1).ProcedureType, procedure.GetStep(1).RampType));
                // A powder step's zone, as the run adds it (ProcedureStep.AddResults), gets the powder columns.
                IProcedure powder = factory.CreateProcedure(InstrumentType.DHR2, ProcedureType.Powder, PowderRampType.Flowability);
                using (var file = new ResultsFileAr())
                    Assert.True(file.InsertZone(0, powder.ProcedureType, powder.RampType, ResultsFile.AddDefaultVariables.StandardStored, FromExperiment.Yes).Matrix.ContainsVariable(VariableConstants.Torque));
                // The factory's humidity step is refused on this AR, which reads no humidity (as the humidity accessory's
                // background read of its bucket takes the stand-in's UNKNOWN).
                instrument.ControlScalars.GetChildBucket(new Guid("7F1E68DE-FF79-4C00-8A14-EC322054FEC7"))[RheologyScalarIds.HumidityMeasured].SetValue(double.NaN);
                IProcedure humidity = factory.CreateProcedure(InstrumentType.DHR2, ProcedureType.Conditioning, ConditioningCntrlType.Humidity);
                Assert.False(instrument.AccessoriesInternal.CanPerformStep(humidity, instrument, out _, out ushort code, out _));
                Assert.Equal(33034, code);
                instrument.Disconnect();
            }
        }

        /// <summary>
        /// An OSP strain sweep of the AR's procedure factory is made into the step the run runs, in either OSP
        /// mode, under the ramp type the factory made it for (its data under the shear flow one in that mode).
        /// </summary>
        [Fact]
        public void AnOspStrainSweepIsMadeToRunInEitherModeUnderTheFactorysRampType()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                IProcedureFactory factory = instrument.ProcedureFactory;
                IProcedure sweep = factory.CreateProcedure(InstrumentType.DHR2, ProcedureType.OrthogonalOsc, OrthogonalOscRampType.OSPStrnSwp);
                foreach (var (mode, dataRampType) in new[] { (OspMode.Osillation2D, OrthogonalOscRampType.OSPStrnSwp), (OspMode.ShearFlow, OrthogonalOscRampType.OSPStrnSwpRot) })
                {
                    sweep.ScalarPool[RheologyScalarIds.ProcedureOSPShearMode].SetValue((int)mode);
                    using (var step = (IDisposable)factory.GetType().GetMethod("CreateStepToRun").Invoke(factory, new object[] { sweep, false }))
                    {
                        Assert.Equal((int)OrthogonalOscRampType.OSPStrnSwp, ((IProcedureStep)step).RampType);
                        Assert.Equal((int)dataRampType, step.GetType().GetProperty("DataRampType").GetValue(step));
                    }
                }
                instrument.Disconnect();
            }
        }

        /// <summary>An HR-20 whose instrument id is of its type (5332-) takes it as its serial number.</summary>
        [Fact]
        public void AnHr20TakesAnIdOfItsTypeAsItsSerialNumber()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address), "HR-20"))
            {
                var instrument = (ArInstrument)ArInstrumentFactory.CreateArInstrument(InstrumentType.HR20, Address,
                    host.Prefs, (IInstrumentArUserInterface)new NoUserInterface().GetTransparentProxy());
                try
                {
                    Assert.Equal("5332-4103", instrument.SerialNumber);
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        [Fact]
        public void ACommandTheInstrumentRefusesFailsTheConnectionWithItsError()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                device.Refused.Add("GETNAME");

                ArInstrument instrument = Connect(host);
                try
                {
                    Assert.False(instrument.Comms.IsConnected);
                    Assert.Equal((ushort)ArCommsErrorCode.CommandError, instrument.Comms.LastErrorCode);
                    Assert.Contains("GETNAME", device.Received);
                    Assert.DoesNotContain("KEYUNLOCK", device.Received);
                }
                finally
                {
                    // As the other tests do, so that none of its threads outlives the test and its host.
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>A connection the instrument refused leaves no socket open: reconnecting once it accepts connects.</summary>
        [Fact]
        public void AfterARefusedConnectionReconnectingConnects()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                device.Refused.Add("GETNAME");

                ArInstrument instrument = Connect(host);
                try
                {
                    Assert.False(instrument.Comms.IsConnected);
                    device.Refused.Clear();
                    instrument.Reconnect();
                    Assert.True(instrument.Comms.IsConnected, instrument.Comms.LastError.DisplayText);
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>The DHR-2 takes its keys' unlock as the connection's step after its name: an unlock it refuses
        /// fails the connection with its error.</summary>
        [Fact]
        public void AnUnlockTheInstrumentRefusesFailsTheConnection()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                device.Refused.Add("KEYUNLOCK");

                ArInstrument instrument = Connect(host);
                try
                {
                    Assert.Contains("KEYUNLOCK", device.Received);
                    Assert.False(instrument.Comms.IsConnected);
                    Assert.Equal((ushort)ArCommsErrorCode.CommandError, instrument.Comms.LastErrorCode);
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        [Fact]
        public void AShortFlowRampRunsToItsEndWithThePointsTheInstrumentMeasured()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                try
                {
                    // A 3 s ramp of the angular velocity from 1 to 5 rad/s, a point every 0.5 s, with the AR's default parallel plate.
                    AsphaltResultsDoc doc = Experiment(host, instrument, 3);
                    instrument.InitializeGeometrySupport();
                    doc.SourceGeometry = instrument.GeometryManager.SelectedGeometryDoc; // as the program connects its active geometry
                    Assert.True(instrument.CanStartRun);
                    ManualResetEventSlim ended = Start(instrument, doc);
                    Assert.True(SpinWait.SpinUntil(() => doc.Results.Count > 0 && doc.Results[0].Matrix.PointCount > 0, 20000), "no points came");
                    Assert.Contains(instrument.RunState, Discovery.DiscoveryInstrumentTests.StopEnabled);
                    var next = new MenuItemWrapper("GotoNext");
                    Assert.True(instrument.TweakMenuItem(next) && next.Enabled, "Go To Next Step is not enabled while it runs");
                    Assert.True(ended.Wait(TimeSpan.FromSeconds(30)), "the run did not end");
                    Assert.True(SpinWait.SpinUntil(() => instrument.CanStartRun, 5000));

                    IResultsMatrixDataRead points = doc.Results[0].Matrix;
                    Assert.Equal(6, points.PointCount);
                    Assert.Contains(VariableConstants.Temperature, doc.Results[0].Matrix.GetVariables());
                    for (int i = 0; i < points.PointCount; i++)
                    {
                        double velocity = points.GetDouble(VariableConstants.Velocity, i);
                        Assert.InRange(velocity, 1, 5.01);
                        Assert.Equal(ArInstrumentStandIn.TorquePerVelocity * velocity, points.GetDouble(VariableConstants.Torque, i), 6);
                    }
                    Assert.True(points.GetDouble(VariableConstants.Velocity, 5) > 4.5);
                    Assert.Contains("RAMPSPEED 1 5 0 3", device.Received);
                    // The plate's changed constants and gap are sent in the program's idle time (its main form's message loop):
                    // the mapping table cleared (BIASCLEAR), then the geometry written (GEOMWR), or a 30001 if the AR refuses either.
                    host.MainForm = new System.Windows.Forms.Form();
                    Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return device.Received.Contains("GEOMWR") || host.Notifications.ToArray().Any(n => n.StartsWith("30001")); }, 10000), "the geometry was not sent");
                    Assert.DoesNotContain(host.Notifications.ToArray(), n => n.StartsWith("10121") || n.StartsWith("10126") || n.StartsWith("30001"));
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>After the run of a procedure holding an event step (the factory's), both event channels are reset.</summary>
        [Fact]
        public void ARunWithAnEventStepResetsBothEventChannels()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                try
                {
                    AsphaltResultsDoc doc = Experiment(host, instrument, 1);
                    doc.Procedure.AddStep(instrument.ProcedureFactory.CreateProcedure(InstrumentType.DHR2, ProcedureType.Other, OtherRampType.Event));
                    Assert.True(Start(instrument, doc).Wait(TimeSpan.FromSeconds(30)), "the run did not end");
                    Assert.Equal(new[] { "EV 0 0 0 0", "EV 1 0 0 0" }, device.Received.Where(c => c.StartsWith("EV ")).Reverse().Take(2).Reverse());
                    Assert.DoesNotContain(host.Notifications, n => n.StartsWith("10126"));
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>A run whose ramp the instrument refuses ends with its error, and its event channels are reset all the same.</summary>
        [Fact]
        public void ARunWhoseRampTheInstrumentRefusesStillResetsBothEventChannels()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                try
                {
                    AsphaltResultsDoc doc = Experiment(host, instrument, 1);
                    doc.Procedure.AddStep(instrument.ProcedureFactory.CreateProcedure(InstrumentType.DHR2, ProcedureType.Other, OtherRampType.Event));
                    device.Refused.Add("RAMPSPEED");
                    Assert.True(Start(instrument, doc).Wait(TimeSpan.FromSeconds(30)), "the run did not end");
                    Assert.False(instrument.LastRunSucceeded);
                    Assert.Equal(new[] { "EV 0 0 0 0", "EV 1 0 0 0" }, device.Received.Where(c => c.StartsWith("EV ")).Reverse().Take(2).Reverse());
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        [Fact]
        public void StopEndsARunEarly()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                try
                {
                    AsphaltResultsDoc doc = Experiment(host, instrument, 60);
                    ManualResetEventSlim ended = Start(instrument, doc);
                    Assert.True(SpinWait.SpinUntil(() => doc.Results.Count > 0 && doc.Results[0].Matrix.PointCount >= 2, 20000), "no points came");

                    // The Stop button of the instrument's control panel.
                    Assert.True(instrument.HandleCmd(new MenuItemWrapper("ControlStop")));
                    Assert.True(ended.Wait(TimeSpan.FromSeconds(15)), "the run did not stop");

                    Assert.InRange(doc.Results[0].Matrix.PointCount, 2, 20);
                    Assert.Contains("RAMPABORT", device.Received);
                    Assert.Contains(host.Notifications, n => n.StartsWith("10121"));
                }
                finally
                {
                    instrument.StopTest();
                    instrument.Disconnect();
                }
            }
        }

        [Fact]
        public void ATorqueCalibrationTheInstrumentRefusesIsReportedByItsSection()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            using (var section = new TorqueCalibrationSection())
            {
                ArInstrument instrument = Connect(host);
                // Unattended, as the program runs with dialogs off: the section's failure dialog is logged instead.
                ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
                ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(false);
                try
                {
                    device.Refused.Add("CNFWR");
                    section.Connect(instrument);
                    Assert.NotEqual(IntPtr.Zero, section.Handle); // shown, on this (the UI) thread
                    var handler = DatabaseViewer.Programs.Get<ICalibrationBase>(section, "CalibrationHandler");

                    // The section's start, as its Start button starts it.
                    DatabaseViewer.Programs.Call(section, "StartCalibration", false);

                    Assert.True(SpinWait.SpinUntil(() => handler.CalibratingState == CalibratingState.Failed, 20000), "the calibration did not fail");
                    // The section hears of it on its own (the UI) thread, as the program's message loop hands it on.
                    string reported = " - " + handler.FailReason.DisplayText;
                    Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return host.Notifications.ToArray().Any(n => n.Contains(reported)); }, 5000),
                        "the section did not report the failure");
                }
                finally
                {
                    ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(true);
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// Instrument > Calibrations > Torque, failed: its Continue button reads Close, and a click closes the calibration.
        /// </summary>
        [Fact]
        public void ATorqueCalibrationThatFailedIsClosedByItsCloseButton()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            using (var section = new TorqueCalibrationSection())
            {
                ArInstrument instrument = Connect(host);
                ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
                ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(false);
                try
                {
                    device.Refused.Add("CNFWR");
                    section.Connect(instrument);
                    Assert.NotEqual(IntPtr.Zero, section.Handle);
                    var handler = DatabaseViewer.Programs.Get<ICalibrationBase>(section, "CalibrationHandler");
                    DatabaseViewer.Programs.Call(section, "StartCalibration", false);
                    Assert.True(SpinWait.SpinUntil(() => handler.CalibratingState == CalibratingState.Failed, 20000), "the calibration did not fail");

                    DatabaseViewer.Programs.Call(section, "ContinueButtonClick", null, EventArgs.Empty);
                    Assert.Equal(CalibratingState.Idle, handler.CalibratingState);
                }
                finally
                {
                    ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(true);
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// Instrument > Calibrations > Axial force, continued with no weight on (the stand-in's normal force stays 0): the second
        /// force is read in the with-weight stage, and the calibration fails instead of waiting for its factor to be accepted.
        /// </summary>
        [Fact]
        public void AnAxialForceCalibrationWhoseForceDoesNotChangeFails()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            using (var section = new AxialForceCalibrationSection())
            {
                ArInstrument instrument = Connect(host);
                // Unattended, as the program runs with dialogs off: the section's failure dialog is logged instead.
                ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
                ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(false);
                try
                {
                    section.Connect(instrument);
                    Assert.NotEqual(IntPtr.Zero, section.Handle); // shown, on this (the UI) thread
                    var handler = DatabaseViewer.Programs.Get<ICalibrationBase>(section, "CalibrationHandler");
                    var axial = (IAxialForceCalibration)handler;
                    var seen = new System.Collections.Concurrent.ConcurrentQueue<(CalibratingState, AxialForceCalibrationStage)>();
                    handler.CalibrationStateChanged += (sender, e) => seen.Enqueue((handler.CalibratingState, axial.Stage));
                    handler.ScalarPool[ARScalarIds.ArAxialForceCalibrationCertifiedMass].SetValue(1.0);

                    // The section's Calibrate, then its Continue once it asks for the weight.
                    DatabaseViewer.Programs.Call(section, "PerformCalibration");
                    Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return axial.Stage == AxialForceCalibrationStage.AttachWeight; }, 20000),
                        "the weight was not asked for");
                    DatabaseViewer.Programs.Call(section, "ContinueButtonClick", null, EventArgs.Empty);

                    Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents();
                        return seen.Any(s => s.Item1 == CalibratingState.Failed || s.Item1 == CalibratingState.WaitingForAccept); }, 30000), "the calibration did not end");
                    Assert.Contains(seen, s => s.Item2 == AxialForceCalibrationStage.ReadNormalForceWithWeight);
                    Assert.Equal(CalibratingState.Failed, seen.First(s => s.Item1 == CalibratingState.Failed || s.Item1 == CalibratingState.WaitingForAccept).Item1);
                }
                finally
                {
                    ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(true);
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// Instrument > Calibrations > Compliance, whose measurement runs but whose end (the unlock) the instrument refuses:
        /// the calibration fails with that error instead of waiting for its value to be accepted.
        /// </summary>
        [Fact]
        public void AComplianceCalibrationWhoseEndTheInstrumentRefusesFails()
        {
            const string address = "127.0.0.131";
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(address)))
            {
                ArInstrument instrument = Connect(host, address);
                ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
                ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(false);
                try
                {
                    var plate = (ArParallelPlate)instrument.GeometryFactory.Create(GeometryType.ParallelPlate);
                    var handler = (ICalibrationBase)instrument.GetHandler(ArMenuCommands.ArCalibrateCompliance, plate);
                    device.Refused.Add("KEYUNLOCK");
                    handler.Perform();

                    Assert.True(SpinWait.SpinUntil(() => handler.CalibratingState == CalibratingState.Failed || handler.CalibratingState == CalibratingState.WaitingForAccept, 30000),
                        "the calibration did not end");
                    Assert.Equal(CalibratingState.Failed, handler.CalibratingState);
                    Assert.Contains("KEYUNLOCK", device.Received);
                }
                finally
                {
                    device.Refused.Remove("KEYUNLOCK");
                    ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(true);
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// Geometry > New: the document the New Geometry wizard makes from the instrument's geometry factory
        /// (NewGeometryWizardForm.CreateGeometryDocument), saved, and loaded back as the geometry manager loads each stored
        /// file (LoadFiles), with its default view, the geometry view its own factory makes.
        /// </summary>
        [Fact]
        public void AGeometryDocumentIsSavedAndLoadedBackWithItsGeometryView()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                host.Instrument = instrument;
                try
                {
                    var plate = (ArParallelPlate)instrument.GeometryFactory.Create(GeometryType.ParallelPlate);
                    ((IGeometryWizard)plate).OnFinishNewGeometryWizard();
                    plate.Diameter = 0.04;
                    var doc = new GeometryDoc { Geometry = plate, InstrumentType = instrument.InstrumentType };
                    string file = doc.NewFileName(host.Folder);
                    Assert.True(doc.SaveAs(file, null));

                    var loaded = (GeometryDoc)new GeometryDocLoader().Load(file, instrument.GeometryFactory);
                    Assert.True(loaded != null, string.Join("\n", host.Notifications));
                    Assert.Equal(0.04, ((ArParallelPlate)loaded.Geometry).Diameter);
                    var view = Assert.IsType<GeometryViewSettings>(loaded.ActiveView);
                    // The view's tab, GeometryTab, hosts WPF (ElementHost): Mono stops at WindowsFormsIntegration's types.
                    Assert.StartsWith("System.Windows.Forms.Integration.", OpenedFileViewsTests.Reached(type => new RheologyAppViewFactory().CreateView(loaded, view), view));
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>An AR whose geometry folder is empty makes its default parallel plate there, and selects it.</summary>
        [Fact]
        public void AnArWithAnEmptyGeometryFolderGetsItsDefaultPlate()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                host.Instrument = instrument;
                try
                {
                    instrument.InitializeGeometrySupport();
                    IGeometryManager manager = instrument.GeometryManager;
                    Assert.Equal(1, manager.Count);
                    Assert.IsType<ArParallelPlate>(manager.SelectedGeometry);
                    Assert.Single(Directory.GetFiles(manager.UserGeometryDirectory, "*" + GeometryDoc.FileExtension));
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>The parameters an AR tribology geometry exports (its extended section) hold its friction force constant.</summary>
        [Fact]
        public void AnArTribologyGeometrysParametersHoldItsFrictionForceConstant()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                host.Instrument = instrument;
                try
                {
                    instrument.InitializeGeometrySupport();
                    var parameters = instrument.GeometryManager.GetAvailableGeometryParameters(GeometryType.Tribology,
                        CalroVex.Common.RenmeDor.ParameterInformationExportMode.All, CalroVex.Common.General.DataExport.EmptyDataExportFieldByScalarIdByBucketIdContainer.Instance);
                    Assert.Contains(parameters, p => p.Id == RheologyScalarIds.FrictionForceConstant);
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// With the program initialised (as after its start) and a Peltier plate fitted, a new plate selected (the AR's default
        /// 40 mm plate, as the manager makes it when given none) is written once: its constants, mapping and geometry data,
        /// then the gap temperature compensation (TCALWR), with no 30001, whose default answer (Yes) would send it all again.
        /// </summary>
        [Fact]
        public void APlateSelectedOnceTheProgramIsInitialisedIsWrittenOnceWithItsGapTemperatureCompensation()
        {
            const string address = "127.0.0.88";
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(address)) { TemperatureSystem = (int)TemperatureSystem.Peltier })
            using (var form = new System.Windows.Forms.Form())
            {
                host.MainForm = form;
                Assert.NotEqual(IntPtr.Zero, form.Handle); // made on this (the UI) thread
                ArInstrument instrument = Connect(host, address);
                host.Instrument = instrument;
                // Unattended, as the program runs with dialogs off: its message boxes are answered by its default results.
                var defaults = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get();
                ModalDialogDefaultResultProviderLocatorSingleton.Instance.Reset((IModalDialogDefaultResultProviderLocator)Activator.CreateInstance(
                    typeof(ArInstrument).Assembly.GetType("Trios.Bqr.ModalDialogDefaultResult.ModalDialogDefaultResultProvider"), true));
                ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
                ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(false);
                try
                {
                    instrument.InitializeGeometrySupport();
                    instrument.InitializationComplete = true; // as OnInitializationComplete sets it at the program's start
                    // Selected beside this thread: a refused write answered Yes is sent again on the selecting thread, without end.
                    var selected = System.Threading.Tasks.Task.Run(() => instrument.GeometryManager.SelectGeometryDoc(null, 0));
                    Assert.True(SpinWait.SpinUntil(() => selected.IsCompleted || host.Notifications.ToArray().Any(n => n.StartsWith("30001")), 20000),
                        "the plate was not sent");
                    Assert.DoesNotContain(host.Notifications.ToArray(), n => n.StartsWith("30001"));
                    Assert.Contains("TCALWR 1 0 1 1.1", device.Received);
                    Assert.Single(device.Received, c => c == "GEOMWR");
                }
                finally
                {
                    ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(true);
                    ModalDialogDefaultResultProviderLocatorSingleton.Instance.Reset(defaults);
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>Instrument > Rotational Mapping: the section gets the instrument's handler, whose progress holds its two values.</summary>
        [Fact]
        public void TheRotationalMappingSectionGetsItsHandlerWithItsProgress()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            using (var section = new RotationalMappingSection())
            {
                ArInstrument instrument = Connect(host);
                try
                {
                    section.Connect(instrument);
                    var handler = DatabaseViewer.Programs.Get<ICalibrationBase>(section, "CalibrationHandler");
                    Assert.Equal("RotationalMappingHandler", handler.GetType().Name);
                    Assert.Equal(2, handler.ScalarPool[ARScalarIds.ARProgress].Count);
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// A DHR-2 fitted with a Peltier plate: a set point of 37 °C sent as the temperature panel sends it is read back in the
        /// background, as its temperature and set point, and a flow ramp at 37 °C that waits for the temperature runs to its end.
        /// </summary>
        [Fact]
        public void APeltierFittedDhr2ReadsBackItsSetPointAndWaitsForItsTemperature()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)) { TemperatureSystem = (int)TemperatureSystem.Peltier })
            {
                ArInstrument instrument = Connect(host);
                try
                {
                    IArTemperatureControl control = instrument.TemperatureControl;
                    Assert.True(SpinWait.SpinUntil(() => control.TemperatureSystemConnected, 10000), "no temperature system was seen");
                    using (var panel = new TemperaturePanel(instrument))
                    {
                        panel.CreateControl(); // its load
                        Assert.True(SpinWait.SpinUntil(() => control.CurrentTemperatureSetPoint == 25, 10000), "the set point was not read");
                        // The panel's set point box, then its Set temperature button.
                        ((InstrControlBase)control).Scalars[ARScalarIds.ARTemperatureUserSetPoint].SetValue(37.0);
                        control.DoCommand(TemperatureControlCommand.SetTemperature, true);
                        Assert.True(SpinWait.SpinUntil(() => control.CurrentTemperature == 37 && control.CurrentTemperatureSetPoint == 37, 10000),
                            "read back " + control.CurrentTemperature + " and " + control.CurrentTemperatureSetPoint);
                    }
                    Assert.Contains(host.Notifications, n => n.StartsWith("35151 Temperature system connected Peltier Plate"));

                    AsphaltResultsDoc doc = Experiment(host, instrument, 1);
                    doc.Procedure.GetStep(0).ScalarPool[RheologyScalarIds.ProcedureTemperature].SetValue(37.0);
                    doc.Procedure.GetStep(0).ScalarPool[RheologyScalarIds.ProcedureWaitForTemperature].SetValue(true);
                    Assert.True(Start(instrument, doc).Wait(TimeSpan.FromSeconds(30)), "the run did not end");
                    Assert.Equal(2, doc.Results[0].Matrix.PointCount);
                    string[] failures = host.Notifications.Where(n => n.StartsWith("30001") || n.StartsWith("35212") || n.StartsWith("31008")).ToArray();
                    Assert.True(failures.Length == 0, string.Join(Environment.NewLine, failures)); // whole, with their stack traces
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// Oscillatory maps as the mapper keeps them (AddMap, then StoreMaps), each by a handler made as at a start of the
        /// program: a map added before the stored ones were read is stored beside them, not in their place.
        /// </summary>
        [Fact]
        public void AMapAddedAfterAStartIsStoredBesideTheMapStoredBefore()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                try
                {
                    OscillatoryMapHandler Started() => (OscillatoryMapHandler)Activator.CreateInstance(instrument.OscillatoryMapHandlerInternal.GetType(), instrument);
                    foreach (double amplitude in new[] { 1.0, 2.0 })
                    {
                        var map = new OscillatoryMap { TestType = OscillatoryMap.MapTestType.ConstantAmplitude, ConstantValue = amplitude, StartValue = 1, EndValue = 10, NumberOfPoints = 1 };
                        map.AppendValues(1, 1);
                        OscillatoryMapHandler handler = Started();
                        handler.AddMap(map);
                        handler.StoreMaps();
                    }
                    Assert.Equal(new[] { 1.0, 2.0 }, Started().Maps.Select(map => map.ConstantValue));
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// A row of the transient data file (little-endian integers, the time divisor first) as its reader splits it: a sample
        /// whose bytes are all ones is -1, the instrument's two's complement.
        /// </summary>
        [Fact]
        public void ATransientSampleOfAllOnesIsReadAsMinusOne()
        {
            MethodInfo extract = typeof(ArInstrument).Assembly.GetType("CalroVex.CommonComponents.InstrumentAR.Oscillation.TransientDataCollector", true).GetMethod("ExtractValues");
            var values = (List<double>)extract.Invoke(null, new object[] { new byte[] { 0, 0, 0, 0, 0xFF, 0xFF, 0xFF, 0xFF }, new List<int> { 4, -4 }, new List<double> { 1, 1 } });
            Assert.Equal(new[] { -1.0 }, values);
        }

        /// <summary>A compliance shown in cm²/dyn: 1e-3 1/Pa is 1e-4 cm²/dyn.</summary>
        [Fact]
        public void AComplianceInDynUnitsIsTheInverseOfAModulus()
        {
            using var host = new JobsHost();
            IVariablePreferences preferences = ConverterManager.Instance.CreateDefaultPreferences();
            preferences["Compliance"] = "dynem";
            Assert.Equal(1e-4, host.VariablesHandler.GetVariable(VariableConstants.Compliance).ConvertToDisplay(1e-3, preferences, null), 15);
        }

        /// <summary>
        /// OWCh analysis averaging every fourth bin over five bins, up to the top bin of the spectrum: the last point
        /// is written too (header and the points at 1, 5 and 9 Hz).
        /// </summary>
        [Fact]
        public void AnOwchAnalysisAveragingUpToTheTopBinWritesItsLastPoint()
        {
            string fout = Path.Combine(Path.GetTempPath(), "owch-" + Guid.NewGuid().ToString("N"));
            var bins = Enumerable.Repeat(new System.Numerics.Complex(1, 1), 10).ToArray();
            try
            {
                CalroVex.Rheology.AR.InstrumentAR.OWCh.OWChReplicatePythonAnalysis.GenerateCorrelatedData(bins, bins, bins,
                    Enumerable.Range(1, 10).Select(k => (double)k).ToArray(), 0.01, 1, 10, 4, 1, false, 0, 0, 0, 1, 0, fout);
                Assert.Equal(4, File.ReadAllLines(fout + "-Trios-csharp.csv").Length);
            }
            finally
            {
                File.Delete(fout + "-csharp.csv");
                File.Delete(fout + "-Trios-csharp.csv");
            }
        }

        /// <summary>
        /// OWCh's play dialog (205's PlayForm), a torque amplitude mistyped as "abc": Cancel closes it as it was, the typed
        /// text discarded and the stored amplitude (its default) kept.
        /// </summary>
        [Fact]
        public void TheOwchPlayDialogCancelledWithTextInANumberBoxDiscardsIt()
        {
            using (var form = new CalroVex.Rheology.InstrumentARUI.OWCh.PlayForm("127.0.0.1"))
            {
                form.Show();
                DatabaseViewer.Programs.Get<System.Windows.Forms.TextBox>(form, "textBoxTqAmp").Text = "abc";
                DatabaseViewer.Programs.Get<System.Windows.Forms.Button>(form, "buttonCancel").PerformClick();
                Assert.Equal(System.Windows.Forms.DialogResult.Cancel, form.DialogResult);
                Assert.Equal(1e-6f, form.TqAmp);
            }
        }

        /// <summary>
        /// Auto strain adjust (the conditioning options step's handler, called by an oscillation step before each point):
        /// a torque above the maximum cuts the displacement by as much as it is over, but by no more than the step's
        /// adjust (10%) per point.
        /// </summary>
        [Fact]
        public void AutoStrainCutsTheDisplacementByTheTorqueExcessUpToItsAdjustPerPoint()
        {
            using var host = new JobsHost();
            var scalars = new CalroVex.CommonComponents.General.ScalarPool();
            scalars[ARScalarIds.ARProcedureControlledStrainVariable].SetValue(0); // displacement
            scalars[ARScalarIds.ArProcedureMinDisplacement].SetValue(1e-6);
            scalars[ARScalarIds.ArProcedureMaxDisplacement].SetValue(1.0);
            scalars[ARScalarIds.ArProcedureAutoStrainAdjust].SetValue(10.0);
            scalars[RheologyScalarIds.ProcedureMinTorque].SetValue(1e-6);
            scalars[RheologyScalarIds.ProcedureMaxTorque].SetValue(1e-3);
            object handler = Activator.CreateInstance(typeof(ArInstrument).Assembly.GetType("CalroVex.CommonComponents.InstrumentAR.Conditioning.AutoStrainAdjustHandler"), scalars);
            handler.GetType().GetProperty("Enabled").SetValue(handler, true);
            double BeforePoint(int point, double torque)
            {
                handler.GetType().GetMethod("BeforePoint").Invoke(handler, new object[] { point, null, torque, 0.01, double.NaN, false });
                return (double)handler.GetType().GetProperty("CommandedDisplacement").GetValue(handler);
            }
            Assert.Equal(0.01, BeforePoint(0, 1e-3));
            Assert.Equal(0.01 / 1.001, BeforePoint(1, 1.001e-3), 12); // 0.1% over: 0.1% less
            Assert.Equal(0.01 / 1.001 / 1.1, BeforePoint(2, 1e-2), 12); // ten times over: 10% less, not 90%
        }

        /// <summary>A repeated creep of 1.5 s creep and 2.5 s recovery, twice: each zone's times run from its own phase's start to its length.</summary>
        [Fact]
        public void ARepeatedCreepWithHalfSecondsGivesEachZoneItsOwnPhasesTimes()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                try
                {
                    AsphaltResultsDoc doc = Experiment(host, instrument, 1);
                    IProcedure creep = instrument.ProcedureFactory.CreateProcedure(InstrumentType.DHR2, ProcedureType.Step, StepRampType.RepeatedCreep);
                    creep.ScalarPool[ARScalarIds.ARProcedureControlledStressVariable].SetValue((int)CalroVex.CommonComponents.InstrumentAR.Creep.CreepVariable.Torque);
                    creep.ScalarPool[RheologyScalarIds.ProcedureTorque].SetValue(1e-4);
                    creep.ScalarPool[ARScalarIds.ARProcedureCreepTime].SetValue(1.5);
                    creep.ScalarPool[ARScalarIds.ARProcedureRecoveryTime].SetValue(2.5);
                    creep.ScalarPool[ARScalarIds.ARProcedureNumberOfRepeats].SetValue(2);
                    doc.Procedure.RemoveStep(0);
                    doc.Procedure.AddStep(creep);
                    Assert.True(Start(instrument, doc).Wait(TimeSpan.FromSeconds(60)), "the run did not end");
                    Assert.Contains("REPASPH 0.0001 1.5 2.5 2 1", device.Received);
                    Assert.Equal(4, doc.Results.Count);
                    for (int zone = 0; zone < 4; zone++)
                    {
                        // Its points on a 0.1 s grid, each placed a step ahead (RepeatedCreepStep.StoreInterpolatedData).
                        double phase = zone % 2 == 0 ? 1.5 : 2.5;
                        IResultsMatrixDataRead points = doc.Results[zone].Matrix;
                        Assert.Equal(0.1, points.GetDouble(VariableConstants.ZoneTimeSeconds, 0), 6);
                        Assert.InRange(points.GetDouble(VariableConstants.ZoneTimeSeconds, points.PointCount - 1), phase, phase + 0.1 + 1e-6);
                    }
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// A touchscreen upgrade (the firmware update's) whose link drops, so that a send throws, ends
        /// instead of leaving its caller waiting for ever.
        /// </summary>
        [Fact]
        public void ATouchscreenUpgradeWhoseLinkDropsEnds()
        {
            using var host = new JobsHost();
            var touchscreen = new CalroVex.CommonComponents.InstrumentAR.Touchscreen.ArTouchscreen(null, "", new DroppingTouchscreenLink());
            var upgrade = new Thread(() => touchscreen.Upgrade(new byte[16])) { IsBackground = true };
            upgrade.Start();
            Assert.True(upgrade.Join(TimeSpan.FromSeconds(20)), "the upgrade did not end");
        }

        /// <summary>A touchscreen link that drops when an upgrade stops the touchscreen: that send throws.</summary>
        private sealed class DroppingTouchscreenLink : CalroVex.Rheology.AR.InstrumentAR.Touchscreen.IDhrInstrument
        {
            public bool IsConnected => true;
            public void Disconnect() { }
            public CalroVex.MercuryDeviceSupport.InstrumentConnectResult Connect(string ipAddress) => throw new NotSupportedException();
            public CalroVex.MercuryDeviceSupport.InstrumentCommand SendCommand(CalroVex.Common.MercuryDeviceSupport.IInstrumentItemBinaryWritable parameters,
                Action<CalroVex.MercuryDeviceSupport.InstrumentCommand> onCompletionDelegate = null) =>
                parameters is CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArTouchscreenStopCommand ? throw new IOException("the link dropped") : null;
        }

        /// <summary>
        /// A touchscreen's start request (066's StartMethodArguments, as its handler reads the request's bytes): the
        /// sample's project and operator come through with its method and sample name.
        /// </summary>
        [Fact]
        public void ATouchscreenStartRequestKeepsItsProjectAndOperator()
        {
            var sent = new Trios.Bqr.TouchscreenLink.Handlers.StartMethod.StartMethodArguments(Guid.NewGuid(), "Sample 1", "Project 1", "Operator 1");
            var read = Trios.Bqr.TouchscreenLink.Handlers.StartMethod.StartMethodArguments.Deserialize(sent.Serialize());
            Assert.Equal((sent.MethodId, "Sample 1", "Project 1", "Operator 1"), (read.MethodId, read.SampleName, read.Project, read.Operator));
        }

        /// <summary>
        /// A new BQR method (its document's default model, a 40 mm plate) is made, with the 40 mm plate's pictures on its
        /// load and reinstall screens.
        /// </summary>
        [Fact]
        public void ANewBqrMethodGetsItsFortyMillimetrePlatesPictures()
        {
            var workflow = Trios.Bqr.BqrMethodDocument.CreateDefaultMethodModel("Method 1").Workflow;
            Assert.Equal(("LOAD_PLTP_40MM_PIPETTE", "GEOM_PLTP_40MM"), (workflow.Get(WorkflowScreen.LoadSample).Image, workflow.Get(WorkflowScreen.Reinstall).Image));
        }

        /// <summary>A BQR method on a standard cylinder (its geometry type gtCC_GROUP) gets the standard cup's load and verify pictures.</summary>
        [Fact]
        public void AStandardCylinderBqrMethodGetsTheStandardCupsPictures()
        {
            var geometry = Immutable2.ImmutableDictionary<GeometryValidationItem, string>.Create(
                GeometryValidationItem.GeometryType, nameof(CTGeometryTypeEnum.gtCC_GROUP), GeometryValidationItem.DimensionA, "28");
            var workflow = Trios.Bqr.BqrMethodWorkflowTemplates.GetDefaultWorkflow(geometry);
            Assert.Equal(("LOAD_CNCYL_STDCUP_POUR", "VERIFY_CNCYL_STDCUP"), (workflow.Get(WorkflowScreen.LoadSample).Image, workflow.Get(WorkflowScreen.VerifyLoad).Image));
        }

        /// <summary>
        /// A BQR touchscreen's set temperature (066's BqrTemperature, on the program's instrument as the touchscreen link makes
        /// it) given 100 ms on a Peltier-fitted DHR-2, which then holds the new temperature for its 2 s wait: it answers Timeout.
        /// </summary>
        [Fact]
        public void ABqrSetTemperatureThatOutlastsItsTimeoutAnswersTimeout()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)) { TemperatureSystem = (int)TemperatureSystem.Peltier })
            {
                ArInstrument instrument = Connect(host);
                try
                {
                    Assert.True(SpinWait.SpinUntil(() => instrument.TemperatureControl.TemperatureSystemConnected, 10000), "no temperature system was seen");
                    OptionsDialogTests.WithApp(host, (settings, prefs) =>
                    {
                        var temperature = new Trios.Bqr.Instrument.Temperature.BqrTemperature(ProgramsInstrument(instrument),
                            new CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.TimeoutHelperFactory(new CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.TimeProvider()));
                        var response = temperature.SetTemperatureAsync(37, 100, CancellationToken.None).Result;
                        Assert.Equal(Trios.Bqr.Instrument.Temperature.ErrorCodes.SetTemperatureErrorCodes.Timeout, response.Error?.Code);
                    });
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// A BQR touchscreen's request for the calibrations its method needs (066's handler, made as the touchscreen link makes
        /// it, on the program's DHR-2 and the calibration schedule the options save): the reply names the method asked about.
        /// </summary>
        [Fact]
        public void ABqrRequiredCalibrationsReplyNamesTheMethodAskedAbout()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);
                host.Instrument = instrument;
                try
                {
                    instrument.InitializeGeometrySupport(); // its default plate, selected
                    OptionsDialogTests.WithApp(host, (settings, prefs) =>
                    {
                        prefs.SetUserSetting(CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.BqrSettings.DcrSettingsKey,
                            CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.BqrSettings.DcrSharedFolderKey, host.Folder);
                        CalroVex.Common.General.JsonFileHelper.TryWriteToFile(new CalroVex.Common.General.FileProvider(),
                            CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.BqrSettings.DefaultGeometryScheduler,
                            CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.BqrSettings.GetGeometrySchedulerFullFilePath(prefs),
                            new[] { new CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.ImmutableDictionaryJsonConverter() }, out _);
                        var logger = new CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger.NullLogger();
                        var handler = new Trios.Bqr.TouchscreenLink.Handlers.GetRequiredGeometryCalibrations.GetRequiredGeometryCalibrationsRequestHandler(
                            ProgramsInstrument(instrument),
                            new Trios.Bqr.TouchscreenLink.Shared.GeometryCalibrationScheduleProviderFromFiles(new CalroVex.Common.General.FileProvider(), prefs, logger),
                            new CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.GeometryCalibrationHandlerWrapper(new CalroVex.CommonComponents.InstrumentAR.CmdProxy.ArCalibrationProxy(instrument), logger),
                            60000, logger);
                        Guid method = Guid.NewGuid();

                        var reply = (Trios.Bqr.TouchscreenLink.Handlers.GetRequiredGeometryCalibrations.GetRequiredGeometryCalibrationsActionResponse)handler.ActionAsync(
                            new Trios.Bqr.TouchscreenLink.Handlers.GetRequiredGeometryCalibrations.GetRequiredGeometryCalibrationsArguments(method), 60000, CancellationToken.None).Result;
                        Assert.Equal(method, ((Trios.Bqr.TouchscreenLink.Handlers.GetRequiredGeometryCalibrations.GetRequiredGeometryCalibrationsActionModel)reply.Data).Data.MethodId);
                    });
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>The touchscreen link's instrument factory (066's InstrumentArFactory), with the instrument as the program's one.</summary>
        private static Trios.Bqr.TouchscreenLink.Shared.IInstrumentArFactory ProgramsInstrument(ArInstrument instrument)
        {
            typeof(Trios.EuphylliaAppWrap).GetField("_instrument", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Trios.EuphylliaAppWrap.Instance, instrument);
            return (Trios.Bqr.TouchscreenLink.Shared.IInstrumentArFactory)Activator.CreateInstance(
                typeof(Trios.EuphylliaAppWrap).Assembly.GetType("Trios.Bqr.TouchscreenLink.Shared.InstrumentArFactory"), true);
        }

        /// <summary>
        /// A reading more than the tolerance off a negative set value (a velocity or torque the other way) is
        /// flagged, as one off the same positive value is (the checks of the oscillation and flow steps).
        /// </summary>
        [Fact]
        public void AReadingOffANegativeSetValueBeyondItsToleranceIsFlagged()
        {
            var check = typeof(ArInstrument).Assembly.GetType("CalroVex.CommonComponents.InstrumentAR.TestValueLimits").GetMethod("CheckValuePercentDifference");
            Assert.Equal(ResultsValueStoredFlags.Partial, check.Invoke(null, new object[] { 1.2, 1.0, 5.0, ResultsValueStoredFlags.Partial }));
            Assert.Equal(ResultsValueStoredFlags.Partial, check.Invoke(null, new object[] { -1.2, -1.0, 5.0, ResultsValueStoredFlags.Partial }));
            Assert.Equal(ResultsValueStoredFlags.Stored_NoFlags, check.Invoke(null, new object[] { -1.02, -1.0, 5.0, ResultsValueStoredFlags.Partial }));
        }

        /// <summary>Instrument > Calibrations: the Temperature System tab's zero-heat-flow section and the Accessories tab's magneto section are made.</summary>
        [Fact]
        public void TheZeroHeatFlowAndMagnetoCalibrationSectionsAreMade()
        {
            using (new JobsHost())
            using (new UhpZeroHeatFlowSection())
            using (new MagnetoCalibrationSection())
            {
            }
        }

        /// <summary>The program, with the connected instrument as its current one and its geometries, as the asphalt program runs it.</summary>
        private sealed class RunningHost : JobsHost, IHasInstrument, IGeometryApp
        {
            public IInstrument Instrument { get; set; }
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
            public IGeometryManager GeometryManager => (Instrument as IInstrumentGeometry)?.GeometryManager;
        }

        /// <summary>
        /// An experiment of one flow ramp (the angular velocity from 1 to 5 rad/s over the given time, a
        /// point every 0.5 s) in the asphalt program's results document (the main program's one needs WPF).
        /// </summary>
        private static AsphaltResultsDoc Experiment(RunningHost host, ArInstrument instrument, double seconds)
        {
            Assert.True(instrument.IsOnline, instrument.Comms.LastError.DisplayText);
            host.Instrument = instrument;
            var doc = new AsphaltResultsDoc(instrument.InstrumentType);
            doc.CreateExperiment();
            IProcedure ramp = instrument.ProcedureFactory.CreateProcedure(InstrumentType.DHR2, ProcedureType.Flow, FlowRampType.Ramp);
            ramp.ScalarPool[ARScalarIds.ARProcedureFlowControlledVariable].SetValue((int)ControlledFlowVariable.Velocity);
            ramp.ScalarPool[RheologyScalarIds.ProcedureAngularVelocity].SetValue(1.0);
            ramp.ScalarPool[RheologyScalarIds.ProcedureEndAngularVelocity].SetValue(5.0);
            ramp.ScalarPool[RheologyScalarIds.ProcedureTotalTime].SetValue(seconds);
            ramp.ScalarPool[ARScalarIds.ARProcedureSamplingRateType].SetValue((int)ArSamplingRateType.SecondsPerSample);
            ramp.ScalarPool[ARScalarIds.ARProcedureSecondsPerSample].SetValue(0.5);
            doc.Procedure.RemoveStep(0);
            doc.Procedure.AddStep(ramp);
            return doc;
        }

        /// <summary>
        /// Starts the run; the event is set when EuphylliaAppWrap's end-of-run rule sees its end and the run's thread,
        /// which reads the motor's state after it, has ended (a test disconnects then).
        /// </summary>
        private static ManualResetEventSlim Start(ArInstrument instrument, AsphaltResultsDoc doc)
        {
            var ended = new ManualResetEventSlim();
            Thread run = null;
            instrument.RunStateChanged += (sender, e) =>
            {
                if (e.NewRunState == RunState.Running && Thread.CurrentThread.Name == "AR Test Run")
                    run = Thread.CurrentThread;
                if (e.NewRunState == RunState.Idle && Discovery.DiscoveryInstrumentTests.RunEndsFrom.Contains(e.OldRunState))
                    ThreadPool.QueueUserWorkItem(_ => { run?.Join(); ended.Set(); });
            };
            Assert.True(instrument.RunTest(doc));
            return ended;
        }
    }
}
