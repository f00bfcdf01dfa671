using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.InstrumentARUI.ControlPanels;
using CalroVex.Stubs;
using CalroVex.Tests.MainProgram;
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

        /// <summary>Types the text into the box and presses Enter.</summary>
        private static void Type(TextBox box, string text)
        {
            Assert.True(box.Focus());
            box.Text = text;
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        /// <summary>Whether the label comes to show the temperature, as the panel's timer shows it.</summary>
        private static bool Shows(Label label, double temperature)
        {
            string shown = temperature.ToString("F2", CultureInfo.CurrentCulture) + " \u00B0C";
            return SpinWait.SpinUntil(() => { Application.DoEvents(); return label.Text == shown; }, 10000);
        }
    }
}
