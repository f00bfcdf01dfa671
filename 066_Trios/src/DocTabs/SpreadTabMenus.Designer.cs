namespace Trios.DocTabs
{
    partial class SpreadTabMenus
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        //Local variables
        private System.Windows.Forms.ContextMenuStrip contextMenuStripResults;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripEvents;
        private System.Windows.Forms.ToolStripMenuItem showNearestSubsequentPointToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripColumn;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripRow;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripCell;
        private System.Windows.Forms.ToolStripMenuItem columnSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertUserColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem appendRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem columnSetupToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem insertUserColumnToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem addCommentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editCommentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editUserColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem columnSetupToolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem insertRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem appendRowToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deleteRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addCommentToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem editCommentsToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem markInvalidToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearInvalidToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookmarkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setBookmarkToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem clearBookmarkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextBookmarkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem previousBookMarkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showNearestPreviousEventToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem editValueToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem clearAllBookmarksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportImagesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportAllImagesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unhideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unhideAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem unhideToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem unhideAllToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem hideToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem unhideToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem unhideAllToolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem copyColumnStatisticsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openAnalyzedFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem openAnalyzedFileToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem deleteUserColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem addToUserVariablesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToUserVariablesToolStripMenuItem1;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpreadTabMenus));
            this.contextMenuStripResults = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.columnSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertUserColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.appendRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripEvents = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showNearestSubsequentPointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripColumn = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyColumnStatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.columnSetupToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.insertUserColumnToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.editUserColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.addToUserVariablesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.addCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editCommentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.hideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unhideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unhideAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripRow = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openAnalyzedFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.columnSetupToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.insertRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.appendRowToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.addCommentToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.editCommentsToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.markInvalidToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearInvalidToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.hideToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.unhideToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.unhideAllToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.bookmarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setBookmarkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.clearBookmarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllBookmarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextBookmarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previousBookMarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showNearestPreviousEventToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.exportImagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportAllImagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripCell = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openAnalyzedFileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteUserColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToUserVariablesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.hideToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.unhideToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.unhideAllToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.editValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripResults.SuspendLayout();
            this.contextMenuStripEvents.SuspendLayout();
            this.contextMenuStripColumn.SuspendLayout();
            this.contextMenuStripRow.SuspendLayout();
            this.contextMenuStripCell.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripResults
            // 
            this.contextMenuStripResults.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.columnSetupToolStripMenuItem,
            this.insertUserColumnToolStripMenuItem,
            this.appendRowToolStripMenuItem,
            this.toolStripSeparator1,
            this.propertiesToolStripMenuItem});
            this.contextMenuStripResults.Name = "contextMenuStripMain";
            resources.ApplyResources(this.contextMenuStripResults, "contextMenuStripResults");
            // 
            // columnSetupToolStripMenuItem
            // 
            this.columnSetupToolStripMenuItem.Image = global::Trios.Properties.Resources.SelectVariables16;
            this.columnSetupToolStripMenuItem.Name = "columnSetupToolStripMenuItem";
            resources.ApplyResources(this.columnSetupToolStripMenuItem, "columnSetupToolStripMenuItem");
            this.columnSetupToolStripMenuItem.Tag = "DefineColumns";
            // 
            // insertUserColumnToolStripMenuItem
            // 
            this.insertUserColumnToolStripMenuItem.Image = global::Trios.Properties.Resources.Useradd;
            this.insertUserColumnToolStripMenuItem.Name = "insertUserColumnToolStripMenuItem";
            resources.ApplyResources(this.insertUserColumnToolStripMenuItem, "insertUserColumnToolStripMenuItem");
            this.insertUserColumnToolStripMenuItem.Tag = "InsertUserColumn";
            // 
            // appendRowToolStripMenuItem
            // 
            this.appendRowToolStripMenuItem.Name = "appendRowToolStripMenuItem";
            resources.ApplyResources(this.appendRowToolStripMenuItem, "appendRowToolStripMenuItem");
            this.appendRowToolStripMenuItem.Tag = "AppendRow";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Image = global::Trios.Properties.Resources.preferences;
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.Tag = "ViewProperties";
            // 
            // contextMenuStripEvents
            // 
            this.contextMenuStripEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showNearestSubsequentPointToolStripMenuItem});
            this.contextMenuStripEvents.Name = "contextMenuStrip2";
            resources.ApplyResources(this.contextMenuStripEvents, "contextMenuStripEvents");
            // 
            // showNearestSubsequentPointToolStripMenuItem
            // 
            this.showNearestSubsequentPointToolStripMenuItem.Name = "showNearestSubsequentPointToolStripMenuItem";
            resources.ApplyResources(this.showNearestSubsequentPointToolStripMenuItem, "showNearestSubsequentPointToolStripMenuItem");
            this.showNearestSubsequentPointToolStripMenuItem.Tag = "ShowNearestSubsequentPoint";
            // 
            // contextMenuStripColumn
            // 
            this.contextMenuStripColumn.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem2,
            this.copyColumnStatisticsToolStripMenuItem,
            this.toolStripSeparator2,
            this.columnSetupToolStripMenuItem2,
            this.insertUserColumnToolStripMenuItem2,
            this.editUserColumnToolStripMenuItem,
            this.toolStripMenuItem11,
            this.addToUserVariablesToolStripMenuItem1,
            this.toolStripSeparator4,
            this.addCommentToolStripMenuItem,
            this.editCommentsToolStripMenuItem,
            this.toolStripSeparator12,
            this.hideToolStripMenuItem,
            this.unhideToolStripMenuItem,
            this.unhideAllToolStripMenuItem,
            this.toolStripSeparator9,
            this.toolStripMenuItem1});
            this.contextMenuStripColumn.Name = "contextMenuStripColumn";
            resources.ApplyResources(this.contextMenuStripColumn, "contextMenuStripColumn");
            // 
            // copyToolStripMenuItem2
            // 
            this.copyToolStripMenuItem2.Image = global::Trios.Properties.Resources.copy;
            this.copyToolStripMenuItem2.Name = "copyToolStripMenuItem2";
            resources.ApplyResources(this.copyToolStripMenuItem2, "copyToolStripMenuItem2");
            this.copyToolStripMenuItem2.Tag = "EditCopy";
            // 
            // copyColumnStatisticsToolStripMenuItem
            // 
            this.copyColumnStatisticsToolStripMenuItem.Name = "copyColumnStatisticsToolStripMenuItem";
            resources.ApplyResources(this.copyColumnStatisticsToolStripMenuItem, "copyColumnStatisticsToolStripMenuItem");
            this.copyColumnStatisticsToolStripMenuItem.Tag = "CopyColumnStatistics";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // columnSetupToolStripMenuItem2
            // 
            this.columnSetupToolStripMenuItem2.Image = global::Trios.Properties.Resources.SelectVariables16;
            this.columnSetupToolStripMenuItem2.Name = "columnSetupToolStripMenuItem2";
            resources.ApplyResources(this.columnSetupToolStripMenuItem2, "columnSetupToolStripMenuItem2");
            this.columnSetupToolStripMenuItem2.Tag = "DefineColumns";
            // 
            // insertUserColumnToolStripMenuItem2
            // 
            this.insertUserColumnToolStripMenuItem2.Image = global::Trios.Properties.Resources.Useradd;
            this.insertUserColumnToolStripMenuItem2.Name = "insertUserColumnToolStripMenuItem2";
            resources.ApplyResources(this.insertUserColumnToolStripMenuItem2, "insertUserColumnToolStripMenuItem2");
            this.insertUserColumnToolStripMenuItem2.Tag = "InsertUserColumn";
            // 
            // editUserColumnToolStripMenuItem
            // 
            this.editUserColumnToolStripMenuItem.Name = "editUserColumnToolStripMenuItem";
            resources.ApplyResources(this.editUserColumnToolStripMenuItem, "editUserColumnToolStripMenuItem");
            this.editUserColumnToolStripMenuItem.Tag = "EditUserColumnContext";
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            resources.ApplyResources(this.toolStripMenuItem11, "toolStripMenuItem11");
            this.toolStripMenuItem11.Tag = "DeleteUserColumnContext";
            // 
            // addToUserVariablesToolStripMenuItem1
            // 
            this.addToUserVariablesToolStripMenuItem1.Name = "addToUserVariablesToolStripMenuItem1";
            resources.ApplyResources(this.addToUserVariablesToolStripMenuItem1, "addToUserVariablesToolStripMenuItem1");
            this.addToUserVariablesToolStripMenuItem1.Tag = "AddUserColumnToUserVariables";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // addCommentToolStripMenuItem
            // 
            this.addCommentToolStripMenuItem.Image = global::Trios.Properties.Resources.note_add16;
            this.addCommentToolStripMenuItem.Name = "addCommentToolStripMenuItem";
            resources.ApplyResources(this.addCommentToolStripMenuItem, "addCommentToolStripMenuItem");
            this.addCommentToolStripMenuItem.Tag = "AddComment";
            // 
            // editCommentsToolStripMenuItem
            // 
            this.editCommentsToolStripMenuItem.Name = "editCommentsToolStripMenuItem";
            resources.ApplyResources(this.editCommentsToolStripMenuItem, "editCommentsToolStripMenuItem");
            this.editCommentsToolStripMenuItem.Tag = "EditCommentsContext";
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // hideToolStripMenuItem
            // 
            this.hideToolStripMenuItem.Image = global::Trios.Properties.Resources.Hide;
            this.hideToolStripMenuItem.Name = "hideToolStripMenuItem";
            resources.ApplyResources(this.hideToolStripMenuItem, "hideToolStripMenuItem");
            this.hideToolStripMenuItem.Tag = "SpreadsheetHideSelected";
            // 
            // unhideToolStripMenuItem
            // 
            this.unhideToolStripMenuItem.Image = global::Trios.Properties.Resources.eye;
            this.unhideToolStripMenuItem.Name = "unhideToolStripMenuItem";
            resources.ApplyResources(this.unhideToolStripMenuItem, "unhideToolStripMenuItem");
            this.unhideToolStripMenuItem.Tag = "SpreadsheetUnhideSelected";
            // 
            // unhideAllToolStripMenuItem
            // 
            this.unhideAllToolStripMenuItem.Image = global::Trios.Properties.Resources.eyes;
            this.unhideAllToolStripMenuItem.Name = "unhideAllToolStripMenuItem";
            resources.ApplyResources(this.unhideAllToolStripMenuItem, "unhideAllToolStripMenuItem");
            this.unhideAllToolStripMenuItem.Tag = "SpreadsheetUnhideAll";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Image = global::Trios.Properties.Resources.preferences;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Tag = "ViewProperties";
            // 
            // contextMenuStripRow
            // 
            this.contextMenuStripRow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openAnalyzedFileToolStripMenuItem,
            this.toolStripSeparator15,
            this.copyToolStripMenuItem3,
            this.pasteToolStripMenuItem3,
            this.toolStripSeparator3,
            this.columnSetupToolStripMenuItem3,
            this.insertRowToolStripMenuItem,
            this.appendRowToolStripMenuItem1,
            this.deleteRowToolStripMenuItem,
            this.toolStripSeparator5,
            this.addCommentToolStripMenuItem3,
            this.editCommentsToolStripMenuItem3,
            this.markInvalidToolStripMenuItem,
            this.clearInvalidToolStripMenuItem,
            this.toolStripSeparator6,
            this.hideToolStripMenuItem1,
            this.unhideToolStripMenuItem1,
            this.unhideAllToolStripMenuItem1,
            this.toolStripSeparator13,
            this.bookmarkToolStripMenuItem,
            this.showNearestPreviousEventToolStripMenuItem,
            this.toolStripSeparator10,
            this.exportImagesToolStripMenuItem,
            this.exportAllImagesToolStripMenuItem,
            this.copyImageToolStripMenuItem,
            this.toolStripSeparator11,
            this.toolStripMenuItem5});
            this.contextMenuStripRow.Name = "contextMenuStripRow";
            resources.ApplyResources(this.contextMenuStripRow, "contextMenuStripRow");
            // 
            // openAnalyzedFileToolStripMenuItem
            // 
            this.openAnalyzedFileToolStripMenuItem.Name = "openAnalyzedFileToolStripMenuItem";
            resources.ApplyResources(this.openAnalyzedFileToolStripMenuItem, "openAnalyzedFileToolStripMenuItem");
            this.openAnalyzedFileToolStripMenuItem.Tag = "SpreadsheetAnalysisOpenFile";
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
            // 
            // copyToolStripMenuItem3
            // 
            this.copyToolStripMenuItem3.Image = global::Trios.Properties.Resources.copy;
            this.copyToolStripMenuItem3.Name = "copyToolStripMenuItem3";
            resources.ApplyResources(this.copyToolStripMenuItem3, "copyToolStripMenuItem3");
            this.copyToolStripMenuItem3.Tag = "EditCopy";
            // 
            // pasteToolStripMenuItem3
            // 
            this.pasteToolStripMenuItem3.Image = global::Trios.Properties.Resources.paste;
            this.pasteToolStripMenuItem3.Name = "pasteToolStripMenuItem3";
            resources.ApplyResources(this.pasteToolStripMenuItem3, "pasteToolStripMenuItem3");
            this.pasteToolStripMenuItem3.Tag = "EditPaste";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // columnSetupToolStripMenuItem3
            // 
            this.columnSetupToolStripMenuItem3.Image = global::Trios.Properties.Resources.SelectVariables16;
            this.columnSetupToolStripMenuItem3.Name = "columnSetupToolStripMenuItem3";
            resources.ApplyResources(this.columnSetupToolStripMenuItem3, "columnSetupToolStripMenuItem3");
            this.columnSetupToolStripMenuItem3.Tag = "DefineColumns";
            // 
            // insertRowToolStripMenuItem
            // 
            this.insertRowToolStripMenuItem.Image = global::Trios.Properties.Resources.row_add;
            this.insertRowToolStripMenuItem.Name = "insertRowToolStripMenuItem";
            resources.ApplyResources(this.insertRowToolStripMenuItem, "insertRowToolStripMenuItem");
            this.insertRowToolStripMenuItem.Tag = "InsertRow";
            // 
            // appendRowToolStripMenuItem1
            // 
            this.appendRowToolStripMenuItem1.Name = "appendRowToolStripMenuItem1";
            resources.ApplyResources(this.appendRowToolStripMenuItem1, "appendRowToolStripMenuItem1");
            this.appendRowToolStripMenuItem1.Tag = "AppendRow";
            // 
            // deleteRowToolStripMenuItem
            // 
            this.deleteRowToolStripMenuItem.Image = global::Trios.Properties.Resources.row_delete1;
            this.deleteRowToolStripMenuItem.Name = "deleteRowToolStripMenuItem";
            resources.ApplyResources(this.deleteRowToolStripMenuItem, "deleteRowToolStripMenuItem");
            this.deleteRowToolStripMenuItem.Tag = "DeleteRow";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // addCommentToolStripMenuItem3
            // 
            this.addCommentToolStripMenuItem3.Image = global::Trios.Properties.Resources.note_add16;
            this.addCommentToolStripMenuItem3.Name = "addCommentToolStripMenuItem3";
            resources.ApplyResources(this.addCommentToolStripMenuItem3, "addCommentToolStripMenuItem3");
            this.addCommentToolStripMenuItem3.Tag = "AddComment";
            // 
            // editCommentsToolStripMenuItem3
            // 
            this.editCommentsToolStripMenuItem3.Name = "editCommentsToolStripMenuItem3";
            resources.ApplyResources(this.editCommentsToolStripMenuItem3, "editCommentsToolStripMenuItem3");
            this.editCommentsToolStripMenuItem3.Tag = "EditCommentsContext";
            // 
            // markInvalidToolStripMenuItem
            // 
            this.markInvalidToolStripMenuItem.Image = global::Trios.Properties.Resources.flag_red;
            this.markInvalidToolStripMenuItem.Name = "markInvalidToolStripMenuItem";
            resources.ApplyResources(this.markInvalidToolStripMenuItem, "markInvalidToolStripMenuItem");
            this.markInvalidToolStripMenuItem.Tag = "MarkInvalidContext";
            // 
            // clearInvalidToolStripMenuItem
            // 
            this.clearInvalidToolStripMenuItem.Name = "clearInvalidToolStripMenuItem";
            resources.ApplyResources(this.clearInvalidToolStripMenuItem, "clearInvalidToolStripMenuItem");
            this.clearInvalidToolStripMenuItem.Tag = "ClearInvalidContext";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // hideToolStripMenuItem1
            // 
            this.hideToolStripMenuItem1.Image = global::Trios.Properties.Resources.Hide;
            this.hideToolStripMenuItem1.Name = "hideToolStripMenuItem1";
            resources.ApplyResources(this.hideToolStripMenuItem1, "hideToolStripMenuItem1");
            this.hideToolStripMenuItem1.Tag = "SpreadsheetHideSelected";
            // 
            // unhideToolStripMenuItem1
            // 
            this.unhideToolStripMenuItem1.Image = global::Trios.Properties.Resources.eye;
            this.unhideToolStripMenuItem1.Name = "unhideToolStripMenuItem1";
            resources.ApplyResources(this.unhideToolStripMenuItem1, "unhideToolStripMenuItem1");
            this.unhideToolStripMenuItem1.Tag = "SpreadsheetUnhideSelected";
            // 
            // unhideAllToolStripMenuItem1
            // 
            this.unhideAllToolStripMenuItem1.Image = global::Trios.Properties.Resources.eyes;
            this.unhideAllToolStripMenuItem1.Name = "unhideAllToolStripMenuItem1";
            resources.ApplyResources(this.unhideAllToolStripMenuItem1, "unhideAllToolStripMenuItem1");
            this.unhideAllToolStripMenuItem1.Tag = "SpreadsheetUnhideAll";
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // 
            // bookmarkToolStripMenuItem
            // 
            this.bookmarkToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setBookmarkToolStripMenuItem1,
            this.clearBookmarkToolStripMenuItem,
            this.clearAllBookmarksToolStripMenuItem,
            this.nextBookmarkToolStripMenuItem,
            this.previousBookMarkToolStripMenuItem});
            this.bookmarkToolStripMenuItem.Name = "bookmarkToolStripMenuItem";
            resources.ApplyResources(this.bookmarkToolStripMenuItem, "bookmarkToolStripMenuItem");
            // 
            // setBookmarkToolStripMenuItem1
            // 
            this.setBookmarkToolStripMenuItem1.Image = global::Trios.Properties.Resources.bookmark;
            this.setBookmarkToolStripMenuItem1.Name = "setBookmarkToolStripMenuItem1";
            resources.ApplyResources(this.setBookmarkToolStripMenuItem1, "setBookmarkToolStripMenuItem1");
            this.setBookmarkToolStripMenuItem1.Tag = "SetBookmarkContext";
            // 
            // clearBookmarkToolStripMenuItem
            // 
            this.clearBookmarkToolStripMenuItem.Name = "clearBookmarkToolStripMenuItem";
            resources.ApplyResources(this.clearBookmarkToolStripMenuItem, "clearBookmarkToolStripMenuItem");
            this.clearBookmarkToolStripMenuItem.Tag = "ClearBookmarkContext";
            // 
            // clearAllBookmarksToolStripMenuItem
            // 
            this.clearAllBookmarksToolStripMenuItem.Name = "clearAllBookmarksToolStripMenuItem";
            resources.ApplyResources(this.clearAllBookmarksToolStripMenuItem, "clearAllBookmarksToolStripMenuItem");
            this.clearAllBookmarksToolStripMenuItem.Tag = "ClearAllBookmarksContext";
            // 
            // nextBookmarkToolStripMenuItem
            // 
            this.nextBookmarkToolStripMenuItem.Image = global::Trios.Properties.Resources.bookmark_down;
            this.nextBookmarkToolStripMenuItem.Name = "nextBookmarkToolStripMenuItem";
            resources.ApplyResources(this.nextBookmarkToolStripMenuItem, "nextBookmarkToolStripMenuItem");
            this.nextBookmarkToolStripMenuItem.Tag = "NextBookmarkContext";
            // 
            // previousBookMarkToolStripMenuItem
            // 
            this.previousBookMarkToolStripMenuItem.Image = global::Trios.Properties.Resources.bookmark_up;
            this.previousBookMarkToolStripMenuItem.Name = "previousBookMarkToolStripMenuItem";
            resources.ApplyResources(this.previousBookMarkToolStripMenuItem, "previousBookMarkToolStripMenuItem");
            this.previousBookMarkToolStripMenuItem.Tag = "PreviousBookmarkContext";
            // 
            // showNearestPreviousEventToolStripMenuItem
            // 
            this.showNearestPreviousEventToolStripMenuItem.Name = "showNearestPreviousEventToolStripMenuItem";
            resources.ApplyResources(this.showNearestPreviousEventToolStripMenuItem, "showNearestPreviousEventToolStripMenuItem");
            this.showNearestPreviousEventToolStripMenuItem.Tag = "ShowNearestPreviousEventContext";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // exportImagesToolStripMenuItem
            // 
            this.exportImagesToolStripMenuItem.Image = global::Trios.Properties.Resources.camera16;
            this.exportImagesToolStripMenuItem.Name = "exportImagesToolStripMenuItem";
            resources.ApplyResources(this.exportImagesToolStripMenuItem, "exportImagesToolStripMenuItem");
            this.exportImagesToolStripMenuItem.Tag = "ExportImages";
            // 
            // exportAllImagesToolStripMenuItem
            // 
            this.exportAllImagesToolStripMenuItem.Name = "exportAllImagesToolStripMenuItem";
            resources.ApplyResources(this.exportAllImagesToolStripMenuItem, "exportAllImagesToolStripMenuItem");
            this.exportAllImagesToolStripMenuItem.Tag = "ExportAllImages";
            // 
            // copyImageToolStripMenuItem
            // 
            this.copyImageToolStripMenuItem.Name = "copyImageToolStripMenuItem";
            resources.ApplyResources(this.copyImageToolStripMenuItem, "copyImageToolStripMenuItem");
            this.copyImageToolStripMenuItem.Tag = "CopyImages";
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Image = global::Trios.Properties.Resources.preferences;
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            this.toolStripMenuItem5.Tag = "ViewProperties";
            // 
            // contextMenuStripCell
            // 
            this.contextMenuStripCell.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openAnalyzedFileToolStripMenuItem1,
            this.toolStripSeparator16,
            this.toolStripMenuItem2,
            this.toolStripMenuItem4,
            this.toolStripSeparator7,
            this.toolStripMenuItem6,
            this.toolStripMenuItem7,
            this.toolStripMenuItem8,
            this.deleteUserColumnToolStripMenuItem,
            this.addToUserVariablesToolStripMenuItem,
            this.toolStripSeparator8,
            this.hideToolStripMenuItem2,
            this.unhideToolStripMenuItem2,
            this.unhideAllToolStripMenuItem2,
            this.toolStripSeparator14,
            this.toolStripMenuItem9,
            this.editValueToolStripMenuItem,
            this.toolStripSeparator17,
            this.toolStripMenuItem10});
            this.contextMenuStripCell.Name = "contextMenuStripCell";
            resources.ApplyResources(this.contextMenuStripCell, "contextMenuStripCell");
            // 
            // openAnalyzedFileToolStripMenuItem1
            // 
            this.openAnalyzedFileToolStripMenuItem1.Name = "openAnalyzedFileToolStripMenuItem1";
            resources.ApplyResources(this.openAnalyzedFileToolStripMenuItem1, "openAnalyzedFileToolStripMenuItem1");
            this.openAnalyzedFileToolStripMenuItem1.Tag = "SpreadsheetAnalysisOpenFile";
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            resources.ApplyResources(this.toolStripSeparator16, "toolStripSeparator16");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Image = global::Trios.Properties.Resources.copy;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Tag = "EditCopy";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Image = global::Trios.Properties.Resources.paste;
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            this.toolStripMenuItem4.Tag = "EditPaste";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Image = global::Trios.Properties.Resources.SelectVariables16;
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            this.toolStripMenuItem6.Tag = "DefineColumns";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Image = global::Trios.Properties.Resources.Useradd;
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            this.toolStripMenuItem7.Tag = "InsertUserColumn";
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            this.toolStripMenuItem8.Tag = "EditUserColumnContext";
            // 
            // deleteUserColumnToolStripMenuItem
            // 
            this.deleteUserColumnToolStripMenuItem.Name = "deleteUserColumnToolStripMenuItem";
            resources.ApplyResources(this.deleteUserColumnToolStripMenuItem, "deleteUserColumnToolStripMenuItem");
            this.deleteUserColumnToolStripMenuItem.Tag = "DeleteUserColumnContext";
            // 
            // addToUserVariablesToolStripMenuItem
            // 
            this.addToUserVariablesToolStripMenuItem.Name = "addToUserVariablesToolStripMenuItem";
            resources.ApplyResources(this.addToUserVariablesToolStripMenuItem, "addToUserVariablesToolStripMenuItem");
            this.addToUserVariablesToolStripMenuItem.Tag = "AddUserColumnToUserVariables";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // hideToolStripMenuItem2
            // 
            this.hideToolStripMenuItem2.Image = global::Trios.Properties.Resources.Hide;
            this.hideToolStripMenuItem2.Name = "hideToolStripMenuItem2";
            resources.ApplyResources(this.hideToolStripMenuItem2, "hideToolStripMenuItem2");
            this.hideToolStripMenuItem2.Tag = "SpreadsheetHideSelected";
            // 
            // unhideToolStripMenuItem2
            // 
            this.unhideToolStripMenuItem2.Image = global::Trios.Properties.Resources.eye;
            this.unhideToolStripMenuItem2.Name = "unhideToolStripMenuItem2";
            resources.ApplyResources(this.unhideToolStripMenuItem2, "unhideToolStripMenuItem2");
            this.unhideToolStripMenuItem2.Tag = "SpreadsheetUnhideSelected";
            // 
            // unhideAllToolStripMenuItem2
            // 
            this.unhideAllToolStripMenuItem2.Image = global::Trios.Properties.Resources.eyes;
            this.unhideAllToolStripMenuItem2.Name = "unhideAllToolStripMenuItem2";
            resources.ApplyResources(this.unhideAllToolStripMenuItem2, "unhideAllToolStripMenuItem2");
            this.unhideAllToolStripMenuItem2.Tag = "SpreadsheetUnhideAll";
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
            this.toolStripMenuItem9.Tag = "ShowNearestPreviousEventContext";
            // 
            // editValueToolStripMenuItem
            // 
            this.editValueToolStripMenuItem.Image = global::Trios.Properties.Resources.table_edit1;
            this.editValueToolStripMenuItem.Name = "editValueToolStripMenuItem";
            resources.ApplyResources(this.editValueToolStripMenuItem, "editValueToolStripMenuItem");
            this.editValueToolStripMenuItem.Tag = "EditValue";
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            resources.ApplyResources(this.toolStripSeparator17, "toolStripSeparator17");
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Image = global::Trios.Properties.Resources.preferences;
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            resources.ApplyResources(this.toolStripMenuItem10, "toolStripMenuItem10");
            this.toolStripMenuItem10.Tag = "ViewProperties";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Image = global::Trios.Properties.Resources.paste;
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Tag = "EditPaste";
            // 
            // SpreadTabMenus
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SpreadTabMenus";
            this.contextMenuStripResults.ResumeLayout(false);
            this.contextMenuStripEvents.ResumeLayout(false);
            this.contextMenuStripColumn.ResumeLayout(false);
            this.contextMenuStripRow.ResumeLayout(false);
            this.contextMenuStripCell.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
