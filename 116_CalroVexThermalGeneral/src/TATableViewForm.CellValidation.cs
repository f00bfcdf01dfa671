/*
 * Keeps a grid of procedures in step with the instrument variables behind it, with one column for
 * each reflected field in _fieldList. CreateDataColumns builds the DataTable and its column
 * definitions and attaches the table's ColumnChanging event to OnTableCellValueChanging.
 * UpdateGridColumns then lays out the columns and gives dropdown columns their value lists, which
 * AddValueListItems fills from the instrument variable named by the list key. ValidateCellData
 * copies the stored data set, applies the edit, records any ErrorPrompt as a row error through
 * SetRowErrors and pushes accepted values out through SetDataToInstrument. The cell activation
 * handlers set FillingProcGuid, which validation reads, and keep the selection frame and the
 * procedure list form aligned with the active row.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Diagnostics;
using static CalroVex.XmlRpc.TAXmlRpcProxyBase;
using CalroVex.ThermalGeneral.TAMethodEditor;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using Resources = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.ThermalGeneral
{
	public partial class TATableViewForm : Form, ITATableView
	{
		#region TASetting General Functions
		/// <summary>
		/// Clears RowSelectedKeys first. Move records the tags of the selected rows only, Copy
		/// records the tags of every grid row, and any other effect leaves the list empty; a tag
		/// that isn't a string is added as null.
		/// </summary>
		private static void StoreRowSelections(UltraGrid grid, SelectedRowsCollection selRows, DragDropEffects effect)
		{
			RowSelectedKeys.Clear();
			if (effect == DragDropEffects.Move)
			{
				foreach (UltraGridRow row in selRows)
					RowSelectedKeys.Add(row.Tag as string);
			}
			else if (effect == DragDropEffects.Copy)
			{
				foreach (UltraGridRow row in grid.Rows)
					RowSelectedKeys.Add(row.Tag as string);
			}
		}

		/// <summary>
		/// Walks _fieldList in order, so the field order sets each column's visible position;
		/// caption, sizing and error display are set for every column.
		/// </summary>
		private void UpdateGridColumns()
		{
			UltraGridBand band = ultraGrid1.DisplayLayout.Bands[0];
			ValueListsCollection vlc = ultraGrid1.DisplayLayout.ValueLists;
			for (int i = 0; i < _fieldList.Count; i++)
			{
				// The lookup key is "DeclaringTypeName.FieldName", and the dictionary indexer
				// throws if a field has no mapped column key.
				string columnKey = _nameSpaceDictionary[_fieldList[i].ReflectedType.Name + "." + _fieldList[i].Name];
				UltraGridColumn column = band.Columns[columnKey];
				column.Header.VisiblePosition = i;
				column.Header.Caption = GetColumnText(columnKey);
				column.RowLayoutColumnInfo.AllowCellSizing = RowLayoutSizing.Both;
				column.RowLayoutColumnInfo.AllowLabelSizing = RowLayoutSizing.Both;
				column.RowLayoutColumnInfo.SpanY = 2;
				column.SupportDataErrorInfo = DefaultableBoolean.True;
				//set ValueList if data type belongs to TAListSet or TATemplateListSet
				if (_fieldList[i].FieldType.Name.StartsWith("TAListSet") ||
					_fieldList[i].FieldType.Name == typeof(TATemplateListSet).Name)
				{
					column.CellDisplayStyle = CellDisplayStyle.PlainText;
					column.DefaultCellValue  = "";
					column.Style = ColumnStyle.DropDownList;
					// A value list is created only once per column and is keyed by the column key;
					// AddValueListItems later splits that key to find the instrument variable.
					if (column.ValueList == null) column.ValueList = vlc.Add(column.Key);
				}
				else if (_fieldList[i].FieldType == typeof(TAIntSet)
					&& column.Key.EndsWith("ReferencePanNumber"))
				{
					column.CellDisplayStyle = CellDisplayStyle.PlainText;
					column.DefaultCellValue = "";
					column.Style = ColumnStyle.DropDownList;
					if (column.ValueList == null) column.ValueList = vlc.Add(column.Key);
				}
			}
			// The column label dictionary is written to ColumnLabelPath on every layout update.
			DictionarySr<string, string>.SerializeObjectToXmlFile(ColumnLabelPath, ColumnLabels, "Col");
		}

		/// <summary>
		/// Create and register all Data column with GridDataTable.
		/// </summary>
		private object[] CreateDataColumns()
		{
			// Maps each field type to a column type: TADoubleSet to double, TAIntSet to int except
			// ReferencePanNumber, TABoolSet to bool, and anything else to string. Defaults and
			// AllowDBNull are set only on the returned UltraDataColumn objects, and _table gets
			// name and type only.
			List<object> retColumns = new List<object>();
			// A new table replaces the old one on every call, so the ColumnChanging handler below
			// is attached to the new table.
			_table = new DataTable("DataTable");
			foreach (FieldInfo fi in _fieldList)
			{
				string columnKey = _nameSpaceDictionary[fi.ReflectedType.Name + "." + fi.Name];
				var initDic = new UltraDataColumn(columnKey)
				{
					AllowDBNull = DefaultableBoolean.False,
					ReadOnly = DefaultableBoolean.False,
					Tag = fi.FieldType
				};
				var dcol = initDic;
				if (fi.FieldType == typeof(TADoubleSet))
				{
					dcol.DataType = typeof(double);
					dcol.DefaultValue = 0;
				}
				else if (fi.FieldType == typeof(TAIntSet) && fi.Name != "ReferencePanNumber")
				{
					dcol.DataType = typeof(int);
					dcol.DefaultValue = 0;
				}
				else if (fi.FieldType == typeof(TABoolSet))
				{
					dcol.DataType = typeof(bool);
					dcol.DefaultValue = false;
				}
				else
				{
					dcol.DataType = typeof(string);
					dcol.DefaultValue = "";
				}
				_table.Columns.Add(columnKey, dcol.DataType);
				retColumns.Add(dcol);
			}
			_table.ColumnChanging += OnTableCellValueChanging;
			var retObj = new Object[retColumns.Count];
			retColumns.CopyTo(retObj, 0);
			return retObj;
		}

		/// <summary>
		/// Fills the value list with the items of the instrument variable
		/// that belongs to the list's key.
		/// </summary>
		public static void AddValueListItems(ValueList vl, iiAccessor accessor)
		{
			// The list key is a column key, so the variable is resolved from the selected
			// procedure the same way validation resolves it.
			string varName;
			object instance;
			GetNameInstanceFromColumnKey(vl.Key, accessor,
				accessor.SelectedProcedureGuid, out varName, out instance);
			Type fType;
			var val = iiAccessor.GetData(instance, varName, out fType);
			// Int sets list every value from min to max inclusive, each shown as "n - pan type";
			// for example min 0 and max 2 give three items. panInfo is indexed by n, so it has to
			// cover max.
			if (val is TAIntSet)
			{
				vl.DisplayStyle = ValueListDisplayStyle.DisplayText;
				vl.MaxDropDownItems = 0;
				var ai = CastTo<TAIntSet>.From(val);
				var panInfo = iiAccessor.GetReferncePanInfoArray(accessor);
				vl.ValueListItems.Clear();
				for (int i = ai.min; i <= ai.max; i++)
				{
					var itemS = string.Format("{0} - {1}", i,
						accessor.GetInstString(panInfo[i].PanType));
					vl.ValueListItems.Add(itemS);
				}
				vl.SelectedIndex = (val as TAIntSet).value;
			}
			else if (val is TAListSet<string>)
			{
				vl.DisplayStyle = ValueListDisplayStyle.DisplayText;
				var ls = CastTo<TAListSet<string>>.From(val);
				foreach (var item in ls.items)
				{
					vl.ValueListItems.Add(accessor.GetInstString(item));
				}
			}
			else if (val is TATemplateListSet)
			{
				vl.DisplayStyle = ValueListDisplayStyle.DisplayText;
				var ls = CastTo<TATemplateListSet>.From(val);
				vl.ValueListItems.Clear();
				foreach (var item in ls.items)
				{
					vl.ValueListItems.Add(accessor.GetInstString(item));
				}
				// Template lists select the first stored selection, if there is one.
				if (ls.selections.Length > 0) vl.SelectedIndex = ls.selections[0];
			}
			// Runs even when no branch matched, so it records whatever index the list already had.
			LastSelectedCellListIndex = vl.SelectedIndex;
		}

		/// <summary>
		/// Return the variable name and corresponding reflection instance for the given column key.
		/// </summary>
		/// <param name="key">The key for the column in Data grid. E.g.,Procedure.TestInfo._testType.</param>
		/// <param name="variableName">out paramter for variable name id instance. E.g.,'_testType'.</param>
		/// <param name="instance">out paramter for instance name. E.g.,'testInfo'.</param>
		private static void GetNameInstanceFromColumnKey([Localizable(false)]string key, iiAccessor accessor,
			string procId, out string variableName, out object instance)
		{
			// The outputs are preset so that the early returns leave a null instance and an empty
			// name.
			instance = null;
			variableName = "";
			if (procId == null) return;
			// For "Procedure.TestInfo._testType" the variable is "_testType" and the parent is
			// "TestInfo"; a key with no dot throws an index exception on the next lines.
			var sa = key.Split('.');
			variableName = sa[sa.Length - 1];
			var parent = sa[sa.Length - 2];
			var proc = accessor.GetProcedure(procId, accessor.CurrentSequence, false);
			if (proc == null) return;
			// Parent "Procedure" means the procedure object itself, while SampleInfo, TestInfo and
			// Test are fields of the procedure with that name; any other parent throws.
			if (parent == "Procedure") {
				instance = proc;
			}
			else if (parent == "SampleInfo")
				instance = iiAccessor.GetObjectField(parent, proc);
			else if (parent == "TestInfo")
				instance = iiAccessor.GetObjectField(parent, proc);
			else if (parent == "Test")
				instance = iiAccessor.GetObjectField(parent, proc);
			else
				throw new Exception(Resources.TATableViewForm_GetNameInstanceFromColumnKey_Unrecognized_instance_name_while_getting_value_list_items_from_instrument_variable);
		}

		/// <summary>
		/// Validate an empty segment lists. Occurs when segCount==0.
		/// </summary>
		/// <param name="segCount">Number of segments in a segment list
		/// </param>
		/// <param name="rowIndex">Index to the row validated.</param>
		public void ValidateEmptySegmentList(int segCount, int rowIndex)
		{
			// The bounds check counts grid rows, but the row is read from _table.
			if (ultraGrid1.Rows.Count > rowIndex && rowIndex >= 0)
			{
				//validate segments
				DataRow row = _table.Rows[rowIndex];
				DataColumn column = row.Table.Columns["Procedure.TestInfo._testType"];
				string error;
				// Zero segments set the empty method list error on the test type column, and any
				// other count clears it.
				error = segCount == 0 ? Resources.EmptyMethodList : string.Empty;
				SetRowErrors(row, column, error);
			}
		}

		/// <summary>
		/// Validate the cell data. See each code section for validation items.
		/// </summary>
		/// <param name="row">A DataRow to validate. </param>
		/// <param name="column"> A DataColumn to validate</param>
		/// <param name="newValue"> a new cell value </param>
		/// <param name="error">Error message is set here. Otherwise returns empty.</param>
		private bool ValidateCellData(DataRow row, DataColumn column, object newValue, out string error)
		{
			error = string.Empty;
			// Set while this method activates a row itself, so the nested validation that
			// activation triggers passes straight through.
			if (_blockValidating) return true;
			var columnName = column.ColumnName;
			string varName;
			object instance;
			// FillingProcGuid is set in OnAfterCellActivate; when it is empty, the grid is
			// validating before any cell has been activated.
			string procId = FillingProcGuid;
			//If procId is null, that means this is the initial command by Infragistic,
			//e.g., BeforeRowActivate, BeforeCEllEnter
			if (string.IsNullOrEmpty(procId))
			{
				// With no active row and exactly one selected row, activates that row instead;
				// procId stays empty, so the method then returns true.
				if (ultraGrid1.ActiveRow == null && ultraGrid1.Selected.Rows.Count == 1)
				{
					if (ultraGrid1.Rows[ultraGrid1.Selected.Rows[0].Index].Activation
						!= Activation.ActivateOnly)
					{
						_blockValidating = true;
						ultraGrid1.Rows[ultraGrid1.Selected.Rows[0].Index].Activated = true;
						_blockValidating = false;
					}
				}
				else if (ultraGrid1.ActiveRow != null && ultraGrid1.ActiveRow.Tag != null)
					procId = ultraGrid1.ActiveRow.Tag as string;
				if (string.IsNullOrEmpty(procId)) return true;
			}
			// The procedure's position in procedureGUIDs is its row index; an unknown procedure
			// fails validation.
			var rowIndex = iiAccessor.GetIndexFromStringArray(_accessor.procedureGUIDs, procId);
			if (rowIndex < 0) return false;
			GetNameInstanceFromColumnKey(columnName, _accessor, procId, out varName, out instance);
			if (instance == null) return false;
			Type oType;
			object oldValue = iiAccessor.GetData(instance, varName, out oType);
			if (oldValue == null) return false;
			// Builds a copy by passing the old value to its type's constructor, so edits go to the
			// copy and oldValue stays available for the change check and for the send.
			var data = Activator.CreateInstance(oldValue.GetType(), oldValue);
			// Names the data set property that receives the edit: "value" by default, "selections"
			// for list types.
			var valueName = "value";
			// For string lists the edit comes from the value list's selected item, not from
			// newValue, and is wrapped as a one-element selections array; the TestType column
			// always keeps index -1 and fails.
			if (data is TAListSet<string>)
			{
				valueName = "selections";
				var cell = ultraGrid1.DisplayLayout.Bands[0].Columns[columnName];
				if (cell.ValueList.ItemCount == 0)
				{
					AddValueListItems(cell.ValueList as ValueList, _accessor);
				}
				int index = -1;
				if (columnName != "Procedure.TestInfo.TestType")
					index = cell.ValueList.SelectedItemIndex;
				if (index < 0) return false;
				newValue = new[] { index };
			}
			else if(data is TATemplateListSet && !(newValue is int))
			{
				valueName = "selections";
				var cell = ultraGrid1.DisplayLayout.Bands[0].Columns[columnName];
				if (cell.ValueList.ItemCount == 0)
				{
					AddValueListItems(cell.ValueList as ValueList, _accessor);
				}
				int index = -1;
				if (columnName == "Procedure.TestInfo._testType")
				{
					//Strip out the added segment count when validating
					//the segment list
					//Test - (n segments) - Only used in ultraGrid list, not segment list
					string newValString = newValue as string;
					if (!string.IsNullOrEmpty(newValString))
					{
						// Only a " (" after the first character is cut, e.g. "Standard (3
						// segments)" becomes "Standard".
						int i = newValString.IndexOf(" (", StringComparison.Ordinal);
						if (i > 0) newValue = newValString.Substring(0, i);
					}
				}
				// GetValue finds the item by its display text and writes its position to index.
				cell.ValueList.GetValue(newValue as string, ref index);
				if (index < 0) return false;
				newValue = new[] { index };
			}

			// Applies the edit to the copy by its data set type; for doubles a string is parsed
			// with the current culture, and text that fails to parse shows an error box and
			// rejects the edit.
			if (data is TADoubleSet)
			{
				if (newValue is string)
				{
					double val;
					if (double.TryParse(newValue as string, NumberStyles.Float, CultureInfo.CurrentCulture, out val))
					{
						(data as TADoubleSet).value = val;
						(data as TADoubleSet).UpdateDataSetObject(true, (data as TADoubleSet).TooltipText);
					}
					else
					{
						TAMessageBox.Show(Resources.IncorrectDataFormat,
							Resources.ErrorTitle, MessageBoxIcon.Error, "");
						return false;
					}
				}
				else if (newValue is double)
				{
					(data as TADoubleSet).value = (double)newValue;
					(data as TADoubleSet).UpdateDataSetObject(true, (data as TADoubleSet).TooltipText);
				}
			}
			else if (data is TABoolSet)
				(data as TABoolSet).UpdateDataSetObject(true, (data as TABoolSet).TooltipText);
			else if (data is TAIntSet)
			{
				// Text that isn't an integer leaves the int value unchanged here without an error.
				int val;
				if(int.TryParse(newValue.ToString(), out val))
				{
					(data as TAIntSet).value = val;
					(data as TAIntSet).UpdateDataSetObject(true, (data as TAIntSet).TooltipText);
				}
			}
			else if (data is TAStringSet)
			{
				(data as TAStringSet).value = Convert.ToString(newValue);
				(data as TAStringSet).UpdateDataSetObject(true, (data as TAStringSet).TooltipText);
			}
			else if (data is TAListSet<string>)
			{
				(data as TAListSet<string>).UpdateDataSetObject(true, (data as TAListSet<string>).TooltipText);
			}
			else if (data is TATemplateListSet)
			{
				(data as TATemplateListSet).UpdateDataSetObject(true, (data as TATemplateListSet).TooltipText);
				// Template lists take their segment count from the row's cell and set ErrorPrompt
				// to the empty method list error when it is zero.
				var segCount = 0;
				if (rowIndex >= 0 && rowIndex<ultraGrid1.Rows.Count) 
					segCount = GetSegmentCountFromTestTypeCell(ultraGrid1.Rows[rowIndex].Cells[columnName]);
				iiAccessor.SetObjectProperty("ErrorPrompt", data, new object[]
				{
					segCount == 0 ? Resources.EmptyMethodList : string.Empty
				});
			}
			else throw new NotSupportedException(Resources.TATableViewForm_ValidateCellData_The_type_of_returned_object_from_a_method_call_is_not_recognized);

			// The test type column never gets its value written back or sent. Other columns have
			// ints and doubles converted from their text, and a failed conversion puts the format
			// error in ErrorPrompt on both the active cell's tag and the copy.
			if (column.ColumnName != "Procedure.TestInfo._testType")
			{
				try
				{
					// For possible incorrectly-formated user input
					if (data is TAIntSet)
					{
						newValue = Convert.ToInt32(newValue.ToString());
					}
					else if (data is TADoubleSet)
					{
						newValue = Convert.ToDouble(newValue.ToString());
					}
					iiAccessor.SetObjectProperty(valueName, data, new[] { newValue });
				}
				catch (Exception)
				{
					PropertyInfo pInfo = ultraGrid1.ActiveCell.Tag.GetType().GetProperty("ErrorPrompt");
					if (pInfo != null)
					{
						pInfo.SetValue(ultraGrid1.ActiveCell.Tag, Resources.IncorrectDataFormat, null);
						iiAccessor.SetObjectProperty("ErrorPrompt", data, new object[] {Resources.IncorrectDataFormat });
					}
				}
			}
			// Data sets without an ErrorPrompt property count as valid.
			var propertyInfo = data.GetType().GetProperty("ErrorPrompt");
			error = propertyInfo != null ? (string)propertyInfo.GetValue(data, null) : "";
			// Row errors are updated on both success and failure, so a corrected cell clears its
			// earlier error.
			SetRowErrors(row, column, error);
			if (error.Length == 0)
			{
				// The name column and template lists are both sent to the TemplateName endpoint;
				// template lists are first reduced to a string set holding the text of their first
				// selection.
				if (columnName == "Procedure.Name" ||
					data is TATemplateListSet)
				{
					var newList = data as TATemplateListSet;
					if (newList != null)
					{
						data = new TAStringSet(newList.items[newList.selections[0]]);
					}
					var oldList = oldValue as TATemplateListSet;
					if (oldList != null)
					{
						oldValue = new TAStringSet(oldList.items[oldList.selections[0]]);
					}
					valueName = "value";
					columnName = "Procedure.TestInfo.TemplateName";
					// Nothing is sent when both value lookups return the same object.
					if (iiAccessor.GetObjectProperty(valueName, oldValue) ==
							iiAccessor.GetObjectProperty(valueName, data)) return true;
					iiAccessor.SetObjectField(
						"TemplateName", _accessor.CurrentTestInfo, new[] { data });
					// After a successful send, the test combo of an open method form is updated to
					// the new template text; a failed send still returns true below.
					if (SetDataToInstrument(columnName, procId,
							valueName, data, oldValue))
					{
						var methodForm = Application.OpenForms["TAMethodForm"] as TAMethodForm;
						if (methodForm != null)
						{
							var ss = data as TAStringSet;
							if (ss != null)
							{
								methodForm.cmbTests.Text = _accessor.GetInstString(ss.value);
							}
						}
						return true;
					}
				}
				else if (columnName != "Procedure.TestInfo._testType")
					SetDataToInstrument(columnName, procId, valueName, data, oldValue);
				return true;
			}
			// Reached only when an error message is present.
			return false;
		}

		private void SetRowErrors(DataRow row, DataColumn column, string error)
		{
			// Set the column error, then rebuild the row error
			// from all columns in error.
			row.SetColumnError(column, error);
			// GetColumnsInError lists only columns with a non-empty error, so clearing a column's
			// error drops it from the rebuilt row error.
			var errorCols = row.GetColumnsInError();
			var rowError = "";
			if (errorCols.Length > 0)
			{
				// The message starts with the string_Invalid_ resource and lists each caption
				// followed by ", "; the last separator is then replaced with a full stop.
				rowError = errorCols.Aggregate(Resources.string_Invalid_, (current, col) => current + GetColumnText(col.ColumnName) + ", ");
				rowError = rowError.Substring(0, rowError.Length - 2) + ".";
				// For columns A, B and C the text before the last ", " (prefix, "A, B") and the
				// text after it ("C.") go into the resource format for three or more columns; two
				// columns use a separate format.
				if (errorCols.Length > 2)
				{
					var k = rowError.LastIndexOf(", ", StringComparison.Ordinal);
					if (k > 0)
					{
						rowError = string.Format(Resources.TATableViewForm_SetRowErrors__0___and__1_, rowError.Substring(0, k), rowError.Substring(k + 2));
					}
				}
				else if (errorCols.Length > 1)
				{
					var k = rowError.LastIndexOf(", ", StringComparison.Ordinal);
					if (k > 0)
					{
						rowError = string.Format(Resources.TATableViewForm_SetRowErrors__0__and__1_, rowError.Substring(0, k), rowError.Substring(k + 2));
					}
				}
			}
			row.RowError = rowError;
		}

		/// <summary>
		/// Sends the changed data set to the instrument and updates the original data set.
		/// </summary>
		private bool SetDataToInstrument(string key, string procGuid, string propertyName, object newDataSet, object orgDataSet)
		{
			// The endpoint for key "Procedure.TestInfo.TemplateName" becomes
			// "Instrument.Sequences.<sequence guid>.Procedures.<procedure
			// guid>.TestInfo.TemplateName".
			var endPoint = "Instrument.Sequences." + _accessor.SelectedSequenceGuid + "." + key;
			endPoint = endPoint.Replace(".Procedure.", ".Procedures." + procGuid + ".");
			object retObj;
			// When the instrument is offline, no call is made and the new data set stands in as
			// the returned object.
			if (_accessor.Startup.InstOffline)
				retObj = newDataSet;
			else
				retObj = CallRemoteMethod(endPoint, newDataSet.GetType(), _accessor.Startup, TACommandType.Set, newDataSet);
			// A null return sends nothing further and reports failure; any non-null return reports
			// success, changed or not.
			if (retObj != null)
			{
				var newValue = iiAccessor.GetObjectProperty(propertyName, retObj);
				//Make sure if data has changed

				var oldValue = iiAccessor.GetObjectProperty(propertyName, orgDataSet);
				// Values are compared with Equals, so equal boxed values or strings do not count
				// as a change.
				if (!Equals(newValue, oldValue))
				{
					// The original data set takes the value the instrument returned, so the stored
					// object matches what was accepted.
					iiAccessor.SetObjectProperty(propertyName, orgDataSet,
						new[] { newValue });
					if (TableViewDataChanged != null)
					{
						TableViewDataChanged(_accessor, new ProcedureContentChangedEventArgs(endPoint,
							_accessor.SelectedSequenceGuid, procGuid, newValue));
					}
                    // The accessor is told using SelectedProcedureGuid, while the event above
                    // carries procGuid.
                    _accessor.InformProcedureContentChanged(this, "", _accessor.SelectedSequenceGuid,
						_accessor.SelectedProcedureGuid, null);
                }
				return true;
			}
			return false;
		}

		private void OnBeforeCellActivate(object sender, CancelableCellEventArgs e)
		{
			// Activating a cell in an untagged first row, which is the empty placeholder row,
			// appends a procedure when the accessor is in design mode and has a current sequence;
			// filter cells and the "IncompleteView" sequence are left out.
			if ((e.Cell.Row.Tag == null || e.Cell.Row.Tag as string == "")
				&& !(e.Cell is UltraGridFilterCell) && (e.Cell.Row.Index == 0)
				&& _sequenceGuid != "IncompleteView")
			{
				if (_accessor.IsDesignAccessor() && (_accessor.CurrentSequence != null))
					OnAppendAProcedure(sender, EventArgs.Empty);
			}
			if (e.Cell.Row.Tag != null)
			{
				RelocateSelectionsFrame();
				SetSelectionCoverCell(ultraGrid1.ActiveCell);
			}
			else HideSelectionsFrame(true);
		}

		private void OnAfterCellActivate(object sender, EventArgs e)
		{
			// Rows without a tag have no procedure, so the frame is hidden and nothing else is
			// updated.
			var ug = sender as UltraGrid;
			if ((ug == null || ug.ActiveCell == null) || ug.ActiveCell.Row.Tag == null)
			{
				HideSelectionsFrame(true);
				return;
			}
			var ugrowidx = ug.ActiveCell.Row.Index;
			// Narrows the row selection to the active cell's row before the row-activated logic
			// runs.
			ug.Selected.Rows.Clear();
			ug.Rows[ugrowidx].Selected = true;
			OnAfterRowActived(ug, EventArgs.Empty);
			if (ugrowidx >= 0)
			{
				// This is the procedure id that ValidateCellData reads when the cell is edited.
				FillingProcGuid = ug.ActiveCell.Row.Tag as string;
				SelectItemInProcedureListForm(ugrowidx);
			}
			if (ultraGrid1.ActiveCell != null)
			{
				if (_hiddenPanel != null)
				{
					SetSelectionCoverCell(ultraGrid1.ActiveCell);
				}
			}
			UpdateButtonStates();
			HideSelectionsFrame(false);

			//Clear any selected cells and then select the reference pan number on activation.
			//This is for the ReferencePanNumber dropdown that updates the ReferenceSize
			//and ReferenceMass cells.
			if (ultraGrid1.ActiveCell?.Column.Key == "Procedure.SampleInfo.ReferencePanNumber")
			{
				// The pan number cell is selected on its own, and SetReferencePanInfo is applied
				// to it.
				ultraGrid1.Selected.Cells.Clear();
				ultraGrid1.Selected.Cells.Add(ultraGrid1.ActiveCell);
				SetReferencePanInfo(ultraGrid1.ActiveCell);
			}
			var proform = GetProcedureListFormBySeqID(_sequenceGuid);
			if (proform != null)
			{
				// BlockUpdateSelections is held only while the procedure list form refreshes its
				// run images.
				BlockUpdateSelections = true;
				proform.UpdateRunImages();
				BlockUpdateSelections = false;
			}
		}

		private void SetSelectionCoverCell(UltraGridCell cellToCover)
		{
			// The hidden panel takes the cell's rectangle in grid coordinates, and the frame takes
			// that rectangle grown by 2 pixels above and below, in screen coordinates; nothing
			// moves if both already match.
			if (cellToCover == null) return;
			UIElement tstUiElement = cellToCover.GetUIElement();
			if (tstUiElement != null)
			{
				Rectangle cellRect = cellToCover.GetUIElement().Rect;
				if (cellRect == _hiddenPanel.Bounds && _selectionFrame.Bounds ==
					(ultraGrid1).RectangleToScreen(cellRect)) return;
				Trace.WriteLine(cellRect);
				Trace.WriteLine(cellRect);
				_hiddenPanel.Bounds = cellRect;
				cellRect.Inflate(0, 2);
				_selectionFrame.Bounds = (ultraGrid1).RectangleToScreen(cellRect);
			}
			else
			{
				// A cell with no UI element, such as one scrolled out of view, stops the frame
				// timer and hides the frame.
				_selectionFrame.StartTimer(false);
                HideSelectionsFrame(true);
			}
		}

		private void SelectItemInProcedureListForm(int rowIndex)
		{
			if (rowIndex < 0) return;
			var fproform = GetProcedureListFormBySeqID(_sequenceGuid);
			if (fproform != null)
			{
				// A list holding a single untagged item while procedures exist is refilled before
				// selecting.
				if (_accessor.procedureGUIDs.Length>0 && fproform.LvProcedures.Items.Count == 1
					&& fproform.LvProcedures.Items[0].Tag == null)
					fproform.FillProcedureList();
				if (fproform.LvProcedures.SelectedIndices.Count > 0)
					fproform.LvProcedures.SelectedItems.Clear();
				// Selects the list item at the grid row's index, which relies on the list and the
				// grid sharing the same order.
				if (_accessor.procedureGUIDs.Length > 0 &&
					rowIndex < _accessor.procedureGUIDs.Length
					&& fproform.LvProcedures.Items.Count > rowIndex)
				{
					fproform.LvProcedures.Items[rowIndex].Selected = true;
				}
			}
		}

		private TAProcedureListForm GetProcedureListFormBySeqID(string seqId)
		{
			// The lookup in the static DicSequenceForms happens only while a sequence view form is
			// open; otherwise the result is null.
			var seqForm = Application.OpenForms["TASequenceViewForm"]
				as TASequenceViewForm;
			TAProcedureListForm procListForm = null;
			if (seqForm!=null)
				TASequenceViewForm.DicSequenceForms.TryGetValue(seqId, out procListForm);
			return procListForm;
		}

		public void HideSelectionsFrame(bool hide)
		{
			// Does nothing until the hidden panel exists. A hidden grid, the reference size
			// column, the reference pan mass column with AS enabled, the NGDSC pan type column or
			// a dropped-down cell always hide the frame; otherwise visibility is set to !hide, and
			// only when it differs.
			if (_hiddenPanel != null)
			{
				if (!ultraGrid1.Visible) _selectionFrame.Visible = false;
				else if (ultraGrid1.ActiveCell != null &&
					(ultraGrid1.ActiveCell.Column.Key == "Procedure.SampleInfo.ReferenceSize" ||
					 (ultraGrid1.ActiveCell.Column.Key == "Procedure.SampleInfo.ReferencePanMass" &&
						_accessor.IsASEnabled) ||
					 (_accessor.Startup.InstType == "NGDSC" &&
						ultraGrid1.ActiveCell.Column.Key == "Procedure.SampleInfo.PanType") ||
					ultraGrid1.ActiveCell.DroppedDown))
					_selectionFrame.Visible = false;
				else if (_selectionFrame.Visible == hide)
				{
					_selectionFrame.Visible = !hide;
				}
			}
		}
		#endregion
	}
}
