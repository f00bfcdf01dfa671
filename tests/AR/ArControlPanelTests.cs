using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.InstrumentARUI;
using CalroVex.InstrumentARUI.ControlPanels;
using CalroVex.Misc.CustomControls;
using CalroVex.Stubs;
using CalroVex.Tests.MainProgram;
using CalroVex.Utils;
using Xunit;
using static CalroVex.Tests.DatabaseViewer.Programs;

namespace CalroVex.Tests.AR
{
    /// <summary>
    /// The AR's control panels (205) as the user works them, their boxes linked to the instrument's scalars by name, on the
    /// AR stand-in at 127.0.0.82 (a DHR-2 as the connection form connects it).
    /// </summary>
    [Collection("MainApp")]
    public class ArControlPanelTests
    {
        private const string Address = "127.0.0.82";

        static ArControlPanelTests() { ArInstrumentTests.AnswerPresentationFramework(); }

        /// <summary>
        /// With a Peltier plate: 45 typed into the temperature panel's set point box, Enter and Set temperature send it and the
        /// panel reads it back; abc typed is refused by the box, and nothing is sent.
        /// </summary>
        [Fact]
        public void ASetPointTypedInTheTemperaturePanelIsSentAndTextIsRefused()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)) { TemperatureSystem = (int)TemperatureSystem.Peltier })
            using (var form = new Form())
            {
                ArInstrument instrument = ArInstrumentTests.Connect(host, Address);
                try
                {
                    Assert.True(SpinWait.SpinUntil(() => instrument.TemperatureControl.TemperatureSystemConnected, 10000), "no temperature system was seen");
                    var panel = new TemperaturePanel(instrument) { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    var box = All(panel).OfType<TextBox>().Single(b => b.Name == "Link_ARTemperatureUserSetPoint_E");
                    var setPoint = Get<Label>(panel, "labelSetPointValue");
                    Assert.True(Shows(setPoint, 25) && box.Enabled, "the set point was not read: " + setPoint.Text);

                    Type(box, "45");
                    All(panel).OfType<Button>().Single(b => b.Text == "Set temperature").PerformClick();
                    Assert.True(Shows(setPoint, 45), "read back " + setPoint.Text);
                    Assert.Contains("SET TEMP 45", device.Received);

                    int sent = device.Received.Count(c => c.StartsWith("SET TEMP"));
                    Type(box, "abc");
                    Assert.NotEmpty(Get<ErrorProvider>(panel, "errorProvider").GetError(box));
                    Assert.Equal(sent, device.Received.Count(c => c.StartsWith("SET TEMP")));
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// With the AR's default plate (40 mm, at the 1 mm gap the gap panel beside it reads): Shear Rate chosen in the motor
        /// panel's velocity/shear-rate list is kept with the instrument, so the panel opened again shows it and its shear-rate
        /// box; 150 typed there and Enter send the velocity the plate gives for it (150 × 1 / 20 = 7.5 rad/s).
        /// </summary>
        [Fact]
        public void AShearRateChosenAndTypedInTheMotorPanelSendsTheVelocityThePlateGivesForIt()
        {
            const string address = "127.0.0.89";
            using (var host = new PanelHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(address)))
            using (var form = new Form())
            {
                ArInstrument instrument = ArInstrumentTests.Connect(host, address);
                host.Instrument = instrument;
                try
                {
                    instrument.InitializeGeometrySupport();
                    form.Controls.Add(new GapPanel(instrument) { Dock = DockStyle.Right });
                    var first = new MotorPanel(instrument) { Dock = DockStyle.Fill };
                    form.Controls.Add(first);
                    form.Show();
                    // The gap read (its panel's refresh) gives the plate's shear-rate range.
                    ILimitsPool limits = ((IInstrumentDataSupport)instrument).Limits;
                    Assert.True(SpinWait.SpinUntil(() => limits.CheckValue(RheologyLimitID.StdyRateInstrument, 150.0) == LimitCheck.Ok, 10000),
                        "no shear-rate range came with the gap " + instrument.GapControl.CurrentGap);
                    AwaitTheSetSpeed(instrument);
                    Get<ComboBox>(first, "Link_ArVelocityOrShearRateEntered_N").SelectedIndex = 1; // Shear Rate
                    first.Dispose(); // closed, and opened again

                    var panel = new MotorPanel(instrument) { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    Assert.Equal(1, Get<ComboBox>(panel, "Link_ArVelocityOrShearRateEntered_N").SelectedIndex);
                    Get<ControlExpander>(panel, "expanderSetVelocity").ExpandedState = true;
                    Type(Get<TextBox>(panel, "Link_ArShearRateEntered_E"), "150");
                    // The motor control sends it on a thread of its own.
                    Assert.True(SpinWait.SpinUntil(() => device.Received.Contains("SET SPEED 7.5"), 10000),
                        "sent " + string.Join(", ", device.Received.Where(c => c.StartsWith("SET"))));
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// Shear Rate chosen in the motor panel (the default plate, as above): 1e9 typed and Enter is refused, its error stays on
        /// the box and nothing is sent; 150 typed then sends its velocity, the only SET SPEED.
        /// </summary>
        [Fact]
        public void AnOutOfRangeShearRateInTheMotorPanelSendsNothingAndKeepsItsError()
        {
            const string address = "127.0.0.100";
            using (var host = new PanelHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(address)))
            using (var form = new Form())
            {
                ArInstrument instrument = ArInstrumentTests.Connect(host, address);
                host.Instrument = instrument;
                try
                {
                    instrument.InitializeGeometrySupport();
                    form.Controls.Add(new GapPanel(instrument) { Dock = DockStyle.Right });
                    var panel = new MotorPanel(instrument) { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    form.Show();
                    ILimitsPool limits = ((IInstrumentDataSupport)instrument).Limits;
                    Assert.True(SpinWait.SpinUntil(() => limits.CheckValue(RheologyLimitID.StdyRateInstrument, 150.0) == LimitCheck.Ok, 10000), "no shear-rate range");
                    AwaitTheSetSpeed(instrument);
                    Get<ComboBox>(panel, "Link_ArVelocityOrShearRateEntered_N").SelectedIndex = 1; // Shear Rate
                    Get<ControlExpander>(panel, "expanderSetVelocity").ExpandedState = true;
                    var box = Get<TextBox>(panel, "Link_ArShearRateEntered_E");
                    int before = device.Received.Count;

                    Type(box, "1e9");
                    Assert.NotEmpty(Get<ErrorProvider>(panel, "errorProvider").GetError(box));
                    Type(box, "150");
                    Assert.True(SpinWait.SpinUntil(() => device.Received.Contains("SET SPEED 7.5"), 10000), "150 was not sent (online " + instrument.IsOnline + "): " + string.Join(", ", device.Received.Skip(before)));
                    Assert.Equal(new[] { "SET SPEED 7.5" }, device.Received.Skip(before).Where(c => c.StartsWith("SET SPEED")));
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>
        /// The manual oscillation panel on the default plate (40 mm at the 1 mm gap), 3 tries set on the Manual Oscillation
        /// options page: Percent Strain and Frequency chosen, 2 and 1.5 typed, Perform Manual Point sends the strain-controlled
        /// oscillation, its displacement 0.02 × 1 / 20 = 0.001 rad at 1.5 Hz, and triggers and reads it without error; its tries,
        /// from the step's default initial torque, give the point (a zone with a point: the handler completed successfully).
        /// </summary>
        [Fact]
        public void AManualOscillationPointTypedInItsPanelIsSentToTheInstrument()
        {
            const string address = "127.0.0.101";
            using (var host = new PanelHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(address)))
            using (var form = new Form())
            {
                ArInstrument instrument = ArInstrumentTests.Connect(host, address);
                host.Instrument = instrument;
                try
                {
                    instrument.InitializeGeometrySupport();
                    form.Controls.Add(new GapPanel(instrument) { Dock = DockStyle.Right });
                    var panel = new ManualOscillationPanel(instrument) { Dock = DockStyle.Fill };
                    form.Controls.Add(panel);
                    IOptionSubForm options = OptionsPage(instrument, "ArManualOscillationOptionsHelper");
                    form.Controls.Add(options.OptionForm);
                    form.Show();
                    Type((TextBox)options.OptionForm.Controls.Find("Link_ARProcedureControlledStrainNumberOfTries_E", true).Single(), "3");
                    Assert.True(((IOptionsPanel)options.OptionForm).SaveDataChanges(true));
                    options.DialogClosed();
                    Assert.True(SpinWait.SpinUntil(() => instrument.GapControl.CurrentGap.InstrumentGap > 0, 10000), "no gap was read");
                    Get<ComboBox>(panel, "Link_ArProcedureManualOscillationControlledVariable_N").SelectedIndex = (int)ControlledOscillationVariable.PercentStrain;
                    Get<ComboBox>(panel, "Link_ProcedureFrequencyType_N").SelectedIndex = (int)FrequencyType.Frequency;
                    Type(Get<TextBox>(panel, "Link_ManualOscillatoryStrainPercent_E"), "2");
                    Type(Get<TextBox>(panel, "Link_ProcedureFrequency_E"), "1.5");
                    Get<Button>(panel, "buttonPerformManualPoint").PerformClick();

                    var handler = instrument.ManualOscillationHandler;
                    Assert.True(SpinWait.SpinUntil(() => device.Received.SkipWhile(c => c != "KEYLOCK").Contains("KEYUNLOCK") && handler.IsIdle, 20000),
                        "the point did not end: " + string.Join(", ", device.Received));
                    string[] sent = device.Received.SkipWhile(c => c != "KEYLOCK").ToArray();
                    Assert.True(handler.FailReason.IsNoError, handler.FailReason.DisplayText);
                    Assert.Contains(sent, c => c.StartsWith("OSCTYPE "));
                    Assert.Contains("SET OAMP 0.001", sent);
                    Assert.Contains("SET FREQ 1.5", sent);
                    Assert.Contains("OSCTRIG", sent);
                    Assert.Contains("OSCREAD", sent);
                    Assert.True(handler.IsCompletedSuccessfully, "no point: " + string.Join(", ", sent));
                }
                finally
                {
                    instrument.Disconnect();
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"software\CalroVex\Trios\1.0\ManualOscillation", false); // the settings it keeps
                }
            }
        }

        /// <summary>
        /// Options, the AR's Gap page (its options group as the AR's UI adds it) of a fresh instrument: the third gap handling
        /// item chosen and OK, the Gap page of the next Options shows it.
        /// </summary>
        [Fact]
        public void AGapHandlingChosenOnTheGapOptionsPageIsSavedAndShownByTheNextOptions()
        {
            const string address = "127.0.0.100";
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(address)))
            {
                ArInstrument instrument = ArInstrumentTests.Connect(host, address);
                try
                {
                    ComboBox List(IOptionSubForm page, string name) => Get<ComboBox>(page.OptionForm.Parent, name);
                    IOptionSubForm gap = OptionsPage(instrument, "ArGapOptionsHelper");
                    List(gap, "Link_ARGapHandling_L").SelectedIndex = 2;
                    Assert.True(((IOptionsPanel)gap.OptionForm).SaveDataChanges(true));
                    gap.DialogClosed();
                    Assert.Equal(2, List(OptionsPage(instrument, "ArGapOptionsHelper"), "Link_ARGapHandling_L").SelectedIndex);
                }
                finally
                {
                    instrument.Disconnect();
                }
            }
        }

        /// <summary>The AR's options page of the given helper, as Options shows the AR's options group.</summary>
        private static IOptionSubForm OptionsPage(ArInstrument instrument, string helper) =>
            ((IOptionItem)Activator.CreateInstance(typeof(ArAppViewFactory).Assembly.GetType("CalroVex.InstrumentARUI.Options.ArOptionsItems"), instrument))
                .OptionItems.Single(page => page.GetType().Name == helper);

        /// <summary>Types the text into the box and presses Enter (its key, then its character).</summary>
        private static void Type(TextBox box, string text)
        {
            Assert.True(box.Focus());
            box.Text = text;
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyPressEventArgs('\r') });
        }

        /// <summary>
        /// The motor panel's first read of the set speed, as it opens, puts it in the entered velocity and shear rate
        /// (ArMotorControl.ScalarsChanged): a shear rate typed before it would give way to it.
        /// </summary>
        private static void AwaitTheSetSpeed(ArInstrument instrument) =>
            Assert.True(SpinWait.SpinUntil(() => !double.IsNaN(instrument.MotorControl.Bucket[ARScalarIds.ARShearRateEntered].GetDouble()), 10000), "the set speed was not read");

        /// <summary>The program with the connected instrument and its geometries, whose main form routes the panels' toolbar commands.</summary>
        private sealed class PanelHost : JobsHost, IHasInstrument, IGeometryApp, ICommandRouter
        {
            public IInstrument Instrument { get; set; }
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
            public IGeometryManager GeometryManager => (Instrument as IInstrumentGeometry)?.GeometryManager;
            public void AttachContextMenu(ContextMenuStrip contextMenu) { }
            public void DetachContextMenu(ContextMenuStrip contextMenu) { }
            public void CheckAllVisibleButtons(object collectionToCheck) { }
        }

        /// <summary>Whether the label comes to show the temperature, as the panel's timer shows it.</summary>
        private static bool Shows(Label label, double temperature)
        {
            string shown = temperature.ToString("F2", CultureInfo.CurrentCulture) + " \u00B0C";
            return SpinWait.SpinUntil(() => { Application.DoEvents(); return label.Text == shown; }, 10000);
        }
    }
}
