/*
 * Shows an analysis model's labels as a checkbox list with a two-entry layout choice, and keeps
 * both in step with the model's label visibility. AttachModel fills the controls from the model
 * and registers this control as the model's visibility watcher. User edits flow back through the
 * two event handlers. The _updateModel flag stops those handlers from writing back while the
 * controls are being refilled. When the model reports a change, VisibilityChanged rebuilds
 * everything by reattaching the same model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using CalroVex.CommonComponents.Analysis;

namespace Trios.Analysis
{
	public class AnalysisLabelsForm : UserControl, IAnalysisResizingForm, IAnalysisLabelsForm
	{
		private AnalysisModel _model;

		/// <summary>
		/// False while AttachModel fills the list and combo box, so the check-state and selection
		/// events it raises don't write the values back into the model.
		/// </summary>
		private bool _updateModel;

		private IAnalysisContainingToolWindow _owningToolWindow;

		private Label label1;

		private ComboBox comboBoxLayoutStyle;

		private UltraListView listViewLabels;

		private FlowLayoutPanel flowLayoutPanel1;

		private TableLayoutPanel tableLayoutPanel1;

		private IContainer components;

		public IAnalysisContainingToolWindow OwningToolWindow
		{
			set
			{
				_owningToolWindow = value;
			}
		}

		public AnalysisLabelsForm()
		{
			InitializeComponent();
		}

		public void AttachModel(AnalysisModel model)
		{
			_updateModel = false;
			if (_model != null)
			{
				// Unhooks the previous model so it no longer calls back into this control.
				_model.LabelVisibilityWatcher = null;
			}
			_model = model;
			listViewLabels.Items.Clear();
			if (model != null)
			{
				AnalysisStepLabelVisibility labelVisibility = model.LabelVisibility;
				foreach (AnalysisLabelVisibility item2 in labelVisibility)
				{
					UltraListViewItem item = listViewLabels.Items.Add(item2.Key, item2.Name);
					item.CheckState = ((!item2.Visible) ? CheckState.Unchecked : CheckState.Checked);
				}
				// Index 1 means a single label and index 0 means not, matching the mapping in
				// comboBoxLayoutStyle_SelectedIndexChanged.
				comboBoxLayoutStyle.SelectedIndex = (model.LabelVisibility.UseSingleLabel ? 1 : 0);
				_model.LabelVisibilityWatcher = this;
			}
			_updateModel = true;
		}

		private void RegisterWidth()
		{
			_owningToolWindow.FormResized(this, Width);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void listViewLabels_ItemCheckStateChanged(object sender, ItemCheckStateChangedEventArgs e)
		{
			if (_updateModel && _model != null)
			{
				_model.LabelVisibility.SetVisibility(e.Item.Key, e.Item.CheckState == CheckState.Checked);
			}
		}

		private void comboBoxLayoutStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_updateModel && _model != null)
			{
				_model.LabelVisibility.UseSingleLabel = (comboBoxLayoutStyle.SelectedIndex == 1);
			}
		}

		/// <summary>
		/// The model calls this as its watcher; reattaching rereads every label's visibility and
		/// the layout choice.
		/// </summary>
		public void VisibilityChanged()
		{
			if (_model != null)
			{
				AttachModel(_model);
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool result = false;
			// Tab moves to the next item and consumes the key. With three items and index 2
			// active, item 0 is activated but result stays false, so the key still goes to base
			// processing.
			if (keyData == Keys.Tab && listViewLabels.Focused && listViewLabels.ActiveItem != null)
			{
				UltraListViewItem activeItem = listViewLabels.ActiveItem;
				int num = listViewLabels.Items.IndexOf(activeItem);
				if (num < listViewLabels.Items.Count - 1)
				{
					listViewLabels.Items[num + 1].Activate();
					result = true;
				}
				else
				{
					listViewLabels.Items[0].Activate();
				}
			}
			return result || base.ProcessCmdKey(ref msg, keyData);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisLabelsForm));
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxLayoutStyle = new System.Windows.Forms.ComboBox();
			this.listViewLabels = new Infragistics.Win.UltraWinListView.UltraListView();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)this.listViewLabels).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// comboBoxLayoutStyle
			// 
			resources.ApplyResources(this.comboBoxLayoutStyle, "comboBoxLayoutStyle");
			this.comboBoxLayoutStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLayoutStyle.FormattingEnabled = true;
			this.comboBoxLayoutStyle.Items.AddRange(new object[] {
            resources.GetString("comboBoxLayoutStyle.Items"),
            resources.GetString("comboBoxLayoutStyle.Items1")});
			this.comboBoxLayoutStyle.Name = "comboBoxLayoutStyle";
			this.comboBoxLayoutStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxLayoutStyle_SelectedIndexChanged);
			// 
			// listViewLabels
			// 
			this.listViewLabels.GroupHeaderMargins.Bottom = 2;
			this.listViewLabels.GroupHeaderMargins.Left = 2;
			this.listViewLabels.GroupHeaderMargins.Right = 2;
			this.listViewLabels.GroupHeaderMargins.Top = 2;
			this.listViewLabels.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
			resources.ApplyResources(this.listViewLabels, "listViewLabels");
			this.listViewLabels.Name = "listViewLabels";
			this.listViewLabels.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.List;
			this.listViewLabels.ViewSettingsList.CheckBoxStyle = Infragistics.Win.UltraWinListView.CheckBoxStyle.CheckBox;
			this.listViewLabels.ViewSettingsList.ColumnWidth = 175;
			this.listViewLabels.ViewSettingsList.ImageSize = new System.Drawing.Size(0, 0);
			this.listViewLabels.ItemCheckStateChanged += new Infragistics.Win.UltraWinListView.ItemCheckStateChangedEventHandler(this.listViewLabels_ItemCheckStateChanged);
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Controls.Add(this.comboBoxLayoutStyle);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.listViewLabels, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// AnalysisLabelsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "AnalysisLabelsForm";
			((System.ComponentModel.ISupportInitialize)(this.listViewLabels)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
