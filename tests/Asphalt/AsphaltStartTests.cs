using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Asphalt;
using CalroVex.Asphalt.Panels;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Stubs;
using CalroVex.Tests.AR;
using Xunit;
using static CalroVex.Tests.DatabaseViewer.Programs;

namespace CalroVex.Tests.Asphalt
{
    /// <summary>
    /// The asphalt program's start, 194's Program.Main, run as a user runs it (its own command line, its program folder)
    /// against the AR stand-in at 127.0.0.83, an HR-20, with its touchscreen link (the Mercury stand-in as DHR there).
    /// </summary>
    [Collection("MainApp")]
    public class AsphaltStartTests
    {
        private const string Address = "127.0.0.83";

        /// <summary>
        /// <c>--ip 127.0.0.83 --type HR20</c>: the start reaches the window's UpdateUserInterface(true) with the AR made by
        /// 205's factory and online, its touchscreen link connected (its version read), the plates copied from the program
        /// folder's FastTrack\Geometries into the AR's geometry folder, the Main activity showing its tabs, and no error notified.
        /// </summary>
        [Fact]
        public void TheProgramStartsOnAnHr20WithItsPlates()
        {
            string[] lines = Start(null);
            Assert.Contains("instrument ArInstrument HR20 online ArInstrumentUiWrapper touchscreen 1.0.3.1931", lines);
            Assert.Contains("geometries Asphalt 25mm parallel plate, ETC.tgeo; Asphalt 25mm parallel plate, Peltier plate.tgeo; Asphalt 25mm parallel plate, UHP.tgeo; "
                + "Asphalt 8mm parallel plate, ETC.tgeo; Asphalt 8mm parallel plate, Peltier plate.tgeo; Asphalt 8mm parallel plate, UHP.tgeo", lines);
            Assert.Contains("activity Main MainPanel: CalibrateButton ConfigureButton TestsButton UtilitiesButton", lines);
            Assert.Contains("errors none", lines);
        }

        /// <summary>
        /// Utilities' Help, with no help file beside the program (Help\Fast Track\FastTrack_Help.htm): the user is told so in a
        /// message box, and nothing throws.
        /// </summary>
        [Fact]
        public void HelpWithoutItsFileSaysSo()
        {
            string[] lines = Start("Help");
            Assert.Contains("help Main Asphalt Form On Help Help File Missing: Main Asphalt Form On Help The help files are not found please reinstall to use help", lines);
            Assert.Contains("errors none", lines);
        }

        /// <summary>
        /// <c>--type HR99</c>, a type the program does not have: its start reads the command line before the main window is
        /// there and shows the command line's message (its title and text as 040's resources hold them); the user's OK lets
        /// the start go on, and the process ends without an exception.
        /// </summary>
        [Fact]
        public void AWrongTypeSaysSo()
        {
            string[] lines = Start("WrongType", "127.0.0.98", "HR99");
            Assert.Contains("command line »Error_CommandLine®|Command Line Error: »Error_TypeID®|Invalid instrument type.", lines);
            Assert.Contains("initialized True", lines);
        }

        /// <summary>
        /// Utilities' Zero Gap: the zeroing reaches the stand-in (GAPZERO, then GAPCONT once it reports zeroing under way),
        /// the head is raised to the back-off distance, and the action ends without an error and returns to Main, which shows
        /// its panel again.
        /// </summary>
        [Fact]
        public void ZeroGapReachesTheStandIn()
        {
            string[] lines = Start("ZeroGap");
            Assert.True(lines.Any(l => l.StartsWith("zero gap ended:") && l.EndsWith(" in Main MainPanel")), string.Join("\n", lines));
            Assert.Contains("errors none", lines);
            string[] received = lines.Last().Substring("received ".Length).Split(new[] { "; " }, StringSplitOptions.None);
            Assert.True(Array.IndexOf(received, "GAPZERO") >= 0 && Array.IndexOf(received, "GAPCONT") > Array.IndexOf(received, "GAPZERO")
                && Array.LastIndexOf(received, "SET GAP 45000") > Array.IndexOf(received, "GAPCONT"), lines.Last());
        }

        /// <summary>
        /// Utilities' Start Up, each of its prompts answered with Continue as a user does: after the instrument's INIT the gap
        /// is zeroed on the stand-in (GAPZERO), and the action ends without an error.
        /// </summary>
        [Fact]
        public void StartUpZeroesTheGapOnTheStandIn()
        {
            string[] lines = Start("StartUp");
            Assert.True(lines.Any(l => l.StartsWith("start up ended")), string.Join("\n", lines));
            Assert.Contains("errors none", lines);
            string[] received = lines.Last().Substring("received ".Length).Split(new[] { "; " }, StringSplitOptions.None);
            Assert.True(Array.IndexOf(received, "INIT") >= 0 && Array.IndexOf(received, "GAPZERO") > Array.IndexOf(received, "INIT"), lines.Last());
        }

