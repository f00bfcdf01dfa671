#pragma warning disable IDE0071
#pragma warning disable RS5422
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.UIComponents;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.ThermalGeneral
{
    public sealed partial class TASequenceViewForm : Form
    {
        const int HundredMs = 14;
        iiAccessor _accessor;
        iiAccessor _designAccessor;
        ListViewItem[] _col = null;
        private static readonly Dictionary<string, TAProcedureListForm> dicSequenceForms = new Dictionary<string, TAProcedureListForm>();
        private bool _cutClicked;
        private bool _copyClicked;
        private Form _previousForm;
        private Form _currentForm;
        private Form _nextForm;
        private int _factor;
        private bool _mousedownInContainedForm;
        private bool _mouseSliding;
        [Localizable(false)]
        string _activeSeqName = "IncompleteView";
        int _lastSelectedSeqIndex = -1;
        Direction _moveDirection = Direction.NoMove;
        orientation _movingOrientation = orientation.Horizontal;
        int _accelerator = 5;
        private bool _blockLinkUpdate = false;
        private Point _mousedownLoaction = Point.Empty;

        /// <summary>
        /// used for the sequence sliding
        /// </summary>
        public TASequenceViewForm(Control parent, iiAccessor accessor)
        {
            _accessor = accessor;
            InitializeComponent();

            lblIncomplete.BackgroundImage = ThermalResources.Properties.Resources.subtitleinactive;
            lblIncomplete.Image = ThermalResources.Properties.Resources.UpArrows;
            lblRunningQ.BackgroundImage = ThermalResources.Properties.Resources.subtitleinactive;
            lblRunningQ.Image = ThermalResources.Properties.Resources.UpArrows;
            lblDesignView.BackgroundImage = ThermalResources.Properties.Resources.subtitleinactive;
            lblDesignView.Image = ThermalResources.Properties.Resources.UpArrows;

            if (parent != null)
            {
                SetTopLevel(false);
                parent.Controls.Add(this);
            }
            else
                FormBorderStyle = FormBorderStyle.Sizable;

            Dock = DockStyle.Fill;

            clpIncomplete.PanelCollap(lblIncomplete);

            if (!_accessor.IsDesignAccessor())
                accessor.ProcedureListModified += AccessorOnProcedureListModified;
            if (accessor.Startup.InstOffline)
            {
                clpRunningQueue.PanelCollap(lblRunningQ);
            }
            //temprarily disable this here, it appears special when in offline, because you still can choose a new instrument serial to
            //connect to.
            if (!accessor.Startup.InstOffline)
                MainApp.App.IdleScheduler.AddClientForIdleProcessing(1, new TimeSpan(0, 0, 1), OnIdleTick);
            RemoveBold();
        }

        /// <summary>
        /// For certain lag whose bold font is not good looking, set it to regular
        /// </summary>
        private void RemoveBold()
        {
            if (Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" ||
                Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
            {
                foreach (Control item in AllControls(this))
                {
                    Label label = item as Label;
                    if (label != null)
                    {
                        label.Font = new Font(SystemFonts.DefaultFont.Name,
                            SystemFonts.DefaultFont.Size,
                            FontStyle.Regular);
                    }
                }
            }
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control nested in AllControls(child))
                    yield return nested;
            }
        }

        void AccessorOnProcedureListModified(object sender, ProcedureListEventArgs procedureListEventArgs)
        {
            // most components call this twice. We've had too many early exits based on "double calls" so block them all here
            if(_blockLinkUpdate) return;
            TAProcedureListForm frm;

            if (sender is iiAccessor)
            {
                iiAccessor accessorTemp = sender as iiAccessor;
                if (!accessorTemp.Startup.InstOffline)
                {
                    if (accessorTemp.selectedSequenceGuid == "ExperimentQueue")
                    {
                        panel1.Visible = !accessorTemp.procedureGUIDs.Any();
                    }
                }
            }
            if (_accessor.Startup.InstOffline)
            {
                _accessor.ProcedureListModified -= AccessorOnProcedureListModified;
                FillDesignSequenceListView();
                _accessor.ProcedureListModified += AccessorOnProcedureListModified;
            }
            if (_currentForm != null) (_currentForm as TAProcedureListForm).UpdateProcedureCount();
            if (dicSequenceForms.TryGetValue(_accessor.SelectedSequenceGuid, out frm))
                if (frm != null) UpdateButtonStates(frm.LvProcedures);
        }

        private void OnSeqItemDrag(object sender, ItemDragEventArgs e)
        {
            lvSequences.DoDragDrop(lvSequences.SelectedItems, DragDropEffects.Copy | DragDropEffects.Move);
        }

        private void OnSeqDragEnter(object sender, DragEventArgs e)
        {
            String[] strFormats = e.Data.GetFormats();
            ListView.SelectedListViewItemCollection items =
               e.Data.GetData(strFormats[0]) as ListView.SelectedListViewItemCollection;
            if (items != null && (items.Count == 0 || items[0].ListView.Name != "lvSequences"))
            {
                e.Effect = DragDropEffects.None;
            }
            else if (e.Data.GetDataPresent(strFormats[0]))
            {
                e.Effect = e.KeyState == 9 ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        void OnSeqDragDrop(object sender, DragEventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems = lvSequences.SelectedItems;
            Point pointO = lvSequences.PointToClient(new Point(e.X, e.Y));
            ListViewItem selectedItem = lvSequences.GetItemAt(pointO.X, pointO.Y);
            int dropIndex = selectedItem == null ? -1 : selectedItem.Index;
            DragDropEffects effect = e.Effect;
            DoDragAndDrop(lvSequences, selectedItems, -1, dropIndex, effect);
            e.Effect = DragDropEffects.None;
        }

        //theSelectedItemIndex == -1, because there is only one moving.
        internal void DoDragAndDrop(ListView lv, ListView.SelectedListViewItemCollection colIn, int theSelectedItemIndex,
                                    int dropIndex, DragDropEffects effect)
        {
            if (colIn.Count == 0) return;
            ListViewItem[] sel = theSelectedItemIndex >= 0 ? new ListViewItem[1] : new ListViewItem[colIn.Count];
            for (int index = 0; index < sel.Length; index++)
            {
                sel[index] = theSelectedItemIndex >= 0 ? lv.Items[theSelectedItemIndex] : colIn[index];
            }
            if (effect == DragDropEffects.Copy)
            {
                if (dropIndex >= 0)
                {
                    for (int index = sel.GetLength(0) - 1; index >= 0; index--)
                    {
                        _accessor.sequenceGUIDs = _accessor.InsertSequence(lv.Items[dropIndex].Tag as string, sel[index].Tag as string);
                    }
                    _accessor.SelectedSequenceGuid = _accessor.sequenceGUIDs[dropIndex];
                }
                else
                {
                    for (int index = 0; index < sel.GetLength(0); index++)
                    {
                        _accessor.sequenceGUIDs = _accessor.AppendSequence(sel[index].Tag as string);
                    }
                    _accessor.SelectedSequenceGuid = _accessor.sequenceGUIDs[_accessor.sequenceGUIDs.Length - 1];
                }
                _lastSelectedSeqIndex = lv.SelectedIndices[0];
            }
            else if (effect == DragDropEffects.Move)
            {
                if (dropIndex >= 0 && dropIndex < lv.SelectedIndices[0])
                {
                    for (int index = sel.GetLength(0) - 1; index >= 0; index--)
                        DoDragDropMove(lv, sel, dropIndex, index, ref _lastSelectedSeqIndex);
                }
                else
                {
                    for (int index = 0; index < sel.GetLength(0); index++)
                        DoDragDropMove(lv, sel, dropIndex, index, ref _lastSelectedSeqIndex);
                }
                if (lv.SelectedIndices.Count == 1)
                {
                    ListViewItem lvi = lv.SelectedItems[0];
                    //Have to cancel the previous selection, because this will not perform
                    //SelectedIndexChanged event if use lv.SelectedIndex = lv.SelectedIndices[0].
                    lvi.Selected = false;
                    lvi.Selected = true;
                }
                else
                    _lastSelectedSeqIndex = lv.SelectedIndices[0];

                // Never undo this line. The highlight would disappear if it is not included.
                lv.Items[lv.SelectedIndices[0]].Selected = true;

                string[] guids = new string[lvSequences.Items.Count];
                for (int index = 0; index < guids.Length; index++)
                {
                    guids[index] = lvSequences.Items[index].Tag as string;
                }
                _accessor.sequenceGUIDs = _accessor.SetSequenceGuidList(guids);
            }
            FillDesignSequenceListView();
            SetIndexImage(_lastSelectedSeqIndex);
        }

        internal static void DoDragDropMove(ListView lv, ListViewItem[] sel, int dropIndex, int dragIndex, ref int lastIndex)
        {
            ListViewItem dragItem = sel[dragIndex];
            int itemIndex = dropIndex;
            if (itemIndex == dragItem.Index)
                return;
            ListViewItem itemClone = (ListViewItem)dragItem.Clone();
            if (itemIndex < 0)
                lv.Items.Add(itemClone);
            else
                lv.Items.Insert(itemIndex, itemClone);
            lv.SelectedIndices.Add(itemClone.Index);
            lv.Items.Remove(dragItem);
        }

        /// <summary>
        /// Set an image and text to show which item is selected.
        /// </summary>
        public void SetIndexImage(int itemIndex)
        {
            if (string.IsNullOrEmpty(_accessor.SchduledSeqGuid)) _accessor.SchduledSeqGuid = iiAccessor.GetScheduledSequence(_accessor.Startup);
            if (itemIndex == -1) itemIndex = _lastSelectedSeqIndex;
            if (itemIndex >= lvSequences.Items.Count)
                itemIndex = lvSequences.Items.Count - 1;
            foreach (ListViewItem lvcoll in lvSequences.Items)
            {
                if (lvcoll.ImageKey == "empty") continue;
                if (lvcoll.Index == itemIndex)
                {
                    lvcoll.ImageKey = ((lvcoll.Tag as string) == _accessor.SchduledSeqGuid) ? "scheduled-selected" : "selected";
                }
                else
                {
                    lvcoll.ImageKey = ((lvcoll.Tag as string) == _accessor.SchduledSeqGuid) ? "scheduled" : "notSelected";
                }
            }
        }

        private void OnAddSequence(object sender, System.EventArgs e)
        {
            if (!_accessor.IsDesignAccessor())
                _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);

            string seqName;
            if (lvSequences.Items.Count == 1 && _accessor.sequenceGUIDs.Length == 0)
            {
                lvSequences.Items.Clear();
                _accessor.sequenceGUIDs = _accessor.AppendSequence("");
            }
            else if (_lastSelectedSeqIndex >= 0)
            {
                ListViewItem lvSelItem = lvSequences.Items[_lastSelectedSeqIndex];
                TAProcedureListForm form;
                string seqTag = lvSelItem.Tag as string;
                if (seqTag != null && dicSequenceForms.TryGetValue(seqTag, out form))
                {
                    if (form != null)
                    {
                        string tag = lvSelItem.Tag as string;
                        _accessor.sequenceGUIDs = _accessor.AppendSequence(tag);
                    }
                }
            }
            _accessor.SelectedSequenceGuid = _accessor.sequenceGUIDs[_accessor.sequenceGUIDs.Length - 1];
            seqName = string.Format(ThermalResources.Properties.Resources.Format_Untitled_0_, _accessor.sequenceGUIDs.Length - 1);
            iiAccessor.SetSequenceName(_accessor.SelectedSequenceGuid, seqName, _accessor);
            FillDesignSequenceListView();
            UpdateProcedureListRunImages("ExperimentQueue");
            iiAccessor.GotoProcedureInExperimentView(_accessor.SelectedSequenceGuid, _accessor.SelectedProcedureGuid, _accessor);
        }

        private void OnInsertSequence(object sender, System.EventArgs e)
        {
            if (!_accessor.IsDesignAccessor())
                _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);

            ListViewItem lvSelItem;
            TAProcedureListForm frm;
            string seqGuid;

            //There should be an empty sequence, add the first sequence.
            if (_lastSelectedSeqIndex < 0 || lvSequences.Items.Count == 0)
            {
                _accessor.sequenceGUIDs = _accessor.AppendSequence("");

                _accessor.SelectedSequenceGuid = _accessor.sequenceGUIDs[0];
                string seqName = string.Format(ThermalResources.Properties.Resources.Format_Untitled_0_, _accessor.sequenceGUIDs.Length - 1);
                iiAccessor.SetSequenceName(_accessor.SelectedSequenceGuid, seqName, _accessor);
                _lastSelectedSeqIndex = 0;
                FillDesignSequenceListView();
            }
            else
            {
                if (dicSequenceForms == null || dicSequenceForms.Count == 0)
                    return;

                lvSelItem = lvSequences.Items[_lastSelectedSeqIndex];
                if ((seqGuid = lvSelItem.Tag as string) != null && lvSelItem.Tag != null &&
                    dicSequenceForms.TryGetValue(seqGuid, out frm))
                {
                    if (frm != null)
                    {
                        string tag = lvSelItem.Tag as string;
                        _accessor.sequenceGUIDs = _accessor.InsertSequence(tag, tag);
                        _accessor.SelectedSequenceGuid = _lastSelectedSeqIndex < _accessor.sequenceGUIDs.Length ? _accessor.sequenceGUIDs[_lastSelectedSeqIndex] : "";
                        string seqName = string.Format(ThermalResources.Properties.Resources.Format_Untitled_0_, _accessor.sequenceGUIDs.Length - 1);
                        iiAccessor.SetSequenceName(_accessor.SelectedSequenceGuid, seqName, _accessor);
                        _lastSelectedSeqIndex++;
                        FillDesignSequenceListView();
                    }
                }
            }
        }

        private void OnCutSequence(object sender, System.EventArgs e)
        {
            _cutClicked = true;
            _copyClicked = false;
            _col = new ListViewItem[lvSequences.SelectedIndices.Count];
            for (int index = 0; index < lvSequences.SelectedIndices.Count; index++)
                _col[index] = lvSequences.Items[lvSequences.SelectedIndices[index]];
        }

        private void OnCopySequence(object sender, System.EventArgs e)
        {
            _copyClicked = true;
            _cutClicked = false;
            _col = new ListViewItem[lvSequences.SelectedIndices.Count];
            for (int index = 0; index < lvSequences.SelectedIndices.Count; index++)
                _col[index] = lvSequences.Items[lvSequences.SelectedIndices[index]];
        }

        private void OnPasteSequence(object sender, System.EventArgs e)
        {
            int selIndex = lvSequences.SelectedItems.Count == 0 ? -1 : lvSequences.SelectedIndices[0];
            lvSequences.SelectedIndices.Clear();
            for (int index = 0; index < _col.GetLength(0); index++)
                lvSequences.SelectedIndices.Add(_col[index].Index);

            if (_cutClicked)
                DoDragAndDrop(lvSequences, lvSequences.SelectedItems, -1, selIndex, DragDropEffects.Move);
            else if (_copyClicked)
                DoDragAndDrop(lvSequences, lvSequences.SelectedItems, -1, selIndex, DragDropEffects.Copy);

            _cutClicked = false;
            _copyClicked = false;
            _col = null;
        }

        private void OnDeleteSequence(object sender, System.EventArgs e)
        {
            if (_accessor.sequenceGUIDs.Length == 0)
                return;

            string seqName = iiAccessor.GetSequenceName(_accessor.SelectedSequenceGuid, _accessor);
            OnRemoveSequence(sender, e);
            try
            {
                string fileName = string.Format("{0}\\{1}_{2}.design", iiAccessor.LocalDesignSequencePath, seqName,
                    _accessor.Startup.InstSerial);
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1154, ex.Message, ex, false);
            }
        }

        private void OnRemoveSequence(object sender, System.EventArgs e)
        {
            int index = -1;
            TAProcedureListForm frm;

            for (int i = 0; i < lvSequences.SelectedItems.Count; i++)
            {
                ListViewItem lvSelItem = lvSequences.Items[lvSequences.SelectedIndices[i]];
                TAProcedureListForm form;
                string seqTag = lvSelItem.Tag as string;
                if (sender.ToString() != this.toolStripMenuDelete.Text)
                    iiAccessor.SaveDesignSequencesToStorages(seqTag, _accessor);
                if (seqTag != null && dicSequenceForms.TryGetValue(seqTag, out form))
                {
                    if (form != null)
                    {
                        if (pnlProcedureListHolder.Controls.Contains(form))
                            pnlProcedureListHolder.Controls.Remove(form);
                        form.MouseUp -= OnMouseUpInProcForm;
                        form.MouseDown -= OnMouseDownInProcForm;
                        form.MouseMove -= OnMouseMoveInProcForm;
                        form.SequenceGuid = string.Empty;

                        _accessor.sequenceGUIDs = _accessor.DeleteSequence(seqTag);

                        dicSequenceForms.Remove(seqTag);
                        _accessor.procedureGUIDs = new string[0];
                        form.FillProcedureList();
                        form.Close();
                    }
                }
                index = lvSelItem.Index;
            }

            if (index >= _accessor.sequenceGUIDs.Length)
                index = _accessor.sequenceGUIDs.Length - 1;
            if (index >= 0) _accessor.SelectedSequenceGuid = _accessor.sequenceGUIDs[index];
            FillDesignSequenceListView();
            _accessor.LinkedTableView.UpdateDataRows(_accessor.LinkedTableView.UltraGrid1, _accessor.procedureGUIDs);
            if (dicSequenceForms.TryGetValue(_accessor.SelectedSequenceGuid, out frm) && frm != null)
            {
                pnlProcedureListHolder.Controls.Add(frm);
                frm.Location = Point.Empty;
                frm.Visible = true;
            }
        }

        private void OnRemoveAllSequences(object sender, System.EventArgs e)
        {
            iiAccessor.SaveDesignSequencesToStorages("", _accessor);
            foreach (ListViewItem lvi in lvSequences.Items)
            {
                TAProcedureListForm frm;
                string seqTag = lvi.Tag as string;
                if (seqTag == null) continue;

                dicSequenceForms.TryGetValue(seqTag, out frm);
                if (frm != null)
                {
                    if (pnlProcedureListHolder.Controls.Contains(frm))
                        pnlProcedureListHolder.Controls.Remove(frm);
                    frm.MouseUp -= OnMouseUpInProcForm;
                    frm.MouseDown -= OnMouseDownInProcForm;
                    frm.MouseMove -= OnMouseMoveInProcForm;

                    _accessor.sequenceGUIDs = _accessor.DeleteSequence(seqTag);

                    dicSequenceForms.Remove(seqTag);
                    _accessor.procedureGUIDs = new string[0];
                    frm.FillProcedureList();
                    frm.Close();
                }
            }
            _accessor.sequenceGUIDs = _accessor.DeleteAllSequences();
            _lastSelectedSeqIndex = -1;
            FillDesignSequenceListView();
            _accessor.LinkedTableView.UpdateDataRows(_accessor.LinkedTableView.UltraGrid1, _accessor.procedureGUIDs);
        }

        private void OnMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!_accessor.IsDesignAccessor())
                _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
            if (_lastSelectedSeqIndex >= 0 && _lastSelectedSeqIndex < _accessor.sequenceGUIDs.Length)
            {
                string guid = _accessor.sequenceGUIDs[_lastSelectedSeqIndex];
                if (ActiveSeqName != guid && guid != "IncompleteView" && guid != "ExperimentQueue") ActiveSeqName = guid;
            }
            this.toolStripMenuSequenceInfo.Visible = (_accessor.sequenceGUIDs.Length != 0);
            this.toolStripSeparator3.Visible = this.toolStripMenuSequenceInfo.Visible;
            this.toolStripMenuItemRemove.Visible = (_accessor.sequenceGUIDs.Length != 0);
            this.toolStripMenuDelete.Visible = (_accessor.sequenceGUIDs.Length != 0);
            this.toolStripMenuItemPaste.Visible = (_col != null && _col.GetLength(0) > 0);
            this.toolStripSeparator8.Visible = false;
            this.toolStripSeparator6.Visible = (_accessor.sequenceGUIDs.Length != 0);
            this.toolStripMenuItemCut.Visible = (_accessor.sequenceGUIDs.Length != 0);
            this.toolStripMenuItemCopy.Visible = (_accessor.sequenceGUIDs.Length != 0);
            this.toolStripMenuItemRemoveAll.Visible = (_accessor.sequenceGUIDs.Length != 0);
            this.toolStripMenuItemSlidingOrientation.Visible = false;
            this.toolStripMenuItemSlidingOrientation.Text = (_movingOrientation == orientation.Vertical) ?
                ThermalResources.Properties.Resources.horizontalSliding : ThermalResources.Properties.Resources.verticalSliding;
        }

        private void OnSequenceSlidingOrientationChanged(object sender, System.EventArgs e)
        {
            this._movingOrientation = (_movingOrientation == orientation.Vertical) ?
                                orientation.Horizontal : orientation.Vertical;
            TAProcedureListForm frm = null;
            string fGuid = lvSequences.Items[_lastSelectedSeqIndex].Tag as string;
            if (fGuid != null)
            {
                dicSequenceForms.TryGetValue(fGuid, out frm);
            }
            if (_lastSelectedSeqIndex >= 0 && frm != null)
            {
                frm.AdjustListViewPosition(_movingOrientation);
            }
        }

        private void OnMouseDownInProcForm(object sender, MouseEventArgs e)
        {
            TAProcedureListForm frm = sender as TAProcedureListForm;
            if (frm != null)
            {
                //Need to notify the Categories in order to show the right ones.
                if (frm.SequenceGuid != "IncompleteView" &&
                    frm.SequenceGuid != "ExperimentQueue")
                    _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
                else
                    _accessor = iiAccessor.GetInstAccessor(_accessor.Startup);
                if (ActiveSeqName == _accessor.SelectedSequenceGuid)
                {
                    if (ProcFormChanged != null)
                    {
                        GUIDChangedEventArgs args = new GUIDChangedEventArgs(_activeSeqName, _accessor.SelectedSequenceGuid);
                        _activeSeqName = _accessor.SelectedSequenceGuid;
                        this.ProcFormChanged.Invoke(_accessor, args);
                    }
                }
                else ActiveSeqName = _accessor.SelectedSequenceGuid;

                _mousedownLoaction = e.Location;
                System.Diagnostics.Trace.WriteLine(string.Format("Mouse down at {0}", _mousedownLoaction.ToString()));
                if (_lastSelectedSeqIndex >= 0)
                    if (lvSequences.Items.Count > _lastSelectedSeqIndex)
                        if (lvSequences.Items.Count > _lastSelectedSeqIndex)
                            if (lvSequences.Items.Count > _lastSelectedSeqIndex)
                                if (lvSequences.Items[_lastSelectedSeqIndex].Tag is string)
                                    if (dicSequenceForms.ContainsKey(
                                                        lvSequences.Items[_lastSelectedSeqIndex].Tag as string))
                                        _previousForm =
                                            dicSequenceForms[lvSequences.Items[_lastSelectedSeqIndex].Tag as string];
            }
        }

        private void OnMouseUpInProcForm(object sender, MouseEventArgs e)
        {
            Form frm = sender as Form;
            if (frm != null && frm.Name == "TAProcedureListForm")
                if (_mousedownInContainedForm)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Mouse up at {0}", e.Location.ToString()));

                    if (lvSequences.SelectedIndices.Count == 1)
                        if (_currentForm != null)
                        {
                            if (_movingOrientation == orientation.Vertical)
                            {
                                _moveDirection = (_previousForm.Location.Y < 0) ? Direction.SlideUp : Direction.SlideDown;
                            }
                            else
                            {
                                _moveDirection = (_previousForm.Location.X < 0) ? Direction.SlideLeft : Direction.SlideRight;
                            }

                            if (_lastSelectedSeqIndex > 0 &&
                                (_moveDirection == Direction.SlideDown || _moveDirection == Direction.SlideRight))
                            {
                                lvSequences.Items[_lastSelectedSeqIndex - 1].Selected = true;
                                timerSlide.Enabled = true;
                                _mouseSliding = true;
                            }
                            else if (_lastSelectedSeqIndex < lvSequences.Items.Count - 1 &&
                                (_moveDirection == Direction.SlideUp || _moveDirection == Direction.SlideLeft))
                            {
                                lvSequences.Items[_lastSelectedSeqIndex].Selected = true;
                                timerSlide.Enabled = true;
                                _mouseSliding = true;
                            }
                        }
                }
            _mousedownInContainedForm = false;
        }

        private void OnMouseMoveInProcForm(object sender, MouseEventArgs e)
        {
            Form frm = sender as Form;
            if (frm != null && frm.Name == "TAProcedureListForm")
                if (_mousedownInContainedForm)
                    if (_mousedownInContainedForm && e.Location != _mousedownLoaction && lvSequences.SelectedIndices.Count == 1)
                    {
                        Point diff = new Point(e.Location.X - _mousedownLoaction.X, e.Location.Y - _mousedownLoaction.Y);
                        if (Math.Abs(diff.X) < 8 && Math.Abs(diff.Y) < 8) return;

                        System.Diagnostics.Trace.WriteLine(string.Format("Mouse move at {0}", e.Location.ToString()));
                        //Set the direction of the sliding
                        if (_movingOrientation == orientation.Vertical)
                        {
                            if (_moveDirection == Direction.NoMove)
                                _moveDirection = (e.Y < _mousedownLoaction.Y) ? Direction.SlideUp : Direction.SlideDown;

                            if (_moveDirection == Direction.SlideDown)
                            {
                                if (lvSequences.Items[lvSequences.SelectedIndices[0] - 1].Tag is string)
                                    _currentForm = lvSequences.SelectedIndices[0] == 0 ? null : dicSequenceForms[
                                                    lvSequences.Items[lvSequences.SelectedIndices[0] - 1].Tag as string];
                            }
                            else //_moveDirection == Direction.SlideUp
                            {
                                if (lvSequences.Items[lvSequences.SelectedIndices[0] + 1].Tag is string)
                                    if (dicSequenceForms.ContainsKey(
                                                        lvSequences.Items[lvSequences.SelectedIndices[0] + 1].Tag as string))
                                        _currentForm =
                                            lvSequences.SelectedIndices[0] >= lvSequences.Items.Count - 1 ? null : dicSequenceForms[
                                                    lvSequences.Items[lvSequences.SelectedIndices[0] + 1].Tag as string];
                            }
                        }
                        else
                        {
                            if (_moveDirection == Direction.NoMove)
                                _moveDirection = (e.X < _mousedownLoaction.X) ? Direction.SlideLeft : Direction.SlideRight;
                            if (_moveDirection == Direction.SlideRight)
                            {
                                if (lvSequences.Items[lvSequences.SelectedIndices[0] - 1].Tag is string)
                                    _currentForm = lvSequences.SelectedIndices[0] == 0 ? null : dicSequenceForms[
                                                    lvSequences.Items[lvSequences.SelectedIndices[0] - 1].Tag as string];
                            }
                            else //_moveDirection == Direction.SlideLeft
                            {
                                if (lvSequences.Items[lvSequences.SelectedIndices[0] + 1].Tag is string)
                                    _currentForm =
                                            lvSequences.SelectedIndices[0] >= lvSequences.Items.Count - 1 ? null : dicSequenceForms[
                                                    lvSequences.Items[lvSequences.SelectedIndices[0] + 1].Tag as string];
                            }
                        }

                        if (_currentForm == null)
                        {
                            _moveDirection = Direction.NoMove;
                            _mousedownInContainedForm = false;
                            return;
                        }

                        AdjustContainingFormSize(_currentForm);
                        if (pnlProcedureListHolder.Controls.IndexOf(_currentForm) < 0)
                            pnlProcedureListHolder.Controls.Add(_currentForm);
                        _currentForm.Visible = true;
                        if (_moveDirection == Direction.SlideDown)
                        {
                            _previousForm.Location = new Point(0, _previousForm.Location.Y + diff.Y);
                            _currentForm.Location = new Point(0, _previousForm.Top - _currentForm.Height);
                        }
                        else if (_moveDirection == Direction.SlideUp)
                        {
                            _previousForm.Location = new Point(0, diff.Y);
                            _currentForm.Location = new Point(0, _previousForm.Bottom);
                        }
                        else if (_moveDirection == Direction.SlideRight)
                        {
                            _previousForm.Location = new Point(diff.X, 0);
                            _currentForm.Location = new Point(_previousForm.Left - _currentForm.Width, 0);
                        }
                        else if (_moveDirection == Direction.SlideLeft)
                        {
                            _previousForm.Location = new Point(diff.X, 0);
                            _currentForm.Location = new Point(_previousForm.Right, 0);
                        }
                        else
                            _currentForm.Location = new Point(0, 0);

                        if (_mousedownInContainedForm && _currentForm != null) OnMouseUpInProcForm(sender, e);
                    }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
            OnAddDesignSequenceFromFile(sender, EventArgs.Empty);
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GUIDChangedEventArgs args = new GUIDChangedEventArgs(_activeSeqName, _accessor.SelectedSequenceGuid);
            _activeSeqName = _accessor.SelectedSequenceGuid;
            this.ProcFormChanged.Invoke(_accessor, args);

            _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
            if (_accessor.sequenceGUIDs.Count() == 0)
                _accessor.sequenceGUIDs = _accessor.AppendSequence("");
            else
                _accessor.AppendProcedure("", _accessor.sequenceGUIDs[0]);
            _accessor.LinkedTableView.UpdateDataRows(_accessor.LinkedTableView.UltraGrid1, _accessor.procedureGUIDs);
            _accessor.selectedSequenceGuid = _accessor.sequenceGUIDs[0];
            FillDesignSequenceListView();

            UpdateProcedureListRunImages(_accessor.selectedSequenceGuid);
            TAProcedureListForm proform;
            if (dicSequenceForms.TryGetValue(_accessor.SelectedSequenceGuid, out proform))
                if (proform != null)
                {
                    proform.Size = new Size(clpDesignView.Size.Width, clpDesignView.Size.Height);
                    UpdateButtonStates(proform.LvProcedures);
                }

            UpdateProcedureListRunImages(_accessor.selectedSequenceGuid);
        }

        private void pnlProcedureListHolder_Click(object sender, EventArgs e)
        {
            _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
            if (_accessor.sequenceGUIDs.Count() == 0)
            {
                this.btnMoveUp.Enabled = false;
                this.btnMoveDown.Enabled = false;
                this.btnClearAll.Enabled = false;
                this.btnAppend.Enabled = false;
                this.btnDelete.Enabled = false;
                this.btnInsert.Enabled = false;
                this.btnOpenSequenceFromFile.Enabled = true;
                this.btnSaveSequenceToFile.Enabled = false;
                this.btnStart.Visible = false;
            }
        }

        void OnIdleTick(object sender, EventArgs e)
        {
            if (this.Visible && _accessor != null)
            {
                TAProcedureListForm frm;
                if (dicSequenceForms.TryGetValue(_accessor.SelectedSequenceGuid, out frm))
                    if (frm != null) UpdateButtonStates(frm.LvProcedures);
            }
        }

        private void OnTimer(object sender, EventArgs e)
        {
            if (!_accessor.IsDesignAccessor())
                _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
            if (!pnlProcedureListHolder.Contains(_previousForm) || !pnlProcedureListHolder.Contains(_currentForm))
            {
                timerSlide.Enabled = false;
                return;
            }

            if (_previousForm == _currentForm)
            {
                timerSlide.Enabled = false;
                _lastSelectedSeqIndex = _lastSelectedSeqIndex + 1 >= lvSequences.Items.Count ? _lastSelectedSeqIndex :
                    _lastSelectedSeqIndex + 1;
                lvSequences.Items[lvSequences.SelectedIndices[0]].Selected = true;
            }
            else
            {
                if (!(_currentForm is TAProcedureListForm)) return;
                if (_moveDirection == Direction.SlideDown)
                {
                    if (_previousForm.Location.Y - _currentForm.Height + _factor + _factor >= 0)
                    {
                        _previousForm.Visible = false;
                        _currentForm.Location = new Point(0, 0);
                        timerSlide.Enabled = false;
                        _factor = 0;
                        ClearControlsContainer(_currentForm);
                        _currentForm.Update();
                        SetSelectedProcedureGuid();
                        if (_currentForm != null) (_currentForm as TAProcedureListForm).UpdateProcedureCount();
                    }
                    else
                    {
                        _previousForm.Location = new Point(0, _previousForm.Location.Y + _factor);
                        _currentForm.Location = new Point(0, _previousForm.Location.Y - _currentForm.Height + _factor);
                    }
                }
                else if (_moveDirection == Direction.SlideUp)
                {
                    if (_currentForm.Location.Y - _factor <= 0)
                    {
                        _previousForm.Visible = false;
                        _currentForm.Location = new Point(0, 0);
                        timerSlide.Enabled = false;
                        _factor = 0;
                        ClearControlsContainer(_currentForm);
                        _currentForm.Update();
                        SetSelectedProcedureGuid();
                        if (_currentForm != null) (_currentForm as TAProcedureListForm).UpdateProcedureCount();
                    }
                    else
                    {
                        _previousForm.Location = new Point(0, _previousForm.Location.Y - _factor);
                        _currentForm.Location = new Point(0, _currentForm.Location.Y - _factor);
                    }
                }
                else if (_moveDirection == Direction.SlideRight)
                {
                    if (_previousForm.Location.X - _currentForm.Width + _factor + _factor >= 0)
                    {
                        _previousForm.Visible = false;
                        _currentForm.Location = new Point(0, 0);
                        timerSlide.Enabled = false;
                        _factor = 0;
                        ClearControlsContainer(_currentForm);
                        _currentForm.Update();
                        SetSelectedProcedureGuid();
                        if (_currentForm != null) (_currentForm as TAProcedureListForm).UpdateProcedureCount();
                    }
                    else
                    {
                        _previousForm.Location = new Point(_previousForm.Location.X + _factor, 0);
                        _currentForm.Location = new Point(
                                    _previousForm.Location.X - _currentForm.Width + _factor, 0);
                    }
                }
                else if (_moveDirection == Direction.SlideLeft)
                {
                    if (_currentForm.Location.X - _factor <= 0)
                    {
                        _previousForm.Visible = false;
                        _currentForm.Location = new Point(0, 0);
                        timerSlide.Enabled = false;
                        _factor = 0;
                        ClearControlsContainer(_currentForm);
                        _currentForm.Update();
                        SetSelectedProcedureGuid();
                        if (_currentForm != null) (_currentForm as TAProcedureListForm).UpdateProcedureCount();
                    }
                    else
                    {
                        _previousForm.Location = new Point(_previousForm.Location.X - _factor, 0);
                        _currentForm.Location = new Point(_currentForm.Location.X - _factor, 0);
                    }
                }
                _factor += _accelerator;
                if (!timerSlide.Enabled && lvSequences.SelectedIndices.Count > 0)
                {
                    int index = lvSequences.SelectedIndices[0];
                    if (_mouseSliding == true)
                    {
                        if (index < (lvSequences.Items.Count - 1) && (_moveDirection == Direction.SlideLeft
                                || _moveDirection == Direction.SlideUp)) index++;//This will only happen if mouse sliding is doing. 
                        lvSequences.SelectedIndices.Clear();
                        _mouseSliding = false;
                    }
                    _lastSelectedSeqIndex = index;
                    lvSequences.Items[_lastSelectedSeqIndex].Selected = true;
                    SetIndexImage(_lastSelectedSeqIndex);
                    _moveDirection = Direction.NoMove;
                }
            }
        }

        private void SetSelectedProcedureGuid()
        {
            TAProcedureListForm frm = _currentForm as TAProcedureListForm;
            if(frm != null)
            {
                _accessor.SelectedSequenceGuid = frm.SequenceGuid;
            }
            TAProcedureListForm taProceduresForm;
            if (dicSequenceForms.TryGetValue(_accessor.SelectedSequenceGuid, out taProceduresForm)
                && taProceduresForm != null)
            {
                taProceduresForm.UpdateRunImages();
                taProceduresForm.LvProcedures.Focus();
            }
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            CreateSequenceFrames();
            TAProcedureListForm frm;
            if (dicSequenceForms.TryGetValue(_accessor.SelectedSequenceGuid, out frm))
                if (frm != null) UpdateButtonStates(frm.LvProcedures);
        }

        private void UpdateSequence(int newIndex)
        {
            if (!_accessor.IsDesignAccessor())
                _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);

            if (_accessor.sequenceGUIDs.Length == 0)
                return;

            if (_lastSelectedSeqIndex >= 0 && newIndex >= 0)
            {
                if (_lastSelectedSeqIndex >= _accessor.sequenceGUIDs.Length)
                    _lastSelectedSeqIndex = _accessor.sequenceGUIDs.Length - 1;
                _previousForm = dicSequenceForms[_accessor.sequenceGUIDs[_lastSelectedSeqIndex]];
                _currentForm = newIndex == _lastSelectedSeqIndex
                    ? null
                    : dicSequenceForms[_accessor.sequenceGUIDs[newIndex]];
                if (_lastSelectedSeqIndex < newIndex)
                {
                    if ((newIndex + 1) < _accessor.sequenceGUIDs.Length)
                    {
                        _nextForm = dicSequenceForms[_accessor.sequenceGUIDs[newIndex + 1]];
                        AdjustContainingFormSize(_nextForm);
                    }
                    else
                        _nextForm = null;
                }
                else
                {
                    if ((newIndex - 1) >= 0)
                    {
                        _nextForm = dicSequenceForms[_accessor.sequenceGUIDs[newIndex - 1]];
                        AdjustContainingFormSize(_nextForm);
                    }
                    else
                        _nextForm = null;
                }

                if (_currentForm == null)
                    return;
                SlidingProcedureForm(newIndex);
            }
            else if (lvSequences.SelectedIndices.Count == 1)
            {
                _lastSelectedSeqIndex = newIndex;
                if (_accessor.sequenceGUIDs[_lastSelectedSeqIndex] != null)
                {
                    pnlProcedureListHolder.Controls.Add(dicSequenceForms[_accessor.sequenceGUIDs[_lastSelectedSeqIndex]]);
                    dicSequenceForms[_accessor.sequenceGUIDs[_lastSelectedSeqIndex]].Visible = true;
                }
                else
                    _lastSelectedSeqIndex = -1;
            }
            SetIndexImage(_lastSelectedSeqIndex);
        }

        private void SlidingProcedureForm(int newIndex)
        {
            AdjustContainingFormSize(_currentForm);
            if (!pnlProcedureListHolder.Controls.Contains(_previousForm))
            {
                pnlProcedureListHolder.Controls.Add(_currentForm);
                _lastSelectedSeqIndex = newIndex;
                _currentForm.Visible = true;
            }
            else
            {
                if (_movingOrientation == orientation.Vertical)
                {
                    _moveDirection = (newIndex > _lastSelectedSeqIndex) ? Direction.SlideUp : Direction.SlideDown;
                }
                else
                {
                    _moveDirection = (newIndex > _lastSelectedSeqIndex) ? Direction.SlideLeft : Direction.SlideRight;
                }
                int previousFormIndex = pnlProcedureListHolder.Controls.IndexOf(_previousForm);
                int currentFormIndex = pnlProcedureListHolder.Controls.IndexOf(_currentForm);
                if ((currentFormIndex < 0) || (previousFormIndex == currentFormIndex))
                    pnlProcedureListHolder.Controls.Add(_currentForm);
                _currentForm.Visible = true;


                if (_moveDirection == Direction.SlideDown)
                    _currentForm.Location = new Point(0, -_currentForm.Height);
                else if (_moveDirection == Direction.SlideUp)
                    _currentForm.Location = new Point(0, _previousForm.Height);
                else if (_moveDirection == Direction.SlideRight)
                    _currentForm.Location = new Point(-_currentForm.Width, 0);
                else if (_moveDirection == Direction.SlideLeft)
                    _currentForm.Location = new Point(_previousForm.Width, 0);
                else
                    _currentForm.Location = new Point(0, 0);

                if (_moveDirection != Direction.NoMove && _previousForm != _currentForm)
                    timerSlide.Enabled = true;
                else
                    _previousForm.Location = new Point(0, 0);
                _lastSelectedSeqIndex = newIndex;
            }
        }

        private void OnMouseClickedOnSequenceList(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) return;//work around so we dont change sequences on the Right Click

            #region variables

            if (!_accessor.IsDesignAccessor())
                _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
            ActiveSeqName = _accessor.SelectedSequenceGuid;
            this.Cursor = Cursors.WaitCursor;

            TAProcedureListForm frm;
            #endregion

            #region Fixes

            if (lvSequences.SelectedIndices.Count > 0
                && !string.IsNullOrEmpty(lvSequences.SelectedItems[0].Tag as string)
                && _accessor.SelectedSequenceGuid != lvSequences.SelectedItems[0].Tag as string)
            {
                string selTag = lvSequences.SelectedItems[0].Tag as string;
                if (dicSequenceForms.TryGetValue(selTag, out frm))
                    if (frm != null) frm.LvProcedures.Focus();
            }

            //if there is only an empty sequence, create the first sequence.
            if (lvSequences.Items.Count == 1 && _accessor.sequenceGUIDs.Length == 0)
            {
                lvSequences.Items.Clear();
                _accessor.sequenceGUIDs = _accessor.AppendSequence("");
                FillDesignSequenceListView();
                if (_accessor.sequenceGUIDs.Length == 0)
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
                lvSequences.Items[0].Selected = true;
            }

            #endregion

            _lastSelectedSeqIndex = lvSequences.SelectedIndices.Count == 1
                ? lvSequences.SelectedIndices[0]
                : _lastSelectedSeqIndex;

            SetIndexImage(_lastSelectedSeqIndex);
            frm = null;

            if (lvSequences.Items[_lastSelectedSeqIndex].Tag is string)
            {
                string seqGuid = lvSequences.Items[_lastSelectedSeqIndex].Tag as string;
                dicSequenceForms.TryGetValue(seqGuid, out frm);
            }
            if (frm != null && string.IsNullOrEmpty(_accessor.SelectedProcedureGuid))
            {
                frm.FillProcedureList();
            }
            this.Cursor = Cursors.Default;
        }

        public void OnClickButton(object sender, EventArgs e)
        {
            iiAccessor.ApplyProcedureChanges();
            string buttonName = sender is Button ? (sender as Button).Name :
                 sender is ToolStripItem ? (sender as ToolStripItem).Name : "";
            if (_accessor.IsDesignAccessor() && _accessor.sequenceGUIDs.Length == 0)
            {
                if (buttonName == "btnOpenSequenceFromFile")
                {
                    OnAddDesignSequenceFromFile(picLoad, EventArgs.Empty);
                    return;
                }
                if (buttonName == "btnClearAll")
                {
                    OnAddSequence(picAdd, EventArgs.Empty);
                    return;
                }
            }
            TAProcedureListForm frm;

            if (dicSequenceForms.TryGetValue(_accessor.SelectedSequenceGuid, out frm))
            {
                switch (buttonName)
                {
                    case "btnStart":
                        if (MainApp.App is ICmdConsumer)
                        {
                            (MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("ControlStart"));
                        }
                        break;
                    case "btnClearAll":
                        _blockLinkUpdate = true;
                        frm.OnResetASequence(sender, e);
                        _blockLinkUpdate = false;
                        if (_accessor.IsDesignAccessor())
                        {
                            FillDesignSequenceListView();
                        }
                        break;
                    case "btnOpenSequenceFromFile":
                        frm.OnLoadASequenceFromFile(sender, e);
                        if (_accessor.IsDesignAccessor())
                        {
                            FillDesignSequenceListView();
                        }
                        break;
                    case "btnSaveSequenceToFile":
                        frm.OnSaveASequenceToFile(sender, e);
                        break;
                    case "btnAppend":
                        frm.OnAppendAProcedure(sender, e);
                        break;
                    case "btnInsert":
                        frm.OnInsertProcedure(sender, e);
                        break;
                    case "btnDelete":
                        frm.OnDeleteProcedure(sender, e);
                        break;
                    case "btnMoveUp":
                        frm.OnMoveSelectionUp(sender, e);
                        break;
                    case "btnMoveDown":
                        frm.OnMoveSelectionDown(sender, e);
                        break;
                    default:
                        throw new NotImplementedException(string.Format(ThermalResources.Properties.Resources.TASequenceViewForm_OnClickButton_The_button__0__has_not_be_handled, buttonName));
                }
                UpdateButtonStates(frm.LvProcedures);
            }
        }

        private void OnKeyDownInSequenceList(object sender, KeyEventArgs e)
        {
            //Delete sequence.
            if (e.KeyValue == 46)
            {
                OnRemoveSequence(sender, EventArgs.Empty);
            }
        }

        void OnSelectedSequenceChanged(object sender, GUIDChangedEventArgs e)
        {
        }

        private void OnDesignViewExpClps(object sender, EventArgs e)
        {
            Label expSender = sender as Label;

            if (expSender == null || expSender.Name != "lblDesignView") return;
            if ((expSender.Tag as string) == "down")
                clpDesignView.Dock = DockStyle.Top;
            else
            {
                clpDesignView.Height = Height - clpRunningQueue.Height - (clpIncomplete.Visible ? clpIncomplete.Height : 0);
                clpDesignView.Dock = DockStyle.Fill;
            }
        }

        //This has to be called as one by one. 
        //Because after in one sequence, there maybe different instruments.
        //The later steps need to extract the CalFilePath and the ProcTemplate. 
        public void OnAddDesignSequenceFromFile(object sender, EventArgs e)
        {
            if (!_accessor.IsDesignAccessor())
                _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);

            // design queue empty, reload the last saved queue file
            if (sender is LinkLabel && (!(_accessor.sequenceGUIDs != null && _accessor.sequenceGUIDs.Length != 0) ||
                                        _accessor.procedureGUIDs.Count() == 0))
            {
                LoadDesignSequencesFromStorages();
                _accessor.sequenceGUIDs = _accessor.GetSequenceGuidList(_accessor.Startup);
                if (_accessor.sequenceGUIDs.Length != 0)
                {
                    FillDesignSequenceListView();
                    _accessor.LinkedTableView.UpdateDataRows(_accessor.LinkedTableView.UltraGrid1, _accessor.procedureGUIDs);
                    UpdateProcedureListRunImages(_accessor.selectedSequenceGuid);
                    return;
                }
            }

            this.Cursor = Cursors.WaitCursor;
            string pathValue = iiAccessor.LocalSequencePath;
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = ThermalResources.Properties.Resources.SequenceFileOpenFilter,
                DefaultExt = "xml",
                InitialDirectory = pathValue,
                Title = ThermalResources.Properties.Resources.PleaseSelectXmlFileToOpen,
                Multiselect = true
            };

            using (DialogWrapper<OpenFileDialog> dialogWrapper = DialogWrapper.CreateFromCommonDialog(openFileDialog))
            {
                (DialogResult res, (string[] filenames, string[] safeFilenames)) = dialogWrapper.ShowDialog<(string[], string[])>
                (
                    (result, dlg) => (dlg.FileNames, dlg.SafeFileNames),
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_TASequenceViewForm_PromptOpenFileDialogOnAddDesignSequenceFromFile(pathValue)
                );
                if (res == DialogResult.OK)
                {
                    for (int i = 0; i < safeFilenames.Length; i++)
                    {
                        bool sequenceAlreadyExists = false;
                        var untitlledSq = safeFilenames[i].Split('.');

                        //Search through the current design sequences
                        foreach (var taProcedureListForm in dicSequenceForms.Values)
                        {
                            if (taProcedureListForm.LvProcedures.Columns[0].Text == untitlledSq[0])
                            {
                                sequenceAlreadyExists = true;
                                break;
                            }
                        }

                        //If the sequence already exists, do not load.
                        if (sequenceAlreadyExists)
                        {
                            continue;
                        }
                        LoadADesignSequence(filenames[i]);
                    }

                    _accessor.LinkedTableView.UpdateDataRows(_accessor.LinkedTableView.UltraGrid1, _accessor.procedureGUIDs);
                    if (!string.IsNullOrEmpty(_accessor.selectedSequenceGuid))
                    {
                        UpdateProcedureListRunImages(_accessor.selectedSequenceGuid);
                        FillDesignSequenceListView();
                        iiAccessor.GotoProcedureInExperimentView(_accessor.SelectedSequenceGuid, _accessor.SelectedProcedureGuid, _accessor);
                    }

                    UpdateProcedureListRunImages("DesignQueue");
                }
            }
            this.Cursor = Cursors.Default;
        }

        private void clpDesignView_SizeChanged(object sender, EventArgs e)
        {
            pnlProcedureListHolder.Height = clpDesignView.Height - lblDesignView.Height;
            if (clpDesignView.Height > clpDesignView.CollapsedHeight &&
                pnlProcedureListHolder.Height < 50 && !clpDesignView.expandTimer.Enabled
                && !clpIncomplete.expandTimer.Enabled)
            {
                if (clpRunningQueue.expandTimer.Enabled && clpRunningQueue.Expanding)
                    clpDesignView.PanelCollap(lblDesignView);
                else
                    clpRunningQueue.PanelCollap(lblRunningQ);
            }
        }

        public static void UpdateProcedureListRunImages([Localizable(false)]string seqId)
        {
            foreach (TAProcedureListForm frm in DicSequenceForms.Values)
            {
                frm.LvProcedures.SelectedRowColor = ((frm.SequenceGuid == seqId) ?
                        Color.FromArgb(255, 255, 224, 192) : frm.LvProcedures.BackColor);
                frm.UpdateRunImages();
            }
        }

        /// <summary>
        ///  find the stored design sequence files of this instrument and load the first one
        /// </summary>
        private string[] LoadDesignSequencesFromStorages()
        {
            DirectoryInfo directory = new DirectoryInfo(iiAccessor.LocalDesignSequencePath);
            var fileInfos = directory.GetFiles("*" + _accessor.Startup.InstSerial + "*design",
                    System.IO.SearchOption.AllDirectories)
                .OrderByDescending(t => t.LastWriteTime)
                .ToList();
            if (!fileInfos.Any()) return new string[0];
            this.Cursor = Cursors.WaitCursor;
            string seqGuid = fileInfos[0].FullName;
            if (!string.IsNullOrEmpty(seqGuid))
            {
                if (File.Exists(seqGuid))
                    LoadADesignSequence(seqGuid);
            }
            this.Cursor = Cursors.Default;
            return new[] {seqGuid};
        }

        private void LoadADesignSequence(string fileFullName)
        {
            //When switching from offline to online, if there is no sequence guid array,
            //need to create one; otherwise will lead to an exception.
            //Test on the switch between offline and online.
            if (!_accessor.sequenceGUIDs.Any())
            {
                object sequence = _accessor.CreateTypedExperimentObject("Sequence",
                    new object[] { _accessor.Startup.InstOffline, null });
                _accessor.AddSequence(sequence);
            }
            _accessor.refreshOfflineSequenceGuid();
            string[] guids = _accessor.LoadFromASequenceFile(fileFullName, _accessor.sequenceGUIDs[0], true);
            if (guids != null)
            {
                _accessor.refreshOfflineProcedureGuid();
                if (_accessor.procedureGUIDs != null && _accessor.procedureGUIDs.Length != 0)
                    _accessor.SelectedProcedureGuid = _accessor.procedureGUIDs[0];
                if (_accessor.CurrentSequence != null)
                    iiAccessor.SetCalibrationSetInSequence(_accessor.CurrentSequence, _accessor);
            }
        }

        private void AdjustContainingFormSize(Form form)
        {
            if (form == null)
                return;
            form.Size = pnlProcedureListHolder.Size;
            if (form is TAProcedureListForm)
                (form as TAProcedureListForm).AdjustListViewPosition(_movingOrientation);
        }

        private void CreateSequenceFrames()
        {
            _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
            _accessor.sequenceGUIDs = _accessor.GetSequenceGuidList(_accessor.Startup);

            FillDesignSequenceListView();

            _accessor.SelectedSequenceChanged += OnSelectedSequenceChanged;
            _designAccessor = _accessor;

            iiAccessor accessor = iiAccessor.GetInstAccessor(_accessor.Startup);
            if (accessor != null)
            {
                _accessor = accessor;
                _accessor.sequenceGUIDs = _accessor.GetSequenceGuidList(_accessor.Startup);
                CreateInstAccessForm(clpRunningQueue, "ExperimentQueue");
                CreateInstAccessForm(clpIncomplete, "IncompleteView");
                _accessor.SelectedSequenceGuid = "ExperimentQueue";
                _activeSeqName = "ExperimentQueue";
            }
        }

        private void CreateInstAccessForm(Panel parentPanel, [Localizable(false)]string seqGuid)
        {
            TAProcedureListForm frm = new TAProcedureListForm(parentPanel, _accessor, seqGuid);
            if (seqGuid == "IncompleteView") frm.LvProcedures.AllowDrop = false;
            frm.LvProcedures.Tag = seqGuid;
            dicSequenceForms[seqGuid] = frm;
            _accessor.SelectedSequenceGuid = seqGuid;
            _accessor.procedureGUIDs = _accessor.GetProcedureGuidList(seqGuid);
            frm.FillProcedureList();
            frm.Visible = true;
        }

        private ListViewItem CreateSequenceListItem([Localizable(false)]string seqGuid)
        {
            TAProcedureListForm frm;
            if (!dicSequenceForms.TryGetValue(seqGuid, out frm) || frm == null)
            {
                frm = new TAProcedureListForm(pnlProcedureListHolder, _accessor, seqGuid);
                if (seqGuid == "IncompleteView") frm.LvProcedures.AllowDrop = false;
                frm.MouseUp += OnMouseUpInProcForm;
                frm.MouseDown += OnMouseDownInProcForm;
                frm.MouseMove += OnMouseMoveInProcForm;
                dicSequenceForms[seqGuid] = frm;
            }
            ListViewItem item = new ListViewItem(string.Format(ThermalResources.Properties.Resources.TASequenceViewForm_CreateSequenceListItem_Sequences___0__, lvSequences.Items.Count + 1))
            {
                ImageKey = "notSelected",
                Tag = seqGuid,
                Name = seqGuid,
                Text = iiAccessor.GetObjectField("Name", _accessor.GetSequence(seqGuid, false)) as string
            };
            if (string.IsNullOrEmpty(item.Text)) item.Text = seqGuid;
            string fileDesc = iiAccessor.GetSequenceSettings(_accessor, seqGuid).Description;
            item.ToolTipText = string.IsNullOrEmpty(fileDesc) ? item.Name : fileDesc;
            return item;
        }

        private void OnDrawSequenceListSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            if (e.Item.ImageList == null)
            {
                e.DrawBackground();
                return;
            }

            ListView lv = sender as ListView;
            if (lv != null)
            {
                var imagePt = new Point((lv.Width - e.Item.ImageList.ImageSize.Width) / 2,
                    e.SubItem.Bounds.Location.Y + 2);
                e.DrawBackground();
                var image = e.Item.ImageList.Images[e.Item.ImageKey];
                if (image != null)
                {
                    e.Graphics.DrawImage(image, imagePt);
                }
            }
        }

        private void ClearControlsContainer(Form exceptForm)
        {
            if (exceptForm is TAProcedureListForm)
            {
                for (int index = pnlProcedureListHolder.Controls.Count - 1; index >= 0; index--)
                {
                    if (pnlProcedureListHolder.Controls[index] is Form &&
                        pnlProcedureListHolder.Controls[index] != exceptForm)
                        pnlProcedureListHolder.Controls.RemoveAt(index);
                }
            }
            if (exceptForm == null) System.Diagnostics.Debugger.Break();
        }

        public void FillDesignSequenceListView()
        {
            if (!_accessor.IsDesignAccessor())
            {
                _accessor = iiAccessor.GetDesignAccessor(_accessor.Startup);
            }
            _accessor.ProcedureListModified -= DesignProcedureListModified;
            if (ParentForm != null) ParentForm.Cursor = Cursors.WaitCursor;
            lvSequences.Items.Clear();
            if (_accessor.procedureGUIDs.Length == 0)
            {
                if (ParentForm != null) ParentForm.Cursor = Cursors.Default;
                linkLabel1.Visible = (_accessor.procedureGUIDs.Length == 0);
                linkLabel2.Visible = (_accessor.procedureGUIDs.Length == 0);
                string fileName = string.Format(@"{0}\Last_{1}.design", iiAccessor.LocalDesignSequencePath,
                                        _accessor.Startup.InstSerial);
                if (!File.Exists(fileName))
                {
                    linkLabel1.Visible = false;
                    linkLabel2.Location = linkLabel1.Location;
                }
                _accessor.SelectedProcedureGuid = "";
                return;
            }
            int selIndex = 0;
            for (int index = 0; index < _accessor.sequenceGUIDs.Length; index++)
            {
                if (SequenceGuidExists(_accessor.sequenceGUIDs[index]))
                    continue;
                ListViewItem item = CreateSequenceListItem(_accessor.sequenceGUIDs[index]);
                lvSequences.Items.Add(item);
                if (_accessor.SelectedSequenceGuid == _accessor.sequenceGUIDs[index])
                    selIndex = index;
            }

            _accessor.SelectedSequenceGuid = lvSequences.Items[selIndex].Tag as string;
            lvSequences.Items[selIndex].Selected = true;

            string selGuid = _accessor.SelectedSequenceGuid;
            if (selGuid != null)
            {
                if (dicSequenceForms.ContainsKey(selGuid))
                {
                    dicSequenceForms[selGuid].FillProcedureList();
                }
                dicSequenceForms[selGuid].Visible = true;
            }

            if (lvSequences.Items.Count > 0 && lvSequences.SelectedIndices.Count == 0)
            {
                lvSequences.Items[0].Selected = true;
                _accessor.SelectedSequenceGuid = lvSequences.Items[0].Tag as string;
            }

            if (_accessor.sequenceGUIDs.Length != 0 && _lastSelectedSeqIndex < 0) _lastSelectedSeqIndex = 0;
            linkLabel1.Visible = (_accessor.procedureGUIDs.Length == 0);
            linkLabel2.Visible = (_accessor.procedureGUIDs.Length == 0);
            if (ParentForm != null) ParentForm.Cursor = Cursors.Default;
            if (_accessor.IsDesignAccessor()) _accessor.ProcedureListModified += DesignProcedureListModified;
        }

        void DesignProcedureListModified(object sender, ProcedureListEventArgs procedureListEventArgs)
        {
            // most components call this twice. We've had too many early exits based on "double calls" so block them all here
            if(_blockLinkUpdate) return;
            if (_accessor.IsDesignAccessor())
            {
                if (_accessor.procedureGUIDs.Count() == 0)
                    FillDesignSequenceListView();
            }
        }

        private bool SequenceGuidExists(string guid)
        {
            foreach (ListViewItem item in lvSequences.Items)
            {
                if (item == null) continue;
                if (item.Tag is string && (item.Tag as string) == guid)
                    return true;
            }
            return false;
        }

        public void UpdateButtonStates(TAListView lvProcedures)
        {
            if (lvProcedures == null) return;

            btnMoveUp.Enabled = iiAccessor.UpdateUpDownArrow(lvProcedures.Parent as Form,
                _accessor.SelectedProcedureGuid, _accessor, true);
            btnMoveDown.Enabled = iiAccessor.UpdateUpDownArrow(lvProcedures.Parent as Form,
                _accessor.SelectedProcedureGuid, _accessor, false);
            if (_accessor.IsInstAccessor() &&
                (_accessor.Startup.InstrumentState != ProcedureState.Pending))
            {
                this.btnClearAll.Enabled = false;
                this.btnOpenSequenceFromFile.Enabled = false;
            }
            else
            {
                this.btnClearAll.Enabled = _accessor.procedureGUIDs.Length != 0;
                this.btnOpenSequenceFromFile.Enabled = true;
            }

            iiAccessor accessor = iiAccessor.GetInstAccessor(null);
            bool enableStartButton = accessor != null && accessor.procedureGUIDs.Length > 0 &&
                                     (Equals(iiAccessor.GetActualStatusValue("StartButton"), 1) ||
                                      accessor.Startup.InstrumentState == ProcedureState.Pending);
            if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSetting))
            {
                enableStartButton = false;
            }
            btnStart.Enabled = enableStartButton;

            if (_accessor.Startup.InstrumentState != ProcedureState.Pending &&
                iiAccessor.IsRunningRunSelected(this, _accessor))
            {
                this.btnDelete.Enabled = false;
                this.btnInsert.Enabled = false;
            }
            else
            {
                this.btnDelete.Enabled = _accessor.procedureGUIDs.Length != 0;
                this.btnInsert.Enabled = _accessor.procedureGUIDs.Length != 0;
            }
            this.btnAppend.Enabled = _accessor.procedureGUIDs.Length != 0;
            this.btnSaveSequenceToFile.Enabled = _accessor.procedureGUIDs.Length != 0;
        }

        void linkLabel4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_accessor.IsDesignAccessor())
                _accessor = iiAccessor.GetInstAccessor(_accessor.Startup);
            GUIDChangedEventArgs args = new GUIDChangedEventArgs(_activeSeqName, _accessor.SelectedSequenceGuid);
            _activeSeqName = _accessor.SelectedSequenceGuid;
            this.ProcFormChanged.Invoke(_accessor, args);
            _accessor.AppendProcedure("", "ExperimentQueue");
            _accessor.LinkedTableView.UpdateDataRows(_accessor.LinkedTableView.UltraGrid1, _accessor.procedureGUIDs);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (_accessor != null) _accessor.SelectedSequenceChanged -= OnSelectedSequenceChanged;
            if (_designAccessor != null) _designAccessor.SelectedSequenceChanged -= OnSelectedSequenceChanged;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TASequenceViewForm));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.sequencesMenuScript = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuSequenceInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuLoadExisting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRemoveAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSlidingOrientation = new System.Windows.Forms.ToolStripMenuItem();
            this.SeqImages = new System.Windows.Forms.ImageList(this.components);
            this.timerSlide = new System.Windows.Forms.Timer(this.components);
            this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
            this.btnStart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnClearAll = new System.Windows.Forms.ToolStripButton();
            this.btnOpenSequenceFromFile = new System.Windows.Forms.ToolStripButton();
            this.btnSaveSequenceToFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAppend = new System.Windows.Forms.ToolStripButton();
            this.btnInsert = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMoveUp = new System.Windows.Forms.ToolStripButton();
            this.btnMoveDown = new System.Windows.Forms.ToolStripButton();
            this.tmActiveDotPanel = new System.Windows.Forms.Timer(this.components);
            this.clpDesignView = new CalroVex.UIComponents.TACollapsiblePanel();
            this.pnlProcedureListHolder = new System.Windows.Forms.Panel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.lblDesignView = new System.Windows.Forms.Label();
            this.lvSequences = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.picLoad = new System.Windows.Forms.PictureBox();
            this.picAdd = new System.Windows.Forms.PictureBox();
            this.clpRunningQueue = new CalroVex.UIComponents.TACollapsiblePanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.lblRunningQ = new System.Windows.Forms.Label();
            this.picSizingBar = new System.Windows.Forms.PictureBox();
            this.clpIncomplete = new CalroVex.UIComponents.TACollapsiblePanel();
            this.lblIncomplete = new System.Windows.Forms.Label();
            this.picSizingBar0 = new System.Windows.Forms.PictureBox();
            this.pnlSequenceList = new CalroVex.UIComponents.TAPanel();
            this.tmDeactiveDotPanel = new System.Windows.Forms.Timer(this.components);
            this.sequencesMenuScript.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.clpDesignView.SuspendLayout();
            this.pnlProcedureListHolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAdd)).BeginInit();
            this.clpRunningQueue.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSizingBar)).BeginInit();
            this.clpIncomplete.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSizingBar0)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ClearSequence");
            this.imageList1.Images.SetKeyName(1, "OpenSequenceFromFile");
            this.imageList1.Images.SetKeyName(2, "SaveSequenceToFile");
            this.imageList1.Images.SetKeyName(3, "AppendProcedure");
            this.imageList1.Images.SetKeyName(4, "InsertProcedure");
            this.imageList1.Images.SetKeyName(5, "table_delete.png");
            this.imageList1.Images.SetKeyName(6, "MoveUpProcedure");
            this.imageList1.Images.SetKeyName(7, "MoveDownProcedure");
            // 
            // sequencesMenuScript
            // 
            this.sequencesMenuScript.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuSequenceInfo,
            this.toolStripSeparator3,
            this.toolStripMenuItemAdd,
            this.toolStripMenuItemInsert,
            this.toolStripMenuLoadExisting,
            this.toolStripSeparator6,
            this.toolStripMenuItemCut,
            this.toolStripMenuItemCopy,
            this.toolStripMenuItemPaste,
            this.toolStripMenuItemRemove,
            this.toolStripMenuItemRemoveAll,
            this.toolStripMenuDelete,
            this.toolStripSeparator8,
            this.toolStripMenuItemSlidingOrientation});
            this.sequencesMenuScript.Name = "lvMenuStrip";
            resources.ApplyResources(this.sequencesMenuScript, "sequencesMenuScript");
            this.sequencesMenuScript.Opening += new System.ComponentModel.CancelEventHandler(this.OnMenuOpening);
            // 
            // toolStripMenuSequenceInfo
            // 
            this.toolStripMenuSequenceInfo.Image = ThermalResources.Properties.Resources.text_ok;
            this.toolStripMenuSequenceInfo.Name = "toolStripMenuSequenceInfo";
            resources.ApplyResources(this.toolStripMenuSequenceInfo, "toolStripMenuSequenceInfo");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripMenuItemAdd
            // 
            this.toolStripMenuItemAdd.Image = ThermalResources.Properties.Resources.row_add;
            this.toolStripMenuItemAdd.Name = "toolStripMenuItemAdd";
            resources.ApplyResources(this.toolStripMenuItemAdd, "toolStripMenuItemAdd");
            this.toolStripMenuItemAdd.Click += new System.EventHandler(this.OnAddSequence);
            // 
            // toolStripMenuItemInsert
            // 
            this.toolStripMenuItemInsert.Image = ThermalResources.Properties.Resources.column;
            this.toolStripMenuItemInsert.Name = "toolStripMenuItemInsert";
            resources.ApplyResources(this.toolStripMenuItemInsert, "toolStripMenuItemInsert");
            this.toolStripMenuItemInsert.Click += new System.EventHandler(this.OnInsertSequence);
            // 
            // toolStripMenuLoadExisting
            // 
            this.toolStripMenuLoadExisting.Image = ThermalResources.Properties.Resources.folder_out;
            this.toolStripMenuLoadExisting.Name = "toolStripMenuLoadExisting";
            resources.ApplyResources(this.toolStripMenuLoadExisting, "toolStripMenuLoadExisting");
            this.toolStripMenuLoadExisting.Click += new System.EventHandler(this.OnAddDesignSequenceFromFile);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripMenuItemCut
            // 
            this.toolStripMenuItemCut.Image = ThermalResources.Properties.Resources.cut;
            this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
            resources.ApplyResources(this.toolStripMenuItemCut, "toolStripMenuItemCut");
            this.toolStripMenuItemCut.Click += new System.EventHandler(this.OnCutSequence);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Image = ThermalResources.Properties.Resources.copy;
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
            this.toolStripMenuItemCopy.Click += new System.EventHandler(this.OnCopySequence);
            // 
            // toolStripMenuItemPaste
            // 
            this.toolStripMenuItemPaste.Image = ThermalResources.Properties.Resources.paste;
            this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
            resources.ApplyResources(this.toolStripMenuItemPaste, "toolStripMenuItemPaste");
            this.toolStripMenuItemPaste.Click += new System.EventHandler(this.OnPasteSequence);
            // 
            // toolStripMenuItemRemove
            // 
            this.toolStripMenuItemRemove.Image = ThermalResources.Properties.Resources.export2;
            this.toolStripMenuItemRemove.Name = "toolStripMenuItemRemove";
            resources.ApplyResources(this.toolStripMenuItemRemove, "toolStripMenuItemRemove");
            this.toolStripMenuItemRemove.Click += new System.EventHandler(this.OnRemoveSequence);
            // 
            // toolStripMenuItemRemoveAll
            // 
            this.toolStripMenuItemRemoveAll.Image = ThermalResources.Properties.Resources.document_plain_new1;
            this.toolStripMenuItemRemoveAll.Name = "toolStripMenuItemRemoveAll";
            resources.ApplyResources(this.toolStripMenuItemRemoveAll, "toolStripMenuItemRemoveAll");
            this.toolStripMenuItemRemoveAll.Click += new System.EventHandler(this.OnRemoveAllSequences);
            // 
            // toolStripMenuDelete
            // 
            this.toolStripMenuDelete.Image = ThermalResources.Properties.Resources.delete21;
            this.toolStripMenuDelete.Name = "toolStripMenuDelete";
            resources.ApplyResources(this.toolStripMenuDelete, "toolStripMenuDelete");
            this.toolStripMenuDelete.Click += new System.EventHandler(this.OnDeleteSequence);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // toolStripMenuItemSlidingOrientation
            // 
            this.toolStripMenuItemSlidingOrientation.Name = "toolStripMenuItemSlidingOrientation";
            resources.ApplyResources(this.toolStripMenuItemSlidingOrientation, "toolStripMenuItemSlidingOrientation");
            this.toolStripMenuItemSlidingOrientation.Click += new System.EventHandler(this.OnSequenceSlidingOrientationChanged);
            // 
            // SeqImages
            // 
            this.SeqImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SeqImages.ImageStream")));
            this.SeqImages.TransparentColor = System.Drawing.Color.Transparent;
            this.SeqImages.Images.SetKeyName(0, "selected");
            this.SeqImages.Images.SetKeyName(1, "empty");
            this.SeqImages.Images.SetKeyName(2, "notSelected");
            this.SeqImages.Images.SetKeyName(3, "scheduled");
            this.SeqImages.Images.SetKeyName(4, "scheduled-selected");
            // 
            // timerSlide
            // 
            this.timerSlide.Interval = 20;
            this.timerSlide.Tick += new System.EventHandler(this.OnTimer);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnStart,
            this.toolStripSeparator1,
            this.btnClearAll,
            this.btnOpenSequenceFromFile,
            this.btnSaveSequenceToFile,
            this.toolStripSeparator2,
            this.btnAppend,
            this.btnInsert,
            this.btnDelete,
            this.toolStripSeparator4,
            this.btnMoveUp,
            this.btnMoveDown});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnStart
            // 
            this.btnStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Image = ThermalResources.Properties.Resources.start1;
            this.btnStart.Name = "btnStart";
            this.btnStart.Tag = "btnStart";
            this.btnStart.Click += new System.EventHandler(this.OnClickButton);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnClearAll
            // 
            this.btnClearAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.Image = ThermalResources.Properties.Resources.document_plain_new1;
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Tag = "btnClearAll";
            this.btnClearAll.Click += new System.EventHandler(this.OnClickButton);
            // 
            // btnOpenSequenceFromFile
            // 
            this.btnOpenSequenceFromFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOpenSequenceFromFile.Image = ThermalResources.Properties.Resources.folder_out;
            resources.ApplyResources(this.btnOpenSequenceFromFile, "btnOpenSequenceFromFile");
            this.btnOpenSequenceFromFile.Name = "btnOpenSequenceFromFile";
            this.btnOpenSequenceFromFile.Tag = "btnOpenSequenceFromFile";
            this.btnOpenSequenceFromFile.Click += new System.EventHandler(this.OnClickButton);
            // 
            // btnSaveSequenceToFile
            // 
            this.btnSaveSequenceToFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSaveSequenceToFile, "btnSaveSequenceToFile");
            this.btnSaveSequenceToFile.Image = ThermalResources.Properties.Resources.disk_yellow;
            this.btnSaveSequenceToFile.Name = "btnSaveSequenceToFile";
            this.btnSaveSequenceToFile.Tag = "btnSaveSequenceToFile";
            this.btnSaveSequenceToFile.Click += new System.EventHandler(this.OnClickButton);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnAppend
            // 
            this.btnAppend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnAppend, "btnAppend");
            this.btnAppend.Image = ThermalResources.Properties.Resources.row_app;
            this.btnAppend.Name = "btnAppend";
            this.btnAppend.Tag = "btnAppend";
            this.btnAppend.Click += new System.EventHandler(this.OnClickButton);
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnInsert, "btnInsert");
            this.btnInsert.Image = ThermalResources.Properties.Resources.row_add;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Tag = "btnInsert";
            this.btnInsert.Click += new System.EventHandler(this.OnClickButton);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Image = ThermalResources.Properties.Resources.table_delete;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Tag = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.OnClickButton);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
            this.btnMoveUp.Image = ThermalResources.Properties.Resources.arrow_up_green1;
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Tag = "btnMoveUp";
            this.btnMoveUp.Click += new System.EventHandler(this.OnClickButton);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
            this.btnMoveDown.Image = ThermalResources.Properties.Resources.arrow_down_green1;
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Tag = "btnMoveDown";
            this.btnMoveDown.Click += new System.EventHandler(this.OnClickButton);
            // 
            // clpDesignView
            // 
            this.clpDesignView.Accelerator = 12;
            resources.ApplyResources(this.clpDesignView, "clpDesignView");
            this.clpDesignView.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.clpDesignView.BarFontColor = System.Drawing.SystemColors.ControlText;
            this.clpDesignView.BarHue = System.Drawing.Color.Empty;
            this.clpDesignView.CollapsedHeight = 22;
            this.clpDesignView.Controls.Add(this.pnlProcedureListHolder);
            this.clpDesignView.Controls.Add(this.lblDesignView);
            this.clpDesignView.Controls.Add(this.lvSequences);
            this.clpDesignView.Expanded = true;
            this.clpDesignView.HideEmbededExpandButton = true;
            this.clpDesignView.Name = "clpDesignView";
            this.clpDesignView.ParentControl = this;
            this.clpDesignView.SizingBar = null;
            this.clpDesignView.TitleBar = this.lblDesignView;
            this.clpDesignView.TitleBarBackgroundImageActive = ((System.Drawing.Image)(resources.GetObject("clpDesignView.TitleBarBackgroundImageActive")));
            this.clpDesignView.TitleBarBackgroundImageInactive = ((System.Drawing.Image)(resources.GetObject("clpDesignView.TitleBarBackgroundImageInactive")));
            this.clpDesignView.TitleBarCloseButtonImage = ThermalResources.Properties.Resources.DownArrows;
            this.clpDesignView.TitleBarOpenButtonImage = ThermalResources.Properties.Resources.UpArrows;
            this.clpDesignView.SizeChanged += new System.EventHandler(this.clpDesignView_SizeChanged);
            // 
            // pnlProcedureListHolder
            // 
            this.pnlProcedureListHolder.AllowDrop = true;
            resources.ApplyResources(this.pnlProcedureListHolder, "pnlProcedureListHolder");
            this.pnlProcedureListHolder.Controls.Add(this.linkLabel1);
            this.pnlProcedureListHolder.Controls.Add(this.linkLabel2);
            this.pnlProcedureListHolder.Cursor = System.Windows.Forms.Cursors.Default;
            this.pnlProcedureListHolder.Name = "pnlProcedureListHolder";
            this.pnlProcedureListHolder.Click += new System.EventHandler(this.pnlProcedureListHolder_Click);
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // linkLabel2
            // 
            resources.ApplyResources(this.linkLabel2, "linkLabel2");
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.TabStop = true;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // lblDesignView
            // 
            resources.ApplyResources(this.lblDesignView, "lblDesignView");
            this.lblDesignView.BackColor = System.Drawing.Color.Transparent;
            this.lblDesignView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblDesignView.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.lblDesignView.Name = "lblDesignView";
            this.lblDesignView.Tag = "up";
            this.lblDesignView.Click += new System.EventHandler(this.OnDesignViewExpClps);
            // 
            // lvSequences
            // 
            this.lvSequences.AutoArrange = false;
            this.lvSequences.BackColor = System.Drawing.SystemColors.Window;
            this.lvSequences.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvSequences.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvSequences.ContextMenuStrip = this.sequencesMenuScript;
            this.lvSequences.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSequences.HideSelection = false;
            resources.ApplyResources(this.lvSequences, "lvSequences");
            this.lvSequences.Name = "lvSequences";
            this.lvSequences.OwnerDraw = true;
            this.lvSequences.ShowItemToolTips = true;
            this.lvSequences.SmallImageList = this.SeqImages;
            this.lvSequences.UseCompatibleStateImageBehavior = false;
            this.lvSequences.View = System.Windows.Forms.View.Details;
            this.lvSequences.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.OnDrawSequenceListSubItem);
            this.lvSequences.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnSeqItemDrag);
            this.lvSequences.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnSeqDragDrop);
            this.lvSequences.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnSeqDragEnter);
            this.lvSequences.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownInSequenceList);
            this.lvSequences.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClickedOnSequenceList);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // picLoad
            // 
            this.picLoad.Image = ThermalResources.Properties.Resources.folder_out;
            resources.ApplyResources(this.picLoad, "picLoad");
            this.picLoad.Name = "picLoad";
            this.picLoad.TabStop = false;
            this.picLoad.Click += new System.EventHandler(this.OnAddDesignSequenceFromFile);
            // 
            // picAdd
            // 
            this.picAdd.Image = ThermalResources.Properties.Resources.row_app;
            resources.ApplyResources(this.picAdd, "picAdd");
            this.picAdd.Name = "picAdd";
            this.picAdd.TabStop = false;
            this.picAdd.Click += new System.EventHandler(this.OnAddSequence);
            // 
            // clpRunningQueue
            // 
            this.clpRunningQueue.Accelerator = 12;
            this.clpRunningQueue.BackColor = System.Drawing.Color.Transparent;
            this.clpRunningQueue.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.clpRunningQueue.BarFontColor = System.Drawing.SystemColors.ControlText;
            this.clpRunningQueue.BarHue = System.Drawing.Color.Empty;
            resources.ApplyResources(this.clpRunningQueue, "clpRunningQueue");
            this.clpRunningQueue.CollapsedHeight = 20;
            this.clpRunningQueue.Controls.Add(this.panel1);
            this.clpRunningQueue.Controls.Add(this.lblRunningQ);
            this.clpRunningQueue.Controls.Add(this.picSizingBar);
            this.clpRunningQueue.Expanded = true;
            this.clpRunningQueue.HideEmbededExpandButton = true;
            this.clpRunningQueue.Name = "clpRunningQueue";
            this.clpRunningQueue.ParentControl = this;
            this.clpRunningQueue.SizingBar = this.picSizingBar;
            this.clpRunningQueue.TitleBar = this.lblRunningQ;
            this.clpRunningQueue.TitleBarBackgroundImageActive = ((System.Drawing.Image)(resources.GetObject("clpRunningQueue.TitleBarBackgroundImageActive")));
            this.clpRunningQueue.TitleBarBackgroundImageInactive = ((System.Drawing.Image)(resources.GetObject("clpRunningQueue.TitleBarBackgroundImageInactive")));
            this.clpRunningQueue.TitleBarCloseButtonImage = ThermalResources.Properties.Resources.DownArrows;
            this.clpRunningQueue.TitleBarOpenButtonImage = ThermalResources.Properties.Resources.UpArrows;
            // 
            // panel1
            // 
            this.panel1.AllowDrop = true;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.linkLabel4);
            this.panel1.Cursor = System.Windows.Forms.Cursors.Default;
            this.panel1.Name = "panel1";
            // 
            // linkLabel4
            // 
            resources.ApplyResources(this.linkLabel4, "linkLabel4");
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.TabStop = true;
            this.linkLabel4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel4_LinkClicked);
            // 
            // lblRunningQ
            // 
            resources.ApplyResources(this.lblRunningQ, "lblRunningQ");
            this.lblRunningQ.BackColor = System.Drawing.Color.Transparent;
            this.lblRunningQ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblRunningQ.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.lblRunningQ.Name = "lblRunningQ";
            this.lblRunningQ.Tag = "up";
            // 
            // picSizingBar
            // 
            resources.ApplyResources(this.picSizingBar, "picSizingBar");
            this.picSizingBar.BackColor = System.Drawing.Color.Transparent;
            this.picSizingBar.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.picSizingBar.Name = "picSizingBar";
            this.picSizingBar.TabStop = false;
            // 
            // clpIncomplete
            // 
            this.clpIncomplete.Accelerator = 12;
            this.clpIncomplete.BackColor = System.Drawing.Color.Transparent;
            this.clpIncomplete.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.clpIncomplete.BarFontColor = System.Drawing.SystemColors.ControlText;
            this.clpIncomplete.BarHue = System.Drawing.Color.Empty;
            resources.ApplyResources(this.clpIncomplete, "clpIncomplete");
            this.clpIncomplete.CollapsedHeight = 20;
            this.clpIncomplete.Controls.Add(this.lblIncomplete);
            this.clpIncomplete.Controls.Add(this.picSizingBar0);
            this.clpIncomplete.Expanded = true;
            this.clpIncomplete.HideEmbededExpandButton = true;
            this.clpIncomplete.Name = "clpIncomplete";
            this.clpIncomplete.ParentControl = this;
            this.clpIncomplete.SizingBar = this.picSizingBar0;
            this.clpIncomplete.TitleBar = this.lblIncomplete;
            this.clpIncomplete.TitleBarBackgroundImageActive = ThermalResources.Properties.Resources.subtitleactive;
            this.clpIncomplete.TitleBarBackgroundImageInactive = ThermalResources.Properties.Resources.subtitleinactive;
            this.clpIncomplete.TitleBarCloseButtonImage = ThermalResources.Properties.Resources.DownArrows;
            this.clpIncomplete.TitleBarOpenButtonImage = ThermalResources.Properties.Resources.UpArrows;
            // 
            // lblIncomplete
            // 
            resources.ApplyResources(this.lblIncomplete, "lblIncomplete");
            this.lblIncomplete.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.lblIncomplete.Name = "lblIncomplete";
            this.lblIncomplete.Tag = "up";
            // 
            // picSizingBar0
            // 
            resources.ApplyResources(this.picSizingBar0, "picSizingBar0");
            this.picSizingBar0.BackColor = System.Drawing.Color.Transparent;
            this.picSizingBar0.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.picSizingBar0.Name = "picSizingBar0";
            this.picSizingBar0.TabStop = false;
            // 
            // pnlSequenceList
            // 
            resources.ApplyResources(this.pnlSequenceList, "pnlSequenceList");
            this.pnlSequenceList.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pnlSequenceList.BorderColor = System.Drawing.Color.Empty;
            this.pnlSequenceList.BorderWidth = 0;
            this.pnlSequenceList.CornerRadius = 10;
            this.pnlSequenceList.GradientBeginColor = System.Drawing.Color.BurlyWood;
            this.pnlSequenceList.GradientEndColor = System.Drawing.Color.WhiteSmoke;
            this.pnlSequenceList.Name = "pnlSequenceList";
            this.pnlSequenceList.ShadowOffset = 0;
            // 
            // TASequenceViewForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.clpDesignView);
            this.Controls.Add(this.clpRunningQueue);
            this.Controls.Add(this.clpIncomplete);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TASequenceViewForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.sequencesMenuScript.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.clpDesignView.ResumeLayout(false);
            this.pnlProcedureListHolder.ResumeLayout(false);
            this.pnlProcedureListHolder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAdd)).EndInit();
            this.clpRunningQueue.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSizingBar)).EndInit();
            this.clpIncomplete.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSizingBar0)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
        public System.Windows.Forms.ListView lvSequences;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ImageList SeqImages;
        private System.Windows.Forms.Panel pnlProcedureListHolder;
        private System.Windows.Forms.ContextMenuStrip sequencesMenuScript;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemInsert;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemove;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemoveAll;
        private CalroVex.UIComponents.TAPanel pnlSequenceList;
        private System.Windows.Forms.Timer timerSlide;
        public System.Windows.Forms.ToolStripButton btnStart;
        private CalroVex.Utils.ToolStripNoDrag toolStrip1;
        private CalroVex.UIComponents.TACollapsiblePanel clpIncomplete;
        private CalroVex.UIComponents.TACollapsiblePanel clpRunningQueue;
        private System.Windows.Forms.PictureBox picSizingBar;
        private CalroVex.UIComponents.TACollapsiblePanel clpDesignView;
        public System.Windows.Forms.ToolStripButton btnOpenSequenceFromFile;
        public System.Windows.Forms.ToolStripButton btnSaveSequenceToFile;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        public System.Windows.Forms.ToolStripButton btnAppend;
        public System.Windows.Forms.ToolStripButton btnInsert;
        public System.Windows.Forms.ToolStripButton btnDelete;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        public System.Windows.Forms.ToolStripButton btnMoveUp;
        public System.Windows.Forms.ToolStripButton btnMoveDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSlidingOrientation;
        private System.Windows.Forms.PictureBox picAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuLoadExisting;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuSequenceInfo;
        private System.Windows.Forms.PictureBox picLoad;
        internal System.Windows.Forms.Label lblRunningQ;
        internal System.Windows.Forms.Label lblDesignView;
        internal System.Windows.Forms.Label lblIncomplete;
        private System.Windows.Forms.Timer tmActiveDotPanel;
        private System.Windows.Forms.Timer tmDeactiveDotPanel;
        private System.Windows.Forms.PictureBox picSizingBar0;
        public System.Windows.Forms.ToolStripButton btnClearAll;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.LinkLabel linkLabel4;
    }
}
