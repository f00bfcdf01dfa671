/*
 * Shows and edits single objects of a live instrument's database through an ISuperTartDB. The user
 * picks an object by typing a numeric id or an enum name, or steps through database indices with
 * the arrow buttons. Picking an object only updates ActiveTD, ActiveOffset and ActiveIndex and
 * queues a read in pendingTD. A 500 ms UI timer turns that request, or the active object when
 * monitoring is on, into a read on a background task; the result comes back to the UI thread
 * through BeginInvoke. The result is shown only if the object and offset are still selected, so
 * late results for an old selection are dropped. Writes parse the update text through the
 * formatter, push it on a background task and then queue a re-read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using CalroVex.AresLink;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using System.Threading.Tasks;
using System.Threading;
using ILogMsg = CalroVex.AresLog.AresLogControlsG3.ILogMsg;
using Properties = CalroVex.Rheology.ARES.AresLink.AresLogControlsG3.Properties;

namespace CalroVex.AresLog.AresLogControls
{
    /// <summary>
    /// PeekNPokePanel is a usercontrol that facilitates viewing and
    /// editing system parameters in the live instrument being monitored
    /// by AresLink.  This window looks through the Toc09Def objects
    /// that are now available.
    /// </summary>
    public class PeekNPokePanel : System.Windows.Forms.UserControl
    {
        private int _activeIndex;  // internal storage for index
        /// <summary>
        /// Carries a finished read back to the UI thread: which object was read, which element
        /// offset, and the formatted text.
        /// </summary>
        private delegate void CalcDoneDelegate(TocDef tdDone, int offset, string valueStr);
        /// <summary>
        /// Replaced by every updateAsync call and disposed by the background task that call starts.
        /// </summary>
        CancellationTokenSource tokenSource;

        /// <summary>
        /// Owns the timer and both tooltips, so disposing it in Dispose also stops polling.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private Label label4;
        private Label label5;
        private TextBox objNameBox;
        private TextBox objValueBox;
        private TextBox updateValueBox;
        private TextBox objIdBox;
        private NumericUpDown numericUpDown1;
        private Button button1;
        private Button button2;
        private Button tdbSaveBtn;
        private Button button4;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private Button refreshBtn;
        private Button updateBtn;
        private Label label3;
        private TextBox typeBox;
        private Button monitorBtn;
        private GroupBox groupBox1;
        private Button logBtn;
        private CheckBox hexCheck;
        private System.Windows.Forms.Timer updateTimer;
        private CheckBox byteArrayCheck;
        private ToolTip toolTip1;
        private ToolTip valueToolTip;

        public PeekNPokePanel()
        {
            // A raw id cast to TocDef need not be a defined enum member; UpdateTocDef shows such
            // ids as "(unknown)".
            ActiveTD = (TocDef)2802;
            
            // Must exist before any checkbox handler runs, since onUseHex and onArrayToggle write
            // its flags directly.
            Formatter = new AresLogFormatter();
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            
            // initialize tooltip
            valueToolTip.SetToolTip(objValueBox,"empty");
        }
        
        /// <summary>
        /// AresLogFormatter used for formatting values as strings
        /// </summary>
        private AresLogFormatter Formatter
        {
            get;
            set;
        }

        /// <summary>
        /// The TartDBWrapper that supports poking tocdefs
        /// </summary>
        public ISuperTartDB SuperTart
        {
            // Expected to be set before the control loads; onLoad and UpdateTocDef do nothing
            // while it is null, while navigation, onUpdate and the background read call it without
            // checking.
            get;
            set;
        }

        /// <summary>
        /// The active Toc09Def object
        /// </summary>
        public TocDef ActiveTD
        {
            get;
            set;
        }

        /// <summary>
        /// The offset into the active TocDefs memory block
        /// </summary>
        public int ActiveOffset
        {
            // Element index within the active object's array; reset to 0 whenever a different
            // object is selected and set from numericUpDown1.
            get;
            set;
        }

        /// <summary>
        /// The next tod to stop to
        /// </summary>
        private TocDef pendingTD
        {
            // One-shot read request: on the next timer tick any value other than TocDef.INVALID is
            // read once at ActiveOffset and then cleared back to INVALID.
            get;
            set;
        }
        
        /// <summary>
        /// Maximum index we have in database
        /// </summary>
        private int MaxIndex
        {
            // Last valid database index, object count minus one, set in onLoad; the navigation
            // loops stop past it.
            get;
            set;
        }

        /// <summary>
        /// Minimum index we have in database
        /// </summary>
        private int MinIndex
        {
            get;
            set;
        }
        
        /// <summary>
        /// Indicates we are continuously polling
        /// </summary>
        public bool MonitorOn
        {
            // When true, every timer tick with no pending request re-reads the active object.
            get;
            set;
        }

        /// <summary>
        /// Indicates we are logging values
        /// </summary>
        public bool LogOn
        {
            get;
            set;
        }

        /// <summary>
        /// Last message going to log
        /// </summary>
        private string lastLogStr
        {
            // Keeps the same log line from being appended twice in a row.
            get;
            set;
        }

        /// <summary>
        /// Database index for the active TocDef
        /// </summary>
        public int ActiveIndex
        {
            get
            {
                return _activeIndex;
            }
            set
            {
                _activeIndex = value;
                // UpdateTocDef reads ActiveTD, not this index, so the display matches the new
                // index only once ActiveTD has been set too.
                UpdateTocDef();
            }
        }


        /// <summary>
        /// Refreshes only the descriptive fields, never the value. For example, a quantity of 8
        /// shows the offset spinner with range 0..7 and a details text of "8 x " plus the cast
        /// name; a quantity of 1 hides the spinner.
        /// </summary>
        private void UpdateTocDef()
        {
            if (SuperTart != null)
            {
                int qty = SuperTart.GetObjQty(ActiveTD);
                numericUpDown1.Visible = qty > 1;
                // Math.Max keeps Maximum at 0 when the object reports a quantity of 0.
                numericUpDown1.Maximum = Math.Max(qty - 1, 0);
                TartCast cast = SuperTart.GetObjType(ActiveTD);
                typeBox.Text = string.Format("{0} x {1}", qty, cast.ToString());
                // Ids outside the enum get the number plus "(unknown)", and the method returns
                // before TartWrap.GetName is called.
                if (!Enum.IsDefined(typeof(TocDef), ActiveTD))
                {
                    int p = (int)ActiveTD;
                    Trace.WriteLine("ActiveTD: " + p.ToString());
                    objIdBox.Text = p.ToString();
                    objNameBox.Text = String.Format("{0} (unknown)", p);
                    return;
                }
                objIdBox.Text = ((int)ActiveTD).ToString();
                objNameBox.Text = string.Format("{0} ({1})", ActiveTD, TartWrap.GetName(ActiveTD));
            }
        }


        /// <summary>
        /// Shows placeholders but leaves ActiveTD unchanged, so monitoring keeps reading the
        /// previously selected object.
        /// </summary>
        private void WipeTocDef()
        {
            objNameBox.Text = "---";
            numericUpDown1.Visible = false;
            typeBox.Text = "---";
            objValueBox.Text = "---";
        }

        /// <summary>
        /// The object count sets the navigation range: for example, 500 objects give indices
        /// 0..499. The starting ActiveTD is then mapped to its index.
        /// </summary>
        private void onLoad(object sender, EventArgs e)
        {

            if (SuperTart != null)
            {
                // Use the SuperTart instance to get the number of supported
                // variables in the Toc09Def enum.
                MaxIndex = SuperTart.GetObjCount() - 1;
                MinIndex = 0;
                ActiveIndex = SuperTart.GetIndex(ActiveTD);

                // update window data to current item
                UpdateTocDef();
            }
        }

        /// <summary>
        /// Steps down past every index checkIndex rejects. For example, from index 10 with index 9
        /// rejected, it selects 8. From index 0 the probe at -1 fails, so nothing changes.
        /// </summary>
        private void onPrevTocDef(object sender, EventArgs e)
        {
            int idx = ActiveIndex;
            do 
            {
                idx--;
            } while (!checkIndex(idx) && idx >= MinIndex);
            if (!checkIndex(idx))
                return;
            // new tocdef, start offset
            ActiveOffset = 0;
            updateFromIndex(idx);
        }


        /// <summary>
        /// Mirror of onPrevTocDef going upward; probing one past MaxIndex fails, so the selection
        /// stays on the last valid object.
        /// </summary>
        private void onNextTocDef(object sender, EventArgs e)
        {
            int idx = ActiveIndex;
            do
            {
                idx++;
            } while (!checkIndex(idx) && idx <= MaxIndex);
            if (!checkIndex(idx))
                return;
            // new tocdef, start offset
            ActiveOffset = 0;
            updateFromIndex(idx);
        }

        /// <summary>
        /// Makes the database item at index the active TocDef
        /// </summary>
        /// <param name="index"></param>
        private void updateFromIndex(int index)
        {
            // This assignment already refreshes the display, but with the old ActiveTD; the
            // UpdateTocDef call after ActiveTD is set is what shows the new object.
            ActiveIndex = index;
            ActiveTD = SuperTart.GetObjId(index);
            UpdateTocDef();
        }
        
        /// <summary>
        /// Determines if index and TartCast are valid
        /// </summary>
        /// <param name="index"></param>
        /// <returns>true if valid data object</returns>
        private bool checkIndex(int index)
        {
            // Out-of-range indices return false without querying SuperTart, which lets the
            // navigation loops probe one step past either end.
            bool retval = false;
            // check data service index
            if (index >= MinIndex && index <= MaxIndex)
            {
                // get id and cast
                TocDef td = SuperTart.GetObjId(index);
                TartCast tc = SuperTart.GetObjType(td);

                // skips unknown casts and casts 11 to 14
                if (tc != TartCast.NONE &&
                    (tc < (TartCast)11 || tc > (TartCast)14))
                {
                    retval = true;
                }
            }
            return retval;
        }
     
        /// <summary>
        /// Refresh is disabled while monitoring because every timer tick already re-reads the
        /// value.
        /// </summary>
        private void onMonitorToggle(object sender, EventArgs e)
        {
            MonitorOn = !MonitorOn;
            // change btn image
            if (MonitorOn)
            {
                monitorBtn.Image = Properties.Resources.recycle_ok;
            }
            else
            {
                monitorBtn.Image = Properties.Resources.recycle_delete;
            }

            // enable/disable refresh button
            refreshBtn.Enabled = !MonitorOn;
        }


        /// <summary>
        /// A number is taken as an id if it is an enum member or SuperTart reports a cast other
        /// than NONE for it. Other text is upper-cased and parsed as an enum name, so lower-case
        /// input matches upper-case names.
        /// </summary>
        private void onTextChange(object sender, EventArgs e)
        {
            if (SuperTart == null)
                return;

            int id = 0;
            TocDef itd = TocDef.INVALID;
            if (int.TryParse(objIdBox.Text, out id))
            {
                // Num == TocDef ID
                // Num, but not TocDef, must be other SuperTart def
                if (Enum.IsDefined(typeof(TocDef), id))
                {
                    itd = (TocDef)id;
                }
                else if (SuperTart.GetObjType((TocDef)id) != TartCast.NONE)
                {
                    itd = (TocDef)id;
                }
            }
            else
            {
                // Look for TocDef by Name
                string str = objIdBox.Text.ToUpper();
                TocDef td = TocDef.INVALID;
                if (Enum.TryParse(str, out td))
                {
                    itd = td;
                }
            }


            // see if it is a valid Toc09Def.
            if (itd == TocDef.INVALID)
            {
                // Unrecognized input blanks the display but keeps the previous selection active.
                WipeTocDef();
                return;
            }

            // Successfully found a Toc09Def
            int index = SuperTart.GetIndex(itd);
            ActiveTD = itd;
            ActiveOffset = 0;
            ActiveIndex= index;            

            // schedule calc_update
            pendingTD = itd;
            UpdateTocDef();
        }


        /// <summary>
        /// Closes the form that directly contains this panel.
        /// </summary>
        private void onExit(object sender, EventArgs e)
        {
            Form frm = this.Parent as Form;
            frm.Close();
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // A pending request takes priority over monitoring and is cleared right after its read
            // starts, so each request runs once.
            if (pendingTD != TocDef.INVALID && SuperTart != null)
            {
                updateAsync(pendingTD, ActiveOffset);
                pendingTD = TocDef.INVALID;
            }
            else if (MonitorOn)
            {
                updateAsync(ActiveTD, ActiveOffset);
            }
        }

        /// <summary>
        /// Progress from async call to calculate values from Tart
        /// </summary>
        /// <param name="tdDone"></param>
        /// <param name="offset"></param>
        /// <param name="valueStr"></param>
        private void onUpdateDone(TocDef tdDone, int offset, string valueStr)
        {
            // make sure we are still on the same Toc09Def
            if (tdDone == ActiveTD && offset == ActiveOffset)
            {
                // Only changed text updates the box, tooltip and log, so monitoring a steady value
                // writes nothing.
                if (objValueBox.Text != valueStr)
                {
                    // ok, change of value, update
                    objValueBox.Text = valueStr;
                    // update toolTip
                    valueToolTip.SetToolTip(objValueBox, valueStr);

                    // we logging that little puppy up?
                    if (LogOn)
                    {
                        // Messages go to the first open form when it implements ILogMsg. For
                        // example, offset 3 with value "1.5" gives "NAME[3] = 1.5"; offset 0 omits
                        // the brackets.
                        ILogMsg frm = Application.OpenForms[0] as ILogMsg;
                        string msgstr = ActiveOffset > 0 ? ActiveTD.ToString() + "[" + ActiveOffset.ToString() + "] = " + valueStr : ActiveTD.ToString() + " = " + valueStr;
                        if (frm != null && msgstr != lastLogStr)
                        {
                            frm.Append(msgstr);
                            lastLogStr = msgstr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the value held in the UI from the Tart, as data string
        /// </summary>
        private void updateFromTart(TocDef tdUpdate, int offset, out string valueStr, CancellationToken token)
        {
            // Byte and int arrays with UTF-8 display on are pulled whole and formatted as text;
            // with it off they fall through to the general path. FLOAT is pulled whole and shown
            // through the object's ToString, regardless of offset.
            TartCast cast = SuperTart.GetObjType(tdUpdate);
            if (cast == TartCast.TCAST_INTARR || cast == TartCast.TCAST_U08ARR)
            {
                // grab whole thing
                if (Formatter.Utf8Arrays)
                {
                    // Last element index, e.g. a quantity of 4 pulls elements 0..3.
                    int n = SuperTart.GetObjQty(tdUpdate) - 1;
                    SuperTart.PullObjectFromServer(tdUpdate, 0, n);
                    SuperTart.WaitTx(tdUpdate, 0, n);
                    object obj = SuperTart.GetObject(tdUpdate);
                    valueStr = Formatter.FormatUtf8Obj(cast, obj);
                    return;
                }

            }
            else if (cast == TartCast.FLOAT)
            {
                int n = SuperTart.GetObjQty(tdUpdate) - 1;
                SuperTart.PullObjectFromServer(tdUpdate, 0, n);
                SuperTart.WaitTx(tdUpdate, 0, n);
                valueStr = SuperTart.GetObject(tdUpdate).ToString();
                return;
            }

            // All other cast types
            int m = SuperTart.GetObjQty(tdUpdate) - 1;
            SuperTart.PullObjectFromServer(tdUpdate, 0, m);
            if (!SuperTart.WaitTx(tdUpdate, 0, m))
            {
                // If the wait reports failure, the code pauses 500 ms and then reads the local
                // copy anyway.
                System.Threading.Thread.Sleep(500);
            }
            object element = SuperTart.GetObject(tdUpdate, offset);
            valueStr = Formatter.FormatTartObj(cast, element, offset);
        }

        /// <summary>
        /// Tart calculations done asynchornously
        /// </summary>
        /// <param name="tdUpdate"></param>
        /// <param name="offset"></param>
        private void updateAsync(TocDef tdUpdate, int offset)
        {
            // A new source on every call replaces the field; the token goes to updateFromTart.
            tokenSource = new System.Threading.CancellationTokenSource();
            CancellationToken token = tokenSource.Token;
            // The pull and wait run off the UI thread, so a slow instrument does not freeze the
            // panel.
            Task.Run(() =>
            {
                // Overwritten on every normal return, since updateFromTart must assign its out
                // parameter.
                string valStr = "xxx";
                updateFromTart(tdUpdate, offset, out valStr, token);
                // Invoke the delegate on the main thread
                this.BeginInvoke(new CalcDoneDelegate(onUpdateDone),tdUpdate,offset,valStr);
                tokenSource.Dispose();
                return;
            });
        }

        /// <summary>
        /// The new formatting takes effect only on the next read, so a re-read is queued.
        /// </summary>
        private void onUseHex(object sender, EventArgs e)
        {
            // set flag then refresh current display
            Formatter.UseHex = hexCheck.Checked;
            pendingTD = ActiveTD;
        }

        private void onLogToggle(object sender, EventArgs e)
        {
            LogOn = !LogOn;
            logBtn.Image = LogOn ? Properties.Resources.note_add : Properties.Resources.note_delete;
        }

        /// <summary>
        /// The spinner value is the element index to read; a re-read of that element is queued.
        /// </summary>
        private void onOffsetChng(object sender, EventArgs e)
        {
            // new offset
            ActiveOffset = (int)numericUpDown1.Value;
            pendingTD = ActiveTD;
        }

        private void onRefresh(object sender, EventArgs e)
        {
            // Clearing first makes onUpdateDone see a change, so an unchanged value is redrawn;
            // the log still skips a line equal to the last one.
            objValueBox.Text = "";
            pendingTD = ActiveTD;
        }

        /// <summary>
        /// Text that TartObjFromString cannot turn into an object (null) writes nothing. FLOAT sets
        /// and pushes every element regardless of offset; offset 0 pushes the whole object; any
        /// other offset sets and pushes only that element.
        /// </summary>
        private void onUpdate(object sender, EventArgs e)
        {
            string inputstr = updateValueBox.Text;
            // The object and offset are captured now, so changing the selection during the write
            // does not redirect it.
            TocDef td = ActiveTD;
            int offset = ActiveOffset;
            TartCast tc = SuperTart.GetObjType(td);
            // create object
            object obj = Formatter.TartObjFromString(tc, inputstr);
            if (obj != null)
            {
                Task.Run(() =>
                {
                    if (tc == TartCast.FLOAT)
                    {
                        // stuff in local data and push the complete TocDef
                        int n = SuperTart.GetObjQty(td) - 1;
                        SuperTart.SetObject(td, obj);
                        SuperTart.PushObjectToServer(td, 0, n);
                        SuperTart.WaitTx(td, 0, n);
                    }
                    else if (offset == 0) // just one
                    {
                        // stuff in local data (only for single values/offset = 0. 
                        // Pushes the complete TocDef)
                        SuperTart.SetObject(td, obj);
                        SuperTart.PushObjectToServer(td);
                        SuperTart.WaitTx(td);
                    }
                    else    // ok, array or array derivitive, use offset
                    {
                        SuperTart.SetObject(td, offset, obj);
                        SuperTart.PushObjectToServer(td, offset);
                        SuperTart.WaitTx(td, offset, offset);
                    }
                    // get new values...
                    pendingTD = ActiveTD;
                    return;
                });
            }
        }

        private void onArrayToggle(object sender, EventArgs e)
        {
            // Flips the formatter flag on each CheckedChanged and queues a re-read so the new
            // array display appears.
            Formatter.Utf8Arrays = !Formatter.Utf8Arrays;
            pendingTD = ActiveTD;
        }

        /// <summary>
        /// Saving needs the first open form to implement ILogMsg; otherwise the click does nothing.
        /// </summary>
        private void onTdbSave(object sender, EventArgs e)
        {
            // Get the ILogMsg object, then do save
            ILogMsg frm = Application.OpenForms[0] as ILogMsg;
            if (frm != null)
            {
                AresLogUtils.DoTdbFileSave(SuperTart, frm);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. The update timer is enabled here at 500 ms, so polling
        /// of pendingTD starts once the control is created.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.objNameBox = new TextBox();
            this.objValueBox = new TextBox();
            this.updateValueBox = new TextBox();
            this.objIdBox = new TextBox();
            this.numericUpDown1 = new NumericUpDown();
            this.groupBox2 = new GroupBox();
            this.logBtn = new Button();
            this.label3 = new Label();
            this.typeBox = new TextBox();
            this.monitorBtn = new Button();
            this.button2 = new Button();
            this.button1 = new Button();
            this.groupBox3 = new GroupBox();
            this.byteArrayCheck = new CheckBox();
            this.hexCheck = new CheckBox();
            this.updateBtn = new Button();
            this.refreshBtn = new Button();
            this.groupBox1 = new GroupBox();
            this.tdbSaveBtn = new Button();
            this.button4 = new Button();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new ToolTip(this.components);
            this.valueToolTip = new ToolTip(this.components);
            ((ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(7, 19);
            this.label1.Margin = new Padding(4, 5, 4, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(76, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Object ID";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(32, 55);
            this.label2.Margin = new Padding(4, 5, 4, 5);
            this.label2.Name = "label2";
            this.label2.Size = new Size(51, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "Name";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(7, 27);
            this.label4.Margin = new Padding(4, 5, 4, 5);
            this.label4.Name = "label4";
            this.label4.Size = new Size(62, 20);
            this.label4.TabIndex = 3;
            this.label4.Text = "Current";
            this.label4.TextAlign = ContentAlignment.BottomCenter;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(7, 66);
            this.label5.Margin = new Padding(4, 5, 4, 5);
            this.label5.Name = "label5";
            this.label5.Size = new Size(62, 20);
            this.label5.TabIndex = 4;
            this.label5.Text = "Update";
            this.label5.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // objNameBox
            // 
            this.objNameBox.Location = new Point(91, 52);
            this.objNameBox.Margin = new Padding(4, 5, 4, 5);
            this.objNameBox.Name = "objNameBox";
            this.objNameBox.ReadOnly = true;
            this.objNameBox.Size = new Size(293, 26);
            this.objNameBox.TabIndex = 6;
            this.objNameBox.Text = "TEMP_SAMPLE (TempSample)";
            // 
            // objValueBox
            // 
            this.objValueBox.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.objValueBox.Location = new Point(77, 21);
            this.objValueBox.Margin = new Padding(4, 5, 4, 5);
            this.objValueBox.Name = "objValueBox";
            this.objValueBox.ReadOnly = true;
            this.objValueBox.Size = new Size(200, 29);
            this.objValueBox.TabIndex = 8;
            this.objValueBox.Text = "28.04";
            // 
            // updateValueBox
            // 
            this.updateValueBox.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.updateValueBox.Location = new Point(77, 60);
            this.updateValueBox.Margin = new Padding(4, 5, 4, 5);
            this.updateValueBox.Name = "updateValueBox";
            this.updateValueBox.Size = new Size(200, 29);
            this.updateValueBox.TabIndex = 9;
            this.toolTip1.SetToolTip(this.updateValueBox, "Enter updated value");
            // 
            // objIdBox
            // 
            this.objIdBox.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.objIdBox.Location = new Point(91, 16);
            this.objIdBox.Margin = new Padding(4, 5, 4, 5);
            this.objIdBox.Name = "objIdBox";
            this.objIdBox.Size = new Size(145, 26);
            this.objIdBox.TabIndex = 6;
            this.objIdBox.Text = "2804";
            this.objIdBox.TextChanged += new EventHandler(this.onTextChange);
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDown1.Location = new Point(244, 17);
            this.numericUpDown1.Margin = new Padding(4, 5, 4, 5);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new Size(53, 26);
            this.numericUpDown1.TabIndex = 8;
            this.numericUpDown1.ValueChanged += new EventHandler(this.onOffsetChng);
            // 
            // groupBox2
            // 
            this.groupBox2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.groupBox2.Controls.Add(this.logBtn);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.typeBox);
            this.groupBox2.Controls.Add(this.monitorBtn);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.objIdBox);
            this.groupBox2.Controls.Add(this.button2);
            this.groupBox2.Controls.Add(this.objNameBox);
            this.groupBox2.Controls.Add(this.numericUpDown1);
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Location = new Point(4, 4);
            this.groupBox2.Margin = new Padding(4, 5, 4, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new Padding(4, 5, 4, 5);
            this.groupBox2.Size = new Size(392, 166);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            // 
            // logBtn
            // 
            this.logBtn.Image = Properties.Resources.note_delete;
            this.logBtn.Location = new Point(282, 88);
            this.logBtn.Margin = new Padding(4, 5, 4, 5);
            this.logBtn.Name = "logBtn";
            this.logBtn.Size = new Size(102, 32);
            this.logBtn.TabIndex = 13;
            this.logBtn.Text = "Log ";
            this.logBtn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.logBtn, "Log updated values to main window");
            this.logBtn.UseVisualStyleBackColor = true;
            this.logBtn.Click += new EventHandler(this.onLogToggle);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(25, 132);
            this.label3.Margin = new Padding(4, 5, 4, 5);
            this.label3.Name = "label3";
            this.label3.Size = new Size(58, 20);
            this.label3.TabIndex = 11;
            this.label3.Text = "Details";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // typeBox
            // 
            this.typeBox.Location = new Point(91, 129);
            this.typeBox.Margin = new Padding(4, 5, 4, 5);
            this.typeBox.Name = "typeBox";
            this.typeBox.ReadOnly = true;
            this.typeBox.Size = new Size(293, 26);
            this.typeBox.TabIndex = 11;
            this.typeBox.Text = "1 x FLOAT";
            // 
            // monitorBtn
            // 
            this.monitorBtn.Image = Properties.Resources.recycle_delete;
            this.monitorBtn.Location = new Point(171, 87);
            this.monitorBtn.Margin = new Padding(4, 5, 4, 5);
            this.monitorBtn.Name = "monitorBtn";
            this.monitorBtn.Size = new Size(103, 32);
            this.monitorBtn.TabIndex = 12;
            this.monitorBtn.Text = "Monitor";
            this.monitorBtn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.monitorBtn, "Automatically update value");
            this.monitorBtn.UseVisualStyleBackColor = true;
            this.monitorBtn.Click += new EventHandler(this.onMonitorToggle);
            // 
            // button2
            // 
            this.button2.Image = Properties.Resources.navigate_right;
            this.button2.Location = new Point(131, 88);
            this.button2.Margin = new Padding(4, 5, 4, 5);
            this.button2.Name = "button2";
            this.button2.Size = new Size(32, 32);
            this.button2.TabIndex = 1;
            this.toolTip1.SetToolTip(this.button2, "Next database item");
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.onNextTocDef);
            // 
            // button1
            // 
            this.button1.Image = Properties.Resources.navigate_left;
            this.button1.Location = new Point(91, 88);
            this.button1.Margin = new Padding(4, 5, 4, 5);
            this.button1.Name = "button1";
            this.button1.Size = new Size(32, 32);
            this.button1.TabIndex = 0;
            this.toolTip1.SetToolTip(this.button1, "Previous database item");
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.onPrevTocDef);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.byteArrayCheck);
            this.groupBox3.Controls.Add(this.hexCheck);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.updateBtn);
            this.groupBox3.Controls.Add(this.refreshBtn);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.updateValueBox);
            this.groupBox3.Controls.Add(this.objValueBox);
            this.groupBox3.Location = new Point(4, 178);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(393, 168);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            // 
            // byteArrayCheck
            // 
            this.byteArrayCheck.AutoSize = true;
            this.byteArrayCheck.Location = new Point(77, 127);
            this.byteArrayCheck.Name = "byteArrayCheck";
            this.byteArrayCheck.Size = new Size(190, 24);
            this.byteArrayCheck.TabIndex = 14;
            this.byteArrayCheck.Text = "Byte arrays as utf8 text";
            this.toolTip1.SetToolTip(this.byteArrayCheck, "Display byte arrays as UTF8 text");
            this.byteArrayCheck.UseVisualStyleBackColor = true;
            this.byteArrayCheck.CheckedChanged += new EventHandler(this.onArrayToggle);
            // 
            // hexCheck
            // 
            this.hexCheck.AutoSize = true;
            this.hexCheck.Location = new Point(77, 97);
            this.hexCheck.Name = "hexCheck";
            this.hexCheck.Size = new Size(162, 24);
            this.hexCheck.TabIndex = 13;
            this.hexCheck.Text = "Use hex formatting";
            this.toolTip1.SetToolTip(this.hexCheck, "Display integers in hex notation");
            this.hexCheck.UseVisualStyleBackColor = true;
            this.hexCheck.CheckedChanged += new EventHandler(this.onUseHex);
            // 
            // updateBtn
            // 
            this.updateBtn.Image = Properties.Resources.redo;
            this.updateBtn.Location = new Point(285, 60);
            this.updateBtn.Margin = new Padding(4, 5, 4, 5);
            this.updateBtn.Name = "updateBtn";
            this.updateBtn.Size = new Size(103, 32);
            this.updateBtn.TabIndex = 12;
            this.updateBtn.Text = "Update";
            this.updateBtn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.updateBtn.UseVisualStyleBackColor = true;
            this.updateBtn.Click += new EventHandler(this.onUpdate);
            // 
            // refreshBtn
            // 
            this.refreshBtn.Image = Properties.Resources.refresh;
            this.refreshBtn.Location = new Point(285, 18);
            this.refreshBtn.Margin = new Padding(4, 5, 4, 5);
            this.refreshBtn.Name = "refreshBtn";
            this.refreshBtn.Size = new Size(103, 32);
            this.refreshBtn.TabIndex = 11;
            this.refreshBtn.Text = "Refresh";
            this.refreshBtn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.refreshBtn.UseVisualStyleBackColor = true;
            this.refreshBtn.Click += new EventHandler(this.onRefresh);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tdbSaveBtn);
            this.groupBox1.Controls.Add(this.button4);
            this.groupBox1.Location = new Point(4, 352);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(393, 61);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            // 
            // tdbSaveBtn
            // 
            this.tdbSaveBtn.Image = Properties.Resources.floppy_disks;
            this.tdbSaveBtn.Location = new Point(191, 16);
            this.tdbSaveBtn.Margin = new Padding(4, 5, 4, 5);
            this.tdbSaveBtn.Name = "tdbSaveBtn";
            this.tdbSaveBtn.Size = new Size(112, 35);
            this.tdbSaveBtn.TabIndex = 13;
            this.tdbSaveBtn.Text = "TdbSave";
            this.tdbSaveBtn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.tdbSaveBtn.UseVisualStyleBackColor = true;
            this.tdbSaveBtn.Click += new EventHandler(this.onTdbSave);
            // 
            // button4
            // 
            this.button4.DialogResult = DialogResult.OK;
            this.button4.Image = Properties.Resources.exit;
            this.button4.Location = new Point(311, 16);
            this.button4.Margin = new Padding(4, 5, 4, 5);
            this.button4.Name = "button4";
            this.button4.Size = new Size(75, 35);
            this.button4.TabIndex = 14;
            this.button4.Text = "&Exit";
            this.button4.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.onExit);
            // 
            // updateTimer
            // 
            this.updateTimer.Enabled = true;
            this.updateTimer.Interval = 500;
            this.updateTimer.Tick += new EventHandler(this.updateTimer_Tick);
            // 
            // PeekNPokePanel
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "PeekNPokePanel";
            this.Size = new Size(411, 470);
            this.Load += new EventHandler(this.onLoad);
            ((ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
