/*
 * A user control that edits a glass transition step's tangent, midpoint and change-from/change-to
 * settings through six drop-down lists. Attach takes the step from the model and copies each enum
 * value into the matching list's selected index, with write-back turned off while it does so.
 * After that, each list's SelectedIndexChanged handler casts the new index to its enum and stores
 * it on the step, so list order must match enum value order. RefreshContents reloads the lists
 * from the step that is already attached.
 */
#region Using directives

using System;
using System.Windows.Forms;

#endregion

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2 {
	public class GlassTransitionInputParametersForm : UserControl, IAnalysisInputParametersForm {
		#region Initialization

		public GlassTransitionInputParametersForm(GlassTransitionModel model, bool suppressFictiveTemperatureAndEqualAreasMidpoint) {
			this.InitializeComponent();
			if(suppressFictiveTemperatureAndEqualAreasMidpoint) {
				// Drops the last two of the six midpoint entries. Index 5 is removed first so that
				// index 4 still points at the fifth entry.
				this.midpointComboBox.Items.RemoveAt(5);
				this.midpointComboBox.Items.RemoveAt(4);
			}
			// Runs after InitializeComponent and the removals, so the lists exist and the midpoint
			// item count is final.
			Attach(model);
		}

		#endregion

		#region Event handlers

		private void onsetTangentComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			// Every handler checks this flag, so selections that Attach sets in code are not
			// written back to the step.
			if(this._writeChangesToStep)
				this._step.OnsetTangentType = (TangentType) this.onsetTangentComboBox.SelectedIndex;
		}

		private void tansitionTangentComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			if(this._writeChangesToStep)
				this._step.TransitionTangentType = (TangentType) this.transitionTangentComboBox.SelectedIndex;
		}

		private void endTangentComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			if(this._writeChangesToStep)
				this._step.EndTangentType = (TangentType) this.endTangentComboBox.SelectedIndex;
		}

		private void midpointComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			if(this._writeChangesToStep)
				this._step.MidpointType = (GlassTransitionMidpointType) this.midpointComboBox.SelectedIndex;
		}
		private void changeFromComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			if(this._writeChangesToStep)
				this._step.ChangeFromType = (GlassTransitionChangeFromType) this.changeFromComboBox.SelectedIndex;
		}

		private void changeToComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			if(this._writeChangesToStep)
				this._step.ChangeToType = (GlassTransitionChangeToType) this.changeToComboBox.SelectedIndex;
		}

		#endregion

		#region Public methods

		public void Attach(GlassTransitionModel model) {
			// A null model keeps the step already held, which is how RefreshContents reloads. A
			// model whose step is not a GlassTransitionStep leaves _step null, and then nothing is
			// loaded.
			if(model != null)
				this._step = model.Step as GlassTransitionStep;

			if(this._step != null) {
				this._writeChangesToStep = false;

				this.onsetTangentComboBox.SelectedIndex = (int) this._step.OnsetTangentType;
				this.transitionTangentComboBox.SelectedIndex = (int) this._step.TransitionTangentType;
				this.endTangentComboBox.SelectedIndex = (int) this._step.EndTangentType;
				int midpointIndex = (int) this._step.MidpointType;
				// With the midpoint entries removed, a stored value of 4 or 5 has no list entry,
				// so the selection is cleared (-1) instead.
				this.midpointComboBox.SelectedIndex = midpointIndex < this.midpointComboBox.Items.Count ? midpointIndex : -1;
				this.changeFromComboBox.SelectedIndex = (int) this._step.ChangeFromType;
				this.changeToComboBox.SelectedIndex = (int) this._step.ChangeToType;

				this._writeChangesToStep = true;
			}
		}

		public void RefreshContents() {
			this.Attach(null); // doesn't look at the input step
		}
		#endregion

		#region Protected methods

		protected override void Dispose(bool disposing) {
			if(disposing && (this.components != null))
				this.components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Instance variables

		/// <summary>
		/// Starts true; Attach turns it off only while it loads values from the step.
		/// </summary>
		private bool _writeChangesToStep = true;

		private GlassTransitionStep _step = null;

		private System.Windows.Forms.Label onsetTangentLabel;
		private System.Windows.Forms.ComboBox onsetTangentComboBox;
		private System.Windows.Forms.Label transitionTangentLabel;
		private System.Windows.Forms.ComboBox transitionTangentComboBox;
		private System.Windows.Forms.Label endTangentLabel;
		private System.Windows.Forms.ComboBox endTangentComboBox;
		private System.Windows.Forms.Label midpointLabel;
		private System.Windows.Forms.ComboBox midpointComboBox;
		private System.Windows.Forms.ComboBox changeFromComboBox;
		private System.Windows.Forms.Label changeFromLabel;
		private System.Windows.Forms.ComboBox changeToComboBox;
		private System.Windows.Forms.Label changeToLabel;
		private System.Windows.Forms.GroupBox changeGroupBox;
		private FlowLayoutPanel flowLayoutPanel2;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private FlowLayoutPanel flowLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel3;

		// Required designer variable.
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Component Designer generated code
		
		#region InitializeComponent
		
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlassTransitionInputParametersForm));
			this.onsetTangentLabel = new System.Windows.Forms.Label();
			this.onsetTangentComboBox = new System.Windows.Forms.ComboBox();
			this.transitionTangentLabel = new System.Windows.Forms.Label();
			this.transitionTangentComboBox = new System.Windows.Forms.ComboBox();
			this.endTangentLabel = new System.Windows.Forms.Label();
			this.endTangentComboBox = new System.Windows.Forms.ComboBox();
			this.midpointLabel = new System.Windows.Forms.Label();
			this.midpointComboBox = new System.Windows.Forms.ComboBox();
			this.changeFromComboBox = new System.Windows.Forms.ComboBox();
			this.changeFromLabel = new System.Windows.Forms.Label();
			this.changeToComboBox = new System.Windows.Forms.ComboBox();
			this.changeToLabel = new System.Windows.Forms.Label();
			this.changeGroupBox = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.changeGroupBox.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// onsetTangentLabel
			// 
			resources.ApplyResources(this.onsetTangentLabel, "onsetTangentLabel");
			this.onsetTangentLabel.Name = "onsetTangentLabel";
			// 
			// onsetTangentComboBox
			// 
			resources.ApplyResources(this.onsetTangentComboBox, "onsetTangentComboBox");
			this.onsetTangentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.onsetTangentComboBox.FormattingEnabled = true;
			this.onsetTangentComboBox.Items.AddRange(new object[] {
            resources.GetString("onsetTangentComboBox.Items"),
            resources.GetString("onsetTangentComboBox.Items1")});
			this.onsetTangentComboBox.Name = "onsetTangentComboBox";
			this.onsetTangentComboBox.SelectedIndexChanged += new System.EventHandler(this.onsetTangentComboBox_SelectedIndexChanged);
			// 
			// transitionTangentLabel
			// 
			resources.ApplyResources(this.transitionTangentLabel, "transitionTangentLabel");
			this.transitionTangentLabel.Name = "transitionTangentLabel";
			// 
			// transitionTangentComboBox
			// 
			resources.ApplyResources(this.transitionTangentComboBox, "transitionTangentComboBox");
			this.transitionTangentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.transitionTangentComboBox.FormattingEnabled = true;
			this.transitionTangentComboBox.Items.AddRange(new object[] {
            resources.GetString("transitionTangentComboBox.Items"),
            resources.GetString("transitionTangentComboBox.Items1"),
            resources.GetString("transitionTangentComboBox.Items2")});
			this.transitionTangentComboBox.Name = "transitionTangentComboBox";
			this.transitionTangentComboBox.SelectedIndexChanged += new System.EventHandler(this.tansitionTangentComboBox_SelectedIndexChanged);
			// 
			// endTangentLabel
			// 
			resources.ApplyResources(this.endTangentLabel, "endTangentLabel");
			this.endTangentLabel.Name = "endTangentLabel";
			// 
			// endTangentComboBox
			// 
			resources.ApplyResources(this.endTangentComboBox, "endTangentComboBox");
			this.endTangentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.endTangentComboBox.FormattingEnabled = true;
			this.endTangentComboBox.Items.AddRange(new object[] {
            resources.GetString("endTangentComboBox.Items"),
            resources.GetString("endTangentComboBox.Items1")});
			this.endTangentComboBox.Name = "endTangentComboBox";
			this.endTangentComboBox.SelectedIndexChanged += new System.EventHandler(this.endTangentComboBox_SelectedIndexChanged);
			// 
			// midpointLabel
			// 
			resources.ApplyResources(this.midpointLabel, "midpointLabel");
			this.midpointLabel.Name = "midpointLabel";
			// 
			// midpointComboBox
			// 
			resources.ApplyResources(this.midpointComboBox, "midpointComboBox");
			this.midpointComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.midpointComboBox.FormattingEnabled = true;
			this.midpointComboBox.Items.AddRange(new object[] {
            resources.GetString("midpointComboBox.Items"),
            resources.GetString("midpointComboBox.Items1"),
            resources.GetString("midpointComboBox.Items2"),
            resources.GetString("midpointComboBox.Items3"),
            resources.GetString("midpointComboBox.Items4"),
            resources.GetString("midpointComboBox.Items5")});
			this.midpointComboBox.Name = "midpointComboBox";
			this.midpointComboBox.SelectedIndexChanged += new System.EventHandler(this.midpointComboBox_SelectedIndexChanged);
			// 
			// changeFromComboBox
			// 
			resources.ApplyResources(this.changeFromComboBox, "changeFromComboBox");
			this.changeFromComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.changeFromComboBox.FormattingEnabled = true;
			this.changeFromComboBox.Items.AddRange(new object[] {
            resources.GetString("changeFromComboBox.Items"),
            resources.GetString("changeFromComboBox.Items1"),
            resources.GetString("changeFromComboBox.Items2")});
			this.changeFromComboBox.Name = "changeFromComboBox";
			this.changeFromComboBox.SelectedIndexChanged += new System.EventHandler(this.changeFromComboBox_SelectedIndexChanged);
			// 
			// changeFromLabel
			// 
			resources.ApplyResources(this.changeFromLabel, "changeFromLabel");
			this.changeFromLabel.Name = "changeFromLabel";
			// 
			// changeToComboBox
			// 
			resources.ApplyResources(this.changeToComboBox, "changeToComboBox");
			this.changeToComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.changeToComboBox.FormattingEnabled = true;
			this.changeToComboBox.Items.AddRange(new object[] {
            resources.GetString("changeToComboBox.Items"),
            resources.GetString("changeToComboBox.Items1"),
            resources.GetString("changeToComboBox.Items2")});
			this.changeToComboBox.Name = "changeToComboBox";
			this.changeToComboBox.SelectedIndexChanged += new System.EventHandler(this.changeToComboBox_SelectedIndexChanged);
			// 
			// changeToLabel
			// 
			resources.ApplyResources(this.changeToLabel, "changeToLabel");
			this.changeToLabel.Name = "changeToLabel";
			// 
			// changeGroupBox
			// 
			resources.ApplyResources(this.changeGroupBox, "changeGroupBox");
			this.changeGroupBox.Controls.Add(this.flowLayoutPanel2);
			this.changeGroupBox.Name = "changeGroupBox";
			this.changeGroupBox.TabStop = false;
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Controls.Add(this.changeFromLabel);
			this.flowLayoutPanel2.Controls.Add(this.changeFromComboBox);
			this.flowLayoutPanel2.Controls.Add(this.changeToLabel);
			this.flowLayoutPanel2.Controls.Add(this.changeToComboBox);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.onsetTangentLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.onsetTangentComboBox, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.endTangentLabel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.endTangentComboBox, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.transitionTangentComboBox, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.transitionTangentLabel, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.changeGroupBox, 0, 1);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.midpointLabel);
			this.flowLayoutPanel1.Controls.Add(this.midpointComboBox);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel1, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 1, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// GlassTransitionInputParametersForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel3);
			this.Name = "GlassTransitionInputParametersForm";
			this.changeGroupBox.ResumeLayout(false);
			this.changeGroupBox.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
