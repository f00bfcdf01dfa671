using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Stubs;
using CalroVex.Tests.MainProgram;
using CalroVex.ThermalGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using Xunit;

namespace CalroVex.Tests.Discovery
{
    /// <summary>
    /// The Discovery instruments (083's NGDSC, 207's NGTGA), made by their factories as the main
    /// program makes them, against the XML-RPC instrument stand-in. The instrument stands at
    /// 127.0.0.1, on a free port: the code opens its database (PostgreSQL Logs_8080, which .ci/run
    /// makes for stubs/NetworkInstrument) and its share (\\127.0.0.1\TAShare, the stand-in's folder
    /// under MONO_IOMAP=all) at the instrument's address, and this machine's PostgreSQL listens there.
    /// </summary>
    [Collection("MainApp")]
    public class DiscoveryInstrumentTests : IDisposable
    {
        internal readonly JobsHost host = new JobsHost();
        private ThermalInstrumentStandIn standIn;
        private ThermalInstrument instrument;

        /// <summary>
        /// The main program's form, by the name and with the application object (eu) through which
        /// the XML-RPC library's notices reach the program.
        /// </summary>
        private sealed class EuphylliaMainForm : Form
        {
            public EuphylliaMainForm(JobsHost host)
            {
                Name = "EuphylliaMainForm";
                eu = host;
                ShowInTaskbar = false;
            }

            public object eu { get; }
        }

        public DiscoveryInstrumentTests()
        {
            Dmc.DmcInstrumentTests.RunAsProgram();
            Directory.CreateDirectory("/127.0.0.1/TAShare");
            host.MainForm = new EuphylliaMainForm(host);
            host.MainForm.Show();
            // A user.config written before the instrument share path formats had defaults holds them empty.
            var settings = (SettingsBase)typeof(iiAccessor).Assembly.GetType("CalroVex.ThermalGeneral.Properties.Settings").GetProperty("Default").GetValue(null);
            foreach (SettingsProperty setting in settings.Properties)
                if (setting.Name.StartsWith("Instrument") && setting.Name.EndsWith("Format"))
                    settings[setting.Name] = setting.DefaultValue;
        }

        public void Dispose()
        {
            if (instrument != null)
                TAXmlRpcProxyBase.LogoutFromInstrument(instrument.Startup.GetUrl());
            standIn?.Dispose();
            host.MainForm.Dispose();
            host.Dispose();
        }

        [Fact]
        public void TheTgaRunsASequenceToItsEndAndStopsAnotherEarly()
        {
            RunsASequenceToItsEndAndStopsAnotherEarly(new Instruments.NGTGA.InstrumentFactory(), "NGTGA");
        }

        [Fact]
        public void TheDscRunsASequenceToItsEndAndStopsAnotherEarly()
        {
            RunsASequenceToItsEndAndStopsAnotherEarly(new Instruments.NGDSC.InstrumentFactory(), "NGDSC");
        }

        [Fact]
        public void AnInstrumentAnsweringAnotherSerialNumberIsRefused()
        {
            Exception e = Assert.ThrowsAny<Exception>(() => Connect(new Instruments.NGDSC.InstrumentFactory(), "NGDSC", "SN-OTHER"));
            Assert.Equal(TAXmlRpcProxyBase.INCORRECTINSTSERIALNUMBER, e.Message);
        }

