/*
 * Lets the user pick experiment-history records either from a search-category tree or from a date
 * range on a month calendar, and hands each choice to a separately opened TAHistoryView form that
 * runs the query and fills its grid. The constructor seeds the static instrument selection,
 * subscribes to ProcedureHistoryAccessor.HistorySynchronized and resets the tree to one root node.
 * When synchronization is reported, InvokeClickButton moves to the UI thread and reruns whichever
 * view is active. On load the form finds the open TAHistoryView and hooks its navigation bar and
 * toolbar, so that tree clicks and navigation-bar moves both rebuild the tree through
 * UpdateTreeView. Node texts carry a "(count)" suffix that removeCounterText strips before a path
 * is used as a query key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.Misc.UltraWinNavigationBar;
using Infragistics.Win.UltraWinToolbars;
using CalroVex.CommonComponents.ResultsHandler;
using StringResources = CalroVex.ThermalResources.Properties.Resources;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;
using Infragistics.Win.Printing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Microsoft.Win32;
using System.Data.OleDb;
using Devart.Data.Universal;
namespace CalroVex.ThermalGeneral.ExperimentHistory
{
    public sealed class HistoryNaviForm : Form
    {
        #region "Members"

        /// <summary>
        /// Decides in the constructor whether the static instrument selection is seeded, and is
        /// passed to the category lookup in CreateCategory.
        /// </summary>
        private readonly iiAccessor accessor;
        /// <summary>
        /// Resolved by name in OnFormLoad and null until then. The navigation handlers are only
        /// hooked once it is found, and the other entry points check it before use.
        /// </summary>
        private TAHistoryView historyView;
        /// <summary>
        /// Set by InitializeLocations after it has already rebuilt the tree. The next
        /// AfterNavigation, SelectedLocationChanged or tree click sees it, skips its own rebuild
        /// and clears it, so one navigation leads to one rebuild.
        /// </summary>
        private bool locationInitialized = false;
        private bool showTreeView = true;
        /// <summary>
        /// Makes OnCalendarVisibleChanged reset the selection to today only the first time the
        /// calendar is shown.
        /// </summary>
        private bool firstVisible = true;
        /// <summary>
        /// Parameterless signature used by InvokeClickButton to re-enter itself through
        /// Control.Invoke.
        /// </summary>
        private delegate void dShowCalendar();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Document Variables
        /// <summary>
        /// Stored by the constructor; OnFormLoad asks it to show document 0.
        /// </summary>
        private IHistoryDocuments DocumentManager { get; set; }
        #endregion Document Variables

        #region "Properties"
        private IHistoryDocuments CalDocumentManager { get; set; }

        /// <summary>
        /// InvokeClickButton checks InvokeRequired on this strip, which lives on the same thread as
        /// the form.
        /// </summary>
        public ToolStrip toolStripHistory { get { return this.toolStrip1; } }
        #endregion

        #endregion

        #region "Controls"
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree1;
        private System.Windows.Forms.MonthCalendar monthCalendar1;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowCalendar;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowSearchTree;
        private System.Windows.Forms.ToolStrip toolStrip1;
        internal System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem showSingleMonthToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showWeekNumberToolStripMenuItem;
        internal System.Windows.Forms.ProgressBar pgbSync;
        private System.Windows.Forms.ToolStripMenuItem showTwoMonthsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showThreeMonthsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        #endregion
        #region Constructors
        /// <summary>
        /// Class Constructor
        /// </summary>
        public HistoryNaviForm(Control parent, iiAccessor accessor, IHistoryDocuments documentManager)
        {
            this.accessor = accessor;
            // For an instrument accessor, the serial number and type go into static fields of
            // TAHistoryView, which the date query later reads, and the cached parameter list is
            // cleared.
            if (accessor.IsInstAccessor())
            {
                TAHistoryView.SelectedInstSerialNo = accessor.Startup.InstSerial;
                TAHistoryView.SelectedInstType = accessor.Startup.InstType;
                ProcedureHistoryAccessor.HistoryParamList = null;
            }
            // A static event keeps a reference to this form until Dispose removes the handler.
            ProcedureHistoryAccessor.HistorySynchronized += ProcedureHistoryAccessor_HistorySynchronized;

            DocumentManager = documentManager;
            InitializeComponent();
            // Must come after InitializeComponent, because it overrides the fixed MaxDate set
            // there. If today falls in month M, this gives the last second of month M+1 (the first
            // of M, plus two months, minus one second).
            this.monthCalendar1.MaxDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(2).AddSeconds(-1);
            // Starts one month back and spans a single day, ending one second before the next
            // midnight.
            this.monthCalendar1.SelectionStart = DateTime.Today.AddMonths(-1);
            this.monthCalendar1.SelectionEnd = this.monthCalendar1.SelectionStart.AddDays(1).AddSeconds(-1);
            this.showWeekNumberToolStripMenuItem.Checked = true;

            // A Form cannot be added to another control's Controls while it is top-level, so
            // SetTopLevel(false) must precede the Add.
            if (parent != null)
            {
                this.SetTopLevel(false);
                parent.Controls.Add(this);
            }
            else
                this.FormBorderStyle = FormBorderStyle.Sizable;
            this.Dock = DockStyle.Fill;

            this.CreateCategory();

            ProcedureHistoryAccessor.SuppressInstrumentSelectDialog = false;
            this.Show();
        }
        /// <summary>
        /// Create the search categories for the tree view
        /// </summary>
        public void CreateCategory()
        {
            // Runs the category lookup for "All" with this accessor, then discards whatever the
            // designer put in the tree and leaves only the root node.
            ProcedureHistoryAccessor.GetHistorySearchCategory("All", "All", accessor);

            CreateRootNodes(ultraTree1);
        }
        /// <summary>
        /// The event may arrive off the UI thread, so the work is routed through InvokeClickButton.
        /// </summary>
        private void ProcedureHistoryAccessor_HistorySynchronized(object sender, EventArgs e)
        {
            this.InvokeClickButton();
        }

        private void InvokeClickButton()
        {
            // Off the UI thread, the method calls itself again synchronously through Invoke and
            // returns, so the else branch always runs on the UI thread.
            if (this.toolStripHistory.InvokeRequired)
            {
                dShowCalendar d = new dShowCalendar(this.InvokeClickButton);
                this.Invoke(d);
            }
            else {
                if (!(ProcedureHistoryAccessor.BadOleDBDriver))
                {
                    // An empty tree, or a root without children, has nothing to navigate, so the
                    // calendar query is run. Otherwise the view that is currently visible is
                    // refreshed.
                    if (this.Visible && (ultraTree1.Nodes.Count == 0 
                        || (ultraTree1.Nodes.Count > 0 && ultraTree1.Nodes[0].Nodes.Count == 0)))
                        this.OnClickButtonCalendar(null, EventArgs.Empty);
                    else if (ultraTree1.Visible)
                        this.OnClickButtonTreeView(null, EventArgs.Empty);
                    else if (monthCalendar1.Visible)
                        this.OnClickButtonCalendar(null, EventArgs.Empty);
                    lblPrompt.Visible = false;
                }
                else
                {
                    // When the driver flag is set, no query is attempted and the label explains
                    // why.
                    lblPrompt.Text = Resources.HistoryNotAvailable32;
                    lblPrompt.Visible = true;
                }

                // Runs on both paths to end the busy state: hides the progress bar, restores both
                // cursors and recentres the calendar. For example, a form width of 300 and a
                // calendar width of 220 put it at x = 40.
                pgbSync.Visible = false;
                MainApp.App.MainForm.Cursor = Cursors.Default;

                monthCalendar1.Location = new Point((this.Width - monthCalendar1.Width) / 2, 5);
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region "Event Handlers"
        private void OnFormLoad(object sender, EventArgs e)
        {
            // The lookup below matches the form's Name. If no such form is open, no handlers are
            // hooked and clicks only change local visibility.
            this.DocumentManager.ShowDocument(0);
            this.historyView = System.Windows.Forms.Application.OpenForms["TAHistoryView"] as TAHistoryView;
            if (this.historyView != null)
            {
                this.historyView.ultraNavigationBar1.InitializeLocations += new Infragistics.Win.Misc.UltraWinNavigationBar.InitializeLocationsHandler(this.ultraNavigationBar1_InitializeLocations);
                this.historyView.ultraNavigationBar1.SelectedLocationChanged += new Infragistics.Win.Misc.UltraWinNavigationBar.SelectedLocationChangedHandler(this.ultraNavigationBar1_SelectedLocationChanged);
                this.historyView.ultraToolbarsManager1.AfterNavigation += new Infragistics.Win.UltraWinToolbars.AfterNavigationEventHandler(this.ultraToolbarsManager1_AfterNavigation);
            }
        }
        /// <summary>
        /// When a navigation occurs, the context should 
        /// automatically expand to the current location in the search tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraToolbarsManager1_AfterNavigation(object sender, AfterNavigationEventArgs e)
        {
            // Uses the selected location's key as the path that UpdateTreeView walks and looks up.
            string className = this.historyView.ultraNavigationBar1.SelectedLocation.Key;
            if (!locationInitialized)
                this.UpdateTreeView(this.historyView.ultraNavigationBar1.SelectedLocation, className);
            locationInitialized = false;
        }
        private void ultraNavigationBar1_SelectedLocationChanged(object sender, SelectedLocationChangedEventArgs e)
        {
            string className = e.SelectedLocation.Key;
            if (!locationInitialized)
            this.UpdateTreeView(e.SelectedLocation, className);
            locationInitialized = false;
        }
        /// <summary>
        /// When a navigation occurs, the context should 
        /// automatically expand to the current location in the search tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraNavigationBar1_InitializeLocations(object sender, InitializeLocationsEventArgs e)
        {
            // Uses the full path of the parent location, then sets the flag so the navigation
            // event that follows does not rebuild the tree a second time.
            string fullPath = e.ParentLocation.GetFullPath(FullPathFormat.Full);
            this.UpdateTreeView(e.ParentLocation, fullPath);
            locationInitialized = true;
        }

        /// <summary>
        /// Turns the tree into a single chain from root to the current location, then adds the
        /// location's sublocations as children. A path "Root\A\B" visits the keys "Root", "Root\A"
        /// and "Root\A\B". At each level the node is found or created, its key and text are copied,
        /// the level is cleared and only the copy is re-added, so siblings and deeper subtrees are
        /// dropped.
        /// </summary>
        private void UpdateTreeView(UltraNavigationBarLocation location, string fullPath)
        {
            string[] paths = fullPath.Split(new char[] { '\\' });
            Infragistics.Win.UltraWinTree.TreeNodesCollection nodes = ultraTree1.Nodes;

            string sPath = "";
            UltraTreeNode node = null;
            foreach (string p in paths)
            {
                sPath += (sPath == "" ? "" : "\\") + p;
                // Keys are cumulative paths and texts are single segments, so a missing level is
                // created with both.
                node = ultraTree1.GetNodeByKey(sPath) ?? nodes.Add(sPath, p);
                if (node != null)
                {
                    UltraTreeNode nd = new UltraTreeNode(node.Key, node.Text);
                    nodes.Clear();
                    node = nodes.Add(nd.Key, nd.Text);
                    nodes = node.Nodes;
                }
            }
            if (node != null)
            {
                // Children are keyed by the navigation bar's own location keys.
                node.Nodes.Clear();
                foreach (UltraNavigationBarLocation loc in location.Locations)
                {
                    UltraTreeNode nd = node.Nodes.Add(loc.Key, loc.Text);
                }
            }
            this.ultraTree1.ExpandAll();
            // Only found when fullPath matches a cumulative key built above.
            UltraTreeNode n = ultraTree1.GetNodeByKey(fullPath);
            if (n != null)
            {
                n.Selected = true;
                ultraTree1.ActiveNode = n;
                // When the grid shows a filter row, it is subtracted from the visible rows. The
                // old suffix is stripped first, so 12 visible rows with a filter row turn "A(5)"
                // into "A(11)" rather than stacking suffixes.
                int count = historyView.UltraGrid1.Rows.VisibleRowCount - (historyView.UltraGrid1.DisplayLayout.Override.FilterUIType == FilterUIType.FilterRow ? 1 : 0);
                string nodeText = HistoryNaviForm.removeCounterText(n.Text);
                n.Text = String.Format("{0}({1})", nodeText, count);

            }



        }
        /// <summary>
        /// Wired to the tree's Click event and also replayed by OnClickButtonTreeView. It acts on
        /// the active node, not on the clicked point.
        /// </summary>
        private void OnTreeNodeClicked(object sender, EventArgs e)
        {
            UltraTree tree = sender as UltraTree;
            UltraTreeNode node = tree.ActiveNode;
            if (node == null)
                return;
            if (ProcedureHistoryAccessor.BadOleDBDriver)
                  return;
            if (this.historyView == null)
                return;
            this.Cursor = Cursors.WaitCursor;
            // The node path carries a "(count)" suffix on every segment. Stripping it turns
            // "Root(12)\A(3)" into "Root\A", the form that SetQueryResults and NavigateTo expect.
            string fullPath = HistoryNaviForm.removeCounterText(node.FullPath);

            this.historyView.SetQueryResults(fullPath);

            // Disable the case where NavigateTo invokes the SelectedLocationChanged callback
            // since we also notify that the user has selected a different location by updating
            // the toolbar which also leads to calling the UpdateTreeView method because of
            // the AfterNavigation callback
            //
            this.historyView.ultraNavigationBar1.EventManager.Disable(UltraNavigationBarEventIds.SelectedLocationChanged);
            this.historyView.ultraNavigationBar1.NavigateTo(fullPath, true);
            this.historyView.ultraNavigationBar1.EventManager.Enable(UltraNavigationBarEventIds.SelectedLocationChanged);
            // If NavigateTo raised InitializeLocations, the tree is already rebuilt and only the
            // flag is cleared.
            if (!locationInitialized)
            {
                UltraNavigationBarLocation location = this.historyView.ultraNavigationBar1.SelectedLocation;
                this.UpdateTreeView(location, fullPath);
            }
            locationInitialized = false;
           
            this.historyView.clearSearchTextEntry();
            this.Cursor = Cursors.Default;

        }
        /// <summary>
        /// Switches to calendar mode, hides the view's toolbar manager, and reruns the date query
        /// for the current selection as though the user had just picked it.
        /// </summary>
        private void OnClickButtonCalendar(object sender, EventArgs e)
        {
            showTreeView = false;
            this.ultraTree1.Visible = showTreeView;
            monthCalendar1.Visible = !showTreeView;

            if (this.historyView != null && !ProcedureHistoryAccessor.BadOleDBDriver)
                this.historyView.ultraToolbarsManager1.Visible = showTreeView;
            this.Cursor = Cursors.WaitCursor;
            this.monthCalendar1_DateSelected(this.monthCalendar1, new DateRangeEventArgs(monthCalendar1.SelectionStart, monthCalendar1.SelectionEnd));
            if (this.historyView != null)
                this.historyView.clearSearchTextEntry();
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Switches to tree mode and replays a click on the active node, so the grid matches the
        /// tree again.
        /// </summary>
        private void OnClickButtonTreeView(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            showTreeView = true;
            this.ultraTree1.Visible = showTreeView;
            monthCalendar1.Visible = !showTreeView;

            if (this.historyView != null && !ProcedureHistoryAccessor.BadOleDBDriver)
            {
                this.OnTreeNodeClicked(ultraTree1, EventArgs.Empty);
            }
            if (this.historyView != null)
                this.historyView.clearSearchTextEntry();
            this.Cursor = Cursors.Default;
        }
        private void monthCalendar1_DateSelected(object sender, DateRangeEventArgs e)
        {
            if (ProcedureHistoryAccessor.BadOleDBDriver)
            {
                lblPrompt.Visible = true;
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            // Base filter for the selected instrument. The date condition below is appended to it.
            string where = ProcedureHistoryAccessor.GetLocalSelectFilterString("All", TAHistoryView.SelectedInstSerialNo);

            DateTime end = e.End;
            // if 'End' has 00:00, the search result for the last day
            // is effectively disabled.
            // here one day is added to the end for querying the whole
            // last day of the selection.
            if (e.End == e.End.Date)
            {
                end = e.End.AddDays(1);
            }

            // The joining keyword is WHERE when a serial number other than "Offline" is selected,
            // and AND otherwise. The local store filters on System.DateCreated, and the other
            // source filters on A.[Date Time]. Invariant formatting keeps yyyy-MM-dd HH:mm:ss
            // whatever the user's locale; a one-day selection of day D gives D 00:00:00 to D+1
            // 00:00:00.
            string wherePrmt = (!string.IsNullOrEmpty(TAHistoryView.SelectedInstSerialNo) &&
                (TAHistoryView.SelectedInstSerialNo != "Offline") ? " WHERE " : " AND ")
                + String.Format(TAHistoryView.IsLocal? "System.DateCreated >= '{0}' AND System.DateCreated <= '{1}'" : "A.[Date Time] >= '{0}' AND A.[Date Time] <= '{1}'", e.Start.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), end.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            if (historyView != null)
            {
                this.historyView.SetQueryResultsBySQLString(where + wherePrmt);
                this.historyView.clearSearchTextEntry();
            }
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Menu items are told apart by Name. Because of CheckOnClick, the week-number item's
        /// Checked state has already flipped when Click fires, so it is copied as is.
        /// </summary>
        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
                return;
            if (menuItem.CheckOnClick && menuItem.Name == showWeekNumberToolStripMenuItem.Name)
            {
                this.monthCalendar1.ShowWeekNumbers = showWeekNumberToolStripMenuItem.Checked;
                // Week numbers change the calendar's width, so it is recentred.
                monthCalendar1.Location = new Point((this.Width - monthCalendar1.Width) / 2, 5);
            }
            else if (menuItem.Name == showSingleMonthToolStripMenuItem.Name)
                this.monthCalendar1.CalendarDimensions = new Size(1, 1);
            else if (menuItem.Name == showTwoMonthsToolStripMenuItem.Name)
                this.monthCalendar1.CalendarDimensions = new Size(1, 2);
            else if (menuItem.Name == showThreeMonthsToolStripMenuItem.Name)
                this.monthCalendar1.CalendarDimensions = new Size(1, 3);

        }
        /// <summary>
        /// Keeps the calendar centred horizontally, 5 pixels from the top.
        /// </summary>
        private void HistoryNaviForm_SizeChanged(object sender, EventArgs e)
        {
            monthCalendar1.Location = new Point((this.Width - monthCalendar1.Width) / 2, 5);
        }
        private void OnCalendarVisibleChanged(object sender, EventArgs e)
        {
            if (firstVisible && monthCalendar1.Visible)
            {
                firstVisible = false;
                // Replaces the one-month-back selection from the constructor with today, but only
                // on the first show.
                this.monthCalendar1.SelectionStart = DateTime.Today;
                this.monthCalendar1.SelectionEnd = monthCalendar1.SelectionStart.AddDays(1).AddSeconds(-1);
            }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// The root's key and text are both RootText. UpdateTreeView reuses this node only when a
        /// path's first segment equals that key.
        /// </summary>
        private static void CreateRootNodes(UltraTree tree)
        {
            tree.Nodes.Clear();
            tree.Nodes.Add(StringResources.RootText, StringResources.RootText);
        }

        /// <summary>
        /// Copies the text to the result but drops every parenthesised group, except in three
        /// cases. A "(" without a matching ")" keeps the rest verbatim. A group equal to
        /// Resources.Blanks is kept. A final group is kept when the text collected so far already
        /// ends with "Pan Type", e.g. "Pan Type(x)(7)" becomes "Pan Type(7)". With no groups, the
        /// text is returned unchanged; an empty input returns "".
        /// </summary>
        private static string removeCounterText(string nodeText)
        {
            string nodeData = "";
            string leafText = nodeText;
            while (leafText.Length > 0)
            {
                int posStart = leafText.IndexOf('(');
                if (posStart >= 0)
                {
                    int posEnd = leafText.IndexOf(')', posStart + 1);
                    if (posEnd < 0)
                    {
                        nodeData += leafText;
                        break;
                    }
                    if (posEnd == leafText.Length-1 && nodeData.EndsWith("Pan Type"))
                    {
                        nodeData += leafText;
                        break;
                    }
                    nodeData += leafText.Substring(0, posStart);
                    string parenthesis = leafText.Substring(posStart, posEnd - posStart + 1);
                    if (parenthesis == Resources.Blanks)
                        nodeData += Resources.Blanks;
                    leafText = leafText.Substring(posEnd + 1);
                }
                else
                {
                    nodeData += leafText;
                    leafText = "";
                }
            }

            return nodeData;

        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The handlers are removed only on an explicit dispose. components is always created
            // in InitializeComponent.
            if (disposing && (components != null))
            {
                if (this.historyView != null)
                {
                    this.historyView.ultraNavigationBar1.InitializeLocations -= new Infragistics.Win.Misc.UltraWinNavigationBar.InitializeLocationsHandler(this.ultraNavigationBar1_InitializeLocations);
                    this.historyView.ultraNavigationBar1.SelectedLocationChanged -= new Infragistics.Win.Misc.UltraWinNavigationBar.SelectedLocationChangedHandler(this.ultraNavigationBar1_SelectedLocationChanged);
                    this.historyView.ultraToolbarsManager1.AfterNavigation -= new Infragistics.Win.UltraWinToolbars.AfterNavigationEventHandler(this.ultraToolbarsManager1_AfterNavigation);
                    // Cleared so that later calls see no view.
                    this.historyView = null;
                }
                // Without this, the static event would keep the form reachable and keep calling
                // InvokeClickButton after its controls are gone.
                ProcedureHistoryAccessor.HistorySynchronized -= ProcedureHistoryAccessor_HistorySynchronized;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryNaviForm));
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode2 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override override2 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode3 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override override3 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode4 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode5 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode6 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode7 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override override4 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.ultraTree1 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonShowSearchTree = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowCalendar = new System.Windows.Forms.ToolStripButton();
            this.monthCalendar1 = new System.Windows.Forms.MonthCalendar();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showSingleMonthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showTwoMonthsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showThreeMonthsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.showWeekNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.pgbSync = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTree1
            // 
            resources.ApplyResources(this.ultraTree1, "ultraTree1");
            this.ultraTree1.DrawsFocusRect = Infragistics.Win.DefaultableBoolean.True;
            this.ultraTree1.FullRowSelect = true;
            this.ultraTree1.HideSelection = false;
            this.ultraTree1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ultraTree1.Indent = 10;
            this.ultraTree1.Name = "ultraTree1";
            this.ultraTree1.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            appearance1.BackColor = System.Drawing.Color.MintCream;
            appearance1.BackColor2 = System.Drawing.Color.Teal;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance1.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            override1.ActiveNodeAppearance = appearance1;
            ultraTreeNode1.Override = override1;
            resources.ApplyResources(ultraTreeNode1, "ultraTreeNode1");
            appearance2.BackColor = System.Drawing.Color.MintCream;
            appearance2.BackColor2 = System.Drawing.Color.Teal;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.FontData.BoldAsString = resources.GetString("resource.BoldAsString1");
            override2.ActiveNodeAppearance = appearance2;
            ultraTreeNode2.Override = override2;
            resources.ApplyResources(ultraTreeNode2, "ultraTreeNode2");
            appearance3.BackColor = System.Drawing.Color.MintCream;
            appearance3.BackColor2 = System.Drawing.Color.Teal;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.FontData.BoldAsString = resources.GetString("resource.BoldAsString2");
            override3.ActiveNodeAppearance = appearance3;
            ultraTreeNode3.Override = override3;
            resources.ApplyResources(ultraTreeNode3, "ultraTreeNode3");
            resources.ApplyResources(ultraTreeNode4, "ultraTreeNode4");
            resources.ApplyResources(ultraTreeNode5, "ultraTreeNode5");
            resources.ApplyResources(ultraTreeNode6, "ultraTreeNode6");
            resources.ApplyResources(ultraTreeNode7, "ultraTreeNode7");
            this.ultraTree1.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode1,
            ultraTreeNode2,
            ultraTreeNode3,
            ultraTreeNode4,
            ultraTreeNode5,
            ultraTreeNode6,
            ultraTreeNode7});
            appearance4.BackColor = System.Drawing.Color.White;
            appearance4.BackColor2 = System.Drawing.Color.DeepSkyBlue;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = resources.GetString("resource.BoldAsString3");
            appearance4.ForeColor = System.Drawing.Color.Black;
            override4.ActiveNodeAppearance = appearance4;
            this.ultraTree1.Override = override4;
            this.ultraTree1.Click += new System.EventHandler(this.OnTreeNodeClicked);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonShowSearchTree,
            this.toolStripButtonShowCalendar});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonShowSearchTree
            // 
            this.toolStripButtonShowSearchTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonShowSearchTree, "toolStripButtonShowSearchTree");
            this.toolStripButtonShowSearchTree.Name = "toolStripButtonShowSearchTree";
            this.toolStripButtonShowSearchTree.Click += new System.EventHandler(this.OnClickButtonTreeView);
            // 
            // toolStripButtonShowCalendar
            // 
            this.toolStripButtonShowCalendar.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShowCalendar.Image = global::CalroVex.ThermalResources.Properties.Resources.history16;
            resources.ApplyResources(this.toolStripButtonShowCalendar, "toolStripButtonShowCalendar");
            this.toolStripButtonShowCalendar.Name = "toolStripButtonShowCalendar";
            this.toolStripButtonShowCalendar.Click += new System.EventHandler(this.OnClickButtonCalendar);
            // 
            // monthCalendar1
            // 
            resources.ApplyResources(this.monthCalendar1, "monthCalendar1");
            this.monthCalendar1.ContextMenuStrip = this.contextMenuStrip1;
            this.monthCalendar1.MaxDate = new System.DateTime(2020, 12, 9, 0, 0, 0, 0);
            this.monthCalendar1.MaxSelectionCount = 1000;
            this.monthCalendar1.MinDate = new System.DateTime(2009, 1, 1, 0, 0, 0, 0);
            this.monthCalendar1.Name = "monthCalendar1";
            this.monthCalendar1.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.monthCalendar1_DateSelected);
            this.monthCalendar1.VisibleChanged += new System.EventHandler(this.OnCalendarVisibleChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showSingleMonthToolStripMenuItem,
            this.showTwoMonthsToolStripMenuItem,
            this.showThreeMonthsToolStripMenuItem,
            this.toolStripSeparator1,
            this.showWeekNumberToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // showSingleMonthToolStripMenuItem
            // 
            this.showSingleMonthToolStripMenuItem.Name = "showSingleMonthToolStripMenuItem";
            resources.ApplyResources(this.showSingleMonthToolStripMenuItem, "showSingleMonthToolStripMenuItem");
            this.showSingleMonthToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // showTwoMonthsToolStripMenuItem
            // 
            this.showTwoMonthsToolStripMenuItem.Name = "showTwoMonthsToolStripMenuItem";
            resources.ApplyResources(this.showTwoMonthsToolStripMenuItem, "showTwoMonthsToolStripMenuItem");
            this.showTwoMonthsToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // showThreeMonthsToolStripMenuItem
            // 
            this.showThreeMonthsToolStripMenuItem.Name = "showThreeMonthsToolStripMenuItem";
            resources.ApplyResources(this.showThreeMonthsToolStripMenuItem, "showThreeMonthsToolStripMenuItem");
            this.showThreeMonthsToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // showWeekNumberToolStripMenuItem
            // 
            this.showWeekNumberToolStripMenuItem.CheckOnClick = true;
            this.showWeekNumberToolStripMenuItem.Name = "showWeekNumberToolStripMenuItem";
            resources.ApplyResources(this.showWeekNumberToolStripMenuItem, "showWeekNumberToolStripMenuItem");
            this.showWeekNumberToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // lblPrompt
            // 
            this.lblPrompt.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrompt, "lblPrompt");
            this.lblPrompt.Name = "lblPrompt";
            // 
            // pgbSync
            // 
            resources.ApplyResources(this.pgbSync, "pgbSync");
            this.pgbSync.Name = "pgbSync";
            this.pgbSync.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // HistoryNaviForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.pgbSync);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.monthCalendar1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.ultraTree1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "HistoryNaviForm";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.SizeChanged += new System.EventHandler(this.HistoryNaviForm_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
