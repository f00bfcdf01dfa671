/*
 * Settings panel for a temperature compensation procedure; its designer part lays out label, edit
 * and unit rows in a grid inside panelMain. The base class reaches that panel and the error
 * provider through the two overridden properties. UpdateControls locks the edits unless the
 * calibration handler is idle or completed. It then shows either the ramp-rate row or the
 * number-of-points, equilibration and backoff rows, depending on an instrument capability, while
 * the start and end temperature rows stay visible.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Panels
{
	/// <summary>
	/// Gap Temperature Compensation Setting Control
	/// </summary>
	public partial class GapTemperatureCompensationSettingsControl : CalibrationControlBase
	{
		#region constructor/destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public GapTemperatureCompensationSettingsControl()
		{
			InitializeComponent();
			// Set only after InitializeComponent, so this control does not ask the base to dispose
			// the calibration handler it is given.
			DoDisposeCalibrationHandler = false;
		}

		#endregion

		#region property

		/// <summary> 设置Main Panel </summary>
		protected override Panel MainPanel { get { return panelMain; } }

		/// <summary> 设置Error Provider </summary>
		protected override ErrorProvider ErrorProvider { get { return errorProvider; } }

		#endregion

		#region event

		private void GapTemperatureCompensationSettingsControlLoad(object sender, EventArgs e)
		{
			// The designer sets a Window back colour; copying the parent's colour on load makes
			// the panel blend into whatever hosts it, and a parentless control keeps the designer
			// colour.
			if (null != this.Parent)
				this.BackColor = this.Parent.BackColor;
		}

		#endregion

		#region update control

		protected override void UpdateControls()
		{
			// Parameters may be edited only before a run starts or after one finishes; any other
			// handler state disables every edit box.
			bool bIdle = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted);

			Link_ProcedureTemperature_E.Enabled = bIdle;
			Link_ProcedureEndTemperature_E.Enabled = bIdle;
			Link_ProcedureTemperatureRampRate_E.Enabled = bIdle;
			Link_ProcedureNumberOfPoints_E.Enabled = bIdle;
			Link_ProcedureEquilibrationTime_E.Enabled = bIdle;
			Link_BackoffDistance_E.Enabled = bIdle;

			// The capability picks one layout: true shows only the ramp-rate row, false shows the
			// points, equilibration and backoff rows, so both sets are never visible together.
			bool bRampRateProcedure = ArInstrument.Supports(InstrumentCapability.TemperatureRampRateProcedure);
			Link_ProcedureNumberOfPoints_E.Visible = !bRampRateProcedure;
			labelNumberOfPoints.Visible = !bRampRateProcedure;
			Link_ProcedureEquilibrationTime_E.Visible = !bRampRateProcedure;
			Link_ProcedureEquilibrationTime_U.Visible = !bRampRateProcedure;
			labelEquilibrationTime.Visible = !bRampRateProcedure;
			Link_BackoffDistance_E.Visible = !bRampRateProcedure;
			Link_BackoffDistance_U.Visible = !bRampRateProcedure;
			labelBackoffDistance.Visible = !bRampRateProcedure;
			Link_ProcedureTemperatureRampRate_E.Visible = bRampRateProcedure;
			Link_ProcedureTemperatureRampRate_U.Visible = bRampRateProcedure;
			labelRampRate.Visible = bRampRateProcedure;
		}

		/// <summary> do nothing etc.</summary>
		private void OnParameterEditKeyPress(object sender, KeyPressEventArgs e)
		{
		}

		#endregion

		#region 释放资源

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container owns the error provider, so disposing it here releases that
			// provider before the base cleanup runs.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion inherit from base class
	}

}
