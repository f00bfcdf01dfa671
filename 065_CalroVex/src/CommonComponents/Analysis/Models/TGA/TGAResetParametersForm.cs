/*
 * Parameter panel for the TGA reset step, laid out as a four-row table with a label column, a
 * value column and a units column. Reference weight, measured weight and measured weight percent
 * appear in read-only boxes that are skipped by tab. Desired weight percent is the only editable
 * box. The model constructor builds the controls, creates a parameter helper on the model's step
 * and then calls attachModel. The parameterless constructor only builds the controls.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models.TGA
{
	using CalroVex.CommonComponents.Analysis.Models.Kinetics;

	/// <summary>
    /// Class that provides the TGAReset Model parameter form
	/// </summary>
	public class TGAResetParametersForm : AnalysisFormThermal, IAnalysisInputParametersForm
	{
		/// <summary>
		/// Created only by the model constructor; it stays null when the parameterless constructor
		/// is used.
		/// </summary>
		private AnalysisParameterHelper _paramHelper;

		#region controls
		private TextBox TGAReset_MeasuredWeightPercent;
		private Label Units_TGAReset_MeasuredWeight;
		private Label Units_TGAReset_MeasuredWeightPercent;
		private TextBox TGAReset_MeasuredWeight;
		private Label label1;
		private Label initial;
		private Label label2;
		private Label Units_TGAReset_ReferenceWeight;
		private TextBox TGAReset_ReferenceWeight;
		private TextBox TGAReset_DesiredWeightPercent;
		private Label label3;
		private Label Units_TGAReset_DesiredWeightPercent;
		#endregion controls

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private TableLayoutPanel tableLayoutPanel1;
		/// <summary>
		/// Disposed with the form when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TGAResetParametersForm" /> class.
		/// </summary>
		public TGAResetParametersForm()
		{
			// No model is attached here, so the form has controls but no step behind it.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TGAResetParametersForm" /> class.
		/// </summary>
		/// <param name="model">The <see cref="AnalysisModel" />.</param>
		public TGAResetParametersForm(TGAResetModel model)
			: base(model)
		{
			this.InitializeComponent();

			_paramHelper = new AnalysisParameterHelper(model.Step);

			// Called after the controls and the helper have been created.
			this.attachModel();
		}
		#endregion constructors

		#region overrides
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="CalroVex.CommonComponents.Analysis.Models.Kinetics.AnalysisForm" /> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TGAResetParametersForm));
			this.TGAReset_MeasuredWeightPercent = new System.Windows.Forms.TextBox();
			this.Units_TGAReset_MeasuredWeight = new System.Windows.Forms.Label();
			this.Units_TGAReset_MeasuredWeightPercent = new System.Windows.Forms.Label();
			this.TGAReset_MeasuredWeight = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.initial = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.Units_TGAReset_ReferenceWeight = new System.Windows.Forms.Label();
			this.TGAReset_ReferenceWeight = new System.Windows.Forms.TextBox();
			this.TGAReset_DesiredWeightPercent = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.Units_TGAReset_DesiredWeightPercent = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// TGAReset_MeasuredWeightPercent
			// 
			resources.ApplyResources(this.TGAReset_MeasuredWeightPercent, "TGAReset_MeasuredWeightPercent");
			this.TGAReset_MeasuredWeightPercent.Name = "TGAReset_MeasuredWeightPercent";
			this.TGAReset_MeasuredWeightPercent.ReadOnly = true;
			this.TGAReset_MeasuredWeightPercent.TabStop = false;
			// 
			// Units_TGAReset_MeasuredWeight
			// 
			resources.ApplyResources(this.Units_TGAReset_MeasuredWeight, "Units_TGAReset_MeasuredWeight");
			this.Units_TGAReset_MeasuredWeight.Name = "Units_TGAReset_MeasuredWeight";
			// 
			// Units_TGAReset_MeasuredWeightPercent
			// 
			resources.ApplyResources(this.Units_TGAReset_MeasuredWeightPercent, "Units_TGAReset_MeasuredWeightPercent");
			this.Units_TGAReset_MeasuredWeightPercent.Name = "Units_TGAReset_MeasuredWeightPercent";
			// 
			// TGAReset_MeasuredWeight
			// 
			resources.ApplyResources(this.TGAReset_MeasuredWeight, "TGAReset_MeasuredWeight");
			this.TGAReset_MeasuredWeight.Name = "TGAReset_MeasuredWeight";
			this.TGAReset_MeasuredWeight.ReadOnly = true;
			this.TGAReset_MeasuredWeight.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// initial
			// 
			resources.ApplyResources(this.initial, "initial");
			this.initial.Name = "initial";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// Units_TGAReset_ReferenceWeight
			// 
			resources.ApplyResources(this.Units_TGAReset_ReferenceWeight, "Units_TGAReset_ReferenceWeight");
			this.Units_TGAReset_ReferenceWeight.Name = "Units_TGAReset_ReferenceWeight";
			// 
			// TGAReset_ReferenceWeight
			// 
			resources.ApplyResources(this.TGAReset_ReferenceWeight, "TGAReset_ReferenceWeight");
			this.TGAReset_ReferenceWeight.Name = "TGAReset_ReferenceWeight";
			this.TGAReset_ReferenceWeight.ReadOnly = true;
			this.TGAReset_ReferenceWeight.TabStop = false;
			// 
			// TGAReset_DesiredWeightPercent
			// 
			resources.ApplyResources(this.TGAReset_DesiredWeightPercent, "TGAReset_DesiredWeightPercent");
			this.TGAReset_DesiredWeightPercent.Name = "TGAReset_DesiredWeightPercent";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// Units_TGAReset_DesiredWeightPercent
			// 
			resources.ApplyResources(this.Units_TGAReset_DesiredWeightPercent, "Units_TGAReset_DesiredWeightPercent");
			this.Units_TGAReset_DesiredWeightPercent.Name = "Units_TGAReset_DesiredWeightPercent";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.Units_TGAReset_DesiredWeightPercent, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.Units_TGAReset_MeasuredWeightPercent, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.Units_TGAReset_MeasuredWeight, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.TGAReset_DesiredWeightPercent, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.Units_TGAReset_ReferenceWeight, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.TGAReset_MeasuredWeightPercent, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.TGAReset_ReferenceWeight, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.initial, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.TGAReset_MeasuredWeight, 1, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// TGAResetParametersForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "TGAResetParametersForm";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
