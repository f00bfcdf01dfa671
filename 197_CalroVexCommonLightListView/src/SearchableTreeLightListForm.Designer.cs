using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Common.LightListView
{
    partial class SearchableTreeLightListForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(SearchableTreeLightListForm));
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.imageListTreeViewIcons = new System.Windows.Forms.ImageList(this.components);
            this.printableLightListView1 = new PrintableLightListView();
            ((global::System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxSearch, "textBoxSearch");
            this.textBoxSearch.ForeColor = global::System.Drawing.SystemColors.ScrollBar;
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.TextChanged += new global::System.EventHandler(this.OnSearchTextChanged);
            this.textBoxSearch.Enter += new global::System.EventHandler(this.OnEnterTextBox);
            this.textBoxSearch.Leave += new global::System.EventHandler(this.OnLeaveSearchBox);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Window;
            this.pictureBox1.BackgroundImage = global::CalroVex.Common.LightListView.Properties.Resources.magnifying_glass;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = global::System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.textBoxSearch);
            this.panel1.Name = "panel1";
            // 
            // imageListTreeViewIcons
            // 
            this.imageListTreeViewIcons.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeViewIcons.ImageStream")));
            this.imageListTreeViewIcons.TransparentColor = global::System.Drawing.Color.Transparent;
            this.imageListTreeViewIcons.Images.SetKeyName(0, "Contract.png");
            this.imageListTreeViewIcons.Images.SetKeyName(1, "Expand.png");
            // 
            // printableLightListView1
            // 
            this.printableLightListView1.AlternateDataColor = false;
            this.printableLightListView1.CellSelected = new Point(-1, -1);
            this.printableLightListView1.ColumnSorted = 0;
            this.printableLightListView1.ColumnsRearrangable = false;
            this.printableLightListView1.ColumnsSizable = false;
            this.printableLightListView1.ColumnsSortable = false;
            this.printableLightListView1.ColumnWidths = null;
            this.printableLightListView1.CustomDrawFilter = null;
            this.printableLightListView1.DisableMouseSelection = false;
            this.printableLightListView1.EmptyRowMarker = "DO NOT TRANSLATE";
            this.printableLightListView1.FrozenView = null;
            this.printableLightListView1.HasHyperLinkColumn = false;
            this.printableLightListView1.HideSelection = false;
            this.printableLightListView1.HotTracking = false;
            this.printableLightListView1.HyperLinkColumnID = 0;
            this.printableLightListView1.ICE_enabled = false;
            this.printableLightListView1.LightData = ((System.Collections.ArrayList)(resources.GetObject("printableLightListView1.LightData")));
            this.printableLightListView1.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("printableLightListView1.LightHeaders")));
            resources.ApplyResources(this.printableLightListView1, "printableLightListView1");
            this.printableLightListView1.LockPaintingToImage = false;
            this.printableLightListView1.MasterTitle = false;
            this.printableLightListView1.MasterTitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.printableLightListView1.Name = "printableLightListView1";
            this.printableLightListView1.PromptClickInFirstBlankRow = false;
            this.printableLightListView1.ShowIcons = true;
            this.printableLightListView1.SmallImageList = null;
            this.printableLightListView1.StretchLast = true;
            this.printableLightListView1.Title = null;
            this.printableLightListView1.UseTreeExpanders = false;
            // 
            // SearchableTreeLightListForm
            // 
            this.Controls.Add(this.printableLightListView1);
            this.Controls.Add(this.panel1);
            this.Name = "SearchableTreeLightListForm";
            resources.ApplyResources(this, "$this");
            ((global::System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList imageListTreeViewIcons;
        private PrintableLightListView printableLightListView1;
    }
}
