using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using CalroVex.Asphalt;
using CalroVex.Asphalt.Panels;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Stubs;
using CalroVex.Tests.AR;
using CalroVex.Utils;
using Xunit;
using static CalroVex.Tests.DatabaseViewer.Programs;

namespace CalroVex.Tests.Asphalt
{
    /// <summary>
    /// The asphalt program's jobs (194's Main activity: its Tests and Configure tabs), made as the program makes them.
    /// </summary>
    [Collection("MainApp")]
    public class AsphaltJobsTests
    {
        // The program's application object names WPF's FixedDocument (printing), its TestHelper WPF's Panel (a report page).
        static AsphaltJobsTests() { ArInstrumentTests.AnswerPresentationFramework("System.Windows.Controls.Panel"); }

        /// <summary>The program's start on a machine it is installed on (its machine-wide keys folder, holding no key): its
        /// application object, its scalars and variables and its variables handler.</summary>
        internal static void Start()
        {
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalroVex", "TRIOS", "Keys"));
            MainApp.App = AsphaltApp.Instance;
            // The dialogs' default results and sentinel, as the program's Main sets them, its dialogs not shown (unattended).
            CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Reset((CalroVex.Common.General.ModalDialogSentinel.IModalDialogDefaultResultProviderLocator)Activator.CreateInstance(typeof(AsphaltApp).Assembly.GetType("CalroVex.Asphalt.ModalDialogDefaultResultProvider"), true));
            CalroVex.Common.General.ModalDialogSentinel.ModalDialogSentinelSingleton.Sentinel.Reset(CalroVex.Common.General.ModalDialogSentinel.ModalDialogSentinel.Sentinel);
            CalroVex.Common.General.ModalDialogSentinel.ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(false);
            if (started)
                return;
            Assert.True(AsphaltApp.Instance.Initialize()); // its scalars and variables, command line and Guardian
            Call(AsphaltApp.Instance, "InitializeVariablesHandler");
            AsphaltApp.Instance.InitializeUserInterfaceComponents(null); // its idle scheduler
            // An exception on the window's thread is shown and the program goes on, as it does run by a user (Mono's
            // dialog, as Windows'); the test runner's process is not interactive, where Mono's answer is to close every
            // form (Application.Exit). It is written out instead of shown.
            Application.ThreadException += (sender, e) => Console.Error.WriteLine(e.Exception);
            started = true;
        }

        private static bool started;

        private const string Address = "127.0.0.97";

        /// <summary>The program's AR on the stand-in, as its factory makes it (its WPF user interface stood aside, as the
        /// AR tests do), with its geometries.</summary>
        private static ArInstrument Connect(string address = Address)
        {
            var ui = (RealProxy)Activator.CreateInstance(typeof(ArInstrumentTests).GetNestedType("NoUserInterface", BindingFlags.NonPublic));
            var instrument = (ArInstrument)ArInstrumentFactory.CreateArInstrument(InstrumentType.DHR2, address, AsphaltApp.Instance.Prefs, (IInstrumentArUserInterface)ui.GetTransparentProxy());
            typeof(AsphaltApp).GetProperty("Instrument").SetValue(AsphaltApp.Instance, instrument);
            Assert.True(instrument.IsOnline);
            instrument.InitializeGeometrySupport();
            instrument.InitializationComplete = true; // as the program's start sets it (OnInitializationComplete)
            return instrument;
        }

        private static void Disconnect(ArInstrument instrument)
        {
            instrument?.Disconnect();
            typeof(AsphaltApp).GetProperty("Instrument").SetValue(AsphaltApp.Instance, null);
            MainApp.App = null;
        }

