using System.ComponentModel;
using System.Windows.Forms;

namespace CalroVex.ThermalGeneral.TAMethodEditor
{
    sealed partial class TAMethodEditForm
    {
        ///<summary>
        /// Required designer variable.
        ///</summary>
        private IContainer components = null;

        #region Windows Form Designer generated code

        ///<summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAMethodEditForm));
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            CalroVex.UIComponents.ListViewColumnSorter lvwColumnSorter1 = new CalroVex.UIComponents.ListViewColumnSorter();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnEditing = new System.Windows.Forms.ToolStripButton();
            this.btnAddSegments = new System.Windows.Forms.ToolStripButton();
            this.btnExpand = new System.Windows.Forms.ToolStripButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cmbMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblTest = new System.Windows.Forms.Label();
            this.cmbTests = new System.Windows.Forms.ComboBox();
            this.txTemplateName = new System.Windows.Forms.TextBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.lvSegments = new CalroVex.ThermalGeneral.TAMethodEditor.TAMethodEditListView();
            this.TestInfoRpcDataLink = new CalroVex.ThermalGeneral.TARpcDataLink(this.components);
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelContent.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.MenuBar;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnEditing,
            this.btnAddSegments,
            this.btnExpand});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Stretch = true;
            // 
            // btnEditing
            // 
            resources.ApplyResources(this.btnEditing, "btnEditing");
            this.btnEditing.Name = "btnEditing";
            this.btnEditing.Click += new System.EventHandler(this.OnEditing);
            // 
            // btnAddSegments
            // 
            resources.ApplyResources(this.btnAddSegments, "btnAddSegments");
            this.btnAddSegments.Name = "btnAddSegments";
            this.btnAddSegments.Click += new System.EventHandler(this.OnShowSourceSegments);
            // 
            // btnExpand
            // 
            this.btnExpand.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnExpand.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnExpand, "btnExpand");
            this.btnExpand.Name = "btnExpand";
            this.btnExpand.Click += new System.EventHandler(this.OnExpand);
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.OnTimer);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cmbMode);
            this.panel2.Controls.Add(this.label2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // cmbMode
            // 
            resources.ApplyResources(this.cmbMode, "cmbMode");
            this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode.FormattingEnabled = true;
            this.cmbMode.Name = "cmbMode";
            this.TestInfoRpcDataLink.SetRpcFieldName(this.cmbMode, "Instrument.Sequences.Procedures.TestInfo.InstrumentMode [TAListSet`1]");
            this.TestInfoRpcDataLink.SetValidateClientData(this.cmbMode, false);
            this.cmbMode.SelectionChangeCommitted += new System.EventHandler(this.OnModeOrTestChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblTest);
            this.panel3.Controls.Add(this.cmbTests);
            this.panel3.Controls.Add(this.txTemplateName);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lblTest
            // 
            resources.ApplyResources(this.lblTest, "lblTest");
            this.lblTest.Name = "lblTest";
            // 
            // cmbTests
            // 
            resources.ApplyResources(this.cmbTests, "cmbTests");
            this.cmbTests.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTests.FormattingEnabled = true;
            this.cmbTests.Name = "cmbTests";
            this.TestInfoRpcDataLink.SetRpcFieldName(this.cmbTests, "Instrument.Sequences.Procedures.TestInfo._testType [TATemplateListSet]");
            this.cmbTests.SelectionChangeCommitted += new System.EventHandler(this.OnModeOrTestChanged);
            // 
            // txTemplateName
            // 
            resources.ApplyResources(this.txTemplateName, "txTemplateName");
            this.txTemplateName.Name = "txTemplateName";
            this.TestInfoRpcDataLink.SetRpcFieldName(this.txTemplateName, "Instrument.Sequences.Procedures.TestInfo.TemplateName [TAStringSet]");
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.BackColor = System.Drawing.SystemColors.Window;
            this.panelContent.Controls.Add(this.panel1);
            this.panelContent.Controls.Add(this.lvSegments);
            this.panelContent.Name = "panelContent";
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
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
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // lvSegments
            // 
            this.lvSegments.Accessor = null;
            this.lvSegments.AlterColor = System.Drawing.Color.MistyRose;
            this.lvSegments.BoundedProcedure = null;
            this.lvSegments.Column0ExtraPoints = 11;
            this.lvSegments.Editing = false;
            this.lvSegments.ErrorBoxShown = false;
            this.lvSegments.ErrorString = null;
            this.lvSegments.FullRowSelect = true;
            this.lvSegments.GridLines = true;
            this.lvSegments.HeaderBackgroundColor = System.Drawing.Color.Empty;
            this.lvSegments.HeaderBackImage = null;
            this.lvSegments.HeaderEndGradientColor = System.Drawing.Color.Empty;
            this.lvSegments.HideSelection = false;
            this.lvSegments.InitialSortOrder = System.Windows.Forms.SortOrder.None;
            this.lvSegments.IsDragging = false;
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat2.Trimming = System.Drawing.StringTrimming.Character;
            this.lvSegments.ItemFormats = new System.Drawing.StringFormat[] {
            stringFormat1,
            stringFormat2};
            this.lvSegments.LastSelectedIndex = -1;
            this.lvSegments.LastTopIndex = -1;
            resources.ApplyResources(this.lvSegments, "lvSegments");
            lvwColumnSorter1.Order = System.Windows.Forms.SortOrder.Ascending;
            lvwColumnSorter1.SortColumn = 0;
            lvwColumnSorter1.SortTypes = null;
            this.lvSegments.LvColumnSorter = lvwColumnSorter1;
            this.lvSegments.MethodModified = false;
            this.lvSegments.Name = "lvSegments";
            this.lvSegments.OwnerDraw = true;
            this.lvSegments.ParentForm = this;
            this.lvSegments.PbDropGuidLine = null;
            this.lvSegments.SelectedInstIndex = -1;
            this.lvSegments.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.lvSegments.SelectedTextColor = System.Drawing.Color.Black;
            this.lvSegments.ShowItemToolTips = true;
            this.lvSegments.SortIndicatorColor = System.Drawing.Color.Empty;
            this.lvSegments.TemplateDesign = false;
            this.lvSegments.UseCompatibleStateImageBehavior = false;
            this.lvSegments.UseRowCursor = true;
            this.lvSegments.View = System.Windows.Forms.View.Details;
            this.lvSegments.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnItemDrag);
            this.lvSegments.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.lvSegments.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            // 
            // TestInfoRpcDataLink
            // 
            this.TestInfoRpcDataLink.accessor = null;
            this.TestInfoRpcDataLink.ClientInterface = "TAInstInterface";
            this.TestInfoRpcDataLink.IncludeUnitInTextBox = false;
            this.TestInfoRpcDataLink.InstObjNamespace = "Instrument.Sequences.Procedures.TestInfo";
            this.TestInfoRpcDataLink.InstType = "NGDSC";
            this.TestInfoRpcDataLink.MainAssembly = "InstrumentControl";
            this.TestInfoRpcDataLink.ParentForm = this;
            this.TestInfoRpcDataLink.Tag = "";
            this.TestInfoRpcDataLink.SetServerDataCompleted += new System.EventHandler<System.EventArgs>(this.OnSetServerDataCompleted);
            // 
            // TAMethodEditForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.closeButton;
            this.ClientSize = global::CalroVex.ThermalGeneral.Properties.Settings.Default.MethodEditorFormSize;
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.toolStrip1);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::CalroVex.ThermalGeneral.Properties.Settings.Default, "MethodEditorFormLocation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.DataBindings.Add(new System.Windows.Forms.Binding("ClientSize", global::CalroVex.ThermalGeneral.Properties.Settings.Default, "MethodEditorFormSize", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Location = global::CalroVex.ThermalGeneral.Properties.Settings.Default.MethodEditorFormLocation;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TAMethodEditForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TAMethodEditForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TAMethodEditForm_FormClosed);
            this.Load += new System.EventHandler(this.OnFormShown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelContent.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal TAMethodEditListView lvSegments;
        private ToolStrip toolStrip1;
        private ToolStripButton btnEditing;
        private Timer timer1;
        private ToolStripButton btnAddSegments;
        private ToolStripButton btnExpand;
        private System.Windows.Forms.FlowLayoutPanel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblTest;
        private System.Windows.Forms.ComboBox cmbMode;
        private System.Windows.Forms.ComboBox cmbTests;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private TARpcDataLink TestInfoRpcDataLink;
        private System.Windows.Forms.TextBox txTemplateName;
        private System.Windows.Forms.ErrorProvider errorProvider1;

        public ErrorProvider ErrorProvider
        {
            get { return errorProvider1; }
        }
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        public bool ChangeFieldsOnly
        {
            get
            {
                return txTemplateName.Text != "Common.Template.Custom";
            }
        }
    }
}
