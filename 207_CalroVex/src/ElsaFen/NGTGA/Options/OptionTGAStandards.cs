using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

using CalroVex.ThermalGeneral;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ElsaFen.NGTGA.Options
{
	/// <summary>
	/// Implements the standards page under Tools->Options for the TGA
	/// </summary>
	
	public partial class OptionTGAStandards : UserControl, CalroVex.Utils.IOptionSubForm
	{
		private readonly TGAInstrument tga;
		readonly Font boldFont;
		readonly Font defFont;
		bool standardLoaded;

		const int iName = 0;
		const int iTmRef = 1;
		const int iBtnCol = 2;
		const int iDefaultCnt = 5;
		private DataGridTextBox dgtbHider = new DataGridTextBox();

		public OptionTGAStandards(TGAInstrument tga)
		{
			this.tga = tga;
			InitializeComponent();

			standardsGrid.EditMode = DataGridViewEditMode.EditOnEnter;
			// Computed once from the designer column widths, so the button column takes the rest
			// of the grid width. It does not follow later resizes of the grid.
			standardsGrid.Columns[iBtnCol].Width = standardsGrid.Width - standardsGrid.RowHeadersWidth - standardsGrid.Columns[iName].Width - standardsGrid.Columns[iTmRef].Width - 2;

			boldFont = new Font(standardsGrid.Font, FontStyle.Bold);
			defFont = new Font(standardsGrid.Font, FontStyle.Regular);
			Disposed += (s, e) => { boldFont.Dispose(); defFont.Dispose(); };

			// May be a little hackish, but it's useful to have this reference around in the nested panel.
			mainPanel.TGA = tga;
		}

		/// <summary>
		/// Not much to do in this version, provided solely to ensure that the options
		/// page wizard (TestOptionPageWizard) passes.  Some of the Form cstors require
		/// this cstor; otherwise, Activator.CreateInstance will throw an unhandled
		/// exception when run.
		/// </summary>
		public OptionTGAStandards()
		{
			InitializeComponent();
		}
		void setDirty()
		{
			tga.Standards.Dirty = true;
		}

		#region IOptionSubForm members

		public string ComboListString
		{
			get { return ThermalResources.Properties.Resources.TGAStandardsInformation; }
		}

		public Image PictureHeader
		{
			get { return ThermalResources.Properties.Resources.Computer; }
		}

		public string LabelHeader
		{
			get { return ThermalResources.Properties.Resources.TGAStandardsTitle; }
		}

		public Panel OptionForm
		{
			get
			{
				// Standards load only on the first request in each dialog session. The grid is
				// refilled on every request.
				if(!standardLoaded)
					tga.Standards.LoadSampleStandards();
				standardLoaded = true;
				fillStandards();
				return mainPanel;
			}
		}

		public void DialogClosed()
		{
			// Clearing the flag makes the next opening of the dialog reload the standards.
			standardLoaded = false;
		}

		#endregion IOptionSubForm members


		void fillStandards()
		{
			if(tga.StandardsItems != null)
			{
				// Rows follow dictionary enumeration order. updateCell and resetToReference find
				// items with ElementAt(iRow), so grid row index and enumeration position must stay
				// in step.
				standardsGrid.RowCount = tga.StandardsItems.Count;
				int i = 0;
				foreach(var ssi in tga.StandardsItems.Values)
				{
					fillRow(i++, ssi);
				}
			}
		}

		float getTm(SampleStandardItem ssi, out bool userOverride)
		{
			// Exact float comparison: any difference from the default, however small, counts as an
			// override.
			userOverride = !ssi.UserTemperature.Equals(ssi.DefaultTemperature);
			return userOverride ? ssi.UserTemperature : ssi.DefaultTemperature;
		}

		float getHf(SampleStandardItem ssi, out bool userOverride)
		{
			userOverride = !ssi.UserHf.Equals(ssi.DefalutHf);
			return userOverride ? ssi.UserHf : ssi.DefalutHf;
		}

		bool isUserRow(SampleStandardItem standard)
		{
			// Any name containing this text is treated as built-in, including a user name that
			// contains it.
			return !standard.NameID.Contains("Trios.TGA.Standard.");
		}

		void fillRow(int iRow, SampleStandardItem ssi, bool setReadOnly = true)
		{
			// Update data display.

			bool isUser = isUserRow(ssi);
			standardsGrid[iName, iRow].Value = iiAccessor.GetInstString(ssi.NameID, null);
			standardsGrid[iName, iRow].Style.Font = isUser ? boldFont : defFont;
			// onAddStandard passes false and sets the name cell's ReadOnly itself.
			if(setReadOnly)
				standardsGrid[iName, iRow].ReadOnly = !isUser;

			bool userOverride;
			standardsGrid[iTmRef, iRow].Value = getTm(ssi, out userOverride);
			standardsGrid[iTmRef, iRow].Style.Font = userOverride || isUser ? boldFont : defFont;
			standardsGrid[iTmRef, iRow].ToolTipText = userOverride ? ThermalResources.Properties.Resources.OptionTGAStandards_fillRow_Default__ + ssi.DefaultTemperature.ToString("F2") :
				"";
			standardsGrid.Rows[iRow].HeaderCell.Value = (iRow + 1).ToString(CultureInfo.InvariantCulture);
			if(isUser)
				standardsGrid[iBtnCol, iRow].Value = ThermalResources.Properties.Resources.OptionTGAStandards_fillRow_Delete;
			else
				standardsGrid[iBtnCol, iRow].Value = userOverride ? ThermalResources.Properties.Resources.OptionTGAStandards_fillRow_Reset : null;
		}

		/// <summary>
		/// When the user changes a value in the datagridview, update our underlying data structures.
		/// </summary>
		/// <param name="iRow"></param>
		/// <param name="iCol"></param>
		/// <param name="valStr"></param>
		void updateCell(int iRow, int iCol, string valStr)
		{
			// Get the current data row:
			var curItem = tga.StandardsItems.ElementAt(iRow).Value;
			// Non-string values skip the update, and the row is only redrawn from the data.
			if(valStr != null)
			{
				float val;
				switch(iCol)
				{
					// Change the name, if appropriate.
					case iName:
						// Note that this only applies to items at iRow >= iDefaultCnt.  Those items
						// at iRow < iDefaultCnt are instrument built-ins, so we won't mess with
						// the names.
						if(iRow >= iDefaultCnt)
						{
							// Name change; update data.  A check has already been made in 
							// onCellEndEdit to make sure it's unique.
							if(curItem.NameID != valStr)
							{
								curItem.NameID = valStr;
								setDirty();
								if(isUserRow(curItem) && iRow < tga.StandardsItems.Count)
								{
									// Re-key the entry so the key matches the new name, which
									// uniqueSampleName and resetToReference look up.
									// Dictionary.Add throws on a duplicate key.
									var key = tga.StandardsItems.Keys.ElementAt(iRow);
									tga.StandardsItems.Remove(key);
									tga.StandardsItems.Add(valStr, curItem);
								}
							}
						}
						else
						{
							fillStandards();
							return;
						}
						break;
					case iTmRef:
						// Try and parse val:
						if(float.TryParse(valStr, out val) && !float.IsNaN(val))
						{
							curItem.UserTemperature = val;
							if(isUserRow(curItem))
								curItem.DefaultTemperature = curItem.UserTemperature;
							setDirty();
						}
						//Otherwise, don't do anything, and the box will restore to
						//the previous value.
						break;
				}
			}
			fillRow(iRow, curItem);
		}

		void onCellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// Update the item.
			if(e.ColumnIndex == 0)
			{
				DataGridView sen = sender as DataGridView;

				// Check to see if it's unique.
				var unique = SampleStandardItem.CheckUniqueStandard(sen, e.RowIndex, e.ColumnIndex, uniqueSampleName("NewStandard"));

				// A name that fails the check leaves the data unchanged.
				if(!unique)
					return;
			}
			var val = standardsGrid[e.ColumnIndex, e.RowIndex].Value;
			updateCell(e.RowIndex, e.ColumnIndex, val as string);
		}

		// This method handles both the "Delete" and "Reset" clicks:
		void onCellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Content click handles both delete and reset commands:
			if(e.ColumnIndex == iBtnCol && e.RowIndex >= 0)
				resetToReference(e.RowIndex);
		}

		void onAddStandard(object sender, EventArgs e)
		{
			// Add an empty standard:
			var empty = new SampleStandardItem(uniqueSampleName("NewStandard"), 0.0f, 25.0f);
			tga.StandardsItems.Add(empty.NameID, empty);

			// Place the row at the item's enumeration position:
			var iRow = tga.StandardsItems.Keys.ToList().IndexOf(empty.NameID);
			standardsGrid.Rows.Add();
			fillStandards();
			fillRow(iRow, empty, false);

			// Ready for user entry:
			standardsGrid.CurrentCell = standardsGrid.Rows[iRow].Cells[0];
			standardsGrid[0, iRow].ReadOnly = false;
		}

		void resetToReference(int iRow)
		{
			var curItem = tga.StandardsItems.ElementAt(iRow).Value;

			if(isUserRow(curItem))
			{
				// If it's a user row, delete it.
				tga.StandardsItems.Remove(curItem.NameID);
				// Also remove the grid row so later row indexes still match dictionary positions.
				standardsGrid.Rows.RemoveAt(iRow);
			}
			else
			{
				// If it's a reference row, reset.
				curItem.UserHf = curItem.DefalutHf;
				curItem.UserTemperature = curItem.DefaultTemperature;
				fillRow(iRow, curItem);
			}
			setDirty();
		}

		string uniqueSampleName([Localizable(false)] string baseName)
		{
			if(tga.StandardsItems.ContainsKey(baseName))
			{
				// Suffixes start at 1, so the first clash gives baseName + "1".
				int i = 1;
				string dest;
				do
				{
					dest = baseName + (i++);
				} while(tga.StandardsItems.ContainsKey(dest));
				return dest;
			}
			return baseName;
		}

		private void onCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			standardsGrid[e.ColumnIndex, e.RowIndex].Style.ForeColor = SystemColors.WindowText;
		}

		private void onRestoreAll(object sender, EventArgs e)
		{
			tga.Standards.ResetAll();
			fillStandards();
			setDirty();
		}

		private void onCellPaint(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// RowIndex >= 0 excludes the header row.
			if(e.RowIndex >= 0 && e.ColumnIndex == iBtnCol && e.Value == null)
				paintHidden(e);
		}

		/// <summary>
		/// Used to ensure a nice-looking border around the row, when the user has inserted a new,
		/// empty row.
		/// </summary>
		void paintHidden(DataGridViewCellPaintingEventArgs e)
		{
			using(var brush = new SolidBrush(standardsGrid.BackgroundColor))
				e.Graphics.FillRectangle(brush, e.CellBounds);
			var rct = e.CellBounds;
			rct.Width -= 1;
			rct.Height -= 1;
			using(var pen = new Pen(standardsGrid.GridColor))
				e.Graphics.DrawRectangle(pen, rct);
			// Marks the painting as done so the default button is not drawn.
			e.Handled = true;
		}
	}
}
