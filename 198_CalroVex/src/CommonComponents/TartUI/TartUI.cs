/*
 * A WinForms control edits one of four temperature/offset tables held on a TartDB server, and a
 * small item class describes one file in an update list. Setting TableSet starts a background pull
 * that fills two float arrays; onPullDone then lists every non-empty pair as a two-column row and
 * marks the table Clean. FloatEditor marks the table Dirty when a cell edit ends. DoUpdate
 * rebuilds the arrays from the sorted rows and starts a background push, which writes both arrays
 * and then turns the set's correction device on or off. The fields tempSet, offsetSet and
 * offsetLength are shared by the UI thread and both workers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI {
    public class TempOffsetTable : UserControl {
        public delegate void TableStateChangeHandler(TempTableState state);

        public enum TempTableSet {
            Upper,
            Lower,
            Middle,
            Peltier
        }

        public enum TempTableState {
            Empty,
            Clean,
            Dirty,
            Busy
        }

        /// <summary>
        /// These arrays are indexed by (int)TempTableSet, so their order must match the enum: Upper
        /// uses the base id, Lower base+2, Middle base+4 and Peltier base+6.
        /// </summary>
        private readonly TocDef[] tempTblTemp = {
            TocDef.bcFtTempVarTempId, TocDef.bcFtTempVarTempId + 2,
            TocDef.bcFtTempVarTempId + 4, TocDef.bcFtTempVarTempId + 6
        };

        private readonly TocDef[] tempTblOffset = {
            TocDef.bcFtTempVarOffsetId, TocDef.bcFtTempVarOffsetId + 2,
            TocDef.bcFtTempVarOffsetId + 4, TocDef.bcFtTempVarOffsetId + 6
        };

        /// <summary>
        /// onDoPush picks from this array, by the same index, when every offset in the set is near
        /// zero.
        /// </summary>
        private readonly CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice[] tempCorrOffDev = {
             CommonComponents.InstrumentAresG2.TempAccyDevice.Upper_TableOff, 
             CommonComponents.InstrumentAresG2.TempAccyDevice.Lower_TableOff,
             CommonComponents.InstrumentAresG2.TempAccyDevice.Middle_TableOff,
             CommonComponents.InstrumentAresG2.TempAccyDevice.Peltier_TableOff
        };

        /// <summary>
        /// onDoPush picks from this array when at least one offset in the set is not near zero.
        /// </summary>
        private readonly CalroVex.CommonComponents.InstrumentAresG2.TempAccyDevice[] tempCorrOnDev = {
            CommonComponents.InstrumentAresG2.TempAccyDevice.Upper_TableOn, 
            CommonComponents.InstrumentAresG2.TempAccyDevice.Lower_TableOn,
            CommonComponents.InstrumentAresG2.TempAccyDevice.Middle_TableOn,
            CommonComponents.InstrumentAresG2.TempAccyDevice.Peltier_TableOn
        };

        private readonly ISuperTartDB tart;

        /// <summary>
        /// Only guards tableSet, which the pull and push workers read from their own threads.
        /// </summary>
        private readonly object lockObj = new object();
        private IContainer components = null;
        private CalroVex.Common.LightListView.LightListViewControl llv;

        private TempTableSet tableSet;
        private readonly CalroVex.CommonComponents.InstrumentAresG2.AresG2TemperatureControl tempCntrl;

        private TempTableState tableState = TempTableState.Empty;

        /// <summary>
        /// Filled by pullObj from the server's object quantity. It caps the rows DoAppend allows,
        /// sizes the arrays in DoUpdate and sets the push length. Until the first pull it is 0, so
        /// DoAppend adds nothing and DoUpdate builds empty arrays.
        /// </summary>
        private int offsetLength = 0;
        private float[] offsetSet;
        private BackgroundWorker pullWorker;
        private BackgroundWorker pushWorker;
        private float[] tempSet;
        private ContextMenuStrip tempOffsetContextMenu;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem sortStripMenuItem;
        private ToolStripMenuItem clearallStripMenuItem;

        public TempOffsetTable() {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor builds the list view; after the parameterless one, llv stays null
        /// and RowCount, DoUpdate and the menu commands cannot work.
        /// </summary>
        public TempOffsetTable(ISuperTartDB tart, InstrumentAresG2.ITempControl tCntrl) {
            this.tart = tart;
            tempCntrl = tCntrl as CalroVex.CommonComponents.InstrumentAresG2.AresG2TemperatureControl;
            InitializeComponent();
            initLLV();
        }

        /// <summary>
        /// Column 0 holds the temperature and column 1 the offset, as doubles, which is what
        /// getValue and onPullDone assume. Both columns use a FloatEditor tied to this control, so
        /// ending an edit can mark the table Dirty.
        /// </summary>
        private void initLLV() {
            llv = new CalroVex.Common.LightListView.LightListViewControl();
            Controls.Add(llv);
            llv.AddColumn(Resources.TempOffsetTable_initLLV_, 100, true, 0,
                CalroVex.Common.LightListView.LightListViewControl.DoubleComparer,
                CalroVex.Common.LightListView.LightListViewControl.DoubleFormat, new FloatEditor(this));
            llv.AddColumn(Resources.OffsetTable_initLLV_, 100, true, 1, 
                CalroVex.Common.LightListView.LightListViewControl.DoubleComparer,
                CalroVex.Common.LightListView.LightListViewControl.DoubleFormat, new FloatEditor(this));
            llv.Dock = DockStyle.Fill;
            llv.ColumnsSortable = true;
        }

        public event TableStateChangeHandler OnTableStateChanged;

        public TempTableSet TableSet {
            get {
                lock (lockObj) {
                    return tableSet;
                }
            }
            // The Busy state is written straight to the field, so no event fires here; listeners
            // hear of the change when onPullDone sets Empty or Clean.
            // BackgroundWorker.RunWorkerAsync throws if the pull worker is still busy, so the set
            // must not change again before the previous pull completes.
            set {
                tableState = TempTableState.Busy;

                lock (lockObj) {
                    tableSet = value;
                }

                Trace.WriteLine("RunAsynch");
                pullWorker.RunWorkerAsync();
            }
        }

        public TempTableState State {
            get {
                return tableState;
            }
            set {
                tableState = value;
                // The workers and the editor set the state through here, so OnTableStateChanged
                // is raised.
                if (null != OnTableStateChanged) OnTableStateChanged.Invoke(tableState);
            }
        }

        public int RowCount => llv.RowCount;

        /// <summary>
        /// Sorts by temperature, then packs the non-empty rows into new arrays of offsetLength and
        /// pushes them. Any slots left unused stay 0, and pulls skip such pairs. Example with
        /// offsetLength 4 and sorted rows 10/0.5, 10/0.7, 20/-0.1: tempSet becomes {10,20,0,0} and
        /// offsetSet {0.5,-0.1,0,0}. The row count must not exceed offsetLength, which DoAppend
        /// enforces for added rows.
        /// </summary>
        public void DoUpdate() {
            int ii = llv.RowCount;

            tempSet = new float[offsetLength];
            offsetSet = new float[offsetLength];
            llv.UpdateSort(0);

            int psc = 0;
            float tprev = 0f;
            bool first = true;
            for (int ii1 = 0; ii1 < ii; ii1++) {
                Common.LightListView.LightListObjectArrayItem luai = llv.GetRecord(ii1) as Common.LightListView.LightListObjectArrayItem;

                float temp = getValue(luai, 0);
                float offset = getValue(luai, 1);

                // A row whose temperature and offset are both near zero counts as empty and is not
                // sent.
                if (temp.NotZeroish() || offset.NotZeroish()) {
                    // For duplicate temperatures only the first row after the sort is kept. The
                    // first kept row is not compared with tprev.
                    if (first || !temp.EqualishTo(tprev)) {
                        tempSet[psc] = temp;
                        offsetSet[psc] = offset;
                        ++psc;
                        tprev = temp;
                        first = false;
                    }
                }

            }

            // The push runs on the worker thread; State changes only when onPushDone runs.
            pushWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Cell data can be a string, float or double. Text that does not parse, or any other type,
        /// reads as 0, so such a cell can make its row count as empty.
        /// </summary>
        private float getValue(Common.LightListView.LightListObjectArrayItem a, int ioff) {
            var obj = a.GetColumnObjectData(ioff);
            float rr = 0f;
            if (obj is string)
                float.TryParse(obj as string, out rr);
            else if (obj is float)
                rr = (float)obj;
            else if (obj is double)
                rr = (float)((double)obj);
            return rr;
        }
        
        /// <summary>
        /// Clears only the view. The server keeps its table until DoUpdate pushes the cleared,
        /// all-zero arrays.
        /// </summary>
        public void DoClearAll() {
            llv.ClearList();
            llv.Invalidate();
        }

        /// <summary>
        /// As a side effect this sets offsetLength from the server's quantity for td. onDoPull
        /// calls it twice, so the offset table's quantity overwrites the temperature table's, and
        /// both tables are taken to have the same length.
        /// </summary>
        private float[] pullObj(TocDef td) {
            offsetLength = tart.GetObjQty(td);
            float[] ff = null;
            tart.PullObjectFromServer(td, 0, offsetLength);
            // If the transfer does not complete, this returns null and the callers check for it.
            if (tart.WaitTx(td)) {
                var rr = tart.GetObject(td);

                ff = rr as float[];
            }
            return ff;
        }

        /// <summary>
        /// Stores the array locally, then sends offsetLength elements from index 0 without waiting
        /// for the transfer.
        /// </summary>
        private bool doPush(TocDef td, float[] ff) {
            tart.SetObject(td, ff);
            tart.PushObjectToServer(td, 0, offsetLength);
            return true;
        }

        /// <summary>
        /// Runs on the worker thread. It reads TableSet through the lock and leaves its results in
        /// fields that onPullDone reads on completion.
        /// </summary>
        private void onDoPull(object sender, System.ComponentModel.DoWorkEventArgs e) {
            int ise = (int)TableSet;
            tempSet = pullObj(tempTblTemp[ise]);
            offsetSet = pullObj(tempTblOffset[ise]);
            if (tempSet == null || offsetSet == null) return;

            for (int ii = 0; ii < offsetLength; ii++) {
                Trace.WriteLine(ii + " rcv temp= " + tempSet[ii] + " offset: " + offsetSet[ii]);
            }
        }

        /// <summary>
        /// Rebuilds the list from the pulled arrays. If either pull failed, the list stays empty
        /// and the state becomes Empty. Values are widened to double to match the column comparer,
        /// the column format and FloatEditor.Value.
        /// </summary>
        private void onPullDone(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            llv.ClearList();
            if (tempSet == null || offsetSet == null) {
                State = TempTableState.Empty;
                return;
            }

            // The loop length comes from offsetSet, and tempSet is indexed with the same bound.
            int np = offsetSet.Length;
            for (int ii = 0; ii < np; ii++) {
                if (offsetSet[ii].NotZeroish() || tempSet[ii].NotZeroish()) {
                    var luai = new Common.LightListView.LightListObjectArrayItem(2);
                    luai.SetData(0, (double)tempSet[ii]);
                    luai.SetData(1, (double)offsetSet[ii]);
                    llv.AddRowItem(luai);
                }
            }

            State = TempTableState.Clean;
        }

        /// <summary>
        /// Runs on the worker thread after DoUpdate. Example for the Upper set with offsets
        /// {0.5,0,0,0}: notZero becomes true, so Upper_TableOn is sent to the temperature control.
        /// If every offset is near zero, Upper_TableOff is sent instead.
        /// </summary>
        private void onDoPush(object sender, System.ComponentModel.DoWorkEventArgs e) {
            int ise = (int)TableSet;
            bool notZero = false;
            for (int ii = 0; ii < offsetLength; ii++) {
                Trace.WriteLine(ii + " temp= " + tempSet[ii] + " offset: " + offsetSet[ii]);
                if (offsetSet[ii].NotZeroish())
                    notZero = true;
            }

            doPush(tempTblTemp[ise], tempSet);
            doPush(tempTblOffset[ise], offsetSet);

            var tempDev = notZero ? tempCorrOnDev[ise] : tempCorrOffDev[ise];
            Trace.WriteLine("tempDev: " + tempDev);
            tempCntrl.DoTempAccy(tempDev, 0);
        }

        /// <summary>
        /// An exception thrown in onDoPush, whether while pushing or in DoTempAccy, arrives as
        /// e.Error and leaves the table Dirty, so the edits still count as not applied.
        /// </summary>
        private void onPushDone(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            Trace.WriteLine("onPushDone....");
            State = e.Error == null ? TempTableState.Clean : TempTableState.Dirty;
        }

        /// <summary>
        /// The context-menu items are matched by the Tag strings set in InitializeComponent.
        /// </summary>
        private void onItemClick(object sender, ToolStripItemClickedEventArgs e) {
            string cmd = e.ClickedItem.Tag as string;
            Trace.WriteLine("onItemClick...." + cmd);

            switch (cmd) {
                case "add":
                    DoAppend();
                break;

                case "delete":
                break;

                case "sort":
                    llv.UpdateSort(0);
                break;

                case "clearall":
                    DoClearAll();
                break;
            }
        }

        /// <summary>
        /// Adds a 0/0 row only while the list has fewer rows than the server table has slots.
        /// DoUpdate drops that row unless one of its cells is edited to a non-zero value.
        /// </summary>
        public void DoAppend() {
            if (RowCount < offsetLength) {
                var luai = new Common.LightListView.LightListObjectArrayItem(2);
                luai.SetData(0, (double)0);
                luai.SetData(1, (double)0);
                llv.AddRowItem(luai);
            }
        }
                
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TempOffsetTable));
            this.pushWorker = new System.ComponentModel.BackgroundWorker();
            this.pullWorker = new System.ComponentModel.BackgroundWorker();
            this.tempOffsetContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearallStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tempOffsetContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pushWorker
            // 
            this.pushWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.onDoPush);
            this.pushWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.onPushDone);
            // 
            // pullWorker
            // 
            this.pullWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.onDoPull);
            this.pullWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.onPullDone);
            // 
            // tempOffsetContextMenu
            // 
            this.tempOffsetContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.addToolStripMenuItem,
            this.sortStripMenuItem,
            this.clearallStripMenuItem});
            this.tempOffsetContextMenu.Name = "tempOffsetContextMenu";
            resources.ApplyResources(this.tempOffsetContextMenu, "tempOffsetContextMenu");
            this.tempOffsetContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.onItemClick);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Tag = "delete";
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Tag = "add";
            // 
            // sortStripMenuItem
            // 
            this.sortStripMenuItem.Name = "sortStripMenuItem";
            resources.ApplyResources(this.sortStripMenuItem, "sortStripMenuItem");
            this.sortStripMenuItem.Tag = "sort";
            // 
            // clearallStripMenuItem
            // 
            this.clearallStripMenuItem.Name = "clearallStripMenuItem";
            resources.ApplyResources(this.clearallStripMenuItem, "clearallStripMenuItem");
            this.clearallStripMenuItem.Tag = "clearall";
            // 
            // TempOffsetTable
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.tempOffsetContextMenu;
            this.Name = "TempOffsetTable";
            this.tempOffsetContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}

namespace CalroVex.CommonComponents.TartUI {
    /// <summary>
    /// An in-place text editor for the list view's number cells. completeEdit makes EditComplete
    /// fire at most once each time the editor is shown, whether the edit ends by key or by losing
    /// focus.
    /// </summary>
    internal class FloatEditor : TextBox, CalroVex.Common.LightListView.IInplaceEditor {
        private readonly CalroVex.CommonComponents.TartUI.TempOffsetTable parent;

        private const string dblFmt = "F4"; // format string for doubles
        private bool completeEdit;

        public FloatEditor(CalroVex.CommonComponents.TartUI.TempOffsetTable parent) {
            this.parent = parent;
        }

        public bool Initialized { get; set; }
        /// <summary>
        /// An unparsable Text reads as 0. The setter casts to double, so it accepts only boxed
        /// doubles, which are what this control stores; 1.23456 is shown as "1.2346".
        /// </summary>
        public object Value {
            get {
                double.TryParse(Text, out double vv);
                return vv;
            }

            set {
                var vvv = (double)value;
                Text = vvv.ToString(dblFmt);
            }
        }

        public bool UsesColumnTextFormat => false;

        public System.Windows.Forms.Control Control => this;

        public event KeyEventHandler EditComplete;

        public event KeyEventHandler EditStart;

        public bool CanEdit => true;

        System.Drawing.Size CalroVex.Common.LightListView.IInplaceEditor.Size { get => Size; set => Size = value; }
        System.Drawing.Point CalroVex.Common.LightListView.IInplaceEditor.Location { get => Location; set => Location = value; }
        bool CalroVex.Common.LightListView.IInplaceEditor.Visible { get => Visible; set => Visible = value; }

        /// <summary>
        /// Showing the editor starts a new edit, so the once-only flag is cleared here.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            if (Visible) {
                Focus();
                completeEdit = false;
            }
        }

        /// <summary>
        /// After Tab, Return or Escape has already completed the edit, the focus loss that follows
        /// does not fire EditComplete again.
        /// </summary>
        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);

            if (null != EditComplete && !completeEdit) {
                completeEdit = true;
                EditComplete.Invoke(this, null);
                // Ending an edit by losing focus, Tab or Return marks the table Dirty; Escape
                // ends it without doing so.
                parent.State = CalroVex.CommonComponents.TartUI.TempOffsetTable.TempTableState.Dirty;
            }
        }

        /// <summary>
        /// These three keys are not passed on to the TextBox; all other keys are.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e) {
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape) {
                if (null != EditComplete && !completeEdit) {
                    completeEdit = true;
                    EditComplete.Invoke(this, e);
                    if (e.KeyCode != Keys.Escape)
                        parent.State = CalroVex.CommonComponents.TartUI.TempOffsetTable.TempTableState.Dirty;
                }
            } else base.OnKeyDown(e);
        }
    }
}

namespace CalroVex.CommonComponents.TartUI {
    /// <summary>
    /// Describes one file for an update list: its id, a display name, and the file's date compared
    /// with the date on the server, both shown as short date strings. FileName is always stored
    /// lowercase, both here and in its setter.
    /// </summary>
    public class UpdateClassItem : ICloneable {
        private readonly DateTime dtFile;
        private readonly DateTime dtTart;
        private string _fileName;
        private TocDef td;

        public UpdateClassItem(string fileName, TocDef td, DateTime dtFile, DateTime dtTart) {
            this.dtFile = dtFile;
            this.dtTart = dtTart;
            TD = td;

            CurrentVersion = dtTart.ToShortDateString();
            NewVersion = dtFile.ToShortDateString();

            this._fileName = fileName.ToLower();
            Checked = true;
            Validated = false;
            PercentComplete = 0;
            Name = getName(td);
        }

        public bool Checked { get; set; }
        public bool Validated { get; set; }

        public DateTime DtFile {
            get {
                return dtFile;
            }
        }

        public DateTime DtTart {
            get {
                return dtTart;
            }
        }

        public TocDef TD {
            get {
                return td;
            }
            // Changing the id also refreshes Name, so the two stay in step.
            set {
                td = value;
                Name = getName(td);
            }
        }

        public string Name { get; set; }
        public string CurrentVersion { get; set; }
        public string NewVersion { get; set; }

        public string FileName {
            get {
                return _fileName;
            }
            set {
                _fileName = value.ToLower();
            }
        }

        public int PercentComplete { get; set; }

        /// <summary>
        /// Maps each PicCode id and the two CE ids to their resource names; any other id gets the
        /// generic support-file name.
        /// </summary>
        private static string getName(TocDef td) {
            switch (td) {
                case TocDef.bcFtPicCodeA_Id:
                    return Resources.PicCodeA;
                case TocDef.bcFtPicCodeB_Id:
                    return Resources.PicCodeB;
                case TocDef.bcFtPicCodeC_Id:
                    return Resources.PicCodeC;
                case TocDef.bcFtPicCodeD_Id:
                    return Resources.PicCodeD;
                case TocDef.bcFtPicCodeE_Id:
                    return Resources.PicCodeE;
                case TocDef.bcFtPicCodeF_Id:
                    return Resources.PicCodeF;
                case TocDef.bcFtPicCodeG_Id:
                    return Resources.PicCodeG;
                case TocDef.bcFtPicCodeH_Id:
                    return Resources.PicCodeH;
                case TocDef.bcFtPicCodeI_Id:
                    return Resources.PicCodeI;
                case TocDef.bcFtPicCodeJ_Id:
                    return Resources.PicCodeJ;
                case TocDef.bcFtPicCodeK_Id:
                    return Resources.PicCodeK;
                case TocDef.bcFtPicCodeL_Id:
                    return Resources.PicCodeL;
                case TocDef.bcFtPicCodeM_Id:
                    return Resources.PicCodeM;
                case TocDef.bcFtPicCodeN_Id:
                    return Resources.PicCodeN;
                case TocDef.bcFtPicCodeO_Id:
                    return Resources.PicCodeO;
                case TocDef.bcFtPicCodeP_Id:
                    return Resources.PicCodeP;
                case TocDef.bcFtCELoader_Id:
                    return Resources.CELoader;
                case TocDef.bcFtCECode_Id:
                    return Resources.CECode;
                default:
                    return Resources.UpdateClassItem_getName_Support_file;
            }
        }

        /// <summary>
        /// Derives the letter from the id's distance to PicCodeA_Id: PicCodeA_Id gives 'A', and an
        /// id three above it gives 'D'. Ids below PicCodeA_Id give characters before 'A'.
        /// </summary>
        public static char getPICPrefix(TocDef td) {
            int offs = (int)td - (int)TocDef.bcFtPicCodeA_Id;
            return (char)('A' + offs);
        }

        /// <summary>
        /// For example: "&lt;Name&gt; : file.bin Curr-Tart: &lt;date&gt; New-File: &lt;date&gt;".
        /// </summary>
        public override string ToString() {
            return string.Format("{0} : {1} Curr-Tart: {2} New-File: {3}", Name, FileName, CurrentVersion,
                                 NewVersion);
        }

        /// <summary>
        /// The clone gets the same file name, id and dates. Checked, Validated and PercentComplete
        /// go back to true, false and 0, and Name and both version strings are rebuilt, so later
        /// changes to these are not copied.
        /// </summary>
        public object Clone() {
            return new UpdateClassItem(FileName, TD, dtFile, dtTart);
        }
    }
}
