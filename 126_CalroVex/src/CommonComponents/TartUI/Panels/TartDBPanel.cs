/*
 * Shows the entries of the instrument's tart dictionary as a three-column table (ID, description,
 * value), grouped into fixed ranges of numeric IDs, with one header row for each range that has
 * entries. The constructor builds the columns and fills the rows under lockObj. Each single-value
 * entry that gets a row also gets onTdChng attached to its OnValueChanged, and its ID is kept in
 * tdChngList. When a value changes, onTdChng rewrites only that row's value text, taking the same
 * lock. disconnect detaches every handler recorded in tdChngList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Common.LightListView;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    public class TartDBPanel : TartPanel
    {
        public const String KeyStr = "TartDBPanel";

        private readonly TartDictionary tartDic;
        private SearchableTreeLightListForm slv;

        private readonly List<TocDef> tdChngList = new List<TocDef>();

        private IContainer components = null;

        // 10/14/2017 prts 120

        public TartDBPanel(ITartInstrument instr)
            : base(KeyStr, instr.SuperTart, instr.TartUI, null)
        {
            InitializeComponent();

            // The panel relies on the instrument's SuperTart being an ITartWrap whose TartDic is a
            // TartDictionary.
            tartDic = (instr.SuperTart as ITartWrap).TartDic as TartDictionary;

            createColumns();

            // Rows must exist before the visibility call on the next line has anything to act on.
            fillRows();
            slv.MakeOnlyIconRowsVisible();
        }

        private void createColumns()
        {
            slv.AddColumn(Resources.TartDBPanel_ID, 50, true,
                0, LightListViewControl.IntComparer, LightListViewControl.IntFormat, StringAlignment.Near);
            slv.AddColumn(Resources.TartDBPanel_Desc, 250, true,
                1, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near);
            slv.AddColumn(Resources.TartDBPanel_Value, 150, true,
                2, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near);
        }

        private void fillRows()
        {
            // lockObj is declared further down, but field initializers run before the constructor
            // body, so it is already set when fillRows runs.
            lock (lockObj)
            {
                // Each range is inclusive at both ends and is added in this order. For example, an
                // entry with ID 2650 lands under the header "[2600 - 2699]  " followed by the Info
                // title.
                fillSection(Resources.TartDBPanel_Info, 2600, 2699);
                fillSection(Resources.TartDBPanel_Stat, 2700, 2799);
                fillSection(Resources.TartDBPanel_Temp, 2800, 2899);
                fillSection(Resources.TartDBPanel_Gap, 2900, 2999);
                fillSection(Resources.TartDBPanel_Motor, 3000, 3099);
                fillSection(Resources.TartDBPanel_Acq, 3100, 3199);

                fillSection(Resources.TartDBPanel_Options, 4600, 4699);
                fillSection(Resources.TartDBPanel_SysParams, 5000, 5199);

                fillSection(Resources.TartDBPanel_StatBits, 5500, 5600);

                fillSection(Resources.TartDBPanel_Ver, 6500, 6601);

                fillSection(Resources.TartDBPanel_CalibParams, 9500, 9699);
            }
        }

        private readonly object lockObj = new object();

        protected override void UpdateUI()
        {
            slv.Refresh();
        }

        /// <summary>
        /// Collects every dictionary key whose numeric TD lies in [tdMin, tdMax] and adds a header
        /// row. It then adds one sorted row for each qualifying entry.
        /// </summary>
        private void fillSection(string headerTitle, int tdMin, int tdMax)
        {
            var keysInRange = new List<int>();

            foreach (var key in tartDic.Keys)
            {
                int iKey = (int)key.TD;

                if ((iKey >= tdMin) && (iKey <= tdMax))
                    keysInRange.Add(iKey);
            }

            // A range with no keys adds nothing at all, not even its header.
            if (keysInRange.Count == 0)
                return;

            // print data
            string fullHeaderTitle = "[" + tdMin + " - " + tdMax + "]  " + headerTitle;

            addItemToLightListView(fullHeaderTitle);

            // Keys are sorted here so the rows appear in ascending ID order, whatever order the
            // dictionary enumerates them in.
            keysInRange.Sort();

            foreach (var key in keysInRange)
            {
                TocDef td = (TocDef) key;

                ITartValue itv = tartDic[td];

                // if it is a TartValue then just use its data
                var tv = itv as TartValue;
                // Only entries that are a TartValue holding exactly one element get a row and a
                // change subscription. If no entry in the range qualifies, the header row is left
                // with nothing under it.
                if ((tv != null) && (itv.Count == 1))
                {
                    addItemToLightListView((int)td, td.ToString(), getValueString(tv));
                    addUpdateEvent(td);
                }
            }
        }

        /// <summary>
        /// Records td so that disconnect can later remove this same handler from the same entries.
        /// </summary>
        private void addUpdateEvent(TocDef td)
        {
            tdChngList.Add(td);
            tartDic[td].OnValueChanged
            += onTdChng;
        }

        /// <summary>
        /// Can run for any change of a subscribed entry. It finds the row whose ID column
        /// matches and rewrites only its value column. Header rows hold a string in column 0 and
        /// are skipped by the int check.
        /// </summary>
        private void onTdChng(ITartWrap tw, TocDef tdChng)
        {
            lock (lockObj)
            {
                foreach (LightListObjectArrayItem o in slv.LightList.LightData)
                {
                    var objTd = o.GetColumnObjectData(0);

                    if (objTd is int)
                    {
                        int td = (int) objTd;

                        // HasKey is checked before indexing, so a change for a key missing from
                        // the dictionary leaves the row untouched.
                        if ((td == (int)tdChng) &&
                            (tartDic.HasKey(tdChng)))
                        {
                            // If the entry is not a TartValue, the cast yields null and the row
                            // shows the Null text resource.
                            string osTart = getValueString(tartDic[tdChng] as TartValue);

                            o.SetColumnObjectData(2, osTart);
                            InvokeUpdateUI();

                            // Each key has one row, so the search stops at it.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The ID-range special formats are tried first. Otherwise the text depends on the value's
        /// cast type, and any value with more than one element shows "(array)".
        /// </summary>
        private string getValueString(TartValue tv)
        {
            string result = Resources.TocDefFmt_Empty;

            if (tv == null)
                result = Resources.TocDefFmt_Null;

            else
            {
                string spec;
                if (doSpecialFormat(tv, out spec))
                    result = spec;

                else if (tv.Count == 1)
                {
                    switch (tv.TC)
                    {
                        case TartCast.FLOAT:
                        case TartCast.DOUBLE:
                            {
                                double x = tv.GetDouble();
                                // Floats and doubles are both read as double and printed in
                                // fixed-point form.
                                result = DoubleFormatter.Format(x,
                                    DoubleFormatter.DoubleFormat.FixedPoint,
                                    12, 8, false);
                            }
                            break;

                        case TartCast.INT32:
                        case TartCast.UINT8:
                            {
                                int x = tv.GetInt();

                                // Signed and byte values show decimal followed by hex. For
                                // example, 255 gives "255 ( 0xFF )".
                                result = x.ToString() + " ( 0x" + x.ToString("X") + " )";
                            }
                            break;

                        case TartCast.UINT16:
                        case TartCast.UINT32:
                            {
                                uint x = tv.GetUInt();

                                // Unsigned 16- and 32-bit values show hex only. For example, 4096
                                // gives "0x1000".
                                result = "0x" + x.ToString("X");
                            }
                            break;

                        case TartCast.STRING:
                            {
                                result = tv.GetString();
                            }
                            break;


                        default:
                            result = "TartCast: " + tv.TC.ToString();
                            break;
                    }
                }

                else
                    result = "(array)";
            }

            return result;
        }

        /// <summary>
        /// Returns true and sets s for the two date-holding ID ranges. For any other ID it returns
        /// false with s empty, and the caller then falls back to the type-based formats.
        /// </summary>
        private bool doSpecialFormat(TartValue tv, out string s)
        {
            if (((int)tv.TD >= 6500) &&
                ((int)tv.TD <= 6525))
            {
                // datetime
                s = TartStringUtils.VersionIntToDateTime(tv.GetInt()).ToShortDateString();
                return true;
            }
            else if (((int)tv.TD >= 6560) &&
                     ((int)tv.TD <= 6568))
            {
                // In the 6560–6568 range, the 64-bit value is read as a Windows file time. Zero
                // shows the unknown-date text.
                ulong u = tv.GetULong();
                if (u == (ulong) 0)
                    s = Resources.TocDefFmt_UnknownDate;
                else
                {
                    try
                    {
                        // A value above long.MaxValue turns negative after the cast. FromFileTime
                        // then throws ArgumentOutOfRangeException, and the invalid-date text is
                        // shown instead.
                        var d = DateTime.FromFileTime((long) u);
                        s = string.Format("{0} {1}", d.ToShortDateString(), d.ToShortTimeString());
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        s = Resources.TocDefFmt_InvalidDate;
                    }
                }

                return true;
            }

            s = "";
            return false;
        }

        /// <summary>
        /// Builds a header row. The title sits in column 0 as a string, which is what lets onTdChng
        /// skip it, and the row is added with the header flag set.
        /// </summary>
        private void addItemToLightListView(string description)
        {
            var rowItem = new LightListObjectArrayItem(3);

            rowItem.SetData(0, description);
            rowItem.SetData(1, "");
            rowItem.SetData(2, "");
            slv.AddRowItem(rowItem, true);
        }

        /// <summary>
        /// Builds a data row with the integer ID in column 0. onTdChng matches rows on that
        /// integer.
        /// </summary>
        private void addItemToLightListView(int id, string description, string value,
            bool header = false)
        {
            var rowItem = new LightListObjectArrayItem(3);

            rowItem.SetData(0, id);
            rowItem.SetData(1, description);
            rowItem.SetData(2, value);
            slv.AddRowItem(rowItem, header);
        }

        protected override void disconnect()
        {
            // Removes onTdChng from every entry it was attached to, before the base class
            // disconnects its own handlers.
            foreach (var td in tdChngList)
                tartDic[td].OnValueChanged
                -= onTdChng;

            base.disconnect();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TartDBPanel));
            this.slv = new CalroVex.Common.LightListView.SearchableTreeLightListForm();
            this.SuspendLayout();
            // 
            // slv
            // 
            this.slv.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.slv, "slv");
            this.slv.Name = "slv";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.slv);
            this.Name = "TartDBPanel";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
