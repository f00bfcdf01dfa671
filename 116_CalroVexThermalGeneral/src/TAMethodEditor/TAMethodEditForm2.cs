/*
 * Shows and edits the segment list of the selected procedure in lvSegments, with the mode and test
 * combo boxes and a hidden template-name box tied to TestInfo fields through TestInfoRpcDataLink.
 * The constructor can embed the form in a non-Form host, then hooks selection, content and
 * table-view events of both the instrument and design accessors; each handler reloads test info,
 * refills the combos, reselects the test matching the template name and refreshes the buttons.
 * Timer ticks poll the cursor so that lingering inside starts editing and leaving commits it
 * through OnEditing, and the text of btnEditing decides whether OnEditing applies or starts
 * editing. Dispose stops the timer, saves settings, closes the source form and unhooks events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex;
using CalroVex.UIComponents;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using ThermalResourceProperties = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.ThermalGeneral.TAMethodEditor
{
    public sealed partial class TAMethodEditForm : Form
    {
        /// <summary>
        /// Created by OnShowSourceSegments, reused until it is disposed, and closed in Dispose.
        /// </summary>
        internal TAMethodSourceForm segmentSourceForm;

        /// <summary>
        /// Cursor-inside state from the last timer tick; it starts true so a click on the edit
        /// button works before any tick, and OnEditing only starts editing while it is true.
        /// </summary>
        private bool enteredForm = true;
        /// <summary>
        /// Passed by ref to TAMethodForm.fillTestsCombo on every reload, so its value persists
        /// between reloads.
        /// </summary>
        private string lastMode = "";
        /// <summary>
        /// Counts ticks since the cursor last crossed the form border, and restarts when editing
        /// starts or after a commit on leaving.
        /// </summary>
        private int timerCount;

        /// <summary>
        /// The accessor must be stored on lvSegments first, because SubscribeEvents, the event
        /// handlers and updateButtons all read it from there.
        /// </summary>
        public TAMethodEditForm(Control parent, iiAccessor accessor)
        {
            InitializeComponent();

            lvSegments.Accessor = accessor;
            // Determine if the frm should be embedded within a Control.
            if (!(parent is Form))
            {
                /* Embed Create the Form as a child of parent.
                 * SetTopLevel(false) sets the Widnows API 'parent'. */
                this.SetTopLevel(false);
                // When the host is not a Form, the form becomes a borderless child control that
                // fills the host.
                this.Parent = parent;
                parent.Controls.Add(this);
                this.FormBorderStyle = FormBorderStyle.None;
                this.Dock = DockStyle.Fill;
                // Visible must be set last.
                this.Visible = true;
            }
            // Hooking runs after embedding so that the Parent chain already exists when
            // SubscribeEvents looks three levels up for a ProcedureInfoToolWindow.
            lvSegments.SubscribeEvents(accessor, this);
            SubscribeEvents(accessor);
            // These styles make the form paint double-buffered in WM_PAINT and repaint on resize.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Handles table-view edits; changes to any procedure other than the selected one are
        /// ignored.
        /// </summary>
        private void OnTableViewDataChanged(object sender, ProcedureContentChangedEventArgs e)
        {
            if (e.ProcGuid != lvSegments.Accessor.SelectedProcedureGuid)
            {
                return;
            }
            // Follows whichever accessor raised the event, so reloads read from that source.
            if (!object.Equals(lvSegments.Accessor, sender as iiAccessor))
                lvSegments.Accessor = sender as iiAccessor;
            iiAccessor a = lvSegments.Accessor;
            if (a != null)
            {
                // The reload order matters: test info first, so txTemplateName holds the current
                // name; then the combos are refilled; then the test entry whose text equals that
                // name is selected. FindStringExact returns -1 when there is no match, which
                // leaves no test selected.
                TestInfoRpcDataLink.GetAllDataFromAccessor(a, a.CurrentTestInfo, true);
                TAMethodForm.fillTestsCombo(cmbMode, ref lastMode, cmbTests, a);
                cmbTests.SelectedIndex = cmbTests.FindStringExact(a.GetInstString(txTemplateName.Text));
            }
            updateButtons();
        }

        /// <summary>
        /// Same reload as the other handlers, but with no procedure filter and no button refresh.
        /// </summary>
        private void accessor_ProcContentChanged(object sender, ProcedureContentChangedEventArgs e)
        {
            TestInfoRpcDataLink.GetAllDataFromAccessor(lvSegments.Accessor, lvSegments.Accessor.CurrentTestInfo, true);
            TAMethodForm.fillTestsCombo(cmbMode, ref lastMode, cmbTests, lvSegments.Accessor);
            cmbTests.SelectedIndex = cmbTests.FindStringExact(lvSegments.Accessor.GetInstString(txTemplateName.Text));
        }

        /// <summary>
        /// Editor(false) is the same call the Apply path uses, so switching procedures ends an open
        /// edit before the list is rebound.
        /// </summary>
        private void OnSelectedProcedureChanged(object sender, GUIDChangedEventArgs e)
        {
            if (lvSegments.Editing)
                lvSegments.Editor(false);
            if (!object.Equals(lvSegments.Accessor, sender as iiAccessor))
                lvSegments.Accessor = sender as iiAccessor;

            // An empty GUID means nothing is selected, so the list and all linked fields are
            // emptied.
            if (string.IsNullOrEmpty(e.currentGuid))
            {
                lvSegments.Items.Clear();
                TestInfoRpcDataLink.ClearAllData();
                updateButtons();
            }
            else
            {
                iiAccessor a = lvSegments.Accessor;
                if (a != null)
                {
                    TestInfoRpcDataLink.GetAllDataFromAccessor(a, a.CurrentTestInfo, true);
                    TAMethodForm.fillTestsCombo(cmbMode, ref lastMode, cmbTests, a);
                    cmbTests.SelectedIndex = cmbTests.FindStringExact(a.GetInstString(txTemplateName.Text));
                }
                updateButtons();
            }
        }

        /// <summary>
        /// Wired to Load. It replays a selection change from "" to the current GUID so the list
        /// fills as if the procedure had just been chosen, then reloads the test info fields.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            this.updateButtons();
            lvSegments.OnSelectedProcedureChanged(lvSegments.Accessor, new GUIDChangedEventArgs("", lvSegments.Accessor.SelectedProcedureGuid));
            TestInfoRpcDataLink.GetAllDataFromAccessor(lvSegments.Accessor, lvSegments.Accessor.CurrentTestInfo, true);
            TAMethodForm.fillTestsCombo(cmbMode, ref lastMode, cmbTests, lvSegments.Accessor);
            cmbTests.SelectedIndex = cmbTests.FindStringExact(lvSegments.Accessor.GetInstString(txTemplateName.Text));
        }

        /// <summary>
        /// When the hosting tool window is hidden while a modified method is being edited, editing
        /// ends the same way Apply ends it.
        /// </summary>
        private void TAMethodEditView_VisibleChanged(object sender, EventArgs e)
        {
            if (sender is ProcedureInfoToolWindow tw)
            {
                if (!tw.Visible && lvSegments.MethodModified && lvSegments.Editing)
                {
                    lvSegments.Editor(false);
                    updateButtons();
                }
            }
        }

        /// <summary>
        /// The button text encodes the state: the Apply text means editing is active, so the click
        /// commits; otherwise editing starts only when the cursor is inside the form and the
        /// template name is Common.Template.Custom, and any other template gets a warning instead.
        /// OnTimer also calls this method to toggle.
        /// </summary>
        internal void OnEditing(object sender, EventArgs e)
        {
            if (btnEditing.Text == ThermalResourceProperties.Apply)
            {
                lvSegments.Editor(false);
                // When online, an open running-method form that shows the same procedure as the
                // scheduled one is refreshed at once.
                if (!lvSegments.Accessor.Startup.InstOffline)
                {
                    TARunningMethodForm f = Application.OpenForms["TARunningMethodForm"] as TARunningMethodForm;
                    if (f != null && f.Visible && lvSegments.Accessor.ScheduledProcGuid == lvSegments.Accessor.selectedProcedureGuid)
                    {
                        // Since a running method now changes the method when the apply button is applied, we need to
                        // update the running method form right away as well...
                        f.UpdateList(lvSegments.Accessor);
                    }
                }
            }
            else if (enteredForm)
            {
                if (txTemplateName.Text == "Common.Template.Custom")
                {
                    lvSegments.Editor(true);
                    // Restarts the tick count, so the leave-detection in OnTimer counts from the
                    // moment editing began.
                    timerCount = 0;
                }
                else
                {
                    TAMessageBox.Show(this, ThermalResourceProperties.NotAllowed, ThermalResourceProperties.NotAllowTemplateEditing, MessageBoxIcon.Warning);
                }
            }
            this.updateButtons();
        }

        /// <summary>
        /// Crossing the border resets the count. Inside, post-increment means the check sees 0, 1,
        /// then 2, so editing starts on the third tick after entry. Outside, the check sees 0 to 5
        /// and passes at 6, the seventh tick. With the 200 ms interval set for timer1 that is about
        /// 0.6 s and 1.4 s.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            // We want it to toggle back when mouse leaving without clicking Apply.
            Point pt = Cursor.Position;
            // Both rectangles are converted to screen coordinates to compare them with
            // Cursor.Position.
            bool isEntered = this.RectangleToScreen(this.ClientRectangle).Contains(pt);
            bool onEditButton = this.RectangleToScreen(btnEditing.Bounds).Contains(pt);

            if (isEntered != enteredForm)
            {
                // Not to automatically go into editing mode when mouse cursor in the region temporarily.
                timerCount = 0;
                enteredForm = isEntered;
            }
            else if (enteredForm && timerCount++ >= 2 && !lvSegments.Editing)
            {
                // Hovering over the edit button does not auto-start editing, because a click while
                // editing would be taken as Apply.
                if (!onEditButton && txTemplateName.Text == "Common.Template.Custom")
                {
                    // No toggling while a validation error box is on screen.
                    if (!lvSegments.ErrorBoxShown)
                    {
                        OnEditing(btnEditing, EventArgs.Empty);
                        this.updateButtons();
                    }
                }
            }
            else if (!enteredForm && (timerCount++ > 5 && (!panel1.Visible || !lvSegments.Editing)))
            {
                // Leaving collapses the expanded mode/test line before committing.
                if (panel1.Visible)
                    OnExpand(btnExpand, EventArgs.Empty);
                // Commits only a non-empty list; the focus moves to the list after the commit.
                if (lvSegments.Editing && lvSegments.Items.Count > 0)
                {
                    if (!lvSegments.ErrorBoxShown)
                    {
                        OnEditing(btnEditing, EventArgs.Empty);   // Leaving. need to commit the changes.
                        timerCount = 0;
                        lvSegments.Focus();
                    }
                }
            }
            else if (!enteredForm && !lvSegments.ErrorBoxShown && timerCount > 5 && string.IsNullOrEmpty(lvSegments.ErrorString) && lvSegments.Items.Count > 0)
            {
                // Included error validation check not to commit changes as leaving if there is an error not to show the Message box again and again.
                OnEditing(btnEditing, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Show the TAMethodSourceForm, which allows choosing methods to add to the current method.
        /// </summary>
        private void OnShowSourceSegments(object sender, EventArgs e)
        {
            // While the source form is being created and placed, the wait cursor is shown.
            this.Cursor = Cursors.WaitCursor;
            // A closed modeless form is disposed, so in that case a new one is built; otherwise
            // the existing one is reused.
            if (segmentSourceForm == null || segmentSourceForm.IsDisposed)
            {
                segmentSourceForm = new TAMethodSourceForm(lvSegments.Accessor, lvSegments);
                segmentSourceForm.Show();
            }
            // Button bounds are relative to toolStrip1, so the button's bottom-right corner is
            // converted through the strip to place the source form just below it.
            Point srcLoc = new Point(btnAddSegments.Bounds.Right, btnAddSegments.Bounds.Bottom);
            segmentSourceForm.Location = toolStrip1.PointToScreen(srcLoc);
            segmentSourceForm.BringToFront();
            segmentSourceForm.Visible = true;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        ///  Expands the test type and mode combo boxes to use another line.
        /// </summary>
        private void OnExpand(object sender, EventArgs e)
        {
            // The arrow image for the new state is swapped in by updateButtons.
            panel1.Visible = !panel1.Visible;
            this.updateButtons();
        }

        // Handles both Mode and Test combo boxes.
        private void OnModeOrTestChanged(object sender, EventArgs e)
        {
            // For the test combo, its Tag list maps the selected index to a template name. That
            // name is written to txTemplateName and saved through that box's TemplateName field,
            // and editing is turned off when the name is not Common.Template.Custom.
            if (sender is ComboBox box && box.Name == "cmbTests")
            {
                if (cmbTests.Tag is TATemplateListSet set)
                {
                    this.txTemplateName.Text = set.items[cmbTests.SelectedIndex];
                }

                TestInfoRpcDataLink.ValidateAndSave(this.txTemplateName, false);
                if (txTemplateName.Text != "Common.Template.Custom" && lvSegments.Editing)
                    lvSegments.Editor(false);       // turn off editing
                this.updateButtons();
            }
            else
                TestInfoRpcDataLink.ValidateAndSave(sender as Control, false);
        }

        /// <summary>
        /// Always broadcasts a general content change for the selected procedure first. A second,
        /// field-specific broadcast follows: TestType when the sender is the test combo or
        /// txTemplateName (&amp;&amp; binds before ||), InstrumentMode when it is the mode combo.
        /// The second broadcast passes a path template plus the selected sequence and procedure
        /// GUIDs.
        /// </summary>
        private void OnSetServerDataCompleted(object sender, EventArgs e)
        {
            lvSegments.Accessor.InformProcedureContentChanged(this, "", lvSegments.Accessor.SelectedSequenceGuid,
                lvSegments.Accessor.SelectedProcedureGuid, null);
            var box = sender as ComboBox;
            var ctrl = sender as Control;
            if (ctrl != null && (box != null && box.Name == "cmbTests" || ctrl.Name == "txTemplateName"))
                lvSegments.Accessor.InformProcedureContentChanged(this, "Instrument.Sequences.{0}.Procedures.{1}.TestInfo.TestType",
                    lvSegments.Accessor.SelectedSequenceGuid, lvSegments.Accessor.SelectedProcedureGuid, null);
            else if (box != null && box.Name == "cmbMode")
                lvSegments.Accessor.InformProcedureContentChanged(
                this, "Instrument.Sequences.{0}.Procedures.{1}.TestInfo.InstrumentMode", lvSegments.Accessor.SelectedSequenceGuid, lvSegments.Accessor.SelectedProcedureGuid, null);
        }


        /// <summary>
        /// Reordering by drag is off whenever ChangeFieldsOnly is true, meaning the template name
        /// is not Common.Template.Custom.
        /// </summary>
        private void OnItemDrag(object sender, ItemDragEventArgs e)
        {
            if (ChangeFieldsOnly) return;
            lvSegments.DoDragDrop(lvSegments.SelectedItems, DragDropEffects.All);
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (ChangeFieldsOnly) return;
            TAMethodHelper.CallOnDragEnter(e, lvSegments);
        }

        /// <summary>
        /// The drop updates TheSegments, the list is rebuilt from it with layout suspended, and the
        /// method is flagged as modified.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            if (ChangeFieldsOnly) return;
            lvSegments.SuspendLayout();
            TAMethodHelper.CallOnDragDrop(e, lvSegments, lvSegments.Accessor, lvSegments.TheSegments);
            TAMethodHelper.FillSegmentList(lvSegments.TheSegments, lvSegments.methodModified, lvSegments.Editing,
                lvSegments.Accessor.Startup, lvSegments, lvSegments);
            lvSegments.ResumeLayout();
            lvSegments.MethodModified = true;
            this.updateButtons();
        }

        #region Utility functions

        /// <summary>
        /// Both the instrument and the design accessor come from the same Startup, so the form
        /// follows selection and content changes from either one, plus edits from their linked
        /// table views.
        /// </summary>
        private void SubscribeEvents(iiAccessor accessor)
        {
            iiAccessor ttmp = iiAccessor.GetInstAccessor(accessor.Startup);
            if (ttmp != null)
            {
                ttmp.SelectedProcedureChanged += OnSelectedProcedureChanged;
                ttmp.ProcContentChanged += accessor_ProcContentChanged;
                if (ttmp.LinkedTableView != null)
                    ttmp.LinkedTableView.TableViewDataChanged += OnTableViewDataChanged;
            }
            ttmp = iiAccessor.GetDesignAccessor(accessor.Startup);
            if (ttmp != null)
            {
                ttmp.SelectedProcedureChanged += OnSelectedProcedureChanged;
                ttmp.ProcContentChanged += accessor_ProcContentChanged;
                if (ttmp.LinkedTableView != null)
                    ttmp.LinkedTableView.TableViewDataChanged += OnTableViewDataChanged;
            }
            if (Parent?.Parent != null && Parent.Parent.Parent is ProcedureInfoToolWindow)
            {
                (Parent.Parent.Parent as ProcedureInfoToolWindow).VisibleChanged += TAMethodEditView_VisibleChanged;
            }
        }

        // Utility function to unsubscribe to events to prevent duplication of subscriptions.
        private void UnsubscribeEvents(iiAccessor accessor)
        {
            // Mirrors SubscribeEvents handler for handler so that every hook added there is
            // removed here.
            if (accessor != null)
            {
                iiAccessor ttmp = iiAccessor.GetInstAccessor(accessor.Startup);
                if (ttmp != null)
                {
                    ttmp.SelectedProcedureChanged -= OnSelectedProcedureChanged;
                    ttmp.ProcContentChanged -= accessor_ProcContentChanged;
                    if (ttmp.LinkedTableView != null)
                        ttmp.LinkedTableView.TableViewDataChanged -= OnTableViewDataChanged;
                }
                ttmp = iiAccessor.GetDesignAccessor(accessor.Startup);
                if (ttmp != null)
                {
                    ttmp.SelectedProcedureChanged -= OnSelectedProcedureChanged;
                    ttmp.ProcContentChanged -= accessor_ProcContentChanged;
                    if (ttmp.LinkedTableView != null)
                        ttmp.LinkedTableView.TableViewDataChanged -= OnTableViewDataChanged;
                }
            }
            if (Parent?.Parent != null && Parent.Parent.Parent is ProcedureInfoToolWindow)
            {
                (Parent.Parent.Parent as ProcedureInfoToolWindow).VisibleChanged -= TAMethodEditView_VisibleChanged;
            }
        }

        /// <summary>
        /// The button text and the add button's visibility follow Editing. While the instrument is
        /// not idle and the selected procedure is the scheduled one, editing is locked: the button
        /// shows Editing and is disabled. The combos are disabled only when the scheduled procedure
        /// is the current one and the instrument is not idle.
        /// </summary>
        private void updateButtons()
        {
            if (lvSegments.Editing)
            {
                btnEditing.Text = ThermalResourceProperties.Apply;
                btnAddSegments.Visible = true;
            }
            else
            {
                btnEditing.Text = ThermalResourceProperties.Editing;
                btnAddSegments.Visible = false;
            }
            if (lvSegments.Accessor.Startup.InstrumentState != ProcedureState.Idle &&
                lvSegments.Accessor.selectedProcedureGuid ==
                    lvSegments.Accessor.ScheduledProcGuid)
            {
                btnEditing.Text = ThermalResourceProperties.Editing;
                btnEditing.Enabled = false;
                btnAddSegments.Enabled = false;
            }
            else
            {
                btnEditing.Enabled = true;
                btnEditing.Text = lvSegments.Editing ? ThermalResourceProperties.Apply : ThermalResourceProperties.Editing;
                btnAddSegments.Enabled = !ChangeFieldsOnly;
            }

            bool updateEnable = lvSegments.Accessor.ScheduledProcedure != lvSegments.Accessor.CurrentProcedure ||
                                lvSegments.Accessor.Startup.InstrumentState == ProcedureState.Idle;
            cmbMode.Enabled = updateEnable;
            cmbTests.Enabled = updateEnable;
            btnExpand.Image = panel1.Visible
                ? ThermalResourceProperties.arrow_up_green1
                : ThermalResourceProperties.arrow_down_green1;
        }
        #endregion

        #region Form Closing / Disposing

        private void TAMethodEditForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void TAMethodEditForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// The saved settings include the form Location and ClientSize, which are bound to Settings
        /// with OnPropertyChanged, so the last size and position persist. The static editor
        /// reference on TATableViewForm is cleared last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            timer1.Enabled = false;
            CalroVex.ThermalGeneral.Properties.Settings.Default.Save();
            (lvSegments as ITATableViewEvents)?.UnhookTableViewEvent(null);
            if (segmentSourceForm != null)
            {
                segmentSourceForm.Close();
                segmentSourceForm = null;
            }
            UnsubscribeEvents(lvSegments.Accessor);
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            TATableViewForm.MethodEditorForm = null;
        }

        #endregion
    }
}