        /// <summary>
        /// A DSC or TGA run's results get their offline instrument from the catalogs' factory, as the results
        /// document gets it when it opens a file (ResultsDocBase.InitializeInstrument), and the
        /// document's XML export, through that instrument's exporter, writes their data.
        /// </summary>
        [Theory]
        [InlineData("NGDSC", ProcedureType.DSCStandard, "Differential Scanning Calorimetry")]
        [InlineData("NGTGA", ProcedureType.TGAStandard, "Thermal Gravimetric Analysis")]
        public void ADiscoveryResultsFileGetsItsOfflineInstrumentAndExportsToXml(string type, ProcedureType procedure, string dataType)
        {
            var results = new ResultsFileThermalNG((InstrumentType)Enum.Parse(typeof(InstrumentType), type));
            results.CreateDefaultObjects();
            ResultsMatrix matrix = ((IResultsZoneMain)results.AddZone(procedure)).Matrix;
            Guid signal = type == "NGDSC" ? VariableConstants.HeatFlow : CalroVex.ThermalCommon.ThermalVariableConstants.Weight;
            foreach (Guid variable in new[] { VariableConstants.TimeSeconds, VariableConstants.Temperature, signal })
                matrix.AddVariable(variable);
            for (int point = 0; point < 3; point++)
            {
                matrix.AddPoint();
                matrix.SetValue(VariableConstants.TimeSeconds, point, 60.0 * point);
                matrix.SetValue(VariableConstants.Temperature, point, 25 + 10.0 * point);
                // The weight is held in kg, and the export shows it in g (0.25 g at the third point).
                matrix.SetValue(signal, point, (type == "NGDSC" ? 0.125 : 0.000125) * point);
            }

            // Offline, the instrument replays what it recorded while it was last connected (recorded
            // afresh when no recording is there).
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalroVex", "InstrumentInfoCache", type + "_RpcOfflineObjectCache.xml"));
            var dlls = new InstrumentDlls(Path.GetDirectoryName(typeof(InstrumentDlls).Assembly.Location));
            dlls.EnsureInitialized();
            Connect(dlls.GetInstrumentFactory(type), type, "SN-" + type).CloseConnection();
            new InstrumentFactory(dlls);
            IInstrument offline = InstrumentFactory.CreateInstrument(results.InstrumentType);
            Assert.Equal($"CalroVex.ElsaFen.{type}.{type.Substring(2)}Instrument", offline.GetType().FullName);
            Assert.False(offline.IsOnline);
            // A new experiment of the DSC, whose instrument has no geometry, and its view: the experiment view
            // (ExperimentDetails) is the instrument's factory's thermal run view, as a data file's.
            Assert.Equal("CalroVex.ThermalGeneral.ThermalRunViewSettings", OpenedFileViewsTests.Reached(new Trios.ResultsDoc((ResultsFile)offline.CreateExperiment(), offline).CreateViewSettings, new CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails.ExperimentDetailsViewSettings()));

            var doc = new Trios.ResultsDoc(results, offline);
            object dataset = doc.GetXmlExportObject(false, XmlExportVariableType.AllResults, new List<int> { 0 }, false, out string styleSheet, out string error);
            Assert.True(dataset != null, error);
            var xml = new StringWriter();
            new XmlSerializer(dataset.GetType()).Serialize(xml, dataset);
            Assert.True(xml.ToString().Contains($"DataType=\"{dataType}\"") && xml.ToString().Contains("45") && xml.ToString().Contains("0.25"), xml.ToString());
            Assert.Equal("TAThermal1html.xsl", styleSheet);
        }

        /// <summary>The run states in which EuphylliaAppWrap's ribbon enables ControlStop.</summary>
        internal static readonly RunState[] StopEnabled = { RunState.Started, RunState.Preparing, RunState.Stopping, RunState.Complete };

        /// <summary>The run states from which EuphylliaAppWrap.OnRunStateChanged ends the online document's run, on a change to Idle.</summary>
        internal static readonly RunState[] RunEndsFrom = { RunState.Running, RunState.Paused, RunState.EndCondition, RunState.MethodComplete, RunState.ExchangingData };

