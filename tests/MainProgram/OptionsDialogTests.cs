/*
 * Builds Tools › Options pages with no running application and checks what they show and save.
 * WithApp creates an EuphylliaAppWrap, its ResultsManager and its preferences without running
 * their constructors, fills their private fields by reflection, and points the static
 * LocalInstance at them for as long as the body runs. The Settings test saves through the page and
 * reads the values back from a fresh ResultsManagerSettings. The Information test connects a
 * DSCInstrument to a MercuryInstrumentStandIn and swaps the bootstrapper singleton before building
 * the page. Each test puts back every static it replaced, in a finally block.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.Mercury.GeneralUI.Options;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Stubs;
using CalroVex.Tests.AR;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Utils;
using Trios;
using Trios.DocumentManagers;
using Trios.OptionsDialog;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// Tools › Options: the dialog's pages as its option groups make them, reading EuphylliaAppWrap (its
    /// preferences and results manager settings, made as its start makes them) or the instrument, whose WPF types the
    /// AR tests' stand-in answers, so the class runs in their process (tests/run).
    /// </summary>
    [Collection("MainApp")]
    public class OptionsDialogTests
    {
        /// <summary>
        /// The static constructor runs once, before the first test in the class, so the WPF answers
        /// are in place before any page type loads.
        /// </summary>
        static OptionsDialogTests() { ArInstrumentTests.AnswerPresentationFramework(); }

        /// <summary>
        /// These flags are used for every private field written below. GetField returns null for a
        /// renamed field, so the SetValue after it then throws NullReferenceException.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// The true argument searches all nested children. Single throws when no control has the
        /// name or when two do, and the cast throws if the control is of another type.
        /// </summary>
        static T Control<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>Runs the body with EuphylliaAppWrap.Instance holding preferences of a registry key of the test's own
        /// (removed afterwards), the host's data folder and Guardian, a results manager with the settings the start makes
        /// from them (no instrument).</summary>
        internal static void WithApp(JobsHost host, Action<ResultsManagerSettings, IPreferences> body)
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call gets a key of its
            // own; the finally block deletes this same key.
            string root = @"software\CalroVexTest" + Guid.NewGuid().ToString("N");
            var prefs = new Preferences(root, host.Folder, host.Folder);
            // GetUninitializedObject runs no constructor, so only the fields set below have
            // values; any other field the pages read stays at its default.
            var app = (EuphylliaAppWrap)FormatterServices.GetUninitializedObject(typeof(EuphylliaAppWrap));
            app.DataDirectory = host.Folder;
            app.Guardian = host.Guardian;
            var manager = (ResultsManager)FormatterServices.GetUninitializedObject(typeof(ResultsManager));
            // Keeps the garbage collector from finalizing an object whose constructor never ran.
            GC.SuppressFinalize(manager);
            typeof(EuphylliaAppWrap).GetField("_resultsManager", Private).SetValue(app, manager);
            typeof(EuphylliaAppWrap).GetField("_prefs", Private).SetValue(app, prefs);
            FieldInfo instance = typeof(EuphylliaAppWrap).GetField("LocalInstance", BindingFlags.Static | BindingFlags.NonPublic);
            // The running Lazy is kept so the finally block can restore it, even if the body
            // throws.
            object running = instance.GetValue(null);
            instance.SetValue(null, new Lazy<EuphylliaAppWrap>(() => app));
            try
            {
                // The settings are created inside try and stored in _settings, so the manager and
                // the body share one object and a failure here still restores LocalInstance.
                var settings = new ResultsManagerSettings(prefs, new ResultsManagerDefaultSettings());
                typeof(ResultsManager).GetField("_settings", Private).SetValue(manager, settings);
                body(settings, prefs);
            }
            finally
            {
                // With false as its second argument, DeleteSubKeyTree does not throw if nothing
                // was ever written under the key.
                instance.SetValue(null, running);
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(root, false);
            }
        }

        /// <summary>The Settings page (the TRIOS group's first), saved unchanged, keeps the program's defaults; each
        /// changed row is saved, and read back from the preferences, as the value it shows.</summary>
        [Fact]
        public void TheSettingsPageSavesTheChoicesItShows()
        {
            using var host = new JobsHost();
            WithApp(host, (settings, prefs) =>
            {
                // The page is chosen by the full type name string that Type.ToString returns.
                var page = new GenericOptionsSubForm { PanelType = typeof(PropertiesInitialSettingsPanel).ToString() };
                // Saving before any edit checks the defaults that ResultsManagerDefaultSettings
                // supplies.
                Assert.True(((IOptionsPanel)page.OptionForm).SaveDataChanges(true));
                Assert.Equal(GroupBy.Users, settings.GroupBy);
                Assert.Equal(OnFileOpen.SwitchToResultsManager, settings.OnFileOpen);
                Assert.Equal(GraphViewsDuringRun.ViewsCreatedByUser, settings.GraphViewsDuringRun);
                page.DialogClosed();

                // Group By's items are plain strings. File Open's items are objects, so the item
                // is found by its ToString text, and Single fails if no item or two items match.
                Control<ComboBox>(page.OptionForm, "comboBoxGroupBy").SelectedItem = "InstrumentType";
                var fileOpen = Control<ComboBox>(page.OptionForm, "comboBoxFileOpenAction");
                fileOpen.SelectedItem = fileOpen.Items.Cast<object>().Single(item => item.ToString() == "Display");
                var graphs = Control<ComboBox>(page.OptionForm, "comboBoxGraphViewsDurungRun");
                // Distinct counts enum names that share a number only once, so the combo box must
                // offer one item per distinct value.
                Assert.Equal(Enum.GetValues(typeof(GraphViewsDuringRun)).Cast<int>().Distinct().Count(), graphs.Items.Count);
                graphs.SelectedItem = "One graph per step type";
                Assert.True(((IOptionsPanel)page.OptionForm).SaveDataChanges(true));
                page.DialogClosed();

                // A new ResultsManagerSettings reads the preferences again, so these checks see
                // what reached the registry, not the object the page edited.
                var saved = new ResultsManagerSettings(prefs, new ResultsManagerDefaultSettings());
                Assert.Equal(GroupBy.InstrumentType, saved.GroupBy);
                Assert.Equal(OnFileOpen.Display, saved.OnFileOpen);
                Assert.Equal(GraphViewsDuringRun.OneGraphPerStepType, saved.GraphViewsDuringRun);
            });
        }

        /// <summary>A connected Mercury DSC's Information page (made as MercuryDSCOptions makes it) lays out its
        /// instrument's details and software.</summary>
        [Fact]
        public void AMercuryInstrumentsInformationPageIsMade()
        {
            using var host = new JobsHost();
            var address = IPAddress.Parse("127.0.0.92");
            // The bootstrapper singleton is saved here and restored in the finally block after the
            // page is disposed.
            FieldInfo bootstrapper = typeof(BootstrapperSingleton).GetField("_theBootstrapper", BindingFlags.Static | BindingFlags.NonPublic);
            object started = bootstrapper.GetValue(null);
            using (new MercuryInstrumentStandIn(address))
            {
                var dsc = new DSCInstrument();
                // Connect runs on the thread pool so that Wait's 30000 ms limit can fail the test
                // instead of letting it hang. The same address is given to the
                // MercuryInstrumentStandIn.
                var connect = Task.Run(() => dsc.Connect(address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
                Assert.True(connect.Wait(30000), "the connect did not finish");
                Assert.Equal(InstrumentConnectResult.Ok, connect.Result);
                // Only _theMercuryInstrument is set, so the page reads its details from the
                // connected DSCInstrument.
                var trios = (TriosMercuryDSCInstrument)FormatterServices.GetUninitializedObject(typeof(TriosMercuryDSCInstrument));
                GC.SuppressFinalize(trios);
                typeof(TriosMercuryDSCInstrument).GetField("_theMercuryInstrument", Private).SetValue(trios, dsc);
                bootstrapper.SetValue(null, FormatterServices.GetUninitializedObject(typeof(CalroVex.MercuryDscBootstrapper.Bootstrapper)));
                try
                {
                    using (var page = new InformationOptions(trios))
                    {
                        Assert.Equal(dsc.Cortex.SerialNumber, Control<TextBox>(page, "editSerialNumber").Text);
                        var table = Control<TableLayoutPanel>(page, "licensingLabel");
                        // IpBox must sit in row 1 of the TableLayoutPanel named licensingLabel.
                        Assert.Equal(1, table.GetRow(Control<TextBox>(page, "IpBox")));
                        Assert.NotEmpty(Control<ListView>(page, "swList").Items);
                    }
                }
                finally
                {
                    // The bootstrapper is restored and the instrument disconnected before the
                    // using block disposes the MercuryInstrumentStandIn.
                    bootstrapper.SetValue(null, started);
                    dsc.Disconnect();
                }
            }
        }
    }
}
