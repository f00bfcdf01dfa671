/*
 * Turns values tagged with a TartCast into display strings, parses edited strings back into boxed
 * values of the matching type, and hosts a panel of data cells that polls a tart database.
 * AresLogFormatter keeps no state apart from its UseHex switch, which chooses hex or decimal
 * output. DataCellContainer does nothing until Init receives the database. Init picks a TocDef
 * list from the product number, adds one DataCell per entry to the flow panel and starts the
 * timer. From then on each timer tick refreshes every cell and recolours the state button from
 * TE_STATUS.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.ISLCode.mcc;
using System.ComponentModel;
using System.Globalization;


namespace CalroVex.AresLog.AresLogControls {
    public class AresLogFormatter {

        public AresLogFormatter() {
        }

        /// <summary>
        /// When true, integer casts format as 0x followed by uppercase hex digits with no padding,
        /// so byte 10 shows as 0xA; when false, they format as plain decimal.
        /// </summary>
        public bool UseHex { get; set; }
        public bool Utf8Arrays { get; set; }

        /// <summary>
        /// Unboxes obj with the exact CLR type for tc, so a boxed value of any other type throws
        /// InvalidCastException and yields "CastEx". Any other exception, such as one from a null
        /// obj, returns its message instead of propagating. Casts with no case here, the floating
        /// types among them, fall through to obj.ToString().
        /// </summary>
        public string FormatTartObj(TartCast tc,object obj,int ind) {
            // STRUCT is answered before obj is touched, so this case cannot throw.
            if (tc == TartCast.STRUCT) return "(struct)";
            try {
                if (obj is Array) {
                    // For an array, element ind is taken and then formatted with index 0. An index
                    // past the end or a multi-dimensional array makes GetValue throw, and the
                    // exception message is returned.
                    object elem = (obj as Array).GetValue(ind);
                    return FormatTartObj(tc, elem, 0);
                }
                switch (tc) {
                    case TartCast.UINT8: {
                            byte byteobj = (byte)obj;
                            return UseHex ? string.Format("0x{0}", byteobj.ToString("X")) : byteobj.ToString();
                        }
                    // A USHORT is unboxed as ushort and then widened to uint.
                    case TartCast.UINT32: 
                    case TartCast.UINT16: {
                            uint intobj = (tc == TartCast.UINT16) ? (ushort)obj : (uint)obj;
                            return UseHex ? string.Format("0x{0}", intobj.ToString("X")) : intobj.ToString();
                        }
                    case TartCast.UINT64: {
                            ulong longobj = (ulong)obj;
                            return UseHex ? string.Format("0x{0}", longobj.ToString("X")) : longobj.ToString();
                        }
                    case TartCast.INT8: { // "C" seems to have trouble converting sbytes to char, the "&0x7f" should be uneeded
                            sbyte sbyteobj = (sbyte)obj;
                            // Worked case: sbyte -56 with UseHex gives "0xC8 'H'", because 0xC8 &
                            // 0x7F is 0x48. The character appears only in hex mode.
                            char ch = (char)(char)(sbyteobj & 0x7f);
                            return UseHex ? string.Format("0x{0} '{1}'", sbyteobj.ToString("X"), ch) : sbyteobj.ToString();
                        }
                    case TartCast.INT16: {
                            short shortobj = (short)obj;
                            return UseHex ? string.Format("0x{0}", shortobj.ToString("X")) : shortobj.ToString();
                        }
                    case TartCast.INT32:
                    case TartCast.TC_BOOL32: {
                            // TC_BOOL32 is shown as its raw int. A negative value in hex appears
                            // in two's complement, so -1 becomes 0xFFFFFFFF.
                            int intobj = (int)obj;
                            return UseHex ? string.Format("0x{0}", intobj.ToString("X")) : intobj.ToString();
                        }
                    case TartCast.NONE:
                        return "--undefined--";
                }
                return obj.ToString();
            }
            catch(InvalidCastException) {
                return "CastEx";
            }
            catch(Exception ex) {
                return ex.Message;
            }
        }

        /// <summary>
        /// Decodes a byte array as UTF-8 up to the first zero byte, or the whole array if it has
        /// none, so {0x41,0x42,0x00,0x43} gives "AB". An array that starts with zero gives
        /// "--empty--", and a non-array gives "--undefined--".
        /// </summary>
        public string FormatUtf8Obj(TartCast tc,object obj) {
            if (obj is Array) {
                byte[] bytes = obj as byte[];
                int n = Array.FindIndex(bytes, (byte b) => { return b == 0; });
                if (n < 0) n = bytes.Length;
                string s = System.Text.Encoding.UTF8.GetString(bytes, 0, n);
                return (s == null || s.Length == 0) ? "--empty--" : s;
            }
            return "--undefined--";
        }
        /// <summary>
        /// Returns a boxed value of the type tc names, or null when s is empty, the text does not
        /// parse, or tc has no case here, so callers must treat null as rejected input.
        /// TC_CONSTCHAR always returns s itself. Decimal and floating parsing use the current
        /// culture, while hex parsing uses the invariant culture.
        /// </summary>
        public object TartObjFromString(TartCast tc,string s) {
            object obj = null;
            // The prefix test is case-sensitive, so "0X1F" is not taken as hex and then also fails
            // the decimal parse.
            bool hex = s.StartsWith("0x");
            if (s.Length > 0) {
                try {

                    switch (tc) {
                        case TartCast.DOUBLE: {
                                double val;
                                // DOUBLE and FLOAT accept no 0x prefix, so "0x10" returns null.
                                if (double.TryParse(s, out val)) {
                                    obj = val;
                                }
                                break;
                            }
                        case TartCast.FLOAT: {
                                float val;
                                if (float.TryParse(s, out val)) {
                                    obj = val;
                                }
                                break;
                            }
                        case TartCast.INT32: {
                                int val;
                                // Hex digits after 0x are read as the raw bit pattern, so
                                // "0xFFFFFFFF" gives -1. If the hex parse fails, the decimal
                                // attempt on the full string fails as well, because the string
                                // still holds the prefix.
                                if (hex && int.TryParse(s.Substring(2), System.Globalization.NumberStyles.HexNumber,CultureInfo.InvariantCulture,out val)) {
                                    obj = val;
                                }
                                else if (int.TryParse(s, out val)) {
                                    obj = val;
                                }
                                break;
                            }
                        case TartCast.UINT32: {
                                uint val;
                                if (hex && uint.TryParse(s.Substring(2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val)) {
                                    obj = val;
                                }
                                else if (uint.TryParse(s, out val)) {
                                    obj = val;
                                }
                                break;
                            }
                        case TartCast.INT16: {
                                short val;
                                if (hex && short.TryParse(s.Substring(2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val)) {
                                    obj = val;
                                }
                                else if (short.TryParse(s, out val)) {
                                    obj = val;
                                }
                                break;
                            }
                        case TartCast.UINT16: {
                                ushort val;
                                if (hex && ushort.TryParse(s.Substring(2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val)) {
                                    obj = val;
                                }
                                else if (ushort.TryParse(s, out val)) {
                                    obj = val;
                                }
                                break;
                            }
                        case TartCast.TC_CONSTCHAR: {
                                obj = s;
                                break;
                            }
                        case TartCast.UINT8: {
                                byte val;
                                if (hex && byte.TryParse(s.Substring(2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val)) {
                                    obj = val;
                                }
                                else if (byte.TryParse(s, out val)) {
                                    obj = val;
                                }
                                break;
                            }
                        case TartCast.INT8: {
                                sbyte val;
                                // The same bit-pattern rule holds for sbyte: "0xFF" parses to -1
                                // and "0x80" to -128.
                                if (hex && sbyte.TryParse(s.Substring(2), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val)) {
                                    obj = val;
                                }
                                else if (sbyte.TryParse(s, out val)) {
                                    obj = val;
                                }
                                else {
                                    // Text that is neither hex nor a decimal sbyte is kept as a
                                    // string, so for INT8 the caller gets a string object rather
                                    // than null.
                                    obj = s;
                                }
                                break;
                            }
                    }
                }
                catch(ArgumentException) {
                }

            }
            return obj;
        }
    }

    /// <summary>
    /// A status panel that polls the database: a top-down flow of DataCell controls below a state
    /// button, refreshed every 500 ms once Init has run.
    /// </summary>
    public class DataCellContainer : UserControl {
        /// <summary>
        /// Unknown holds only until the first tick, because updateStateBtn sets only Idle, Run or
        /// Error.
        /// </summary>
        enum TartState { Unknown, Offline, Idle, Run, Error };

        /// <summary>
        /// Kept separately from the panel's Controls so that each tick updates only the cells and
        /// not the group box that also sits in the panel.
        /// </summary>
        List<DataCell> dataCells = new List<DataCell>();

        TartState CurrState { get; set; }

        /// <summary>
        /// Items shown when the product number is neither 1 nor 2. Their order here is the
        /// top-to-bottom order of the cells below the state button.
        /// </summary>
        private readonly TocDef[] tdsAres = {
            TocDef.BC_PCBA_TYPE,
            TocDef.BC_PCB_ASSM,
            TocDef.BC_PCBA_REV,
            TocDef.BC_TOTAL_RUNTIME,
            TocDef.BC_TOTAL_CYCLE,
            TocDef.BC_COUNT_DACFSD,
            TocDef.BC_COUNT_DACFSR,
            TocDef.EP_ACTUATOR_OFFSET,
            TocDef.EP_MASTER_OFFSET,
            TocDef.CI_STATUS
        };
        private readonly TocDef[] tdsRSA = {
            TocDef.BC_PCBA_TYPE,
            TocDef.BC_PCB_ASSM,
            TocDef.BC_PCBA_REV,
            TocDef.BC_TOTAL_RUNTIME,
            TocDef.BC_TOTAL_CYCLE,
            TocDef.BC_COUNT_DACFSD,
            TocDef.BC_COUNT_DACFSR,
            TocDef.EP_ACTUATOR_OFFSET,
            TocDef.EP_MASTER_OFFSET,
            TocDef.CI_STATUS
        };
        private readonly TocDef[] tdDMA = {
            TocDef.BC_PCBA_TYPE,
            TocDef.BC_PCB_ASSM,
            TocDef.BC_PCBA_REV, 
            TocDef.BC_TOTAL_RUNTIME,
            TocDef.BC_TOTAL_CYCLE,
            TocDef.BC_COUNT_DACFSD,
            TocDef.BC_COUNT_DACFSR,
            TocDef.EP_ACTUATOR_OFFSET,
            TocDef.EP_MASTER_OFFSET,
            TocDef.CI_STATUS
        };

        public DataCellContainer() {
            CurrState = TartState.Unknown;
            InitializeComponent();
        }

        /// <summary>
        /// Null until Init sets it. onTick checks it, so a tick before Init does nothing.
        /// </summary>
        public ISuperTartDB Tart { get; set; }

        /// <summary>
        /// Each call appends a further set of cells rather than replacing the existing ones, so a
        /// second call shows every item twice.
        /// </summary>
        public void Init(ISuperTartDB tart) {
            this.Tart = tart;
            TocDef[] tds;

            // 1 selects the RSA list, 2 the DMA list, and any other value the Ares list.
            int product = tart.PullIntObject(TocDef.BC_PRODUCT_NUMBER);
            if (product == 1) {  // RSA3 DeviceConst.PR_RSA3
                tds = tdsRSA;
            }
            else if (product == 2) { // DMA DeviceConst.PR_DMA
                tds = tdDMA;
            }
            else {   // assume Ares
                tds = tdsAres;   // DeviceConst.PR_ARES
            }


            int n = tds.Length;
            // Layout is suspended while the cells are added, so the panel lays out once at
            // ResumeLayout rather than after each Add.
            SuspendLayout();
            for (int i = 0; i < n; i++) {
                var cell = new DataCell();
                cell.TD = tds[i];
                dataCells.Add(cell);
                flowLayoutPanel1.Controls.Add(cell);
            }

            ResumeLayout();
            // Polling starts only after the cells exist and Tart is set.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Maps TE_STATUS to a state: 1 is Run, 2 is Error and anything else is Idle. The value is
        /// unboxed as uint, so a boxed value of another type throws InvalidCastException out of the
        /// timer handler. The button shows the enum name as its text and a colour for each state.
        /// </summary>
        void updateStateBtn() {
            uint val = (uint)Tart.GetObject(TocDef.TE_STATUS);
            if (val == 1u) {   // running
                CurrState = TartState.Run;
            }
            else if (val == 2u) {   // error
                CurrState = TartState.Error;
            }
            else {
                CurrState = TartState.Idle;
            }
            startBtn.Text = CurrState.ToString();
            switch (CurrState) {
                case TartState.Error:
                    startBtn.BackColor = System.Drawing.Color.Tomato;
                    break;
                case TartState.Idle:
                    startBtn.BackColor = System.Drawing.Color.Gold;
                    break;
                case TartState.Offline:
                    startBtn.BackColor = System.Drawing.Color.Gray;
                    break;
                case TartState.Run:
                    startBtn.BackColor = System.Drawing.Color.LightGreen;
                    break;
                case TartState.Unknown:
                default:
                    startBtn.BackColor = System.Drawing.Color.Cyan;
                    break;
            }
        }

        /// <summary>
        /// A Windows Forms timer fires on the UI thread, so each cell's Update and the status read
        /// block the UI while they run, every 500 ms as set by timer1.Interval.
        /// </summary>
        void onTick(object sender, EventArgs e) {
            if (Tart != null) {
                foreach (var cell in dataCells) {
                    cell.Update(Tart);
                }
                updateStateBtn();
            }
        }


        #region DataCellContainer ControlMethods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // timer1 was constructed with components, so disposing components also disposes the
            // timer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.startBtn = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.groupBox1);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(140, 506);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.startBtn);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(115, 49);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // startBtn
            // 
            this.startBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.startBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.startBtn.Location = new System.Drawing.Point(3, 16);
            this.startBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.startBtn.Name = "startBtn";
            this.startBtn.Size = new System.Drawing.Size(109, 30);
            this.startBtn.TabIndex = 0;
            this.startBtn.Text = "Unknown";
            this.startBtn.UseVisualStyleBackColor = true;
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.onTick);
            // 
            // DataCellContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "DataCellContainer";
            this.Size = new System.Drawing.Size(140, 506);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion

        private FlowLayoutPanel flowLayoutPanel1;
        private GroupBox groupBox1;
        private Button startBtn;
        private Timer timer1;
        private IContainer components;

        #endregion

    }
}
