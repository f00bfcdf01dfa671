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
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTypesSdt;
using CalroVex.InstrumentMercuryTypesTga;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.InstrumentTriosMercuryTGA;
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
using CalroVex.MercurySDTTestService;
using CalroVex.MercuryTGATestService;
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
    /// A Mercury DSC run from its start to its saved file, and a T-zero run's calibration analysis:
    /// 101's TriosMercuryCommonInstrument called as the execution service calls it
    /// (AboutToStartTest, ProcedureStart, ProcessRecord for the segment and data records in the
    /// signal section's order, ProcedureEnd). Mono goes no higher: the Trios instrument is one whose
    /// constructor has not run (see MercuryRunTests), holding the connected DSC, the program's signals
    /// service (its constructor reads WPF's Application.Current) filled by the DSC's own table, and
    /// 118's DscTest, which shows its values through the program's units service (made as the signals
    /// service is); the other services, whose base is the same, answer with a default unless named.
    /// The bootstrapper's type holds WPF types, answered as the AR tests answer them, so the class
    /// runs in its own process (tests/run). A TGA's and an SDT's run go the same way, through their
    /// own instrument, Trios instrument, test, test service, bootstrapper and table.
    /// </summary>
    [Collection("MainApp")]
    public class MercuryRunFileTests
    {
        // An opened file's views: the experiment tab's type names WPF's Panel.
        static MercuryRunFileTests() { ArInstrumentTests.AnswerPresentationFramework("System.Windows.Controls.Panel"); }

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
            Dictionary<string, Func<object[], object>> execution = null, Dictionary<string, Func<object[], object>> applicationAnswers = null) =>
            WithRun<DSCInstrument, TriosMercuryDSCInstrument, DscTest, DscTestService, CalroVex.MercuryDscBootstrapper.Bootstrapper>(
                "DSC", DscSignalToVariableDictionary.PopulateSignalToVariableDictionary, body, execution, applicationAnswers);

        /// <summary>Runs the body with the instrument of the type connected to the stand-in, its Trios instrument (its signals service filled by its own table) and the run's services.</summary>
        private static void WithRun<TInstrument, TTrios, TTest, TTestService, TBootstrapper>(string kind, Action populate, Action<TTrios, Func<TTest>, JobsHost> body,
            Dictionary<string, Func<object[], object>> execution = null, Dictionary<string, Func<object[], object>> applicationAnswers = null)
            where TInstrument : CalroVex.InstrumentMercury.MercuryInstrument, new() where TTrios : TriosMercuryCommonInstrument where TTest : CalroVex.MercuryCommonTestService.Model.Test
        {
            using (var host = new RunHost())
            using (new MercuryInstrumentStandIn(Address, kind))
            {
                var dsc = new TInstrument();
                var connect = Task.Run(() => dsc.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
                Assert.True(connect.Wait(30000), "the connect did not finish");
                Assert.Equal(InstrumentConnectResult.Ok, connect.Result);

                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TTrios).TypeHandle);
                var trios = (TTrios)FormatterServices.GetUninitializedObject(typeof(TTrios));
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
                populate();
                Set(trios, "_theSignalsService", signals);

                TTest current = null;
                ITestService tests = null;
                // The program's units service (its base's constructor reads WPF's Application.Current).
                ThermalCommonVariablesLoader.Instance.EnsureLoaded();
                var units = (UnitsService)FormatterServices.GetUninitializedObject(typeof(UnitsService));
                units.VariablesHandler = new FullVariablesHandler();
                Func<TTest> newTest = () => (TTest)Activator.CreateInstance(typeof(TTest), tests, Dispatcher.CurrentDispatcher, units, dsc, application, MercuryTestStatus.Design);
                // The instrument's test service writes and reads a test's copy (its constructor reads WPF's Application.Current).
                var service = (CalroVex.MercuryCommonTestService.Model.TestService)FormatterServices.GetUninitializedObject(typeof(TTestService));
                tests = Service.Of<ITestService>(new Dictionary<string, Func<object[], object>>
                {
                    ["CreateNew"] = _ => newTest(), ["get_TriosPluginDelegate"] = _ => trios, ["get_InstrumentService"] = _ => dsc,
                    ["WriteTest"] = call => service.WriteTest((ITest)call[0], (IWriter)call[1], call[2]),
                    ["ReadTest"] = call => service.ReadTest((ITest)call[0], (BinaryReader)call[1]),
                });
                FieldInfo singleton = typeof(BootstrapperSingleton).GetField("_theBootstrapper", BindingFlags.Static | BindingFlags.NonPublic);
                object started = singleton.GetValue(null);
                var bootstrapper = FormatterServices.GetUninitializedObject(typeof(TBootstrapper));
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

        /// <summary>A run of the test's procedure: the instrument's get records, then each segment's record and points of every signal of its signal section.</summary>
        private static ResultsFileMercury Run(TriosMercuryCommonInstrument trios, CalroVex.MercuryCommonTestService.Model.Test test, IMercuryProcedure procedure, string name, int points,
            Func<int, float, float?> value = null, float step = 6, params MercuryRecord[] gets)
        {
            test.AbsoluteFilePath = name;
            Call(trios, "AboutToStartTest", test);
            Call(trios, "ProcedureStart", procedure, false);
            float time = 0;
            var dsc = trios.TheMercuryInstrument;
            foreach (var get in gets)
                Call(trios, "ProcessRecord", get, null, true);
            foreach (IMercurySegment segment in procedure)
            {
                var data = InstrumentItemBase.ToBinary((IInstrumentItemBinaryWritable)segment, dsc.InstrumentProtocolVersion);
                Call(trios, "ProcessRecord", new MercurySgmtRecord(dsc.SegmentFactory)
                {
                    Tag = "SGMT", Data = data, Length = data.Count,
                    InstrumentItemPersistenceContraints = new InstrumentItemPersistenceContraints(dsc.Cortex.CommonIDDVersion, dsc.InstrumentProtocolVersion),
                }, null, true);
                for (int i = 0; i < points; i++, time += step)
                {
                    var values = procedure.SignalSection.Select((signal, column) => column == 0 ? time : value?.Invoke(signal, time) ?? 25 + time / 6 + column).SelectMany(BitConverter.GetBytes).ToList();
                    Call(trios, "ProcessRecord", new MercuryDataRecord { Tag = "DATA", Data = values, Length = values.Count }, null, true);
                }
            }
            var file = (ResultsFileMercury)trios.Results;
            Call(trios, "ProcedureEnd", null, new MercuryProcedureStatus { ProcedureEndStatus = MercuryProcedureEndStatus.Complete });
            return file;
        }

        /// <summary>A get record the instrument sends at a run's start: its substatus and the response.</summary>
        private static MercuryRecord Get(uint substatus, Action<BinaryWriter> response)
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream)) { writer.Write(substatus); response(writer); }
            var data = stream.ToArray().ToList();
            return new MercuryGetRecord { Tag = "GET ", Data = data, Length = data.Count };
        }

        /// <summary>Job: a DSC standard run, from its start to its results file and the file's first save, which opens again.</summary>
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
                test.SamplePan.SampleMass.DoubleValue = 5000;
                var procedure = test.ToInstrument(false);
                Assert.Equal(2, procedure.Count);
                Assert.Equal((int)CalroVex.InstrumentMercuryTypesDsc.DSCSignalIds.ExperimentTimeSeconds, procedure.SignalSection[0]);

                var file = Run(trios, test, procedure, Path.Combine(host.Folder, "run1.tri"), 3);
                Assert.Equal("indium", ((SampleThermal)file.Sample).Name);
                Assert.Equal(2, file.Count);
                foreach (var zone in file)
                {
                    Assert.Equal(3, zone.Matrix.PointCount);
                    Assert.Equal(12.0, zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 2) - zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0));
                }
                // The heat flow, reported in mW (the third signal: 27 at the first point), is stored in W.
                Assert.Equal(0.027, file[0].Matrix.GetDouble(VariableConstants.HeatFlow, 0), 6);
                // Its normalized heat flow is the heat flow over the sample's mass (5000 mg, 0.005 kg).
                Assert.Equal(0.027 / 0.005, file[0].Matrix.GetDouble(ThermalVariableConstants.NormalizedHeatFlow, 0), 6);
                // Named from the test, as the first auto-save wrote it.
                Assert.True(File.Exists(Path.Combine(host.Folder, "run1.tri")));
                // Opened again as the program opens a document, the instrument given the user interface its factory hands it (the
                // document's views): its zones hold their points (their backups, with stored columns only, read back).
                Set(trios, "<UIHandler>k__BackingField", new CalroVex.Mercury.DSCUI.MercuryInstrumentDSCUI { Instrument = trios });
                var doc = new ResultsDoc();
                Assert.True(doc.Load(Path.Combine(host.Folder, "run1.tri"), new CalroVex.CommonComponents.General.FastSerialization.FastSerializationLog()));
                Assert.Equal(new[] { 3, 3 }, doc.Results.Select(zone => zone.Matrix.PointCount));
                Assert.Equal(0.027 / 0.005, doc.Results[0].Matrix.GetDouble(ThermalVariableConstants.NormalizedHeatFlow, 0), 6);
            });
        }

        /// <summary>
        /// Job: a DSC reconnected while the stand-in runs its procedure in Test (the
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

        /// <summary>Runs the body with the TGA connected to the stand-in, its Trios instrument and the run's services.</summary>
        private static void WithTga(Action<TriosMercuryTgaInstrument, Func<TgaTest>, JobsHost> body) =>
            WithRun<TGAInstrument, TriosMercuryTgaInstrument, TgaTest, TgaTestService, CalroVex.MercuryTgaBootstrapper.Bootstrapper>(
                "TGA", TgaSignalToVariableDictionary.PopulateSignalToVariableDictionary, body);

        /// <summary>The value Run gave a signal of the procedure at a point of the zone.</summary>
        private static double Sent(IMercuryProcedure procedure, int signal, IResultsZone zone, int point) =>
            25 + zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, point) / 6 + procedure.SignalSection.ToList().IndexOf(signal);

        /// <summary>
        /// Job: a TGA run's file holds its temperature and weight, held in the unit of the sample's size (kg):
        /// a sample typed as 12 mg, its weight sent falling from 12 to 11.4 mg, has Weight % from 100 to 95 and its weight shown in mg as sent.
        /// </summary>
        [Fact]
        public void ATgaRunsFileHoldsTemperatureWeightAndWeightPercent()
        {
            WithTga((trios, newTest, host) =>
            {
                var test = newTest();
                test.TestType = MercuryProcedureType.StandardTGRamp;
                test.SampleName = "copper sulfate pentahydrate";
                test.SamplePan.SampleMass.DoubleValue = 12; // mg, as the sample field takes it
                var procedure = test.ToInstrument(false);
                float end = 6 * (procedure.Count * 3 - 1);
                Func<double, double> sent = time => 12 - 0.6 * time / end;
                var file = Run(trios, test, procedure, Path.Combine(host.Folder, "tga"), 3,
                    (signal, time) => signal == (int)TgaSignalIds.IdSampleDisplayWeight_mg ? (float)sent(time) : (float?)null);
                IVariablePreferences mg = ConverterManager.Instance.CreateDefaultPreferences();
                mg["Weight"] = "milligrams";
                var weight = host.VariablesHandler.GetVariable(ThermalVariableConstants.Weight);
                var percents = new List<double>();
                foreach (var zone in file)
                    for (int i = 0; i < zone.Matrix.PointCount; i++)
                    {
                        double time = zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, i);
                        Assert.Equal(Sent(procedure, (int)TgaSignalIds.IdSampleDisplayTemperature_C, zone, i), zone.Matrix.GetDouble(VariableConstants.Temperature, i), 3);
                        Assert.Equal(sent(time), weight.ConvertToDisplay(zone.Matrix.GetDouble(ThermalVariableConstants.Weight, i), mg, null), 4);
                        percents.Add(zone.Matrix.GetDouble(ThermalVariableConstants.WeightPercent, i));
                        Assert.Equal(sent(time) * 100 / 12, percents.Last(), 3);
                    }
                Assert.Equal(new[] { 100.0, 95.0 }, new[] { percents.First(), percents.Last() }.Select(p => Math.Round(p, 3)));
            });
        }

        /// <summary>Job: a TGA Curie calibration run (with a Curie standard) passes its analysis's check.</summary>
        [Fact]
        public void ATgaCurieCalibrationRunPassesItsAnalysissCheck()
        {
            WithTga((trios, newTest, host) =>
            {
                var test = newTest();
                test.TestType = MercuryProcedureType.CalibrationCurie;
                test.Standard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Alumel, "Alumel", 152.6f, true);
                var files = new List<IResultsFile> { Run(trios, test, test.ToInstrument(false), Path.Combine(host.Folder, "curie"), 210) };
                var transformation = new CalroVex.InstrumentTriosMercuryTGA.CalibrationTransforms.MercuryTempCalSetTransformationTga();
                Assert.True(transformation.CanTransform(files), transformation.LastResult.ToString());
            });
        }

        /// <summary>
        /// Job: an SDT run's file holds its time, temperature, weight and heat flow; a ramp's sample size is the
        /// sample mass typed in its test, and its Weight % is the weight's percent of it.
        /// </summary>
        [Fact]
        public void AnSdtRunsFileHoldsTimeTemperatureWeightHeatFlowAndWeightPercentOfItsTypedMass()
        {
            WithRun<SDTInstrument, TriosMercurySdtInstrument, SdtTest, SdtTestService, CalroVex.MercurySdtBootstrapper.Bootstrapper>(
                "SDT", SdtSignalToVariableDictionary.PopulateSignalToVariableDictionary, (trios, newTest, host) =>
            {
                var test = newTest();
                test.TestType = MercuryProcedureType.StandardRamp;
                test.SampleMassCal.DoubleValue = 40; // mg
                var procedure = test.ToInstrument(false);
                // The initial weight the instrument weighs (mg, as SDTCmdGetInitialWeightResponse reads it); a ramp's sample size is the typed mass.
                var file = Run(trios, test, procedure, Path.Combine(host.Folder, "sdt"), 3, null, 6,
                    Get((uint)CalroVex.InstrumentTriosMercurySDT.Sdt.GetSubstatus.InitialWeight, writer => writer.Write(38f)));
                Assert.Equal(40e-6, ((SampleThermal)file.Sample).SampleSize, 12);
                foreach (var each in file)
                    Assert.Equal(each.Matrix.GetDouble(ThermalVariableConstants.Weight, 1) * 100 / 40e-6, each.Matrix.GetDouble(ThermalVariableConstants.WeightPercent, 1), 6);
                var zone = file.Last();
                Assert.Equal(6.0, zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 2) - zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 1));
                Assert.Equal(Sent(procedure, (int)SdtSignalIds.TemperatureFractionalDegreesCelsius, zone, 1), zone.Matrix.GetDouble(VariableConstants.Temperature, 1), 3);
                // The weight, reported in mg, is held in kg, the unit of the sample's size.
                Assert.Equal(Sent(procedure, (int)SdtSignalIds.Weight, zone, 1) / 1e6, zone.Matrix.GetDouble(ThermalVariableConstants.Weight, 1), 10);
                Assert.Equal(Sent(procedure, (int)SdtSignalIds.CalibratedHeatFlowMw, zone, 1) / 1000, zone.Matrix.GetDouble(VariableConstants.HeatFlow, 1), 6);
            });
        }

        /// <summary>
        /// Job: an SDT weight calibration's empty and weighted runs (a single ramp, recording the sample's raw temperature the
        /// analysis reads) that end at 280 °C are too short for its analysis: its upper fit point, 100 °C below the end, lies
        /// at 180 °C, below the lower one at 200 °C.
        /// </summary>
        [Fact]
        public void AnSdtWeightCalibrationsRunsEndingAt280DegreesAreTooShortForItsAnalysis()
        {
            WithRun<SDTInstrument, TriosMercurySdtInstrument, SdtTest, SdtTestService, CalroVex.MercurySdtBootstrapper.Bootstrapper>(
                "SDT", SdtSignalToVariableDictionary.PopulateSignalToVariableDictionary, (trios, newTest, host) =>
            {
                var files = new List<IResultsFile>();
                foreach (double mass in new[] { 0.0, 20.0 }) // mg: the empty run, then the weighted one
                {
                    var test = newTest();
                    test.TestType = MercuryProcedureType.CalibrationWeightCalibration;
                    test.SampleMassCal.DoubleValue = mass;
                    test.ReferenceMassCal.DoubleValue = mass;
                    test.Procedure.Segments.RemoveAt(0);
                    test.Procedure.Signals = test.Procedure.Signals.Append(new KeyValuePair<int, string>(25, "Sample Temperature Raw")).ToArray();
                    // A point every 10 s at 1 °C/s, from 30 to 280 °C; the instrument reports a Platinel thermocouple.
                    var file = Run(trios, test, test.ToInstrument(false), Path.Combine(host.Folder, "weight" + mass), 26,
                        (signal, time) => signal == 103 || signal == 25 || signal == 15 ? 30 + time : (float?)null, 10,
                        Get(0x03000002, writer => writer.Write((int)MercuryThermocoupleTypeEnum.Platinel)));
                    Assert.Equal(280.0, file[0].Matrix.GetDouble(ThermalVariableConstants.SampleTempRawC, 25));
                    files.Add(file);
                }
                var transformation = new CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms.SdtMercuryWeightCalTransformation();
                Assert.False(transformation.CanTransform(files), transformation.LastResult.ToString());
                Assert.Equal(CalroVex.ThermalCommon.Calibration.AutoCalResult.NotEnoughData, transformation.LastResult);
            });
        }

        /// <summary>Job: a DSC temperature calibration's run of indium (its data holding the melt) passes its analysis's check and makes its calibration.</summary>
        [Fact]
        public void ADscTemperatureCalibrationRunOfIndiumMakesItsCalibration()
        {
            WithRun((trios, newTest, host) =>
            {
                var test = newTest();
                test.TestType = MercuryProcedureType.CalibrationTemperature;
                test.SamplePan.SampleMass.DoubleValue = 5; // mg
                test.Standard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, "Indium", 156.6f, 28.710f);
                // The heat flow type and T-zero calibration the instrument reports at the run's start.
                var dsc = trios.TheMercuryInstrument;
                // A point a second: the sample holds at 100 °C, then ramps at 10 °C/min. Its uncalibrated temperature reads the
                // melt's onset at 155.9 °C; the melt takes 7.98 mW at its peak (3 °C on) and ends 3 °C later: 0.5 × 36 s × 7.98 mW
                // over 5 mg is 28.7 J/g. The liquid's heat flow lies 20 µW below the solid's.
                Func<int, float, float?> melt = (signal, time) =>
                {
                    float temperature = 100 + Math.Max(0, time - 450) / 6;
                    if (signal == (int)CalroVex.InstrumentMercuryTypesDsc.DSCSignalIds.SamplePanTcUncalib || signal == (int)CalroVex.InstrumentMercuryTypesDsc.DSCSignalIds.SampleTcUncalib)
                        return temperature;
                    return -7.98f * Math.Max(0, 1 - Math.Abs(temperature - 158.9f) / 3) - (temperature > 155.9f ? 0.02f : 0);
                };
                var files = new List<IResultsFile> { Run(trios, test, test.ToInstrument(false), Path.Combine(host.Folder, "tempcal"), 450, melt, 1,
                    Get(0x0100000A, writer => writer.Write((uint)MercuryHeatFlowType.HeatFlowT4P)),
                    Get(0x01000002, writer => new DSCCmdGetTZeroCalibrationResponse { GUID = Guid.NewGuid() }.WriteToBinary(writer, dsc.InstrumentProtocolVersion))) };
                var transformation = new CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.MercuryTempCalSetTransformationDsc();
                Assert.True(transformation.CanTransform(files), transformation.LastResult.ToString());
                // The analysis reads the rate of the run's ramp (°C/s).
                Assert.Equal(10.0 / 60, CalroVex.Mercury.General.Transformations.MercuryTempCalKCellAnalysisHelper.GetRampRate((ResultsFileMercury)files[0]), 6);

                var calibration = Assert.Single(transformation.Transform(files, out _));
                Assert.Equal(CalroVex.ThermalCommon.Calibration.AutoCalResult.Completed, transformation.LastResult);
                var rows = (Dictionary<DefaultStandardsEnum, List<CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis>>)((ResultsFile)calibration).MetadataEx["TempCalRows"];
                var row = Assert.Single(rows[DefaultStandardsEnum.Indium]);
                // Its row holds the onset of the melt in the uncalibrated temperature and the enthalpy per gram (J/g), for T4P and T1.
                foreach (var type in new[] { MercuryHeatFlowType.HeatFlowT4P, MercuryHeatFlowType.T1 })
                {
                    Assert.Equal(155.9, row.TempMeasured[type].Float, 0.05);
                    Assert.Equal(28.71, row.KCellMeasured[type].Float, 0.1);
                }
            });
        }

        /// <summary>Job: a DSC temperature calibration's run whose heat flow type record does not read is not offered for calibration.</summary>
        [Fact]
        public void ADscTemperatureCalibrationRunWithAnUnreadableHeatFlowTypeIsNotOffered()
        {
            WithRun((trios, newTest, host) =>
            {
                var test = newTest();
                test.TestType = MercuryProcedureType.CalibrationTemperature;
                test.Standard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, "Indium", 156.6f, 28.710f);
                // The heat flow type record ends before its type; the T-zero calibration reads.
                var files = new List<IResultsFile> { Run(trios, test, test.ToInstrument(false), Path.Combine(host.Folder, "tempcal"), 450, (signal, time) => 100 + time / 6, 1,
                    Get(0x0100000A, writer => { }),
                    Get(0x01000002, writer => new DSCCmdGetTZeroCalibrationResponse { GUID = Guid.NewGuid() }.WriteToBinary(writer, trios.TheMercuryInstrument.InstrumentProtocolVersion))) };
                var transformation = new CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.MercuryTempCalSetTransformationDsc();
                Assert.False(transformation.CanTransform(files));
                Assert.Equal(CalroVex.ThermalCommon.Calibration.AutoCalResult.UserDataMissingRequired, transformation.LastResult);
            });
        }

        /// <summary>Job: a multi-sample T-zero run's file holds the A, B, C and reference variables its analysis reads.</summary>
        [Fact]
        public void AMultiSampleTZeroRunsFileHoldsThePerSampleVariables()
        {
            WithRun((trios, newTest, host) =>
            {
                CalroVex.InstrumentTriosMercuryDSCMultiSample.MultiDscSignalToVariableDictionary.PopulateSignalToVariableDictionary();
                var test = newTest();
                test.TestType = MercuryProcedureType.CalibrationTzero;
                // The multi-sample instrument's T-zero procedure, with the signals the DSC attaches to every procedure.
                var procedure = new CalroVex.InstrumentMercuryDSCMultiSample.ProcedureClasses.Calibrations.DSCTZeroMultiSampleCalibrationProcedure(trios.TheMercuryInstrument);
                typeof(DSCInstrument).GetMethod("AttachDefaultProcedureSignals", Private).Invoke(trios.TheMercuryInstrument, new object[] { procedure });
                var zone = Run(trios, test, procedure, Path.Combine(host.Folder, "tzero"), 3).Last();
                Assert.All(CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms.Tzero.MercuryTzeroMultiSampleTransformation.StaticRequiredSignals,
                    variable => Assert.True(zone.Matrix.ContainsVariable(variable), variable.ToString()));
            });
        }

        /// <summary>Job: a multi-sample DSC standard run makes its multi-sample results file, its header holding sample B's name and the positions used.</summary>
        [Fact]
        public void AMultiSampleDscRunMakesItsFileWithSampleBsName()
        {
            WithRun<CalroVex.InstrumentMercuryDSCMultiSample.DSCMultiSampleInstrument, CalroVex.InstrumentTriosMercuryDSCMultiSample.TriosMercuryDSCMultiSampleInstrument, DscTest, DscTestService, CalroVex.MercuryDscBootstrapper.Bootstrapper>(
                "DSC", CalroVex.InstrumentTriosMercuryDSCMultiSample.MultiDscSignalToVariableDictionary.PopulateSignalToVariableDictionary, (trios, newTest, host) =>
            {
                var test = newTest();
                test.TestType = MercuryProcedureType.StandardRamp;
                test.SampleName = "indium";
                test.SampleBName = "tin";
                var positions = (IDscProcedure)test.Procedure;
                positions.UseSampleA = true;
                positions.UseSampleB = true;
                positions.UseSampleC = false;
                var file = Run(trios, test, test.ToInstrument(false), Path.Combine(host.Folder, "multi"), 3);
                Assert.IsType<CalroVex.InstrumentTriosMercuryDSCMultiSample.ResultsFileMercuryDscMultiSample>(file);
                var sample = Assert.IsType<X3Sample>(file.Sample);
                Assert.Equal(new object[] { "indium", "tin", true, true, false }, new object[] { sample.Name, sample.BName, sample.UseSampleA, sample.UseSampleB, sample.UseSampleC });
            });
        }

        /// <summary>
        /// Job: a test type filled down the test list copies the current test's procedure into each other row
        /// (DesignViewModel), its sample positions with it: a row using A only, given a procedure using C only, uses C only.
        /// </summary>
        [Fact]
        public void AProcedureCopiedIntoAnotherTestTakesItsSamplePositions()
        {
            WithRun((trios, newTest, host) =>
            {
                var current = newTest();
                var positions = (IDscProcedure)current.Procedure;
                positions.UseSampleC = true;
                positions.UseSampleA = false;
                var t = newTest();
                var row = (IDscProcedure)t.Procedure;
                Assert.Equal(new[] { true, false, false }, new[] { row.UseSampleA, row.UseSampleB, row.UseSampleC });
                t.Procedure.CopyFrom(current.Procedure);
                Assert.Equal(new[] { false, false, true }, new[] { row.UseSampleA, row.UseSampleB, row.UseSampleC });
            });
        }

        /// <summary>Job: a sorption isotherm of two TMA RH humidity-step runs (053's StepIsoTransformation, as the TMA RH's
        /// transformation runs it on their documents) gives each run's document the line graph of its new zones. The graph's
        /// settings are made by its tab, which names WPF types: answered here as for the opened files' views.</summary>
        [Fact]
        public void ASorptionIsothermOfTwoRunsGivesEachRunTheGraphOfItsZones()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var files = new List<IResultsFile>();
            for (int run = 0; run < 2; run++)
            {
                var file = new ResultsFile { InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.TriosTMARH };
                file.CreateDefaultObjects();
                var zone = file.AddZone(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.TmaRHSorptionIsotherm);
                zone.ScalarPool[ThermalScalarIds.SegmentId].SetValue(196612u);
                foreach (var variable in new[] { VariableConstants.ExperimentTimeSeconds, ThermalVariableConstants.IdChamberHumidityControlPoint_RH,
                    ThermalVariableConstants.IdDimensionChange_um, ThermalVariableConstants.IdLength_um, ThermalVariableConstants.IdFepStrain_Percent })
                    zone.Matrix.AddVariable(variable);
                // A point a second: 60 s holds at 10, 20 and 30 %RH.
                zone.Matrix.AddPoint(180);
                for (int i = 0; i < 180; i++)
                {
                    zone.Matrix.SetValue(VariableConstants.ExperimentTimeSeconds, i, i);
                    zone.Matrix.SetValue(ThermalVariableConstants.IdChamberHumidityControlPoint_RH, i, 10 + 10 * (i / 60));
                    foreach (var variable in new[] { ThermalVariableConstants.IdDimensionChange_um, ThermalVariableConstants.IdLength_um, ThermalVariableConstants.IdFepStrain_Percent })
                        zone.Matrix.SetValue(variable, i, i / 60);
                }
                new ResultsDoc(file, null);
                files.Add(file);
            }

            // The graphs' settings are read from the user's folder.
            OptionsDialogTests.WithApp(host, (settings, prefs) =>
            {
                EuphylliaAppWrap.Instance.UserDirectory = host.Folder;
                var transformation = new CalroVex.InstrumentTriosTmaRH.Transforms.SorptionIsothermTmaRHTransformation();
                Assert.True(transformation.CanTransform(files));
                Assert.Null(transformation.Transform(files, out _));
                Assert.All(files, file => Assert.Single(transformation.DefaultViews.AdditionalViewSettings[file]));
            });
        }

        /// <summary>The TMA's signals 94 and 95, the modulated temperature's amplitude and its filtered form, are shown each as its own variable.</summary>
        [Fact]
        public void TheTmasModulatedTemperatureAmplitudeAndItsFilteredFormAreVariablesOfTheirOwn()
        {
            using var host = new JobsHost();
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            var signals = (SignalsService)FormatterServices.GetUninitializedObject(typeof(SignalsService));
            Set(signals, "_lock", new object());
            Set(signals, "_signals", new Dictionary<MercuryInstrumentTypes, Dictionary<int, IMercuryVariable>>());
            var locator = new Locator { Services = { [typeof(ISignalsService)] = signals } };
            ServiceLocator.SetLocatorProvider(() => locator);
            CalroVex.InstrumentTriosTma.TmaSignalToVariableDictionary.PopulateSignalToVariableDictionary();
            Assert.Equal(ThermalVariableConstants.IdModulatedTemperatureAmplitude, signals.Find(MercuryInstrumentTypes.MercuryTma, 94).VariableDisplay.Id);
            Assert.Equal(ThermalVariableConstants.IdModulatedTemperatureAmplitudeFilt, signals.Find(MercuryInstrumentTypes.MercuryTma, 95).VariableDisplay?.Id);
        }
    }
}
