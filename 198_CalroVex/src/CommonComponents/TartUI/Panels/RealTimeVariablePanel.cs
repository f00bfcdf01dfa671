/*
 * Shows an instrument's real-time variables in a dockable panel: two scalar lists share a
 * splitter, with a run-state icon beside them and one context menu for reordering rows. The
 * constructor reads a filter preference and binds the real-time list to the Dma procedure scalars
 * and the point data list to the current procedure type's scalars. It also subscribes to
 * instrument events. The scalar change handlers only set flags; a scheduler callback polls those
 * flags and does the rebinding, reordering and refreshing on the UI thread. Dispose removes the
 * same subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using ScalarIds = CalroVex.CommonComponents.General.ScalarIds;
using System.Diagnostics;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    public class RealTimeVariablePanel : DockCntrlBase
    {
        public const string KeyStr = "RealTimeVariablePanel";
        private readonly ITartInstrument instrument;
        /// <summary>
        /// Both filter flags start as true and keep that value when the stored setting is not an
        /// int. Once set in the constructor, they decide whether UpdateListRealTime and
        /// UpdateListPointData reorder and hide rows.
        /// </summary>
        readonly bool scalarListRealTimeVariablesfilteredView = true;
        readonly bool scalarListViewPointDatafilteredView = true;
        /// <summary>
        /// Cleared by the first OnIdleUpdate call, which sizes the columns and the splitter once,
        /// after the lists hold data.
        /// </summary>
        private bool firstUpdate = true;
        /// <summary>
        /// Pixels kept free for the point data list when the splitter distance is raised.
        /// </summary>
        private const int minHeightPointDataView = 40; // minimum that can be put into the point data view

        public RealTimeVariablePanel(ITartInstrument instrumentIn, IVariablePreferences varPrefs, IClientScheduler scheduler)
            : base(KeyStr)
        {
            // If the boolean is one, then we want the real time vairable to be filtered, int if both then the last point view is set to filtered too.
            object okVal = instrumentIn.Prefs.GetUserSetting("AresG2Instrument", "RTVarFilter", 3);
            if (okVal is int)
            {
                int val = (int)okVal;
                scalarListRealTimeVariablesfilteredView = ((val & 1) == 1);
                scalarListViewPointDatafilteredView = ((val & 2) == 2);
            }

            ImageName = "atom";
            Title = Properties.Resources.RealTimeVariablePanelTitle;

            // The child controls must exist before the rest of the constructor sets their
            // properties, so this call comes before any list is touched.
            InitializeComponent();

            instrument = instrumentIn;

            //get the limits for param out of bounds

            List<ILimitsPool> limitlist = new List<ILimitsPool>();
            // An instrument without IInstrumentDataSupport leaves the limits list empty rather
            // than null.
            if (instrument is IInstrumentDataSupport)
            {
                limitlist.Add((instrument as IInstrumentDataSupport).Limits);
            }
            scalarListRealTimeVariables.Limits = limitlist;

            //hook for changes to the ProcType
            ((IHasProcedureFactory)instrument).RealTimeParameters.Bucket[ScalarIds.RealTimeProcTypeG].SuperValueChanged +=
                RealTimeVariablePanel_SuperValueChanged;
            ((IHasProcedureFactory)instrument).RealTimeParameters.Bucket[ScalarIds.UpdateTickCnt].SuperValueChanged +=
                 tickCountChanged;


            ((IHasProcedureFactory)instrument).RealTimeParameters.ProcScalars(((IHasProcedureFactory)instrument).RealTimeParameters.ProcType)
                .SetAllScalarsVisible(true);


            scalarListRealTimeVariables.Preferences = varPrefs;
            scalarListViewPointData.Preferences = varPrefs;

            //used to control the running colors
            instrument.RunStateChanged += ThreadSafeRunStateChanged;
            // Old and new state are both the current state, so this call only sets the starting
            // icon before any change event arrives; the null sender is not read.
            RunStateEventArgs e = new RunStateEventArgs(instrument.RunState, instrument.RunState);
            ThreadSafeRunStateChanged(null, e);

            // The real-time list always shows the Dma procedure scalars, while the point data list
            // follows whichever procedure type is current. ThreadSafeSuperValueChanged later
            // rebinds only the point data list.
            scalarListRealTimeVariables.Scalars = ((IHasProcedureFactory)instrument).RealTimeParameters.ProcScalars(ProcedureType.Dma);
            scalarListViewPointData.Scalars = ((IHasProcedureFactory)instrument).RealTimeParameters.ProcScalars(((IHasProcedureFactory)instrument).RealTimeParameters.ProcType);

            // The controls are initialized after their scalars are assigned, and before their
            // columns are sized and their rows are filtered by UpdateLists.
            scalarListRealTimeVariables.InitializeControl();
            scalarListViewPointData.InitializeControl();
            scalarListRealTimeVariables.SizeToFitAllColumns();
            scalarListViewPointData.SizeToFitAllColumns();
            scalarListRealTimeVariables.StretchLast = true;
            scalarListViewPointData.StretchLast = true;

            UpdateLists();


            // OnIdleUpdate is registered with a one-second interval; it is where the flags set by
            // the scalar event handlers take effect.
            scheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 1), OnIdleUpdate);
        }
        private delegate void ThreadSafeRunStateChangedCallback(Object sender, RunStateEventArgs e);
        /// <summary>
        /// Run-state events may be raised on another thread. BeginInvoke posts the call back to the
        /// UI thread without waiting, and that second pass takes the else branch. Off and Run each
        /// get their own icon; every other state shows the idle icon.
        /// </summary>
        private void ThreadSafeRunStateChanged(Object sender, RunStateEventArgs e)
        {
            if (pictureBoxStatus.InvokeRequired) //BeginInvoke
            {
                ThreadSafeRunStateChangedCallback d = new ThreadSafeRunStateChangedCallback(ThreadSafeRunStateChanged);
                BeginInvoke(d, new object[] { sender, e });
            }
            else
            {
                switch (e.NewRunState)
                {
                    case RunState.Off:
                        pictureBoxStatus.BackgroundImage = CalroVex.CommonComponents.TartUI.Properties.Resources.StatusOffline;
                        break;

                    case RunState.Run:
                        pictureBoxStatus.BackgroundImage = CalroVex.CommonComponents.TartUI.Properties.Resources.StatusRunning;
                        break;

                    default:
                        pictureBoxStatus.BackgroundImage = CalroVex.CommonComponents.TartUI.Properties.Resources.StatusIdle;
                        break;
                }
            }
        }

        /// <summary>
        /// Set by tickCountChanged and cleared by OnIdleUpdate, so many tick changes within one
        /// poll lead to a single refresh.
        /// </summary>
        bool updateScalarList;
        void tickCountChanged(object sender, SuperValueChangedEventArgs e)
        {
            updateScalarList = true;
        }
        /// <summary>
        /// Returns true only for the two print commands, marking them handled and enabled. Any
        /// other command is left untouched and false is returned.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool retVal = false;

            switch (mi.MenuCmd)
            {
                case "FilePrint":
                    {
                        mi.Enabled = true;
                        retVal = true;
                    }
                    break;

                case "FilePrintPreview":
                    {
                        mi.Enabled = true;
                        retVal = true;
                    }
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Both print commands act on the real-time list only; the point data list is never printed
        /// from here.
        /// </summary>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            bool retVal = false;

            switch (mi.MenuCmd)
            {
                case "FilePrint":
                    {
                        retVal = true;
                        scalarListRealTimeVariables.Print(true);
                    }
                    break;

                case "FilePrintPreview":
                    {
                        retVal = true;
                        scalarListRealTimeVariables.PrintPreview();
                    }
                    break;
            }

            return retVal;
        }
        /// <summary>
        /// Each flag is cleared before its work runs, so an event raised during that work sets it
        /// again for the next poll instead of being lost. The super value pass runs before the
        /// scalar refresh, so a procedure-type change rebinds and refilters the lists before they
        /// are adjusted.
        /// </summary>
        public void OnIdleUpdate(object sender, EventArgs e)
        {
            if (upDateSuperValues)
            {
                upDateSuperValues = false;
                ThreadSafeSuperValueChanged();
            }
            if (updateScalarList)
            {
                updateScalarList = false;
                scalarListUpdate();
            }
            if (firstUpdate)
            {
                // First time through, we need to set the splitter values according to how much data there is to show
                firstUpdate = false;
                scalarListRealTimeVariables.ForceSizeToFitAllColumns(); // Since this control is in a listtabcontrol, without sizing to fit the widths are very small
                scalarListViewPointData.ForceSizeToFitAllColumns(); // Same goes for this control

                // The splitter moves only when the optimal height is larger than its current
                // distance and still leaves minHeightPointDataView pixels below it. For example,
                // with a height of 500 and a distance of 100, an optimal height of 300 moves it to
                // 300. An optimal height of 470 is not below 460, so the splitter stays where it
                // is.
                int realTimeOptimalHeight = scalarListRealTimeVariables.OptimalHeight; // Get our optimal height
                // Only need to change the splitter distance within our minimum constraints, and within the total height of the control (no negative heights)
                if (realTimeOptimalHeight > this.splitContainer2.SplitterDistance &&
                    realTimeOptimalHeight < (this.splitContainer2.Height - RealTimeVariablePanel.minHeightPointDataView))
                {
                    this.splitContainer2.SplitterDistance = realTimeOptimalHeight;
                }

            }
        }

        /// <summary>
        /// Set by the procedure-type scalar's change event and consumed by OnIdleUpdate.
        /// </summary>
        bool upDateSuperValues;

        private void RealTimeVariablePanel_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            upDateSuperValues = true;
        }

        /// <summary>
        /// Starts at None; ThreadSafeSuperValueChanged writes it and includes it in trace output
        /// when the procedure type changes.
        /// </summary>
        ResultsHandler.InstrumentGeneral.ProcedureType lastProcedure = ProcedureType.None;
        private delegate void ThreadSafeSuperValueChangedCallback();
        /// <summary>
        /// Invoke waits for the UI thread, so the caller returns only after the lists are rebound.
        /// The bucket for the current procedure type has all its scalars made visible and becomes
        /// the point data list's data. UpdateLists then reorders both lists.
        /// </summary>
        private void ThreadSafeSuperValueChanged()
        {
            if (InvokeRequired)
            {
                ThreadSafeSuperValueChangedCallback d = new ThreadSafeSuperValueChangedCallback(ThreadSafeSuperValueChanged);
                Invoke(d, new object[] { });
            }
            else
            {
                if (instrument != null)
                {
                    ScalarBucket bucket = ((IHasProcedureFactory)instrument).RealTimeParameters.ProcScalars(((IHasProcedureFactory)instrument).RealTimeParameters.ProcType);
                    bucket.SetAllScalarsVisible(true);
                    Trace.WriteLine("Proc: " + ((IHasProcedureFactory)instrument).RealTimeParameters.ProcType.ToString() + " Sclars: " + bucket.Count.ToString());
                    scalarListRealTimeVariables.AlternateDataColor = true;
                    if (scalarListRealTimeVariablesfilteredView && lastProcedure != ((IHasProcedureFactory)instrument).RealTimeParameters.ProcType)
                    {
                        Trace.WriteLine("filtered: " + scalarListViewPointDatafilteredView.ToString() + " last: " + lastProcedure.ToString() + " NewProc: " + ((IHasProcedureFactory)instrument).RealTimeParameters.ProcType.ToString());
                        lastProcedure = ((IHasProcedureFactory)instrument).RealTimeParameters.ProcType;
                    }

                    scalarListViewPointData.Scalars = bucket;
                    scalarListViewPointData.AlternateDataColor = true;
                    if (scalarListViewPointDatafilteredView && lastProcedure != ((IHasProcedureFactory)instrument).RealTimeParameters.ProcType)
                    {
                        Trace.WriteLine("filtered: " + scalarListViewPointDatafilteredView.ToString() + " last: " + lastProcedure.ToString() + " NewProc: " + ((IHasProcedureFactory)instrument).RealTimeParameters.ProcType.ToString());
                        lastProcedure = ((IHasProcedureFactory)instrument).RealTimeParameters.ProcType;
                    }
                    UpdateLists();
                }
            }
        }

        private delegate void ScalarListUpdateCallBack();

        /// <summary>
        /// Marshals to the thread that owns the real-time list, then has both lists re-adjust and
        /// refresh their displayed values.
        /// </summary>
        private void scalarListUpdate()
        {
            if (scalarListRealTimeVariables.InvokeRequired)
            {
                ScalarListUpdateCallBack d = new ScalarListUpdateCallBack(scalarListUpdate);
                scalarListRealTimeVariables.Invoke(d, new object[] { });
            }
            else
            {
                scalarListRealTimeVariables.AdjustAndUpdate();
                scalarListViewPointData.AdjustAndUpdate();
            }
        }

        #region Context Menu Functions
        /// <summary>
        /// Only shows an information message, then clears the selection in the list that was chosen
        /// when the menu opened.
        /// </summary>
        private void selectAVariableToToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TAMessageBox.Show(MainApp.App.MainForm, Resources.RealTimeVariablePanel_selectAVariableToToolStripMenuItem_Click_Variable_Selection,
                Resources.RealTimeVariablePanel_selectAVariableToToolStripMenuItem_Click_Show_Variable_selection_list, 
                MessageBoxIcon.Information);

            ClearSelection();
        }

        /// <summary>
        /// Set in ContextMenuOpening from the cursor position. When true, the menu actions go to
        /// the point data list; otherwise they go to the real-time list.
        /// </summary>
        private bool scalarListViewPointDataSelected = false;
        private void moveUPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (scalarListViewPointDataSelected)
                scalarListViewPointData.MoveFirstSelectedItemUp();
            else 
                scalarListRealTimeVariables.MoveFirstSelectedItemUp();

            ClearSelection();
        }

        private void moveDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (scalarListViewPointDataSelected)
                scalarListViewPointData.MoveLastSelectedItemDown();
            else
                scalarListRealTimeVariables.MoveLastSelectedItemDown();

            ClearSelection();
        }

        /// <summary>
        /// The item click handlers clear the selection themselves. So this clears it only when the
        /// menu closes for another reason, such as a click outside it.
        /// </summary>
        private void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
                ClearSelection();
        }

        private void ClearSelection()
        {
            if (scalarListViewPointDataSelected)
                scalarListViewPointData.ClearSelection();
            else
                scalarListRealTimeVariables.ClearSelection();
        }

        /// <summary>
        /// The cursor is converted into the point data list's coordinates; if it falls outside that
        /// list, the real-time list is assumed. Move Up is disabled when the top visible row is
        /// selected, and Move Down when the bottom visible row is, since those rows cannot move
        /// further.
        /// </summary>
        private void ContextMenuOpening(object sender, CancelEventArgs e)
        {
            LightListViewControl currentVisibleControl = this.scalarListRealTimeVariables;
            Point currentPoint = scalarListViewPointData.PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y));
            this.scalarListViewPointDataSelected = scalarListViewPointData.ClientRectangle.Contains(currentPoint);
            if (this.scalarListViewPointDataSelected) 
            {
                currentVisibleControl = this.scalarListViewPointData;
            }
            moveUPToolStripMenuItem.Enabled = !(currentVisibleControl.IsTopVisibleItemSelected());
            moveDownToolStripMenuItem.Enabled = !(currentVisibleControl.IsBottomVisibleItemSelected());
        }

        #endregion

        #region Filter the Variable Lists

        /// <summary>
        /// Reorders and hides rows in both lists; it runs from the constructor and after each
        /// procedure-type change is polled.
        /// </summary>
        private void UpdateLists()
        {
            UpdateListRealTime();
            UpdateListPointData();
        }

        /// <summary>
        /// When filtering is on, the Dma procedure's visible variables are moved, in list order, to
        /// the start of the list, and the remaining rows are hidden. MoveRowItemToPosition returns
        /// true only when it finds a row for the id, so ctr counts the placed rows. For example,
        /// with visible ids A, B and C where B has no row, A goes to 0 and C to 1. ctr ends at 2
        /// and the rows beyond are hidden. A null list leaves every row visible.
        /// </summary>
        private void UpdateListRealTime()
        {
            // first, we show all of the rows.  This keeps the Color applied when we don't move everything.
            scalarListRealTimeVariables.MakeAllRowsVisible();
            //flip the alternate data color
            scalarListRealTimeVariables.AlternateDataColor = false;
            System.Diagnostics.Trace.WriteLine("UpdateListRealTime: ActiveProcType: " + ((IHasProcedureFactory)instrument).RealTimeParameters.ProcType.ToString());
            if (scalarListRealTimeVariablesfilteredView)
            {
                List<Guid> visibleVarList = ((IHasProcedureFactory)instrument).RealTimeParameters.GetVisibleVariables(ResultsHandler.InstrumentGeneral.ProcedureType.Dma);

                if (visibleVarList != null)
                {
                    IEnumerator<Guid> vizEnumerator = visibleVarList.GetEnumerator();
                    int ctr = 0;
                    while (vizEnumerator.MoveNext())
                    {
                        if (scalarListRealTimeVariables.MoveRowItemToPosition(ctr, (int)LightListViewEnums.Identifier.VariableId, vizEnumerator.Current.ToString()))
                            ctr++;
                    }
                    // make all rows after 'ctr' not visible
                    scalarListRealTimeVariables.MakeAllRowsAfterNotVisible(ctr);

                }
            }
            //flip the alternate data color
            scalarListRealTimeVariables.AlternateDataColor = true;
        }
        /// <summary>
        /// Does the same reordering as UpdateListRealTime, but uses the visible variables of the
        /// current procedure type, which matches the bucket bound to this list.
        /// </summary>
        private void UpdateListPointData()
        {
            scalarListViewPointData.MakeAllRowsVisible();
            //Adjust to make sure there are the correct lines in the view
            scalarListViewPointData.AlternateDataColor = false;

            if (scalarListViewPointDatafilteredView)
            {
                List<Guid> visibleVarList = ((IHasProcedureFactory)instrument).RealTimeParameters.GetVisibleVariables(((IHasProcedureFactory)instrument).RealTimeParameters.ProcType);

                if (visibleVarList != null)
                {

                    IEnumerator<Guid> vizEnumerator = visibleVarList.GetEnumerator();
                    int ctr = 0;
                    while (vizEnumerator.MoveNext())
                    {
                        if (scalarListViewPointData.MoveRowItemToPosition(ctr, (int)LightListViewEnums.Identifier.VariableId, vizEnumerator.Current.ToString()))
                            ctr++;
                    }
                    // make all rows after 'ctr' not visible
                    scalarListViewPointData.MakeAllRowsAfterNotVisible(ctr);
                }
            }
            scalarListViewPointData.AlternateDataColor = true;
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Removes exactly the handlers added in the constructor, so the instrument's events no
            // longer hold a reference to the disposed panel or call into it.
            if (disposing && instrument != null)
            {
                ((IHasProcedureFactory)instrument).RealTimeParameters.Bucket[ScalarIds.RealTimeProcTypeG].SuperValueChanged -=
                    RealTimeVariablePanel_SuperValueChanged;
                ((IHasProcedureFactory)instrument).RealTimeParameters.Bucket[ScalarIds.UpdateTickCnt].SuperValueChanged -=
                    tickCountChanged;
                instrument.RunStateChanged -= ThreadSafeRunStateChanged;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// splitContainer1 keeps the status icon in its fixed first panel, and its second panel
        /// holds splitContainer2. The first panel of splitContainer2 has the real-time list and its
        /// second panel has the point data list. Both lists use contextMenuStrip1.
        /// </summary>
        private ScalarListView scalarListRealTimeVariables;
        private ScalarListView scalarListViewPointData;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem selectAVariableToToolStripMenuItem;
        private ToolStripMenuItem moveUPToolStripMenuItem;
        private ToolStripMenuItem moveDownToolStripMenuItem;
        private PictureBox pictureBoxStatus;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RealTimeVariablePanel));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAVariableToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scalarListRealTimeVariables = new CalroVex.CommonComponents.FormHelper.ScalarView.ScalarListView();
            this.pictureBoxStatus = new System.Windows.Forms.PictureBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.scalarListViewPointData = new CalroVex.CommonComponents.FormHelper.ScalarView.ScalarListView();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAVariableToToolStripMenuItem,
            this.moveUPToolStripMenuItem,
            this.moveDownToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.ShowCheckMargin = true;
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.ShowItemToolTips = false;
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip1_Closed);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuOpening);
            // 
            // selectAVariableToToolStripMenuItem
            // 
            this.selectAVariableToToolStripMenuItem.Name = "selectAVariableToToolStripMenuItem";
            resources.ApplyResources(this.selectAVariableToToolStripMenuItem, "selectAVariableToToolStripMenuItem");
            this.selectAVariableToToolStripMenuItem.Click += new System.EventHandler(this.selectAVariableToToolStripMenuItem_Click);
            // 
            // moveUPToolStripMenuItem
            // 
            this.moveUPToolStripMenuItem.Name = "moveUPToolStripMenuItem";
            resources.ApplyResources(this.moveUPToolStripMenuItem, "moveUPToolStripMenuItem");
            this.moveUPToolStripMenuItem.Click += new System.EventHandler(this.moveUPToolStripMenuItem_Click);
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            resources.ApplyResources(this.moveDownToolStripMenuItem, "moveDownToolStripMenuItem");
            this.moveDownToolStripMenuItem.Click += new System.EventHandler(this.moveDownToolStripMenuItem_Click);
            // 
            // scalarListRealTimeVariables
            // 
            this.scalarListRealTimeVariables.AllowEditingValueColumn = true;
            this.scalarListRealTimeVariables.AllowUserScalars = false;
            this.scalarListRealTimeVariables.AlternateDataColor = false;
            resources.ApplyResources(this.scalarListRealTimeVariables, "scalarListRealTimeVariables");
            this.scalarListRealTimeVariables.CellSelected = new System.Drawing.Point(-1, -1);
            this.scalarListRealTimeVariables.ColumnSorted = CalroVex.Common.LightListView.LightListViewEnums.ListColumnTypes.coCategory;
            this.scalarListRealTimeVariables.ColumnsRearrangable = false;
            this.scalarListRealTimeVariables.ColumnsSizable = false;
            this.scalarListRealTimeVariables.ColumnsSortable = false;
            this.scalarListRealTimeVariables.ColumnWidths = null;
            this.scalarListRealTimeVariables.ContextMenuStrip = this.contextMenuStrip1;
            this.scalarListRealTimeVariables.CustomDrawFilter = null;
            this.scalarListRealTimeVariables.DisableMouseSelection = false;
            this.scalarListRealTimeVariables.DisableSort = false;
            this.scalarListRealTimeVariables.DisplayCategories = false;
            this.scalarListRealTimeVariables.DisplayVariableGuidAndName = false;
            this.scalarListRealTimeVariables.FrozenView = null;
            this.scalarListRealTimeVariables.HasHyperLinkColumn = false;
            this.scalarListRealTimeVariables.HexOverride = false;
            this.scalarListRealTimeVariables.HideSelection = false;
            this.scalarListRealTimeVariables.HotTracking = false;
            this.scalarListRealTimeVariables.HyperLinkColumnID = CalroVex.Common.LightListView.LightListViewEnums.Identifier.Title;
            this.scalarListRealTimeVariables.LightData = ((System.Collections.ArrayList)(resources.GetObject("scalarListRealTimeVariables.LightData")));
            this.scalarListRealTimeVariables.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("scalarListRealTimeVariables.LightHeaders")));
            this.scalarListRealTimeVariables.Limits = null;
            this.scalarListRealTimeVariables.LockPaintingToImage = false;
            this.scalarListRealTimeVariables.MasterTitle = true;
            this.scalarListRealTimeVariables.Name = "scalarListRealTimeVariables";
            this.scalarListRealTimeVariables.Preferences = null;
            this.scalarListRealTimeVariables.RefillWhenVisibilityChanges = false;
            this.scalarListRealTimeVariables.ShowIcons = true;
            this.scalarListRealTimeVariables.SmallImageList = null;
            this.scalarListRealTimeVariables.StretchLast = true;
            this.scalarListRealTimeVariables.Title = CalroVex.CommonComponents.TartUI.Properties.Resources.RealTimeVariableHeader;
            this.scalarListRealTimeVariables.UseTreeExpanders = true;
            this.scalarListRealTimeVariables.VariablesHandler = null;
            // 
            // pictureBoxStatus
            // 
            this.pictureBoxStatus.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxStatus.BackgroundImage = CalroVex.CommonComponents.TartUI.Properties.Resources.StatusIdle;
            resources.ApplyResources(this.pictureBoxStatus, "pictureBoxStatus");
            this.pictureBoxStatus.Name = "pictureBoxStatus";
            this.pictureBoxStatus.TabStop = false;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pictureBoxStatus);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.scalarListRealTimeVariables);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.scalarListViewPointData);
            // 
            // scalarListViewPointData
            // 
            this.scalarListViewPointData.AllowEditingValueColumn = true;
            this.scalarListViewPointData.AllowUserScalars = false;
            this.scalarListViewPointData.AlternateDataColor = false;
            resources.ApplyResources(this.scalarListViewPointData, "scalarListViewPointData");
            this.scalarListViewPointData.CellSelected = new System.Drawing.Point(-1, -1);
            this.scalarListViewPointData.ColumnSorted = CalroVex.Common.LightListView.LightListViewEnums.ListColumnTypes.coCategory;
            this.scalarListViewPointData.ColumnsRearrangable = false;
            this.scalarListViewPointData.ColumnsSizable = false;
            this.scalarListViewPointData.ColumnsSortable = false;
            this.scalarListViewPointData.ColumnWidths = null;
            this.scalarListViewPointData.ContextMenuStrip = this.contextMenuStrip1;
            this.scalarListViewPointData.CustomDrawFilter = null;
            this.scalarListViewPointData.DisableMouseSelection = false;
            this.scalarListViewPointData.DisableSort = false;
            this.scalarListViewPointData.DisplayCategories = false;
            this.scalarListViewPointData.DisplayVariableGuidAndName = false;
            this.scalarListViewPointData.FrozenView = null;
            this.scalarListViewPointData.HasHyperLinkColumn = false;
            this.scalarListViewPointData.HexOverride = false;
            this.scalarListViewPointData.HideSelection = false;
            this.scalarListViewPointData.HotTracking = false;
            this.scalarListViewPointData.HyperLinkColumnID = CalroVex.Common.LightListView.LightListViewEnums.Identifier.Title;
            this.scalarListViewPointData.LightData = ((System.Collections.ArrayList)(resources.GetObject("scalarListViewPointData.LightData")));
            this.scalarListViewPointData.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("scalarListViewPointData.LightHeaders")));
            this.scalarListViewPointData.Limits = null;
            this.scalarListViewPointData.LockPaintingToImage = false;
            this.scalarListViewPointData.MasterTitle = true;
            this.scalarListViewPointData.Name = "scalarListViewPointData";
            this.scalarListViewPointData.Preferences = null;
            this.scalarListViewPointData.RefillWhenVisibilityChanges = false;
            this.scalarListViewPointData.ShowIcons = true;
            this.scalarListViewPointData.SmallImageList = null;
            this.scalarListViewPointData.StretchLast = true;
            this.scalarListViewPointData.Title = "Last Point Data";
            this.scalarListViewPointData.UseTreeExpanders = true;
            this.scalarListViewPointData.VariablesHandler = null;
            // 
            // RealTimeVariablePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.splitContainer1);
            this.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.Dockable;
            this.DockSize = new System.Drawing.Size(450, 1500);
            this.Name = KeyStr;
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
