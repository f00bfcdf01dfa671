using System;
using System.Drawing;
using System.Windows.Forms;

namespace Trios.Spreadsheet
{
	partial class DefineColumnsForm
	{
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button moveDownButton;
		private System.Windows.Forms.Button moveUpButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button addAllButton;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeAllButton;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panelAvailableVariables;
		private System.Windows.Forms.Panel panelAddRemove;
		private System.Windows.Forms.Panel panelDisplayedColumns;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Panel panelOkCancel;
		private System.Windows.Forms.CheckBox showExtendedCheckBox;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.CheckBox showUserVariablesCheckBox;
		private System.Windows.Forms.Panel panelHeader;
		private System.Windows.Forms.PictureBox pictureHeader;
		private System.Windows.Forms.Label labelHeader;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private CalroVex.CommonComponents.Variables.VariablesListView availableVariablesListView;
		private CalroVex.CommonComponents.Variables.VariablesListView displayedColumnsListView;
		private System.Windows.Forms.Button matchGraphButton;
		private System.Windows.Forms.Button saveAsUserDefaultsButton;
		private System.Windows.Forms.Button resetToFactoryDefaultsButton;
		private System.Windows.Forms.Button resetToUserDefaultsButton;

		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Trios.Spreadsheet.DefineColumnsForm));
		    this.addButton = new System.Windows.Forms.Button();
		    this.removeButton = new System.Windows.Forms.Button();
		    this.moveUpButton = new System.Windows.Forms.Button();
		    this.moveDownButton = new System.Windows.Forms.Button();
		    this.okButton = new System.Windows.Forms.Button();
		    this.cancelButton = new System.Windows.Forms.Button();
		    this.label1 = new System.Windows.Forms.Label();
		    this.label2 = new System.Windows.Forms.Label();
		    this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
		    this.panelAvailableVariables = new System.Windows.Forms.Panel();
		    this.availableVariablesListView = new CalroVex.CommonComponents.Variables.VariablesListView();
		    this.panelDisplayedColumns = new System.Windows.Forms.Panel();
		    this.displayedColumnsListView = new CalroVex.CommonComponents.Variables.VariablesListView();
		    this.panelAddRemove = new System.Windows.Forms.Panel();
		    this.showUserVariablesCheckBox = new System.Windows.Forms.CheckBox();
		    this.showExtendedCheckBox = new System.Windows.Forms.CheckBox();
		    this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
		    this.panelOkCancel = new System.Windows.Forms.Panel();
		    this.matchGraphButton = new System.Windows.Forms.Button();
		    this.saveAsUserDefaultsButton = new System.Windows.Forms.Button();
		    this.resetToFactoryDefaultsButton = new System.Windows.Forms.Button();
		    this.resetToUserDefaultsButton = new System.Windows.Forms.Button();
		    this.removeAllButton = new System.Windows.Forms.Button();
		    this.addAllButton = new System.Windows.Forms.Button();
		    this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
		    this.panelHeader = new System.Windows.Forms.Panel();
		    this.pictureHeader = new System.Windows.Forms.PictureBox();
		    this.labelHeader = new System.Windows.Forms.Label();
		    this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
		    this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
		    this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
		    this.tableLayoutPanel1.SuspendLayout();
		    this.panelAvailableVariables.SuspendLayout();
		    this.panelDisplayedColumns.SuspendLayout();
		    this.panelAddRemove.SuspendLayout();
		    this.tableLayoutPanel2.SuspendLayout();
		    this.panelOkCancel.SuspendLayout();
		    this.panelHeader.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
		    this.flowLayoutPanel1.SuspendLayout();
		    this.flowLayoutPanel2.SuspendLayout();
		    this.tableLayoutPanel3.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // addButton
		    // 
		    resources.ApplyResources(this.addButton, "addButton");
		    this.addButton.Name = "addButton";
		    this.toolTip1.SetToolTip(this.addButton, resources.GetString("addButton.ToolTip"));
		    this.addButton.UseVisualStyleBackColor = true;
		    this.addButton.Click += new System.EventHandler(this.AddButtonClick);
		    // 
		    // removeButton
		    // 
		    resources.ApplyResources(this.removeButton, "removeButton");
		    this.removeButton.Name = "removeButton";
		    this.toolTip1.SetToolTip(this.removeButton, resources.GetString("removeButton.ToolTip"));
		    this.removeButton.UseVisualStyleBackColor = true;
		    this.removeButton.Click += new System.EventHandler(this.RemoveButtonClick);
		    // 
		    // moveUpButton
		    // 
		    resources.ApplyResources(this.moveUpButton, "moveUpButton");
		    this.moveUpButton.Name = "moveUpButton";
		    this.toolTip1.SetToolTip(this.moveUpButton, resources.GetString("moveUpButton.ToolTip"));
		    this.moveUpButton.UseVisualStyleBackColor = true;
		    this.moveUpButton.Click += new System.EventHandler(this.MoveUpButtonClick);
		    // 
		    // moveDownButton
		    // 
		    resources.ApplyResources(this.moveDownButton, "moveDownButton");
		    this.moveDownButton.Name = "moveDownButton";
		    this.toolTip1.SetToolTip(this.moveDownButton, resources.GetString("moveDownButton.ToolTip"));
		    this.moveDownButton.UseVisualStyleBackColor = true;
		    this.moveDownButton.Click += new System.EventHandler(this.MoveDownButtonClick);
		    // 
		    // okButton
		    // 
		    resources.ApplyResources(this.okButton, "okButton");
		    this.okButton.BackColor = System.Drawing.SystemColors.Control;
		    this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.okButton.Name = "okButton";
		    this.okButton.UseVisualStyleBackColor = true;
		    // 
		    // cancelButton
		    // 
		    resources.ApplyResources(this.cancelButton, "cancelButton");
		    this.cancelButton.BackColor = System.Drawing.SystemColors.Control;
		    this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.cancelButton.Name = "cancelButton";
		    this.cancelButton.UseVisualStyleBackColor = true;
		    // 
		    // label1
		    // 
		    resources.ApplyResources(this.label1, "label1");
		    this.label1.Name = "label1";
		    // 
		    // label2
		    // 
		    resources.ApplyResources(this.label2, "label2");
		    this.label2.Name = "label2";
		    // 
		    // tableLayoutPanel1
		    // 
		    resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
		    this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
		    this.tableLayoutPanel1.Controls.Add(this.panelAvailableVariables, 0, 0);
		    this.tableLayoutPanel1.Controls.Add(this.panelDisplayedColumns, 2, 0);
		    this.tableLayoutPanel1.Controls.Add(this.panelAddRemove, 1, 0);
		    this.tableLayoutPanel1.Name = "tableLayoutPanel1";
		    // 
		    // panelAvailableVariables
		    // 
		    resources.ApplyResources(this.panelAvailableVariables, "panelAvailableVariables");
		    this.panelAvailableVariables.BackColor = System.Drawing.SystemColors.Control;
		    this.panelAvailableVariables.Controls.Add(this.availableVariablesListView);
		    this.panelAvailableVariables.Controls.Add(this.label1);
		    this.panelAvailableVariables.Name = "panelAvailableVariables";
		    // 
		    // availableVariablesListView
		    // 
		    resources.ApplyResources(this.availableVariablesListView, "availableVariablesListView");
		    this.availableVariablesListView.FullRowSelect = true;
		    this.availableVariablesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
		    this.availableVariablesListView.IncludeUnits = true;
		    this.availableVariablesListView.Name = "availableVariablesListView";
		    this.availableVariablesListView.OwnerDraw = true;
		    this.availableVariablesListView.SelectSingleVariable = false;
		    this.availableVariablesListView.UseCompatibleStateImageBehavior = false;
		    this.availableVariablesListView.View = System.Windows.Forms.View.Details;
		    this.availableVariablesListView.SelectedIndexChanged += new System.EventHandler(this.AvailableVariablesListViewSelectedIndexChanged);
		    this.availableVariablesListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.AvailableVariablesListViewMouseDoubleClick);
		    // 
		    // panelDisplayedColumns
		    // 
		    resources.ApplyResources(this.panelDisplayedColumns, "panelDisplayedColumns");
		    this.panelDisplayedColumns.BackColor = System.Drawing.SystemColors.Control;
		    this.panelDisplayedColumns.Controls.Add(this.label2);
		    this.panelDisplayedColumns.Controls.Add(this.displayedColumnsListView);
		    this.panelDisplayedColumns.Name = "panelDisplayedColumns";
		    // 
		    // displayedColumnsListView
		    // 
		    resources.ApplyResources(this.displayedColumnsListView, "displayedColumnsListView");
		    this.displayedColumnsListView.FullRowSelect = true;
		    this.displayedColumnsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
		    this.displayedColumnsListView.IncludeUnits = true;
		    this.displayedColumnsListView.Name = "displayedColumnsListView";
		    this.displayedColumnsListView.OwnerDraw = true;
		    this.displayedColumnsListView.SelectSingleVariable = false;
		    this.displayedColumnsListView.UseCompatibleStateImageBehavior = false;
		    this.displayedColumnsListView.View = System.Windows.Forms.View.Details;
		    this.displayedColumnsListView.SelectedIndexChanged += new System.EventHandler(this.DisplayedColumnsListViewSelectedIndexChanged);
		    this.displayedColumnsListView.SizeChanged += new System.EventHandler(this.DisplayedColumnsListViewSizeChanged);
		    this.displayedColumnsListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DisplayedColumnsListViewMouseDoubleClick);
		    // 
		    // panelAddRemove
		    // 
		    resources.ApplyResources(this.panelAddRemove, "panelAddRemove");
		    this.panelAddRemove.BackColor = System.Drawing.SystemColors.Control;
		    this.panelAddRemove.Controls.Add(this.moveDownButton);
		    this.panelAddRemove.Controls.Add(this.moveUpButton);
		    this.panelAddRemove.Controls.Add(this.addButton);
		    this.panelAddRemove.Controls.Add(this.removeButton);
		    this.panelAddRemove.Name = "panelAddRemove";
		    // 
		    // showUserVariablesCheckBox
		    // 
		    resources.ApplyResources(this.showUserVariablesCheckBox, "showUserVariablesCheckBox");
		    this.showUserVariablesCheckBox.Name = "showUserVariablesCheckBox";
		    this.showUserVariablesCheckBox.UseVisualStyleBackColor = true;
		    this.showUserVariablesCheckBox.CheckedChanged += new System.EventHandler(this.ShowUserVariablescheckBoxCheckedChanged);
		    // 
		    // showExtendedCheckBox
		    // 
		    resources.ApplyResources(this.showExtendedCheckBox, "showExtendedCheckBox");
		    this.showExtendedCheckBox.Name = "showExtendedCheckBox";
		    this.showExtendedCheckBox.UseVisualStyleBackColor = true;
		    this.showExtendedCheckBox.CheckedChanged += new System.EventHandler(this.ShowExtendedCheckBoxCheckedChanged);
		    // 
		    // tableLayoutPanel2
		    // 
		    resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
		    this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Control;
		    this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 0);
		    this.tableLayoutPanel2.Controls.Add(this.panelOkCancel, 1, 0);
		    this.tableLayoutPanel2.Name = "tableLayoutPanel2";
		    // 
		    // panelOkCancel
		    // 
		    resources.ApplyResources(this.panelOkCancel, "panelOkCancel");
		    this.panelOkCancel.BackColor = System.Drawing.SystemColors.AppWorkspace;
		    this.panelOkCancel.Controls.Add(this.matchGraphButton);
		    this.panelOkCancel.Controls.Add(this.saveAsUserDefaultsButton);
		    this.panelOkCancel.Controls.Add(this.resetToFactoryDefaultsButton);
		    this.panelOkCancel.Controls.Add(this.resetToUserDefaultsButton);
		    this.panelOkCancel.Controls.Add(this.removeAllButton);
		    this.panelOkCancel.Controls.Add(this.addAllButton);
		    this.panelOkCancel.Name = "panelOkCancel";
		    // 
		    // matchGraphButton
		    // 
		    resources.ApplyResources(this.matchGraphButton, "matchGraphButton");
		    this.matchGraphButton.BackColor = System.Drawing.SystemColors.Control;
		    this.matchGraphButton.Name = "matchGraphButton";
		    this.toolTip1.SetToolTip(this.matchGraphButton, resources.GetString("matchGraphButton.ToolTip"));
		    this.matchGraphButton.UseVisualStyleBackColor = true;
		    this.matchGraphButton.Click += new System.EventHandler(this.MatchGraphButtonClick);
		    // 
		    // saveAsUserDefaultsButton
		    // 
		    resources.ApplyResources(this.saveAsUserDefaultsButton, "saveAsUserDefaultsButton");
		    this.saveAsUserDefaultsButton.BackColor = System.Drawing.SystemColors.Control;
		    this.saveAsUserDefaultsButton.Name = "saveAsUserDefaultsButton";
		    this.saveAsUserDefaultsButton.UseVisualStyleBackColor = true;
		    this.saveAsUserDefaultsButton.Click += new System.EventHandler(this.SaveAsUserDefaultsButtonClick);
		    // 
		    // resetToFactoryDefaultsButton
		    // 
		    resources.ApplyResources(this.resetToFactoryDefaultsButton, "resetToFactoryDefaultsButton");
		    this.resetToFactoryDefaultsButton.BackColor = System.Drawing.SystemColors.Control;
		    this.resetToFactoryDefaultsButton.Name = "resetToFactoryDefaultsButton";
		    this.resetToFactoryDefaultsButton.UseVisualStyleBackColor = true;
		    this.resetToFactoryDefaultsButton.Click += new System.EventHandler(this.ResetToFactoryDefaultsButtonClick);
		    // 
		    // resetToUserDefaultsButton
		    // 
		    resources.ApplyResources(this.resetToUserDefaultsButton, "resetToUserDefaultsButton");
		    this.resetToUserDefaultsButton.BackColor = System.Drawing.SystemColors.Control;
		    this.resetToUserDefaultsButton.Name = "resetToUserDefaultsButton";
		    this.resetToUserDefaultsButton.UseVisualStyleBackColor = true;
		    this.resetToUserDefaultsButton.Click += new System.EventHandler(this.ResetToUserDefaultsButtonClick);
		    // 
		    // removeAllButton
		    // 
		    resources.ApplyResources(this.removeAllButton, "removeAllButton");
		    this.removeAllButton.BackColor = System.Drawing.SystemColors.Control;
		    this.removeAllButton.Name = "removeAllButton";
		    this.toolTip1.SetToolTip(this.removeAllButton, resources.GetString("removeAllButton.ToolTip"));
		    this.removeAllButton.UseVisualStyleBackColor = true;
		    this.removeAllButton.Click += new System.EventHandler(this.RemoveAllButtonClick);
		    // 
		    // addAllButton
		    // 
		    resources.ApplyResources(this.addAllButton, "addAllButton");
		    this.addAllButton.BackColor = System.Drawing.SystemColors.Control;
		    this.addAllButton.Name = "addAllButton";
		    this.toolTip1.SetToolTip(this.addAllButton, resources.GetString("addAllButton.ToolTip"));
		    this.addAllButton.UseVisualStyleBackColor = true;
		    this.addAllButton.Click += new System.EventHandler(this.AddAllButtonClick);
		    // 
		    // panelHeader
		    // 
		    resources.ApplyResources(this.panelHeader, "panelHeader");
		    this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
		    this.panelHeader.BackgroundImage = global::Trios.Properties.Resources.Header;
		    this.panelHeader.Controls.Add(this.pictureHeader);
		    this.panelHeader.Controls.Add(this.labelHeader);
		    this.panelHeader.Name = "panelHeader";
		    // 
		    // pictureHeader
		    // 
		    this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
		    this.pictureHeader.BackgroundImage = global::Trios.Properties.Resources.spreadsheet;
		    resources.ApplyResources(this.pictureHeader, "pictureHeader");
		    this.pictureHeader.Name = "pictureHeader";
		    this.pictureHeader.TabStop = false;
		    // 
		    // labelHeader
		    // 
		    resources.ApplyResources(this.labelHeader, "labelHeader");
		    this.labelHeader.BackColor = System.Drawing.Color.Transparent;
		    this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
		    this.labelHeader.Name = "labelHeader";
		    // 
		    // flowLayoutPanel1
		    // 
		    resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
		    this.flowLayoutPanel1.Controls.Add(this.showExtendedCheckBox);
		    this.flowLayoutPanel1.Controls.Add(this.showUserVariablesCheckBox);
		    this.flowLayoutPanel1.Name = "flowLayoutPanel1";
		    // 
		    // flowLayoutPanel2
		    // 
		    resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
		    this.flowLayoutPanel2.Controls.Add(this.okButton);
		    this.flowLayoutPanel2.Controls.Add(this.cancelButton);
		    this.flowLayoutPanel2.Name = "flowLayoutPanel2";
		    // 
		    // tableLayoutPanel3
		    // 
		    resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
		    this.tableLayoutPanel3.Controls.Add(this.flowLayoutPanel1, 0, 0);
		    this.tableLayoutPanel3.Controls.Add(this.flowLayoutPanel2, 1, 0);
		    this.tableLayoutPanel3.Name = "tableLayoutPanel3";
		    // 
		    // DefineColumnsForm
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.BackColor = System.Drawing.SystemColors.Control;
		    this.Controls.Add(this.tableLayoutPanel3);
		    this.Controls.Add(this.panelHeader);
		    this.Controls.Add(this.tableLayoutPanel2);
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.Name = "DefineColumnsForm";
		    this.ShowIcon = false;
		    this.ShowInTaskbar = false;
		    this.Load += new System.EventHandler(this.DefineColumnsFormLoad);
		    this.tableLayoutPanel1.ResumeLayout(false);
		    this.tableLayoutPanel1.PerformLayout();
		    this.panelAvailableVariables.ResumeLayout(false);
		    this.panelAvailableVariables.PerformLayout();
		    this.panelDisplayedColumns.ResumeLayout(false);
		    this.panelDisplayedColumns.PerformLayout();
		    this.panelAddRemove.ResumeLayout(false);
		    this.tableLayoutPanel2.ResumeLayout(false);
		    this.tableLayoutPanel2.PerformLayout();
		    this.panelOkCancel.ResumeLayout(false);
		    this.panelOkCancel.PerformLayout();
		    this.panelHeader.ResumeLayout(false);
		    this.panelHeader.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
		    this.flowLayoutPanel1.ResumeLayout(false);
		    this.flowLayoutPanel1.PerformLayout();
		    this.flowLayoutPanel2.ResumeLayout(false);
		    this.flowLayoutPanel2.PerformLayout();
		    this.tableLayoutPanel3.ResumeLayout(false);
		    this.tableLayoutPanel3.PerformLayout();
		    this.ResumeLayout(false);
		    this.PerformLayout();
		}
	}
}
