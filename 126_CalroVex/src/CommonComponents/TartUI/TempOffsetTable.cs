/*
 * Shows one temperature-offset table as an editable two-column list and syncs it with the
 * instrument in background workers. Setting TableSet marks the control Busy and starts pullWorker,
 * which reads the temperature and offset arrays for that set. When the pull completes, rows where
 * either value is non-zero are listed, and the state becomes Clean or Empty. Edits through
 * FloatEditor set the state to Dirty. DoUpdate then compacts the rows into new arrays and starts
 * pushWorker, which writes both arrays and sends the correction on or off command. offsetLength,
 * taken from the last pull, sizes those arrays and caps the row count.
 */
using System;
using System.Windows.Forms;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.General;
using System.Windows.Forms.VisualStyles;
using System.Diagnostics;

namespace CalroVex.CommonComponents.TartUI.G3
{
    public class TempOffsetTable : UserControl
    {
        /// <summary>
        /// Values index the TocDef and device arrays below: Upper uses 2880/2881 and Peltier uses
        /// 2886/2887, with Middle and Peltier taking 2 and 3 implicitly.
        /// </summary>
        public enum TempTableSet
        {
            Upper = 0,
            Lower = 1,
            Middle,
            Peltier
        }

        /// <summary>
        /// Empty after a failed pull; Clean after a pull or a successful push; Dirty after an edit
        /// or a failed push; Busy while a pull started by TableSet runs.
        /// </summary>
        public enum TempTableState
        {
            Empty = 0,
            Clean = 1,
            Dirty = 2,
            Busy = 3
        }

        private readonly ISuperTartDB tart;
        private LightListViewControl llv;

        private TempTableSet tableSet;
        private TempTableState tableState = TempTableState.Empty;

        readonly TocDef[] tempTblTemp =
        {
            (TocDef)2880,
            (TocDef)2882,
            (TocDef)2884,
            (TocDef)2886
        };
        readonly TocDef[] tempTblOffset =
        {
            (TocDef)2881,
            (TocDef)2883,
            (TocDef)2885,
            (TocDef)2887
        };

        /// <summary>
        /// onDoPush picks the On entry when any pushed offset is non-zero, and the Off entry
        /// otherwise.
        /// </summary>
        readonly TempAccyDevice[] tempCorrOffDev =
        {
            TempAccyDevice.TCorrUpperOff,
            TempAccyDevice.TCorrLowerOff,
            TempAccyDevice.TCorrMidOff,
            TempAccyDevice.TCorrPeltierOff
        };
        readonly TempAccyDevice[] tempCorrOnDev =
        {
            TempAccyDevice.TCorrUpperOn,
            TempAccyDevice.TCorrLowerOn,
            TempAccyDevice.TCorrMidOn,
            TempAccyDevice.TCorrPeltierOn
        };
        private readonly AresG3TemperatureControl tempCntrl;

        private float[] tempSet;
        private float[] offsetSet;

        /// <summary>
        /// Element count of the last pulled entry. It sizes the arrays built by DoUpdate, the count
        /// sent by doPush and the row limit in DoAppend, and stays 0 until a pull runs.
        /// </summary>
        private int offsetLength;

        /// <summary>
        /// Guards tableSet, which onDoPull reads on the worker thread while the UI thread may set
        /// it.
        /// </summary>
        private readonly object lockObj = new object();
        private System.ComponentModel.BackgroundWorker pushWorker;
        private System.Windows.Forms.ContextMenuStrip tempOffsetContextMenu;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearallStripMenuItem;
        System.ComponentModel.IContainer components = null;
        private System.ComponentModel.BackgroundWorker pullWorker;

        public TempOffsetTable()
        {
            InitializeComponent();
        }

        /// <summary>
        /// tCntrl must be an AresG3TemperatureControl for onDoPush to send correction commands;
        /// otherwise tempCntrl is null.
        /// </summary>
        public TempOffsetTable(ISuperTartDB tart, ITempControl tCntrl)
        {
            this.tart = tart;
            tempCntrl = tCntrl as AresG3TemperatureControl;
            InitializeComponent();
            initLLV();
        }

        /// <summary>
        /// Both columns use the double comparer and format, matching the double values stored by
        /// onPullDone and DoAppend.
        /// </summary>
        private void initLLV()
        {
            llv = new LightListViewControl();
            Controls.Add(llv);
            llv.AddColumn(Resources.TempOffsetTable_initLLV_, 100, true, 0,
                LightListViewControl.DoubleComparer, LightListViewControl.DoubleFormat, new FloatEditor(this));
            llv.AddColumn(Resources.OffsetTable_initLLV_, 100, true, 1,
                LightListViewControl.DoubleComparer, LightListViewControl.DoubleFormat, new FloatEditor(this));
            llv.Dock = DockStyle.Fill;

            llv.ColumnsSortable = true;
        }

