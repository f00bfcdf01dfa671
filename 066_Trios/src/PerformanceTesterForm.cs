using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Trios
{
	/// <summary>
	/// The form for setting Performance Tester parameters.
	/// Meant for usage at Compile-time only
	/// </summary>
	public class PerformanceTesterForm : Form
	{
		/// <summary>
		/// Label with no description
		/// </summary>
		private Label label1;

		/// <summary>
		/// Textbox that has a short description
		/// </summary>
		private TextBox textBoxRate;

		/// <summary>
		/// Label with no description
		/// </summary>
		private Label label2;

		/// <summary>
		/// Textbox that has a short description
		/// </summary>
		private TextBox textBoxDuration;

		/// <summary>
		/// Label with no description
		/// </summary>
		private Label label3;

		/// <summary>
		/// Textbox that has a short description
		/// </summary>
		private TextBox textBoxNewStepEvery;

		/// <summary>
		/// Checkbox that has a short description
		/// </summary>
		private CheckBox checkBoxMultiStep;

		/// <summary>
		/// Button that has a short description
		/// </summary>
		private Button buttonStart;

		/// <summary>
		/// Button that has a short description
		/// </summary>
		private Button buttonCancel;
		/// <summary>
		/// These controls hold block size, single-set batching and the two suppression options.
		/// </summary>
		private Label label4;
		private TextBox textBoxInBlocksOf;
		private CheckBox checkBoxUseSingleSetValues;
        private CheckBox checkBoxSuppressGraph;
        private CheckBox checkBoxSuppressSpreadsheet;
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Gets or sets the rate.
		/// </summary>
		/// <value>The rate.</value>
		public int Rate { get; set; }

		/// <summary>
		/// Gets or sets the duration.
		/// </summary>
		/// <value>The duration.</value>
		public int Duration { get; set; }

		/// <summary>
		/// Gets or sets the new step every.
		/// </summary>
		/// <value>The new step every.</value>
		public int NewStepEvery { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is multi step.
		/// </summary>
		/// <value><c>true</c> if this instance is multi step; otherwise, <c>false</c>.</value>
		public bool MultiStep { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to batch by step
		/// </summary>
		/// <value><c>true</c> if batching by step; otherwise, <c>false</c>.</value>
		public bool UseSingleSetValues { get; set; }

        /// <summary>
        /// Set whether to suppress graph during this test run
        /// </summary>
        public bool SuppressGraph { get; set; }

        /// <summary>
        /// Set whether to suppress spreadsheet during this test run
        /// </summary>
        public bool SuppressSpreadsheet { get; set; }

        /// <summary>
        /// Gets or sets the number of points in one block.
        /// </summary>
        /// <value>The number of points in one block.</value>
        public int InBlocksOf { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PerformanceTesterForm"/> class.
		/// </summary>
		public PerformanceTesterForm()
		{
			// The fields are shown on Load rather than here, so the caller can set properties
			// after construction.
			InitializeComponent();
		}

		#region Form Interaction
		/// <summary>
		/// Sets the members of this form to the values in this class.
		/// </summary>
		private void WriteToForm()
		{
			// Copies properties into controls. Start's caller sets the properties before
			// ShowDialog, which raises Load.
			textBoxDuration.Text = Duration.ToString();
			textBoxRate.Text = Rate.ToString();
			textBoxNewStepEvery.Text = NewStepEvery.ToString();
			checkBoxMultiStep.Checked = MultiStep;
			textBoxInBlocksOf.Text = InBlocksOf.ToString();
			checkBoxUseSingleSetValues.Checked = UseSingleSetValues;
            checkBoxSuppressGraph.Checked = SuppressGraph;
            checkBoxSuppressSpreadsheet.Checked = SuppressSpreadsheet;
        }

        /// <summary>
        /// Sets the members of this class to the values in the form.
        /// </summary>
        private void ReadFromForm()
		{
			// Int32.Parse throws on empty or non-numeric text. The exception leaves the click
			// handler, and the settings after the failing field are not read.
			Duration = Int32.Parse(textBoxDuration.Text);
			Rate = Int32.Parse(textBoxRate.Text);
			NewStepEvery = Int32.Parse(textBoxNewStepEvery.Text);
			MultiStep = checkBoxMultiStep.Checked;
			InBlocksOf = Int32.Parse(textBoxInBlocksOf.Text);
			UseSingleSetValues = checkBoxUseSingleSetValues.Checked;
            SuppressGraph = checkBoxSuppressGraph.Checked;
            SuppressSpreadsheet = checkBoxSuppressSpreadsheet.Checked;
		}

		#endregion

		#region Form Event Handlers
		/// <summary>
		/// Writes the settings from the form to the members.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void buttonStart_Click(object sender, EventArgs e)
		{
			// The Start button's DialogResult is OK, so the dialog closes with OK after this
			// handler has copied the values back.
			ReadFromForm();
		}

		/// <summary>
		/// Initializes the properties of the form on load.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void PerformanceTesterForm_Load(object sender, EventArgs e)
		{
			WriteToForm();
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// The designer fills components only when something needs it, so it may still be null.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformanceTesterForm));
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxRate = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxDuration = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxNewStepEvery = new System.Windows.Forms.TextBox();
            this.checkBoxMultiStep = new System.Windows.Forms.CheckBox();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxInBlocksOf = new System.Windows.Forms.TextBox();
            this.checkBoxUseSingleSetValues = new System.Windows.Forms.CheckBox();
            this.checkBoxSuppressGraph = new System.Windows.Forms.CheckBox();
            this.checkBoxSuppressSpreadsheet = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxRate
            // 
            resources.ApplyResources(this.textBoxRate, "textBoxRate");
            this.textBoxRate.Name = "textBoxRate";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxDuration
            // 
            resources.ApplyResources(this.textBoxDuration, "textBoxDuration");
            this.textBoxDuration.Name = "textBoxDuration";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxNewStepEvery
            // 
            resources.ApplyResources(this.textBoxNewStepEvery, "textBoxNewStepEvery");
            this.textBoxNewStepEvery.Name = "textBoxNewStepEvery";
            // 
            // checkBoxMultiStep
            // 
            resources.ApplyResources(this.checkBoxMultiStep, "checkBoxMultiStep");
            this.checkBoxMultiStep.Name = "checkBoxMultiStep";
            this.checkBoxMultiStep.UseVisualStyleBackColor = true;
            // 
            // buttonStart
            // 
            this.buttonStart.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxInBlocksOf
            // 
            resources.ApplyResources(this.textBoxInBlocksOf, "textBoxInBlocksOf");
            this.textBoxInBlocksOf.Name = "textBoxInBlocksOf";
            // 
            // checkBoxUseSingleSetValues
            // 
            resources.ApplyResources(this.checkBoxUseSingleSetValues, "checkBoxUseSingleSetValues");
            this.checkBoxUseSingleSetValues.Name = "checkBoxUseSingleSetValues";
            this.checkBoxUseSingleSetValues.UseVisualStyleBackColor = true;
            // 
            // checkBoxSuppressGraph
            // 
            resources.ApplyResources(this.checkBoxSuppressGraph, "checkBoxSuppressGraph");
            this.checkBoxSuppressGraph.Name = "checkBoxSuppressGraph";
            this.checkBoxSuppressGraph.UseVisualStyleBackColor = true;
            // 
            // checkBoxSuppressSpreadsheet
            // 
            resources.ApplyResources(this.checkBoxSuppressSpreadsheet, "checkBoxSuppressSpreadsheet");
            this.checkBoxSuppressSpreadsheet.Name = "checkBoxSuppressSpreadsheet";
            this.checkBoxSuppressSpreadsheet.UseVisualStyleBackColor = true;
            // 
            // PerformanceTesterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.checkBoxSuppressSpreadsheet);
            this.Controls.Add(this.checkBoxSuppressGraph);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.checkBoxUseSingleSetValues);
            this.Controls.Add(this.checkBoxMultiStep);
            this.Controls.Add(this.textBoxNewStepEvery);
            this.Controls.Add(this.textBoxInBlocksOf);
            this.Controls.Add(this.textBoxDuration);
            this.Controls.Add(this.textBoxRate);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "PerformanceTesterForm";
            this.Load += new System.EventHandler(this.PerformanceTesterForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
