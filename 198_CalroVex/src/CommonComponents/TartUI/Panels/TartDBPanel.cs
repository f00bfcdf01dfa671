/*
 * Lists entries of the instrument's TartDictionary in a three-column searchable list of id, name
 * and value text, grouped by fixed id ranges, with a header row before each group. The constructor
 * builds the columns and fills the rows under lockObj, subscribing to OnValueChanged for each
 * listed entry. A change notification finds the row whose column 0 holds the changed id, rewrites
 * its column 2 and requests a UI update, which UpdateUI handles by refreshing the list. disconnect
 * removes those handlers using tdChngList. Value text comes from getValueString, which tries the
 * date formats in doSpecialFormat before the per-type formats.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using CalroVex.Common.LightListView;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    public partial class TartDBPanel : TartPanel
    {
        /// <summary>
        /// Used as the panel key passed to the base constructor and as the control Name set in
        /// InitializeComponent.
        /// </summary>
        public const string KeyStr = "TartDBPanel";

        /// <summary>
        /// Set with an "as" cast, so it is null unless TartDic is a TartDictionary. The constructor
        /// reads its keys right away, so a TartDictionary is required from construction on.
        /// </summary>
        private readonly TartDictionary tartDic;
        private SearchableTreeLightListForm slv;
        /// <summary>
        /// Records every TocDef whose OnValueChanged got onTdChng, so disconnect can remove exactly
        /// those handlers.
        /// </summary>
        private readonly List<TocDef> tdChngList = new List<TocDef>();

        /// <summary>
        /// Shared by fillRows and onTdChng, so a change notification cannot walk the rows while
        /// sections are still being added.
        /// </summary>
        private readonly object lockObj = new object();

        /// <summary>
        /// InitializeComponent must come first because it creates slv. Columns must exist before
        /// rows, since each row carries three cells in the column order set by createColumns.
        /// </summary>
        public TartDBPanel(ITartInstrument instr)
            : base(KeyStr, instr.SuperTart, instr.TartUI, null) 
        {
            InitializeComponent();
            tartDic = instr.SuperTart.TartDic as TartDictionary;
            createColumns();
            fillRows();
            slv.MakeOnlyIconRowsVisible();
            slv.LightList.SelectionChangedEvent += LightList_SelectionChangedEvent;
        }

        private void LightList_SelectionChangedEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Column indexes 0, 1 and 2 match the cells set in addItemToLightListView, and column 2 is
        /// the one onTdChng rewrites.
        /// </summary>
        private void createColumns()
        {
            slv.AddColumn(Properties.Resources.TartDBPanel_ID, 50, true, 0,
                LightListViewControl.IntComparer, LightListViewControl.IntFormat,
                StringAlignment.Near);

            slv.AddColumn(Properties.Resources.TartDBPanel_Desc, 250, true, 1,
                LightListViewControl.StringComparer, LightListViewControl.StringFormat,
                StringAlignment.Near);

            slv.AddColumn(Properties.Resources.TartDBPanel_Value, 150, true, 2,
                LightListViewControl.StringComparer, LightListViewControl.StringFormat,
                StringAlignment.Near);
        }


        /// <summary>
        /// Each range is inclusive at both ends; ranges do not overlap, so each id is listed and
        /// subscribed once.
        /// </summary>
        private void fillRows()
        {
            lock (lockObj)
            {
                // Sections appear in the order of these calls, not in the order the keys are
                // stored.
                fillSection(Properties.Resources.TartDBPanel_Info, 2600, 2699);
                fillSection(Properties.Resources.TartDBPanel_Stat, 2700, 2799);
                fillSection(Properties.Resources.TartDBPanel_Temp, 2800, 2899);
                fillSection(Properties.Resources.TartDBPanel_Gap, 2900, 2999);
                fillSection(Properties.Resources.TartDBPanel_Motor, 3000, 3099);
                fillSection(Properties.Resources.TartDBPanel_Acq, 3100, 3199);
                fillSection(Properties.Resources.TartDBPanel_Options, 4600, 4699);
                fillSection(Properties.Resources.TartDBPanel_SysParams, 5000, 5199);
                fillSection(Properties.Resources.TartDBPanel_StatBits, 5500, 5600);
                fillSection(Properties.Resources.TartDBPanel_Ver, 6500, 6601);
            }
        }

        protected override void UpdateUI()
        {
            slv.Refresh();
        }


        /// <summary>
        /// Scans every dictionary key and keeps the ids in the range. For example, a call with
        /// bounds 2600 and 2699 and title T gives the header "[2600 - 2699]  T". Ids are sorted
        /// ascending before their rows are added.
        /// </summary>
        private void fillSection(string headerTitle, int tdMin, int tdMax)
        {
            List<int> intList = new List<int>();
            foreach (TartDicKey tk in tartDic.Keys)
            {
                int tdInt = (int)tk.TD;
                if (tdInt >= tdMin && tdInt <= tdMax)
                    intList.Add(tdInt);
            }

            // A range with no keys adds no header at all.
            if (intList.Count == 0)
                return;

            string hdr = "[" + tdMin.ToString() + " - " + tdMax.ToString() + "]  " + headerTitle;

            addItemToLightListView(hdr);
            intList.Sort();
            foreach (int idInt in intList)
            {
                TocDef td = (TocDef)idInt;
                ITartValue tv = tartDic[td];
                // Only single-element TartValue entries get a row and a subscription. Other
                // entries in range still count toward the header, so a header can appear with no
                // rows under it.
                if (tv is TartValue && tv.Count == 1)
                {
                    addItemToLightListView(idInt, td.ToString(), getValueString(tv as TartValue), false);
                    addUpdateEvent(td);
                }
            }
        }

        private void addUpdateEvent(TocDef td)
        {
            tdChngList.Add(td);
            tartDic[td].OnValueChanged += onTdChng;
        }

        /// <summary>
        /// Scans every row linearly. Header rows hold a string in column 0, so the Int32 test skips
        /// them. HasKey guards the indexer in case the key is no longer present.
        /// </summary>
        private void onTdChng(ITartWrap tw, TocDef tdChng)
        {
            lock (lockObj)
            {
                foreach (LightListObjectArrayItem tolow in slv.LightList.LightData)
                {
                    object o = tolow.GetColumnObjectData(0);
                    if (o is Int32)
                    {
                        int itmId = (int)o;
                        if (itmId == (int)tdChng && tartDic.HasKey(tdChng))
                        {
                            string s = getValueString(tartDic[tdChng] as TartValue);
                            // Column 2 is the value column; the id and name cells keep what
                            // fillSection put there.
                            tolow.SetColumnObjectData(2, s);
                            InvokeUpdateUI();
                            // Each id has one row, so the search stops at it.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the Empty resource text. A null value, which includes a non-TartValue passed
        /// through "as" in onTdChng, gives the Null text. Integers show decimal and hex: 255 gives
        /// "255 ( 0xFF )", and -1 gives "-1 ( 0xFFFFFFFF )" because "X" prints the two's-complement
        /// bits. Unsigned 255 gives "0xFF". Types not listed show their TartCast name.
        /// </summary>
        private string getValueString(TartValue tv)
        {
            string s = Properties.Resources.TocDefFmt_Empty;

            if (tv == null)
                s = Properties.Resources.TocDefFmt_Null;
            else
            {
                string sFmt;
                if (doSpecialFormat(tv, out sFmt))
                    s = sFmt;
                else if (tv.Count == 1)
                {
                    switch (tv.TC)
                    {
                        case TartCast.FLOAT:
                        case TartCast.DOUBLE:
                            double dd = tv.GetDouble();
                            s = General.DoubleFormatter.Format(dd, 
                                                               General.DoubleFormatter.DoubleFormat.Number, 
                                                               12, 
                                                               8, 
                                                               false);
                            break;

                        case TartCast.INT16:
                        case TartCast.INT32:
                            int ii = tv.GetInt();
                            s = ii.ToString() + " ( 0x" + ii.ToString("X") + " )";
                            break;

                        case TartCast.UINT16:
                        case TartCast.UINT32:
                            uint uii = tv.GetUInt();
                            s = "0x" + uii.ToString("X");
                            break;

                        case TartCast.STRING:
                            s = tv.GetString();
                            break;

                        default:
                            s = "TartCast: " + tv.TC.ToString();
                            break;
                    }
                }
                else
                    s = "(array)";
            }
            return s;
        }

        /// <summary>
        /// Relies on TocDef enum order: every id between the two bounds of a range gets that
        /// range's format. Version ids are turned into a short date. The second range is read as a
        /// Windows file time and shown in local time.
        /// </summary>
        private bool doSpecialFormat(TartValue tv, out string s)
        {
            if (tv.TD >= TocDef.SW_REVISION && tv.TD <= TocDef.SW_BUILD_DATE)
            {
                s = TartStringUtils.VersionIntToDateTime(tv.GetInt()).ToShortDateString();
                return true;
            }
            if (tv.TD >= TocDef.MJ_EXEC_CONFIGURATION_TIME && tv.TD <= TocDef.DARWIN_PCB_INIT_TIME)
            {
                ulong uu = tv.GetULong();
                // Zero gives the unknown-date text, so it is not shown as the file-time epoch.
                if (uu == 0)
                    s = Properties.Resources.TocDefFmt_UnknownDate;
                else
                try { 
                    // A value above long.MaxValue becomes negative after the cast. FromFileTime
                    // then throws ArgumentOutOfRangeException, which shows the invalid-date text.
                    DateTime dt = DateTime.FromFileTime((long)uu);
                    s = string.Format("{0} {1}", dt.ToShortDateString(), dt.ToShortTimeString());
                }catch(ArgumentOutOfRangeException){
                    s = Properties.Resources.TocDefFmt_InvalidDate;
                }
                return true;
            }
            s = "";
            return false;
        }

        /// <summary>
        /// Header row: the text goes in column 0 as a string, which is what lets onTdChng tell it
        /// from data rows.
        /// </summary>
        private void addItemToLightListView (string description)
        {
            LightListObjectArrayItem lolr = new LightListObjectArrayItem(3);
            lolr.SetData(0, description);
            lolr.SetData(1, "");
            lolr.SetData(2, "");
            slv.AddRowItem(lolr, true);
        }

        /// <summary>
        /// Data row: the id is stored boxed as an int in column 0, which is what onTdChng matches
        /// on.
        /// </summary>
        private void addItemToLightListView(int id, string description, string value, bool header = false)
        {
            LightListObjectArrayItem lolr = new LightListObjectArrayItem(3);
            lolr.SetData(0, id);
            lolr.SetData(1, description);
            lolr.SetData(2, value);
            slv.AddRowItem(lolr, header);
        }

        #region controlsAndLifecycle

        /// <summary>
        /// Unhooks every handler recorded by addUpdateEvent before the base class disconnects.
        /// </summary>
        protected override void disconnect()
        {
            foreach (TocDef tdChng in tdChngList)
                tartDic[tdChng].OnValueChanged -= onTdChng;
            base.disconnect();
        }

        #endregion
    }


}
