namespace CalroVex.CommonComponents.TartUI.Panels
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.InstrumentAresG2;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.CommonComponents.TartUI.Calibration;
	using CalroVex.CommonComponents.TartUI.Properties;
	using CalroVex.Utils;

	public class TempOffsetRev2Panel : TartPanel
	{
		public const string KeyStr = "TempOffsetPanel";
		#region Members
		private int iOffsetSize = -1;                       //   number of entries in the offsets and temps array.
		private bool inTableChange = false;
		private readonly char[] delim = { '|' };
		TempTableRev2Type tttLast;

		List<TempTableRev2Type> ttList;
		private readonly TempOffsetHelper toh;
		private readonly ITartInstrument tartInstr;

		// These arrays are used to store the data in intermediate form between the grid view and the instrument object.	
		private float[] actTemps;
		private float[] measOffsets;
		private float[] obsTemps;

		private bool bValidateFlag;
		private bool bDirtyFlag;
		private bool bBtnDirtyFlag;
		private bool bAllowCellValidation;

		// column indices
		private const int iActCol = 0;
		private const int iObsCol = 1;
		private const int iOffCol = 2;
		#endregion

		#region Constructor
		public TempOffsetRev2Panel(ITartInstrument instr, DocTabBase docTab)
			: base(KeyStr, instr.SuperTart, instr.TartUI, null)
		{
			tartInstr = instr;
			toh = new TempOffsetHelper(instr);

			InitializeComponent();
			// fill select combo box for the kind of temperature device is going to be displayed with the temp offset table
			fillTempDeviceCombo();
			// Setting the index raises onTempDeviceComboChng, which refills the table list and
			// loads its first table.
			tempDeviceCombo.SelectedIndex = (int)toh.ActiveDevice;
			tttLast = ttList[0];

			docTab.Leave += docTab_Leave;
			// The instrument stays marked busy for as long as the panel is connected; disconnect
			// clears it.
			instr.IsBusy = true;
		}

		private void ToTart()
		{
			// Writes are suppressed while a table is being loaded, because filling the grid and
			// setting the checkbox raise the same events as user edits.
			if ((bDirtyFlag || bBtnDirtyFlag) && !inTableChange)
				tableToTart(tttLast);
		}
		#endregion
		private void docTab_Leave(object sender, EventArgs e)
		{
		}
		#region Disconnect
		protected override void disconnect()
		{
			tartInstr.IsBusy = false;
			base.disconnect();
		}
		#endregion
		#region Minion Methods
		// on the offset table combo box value changed
		// read the selected table from the instrument object and show it in the grid
		private void onOffsetTableChange(object sender, EventArgs e)
		{
			inTableChange = true;
			int i = tempTblSetCombo.SelectedIndex;
			TempTableRev2Type ttt = ttList[i];
			tartToTable(ttt);
			// tttLast is updated only after the load, so any write raised during it would still
			// target the previous table.
			tttLast = ttt;
			inTableChange = false;
		}

		/// <summary>
		/// Read the temperatures and offsets of the table from the instrument object, calculate the observed temperatures
		/// and fill the grid with the non-zero entries.
		/// </summary>
		/// <param name="ttt"></param>
		private void tartToTable(TempTableRev2Type ttt)
		{
			actTemps = toh.GetMeas(ttt, 0);
			measOffsets = toh.GetOfst(ttt, 0);
			iOffsetSize = actTemps.Length;
			obsTemps = new float[iOffsetSize];

			// calculate obsTemps from measOffsets
			for (int i = 0; i < iOffsetSize; i++)
				obsTemps[i] = actTemps[i] + measOffsets[i];

			// populate data grid
			bAllowCellValidation = false;
			dataGridView1.Rows.Clear();

			// count the non-zero rows
			int n = 0;
			// Rows whose actual temperature is zeroish count as empty, so grid row indices match
			// array indices only while the non-empty entries sit at the front of the arrays, as
			// tableToTart leaves them.
			for (int i = 0; i < iOffsetSize; i++)
			{
				if (actTemps[i].NotZeroish())
					n++;
			}
			if (n > 0)
			{
				dataGridView1.Rows.Add(n);
				n = 0;
				for (int i = 0; i < iOffsetSize; i++)
				{
					if (actTemps[i].NotZeroish())
					{
						dataGridView1[iActCol, n].Value = fmtCell(actTemps[i]);
						dataGridView1[iObsCol, n].Value = fmtCell(obsTemps[i]);
						dataGridView1[iOffCol, n].Value = fmtCell(measOffsets[i]);
						++n;
					}
				}
			}
			enableOffsetChk.Checked = toh.IsCorrOn(ttt, 0);
			bAllowCellValidation = true;
		}

		private void tableToTart(TempTableRev2Type ttt)
		{
			if (iOffsetSize > 0 && bDirtyFlag)
			{
				// compact the actTemps and measOffsets arrays to remove any intervening NaNs
				int n = dataGridView1.RowCount - (dataGridView1.AllowUserToAddRows ? 1 : 0);
				int m = 0;
				// copy valid points at the beginning of the list, and keep track of the number of valid points in m
				for (int i = 0; i < n; ++i)
				{
					// A row is kept only if both its actual temperature and its offset are
					// numbers; the observed value is not checked because it is derived from them.
					if (!float.IsNaN(actTemps[i]) && !float.IsNaN(measOffsets[i]))
					{
						actTemps[m] = actTemps[i];
						measOffsets[m] = measOffsets[i];
						++m;
					}
				}
				// fill the rest of the arrays with zeros
				for (int i = m; i < iOffsetSize; ++i)
				{
					actTemps[i] = 0f;
					measOffsets[i] = 0f;
				}
				// send the arrays to Tart
				toh.PutOfst(measOffsets, ttt, 0);
				toh.PutMeas(actTemps, ttt, 0);
			}
			// The dirty flag is cleared even when nothing was sent, e.g. when no table has been
			// loaded yet.
			bDirtyFlag = false;

			if (bBtnDirtyFlag)
			{
				bBtnDirtyFlag = false;
				toh.ToggleCorr(ttt, enableOffsetChk.Checked, 0);
			}
		}
		#endregion

		#region Event Handlers and helpers

		/// <summary>
		/// Row validation occurs when the row is about to change.
		/// i.e. when a row is deleted, or when a new row is added
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void onRowValidated(object sender, DataGridViewCellEventArgs e)
		{
			if (iOffsetSize > 0)
			{
				// Once the grid holds as many rows as the instrument table has entries, adding
				// more rows is blocked so row indices stay inside the arrays.
				if (dataGridView1.RowCount - (dataGridView1.AllowUserToAddRows ? 1 : 0) >= iOffsetSize)
				{
					// Changing AllowUserToAddRows removes the new-row placeholder and raises
					// RowsRemoved; the flag stops onRowRemoved from switching adding back on.
					bValidateFlag = true;      // keep onRowRemoved from allowing new rows again
					dataGridView1.AllowUserToAddRows = false; // remove the capability of adding new rows
					bValidateFlag = false;
				}
				ToTart();
			}
		}

		private void onRowRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
		{
			// Any removal not caused by onRowValidated frees a slot, so adding rows is allowed
			// again.
			if (!bValidateFlag)
				dataGridView1.AllowUserToAddRows = true;   // a row was removed by the user, so allow adding rows again
		}

		/// <summary>
		/// Cell validation occurs when the cell has been left.
		/// </summary>
		private void onCellValidated(object sender, DataGridViewCellEventArgs e)
		{
			if (!bAllowCellValidation)
				return;
			int c = e.ColumnIndex;
			int r = e.RowIndex;
			String s = dataGridView1[c, r].Value as string; // local variable because we're going to re-touch it
			float fres;
			// TryParse will set the float to zero, if s=="" which is not what we want.
			fres = Single.TryParse(s, out fres) ? fres : Single.NaN;
			dataGridView1[c, r].Value = fmtCell(fres);  // push it back into the cell
			switch (c)
			{
				case iActCol:
					// Only a real change sets the dirty flag, so leaving a cell untouched does not
					// trigger a write to the instrument.
					if (!actTemps[r].EqualishTo(fres))  // it really changed
						bDirtyFlag = true;
					actTemps[r] = fres;
					// Observed temperature is always derived as actual plus offset, e.g. actual
					// 37.000 with offset 0.250 gives observed 37.250.
					obsTemps[r] = actTemps[r] + measOffsets[r];
					dataGridView1[iObsCol, r].Value = fmtCell(obsTemps[r]);
					dataGridView1[iOffCol, r].Value = fmtCell(measOffsets[r]);
					break;
				case iObsCol:
					if (!obsTemps[r].EqualishTo(fres))  // it really changed
						bDirtyFlag = true;
					obsTemps[r] = fres;
					// Editing the observed column recomputes the offset and leaves the actual
					// temperature fixed, e.g. observed 36.800 against actual 37.000 gives offset
					// -0.200.
					measOffsets[r] = obsTemps[r] - actTemps[r];
					dataGridView1[iActCol, r].Value = fmtCell(actTemps[r]);
					dataGridView1[iOffCol, r].Value = fmtCell(measOffsets[r]);
					break;
				case iOffCol:
					if (!measOffsets[r].EqualishTo(fres))  // it really changed
						bDirtyFlag = true;
					measOffsets[r] = fres;
					obsTemps[r] = actTemps[r] + measOffsets[r];
					dataGridView1[iActCol, r].Value = fmtCell(actTemps[r]);
					dataGridView1[iObsCol, r].Value = fmtCell(obsTemps[r]);
					break;
			}
			ToTart();
		}
		private string fmtCell(float f)
		{
			return float.IsNaN(f) ? "" : DoubleFormatter.Format(f, DoubleFormatter.DoubleFormat.FixedPoint, 8, 3, false);
		}

		private void dump()
		{
			for (int i = 0; i < iOffsetSize; ++i)
			{
				if (actTemps[i] != 0f)
					System.Diagnostics.Trace.WriteLine("      " + i.ToString() + " " + actTemps[i].ToString() + " " + obsTemps[i].ToString() + " " + measOffsets[i].ToString());
			}
		}

		/// <summary>
		/// Clear all button has been pushed. Set all entries to NaN, set the offset correction button to off.
		/// </summary>
		private void onClearAll(object sender, EventArgs e)
		{
			for (int i = 0; i < iOffsetSize; ++i)
			{
				// NaN marks every entry as removed, so the compaction in tableToTart zeroes the
				// whole table.
				actTemps[i] = Single.NaN;
				obsTemps[i] = Single.NaN;
				measOffsets[i] = Single.NaN;
			}
			dataGridView1.Rows.Clear();
			bDirtyFlag = true;
			// Setting Checked raises onDoOffsetChk, which may already write before the explicit
			// tableToTart call below.
			enableOffsetChk.Checked = false;
			bBtnDirtyFlag = true;
			tableToTart(tttLast);
		}

		/// <summary>
		/// The offset correction enable/disable button has been pushed 
		/// </summary>
		private void onDoOffsetChk(object sender, EventArgs e)
		{
			bBtnDirtyFlag = true;
			ToTart();
		}

		/// <summary>
		/// Device type has been changed. 
		/// Clear the combo box for the table type and refill it with appropriate names.
		/// </summary>
		private void onTempDeviceComboChng(object sender, EventArgs e)
		{
			int i = tempDeviceCombo.SelectedIndex;
			TempDeviceSet device = (TempDeviceSet)i;
			fillTempTableSet(device);
		}

		/// <summary>
		/// fill select combo box for the kind of temperature device is going to be displayed with the temp offset table
		/// </summary>
		private void fillTempDeviceCombo()
		{
			int activeIdx = (int)toh.ActiveDevice;
			string devicelist = Properties.Resources.tempOffsetDeviceType;
			string[] devices = devicelist.Split(delim);
			tempDeviceCombo.Items.Clear();
			for (int i = 0; i < devices.Length; ++i)
			{
				string devstr = devices[i];
				// The active device is tagged in its label; combo indices map directly to
				// TempDeviceSet values.
				if (i == activeIdx)
				{
					devstr += " " + Properties.Resources.TempDeviceTypeActiveStr;
				}
				tempDeviceCombo.Items.Add(devstr);
			}
			fillTempTableSet(toh.ActiveDevice);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="tds"></param>
		private void fillTempTableSet(TempDeviceSet tds)
		{
			// fill entry combo box with appropriate table names, given the device set.
			ttList = toh.GetTables(tds);    // list of tables appropriate for this device
			tempTblSetCombo.Items.Clear();
			// address the resources by a reference to the master resource manager
			System.Resources.ResourceManager rm = CalroVex.CommonComponents.TartUI.Properties.Resources.ResourceManager;
			foreach (TempTableRev2Type t in ttList)    // list of strings for the combo box
			{
				// Table names come from resources keyed by the enum name; a missing key yields a
				// null item.
				string item = rm.GetString("TempOffset_" + t.ToString());
				tempTblSetCombo.Items.Add(item);
			}
			// select the first item in each list
			tempTblSetCombo.SelectedIndex = 0;
		}
		#endregion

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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TempOffsetRev2Panel));
			this.topPanel = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tempDeviceCombo = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.tempActCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tempMeasCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tempOffCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tempTblSetCombo = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.clearAllBtn = new System.Windows.Forms.Button();
			this.enableOffsetChk = new System.Windows.Forms.CheckBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.topPanel.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// topPanel
			// 
			resources.ApplyResources(this.topPanel, "topPanel");
			this.topPanel.Controls.Add(this.groupBox1);
			this.topPanel.Name = "topPanel";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.tableLayoutPanel1);
			this.groupBox1.Controls.Add(this.dataGridView1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// tempDeviceCombo
			// 
			this.tempDeviceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tempDeviceCombo.FormattingEnabled = true;
			this.tempDeviceCombo.Items.AddRange(new object[] {
            resources.GetString("tempDeviceCombo.Items"),
            resources.GetString("tempDeviceCombo.Items1"),
            resources.GetString("tempDeviceCombo.Items2"),
            resources.GetString("tempDeviceCombo.Items3"),
            resources.GetString("tempDeviceCombo.Items4"),
            resources.GetString("tempDeviceCombo.Items5"),
            resources.GetString("tempDeviceCombo.Items6"),
            resources.GetString("tempDeviceCombo.Items7"),
            resources.GetString("tempDeviceCombo.Items8"),
            resources.GetString("tempDeviceCombo.Items9"),
            resources.GetString("tempDeviceCombo.Items10"),
            resources.GetString("tempDeviceCombo.Items11"),
            resources.GetString("tempDeviceCombo.Items12"),
            resources.GetString("tempDeviceCombo.Items13"),
            resources.GetString("tempDeviceCombo.Items14")});
			resources.ApplyResources(this.tempDeviceCombo, "tempDeviceCombo");
			this.tempDeviceCombo.Name = "tempDeviceCombo";
			this.tempDeviceCombo.SelectedIndexChanged += new System.EventHandler(this.onTempDeviceComboChng);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.tempActCol,
            this.tempMeasCol,
            this.tempOffCol});
			resources.ApplyResources(this.dataGridView1, "dataGridView1");
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.onCellValidated);
			this.dataGridView1.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.onRowRemoved);
			this.dataGridView1.RowValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.onRowValidated);
			// 
			// tempActCol
			// 
			resources.ApplyResources(this.tempActCol, "tempActCol");
			this.tempActCol.Name = "tempActCol";
			this.tempActCol.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// tempMeasCol
			// 
			resources.ApplyResources(this.tempMeasCol, "tempMeasCol");
			this.tempMeasCol.Name = "tempMeasCol";
			this.tempMeasCol.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// tempOffCol
			// 
			resources.ApplyResources(this.tempOffCol, "tempOffCol");
			this.tempOffCol.Name = "tempOffCol";
			this.tempOffCol.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// tempTblSetCombo
			// 
			this.tempTblSetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tempTblSetCombo.FormattingEnabled = true;
			this.tempTblSetCombo.Items.AddRange(new object[] {
            resources.GetString("tempTblSetCombo.Items"),
            resources.GetString("tempTblSetCombo.Items1"),
            resources.GetString("tempTblSetCombo.Items2"),
            resources.GetString("tempTblSetCombo.Items3"),
            resources.GetString("tempTblSetCombo.Items4"),
            resources.GetString("tempTblSetCombo.Items5"),
            resources.GetString("tempTblSetCombo.Items6"),
            resources.GetString("tempTblSetCombo.Items7"),
            resources.GetString("tempTblSetCombo.Items8"),
            resources.GetString("tempTblSetCombo.Items9"),
            resources.GetString("tempTblSetCombo.Items10"),
            resources.GetString("tempTblSetCombo.Items11"),
            resources.GetString("tempTblSetCombo.Items12"),
            resources.GetString("tempTblSetCombo.Items13"),
            resources.GetString("tempTblSetCombo.Items14")});
			resources.ApplyResources(this.tempTblSetCombo, "tempTblSetCombo");
			this.tempTblSetCombo.Name = "tempTblSetCombo";
			this.tempTblSetCombo.SelectedIndexChanged += new System.EventHandler(this.onOffsetTableChange);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// clearAllBtn
			// 
			resources.ApplyResources(this.clearAllBtn, "clearAllBtn");
			this.clearAllBtn.Name = "clearAllBtn";
			this.clearAllBtn.UseVisualStyleBackColor = true;
			this.clearAllBtn.Click += new System.EventHandler(this.onClearAll);
			// 
			// enableOffsetChk
			// 
			resources.ApplyResources(this.enableOffsetChk, "enableOffsetChk");
			this.enableOffsetChk.Name = "enableOffsetChk";
			this.enableOffsetChk.UseVisualStyleBackColor = true;
			this.enableOffsetChk.CheckedChanged += new System.EventHandler(this.onDoOffsetChk);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tempDeviceCombo, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.enableOffsetChk, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.clearAllBtn, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.tempTblSetCombo, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// TempOffsetRev2Panel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.topPanel);
			this.Name = "TempOffsetRev2Panel";
			this.topPanel.ResumeLayout(false);
			this.topPanel.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel topPanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox tempTblSetCombo;
		private System.Windows.Forms.Button clearAllBtn;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.CheckBox enableOffsetChk;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.DataGridViewTextBoxColumn tempActCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn tempMeasCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn tempOffCol;
		private System.Windows.Forms.ComboBox tempDeviceCombo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
	}
}