        #region Events
        public delegate void TableStateChangeHandler(TempTableState state);
        public event TableStateChangeHandler OnTableStateChanged;
        #endregion

        #region Properties

        public TempTableSet TableSet
        {
            get
            {
                lock (lockObj)
                {
                    return tableSet;
                }
            }
            set
            {
                // Assigned to the field rather than to State, so no OnTableStateChanged event is
                // raised for Busy; listeners first hear of the pull when onPullDone sets Clean or
                // Empty.
                tableState = TempTableState.Busy;
                lock (lockObj)
                {
                    tableSet = value;
                }
                Trace.WriteLine("RunAsynch");
                // RunWorkerAsync throws while the worker is busy, so TableSet must not change
                // again before the previous pull completes.
                pullWorker.RunWorkerAsync();
            }
        }

        public TempTableState State
        {
            get
            {
                return tableState;
            }
            set
            {
                tableState = value;
                if (OnTableStateChanged != null)
                    OnTableStateChanged(tableState);
            }
        }

        public int RowCount => llv.RowCount;

        #endregion

        #region public API

        public void DoUpdate()
        {
            int num = llv.RowCount;
            tempSet = new float[offsetLength];
            offsetSet = new float[offsetLength];
            // Sorting on column 0 first puts equal temperatures side by side, so comparing with
            // the last kept temperature drops repeats. For example, sorted rows (0, 0), (25, 0.1),
            // (25, 0.2), (50, 0.3) keep only (25, 0.1) and (50, 0.3), and the unused array slots
            // stay zero.
            llv.UpdateSort(0);
            int c = 0;
            float fl = 0;
            bool first = true;
            for (int i = 0; i < num; i++)
            {
                LightListObjectArrayItem lloaItem = llv.GetRecord(i) as LightListObjectArrayItem;
                float f1 = getValue(lloaItem, 0);
                float f2 = getValue(lloaItem, 1);
                // The first kept row is not compared with fl.
                if ((f1.NotZeroish() || f2.NotZeroish()) && (first || !f1.EqualishTo(fl)))
                {
                    tempSet[c] = f1;
                    offsetSet[c] = f2;
                    c++;
                    fl = f1;
                    first = false;
                }
            }
            // The worker reads tempSet, offsetSet and TableSet off the UI thread; onPushDone
            // reports the outcome through State.
            pushWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Unparsable text or any type other than string, float or double yields 0, which DoUpdate
        /// treats as an empty cell.
        /// </summary>
        float getValue(LightListObjectArrayItem a, int ioff)
        {
            object o = a.GetColumnObjectData(ioff);
            float f = 0.0f;
            if (o is string)
                float.TryParse(o as string, out f);
            else if (o is float)
                f = (float)o;
            else if (o is double)
                f = (float)(double)o;
            return f;
        }

        public void DoClearAll()
        {
            llv.ClearList();
            llv.Invalidate();
        }

        #endregion
        #region push/pull as worker
        /// <summary>
        /// Stores the element count in offsetLength before pulling. Returns null when the pull
        /// reports failure or the result is not a float array.
        /// </summary>
        private float[] pullObj(TocDef td)
        {
            offsetLength = tart.GetObjQty(td);
            float[] ff = null;
            (bool bRc, object rObj) = tart.TryPullAndGetObjectAsync(td, 0, offsetLength, 3000).Result;
            if (bRc)
            {
                ff = rObj as float[];
            }
            return ff;
        }

        /// <summary>
        /// Sends offsetLength elements from index 0, so ff must hold at least that many; DoUpdate
        /// builds arrays of exactly that length.
        /// </summary>
        private bool doPush(TocDef td, float[] ff)
        {
            tart.SetObject(td, ff);
            tart.PushObjectToServer(td, 0, offsetLength);
            return true;
        }
        #endregion
        #region BackgroundWork
        /// <summary>
        /// If either pull fails, that array is left null, and onPullDone turns this into the Empty
        /// state.
        /// </summary>
        private void onDoPull(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            int iSet = (int)TableSet;

            tempSet = pullObj(tempTblTemp[iSet]);
            offsetSet = pullObj(tempTblOffset[iSet]);
            if (tempSet == null || offsetSet == null) return;
            for (int i = 0; i < offsetLength; i++)
            {
                Trace.WriteLine(i.ToString() + " rcv temp= " + tempSet[i].ToString() + " offset: " + offsetSet[i].ToString());
            }
        }
        /// <summary>
        /// Slots where both values are zero-ish count as unused and are hidden; a pulled pair (0,
        /// 0.5) is still listed.
        /// </summary>
        void onPullDone(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            llv.ClearList();
            if (tempSet == null || offsetSet == null)
            {
                State = TempTableState.Empty;
                return;
            }
            int len = offsetSet.Length;
            for (int i=0; i<len; i++)
            {
                if (offsetSet[i].NotZeroish() || tempSet[i].NotZeroish())
                {
                    LightListObjectArrayItem lloai = new LightListObjectArrayItem(2);
                    lloai.SetData(0, (double)tempSet[i]);
                    lloai.SetData(1, (double)offsetSet[i]);
                    llv.AddRowItem(lloai);
                }
            }
            State = TempTableState.Clean;
        }

        /// <summary>
        /// An all-zero table turns correction off for this set instead of on. For example, Upper
        /// with every offset at zero sends TCorrUpperOff.
        /// </summary>
        void onDoPush(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            int iSet = (int)TableSet;
            bool bNZ = false;

            for (int i = 0; i < offsetLength; i++)
            {
                Trace.WriteLine(i.ToString() + " temp= " + tempSet[i].ToString() + " offset: " + offsetSet[i].ToString());
                if (offsetSet[i].NotZeroish())
                    bNZ = true;
            }

            doPush(tempTblTemp[iSet], tempSet);
            doPush(tempTblOffset[iSet], offsetSet);
            TempAccyDevice td = bNZ ? tempCorrOnDev[iSet] : tempCorrOffDev[iSet];
            Trace.WriteLine("tempDev: " + td.ToString());
            tempCntrl.DoTempAccy(td, 0);
        }

        /// <summary>
        /// An exception thrown in onDoPush arrives as e.Error; the state then becomes Dirty, so the
        /// edits still count as unsent.
        /// </summary>
        void onPushDone(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Trace.WriteLine("onPushDone....");
            State = e.Error == null ? TempTableState.Clean : TempTableState.Dirty;
        }
        #endregion

        void onItemClick(object sender, ToolStripItemClickedEventArgs e)
        {
            string s = e.ClickedItem.Tag as string;
            Trace.WriteLine("onItemClick...." + s);
            switch (s)
            {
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds a zero row only while RowCount is below offsetLength, so the list never outgrows
        /// the device array. DoUpdate drops the zero row unless a value is entered.
        /// </summary>
        public void DoAppend()
        {
            if (RowCount < offsetLength)
            {
                LightListObjectArrayItem lli = new LightListObjectArrayItem(2);
                lli.SetData(0, 0.0);
                lli.SetData(1, 0.0);
                llv.AddRowItem(lli);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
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




    /// <summary>
    /// In-place TextBox editor for the list's cells. Committing an edit by losing focus, Tab or
    /// Return marks the parent table Dirty.
    /// </summary>
    class FloatEditor : TextBox, IInplaceEditor
    {
        private readonly TempOffsetTable parent;
        /// <summary>
        /// Set once EditComplete has been raised for the current edit, so losing focus after a key
        /// commit does not raise it a second time. It is reset when the editor is shown again.
        /// </summary>
        private bool completeEdit;
        const string dblFmt = "F4";


        public FloatEditor(TempOffsetTable parent)
            : base()
        {
            this.parent = parent;
        }

        public event KeyEventHandler EditComplete;

        public event KeyEventHandler EditStart;

        public bool CanEdit
        {
            get { return true; }
        }

        public bool Initialized
        {
            get; set;
        }


        /// <summary>
        /// Text that does not parse reads back as 0. The setter expects a boxed double, and the
        /// cast throws for any other type.
        /// </summary>
        public object Value
        {
            get
            {
                double d;
                double.TryParse(Text, out d);
                return d;
            }
            set
            {
                double d = (double)value;
                Text = d.ToString(dblFmt);
            }
        }

        public bool UsesColumnTextFormat
        {
            get { return false; }
        }

        public Control Control
        {
            get { return this; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                Focus();
                completeEdit = false;
            }
        }
        /// <summary>
        /// Raises EditComplete with null arguments, then marks the table Dirty.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (EditComplete != null && !completeEdit)
            {
                completeEdit = true;
                EditComplete(this, null);
                parent.State = TempOffsetTable.TempTableState.Dirty;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Tab and Return commit the edit and mark the table Dirty; Escape ends it without doing
            // so. They are also withheld from the base TextBox handler.
            if(e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            { 
                if (EditComplete != null && !completeEdit)
                {
                    completeEdit = true;
                    EditComplete(this, e);
                    if (e.KeyCode != Keys.Escape)
                        parent.State = TempOffsetTable.TempTableState.Dirty;
                }
            }
            else
                base.OnKeyDown(e);
        }
    }


}
