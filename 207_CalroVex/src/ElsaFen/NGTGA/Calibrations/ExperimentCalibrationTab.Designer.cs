using CalroVex.ThermalResources.Properties;

namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
	using System.ComponentModel;
	using System.Windows.Forms;

	partial class ExperimentCalibrationTab
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			SpecialDispose(disposing);
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(ExperimentCalibrationTab));
			this.triosHeaderControl1 = new InstrumentGeneralUI.TriosHeaderControl();
			this.pnlLayout = new System.Windows.Forms.Panel();
			this.lblOfflineMessage = new System.Windows.Forms.Label();
			this.pnlLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// triosHeaderControl1
			// 
			resources.ApplyResources(this.triosHeaderControl1, "triosHeaderControl1");
			this.triosHeaderControl1.HeaderImage = Resources.General24;
			this.triosHeaderControl1.Name = "triosHeaderControl1";
			// 
			// pnlLayout
			// 
			resources.ApplyResources(this.pnlLayout, "pnlLayout");
			this.pnlLayout.Controls.Add(this.lblOfflineMessage);
			this.pnlLayout.Name = "pnlLayout";
			// 
			// lblOfflineMessage
			// 
			resources.ApplyResources(this.lblOfflineMessage, "lblOfflineMessage");
			this.lblOfflineMessage.Name = "lblOfflineMessage";
			// 
			// ExperimentCalibrationTab
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.pnlLayout);
			this.Controls.Add(this.triosHeaderControl1);
			this.Name = "ExperimentCalibrationTab";
			this.pnlLayout.ResumeLayout(false);
			this.pnlLayout.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region Variables
		#endregion
		private InstrumentGeneralUI.TriosHeaderControl triosHeaderControl1;
		internal Panel pnlLayout;
		private Label lblOfflineMessage;
	}
}
