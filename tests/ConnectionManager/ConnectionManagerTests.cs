using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using Microsoft.Win32;
using QuadaRio;
using StandIns;
using Xunit;
using static CalroVex.Tests.DatabaseViewer.Programs;

namespace CalroVex.Tests.ConnectionManager
{
    /// <summary>
    /// The connection manager's instrument view (069) and the navigator launcher (081) with the
    /// stand-in instruments on the loopback and the Navigator stand-in (stubs/Navigator).
    /// </summary>
    [Collection("Programs")]
    public class ConnectionManagerTests : IDisposable
    {
        /// <summary>
        /// Together with the next two keys, these are the registry entries the launcher test
        /// creates. The not-installed test needs them absent, so Dispose deletes all three.
        /// </summary>
        private const string NavigatorKey = @"Software\CalroVex\Rheology Advantage\Navigator";
        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\DiskNumber2";
        private const string ServerKey = @"CLSID\{A6A5C2E1-ACAB-11CF-99DD-0080C822D763}\LocalServer32";
        /// <summary>
        /// The launcher is looked up by name in ConnectionHelper's assembly and reached by
        /// reflection through Call and Get.
        /// </summary>
        private static readonly Type Launcher = typeof(ConnectionHelper).Assembly.GetType("TANavigatorLauncher.NavigatorLauncher");
        private readonly NetworkInstrument instrument = new NetworkInstrument(IPAddress.Loopback);
        /// <summary>
        /// GetTempFileName also creates the file, so Dispose has something to delete.
        /// </summary>
        private readonly string log = Path.GetTempFileName();

        public ConnectionManagerTests()
        {
            UDPMessageListener.DiscoveryAddress = "127.0.0.1";
            // The log starts empty, so Recorded waits until the launched program writes to it.
            File.WriteAllText(log, "");
        }

