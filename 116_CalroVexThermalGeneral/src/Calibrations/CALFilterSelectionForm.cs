/*
 * Shows a dialog that narrows a list of calibrations with a small SQL-like filter fragment and can
 * delete the calibrations the user checks. The constructor stores the calibration type and the
 * incoming filter, turns that filter back into radio button and combo box settings, then loads the
 * list. Each radio click, combo change or date change rebuilds Filter and reloads the list through
 * CalibrationAccessor. Delete builds one delete statement per checked row from the row's Tag,
 * reports how many rows went, then closes with OK so the caller can read Filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.Utils;

using CalroVex.ThermalResources.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.ThermalGeneral.Calibrations
{
	public class CalFilterSelectionForm : Form
	{
		/// <summary>
		/// Filter is assigned before InitializeComponent, and SetFiltersConrols runs after it,
		/// because the controls it sets only exist once InitializeComponent has created them.
		/// </summary>
		public CalFilterSelectionForm(string calType, string existingFilter)
		{
			this.calType = calType;
			this.Filter = existingFilter;
			InitializeComponent();
			this.SetFiltersConrols(this.Filter);
			this.fillList();
		}

		/// <summary>
		/// Reads back the three fragment shapes the change handlers write. Example: " limit 10 "
		/// trims to "limit 10" and splits on spaces into two parts, so cmbRecords shows "10". A
		/// non-empty filter that matches no shape leaves every radio button unchecked.
		/// </summary>
		private void SetFiltersConrols(string filter)
		{
			if (String.IsNullOrEmpty(filter))
			{
				rbtAllRecords.Checked = true;
				return;
			}
			if (filter.IndexOf("limit ", StringComparison.Ordinal) >= 0)
			{
				string[] srtlist = filter.Trim().Split(' ');
				if (srtlist.Length == 2)
				{
					rbtRecords.Checked = true;
					cmbRecords.Text = srtlist[1];
				}
			}
			else if (filter.IndexOf("(datetime >= current_date - ", StringComparison.Ordinal) > 0)
			{
				string[] srtlist = filter.Trim().Split('-');
				if (srtlist.Length == 2)
				{
					rbtDays.Checked = true;
					string settingtext = srtlist[1].TrimEnd(')').Trim();
					cmbDays.Text = settingtext;
				}
			}
			else if (filter.IndexOf(" datetime >= '", StringComparison.Ordinal) >= 0)
			{
				string[] srtlist = filter.Trim().Split('\'');
				if (srtlist.Length > 2)
				{
					rbtAfterDate.Checked = true;
					DateTime settingtime;
					if (DateTime.TryParse(srtlist[1], out settingtime))
					{
						dateTimePicker1.Value = settingtime;
					}
				}
			}
		}

		/// <summary>
		/// Column 1 of each result row is the row's text and column 2 its subitem. The Tag holds
		/// the value GetDeletionSQLString compares: column 0, except for the weight type, which
		/// stores column 1 with " - " turned into a single space.
		/// </summary>
		private void fillList()
		{
			listView1.Items.Clear();
			string[,] calitemlist = CalibrationAccessor.GetCalibrationGuidsByType(iiAccessor.GetInstAccessor().Startup.InstSerial, calType, Filter);
			int loopTo = calitemlist.GetLength(0);
			for (int i = 0; i < loopTo; i++)
			{
				var li = listView1.Items.Add(calitemlist[i, 1]);
				li.Tag = calitemlist[i, calType == "TGA.CalibrationTypes.Weight" ? 1 : 0].Replace(" - ", " ");
				li.SubItems.Add(calitemlist[i, 2]);
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// ItemCheck fires before the checked state changes, so CheckedItems still holds the old
		/// set. Example: one item is checked and is now being unchecked, so the count is 1 and
		/// NewValue is Unchecked, which disables Delete.
		/// </summary>
		private void ListView1OnItemCheck(object sender, ItemCheckEventArgs itemCheckEventArgs)
		{
			btnDelete.Enabled = listView1.CheckedItems.Count > 1 || itemCheckEventArgs.NewValue == CheckState.Checked;
		}

		/// <summary>
		/// All three inputs are disabled first, and then only the one for the clicked button is
		/// enabled. The change handlers are called directly because setting SelectedIndex to a
		/// value it already holds raises no change event, and the filter would otherwise keep its
		/// old value.
		/// </summary>
		private void OnRedioButtonClicked(object sender, EventArgs e)
		{
			var control = sender as Control;
			if (control != null)
			{
				string name = control.Name;
				cmbDays.Enabled = false;
				cmbRecords.Enabled = false;
				dateTimePicker1.Enabled = false;
				switch (name)
				{
					case "rbtAllRecords":
						this.Filter = String.Empty;
						this.fillList();
						break;
					case "rbtRecords":
						cmbRecords.Enabled = true;
						if (cmbRecords.SelectedIndex < 0) cmbRecords.SelectedIndex = 0;
						cmbRecords_SelectedIndexChanged(cmbRecords, EventArgs.Empty);
						break;
					case "rbtDays":
						cmbDays.Enabled = true;
						if (cmbDays.SelectedIndex < 0) cmbDays.SelectedIndex = 0;
						cmbDays_SelectedIndexChanged(cmbDays, EventArgs.Empty);
						break;
					case "rbtAfterDate":
						this.dateTimePicker1.Enabled = true;
						// The latest date the picker allows is seven days before now.
						this.dateTimePicker1.MaxDate = DateTime.Now.AddDays(-7);
						dateTimePicker1_ValueChanged(dateTimePicker1, EventArgs.Empty);
						break;
				}
			}
		}

		private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
		{
			// The date is formatted as an ISO date so it reads the same in every culture.
			this.Filter = String.Format(" datetime >= '{0}' ", dateTimePicker1.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
			this.fillList();
		}

		private void cmbRecords_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The spaces around the fragment let SetFiltersConrols trim it and split on single
			// spaces into exactly two parts.
			this.Filter = String.Format(" limit {0} ", cmbRecords.Text);
			this.fillList();
		}

		private void cmbDays_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The day count must be the only text after the '-', because SetFiltersConrols splits
			// on that character to read the count back.
			this.Filter = String.Format(" (datetime >= current_date - {0}) ", cmbDays.Text);
			this.fillList();
		}

		/// <summary>
		/// If a delete or GetCalTableName throws, the loop stops, but the finally block still
		/// reports the number deleted so far. The plural message is used only above one, so 0 and 1
		/// both use the singular one. The form then closes with OK by way of btnSave_Click.
		/// </summary>
		private void btnDelete_Click(object sender, EventArgs e)
		{
			int numDeleted = 0;
			Cursor = Cursors.WaitCursor;

			try
			{
				foreach (ListViewItem li in listView1.CheckedItems)
				{
					if (!String.IsNullOrEmpty(li.Tag as string))
					{
						string deletionSQStr = GetDeletionSQLString(li.Tag as string);
						numDeleted += CalibrationAccessor.DeleteCalibrationRecord(deletionSQStr);
					}
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10711, ex.Message, ex, false);

			}
			finally
			{
				var messageText = string.Format(numDeleted > 1 ? Resources.NumofRecordsDeleted : Resources.NumofRecordDeleted, numDeleted);
				TAMessageBox.Show(this, Resources.DeleteCalRecords, messageText,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Information, 
					() => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().
						Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().
						ThermalGeneral_Calibrations_CalFilterSelectionForm_PromptDeleteCalibrationRecords());
				Cursor = Cursors.Default;
			}

			this.btnSave_Click(btnSave, EventArgs.Empty);
		}

		/// <summary>
		/// Single quotes in the ID are doubled before they go into the SQL, so "a'b" becomes
		/// "a''b". The weight table is matched on its datetime formatted as text, not on
		/// calibrationguid.
		/// </summary>
		private string GetDeletionSQLString(string calibrationID)
		{
			string tableName = GetCalTableName(calType);
			string safeCalibrationID = (calibrationID ?? string.Empty).Replace("'", "''");
			string deletionSQStr = $"delete from {tableName} where calibrationguid = '{safeCalibrationID}'";
			if (tableName == "tgaweightcalibration")
			{
				deletionSQStr = $"delete from {tableName} where (to_char(datetime, 'FMMM/FMDD/YYYY FMHH12:MI:SS AM') = '{safeCalibrationID}')";
			}
			return deletionSQStr;
		}

		/// <summary>
		/// Maps the five DSC types to one table and each of the two TGA types to its own table. Any
		/// other type throws ArgumentOutOfRangeException, which btnDelete_Click catches and
		/// reports.
		/// </summary>
		[Localizable(false)]
		private static string GetCalTableName(string calType)
		{
			switch (calType)
			{
				case "DSC.CalibrationTypes.TZero":
				case "DSC.CalibrationTypes.Temperature":
				case "DSC.CalibrationTypes.KCell":
				case "DSC.CalibrationTypes.StdHeatCapacity":
				case "DSC.ModulatedTypes.RevHeatCapacity":
					return "dsccalibration";

				case "TGA.CalibrationTypes.Weight":
					return "tgaweightcalibration";

				case "TGA.CalibrationTypes.CuriePoint":
					return "tgacalibration";

				default:
					throw new ArgumentOutOfRangeException(nameof(calType));
			}
		}

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbtAllRecords;
		private System.Windows.Forms.RadioButton rbtAfterDate;
		private System.Windows.Forms.RadioButton rbtDays;
		private System.Windows.Forms.RadioButton rbtRecords;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader CalDate;
		private System.Windows.Forms.ColumnHeader Description;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.ComboBox cmbDays;
		private System.Windows.Forms.ComboBox cmbRecords;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		/// <summary>
		/// Holds the calibration type passed to the constructor; it chooses which calibrations
		/// fillList loads, which column goes into each Tag, and which table is deleted from.
		/// </summary>
		[Localizable(false)]
		private readonly string calType;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnDelete;
		private Label label1;
		private Panel panelContent;
		private Panel panelHeader;
		private PictureBox pictureHeader;
		private Label labelHeader;
		private Button buttonClose;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The radio buttons are wired to Click rather than CheckedChanged, so OnRedioButtonClicked
		/// runs once for each user click.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CalFilterSelectionForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.cmbDays = new System.Windows.Forms.ComboBox();
			this.cmbRecords = new System.Windows.Forms.ComboBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.rbtAllRecords = new System.Windows.Forms.RadioButton();
			this.rbtAfterDate = new System.Windows.Forms.RadioButton();
			this.rbtDays = new System.Windows.Forms.RadioButton();
			this.rbtRecords = new System.Windows.Forms.RadioButton();
			this.listView1 = new System.Windows.Forms.ListView();
			this.CalDate = new System.Windows.Forms.ColumnHeader();
			this.Description = new System.Windows.Forms.ColumnHeader();
			this.btnDelete = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.panelContent = new System.Windows.Forms.Panel();
			this.panelHeader = new System.Windows.Forms.Panel();
			this.pictureHeader = new System.Windows.Forms.PictureBox();
			this.labelHeader = new System.Windows.Forms.Label();
			this.buttonClose = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.panelHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.dateTimePicker1);
			this.groupBox1.Controls.Add(this.cmbDays);
			this.groupBox1.Controls.Add(this.cmbRecords);
			this.groupBox1.Controls.Add(this.btnSave);
			this.groupBox1.Controls.Add(this.rbtAllRecords);
			this.groupBox1.Controls.Add(this.rbtAfterDate);
			this.groupBox1.Controls.Add(this.rbtDays);
			this.groupBox1.Controls.Add(this.rbtRecords);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// dateTimePicker1
			// 
			resources.ApplyResources(this.dateTimePicker1, "dateTimePicker1");
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
			// 
			// cmbDays
			// 
			this.cmbDays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbDays, "cmbDays");
			this.cmbDays.FormattingEnabled = true;
			this.cmbDays.Items.AddRange(new object[] {
            resources.GetString("cmbDays.Items"),
            resources.GetString("cmbDays.Items1"),
            resources.GetString("cmbDays.Items2"),
            resources.GetString("cmbDays.Items3"),
            resources.GetString("cmbDays.Items4"),
            resources.GetString("cmbDays.Items5"),
            resources.GetString("cmbDays.Items6")});
			this.cmbDays.Name = "cmbDays";
			this.cmbDays.SelectedIndexChanged += new System.EventHandler(this.cmbDays_SelectedIndexChanged);
			// 
			// cmbRecords
			// 
			this.cmbRecords.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbRecords, "cmbRecords");
			this.cmbRecords.FormattingEnabled = true;
			this.cmbRecords.Items.AddRange(new object[] {
            resources.GetString("cmbRecords.Items"),
            resources.GetString("cmbRecords.Items1"),
            resources.GetString("cmbRecords.Items2"),
            resources.GetString("cmbRecords.Items3"),
            resources.GetString("cmbRecords.Items4")});
			this.cmbRecords.Name = "cmbRecords";
			this.cmbRecords.SelectedIndexChanged += new System.EventHandler(this.cmbRecords_SelectedIndexChanged);
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.BackColor = System.Drawing.SystemColors.Control;
			this.btnSave.Name = "btnSave";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// rbtAllRecords
			// 
			resources.ApplyResources(this.rbtAllRecords, "rbtAllRecords");
			this.rbtAllRecords.Name = "rbtAllRecords";
			this.rbtAllRecords.UseVisualStyleBackColor = true;
			this.rbtAllRecords.Click += new System.EventHandler(this.OnRedioButtonClicked);
			// 
			// rbtAfterDate
			// 
			resources.ApplyResources(this.rbtAfterDate, "rbtAfterDate");
			this.rbtAfterDate.Name = "rbtAfterDate";
			this.rbtAfterDate.UseVisualStyleBackColor = true;
			this.rbtAfterDate.Click += new System.EventHandler(this.OnRedioButtonClicked);
			// 
			// rbtDays
			// 
			resources.ApplyResources(this.rbtDays, "rbtDays");
			this.rbtDays.Name = "rbtDays";
			this.rbtDays.UseVisualStyleBackColor = true;
			this.rbtDays.Click += new System.EventHandler(this.OnRedioButtonClicked);
			// 
			// rbtRecords
			// 
			resources.ApplyResources(this.rbtRecords, "rbtRecords");
			this.rbtRecords.Name = "rbtRecords";
			this.rbtRecords.UseVisualStyleBackColor = true;
			this.rbtRecords.Click += new System.EventHandler(this.OnRedioButtonClicked);
			// 
			// listView1
			// 
			this.listView1.CheckBoxes = true;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CalDate,
            this.Description});
			this.listView1.GridLines = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.Name = "listView1";
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// CalDate
			// 
			resources.ApplyResources(this.CalDate, "CalDate");
			// 
			// Description
			// 
			resources.ApplyResources(this.Description, "Description");
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.BackColor = System.Drawing.SystemColors.Control;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// panelContent
			// 
			this.panelContent.BackColor = System.Drawing.SystemColors.Window;
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Controls.Add(this.btnDelete);
			this.panelContent.Controls.Add(this.label1);
			this.panelContent.Controls.Add(this.listView1);
			resources.ApplyResources(this.panelContent, "panelContent");
			this.panelContent.Name = "panelContent";
			// 
			// panelHeader
			// 
			this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.panelHeader, "panelHeader");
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
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.UseVisualStyleBackColor = true;
			// 
			// CalFilterSelectionForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.buttonClose;
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.panelContent);
			this.Controls.Add(this.panelHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CalFilterSelectionForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.panelHeader.ResumeLayout(false);
			this.panelHeader.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The caller reads this after the dialog closes; an empty value means all records.
		/// </summary>
		public string Filter { get; private set; }
	}
}
