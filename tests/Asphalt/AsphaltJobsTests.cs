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
        private static void Start()
        {
            MainApp.App = AsphaltApp.Instance;
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalroVex", "TRIOS", "Keys"));
            if (started)
                return;
            Assert.True(AsphaltApp.Instance.Initialize()); // its scalars and variables, command line and Guardian
            Call(AsphaltApp.Instance, "InitializeVariablesHandler");
            AsphaltApp.Instance.InitializeUserInterfaceComponents(null); // its idle scheduler
            started = true;
        }

        private static bool started;

        private const string Address = "127.0.0.86";

        /// <summary>The program's AR on the stand-in, as its factory makes it (its WPF user interface stood aside, as the
        /// AR tests do), with its geometries.</summary>
        private static ArInstrument Connect()
        {
            var ui = (RealProxy)Activator.CreateInstance(typeof(ArInstrumentTests).GetNestedType("NoUserInterface", BindingFlags.NonPublic));
            var instrument = (ArInstrument)ArInstrumentFactory.CreateArInstrument(InstrumentType.DHR2, Address, AsphaltApp.Instance.Prefs, (IInstrumentArUserInterface)ui.GetTransparentProxy());
            typeof(AsphaltApp).GetProperty("Instrument").SetValue(AsphaltApp.Instance, instrument);
            Assert.True(instrument.IsOnline);
            instrument.InitializeGeometrySupport();
            return instrument;
        }

        private static void Disconnect(ArInstrument instrument)
        {
            instrument?.Disconnect();
            typeof(AsphaltApp).GetProperty("Instrument").SetValue(AsphaltApp.Instance, null);
            MainApp.App = null;
        }

        /// <summary>
        /// The Original Binder test selected on the Tests menu (its definition and procedure read from FastTrack beside the
        /// program), its values typed on its run form, goes on to Load with the run's values and its last-results table (a
        /// scalar for each table variable, holding its value), and Load on the AR stand-in takes it to the run.
        /// </summary>
        [Fact]
        public void TheOriginalBinderTestDefinedWithValuesTypedOnItsRunFormIsLoadedOnTheStandInAndStartsWithItsLastResultsTable()
        {
            Start();
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = null;
                try
                {
                    instrument = Connect();
                    using (var main = new MainAsphaltForm()) // its activities read the test definitions
                    using (var run = new AsphaltRun(false))
                    using (var form = new Form())
                    {
                        Call(main, "CreateStatusPanel"); // as its start makes it, with the instrument
                        run.SetTag("OriginalBinder"); // the Tests menu's Original Binder button
                        Assert.Equal(AsphaltAdd.AsphaltRunStage.Define, run.RunStage);
                        var define = run.GetRunStagePanel();
                        define.Dock = DockStyle.Fill;
                        form.Controls.Add(define);
                        form.Show();
                        Application.DoEvents();
                        foreach (var (name, text) in new[] { ("Link_AsphaltSampleName_E", "Binder A"), ("Link_AsphaltInitialTemperature_E", "58"), ("Link_AsphaltNumberOfTests_E", "2"), ("Link_AsphaltSampleName_E", null) })
                        {
                            var box = All(define).Single(c => c.Name == name);
                            Assert.True(box.Focus(), name);
                            if (text != null) box.Text = text;
                        }
                        All(define).OfType<Button>().Single(b => b.Name == "continueButton").PerformClick();
                        Assert.Equal(AsphaltAdd.AsphaltRunStage.Load, run.RunStage);
                        Assert.Equal(58, run.InitialTemperature);
                        Assert.Equal("Binder A", run.SampleName);
                        // The last results' table: a scalar for each of the table's variables, holding its values.
                        ScalarHelper last = run.LastResultScalars;
                        Assert.All(new[] { VariableConstants.Temperature, VariableConstants.AngularFrequency, VariableConstants.OscillatoryStrain, VariableConstants.GStar, VariableConstants.Delta, VariableConstants.GStarOverSinDelta },
                            id => Assert.True(last.ContainsScalar(id), id.ToString()));
                        last.SetDouble(VariableConstants.GStarOverSinDelta, 1500.0);
                        Assert.Equal(1500.0, last.GetDouble(VariableConstants.GStarOverSinDelta));

                        // Load, its prompts answered as a user does (no sample is loaded; each step's Continue): the plate is
                        // attached, the instrument set to the temperature typed on the run form (which the stand-in reaches at
                        // once, and holds for the load's 30 s), the gap zeroed, the sample loaded and trimmed and the plate's
                        // 1 mm gap set; then the run starts. It is cancelled there.
                        var loadPanel = (RunLoadPanel)run.GetRunStagePanel();
                        form.Controls.Clear();
                        loadPanel.Dock = DockStyle.Fill;
                        form.Controls.Add(loadPanel);
                        AsphaltRunLoad load = loadPanel.Handler;
                        try
                        {
                            Assert.True(SpinWait.SpinUntil(() =>
                            {
                                Application.DoEvents();
                                if (load.DoAllowYesNo) load.YesNo(false);
                                else if (load.DoAllowContinue) load.Continue();
                                return run.RunStage != AsphaltAdd.AsphaltRunStage.Load;
                            }, 90000), "the load stopped at: " + load.CurrentPrompt);
                            Assert.Equal(AsphaltAdd.AsphaltRunStage.Running, run.RunStage);
                            Assert.Contains("SET GAP 45000", device.Received); // the head raised to its back-off distance
                            Assert.Contains("SET TEMP 58", device.Received);
                            Assert.Contains("GAPZERO", device.Received);
                            Assert.Contains("SET GAP 1000", device.Received); // the plate's gap, in µm
                        }
                        finally
                        {
                            load.Cancel(); // the run with it
                            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return run.RunStage == AsphaltAdd.AsphaltRunStage.Select; }, 30000));
                        }
                    }
                }
                finally
                {
                    Disconnect(instrument);
                }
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
