/*
 * Shows the temperature control's current temperature and set point in a two-column table,
 * refreshed by the base class timer every 500 ms while the panel is visible, and sends
 * set-temperature or off commands from two buttons. The inputs can be used only while the
 * temperature system is connected and the instrument is neither busy nor running. The control's
 * refresh is started when the panel loads and stopped in Disconnect, which the base class runs on
 * disposal.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;

namespace CalroVex.InstrumentARUI.ControlPanels
{
    /// <summary>
    /// Control panel for the environmental (temperature) system: shows the current temperature and
    /// set point, takes a new set point and sends it, or switches the temperature system off.
    /// </summary>
    public class TemperaturePanel : ArControlPanelBase
    {
        /// <summary>
        /// Unique tab key.
        /// </summary>
        public new const string KeyStr = "TemperaturePanel";

        private Panel mainPanel;
        private TableLayoutPanel tableLayoutPanel;
        private Label labelTemperature;
        private Label labelTemperatureValue;
        private Label labelSetPoint;
        private Label labelSetPointValue;
        private Label labelNewSetPoint;
        private TextBox Link_ARTemperatureUserSetPoint_E;
        private Button buttonSetTemperature;
        private Button buttonTemperatureOff;

        public TemperaturePanel(IInstrumentAr instrument)
            : base(KeyStr, instrument)
        {
            Title = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.EnvironmentalPaneTitle;

            InitializeComponent();

            // Binds Link_ARTemperatureUserSetPoint_E to the set point the temperature control
            // sends.
            InitializePanelHelper(instrument, Components);

            // Its load starts the control's refresh (the set point) and Disconnect stops it, as the
            // gap, motor and normal force panels do theirs.
            Load += (sender, e) => TemperatureControl?.StartRefresh();
        }

        protected override void Disconnect()
        {
            base.Disconnect();
            TemperatureControl?.StopRefresh();
        }

        protected override Control MasterForm
        {
            get { return mainPanel; }
        }

        private IArTemperatureControl TemperatureControl
        {
            // Yields null when no controllers are returned; every caller in this class checks for
            // null.
            get { return InstrumentControllers != null ? InstrumentControllers.TemperatureControl : null; }
        }

        /// <summary>
        /// Called by the base class timer while the panel is shown.
        /// </summary>
        protected override void UpdateControlsState()
        {
            IArTemperatureControl temperatureControl = TemperatureControl;
            // The readings are shown whenever a control exists, even when the system is not
            // connected; only the inputs depend on the connected state.
            bool connected = temperatureControl != null && temperatureControl.TemperatureSystemConnected;
            if (temperatureControl != null)
            {
                labelTemperatureValue.Text = FormatTemperature(temperatureControl.CurrentTemperature);
                labelSetPointValue.Text = FormatTemperature(temperatureControl.CurrentTemperatureSetPoint);
            }
            // With no instrument, idle is false, so the inputs stay disabled.
            bool idle = Instrument != null && !Instrument.IsBusy && !Instrument.IsRunning;
            buttonSetTemperature.Enabled = connected && idle;
            buttonTemperatureOff.Enabled = connected && idle;
            Link_ARTemperatureUserSetPoint_E.Enabled = connected && idle;
        }

        private static string FormatTemperature(double temperature)
        {
            // NaN shows as an empty label; otherwise two decimals in the current culture, so
            // 23.456 shows as 23.46 °C.
            return double.IsNaN(temperature) ? string.Empty : temperature.ToString("F2", CultureInfo.CurrentCulture) + " \u00B0C";
        }

        private void ButtonSetTemperatureClick(object sender, EventArgs e)
        {
            // The value typed in the set point box is stored when the box loses focus.
            Validate();
            TemperatureControl?.DoCommand(TemperatureControlCommand.SetTemperature, true);
        }

        private void ButtonTemperatureOffClick(object sender, EventArgs e)
        {
            // Sent without validating the set point box, since no typed value is used by this
            // command.
            TemperatureControl?.DoCommand(TemperatureControlCommand.TemperatureSystemOff);
        }

        /// <summary>
        /// Lays out a two-column table of four rows: current temperature, set point, the new set
        /// point box, and the two buttons side by side in the last row.
        /// </summary>
        private void InitializeComponent()
        {
            mainPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            tableLayoutPanel = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Top };
            labelTemperature = new Label { Text = "Temperature", AutoSize = true, Anchor = AnchorStyles.Left };
            labelTemperatureValue = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            labelSetPoint = new Label { Text = "Set point", AutoSize = true, Anchor = AnchorStyles.Left };
            labelSetPointValue = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            labelNewSetPoint = new Label { Text = "New set point", AutoSize = true, Anchor = AnchorStyles.Left };
            Link_ARTemperatureUserSetPoint_E = new TextBox { Name = "Link_ARTemperatureUserSetPoint_E", Anchor = AnchorStyles.Left | AnchorStyles.Right };
            buttonSetTemperature = new Button { Text = "Set temperature", AutoSize = true, Tag = "SetTemperature" };
            buttonTemperatureOff = new Button { Text = "Off", AutoSize = true, Tag = "TemperatureSystemOff" };

            mainPanel.SuspendLayout();
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();

            buttonSetTemperature.Click += ButtonSetTemperatureClick;
            buttonTemperatureOff.Click += ButtonTemperatureOffClick;

            tableLayoutPanel.Controls.Add(labelTemperature, 0, 0);
            tableLayoutPanel.Controls.Add(labelTemperatureValue, 1, 0);
            tableLayoutPanel.Controls.Add(labelSetPoint, 0, 1);
            tableLayoutPanel.Controls.Add(labelSetPointValue, 1, 1);
            tableLayoutPanel.Controls.Add(labelNewSetPoint, 0, 2);
            tableLayoutPanel.Controls.Add(Link_ARTemperatureUserSetPoint_E, 1, 2);
            tableLayoutPanel.Controls.Add(buttonSetTemperature, 0, 3);
            tableLayoutPanel.Controls.Add(buttonTemperatureOff, 1, 3);

            mainPanel.Controls.Add(tableLayoutPanel);
            Controls.Add(mainPanel);
            Name = KeyStr;

            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
