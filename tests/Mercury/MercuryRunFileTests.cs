using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Threading;
using CalroVex.AppCommonContainer;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryDSCTestService;
using CalroVex.Stubs;
using CalroVex.Tests.AR;
using CalroVex.Tests.MainProgram;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CommonServiceLocator;
using Trios;
using Xunit;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// A Mercury DSC run from its start to its saved file, and a T-zero run's calibration analysis
    /// (issue 112): 101's TriosMercuryCommonInstrument called as the execution service calls it
    /// (AboutToStartTest, ProcedureStart, ProcessRecord for the segment and data records in the
    /// signal section's order, ProcedureEnd). Mono goes no higher: the Trios instrument is one whose
    /// constructor has not run (see MercuryRunTests), holding the connected DSC, the program's signals
    /// service (its constructor reads WPF's Application.Current) filled by the DSC's own table, and
    /// 118's DscTest, which shows its values through the program's units service (made as the signals
    /// service is; issue 118); the other services, whose base is the same, answer with a default unless named.
    /// The bootstrapper's type holds WPF types, answered as the AR tests answer them, so the class
    /// runs in its own process (tests/run).
    /// </summary>
    [Collection("MainApp")]
    public class MercuryRunFileTests
    {
        static MercuryRunFileTests() { ArInstrumentTests.AnswerPresentationFramework(); }

        private static readonly IPAddress Address = IPAddress.Parse("127.0.0.71");
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>A service that answers the named members and a default for every other (a service of the same kind for an interface).</summary>
        internal sealed class Service : RealProxy
        {
            private readonly Dictionary<string, Func<object[], object>> _answers;

            private Service(Type type, Dictionary<string, Func<object[], object>> answers) : base(type) { _answers = answers; }

            public static T Of<T>(Dictionary<string, Func<object[], object>> answers = null) =>
                (T)new Service(typeof(T), answers ?? new Dictionary<string, Func<object[], object>>()).GetTransparentProxy();

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                Type type = (call.MethodBase as MethodInfo)?.ReturnType ?? typeof(void);
                object value = _answers.TryGetValue(call.MethodName, out var answer) ? answer(call.Args)
                    : type == typeof(void) ? null
                    : type == typeof(string) ? ""
                    : type.IsValueType ? Activator.CreateInstance(type)
                    : type.IsInterface ? new Service(type, new Dictionary<string, Func<object[], object>>()).GetTransparentProxy()
                    : type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        private sealed class Locator : ServiceLocatorImplBase
        {
            public readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();
            protected override object DoGetInstance(Type serviceType, string key) => Services.TryGetValue(serviceType, out var service) ? service : null;
            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => Services.Values.Where(serviceType.IsInstanceOfType);
        }

        /// <summary>The program, as the calibration analysis asks it for its instrument.</summary>
        private sealed class RunHost : JobsHost, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument
        {
            public CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument Instrument { get; set; }
            public bool CanLoadProcedure(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType instrumentType) => true;
        }

        internal static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Private);
                if (info != null) { info.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        private static object Call(TriosMercuryCommonInstrument instrument, string method, params object[] arguments) =>
            typeof(TriosMercuryCommonInstrument).GetMethod(method, Private).Invoke(instrument, arguments);

        /// <summary>Runs the body with the DSC connected to the stand-in, its Trios instrument and the run's services (the execution and application services answering the members named too).</summary>
        private static void WithRun(Action<TriosMercuryDSCInstrument, Func<DscTest>, JobsHost> body,
            Dictionary<string, Func<object[], object>> execution = null, Dictionary<string, Func<object[], object>> applicationAnswers = null)
        {
            using (var host = new RunHost())
            using (new MercuryInstrumentStandIn(Address))
            {
                var dsc = new DSCInstrument();
                var connect = Task.Run(() => dsc.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
                Assert.True(connect.Wait(30000), "the connect did not finish");
                Assert.Equal(InstrumentConnectResult.Ok, connect.Result);

                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TriosMercuryDSCInstrument).TypeHandle);
                var trios = (TriosMercuryDSCInstrument)FormatterServices.GetUninitializedObject(typeof(TriosMercuryDSCInstrument));
                host.Instrument = trios;
                GC.SuppressFinalize(trios);
                // The fields its constructor would have set.
                for (Type type = trios.GetType(); type != typeof(object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(Private | BindingFlags.DeclaredOnly))
                        if (field.GetValue(trios) == null && !field.FieldType.IsAbstract && (field.FieldType == typeof(object) || field.FieldType.Namespace == "System.Collections.Generic"))
                            field.SetValue(trios, Activator.CreateInstance(field.FieldType));
                Set(trios, "_initialFileSave", true);
                Set(trios, "_logger", new MercuryLogger());
                Set(trios, "_theMercuryInstrument", dsc);
                _ = trios.ImageControlPanel;

                var signals = (SignalsService)FormatterServices.GetUninitializedObject(typeof(SignalsService));
                Set(signals, "_lock", new object());
                Set(signals, "_signals", new Dictionary<MercuryInstrumentTypes, Dictionary<int, IMercuryVariable>>());
                applicationAnswers = applicationAnswers ?? new Dictionary<string, Func<object[], object>>();
                applicationAnswers["get_UserLevel"] = _ => ApplicationUserLevel.Advanced;
                var application = Service.Of<IApplicationService>(applicationAnswers);
                var locator = new Locator { Services = { [typeof(ISignalsService)] = signals, [typeof(IApplicationService)] = application } };
                ServiceLocator.SetLocatorProvider(() => locator);
                DscSignalToVariableDictionary.PopulateSignalToVariableDictionary();
                Set(trios, "_theSignalsService", signals);

                DscTest current = null;
                ITestService tests = null;
                // The program's units service (its base's constructor reads WPF's Application.Current).
                ThermalCommonVariablesLoader.Instance.EnsureLoaded();
                var units = (UnitsService)FormatterServices.GetUninitializedObject(typeof(UnitsService));
                units.VariablesHandler = new FullVariablesHandler();
                Func<DscTest> newTest = () => new DscTest(tests, Dispatcher.CurrentDispatcher, units, dsc, application, MercuryTestStatus.Design);
                // The DSC's test service writes and reads a test's copy (its constructor reads WPF's Application.Current).
                var service = (DscTestService)FormatterServices.GetUninitializedObject(typeof(DscTestService));
                tests = Service.Of<ITestService>(new Dictionary<string, Func<object[], object>>
                {
                    ["CreateNew"] = _ => newTest(), ["get_TriosPluginDelegate"] = _ => trios, ["get_InstrumentService"] = _ => dsc,
                    ["WriteTest"] = call => service.WriteTest((ITest)call[0], (IWriter)call[1], call[2]),
                    ["ReadTest"] = call => service.ReadTest((ITest)call[0], (BinaryReader)call[1]),
                });
                FieldInfo singleton = typeof(BootstrapperSingleton).GetField("_theBootstrapper", BindingFlags.Static | BindingFlags.NonPublic);
                object started = singleton.GetValue(null);
                var bootstrapper = FormatterServices.GetUninitializedObject(typeof(CalroVex.MercuryDscBootstrapper.Bootstrapper));
                execution = execution ?? new Dictionary<string, Func<object[], object>>();
                execution["get_CurrentTest"] = _ => current;
                Set(bootstrapper, "_theExecutionService", Service.Of<IExecutionService>(execution));
                Set(bootstrapper, "_theCalibrationService", Service.Of<ICalibrationService>());
                Set(bootstrapper, "<TestService>k__BackingField", tests);
                Set(bootstrapper, "<NotificationService>k__BackingField", Service.Of<INotificationService>());
                Set(bootstrapper, "<ApplicationService>k__BackingField", application);
                Set(bootstrapper, "<UnitsService>k__BackingField", units);
                singleton.SetValue(null, bootstrapper);
                // The results manager's answer to a run's new results: a document of its file.
                trios.NewResults += (sender, e) => new ResultsDoc(e.Results, trios);
                try
                {
                    OptionsDialogTests.WithApp(host, (settings, prefs) => body(trios, () => current = newTest(), host));
                }
                finally
                {
                    singleton.SetValue(null, started);
                    dsc.Disconnect();
                }
            }
        }

        /// <summary>A run of the test's procedure: each segment's record, then points of every signal of its signal section.</summary>
        private static ResultsFileMercury Run(TriosMercuryDSCInstrument trios, DscTest test, IMercuryProcedure procedure, string name, int points)
        {
            test.AbsoluteFilePath = name;
            Call(trios, "AboutToStartTest", test);
            Call(trios, "ProcedureStart", procedure, false);
            float time = 0;
            var dsc = trios.TheMercuryInstrument;
            foreach (IMercurySegment segment in procedure)
            {
                var data = InstrumentItemBase.ToBinary((IInstrumentItemBinaryWritable)segment, dsc.InstrumentProtocolVersion);
                Call(trios, "ProcessRecord", new MercurySgmtRecord(DSCInstrumentItemSegmentFactory.Instance)
                {
                    Tag = "SGMT", Data = data, Length = data.Count,
                    InstrumentItemPersistenceContraints = new InstrumentItemPersistenceContraints(dsc.Cortex.CommonIDDVersion, dsc.InstrumentProtocolVersion),
                }, null, true);
                for (int i = 0; i < points; i++, time += 6)
                {
                    var values = procedure.SignalSection.Select((signal, column) => column == 0 ? time : 25 + time / 6 + column).SelectMany(BitConverter.GetBytes).ToList();
                    Call(trios, "ProcessRecord", new MercuryDataRecord { Tag = "DATA", Data = values, Length = values.Count }, null, true);
                }
            }
            var file = (ResultsFileMercury)trios.Results;
            Call(trios, "ProcedureEnd", null, new MercuryProcedureStatus { ProcedureEndStatus = MercuryProcedureEndStatus.Complete });
            return file;
        }

        /// <summary>Job: a DSC standard run, from its start to its results file and the file's first save.</summary>
        [Fact]
        public void ADscRunMakesItsResultsFileAndSavesIt()
        {
            WithRun((trios, newTest, host) =>
            {
                var test = newTest();
                test.TestType = MercuryProcedureType.StandardRamp;
                test.SampleName = "indium";
                // Its segments' values, as the program's units service shows them.
                var ramp = Assert.IsType<RampSegment>(test.Procedure.Segments[1]);
                Assert.Equal(new[] { "-180.000", "10.00", "600.000" }, new[] { ((SegmentType1)test.Procedure.Segments[0]).Value, ramp.Value, ramp.Value2 });
                var procedure = test.ToInstrument(false);
                Assert.Equal(2, procedure.Count);
                Assert.Equal((int)CalroVex.InstrumentMercuryTypesDsc.DSCSignalIds.ExperimentTimeSeconds, procedure.SignalSection[0]);

                var file = Run(trios, test, procedure, Path.Combine(host.Folder, "run1"), 3);
                Assert.Equal("indium", ((SampleThermal)file.Sample).Name);
                Assert.Equal(2, file.Count);
                foreach (var zone in file)
                {
                    Assert.Equal(3, zone.Matrix.PointCount);
                    Assert.Equal(12.0, zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 2) - zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0));
                }
                // The heat flow, reported in mW (the third signal: 27 at the first point), is stored in W.
                Assert.Equal(0.027, file[0].Matrix.GetDouble(VariableConstants.HeatFlow, 0), 6);
                // Named from the test, as the first auto-save wrote it (the final save stops at 062's WriteFile, Windows' own).
                Assert.True(File.Exists(Path.Combine(host.Folder, "run1")));
            });
        }

        /// <summary>
        /// Job (issue 117): a DSC reconnected while the stand-in runs its procedure in Test (the
        /// preamble sent as the execution service sends it, here an empty one), resumed as 101's
        /// TriosMercuryCommonInstrument resumes it once the application is up: the execution
        /// service is asked to resume the instrument's procedure.
        /// </summary>
        [Fact]
        public void AMercuryReconnectedWhileItsRunIsInTestResumesIt()
        {
            IMercuryProcedure resumed = null;
            WithRun((trios, newTest, host) =>
            {
                var dsc = (DSCInstrument)trios.TheMercuryInstrument;
                var run = new DSCStandardCustomProcedure();
                run.Add(new MercuryIsothermalSegment(600f));
                var preamble = new MercuryProcedurePreamble(true);
                Assert.Equal(InstrumentCommandResult.Success, dsc.SetProcedureBlocking(run, preamble, preamble).Result);
                Assert.Equal(InstrumentCommandResult.Success, dsc.StartProcedureBlocking().Result);
                dsc.Disconnect();
                var again = new DSCInstrument();
                var connect = Task.Run(() => again.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
                Assert.True(connect.Wait(30000), "the reconnect did not finish");
                Assert.Equal(MercuryProcedureRunStatus.Test, again.Cortex.ProcedureRunStatus);
                Set(trios, "_theMercuryInstrument", again);

                Call(trios, "TheApplicationServiceOnPropertyChanged", null, new PropertyChangedEventArgs("ApplicationInitialized"));
                again.Disconnect();
                Assert.Equal(run.ProcedureGuid, resumed?.ProcedureGuid);
            }, new Dictionary<string, Func<object[], object>> { ["ResumeProcedure"] = call => { resumed = (IMercuryProcedure)call[0]; return null; } },
               new Dictionary<string, Func<object[], object>> { ["get_ApplicationInitialized"] = _ => true });
        }

        /// <summary>Job: two T-zero runs (bare cell and sapphire) and the analysis of them, which makes its calibration summary.</summary>
        [Fact]
        public void ATZeroRunsAnalysisMakesItsCalibrationSummary()
        {
            WithRun((trios, newTest, host) =>
            {
                var files = new List<IResultsFile>();
                foreach (double mass in new[] { 0.0, 25000.0 })
                {
                    var test = newTest();
                    test.TestType = MercuryProcedureType.CalibrationTzero;
                    test.SamplePan.SampleMass.DoubleValue = mass;
                    test.ReferencePan.SampleMass.DoubleValue = mass;
                    var file = Run(trios, test, test.ToInstrument(false), Path.Combine(host.Folder, "tzero" + mass), 110);
                    Assert.Equal(MercuryProcedureType.CalibrationTzero, file.TestObject.TestType);
                    Assert.Equal(4, file[2].RampType);
                    files.Add(file);
                }

                var transformation = new MercuryTZeroTransformation();
                Assert.True(transformation.CanTransform(files), transformation.LastResult.ToString());
                var analysis = (ResultsFileMercuryCalAnalysis)Assert.Single(transformation.Transform(files, out _));
                Assert.True(transformation.SetAnalysisSummarries(analysis, trios));
                Assert.IsType<DscCalData>(analysis.AnalysisSummaries.Last());
            });
        }
    }
}