        /// <summary>The program's end-of-run rule (Mono loads no EuphylliaAppWrap) sees a DSC run's end.</summary>
        [Fact]
        public void TheEndOfADscRunIsSeenByTheProgramsEndOfRunRule()
        {
            ThermalInstrument instrument = Connect(new Instruments.NGDSC.InstrumentFactory(), "NGDSC", "SN-NGDSC");
            iiAccessor accessor = instrument.Accessor;
            string file = Path.Combine(host.Folder, "sequence.xml");
            File.WriteAllText(file, Sequence(accessor, Segment(accessor, "Isothermal|Isothermal for {0} min", 0.5)));
            Assert.Single(accessor.InsertSequenceFromXmlFile("ExperimentQueue", file));
            accessor.GetSequence("ExperimentQueue", true);
            accessor.SelectedSequenceGuid = "ExperimentQueue";
            var ends = new List<RunState>();
            instrument.RunStateChanged += (sender, e) => { if (e.NewRunState == RunState.Idle && RunEndsFrom.Contains(e.OldRunState)) ends.Add(e.OldRunState); };
            using (new RealTimeSignalsForm(null, accessor))
            {
                Await(instrument, RunState.Idle);
                Assert.True(instrument.RunTest(null));
                Await(instrument, RunState.Running);
                Await(instrument, RunState.Idle);
            }
            Assert.Equal(RunState.Complete, Assert.Single(ends));
        }

        private void RunsASequenceToItsEndAndStopsAnotherEarly(IInstrumentFactory factory, string type)
        {
            try
            {
                ThermalInstrument instrument = Connect(factory, type, "SN-" + type);
                Assert.True(instrument.IsOnline);
                iiAccessor accessor = instrument.Accessor;
                // A sequence of one procedure: a ramp at 20 °C/min to 45 °C, then 0.5 min isothermal.
                string file = Path.Combine(host.Folder, "sequence.xml");
                File.WriteAllText(file, Sequence(accessor, Segment(accessor, "Ramp|Ramp {0} °C/min to {1} °C", 20, 45), Segment(accessor, "Isothermal|Isothermal for {0} min", 0.5)));
                Assert.Single(accessor.InsertSequenceFromXmlFile("ExperimentQueue", file));
                accessor.GetSequence("ExperimentQueue", true);
                accessor.SelectedSequenceGuid = "ExperimentQueue";
                // The sequence view's procedure list asks which procedure the instrument runs (UpdateRunImages).
                accessor.ScheduledProcGuid = accessor.GetScheduledProcedure(accessor.Startup);

                // The DSC's experiment documents, as the program asks for its UI; their windows and tabs are the program's
                // window manager's, which the test host lacks. The running queue's tab shows its table view, whose load
                // makes the grid's table, and the documents link it as the accessor's grid.
                if (instrument is ElsaFen.NGDSC.DSCInstrument)
                {
                    instrument.GetUIRequest();
                    var table = new TATableViewForm(host.MainForm, SyteRobleDoc.TableViewType.RunningQueue, accessor);
                    table.Show();
                    // The load sets the test type column read-only by the user's rights: the grid has it.
                    Assert.True(table.UltraGrid1.DisplayLayout.Bands[0].Columns.IndexOf("Procedure.TestInfo._testType") >= 0);
                    accessor.LinkedTableView = table;
                }

                // The real-time form polls the instrument, which refreshes the status block.
                using (new RealTimeSignalsForm(null, accessor))
                {
                    // The ribbon's New Experiment, Start and Stop go to the instrument's TweakMenuItem and HandleCmd first.
                    bool dsc = instrument is ElsaFen.NGDSC.DSCInstrument;
                    var item = new MenuItemWrapper("FileNewExperiment") { Enabled = true };
                    Assert.True(instrument.TweakMenuItem(item) && !item.Enabled);
                    Await(instrument, RunState.Idle);
                    Start(instrument, dsc);
                    Await(instrument, RunState.Running);
                    item = new MenuItemWrapper("ControlStop");
                    Assert.True(instrument.TweakMenuItem(item) && item.Enabled);
                    Await(instrument, RunState.Complete);
                    Assert.Equal(45, accessor.GetRealTimeValue("Signal.Common.Temperature"), 3);
                    Assert.Equal(1.5, accessor.GetRealTimeValue("Signal.Common.RunTime"), 3);
                    Await(instrument, RunState.Idle);

                    Start(instrument, dsc);
                    Await(instrument, RunState.Running);
                    // Stop is the program's: the instrument's StopTest.
                    Assert.False(dsc && instrument.HandleCmd(item));
                    Assert.True(instrument.StopTest());
                    Await(instrument, RunState.Discarded);
                    Assert.InRange(accessor.GetRealTimeValue("Signal.Common.RunTime"), 0, 1.4);
                }
                Assert.Contains(host.Notifications, n => n.Contains("Procedure complete"));
                // Disconnecting closes the DSC's hidden real-time form, which its UI request made.
                if (instrument is ElsaFen.NGDSC.DSCInstrument)
                    instrument.CloseConnection();
            }
            finally
            {
                Console.WriteLine(string.Join("\n", host.Notifications));
            }
        }

