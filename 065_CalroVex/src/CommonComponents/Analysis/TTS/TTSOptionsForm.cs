/*
 * Edits a TTSOptions object in place. On Load each combo box's SelectedIndex is set from the
 * matching enum value cast to int, and the OK click handler casts each SelectedIndex back to its
 * enum. The cancel button only sets DialogResult.Cancel, so the options stay unchanged unless OK
 * is clicked. SuppressWizardDialog is neither shown nor edited here.
 */
#region Using Directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
#endregion

namespace CalroVex.CommonComponents.Analysis.TTS
{
	/// <summary>
	/// Form shown in Analysis Wizard Page1 for defining the TTS Analysis options.
	/// </summary>
	public class TTSOptionsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the caller's instance by reference, so the assignments in okButton_Click change
		/// the caller's object directly.
		/// </summary>
		private readonly TTSOptions  _options;

		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label labelUserVariablesHeader;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox autoShiftYVariableCombo;
		private System.Windows.Forms.ComboBox yShiftTypeCombo;
		private System.Windows.Forms.ComboBox shiftTypeCombo;
		private System.Windows.Forms.Label label3;
		private ComboBox removeShiftZoneOnEndSessioncomboBox1;
		private Label label4;
		private TableLayoutPanel tableLayoutPanel1;
		private FlowLayoutPanel flowLayoutPanel1;
		private System.ComponentModel.IContainer components = null;

		#region constructor
		public TTSOptionsForm(TTSOptions options)
		{
			_options = options;

            // Creates the combo boxes and hooks up the Load and Click handlers that read and write
            // the options.
            InitializeComponent();
		}
		#endregion

		#region TTSOptionsForm_Load
		private void TTSOptionsForm_Load(object sender, EventArgs e)
		{
			// Each combo's item order must match its enum's integer values. For example,
			// YShiftBaseType None (0) selects the first of the three yShiftTypeCombo items, and a
			// value past the item count makes SelectedIndex throw.
			yShiftTypeCombo.SelectedIndex      = (int)_options.YShiftBaseType;
			autoShiftYVariableCombo.SelectedIndex = (int)_options.AutoShiftYVariableSelection;
			shiftTypeCombo.SelectedIndex       = (int)_options.ShiftType;
			removeShiftZoneOnEndSessioncomboBox1.SelectedIndex = (int)_options.RemoveZoneOnEndSession;
		}
		#endregion

		#region okButton_Click
		private void okButton_Click(object sender, EventArgs e)
		{	
			// Runs from the OK click, before the form closes with the button's DialogResult.OK.
			_options.YShiftBaseType      = (TTSYShiftBaseType)yShiftTypeCombo.SelectedIndex;
			_options.AutoShiftYVariableSelection = (TTSAutoShiftYVariableSelection)autoShiftYVariableCombo.SelectedIndex;
			_options.ShiftType           = (TTSShiftType)shiftTypeCombo.SelectedIndex;
			_options.RemoveZoneOnEndSession = (TTSRemoveZoneOnEndSessionType)removeShiftZoneOnEndSessioncomboBox1.SelectedIndex;
		}
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TTSOptionsForm));
			this.panel2 = new System.Windows.Forms.Panel();
			this.labelUserVariablesHeader = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.removeShiftZoneOnEndSessioncomboBox1 = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.shiftTypeCombo = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.yShiftTypeCombo = new System.Windows.Forms.ComboBox();
			this.autoShiftYVariableCombo = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackColor = System.Drawing.SystemColors.Window;
			this.panel2.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
			this.panel2.Controls.Add(this.tableLayoutPanel1);
			this.panel2.Controls.Add(this.labelUserVariablesHeader);
			this.panel2.Controls.Add(this.pictureBox1);
			this.panel2.Name = "panel2";
			// 
			// labelUserVariablesHeader
			// 
			resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
			this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
			this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// removeShiftZoneOnEndSessioncomboBox1
			// 
			resources.ApplyResources(this.removeShiftZoneOnEndSessioncomboBox1, "removeShiftZoneOnEndSessioncomboBox1");
			this.removeShiftZoneOnEndSessioncomboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.removeShiftZoneOnEndSessioncomboBox1.FormattingEnabled = true;
			this.removeShiftZoneOnEndSessioncomboBox1.Items.AddRange(new object[] {
            resources.GetString("removeShiftZoneOnEndSessioncomboBox1.Items"),
            resources.GetString("removeShiftZoneOnEndSessioncomboBox1.Items1"),
            resources.GetString("removeShiftZoneOnEndSessioncomboBox1.Items2")});
			this.removeShiftZoneOnEndSessioncomboBox1.Name = "removeShiftZoneOnEndSessioncomboBox1";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// shiftTypeCombo
			// 
			resources.ApplyResources(this.shiftTypeCombo, "shiftTypeCombo");
			this.shiftTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.shiftTypeCombo.FormattingEnabled = true;
			this.shiftTypeCombo.Items.AddRange(new object[] {
            resources.GetString("shiftTypeCombo.Items"),
            resources.GetString("shiftTypeCombo.Items1")});
			this.shiftTypeCombo.Name = "shiftTypeCombo";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// yShiftTypeCombo
			// 
			resources.ApplyResources(this.yShiftTypeCombo, "yShiftTypeCombo");
			this.yShiftTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.yShiftTypeCombo.FormattingEnabled = true;
			this.yShiftTypeCombo.Items.AddRange(new object[] {
            resources.GetString("yShiftTypeCombo.Items"),
            resources.GetString("yShiftTypeCombo.Items1"),
            resources.GetString("yShiftTypeCombo.Items2")});
			this.yShiftTypeCombo.Name = "yShiftTypeCombo";
			// 
			// autoShiftYVariableCombo
			// 
			resources.ApplyResources(this.autoShiftYVariableCombo, "autoShiftYVariableCombo");
			this.autoShiftYVariableCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.autoShiftYVariableCombo.FormattingEnabled = true;
			this.autoShiftYVariableCombo.Items.AddRange(new object[] {
            resources.GetString("autoShiftYVariableCombo.Items"),
            resources.GetString("autoShiftYVariableCombo.Items1")});
			this.autoShiftYVariableCombo.Name = "autoShiftYVariableCombo";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.okButton);
			this.flowLayoutPanel1.Controls.Add(this.cancelButton);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.autoShiftYVariableCombo, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.shiftTypeCombo, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.yShiftTypeCombo, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.removeShiftZoneOnEndSessioncomboBox1, 1, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// TTSOptionsForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.panel2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TTSOptionsForm";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.TTSOptionsForm_Load);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
