/*
 * A WinForms user control that plots up to four live signals from an ISuperTartDB against elapsed
 * seconds in a ZedGraph chart. SetTart must be called first: it picks the instrument's default
 * signal set, creates one rolling buffer per signal, subscribes to value-change events and starts
 * a background loop that asks the server for each signal about every 100 ms. Change events add
 * points to the buffers, and a UI timer sets the time range and repaints. lockFlag guards the
 * shared buffer dictionaries and the time origin across all of these. Menu items change buffer
 * size and save rate, flush, pause, toggle symbols and save, and the axis boxes swap in other
 * signals. With autosave on, the run bit of a sequence status signal clears the buffers when a run
 * starts and writes a file when it stops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;

using ZedGraph;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using ILogMsg = CalroVex.AresLog.AresLogControlsG3.ILogMsg;
namespace CalroVex.AresLog.AresLogControls
{
    public partial class ZedTartPlot : UserControl
    {
        /// <summary>
        /// autoSave starts off. The chart has no curves and no signals until SetTart is called.
        /// </summary>
        public ZedTartPlot()
        {
            autoSave = false;
            InitializeComponent();
            statusLabel.Spring = true;
        }

        /// <summary>
        /// Separator for the signal list stored under the registry value tdSet.
        /// </summary>
        readonly char[] splitChars = {','};
        /// <summary>
        /// Registry key holding the saved signal list; fromReg and toReg do nothing when it is
        /// null.
        /// </summary>
        public RegistryKey RegKey { get; set; }

        /// <summary>
        /// Reads the comma-separated signal names into a four-slot array. The split stops at four
        /// parts, so the last part can still carry a trailing comma, which TrimEnd removes: a
        /// stored "X,Y,Z,W," yields X, Y, Z and W. A slot with no part, or whose text is not
        /// exactly a TocDef member name, becomes 0. Returns false, with all four slots 0, when the
        /// key is null or the value is not a string.
        /// </summary>
        private bool fromReg(out TocDef[] tdOut)
        {
            tdOut = new TocDef[4];
            if (RegKey != null)
            {
                Object rob = RegKey.GetValue(tdSet);
                if (rob is string)
                {
                    string[] set = (rob as string).Split(splitChars
                        , 4, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < 4; ++i)
                    {
                        string name = i < set.Length ? set[i].TrimEnd(splitChars) : @"";
                        tdOut[i] =
                            (TocDef)
                            (Enum.IsDefined(typeof (TocDef), name)
                                ? (int) Enum.Parse(typeof (TocDef), name)
                                : 0);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the first four names, each followed by a comma, which is the form fromReg reads
        /// back. The array must hold at least four entries.
        /// </summary>
        private void toReg(TocDef[] tdOut)
        {
            if (RegKey != null)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < 4; ++i)
                {
                    sb.Append(tdOut[i].ToString() + ",");
                }
                RegKey.SetValue(tdSet, sb.ToString());
            }
        }

        /// <summary>
        /// Set by SetTart; setTocDef, clearTocDef, both value handlers and the pull loop
        /// dereference it.
        /// </summary>
        private ISuperTartDB tart;
        /// <summary>
        /// Chooses the default signal set returned by defTocDefSet.
        /// </summary>
        private int instrumentId;

        /// <summary>
        /// Stop request for the loop in backgroundWorker1_DoWork, set by Dispose and onUpdateMode;
        /// the loop clears it each time it starts.
        /// </summary>
        private bool killFlag;
        private bool autoSave;
        private string autoSavePath = @"c:\temp";
        /// <summary>
        /// Previous sequence status word, kept so onSeq1StatChng can detect run-bit edges.
        /// </summary>
        private uint lastStat;

        /// <summary>
        /// Default signal sets, one per instrument, in slot order: slot i goes to axis i in
        /// buildAxis and takes colorList[i].
        /// </summary>
        private readonly TocDef[] tartAres = {  TocDef.CMD_RSA_MOTOR_FORCE, 
                                                    TocDef.RSP_MOTOR_TORQUE,
                                                    TocDef.RSP_MOTOR_POSITION,
                                                    TocDef.RSP_INSTRUMENT_STATUS
                                                };

        private readonly TocDef[] tartRSA = { TocDef.CMD_USER_BUILT_INPUT_1, 
                                                    TocDef.CMD_RSA_MOTOR_FORCE,
                                                    TocDef.RSP_MOTOR_POSITION,
                                                    TocDef.RSP_INSTRUMENT_STATUS
                                                };

        private readonly TocDef[] tartDMA = { TocDef.CMD_USER_BUILT_INPUT_1, 
                                                    TocDef.RSP_MOTOR_POSITION,
                                                    TocDef.RSP_INSTRUMENT_STATUS,
                                                    TocDef.CMD_RSA_MOTOR_FORCE
                                                };

        /// <summary>
        /// Signals in slot order, where 0 means an empty slot. Holds one empty slot until SetTart
        /// installs a full set.
        /// </summary>
        private TocDef[] tartIds = new TocDef[1] { 0 };

        /// <summary>
        /// ppd, pptc and ppLastX share the same nonzero keys: the point buffer, the cast used to
        /// convert each boxed value, and the time of the last point added. setTocDef replaces all
        /// three together.
        /// </summary>
        private Dictionary<TocDef, RollingPointPairList> ppd;
        private Dictionary<TocDef, TartCast> pptc;
        private Dictionary<TocDef, double> ppLastX;

        /// <summary>
        /// Capacity for new buffers; ChangeBufferSize resizes the existing ones. iUpdateRate is a
        /// rate index from 0 to 2 read by deltaTime.
        /// </summary>
        private int iBufferSize = 1000;
        private int iUpdateRate = 1;

        /// <summary>
        /// Guards the dictionaries, their buffers and dtZero across the UI thread, the pull loop
        /// and the value-change callbacks.
        /// </summary>
        private readonly Object lockFlag = new Object();

        private readonly Color[] colorList = { Color.Blue, 
                                                  Color.Red, 
                                                  Color.Green, 
                                                  Color.Orange };

        /// <summary>
        /// Newest makes setXScale start the time axis where every non-empty buffer has data. dtZero
        /// is the instant that maps to 0 s.
        /// </summary>
        private xScaleMode xmode = xScaleMode.Newest;
        private DateTime dtZero;

        /// <summary>
        /// Symbol per curve index when symbols are shown.
        /// </summary>
        private readonly SymbolType[] syms =
        {
            SymbolType.Square, SymbolType.Circle,
            SymbolType.Diamond, SymbolType.Triangle
        };

        #region tart access
        /// <summary>
        /// Call order matters here: tart must be set before setTocDef registers the signals with
        /// it, and setTocDef must fill ppd before buildChart makes one curve per key. engrMode
        /// false hides the axis box toolbar. The sequence status handler added last is removed
        /// again in Dispose.
        /// </summary>
        public void SetTart(ISuperTartDB tartIn, int instrId, bool engrMode = true)
        {
            tart = tartIn;
            instrumentId = instrId;

            setTocDef(defTocDefSet);
            toolStrip1.Visible = engrMode;


            buildChart();
            updateChecks();

            tart.TartDic.Add(TocDef.AnlzSeqMasterSig);
            tart.TartDic[TocDef.AnlzSeqMasterSig].OnValueChanged += onSeq1StatChng;
        }

        const int AresId = 1;
        const int RSAId = 2;
        const int DMAId = 3;
        /// <summary>
        /// Any id other than 2 or 3, including 1, gives the Ares set.
        /// </summary>
        private TocDef[] defTocDefSet
        {
            get
            {
                switch (instrumentId)
                {
                    case AresId:
                    default:
                        return tartAres;
                    case RSAId:
                        return tartRSA;
                    case DMAId:
                        return tartDMA;
                }
            }
        }

        /// <summary>
        /// Bit 0 of the status word is treated as the run flag. With autosave on, a 0-to-1 edge
        /// clears the buffers and restarts time, a 1-to-0 edge saves a file, and any other change
        /// is only shown. For example 0x00 then 0x03 flushes, and a later 0x02 saves. lastStat is
        /// updated even with autosave off, so turning it on mid-run does not fake an edge.
        /// </summary>
        private void onSeq1StatChng(ITartWrap tw, TocDef tdChng)
        {
            uint tstat = (uint)tart.GetObject(TocDef.AnlzSeqMasterSig);
            bool isRun = ((tstat & 0x01) != 0);
            bool wasRun = ((lastStat & 0x01) != 0);
            if (autoSave)
            {
                if (isRun && !wasRun)
                {
                    onFlush(null, null);
                }
                else if (!isRun & wasRun)
                {
                    doAutoSave();
                }
                else
                {
                    SetStatus(@"Seq1Stat = 0x" + tstat.ToString(@"X"));
                }
            }
            lastStat = tstat;
        }
        #endregion

        #region update status

        /// <summary>
        /// When called off the UI thread it reposts itself with BeginInvoke and returns, so the
        /// label is always written on the UI thread. The text also goes to the first open form when
        /// that form implements ILogMsg.
        /// </summary>
        private void SetStatus(string statusStr)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetStatus), statusStr);
                return;
            }
            statusLabel.Text = statusStr;
            Form emw = Application.OpenForms[0];
            if (emw is ILogMsg)
            {
                (emw as ILogMsg).Append(statusStr);
            }
        }

        private void doAutoSave()
        {
            DateTime dtNow = DateTime.Now;
            // The file name has minute resolution with unpadded fields. If that file already
            // exists a counter is added, for example AutoSave-2024-3-5-9-7-1.rad.
            string fileName = @"AutoSave-" +
                dtNow.Year + @"-" +
                dtNow.Month + @"-" +
                dtNow.Day + @"-" +
                dtNow.Hour + @"-" +
                dtNow.Minute + @".rad";

            // Counts up from 1 until no file of that name exists.
            string sfn = Path.Combine(autoSavePath, fileName);
            for (int iDup = 1; File.Exists(sfn); iDup++)
                sfn = Path.Combine(autoSavePath, Path.GetFileNameWithoutExtension(fileName) + @"-" + iDup + @".rad");
            bool res = false;
            // The matrix is built and saved under the lock, so value callbacks wait until the file
            // is written.
            lock (lockFlag)
            {
                ZedPlotMatrix zpm = new ZedPlotMatrix(ppd);
                try
                {
                    res = zpm.SaveToRadFile(sfn, deltaTime());
                }
                catch (Exception ee)
                {
                    SetStatus(@"Exception: " + ee.Message);
                }
            }
            if (res)
            {
                SetStatus(@"Save data to " + sfn);
            }
            else
            {
                SetStatus(@"Save failed");
            }


        }


        #endregion

        #region events
        /// <summary>
        /// Dispatches on the menu item's Tag. Numeric tags under 100 are rate indexes (0, 1, 2) and
        /// larger ones are buffer sizes (100 up to 1000000); any other tag names a command. The
        /// final updateChecks moves the check marks to the new rate or size.
        /// </summary>
        private void onCommand(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            int val;
            string str;
            if (int.TryParse((string)tsmi.Tag, out val))
            {
                if (val < 100)
                {
                    ChangeUpdateRate(val);
                }
                else
                {
                    ChangeBufferSize(val);
                }
            }
            else
            {
                str = tsmi.Tag.ToString();
                if (str == "save")
                {
                    // The file set gets the time step from deltaTime and the shared lock object.
                    ZedGraphBufferSave.Dump(ppd);
                    ZedGraphBufferSave.SaveRadFileSet(ppd, deltaTime(), lockFlag);
                }
                else if (str == "flush")
                {
                    onFlush(null, null);
                }
                else if (str == "pause")
                {
                    onPause(null, null);
                }
                else if (str == "symbols")
                {
                    onSymbolsToggle(null, null);
                }
            }
            updateChecks();
        }

        /// <summary>
        /// Takes the mode from the item's text, which must be an xScaleMode name such as Newest or
        /// Enum.Parse throws; the chosen name is then shown on toolStripDropDownButton2.
        /// </summary>
        private void onXMode(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi != null)
            {
                xmode = (xScaleMode) Enum.Parse(typeof (xScaleMode), tsmi.Text);
                toolStripDropDownButton2.Text = xmode.ToString();
            }
        }

        /// <summary>
        /// Reads the four axis boxes into a new signal set. Each box is uppercased; a number is
        /// cast directly and its name shown, otherwise the text must match a TocDef name exactly or
        /// the slot becomes 0. A signal already taken by an earlier box is cleared, so the same
        /// name in the first and third box leaves the third box empty and its slot 0, which keeps
        /// the dictionary keys unique.
        /// </summary>
        private void onApply(object sender, EventArgs e)
        {
            ToolStripTextBox[] axisBoxes = 
                {   axis1Box, axis2Box,
                    axis3Box, axis4Box };
            TocDef[] td = new TocDef[axisBoxes.Length];
            int i = 0;
            List<TocDef> dup = new List<TocDef>();
            foreach (var aB in axisBoxes)
            {
                TocDef tdi = 0;
                string tval = aB.Text.ToUpper();
                int ival = 0;
                if (int.TryParse(tval, out ival))
                {
                    tdi = (TocDef)ival;
                    aB.Text = tdi.ToString();
                }
                else
                {
                    aB.Text = tval;
                    if (Enum.IsDefined(typeof (TocDef), tval))
                    {
                        tdi = (TocDef) Enum.Parse(typeof(TocDef), tval);
                    }
                }

                if (tdi != 0 && dup.Contains(tdi))
                {
                    tdi = 0;
                    aB.Text = @"";
                }
                else
                {
                    // Empty slots are added as well, but the check above ignores 0, so several
                    // boxes may stay empty.
                    dup.Add(tdi);
                }

                td[i++] = tdi;
            }

            resetTocDef(td);
        }

        /// <summary>
        /// Restores the instrument's default set in the boxes and the chart; this relies on each
        /// default array having four entries.
        /// </summary>
        private void onReset(object sender, EventArgs e)
        {
            tartIds = defTocDefSet;

            axis1Box.Text = tartIds[0].ToString();
            axis2Box.Text = tartIds[1].ToString();
            axis3Box.Text = tartIds[2].ToString();
            axis4Box.Text = tartIds[3].ToString();

            resetTocDef(tartIds);
        }

        /// <summary>
        /// Toggles the pull loop: a running worker is asked to stop through killFlag, an idle one
        /// is started.
        /// </summary>
        private void onUpdateMode(object sender, EventArgs e)
        {
            if (backgroundWorker1.IsBusy)
            {
                killFlag = true;
                return;
            }
            backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Restarting dtZero makes new samples start near 0 s, below the last plotted times; the
        /// tv_sec &lt; lastTVal test in TartPlot_OnValueChanged lets them through.
        /// </summary>
        private void onFlush(object sender, EventArgs e)
        {
            lock (lockFlag)
            {
                foreach (var ppdval in ppd.Values)
                {
                    ppdval.Clear();
                }
                dtZero = DateTime.Now;
            }
            SetStatus("Flushed data buffer");
        }

        /// <summary>
        /// Stops only the redraw timer; the pull loop and callbacks keep filling the buffers while
        /// paused.
        /// </summary>
        private void onPause(object sender, EventArgs e)
        {
            timer1.Enabled = !timer1.Enabled;
            pauseToolStripMenuItem.Text = timer1.Enabled ? "Pause" : "Run";
        }

        /// <summary>
        /// Curve i takes syms[i], so the four symbol types match the four signal slots. isSym
        /// records whether symbols are drawn now; it starts false, matching the SymbolType.None
        /// curves from buildAxis.
        /// </summary>
        private void onSymbolsToggle(object sender, EventArgs e)
        {
            GraphPane curPane = chartPanel.GraphPane;
            for (int i = 0; i < curPane.CurveList.Count; i++)
            {
                CurveItem ci = curPane.CurveList[i];
                if (ci is LineItem)
                {
                    LineItem li = ci as LineItem;
                    SymbolType symt = isSym ? SymbolType.None : syms[i];
                    li.Symbol = new Symbol(symt, li.Color) { Size = 2.0f };
                }
            }

            isSym = !isSym;
            chartPanel.Invalidate();
            symbolsToolStripMenuItem.Text = isSym ? "Symbols Off" : "Symbols On";
        }
        #endregion

        #region build chart
        /// <summary>
        /// Styles the pane and adds one curve and axis per signal in ppd key order; the counter
        /// advances only for signals added, so slots fill from 0. Called only from SetTart, so
        /// later signal changes reuse these curves and axes.
        /// </summary>
        private void buildChart()
        {
            GraphPane gp = chartPanel.GraphPane;
            gp.Title.IsVisible = false;
            gp.XAxis.Title.Text = @"time [s]";
            gp.XAxis.MajorTic.IsOutside = false;
            gp.XAxis.MinorTic.IsOutside = false;


            gp.XAxis.Title.FontSpec.Size = fontSize;
            gp.XAxis.Scale.FontSpec.Size = fontSize;
            gp.Chart.Fill = new Fill(Color.White, Color.LightGoldenrodYellow, 45.0f);

            gp.Legend.IsVisible = false;


            int i = 0;
            foreach (var td in ppd.Keys)
            {
                if (td == 0) continue;
                buildAxis(i++, td);
            }
        }


        /// <summary>
        /// Replaces the dictionaries rather than clearing them and resets the time origin. For each
        /// nonzero signal it creates a buffer of iBufferSize, registers the signal with tart and
        /// subscribes to its changes. A signal listed twice would make Add throw; onApply clears
        /// duplicates before passing a set here. Starts the pull loop if it is not running.
        /// </summary>
        private void setTocDef(TocDef[] tds)
        {
            tartIds = tds;

            ppd = new Dictionary<TocDef, RollingPointPairList>(tartIds.Length);
            pptc = new Dictionary<TocDef, TartCast>(tartIds.Length);
            ppLastX = new Dictionary<TocDef, double>(tartIds.Length);
            dtZero = DateTime.Now;

            foreach (var tid in tartIds)
            {
                if (tid != 0)
                {
                    ppd.Add(tid, new RollingPointPairList(iBufferSize));
                    tart.TartDic.Add(tid);
                    tart.TartDic[tid].OnValueChanged += TartPlot_OnValueChanged;
                    pptc.Add(tid, tart.GetObjType(tid));
                    ppLastX.Add(tid, 0.0);
                }
            }

            if (!backgroundWorker1.IsBusy)
            {
                backgroundWorker1.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Swaps the signal set under the lock, so callbacks and the timer never see old and new
        /// dictionaries mixed. Curves are repointed by index, so tds needs at least as many entries
        /// as there are curves (four with the default sets). A 0 slot gets an empty point list, and
        /// updateAxis hides its axis.
        /// </summary>
        private void resetTocDef(TocDef[] tds)
        {
            lock (lockFlag)
            {
                clearTocDef();
                for (int i = 0; i < 4; ++i)
                {
                    updateAxis(i, tds[i]);
                }
                setTocDef(tds);

                GraphPane curPane = chartPanel.GraphPane;
                for (int i = 0; i < curPane.CurveList.Count; i++)
                {
                    CurveItem ci = curPane.CurveList[i];
                    if (ppd.ContainsKey(tds[i]))
                    {
                        ci.Points = ppd[tds[i]];
                    }
                    else
                    {
                        ci.Points = new DataSourcePointList();
                    }
                }
            }

        }

        /// <summary>
        /// Unsubscribes before the keys are dropped, so no callback arrives for a signal that is no
        /// longer in ppd.
        /// </summary>
        private void clearTocDef()
        {
            foreach (var kvp in ppd)
            {
                tart.TartDic[kvp.Key].OnValueChanged -= TartPlot_OnValueChanged;
            }
            ppd.Clear();
            pptc.Clear();
            ppLastX.Clear();
        }

        /// <summary>
        /// Converts the signal's boxed value with the cast recorded in pptc and stamps it with
        /// seconds since dtZero. Unboxing needs the exact type, so a FLOAT signal must deliver a
        /// float; casts not listed plot as 0. Runs under the lock because the pull loop, the timer
        /// and resets share the dictionaries.
        /// </summary>
        private void TartPlot_OnValueChanged(ITartWrap tw, TocDef tdChng)
        {
            lock (lockFlag)
            {
                Object o = tart.GetObject(tdChng);
                TimeSpan ts = DateTime.Now - dtZero;
                double tv_sec = ts.TotalSeconds;
                RollingPointPairList pb = ppd[tdChng];
                TartCast tCast = pptc[tdChng];
                double lastTVal = ppLastX[tdChng];
                double val = 0.0;
                switch (tCast)
                {
                    case TartCast.FLOAT:
                    {
                        val = (float) o;
                        break;
                    }
                    case TartCast.DOUBLE:
                        {
                            val = (double)o;
                            break;
                        }
                    case TartCast.INT16:
                        {
                            val = (short)o;
                            break;
                        }
                    case TartCast.INT32:
                        {
                            val = (int)o;
                            break;
                        }
                    default:
                        {
                            val = 0.0;
                            break;
                        }

                }
                // Points closer than minDeltaTime (0.01 s) to the last plotted point of the same
                // signal are dropped, unless the time origin was restarted. The last-seen time
                // advances only when a point is added.
                if (tv_sec - lastTVal > minDeltaTime || tv_sec < lastTVal)
                {
                    // For example, with the last point at 2.000 s a sample at 2.005 s is dropped
                    // and one at 2.012 s is added; after a flush a sample at 0.3 s is added
                    // although the last point was at 35 s.
                    pb.Add(tv_sec, val);
                    ppLastX[tdChng] = tv_sec;
                }
            }
        }

        /// <summary>
        /// Slot 0 plots on the primary left axis, slot 1 on the primary right axis, and slots 2 and
        /// 3 on a second left and a second right axis, index 1 in each list; fromIndex relies on
        /// this layout. The axis title takes the curve's color so each curve can be matched to its
        /// scale, and the signal name is written into the matching axis box.
        /// </summary>
        private void buildAxis(int iAxis, TocDef td)
        {
            GraphPane gp = chartPanel.GraphPane;
            RollingPointPairList pb = ppd[td];

            Color color = colorList[iAxis];

            LineItem curve;
            String instrStr = td.ToString();
            Axis axis;
            switch (iAxis)
            {
                case 0:
                    {
                        axis1Box.Text = instrStr;
                        curve = gp.AddCurve(instrStr, pb, color, SymbolType.None);
                        axis = gp.YAxis;
                        break;
                    }
                case 1:
                    {
                        axis2Box.Text = instrStr;
                        curve = gp.AddCurve(instrStr, pb, color, SymbolType.None);
                        curve.IsY2Axis = true;
                        axis = gp.Y2Axis;
                        break;
                    }
                case 2:
                    {
                        axis3Box.Text = instrStr;
                        curve = gp.AddCurve(instrStr, pb, color, SymbolType.None);
                        axis = new YAxis(instrStr);

                        gp.YAxisList.Add(axis as YAxis);
                        curve.YAxisIndex = 1;
                        break;
                    }
                case 3:
                default:
                    {
                        axis4Box.Text = instrStr;
                        curve = gp.AddCurve(instrStr, pb, color, SymbolType.None);
                        axis = new Y2Axis(instrStr);
                        curve.YAxisIndex = 1;
                        curve.IsY2Axis = true;
                        gp.Y2AxisList.Add(axis as Y2Axis);
                        break;
                    }
            }
            curve.Symbol.Size = 2.0f;
            gp.Y2Axis.IsVisible = true;
            // Every value axis autoscales; only the time axis range is set by setXScale.
            axis.Scale.MinAuto = true;
            axis.Scale.MaxAuto = true;
            axis.Scale.MagAuto = true;
            axis.Title.Text = instrStr;
            axis.IsVisible = true;
            axis.Title.FontSpec.FontColor = color;
            axis.Title.FontSpec.Size = fontSize;
            axis.Scale.FontSpec.Size = fontSize;
            axis.MajorGrid.IsZeroLine = false;
            axis.MajorTic.IsOutside = false;
            axis.MinorTic.IsOutside = false;
            axis.MajorTic.IsOpposite = false;
            axis.MinorTic.IsOpposite = false;
        }

        /// <summary>
        /// Hides the axis for a 0 slot and retitles it; slots above 3 are ignored.
        /// </summary>
        private void updateAxis(int iAxis, TocDef td)
        {
            Axis axis = fromIndex(iAxis);
            if (axis != null)
            {
                axis.IsVisible = td != 0;
                axis.Title.Text = td.ToString();
            }
        }

        /// <summary>
        /// Mirrors the layout made by buildAxis; indexes 2 and 3 need the second axes it adds.
        /// </summary>
        private Axis fromIndex(int iAxis)
        {
            GraphPane gp = chartPanel.GraphPane;
            switch (iAxis)
            {
                case 0:
                    return gp.YAxisList[0];
                case 1:
                    return gp.Y2AxisList[0];
                case 2:
                    return gp.YAxisList[1];
                case 3:
                    return gp.Y2AxisList[1];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Redraw cycle at the timer's default interval of 100 ms, as the designer sets none. The
        /// lock keeps buffers from changing while the range is found and the axes are rescaled.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            lock (lockFlag)
            {
                setXScale();
                chartPanel.GraphPane.AxisChange();
                chartPanel.Invalidate();
            }
        }

        /// <summary>
        /// Default leaves the time axis to ZedGraph's autoscale. Scroll uses the overall span of
        /// all buffers; Newest starts at the latest of the per-signal first times. For example,
        /// buffers spanning 5 to 40 s and 30 to 40 s give 5 to 40 s in Scroll and 30 to 40 s in
        /// Newest.
        /// </summary>
        private void setXScale()
        {
            if (xmode == xScaleMode.Default) return;
            if (ppd == null) return;
            double minX = Double.PositiveInfinity;
            double maxX = Double.NegativeInfinity;
            // minAxes is indexed in ppd key order. A signal with an empty buffer keeps +Infinity
            // here, and Newest mode skips such entries.
            double[] minAxes = new double[ppd.Count];
            int i = 0;
            foreach (var td in ppd.Keys)
            {
                minAxes[i] = Double.PositiveInfinity;
                if (ppd.ContainsKey(td))
                {
                    RollingPointPairList rpp = ppd[td];
                    for (int j = 0; j < rpp.Count; j++)
                    {

                        double valX = rpp[j].X;
                        if (valX > maxX) maxX = valX;
                        if (valX < minX) minX = valX;
                        if (valX < minAxes[i]) minAxes[i] = valX;
                    }
                }
                i++;
            }

            if (xmode == xScaleMode.Newest)
            {
                minX = double.NegativeInfinity;
                foreach (double aDouble in minAxes)
                {
                    if (aDouble > minX && !double.IsPositiveInfinity(aDouble)) minX = aDouble;
                }
            }
            // With every buffer empty, as right after a flush, there is no range to show.
            if (double.IsInfinity(minX) || double.IsInfinity(maxX)) return;

            GraphPane gp = chartPanel.GraphPane;
            gp.XAxis.Scale.Max = maxX;
            gp.XAxis.Scale.Min = minX;
        }

        /// <summary>
        /// Builds one entry per signal with its Y range, for example values 1.5, -2 and 3.25 give
        /// NAME [-2 3.25 ]. An empty buffer keeps the infinities as its bounds.
        /// </summary>
        private string buildStatusLbl()
        {
            StringBuilder sb = new StringBuilder();
            if (ppd != null)
            {
                foreach (var td in ppd.Keys)
                {
                    RollingPointPairList rpp = ppd[td];
                    double max = double.NegativeInfinity;
                    double min = double.PositiveInfinity;
                    for (int j = 0; j < rpp.Count; j++)
                    {

                        double valY = rpp[j].Y;
                        if (valY > max) max = valY;
                        if (valY < min) min = valY;
                    }

                    string ab = td + @" [" + min.ToString(@"G5") + @" " +
                        max.ToString(@"G5") + @" ]   ";

                    sb.Append(ab);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Copies each buffer into a new one of the new capacity, under the lock. If the old points
        /// do not fit, the highest-indexed ones are kept: 1000 points cut to 100 give iDelta 900
        /// and copy indexes 900 to 999. Equal sizes take the else branch with iDelta 0 and copy
        /// everything.
        /// </summary>
        private void ChangeBufferSize(int isizeBuf)
        {
            lock (lockFlag)
            {
                iBufferSize = isizeBuf;
                List<RollingPointPairList> rppList
                    = new List<RollingPointPairList>();
                List<TocDef> tdSet = new List<TocDef>();
                foreach (var td in ppd.Keys)
                {
                    RollingPointPairList rppOld = ppd[td];
                    RollingPointPairList rppNew = new RollingPointPairList(iBufferSize);
                    tdSet.Add(td);
                    rppList.Add(rppNew);
                    if (iBufferSize > rppOld.Count)
                    {
                        for (int i = 0; i < rppOld.Count; ++i)
                        {
                            rppNew.Add(rppOld[i]);
                        }
                    }
                    else
                    {
                        int iDelta = rppOld.Count - iBufferSize;
                        for (int i = 0; i < iBufferSize; ++i)
                        {
                            rppNew.Add(rppOld[i + iDelta]);
                        }
                    }
                }
                GraphPane gp = chartPanel.GraphPane;
                for (int iBuf = 0; iBuf < tdSet.Count; ++iBuf)
                {
                    ppd[tdSet[iBuf]] = rppList[iBuf];
                }
                // Curves still hold the old lists, so they must be repointed or they would stop
                // showing new points.
                for (int iCurve = 0; iCurve < gp.CurveList.Count; ++iCurve)
                {
                    // Curves are matched to tartIds by position, as in resetTocDef. A slot with
                    // no buffer keeps its empty point list.
                    if (iCurve < tartIds.Length && ppd.ContainsKey(tartIds[iCurve]))
                    {
                        gp.CurveList[iCurve].Points = ppd[tartIds[iCurve]];
                    }
                }

            }

        }
        /// <summary>
        /// Only stores the index; in this class it is read by deltaTime and updateChecks and does
        /// not change the pull or redraw timing.
        /// </summary>
        private void ChangeUpdateRate(int ival)
        {
            iUpdateRate = ival;
        }

        /// <summary>
        /// A size or rate not offered in the menu leaves every item of that group unchecked.
        /// </summary>
        private void updateChecks()
        {
            buffer100.Checked = (iBufferSize == 100);
            buffer1000.Checked = (iBufferSize == 1000);
            buffer10000.Checked = (iBufferSize == 10000);
            buffer1000000.Checked = (iBufferSize == 1000000);
            rate0.Checked = (iUpdateRate == 0);
            rate1.Checked = (iUpdateRate == 1);
            rate2.Checked= (iUpdateRate == 2);
     }

        #endregion



        /// <summary>
        /// Runs on a worker thread. Clearing killFlag at start means a stop request made before the
        /// worker started is lost. Each round asks the server for every slot under the lock, then
        /// sleeps 100 ms outside it, so the UI and callbacks can take the lock between rounds.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            killFlag = false;

            while (!killFlag)
            {
                lock (lockFlag)
                {
                    foreach (var tid in tartIds)
                    {
                        tart.PullObjectFromServer(tid);
                    }
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Registry value name used by fromReg and toReg.
        /// </summary>
        private const string tdSet = @"tdSet";

        /// <summary>
        /// Time axis modes used by setXScale.
        /// </summary>
        private enum xScaleMode
        {
            Default,
            Scroll,
            Newest
        };

        const int fontSize = 8;
        const int tdCnt = 4;
        private const SymbolType symType = SymbolType.None;

        private bool isSym;
        /// <summary>
        /// Smallest spacing, in seconds, between plotted points of one signal.
        /// </summary>
        private const double minDeltaTime = 0.01;

        /// <summary>
        /// Turning autosave on asks for a folder; cancelling keeps the previous path but leaves
        /// autosave on. doAutoSave writes into this folder when a run ends.
        /// </summary>
        private void onToggleAutoSave(object sender, EventArgs e)
        {
            autoSave = !autoSave;
            if (autoSave)
            {
                  using (FolderBrowserDialog fd = new FolderBrowserDialog{
                                                        SelectedPath = autoSavePath,
                                                        Description = "Select directory for file save"
                  })
                  {
                      if (fd.ShowDialog() == DialogResult.OK)
                      {
                          autoSavePath = fd.SelectedPath;
                      }
                  }
            }
            autoSaveToolStripMenuItem.Text = autoSave ? "AutoSave: ON" : "AutoSave: OFF";
        }

        /// <summary>
        /// Maps the rate index to the time step in seconds, as in the menu labels: 0 is 10 pt/s
        /// (0.1 s), 1 is 1 pt/s (1 s) and 2 is 10 s/pt (10 s). Any other index gives 1 s.
        /// </summary>
        private double deltaTime()
        {
            const double rate0Sec = 0.1;
            const double rate1Sec = 1.0;
            const double rate2Sec = 10.0;
            switch (iUpdateRate)
            {
                case 0:
                    return rate0Sec;
                case 1:
                    return rate1Sec;
                case 2:
                    return rate2Sec;
                default:
                    return rate1Sec;
            }
        }
    }
}