        /// <summary>
        /// The Original Binder test, its equilibration time typed on its Configure page, selected on the Tests menu (its
        /// definition and procedure read from FastTrack beside the program) and its values typed on its run form, goes on
        /// to Load with the run's values and its last-results table (a scalar for each table variable), and, each stage
        /// shown by the program's run panel, Load on the AR stand-in takes it to the run, which runs its frequency sweep at
        /// the typed temperature on the stand-in: the torque for 12 % strain found by its tries, each triggered and read.
        /// The sweep's end on the instrument is taken by the run as its end: its results document saved under the run's
        /// name, its point's G*/sin(delta) checked against the test's limit (pass/fail) and its values put in the last
        /// results; the report then made is WPF's, where Mono stops.
        /// </summary>
        [Fact]
        public void TheOriginalBinderTestDefinedWithValuesTypedOnItsFormsRunsOnTheStandInToItsSavedFileAndPassFail()
        {
            Start();
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = null;
                (string, byte[]) settings = default;
                string target = null; // the run's results file
                try
                {
                    instrument = Connect();
                    using (var main = new MainAsphaltForm()) // its activities read the test definitions
                    using (var run = new AsphaltRun(false))
                    using (var form = new Form())
                    {
                        Call(main, "CreateStatusPanel"); // as its start makes it, with the instrument
                        var unused = main.Handle; // the window the run's stages are shown through
                        settings = TypeEquilibrationTime("OriginalBinder", "2");
                        // (The run's file name is made from the sample name by the program's template: the form shows it.)
                        Define(run, form, "OriginalBinder", ("Link_AsphaltSampleName_E", "Binder A"), ("Link_AsphaltInitialTemperature_E", "58"), ("Link_AsphaltNumberOfTests_E", "1"), ("Link_AsphaltSampleName_E", null));
                        Assert.Equal(58, run.InitialTemperature);
                        Assert.Equal("Binder A", run.SampleName);
                        // The last results' table: a scalar for each of the table's variables, holding its values.
                        ScalarHelper last = run.LastResultScalars;
                        Assert.All(new[] { VariableConstants.Temperature, VariableConstants.AngularFrequency, VariableConstants.OscillatoryStrain, VariableConstants.GStar, VariableConstants.Delta, VariableConstants.GStarOverSinDelta },
                            id => Assert.True(last.ContainsScalar(id), id.ToString()));

                        // Load, its prompts answered as a user does (no sample is loaded; each step's Continue): the plate is
                        // attached, the instrument set to the temperature typed on the run form (which the stand-in reaches at
                        // once, and holds for the load's 30 s), the gap zeroed, the sample loaded and trimmed and the plate's
                        // 1 mm gap set; then the run starts and runs its oscillation step on the stand-in, to the run's end.
                        // Its G*/sin(delta) at 10 rad/s, from the zone's point, against the test's 1.00 kPa (the stand-in's
                        // sample gives about 0.5 kPa: failed), the last results' table from the same point, then the
                        // report, which is WPF's (Mono stops there).
                        var (stage, passed, _) = RunToEnd(run, form, device, instrument, "OSCABORT", out target); // the oscillation step's end
                        Assert.Contains("SET GAP 45000", device.Received); // the head raised to the plate's back-off distance
                        Assert.Contains("SET TEMP 58", device.Received);
                        Assert.Contains("GAPZERO", device.Received);
                        Assert.Contains("SET GAP 1000", device.Received); // the plate's gap, in µm
                        // The procedure's frequency sweep at the typed temperature: 12 % strain at 10 rad/s, the torque
                        // that gives it found by its tries (each triggered and read), on the 25 mm plate written to it.
                        Assert.Equal(AsphaltAdd.AsphaltRunStage.Running, stage);
                        Assert.Contains("GEOMWR", device.Received);
                        Assert.Contains("SET FREQ 1.59", device.Received);
                        Assert.Contains("OSCTRIG", device.Received);
                        Assert.Contains("OSCREAD", device.Received);
                        Assert.Equal(0.12, last.GetDouble(VariableConstants.OscillatoryStrain), 3);
                        // Saved under the run's file name, in the program's data folder, numbered where that name is taken.
                        Assert.True(File.Exists(target), target);
                        Assert.StartsWith("Binder A", Path.GetFileName(target));
                        double gStar = last.GetDouble(VariableConstants.GStar), delta = last.GetDouble(VariableConstants.Delta);
                        Assert.InRange(gStar / Math.Sin(delta), 100, 1000);
                        Assert.False(passed);
                        // The saved file, opened again as the program loads a document: its temperature's zone holds the run's point.
                        using (var file = new AsphaltResultsDoc(InstrumentType.AR))
                        {
                            Assert.True(file.Load(target, new CalroVex.CommonComponents.General.FastSerialization.FastSerializationLog()));
                            Assert.Equal(gStar, file.Results[0].Matrix.GetDouble(VariableConstants.GStar, 0), 3);
                        }
                    }
                }
                finally
                {
                    if (target != null) File.Delete(target);
                    PutBack(settings);
                    Disconnect(instrument);
                }
            }
        }

