/*
 * Lets the user pick the onset and transition tangent types of an Onset2Step from two drop-down
 * lists. Each list's selected index is cast straight to TangentType, so item order must follow the
 * enum's numeric order. Attach loads the step's current values into the lists, and each later user
 * selection writes its value back to the step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CalroVex.CommonComponents.Analysis.Models
{
	public class Onset2InputParametersForm : UserControl, IAnalysisInputParametersForm
	{
		private Onset2Step step;

		private ComboBox transitionTangentComboBox;
		private Label transitionTangentLabel;
		private ComboBox onsetTangentComboBox;
		private Label onsetTangentLabel;
		private TableLayoutPanel tableLayoutPanel1;

		private IContainer components = null;

		public Onset2InputParametersForm(Onset2Model model)
		{
			InitializeComponent();
			Attach(model);
		}

		/// <summary>
		/// Cleared by Attach while it fills the lists, so the SelectedIndexChanged handlers don't
		/// write the loaded values back to the step.
		/// </summary>
		private bool writeChangesToStep = true;

		private void onsetTangentComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (writeChangesToStep)
			{
				// Setting the step's tangent type goes through Onset2Step.SetParameter, which also
				// tells the model that the cursor list changed.
				step.OnsetTangentType = (TangentType)onsetTangentComboBox.SelectedIndex;
			}
		}

		private void tansitionTangentComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (writeChangesToStep)
			{
				step.TransitionTangentType = (TangentType)transitionTangentComboBox.SelectedIndex;
			}
		}

		public void Attach(Onset2Model model)
		{
			if (model != null)
			{
				step = model.Step as Onset2Step;
			}

			if (step != null)
			{
				writeChangesToStep = false;
				// Get parameters.
				onsetTangentComboBox.SelectedIndex = (int)step.OnsetTangentType;
				transitionTangentComboBox.SelectedIndex = (int)step.TransitionTangentType;
				writeChangesToStep = true;
			}
		}

		/// <summary>
		/// Passing null keeps the current step and only re-reads its values into the lists.
		/// </summary>
		public void RefreshContents()
		{
			Attach(null);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Onset2InputParametersForm));
			this.transitionTangentComboBox = new ComboBox();
			this.transitionTangentLabel = new Label();
			this.onsetTangentComboBox = new ComboBox();
			this.onsetTangentLabel = new Label();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// transitionTangentComboBox
			// 
			resources.ApplyResources(this.transitionTangentComboBox, "transitionTangentComboBox");
			this.transitionTangentComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.transitionTangentComboBox.FormattingEnabled = true;
			this.transitionTangentComboBox.Items.AddRange(new object[] {
				resources.GetString("transitionTangentComboBox.Items"),
				resources.GetString("transitionTangentComboBox.Items1"),
				resources.GetString("transitionTangentComboBox.Items2")});
			this.transitionTangentComboBox.Name = "transitionTangentComboBox";
			this.transitionTangentComboBox.SelectedIndexChanged += new EventHandler(this.tansitionTangentComboBox_SelectedIndexChanged);
			// 
			// transitionTangentLabel
			// 
			resources.ApplyResources(this.transitionTangentLabel, "transitionTangentLabel");
			this.transitionTangentLabel.Name = "transitionTangentLabel";
			// 
			// onsetTangentComboBox
			// 
			resources.ApplyResources(this.onsetTangentComboBox, "onsetTangentComboBox");
			this.onsetTangentComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.onsetTangentComboBox.FormattingEnabled = true;
			this.onsetTangentComboBox.Items.AddRange(new object[] {
				resources.GetString("onsetTangentComboBox.Items"),
				resources.GetString("onsetTangentComboBox.Items1")});
			this.onsetTangentComboBox.Name = "onsetTangentComboBox";
			this.onsetTangentComboBox.SelectedIndexChanged += new EventHandler(this.onsetTangentComboBox_SelectedIndexChanged);
			// 
			// onsetTangentLabel
			// 
			resources.ApplyResources(this.onsetTangentLabel, "onsetTangentLabel");
			this.onsetTangentLabel.Name = "onsetTangentLabel";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.onsetTangentLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.transitionTangentComboBox, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.onsetTangentComboBox, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.transitionTangentLabel, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// Onset2InputParametersForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "Onset2InputParametersForm";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
