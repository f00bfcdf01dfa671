/*
 * Hosts a TempOffsetTable in a dialog and maps its controls onto the table: the combo selects
 * which table set is shown, and the buttons update, clear, or append rows. The Add button stays
 * enabled only while the table has fewer than maxRows rows, rechecked after each append and on
 * every table state change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;
using System.Diagnostics;

namespace CalroVex.CommonComponents.TartUI.G3.Forms
{
    public class TempOffsetForm : Form
    {
        private readonly TempOffsetTable tot;
        /// <summary>
        /// Upper bound on table rows; reaching it disables the Add button.
        /// </summary>
        private const int maxRows = 20;

        private Panel ListPanel;
        private Panel topPanel;
        private Label label1;
        private ComboBox tempTblSetCombo;
        private Button updateBtn;
        private Button exitBtn;
        private Button clearBtn;
        private Button addBtn;
        private Panel panelHeader;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private IContainer components = null;

        public TempOffsetForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="instr">Instrument</param>
        public TempOffsetForm(ITartInstrument instr)
        {
            InitializeComponent();
            this.tot = new TempOffsetTable(instr.SuperTart, instr.TempControl);
            this.tot.Dock = DockStyle.Fill;
            this.ListPanel.Controls.Add(this.tot);
            // Runs after tot is created and added because selecting index 0 raises
            // SelectedIndexChanged, whose handler uses tot.
            this.tempTblSetCombo.SelectedIndex = 0;
            this.tot.OnTableStateChanged += new TempOffsetTable.TableStateChangeHandler(this.tot_OnTableStateChanged);
        }
        private void tot_OnTableStateChanged(TempOffsetTable.TempTableState state)
        {
            Trace.WriteLine("TableState: " + state.ToString());
            this.addBtn.Enabled = (this.tot.RowCount < maxRows);
        }
        #region event handlers
        private void onChangeTempTable(object sender, EventArgs e)
        {
            // The index is cast straight to the enum, so the combo items must stay in the enum's
            // order.
            TempOffsetTable.TempTableSet set = (TempOffsetTable.TempTableSet)this.tempTblSetCombo.SelectedIndex;
            this.tot.TableSet = set;
        }
        private void onUpdate(object sender, EventArgs e)
        {
            this.tot.DoUpdate();
        }
        private void onClearAll(object sender, EventArgs e)
        {
            this.tot.DoClearAll();
            this.tot.DoUpdate();
        }
        /// <summary>
        /// Only traces the table state; the form closes because exitBtn's DialogResult is Cancel,
        /// and it is also the Accept and Cancel button, so Enter and Escape close it too.
        /// </summary>
        private void onExitBtn(object sender, EventArgs e)
        {
            Trace.WriteLine("OnExitBtn: " + this.tot.State.ToString());
        }
        private void onAddOffset(object sender, EventArgs e)
        {
            this.tot.DoAppend();
            this.addBtn.Enabled = (this.tot.RowCount < maxRows);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TempOffsetForm));
            this.ListPanel = new Panel();
            this.addBtn = new Button();
            this.exitBtn = new Button();
            this.clearBtn = new Button();
            this.updateBtn = new Button();
            this.topPanel = new Panel();
            this.label1 = new Label();
            this.tempTblSetCombo = new ComboBox();
            this.panelHeader = new Panel();
            this.pictureHeader = new PictureBox();
            this.labelHeader = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.topPanel.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ListPanel
            // 
            resources.ApplyResources(this.ListPanel, "ListPanel");
            this.ListPanel.BackColor = SystemColors.Window;
            this.ListPanel.BorderStyle = BorderStyle.FixedSingle;
            this.ListPanel.Name = "ListPanel";
            // 
            // addBtn
            // 
            resources.ApplyResources(this.addBtn, "addBtn");
            this.addBtn.Name = "addBtn";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new EventHandler(this.onAddOffset);
            // 
            // exitBtn
            // 
            resources.ApplyResources(this.exitBtn, "exitBtn");
            this.exitBtn.DialogResult = DialogResult.Cancel;
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new EventHandler(this.onExitBtn);
            // 
            // clearBtn
            // 
            resources.ApplyResources(this.clearBtn, "clearBtn");
            this.clearBtn.Name = "clearBtn";
            this.clearBtn.UseVisualStyleBackColor = true;
            this.clearBtn.Click += new EventHandler(this.onClearAll);
            // 
            // updateBtn
            // 
            resources.ApplyResources(this.updateBtn, "updateBtn");
            this.updateBtn.Name = "updateBtn";
            this.updateBtn.UseVisualStyleBackColor = true;
            this.updateBtn.Click += new EventHandler(this.onUpdate);
            // 
            // topPanel
            // 
            this.topPanel.BackColor = SystemColors.Window;
            this.topPanel.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tempTblSetCombo
            // 
            this.tempTblSetCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tempTblSetCombo.FormattingEnabled = true;
            this.tempTblSetCombo.Items.AddRange(new object[] {
                resources.GetString("tempTblSetCombo.Items"),
                resources.GetString("tempTblSetCombo.Items1"),
                resources.GetString("tempTblSetCombo.Items2"),
                resources.GetString("tempTblSetCombo.Items3")});
            resources.ApplyResources(this.tempTblSetCombo, "tempTblSetCombo");
            this.tempTblSetCombo.Name = "tempTblSetCombo";
            this.tempTblSetCombo.SelectedIndexChanged += new EventHandler(this.onChangeTempTable);
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = SystemColors.Window;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = Color.Transparent;
            this.labelHeader.ForeColor = SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.tempTblSetCombo);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.updateBtn);
            this.flowLayoutPanel2.Controls.Add(this.clearBtn);
            this.flowLayoutPanel2.Controls.Add(this.exitBtn);
            this.flowLayoutPanel2.Controls.Add(this.addBtn);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // TempOffsetForm
            // 
            this.AcceptButton = this.exitBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.exitBtn;
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.ListPanel);
            this.Controls.Add(this.topPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TempOffsetForm";
            this.ShowIcon = false;
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((ISupportInitialize)(this.pictureHeader)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
