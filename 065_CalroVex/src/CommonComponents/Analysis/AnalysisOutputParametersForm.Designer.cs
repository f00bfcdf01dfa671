namespace CalroVex.CommonComponents.Analysis
{
	partial class AnalysisOutputParametersForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private CalroVex.Utils.ToolStripNoDrag toolStrip1;
		private System.Windows.Forms.ToolStripButton smallUpButton;
		private System.Windows.Forms.ToolStripButton smallDownButton;
		private CalroVex.Common.LightListView.LightListViewControl parametersListView;
		private System.Windows.Forms.ToolStripButton editButton;
		private System.Windows.Forms.ToolStrip toolstrip2;
		private System.Windows.Forms.ToolStripButton unlockAllButton;
		private System.Windows.Forms.ToolStripButton lockAllButton;
		private System.Windows.Forms.ToolStripButton unlockButton;
		private System.Windows.Forms.ToolStripButton lockButton;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolStripButton recalculateButton;
		private System.Windows.Forms.ToolStripButton unlockWithHintButton;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisOutputParametersForm));
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.parametersListView = new CalroVex.Common.LightListView.LightListViewControl();
			this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
			this.smallUpButton = new System.Windows.Forms.ToolStripButton();
			this.smallDownButton = new System.Windows.Forms.ToolStripButton();
			this.editButton = new System.Windows.Forms.ToolStripButton();
			this.recalculateButton = new System.Windows.Forms.ToolStripButton();
			this.toolstrip2 = new System.Windows.Forms.ToolStrip();
			this.lockAllButton = new System.Windows.Forms.ToolStripButton();
			this.unlockAllButton = new System.Windows.Forms.ToolStripButton();
			this.lockButton = new System.Windows.Forms.ToolStripButton();
			this.unlockButton = new System.Windows.Forms.ToolStripButton();
			this.unlockWithHintButton = new System.Windows.Forms.ToolStripButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.LeftToolStripPanel.SuspendLayout();
			this.toolStripContainer1.RightToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.toolstrip2.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.BottomToolStripPanelVisible = false;
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.parametersListView);
			resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
			resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
			// 
			// toolStripContainer1.LeftToolStripPanel
			// 
			this.toolStripContainer1.LeftToolStripPanel.Controls.Add(this.toolStrip1);
			this.toolStripContainer1.Name = "toolStripContainer1";
			// 
			// toolStripContainer1.RightToolStripPanel
			// 
			this.toolStripContainer1.RightToolStripPanel.Controls.Add(this.toolstrip2);
			this.toolStripContainer1.TopToolStripPanelVisible = false;
			// 
			// parametersListView
			// 
			this.parametersListView.AlternateDataColor = false;
			this.parametersListView.CellSelected = new System.Drawing.Point(-1, -1);
			this.parametersListView.ColumnSorted = 0;
			this.parametersListView.ColumnsRearrangable = false;
			this.parametersListView.ColumnsSizable = false;
			this.parametersListView.ColumnsSortable = false;
			this.parametersListView.ColumnWidths = null;
			this.parametersListView.CustomDrawFilter = null;
			this.parametersListView.DisableMouseSelection = false;
			resources.ApplyResources(this.parametersListView, "parametersListView");
			this.parametersListView.FrozenView = null;
			this.parametersListView.HasHyperLinkColumn = false;
			this.parametersListView.HideSelection = false;
			this.parametersListView.HotTracking = false;
			this.parametersListView.HyperLinkColumnID = 0;
			this.parametersListView.LightData = ((System.Collections.ArrayList)(resources.GetObject("parametersListView.LightData")));
			this.parametersListView.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("parametersListView.LightHeaders")));
			this.parametersListView.LockPaintingToImage = false;
			this.parametersListView.MasterTitle = false;
			this.parametersListView.Name = "parametersListView";
			this.parametersListView.ShowIcons = true;
			this.parametersListView.SmallImageList = null;
			this.parametersListView.StretchLast = true;
			this.parametersListView.Title = "";
			this.parametersListView.UseTreeExpanders = false;
			// 
			// toolStrip1
			// 
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.smallUpButton,
            this.smallDownButton,
            this.editButton,
            this.recalculateButton});
			this.toolStrip1.Name = "toolStrip1";
			// 
			// smallUpButton
			// 
			this.smallUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.smallUpButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AdjustAnalysisParamSmallIncrease;
			resources.ApplyResources(this.smallUpButton, "smallUpButton");
			this.smallUpButton.Name = "smallUpButton";
			this.smallUpButton.Click += new System.EventHandler(this.smallUpButton_Click);
			// 
			// smallDownButton
			// 
			this.smallDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.smallDownButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AdjustAnalysisParamSmalllDecrease;
			resources.ApplyResources(this.smallDownButton, "smallDownButton");
			this.smallDownButton.Name = "smallDownButton";
			this.smallDownButton.Click += new System.EventHandler(this.smallDownButton_Click);
			// 
			// editButton
			// 
			this.editButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AdjustAnalysisParamEdit;
			resources.ApplyResources(this.editButton, "editButton");
			this.editButton.Name = "editButton";
			this.editButton.Click += new System.EventHandler(this.editButton_Click);
			// 
			// recalculateButton
			// 
			this.recalculateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.recalculateButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisRecalculate16;
			resources.ApplyResources(this.recalculateButton, "recalculateButton");
			this.recalculateButton.Name = "recalculateButton";
			this.recalculateButton.Click += new System.EventHandler(this.recalculateButton_Click_1);
			// 
			// toolstrip2
			// 
			resources.ApplyResources(this.toolstrip2, "toolstrip2");
			this.toolstrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolstrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lockAllButton,
            this.unlockAllButton,
            this.lockButton,
            this.unlockButton,
            this.unlockWithHintButton});
			this.toolstrip2.Name = "toolstrip2";
			// 
			// lockAllButton
			// 
			this.lockAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.lockAllButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisLockAll16;
			resources.ApplyResources(this.lockAllButton, "lockAllButton");
			this.lockAllButton.Name = "lockAllButton";
			this.lockAllButton.Click += new System.EventHandler(this.lockAllButton_Click);
			// 
			// unlockAllButton
			// 
			this.unlockAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.unlockAllButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisUnlockAll16;
			resources.ApplyResources(this.unlockAllButton, "unlockAllButton");
			this.unlockAllButton.Name = "unlockAllButton";
			this.unlockAllButton.Click += new System.EventHandler(this.unlockAllButton_Click);
			// 
			// lockButton
			// 
			this.lockButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.lockButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisLock16;
			resources.ApplyResources(this.lockButton, "lockButton");
			this.lockButton.Name = "lockButton";
			this.lockButton.Click += new System.EventHandler(this.lockButton_Click);
			// 
			// unlockButton
			// 
			this.unlockButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.unlockButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisUnlock16;
			resources.ApplyResources(this.unlockButton, "unlockButton");
			this.unlockButton.Name = "unlockButton";
			this.unlockButton.Click += new System.EventHandler(this.unlockButton_Click);
			// 
			// unlockWithHintButton
			// 
			this.unlockWithHintButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.unlockWithHintButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisUnlockWithHint16;
			resources.ApplyResources(this.unlockWithHintButton, "unlockWithHintButton");
			this.unlockWithHintButton.Name = "unlockWithHintButton";
			this.unlockWithHintButton.Click += new System.EventHandler(this.unlockWithHintButton_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "lock_open.ico");
			this.imageList1.Images.SetKeyName(1, "about.ico");
			this.imageList1.Images.SetKeyName(2, "lock.ico");
			this.imageList1.Images.SetKeyName(3, "blank.ico");
			// 
			// AnalysisOutputParametersForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "AnalysisOutputParametersForm";
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.LeftToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.LeftToolStripPanel.PerformLayout();
			this.toolStripContainer1.RightToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.RightToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolstrip2.ResumeLayout(false);
			this.toolstrip2.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
