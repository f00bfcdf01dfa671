namespace CalroVex.Common.GuardianUI
{
    partial class GuardianUserAddRemove
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GuardianUserAddRemove));
            this.userlistView = new CalroVex.Common.LightListView.PrintableLightListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuLightListView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteUserContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripSignatureLevels = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.insertLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.contextMenuLightListView.SuspendLayout();
            this.contextMenuStripSignatureLevels.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // userlistView
            // 
            this.userlistView.AlternateDataColor = false;
            resources.ApplyResources(this.userlistView, "userlistView");
            this.userlistView.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.userlistView.CellSelected = new System.Drawing.Point(-1, -1);
            this.userlistView.ColumnSorted = 0;
            this.userlistView.ColumnsRearrangable = false;
            this.userlistView.ColumnsSizable = true;
            this.userlistView.ColumnsSortable = true;
            this.userlistView.ColumnWidths = null;
            this.userlistView.CustomDrawFilter = null;
            this.userlistView.DisableMouseSelection = false;
            this.userlistView.EmptyRowMarker = "DO NOT TRANSLATE";
            this.userlistView.FrozenView = null;
            this.userlistView.HasHyperLinkColumn = false;
            this.userlistView.HideSelection = true;
            this.userlistView.HotTracking = false;
            this.userlistView.HyperLinkColumnID = 0;
            this.userlistView.ICE_enabled = false;
            this.userlistView.LightData = ((System.Collections.ArrayList)(resources.GetObject("userlistView.LightData")));
            this.userlistView.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("userlistView.LightHeaders")));
            this.userlistView.LockPaintingToImage = false;
            this.userlistView.MasterTitle = false;
            this.userlistView.MasterTitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.userlistView.Name = "userlistView";
            this.userlistView.PromptClickInFirstBlankRow = false;
            this.userlistView.ShowIcons = true;
            this.userlistView.SmallImageList = this.imageList1;
            this.userlistView.StretchLast = true;
            this.userlistView.Title = "";
            this.userlistView.UseTreeExpanders = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "user_preferences.png");
            this.imageList1.Images.SetKeyName(1, "flash_yellow.png");
            this.imageList1.Images.SetKeyName(2, "user_delete.png");
            this.imageList1.Images.SetKeyName(3, "UserGroup.png");
            // 
            // contextMenuLightListView
            // 
            this.contextMenuLightListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.deleteUserContextMenuItem});
            this.contextMenuLightListView.Name = "contextMenuLightListView";
            resources.ApplyResources(this.contextMenuLightListView, "contextMenuLightListView");
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Text = Properties.Resources.AddUser;
            // 
            // deleteUserContextMenuItem
            // 
            this.deleteUserContextMenuItem.Name = "deleteUserContextMenuItem";
            resources.ApplyResources(this.deleteUserContextMenuItem, "deleteUserContextMenuItem");
            this.deleteUserContextMenuItem.Text = Properties.Resources.RemoveSelectedUser;
            // 
            // contextMenuStripSignatureLevels
            // 
            this.contextMenuStripSignatureLevels.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertLevelToolStripMenuItem,
            this.removeLevelToolStripMenuItem,
            this.moveUpToolStripMenuItem,
            this.moveDownToolStripMenuItem,
            this.editNameToolStripMenuItem});
            this.contextMenuStripSignatureLevels.Name = "contextMenuStripSignatureLevels";
            resources.ApplyResources(this.contextMenuStripSignatureLevels, "contextMenuStripSignatureLevels");
            // 
            // insertLevelToolStripMenuItem
            // 
            this.insertLevelToolStripMenuItem.Name = "insertLevelToolStripMenuItem";
            resources.ApplyResources(this.insertLevelToolStripMenuItem, "insertLevelToolStripMenuItem");
            this.insertLevelToolStripMenuItem.Text = Properties.Resources.Add;
            // 
            // removeLevelToolStripMenuItem
            // 
            this.removeLevelToolStripMenuItem.Name = "removeLevelToolStripMenuItem";
            resources.ApplyResources(this.removeLevelToolStripMenuItem, "removeLevelToolStripMenuItem");
            this.removeLevelToolStripMenuItem.Text = Properties.Resources.Remove;
            // 
            // moveUpToolStripMenuItem
            // 
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            resources.ApplyResources(this.moveUpToolStripMenuItem, "moveUpToolStripMenuItem");
            this.moveUpToolStripMenuItem.Text = Properties.Resources.MoveUp;
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            resources.ApplyResources(this.moveDownToolStripMenuItem, "moveDownToolStripMenuItem");
            this.moveDownToolStripMenuItem.Text = Properties.Resources.MoveDown;
            // 
            // editNameToolStripMenuItem
            // 
            this.editNameToolStripMenuItem.Name = "editNameToolStripMenuItem";
            resources.ApplyResources(this.editNameToolStripMenuItem, "editNameToolStripMenuItem");
            this.editNameToolStripMenuItem.Text = Properties.Resources.Edit;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Text = Properties.Resources.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Text = Properties.Resources.Save;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // GuardianUserAddRemove
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.userlistView);
            this.Name = "GuardianUserAddRemove";
            this.contextMenuLightListView.ResumeLayout(false);
            this.contextMenuStripSignatureLevels.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private LightListView.PrintableLightListView userlistView;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip contextMenuLightListView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deleteUserContextMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSignatureLevels;
        private System.Windows.Forms.ToolStripMenuItem insertLevelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeLevelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem editNameToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
    }
}
