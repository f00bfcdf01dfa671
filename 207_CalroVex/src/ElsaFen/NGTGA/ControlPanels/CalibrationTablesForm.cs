/*
 * Shows calibration tables as editable two-column grids of measured and correct values, reads them
 * from the instrument and writes them back over XML-RPC. Each grid is paired with a
 * TADoubleArraySet field. fillAList fetches a table and fills its grid. Edits raise
 * CellValueChanged, which flags the grid as modified. Apply pushes each flagged grid through
 * SetDoubleArraySet, which builds a new set from the usable rows, sends it and refills the grid.
 * getMethodName maps only the temperature grid to a remote method, so for the other grids the fill
 * and send steps return at once. The form runs either as a dialog or, when given a parent, as an
 * embedded child with a toolbar.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using CalroVex;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.ThermalGeneral;

#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable CA1812
namespace CalroVex.ElsaFen.NGTGA.ControlPanels
{
    public sealed class CalibrationTablesForm : Form
    {
        /// <summary>
        /// Holds the last table read from, or returned by, the instrument for each grid. Its
        /// Points.max sets how many rows the grid gets and how many rows SetDoubleArraySet scans.
        /// </summary>
        TADoubleArraySet arrayTemps = new TADoubleArraySet();
        TADoubleArraySet arrayMFCNitrogen = new TADoubleArraySet();
        TADoubleArraySet arrayMFCHelium = new TADoubleArraySet();
        /// <summary>
        /// Set by OnCellValueChanged and read by OnApply to choose which tables to send.
        /// </summary>
        private bool tempTableModified = false;
        private bool mfcHeliumModified = false;
        private bool mfcNitrogenModified = false;
        /// <summary>
        /// Supplies the Startup connection data passed to every remote call.
        /// </summary>
        readonly private iiAccessor accessor = null;

        /// <summary>
        /// Dialog form with all three tabs; the tables are filled before the form is shown, so this
        /// fill sets no modified flag.
        /// </summary>
        public CalibrationTablesForm(iiAccessor accessor)
        {
            this.accessor = accessor;
            this.InitializeComponent();
            this.fillLists();
        }

        /// <summary>
        /// Creates form and parents it to the control pass in the parent parameter. This required if presenting the
        /// form in the main application window
        /// </summary>
        /// <param name="parent">Parent control showing the control panel. A null value treats the object as a Dialox</param>
        /// <param name="accessor">Instrument accessor for supporting instrument operations</param>
        public CalibrationTablesForm(System.Windows.Forms.Control parent, iiAccessor accessor)
        {
            this.accessor = accessor;
            this.InitializeComponent();
            // Only the temperature tab remains in this mode.
            this.tabTables.TabPages.Remove(this.tabPageMFCNitrogen);
            this.tabTables.TabPages.Remove(this.tabPageMFCHelium);

            if (parent != null)
            {
                // With a parent, the form becomes a borderless child that fills it. The dialog
                // buttons are hidden because the toolbar buttons, wired to the same handlers,
                // replace them.
                this.SetTopLevel(false);
                this.Dock = DockStyle.Fill;
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                parent.Controls.Add(this);
                this.btnApply.Visible = false;
                this.btnClose.Visible = false;
                this.btnReset.Visible = false;
                this.btnRestore.Visible = false;
                // Places the tabs 2 pixels below the toolbar with a 5-pixel margin on each side,
                // then anchors them so they stretch with the parent.
                this.tabTables.Location = new System.Drawing.Point(5, this.toolStrip1.Bottom + 2);
                this.tabTables.Height = this.ClientRectangle.Bottom - this.tabTables.Top;
                this.tabTables.Width = this.Width - 10;
                this.tabTables.Anchor |= AnchorStyles.Bottom | AnchorStyles.Right;
                this.Visible = true;
            }
            else
                this.toolStrip1.Visible = false;

            this.fillLists();
        }

        /// <summary>
        /// Empties the table on the selected tab, chosen by tab page name, and passes it to
        /// SetDoubleArraySet, which sends the result to the instrument and reloads the grid from
        /// the reply; Apply is then enabled.
        /// </summary>
        private void OnReset(object sender, EventArgs e)
        {
            if (this.tabTables.SelectedTab.Name == "tabPageTemperature")
            {
                this.arrayTemps.Points = new TAIntSet(0);
                this.arrayTemps.Correct = new TADoubleSet[0];
                this.arrayTemps.Measured = new TADoubleSet[0];
                this.SetDoubleArraySet(ref this.arrayTemps, ref this.dgvTemperature);
            }
            else if (tabTables.SelectedTab.Name == "tabPageMFCHelium")
            {
                this.arrayMFCHelium.Points = new TAIntSet(0);
                this.arrayMFCHelium.Correct = new TADoubleSet[0];
                this.arrayMFCHelium.Measured = new TADoubleSet[0];
                this.SetDoubleArraySet(ref this.arrayMFCHelium, ref this.dgvMFCHelium);
            }
            else if(tabTables.SelectedTab.Name == "tabPageMFCNitrogen")
            {
                this.arrayMFCNitrogen.Points = new TAIntSet(0);
                this.arrayMFCNitrogen.Correct = new TADoubleSet[0];
                this.arrayMFCNitrogen.Measured = new TADoubleSet[0];
                this.SetDoubleArraySet(ref this.arrayMFCNitrogen, ref this.dgvMFCNitrogen);
            }

            this.btnApply.Enabled = true;
        }

        private void OnRestore(object sender, EventArgs e)
        {
            if (this.tabTables.SelectedTab.Name == "tabPageTemperature")
            { }
            else if (this.tabTables.SelectedTab.Name == "tabPageMFCNitrogen")            { }
            else if (this.tabTables.SelectedTab.Name == "tabPageMFCHelium")
            { }

            this.btnApply.Enabled = true;
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnApply(object sender, EventArgs e)
        {
            try
            {
                // An edit still in progress has not reached the cell value yet, so the editor text
                // is copied in. Setting null first makes CellValueChanged fire even when the
                // parsed number equals the old value. Empty text clears the cell. If the text does
                // not parse, the cell keeps its value and nothing is sent.
                if (dgvTemperature.EditingControl != null && dgvTemperature.CurrentCell != null)
                {
                    object value = String.IsNullOrWhiteSpace(dgvTemperature.EditingControl.Text) ? null : (object)Convert.ToDouble(dgvTemperature.EditingControl.Text.Trim(), CultureInfo.InvariantCulture);
                    dgvTemperature.CurrentCell.Value = null;
                    dgvTemperature.CurrentCell.Value = value;
                }

                if (dgvMFCNitrogen.EditingControl != null && dgvMFCNitrogen.CurrentCell != null)
                {
                    object value = String.IsNullOrWhiteSpace(dgvMFCNitrogen.EditingControl.Text) ? null : (object)Convert.ToDouble(dgvMFCNitrogen.EditingControl.Text.Trim(), CultureInfo.InvariantCulture);
                    dgvMFCNitrogen.CurrentCell.Value = null;
                    dgvMFCNitrogen.CurrentCell.Value = value;
                }

                if (dgvMFCHelium.EditingControl != null && dgvMFCHelium.CurrentCell != null)
                {
                    object value = String.IsNullOrWhiteSpace(dgvMFCHelium.EditingControl.Text) ? null : (object)Convert.ToDouble(dgvMFCHelium.EditingControl.Text.Trim(), CultureInfo.InvariantCulture);
                    dgvMFCHelium.CurrentCell.Value = null;
                    dgvMFCHelium.CurrentCell.Value = value;
                }
            }
            catch (FormatException)
            {
                return;
            }

            // The flags are set by CellValueChanged, including the event forced by the
            // null-then-value write above, so a grid whose only change was a pending edit is still
            // sent.
            if (this.tempTableModified)
            {
                SetDoubleArraySet(ref this.arrayTemps, ref this.dgvTemperature);
            }

            if (this.mfcHeliumModified)
            {
                SetDoubleArraySet(ref this.arrayMFCHelium, ref this.dgvMFCHelium);
            }

            if (this.mfcNitrogenModified)
            {
                SetDoubleArraySet(ref this.arrayMFCNitrogen, ref this.dgvMFCNitrogen);
            }
        }

        /// <summary>
        /// Builds a table from the grid in two passes over the first Points.max rows, sends it with
        /// a set command and reloads the grid from the instrument. The first pass counts usable
        /// rows so the arrays can be sized exactly, and the second pass copies those rows in order.
        /// A row is usable when both cells parse as numbers that are non-zero for the temperature
        /// grid, or both positive for the other grids. Empty or unparsable rows are skipped.
        /// </summary>
        private void SetDoubleArraySet(ref TADoubleArraySet arraySet, ref System.Windows.Forms.DataGridView dgv)
        {
            // Grids without a remote method are left untouched.
            if (String.IsNullOrEmpty(getMethodName(dgv)))
                return;
            arraySet.Points.value = 0;
            for (int row = 0; row < arraySet.Points.max; row++)
            {
                try
                {
                    if (dgv.Rows[row].Cells[0].Value != null && dgv.Rows[row].Cells[1].Value != null)
                    {
                        double Measured = Convert.ToDouble(Convert.ToString(dgv.Rows[row].Cells[0].Value, CultureInfo.InvariantCulture).Trim(), CultureInfo.InvariantCulture);
                        double Correct = Convert.ToDouble(Convert.ToString(dgv.Rows[row].Cells[1].Value, CultureInfo.InvariantCulture).Trim(), CultureInfo.InvariantCulture);

                        // Example for the temperature grid: rows (-50, -48.5), (0, 3) and (200,
                        // 201.2) count 2, because the row containing a zero is skipped. In the
                        // other grids, a negative value also excludes a row.
                        if ((dgv.Name == "dgvTemperature") && ((Measured != 0) && (Correct != 0)))
                            arraySet.Points.value++;
                        else if ((Measured > 0) && (Correct > 0))
                            arraySet.Points.value++;
                    }
                }
                catch (FormatException)
                {}
            }

            // With no usable rows the arrays are not rebuilt, so the set keeps its earlier
            // Measured and Correct arrays while Points.value is 0.
            if (arraySet.Points.value > 0)
            {
                arraySet.Measured = new TADoubleSet[arraySet.Points.value];
                arraySet.Correct = new TADoubleSet[arraySet.Points.value];

                int point = 0;
                for (int ind = 0; ind < arraySet.Points.max; ind++)
                {
                    double Measured = 0;
                    double Correct = 0;

                    try
                    {
                        if (dgv.Rows[ind].Cells[0].Value != null && dgv.Rows[ind].Cells[1].Value != null)
                        {
                            Measured = Convert.ToDouble(Convert.ToString(dgv.Rows[ind].Cells[0].Value, CultureInfo.InvariantCulture).Trim(), CultureInfo.InvariantCulture);
                            Correct = Convert.ToDouble(Convert.ToString(dgv.Rows[ind].Cells[1].Value, CultureInfo.InvariantCulture).Trim(), CultureInfo.InvariantCulture);
                        }
                    }
                    catch (FormatException)
                    {}

                    // Must accept the same rows as the counting pass, or point would run past the
                    // arrays sized from Points.value. If Correct fails to parse after Measured
                    // succeeds, Correct stays 0 and the row is rejected here, just as in the first
                    // pass.
                    if (((dgv.Name == "dgvTemperature") && ((Measured!=0) && (Correct!=0))) || ((Measured > 0) && (Correct > 0)))
                    {
                        arraySet.Measured[point] = new TADoubleSet(Measured);
                        arraySet.Correct[point] = new TADoubleSet(Correct);
                        point++;
                    }
                }
            }

            string MethodName = getMethodName(dgv);
            // The set is replaced by the instrument's reply, and fillAList then replaces it again
            // with a fresh read; the ref parameter makes both replacements reach the caller's
            // field.
            arraySet = CastTo<TADoubleArraySet>.From(TAXmlRpcProxyBase.CallRemoteMethod(MethodName,
                                                    typeof(TADoubleArraySet),
                                                    accessor.Startup,
                                                    TACommandType.TASET_VALUE,
                                                    arraySet));
            fillAList(ref arraySet, ref dgv);
        }

        /// <summary>
        /// Ignores changes while the form is hidden, such as the dialog's initial fill, so only
        /// later writes mark a table modified and enable Apply.
        /// </summary>
        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!this.Visible)
                return;

            if (sender is DataGridView dgv)
            {
                string Name = dgv.Name;
                if (Name == "dgvTemperature")
                    this.tempTableModified = true;
                else if (Name=="dgvMFCHelium")
                    this.mfcHeliumModified = true;
                else if (Name == "dgvMFCNitrogen")
                    this.mfcNitrogenModified = true;
            }

            this.btnApply.Enabled = true;
        }

        private void fillLists()
        {
                fillAList(ref this.arrayTemps, ref this.dgvTemperature);
                fillAList(ref this.arrayMFCHelium, ref this.dgvMFCHelium);
                fillAList(ref this.arrayMFCNitrogen, ref this.dgvMFCNitrogen);
            // Apply starts out disabled after a fill; when the form is already visible, the fill
            // itself may have enabled it through CellValueChanged.
            this.btnApply.Enabled = false;
        }

        /// <summary>
        /// Reads the table with a get command and rebuilds the grid with Points.max rows, filling
        /// only the first Points.value. For example, max 10 and value 3 give rows 0 to 2 filled and
        /// rows 3 to 9 blank for new points. A null reply or a max of 0 leaves the grid empty.
        /// </summary>
        private void fillAList(ref TADoubleArraySet arraySet,ref System.Windows.Forms.DataGridView dgv)
        {
            string MethodName = getMethodName(dgv);
            if (String.IsNullOrEmpty(MethodName))
                return;

            arraySet = CastTo<TADoubleArraySet>.From(TAXmlRpcProxyBase.CallRemoteMethod(MethodName,
                                                    typeof(TADoubleArraySet),
                                                    accessor.Startup,
                                                    TACommandType.TAGET_VALUE,
                                                    null));

            dgv.Rows.Clear();
            if (arraySet != null && arraySet.Points.max > 0)
            {
                dgv.Rows.Add(arraySet.Points.max);
                for (int ind = 0; ind < arraySet.Points.value; ind++)
                {
                    // Written with the invariant culture so SetDoubleArraySet can parse the text
                    // back the same way.
                    dgv.Rows[ind].Cells[0].Value = arraySet.Measured[ind].value.ToString(CultureInfo.InvariantCulture);
                    dgv.Rows[ind].Cells[1].Value = arraySet.Correct[ind].value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Only the temperature grid maps to a remote method; any other grid name yields an empty
        /// string, which the callers treat as a reason to return early.
        /// </summary>
        private string getMethodName(System.Windows.Forms.DataGridView dgv)
        {
            string MethodName = "";

            if (dgv.Name.ToString(CultureInfo.InvariantCulture) == "dgvTemperature")
                MethodName = "Instrument.Transducer.Calibration.Table";

            return MethodName;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabPage tabPageMFCHelium;
        private System.Windows.Forms.TabPage tabPageTemperature;
        private System.Windows.Forms.TabControl tabTables;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnRestore;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.BindingSource tADoubleArraySetBindingSource;
        private System.Windows.Forms.DataGridView dgvTemperature;
        private System.Windows.Forms.DataGridView dgvMFCHelium;
        private System.Windows.Forms.TabPage tabPageMFCNitrogen;
        private System.Windows.Forms.DataGridView dgvMFCNitrogen;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn ObservedTemperature;
        private System.Windows.Forms.DataGridViewTextBoxColumn CorrectedTemperature;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripBtnReset;
        private System.Windows.Forms.ToolStripButton toolStripButtonRestore;
        private System.Windows.Forms.ToolStripButton toolStripButtonApply;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All three grids send CellValueChanged to OnCellValueChanged. Reset, Restore and Apply
        /// each share a handler with their toolbar button, and Apply and Close serve as the form's
        /// accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationTablesForm));
            this.tabPageMFCHelium = new System.Windows.Forms.TabPage();
            this.dgvMFCHelium = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageTemperature = new System.Windows.Forms.TabPage();
            this.dgvTemperature = new System.Windows.Forms.DataGridView();
            this.ObservedTemperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CorrectedTemperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabTables = new System.Windows.Forms.TabControl();
            this.tabPageMFCNitrogen = new System.Windows.Forms.TabPage();
            this.dgvMFCNitrogen = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnRestore = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tADoubleArraySetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripBtnReset = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRestore = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonApply = new System.Windows.Forms.ToolStripButton();
            this.tabPageMFCHelium.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMFCHelium)).BeginInit();
            this.tabPageTemperature.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTemperature)).BeginInit();
            this.tabTables.SuspendLayout();
            this.tabPageMFCNitrogen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMFCNitrogen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tADoubleArraySetBindingSource)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageMFCHelium
            // 
            this.tabPageMFCHelium.Controls.Add(this.dgvMFCHelium);
            resources.ApplyResources(this.tabPageMFCHelium, "tabPageMFCHelium");
            this.tabPageMFCHelium.Name = "tabPageMFCHelium";
            this.tabPageMFCHelium.UseVisualStyleBackColor = true;
            // 
            // dgvMFCHelium
            // 
            this.dgvMFCHelium.AllowUserToAddRows = false;
            this.dgvMFCHelium.AllowUserToDeleteRows = false;
            this.dgvMFCHelium.AllowUserToOrderColumns = true;
            this.dgvMFCHelium.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvMFCHelium.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvMFCHelium.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvMFCHelium.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMFCHelium.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            resources.ApplyResources(this.dgvMFCHelium, "dgvMFCHelium");
            this.dgvMFCHelium.Name = "dgvMFCHelium";
            this.dgvMFCHelium.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellValueChanged);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.FillWeight = 101.5228F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.FillWeight = 98.47716F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // tabPageTemperature
            // 
            this.tabPageTemperature.Controls.Add(this.dgvTemperature);
            resources.ApplyResources(this.tabPageTemperature, "tabPageTemperature");
            this.tabPageTemperature.Name = "tabPageTemperature";
            this.tabPageTemperature.UseVisualStyleBackColor = true;
            // 
            // dgvTemperature
            // 
            this.dgvTemperature.AllowUserToAddRows = false;
            this.dgvTemperature.AllowUserToDeleteRows = false;
            this.dgvTemperature.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvTemperature.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvTemperature.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvTemperature.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTemperature.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ObservedTemperature,
            this.CorrectedTemperature});
            resources.ApplyResources(this.dgvTemperature, "dgvTemperature");
            this.dgvTemperature.Name = "dgvTemperature";
            this.dgvTemperature.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellValueChanged);
            // 
            // ObservedTemperature
            // 
            this.ObservedTemperature.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ObservedTemperature, "ObservedTemperature");
            this.ObservedTemperature.Name = "ObservedTemperature";
            // 
            // CorrectedTemperature
            // 
            this.CorrectedTemperature.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.CorrectedTemperature, "CorrectedTemperature");
            this.CorrectedTemperature.Name = "CorrectedTemperature";
            // 
            // tabTables
            // 
            this.tabTables.Controls.Add(this.tabPageTemperature);
            this.tabTables.Controls.Add(this.tabPageMFCNitrogen);
            this.tabTables.Controls.Add(this.tabPageMFCHelium);
            resources.ApplyResources(this.tabTables, "tabTables");
            this.tabTables.Name = "tabTables";
            this.tabTables.SelectedIndex = 0;
            // 
            // tabPageMFCNitrogen
            // 
            this.tabPageMFCNitrogen.Controls.Add(this.dgvMFCNitrogen);
            resources.ApplyResources(this.tabPageMFCNitrogen, "tabPageMFCNitrogen");
            this.tabPageMFCNitrogen.Name = "tabPageMFCNitrogen";
            this.tabPageMFCNitrogen.UseVisualStyleBackColor = true;
            // 
            // dgvMFCNitrogen
            // 
            this.dgvMFCNitrogen.AllowUserToAddRows = false;
            this.dgvMFCNitrogen.AllowUserToDeleteRows = false;
            this.dgvMFCNitrogen.AllowUserToOrderColumns = true;
            this.dgvMFCNitrogen.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvMFCNitrogen.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvMFCNitrogen.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvMFCNitrogen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMFCNitrogen.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            resources.ApplyResources(this.dgvMFCNitrogen, "dgvMFCNitrogen");
            this.dgvMFCNitrogen.Name = "dgvMFCNitrogen";
            this.dgvMFCNitrogen.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellValueChanged);
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.toolTip1.SetToolTip(this.btnReset, resources.GetString("btnReset.ToolTip"));
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.OnReset);
            // 
            // btnRestore
            // 
            resources.ApplyResources(this.btnRestore, "btnRestore");
            this.btnRestore.Name = "btnRestore";
            this.toolTip1.SetToolTip(this.btnRestore, resources.GetString("btnRestore.ToolTip"));
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.OnRestore);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.toolTip1.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip"));
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.OnClose);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.toolTip1.SetToolTip(this.btnApply, resources.GetString("btnApply.ToolTip"));
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.OnApply);
            // 
            // tADoubleArraySetBindingSource
            // 
            this.tADoubleArraySetBindingSource.DataSource = typeof(TADoubleArraySet);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtnReset,
            this.toolStripButtonRestore,
            this.toolStripButtonApply});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripBtnReset
            // 
            this.toolStripBtnReset.Image = CalroVex.ThermalResources.Properties.Resources.document_plain_new;
            resources.ApplyResources(this.toolStripBtnReset, "toolStripBtnReset");
            this.toolStripBtnReset.Name = "toolStripBtnReset";
            this.toolStripBtnReset.Click += new System.EventHandler(this.OnReset);
            // 
            // toolStripButtonRestore
            // 
            this.toolStripButtonRestore.Image = CalroVex.ThermalResources.Properties.Resources.text_binary;
            resources.ApplyResources(this.toolStripButtonRestore, "toolStripButtonRestore");
            this.toolStripButtonRestore.Name = "toolStripButtonRestore";
            this.toolStripButtonRestore.Click += new System.EventHandler(this.OnRestore);
            // 
            // toolStripButtonApply
            // 
            this.toolStripButtonApply.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonApply.Image = CalroVex.ThermalResources.Properties.Resources.data_ok;
            resources.ApplyResources(this.toolStripButtonApply, "toolStripButtonApply");
            this.toolStripButtonApply.Name = "toolStripButtonApply";
            this.toolStripButtonApply.Click += new System.EventHandler(this.OnApply);
            // 
            // CalibrationTablesForm
            // 
            this.AcceptButton = this.btnApply;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.tabTables);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationTablesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabPageMFCHelium.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMFCHelium)).EndInit();
            this.tabPageTemperature.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTemperature)).EndInit();
            this.tabTables.ResumeLayout(false);
            this.tabPageMFCNitrogen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMFCNitrogen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tADoubleArraySetBindingSource)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
#pragma warning restore CA1812
#pragma warning restore IDE1006
