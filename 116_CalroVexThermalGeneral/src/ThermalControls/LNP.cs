/*
 * Displays the LNP fill level and serial number read from the instrument, and turns its buttons
 * and vent radio buttons into remote commands. The constructor reads the serial number and the
 * current fill percentage once. It then subscribes to the fill value's change event so the bar and
 * label track later updates. Each command handler finds the instrument and calls a named remote
 * method on its Startup connection. Applying a serial number first reads the stored value and
 * writes only when the trimmed text differs from it.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.ThermalResources;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using ThermalResourceProperties = CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral.ThermalControls
{
    /// <summary>
    /// This  class shows the status of the LNP. The control has a progress bar to indicate the fill level
    /// of the dewar. There is a toggle to control the vent valve of the LNP.
    /// There is also push buttons to calibrate the LNP level using full and Empty levels.
    /// </summary>
    // ===========================================================================
    public partial class LNP : UserControl
    {
        #region Public Methods

        /// <summary>
        /// All wiring happens only when an accessor exists and the instrument is online. Otherwise
        /// the control stays as the designer built it: no serial, no fill value, and vent and
        /// serial-text changes trigger nothing.
        /// </summary>
        public LNP()
        {
            InitializeComponent();

            iiAccessor accessor = iiAccessor.GetInstAccessor(null);
            if (accessor != null)
            {
                if (!accessor.Startup.InstOffline)
                {
                    TAStringSet lnpSerNo = (TAStringSet)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.LNP.SerialNumber",
                         typeof(TAStringSet),
                         accessor.Startup,
                         TACommandType.CommandTypeRead,
                         null);
                    // A null read leaves the text box as the designer set it.
                    if (lnpSerNo != null)
                    {
                        txtGDMSerialNo.Text = lnpSerNo.value;
                    }

                    // Get the Status parameters to extract the fill percentage
                    System.Reflection.FieldInfo fInfo = iiAccessor.StatusBlock.GetType().GetField("StatusParameters");
                    // Reflection reads the status block's StatusParameters field, and
                    // GetObjectField then pulls LNPFillPercent from it. If that value is not a
                    // TADoubleSet, the bar, the label and the change subscription are all skipped.
                    object tempObj = fInfo.GetValue(iiAccessor.StatusBlock);
                    object percentFillObj = iiAccessor.GetObjectField("LNPFillPercent", tempObj);
                    if (percentFillObj is TADoubleSet)
                    {
                        TADoubleSet percentFill = percentFillObj as TADoubleSet;
                        // As in the change handler, this first value is capped at 100 so an
                        // overfill reading stays within the bar's range.
                        LNPProgressBar.Value = Math.Min(100, (int)(percentFill.value));
                        // The 0.## format shows up to two decimals with no trailing zeros, so 87.5
                        // becomes "87.5%" and 42.0 becomes "42%".
                        labelGasLevel.Text = string.Format("{0:0.##}%", percentFill.value);
                        percentFill.Name = "LNPFillPercent";

                        // Add an event handler
                        percentFill.ValueChanged += new TADataSet<double>.DataSetValueChangedHandler(OnPercentFillChanged);
                        // Unsubscribes on disposal so the status value stops calling into a
                        // disposed control. Removing a freshly created delegate works because
                        // delegate removal matches by target and method.
                        this.Disposed += (s, ev) => percentFill.ValueChanged -= new TADataSet<double>.DataSetValueChangedHandler(OnPercentFillChanged);
                    }

                    // Add an event handler to respond when the user toggles the self vent valve of the LNP.
                    ventOpenRadioButton.CheckedChanged += new EventHandler(OnVentCheckChanged);

                    // Attached after the stored serial was written into the text box above, so
                    // loading it does not reveal the apply button. Only later edits do.
                    txtGDMSerialNo.TextChanged += new EventHandler(OnSerialChanged);
                }
            }
        }

        void OnPercentFillChanged(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
        {
            // The int cast truncates, so 99.9 shows 99 on the bar while the label reads 99.9%. A
            // reading of 103.2 pins the bar at 100, while the label still shows 103.2%.
            LNPProgressBar.Value = Math.Min(100, (int)e.NewValue);
            labelGasLevel.Text = string.Format("{0:0.##}%", e.NewValue);
        }

        private void DoLevelSensorCalibration(object sender, EventArgs e)
        {
            IHasInstrument hasInst = MainApp.App as IHasInstrument;
            if (hasInst != null)
            {
                IThermalInstrument thermalInstr = hasInst.Instrument as IThermalInstrument;
                // Sends LevelCal.CalibrateFull with no confirmation prompt, and only when the
                // application exposes a thermal instrument that is online.
                if (thermalInstr != null && !thermalInstr.Accessor.Startup.InstOffline)
                {
                    TAXmlRpcProxyBase.CallRemoteMethod("Instrument.LNP.Cmd.LevelCal.CalibrateFull",
                        thermalInstr.Accessor.Startup);
                }
            }
        }

        private void OnStatusChange(object sender, EventArgs e)
        {
            // setEmptyButton and setFullButton share this handler. True selects the empty wording
            // and command, and any other sender selects the full ones.
            bool setState = (sender == this.setEmptyButton);
            // Nothing is sent unless the prompt returns OK. The final lambda fetches a result from
            // the registered modal-dialog default result provider.
            if (TAMessageBox.Show(this,
                                  ThermalResourceProperties.Resources.LNPButtonPressTitle,
                                  string.Format(ThermalResourceProperties.Resources.LNPButtonPressInstructions, setState
                                                                                                       ? ThermalResourceProperties.Resources.LNPButtonPressStateEmpty
                                                                                                       : ThermalResourceProperties.Resources.LNPButtonPressStateFull),
                                  MessageBoxButtons.OKCancel,
                                  MessageBoxIcon.Exclamation,
                                  ThermalResourceProperties.Resources.LNPButtonPressContent,
                                  () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_ThermalControls_LNP_PromptLNPButtonPress()) == DialogResult.OK)
            {
                IHasInstrument hasInst = MainApp.App as IHasInstrument;
                if (hasInst != null)
                {
                    IThermalInstrument thermalInstr = hasInst.Instrument as IThermalInstrument;
                    if (thermalInstr != null && !thermalInstr.Accessor.Startup.InstOffline)
                    {
                        // For the empty button this builds
                        // "Instrument.LNP.Cmd.LevelCal.SetEmptyCalToCurrent"; for the full button
                        // it builds "SetFullCalToCurrent".
                        TAXmlRpcProxyBase.CallRemoteMethod("Instrument.LNP.Cmd.LevelCal." + (setState ? "SetEmptyCalToCurrent" : "SetFullCalToCurrent"), thermalInstr.Accessor.Startup);
                    }
                }
            }
        }

        private void OnVentCheckChanged(object sender, EventArgs e)
        {
            IHasInstrument hasInst = MainApp.App as IHasInstrument;
            if (hasInst != null)
            {
                IThermalInstrument thermalInstr = hasInst.Instrument as IThermalInstrument;
                if (thermalInstr != null && !thermalInstr.Accessor.Startup.InstOffline)
                {
                    // ventOpenRadioButton shares a group box with radioButton2, so choosing either
                    // one changes this button's Checked state and reaches this handler. Checked
                    // sends Vent.Open, and unchecked sends Vent.Close.
                    TAXmlRpcProxyBase.CallRemoteMethod("Instrument.LNP.Cmd.Vent." + (ventOpenRadioButton.Checked ? "Open" : "Close"), thermalInstr.Accessor.Startup);
                }
            }
        }


        private void OnSerialChanged(object sender, EventArgs e)
        {
            // Any edit after construction reveals the apply button. It is hidden again only after
            // a write is sent.
            if (this.btnApplyLNPSerialNo.Visible == false)
            {
                this.btnApplyLNPSerialNo.Visible = true;
            }
        }

        private void BtnApplyLnpSerialNoClick(object sender, EventArgs e)
        {
            string lnpSerNo = txtGDMSerialNo.Text;

            // Blank or whitespace-only text is ignored, so this path never writes an empty serial.
            if (!string.IsNullOrWhiteSpace(lnpSerNo))
            {
                IHasInstrument hasInst = MainApp.App as IHasInstrument;
                if (hasInst != null)
                {
                    IThermalInstrument thermalInstr = hasInst.Instrument as IThermalInstrument;
                    if (thermalInstr != null)
                    {
                        // Reads the stored serial again, and the write below reuses the returned
                        // TAStringSet with only its value replaced.
                        TAStringSet serialNo = (TAStringSet)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.LNP.SerialNumber",
                                                  typeof(TAStringSet),
                                                  thermalInstr.Accessor.Startup,
                                                  TACommandType.CommandTypeRead,
                                                  null);

                        // Both sides are trimmed before comparing, so " ABC " against "ABC" counts
                        // as unchanged. In that case no write happens and the apply button stays
                        // visible.
                        if (serialNo != null && lnpSerNo.Trim() != serialNo.value.Trim())
                        {
                            serialNo.value = lnpSerNo.Trim();

                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.LNP.SerialNumber",
                                                  typeof(TAStringSet),
                                                  thermalInstr.Accessor.Startup,
                                                  TACommandType.CommandTypeWrite,
                                                  serialNo);

                            this.btnApplyLNPSerialNo.Visible = false;
                        }
                    }
                }
            }
        }

        #endregion

        private void buttonFillToNeck_Click(object sender, EventArgs e)
        {
            // Sends LevelCal.FillToNeck whenever the shared accessor exists, without checking
            // whether the instrument is offline.
            iiAccessor accessor = iiAccessor.GetInstAccessor(null);
            if (accessor != null)
                TAXmlRpcProxyBase.CallRemoteMethod("Instrument.LNP.Cmd.LevelCal.FillToNeck", accessor.Startup);
        }

    }
}
