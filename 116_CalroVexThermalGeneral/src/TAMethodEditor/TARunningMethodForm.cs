/*
 * Shows the segments of the procedure scheduled on an instrument, marks which segment is running
 * and which are done, and lets a permitted user reorder or add segments while it runs. The
 * constructor subscribes to the accessor's scheduled-procedure event and, when the instrument is
 * online, to two status data sets. Those handlers, the Shown event and the button handlers all
 * follow the same path: reload the procedure, rebuild lvSegments through
 * TAMethodHelper.FillSegmentList, reapply the running and completed icons with
 * SetRunningStatusItem, then refresh the toolbar. lvSegments holds the shared editing state:
 * Editing, TheSegments and methodModified. Dispose removes every subscription the constructor
 * made.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using CalroVex.UIComponents;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.ThermalGeneral.TAMethodEditor
{
    /// <summary>
    /// A borderless form that is docked to fill its parent; when a parent control is given, it is
    /// embedded in that control as a child.
    /// </summary>
    public sealed class TARunningMethodForm : Form
    {
        /// <summary>
        /// Supplies the instrument state, the scheduled procedure and its segments, and the Startup
        /// object that the remote calls use.
        /// </summary>
        iiAccessor accessor = null;
        /// <summary>
        /// Both data sets are kept only so that Dispose can detach its handlers; each stays null
        /// when the instrument is offline or the lookup fails.
        /// </summary>
        TADataSet<string> currentSegmentIdSet = null;
        TADataSet<string> procedureStatusSet = null;

        const bool editingMode = false;
        const bool methodModified = false;

        /// <summary>
        /// At most one source form is tracked: a new Add Segments click closes the previous one,
        /// and Dispose closes it as well.
        /// </summary>
        internal TAMethodSourceForm segmentSourceForm = null;

        internal TAMethodSourceForm SegmentSourceForm
        {
            get { return segmentSourceForm; }
            set { segmentSourceForm = value; }
        }
        private System.Windows.Forms.ToolStrip toolStrip1;

        #region Properties

        public ErrorProvider ErrorProvider
        {
            get { return errorProvider1; }
        }

        public iiAccessor Accessor
        {
            get { return this.accessor; }
        }

        /// <summary>
        /// This always returns false because editingMode is a constant; the live edit state is
        /// lvSegments.Editing.
        /// </summary>
        public bool EditingMode
        {
            get { return editingMode; }
        }
        #endregion

        #region Public members
        /// <summary>
        /// Holds whatever accessor.GetProcedure last returned in OnFormShown,
        /// OnScheduledProcedureChanged or btnCancel_Click.
        /// </summary>
        public object Procedure
        {
            get;
            set;
        }

        public Form MainForm
        {
            get;
            set;
        } // property MainForm
        #endregion //Public members

        #region Constructor

        /// <summary>
        /// InitializeComponent has to run before lvSegments is touched, because it creates the list
        /// view and the toolbar buttons.
        /// </summary>
        public TARunningMethodForm(Control parent, Form mainForm, iiAccessor accessor)
        {
            this.MainForm = mainForm;
            this.accessor = accessor;

            InitializeComponent();

            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            if (parent != null)
            {
                // A Form has to stop being top-level before it can go into another control's
                // Controls collection; WinForms throws an exception otherwise.
                this.SetTopLevel(false);
                parent.Controls.Add(this);
            }
            Dock = System.Windows.Forms.DockStyle.Fill;

            lvSegments.Accessor = accessor;
            this.Visible = true;

            // The subscription is removed in Dispose.
            accessor.ScheduledProcedureGuidChanged += new iiAccessor.ScheduledProcedureChanged(OnScheduledProcedureChanged);
            lvSegments.SelectedIndexChanged += new System.EventHandler(this.lvSegments_SelectedIndexChanged);
            lvSegments.HideSelection = true;
            lvSegments.UseRowCursor = false;

            // When the instrument is offline, no status data sets are hooked, so the running
            // segment changes only through the other handlers.
            if (!accessor.Startup.InstOffline)
            {
                FieldInfo field = iiAccessor.StatusBlock.GetType().GetField("StatusParameters");
                object statusParameters = field.GetValue(iiAccessor.StatusBlock);
                object pair = iiAccessor.GetObjectField("CurrentSegmentId", statusParameters);
                // The segment-id handler is attached only if the status field is a
                // TADataSet<string>; any other type leaves currentSegmentIdSet null.
                if (pair is TADataSet<string>)
                {
                    (pair as TADataSet<string>).Name = "CurrentSegmentId";
                    (pair as TADataSet<string>).ValueChanged += OnCurrentSegmentIdChanged;
                    currentSegmentIdSet = pair as TADataSet<string>;
                }

                TADataSet<string> pair1 = iiAccessor.GetObjectField("ProcedureStatus", iiAccessor.StatusBlockParameters) as TADataSet<string>;
                if (pair1 != null)
                {
                    pair1.Name = "ProcedureStatus";
                    pair1.ValueChanged += procStatus_ValueChanged;
                    procedureStatusSet = pair1;
                }

            }
        }
        /// <summary>
        /// Handles the case where the procedure status leaves "Common.Procedure.State.Test" while
        /// the list is being edited. It calls OnEditing, which toggles Editor(!Editing), so edit
        /// mode is switched off. Example: old value Test, new value anything else, Editing true, so
        /// the list calls Editor(false).
        /// </summary>
        void procStatus_ValueChanged(object sender, TADataSet<string>.DataSetValueChangedEventArgs e)
        {
            if (e.DataSet.Name == "ProcedureStatus" && e.OldValue == "Common.Procedure.State.Test" && e.NewValue != "Common.Procedure.State.Test")
                if (lvSegments.Editing)
                    OnEditing(btnEditing, EventArgs.Empty);
        }




        #endregion

        #region Events

        /// <summary>
        /// Column 1 takes the width that column 0 leaves: a client width of 400 with column 0 at
        /// 120 gives 280. The list is filled only when a scheduled sequence exists, there is at
        /// least one procedure GUID, and the instrument is not IDLE.
        /// </summary>
        void OnFormShown(object sender, EventArgs e)
        {
            lvSegments.Columns[1].Width = lvSegments.ClientRectangle.Width -
                lvSegments.Columns[0].Width;

            if (accessor.ScheduledSequence != null &&
                accessor.procedureGUIDs.Length != 0 &&
                accessor.Startup.InstrumentState != ProcedureState.IDLE)
            {
                Procedure = accessor.GetProcedure(accessor.ScheduledProcGuid, accessor.ScheduledSequence, false);
                TAMethodHelper.FillSegmentList(accessor.ScheduledSegments, false, false, accessor.Startup, lvSegments, lvSegments);
                SetRunningStatusItem(iiAccessor.RunningSegmentID);
            }

            updateButtons();
        }

        /// <summary>
        /// Runs on every change of the running segment id. It calls UpdateButtonsStates, not
        /// updateButtons, so only the Enabled flags change and the button texts and visibility do
        /// not.
        /// </summary>
        void OnCurrentSegmentIdChanged(object sender, TADataSet<string>.DataSetValueChangedEventArgs e)
        {
            SetRunningStatusItem(e.NewValue.ToString(CultureInfo.InvariantCulture));
            UpdateButtonsStates();
        }

        // update segment list
        public void UpdateList(iiAccessor accessorIn)
        {
            // Fill the segment display
            TAMethodHelper.FillSegmentList(accessorIn.ScheduledSegments, false, false, accessorIn.Startup, lvSegments, lvSegments);
            SetRunningStatusItem(iiAccessor.RunningSegmentID);

            updateButtons();
        }

        /// <summary>
        /// Reacts only when this accessor is an instrument accessor whose selected sequence is
        /// "ExperimentQueue", and ignores an empty new GUID.
        /// </summary>
        void OnScheduledProcedureChanged(object sender, GUIDChangedEventArgs e)
        {
            if (accessor == sender as iiAccessor)
                accessor = sender as iiAccessor;

            if (accessor != null && (!accessor.IsInstAccessor() || accessor.SelectedSequenceGuid != "ExperimentQueue"))
                return;

            if (String.IsNullOrEmpty(e.currentGuid))
                return;

            if (accessor != null)
            {
                Procedure = accessor.GetProcedure(e.currentGuid, accessor.CurrentSequence, true);

                TAMethodHelper.FillSegmentList(accessor.ScheduledSegments, false, false, accessor.Startup, lvSegments, lvSegments);
            }

            SetRunningStatusItem(iiAccessor.RunningSegmentID);

            updateButtons();
        }


        void lvSegments_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            updateButtons();
        }

        /// <summary>
        /// The same handler serves the Edit/Apply button, double-click and procStatus_ValueChanged,
        /// and each call flips the edit mode. Icons and buttons are then reapplied for the new
        /// mode.
        /// </summary>
        internal void OnEditing(object sender, EventArgs e)
        {
            lvSegments.Editor(!lvSegments.Editing);
            SetRunningStatusItem(iiAccessor.RunningSegmentID);
            updateButtons();
        }

        /// <summary>
        /// Toggles edit mode through OnEditing, but does nothing in these cases: no running segment
        /// id; the first row is the running segment and the instrument is PAUSED; the instrument is
        /// IDLE or STANDBY; or a Guardian exists and the current user lacks
        /// ModifyRunningMethodSetting.
        /// </summary>
        void OnMouseDubleClickSegmentList(object sender, MouseEventArgs e)
        {
            // Takes the Id of the first row, or the empty string when the list is empty.
            string guid = lvSegments.Items.Count > 0 ? iiAccessor.GetObjectProperty("Id", lvSegments.Items[0].Tag) as string : string.Empty;
            if (string.IsNullOrEmpty(iiAccessor.RunningSegmentID) ||
                guid == iiAccessor.RunningSegmentID &&
                accessor.Startup.InstrumentState == ProcedureState.PAUSED)
                return;

            if (accessor.Startup.InstrumentState == ProcedureState.IDLE ||
                accessor.Startup.InstrumentState == ProcedureState.STANDBY)
                return;


            if (CalroVex.Utils.MainApp.App.Guardian != null
                && !CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSetting))
                return;
            
            OnEditing(btnEditing, EventArgs.Empty);
        }
        /// <summary>
        /// Keeps column 1 filling whatever width column 0 leaves after each resize.
        /// </summary>
        void OnSizeChanged(object sender, EventArgs e)
        {
            lvSegments.Columns[1].Width = lvSegments.ClientRectangle.Width -
                lvSegments.Columns[0].Width;
        }

        /// <summary>
        /// Acts only while the instrument is RUNNING. With a scheduled GUID of "abc", the call
        /// becomes "Instrument.Sequences.ExperimentQueue.Procedures.abc.Run.NextSegment", sent
        /// through TAXmlRpcProxyBase with accessor.Startup.
        /// </summary>
        void OnGotoNextSegment(object sender, EventArgs e)
        {

            if (accessor.Startup.InstrumentState == ProcedureState.RUNNING)
            {
                string methodCall = string.Format("Instrument.Sequences.ExperimentQueue.Procedures.{0}.Run.NextSegment", accessor.ScheduledProcGuid);
                TAXmlRpcProxyBase.CallRemoteMethod(methodCall, accessor.Startup);
            }

        }

        private void btnAddSegments_Click(object sender, EventArgs e)
        {

            // Each click closes the previous source form and creates a new one.
            if (segmentSourceForm != null && !segmentSourceForm.IsDisposed)
                segmentSourceForm.Close();
            // The source form is built on the instrument accessor and is given lvSegments as its
            // target list.
            segmentSourceForm = new TAMethodSourceForm(iiAccessor.GetInstAccessor(accessor.Startup), lvSegments);
            segmentSourceForm.Show();

            // Places the form at the button's bottom-right corner in screen coordinates. If it
            // would pass the right edge of the primary screen, it moves left by the button's right
            // edge plus its own width. Example: X 1800, width 300, screen 1920, button right 200
            // gives 1800-200-300 = 1300.
            Point p = toolStrip1.PointToScreen(new Point(btnAddSegments.Bounds.Right, btnAddSegments.Bounds.Bottom));
            if (p.X + segmentSourceForm.Width > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width)
                p = new Point(p.X - btnAddSegments.Bounds.Right - segmentSourceForm.Width, p.Y);
            segmentSourceForm.Location = p;
            segmentSourceForm.BringToFront();
        }

        /// <summary>
        /// A row at or above the running segment's index can be dragged only while Ctrl is held.
        /// Only the dragged row is checked, yet every selected row is passed to DoDragDrop.
        /// </summary>
        private void lvSegments_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item is ListViewItem)
            {
                ListViewItem item = e.Item as ListViewItem;
                if (item.Index <= lvSegments.getRunningSegmentIndex() &&
                    !((Control.ModifierKeys & Keys.Control) == Keys.Control))
                    return;
            }

            lvSegments.DoDragDrop(lvSegments.SelectedItems, DragDropEffects.All);
        }

        private void lvSegments_DragEnter(object sender, DragEventArgs e)
        {
            TAMethodHelper.CallOnDragEnter(e, lvSegments);
        }

        /// <summary>
        /// A drop onto a row at or above the running segment is refused with a message box and
        /// DragDropEffects.None. A drop onto empty space, where hitItem is null, is accepted.
        /// </summary>
        private void lvSegments_DragDrop(object sender, DragEventArgs e)
        {
            Point point = lvSegments.PointToClient(new Point(e.X, e.Y));
            ListViewItem hitItem = lvSegments.GetItemAt(point.X, point.Y);
            if (hitItem != null && hitItem.Index <= lvSegments.getRunningSegmentIndex())
            {
                CalroVex.Utils.TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, global::CalroVex.ThermalResources.Properties.Resources.NotAllowed, global::CalroVex.ThermalResources.Properties.Resources.NotAllowDropSegment, MessageBoxIcon.Hand);
                e.Effect = DragDropEffects.None;

                return;
            }

            // Layout is suspended while TheSegments is changed and the rows are rebuilt, then
            // resumed once.
            this.lvSegments.SuspendLayout();

            TAMethodHelper.CallOnDragDrop(e, this.lvSegments, this.lvSegments.Accessor, this.lvSegments.TheSegments);

            // The rows are rebuilt from lvSegments.TheSegments using the methodModified value from
            // before this drop; the flag is set to true only afterwards.
            TAMethodHelper.FillSegmentList(lvSegments.TheSegments, lvSegments.methodModified, lvSegments.Editing, lvSegments.Accessor.Startup, this.lvSegments, lvSegments);

            lvSegments.ResumeLayout();

            lvSegments.methodModified = true;
            SetRunningStatusItem(iiAccessor.RunningSegmentID);
            updateButtons();
        }

        /// <summary>
        /// Leaves edit mode by setting Editing directly instead of calling Editor, turns off
        /// dropping, and clears the edit controls. It then rebuilds the rows from
        /// accessor.ScheduledSegments, so rows reordered or added in the list are replaced by the
        /// scheduled ones.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            lvSegments.Editing = false;
            lvSegments.AllowDrop = false;
            TAMethodHelper.DeleteAllControlsFromEditSpace(lvSegments, lvSegments);
            // Get the current procedure
            Procedure = accessor.GetProcedure(accessor.ScheduledProcGuid, accessor.ScheduledSequence, true);
            TAMethodHelper.FillSegmentList(accessor.ScheduledSegments, false, false, accessor.Startup, lvSegments, lvSegments);
            SetRunningStatusItem(iiAccessor.RunningSegmentID);

            UpdateRunningState();
        }


        private void btnShowInProcedureView_Click(object sender, EventArgs e)
        {
            // Always jumps to the first procedure guid. Does nothing if procedureGUIDs is empty.
            if (accessor.procedureGUIDs.Length == 0)
                return;
            iiAccessor.GotoProcedureInExperimentView("ExperimentQueue", accessor.procedureGUIDs[0], accessor);

        }
        #endregion Events

        #region panel method

        /// <summary>
        /// Sets text and visibility from the edit mode, then applies the permission override.
        /// UpdateButtonsStates runs last, so its Enabled values are the final ones.
        /// </summary>
        internal void updateButtons()
        {

            if (lvSegments.Editing)
            {
                btnEditing.Text = global::CalroVex.ThermalResources.Properties.Resources.Apply;
                btnAddSegments.Visible = true;
                btnCancel.Visible = true;
            }
            else
            {
                btnEditing.Text = global::CalroVex.ThermalResources.Properties.Resources.EditingText;

                btnAddSegments.Visible = false;
                btnCancel.Visible = false;
            }
            
            if ((CalroVex.Utils.MainApp.App.Guardian != null &&
                !CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSetting)))
            {
                btnEditing.Text = global::CalroVex.ThermalResources.Properties.Resources.Edit;
                btnEditing.Enabled = false;
                btnAddSegments.Visible = false;
                btnCancel.Visible = false;
            }

            UpdateButtonsStates();
        }

        /// <summary>
        /// The rows are rebuilt only while the instrument is RUNNING, and the current Editing flag
        /// is passed along; in any other state only the buttons are refreshed.
        /// </summary>
        public void UpdateRunningState()
        {
            // When instrument started, re-gen the list to show state
            if (accessor.Startup.InstrumentState == ProcedureState.RUNNING)
            {
                TAMethodHelper.FillSegmentList(accessor.ScheduledSegments, false,
                    lvSegments.Editing, accessor.Startup, lvSegments, lvSegments);
                SetRunningStatusItem(iiAccessor.RunningSegmentID);
            }
            updateButtons();

        }

        /// <summary>
        /// Set running status item.
        /// </summary>
        /// <param name="segmentRunning">A running segment id.</param>
        /// <remarks>
        /// If the segment is running, it will be selected. The items before it
        /// get the completed imageKey.
        /// </remarks>
        public void SetRunningStatusItem(string segmentRunning)
        {
            // A null or empty id returns at once and leaves the existing icons unchanged.
            if (String.IsNullOrEmpty(segmentRunning))
                return;

            // Could be in the process of destruction, which will cause lvSegments to be null
            if (lvSegments != null)
            {
                bool bPastRunningItem = false;
                // Walks from the bottom row up, so every row above the running one is reached
                // after it and gets "completed". Example: five rows, running id at index 2, state
                // RUNNING gives rows 4 and 3 no icon, row 2 "running" and selected, rows 1 and 0
                // "completed". When STOPPED, every tagged row is "completed"; when IDLE, none has
                // an icon.
                for (int i = lvSegments.Items.Count - 1; i >= 0; i--)
                {
                    if (lvSegments.Items[i].Tag != null)
                    {
                        string Id = "";
                        // If the Id cannot be read, it stays empty and the row is treated as not
                        // running.
                        try
                        {
                            Id = (string)iiAccessor.GetObjectProperty("Id", lvSegments.Items[i].Tag);
                        }
                        catch { }
                        if (Id == segmentRunning &&
                            accessor.Startup.InstrumentState != ProcedureState.STOPPED &&
                            accessor.Startup.InstrumentState != ProcedureState.IDLE)
                        {
                            lvSegments.Items[i].ImageKey = "running";
                            lvSegments.Items[i].Selected = true;
                            bPastRunningItem = true;
                        }
                        else
                        {
                            if (bPastRunningItem || accessor.Startup.InstrumentState == ProcedureState.STOPPED)
                                lvSegments.Items[i].ImageKey = "completed";
                            else
                                lvSegments.Items[i].ImageKey = "";
                        }


                    }
                    else
                        lvSegments.Items[i].ImageKey = "";
                }
            }
        }

        /// <summary>
        /// If a Guardian exists and the user lacks ModifyRunningMethodSetting, four buttons are
        /// disabled. Otherwise the state decides: the procedure view is enabled unless IDLE, next
        /// segment only when RUNNING and not editing, editing only when RUNNING, and add only while
        /// editing. btnCancel is never changed here.
        /// </summary>
        public void UpdateButtonsStates()
        {
            if ((CalroVex.Utils.MainApp.App.Guardian != null &&
                !CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSetting)))
            {
                btnShowInProcedureView.Enabled = false;
                buttonGoToNext.Enabled = false;
                btnEditing.Enabled = false;
                btnAddSegments.Enabled = false;
            }
            else
            {
                btnShowInProcedureView.Enabled = accessor.Startup.InstrumentState != ProcedureState.IDLE;
                buttonGoToNext.Enabled = accessor.Startup.InstrumentState == ProcedureState.RUNNING && !lvSegments.Editing;
                btnEditing.Enabled = accessor.Startup.InstrumentState == ProcedureState.RUNNING;
                btnAddSegments.Enabled = lvSegments.Editing;
            }

        }
        #endregion

        /// <summary>
        /// The source form is closed on both the disposing and finalizer paths. Handlers are
        /// removed only when disposing; removing a new delegate works because delegates compare
        /// equal by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (segmentSourceForm != null)
            {
                segmentSourceForm.Close();
                segmentSourceForm = null;
            }

            if (disposing)
            {
                if (accessor != null)
                    accessor.ScheduledProcedureGuidChanged -= new iiAccessor.ScheduledProcedureChanged(OnScheduledProcedureChanged);
                if (currentSegmentIdSet != null)
                    currentSegmentIdSet.ValueChanged -= OnCurrentSegmentIdChanged;
                if (procedureStatusSet != null)
                    procedureStatusSet.ValueChanged -= procStatus_ValueChanged;
            }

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TARunningMethodForm));
            System.Drawing.StringFormat data1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat data2 = new System.Drawing.StringFormat();
            ListViewColumnSorter listViewColumnSorter = new ListViewColumnSorter();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnShowInProcedureView = new System.Windows.Forms.ToolStripButton();
            this.buttonGoToNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnEditing = new System.Windows.Forms.ToolStripButton();
            this.btnAddSegments = new System.Windows.Forms.ToolStripButton();
            this.btnCancel = new System.Windows.Forms.ToolStripButton();
            this.SegmentImages = new System.Windows.Forms.ImageList(this.components);
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.lvSegments = new TAMethodEditListView();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            //
            // toolStrip1
            //
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnShowInProcedureView,
            this.buttonGoToNext,
            this.toolStripSeparator3,
            this.btnEditing,
            this.btnAddSegments,
            this.btnCancel});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            //
            // btnShowInProcedureView
            //
            this.btnShowInProcedureView.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnShowInProcedureView, "btnShowInProcedureView");
            this.btnShowInProcedureView.Name = "btnShowInProcedureView";
            this.btnShowInProcedureView.Tag = "ThermalGotoSegmentNumber";
            this.btnShowInProcedureView.Click += new System.EventHandler(this.btnShowInProcedureView_Click);
            //
            // buttonGoToNext
            //
            this.buttonGoToNext.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonGoToNext.Image = global::CalroVex.ThermalResources.Properties.Resources.arrow_down_green1;
            resources.ApplyResources(this.buttonGoToNext, "buttonGoToNext");
            this.buttonGoToNext.Name = "buttonGoToNext";
            this.buttonGoToNext.Tag = "ThermalGotoNextSegment";
            this.buttonGoToNext.Click += new System.EventHandler(this.OnGotoNextSegment);
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            //
            // btnEditing
            //
            this.btnEditing.Image = global::CalroVex.ThermalResources.Properties.Resources.experiment_edit;
            resources.ApplyResources(this.btnEditing, "btnEditing");
            this.btnEditing.Name = "btnEditing";
            this.btnEditing.Click += new System.EventHandler(this.OnEditing);
            //
            // btnAddSegments
            //
            resources.ApplyResources(this.btnAddSegments, "btnAddSegments");
            this.btnAddSegments.Name = "btnAddSegments";
            this.btnAddSegments.Click += new System.EventHandler(this.btnAddSegments_Click);
            //
            // btnCancel
            //
            this.btnCancel.Alignment = ToolStripItemAlignment.Right;
            this.btnCancel.Image = global::CalroVex.ThermalResources.Properties.Resources.delete21;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // SegmentImages
            //
            this.SegmentImages.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("SegmentImages.ImageStream"));
            this.SegmentImages.TransparentColor = System.Drawing.Color.Transparent;
            this.SegmentImages.Images.SetKeyName(0, "DataStorage");
            this.SegmentImages.Images.SetKeyName(1, "AirCool");
            this.SegmentImages.Images.SetKeyName(2, "HubEvent1");
            this.SegmentImages.Images.SetKeyName(3, "Equilibrate");
            this.SegmentImages.Images.SetKeyName(4, "GasFlowRate");
            this.SegmentImages.Images.SetKeyName(5, "HeaterPID");
            this.SegmentImages.Images.SetKeyName(6, "InitialTemperature");
            this.SegmentImages.Images.SetKeyName(7, "Isothermal");
            this.SegmentImages.Images.SetKeyName(8, "Jump");
            this.SegmentImages.Images.SetKeyName(9, "ModulateTemperature");
            this.SegmentImages.Images.SetKeyName(10, "Ramp");
            this.SegmentImages.Images.SetKeyName(11, "LnpControl");
            this.SegmentImages.Images.SetKeyName(12, "DataMark");
            this.SegmentImages.Images.SetKeyName(13, "Repeat");
            this.SegmentImages.Images.SetKeyName(14, "ACHeater");
            this.SegmentImages.Images.SetKeyName(15, "RepeatUntil");
            this.SegmentImages.Images.SetKeyName(16, "GasSelection");
            this.SegmentImages.Images.SetKeyName(17, "AbortNext");
            this.SegmentImages.Images.SetKeyName(18, "Step");
            this.SegmentImages.Images.SetKeyName(19, "DataCollectionRate");
            this.SegmentImages.Images.SetKeyName(20, "Park");
            this.SegmentImages.Images.SetKeyName(21, "FixedPower");
            this.SegmentImages.Images.SetKeyName(22, "FixedPwm");
            this.SegmentImages.Images.SetKeyName(23, "Standby");
            this.SegmentImages.Images.SetKeyName(24, "LidControl");
            this.SegmentImages.Images.SetKeyName(25, "LoadPan");
            this.SegmentImages.Images.SetKeyName(26, "UnloadPan");
            this.SegmentImages.Images.SetKeyName(27, "MarkEnd");
            this.SegmentImages.Images.SetKeyName(28, "IncrementTemperature");
            this.SegmentImages.Images.SetKeyName(29, "ZeroHeatFlow");
            this.SegmentImages.Images.SetKeyName(30, "FillLNP");
            this.SegmentImages.Images.SetKeyName(31, "Delay");
            this.SegmentImages.Images.SetKeyName(32, "Output24V");
            this.SegmentImages.Images.SetKeyName(33, "Hub");
            this.SegmentImages.Images.SetKeyName(34, "running");
            this.SegmentImages.Images.SetKeyName(35, "completed");
            this.SegmentImages.Images.SetKeyName(36, "electromagnet");
            this.SegmentImages.Images.SetKeyName(37, "balanceflowrate");
            this.SegmentImages.Images.SetKeyName(38, "hiresramp");
            this.SegmentImages.Images.SetKeyName(39, "hiressensitivity");
            this.SegmentImages.Images.SetKeyName(40, "HubEvent2");
            this.SegmentImages.Images.SetKeyName(41, "BlendGas");
            this.SegmentImages.Images.SetKeyName(42, "RampGasBlend");
            this.SegmentImages.Images.SetKeyName(43, "StepGasBlend");
            this.SegmentImages.Images.SetKeyName(44, "IncrementGasBlend");
            //
            // errorProvider1
            //
            this.errorProvider1.ContainerControl = this;
            //
            // lvSegments
            //
            this.lvSegments.Accessor = null;
            this.lvSegments.AlterColor = System.Drawing.Color.Linen;
            this.lvSegments.BoundedProcedure = null;
            this.lvSegments.Column0ExtraPoints = 11;
            resources.ApplyResources(this.lvSegments, "lvSegments");
            this.lvSegments.Editing = false;
            this.lvSegments.ErrorBoxShown = false;
            this.lvSegments.ErrorString = null;
            this.lvSegments.FullRowSelect = true;
            this.lvSegments.GridLines = true;
            this.lvSegments.HeaderBackgroundColor = System.Drawing.Color.Empty;
            this.lvSegments.HeaderBackImage = null;
            this.lvSegments.HeaderEndGradientColor = System.Drawing.Color.Empty;
            this.lvSegments.HideSelection = false;
            this.lvSegments.InitialSortOrder = System.Windows.Forms.SortOrder.None;
            this.lvSegments.IsDragging = false;

            data1.Alignment = StringAlignment.Near;
            data1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            data1.LineAlignment = StringAlignment.Near;
            data1.Trimming = StringTrimming.Character;

            data2.Alignment = StringAlignment.Near;
            data2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            data2.LineAlignment = StringAlignment.Near;
            data2.Trimming = StringTrimming.Character;

            this.lvSegments.ItemFormats = new System.Drawing.StringFormat[] { data1, data2 };
            this.lvSegments.LastSelectedIndex = -1;
            this.lvSegments.LastTopIndex = -1;
            listViewColumnSorter.Order = SortOrder.Ascending;
            listViewColumnSorter.SortColumn = 0;
            listViewColumnSorter.SortTypes = null;
            this.lvSegments.LvColumnSorter = listViewColumnSorter;
            this.lvSegments.MethodModified = false;
            this.lvSegments.Name = "lvSegments";
            this.lvSegments.OwnerDraw = true;
            this.lvSegments.ParentForm = this;
            this.lvSegments.PbDropGuidLine = null;
            this.lvSegments.SelectedInstIndex = -1;
            this.lvSegments.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.lvSegments.SelectedTextColor = System.Drawing.Color.Black;
            this.lvSegments.ShowItemToolTips = true;
            this.lvSegments.SmallImageList = this.SegmentImages;
            this.lvSegments.SortIndicatorColor = System.Drawing.Color.Empty;
            this.lvSegments.TemplateDesign = false;
            this.lvSegments.UseCompatibleStateImageBehavior = false;
            this.lvSegments.View = System.Windows.Forms.View.Details;
            this.lvSegments.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvSegments_ItemDrag);
            this.lvSegments.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            this.lvSegments.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvSegments_DragDrop);
            this.lvSegments.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvSegments_DragEnter);
            //
            // TARunningMethod
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.lvSegments);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TARunningMethodForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The list view holds the shared edit state (Editing, TheSegments, methodModified) that
        /// the handlers read and change.
        /// </summary>
        internal TAMethodEditListView lvSegments;
        private System.Windows.Forms.ToolStripButton btnShowInProcedureView;
        private System.Windows.Forms.ToolStripButton buttonGoToNext;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnAddSegments;
        private System.Windows.Forms.ToolStripButton btnEditing;
        private System.Windows.Forms.ToolStripButton btnCancel;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        /// <summary>
        /// Its "running" and "completed" keys, set in InitializeComponent, are the ImageKey values
        /// used by SetRunningStatusItem.
        /// </summary>
        private System.Windows.Forms.ImageList SegmentImages;
    }
}
