using System.Windows.Forms;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.TartUI.G3.Options
{
	/// <summary>
	/// Hardware options panel.
	/// </summary>
	public sealed partial class AresHwOptions : AresOptionsBase
	{
		/// <summary>
		/// Designer-only constructor. With no instrument, InitFields is never called.
		/// </summary>
		public AresHwOptions()
		{
			InitializeComponent();
		}

		public AresHwOptions(IAresG3Instrument aresG3) : base(aresG3)
		{
			InitializeComponent();
			// The GPIB option bits and the UV scale factor InitFields and SaveDataChanges read, where the firmware has them.
			foreach (TocDef td in new[] { TocDef.GPIB_OPTBITS, TocDef.UV_SCALE })
				if (aresG3.SuperTart.HasTocDef(td))
					aresG3.SuperTart.TartDic.Add(td, true);
			InitFields();

			// These must follow InitializeComponent, which creates aresOptionsPanel1.
			aresOptionsPanel1.ParentPanel = this;
			aresOptionsPanel1.PanelName = PanelName;
			aresOptionsPanel1.Layout += new LayoutEventHandler(this.AresOptionsBase_Layout);
		}

		public override void InitFields()
		{
			base.InitFields();

			svh.FillCombo(DetaDeviceCombo, RheologyScalarIds.ProcedureDETADeviceID, 0, CanCalibrate);
			svh.FillCombo(UVDeviceCombo, RheologyScalarIds.ProcedureUVDeviceID, 0, CanCalibrate);
			svh.FillCombo(ERDeviceCombo, RheologyScalarIds.ProcedureERDeviceID, 0, CanCalibrate);
			svh.FillCombo(activeOptionCombo, TartScalarIds.ActiveOptionID, 0, CanCalibrate);

			svh.FillCheckBox(enableOSPCheck, TartScalarIds.EnableOSPFlag, 0, CanCalibrate);

			// Runs after the combos are filled, so the calibration rights set the final enabled
			// state.
			enableGPIBCombos();

			svh.FillTextBox(detaMaxVoltBox, RheologyScalarIds.ProcedureDETAMaxVoltage, 0, false);
			svh.FillTextBox(detaMaxFreqBox, RheologyScalarIds.ProcedureDETAMaxFrequency, 0, false);
			svh.FillTextBox(detaMinFreqBox, RheologyScalarIds.ProcedureDETAMinFrequency, 0, false);
			svh.FillTextBox(hvMaxVoltBox, RheologyScalarIds.ProcedureMaxERVolts, 0, CanCalibrate);
			svh.FillTextBox(hvMaxFreqBox, RheologyScalarIds.ProcedureMaxERFreq, 0, CanCalibrate);
			svh.FillTextBox(hvMinFreqBox, RheologyScalarIds.ProcedureMinERFreq, 0, CanCalibrate);

			// The UV box starts from the instrument's own scale factor rather than the stored
			// scalar.
			double uvScaleFactor = aresG3.SuperTart.TartDic.GetTV(TocDef.UV_SCALE).GetDouble();
			svh.FillTextBox(uvPowerCalBox, RheologyScalarIds.UVScaleFactor, uvScaleFactor, 0, true);

			detaDetectBtn.Enabled = CanCalibrate;
			hvDetectBtn.Enabled = CanCalibrate;
		}

		private void onDetaBridgeChange(object sender, System.EventArgs e)
		{
			// Save the chosen device and refresh its limits
			svh.SaveCombo(DetaDeviceCombo, RheologyScalarIds.ProcedureDETADeviceID);

			// These limit boxes stay read-only and are refilled after the device ID is saved, so
			// they show the newly chosen device's limits.
			svh.FillTextBox(detaMaxVoltBox, RheologyScalarIds.ProcedureDETAMaxVoltage, 0, false);
			svh.FillTextBox(detaMaxFreqBox, RheologyScalarIds.ProcedureDETAMaxFrequency, 0, false);
			svh.FillTextBox(detaMinFreqBox, RheologyScalarIds.ProcedureDETAMinFrequency, 0, false);
		}

		private void enableGPIBCombos()
		{
			// Bit 0 of the instrument's GPIB option bits tells whether a GPIB board is present.
			gpibDetected = (aresG3.SuperTart.TartDic.GetTV(TocDef.GPIB_OPTBITS).GetInt() & 0x00000001) == 0x00000001;

			DetaDeviceCombo.Enabled = CanCalibrate;
			UVDeviceCombo.Enabled = CanCalibrate;
			ERDeviceCombo.Enabled = CanCalibrate;

			gpibDetectLbl.Text = (gpibDetected) ? Resources.GPIBDetected : Resources.GPIBNotDetected;
		}

		public override void SaveDataChanges()
		{
			base.SaveDataChanges();

			// Without calibration rights, only the base class saves. Choices made here are
			// discarded.
			if (CanCalibrate)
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

				// Read the value back from the control scalars after SaveTextBox above, so the
				// instrument gets what was just stored rather than the old value. It is narrowed
				// to float when written.
				double uvScaleFactor = aresG3.ControlScalars[RheologyScalarIds.UVScaleFactor].GetDouble();
				aresG3.SuperTart.TartDic.GetTV(TocDef.UV_SCALE).SetValue((float)uvScaleFactor);

				// Signal only after every value above is saved, so listeners read the new
				// settings.
				((IHasProcedureFactory)aresG3).ProcedureFactory.SignalOptionChange(aresG3);
			}
		}

		public override Panel OptionForm
		{
			get { return this.aresOptionsPanel1; }
		}

		public override string ComboListString
		{
			get { return Resources.ARESG2HWOptions; }
		}

		public override string LabelHeaderBase
		{
			get { return Resources.ARESG2HWOptionsTitle; }
		}
	}
}