        /// <summary>
        /// The ribbon's Start: its rule for an idle instrument with the queue set up (the TGA follows no procedure
        /// status of its own: its state is stored as its SetStatusValue stores it), then the TGA is run through
        /// RunTest, and the DSC's HandleCmd starts the queue (StartRunSequence), which then has the program's
        /// results manager count the file: EuphylliaAppWrap's, which Mono does not load (the host has none).
        /// </summary>
        private static void Start(ThermalInstrument instrument, bool dsc)
        {
            if (!dsc)
                instrument.Startup.InstrumentState = (XmlRpc.BaseInterface.ProcedureState)iiAccessor.GetTrioRunState();
            var start = new MenuItemWrapper("ControlStart");
            Assert.True(instrument.TweakMenuItem(start) && start.Enabled);
            Exception counted = dsc ? Record.Exception(() => instrument.HandleCmd(start)) : null;
            Assert.True(dsc ? counted is NullReferenceException && counted.StackTrace.Contains("StartRunSequence") : instrument.RunTest(null), counted?.ToString());
        }

        internal ThermalInstrument Connect(IInstrumentFactory factory, string type, string serial)
        {
            standIn = new ThermalInstrumentStandIn(FreePort(), "/127.0.0.1/TAShare", "SN-" + type, type) { SecondsPerMinute = 4 };
            // One instrument a program: the accessors of an earlier test's instrument are let go.
            iiAccessor.AccessorDictionary.Clear();
            var access = new INST_ACCESS { type = type, dotIP = "127.0.0.1", portNo = standIn.Port, instSerialNo = serial, userLevel = "Administrator", name = type };
            return instrument = (ThermalInstrument)factory.CreateInstrument(access);
        }

        /// <summary>
        /// The instrument's run state, as the program follows it from the status block: the DSC's own
        /// run state, and for the TGA the accessor's reading of the status.
        /// </summary>
        private static void Await(ThermalInstrument instrument, RunState state)
        {
            Func<RunState> current = instrument is ElsaFen.NGDSC.DSCInstrument ? () => instrument.RunState : (Func<RunState>)iiAccessor.GetTrioRunState;
            for (DateTime end = DateTime.Now.AddSeconds(20); current() != state && DateTime.Now < end; Thread.Sleep(50))
                Application.DoEvents();
            Assert.Equal(state, current());
        }

        private static string Sequence(iiAccessor accessor, params object[] segments)
        {
            object sequence = accessor.CreateTypedExperimentObject("Sequence", false, null);
            object procedure = accessor.CreateTypedExperimentObject("Procedure", false, null);
            object method = accessor.CreateTypedExperimentObject("Method", false, null);
            foreach (object segment in segments)
                iiAccessor.CollectionAddItem(iiAccessor.GetObjectField("Segments", method), segment);
            iiAccessor.SetObjectField("Test", procedure, method);
            iiAccessor.SetObjectField("TestInfo", procedure, accessor.CreateTypedExperimentObject("TestInfo", false, null));
            iiAccessor.CollectionAddItem(iiAccessor.GetObjectField("Procedures", sequence), procedure);
            return iiAccessor.SerializeObjectToXmlString(sequence, accessor.Startup.InstType, false);
        }

        private static object Segment(iiAccessor accessor, string format, params double[] values)
        {
            object segment = accessor.CreateTypedExperimentObject("Segment", false, null);
            iiAccessor.SetObjectField("FormatString", segment, format);
            var arguments = (List<object>)iiAccessor.GetObjectField("Arguments", segment);
            foreach (double value in values)
                arguments.Add(new TADoubleSet(value));
            return segment;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