        /// <summary>
        /// The Main activity's Calibrate tab, Instrument inertia, Calibrate, Continue, then Accept once measured, as a user
        /// clicks them, in this process on the stand-in at 127.0.0.99: the free oscillation runs on the stand-in, and the
        /// inertia it measures (the stand-in's own) becomes the AR's and is written to it (with the selected plate's, none).
        /// </summary>
        [Fact]
        public void TheInstrumentInertiaCalibratedOnTheStandInIsWrittenToIt()
        {
            // The program's application object as its Main starts it; the jobs tests' start answers WPF's assembly, which
            // the AR (met only in Calibrate) names.
            Call(typeof(AsphaltJobsTests), "Start");
            Calibrate();

            static void Calibrate()
            {
                ArInstrument instrument = null;
                using var device = new ArInstrumentStandIn(IPAddress.Parse("127.0.0.99")) { Inertia = 2.5e-5, InstrumentId = "5332-4199" }; // a serial of its own: the calibrated inertia is saved in the settings file named by it
                try
                {
                    var ui = (System.Runtime.Remoting.Proxies.RealProxy)Activator.CreateInstance(typeof(ArInstrumentTests).GetNestedType("NoUserInterface", BindingFlags.NonPublic));
                    instrument = (ArInstrument)ArInstrumentFactory.CreateArInstrument(InstrumentType.DHR2, "127.0.0.99", AsphaltApp.Instance.Prefs, (IInstrumentArUserInterface)ui.GetTransparentProxy());
                    typeof(AsphaltApp).GetProperty("Instrument").SetValue(AsphaltApp.Instance, instrument);
                    instrument.InitializeGeometrySupport();
                    using (var main = new MainAsphaltForm())
                    using (var form = new Form())
                    {
                        Call(main, "CreateStatusPanel");
                        main.ActivitiesHandler.CurrentActivity = AsphaltAdd.AsphaltActivityType.Utilities; // as the start shows it, then Main, as its end returns to it
                        main.ActivitiesHandler.CurrentActivity = AsphaltAdd.AsphaltActivityType.Main;
                        var panel = (MainPanel)main.ActivitiesHandler.GetActivityPanel();
                        panel.Dock = DockStyle.Fill;
                        form.Controls.Add(panel);
                        form.Show();
                        foreach (string button in new[] { "CalibrateButton", "Instrument inertia", "calibrateButton", "continueButton", "acceptButton" })
                        {
                            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return All(panel).Any(c => c is Button && (c.Name == button || c.Text == button) && c.Visible); }, 60000),
                                "no " + button + ": " + string.Join("; ", device.Received.Where(c => c.StartsWith("OSC"))));
                            Call(All(panel).OfType<Button>().Single(b => b.Name == button || b.Text == button), "OnClick", EventArgs.Empty);
                        }
                        Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return device.Received.Any(c => c.StartsWith("PRMWR 88 ")); }, 30000), "not written");
                    }
                    string written = device.Received.Last(c => c.StartsWith("PRMWR 88 ")).Substring("PRMWR 88 ".Length);
                    Assert.Equal(2.5e-5, double.Parse(written, System.Globalization.CultureInfo.InvariantCulture), 9);
                    Assert.Equal(2.5e-5, instrument.InstrumentInertia, 9);
                }
                finally
                {
                    Call(typeof(AsphaltJobsTests), "Disconnect", instrument);
                }
            }
        }

        /// <summary>
        /// The Calibrate tab's Verify for temperature range 2 (its report panel's Verify on range 2): the span and offset it
        /// loads, saves and reports are range 2's, not range 1's calibration, which it would overwrite.
        /// </summary>
        [Fact]
        public void VerifyingRange2WorksOnRange2sCalibration()
        {
            Call(typeof(AsphaltJobsTests), "Start"); // the jobs tests' start answers WPF's assembly, which the wrapper's report page names
            MethodInfo range = typeof(AsphaltApp).Assembly.GetType("CalroVex.Asphalt.TemperatureCalibrationWrapper").GetMethod("GetRangeTypeFromCalibrationType");
            Assert.Equal(SpanAndOffsetType.TemperatureRange2, range.Invoke(null, new object[] { AsphaltCalibrationType.TemperatureVerifyRange2 }));
            Assert.Equal(SpanAndOffsetType.TemperatureRange1, range.Invoke(null, new object[] { AsphaltCalibrationType.TemperatureVerifyRange1 }));
        }

        /// <summary>
        /// Starts the program (<see cref="Program"/>) with <c>--ip 127.0.0.83 --type HR20</c> (or the address and type given)
        /// on the stand-in, an HR-20 with its touchscreen link, and returns what it saw once started and after the given job.
        /// </summary>
        private static string[] Start(string job, string address = Address, string type = "HR20")
        {
            string folder = Path.GetDirectoryName(typeof(AsphaltStartTests).Assembly.Location);
            string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string host = Host(folder);
            // A machine the program is installed on, which has its machine-wide keys folder (holding no key).
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalroVex", "TRIOS", "Keys"));
            try
            {
                using (var device = new ArInstrumentStandIn(IPAddress.Parse(address), "HR-20"))
                using (new MercuryInstrumentStandIn(IPAddress.Parse(address), "DHR"))
                {
                    var start = new ProcessStartInfo("mono", "\"" + host + "\" --ip " + address + " --type " + type)
                    {
                        UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = home
                    };
                    Directory.CreateDirectory(home);
                    start.EnvironmentVariables["HOME"] = home; // a user who has not run it before
                    start.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
                    start.EnvironmentVariables["ASPHALT_JOB"] = job;
                    using (Process process = Process.Start(start))
                    {
                        string error = null;
                        process.ErrorDataReceived += (sender, e) => error += e.Data + "\n";
                        process.BeginErrorReadLine();
                        var read = process.StandardOutput.ReadToEndAsync();
                        bool ended = process.WaitForExit(120000);
                        if (!ended)
                            process.Kill(); // a window or box left open: what it wrote so far says where
                        string output = read.Result;
                        Assert.True(ended && process.ExitCode == 0 && output.Contains("program ended"), (ended ? "" : "the program did not end\n") + output + error);
                        return output.Split('\n').Concat(new[] { "received " + string.Join("; ", device.Received) }).ToArray();
                    }
                }
            }
            finally
            {
                File.Delete(host);
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }

        /// <summary>The program's process (see <see cref="Host"/>): WPF's assembly answered as the AR tests answer it,
        /// and the window looked at once its start has finished, then closed; it says when the program has ended.</summary>
        public static void Program()
        {
            ArInstrumentTests.AnswerPresentationFramework();
            Application.Idle += Look;
            if (Environment.GetEnvironmentVariable("ASPHALT_JOB") == "WrongType")
            {
                // The start as Main makes it, to its command line read (Initialize), its dialogs' sentinel set first, a
                // user answering the box; no main window follows: with no type the start closes it in its Load, and Mono's
                // Form, unlike .NET's, then reads the closed maximized window's handle.
                ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
                Answering(() => Console.WriteLine("initialized " + AsphaltApp.Instance.Initialize()),
                    box => { Console.WriteLine("command line " + box.Text + ": " + Get<string>(box, "msgbox_text")); return Press(box.Text, "OK")(box); });
            }
            else
                Call(typeof(AsphaltApp).Assembly.GetType("CalroVex.Asphalt.Program"), "Main");
            Console.WriteLine("program ended");
        }

        private static void Look(object sender, EventArgs e)
        {
            AsphaltApp app = AsphaltApp.Instance;
            MainAsphaltForm form = app.MainAsphaltForm;
            if (form == null || !form.Visible || form.ActivitiesHandler.ApplicationStartingUp)
                return;
            Application.Idle -= Look;
            IInstrument instrument = app.Instrument;
            object ui = Get<object>(instrument, "UserInterfaceHandler");
            object touchscreen = ui.GetType().GetField("_touchscreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui);
            Console.WriteLine("instrument " + instrument.GetType().Name + " " + instrument.InstrumentType + (instrument.IsOnline ? " online " : " offline ")
                              + ui.GetType().Name + " touchscreen " + (touchscreen == null ? "none" : Get<Version>(touchscreen, "_touchscreenAppVersion").ToString()));
            Console.WriteLine("geometries " + string.Join("; ", app.GeometryManager.GetGeometries().Select(g => Path.GetFileName(g.FileName)).Where(n => n.StartsWith("Asphalt")).OrderBy(n => n, StringComparer.Ordinal)));
            var shown = Get<Control>(form, "_currentActivityPanel");
            Console.WriteLine("activity " + form.ActivitiesHandler.CurrentActivity + " " + shown.GetType().Name + ": "
                              + string.Join(" ", shown.Controls.OfType<Button>().Where(b => b.Visible).Select(b => b.Name).OrderBy(n => n, StringComparer.Ordinal)));
            if (Environment.GetEnvironmentVariable("ASPHALT_JOB") == "Help")
            {
                // The Help button of the Utilities tab (Main activity), as its click calls it; a user answers the box.
                var utilities = (UtilitiesPanel)form.ActivitiesHandler.UtilitiesHandler.GetMainPanel();
                string seen = null;
                Answering(() => Call(utilities, "HelpButtonClicked", utilities, EventArgs.Empty),
                    box => { seen = box.Text + ": " + Get<string>(box, "msgbox_text"); return Press(box.Text, "OK")(box); });
                Console.WriteLine("help " + seen);
            }
            if (Environment.GetEnvironmentVariable("ASPHALT_JOB") == "ZeroGap")
            {
                // Utilities' Zero Gap button, as its click calls it; its action runs on a thread of its own, and the program
                // goes on until the gap is zeroed and the action raises the head (its prompt shows), or the action ends and
                // the window shows the activity it returns to.
                AsphaltUtilities utilities = form.ActivitiesHandler.UtilitiesHandler;
                var watch = new System.Windows.Forms.Timer { Interval = 100 };
                DateTime giveUp = DateTime.Now.AddSeconds(60);
                bool ended = false;
                utilities.ActionCompleted += (a, b) => ended = true;
                watch.Tick += (a, b) =>
                {
                    if (utilities.CurrentPrompt == "Prompt Raising Head" || (ended && Get<Control>(form, "_currentActivityPanel") is MainPanel) || DateTime.Now > giveUp)
                    {
                        watch.Stop();
                        Finish(app, "zero gap " + (ended ? "ended" : "zeroed") + (utilities.FailReason.IsNoError ? "" : " " + utilities.FailReason) + ": " + utilities.CurrentPrompt + " in " + form.ActivitiesHandler.CurrentActivity + " " + Get<Control>(form, "_currentActivityPanel").GetType().Name);
                    }
                };
                var panel = (UtilitiesPanel)utilities.GetMainPanel();
                Call(panel, "ButtonClicked", All(panel).Single(c => c.Name == "zeroGapButton"), EventArgs.Empty);
                watch.Start();
                return;
            }
            if (Environment.GetEnvironmentVariable("ASPHALT_JOB") == "StartUp")
            {
                // Utilities' Start Up button, as its click calls it; its action runs on a thread of its own, and each prompt
                // it waits at is answered with Continue, until the action ends.
                AsphaltUtilities utilities = form.ActivitiesHandler.UtilitiesHandler;
                var watch = new System.Windows.Forms.Timer { Interval = 100 };
                DateTime giveUp = DateTime.Now.AddSeconds(60);
                bool ended = false;
                utilities.ActionCompleted += (a, b) => ended = true;
                watch.Tick += (a, b) =>
                {
                    if (ended || DateTime.Now > giveUp)
                    {
                        watch.Stop();
                        Finish(app, "start up " + (ended ? "ended" : "stopped") + (utilities.FailReason.IsNoError ? "" : " " + utilities.FailReason) + ": " + utilities.CurrentPrompt);
                    }
                    else if (utilities.DoAllowContinue)
                        utilities.Continue();
                };
                var panel = (UtilitiesPanel)utilities.GetMainPanel();
                Call(panel, "ButtonClicked", All(panel).Single(c => c.Name == "startUpButton"), EventArgs.Empty);
                watch.Start();
                return;
            }
            Finish(app, null);
        }

        /// <summary>Says what the job ended with, and which errors were notified, and closes the window.</summary>
        private static void Finish(AsphaltApp app, string job)
        {
            if (job != null)
                Console.WriteLine(job);
            object handler = Get<object>(app, "_notificationHandler");
            var records = new[] { "_notificationTool", "_headlessLogger" }.Select(name => handler.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(handler)).Where(tool => tool != null)
                .SelectMany(tool => Get<ArrayList>(tool, "_notificationData").Cast<object>())
                .Where(r => Get<byte>(r, "notificationType") == (byte)NotificationLevel.Error).Select(r => Get<string>(r, "message")).ToList();
            Console.WriteLine("errors " + (records.Count == 0 ? "none" : string.Join(" | ", records)));
            app.MainAsphaltForm.Close();
        }

        /// <summary>An exe beside the tests (the program folder), whose Main runs <see cref="Program"/>: the program then
        /// has its own command line and its folder, as the starter gives them.</summary>
        private static string Host(string folder)
        {
            string name = "AsphaltHost" + Guid.NewGuid().ToString("N");
            AssemblyBuilder host = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, folder);
            TypeBuilder type = host.DefineDynamicModule(name, name + ".exe").DefineType("Host");
            MethodBuilder main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), new[] { typeof(string[]) });
            ILGenerator il = main.GetILGenerator();
            il.Emit(OpCodes.Call, typeof(AsphaltStartTests).GetMethod(nameof(Program)));
            il.Emit(OpCodes.Ret);
            type.CreateType();
            host.SetEntryPoint(main);
            host.Save(name + ".exe");
            return Path.Combine(folder, name + ".exe");
        }
    }
}