        /// <summary>
        /// The MSCR test, defined as the Original Binder test is (67 C typed on its run form), runs its procedure's
        /// repeated creep on the stand-in at the typed temperature: 30 cycles of 1 s creep and 9 s recovery, 0.1 kPa
        /// (a torque for the 25 mm plate), 3.2 kPa after 20. Its results are saved without the 10 conditioning cycles'
        /// creep and recovery, the last results are taken from its last zone's first point, and its report's analysis
        /// gives its Jnr.
        /// </summary>
        [Fact]
        public void TheMscrTestRunsItsCreepAndRecoveryStepsOnTheStandInToItsSavedFileAndLastResults()
        {
            Start();
            using (var device = new ArInstrumentStandIn(IPAddress.Parse("127.0.0.94")))
            {
                ArInstrument instrument = null;
                (string, byte[]) settings = default;
                string target = null;
                try
                {
                    instrument = Connect("127.0.0.94");
                    using (var main = new MainAsphaltForm())
                    using (var run = new AsphaltRun(false))
                    using (var form = new Form())
                    {
                        Call(main, "CreateStatusPanel");
                        var unused = main.Handle;
                        settings = TypeEquilibrationTime("MSCR", "2");
                        Define(run, form, "MSCR", ("Link_AsphaltSampleName_E", "Binder M"), ("Link_AsphaltInitialTemperature_E", "67"), ("Link_AsphaltSampleName_E", null));
                        var (stage, _, zones) = RunToEnd(run, form, device, instrument, "REPASPHB", out target);
                        Assert.Equal(AsphaltAdd.AsphaltRunStage.Running, stage);
                        Assert.Contains("SET TEMP 67", device.Received.SkipWhile(c => c != "SETINSTSTATE 2")); // the step's temperature
                        Assert.Contains("REPASPHB 0.000306796157754271 1 9 30 1 32 20", device.Received);
                        Assert.True(File.Exists(target), target);
                        Assert.Equal(40, zones);
                        ScalarHelper last = run.LastResultScalars;
                        Assert.Equal(67, last.GetDouble(VariableConstants.Temperature), 1);
                        Assert.True(last.GetDouble(VariableConstants.Strain) > 0);
                        // The report's scalars, built by its helper as the run builds them from its documents (which hold
                        // its calibration warning's text), WPF's page aside: the analysis gives each stress's Jnr.
                        var report = typeof(AsphaltRun).Assembly.GetType("CalroVex.Asphalt.Reports.TestReportHelper");
                        using (var helper = (IDisposable)Activator.CreateInstance(report, true))
                        {
                            report.GetProperty("TestHelper").SetValue(helper, new TestHelper(run.CurrentTest));
                            report.GetProperty("ResultsDocuments").SetValue(helper, typeof(AsphaltRun).GetProperty("ResultsDocumentList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(run));
                            var scalars = new ScalarHelper();
                            report.GetMethod("AddReportScalars").Invoke(helper, new object[] { scalars, null });
                            Assert.All(new[] { AsphaltScalarIds.AsphaltNonRecoverableCompliance1, AsphaltScalarIds.AsphaltNonRecoverableCompliance2 },
                                id => Assert.True(double.TryParse(scalars.GetString(id), out _), scalars.GetString(id)));
                        }
                    }
                }
                finally
                {
                    if (target != null) File.Delete(target);
                    PutBack(settings);
                    Disconnect(instrument);
                }
            }
        }

        /// <summary>
        /// The High Stress Repeated Creep test, defined as the MSCR test is (64 C typed on its run form), runs its own
        /// procedure's repeated creep on the stand-in: 10 cycles of 1 s creep and 9 s recovery at one stress, with no
        /// multiplier, the 10 kPa its analysis divides the non-recoverable strain by (the torque for the 25 mm plate).
        /// </summary>
        [Fact]
        public void TheHighStressRepeatedCreepTestRunsItsCreepAtTheStressItsAnalysisDividesBy()
        {
            Start();
            using (var device = new ArInstrumentStandIn(IPAddress.Parse("127.0.0.108")))
            {
                ArInstrument instrument = null;
                (string, byte[]) settings = default;
                string target = null;
                try
                {
                    instrument = Connect("127.0.0.108");
                    using (var main = new MainAsphaltForm())
                    using (var run = new AsphaltRun(false))
                    using (var form = new Form())
                    {
                        Call(main, "CreateStatusPanel");
                        var unused = main.Handle;
                        settings = TypeEquilibrationTime("HighStressRepeatedCreep", "2");
                        Define(run, form, "HighStressRepeatedCreep", ("Link_AsphaltSampleName_E", "Binder H"), ("Link_AsphaltInitialTemperature_E", "64"), ("Link_AsphaltSampleName_E", null));
                        var (stage, _, _) = RunToEnd(run, form, device, instrument, "REPASPH ", out target);
                        Assert.Equal(AsphaltAdd.AsphaltRunStage.Running, stage);
                        Assert.Contains("REPASPH 0.0306796157754271 1 9 10 1", device.Received);
                        Assert.True(File.Exists(target), target);
                    }
                }
                finally
                {
                    if (target != null) File.Delete(target);
                    PutBack(settings);
                    Disconnect(instrument);
                }
            }
        }

        /// <summary>
        /// The LAS test, defined as the Original Binder test is (19 C and 7 % strain typed on its run form), loaded at its
        /// loading temperature, runs its frequency sweep and amplitude sweep on the stand-in to the run's end, its results
        /// (points whose calculated values are flagged, unlike the Original Binder's) saved under the run's name: the
        /// frequency sweep at its twelve frequencies, the amplitude sweep by the instrument's own program, read in blocks, at
        /// the typed temperature, whose zone's first point gives the last results; the file opens again with the typed strain.
        /// </summary>
        [Fact]
        public void TheLasTestRunsOnTheStandInToItsSavedFile()
        {
            Start();
            using (var device = new ArInstrumentStandIn(IPAddress.Parse("127.0.0.95")))
            {
                ArInstrument instrument = null;
                (string, byte[]) settings = default;
                string target = null;
                try
                {
                    instrument = Connect("127.0.0.95");
                    using (var main = new MainAsphaltForm())
                    using (var run = new AsphaltRun(false))
                    using (var form = new Form())
                    {
                        Call(main, "CreateStatusPanel");
                        var unused = main.Handle;
                        settings = TypeEquilibrationTime("LASTest", "2");
                        Define(run, form, "LASTest", ("Link_AsphaltSampleName_E", "Binder L"), ("Link_AsphaltInitialTemperature_E", "19"), ("Link_AsphaltLASTestUserPercentStrain_E", "7"), ("Link_AsphaltSampleName_E", null));
                        var (stage, _, zones) = RunToEnd(run, form, device, instrument, "OSCABORT", out target);
                        Assert.Equal(AsphaltAdd.AsphaltRunStage.Running, stage);
                        Assert.Contains("SET TEMP 19", device.Received);
                        Assert.True(File.Exists(target), target);
                        Assert.StartsWith("Binder L", Path.GetFileName(target));
                        Assert.Equal(2, zones);
                        Assert.Equal(new[] { "0.2", "0.4", "0.6", "0.8", "1", "2", "4", "6", "8", "10", "20", "30" }, device.Received.Where(c => c.StartsWith("SET FREQ ")).Select(c => c.Substring(9)).Distinct());
                        Assert.Contains("FOBLK", device.Received.Select(c => c.Split(' ')[0]));
                        ScalarHelper last = run.LastResultScalars;
                        Assert.All(new[] { VariableConstants.Temperature, VariableConstants.Frequency, VariableConstants.OscillatoryStrain, VariableConstants.GStar, VariableConstants.Delta },
                            id => Assert.False(double.IsNaN(last.GetDouble(id)), id.ToString()));
                        Assert.Equal(19, last.GetDouble(VariableConstants.Temperature), 1); // the amplitude sweep's, at the typed temperature
                        // The saved file, opened again as the program loads a document: its amplitude sweep's points, and
                        // its sample's user strain, which the fatigue analysis reads.
                        using (var file = new AsphaltResultsDoc(InstrumentType.AR))
                        {
                            Assert.True(file.Load(target, new CalroVex.CommonComponents.General.FastSerialization.FastSerializationLog()));
                            Assert.True(file.Results[1].Matrix.PointCount > 100, file.Results[1].Matrix.PointCount.ToString());
                            Assert.Equal(7, file.Sample.ScalarPool[AsphaltScalarIds.AsphaltLASTestUserPercentStrain].GetDouble());
                        }
                    }
                }
                finally
                {
                    if (target != null) File.Delete(target);
                    PutBack(settings);
                    Disconnect(instrument);
                }
            }
        }

        /// <summary>The test's equilibration time, typed on its Configure page (Configure > Test Settings > the test), saved
        /// as the page is left by its back button (or, not back, with the panel, its window closed); the page's file and
        /// what it held before (null: no file), to put back.</summary>
        private static (string, byte[]) TypeEquilibrationTime(string test, string seconds, bool back = true)
        {
            string file = (string)typeof(TestHelper).GetProperty("TestConfigurationFileName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(new TestHelper(AsphaltActivities.FindTestDefinition(test)));
            var before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            using (var page = new Form())
            {
                var configure = new AsphaltConfigure();
                var panel = new ConfigurePanel(configure) { Dock = DockStyle.Fill };
                page.Controls.Add(panel);
                page.Show();
                configure.SetTag("4"); // the Configure menu's Test Settings
                Application.DoEvents();
                All(panel).OfType<Button>().Single(b => test.Equals(b.Tag)).PerformClick();
                Application.DoEvents();
                var box = All(panel).Single(c => c.Name == "Link_AsphaltEquilibrationTime_E" && c.Visible); // the Common Settings page has one too
                Assert.True(box.Focus());
                box.Text = seconds;
                Assert.True(All(panel).Single(c => c.Name == "Link_AsphaltTrimGapOffset_E" && c.Visible).Focus());
                if (back) All(panel).OfType<Button>().Single(b => b.Name == "backButton").PerformClick();
            }
            return (file, before);
        }

        private static void PutBack((string file, byte[] before) settings)
        {
            if (settings.before != null) File.WriteAllBytes(settings.file, settings.before);
            else if (settings.file != null) File.Delete(settings.file);
        }

        /// <summary>The test selected on the Tests menu (its definition and procedure read from FastTrack beside the
        /// program), shown by the run's panel, which shows each stage's panel as the stage comes, and the values typed on
        /// its run form (a null text: the box only entered), continued to Load.</summary>
        private static void Define(AsphaltRun run, Form form, string test, params (string name, string text)[] typed)
        {
            run.SetTag(test); // the Tests menu's button
            Assert.Equal(AsphaltAdd.AsphaltRunStage.Define, run.RunStage);
            form.Controls.Add(new RunPanel { Handler = run, Dock = DockStyle.Fill });
            form.Show();
            Application.DoEvents();
            foreach (var (name, text) in typed)
            {
                var box = All(form).Single(c => c.Name == name);
                Assert.True(box.Focus(), name);
                if (text != null) box.Text = text;
            }
            All(form).OfType<Button>().Single(b => b.Name == "continueButton").PerformClick();
            Assert.Equal(AsphaltAdd.AsphaltRunStage.Load, run.RunStage);
        }

        /// <summary>Load, its prompts answered as a user does (no sample is loaded; each step's Continue), then the run on
        /// the stand-in until it has received the step's last command; the run's end on the instrument is then taken as
        /// the test's end, with its pass/fail or last results. The run is cancelled there if it has not gone on to Select.
        /// Returns the stage the step's last command was received in, the pass/fail and the saved results' zones;
        /// target: the run's results file.</summary>
        private static (AsphaltAdd.AsphaltRunStage, bool, int) RunToEnd(AsphaltRun run, Form form, ArInstrumentStandIn device, ArInstrument instrument, string last, out string target)
        {
            target = null;
            AsphaltAdd.AsphaltRunStage stage = run.RunStage;
            try
            {
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    Application.DoEvents();
                    stage = run.RunStage;
                    var loadPanel = All(form).OfType<RunLoadPanel>().SingleOrDefault();
                    if (loadPanel != null && loadPanel.Created) OneStatusSubscription(loadPanel);
                    AsphaltBase handler = loadPanel?.Handler ?? run.SubHandler ?? run;
                    if (handler.DoAllowYesNo) handler.YesNo(false);
                    else if (handler.DoAllowContinue) handler.Continue();
                    return device.Received.Any(c => c.StartsWith(last));
                }, 120000), "the run stopped in " + stage + " at: " + run.CurrentPrompt + " (" + instrument.LastRunFailReason + ") / " + string.Join(" ", device.Received.Where(c => c.StartsWith("OSC") || c.StartsWith("SET") || c.StartsWith("REP") || c == "HCLEAR")));
                var running = typeof(AsphaltRun).GetProperty("TestRunning", BindingFlags.Instance | BindingFlags.NonPublic);
                // The run's saved document, kept as the run holds it while the test waits (its Cleanup stage lets it go): a
                // standard test's own where it discards no steps.
                AsphaltResultsDoc saved = null;
                void Held() => saved = (AsphaltResultsDoc)(typeof(AsphaltRun).GetProperty("TargetResultsDocument", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(run)
                    ?? typeof(AsphaltRun).GetProperty("ResultsDocument", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(run)) ?? saved;
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); Held(); return !(bool)running.GetValue(run); }, 300000), "the run's end on the instrument was not taken as the test's end");
                var local = (ScalarHelper)typeof(AsphaltBase).GetProperty("LocalScalars", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(run);
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); Held(); return local.GetBool(AsphaltScalarIds.AsphaltLastResultAvailable); }, 20000), "no last results were taken from the run");
                target = saved.FileName;
                return (stage, local.GetBool(AsphaltScalarIds.AsphaltPassFail), saved.Results.Count);
            }
            finally
            {
                if (run.RunStage != AsphaltAdd.AsphaltRunStage.Select)
                {
                    run.Cancel();
                    SpinWait.SpinUntil(() => { Application.DoEvents(); return run.RunStage == AsphaltAdd.AsphaltRunStage.Select; }, 30000);
                }
            }
        }

        /// <summary>
        /// Under Mono a panel's Load runs while its window is being made, before Invoke is required of other threads: the
        /// load panel's rotational mapping read, started in its Load, raises its state change on its own thread, which
        /// shows the prompt there and subscribes the panel to the instrument's status a second time (under Windows it is
        /// marshalled to the window's thread, and finds the first subscription). The panel's Dispose takes back one, and
        /// the other would then BeginInvoke on the disposed panel: the second is taken back here, as Windows never makes it.
        /// </summary>
        private static void OneStatusSubscription(RunLoadPanel panel)
        {
            var events = panel.Handler.InstrumentAr.StatusScalarPool.Events;
            if (events.OnChanged.GetInvocationList().Count(d => d.Target == panel) > 1)
                events.OnChanged -= (EventHandler<CalroVex.CommonComponents.General.MultipleEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<CalroVex.CommonComponents.General.MultipleEventArgs>), panel, "StatusScalarsChanged");
        }

        /// <summary>
        /// A test's equilibration time typed on its Configure page is saved when the page is left with the Configure panel
        /// (its window closed), as it is by the page's back button, and read back by the test's next settings.
        /// </summary>
        [Fact]
        public void ATestSettingTypedOnItsConfigurePageIsSavedWhenThePanelIsClosed()
        {
            Start();
            (string, byte[]) settings = default;
            ArInstrument instrument = null;
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            try
            {
                instrument = Connect();
                using (var main = new MainAsphaltForm()) // the program's main window, which the pages read
                    settings = TypeEquilibrationTime("OriginalBinder", "7", back: false);
                var saved = new TestHelper(AsphaltActivities.FindTestDefinition("OriginalBinder"));
                Assert.Equal(7, saved.ConfigurationScalars.GetDouble(AsphaltScalarIds.AsphaltEquilibrationTime));
            }
            finally
            {
                PutBack(settings);
                Disconnect(instrument);
            }
        }

        /// <summary>
        /// Configure's pages open; on its Report Settings page (the Configure menu's "2") the print-after-completion box
        /// changed is saved when the page is left and read back by the next Configure activity.
        /// </summary>
        [Fact]
        public void TheConfigurePagesOpenAndAReportSettingChangedOnOneIsSavedAndReadBack()
        {
            Start();
            string file = null;
            bool? before = null;
            ArInstrument instrument = null;
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            try
            {
                instrument = Connect();
                using var main = new MainAsphaltForm(); // the program's main window, which the pages read
                var handler = new AsphaltConfigure();
                file = Path.Combine(AsphaltActivities.AllUsersDirectory, "AllTestsConfigure.sca");
                before = handler.DoPrintReport;
                // Each page of the Configure menu opens (ConfigureMenuPanel's tags).
                foreach (string page in new[] { "1", "2", "3", "4", "7", "8", "9", "10" })
                    using (var form = new Form())
                    {
                        var panel = new ConfigurePanel(handler) { Dock = DockStyle.Fill };
                        form.Controls.Add(panel);
                        form.Show();
                        handler.SetTag(page);
                        Application.DoEvents();
                        Assert.True(panel.Controls.Count > 0, page);
                    }
                using (var form = new Form())
                {
                    var panel = new ConfigurePanel(handler) { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    handler.SetTag("2"); // the menu's Report Settings button
                    Application.DoEvents();
                    var print = (CheckBox)All(panel).Single(c => c.Name == "Link_AsphaltPrintoutAfterCompletion_E");
                    Assert.True(print.Visible && print.Enabled);
                    print.Checked = !before.Value;
                    Application.DoEvents();
                } // the page is left with the panel
                Assert.Equal(!before.Value, new AsphaltConfigure().DoPrintReport);
            }
            finally
            {
                if (before != null && file != null)
                {
                    var restore = new AsphaltConfigure();
                    restore.ConfigurationScalars.SetBool(AsphaltScalarIds.AsphaltPrintoutAfterCompletion, before.Value);
                    restore.Save(new System.Collections.Generic.List<Guid> { AsphaltScalarIds.AsphaltPrintoutAfterCompletion });
                }
                Disconnect(instrument);
            }
        }
    }
}
