using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.RheologyGeneral.Properties;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
	partial class GeometryTextPage
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryTextPage));
		    this.labelType = new System.Windows.Forms.Label();
		    this.labelActualType = new System.Windows.Forms.Label();
		    this.labelName = new System.Windows.Forms.Label();
		    this.textBoxName = new System.Windows.Forms.TextBox();
		    this.labelNotes = new System.Windows.Forms.Label();
		    this.textBoxNotes = new System.Windows.Forms.TextBox();
		    this.labelMinimumSampleVolume = new System.Windows.Forms.Label();
		    this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
		    this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
		    ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
		    this.tableLayoutPanel1.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // labelType
		    // 
		    resources.ApplyResources(this.labelType, "labelType");
		    this.labelType.Name = "labelType";
		    // 
		    // labelActualType
		    // 
		    resources.ApplyResources(this.labelActualType, "labelActualType");
		    this.labelActualType.Name = "labelActualType";
		    // 
		    // labelName
		    // 
		    resources.ApplyResources(this.labelName, "labelName");
		    this.labelName.Name = "labelName";
		    // 
		    // textBoxName
		    // 
		    resources.ApplyResources(this.textBoxName, "textBoxName");
		    this.textBoxName.Name = "textBoxName";
		    this.textBoxName.TextChanged += new System.EventHandler(this.TextBoxNameTextChanged);
		    this.textBoxName.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxNameValidating);
		    this.textBoxName.Validated += new System.EventHandler(this.TextBoxNameValidated);
		    // 
		    // labelNotes
		    // 
		    resources.ApplyResources(this.labelNotes, "labelNotes");
		    this.labelNotes.Name = "labelNotes";
		    // 
		    // textBoxNotes
		    // 
		    resources.ApplyResources(this.textBoxNotes, "textBoxNotes");
		    this.textBoxNotes.Name = "textBoxNotes";
		    this.textBoxNotes.TextChanged += new System.EventHandler(this.TextBoxNotesTextChanged);
		    // 
		    // labelMinimumSampleVolume
		    // 
		    resources.ApplyResources(this.labelMinimumSampleVolume, "labelMinimumSampleVolume");
		    this.tableLayoutPanel1.SetColumnSpan(this.labelMinimumSampleVolume, 2);
		    this.labelMinimumSampleVolume.Name = "labelMinimumSampleVolume";
		    // 
		    // errorProvider
		    // 
		    this.errorProvider.ContainerControl = this;
		    // 
		    // tableLayoutPanel1
		    // 
		    resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
		    this.tableLayoutPanel1.Controls.Add(this.labelType, 0, 0);
		    this.tableLayoutPanel1.Controls.Add(this.labelMinimumSampleVolume, 0, 3);
		    this.tableLayoutPanel1.Controls.Add(this.labelActualType, 1, 0);
		    this.tableLayoutPanel1.Controls.Add(this.textBoxNotes, 1, 2);
		    this.tableLayoutPanel1.Controls.Add(this.labelName, 0, 1);
		    this.tableLayoutPanel1.Controls.Add(this.labelNotes, 0, 2);
		    this.tableLayoutPanel1.Controls.Add(this.textBoxName, 1, 1);
		    this.tableLayoutPanel1.Name = "tableLayoutPanel1";
		    // 
		    // GeometryTextPage
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this.tableLayoutPanel1);
		    this.Name = "GeometryTextPage";
		    this.Load += new System.EventHandler(this.GeometryTextPageLoad);
		    ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
		    this.tableLayoutPanel1.ResumeLayout(false);
		    this.tableLayoutPanel1.PerformLayout();
		    this.ResumeLayout(false);
		    this.PerformLayout();

		}

		private System.Windows.Forms.Label labelType;
		private Label labelActualType;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelNotes;
		private TextBox textBoxNotes;
		private Label labelMinimumSampleVolume;
	    private ErrorProvider errorProvider;
	    private TableLayoutPanel tableLayoutPanel1;

	    #endregion
	}
}
