using System.Windows.Forms;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.SDTUI.CalibrationDocuments
{
	/// <summary>
	/// Windows Forms tab of an SDT calibration document: a header with the view model's title over
	/// the read-only report text the view model builds, which is also what the tab prints.
	/// </summary>
	public abstract class SdtCalTabBase : PrintableDocTabFromStringBase
	{
		private TriosHeaderControl triosHeaderControl1;
		private TextBox reportTextBox;

		protected SdtCalTabBase(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.CalibrationResultsTabName;
		}

		/// <summary>
		/// The view model whose report this tab shows.
		/// </summary>
		protected CalibrationAnalysisBaseViewModel ViewModel { get; private set; }

		/// <summary>
		/// Builds the controls and shows the view model; derived constructors call it once.
		/// </summary>
		protected void Show(CalibrationAnalysisBaseViewModel viewModel)
		{
			ViewModel = viewModel;

			this.triosHeaderControl1 = new TriosHeaderControl();
			this.reportTextBox = new TextBox();
			this.SuspendLayout();

			this.triosHeaderControl1.Dock = DockStyle.Top;
			this.triosHeaderControl1.Name = "triosHeaderControl1";
			this.triosHeaderControl1.HeaderText = viewModel.Title;

			this.reportTextBox.Dock = DockStyle.Fill;
			this.reportTextBox.Multiline = true;
			this.reportTextBox.ReadOnly = true;
			this.reportTextBox.ScrollBars = ScrollBars.Both;
			this.reportTextBox.BackColor = System.Drawing.SystemColors.Window;
			this.reportTextBox.Name = "reportTextBox";
			this.reportTextBox.Text = PrintString.Replace("\r\n", "\n").Replace("\n", "\r\n");

			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.reportTextBox);
			this.Controls.Add(this.triosHeaderControl1);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		protected override string PrintString
		{
			get { return ViewModel != null ? ViewModel.PrintString : ""; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && ViewModel != null)
			{
				ViewModel.Dispose();
				ViewModel = null;
			}
			base.Dispose(disposing);
		}
	}
}
