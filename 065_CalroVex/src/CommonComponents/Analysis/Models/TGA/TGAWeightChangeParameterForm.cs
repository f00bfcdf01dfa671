/*
 * Parameter panel for the weight-change step. It shows start weight and start weight percent
 * read-only, and has a checkbox that swaps the percent box for an editable override box. The two
 * boxes share one panel in the same table cell. The constructor builds the controls, stores the
 * model, attaches it and then applies the checkbox state once. After that, CheckedChanged keeps
 * the two boxes in step with the checkbox.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TGA
{
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows.Forms;
	using CalroVex.CommonComponents.Analysis.Models.Kinetics;

	/// <summary>
	/// Class that provides the MassLoss Model parameter form
	/// </summary>
	public class TGAWeightChangeParameterForm : AnalysisFormThermal, IAnalysisInputParametersForm
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="TGAWeightChangeParameterForm" /> class.
		/// </summary>
		/// <param name="model">The model.</param>
		public TGAWeightChangeParameterForm(TGASignalChangeModel model)
			: base(model)
		{
			this.InitializeComponent();
			this.tgaSignalModel = model;
			this.attachModel();
			// CheckedChanged fires only when the state changes, so the initial visibility is
			// applied here by a direct call.
			onToggleSizeReset(null, null);
		}
		private TGASignalChangeModel tgaSignalModel;

		/// <summary>
		/// When checked, only the override box is visible; when unchecked, only the start-percent
		/// box. Exactly one of the two is shown at any time.
		/// </summary>
		private void onToggleSizeReset(object sender, System.EventArgs e)
		{
			bool oldSize = WtChng_OverrideStart.Checked;

			Trace.WriteLine("onToggleSizeReset: " + oldSize);

			this.WtChng_WeightPercentStart.Visible = !oldSize ;
			this.WtChng_WeightPercentOverride.Visible = oldSize;
		}
		#endregion constructors

		#region overrides
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="CalroVex.CommonComponents.Analysis.Models.Kinetics.AnalysisForm" /> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion overrides

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TGAWeightChangeParameterForm));
			this.initial = new System.Windows.Forms.Label();
			this.WtChng_WeightPercentStart = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.WtChng_WeightStart = new System.Windows.Forms.TextBox();
			this.Units_WtChng_WeightPercentStart = new System.Windows.Forms.Label();
			this.Units_WtChng_WeightStart = new System.Windows.Forms.Label();
			this.WtChng_OverrideStart = new System.Windows.Forms.CheckBox();
			this.WtChng_WeightPercentOverride = new System.Windows.Forms.TextBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// initial
			// 
			resources.ApplyResources(this.initial, "initial");
			this.initial.Name = "initial";
			// 
			// WtChng_WeightPercentStart
			// 
			resources.ApplyResources(this.WtChng_WeightPercentStart, "WtChng_WeightPercentStart");
			this.WtChng_WeightPercentStart.Name = "WtChng_WeightPercentStart";
			this.WtChng_WeightPercentStart.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// WtChng_WeightStart
			// 
			resources.ApplyResources(this.WtChng_WeightStart, "WtChng_WeightStart");
			this.WtChng_WeightStart.Name = "WtChng_WeightStart";
			this.WtChng_WeightStart.ReadOnly = true;
			// 
			// Units_WtChng_WeightPercentStart
			// 
			resources.ApplyResources(this.Units_WtChng_WeightPercentStart, "Units_WtChng_WeightPercentStart");
			this.Units_WtChng_WeightPercentStart.Name = "Units_WtChng_WeightPercentStart";
			// 
			// Units_WtChng_WeightStart
			// 
			resources.ApplyResources(this.Units_WtChng_WeightStart, "Units_WtChng_WeightStart");
			this.Units_WtChng_WeightStart.Name = "Units_WtChng_WeightStart";
			// 
			// WtChng_OverrideStart
			// 
			resources.ApplyResources(this.WtChng_OverrideStart, "WtChng_OverrideStart");
			this.tableLayoutPanel1.SetColumnSpan(this.WtChng_OverrideStart, 2);
			this.WtChng_OverrideStart.Name = "WtChng_OverrideStart";
			this.WtChng_OverrideStart.UseVisualStyleBackColor = true;
			this.WtChng_OverrideStart.CheckedChanged += new System.EventHandler(this.onToggleSizeReset);
			// 
			// WtChng_WeightPercentOverride
			// 
			resources.ApplyResources(this.WtChng_WeightPercentOverride, "WtChng_WeightPercentOverride");
			this.WtChng_WeightPercentOverride.Name = "WtChng_WeightPercentOverride";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.WtChng_OverrideStart, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.initial, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.Units_WtChng_WeightPercentStart, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.Units_WtChng_WeightStart, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.WtChng_WeightStart, 1, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.WtChng_WeightPercentOverride);
			this.panel1.Controls.Add(this.WtChng_WeightPercentStart);
			this.panel1.Name = "panel1";
			// 
			// TGAWeightChangeParameterForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "TGAWeightChangeParameterForm";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Label initial;
		private TextBox WtChng_WeightPercentStart;
		private Label label1;
		private TextBox WtChng_WeightStart;
		private Label Units_WtChng_WeightPercentStart;
		private Label Units_WtChng_WeightStart;
		/// <summary>
		/// Its CheckedChanged event is wired to onToggleSizeReset in InitializeComponent.
		/// </summary>
		private CheckBox WtChng_OverrideStart;
		/// <summary>
		/// Sits in panel1 alongside WtChng_WeightPercentStart, and its visibility is the opposite
		/// of that box's.
		/// </summary>
		private TextBox WtChng_WeightPercentOverride;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel panel1;
	}
}
