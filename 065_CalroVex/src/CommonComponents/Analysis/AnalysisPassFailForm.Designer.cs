namespace CalroVex.CommonComponents.Analysis
{
    partial class AnalysisPassFailForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null))
            {
                components.Dispose();
            }
            if( disposing )
            {
                pointValuesListView.SelectionChangedEvent -= PointValuesListViewOnSelectionChangedEvent;
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AnalysisPassFailForm ) );
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.pointValuesListView = new CalroVex.Common.LightListView.LightListViewControl();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.addPointValueButton = new System.Windows.Forms.ToolStripButton();
            this.deletePointValueButton = new System.Windows.Forms.ToolStripButton();
            this.deleteAllPointValuesButton = new System.Windows.Forms.ToolStripButton();
            this.editPointValueButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.LeftToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add( this.pointValuesListView );
            resources.ApplyResources( this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel" );
            resources.ApplyResources( this.toolStripContainer1, "toolStripContainer1" );
            // 
            // toolStripContainer1.LeftToolStripPanel
            // 
            this.toolStripContainer1.LeftToolStripPanel.Controls.Add( this.toolStrip2 );
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // pointValuesListView
            // 
            this.pointValuesListView.AlternateDataColor = false;
            resources.ApplyResources( this.pointValuesListView, "pointValuesListView" );
            this.pointValuesListView.CellSelected = new System.Drawing.Point( -1, -1 );
            this.pointValuesListView.ColumnSorted = 0;
            this.pointValuesListView.ColumnsRearrangable = false;
            this.pointValuesListView.ColumnsSizable = false;
            this.pointValuesListView.ColumnsSortable = false;
            this.pointValuesListView.ColumnWidths = null;
            this.pointValuesListView.CustomDrawFilter = null;
            this.pointValuesListView.DisableMouseSelection = false;
            this.pointValuesListView.EmptyRowMarker = "DO NOT TRANSLATE";
            this.pointValuesListView.FrozenView = null;
            this.pointValuesListView.HasHyperLinkColumn = false;
            this.pointValuesListView.HideSelection = false;
            this.pointValuesListView.HotTracking = false;
            this.pointValuesListView.HyperLinkColumnID = 0;
            this.pointValuesListView.ICE_enabled = true;
            this.pointValuesListView.LightData = ((System.Collections.ArrayList)(resources.GetObject( "pointValuesListView.LightData" )));
            this.pointValuesListView.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject( "pointValuesListView.LightHeaders" )));
            this.pointValuesListView.LockPaintingToImage = false;
            this.pointValuesListView.MasterTitle = false;
            this.pointValuesListView.MasterTitleColor = System.Drawing.Color.FromArgb( ((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))) );
            this.pointValuesListView.Name = "pointValuesListView";
            this.pointValuesListView.PromptClickInFirstBlankRow = false;
            this.pointValuesListView.ShowIcons = false;
            this.pointValuesListView.SmallImageList = null;
            this.pointValuesListView.StretchLast = true;
            this.pointValuesListView.Title = "";
            this.pointValuesListView.UseTreeExpanders = false;
            this.pointValuesListView.EditCompleted += new CalroVex.Common.LightListView.LightListViewControl.LightListViewEditCompleteEventHandler( this.pointValuesListView_EditCompleted );
            this.pointValuesListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( this.pointValuesListView_MouseDoubleClick );
            // 
            // toolStrip2
            // 
            resources.ApplyResources( this.toolStrip2, "toolStrip2" );
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.addPointValueButton,
            this.deletePointValueButton,
            this.deleteAllPointValuesButton,
            this.editPointValueButton} );
            this.toolStrip2.Name = "toolStrip2";
            // 
            // addPointValueButton
            // 
            this.addPointValueButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addPointValueButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.PointValueNew16;
            resources.ApplyResources( this.addPointValueButton, "addPointValueButton" );
            this.addPointValueButton.Name = "addPointValueButton";
            this.addPointValueButton.Click += new System.EventHandler( this.addPointValueButton_Click );
            // 
            // deletePointValueButton
            // 
            this.deletePointValueButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deletePointValueButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.PointValueDelete16;
            resources.ApplyResources( this.deletePointValueButton, "deletePointValueButton" );
            this.deletePointValueButton.Name = "deletePointValueButton";
            this.deletePointValueButton.Click += new System.EventHandler( this.deletePointValueButton_Click );
            // 
            // deleteAllPointValuesButton
            // 
            this.deleteAllPointValuesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteAllPointValuesButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.PointValueDeleteAll16;
            resources.ApplyResources( this.deleteAllPointValuesButton, "deleteAllPointValuesButton" );
            this.deleteAllPointValuesButton.Name = "deleteAllPointValuesButton";
            this.deleteAllPointValuesButton.Click += new System.EventHandler( this.deleteAllPointValuesButton_Click );
            // 
            // editPointValueButton
            // 
            this.editPointValueButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editPointValueButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.PointValueEdit16;
            resources.ApplyResources( this.editPointValueButton, "editPointValueButton" );
            this.editPointValueButton.Name = "editPointValueButton";
            this.editPointValueButton.Click += new System.EventHandler( this.editPointValueButton_Click );
            // 
            // AnalysisPassFailForm
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add( this.toolStripContainer1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AnalysisPassFailForm";
            this.toolStripContainer1.ContentPanel.ResumeLayout( false );
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.LeftToolStripPanel.ResumeLayout( false );
            this.toolStripContainer1.LeftToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout( false );
            this.toolStripContainer1.PerformLayout();
            this.toolStrip2.ResumeLayout( false );
            this.toolStrip2.PerformLayout();
            this.ResumeLayout( false );

        }

        #endregion

        private CalroVex.Common.LightListView.LightListViewControl pointValuesListView;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton addPointValueButton;
        private System.Windows.Forms.ToolStripButton deletePointValueButton;
        private System.Windows.Forms.ToolStripButton deleteAllPointValuesButton;
        private System.Windows.Forms.ToolStripButton editPointValueButton;
    }
}
