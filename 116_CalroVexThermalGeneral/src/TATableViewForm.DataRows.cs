/*
 * Keeps an UltraGrid table in step with the accessor's ordered list of procedure GUIDs for one
 * sequence, with each grid row's Tag holding its procedure GUID. FillDataRows rebuilds every row.
 * UpdateDataRows instead deletes, moves and inserts rows one at a time, and falls back to
 * FillDataRows when the grid and the list can't be matched. Both fill a row through FillADataRow
 * and FillACell, with FillingProcGuid set around each fill and _blockValidating raised during it.
 * Accessor events (list modified, sequence or procedure selected, content changed) and form events
 * (load, visibility, context menu) trigger these paths. OnFormLoad reads LayoutFilePath, which
 * InitialTableView sets.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Data.Universal;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using DragDropEffects = System.Windows.Forms.DragDropEffects;

namespace CalroVex.ThermalGeneral
{
    public partial class TATableViewForm : Form, ITATableView
    {
        /// <summary>
        /// Builds the per-instrument settings folder under roaming application data and derives the
        /// layout and column-name file paths from it. For example, instrument type X and language L
        /// with SequenceGuid "ExperimentQueue" give
        /// ...\CalroVex\Trios\X\Settings\ExperimentQueueLayout_L.Xml and
        /// ExperimentQueueColumnNames_L.Xml.
        /// </summary>
        private void InitialTableView()
        {
            ColumnLabelPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            ColumnLabelPath += "\\CalroVex\\Trios\\" + _accessor.Startup.InstTypeName + "\\Settings\\";

            /* Create directory */
            Directory.CreateDirectory(ColumnLabelPath);

            // IncompleteView and ExperimentQueue share one set of files; every other sequence GUID
            // uses the DesignView files.
            string layoutFileName = (SequenceGuid == "IncompleteView" || SequenceGuid == "ExperimentQueue") ? "ExperimentQueue" : "DesignView";
            LayoutFilePath = ColumnLabelPath + layoutFileName + @"Layout_" + _accessor.Startup.InstLanguage + ".Xml";

            // ColumnLabelPath held the folder until now and becomes the column-name file path
            // here, so LayoutFilePath has to be built from it first.
            ColumnLabelPath = ColumnLabelPath + layoutFileName + @"ColumnNames_" + _accessor.Startup.InstLanguage + ".Xml";

            _accessor.ProcedureListModified += accessor_ProcedureListModified;

            // ColumnLabels is only replaced when the file exists; otherwise it keeps its current
            // value.
            if (File.Exists(ColumnLabelPath))
                ColumnLabels = DictionarySr<string, string>.DeserializeXmlDocToObject<DictionarySr<string, string>>(ColumnLabelPath, "Col");

            // The namespace dictionary is emptied so that GetVariableList fills it afresh from the
            // "Procedure" root.
            _nameSpaceDictionary.Clear();
            var savedField = "Procedure";
            _accessor.GetVariableList("Procedure", ref _fieldList, _nameSpaceDictionary, ref savedField);


            // Register form moving event
            Form applicationMainFrame = Application.OpenForms["EuphylliaMainForm"];
            // The main frame is looked up by name and may not be open; when it is, moving it
            // repositions the selections frame.
            if (applicationMainFrame != null)
            {
                applicationMainFrame.Move += ApplicationMainFormMove;
            }

            // Dockpage leave event
            _parent.Leave += OnDockPageLeave;
        }

        /// <summary>
        /// Syncs only when all of these hold: the grid is visible, the accessor isn't suppressing
        /// table updates, the lists differ, and the event belongs to this form's sequence.
        /// </summary>
        private void accessor_ProcedureListModified(object sender, ProcedureListEventArgs e)
        {
            if (ultraGrid1.Visible && (!_accessor.DontUpdateTableView) && (!iiAccessor.IsTwoListsSame(e.CurrentList, ultraGrid1.Rows)) && _sequenceGuid == e.SeqGUID)
                UpdateDataRows(ultraGrid1, e.CurrentList);
        }

        /// <summary>
        /// Brings the grid rows into the order of accProcGuidList in three phases: drop extra rows,
        /// move rows upward to their target index, then insert missing rows. Any mismatch that
        /// can't be resolved sets refill, which ends in a full FillDataRows. The method returns at
        /// once when both lists already match.
        /// </summary>
        public void UpdateDataRows(object grid, string[] accProcGuidList)
        {
            string[] gridGuidList = GetGridGuidList(grid as UltraGrid);
            
            if (iiAccessor.IsTwoListsSame(accProcGuidList, gridGuidList))
                return;

            if (_accessor.IsDesignAccessor())
                ultraGrid1.DisplayLayout.Override.RowAppearance.BackColor = _accessor.GetBackgrounColorBySeqGuid(_sequenceGuid);

            bool refill = false;
            var dataTable = ultraGrid1.DataSource as DataTable;
            // Going from the bottom up keeps the indices that are still to be visited valid after
            // each RemoveAt. For example, grid [A,B,C] against list [A,C] removes B at index 1.
            if (gridGuidList.Length > accProcGuidList.Length)
            {
                for (int i = gridGuidList.Length - 1; i >= 0; i--)
                {
                    if (iiAccessor.GetIndexFromStringArray(accProcGuidList, gridGuidList[i]) < 0)
                        dataTable.Rows.RemoveAt(i);
                }
                
                // The snapshot is re-read because the removals shifted the positions.
                gridGuidList = GetGridGuidList(grid as UltraGrid);
            }

            bool refilling = true;
            // Each pass scans from the bottom and makes at most one change before restarting with
            // a fresh snapshot. For example, grid [B,A] against list [A,B]: at i=1 A's target is
            // 0, so A moves up to give [A,B], and the next pass changes nothing.
            while (refilling)
            {
                refilling = false;
                for (int i = ultraGrid1.Rows.Count - 1; i >= 0; i--)
                {
                    var index = iiAccessor.GetIndexFromStringArray(accProcGuidList, ultraGrid1.Rows[i].Tag as string);

                    // A row moves only upward (i > index), and only when its target index lies
                    // within the grid.
                    if (i != index && index >= 0 && index < ultraGrid1.Rows.Count && i > index)
                    {
                        ultraGrid1.Rows.Move(ultraGrid1.Rows[i], index);
                        
                        gridGuidList = GetGridGuidList(grid as UltraGrid);
                                                
                        refilling = true;
                        break;
                    }
                    //data changed, check if need refill all
                    if (index < 0) // this condition is needed when refilling all
                    {
                        dataTable.Rows.RemoveAt(i);
                        gridGuidList = GetGridGuidList(grid as UltraGrid);
                        refilling = true;
                        break;
                    }

                    // A disagreement between the snapshot and the row Tag sets refill and leaves
                    // the inner loop. Because refilling stays false, the outer loop ends too.
                    if (gridGuidList[i] != ultraGrid1.Rows[i].Tag as string)
                    {
                        refill = true;
                        break;
                    }
                }
            }
            
            // e.g. for some reason external items in the list moved, wee need to change theirs order
            for (int a = 0; !refill && a < accProcGuidList.Length; a++)
            {
                var rowIndex = GetRowIndexByGuid(accProcGuidList[a]);
                if (rowIndex < 0) 
                {
                    var obj = _accessor.GetProcedureByGuid(accProcGuidList[a]);
                    // Procedure removed
                    if (obj == null)
                    {
                        refill = true; 
                        break;
                    }

                    // The new DataRow appears as grid row a, so that row's Tag is set to the GUID
                    // after filling.
                    var row = dataTable.NewRow();
                    dataTable.Rows.InsertAt(row, a);
                    // FillingProcGuid is set before the row is filled and cleared afterwards, as
                    // in FillDataRows and OnProcContentChanged.
                    FillingProcGuid = accProcGuidList[a];
                    FillADataRow(row, a, accProcGuidList[a]);
                    FillingProcGuid = string.Empty;
                    ultraGrid1.Rows[a].Tag = accProcGuidList[a];
                }
                iiAccessor.SetStatusBarLabel(String.Format(ThermalResources.Properties.Resources.UpdateGrid, (int)(((a + 1) * 100 / accProcGuidList.Length))), (a + 1) * 100 / (double)accProcGuidList.Length);
            }

            // The status bar is reset to Ready with zero progress once the loop ends, whether or
            // not a refill follows.
            iiAccessor.SetStatusBarLabel(ThermalResources.Properties.Resources.Ready, 0.0);
            //to avoid the loading form cursor setting problem.
            MainApp.App.MainForm.Cursor = Cursors.Default;
                
            // A full rebuild replaces everything done above.
            if (refill)
            {
                FillDataRows();
            }

            UpdateButtonStates();
        }

        private void ApplicationMainFormMove(object sender, EventArgs e)
        {
            RelocateSelectionsFrame();
        }

        /// <summary>
        /// Linear scan of the grid rows by Tag that returns the first match, or -1 when no row
        /// carries the GUID.
        /// </summary>
        private int GetRowIndexByGuid(string procGuid)
        {
            foreach (UltraGridRow row in ultraGrid1.DisplayLayout.Rows)
            {
                if (row.Tag as string == procGuid)
                    return row.Index;
            }

            return -1;
        }

        /// <summary>
        /// Refills the grid row of the procedure whose content changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnProcContentChanged(object sender, ProcedureContentChangedEventArgs e)
        {
            // aviod infinit loop, when this form invoked UpdateProcedure()
            if (ReferenceEquals(sender, this))
                return;

            // The grid row index is used against _table.Rows; the bounds check returns when it
            // falls outside the table.
            var rowIndex = GetRowIndexByGuid(e.ProcGuid);
            if (rowIndex < 0 || rowIndex >= _table.Rows.Count)
                return;

            var row = _table.Rows[rowIndex];
            // A method name containing ".Test.Segments" after its first character clears the
            // tooltip text of the current segments before the row is refilled.
            if (e.MethodName.IndexOf(".Test.Segments", StringComparison.Ordinal) > 0)
                if (_accessor.CurrentSegments != null)
                    iiAccessor.SetObjectProperty("TooltipText", _accessor.CurrentSegments, new object[] { "" });

            // The row was found by e.ProcGuid, so its Tag holds that same GUID.
            FillingProcGuid = UltraGrid1.Rows[rowIndex].Tag as string;
            FillADataRow(row, rowIndex, e.ProcGuid);
            FillingProcGuid = string.Empty;
        }

        private void OnFormVisibleChanged(object sender, EventArgs e)
        {
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // When the form is shown, it does a full refill only if the row count differs from the
            // accessor's GUID count; when hidden, it hides the selections frame.
            if (Visible)
            {
                if (ultraGrid1.Rows.Count != _accessor.procedureGUIDs.Length)
                    FillDataRows();
            }
            else
                HideSelectionsFrame(true);
            UpdateButtonStates();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // Sets up drawing and the data source, and subscribes to selection changes. It adopts
            // the accessor's selected sequence when one is set and restores the saved layout if
            // its file exists. The Start button is shown only for an instrument accessor.
            ultraGrid1.DrawFilter = new TableViewDrawFilter(RowSelectorWidth);

            InitialDataSource();

            _accessor.SelectedSequenceChanged += accessor_SelectedSequenceChanged;
            _accessor.SelectedProcedureChanged += accessor_SelectedProcedureChanged;

            if (!string.IsNullOrEmpty(_accessor.SelectedSequenceGuid))
            {
                _sequenceGuid = _accessor.SelectedSequenceGuid;
            }

            if (File.Exists(LayoutFilePath))
            {
                LoadLayout();
            }

            // When the autosampler status object exists, changes to its value re-evaluate which
            // columns are read-only.
            TABoolSet tabSet = iiAccessor.GetStatusObject("AutoSamplerDeviceEnable") as TABoolSet;
            if (tabSet != null)
            {
                tabSet.ValueChanged += asStatus_ValueChanged;
            }

            btnStart.Visible = _accessor.IsInstAccessor();
            MainApp.App.MainForm.Closing += MainForm_Closing;
        }

        private void asStatus_ValueChanged(object sender, TADataSet<bool>.DataSetValueChangedEventArgs e)
        {
            SetColumnsReadOnly();
        }

        private void accessor_SelectedProcedureChanged(object sender, GUIDChangedEventArgs e)
        {
            // An empty grid with a non-empty accessor list is synced first; with the grid still
            // empty afterwards, nothing else happens.
            if (!ultraGrid1.Visible || ultraGrid1.Rows == null) return;
            if (ultraGrid1.DisplayLayout.Rows.Count == 0 && _accessor.procedureGUIDs.Length != 0)
            {
                UpdateDataRows(ultraGrid1, _accessor.procedureGUIDs);
            }
            if (ultraGrid1.Rows.Count == 0) return;

            TAProcedureListForm form = GetProcedureListFormBySeqID(_sequenceGuid);
            if (form != null)
            {
                // The procedure list form's BlockUpdateSelections is raised while its selected
                // items are copied into the grid and cleared afterwards.
                form.BlockUpdateSelections = true;
                UpdateSelectedRows(form.LvProcedures.SelectedItems);
                form.BlockUpdateSelections = false;
            }

            UpdateButtonStates();
        }

        private void accessor_SelectedSequenceChanged(object sender, GUIDChangedEventArgs e)
        {
            if (ultraGrid1.Rows == null) return;
            // The new sequence GUID is always adopted. A resync happens only when the sequence
            // actually changed or the grid has no rows.
            _sequenceGuid = e.currentGuid;
            if (e.prevGuid != e.currentGuid || ultraGrid1.DisplayLayout.Rows.Count == 0)
            {
                UpdateDataRows(ultraGrid1, _accessor.procedureGUIDs);
            }
        }

        /// <summary>
        /// Decides per click target whether the menu opens. Over the filter row or a filter cell it
        /// is cancelled. Over the header area it opens the column selector dialog instead. Over a
        /// row outside any column it adds that row to the selection and enables copy or paste by
        /// _coping. Anywhere else it is cancelled.
        /// </summary>
        private void OnContextMenuStripOpening(object sender, CancelEventArgs e)
        {
            HideSelectionsFrame(true);
            Point myPoint = ultraGrid1.PointToClient(Cursor.Position);
            UIElement myUIElement = ultraGrid1.DisplayLayout.UIElement.ElementFromPoint(myPoint);
            if (myUIElement != null)
            {
                if ((myUIElement.GetContext(typeof(UltraGridFilterRow)) is UltraGridFilterRow) ||
                    (myUIElement.GetContext(typeof(UltraGridFilterCell)) is UltraGridFilterCell))
                {
                    e.Cancel = true;
                }
                else
                {
                    UltraGridCell cell = (UltraGridCell)myUIElement.GetContext(typeof(UltraGridCell));
                    // A point with no cell and at or above the height of the first column header
                    // of band 0 counts as a header click.
                    if (cell == null && myPoint.Y <= ultraGrid1.DisplayLayout.Bands[0].Columns[0].Header.Height)
                    {
                        new TableViewColumnSelector(ultraGrid1, _accessor, true)
                        {
                            selectedColumn = (UltraGridColumn)myUIElement.GetContext(typeof(UltraGridColumn))
                        }.ShowDialog();
                        e.Cancel = true;
                    }
                    else if (myUIElement.GetContext(typeof(UltraGridColumn)) == null &&
                             (myUIElement.GetContext(typeof(UltraGridRow)) != null))
                    {
                        UltraGridRow row = myUIElement.GetContext(typeof(UltraGridRow)) as UltraGridRow;
                        if (row != null)
                        {
                            if (!ultraGrid1.Selected.Rows.Contains(row))
                                ultraGrid1.Selected.Rows.Add(row);

                            copyRunsToolStripMenuItem.Enabled = !_coping;
                            pasteRunsToolStripMenuItem.Enabled = _coping;
                            // The procedure menu items are shown or hidden for the sequence and
                            // for the clicked row's procedure GUID.
                            iiAccessor.ShowHideProcedureMenuItems(this, _sequenceGuid, row.Tag as string, _accessor);
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }

            // This runs on every opening, including cancelled ones: when a Guardian is present and
            // the current user has that setting enabled, save-to-file is disabled.
            if (MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid))
                saveToFileToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Fills every column of band 0 for one procedure with validation blocked. AcceptChanges
        /// then leaves the row unmodified, so the fill doesn't count as a user edit.
        /// </summary>
        public void FillADataRow(DataRow row, int rowIndex, string procId)
        {
            _blockValidating = true;
            for (int i = 0; i < ultraGrid1.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                FillACell(row, rowIndex, procId, i);
            }
            row.AcceptChanges();
            _blockValidating = false;
        }

        /// <summary>
        /// Without a cell, it returns the count of the accessor's current segments when they exist.
        /// With a cell, only the "Procedure.TestInfo._testType" column counts, read from the
        /// procedure's Test.Segments. A missing procedure, field or collection gives 0.
        /// </summary>
        public int GetSegmentCountFromTestTypeCell(UltraGridCell gCell)
        {
            if (gCell == null && _accessor.CurrentSegments != null)
                return iiAccessor.CollectionGetCount(_accessor.CurrentSegments);
            if (gCell == null || gCell.Column.Key != "Procedure.TestInfo._testType")
                return 0;

            object obj = _accessor.GetProcedureByGuid(gCell.Row.Tag as string);
            if (obj != null)
            {
                object objectField = iiAccessor.GetObjectField("Test", obj);
                if (objectField != null)
                {
                    object objectField2 = iiAccessor.GetObjectField("Segments", objectField);
                    if (objectField2 != null)
                        return iiAccessor.CollectionGetCount(objectField2);
                }
            }
            return 0;
        }

        /// <summary>
        /// A column key not found in band 0 leaves the cell untouched.
        /// </summary>
        public void FillACell(DataRow row, int rowIndex, string procId, string columnKey)
        {
            var column = ultraGrid1.DisplayLayout.Bands[0].Columns[columnKey];
            if(column != null)
                FillACell(row, rowIndex, procId, column.Index);
        }

        /// <summary>
        /// Resolves the column key to a namespace object and member, reads that data object, and
        /// writes its display text into the cell according to its type. It returns early when
        /// either the namespace or the data object is null. The data object is stored in cell.Tag
        /// at the end.
        /// </summary>
        public void FillACell(DataRow row, int rowIndex, string procId, int columnIndex)
        {
            Type memInfoType;
            UltraGridCell cell = ultraGrid1.DisplayLayout.Rows[rowIndex].Cells[columnIndex];
            string memberName;
            object nameSpace;

            GetNameInstanceFromColumnKey(cell.Column.Key, _accessor, procId, out memberName, out nameSpace);
            if (nameSpace == null)
            {
                _blockValidating = false;
                return;
            }

            object tAVarObj = iiAccessor.GetData(nameSpace, memberName, out memInfoType);
            if (tAVarObj == null)
                return;

            // Each typed branch writes only when the displayed text differs from the data.
            if (memInfoType == typeof(TAStringSet))
            {
                TAStringSet tAStr = tAVarObj as TAStringSet;
                if (tAStr != null && tAStr.value != cell.Text)
                {
                    cell.SetValue(tAStr.value, false, true);
                    row.ItemArray[columnIndex] = tAStr.value;
                }

                /* Only for tempperatue calibration
                 * SampleInfo.Name column lock edit when the test type is temperature calibration 
                 */
                var lockEdit = false;
                // SampleInfo.Name is locked when the procedure's test type equals any entry of
                // _calibrationTemplates; all other columns and test types stay editable.
                if (procId != null)
                {
                    var proc = _accessor.GetProcedure(procId, _accessor.CurrentSequence, false);
                    var testInfo = iiAccessor.GetObjectField("TestInfo", proc);
                    var testType = iiAccessor.GetObjectProperty("_TestType", testInfo) as string;
                    if (testType != null)
                        foreach (var t in from t in _calibrationTemplates where testType == t where cell.Column.Key == "Procedure.SampleInfo.Name" select t)
                            lockEdit = true;
                }
                cell.Activation = lockEdit ? Activation.NoEdit : Activation.AllowEdit;
            }
            else if (memInfoType == typeof(TAIntSet) && cell.Column.Key == "Procedure.SampleInfo.ReferencePanNumber")
            {
                TAIntSet tAInt = tAVarObj as TAIntSet;
                if (tAInt != null)
                {
                    int id = tAInt.value;
                    var referenceData = iiAccessor.GetReferncePanInfoArray(_accessor);
                    string str = $"{id} - {_accessor.GetInstString(referenceData[id].PanType)}";
                    if (cell.Text != str)
                    {
                        // _blockValidating is lowered only for this SetValue and raised again
                        // right after.
                        _blockValidating = false;
                        cell.SetValue(str, false, true);
                        _blockValidating = true;
                    }
                }
            }
            else if (memInfoType == typeof (TAIntSet))
            {
                TAIntSet tAInt = tAVarObj as TAIntSet;
                if (tAInt != null && tAInt.ValueText != cell.Text)
                {
                    cell.SetValue(tAInt.ValueText, false, true);
                    row.ItemArray[columnIndex] = tAInt.ValueText;
                }
            }
            else if (memInfoType == typeof(TADoubleSet))
            {
                TADoubleSet tADouble = tAVarObj as TADoubleSet;
                // The comparison uses the formatted ValueF text, while the cell receives the raw
                // double value.
                if (tADouble != null && tADouble.ValueF != cell.Text)
                {
                    cell.SetValue(tADouble.value, false, true);
                    row.ItemArray[columnIndex] = tADouble.ValueF;
                }
            }
            else if (memInfoType == typeof(TABoolSet))
            {
                TABoolSet tABool = tAVarObj as TABoolSet;
                if (tABool != null && tABool.ValueText != cell.Text)
                {
                    cell.SetValue(tABool.ValueText, false, true);
                    row.ItemArray[columnIndex] = (tAVarObj as TABoolSet).ValueText;
                }
            }

            else if (memInfoType == typeof(TAListSet<string>))
            {
                TAListSet<string> tAList = tAVarObj as TAListSet<string>;
                // A list set with null or empty items leaves the cell unchanged.
                if (tAList != null && tAList.items != null && tAList.items.Length != 0)
                {
                    int itemIndex = 0;
                    string str = tAList.items[itemIndex];
                    string strInstrument = "";
                    if (!tAList.multiSelectEnabled)
                    {
                        // In single-select mode, a missing, empty, out-of-range or negative
                        // selection is replaced by new int[1], which selects item 0. For example,
                        // three items with selections [5] show the first item.
                        if (!(tAList.selections != null && tAList.selections.Length != 0 && tAList.selections[0] < tAList.items.Length) || tAList.selections[0] < 0)
                            tAList.selections = new int[1];
                        itemIndex = tAList.selections[0];
                        str = tAList.items[itemIndex];
                        if (itemIndex < 0)
                            tAList.selections[0] = 0;
                        strInstrument = _accessor.GetInstString(str);
                    }

                    // The test type cell shows the localized type plus the segment count; three
                    // segments give "<type> (3)". The count is also passed on to
                    // ValidateEmptySegmentList.
                    if (cell.Column.Key == "Procedure.TestInfo.TestType")
                    {
                        int numSegments = GetNumberOfSegments(procId);
                        strInstrument = string.Format("{0} ({1})", _accessor.GetInstString(str), numSegments);
                        if (strInstrument != cell.Text)
                        {
                            cell.SetValue(strInstrument, false, true);
                        }
                        ValidateEmptySegmentList(numSegments, rowIndex);
                    }
                    // On the NGDSC instrument type, a pan type change also rewrites the
                    // ReferencePanNumber cell as "value - pan type".
                    if (cell.Column.Key == "Procedure.SampleInfo.PanType")
                    {
                        cell.SetValue(strInstrument, false, true);
                        // ReferencePanNumber depends on PanType
                        if (_accessor.Startup.InstType == "NGDSC")
                        {
                            tAVarObj = iiAccessor.GetData(nameSpace, "ReferencePanNumber", out memInfoType);
                            TAIntSet tAInt = tAVarObj as TAIntSet;
                            if (tAInt != null)
                            {
                                string tpanRef = string.Format("{0} - {1}", tAInt.value, strInstrument);
                                UltraGridCell refCell = ultraGrid1.DisplayLayout.Rows[rowIndex].Cells["Procedure.SampleInfo.ReferencePanNumber"];
                                if (tpanRef != refCell.Value as string)
                                {
                                    refCell.SetValue(tpanRef, false, true);
                                }
                            }
                        }
                    }
                }
            }
            else if (memInfoType == typeof(TATemplateListSet))
            {
                TATemplateListSet tATemp = tAVarObj as TATemplateListSet;
                if (tATemp != null && tATemp.items != null && tATemp.items.Length != 0)
                {

                    // An out-of-range or negative template selection is reset to 0 when the
                    // selections array exists. The displayed text comes from the namespace's
                    // _TestType property, not from the selection.
                    if (!(tATemp.selections != null && tATemp.selections.Length != 0 && tATemp.selections[0] < tATemp.items.Length) || tATemp.selections[0] < 0)
                        if (tATemp.selections != null)
                        {
                            tATemp.selections[0] = 0;
                        }
                    string strTestType = iiAccessor.GetObjectProperty("_TestType", nameSpace) as string;
                    string str = _accessor.GetInstString(strTestType);
                    int numSegments = GetNumberOfSegments(procId);
                    // Only the "_testType" column appends the segment count; other template
                    // columns show the bare localized test type.
                    if (cell.Column.Key == "Procedure.TestInfo._testType")
                        str = string.Format("{0} ({1})", str, numSegments);
                    cell.SetValue(str, false, true);
                    ValidateEmptySegmentList(numSegments, rowIndex);
                }
            }
            else
            {
                // Any data type not handled above clears _blockValidating before throwing, so the
                // flag isn't left raised.
                _blockValidating = false;
                throw new Exception(ThermalResources.Properties.Resources.TATableViewForm_fillACell_Unimplemented_data_type);
            }

            cell.Tag = tAVarObj;
        }

        /// <summary>
        /// Counts the segments of a procedure through the namespace resolved for
        /// "Procedure.Test.Segments"; a missing collection gives 0.
        /// </summary>
        private int GetNumberOfSegments(string procId)
        {
            int numSegments = 0;
            object segmentNameSpace;
            string memberName;
            GetNameInstanceFromColumnKey("Procedure.Test.Segments", _accessor, procId, out memberName, out segmentNameSpace);
            object segments = iiAccessor.GetObjectField("Segments", segmentNameSpace);

            if (segments != null)
                numSegments = iiAccessor.CollectionGetCount(segments);
            return numSegments;
        }

        /// <summary>
        /// Maps list view items to grid rows by position, ignores indices beyond the grid's row
        /// count, and then resyncs the grid with the accessor list.
        /// </summary>
        public void UpdateSelectedRows(ListView.SelectedListViewItemCollection selections)
        {
            if (BlockUpdateSelections)
                return;

            ultraGrid1.Selected.Rows.Clear();

            for (int i = 0; i < selections.Count; i++)
            {
                if (selections[i].Index < ultraGrid1.Rows.Count)
                {
                    ultraGrid1.Selected.Rows.Add(ultraGrid1.Rows[selections[i].Index]);
                }
            }

            UpdateDataRows(ultraGrid1, _accessor.procedureGUIDs);
        }

        /// <summary>
        /// Rebuilds every row from the accessor's GUID list. It does nothing when there is no
        /// layout or the procedure list fill is blocked.
        /// </summary>
        internal void FillDataRows()
        {
            if (ultraGrid1.DisplayLayout == null || TAProcedureListForm.BlockFillProcedureList) return;
            DataRowCollection tableRows = _table.Rows;

            ultraGrid1.SuspendLayout();
            Cursor = Cursors.WaitCursor;

            tableRows.Clear();

            // remove all child rows and add a temp row for displaying text on empty area if procedureGUIDs is empty.
            if (ultraGrid1.DisplayLayout.Rows.Count > 0)
                ultraGrid1.DisplayLayout.Rows[0].Delete();

            // An empty list leaves one blank, selected placeholder row so the grid has something
            // to display.
            if (_accessor.procedureGUIDs.Length == 0)
            {
                tableRows.Add();
                ultraGrid1.DisplayLayout.Rows[0].Selected = true;
                ultraGrid1.ResumeLayout();
                Cursor = Cursors.Default;
                UpdateButtonStates();
                return;
            }

            if (_accessor.IsDesignAccessor())
                ultraGrid1.DisplayLayout.Override.RowAppearance.BackColor = _accessor.GetBackgrounColorBySeqGuid(_sequenceGuid);


            // The loop also stops once the table holds as many rows as there are GUIDs.
            for (int i = 0; i < _accessor.procedureGUIDs.Length && _table.Rows.Count < _accessor.procedureGUIDs.Length; i++)
            {
                FillingProcGuid = _accessor.procedureGUIDs[i];
                DataRow row = _table.Rows.Add();
                ultraGrid1.DisplayLayout.Rows[i].Tag = FillingProcGuid;
                FillADataRow(row, i, FillingProcGuid);
                // BlockRowSelect is raised while the accessor's selected procedure is mirrored
                // into the row selection.
                BlockRowSelect = true; // for preventing selection change
                ultraGrid1.DisplayLayout.Rows[i].Selected = (FillingProcGuid == _accessor.selectedProcedureGuid);
                BlockRowSelect = false;
                // A row is read-only in IncompleteView, or when the instrument is online, the row
                // is the scheduled procedure, and the instrument isn't running.
                var selectedIndex = !_accessor.Startup.InstOffline &&
                                    FillingProcGuid == _accessor.ScheduledProcGuid &&
                                    _accessor.Startup.InstrumentState != ProcedureState.Running;
                ultraGrid1.Rows[i].Activation = ((_sequenceGuid == "IncompleteView") | selectedIndex
                                     ? Activation.NoEdit
                                     : Activation.AllowEdit);
                FillingProcGuid = "";
                iiAccessor.SetStatusBarLabel(String.Format(ThermalResources.Properties.Resources.UpdateGrid, (int)(((i + 1) * 100 / _accessor.procedureGUIDs.Length))), (i + 1) * 100 / (double)_accessor.procedureGUIDs.Length);
            }
            iiAccessor.SetStatusBarLabel(ThermalResources.Properties.Resources.Ready, 0.0);
            MainApp.App.MainForm.Cursor = Cursors.Default;
            // Accepting changes leaves the freshly built rows without pending modifications.
            _table.AcceptChanges();

            ultraGrid1.ResumeLayout(true);
            UpdateButtonStates();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// After a drag and drop, a Move reselects the rows whose GUIDs are in RowSelectedKeys, and
        /// a Copy selects every row whose GUID is not. Any other effect leaves the selection empty.
        /// </summary>
        private static void RestoreRowSelection(UltraGrid grid, DragDropEffects effect)
        {
            grid.Selected.Rows.Clear();

            if (effect == DragDropEffects.Move)
            {
                foreach (UltraGridRow row in grid.Rows)
                {
                    if (RowSelectedKeys.Contains(row.Tag as string))
                        row.Selected = true;
                }
            }
            else if (effect == DragDropEffects.Copy)
            {
                foreach (UltraGridRow row in grid.Rows)
                {
                    if (!RowSelectedKeys.Contains(row.Tag as string))
                        row.Selected = true;
                }
            }
        }
    }
}