        public void Dispose()
        {
            instrument.Dispose();
            CalroVex.Utils.MainApp.App = null;
            // Passing false means a key that was never created does not throw.
            Registry.LocalMachine.DeleteSubKeyTree(NavigatorKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
            Registry.ClassesRoot.DeleteSubKeyTree(ServerKey, false);
            File.Delete(log);
        }

        [Fact]
        public void TheViewAddsAndRemovesAnInstrumentByAddressAndConnectStartsTheMainProgram()
        {
            // The types the view offers come from the main program's instrument lists, Instrument*.xml.
            File.WriteAllText("InstrumentStandIn.xml", "<Document><Instrument>NGDSC</Instrument><Instrument>DHR2</Instrument></Document>");
            // Trios.exe beside the assembly is a shell script that writes its arguments to the
            // log, and chmod makes it runnable.
            string trios = Path.Combine(Path.GetDirectoryName(typeof(ConnectionHelper).Assembly.Location), "Trios.exe");
            File.WriteAllText(trios, "#!/bin/sh\necho \"$*\" > " + log + "\n");
            Process.Start("chmod", "+x " + trios).WaitForExit();
            ModalDialogSentinelSingleton.Sentinel.Reset(CalroVex.Common.General.ModalDialogSentinel.ModalDialogSentinel.Sentinel);
            try
            {
                using (var added = new NetworkInstrument(IPAddress.Parse("127.0.0.2")))
                {
                    INST_ACCESS chosen = default(INST_ACCESS);
                    // The steps run in order. When the view shows the loopback instrument, Add is
                    // clicked. The add form gets the second address. When the added instrument
                    // appears, it is removed, the first is selected, and Connect is clicked.
                    Assert.Equal(0, Answering(() => chosen = ConnectionHelper.ShowInstrumentView("", null, "", false, "", false),
                        Shown(instrument.ThermalSerial, view => Button(view, "Add...").PerformClick()),
                        form => AddByAddress(form, "127.0.0.2"),
                        Shown(added.ThermalSerial, view =>
                        {
                            // The remove handler is called directly, with clickedPicButton set to
                            // the added instrument's button; afterwards that button must be gone.
                            Set(view, "clickedPicButton", Picture(view, added.ThermalSerial));
                            Call(view, "removeToolStripMenuItem_Click", view, EventArgs.Empty);
                            Assert.Null(Picture(view, added.ThermalSerial));
                            view.SelectedInstPicButton = Picture(view, instrument.ThermalSerial);
                            Button(view, "Connect").PerformClick();
                        })));
                    Assert.Equal(instrument.ThermalSerial, chosen.instSerialNo);
                    ConnectionHelper.StopListeningThreads();
                    // CreateProcess runs the Trios.exe script, whose arguments are checked next.
                    Program.CreateProcess(chosen);
                }
                // The script records the serial, type, address with port 8080, and the
                // hideconnform flag of the chosen instrument.
                Assert.Equal("--serial DSC-0044 --type NGDSC --ip 127.0.0.1:8080 --hideconnform true", Recorded());
            }
            finally
            {
                File.Delete("InstrumentStandIn.xml");
                File.Delete(trios);
            }
        }

        [Fact]
        public void AddingAnInstrumentKeepsOkOffWhileTheSerialNumberHasAForbiddenCharacter()
        {
            File.WriteAllText("InstrumentStandIn.xml", "<Document><Instrument>NGDSC</Instrument><Instrument>DHR2</Instrument></Document>");
            try
            {
                using (var form = new AddInstForm(null))
                {
                    // The combo's index is one less than the type's index in TypeList.
                    All(form).OfType<ComboBox>().Single().SelectedIndex = InstrumentVeiw.TypeList.IndexOf(NetworkInstrument.ThermalType) - 1;
                    All(form).OfType<TextBox>().Single(t => t.Name == "txtIP").Text = "127.0.0.2";
                    All(form).OfType<TextBox>().Single(t => t.Name == "txtName").Text = "DSC 2500";
                    TextBox serial = All(form).OfType<TextBox>().Single(t => t.Name == "txtSerialNo");
                    serial.Text = "DSC#0044";
                    // Validation is called directly because no focus change happens; with '#' in
                    // the serial number, OK stays disabled.
                    Call(form, "InputValidating", serial, new System.ComponentModel.CancelEventArgs());
                    Assert.False(Button(form, "OK").Enabled);
                    serial.Text = "DSC0044";
                    Call(form, "InputValidating", serial, new System.ComponentModel.CancelEventArgs());
                    // The same serial number without '#' passes, and OK is enabled.
                    Assert.True(Button(form, "OK").Enabled);
                }
            }
            finally
            {
                File.Delete("InstrumentStandIn.xml");
            }
        }

        [Fact]
        public void AddingAnInstrumentKeepsOkOffForABadAddressAfterTheOfflineBoxIsTickedAndCleared()
        {
            File.WriteAllText("InstrumentStandIn.xml", "<Document><Instrument>NGDSC</Instrument><Instrument>DHR2</Instrument></Document>");
            try
            {
                using (var form = new AddInstForm(null))
                {
                    All(form).OfType<ComboBox>().Single().SelectedIndex = InstrumentVeiw.TypeList.IndexOf(NetworkInstrument.ThermalType) - 1;
                    TextBox ip = All(form).OfType<TextBox>().Single(t => t.Name == "txtIP");
                    // A three-part address is invalid, and validating it sets the state that OK
                    // must keep after the offline box is ticked and cleared.
                    ip.Text = "127.0.0";
                    Call(form, "InputValidating", ip, new System.ComponentModel.CancelEventArgs());
                    All(form).OfType<TextBox>().Single(t => t.Name == "txtSerialNo").Text = "DSC0044";
                    CheckBox offline = All(form).OfType<CheckBox>().Single(c => c.Name == "checkBoxOffline");
                    offline.Checked = true;
                    offline.Checked = false;
                    TextBox name = All(form).OfType<TextBox>().Single(t => t.Name == "txtName");
                    name.Text = "DSC 2500";
                    // Validating the name field must still see the bad address from before the
                    // offline toggle.
                    Call(form, "InputValidating", name, new System.ComponentModel.CancelEventArgs());
                    Assert.False(Button(form, "OK").Enabled);
                }
            }
            finally
            {
                File.Delete("InstrumentStandIn.xml");
            }
        }

        [Fact]
        public void TheLauncherStartsNavigatorWithTheChosenRheometersAddress()
        {
            string navigator = Path.GetDirectoryName(typeof(ConnectionHelper).Assembly.Location);
            // Climbs parent folders from the assembly's folder until it finds the Navigator stub.
            while (!File.Exists(Path.Combine(navigator, "stubs/Navigator/navigator")))
                navigator = Path.GetDirectoryName(navigator);
            // These three values are what make Navigator count as installed. LocalServer32's
            // default value points at the stub, so the launcher starts the stub.
            Registry.LocalMachine.CreateSubKey(NavigatorKey).SetValue("InstalledVer", "ProductEnabled");
            Registry.LocalMachine.CreateSubKey(UninstallKey).SetValue("Format", "unconditional");
            Registry.ClassesRoot.CreateSubKey(ServerKey).SetValue("", Path.Combine(navigator, "stubs/Navigator/navigator"));
            // The stub writes its arguments to the file named in this variable.
            Environment.SetEnvironmentVariable("NAVIGATOR_STANDIN_LOG", log);
            // The launcher's static file name is read and the file deleted, so the check at the
            // end sees only what this run wrote.
            string lastAccess = Get<string>(Launcher, "LastAccessedFileName");
            File.Delete(lastAccess);

            Assert.Equal(0, Answering(() => Call(Launcher, "Main"),
                Shown(instrument.RheometerSerial, view =>
                {
                    // The launcher shows the rheometers alone.
                    Assert.Null(Picture(view, instrument.ThermalSerial));
                    view.SelectedInstPicButton = Picture(view, instrument.RheometerSerial);
                    Button(view, "Connect").PerformClick();
                })));
            Assert.Equal("/IP 127.0.0.1", Recorded());
            // The launcher saved the address and rheometer serial, separated by ';', as its last
            // access.
            Assert.StartsWith("127.0.0.1;DHR-4103;", File.ReadAllText(lastAccess));
        }

        [Fact]
        public void WithoutNavigatorsKeysTheLauncherSaysNavigatorIsNotInstalled()
        {
            // Without the keys, a "Navigator Launcher" message appears and is answered with OK,
            // and no listener object is left set.
            Assert.Equal(0, Answering(() => Call(Launcher, "Main"), Press("Navigator Launcher", "OK")));
            Assert.Null(InstInfoAccess.ListeningObj);
        }

        /// <summary>A step that waits in the instrument view until the instrument of the serial number
        /// is shown, and then acts.</summary>
        private static Func<Form, bool> Shown(string serial, Action<InstrumentVeiw> act) => form =>
        {
            var view = form as InstrumentVeiw;
            // A view that does not yet show this serial returns false, so Answering keeps waiting
            // for it.
            if (view == null || Picture(view, serial) == null)
                return false;
            act(view);
            return true;
        };

        private static bool AddByAddress(Form form, string address)
        {
            // Any other form returns false, so this step waits for the add form.
            if (!(form is AddInstForm))
                return false;
            var type = All(form).OfType<ComboBox>().Single();
            type.SelectedIndex = InstrumentVeiw.TypeList.IndexOf(NetworkInstrument.ThermalType) - 1;
            All(form).OfType<TextBox>().Single(t => t.Name == "txtIP").Text = address;
            // Leaving the address asks the instrument there for its serial number, name and location.
            Call(form, "VerifyAll");
            // OK is pressed only after VerifyAll has filled in the details from the instrument.
            Button(form, "OK").PerformClick();
            return true;
        }

        /// <summary>
        /// Each picture button is named by its instrument's serial number; null means that
        /// instrument is not shown.
        /// </summary>
        private static TAPictureButton Picture(Form view, string serial) =>
            All(view).OfType<TAPictureButton>().FirstOrDefault(p => p.Name == serial);

        /// <summary>
        /// First throws if no button has this text, which fails the step.
        /// </summary>
        private static Button Button(Form form, string text) => All(form).OfType<Button>().First(b => b.Text == text);

        private string Recorded()
        {
            // Waits up to 100 × 100 ms, that is 10 s, for the log to be written, then returns its
            // trimmed text, which can be empty.
            for (int i = 0; i < 100 && File.ReadAllText(log).Length == 0; i++)
                Thread.Sleep(100);
            return File.ReadAllText(log).Trim();
        }
    }
}
