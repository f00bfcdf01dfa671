/*
 * Hosts the options panel for the interfacial syringe pump, letting the user pick a serial port,
 * baud rate, syringe count and syringe diameter, and connect or disconnect the pump. The
 * constructor finds the pump among the instrument's accessories and gives the panel helper a clone
 * of the pump's scalar pool, so edits stay in the panel until SaveDataChanges writes them back to
 * the pump. The Connect and Disconnect handlers talk to the pump and copy its connection status
 * into the panel. EnableControls keeps both buttons in step with the instrument's run state, the
 * chosen port and the pump's connection state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.AR.InstrumentARUI.Options;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.InstrumentARUI.Options
{
    internal class ArInterfacialPumpOptions : ArOptionsBase
    {
        public const string PanelName = "ArInterfacialPumpOptions";
        /// <summary>
        /// Scalars written back to the pump on save; the port entry is read from the port combo box
        /// rather than from the panel scalars.
        /// </summary>
        private static readonly Guid[] ScalarIds = {ARScalarIds.ArPumpComPort, ARScalarIds.ArPumpBaudRate, ARScalarIds.ArPumpSyringeCount, ARScalarIds.ArPumpSyringeDiameter};
        /// <summary>
        /// Stays null when the instrument has no accessory interface or no interfacial pump is
        /// selected.
        /// </summary>
        private ISyringePumpAccessory _pump;
        private ArOptionsPanel optionsPanel;
        private OptionsBorderBox optionsBorderBox1;
        private ErrorProvider errorProvider;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label Link_ArPumpSyringeCount_D;
        private TextBox Link_ArPumpSyringeCount_E;
        private Label Link_ArPumpSyringeDiameter_D;
        private TextBox Link_ArPumpSyringeDiameter_E;
        private Label Link_ArPumpSyringeDiameter_U;
        private ComboBox comboBoxComPort;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button buttonConnect;
        private Button buttonDisconnect;
        private Label Link_ArPumpBaudRate_D;
        private ComboBox Link_ArPumpBaudRate_E;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label Link_ARPumpConnectionStatus_E;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Used to run EnableControls on the UI thread when run-state events arrive from another
        /// thread.
        /// </summary>
        protected delegate void EnableControlsXThread();

#region ctors and local methods
        /// <summary>
        /// Builds the controls and looks up the pump, but does not subscribe to run-state changes
        /// or set up the panel helper.
        /// </summary>
        public ArInterfacialPumpOptions()
        {
            InitializeComponent();
            InitializePumpSettings();
        }

        public ArInterfacialPumpOptions(IInstrumentAr instrument)
            : base(instrument)
        {
            InitializeComponent();
            InitializePumpSettings();

            // Subscribed before the pump check, so it is attached even without a pump; DisposeMain
            // detaches it.
            Instrument.RunStateChanged += InstrumentOnRunStateChanged;
            if (_pump == null) return;
 
            // Working on a clone keeps unsaved edits out of the pump's own pool.
            InitializePanelHelper(Instrument, (ScalarPool)_pump.ScalarPool.Clone(), errorProvider);
            optionsPanel.ParentPanel = this;
            optionsPanel.PanelName = PanelName;
            // The port list must be filled and selected before EnableControls, which reads the
            // combo box's SelectedIndex.
            InitializeComPort();
            EnableControls();

        }


        public override Panel MasterForm
        {
            get { return optionsPanel; }
        }

        /// <summary>
        /// Writes nothing to the pump while any control is in error or there is no pump, but the
        /// base save still runs in every case.
        /// </summary>
        public override void SaveDataChanges()
        {
            if (_pump != null && !PanelHelper.HasControlsInError)
            {
                foreach (var id in ScalarIds)
                {
                    if (id == ARScalarIds.ArPumpComPort)
                    {
                        // A port of 0 is saved when "None" is selected or nothing is selected.
                        _pump.Bucket[id].SetValue(GetSelectedPortNumber()); 
                    }
                    else
                    {
                        _pump.Bucket[id].SetValue(PanelHelper.Scalars[id].GetDouble());                             
                    }
                }
                _pump.SaveSettings();
            }
            base.SaveDataChanges();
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

        private void InitializePumpSettings()
        {
            if (Instrument is IArInstrumentAccessories iar)
            {
                var toolAccessories = iar.Accessories;
                if (toolAccessories != null)
                {
                    if (toolAccessories.GetSelectedAccessory(ArAccessoryType.InterfacialPump) is ISyringePumpAccessory p) 
                    {
                        _pump = p; 
                    }
                }
            }
        }

        /// <summary>
        /// Run-state events may be raised off the UI thread, so the button update is posted to the
        /// UI thread when needed.
        /// </summary>
        private void InstrumentOnRunStateChanged(object sender, RunStateEventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new EnableControlsXThread(EnableControls));
            }
            else
            {
                EnableControls();
            }
        }

        /// <summary>
        /// Connect needs an idle instrument, a real port (index 0 is the "None" entry) and a pump
        /// that is not yet connected; Disconnect needs an idle instrument and a connected pump.
        /// </summary>
        private void EnableControls()
        {
            var enable = !Instrument.IsRunning && !Instrument.IsBusy;
            buttonConnect.Enabled = enable && comboBoxComPort.SelectedIndex > 0 && !_pump.IsConnected;
            buttonDisconnect.Enabled = enable && _pump.IsConnected;
        }

        /// <summary>
        /// Index 0 is "None" with no port number set; the selection then matches the pump's stored
        /// port. For example, with ports [1, 3] and a stored port of 3, the items are None, COM1,
        /// COM3, and index 2 is selected. If the stored port is no longer present, "None" stays
        /// selected.
        /// </summary>
        private void InitializeComPort()
        {
            var ports = GetPortNumbers();

            comboBoxComPort.Items.Add(new ComPort() {PortName = "None"});
            foreach (var p in ports)
            {
                comboBoxComPort.Items.Add( new ComPort() { PortName = "COM" + p, PortNumber = p});
            }

            var pumpPortNumber = _pump.PortNumber;
            comboBoxComPort.SelectedIndex = 0;
            for (var i = 0; i < comboBoxComPort.Items.Count; i++)
            {
                if (comboBoxComPort.Items[i] is ComPort p)
                {
                    if (pumpPortNumber == p.PortNumber)
                    {
                        comboBoxComPort.SelectedIndex = i;
                        break;
                    }
                }
            }
            
        }

        /// <summary>
        /// Keeps only names of the form "COM" plus an integer, so "COM10" gives 10. Other names are
        /// skipped. Sorting is numeric, so 2 comes before 10.
        /// </summary>
        private IEnumerable<int> GetPortNumbers()
        {
            var portNames = SerialPort.GetPortNames();
            var  portNumbers = new List<int>();

            foreach (var name in portNames)
            {
                if (name.StartsWith("COM") && name.Length > 3)
                {
                    if (int.TryParse(name.Substring(3), NumberStyles.Integer, CultureInfo.InvariantCulture, out var portNum))
                    {
                        portNumbers.Add(portNum);
                    }
                }
            }

            portNumbers.Sort();
            return portNumbers;
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10000 , "ARInterfacialPumpOptions.buttonConnect_Click");
            // save port information first
            SaveDataChanges();
            var port = GetSelectedPortNumber();
            // With no port or "None" selected, only the buttons are refreshed.
            if (port != 0)
            {
                if (PanelHelper.HasControlsInError)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.InterfacialPumpOptionsTitle, "Please clear any errors on this form before trying to connect to the pump.", MessageBoxIcon.Error);
                }
                else
                {
                    var baudRate = GetSelectedBaudRate();
                    DebugMessage($"ARInterfacialPumpOptions - Connect Port {port}, baud rate {baudRate}");
                    if (!_pump.Connect(port, baudRate))
                    {
                        MainAppNotify.NotifyDialog(NotificationLevel.Fatal, 35058, string.Format(Resources.NotifyFailedConnectToInterfacialPump, _pump.ConnectionError.DisplayText), null, true);
                    }
                    else
                    {
                        // Copies the pump's status text into the panel scalar so the linked status
                        // label shows it.
                        CopyStatus();
                    }
                }
            }

            EnableControls();
        }

        private void CopyStatus()
        {
            PanelHelper.Scalars[ARScalarIds.ArPumpConnectionStatus].SetValue(_pump.ScalarPool[ARScalarIds.ArPumpConnectionStatus].GetString());
        }

        private static void DebugMessage(string message)
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10000, message);
        }

        private int GetSelectedPortNumber()
        {
            var ret = 0;
            if (comboBoxComPort.SelectedIndex >= 0)
            {
                if (comboBoxComPort.Items[comboBoxComPort.SelectedIndex] is ComPort p)
                {
                    ret = p.PortNumber;
                }
            }

            return ret;
        }

        /// <summary>
        /// The scalar holds an index into AvailableBaudRates, not a rate. For example, index 2
        /// returns the third entry, while a negative or too-large index falls back to the first
        /// entry.
        /// </summary>
        private int GetSelectedBaudRate()
        {
            var ret = PanelHelper.Scalars[ARScalarIds.ArPumpBaudRate].GetInt();
            if (ret >= 0 && ret < SyringePump.AvailableBaudRates.Length)
            {
                return SyringePump.AvailableBaudRates[ret];
            }
            return SyringePump.AvailableBaudRates[0];
        }

        private void buttonDisconnect_Click(object sender, EventArgs e)
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10000, "ARInterfacialPumpOptions.buttonDisconnect_Click");
            _pump.Disconnect(false);
            // Refreshes the status shown in the panel after disconnecting.
            CopyStatus();
            EnableControls();
        }

        /// <summary>
        /// Choosing or clearing a port changes whether Connect can be enabled.
        /// </summary>
        private void comboBoxComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArInterfacialPumpOptions));
            this.optionsPanel = new ArOptionsPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ARPumpConnectionStatus_E = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxComPort = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ArPumpSyringeDiameter_D = new System.Windows.Forms.Label();
            this.Link_ArPumpSyringeDiameter_E = new System.Windows.Forms.TextBox();
            this.Link_ArPumpSyringeDiameter_U = new System.Windows.Forms.Label();
            this.Link_ArPumpSyringeCount_D = new System.Windows.Forms.Label();
            this.Link_ArPumpSyringeCount_E = new System.Windows.Forms.TextBox();
            this.Link_ArPumpBaudRate_D = new System.Windows.Forms.Label();
            this.Link_ArPumpBaudRate_E = new System.Windows.Forms.ComboBox();
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.optionsPanel.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(this.optionsPanel, "optionsPanel");
            this.optionsPanel.Controls.Add(this.flowLayoutPanel2);
            this.optionsPanel.Controls.Add(this.flowLayoutPanel1);
            this.optionsPanel.Controls.Add(this.tableLayoutPanel1);
            this.optionsPanel.Controls.Add(this.optionsBorderBox1);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.PanelName = null;
            this.optionsPanel.ParentPanel = null;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.Link_ARPumpConnectionStatus_E);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // Link_ARPumpConnectionStatus_E
            // 
            resources.ApplyResources(this.Link_ARPumpConnectionStatus_E, "Link_ARPumpConnectionStatus_E");
            this.Link_ARPumpConnectionStatus_E.Name = "Link_ARPumpConnectionStatus_E";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.buttonConnect);
            this.flowLayoutPanel1.Controls.Add(this.buttonDisconnect);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonConnect
            // 
            resources.ApplyResources(this.buttonConnect, "buttonConnect");
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // buttonDisconnect
            // 
            resources.ApplyResources(this.buttonDisconnect, "buttonDisconnect");
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.UseVisualStyleBackColor = true;
            this.buttonDisconnect.Click += new System.EventHandler(this.buttonDisconnect_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.comboBoxComPort, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpSyringeDiameter_D, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpSyringeDiameter_E, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpSyringeDiameter_U, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpSyringeCount_D, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpSyringeCount_E, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpBaudRate_D, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArPumpBaudRate_E, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // comboBoxComPort
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxComPort, 2);
            this.comboBoxComPort.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxComPort, "comboBoxComPort");
            this.comboBoxComPort.Name = "comboBoxComPort";
            this.comboBoxComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxComPort_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ArPumpSyringeDiameter_D
            // 
            resources.ApplyResources(this.Link_ArPumpSyringeDiameter_D, "Link_ArPumpSyringeDiameter_D");
            this.Link_ArPumpSyringeDiameter_D.Name = "Link_ArPumpSyringeDiameter_D";
            // 
            // Link_ArPumpSyringeDiameter_E
            // 
            resources.ApplyResources(this.Link_ArPumpSyringeDiameter_E, "Link_ArPumpSyringeDiameter_E");
            this.Link_ArPumpSyringeDiameter_E.Name = "Link_ArPumpSyringeDiameter_E";
            // 
            // Link_ArPumpSyringeDiameter_U
            // 
            resources.ApplyResources(this.Link_ArPumpSyringeDiameter_U, "Link_ArPumpSyringeDiameter_U");
            this.Link_ArPumpSyringeDiameter_U.Name = "Link_ArPumpSyringeDiameter_U";
            // 
            // Link_ArPumpSyringeCount_D
            // 
            resources.ApplyResources(this.Link_ArPumpSyringeCount_D, "Link_ArPumpSyringeCount_D");
            this.Link_ArPumpSyringeCount_D.Name = "Link_ArPumpSyringeCount_D";
            // 
            // Link_ArPumpSyringeCount_E
            // 
            resources.ApplyResources(this.Link_ArPumpSyringeCount_E, "Link_ArPumpSyringeCount_E");
            this.Link_ArPumpSyringeCount_E.Name = "Link_ArPumpSyringeCount_E";
            // 
            // Link_ArPumpBaudRate_D
            // 
            resources.ApplyResources(this.Link_ArPumpBaudRate_D, "Link_ArPumpBaudRate_D");
            this.Link_ArPumpBaudRate_D.Name = "Link_ArPumpBaudRate_D";
            // 
            // Link_ArPumpBaudRate_E
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.Link_ArPumpBaudRate_E, 2);
            this.Link_ArPumpBaudRate_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ArPumpBaudRate_E, "Link_ArPumpBaudRate_E");
            this.Link_ArPumpBaudRate_E.Name = "Link_ArPumpBaudRate_E";
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.MenuBar;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ArInterfacialPumpOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.optionsPanel);
            this.Name = PanelName;
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
