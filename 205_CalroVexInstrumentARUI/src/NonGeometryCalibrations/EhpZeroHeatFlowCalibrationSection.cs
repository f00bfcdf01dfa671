using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentARUI;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
	#region class EHPZeroHeatFlowCalibrationSection

	/// <summary>
	/// A section used to calibrate for the zero heat flow.
	/// </summary>
	public class EhpZeroHeatFlowCalibrationSection : UhpZeroHeatFlowSection
	{
		#region constructor
        /// <summary>
        /// Constructor
        /// </summary>
		public EhpZeroHeatFlowCalibrationSection()
		{
			InitializeComponent();	
		}
		#endregion

		#region override property

		/// <summary>
		/// Return the string of the handler type stored in the InstrumentService.
		/// </summary>
		protected override string HandlerType
		{
			// Name used to look up the calibration handler, so it must match the registered
			// handler type.
			get { return "AREHPZeroHeatFlow"; }
		}

		#endregion property

		#region override method
		/// <summary>
		/// Event handler for the clicking the Calibrate button.
		/// </summary>
		protected override void OnCalibrateButtonClick()
		{
			// With no handler the click does nothing.
			if (CalibrationHandler != null)
			{
				// Check that no factory calibration kit has been attached first
				bool calibrateOkay = true;
				// The kit prompt appears only when starting from idle. In any other state the
				// click goes straight to the base handler.
				if (CalibrationHandler.IsIdle)
				{         
                    // Only Yes lets the calibration go ahead. No, or closing the box, leaves it
                    // unstarted.
                    calibrateOkay = TAMessageBox.Show(this, HeaderText, Resources.PromptCalibrationKitAvailable,
                        MessageBoxButtons.YesNo, MessageBoxIcon.None, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_NonGeometryCalibrations_EhpZeroHeatFlowCalibrationSection_PromptCalibrationKitAvailable()) == DialogResult.Yes;
                }
				if (calibrateOkay)
				{
					base.OnCalibrateButtonClick();
				}
			}
		}
		#endregion

		#region Component Designer generated code

		private ErrorProvider errorProvider1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(EhpZeroHeatFlowCalibrationSection));
			errorProvider1 = new ErrorProvider(components);
			((ISupportInitialize)errorProvider1).BeginInit();
			SuspendLayout();
			// 
			// errorProvider1
			// 
			errorProvider1.ContainerControl = this;
			// 
			// EhpZeroHeatFlowCalibrationSection
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Window;
			Name = "EhpZeroHeatFlowCalibrationSection";
			((ISupportInitialize)errorProvider1).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
    }

	#endregion    
}
