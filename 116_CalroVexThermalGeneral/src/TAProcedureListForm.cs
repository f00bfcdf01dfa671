/*
 * Hosts one sequence's runs (procedures) as a borderless child form inside a panel, and keeps that
 * list in step with an iiAccessor that owns the real procedure data. The accessor's
 * SelectedProcedureChanged, ProcedureListModified and ProcContentChanged events flow into
 * FillProcedureList, UpdateRunImages and in-place relabelling. User actions go the other way:
 * context-menu items, keys, clicks and drag-and-drop call accessor methods, and most of them write
 * the returned GUID array back into _accessor.procedureGUIDs. Each list item's Tag holds a
 * procedure GUID, and item order is expected to match procedureGUIDs; SetProcedureGuidList pushes
 * a reordered list back to the accessor. Shared state includes the static BlockFillProcedureList
 * flag, TASequenceViewForm.DicSequenceForms, and the special sequence keys "ExperimentQueue" and
 * "IncompleteView", which decide whether the instrument or the design accessor is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Reflection;

using CalroVex.UIComponents;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalGeneral
{
	/// <summary>
	/// One instance exists per displayed sequence. SequenceGuid identifies which sequence it shows,
	/// and the owning TASequenceViewForm coordinates the active sequence and shared button states
	/// across instances.
	/// </summary>
	public sealed class TAProcedureListForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// This accessor is not fixed for the form's lifetime. OnClickProcedureItem and OnItemDrag
        /// replace it with the instrument accessor for "ExperimentQueue" or "IncompleteView" and
        /// with the design accessor otherwise, whenever the accessor's selected sequence differs
        /// from this form's.
        /// </summary>
        private iiAccessor _accessor;
        /// <summary>
        /// Looked up by form name among the open forms when the constructor runs, so it is null if
        /// no TASequenceViewForm is open yet. OnMouseDown and UpdateRunImages dereference it
        /// without a check.
        /// </summary>
        internal TASequenceViewForm SeqView;
        /// <summary>
        /// Index of the last highlighted run. It is reset to 0 after a file load and rewritten by
        /// the drag-and-drop copy and move paths.
        /// </summary>
        private int _lastSelectedProcIndex = 0;
        /// <summary>
        /// Re-entry guard checked at the start of OnAppendAProcedure; that method clears it again
        /// at the end.
        /// </summary>
        private bool _appending = false;
        /// <summary>
        /// Re-entry guard for OnMoveSelectionUp and OnMoveSelectionDown, so a second move request
        /// cannot start while items are still being cloned and removed.
        /// </summary>
        private bool _moving = false;
        /// <summary>
        /// Kept only so Dispose can detach the ValueChanged handler that TAProcedureListForm_Load
        /// attached.
        /// </summary>
        private TAIntSet _shutterStatus;

        private System.Windows.Forms.ColumnHeader Header;
        private TAListView lvProcedures;
        public System.Windows.Forms.ContextMenuStrip procedureMenuStrip;
        private System.Windows.Forms.ImageList imageState;
        public System.Windows.Forms.ToolStripMenuItem MoveRunsToRunningQueueToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem MoveRunsToDesignToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem resetSequenceToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem openSequenceFileToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem saveToFileToolStripMenuItem;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
        public System.Windows.Forms.ToolStripMenuItem appendARunToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem insertARunToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem deleteARunToolStripMenuItem;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
        public System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator23;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.ToolStripMenuItem CopyRunsToRunningQueueToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem CopyRunsToDesignToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scheduleRunsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem scheduleSequenceToolStripMenuItem;
        /// <summary>
        /// Set true around calls to LinkedTableView.UpdateSelectedRows. While it is set,
        /// UpdateSelectedItem returns at once, so the table's echo of a selection change does not
        /// clear and reapply this list's selection.
        /// </summary>
        public bool BlockUpdateSelections { get; set;}

        public TAListView LvProcedures
        {
            get { return lvProcedures; }
            set { lvProcedures = value; }
        }

        /// <summary>
        /// Holds either a real GUID, one of the keys "ExperimentQueue" or "IncompleteView", or an
        /// empty string once accessor_ProcedureListModified finds this form missing from
        /// DicSequenceForms.
        /// </summary>
        private string _sequenceGuid;
        [Localizable(false)]
        public string SequenceGuid
        {
            get { return _sequenceGuid; }
            set { _sequenceGuid = value; }
        }

        /// <summary>
        /// Designer container. It owns the context menu, image list and tooltip, and is disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"> Its parent is the sequence panel </param>
        /// <param name="accessor"> It should be a design or inst accessor for different usage. </param>
        public TAProcedureListForm(Panel parent, iiAccessor accessor, string seqGuid)
        {
            // Found by its form name "TASequenceViewForm". This is separate from ParentForm, which
            // many handlers use instead.
            SeqView = Application.OpenForms["TASequenceViewForm"] as TASequenceViewForm;
            _accessor = accessor;
            InitializeComponent();
            // The drop guide line is only needed when the list accepts drops. The designer sets
            // AllowDrop to true, so the guide line is normally created.
            if (lvProcedures.AllowDrop)
                lvProcedures.InitialDropGuideLine();
            // These subscriptions tie the form to the accessor it was built with. They are not
            // rebound when _accessor is later swapped, so events still come from the original
            // accessor.
            accessor.SelectedProcedureChanged += OnSetSelectedProcedureInList;
            accessor.ProcedureListModified += accessor_ProcedureListModified;
            accessor.ProcContentChanged += accessor_ProcContentChanged;
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // A Form must stop being top-level before it can be added to another control's
            // Controls collection. Adding it to the panel first would throw.
            SetTopLevel(false);
            parent.Controls.Add(this);
            // A null or empty argument gets a fresh GUID here. The name lookup and header text
            // below still use the raw seqGuid argument.
            SequenceGuid = string.IsNullOrEmpty(seqGuid) ? Guid.NewGuid().ToString() : seqGuid;
            // The form takes the full panel width and stays 8 pixels shorter than the panel.
            Size = new Size(parent.Size.Width, parent.Size.Height - 8);

            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            string seqName = iiAccessor.GetSequenceName(seqGuid, accessor);
            // The column header shows the sequence's name and falls back to the GUID argument when
            // no name is found. The header row is hidden a few lines below.
            lvProcedures.Columns[0].Text = string.IsNullOrEmpty(seqName) ? seqGuid : seqName;

            // Design sequences get a small inset on every side. Other sequences get 22 pixels of
            // top padding and none elsewhere.
            if (accessor.IsDesignAccessor())
            {
                Padding = new Padding(4, 4, 4, 8);
            }
            else
                Padding = new Padding(0, 22, 0, 0);

            // These lines override the designer's Nonclickable header style, so no header row is
            // shown.
            lvProcedures.HeaderStyle = ColumnHeaderStyle.None;
            lvProcedures.BorderStyle = BorderStyle.None;
        }


        /// <summary>
        /// Relabels the existing items in place instead of rebuilding them, so the selection and
        /// scroll position are kept when only a run's content changes.
        /// </summary>
        private void accessor_ProcContentChanged(object sender, ProcedureContentChangedEventArgs e)
        {
            // It proceeds only when three things hold: the event concerns the accessor's selected
            // sequence, this form shows that same sequence, and the item count equals the GUID
            // count. The count check lets index i address the same run in both the list and the
            // GUID array.
            if (!(e.SeqGuid == _accessor.selectedSequenceGuid && lvProcedures.Items.Count == _accessor.procedureGUIDs.Length) || SequenceGuid != _accessor.SelectedSequenceGuid)
                return;

            for (int i = 0; i < _accessor.procedureGUIDs.Length; i++)
            {
                // An empty result means the accessor could not find the procedure. It is fetched
                // through GetProcedure and asked for again; if it is still empty, the bare run
                // label is used.
                string test = GetTestTypeFromProcedureGuid(_accessor.procedureGUIDs[i]);
                if (string.IsNullOrEmpty(test))
                {
                    _accessor.GetProcedure(_accessor.procedureGUIDs[i], _accessor.CurrentSequence, true);
                    test = GetTestTypeFromProcedureGuid(_accessor.procedureGUIDs[i]);
                }

                // Run numbers are 1-based: the item at index 2 gets number 3, followed by the test
                // text when one was found.
                lvProcedures.Items[i].Text = string.IsNullOrEmpty(test) 
                                                ? string.Format(ThermalResources.Properties.Resources.PostRunAction_UpdatePostActionRunNumbersInControls_Run__0_, i + 1)
                                                : string.Format(ThermalResources.Properties.Resources.TAProcedureListForm_accessor_ProcContentChanged_Run__0_____1_, i + 1, test);

            }
        }

        /// <summary>
        /// Reacts to any change of a sequence's procedure list. It rebuilds the affected list,
        /// fixes the column width and, for the instrument accessor, refreshes the IncompleteView
        /// list.
        /// </summary>
        private void accessor_ProcedureListModified(object sender, ProcedureListEventArgs e)
        {
            // It returns early only when the sender is null and the event is for another sequence.
            // With a non-null sender, events for other sequences still reach the column-width and
            // IncompleteView steps below.
            if (sender == null && e.SeqGUID != SequenceGuid)
                return;

            TAProcedureListForm frm;
            // A form missing from DicSequenceForms is treated as orphaned: its sequence is deleted
            // from the accessor and SequenceGuid is emptied, so later events for the old GUID no
            // longer match.
            if (!TASequenceViewForm.DicSequenceForms.TryGetValue(SequenceGuid, out frm))
            {
                _accessor.DeleteSequenceByGuid(SequenceGuid);
                SequenceGuid = string.Empty;
                return;
            }

            if (e.SeqGUID == SequenceGuid)
            {
                // The list is rebuilt only when the previous and current GUID lists differ, or
                // when the instrument is offline, in which case it is always rebuilt.
                if (!iiAccessor.IsTwoListsSame(e.PrevList, e.CurrentList) || _accessor.Startup.InstOffline)
                {
                    // When nothing is selected but the new list has runs, the first run is fetched
                    // and selected, so FillProcedureList has a selection to highlight.
                    if (string.IsNullOrEmpty(_accessor.SelectedProcedureGuid) && e.CurrentList.Length != 0)
                    {
                        if (_accessor.procedureGUIDs.Length != 0)
                        {
                            _accessor.GetProcedure(_accessor.procedureGUIDs[0], _accessor.CurrentSequence, false);
                            _accessor.SelectedProcedureGuid = _accessor.procedureGUIDs[0];
                        }
                        else
                        {
                            _accessor.SelectedProcedureGuid = "";
                        }
                    }
                    
                    // The refill is done on the registered form for this GUID, which may be a
                    // different instance from the one handling the event.
                    frm.FillProcedureList();
                }
            }

            // Keeps the single column one pixel narrower than the client area. For example, a
            // 200-pixel client width gives a 199-pixel column, which leaves no horizontal scroll.
            if (frm.lvProcedures.Columns.Count > 0 && frm.lvProcedures.Columns[0].Width != (frm.lvProcedures.ClientRectangle.Width - 1))
                frm.lvProcedures.Columns[0].Width = frm.lvProcedures.ClientRectangle.Width - 1;

            // Instrument-side list changes can move runs into or out of the IncompleteView
            // sequence, so that form's list is rebuilt as well.
            if (_accessor.IsInstAccessor())
            {
                FillIncompleteProcedureList(_accessor);
            }
        }

        #endregion

        #region Procedure List Management

        /// <summary>
        /// Mirrors an accessor-side selection change into this list. Senders that are not an
        /// iiAccessor skip the sequence check.
        /// </summary>
        private void OnSetSelectedProcedureInList(object sender, GUIDChangedEventArgs e)
        {
            iiAccessor accessor = sender as iiAccessor;
            if (accessor != null && accessor.SelectedSequenceGuid != SequenceGuid)
                return;

            Cursor = Cursors.WaitCursor;

            foreach (ListViewItem item in lvProcedures.Items)
            {
                // Every item tagged with the new GUID is selected and focused. Items that were
                // already selected are not deselected here.
                if (e.currentGuid == item.Tag as string)
                {
                    item.Focused = true;
                    item.Selected = true;
                }
            }

            // The run images and the sequence view's button states depend on the selection, so
            // both are refreshed after it changes.
            UpdateRunImages();

            if (ParentForm != null)
            {
                TASequenceViewForm seq = ParentForm as TASequenceViewForm;
                if (seq != null)
                {
                    seq.UpdateButtonStates(lvProcedures);
                }
            }

            Cursor = Cursors.Default;
        }

        private void OnListResized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The list is repositioned only when this form sits in the panel named
        /// "pnlProcedureListHolder" inside a TASequenceViewForm. In any other host nothing happens.
        /// </summary>
        private void OnFormResize(object sender, EventArgs e)
        {
            Panel parent = Parent as Panel;
            if (parent != null && ParentForm is TASequenceViewForm && parent.Name == "pnlProcedureListHolder")
                AdjustListViewPosition(((TASequenceViewForm)ParentForm).MovingOrientation);
        }

        /// <summary>
        /// Handles a click on the list: it makes this form's sequence the accessor's selected one,
        /// then updates the selected procedure and the linked table.
        /// </summary>
        public void OnClickProcedureItem(object sender, EventArgs e)
        {
            Trace.WriteLine("Click item");
            Cursor = Cursors.WaitCursor;

            // If the accessor is showing another sequence, it is swapped for the accessor that
            // owns this one: instrument for the two special keys, design otherwise. The new
            // accessor is then pointed at this sequence.
            if (_accessor.SelectedSequenceGuid != SequenceGuid)
            {
                if (SequenceGuid == "IncompleteView" || SequenceGuid == "ExperimentQueue")
                    _accessor = iiAccessor.GetInstAccessor(_accessor.Startup);
                else
                    _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);

                _accessor.SelectedSequenceGuid = SequenceGuid;
            }

            // Click carries no coordinates, so the current cursor position is converted to list
            // coordinates and hit-tested.
            Point pt = lvProcedures.PointToClient(Cursor.Position);
            ListViewHitTestInfo item = lvProcedures.HitTest(pt);
            bool ctrldown = (ModifierKeys & Keys.Control) == Keys.Control;

            // A click on empty space, or on an item without a Tag such as a placeholder, clears
            // the accessor's selected procedure.
            if (item.Item == null || item.Item.Tag == null)
                _accessor.SelectedProcedureGuid = "";
            else if (_accessor.SelectedProcedureGuid != item.Item.Tag.ToString())
            {
                _accessor.SelectedProcedureGuid = item.Item.Tag.ToString();
                item.Item.Focused = true;
                item.Item.Selected = true;
            }
            else
            {
                // A click on the run that is already selected: with Ctrl held, focus and selection
                // toggle; without Ctrl, both are forced on. The new selection is then pushed to
                // the table, with BlockUpdateSelections set so the table cannot echo it back.
                item.Item.Focused = !ctrldown || !item.Item.Focused;
                item.Item.Selected = !ctrldown || !lvProcedures.Items[item.Item.Index].Selected;
                BlockUpdateSelections = true;
                _accessor.LinkedTableView.UpdateSelectedRows(lvProcedures.SelectedItems);
                BlockUpdateSelections = false;
            }

            TASequenceViewForm seq = ParentForm as TASequenceViewForm;
            if (seq != null)
                seq.UpdateButtonStates(lvProcedures);

            // When one item is shown but the accessor has no GUIDs, that item is a placeholder. It
            // is replaced by a freshly appended empty procedure, except in IncompleteView.
            if (lvProcedures.Items.Count == 1 && _accessor.procedureGUIDs.Length == 0 && SequenceGuid != "IncompleteView")
            {
                lvProcedures.Items.Clear();
                _accessor.procedureGUIDs = _accessor.AppendProcedure("", SequenceGuid);
                UpdateRunImages();
            }

            Cursor = Cursors.Default;
        }
        
        /// <summary>
        /// Wired to the list's KeyDown event in InitializeComponent. Delete removes the selected
        /// runs. Up and Down move a single selection one step without wrapping: Up on index 0 and
        /// Down on the last index leave the key unhandled, as do multiple selections.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            #region delete procedure

            if (e.KeyValue == (int)Keys.Delete)
            {
                OnDeleteProcedure(sender, System.EventArgs.Empty);
                e.Handled = true;
            }
            #endregion

            #region move up

            else if (e.KeyValue == (int)Keys.Up)
            {
                if (lvProcedures.SelectedIndices.Count == 1)
                {
                    int index = lvProcedures.SelectedIndices[0];
                    if (index > 0)
                    {
                        lvProcedures.SelectedIndices.Clear();
                        lvProcedures.SelectedIndices.Add(index - 1);
                        // The moved selection is also written to the accessor, so the table and
                        // the run images follow the keyboard.
                        _accessor.SelectedProcedureGuid = lvProcedures.SelectedItems[0].Tag as string;
                        UpdateRunImages();

                        e.Handled = true;
                    }
                }
            }
            #endregion

            #region move down

            else if (e.KeyValue == (int)Keys.Down)
            {
                if (lvProcedures.SelectedIndices.Count == 1)
                {
                    int index = lvProcedures.SelectedIndices[0];
                    if (index < lvProcedures.Items.Count - 1)
                    {
                        lvProcedures.SelectedIndices.Clear();
                        lvProcedures.SelectedIndices.Add(index + 1);
                        _accessor.SelectedProcedureGuid = lvProcedures.SelectedItems[0].Tag as string;
                        UpdateRunImages();

                        e.Handled = true;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Runs on every mouse down in the list, and is also called directly after copy or move
        /// menu actions. It activates this sequence, gives the sequence view the same accessor and
        /// stores the clicked run as the sequence's selected procedure.
        /// </summary>
        public void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Focus is taken first so keyboard handling applies to the list the user pressed.
            if (sender is Control && ((Control) sender).Focused == false)
            {
                ((Control)sender).Focus();
            }

            Trace.WriteLine("Mouse down");

            if (_accessor.selectedSequenceGuid != SequenceGuid)
                _accessor.SelectedSequenceGuid = SequenceGuid;

            App.MainForm.Cursor = Cursors.WaitCursor;

            // Add for CR6007
            bool isInstrumentSequence = (SequenceGuid != "IncompleteView" && SequenceGuid != "ExperimentQueue");
            // This is captured before ActiveSeqName is changed below, so it records whether the
            // press moved the activity away from another sequence.
            bool oldSequenceSelected = (SeqView.ActiveSeqName != SequenceGuid);

            // Make sure the sequence view and this list use the same accessor.
            if ((object)SeqView.Accessor != _accessor)
            {
                // The selected-sequence field is cleared before the sequence view is given this
                // form's accessor.
                _accessor.selectedSequenceGuid = "";
                var guardLock = ParentForm as TASequenceViewForm;
                if (guardLock != null)
                {
                    guardLock.Accessor = _accessor;
                }
            }
            
            bool ctrldown = (ModifierKeys & Keys.Control) == Keys.Control;
            // The press location comes with the event, unlike in Click.
            ListViewHitTestInfo item = lvProcedures.HitTest(e.Location);            
            if (item.Item != null)
            {
                // The item under the pointer is selected only when nothing else is, and with Ctrl
                // held it toggles. A plain press on an unselected item while others are selected
                // is left to the ListView's default handling.
                if (lvProcedures.SelectedIndices.Count == 0)
                    item.Item.Selected = true;
                else
                    if (ctrldown)
                        item.Item.Selected = !item.Item.Selected;
            }
            
            TASequenceViewForm seq = ParentForm as TASequenceViewForm;
            if (seq != null)
            {
                seq.ActiveSeqName = SequenceGuid;
            }

            // For the special queues or for a newly activated sequence, a single selected run is
            // written into the sequence object first and then into the accessor.
            if (_accessor.SelectedSequenceGuid != SequenceGuid || isInstrumentSequence || oldSequenceSelected )
            {
                if (lvProcedures.SelectedItems.Count == 1)
                {
                    ListViewItem selectedItem = lvProcedures.SelectedItems[0];

                    // we are doing the following here so that we can ensure that accessor's selected procedure for this sequence isn't changed later on.
                    object seqInfo = _accessor.GetSequence(SequenceGuid, false);
                    // Reads the SelectedProcedureGuid that the sequence object stores, through the
                    // accessor's property helper, to compare it with the item under selection.
                    string selectedProcedureGuid = iiAccessor.GetObjectProperty("SelectedProcedureGuid", seqInfo) as string;
                    if (selectedProcedureGuid != selectedItem.Tag as string)
                    {
                        iiAccessor.SetObjectProperty("SelectedProcedureGuid", seqInfo, selectedItem.Tag as string);

                        _accessor.SelectedSequenceGuid = SequenceGuid;
                        _accessor.SelectedProcedureGuid = selectedItem.Tag as string;

                        // Clearing and reselecting narrows the visible selection to the one run
                        // just recorded.
                        lvProcedures.SelectedItems.Clear();
                        selectedItem.Selected = true;
                    }
                }
            }

           App.MainForm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Keeps the single column one pixel narrower than the client width whenever the form's
        /// size changes.
        /// </summary>
        private void OnFormSizeChanged (object sender, EventArgs e)
        {
            lvProcedures.Columns[0].Width = lvProcedures.ClientRectangle.Width - 1;
        }

        /// <summary>
        /// Opening the menu is cancelled when the accessor holds no procedures. Otherwise the
        /// accessor decides which items are shown for this sequence and selection.
        /// </summary>
        private void OnMenuOpening(object sender, CancelEventArgs e)
        {
            if (_accessor.procedureGUIDs.Length == 0)
            {
                e.Cancel = true;
            }
            else
            {
                iiAccessor.ShowHideProcedureMenuItems(this, SequenceGuid, _accessor.SelectedProcedureGuid, _accessor);

                // Save is disabled when a Guardian is present and the current user lacks the
                // save-procedures setting. Without a Guardian it keeps whatever state
                // ShowHideProcedureMenuItems gave it.
                if (App.Guardian != null && App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid) == false)
                    saveToFileToolStripMenuItem.Enabled = false;
            }
        }


        private void OnMouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Resets the sequence. IncompleteView is cleared at once without a dialog; every other
        /// sequence asks through ResetOptionForm, which offers four actions.
        /// </summary>
        public void OnResetASequence(object sender, EventArgs e)
        {
            if (SequenceGuid == "IncompleteView")
            {
                lvProcedures.Items.Clear();
                _accessor.procedureGUIDs = _accessor.DeleteAllProcedures(SequenceGuid);
            }
            else
            {
                ResetOptionForm frm = new ResetOptionForm(_accessor);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    MainApp.App.MainForm.Cursor = Cursors.WaitCursor;
                    string[] procGuids = new string[0];
                    bool dataChanged = false;
                    switch (frm.ActionState)
                    {
                        case ResetOptionForm.actions.deleteAll:
                            lvProcedures.Items.Clear();
                            // DeleteAllProcedures returns the remaining GUID list, which is stored
                            // directly. The linked table is then refilled when one is attached.
                            _accessor.procedureGUIDs = _accessor.DeleteAllProcedures(SequenceGuid);
                            if (_accessor.LinkedTableView != null)
                                _accessor.LinkedTableView.FillDataRows();
                            break;
                        case ResetOptionForm.actions.deleteAllButSelected:
                            #region deleteAllButSelected
                            // Each DeleteProcedure call returns the sequence's current GUID list.
                            // Only the result of the last call is kept, and it is written to the
                            // accessor once after the loop.
                            foreach (ListViewItem item in lvProcedures.Items)
                            {
                                if (!lvProcedures.SelectedItems.Contains(item))
                                {
                                    procGuids = _accessor.DeleteProcedure((string)item.Tag, SequenceGuid);
                                    dataChanged = true;
                                }
                            }
                            // If nothing was deleted, the accessor's GUID list and the table are
                            // left untouched.
                            if (dataChanged)
                            {
                                _accessor.procedureGUIDs = procGuids;
                                if (_accessor.LinkedTableView != null)
                                    _accessor.LinkedTableView.FillDataRows();
                            }
                            #endregion
                            break;
                        case ResetOptionForm.actions.deleteAllButScheduled:
                            #region deleteAllButScheduled
                            // The scheduled procedure is the one run kept. If nothing is
                            // scheduled, the comparison fails for every item and all runs are
                            // deleted.
                            string scheduledGuid = _accessor.GetScheduledProcedure(_accessor.Startup);

                            foreach (ListViewItem item in lvProcedures.Items)
                            {
                                if ((string)item.Tag != scheduledGuid)
                                {
                                    procGuids = _accessor.DeleteProcedure((string)item.Tag, SequenceGuid);
                                    dataChanged = true;
                                }
                            }
                            if (dataChanged)
                            {
                                _accessor.procedureGUIDs = procGuids;
                                if (_accessor.LinkedTableView != null)
                                    _accessor.LinkedTableView.FillDataRows();
                            }
                            #endregion
                            break;
                        case ResetOptionForm.actions.createNew:
                            ResetCreateNewRuns(frm);
                            break;
                    }

                    MainApp.App.MainForm.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Creates the number of new runs requested in the reset dialog, by appending, by inserting
        /// before the selected run, or after clearing the sequence. Sample and reference data from
        /// the dialog are applied only on the instrument path.
        /// </summary>
        private void ResetCreateNewRuns(ResetOptionForm frm)
        {
            #region Create New Runs
                    
                    // Convert.ToInt32 throws for non-numeric text. Zero or a negative count falls
                    // through and does nothing.
                    int numberOfRuns = Convert.ToInt32(frm.txbNumOfRuns.Text);
                    if (numberOfRuns > 0)
                    {
                        string insertAtGuid = "";

                        // The options resolve as follows: clear existing (empty the list, then
                        // append), insert (before the currently selected GUID), or append. If no
                        // option is checked, NotSupportedException is thrown.
                        if (frm.rdbClearExisting.Checked == true)
                        {
                            lvProcedures.Items.Clear();
                            _accessor.procedureGUIDs = _accessor.DeleteAllProcedures(SequenceGuid);
                        }
                        else if (frm.rdbAppend.Checked == false && frm.rdbInsert.Checked == true)
                        {
                            insertAtGuid = _accessor.SelectedProcedureGuid;
                        }
                        else if (!frm.rdbAppend.Checked && !frm.rdbInsert.Checked)
                            throw new NotSupportedException();


                        // Correctly set refdata when using sample list
                        if (frm.chkUpdataReferenceTable.Checked)
                        {
                            // The dialog's reference array is stored first. Then every entry from
                            // index 1 onward is applied to all procedures of the linked table's
                            // sequence; entry 0 is not applied.
                            iiAccessor.SetReferncePanInfoArray(_accessor, frm.RefDataArray);
                            for (int i = 1; i < frm.RefDataArray.Length; i++) 
                                iiAccessor.setPanRefToAllProcedures(frm.RefDataArray[i], _accessor, _accessor.LinkedTableView.SequenceGuid);
                        }
                        // This is read after the optional update above, so
                        // FillSampleDataToProcedure sees the new reference values.
                        ReferenceData[] refData = iiAccessor.GetReferncePanInfoArray(_accessor);



                        string[] currentSequenceReferenceGuids = new string[] { };
                        try
                        {
                            // The static flag stops every form's FillProcedureList while runs are
                            // added, so list-change events do not rebuild the list once per run.
                            BlockFillProcedureList = true;

                            for (int i = 0; i < numberOfRuns; i++)
                            {
                                object objProcedure = null;
                                // The instrument accessor builds a typed Procedure object that is
                                // filled and inserted below. The design accessor instead appends
                                // an empty procedure per run and skips to the next iteration, so
                                // sample data and the insert option are not applied on that path.
                                if (_accessor.IsInstAccessor())
                                    objProcedure = _accessor.CreateTypedExperimentObject("Procedure");
                                else
                                {
                                    object obj = _accessor.AppendProcedure("", SequenceGuid);

                                    // Progress uses integer percent for the label and double
                                    // percent for the bar. With 3 runs, the first run shows 33 and
                                    // 33.33.
                                    iiAccessor.SetStatusBarLabel(
                                        string.Format(ThermalResources.Properties.Resources.UpdateRunningQueue,
                                                      ((i + 1) * 100 / numberOfRuns)), ((i + 1) * 100.0 / numberOfRuns));
                                    // Lets the UI repaint the status bar between appends on the
                                    // design path.
                                    Application.DoEvents();
                                    continue;
                                }

                                // Sample data is applied only when the dialog imported some. It is
                                // indexed by run number, so it needs at least as many entries as
                                // runs.
                                if (frm.SampleDataArray.Length != 0)
                                {
                                    FillSampleDataToProcedure(frm.SampleDataArray, i, objProcedure, frm, refData);
                                }

                                if (_accessor.IsInstAccessor())
                                {
                                    // Instrument procedures are sent as XML, and the returned GUID
                                    // list is kept as the sequence's current list.
                                    string strSeqProcContent = iiAccessor.SerializeObjectToXmlString(objProcedure, _accessor.Startup.InstType, false);
                                    if (frm.rdbAppend.Checked || frm.rdbClearExisting.Checked)
                                    {
                                        currentSequenceReferenceGuids = _accessor.InsertProcedureFromXmlString("", _accessor.SelectedSequenceGuid, strSeqProcContent);
                                    }
                                    else if (frm.rdbInsert.Checked)
                                    {
                                        currentSequenceReferenceGuids = _accessor.InsertProcedureFromXmlString(insertAtGuid, _accessor.SelectedSequenceGuid , strSeqProcContent );
                                    }
                                }
                                else
                                {
                                    if (frm.rdbAppend.Checked || frm.rdbClearExisting.Checked)
                                    {
                                        _accessor.AddProcedureUnderSequenceGuid(_accessor.SelectedSequenceGuid, objProcedure);
                                    }
                                    else if (frm.rdbInsert.Checked)
                                    {
                                        _accessor.InsertProcedureAtGuid(insertAtGuid, objProcedure);
                                    }
                                }

                                iiAccessor.SetStatusBarLabel(
                                    string.Format(ThermalResources.Properties.Resources.UpdateRunningQueue,
                                                  ((i + 1) * 100 / numberOfRuns)),((i+1)*100.0/numberOfRuns));

                            }

                        // The status bar is reset to Ready after the last run.
                        iiAccessor.SetStatusBarLabel(ThermalResources.Properties.Resources.Ready, 0);

                        // The flag must be cleared before FillProcedureList, which otherwise
                        // returns immediately.
                        BlockFillProcedureList = false;
                        if (_accessor.IsDesignAccessor())
                        {
                            // The design accessor's GUID list is refreshed and read back, because
                            // the design loop never captured a returned list.
                            _accessor.refreshOfflineProcedureGuid();
                            currentSequenceReferenceGuids = _accessor.GetProcedureGuidList(_accessor.SelectedSequenceGuid);
                        }
                        FillProcedureList();
                        }
                        catch(Exception ex)
                        {
                            // The failure is reported without a dialog and then rethrown; the
                            // finally block still runs.
                            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                                                                 (ushort)1151,
                                                                 ThermalResources.Properties.Resources.TAProcedureListForm_ResetCreateNewRuns_Add_new_procedures_to_the_sequence__ + ex.Message,
                                                                 ex);
                            throw;
                        }
                        finally
                        {
                            BlockFillProcedureList = false;
                            // This runs after FillProcedureList above. On failure it stores
                            // whatever list was last captured, which may be the initial empty
                            // array.
                            _accessor.procedureGUIDs = currentSequenceReferenceGuids;                            
                        }
                    }
            #endregion
        }

        /// <summary>
        /// Builds a SampleInfo from the design accessor's offline template, copies row index of the
        /// imported samples into it and attaches it to the procedure. Each field is set only if the
        /// template has it with the expected set type, so missing fields are skipped silently.
        /// </summary>
        private void FillSampleDataToProcedure(SampleDataImported[] dataArray, int index, object proc, ResetOptionForm frm, ReferenceData[]refData)
        {
            #region Set sample info
            iiAccessor designAccessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
            object sampleInfo = _accessor.CreateTypedExperimentObject("SampleInfo", false, designAccessor.OfflineSampleInfoTemplate);
            if (iiAccessor.GetObjectField("ReferencePanNumber", sampleInfo) is TAIntSet)
            {
                TAIntSet setRefPan = iiAccessor.GetObjectField("ReferencePanNumber", sampleInfo) as TAIntSet;
                if (setRefPan != null)
                {
                    // The reference pan number always comes from the imported row. It also selects
                    // the refData entry used in the branch below.
                    setRefPan.value = dataArray[index].ReferencePanNumber;
                }
            }
            // Pulled from refData not from SampleDataArray
            if (frm.chkUseInstrumentReference.Checked) //Check the PanType listset from ref
            {
                TAListSet<string> setPanTypeInfo = iiAccessor.GetObjectField("PanType", sampleInfo) as TAListSet<string>;
                if (setPanTypeInfo != null)
                {
                    // refData is indexed directly by the pan number, so pan 2 reads refData[2]. A
                    // pan number outside the array throws.
                    setPanTypeInfo.SetSingleSelection(refData[dataArray[index].ReferencePanNumber].PanType);
                    // Only NGDSC also copies the reference pan mass and reference size.
                    if (_accessor.Startup.InstType == "NGDSC")
                    {
                        if (iiAccessor.GetObjectField("ReferencePanMass", sampleInfo) is TADoubleSet)
                        {
                            TADoubleSet setReferencePanMass = iiAccessor.GetObjectField("ReferencePanMass", sampleInfo) as TADoubleSet;
                            if (setReferencePanMass != null)
                            {
                                setReferencePanMass.value = refData[dataArray[index].ReferencePanNumber].ReferencePanMass;
                            }
                        }
                        if (iiAccessor.GetObjectField("ReferenceSize", sampleInfo) is TADoubleSet)
                        {
                            TADoubleSet setReferenceSize = iiAccessor.GetObjectField("ReferenceSize", sampleInfo) as TADoubleSet;
                            if (setReferenceSize != null)
                            {
                                setReferenceSize.value = refData[dataArray[index].ReferencePanNumber].ReferenceSize;
                            }
                        }
                    }
                }
            }
            else //Check the PanType listset from datatable
            {
                // Without the instrument reference, pan type, reference mass and reference size
                // come from the imported row itself.
                TAListSet<string> setPanTypeInfo = iiAccessor.GetObjectField("PanType", sampleInfo) as TAListSet<string>;
                if (setPanTypeInfo != null)
                {
                    setPanTypeInfo.SetSingleSelection(dataArray[index].PanType);
                    if (_accessor.Startup.InstType == "NGDSC")
                    {
                        if (iiAccessor.GetObjectField("ReferencePanMass", sampleInfo) is TADoubleSet)
                        {
                            TADoubleSet setReferencePanMass = iiAccessor.GetObjectField("ReferencePanMass", sampleInfo) as TADoubleSet;
                            if (setReferencePanMass != null)
                            {
                                setReferencePanMass.value = dataArray[index].ReferencePanMass;
                            }
                        }
                        if (iiAccessor.GetObjectField("ReferenceSize", sampleInfo) is TADoubleSet)
                        {
                            TADoubleSet setReferenceSize = iiAccessor.GetObjectField("ReferenceSize", sampleInfo) as TADoubleSet;
                            if (setReferenceSize != null)
                            {
                                setReferenceSize.value = dataArray[index].ReferenceSize;
                            }
                        }
                    }
                }
            }
            if (iiAccessor.GetObjectField("Name", sampleInfo) is TAStringSet)
            {
                TAStringSet setName = iiAccessor.GetObjectField("Name", sampleInfo) as TAStringSet;
                if (setName != null)
                {
                    setName.value = dataArray[index].Name;
                }
            }
            if (iiAccessor.GetObjectField("Comments", sampleInfo) is TAStringSet)
            {
                TAStringSet setComments = iiAccessor.GetObjectField("Comments", sampleInfo) as TAStringSet;
                if (setComments != null)
                {
                    setComments.value = dataArray[index].Comments;
                }
            }
            if (iiAccessor.GetObjectField("Project", sampleInfo) is TAStringSet)
            {
                TAStringSet setProject = iiAccessor.GetObjectField("Project", sampleInfo) as TAStringSet;
                if (setProject != null)
                {
                    setProject.value = dataArray[index].Project;
                }
            }
            if (iiAccessor.GetObjectField("Operator", sampleInfo) is TAStringSet)
            {
                TAStringSet setOperator = iiAccessor.GetObjectField("Operator", sampleInfo) as TAStringSet;
                if (setOperator != null)
                {
                    setOperator.value = dataArray[index].Operator;
                }
            }
            if (iiAccessor.GetObjectField("FilePath", sampleInfo) is TAStringSet)
            {
                TAStringSet setFilePath = iiAccessor.GetObjectField("FilePath", sampleInfo) as TAStringSet;
                if (setFilePath != null)
                {
                    setFilePath.value = dataArray[index].FilePath;
                }
            }
            // NGSA gets no sample pan number. Every other instrument type copies it.
            if (_accessor.Startup.InstType != "NGSA")
            {
                TAIntSet setSamplePanNumber = iiAccessor.GetObjectField("SamplePanNumber", sampleInfo) as TAIntSet;
                if (setSamplePanNumber != null)
                {
                    setSamplePanNumber.value = dataArray[index].SamplePanNumber;
                }
            }
            // Sample pan mass and sample size are copied for every instrument type except NGTGA
            // and NGSA.
            if (_accessor.Startup.InstType != "NGTGA" && _accessor.Startup.InstType != "NGSA")
            {
                if (iiAccessor.GetObjectField("SamplePanMass", sampleInfo) is TADoubleSet)
                {
                    TADoubleSet setSampleMass = iiAccessor.GetObjectField("SamplePanMass", sampleInfo) as TADoubleSet;
                    if (setSampleMass != null)
                    {
                        setSampleMass.value = dataArray[index].SamplePanMass;
                    }
                }
                if (iiAccessor.GetObjectField("SampleSize", sampleInfo) is TADoubleSet)
                {
                    TADoubleSet setSampleSize = iiAccessor.GetObjectField("SampleSize", sampleInfo) as TADoubleSet;
                    if (setSampleSize != null)
                    {
                        setSampleSize.value = dataArray[index].SampleSize;
                    }
                }
            }

            // The filled SampleInfo replaces the procedure's existing one.
            iiAccessor.SetObjectField("SampleInfo", proc, sampleInfo);
            #endregion
        }

        /// <summary>
        /// Loads a sequence file into this sequence. Design sequences are handed to the sequence
        /// view's own loader; instrument sequences use a file dialog here.
        /// </summary>
        public void OnLoadASequenceFromFile(object sender, EventArgs e)
        {
            #region Load a sequence from a file
            if (_accessor.IsDesignAccessor())
            {
                TASequenceViewForm seq = ParentForm as TASequenceViewForm;
                if (seq != null)
                {
                    seq.OnAddDesignSequenceFromFile(null, null);
                }
            }
            else
            {
                // The default folder is DataPath\InstTypeName\Sequences, created if missing so the
                // dialog can open there.
                string initialDirectory = string.Format("{0}\\{1}\\Sequences", App.Prefs.DataPath, _accessor.Startup.InstTypeName);
                if (!Directory.Exists(initialDirectory))
                {
                    Directory.CreateDirectory(initialDirectory);
                }
                OpenFileDialog DesignOpenDlg = new OpenFileDialog();
                DesignOpenDlg.Filter = ThermalResources.Properties.Resources.SequenceFileOpenFilter;
                DesignOpenDlg.DefaultExt = "xml";
                DesignOpenDlg.InitialDirectory = initialDirectory;

                // The dialog wrapper returns the dialog result as Item1 and the chosen file name
                // as Item2. Its third delegate supplies a name through the registered
                // default-result provider.
                using(var dialogWrapper = Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(DesignOpenDlg))
                {
                    var result = dialogWrapper.ShowDialog(dlg => dlg.Title = ThermalResources.Properties.Resources.PleaseSelectXmlFileToOpen,
                                                       (res, dlg) => dlg.FileName, 
                                                       () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_TAProcedureListForm_PromptFileNameOnLoadASequenceFromFile(initialDirectory));
                    var dialogResult = result.Item1;
                    var theFileName = result.Item2;

                    if (dialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        App.MainForm.Update();
                        App.MainForm.Cursor = Cursors.WaitCursor;
                        
                        // While the table is visible, table updates are suppressed during the load
                        // and then done once afterwards with the final GUID list.
                        if (_accessor.LinkedTableView.Visible)
                        {
                            _accessor.DontUpdateTableView = true;
                            
                        }

                        // A non-null result means the load succeeded. The first run is then
                        // selected, the remembered index is reset, and the calibration set is
                        // applied to the current sequence.
                        string[] temp = _accessor.LoadFromASequenceFile(theFileName, SequenceGuid, true);
                        if (temp != null)
                        {
                            if(_accessor.procedureGUIDs.Length !=0)
                                _accessor.SelectedProcedureGuid =
                                 _accessor.procedureGUIDs[0];
                            _lastSelectedProcIndex = 0;
                            iiAccessor.SetCalibrationSetInSequence(_accessor.CurrentSequence, _accessor);
                        }

                        App.MainForm.Cursor = Cursors.Default;
                        if (_accessor.LinkedTableView.Visible)
                        {
                            _accessor.DontUpdateTableView = false;
                            _accessor.LinkedTableView.UpdateDataRows(_accessor.LinkedTableView.UltraGrid1, _accessor.procedureGUIDs);
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Saves to a chosen XML file. The sequence saved is the accessor's selected sequence, not
        /// necessarily this form's SequenceGuid.
        /// </summary>
        public void OnSaveASequenceToFile(object sender, EventArgs e)
        {
            #region Save a sequence to a file
            string initialDirectory = string.Format("{0}\\{1}\\Sequences", App.Prefs.DataPath, _accessor.Startup.InstTypeName);
            if (!Directory.Exists(initialDirectory))
            {
                Directory.CreateDirectory(initialDirectory);
            }
            SaveFileDialog DesignSaveDlg = new SaveFileDialog();
            DesignSaveDlg.Filter = ThermalResources.Properties.Resources.SequenceFileOpenFilter;
            DesignSaveDlg.DefaultExt = "xml";
            DesignSaveDlg.InitialDirectory = initialDirectory;

            using (var dialogWrapper = Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(DesignSaveDlg))
            {
                // The file name is preset to "*.xml" and CheckFileExists is turned off, so a new
                // file name can be typed in.
                var result = dialogWrapper.ShowDialog(dlg =>   { dlg.FileName = "*.xml"; dlg.Title = ThermalResources.Properties.Resources.SelectOrEnterFileName; dlg.CheckFileExists = false;},
                                                   (res, dlg) => dlg.FileName, 
                                                   () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_TAProcedureListForm_PromptFileNameOnSaveASequenceToFile(initialDirectory));
                var dialogResult = result.Item1;
                var theFileName = result.Item2;

                if (dialogResult == DialogResult.OK)
                {
                    _accessor.SaveToASequenceFile(theFileName, _accessor.SelectedSequenceGuid);
                }
            }

            #endregion
        }

        /// <summary>
        /// Appends runs: a blank run when nothing is selected, otherwise one copy per selected run.
        /// Offline, the copy goes into this sequence; online, it goes to the running queue. Nothing
        /// is appended while the table has errors.
        /// </summary>
        public void OnAppendAProcedure(object sender, EventArgs e)
        {
            if (!CheckTableErrors())
            {
                if (_appending)
                    return;

                if (lvProcedures.SelectedItems.Count == 0)
                {
                    _accessor.procedureGUIDs = _accessor.AppendProcedure("", SequenceGuid);
                }
                else
                {
                    foreach (ListViewItem item in lvProcedures.SelectedItems)
                    {
                        if (_accessor.Startup.InstOffline)
                        {
                            // Offline copies are appended through the accessor. The new procedure
                            // is then fetched at the position given by the list's current item
                            // count minus one.
                            _accessor.AppendProcedure((string)item.Tag, SequenceGuid);

                            object procedure = _accessor.GetProcedure(_accessor.procedureGUIDs[lvProcedures.Items.Count-1], _accessor.CurrentSequence, false);
                            object objSampleInfo = iiAccessor.GetObjectField("SampleInfo", procedure);
                            TAIntSet SamplePanNumber = iiAccessor.GetObjectField("SamplePanNumber", objSampleInfo) as TAIntSet;
                            // The pan number wraps within its maximum: with max 8, pan 3 becomes 4
                            // and pan 8 becomes 1. Without a pan set, the computed value 1 is not
                            // stored anywhere.
                            int newPanNumber = SamplePanNumber != null ? SamplePanNumber.value % SamplePanNumber.max + 1 : 1;
                            if (SamplePanNumber != null)
                                SamplePanNumber.value = newPanNumber;

                            // For NGDSC the copied run starts with zero sample size and zero pan
                            // mass.
                            if (_accessor.Startup.InstType == "NGDSC")
                            {
                                TADoubleSet tadsSampleSize = iiAccessor.GetObjectField("SampleSize", objSampleInfo) as TADoubleSet;
                                TADoubleSet tadsSamplePanMass = iiAccessor.GetObjectField("SamplePanMass", objSampleInfo) as TADoubleSet;

                                if (tadsSampleSize != null)
                                    tadsSampleSize.value = 0;
                                if (tadsSamplePanMass != null)
                                    tadsSamplePanMass.value = 0;
                            }

                            // update procedure list item's text
                            string test = GetTestTypeFromProcedureGuid(_accessor.procedureGUIDs[_accessor.procedureGUIDs.Length - 1]);
                            // Only the last item is relabelled, using the array length as the
                            // 1-based run number.
                            lvProcedures.Items[_accessor.procedureGUIDs.Length - 1].Text = string.IsNullOrEmpty(test) 
                                                                                ? string.Format(ThermalResources.Properties.Resources.PostRunAction_UpdatePostActionRunNumbersInControls_Run__0_, _accessor.procedureGUIDs.Length)
                                                                                : string.Format(ThermalResources.Properties.Resources.TAProcedureListForm_accessor_ProcContentChanged_Run__0_____1_, _accessor.procedureGUIDs.Length, test);

                        }
                        else
                        {
                            List<object> procList = new List<object>();
                            // Online, the selected run is cloned with the next pan number and
                            // cleared sample values, then sent to the running queue instead of
                            // this list.
                            object newProcedure = IncrementPan_ClearSampleInfo((string)item.Tag);
                            procList.Add(newProcedure);

                            iiAccessor.GetObjectField("id", newProcedure);
                            iiAccessor.SendProceduresToRunningQueue(procList, true);
                        }
                        // After each copy the selection moves to the last item. The accessor's
                        // selection then follows the first selected index.
                        lvProcedures.SelectedIndices.Clear();
                        if (lvProcedures.Items.Count > 0)
                        {
                            lvProcedures.SelectedIndices.Add(lvProcedures.Items.Count - 1);
                        }
                    }
                    _accessor.SelectedProcedureGuid = lvProcedures.Items[lvProcedures.SelectedIndices[0]].Tag as string;
                }
            }
            // The images are refreshed and the guard is cleared even when table errors stopped the
            // append.
            UpdateRunImages();
            _appending = false;
        }

        /// <summary>
        /// Inserts a copy of each selected run at that run's position; an empty sequence falls back
        /// to appending. The first selected index is then reselected, and it now holds the newly
        /// inserted run.
        /// </summary>
        public void OnInsertProcedure(object sender, EventArgs e)
        {
            if (CheckTableErrors())
                return;
            if (_accessor.procedureGUIDs.Length == 0)
            {
                OnAppendAProcedure(sender, e);
            }
            else
            {
                if (lvProcedures.SelectedItems.Count == 0)
                    return;

                int selectedIndex = lvProcedures.SelectedIndices[0];
                foreach (ListViewItem item in lvProcedures.SelectedItems)
                {
                    // The same GUID is passed as both the insert position and the source, so each
                    // selected run is duplicated in front of itself.
                    _accessor.procedureGUIDs = _accessor.InsertProcedure((string)item.Tag, (string)item.Tag, SequenceGuid);   
                }
                lvProcedures.SelectedIndices.Clear();
                lvProcedures.SelectedIndices.Add(selectedIndex);
                // The procedure at the remembered index is fetched and made the selection.
                _accessor.GetProcedure(_accessor.procedureGUIDs[selectedIndex], _accessor.CurrentSequence, false);
                _accessor.SelectedProcedureGuid = _accessor.procedureGUIDs[selectedIndex];

                // The static flag marks that an insert just happened; it is not cleared in this
                // form.
                iiAccessor.JustInsertProcedure = true;

                UpdateRunImages();
            }
        }

        /// <summary>
        /// Deletes the selected runs, refreshes the GUID list and table selection, and shows the
        /// empty state when no runs remain.
        /// </summary>
        public void OnDeleteProcedure(object sender, EventArgs e)
        {
            // In the running queue, the scheduled run cannot be deleted unless the instrument is
            // Idle or Skipping.
            if (_accessor.IsInstAccessor() && _accessor.selectedSequenceGuid == "ExperimentQueue")
            {
                // Do not allow to delete the procedure which be skipped by instrument
                if (_accessor.SelectedProcedureGuid == _accessor.ScheduledProcGuid
                    && (_accessor.Startup.InstrumentState != ProcedureState.Idle)
                    && (_accessor.Startup.InstrumentState != ProcedureState.Skipping))
                return;
            }
            
            if (lvProcedures.SelectedIndices.Count == 0)
                return;

            if (ParentForm != null)
                ParentForm.Cursor = Cursors.WaitCursor;

            foreach (ListViewItem item in lvProcedures.SelectedItems)
            {
                _accessor.DeleteProcedure((string)item.Tag, SequenceGuid);
            }

            // The list is reloaded from the accessor after all deletions rather than tracked per
            // call.
            _accessor.procedureGUIDs = _accessor.GetProcedureGuidList(SequenceGuid);
            // With no runs left, the list is cleared and refilled so the count label shows zero.
            if (_accessor.procedureGUIDs.Length == 0)
            {
                lvProcedures.Items.Clear();
                FillProcedureList();
            }

            // The table selection follows the remaining selection, with BlockUpdateSelections set
            // so the table's response is ignored.
            BlockUpdateSelections = true;
            _accessor.LinkedTableView.UpdateSelectedRows(LvProcedures.SelectedItems);
            BlockUpdateSelections = false;

            UpdateRunImages();

            if (ParentForm != null)
                ParentForm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Moves every selected run up one place, but only when the first selected run is not
        /// already at the top.
        /// </summary>
        public void OnMoveSelectionUp(object sender, EventArgs e)
        {
            if (CheckTableErrors())
                return;

            if (_moving)
                return;

            _moving = true;
            if (lvProcedures.SelectedIndices.Count > 0 && lvProcedures.SelectedIndices[0] > 0)
            {
                int[] indices = new int[lvProcedures.SelectedIndices.Count];
                lvProcedures.SelectedIndices.CopyTo(indices, 0);
                // Each selected item, lowest index first, is cloned in above itself and the
                // original is removed. For a selection of {2,3}, item 2 moves to 1 and then item 3
                // moves to 2, so the block keeps its order.
                foreach (int index in indices)
                {
                    ListViewItem sel = lvProcedures.Items[index];
                    ListViewItem clone = (ListViewItem)sel.Clone();
                    lvProcedures.Items.Insert(index - 1, clone);
                    lvProcedures.Items.Remove(sel);
                }
                // The new visual order becomes the accessor's GUID order for this sequence.
                _accessor.procedureGUIDs = SetProcedureGuidList();
                lvProcedures.SelectedIndices.Clear();
                // The same runs are reselected one place higher.
                if (indices[0] > 0)
                    foreach (int index in indices)
                        lvProcedures.SelectedIndices.Add(index - 1);
                else
                    for (int i = 0; i < indices.Length; i++)
                        lvProcedures.SelectedIndices.Add(i);
                
                // SelectedInstIndex tracks the first selected index, or -1 when nothing is
                // selected.
                lvProcedures.SelectedInstIndex = lvProcedures.SelectedIndices.Count > 0 ? lvProcedures.SelectedIndices[0] : -1;
            }
            lvProcedures.Focus();
            _moving = false;
        }

        /// <summary>
        /// Moves every selected run down one place, but only when the last selected run is not
        /// already at the bottom. It works from the bottom of the selection upwards so lower moves
        /// do not disturb higher ones.
        /// </summary>
        public void OnMoveSelectionDown(object sender, EventArgs e)
        {
            if (CheckTableErrors())
                return;

            if (_moving)
                return;
            _moving = true;

            if (lvProcedures.SelectedIndices.Count > 0 && lvProcedures.SelectedIndices[lvProcedures.SelectedIndices.Count - 1] < lvProcedures.Items.Count - 1)
            {
                int[] indices = new int[lvProcedures.SelectedIndices.Count];
                lvProcedures.SelectedIndices.CopyTo(indices, 0);
                int hasOccupied = -1;
                // The clone is inserted at index plus 2 because the original is still in the list.
                // With five items and item 2 selected, the clone goes in at 4 and removing the
                // original leaves it at 3. When index plus 2 reaches the count, the clone is
                // appended instead.
                for (int i = lvProcedures.SelectedItems.Count - 1; i >= 0; i--)
                {
                    ListViewItem sel = lvProcedures.Items[lvProcedures.SelectedIndices[i]];
                    if (hasOccupied >= 0 || sel.Index + 2 < lvProcedures.Items.Count)
                        hasOccupied = sel.Index + 2;
                    else
                        hasOccupied = -1;
                    if (hasOccupied >= lvProcedures.Items.Count)
                        hasOccupied = -1;
                    ListViewItem clone = (ListViewItem)sel.Clone();
                    if (hasOccupied >= 0)
                        lvProcedures.Items.Insert(hasOccupied, clone);
                    else
                        hasOccupied = lvProcedures.Items.Add(clone).Index;
                    lvProcedures.Items.Remove(sel);
                }
                _accessor.procedureGUIDs = SetProcedureGuidList();
                lvProcedures.SelectedIndices.Clear();
                // The same runs are reselected one place lower. If the block already touched the
                // bottom, the last runs of the list are selected instead.
                if (indices[indices.Length - 1] < lvProcedures.Items.Count - 1)
                    foreach (int index in indices)
                        lvProcedures.SelectedIndices.Add(index + 1);
                else
                    for (int i = lvProcedures.Items.Count - indices.Length; i < lvProcedures.Items.Count; i++)
                        lvProcedures.SelectedIndices.Add(i);

                lvProcedures.SelectedInstIndex = lvProcedures.SelectedIndices.Count > 0 ? lvProcedures.SelectedIndices[0] : -1;
            }

            lvProcedures.Focus();
            _moving = false;
        }

        /// <summary>
        /// Moves the selected runs into the design accessor's selected sequence, then removes them
        /// from this sequence. No table-error check is made here.
        /// </summary>
        private void MoveRunsToDesignToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            #region Move runs to design view
            if (lvProcedures.SelectedItems.Count == 0)
                return;
            iiAccessor accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);

            for (int i = 0; i < lvProcedures.SelectedItems.Count; i++)
            {
                object procedure = this._accessor.GetProcedureByGuid(lvProcedures.SelectedItems[i].Tag as string);
                // The procedure object is added to the design sequence as it is, and the design
                // GUID list is refreshed after each add.
                accessor.AddProcedureUnderSequenceGuid(accessor.SelectedSequenceGuid, procedure);
                accessor.refreshOfflineProcedureGuid();
            }
                        
            this.RemoveSelectedRuns();
            #endregion
         }

        /// <summary>
        /// Moves the selected runs to the end of the running queue, then removes them here. A
        /// procedure that cannot be found stops the loop before anything is removed.
        /// </summary>
        private void MoveRunsToRunningQueueToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            #region Move runs to running queue
            if (CheckTableErrors())
                return;

            if (lvProcedures.SelectedItems.Count == 0)
                return;

            iiAccessor accessor = iiAccessor.GetInstAccessor(_accessor.Startup);

            for (int i = 0; i < lvProcedures.SelectedItems.Count; i++)
            {
                object procedure = this._accessor.GetProcedureByGuid(lvProcedures.SelectedItems[i].Tag as string);
                if (procedure == null)
                    return;
                // Procedures cross to the instrument accessor as XML strings, not as shared
                // objects.
                string procContent = iiAccessor.SerializeObjectToXmlString(procedure, _accessor.Startup.InstType, false);
                accessor.InsertProcedureFromXmlString("", "ExperimentQueue", procContent);
            }
            this.RemoveSelectedRuns();

            // The first remaining run is selected and a left press at (25,5) is simulated, so
            // OnMouseDown resynchronises the accessor and the sequence view.
            if (_accessor.procedureGUIDs.Length != 0 && lvProcedures.Items.Count > 0)
            {
                Focus();
                lvProcedures.Items[0].Selected = true;
                _accessor.SelectedProcedureGuid = lvProcedures.Items[0].Tag as string;
                OnMouseDown(LvProcedures,
                    new MouseEventArgs(MouseButtons.Left, 1 , 25, 5, 0)); 
            }


            #endregion
        }
        
        /// <summary>
        /// Copies the selected runs to the end of the running queue and leaves this sequence
        /// unchanged. It stops at the first run that cannot be found.
        /// </summary>
        private void CopyRunsToRunningQueueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            #region Copy runs to running queue

            if (CheckTableErrors())
                return;

            if (lvProcedures.SelectedItems.Count == 0)
                return;

            iiAccessor accessor = iiAccessor.GetInstAccessor(_accessor.Startup);

            for (int i = 0; i < lvProcedures.SelectedItems.Count; i++)
            {
                object procedure = _accessor.GetProcedureByGuid(lvProcedures.SelectedItems[i].Tag as string);

                if (procedure == null)
                    return;
                string procContent1 = iiAccessor.SerializeObjectToXmlString(procedure, _accessor.Startup.InstType, false);
                accessor.InsertProcedureFromXmlString("", "ExperimentQueue", procContent1);
            }

            // Resynchronises the selection through OnMouseDown, as the move version does.
            if (_accessor.procedureGUIDs.Length != 0 && lvProcedures.Items.Count > 0)
            {
                Focus();
                lvProcedures.Items[0].Selected = true;
                _accessor.SelectedProcedureGuid = lvProcedures.Items[0].Tag as string;
                OnMouseDown(LvProcedures,
                    new MouseEventArgs(MouseButtons.Left, 1, 25, 5, 0));
            }

            #endregion

        }

        /// <summary>
        /// Copies deep clones of the selected runs into the design accessor's selected sequence.
        /// </summary>
        private void CopyRunsToDesignToolStripMenuItem_Click(object sender, EventArgs e)
        {
            #region Copy runs to design view
            if (CheckTableErrors())
                return;

            if (lvProcedures.SelectedItems.Count == 0)
                return;

            iiAccessor accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);

            for (int i = 0; i < lvProcedures.SelectedItems.Count; i++)
            {
                object procedure = _accessor.GetProcedureByGuid(lvProcedures.SelectedItems[i].Tag as string);
                procedure = Helpers.CloneObject(procedure);

                if (procedure != null)
                {
                    // A failed add stops the remaining copies. A run that could not be cloned only
                    // shows a message, and copying continues.
                    if (accessor.AddProcedureUnderSequenceGuid(accessor.SelectedSequenceGuid, procedure) == false)
                    {
                        // If adding the procedure failed we just exit copying.
                        break;
                    }
                    accessor.refreshOfflineProcedureGuid();
                }
                else
                    TAMessageBox.Show(App.MainForm, 
                                      ThermalResources.Properties.Resources.CopyProcedureFailed, 
                                      string.Format(ThermalResources.Properties.Resources.CannotCopyToDesignView, 
                                                    lvProcedures.SelectedItems[i].Tag as string), 
                                      MessageBoxIcon.Exclamation);
            }         
             #endregion
        }
        
        /// <summary>
        /// Moves one dragged item to dropIndex by cloning it and removing the original; a negative
        /// dropIndex appends it. Nothing happens when the item is already at that index.
        /// </summary>
        internal static void DoDragDropMove(TAListView lv, ListViewItem[] sel,
            int dropIndex, int dragIndex, ref int lastIndex)
        {
            ListViewItem newListViewItem = new ListViewItem();

            if (dropIndex == sel[dragIndex].Index)
                return;

            newListViewItem = (ListViewItem)sel[dragIndex].Clone();

            if (dropIndex < 0)
                lv.Items.Add(newListViewItem);
            else
                lv.Items.Insert(dropIndex, newListViewItem);
            // The clone is selected before the original is removed, so the selection follows the
            // moved run.
            newListViewItem.Selected = true;
            lv.Items.Remove(sel[dragIndex]);
            lv.SelectedInstIndex = newListViewItem.Index;
        }

        #region Drag stuff

        /// <summary>
        /// Starts a drag of the current selection. IncompleteView cannot be a drag source. The
        /// accessor is switched to the one owning this sequence before the drag begins.
        /// </summary>
        private void OnItemDrag(object sender, ItemDragEventArgs e)
        {
            // drag and drop to sequence container not supported
            if (SequenceGuid == "IncompleteView")
                return;

            if (SequenceGuid != _accessor.SelectedSequenceGuid)
            {
                if (SequenceGuid == "ExperimentQueue" || SequenceGuid == "IncompleteView")
                    _accessor = iiAccessor.GetInstAccessor(_accessor.Startup);
                else
                    _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
                _accessor.SelectedSequenceGuid = SequenceGuid;
            }
            // The data carried by the drag is the list's SelectedListViewItemCollection.
            // OnDragOver and OnDragDrop both expect that type.
            lvProcedures.DoDragDrop(lvProcedures.SelectedItems, DragDropEffects.Copy | DragDropEffects.Move);
        }

        /// <summary>
        /// Decides whether a drop is allowed and whether it copies or moves. Only item collections
        /// from a list named "lvProcedures" are accepted.
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            TAListView lv = sender as TAListView;

            string[] formats = e.Data.GetFormats();
            if (formats != null && formats.Length != 0 && lv != null)
            {
                if (!(e.Data.GetData(formats[0]) is ListView.SelectedListViewItemCollection))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                else
                {
                    ListView.SelectedListViewItemCollection col = (ListView.SelectedListViewItemCollection) e.Data.GetData(formats[0]);
                    if (col != null && col.Count > 0)
                    {
                        // Copy is chosen when KeyState equals 9 within the same sequence, or when
                        // KeyState is anything else across sequences. So a plain drag moves inside
                        // a sequence and copies between sequences.
                        bool ctrldown = ((e.KeyState == 9 && col[0].ListView.Tag as string == SequenceGuid) || (e.KeyState != 9 && col[0].ListView.Tag as string != SequenceGuid));
                        // dont allow to drop item in any other control other than self
                        // dont allow to drop scheduled item within the queue
                        if (col[0].ListView.Name != "lvProcedures" || (col[0].Tag as string == _accessor.ScheduledProcGuid && _accessor.Startup.InstrumentState != ProcedureState.Idle && !ctrldown))
                        {
                            e.Effect = DragDropEffects.None;
                            lvProcedures.PbDropGuidLine.Visible = false;
                            return;
                        }

                        if (e.Data.GetDataPresent(formats[0]))
                        {
                            e.Effect = ctrldown ? DragDropEffects.Copy : DragDropEffects.Move;

                            Point pt = lv.PointToClient(new Point(e.X, e.Y));
                            ListViewHitTestInfo dropTarget = lv.HitTest(pt);
                            // Dropping onto the scheduled run is refused while the instrument is
                            // not Idle.
                            if (dropTarget.Item != null && dropTarget.Item.Tag as string == _accessor.ScheduledProcGuid && _accessor.Startup.InstrumentState != ProcedureState.Idle)
                            {
                                e.Effect = DragDropEffects.None;
                                lvProcedures.PbDropGuidLine.Visible = false;
                                return;
                            }

                            lv.IsDragging = true;
                            Trace.WriteLine("Drag Effect = " + e.Effect.ToString());
                            return;
                        }
                    }
                }
                // This is reached when the collection is empty or the data format is not present.
                // Dragging is switched off and no effect is allowed.
                lv.IsDragging = false;

            }
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Performs a drop. It routes to an in-sequence move or copy, a copy into the running queue
        /// or IncompleteView, or a copy into a design sequence. Afterwards it reloads the GUID list
        /// and activates this sequence.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            if (CheckTableErrors())
                return;

            string[] formats = e.Data.GetFormats();
            if (formats != null && formats.Length != 0)
            {
                // This cast assumes the drag data is an item collection; OnDragOver sets Effect to
                // None for any other data.
                ListView.SelectedListViewItemCollection col =
                    (ListView.SelectedListViewItemCollection)e.Data.GetData(formats[0]);

                if (col == null || col.Count == 0)
                    return;

                // the source is a procedure list
                if (col[0].ListView.Name != "lvProcedures" ||
                    (col[0].Tag as string == _accessor.ScheduledProcGuid && _accessor.Startup.InstrumentState != ProcedureState.Idle
                     && e.Effect == DragDropEffects.Move))
                {
                    e.Effect = DragDropEffects.None;
                    lvProcedures.PbDropGuidLine.Visible = false;
                    return;
                }

                TAListView lv = sender as TAListView;
                // The source form is found as the parent of the dragged items' ListView, and its
                // SequenceGuid identifies where the drag came from.
                TAProcedureListForm lvMain = col[0].ListView.Parent as TAProcedureListForm;
                if (lvMain != null && lv != null)
                {
                    string srcString = lvMain.SequenceGuid;
                    Point pt = lv.PointToClient(new Point(e.X, e.Y));
                    ListViewItem selectedItem = lv.GetItemAt(pt.X, pt.Y);
                    // A drop on empty space gives -1, which later means append.
                    int selectedItemIndex = selectedItem == null ? -1 : selectedItem.Index;                    
                    // A drop on the first row is refused when that row is the scheduled run and
                    // the instrument is not Idle.
                    if (selectedItemIndex == 0 && lv.Items[0].Tag as string == _accessor.ScheduledProcGuid && this._accessor.Startup.InstrumentState != ProcedureState.Idle)
                    {
                        e.Effect = DragDropEffects.None;
                        lvProcedures.PbDropGuidLine.Visible = false;
                        return;
                    }

                    DragDropEffects effect = e.Effect;
                    Cursor = Cursors.WaitCursor;
                    lvProcedures.PbDropGuidLine.Visible = false;

                    // drop to a different sequence
                    if (srcString != SequenceGuid)
                    {
                        // Drops into the running queue are inserted before the target item. Drops
                        // into IncompleteView always use position 0. Drops into a design sequence
                        // go before the target item. For the other cases no transfer happens.
                        if (SequenceGuid == "ExperimentQueue")
                        {
                            // move from DesignView and IncompleteView to RunningQueue
                            DoDragDropToOtherSequence(lv, col, -1, selectedItemIndex, effect);
                        }
                        else if (SequenceGuid == "IncompleteView")
                        {
                            // move from DesignView to IncompleteView
                            DoDragDropToOtherSequence(lv, col, -1, 0, effect);
                        }
                        else if (_accessor.IsDesignAccessor())
                        {
                            // move from RunningQueue to DesignView
                            DoDragDropToDesignView(lv, col, -1, selectedItemIndex, effect);
                        }
                    }
                    else
                    {
                        // Within the same sequence, the effect decided in OnDragOver chooses copy
                        // or reorder.
                        DoDragAndDrop(lv, col, -1, selectedItemIndex, effect);
                    }
                }

                e.Effect = DragDropEffects.None;

                if (lv != null)
                {
                    lv.IsDragging = false;
                    // The GUID list is reloaded from the sequence named by the list's Tag.
                    _accessor.procedureGUIDs = _accessor.GetProcedureGuidList(lv.Tag as string);
                }

            }
            Cursor = Cursors.Default;

            // Activates the sequence if dropped there
            TASequenceViewForm seq = ParentForm as TASequenceViewForm;
            if (seq != null)
            {
                // The sequence view adopts this accessor and makes this sequence the active one.
                seq.Accessor = _accessor;
                if (seq.ActiveSeqName != null && seq.ActiveSeqName != SequenceGuid)
                    seq.ActiveSeqName = SequenceGuid;
            }

            FillProcedureList();
        }

        /// <summary>
        /// Do drag and drop to copy, move inside the sequence
        /// </summary>
        internal void DoDragAndDrop(TAListView lv, ListView.SelectedListViewItemCollection col, int theSelectedItemIndex, int dropIndex, DragDropEffects effect)
        {
            // Nothing is done for an empty collection.
            if (col.Count == 0)
                return;

            // A non-negative theSelectedItemIndex restricts the operation to that one item.
            // Otherwise every dragged item is used.
            ListViewItem[] items = theSelectedItemIndex >= 0 ? new ListViewItem[1] : new ListViewItem[col.Count];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = theSelectedItemIndex >= 0 ?
                             lv.Items[theSelectedItemIndex] : col[i];
            }

            if (effect == DragDropEffects.Copy)
            {
                if (dropIndex >= 0)
                {
                    // Copies into a position are inserted in reverse order in front of the same
                    // drop item, so they end up in their original order. Copies with no position
                    // are appended in order.
                    for (int i = items.GetLength(0) - 1; i >= 0; i--)
                    {
                        _accessor.procedureGUIDs
                            = _accessor.InsertProcedure(lv.Items[dropIndex].Tag as string,
                            items[i].Tag as string, SequenceGuid);
                    }
                }
                else
                    for (int i = 0; i < items.GetLength(0); i++)
                    {
                        _accessor.procedureGUIDs
                            = _accessor.AppendProcedure(items[i].Tag as string, SequenceGuid);
                    }
                _lastSelectedProcIndex = lv.SelectedIndices.Count > 0 ?
                        lv.SelectedIndices[0] : -1;// to remember last mouse down highlight item
            }
            else if (effect == DragDropEffects.Move)
            {
                if (lv.SelectedIndices.Count > 0)
                {
                    // When the target lies above the selection, items are moved last-first to the
                    // same index, which keeps their order. For example, runs 5 and 6 dropped at 2
                    // end up at 2 and 3. Otherwise they are moved first-last.
                    if (dropIndex >= 0 && dropIndex < lv.SelectedIndices[0])
                    {
                        for (int i = items.GetLength(0) - 1; i >= 0; i--)
                            DoDragDropMove(lv, items, dropIndex, i, ref _lastSelectedProcIndex);
                    }
                    else
                    {
                        for (int i = 0; i < items.GetLength(0); i++)
                            DoDragDropMove(lv, items, dropIndex, i, ref _lastSelectedProcIndex);
                    }

                    if (lv.SelectedIndices.Count == 1)
                    {
                        // select the droped item
                        ListViewItem item = lv.SelectedItems[0];
                        // Toggling the single item off and on makes the ListView raise its
                        // selection-change events again for the dropped run.
                        item.Selected = false;
                        item.Selected = true;
                    }
                    else
                        _lastSelectedProcIndex = lv.SelectedIndices[0];

                    lv.Items[lv.SelectedIndices[0]].Selected = true;
                    // The visual order after the move becomes the accessor's GUID order for this
                    // sequence.
                    _accessor.procedureGUIDs = SetProcedureGuidList();
                }
            }
        }

        /// <summary>
        /// Drop a selection from any other view to design view
        /// </summary>
        internal void DoDragDropToDesignView(TAListView lv, ListView.SelectedListViewItemCollection col, int theSelectedItemIndex, int dropIndex, DragDropEffects effect)
        {
            if (col.Count == 0)
                return;

            TAProcedureListForm lvMain = col[0].ListView.Parent as TAProcedureListForm;
            if (lvMain != null)
            {
                iiAccessor accessor = lvMain._accessor;
                // The source accessor is pointed at the source sequence so the GUID lookups below
                // resolve there.
                accessor.SelectedSequenceGuid = (col[0].ListView.Parent as TAProcedureListForm).SequenceGuid;
                string newProcGuid = "";
                try
                {
                    for (int i = 0; i < col.Count; i++)
                    {
                        object procedure = accessor.GetProcedureByGuid(col[i].Tag as string);
                        if (procedure != null)
                        {
                            procedure = iiAccessor.CloneProcedureObject(procedure, _accessor.Startup.InstOffline);
                            iiAccessor.SetObjectProperty("Sequence", procedure, _accessor.CurrentSequence);
                            string newGuid = Guid.NewGuid().ToString();
                            iiAccessor.SetObjectProperty("Id", procedure, newGuid);

                            // A drop on empty space, or on an untagged placeholder row, appends.
                            // Otherwise the copy is inserted before the target run.
                            if (dropIndex < 0 || lv.Items[dropIndex].Tag == null)
                            {
                                _accessor.AddProcedureUnderSequenceGuid(SequenceGuid, procedure);
                            }
                            else
                            {
                                _accessor.InsertProcedureAtGuid(lv.Items[dropIndex].Tag as string, procedure);
                            }
                            _accessor.SetProcedureStatus(_accessor.CurrentSequence, newGuid, true, "Common.Procedure.State.Idle");
                            // The first copied run's new Id becomes the selection after the drop.
                            if (i == 0)
                                newProcGuid = iiAccessor.GetObjectProperty("Id", procedure) as string;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are reported without a dialog and not rethrown, so the refresh and
                    // selection below still run.
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                                                 (ushort)1152,
                                                 ex.Message, ex);
                }
                _accessor.refreshOfflineProcedureGuid();
                _accessor.SelectedProcedureGuid = newProcGuid;

            }
        }

        /// <summary>
        /// Drop a selection to the running queue or the incomplete view.
        /// </summary>
        internal void DoDragDropToOtherSequence(TAListView lv, ListView.SelectedListViewItemCollection col, int theSelectedItemIndex, int dropIndex, DragDropEffects effect)
        {
            _accessor.SelectedSequenceGuid = SequenceGuid;
            if (col != null && col.Count > 0)
            {
                TAProcedureListForm lvMain = col[0].ListView.Parent as TAProcedureListForm;
                if (lvMain != null)
                {
                    iiAccessor refAccessor = lvMain._accessor;

                    for (int i = 0; i < col.Count; i++)
                    {
                        object procedure = refAccessor.GetProcedureByGuid(col[i].Tag as string);
                        if (procedure != null)
                        {
                            procedure = iiAccessor.CloneProcedureObject(procedure, _accessor.Startup.InstOffline);
                            // For safety
                            object dstSeq = _accessor.GetSequenceByGuid(lv.Tag as string);
                            iiAccessor.SetObjectProperty("Sequence", procedure, dstSeq);
                            iiAccessor.SetObjectProperty("Id", procedure, Guid.NewGuid().ToString());

                            string newClsProcContent = iiAccessor.SerializeObjectToXmlString(procedure, _accessor.Startup.InstType, false);
                            
                            // A negative index appends. Otherwise the copy is inserted before the
                            // run at dropIndex.
                            if (dropIndex < 0)
                            {
                                _accessor.InsertProcedureFromXmlString("", SequenceGuid, newClsProcContent);
                            }
                            else
                            {
                                string dropItemGuid = lv.Items[dropIndex].Tag as string;
                                _accessor.InsertProcedureFromXmlString(dropItemGuid, SequenceGuid, newClsProcContent);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Sets each item's state image from the scheduled GUID, the selected GUID, whether this
        /// sequence is active and whether the instrument is running. Without an IHasInstrument app,
        /// no image is changed.
        /// </summary>
        public void UpdateRunImages()
        {
            // An empty scheduled GUID is fetched once and cached on the accessor.
            if (string.IsNullOrEmpty(_accessor.ScheduledProcGuid))
                _accessor.ScheduledProcGuid = _accessor.GetScheduledProcedure(_accessor.Startup);

            foreach (ListViewItem item in lvProcedures.Items)
            {
                IHasInstrument instrumentApp = App as IHasInstrument;
                if (instrumentApp != null)
                {
                    // The scheduled, selected run of the active sequence shows SelectedRunningDot
                    // in the running queue and Running elsewhere. A scheduled run anywhere shows
                    // Running, a selected run of the active sequence shows a selected image, and
                    // every other item has its image cleared with -1.
                    if (item.Tag as string == _accessor.ScheduledProcGuid && item.Tag as string == _accessor.SelectedProcedureGuid && SeqView.ActiveSeqName == SequenceGuid && instrumentApp.Instrument.IsRunning)
                    {
                        item.StateImageIndex = SeqView.ActiveSeqName == "ExperimentQueue"
                                                   ? imageState.Images.IndexOfKey("SelectedRunningDot")
                                                   : imageState.Images.IndexOfKey("Running");
                    }
                    else if (item.Tag as string == _accessor.ScheduledProcGuid && instrumentApp.Instrument.IsRunning)
                    {
                        item.StateImageIndex = imageState.Images.IndexOfKey("Running");
                    }
                    else if (item.Tag as string == _accessor.SelectedProcedureGuid && SeqView.ActiveSeqName == SequenceGuid)
                    {
                        item.StateImageIndex = instrumentApp.Instrument.IsRunning && _accessor.IsInstAccessor() && item.Tag as string == _accessor.ScheduledProcGuid
                                                   ? imageState.Images.IndexOfKey("SelectedRunningDot")
                                                   : imageState.Images.IndexOfKey("Selected");
                    }
                    else
                    {
                        item.StateImageIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the registered IncompleteView form's list from that sequence's procedureGUIDs
        /// property. An empty sequence gets a single untagged placeholder item.
        /// </summary>
        private static void FillIncompleteProcedureList(iiAccessor accessor)
        {
            // The sequence is requested before the registration check, so this call happens even
            // when no IncompleteView form exists.
            object inst = accessor.GetSequence("IncompleteView", true);
            if (!TASequenceViewForm.DicSequenceForms.ContainsKey("IncompleteView"))
                return;
            TAProcedureListForm lv = TASequenceViewForm.DicSequenceForms["IncompleteView"];

            string[] procGuids = (string[])iiAccessor.GetObjectProperty("procedureGUIDs", inst);
            lv.lvProcedures.Items.Clear();

            if (procGuids.Length == 0)
            {
                ListViewItem item = new ListViewItem(ThermalResources.Properties.Resources.LNPButtonPressStateEmpty);
                item.ImageKey = "empty";
                lv.lvProcedures.Items.Add(item);
                lv.UpdateProcedureCount();
            }
            else
            {
                ListViewItem[] items = new ListViewItem[procGuids.Length];
                for (int i = 0; i < procGuids.Length; i++)
                {
                    // Items are labelled with 1-based numbers and tagged with their GUIDs in
                    // sequence order.
                    items[i] = new ListViewItem(string.Format(ThermalResources.Properties.Resources.TAProcedureListForm_FillIncompleteProcedureList_Incomplete__0_, i + 1));
                    items[i].Tag = procGuids[i];
                }
                lv.lvProcedures.Items.AddRange(items);
                lv.UpdateProcedureCount();
                if (lv.lvProcedures.Columns.Count > 0 && lv.lvProcedures.Columns[0].Width != (lv.lvProcedures.ClientRectangle.Width - 1))
                    lv.lvProcedures.Columns[0].Width = lv.lvProcedures.ClientRectangle.Width - 1;
            }
        }

        /// <summary>
        /// Mirrors a grid selection into the list by row index. Non-row objects and rows beyond the
        /// item count are skipped, and nothing happens while BlockUpdateSelections is set.
        /// </summary>
        public void UpdateSelectedItem (object[] selections)
        {
            if (BlockUpdateSelections)
                return;

            lvProcedures.SelectedIndices.Clear();
            foreach (object sel in selections)
            {
                Infragistics.Win.UltraWinGrid.UltraGridRow row = sel as Infragistics.Win.UltraWinGrid.UltraGridRow;
                if (row != null)
                {
                    int i = row.Index;
                    if (i < lvProcedures.Items.Count)
                        lvProcedures.SelectedIndices.Add(i);
                }
            }
        }

        /// <summary>
        /// Static, so setting it blocks FillProcedureList on every form, not just this one.
        /// </summary>
        public static bool BlockFillProcedureList { get; set; }

        /// <summary>
        /// Rebuilds the whole list from the accessor's GUID list. It loads procedures that are not
        /// yet available, labels each run, restores the accessor's selection and refreshes the
        /// images and count.
        /// </summary>
        public void FillProcedureList()
        {
            if (BlockFillProcedureList)
                return;

            lvProcedures.Items.Clear();

            if (_accessor.procedureGUIDs.Length == 0)
            {
                UpdateProcedureCount();
                return;
            }

            Cursor = Cursors.WaitCursor;

            ListViewItem[] items = new ListViewItem[_accessor.procedureGUIDs.Length];
            for (int i = 0; i < _accessor.procedureGUIDs.Length; i++)
            {
                string test = GetTestTypeFromProcedureGuid(_accessor.procedureGUIDs[i]);
                if (string.IsNullOrEmpty(test))
                {
                    _accessor.GetProcedure(_accessor.procedureGUIDs[i], _accessor.CurrentSequence, true);
                    test = GetTestTypeFromProcedureGuid(_accessor.procedureGUIDs[i]);
                }

                if (string.IsNullOrEmpty(test))
                {
                    items[i] = new ListViewItem(string.Format(ThermalResources.Properties.Resources.PostRunAction_UpdatePostActionRunNumbersInControls_Run__0_, i + 1));
                }
                else
                {
                    items[i] = new ListViewItem(string.Format(ThermalResources.Properties.Resources.TAProcedureListForm_accessor_ProcContentChanged_Run__0_____1_, i + 1, test));
                }
                items[i].Tag = _accessor.procedureGUIDs[i];
                if (_accessor.SelectedProcedureGuid == _accessor.procedureGUIDs[i])
                {
                    items[i].Selected = true;
                    items[i].Focused = true;
                }
            }

            lvProcedures.Items.AddRange(items);
            // When the accessor's selection is not in the list, the first run is selected and
            // written back as the accessor's selection.
            if (lvProcedures.SelectedIndices.Count == 0 && lvProcedures.Items.Count > 0)
            {
                lvProcedures.Items[0].Selected = true;
                _accessor.SelectedProcedureGuid = lvProcedures.Items[0].Tag as string;
            }

            UpdateRunImages();

            UpdateProcedureCount();

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Builds the text after a run number. It returns an empty string when the accessor has no
        /// such procedure, which callers treat as a cue to load it.
        /// </summary>
        private string GetTestTypeFromProcedureGuid(string procId)
        {
            string ret = string.Empty;
            string test = string.Empty;
            int pan = -1;

            object proc = _accessor.GetProcedureByGuid(procId);
            if (proc != null)
            {
                object testInfo = iiAccessor.GetObjectField("TestInfo", proc);
                if (testInfo != null)
                {
                    // The raw test type is read from TestInfo and converted through the accessor's
                    // instrument string lookup.
                    string testType = iiAccessor.GetObjectProperty("_TestType", testInfo) as string;
                    test = _accessor.GetInstString(testType);
                }
                object sampleInfo = iiAccessor.GetObjectField("SampleInfo", proc);
                if (sampleInfo != null)
                {
                    // The pan is shown only when sample info has the pan property; pan stays -1
                    // otherwise, so the bare format is used for a missing or negative pan.
                    if (iiAccessor.IsObjectExist("_SamplePanNumber", sampleInfo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty))
                        pan = (int) iiAccessor.GetObjectProperty("_SamplePanNumber", sampleInfo);
                }
                ret = pan >= 0
                          ? string.Format(ThermalResources.Properties.Resources.TAProcedureListForm_GetTestTypeFromProcedureGuid___Pan__0_____1__, pan, test)
                          : string.Format(" [{0}]", test);
            }
            return ret;
        }

        /// <summary>
        /// Updates the count label on the sequence view that matches this sequence. Sequences on
        /// the instrument accessor other than the two special keys update no label.
        /// </summary>
        public void UpdateProcedureCount()
        {
            if (ParentForm == null)
                return;
            TASequenceViewForm seq = ParentForm as TASequenceViewForm;
            if (seq != null)
            {
                // The count comes from the sequence object's own procedureGUIDs property, not from
                // the list items. A placeholder row is therefore not counted.
                object dictProc = _accessor.GetSequenceByGuid(SequenceGuid);
                string[] procGuid = iiAccessor.GetObjectProperty("procedureGUIDs", dictProc) as string[];
                if (procGuid != null)
                {
                    if (SequenceGuid == "IncompleteView")
                        seq.lblIncomplete.Text = string.Format(ThermalResources.Properties.Resources.TAProcedureListForm_UpdateProcedureCount_Incomplete___0__, procGuid.Length);
                    else if (SequenceGuid == "ExperimentQueue")
                        seq.lblRunningQ.Text = string.Format(ThermalResources.Properties.Resources.TAProcedureListForm_UpdateProcedureCount_Running_Queue___0__, procGuid.Length);
                    else if (_accessor.IsDesignAccessor())
                        seq.lblDesignView.Text = string.Format(ThermalResources.Properties.Resources.TAProcedureListForm_UpdateProcedureCount_DesignView___0__, procGuid.Length);
                }
            }
        }

        /// <summary>
        /// Sizes the list inside the form for the sequence view's split orientation: horizontal
        /// leaves 3 pixels of width and 10 of height, vertical leaves 10 pixels of width and 1 of
        /// height.
        /// </summary>
        public void AdjustListViewPosition(TASequenceViewForm.orientation movingOrientation)
        {
            if (movingOrientation == TASequenceViewForm.orientation.Horizontal)
            {
                lvProcedures.Width = Width - 3;
                lvProcedures.Height = Height - 10;
            }
            else if (movingOrientation == TASequenceViewForm.orientation.Vertical)
            {
                lvProcedures.Width = Width - 10;
                lvProcedures.Height = Height - 1;
            }
        }

        #endregion

        #region Support

        /// <summary>
        /// Collects the item Tags in display order and hands them to the accessor, which returns
        /// the list it now holds.
        /// </summary>
        private string[] SetProcedureGuidList()
        {
            string[] guids = new string[lvProcedures.Items.Count];
            for (int i = 0; i < guids.Length; i++)
            {
                guids[i] = (string)lvProcedures.Items[i].Tag;
            }

            return _accessor.SetProcedureGuidList(guids, SequenceGuid);
        }

        /// <summary>
        /// Keeps only the unselected runs. With five items and two selected, the array holds three
        /// GUIDs. When every run is selected, the loop ends at once and the sequence is emptied
        /// instead.
        /// </summary>
        public void RemoveSelectedRuns()
        {
            String[] guids = new string[lvProcedures.Items.Count - lvProcedures.SelectedIndices.Count];

            int count = 0;
            for (int i = 0; i < lvProcedures.Items.Count && guids.Length != 0; i++)
            {
                if (!lvProcedures.Items[i].Selected)
                    guids[count++] = lvProcedures.Items[i].Tag as string;
            }
            // The accessor is pointed at this sequence before its GUID list is replaced.
            if (SequenceGuid != _accessor.selectedSequenceGuid)
                _accessor.SelectedSequenceGuid = SequenceGuid;
            _accessor.procedureGUIDs = guids.Length == 0 ? _accessor.DeleteAllProcedures(SequenceGuid) : _accessor.SetProcedureGuidList(guids, SequenceGuid);

        }

        #endregion

        private void lvProcedures_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// For NGDSC only, watches the "PCAStatus" status object. The handler is attached once per
        /// load and removed in Dispose.
        /// </summary>
        private void TAProcedureListForm_Load(object sender, EventArgs e)
        {
            if (_accessor.Startup.InstType == "NGDSC")
            {
                TAIntSet shutterStatus = iiAccessor.GetStatusObject("PCAStatus") as TAIntSet;
                if (shutterStatus != null)
                {
                    shutterStatus.ValueChanged += new TADataSet<int>.DataSetValueChangedHandler(shutterStatus_ValueChanged);
                    _shutterStatus = shutterStatus;
                }
            }
        }

        /// <summary>
        /// When the status goes from below 1 to above 0, every run is selected and deleted. A
        /// change from 1 to 2 does not trigger it.
        /// </summary>
        void shutterStatus_ValueChanged(object sender, TADataSet<int>.DataSetValueChangedEventArgs e)
        {
            if (e.OldValue < 1 && e.NewValue > 0) //PCA is out of tolerance
            {
                #region delete all procedures
                foreach (ListViewItem item in this.LvProcedures.Items)
                {
                    // An untagged placeholder ends the handler without deleting anything; items
                    // reached before it stay selected.
                    if (item.Tag == null)
                        return;

                    item.Selected = true;
                }

                OnDeleteProcedure(this.deleteARunToolStripMenuItem, EventArgs.Empty);
                #endregion             
            }
        }

        // Check the sequence procedure before moving the procedure
        private bool CheckTableErrors()
        {
            bool hasErrors = false;
            DataTable dt = _accessor.LinkedTableView.GridTable;
            foreach (ListViewItem item in lvProcedures.SelectedItems)
            {
                string[] itemText = item.Text.Split(' ');
                string currentElement = itemText[1];
                // Unparsable numbers and missing rows are ignored, and the run counts as
                // error-free.
                try
                {
                    if (dt.Rows[Convert.ToInt16(currentElement) - 1].HasErrors)
                    {
                        hasErrors = true;
                    }
                }
                catch (Exception)
                {
                }
            }
            if (hasErrors)
            {
                // The message text is chosen by the linked table's type, with one message for the
                // design view and one for the running queue.
                string textToDisp = (_accessor.LinkedTableView.TableType.ToString() == "DesignView") ?
                    ThermalResources.Properties.Resources.CorrectDesignViewErrorFirst: ThermalResources.Properties.Resources.CorrectRunningQueueErrorFirst;

                TAMessageBox.Show ( _accessor.LinkedTableView,
                                    ThermalResources.Properties.Resources.DataError,
                                    textToDisp,
                                    MessageBoxIcon.Error);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a deep clone of the procedure with the next pan number, wrapping within the
        /// pan's maximum. It returns null when the clone is null.
        /// </summary>
        private object IncrementPan_ClearSampleInfo(string procedureGuid)
        {
            iiAccessor accessor = _accessor;
            object procedure = accessor.GetProcedureByGuid(procedureGuid);
            object clsProcedureClone = Helpers.CloneObject(procedure);

            if (clsProcedureClone != null)
            {
                object sampleInfo = iiAccessor.GetObjectField("SampleInfo", clsProcedureClone);
                TAIntSet SamplePanNumber = iiAccessor.GetObjectField("SamplePanNumber", sampleInfo) as TAIntSet;
                int newPanNumber = SamplePanNumber != null ? SamplePanNumber.value % SamplePanNumber.max + 1 : 1;
                if (SamplePanNumber != null)
                    SamplePanNumber.value = newPanNumber;

                // Clear sample size and pan mass before sending to running queue.
                if (accessor.Startup.InstType == "NGDSC")
                {
                    TADoubleSet tadsSampleSize = iiAccessor.GetObjectField("SampleSize", sampleInfo) as TADoubleSet;
                    TADoubleSet tadsSamplePanMass = iiAccessor.GetObjectField("SamplePanMass", sampleInfo) as TADoubleSet;
                    
                    if (tadsSampleSize != null)
                        tadsSampleSize.value = 0;
                    if (tadsSamplePanMass != null)
                        tadsSamplePanMass.value = 0;
                }
            }

            return clsProcedureClone;
        }

        #region Schedule Runs

        /// <summary>
        /// Passes the procedure objects of the selected runs to the scheduling form. A GUID that
        /// cannot be found adds whatever the accessor returns for it.
        /// </summary>
        private void scheduleRunsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<object> procedures = new List<object>();
            foreach (ListViewItem item in lvProcedures.SelectedItems)
            {
                string guid = item.Tag as string;
                procedures.Add(_accessor.GetProcedureByGuid(guid));
            }

            Scheduling.ScheduleForm.ScheduleSequence(procedures);
        }

        /// <summary>
        /// Passes the procedure objects for every run in the list, including the tag of any
        /// placeholder item, to the scheduling form.
        /// </summary>
        private void scheduleSequenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<object> procedures = new List<object>();
            foreach (ListViewItem item in lvProcedures.Items)
            {
                string guid = item.Tag as string;
                procedures.Add(_accessor.GetProcedureByGuid(guid));
            }

            Scheduling.ScheduleForm.ScheduleSequence(procedures);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Managed cleanup only runs when disposing is true.
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
                if (_shutterStatus != null)
                {
                    // Removing a newly created delegate works because delegates with the same
                    // target and method compare equal. This stops the status object from keeping
                    // the form alive.
                    _shutterStatus.ValueChanged -= new TADataSet<int>.DataSetValueChangedHandler(shutterStatus_ValueChanged);
                    _shutterStatus = null;
                }
			}
			// The base Form cleanup runs in both cases.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            CalroVex.UIComponents.ListViewColumnSorter listViewColumnSorter1 = new CalroVex.UIComponents.ListViewColumnSorter();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAProcedureListForm));
            this.lvProcedures = new CalroVex.UIComponents.TAListView();
            this.Header = new System.Windows.Forms.ColumnHeader();
            this.procedureMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resetSequenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openSequenceFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.appendARunToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertARunToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteARunToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.scheduleSequenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scheduleRunsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.MoveRunsToRunningQueueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MoveRunsToDesignToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyRunsToRunningQueueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyRunsToDesignToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageState = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.procedureMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvProcedures
            // 
            this.lvProcedures.AllowDrop = true;
            this.lvProcedures.AlterColor = System.Drawing.Color.Empty;
            this.lvProcedures.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvProcedures.Column0ExtraPoints = 11;
            this.lvProcedures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Header});
            this.lvProcedures.ContextMenuStrip = this.procedureMenuStrip;
            this.lvProcedures.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lvProcedures, "lvProcedures");
            this.lvProcedures.Editing = false;
            this.lvProcedures.FullRowSelect = true;
            this.lvProcedures.HeaderBackgroundColor = System.Drawing.Color.Empty;
            this.lvProcedures.HeaderBackImage = null;
            this.lvProcedures.HeaderEndGradientColor = System.Drawing.Color.Empty;
            this.lvProcedures.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvProcedures.HideSelection = false;
            this.lvProcedures.InitialSortOrder = System.Windows.Forms.SortOrder.None;
            this.lvProcedures.IsDragging = false;
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Near;
            stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
            this.lvProcedures.ItemFormats = new System.Drawing.StringFormat[] {
        stringFormat1};
            this.lvProcedures.LastSelectedIndex = -1;
            this.lvProcedures.LastTopIndex = -1;
            listViewColumnSorter1.Order = System.Windows.Forms.SortOrder.Ascending;
            listViewColumnSorter1.SortColumn = 0;
            listViewColumnSorter1.SortTypes = null;
            this.lvProcedures.LvColumnSorter = listViewColumnSorter1;
            this.lvProcedures.Name = "lvProcedures";
            this.lvProcedures.OwnerDraw = true;
            this.lvProcedures.ParentForm = this;
            this.lvProcedures.PbDropGuidLine = null;
            this.lvProcedures.SelectedInstIndex = -1;
            this.lvProcedures.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.lvProcedures.SelectedTextColor = System.Drawing.Color.Black;
            this.lvProcedures.ShowItemToolTips = true;
            this.lvProcedures.SortIndicatorColor = System.Drawing.Color.Empty;
            this.lvProcedures.StateImageList = this.imageState;
            this.lvProcedures.UseCompatibleStateImageBehavior = false;
            this.lvProcedures.View = System.Windows.Forms.View.Details;
            this.lvProcedures.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnItemDrag);
            this.lvProcedures.SelectedIndexChanged += new System.EventHandler(this.lvProcedures_SelectedIndexChanged);
            this.lvProcedures.Click += new System.EventHandler(this.OnClickProcedureItem);
            this.lvProcedures.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.lvProcedures.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            this.lvProcedures.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.lvProcedures.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.lvProcedures.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.lvProcedures.Resize += new System.EventHandler(this.OnListResized);
            // 
            // Header
            // 
            resources.ApplyResources(this.Header, "Header");
            // 
            // procedureMenuStrip
            // 
            this.procedureMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetSequenceToolStripMenuItem,
            this.openSequenceFileToolStripMenuItem,
            this.saveToFileToolStripMenuItem,
            this.toolStripSeparator21,
            this.appendARunToolStripMenuItem,
            this.insertARunToolStripMenuItem,
            this.deleteARunToolStripMenuItem,
            this.toolStripSeparator1,
            this.scheduleSequenceToolStripMenuItem,
            this.scheduleRunsToolStripMenuItem,
            this.toolStripSeparator22,
            this.MoveRunsToRunningQueueToolStripMenuItem,
            this.MoveRunsToDesignToolStripMenuItem,
            this.CopyRunsToRunningQueueToolStripMenuItem,
            this.CopyRunsToDesignToolStripMenuItem,
            this.toolStripSeparator23,
            this.moveUpToolStripMenuItem,
            this.moveDownToolStripMenuItem});
            this.procedureMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.procedureMenuStrip, "procedureMenuStrip");
            this.procedureMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnMenuOpening);
            // 
            // resetSequenceToolStripMenuItem
            // 
            this.resetSequenceToolStripMenuItem.Image = global::CalroVex.ThermalResources.Properties.Resources.document_plain_new1;
            this.resetSequenceToolStripMenuItem.Name = "resetSequenceToolStripMenuItem";
            resources.ApplyResources(this.resetSequenceToolStripMenuItem, "resetSequenceToolStripMenuItem");
            this.resetSequenceToolStripMenuItem.Click += new System.EventHandler(this.OnResetASequence);
            // 
            // openSequenceFileToolStripMenuItem
            // 
            this.openSequenceFileToolStripMenuItem.Image = global::CalroVex.ThermalResources.Properties.Resources.folder_out;
            this.openSequenceFileToolStripMenuItem.Name = "openSequenceFileToolStripMenuItem";
            resources.ApplyResources(this.openSequenceFileToolStripMenuItem, "openSequenceFileToolStripMenuItem");
            this.openSequenceFileToolStripMenuItem.Click += new System.EventHandler(this.OnLoadASequenceFromFile);
            // 
            // saveToFileToolStripMenuItem
            // 
            this.saveToFileToolStripMenuItem.Image = global::CalroVex.ThermalResources.Properties.Resources.disk_yellow;
            this.saveToFileToolStripMenuItem.Name = "saveToFileToolStripMenuItem";
            resources.ApplyResources(this.saveToFileToolStripMenuItem, "saveToFileToolStripMenuItem");
            this.saveToFileToolStripMenuItem.Click += new System.EventHandler(this.OnSaveASequenceToFile);
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            resources.ApplyResources(this.toolStripSeparator21, "toolStripSeparator21");
            // 
            // appendARunToolStripMenuItem
            // 
            this.appendARunToolStripMenuItem.Image = global::CalroVex.ThermalResources.Properties.Resources.row_app;
            this.appendARunToolStripMenuItem.Name = "appendARunToolStripMenuItem";
            resources.ApplyResources(this.appendARunToolStripMenuItem, "appendARunToolStripMenuItem");
            this.appendARunToolStripMenuItem.Click += new System.EventHandler(this.OnAppendAProcedure);
            // 
            // insertARunToolStripMenuItem
            // 
            this.insertARunToolStripMenuItem.Image = global::CalroVex.ThermalResources.Properties.Resources.row_add;
            this.insertARunToolStripMenuItem.Name = "insertARunToolStripMenuItem";
            resources.ApplyResources(this.insertARunToolStripMenuItem, "insertARunToolStripMenuItem");
            this.insertARunToolStripMenuItem.Click += new System.EventHandler(this.OnInsertProcedure);
            // 
            // deleteARunToolStripMenuItem
            // 
            this.deleteARunToolStripMenuItem.Image = global::CalroVex.ThermalResources.Properties.Resources.table_delete;
            this.deleteARunToolStripMenuItem.Name = "deleteARunToolStripMenuItem";
            resources.ApplyResources(this.deleteARunToolStripMenuItem, "deleteARunToolStripMenuItem");
            this.deleteARunToolStripMenuItem.Click += new System.EventHandler(this.OnDeleteProcedure);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // scheduleSequenceToolStripMenuItem
            // 
            this.scheduleSequenceToolStripMenuItem.Image = global::CalroVex.ThermalResources.Properties.Resources.history2;
            this.scheduleSequenceToolStripMenuItem.Name = "scheduleSequenceToolStripMenuItem";
            resources.ApplyResources(this.scheduleSequenceToolStripMenuItem, "scheduleSequenceToolStripMenuItem");
            this.scheduleSequenceToolStripMenuItem.Click += new System.EventHandler(this.scheduleSequenceToolStripMenuItem_Click);
            // 
            // scheduleRunsToolStripMenuItem
            // 
            this.scheduleRunsToolStripMenuItem.Image = global::CalroVex.ThermalResources.Properties.Resources.schedule16;
            this.scheduleRunsToolStripMenuItem.Name = "scheduleRunsToolStripMenuItem";
            resources.ApplyResources(this.scheduleRunsToolStripMenuItem, "scheduleRunsToolStripMenuItem");
            this.scheduleRunsToolStripMenuItem.Click += new System.EventHandler(this.scheduleRunsToolStripMenuItem_Click);
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            resources.ApplyResources(this.toolStripSeparator22, "toolStripSeparator22");
            // 
            // MoveRunsToRunningQueueToolStripMenuItem
            // 
            this.MoveRunsToRunningQueueToolStripMenuItem.Name = "MoveRunsToRunningQueueToolStripMenuItem";
            resources.ApplyResources(this.MoveRunsToRunningQueueToolStripMenuItem, "MoveRunsToRunningQueueToolStripMenuItem");
            this.MoveRunsToRunningQueueToolStripMenuItem.Click += new System.EventHandler(this.MoveRunsToRunningQueueToolStripMenuItem_Click);
            // 
            // MoveRunsToDesignToolStripMenuItem
            // 
            this.MoveRunsToDesignToolStripMenuItem.Name = "MoveRunsToDesignToolStripMenuItem";
            resources.ApplyResources(this.MoveRunsToDesignToolStripMenuItem, "MoveRunsToDesignToolStripMenuItem");
            this.MoveRunsToDesignToolStripMenuItem.Click += new System.EventHandler(this.MoveRunsToDesignToolStripMenuItem_Click);
            // 
            // CopyRunsToRunningQueueToolStripMenuItem
            // 
            this.CopyRunsToRunningQueueToolStripMenuItem.Name = "CopyRunsToRunningQueueToolStripMenuItem";
            resources.ApplyResources(this.CopyRunsToRunningQueueToolStripMenuItem, "CopyRunsToRunningQueueToolStripMenuItem");
            this.CopyRunsToRunningQueueToolStripMenuItem.Click += new System.EventHandler(this.CopyRunsToRunningQueueToolStripMenuItem_Click);
            // 
            // CopyRunsToDesignToolStripMenuItem
            // 
            this.CopyRunsToDesignToolStripMenuItem.Name = "CopyRunsToDesignToolStripMenuItem";
            resources.ApplyResources(this.CopyRunsToDesignToolStripMenuItem, "CopyRunsToDesignToolStripMenuItem");
            this.CopyRunsToDesignToolStripMenuItem.Click += new System.EventHandler(this.CopyRunsToDesignToolStripMenuItem_Click);
            // 
            // toolStripSeparator23
            // 
            this.toolStripSeparator23.Name = "toolStripSeparator23";
            resources.ApplyResources(this.toolStripSeparator23, "toolStripSeparator23");
            // 
            // moveUpToolStripMenuItem
            // 
            this.moveUpToolStripMenuItem.Image = global::CalroVex.ThermalResources.Properties.Resources.arrow_up_green1;
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            resources.ApplyResources(this.moveUpToolStripMenuItem, "moveUpToolStripMenuItem");
            this.moveUpToolStripMenuItem.Click += new System.EventHandler(this.OnMoveSelectionUp);
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Image = global::CalroVex.ThermalResources.Properties.Resources.arrow_down_green1;
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            resources.ApplyResources(this.moveDownToolStripMenuItem, "moveDownToolStripMenuItem");
            this.moveDownToolStripMenuItem.Click += new System.EventHandler(this.OnMoveSelectionDown);
            // 
            // imageState
            // 
            this.imageState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageState.ImageStream")));
            this.imageState.TransparentColor = System.Drawing.Color.Transparent;
            this.imageState.Images.SetKeyName(0, "Selected");
            this.imageState.Images.SetKeyName(1, "Schedule");
            this.imageState.Images.SetKeyName(2, "Run");
            this.imageState.Images.SetKeyName(3, "Pause");
            this.imageState.Images.SetKeyName(4, "Reject");
            this.imageState.Images.SetKeyName(5, "Completed");
            this.imageState.Images.SetKeyName(6, "ErrorOccured");
            this.imageState.Images.SetKeyName(7, "Skip");
            this.imageState.Images.SetKeyName(8, "Skipped");
            this.imageState.Images.SetKeyName(9, "blank");
            this.imageState.Images.SetKeyName(10, "SelectScheduled");
            this.imageState.Images.SetKeyName(11, "Running");
            this.imageState.Images.SetKeyName(12, "RunningDot");
            this.imageState.Images.SetKeyName(13, "SelectedRunningDot");
            // 
            // TAProcedureListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lvProcedures);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TAProcedureListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.TAProcedureListForm_Load);
            this.SizeChanged += new System.EventHandler(this.OnFormSizeChanged);
            this.Resize += new System.EventHandler(this.OnFormResize);
            this.procedureMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

    }
}
