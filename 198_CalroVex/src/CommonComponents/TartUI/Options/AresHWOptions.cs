/*
 * Binds this hardware options page to an instrument's scalar store: controls are filled from
 * scalars through the shared helper, and edits are written back on save. The page also keeps the
 * UV scale factor in step between the bucket scalar and the matching entry in the instrument
 * dictionary. Saving does nothing here unless canCalibrate is set. A change of DETA device is
 * stored at once so the DETA limit boxes can be reloaded for it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.Options
{
	/// <summary>
	/// Hardware options panel.
	/// </summary>
	public sealed partial class AresHwOptions : AresOptionsBase
	{
		/// <summary>
		/// Builds the controls only; with no instrument, no field is loaded from scalars.
		/// </summary>
		public AresHwOptions()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}

		public AresHwOptions(AresG2Instrument instrument) : base(instrument)
		{

			InitializeComponent();
			// The UV scale factor InitFields and SaveDataChanges read, where the firmware has it.
			if (ares.SuperTart.HasTocDef(TocDef.eCmd09UVScaleFactor))
				ares.SuperTart.TartDic.Add(TocDef.eCmd09UVScaleFactor, true);
			// Must follow InitializeComponent, since it fills the controls that method creates.
			InitFields();

			aresOptionsPanel1.ParentPanel = this;
			aresOptionsPanel1.PanelName = PanelName;
			// Lets the base layout handler react to layout of the inner panel that OptionForm
			// returns.
			aresOptionsPanel1.Layout += new LayoutEventHandler(this.AresOptionsBase_Layout);

		}

		public override void InitFields()
		{
			base.InitFields();

			svh.FillCombo(DetaDeviceCombo, RheologyScalarIds.ProcedureDETADeviceID, 0, canCalibrate);
			svh.FillCombo(UVDeviceCombo, RheologyScalarIds.ProcedureUVDeviceID, 0, canCalibrate);
			svh.FillCombo(ERDeviceCombo, RheologyScalarIds.ProcedureERDeviceID, 0, canCalibrate);
            svh.FillCombo(activeOptionCombo, TartScalarIds.ActiveOptionID, 0, canCalibrate);
            
            svh.FillCheckBox(enableOSPCheck, TartScalarIds.EnableOSPFlag, 0, canCalibrate);

			enableGPIBCombos();

			// DETA limits pass false for the last argument, while the HV limits below pass
			// canCalibrate.
			svh.FillTextBox(detaMaxVoltBox, RheologyScalarIds.ProcedureDETAMaxVoltage, 0, false);
			svh.FillTextBox(detaMaxFreqBox, RheologyScalarIds.ProcedureDETAMaxFrequency, 0, false);
			svh.FillTextBox(detaMinFreqBox, RheologyScalarIds.ProcedureDETAMinFrequency, 0, false);
			svh.FillTextBox(hvMaxVoltBox,  RheologyScalarIds.ProcedureMaxERVolts, 0, canCalibrate);
			svh.FillTextBox(hvMaxFreqBox, RheologyScalarIds.ProcedureMaxERFreq, 0, canCalibrate);
			svh.FillTextBox(hvMinFreqBox, RheologyScalarIds.ProcedureMinERFreq, 0, canCalibrate);

			// The dictionary value is handed to FillTextBox as an extra argument for the UV box.
			double UVScaleFactor = ares.SuperTart.TartDic.GetTV(TocDef.eCmd09UVScaleFactor).GetDouble();
			svh.FillTextBox(uvPowerCalBox, RheologyScalarIds.UVScaleFactor, UVScaleFactor, 0, true);

			// Removes index 4 before index 3 so the second removal still hits the same item: five
			// items 0..4 become 0..3, then 0..2. The count check keeps RemoveAt in range.
			if ((ares.InstrType == TartInstrType.nInstrumentAresHW) && (activeOptionCombo.Items.Count >= 5))
			{
				activeOptionCombo.Items.RemoveAt(4); // E.R.
				activeOptionCombo.Items.RemoveAt(3); // U.V.

				erPanel.Visible = false;
				uvPanel.Visible = false;
			}

            // OSP controls are hidden on both the AresHW and RsaG2 instrument types.
            if (ares.InstrType == TartInstrType.nInstrumentAresHW || ares.InstrType == TartInstrType.nInstrumentRsaG2)
            {
                enableOSPCheck.Visible = false;
                this.ospOptionBox.Visible = false;
            }

			detaDetectBtn.Enabled = canCalibrate;
			hvDetectBtn.Enabled = canCalibrate;
		}


		/// <summary>
		/// Wired to SelectedIndexChanged, so it saves the device at once rather than waiting for
		/// SaveDataChanges; the limits are then reloaded for that device.
		/// </summary>
		private void onDetaBridgeChange(object sender, System.EventArgs e)
		{
			// Save the chosen device and refresh its limits
			svh.SaveCombo(DetaDeviceCombo, RheologyScalarIds.ProcedureDETADeviceID);

			svh.FillTextBox(detaMaxVoltBox, RheologyScalarIds.ProcedureDETAMaxVoltage, 0, false);
			svh.FillTextBox(detaMaxFreqBox, RheologyScalarIds.ProcedureDETAMaxFrequency, 0, false);
			svh.FillTextBox(detaMinFreqBox, RheologyScalarIds.ProcedureDETAMinFrequency, 0, false);
		}

		private void enableGPIBCombos()
		{
			// Needs GeneralScalars to be an AresTartScalars, since the cast result is used
			// directly; the detection result only sets the label text.
			gpibDetected = (ares.GeneralScalars as AresTartScalars).GPIBEnabled;

			DetaDeviceCombo.Enabled = this.canCalibrate;
			UVDeviceCombo.Enabled = this.canCalibrate;
			ERDeviceCombo.Enabled = this.canCalibrate;

			gpibDetectLbl.Text = (gpibDetected) ? Resources.GPIBDetected : Resources.GPIBNotDetected;

		}

		public override void SaveDataChanges()
		{
			// Base values are saved first, whether or not the user can calibrate.
			base.SaveDataChanges();

			if (this.canCalibrate)
			{
				svh.SaveCombo(activeOptionCombo, TartScalarIds.ActiveOptionID);

				svh.SaveCombo(DetaDeviceCombo, RheologyScalarIds.ProcedureDETADeviceID);
				svh.SaveCombo(UVDeviceCombo, RheologyScalarIds.ProcedureUVDeviceID);
				svh.SaveCombo(ERDeviceCombo, RheologyScalarIds.ProcedureERDeviceID);

				svh.SaveTextBox(uvPowerCalBox, RheologyScalarIds.UVScaleFactor);

                svh.SaveCheckBox(enableOSPCheck, TartScalarIds.EnableOSPFlag, 0);

				svh.SaveTextBox(hvMaxVoltBox, RheologyScalarIds.ProcedureMaxERVolts);
				svh.SaveTextBox(hvMaxFreqBox, RheologyScalarIds.ProcedureMaxERFreq);
				svh.SaveTextBox(hvMinFreqBox, RheologyScalarIds.ProcedureMinERFreq);

				// Reads back what SaveTextBox just stored, so it must follow that call; the value
				// is narrowed to float for the dictionary entry.
				double uvScaleFactor = (ares.GeneralScalars as AresTartScalars).Bucket[RheologyScalarIds.UVScaleFactor].GetDouble();
				ares.SuperTart.TartDic.GetTV(TocDef.eCmd09UVScaleFactor).SetValue((float)uvScaleFactor);

				// Signalled last, after every value above has been stored.
				ares.ProcedureFactory.SignalOptionChange(ares);
			}
		}

		public override System.Windows.Forms.Panel OptionForm
		{
			get { return this.aresOptionsPanel1; }
		}

		public override string ComboListString
		{
			get { return Resources.ARESG2HWOptions; }
		}

		public override string labelHeaderBase
		{
			get { return Resources.ARESG2HWOptionsTitle; }
		}
	}
}
