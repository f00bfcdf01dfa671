/*
 * Lets the user pick a serial port and baud rate, then connect or disconnect a serial device taken
 * from the instrument's accessories. The instrument constructor finds the device, subscribes to
 * run-state changes, fills both lists and sets the button states. Every later event runs
 * EnableControls again, so the buttons follow the instrument's running and busy flags, the port
 * choice and the device's connection state. The connect handler reads the port number and baud
 * rate from the combo boxes and passes them to the device.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.Utils.MainApp;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;
using CalroVex.Rheology.AR.InstrumentARUI.Options;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.InstrumentARUI.Options
{
    internal partial class ARHiokiLcrMeterOptions : ArOptionsBase
    {
        // Internal name used to identify this panel
        public const string PanelName = "ARHiokiLcrMeterOptions";

        // Save a reference back to the passed device when it is constructed.
        private readonly ISerialPortConnect _device;

        /// <summary>
        /// Builds the controls only: no device lookup, no event subscription and no list values.
        /// </summary>
        public ARHiokiLcrMeterOptions()
        {
            InitializeComponent();
        }

        public ARHiokiLcrMeterOptions(IInstrumentAr instrument) : base(instrument)
        {
            InitializeComponent();
            if (Instrument is IArInstrumentAccessories instrumentAccessories)
            {
                if (instrumentAccessories.Accessories is IArAccessories accessories)
                {
                    // The cast yields null if the selected accessory does not implement
                    // ISerialPortConnect, and then both button handlers do nothing to a device.
                    _device = accessories.GetSelectedAccessory(ArAccessoryType.InterfacialPump, DeviceProvider.Sentris) as ISerialPortConnect;
                }
            }
            // Unsubscribed in DisposeMain; without that, the instrument's event would still reach
            // this panel after it is disposed.
            Instrument.RunStateChanged += InstrumentOnRunStateChanged;

            optionsPanel.ParentPanel = this;
            optionsPanel.PanelName = PanelName;

            // Lists must be filled before EnableControls, which reads the port selection.
            InitializeValues();
            EnableControls();
        }


        public override Panel MasterForm
        {
            get { return optionsPanel; }
        }

        protected override void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                if (Instrument != null)
                {
                    Instrument.RunStateChanged -= InstrumentOnRunStateChanged;
                }
            }
            base.DisposeMain(disposing);
        }

        private void InstrumentOnRunStateChanged(object sender, RunStateEventArgs e)
        {
            // Run-state events can arrive off the UI thread, so the button update is queued onto
            // it.
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new Action(EnableControls));
            }
            else
            {
                EnableControls();
            }
        }

        private void EnableControls()
        {
            // A null device counts as not connected, so Connect can still be enabled and
            // Disconnect stays disabled.
            var validInstrumentStateToConnect = !Instrument.IsRunning && !Instrument.IsBusy;
            var isConnected = _device != null && _device.IsConnected;
            // Index 0 is the "None" entry, so a real port must be chosen before Connect is
            // enabled.
            _buttonConnectHiokiLcr.Enabled = validInstrumentStateToConnect && _comboBoxLcrPort.SelectedIndex > 0 && !isConnected;
            _buttonDisconnectHiokiLcr.Enabled = validInstrumentStateToConnect & isConnected;
        }

        private void InitializeValues()
        {
            // Load the dropdown list with available com ports
            _comboBoxLcrPort.Items.Add(new ComPort { PortName = "None", PortNumber = 0});
            var portNames = System.IO.Ports.SerialPort.GetPortNames();
            foreach (var potName in portNames)
            {
                // Only names of the form COM plus an integer are listed, e.g. "COM12" gives port
                // number 12; other names are skipped.
                if (potName.StartsWith("COM") && potName.Length > 3 &&
                    int.TryParse(potName.Substring(3), NumberStyles.Integer, CultureInfo.InvariantCulture, out var num))
                {
                    _comboBoxLcrPort.Items.Add(new ComPort { PortNumber = num, PortName = potName });
                }
            }
            _comboBoxLcrPort.SelectedIndex = 0;

            // Add the list of available baud rates to the combo box
            foreach (var baudRate in SyringePump.AvailableBaudRates)
            {
                _comboBoxLcrBaudRate.Items.Add(baudRate);
            }
            _comboBoxLcrBaudRate.SelectedIndex = 0;
        }

        private int GetSelectedPortNumber()
        {
            var selectedPortNumber = 0;
            var index = _comboBoxLcrPort.SelectedIndex;
            // Index 0 ("None") and -1 (no selection) both give port number 0.
            if (index > 0)
            {
                selectedPortNumber = ((ComPort)_comboBoxLcrPort.Items[index]).PortNumber;
            }
            return selectedPortNumber;
        }

        private int GetSelectedBaudRate()
        {
            var index = _comboBoxLcrBaudRate.SelectedIndex;
            // With no selection (index -1), this falls back to the first entry of
            // SyringePump.AvailableBaudRates.
            return index >= 0 ? (int)_comboBoxLcrBaudRate.Items[index] : SyringePump.AvailableBaudRates[0];
        }

        private void comboBoxLcrPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void buttonDisconnectHiokiLcr_MouseClick(object sender, MouseEventArgs e)
        {
            _device?.Disconnect(false);
            EnableControls();
        }

        private void buttonConnectHiokiLcr_MouseClick(object sender, MouseEventArgs e)
        {
            var portNumber = GetSelectedPortNumber();
            var baudRate = GetSelectedBaudRate();
            _device?.Connect(portNumber, baudRate);
            // Refreshes the buttons from the device's new IsConnected value.
            EnableControls();
        }
    }
}
