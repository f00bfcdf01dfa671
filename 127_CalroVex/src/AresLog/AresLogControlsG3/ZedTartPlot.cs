/*
 * Plots up to four readings from an ISuperTartDB against elapsed seconds on a ZedGraph chart, with
 * one curve and one y axis for each reading. SetTart subscribes a change handler to each chosen
 * reading. A background worker pulls those readings from the server every 100 ms, and the handler
 * appends thinned points to one rolling buffer per reading, which the curves use directly. A UI
 * timer rescales the x axis and redraws. One lock object guards the buffers, the per-reading maps
 * and the curves' point lists across the worker, the change events and the UI handlers. Bit 0 of a
 * sequence-status reading can flush the buffers when a run starts and auto-save them when it
 * stops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;

using CalroVex.Rheology.ARES.TartDBWrapperG3;
using ZedGraph;
using TartLibG3;

namespace CalroVex.AresLog.AresLogControlsG3
{
    public class ZedTartPlot : UserControl
    {
        public ZedTartPlot()
        {
            autoSave = false;
            InitializeComponent();
            // Lets the status label take the remaining width of the bottom strip.
            statusLabel.Spring = true;
        }

        #region Public Member Functions
        /// <summary>
        /// SetTart must be called before anything else uses the control. tart must be assigned
        /// before setTocDef, because setTocDef registers handlers on tart.TartDic. buildChart must
        /// come after setTocDef, because it makes one curve for each key in ppd. engrMode only
        /// shows or hides the axis-selection toolbar.
        /// </summary>
        public void SetTart(ISuperTartDB tartIn, bool engrMode = true)
        {
            tart = tartIn;
            setTocDef(tartAres);
            toolStrip1.Visible = engrMode;
            buildChart();
            updateChecks();

            // Adds the sequence-status reading to TartDic so that its change event can be
            // subscribed. This reading is kept outside tartIds, so it is never plotted.
            tart.TartDic.Add(TocDef.TOD_TEST_SEQ1_STAT);
            tart.TartDic[TocDef.TOD_TEST_SEQ1_STAT].OnValueChanged += onSeq1StatChng;
        }

        #endregion

        #region Private Member Functions
        /// <summary>
        /// Finds edges by comparing bit 0 of the new status with bit 0 of the previous status. For
        /// example, a previous 0x00 and a new 0x05 is a rising edge and flushes the buffers. A
        /// previous 0x05 and a new 0x04 is a falling edge and saves the buffers. An unchanged bit
        /// only posts the status in hex.
        /// </summary>
        private void onSeq1StatChng(ITartWrap tw, TocDef tdChng)
        {
            uint uiStat = (uint)(tart.GetObject(TocDef.TOD_TEST_SEQ1_STAT));
            bool isStarting = (uiStat & 0x01) != 0;
            bool isStopping = (lastStat & 0x01) != 0;

            if (autoSave)
            {
                if (isStarting && !isStopping)
                    onFlush(null, null);
                else if (!isStarting & isStopping)
                    doAutoSave();
                else
                    SetStatus("Seq1Stat = 0x" + uiStat.ToString("X"));
            }

            // lastStat is updated even while auto-save is off, so turning auto-save on in the
            // middle of a run still sees the next edge correctly.
            lastStat = uiStat;
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread, it re-posts itself with BeginInvoke
        /// and returns at once, so the label is only touched on the UI thread.
        /// </summary>
        private void SetStatus(string statusStr)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetStatus), statusStr);
                return;
            }
            statusLabel.Text = statusStr;

            // Also forwards the message to the first open form when that form implements ILogMsg.
            Form f = Application.OpenForms[0];
            if (f is ILogMsg)
            {
                (f as ILogMsg).Append(statusStr);
            }
        }

        /// <summary>
        /// The name is built from the date and time to the minute, without zero padding. If that
        /// file already exists a counter is added, for example AutoSave-2024-3-5-9-7-1.rad.
        /// </summary>
        private void doAutoSave()
        {
            DateTime dt = DateTime.Now;
            string sFileNamePrefix = "AutoSave-" + dt.Year.ToString() + "-" + dt.Month.ToString() + "-" + dt.Day.ToString() + "-" + dt.Hour.ToString() + "-" + dt.Minute.ToString();
            string baseFileName = sFileNamePrefix + ".rad";
            string saveFileName = System.IO.Path.Combine(autoSavePath, baseFileName);
            int iDup = 1;
            // The counter starts at 1 and rises until a free name is found. The first clash
            // therefore becomes the name with -1 added.
            while (File.Exists(saveFileName))
                saveFileName = System.IO.Path.Combine(autoSavePath, sFileNamePrefix + "-" + (iDup++).ToString() + ".rad");
            bool isOk = false;
            // The save matrix is built from ppd inside the lock, so the change handler cannot add
            // points while it is read. The save is given the point spacing that deltaTime returns
            // for the current rate.
            lock (lockFlag)
            {
                ZedPlotMatrix radOut = new ZedPlotMatrix(ppd);
                try
                {
                    isOk = radOut.SaveToRadFile(saveFileName, deltaTime());
                }
                catch (Exception ex) { SetStatus("Exception: " + ex.Message); }
            }
            if (isOk)
                SetStatus("Save data to " + saveFileName);
            else
                SetStatus("Save failed");
        }

        /// <summary>
        /// Routes every menu item that has a Tag. Numeric Tags below 100 are rate indexes (0, 1 or
        /// 2), and numeric Tags of 100 or more are buffer sizes. For example, "2" selects a rate of
        /// 10 s/pt and "1000" resizes the buffers. Any other Tag names a command.
        /// </summary>
        private void onCommand(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            int ival;
            if (int.TryParse((string)(tsmi.Tag), out ival))
            {
                if (ival < 100)
                {
                    ChangeUpdateRate(ival);
                }
                else
                {
                    ChangeBufferSize(ival);
                }
            }
            else
            {
                string s = tsmi.Tag.ToString();
                if (s == "save")
                {
                    // Dumps the buffers and writes the file set with the current rate spacing. The
                    // shared lock is handed to the save helper together with the buffers.
                    ZedGraphBufferSave.Dump(ppd);
                    ZedGraphBufferSave.SaveRadFileSet(ppd, deltaTime(), lockFlag);
                }
                else if (s == "flush")
                    onFlush(null, null);
                else if (s == "pause")
                    onPause(null, null);
                else if (s == "symbols")
                    onSymbolsToggle(null, null);
            }

            // Runs after every command, so the check marks follow the rate and buffer size.
            updateChecks();
        }

        /// <summary>
        /// Each box takes either a number, which is cast to TocDef without checking that it is
        /// defined, or a name, matched after upper-casing. An unknown name becomes TOD_INVALID. A
        /// reading already used by an earlier box is blanked and made invalid, so one reading never
        /// feeds two curves. For example, "TOD_FORCE_RMS" followed by "tod_force_rms" leaves the
        /// second box empty.
        /// </summary>
        private void onApply(object sender, EventArgs e)
        {
            ToolStripTextBox[] boxes = new ToolStripTextBox[4] { axis1Box, axis2Box, axis3Box, axis4Box };
            TocDef[] tds = new TocDef[boxes.Length];
            int iCnt = 0;
            List<TocDef> lstd = new List<TocDef>();

            foreach (ToolStripTextBox box in boxes)
            {
                TocDef tdApply = TocDef.TOD_INVALID;
                string sBox = box.Text.ToUpper();
                int ival = 0;
                if (int.TryParse(sBox, out ival))
                {
                    tdApply = (TocDef)ival;
                    box.Text = tdApply.ToString();
                }
                else
                {
                    box.Text = sBox;
                    if (Enum.IsDefined(typeof(TocDef), sBox))
                        tdApply = (TocDef)Enum.Parse(typeof(TocDef), sBox);
                }
                if ((tdApply != TocDef.TOD_INVALID) && lstd.Contains(tdApply))
                {
                    tdApply = TocDef.TOD_INVALID;
                    box.Text = "";
                }
                else
                    lstd.Add(tdApply);

                tds[iCnt++] = tdApply;
            }
            // tds always has four entries, and slot i maps to axis i.
            resetTocDef(tds);
        }

        private void onReset(object sender, EventArgs e)
        {
            // Returns to the four default readings and puts their names back into the boxes.
            tartIds = tartAres;
            axis1Box.Text = tartIds[0].ToString();
            axis2Box.Text = tartIds[1].ToString();
            axis3Box.Text = tartIds[2].ToString();
            axis4Box.Text = tartIds[3].ToString();
            resetTocDef(tartIds);
        }

        /// <summary>
        /// Clears every buffer and restarts the time origin, so new points start near 0 s. ppLastX
        /// keeps its old times, and the "xpos &lt; lastXPos" test in the change handler is what
        /// lets the first new point of each reading through.
        /// </summary>
        private void onFlush(object sender, EventArgs e)
        {
            lock (lockFlag)
            {
                foreach (RollingPointPairList data in ppd.Values)
                {
                    data.Clear();
                }
                dtZero = DateTime.Now;
            }
            SetStatus("Flushed data buffer");
        }

        /// <summary>
        /// Only stops redrawing. The worker and the change handler keep filling the buffers while
        /// paused.
        /// </summary>
        private void onPause(object sender, EventArgs e)
        {
            timer1.Enabled = !timer1.Enabled;
            pauseToolStripMenuItem.Text = (timer1.Enabled) ? "Pause" : "Run";
        }

        /// <summary>
        /// When isSym is false, each line gets the symbol from syms at its curve index, drawn in
        /// the line's colour. When isSym is true, the symbols are removed. The flag is flipped
        /// after the loop, so the menu text describes the next action.
        /// </summary>
        private void onSymbolsToggle(object sender, EventArgs e)
        {
            GraphPane gp = chartPanel.GraphPane;
            for (int i = 0; i < gp.CurveList.Count; i++)
            {
                CurveItem ci = gp.CurveList[i];
                if (ci is LineItem)
                {
                    LineItem li = ci as LineItem;
                    SymbolType st = (isSym) ? SymbolType.None : syms[i];
                    li.Symbol = new Symbol(st, li.Color) { Size = 2.0f };
                }
            }

            isSym = !isSym;
            chartPanel.Invalidate();
            symbolsToolStripMenuItem.Text = (isSym) ? "Symbols Off" : "Symbols On";
        }

        /// <summary>
        /// Runs once, from SetTart. Later changes of selection reuse these curves through
        /// resetTocDef and do not add new ones. axisCnt counts only the curves actually built.
        /// </summary>
        private void buildChart()
        {
            GraphPane myPane = chartPanel.GraphPane;

            myPane.Title.IsVisible = false;
            myPane.XAxis.Title.Text = "time [s]";

            myPane.XAxis.MajorTic.IsOutside = false;
            myPane.XAxis.MinorTic.IsOutside = false;

            myPane.XAxis.Title.FontSpec.Size = fontSize;
            myPane.XAxis.Scale.FontSpec.Size = fontSize;

            myPane.Chart.Fill = new Fill(Color.White, Color.LightGoldenrodYellow, 45.0f);

            myPane.Legend.IsVisible = false;

            int axisCnt = 0;
            foreach (TocDef td in ppd.Keys)
            {
                if (td != TocDef.TOD_INVALID)
                    buildAxis(axisCnt++, td);
            }
        }

        /// <summary>
        /// Replaces all three maps with new, empty ones and restarts the time origin. For each
        /// valid reading, it makes a buffer of iBufferSize points, subscribes the change handler,
        /// records the reading's TartCast and sets its last x to 0. Invalid slots get no entries at
        /// all.
        /// </summary>
        private void setTocDef(TocDef[] tds)
        {
            tartIds = tds;

            ppd = new Dictionary<TocDef, RollingPointPairList>(tartIds.Length);
            pptc = new Dictionary<TocDef, TartCast>(tartIds.Length);
            ppLastX = new Dictionary<TocDef, double>(tartIds.Length);

            dtZero = DateTime.Now;
            foreach (TocDef td in tartIds)
            {
                if (td != TocDef.TOD_INVALID)
                {
                    ppd.Add(td, new RollingPointPairList(iBufferSize));
                    tart.TartDic.Add(td);
                    tart.TartDic[td].OnValueChanged += TartPlot_OnValueChanged;
                    pptc.Add(td, tart.GetObjType(td));
                    ppLastX.Add(td, 0.0);
                }
            }
            // The worker loop reads tartIds on every pass, so later calls from resetTocDef need no
            // new worker. The IsBusy check keeps a second loop from starting.
            if (!backgroundWorker1.IsBusy)
                backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Runs entirely under the lock. It unsubscribes the old readings, sets axis visibility and
        /// titles, and builds new, empty buffers, so the old data is dropped. It then points each
        /// curve at its new buffer. For example, {TESTMODE, INVALID, TORQUE, STRAIN} hides axis 1
        /// and gives curve 1 an empty list, so that curve draws nothing.
        /// </summary>
        private void resetTocDef(TocDef[] tds)
        {
            lock (lockFlag)
            {
                clearTocDef();
                for (int axis = 0; axis < tdCnt; axis++)
                {
                    updateAxis(axis, tds[axis]);
                }

                setTocDef(tds);

                //Update the curve buffers
                GraphPane gp = chartPanel.GraphPane;
                for (int i = 0; i < gp.CurveList.Count; i++)
                {
                    CurveItem ci = gp.CurveList[i];
                    // Curve i belongs to slot i because buildChart added one curve for each
                    // default slot, in order. tds must therefore have at least as many entries as
                    // there are curves.
                    if (ppd.ContainsKey(tds[i]))
                        ci.Points = ppd[tds[i]];
                    else
                        ci.Points = new DataSourcePointList() as IPointList;
                }
            }
        }

        /// <summary>
        /// Unsubscribes before the maps are cleared, so readings that were removed stop adding
        /// points. Callers hold the lock.
        /// </summary>
        private void clearTocDef()
        {
            foreach (TocDef td in ppd.Keys)
            {
                tart.TartDic[td].OnValueChanged -= TartPlot_OnValueChanged;
            }
            ppd.Clear();
            pptc.Clear();
            ppLastX.Clear();
        }

        /// <summary>
        /// Runs on whatever thread raises the change event, and takes the lock. x is the number of
        /// seconds since dtZero. The unboxing casts need the boxed type to match exactly, so a
        /// boxed Int16 cannot be read as Int32. pptc records which cast to use, and any other type
        /// is plotted as 0.
        /// </summary>
        private void TartPlot_OnValueChanged(ITartWrap tw, TocDef tdChng)
        {
            lock (lockFlag)
            {
                Object tObj = tart.GetObject(tdChng);
                TimeSpan ts = DateTime.Now - dtZero;
                double xpos = ts.TotalSeconds;

                RollingPointPairList pointPairData = ppd[tdChng];

                TartCast tc = pptc[tdChng];
                double lastXPos = ppLastX[tdChng];

                double value = 0.0;
                switch (tc)
                {
                    case TartCast.FLOAT: value = (float)tObj; break;
                    case TartCast.DOUBLE: value = (double)tObj; break;
                    case TartCast.INT16: value = (Int16)tObj; break;
                    case TartCast.INT32: value = (Int32)tObj; break;
                    default:
                        value = 0;
                        break;
                }

                // Thins the data. A point is kept only if more than 10 ms have passed since the
                // last kept point for that reading, or if the time origin was restarted.
                // ppLastX is updated only when a point is added.
                if ((xpos - lastXPos) > minDeltaTime || xpos < lastXPos)
                {
                    // For example, after a point kept at 1.000 s, events at 1.004 s and 1.009 s
                    // are dropped, and an event at 1.011 s is kept.
                    pointPairData.Add(xpos, value);
                    ppLastX[tdChng] = xpos;
                }
            }
        }

        /// <summary>
        /// Maps the slot to an axis. Slot 0 uses the primary left YAxis and slot 1 the primary
        /// right Y2Axis. Slot 2 adds a second left axis at YAxisList index 1, and slot 3 a second
        /// right axis at Y2AxisList index 1. fromIndex must use the same mapping. The reading's
        /// name is also written into that slot's box.
        /// </summary>
        private void buildAxis(int iAxis, TocDef td)
        {
            GraphPane myPane = chartPanel.GraphPane;
            LineItem lineItem;
            RollingPointPairList rppData = ppd[td];
            Color c = colorList[iAxis];
            String sLabel = td.ToString();
            Axis ax;
            switch (iAxis)
            {
                case 0:
                    axis1Box.Text = sLabel;
                    // The rolling buffer itself becomes the curve's point list, so new points show
                    // on the next redraw without any copy.
                    lineItem = myPane.AddCurve(sLabel, rppData, c, SymbolType.None);
                    ax = myPane.YAxis;
                    break;
                case 1:
                    axis2Box.Text = sLabel;
                    lineItem = myPane.AddCurve(sLabel, rppData, c, SymbolType.None);
                    lineItem.IsY2Axis = true;
                    ax = myPane.Y2Axis;
                    break;
                case 2:
                    axis3Box.Text = sLabel;
                    lineItem = myPane.AddCurve(sLabel, rppData, c, SymbolType.None);
                    // YAxisIndex 1 relies on the pane already holding its one default YAxis at
                    // index 0. The same holds for Y2AxisList in the case below.
                    ax = new YAxis(sLabel);
                    myPane.YAxisList.Add(ax as YAxis);
                    lineItem.YAxisIndex = 1;
                    break;
                case 3:
                default:
                    axis4Box.Text = sLabel;
                    lineItem = myPane.AddCurve(sLabel, rppData, c, SymbolType.None);
                    ax = new Y2Axis(sLabel);
                    lineItem.YAxisIndex = 1;
                    lineItem.IsY2Axis = true;
                    myPane.Y2AxisList.Add(ax as Y2Axis);
                    break;
            }
            lineItem.Symbol.Size = 2.0f;
            // The primary Y2 axis is hidden by default in ZedGraph, and curve 1 draws on it.
            myPane.Y2Axis.IsVisible = true;

            // Each axis scales itself from its own curve, so readings with very different ranges
            // can share the chart.
            ax.Scale.MinAuto = true;
            ax.Scale.MaxAuto = true;
            ax.Scale.MagAuto = true;
            ax.Title.Text = sLabel;
            ax.IsVisible = true;
            ax.Title.FontSpec.FontColor = c;

            ax.Title.FontSpec.Size = fontSize;
            ax.Scale.FontSpec.Size = fontSize;
            ax.MajorGrid.IsZeroLine = false;

            ax.MajorTic.IsOutside = false;
            ax.MinorTic.IsOutside = false;

            // Tics stay on each axis' own side only, because several axes share each side of the
            // chart.
            ax.MajorTic.IsOpposite = false;
            ax.MinorTic.IsOpposite = false;
        }

        /// <summary>
        /// An invalid slot hides its axis. The title is still set, to "TOD_INVALID", while hidden.
        /// </summary>
        private void updateAxis(int iAxis, TocDef td)
        {
            Axis ax = fromIndex(iAxis);
            if (ax != null)
            {
                ax.IsVisible = (td != TocDef.TOD_INVALID);
                ax.Title.Text = td.ToString();
            }
        }

        /// <summary>
        /// Returns null for slots outside 0–3, and updateAxis then skips them.
        /// </summary>
        private Axis fromIndex(int iAxis)
        {
            GraphPane myPane = chartPanel.GraphPane;
            switch (iAxis)
            {
                case 0:
                    return myPane.YAxisList[0];
                case 1:
                    return myPane.Y2AxisList[0];
                case 2:
                    return myPane.YAxisList[1];
                case 3:
                    return myPane.Y2AxisList[1];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Takes the lock because AxisChange reads point lists that the change handler and
        /// ChangeBufferSize write. Any exception is dropped, and the next tick tries again. The
        /// interval is the WinForms default of 100 ms, since none is set.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            lock (lockFlag)
            {
                try
                {
                    setXScale();
                    chartPanel.GraphPane.AxisChange();
                    chartPanel.Invalidate();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Default leaves the x range to ZedGraph's auto-scaling. Nothing in this class changes
        /// xmode from Newest.
        /// </summary>
        private enum xScaleMode { Default, Scroll, Newest }

        /// <summary>
        /// In Scroll mode the x range runs from the oldest point to the newest point overall. In
        /// Newest mode the lower bound is the largest of the per-reading minimum x values, so every
        /// curve with data covers the whole visible span. Despite its name, axisNewest holds each
        /// reading's smallest x.
        /// </summary>
        private void setXScale()
        {
            if (xmode == xScaleMode.Default)
                return;

            // The timer runs from construction, but ppd stays null until SetTart.
            if (ppd == null)
                return;

            double xOldest = Double.PositiveInfinity;
            double xNewest = Double.NegativeInfinity;

            // An empty buffer leaves its entry at +Infinity, and such entries are skipped below.
            double[] axisNewest = new double[ppd.Count];
            int idx = 0;
            foreach (TocDef td in ppd.Keys)
            {
                axisNewest[idx] = Double.PositiveInfinity;
                if (ppd.ContainsKey(td))
                {
                    RollingPointPairList x = ppd[td];
                    for (int j = 0; j < x.Count; j++)
                    {

                        double xpos = x[j].X;
                        if (xpos > xNewest)
                            xNewest = xpos;
                        if (xpos < xOldest)
                            xOldest = xpos;

                        if (xpos < axisNewest[idx])
                            axisNewest[idx] = xpos;
                    }
                }
                idx++;
            }

            // For example, say buffer A spans 0–50 s because it is not yet full, and a 100-point
            // buffer B spans 40–50 s. Newest then shows 40–50 s, while Scroll would show 0–50 s.
            if (xmode == xScaleMode.Newest)
            {
                xOldest = Double.NegativeInfinity;

                foreach (double axNewest in axisNewest)
                {
                    if (axNewest > xOldest && !double.IsPositiveInfinity(axNewest))
                        xOldest = axNewest;
                }
            }

            // With every buffer empty, as right after a flush, there is no range to show.
            if (double.IsInfinity(xOldest) || double.IsInfinity(xNewest))
                return;

            GraphPane myPane = chartPanel.GraphPane;

            myPane.XAxis.Scale.Max = xNewest;
            myPane.XAxis.Scale.Min = xOldest;
        }

        /// <summary>
        /// Copies each old buffer into a new one of the requested size. When shrinking, it keeps
        /// the newest points. For example, going from 1000 points to 100 gives iDiff = 900 and
        /// copies indices 900–999, since index 0 is the oldest point. iBufferSize also becomes the
        /// size that later setTocDef calls use.
        /// </summary>
        private void ChangeBufferSize(int isizeBuf)
        {
            lock (lockFlag)
            {
                iBufferSize = isizeBuf;
                List<RollingPointPairList> lstRppl = new List<RollingPointPairList>();
                List<TocDef> lstTd = new List<TocDef>();

                foreach (TocDef td in ppd.Keys)
                {
                    RollingPointPairList rppOld = ppd[td];
                    RollingPointPairList rppNew = new RollingPointPairList(iBufferSize);
                    lstTd.Add(td);
                    lstRppl.Add(rppNew);
                    if (iBufferSize > rppOld.Count)
                    {
                        for (int i = 0; i < rppOld.Count; i++)
                            rppNew.Add(rppOld[i]);
                    }
                    else
                    {
                        int iDiff = rppOld.Count - iBufferSize;
                        for (int i = 0; i < iBufferSize; i++)
                            rppNew.Add(rppOld[i + iDiff]);
                    }
                }

                //Update the curve buffers
                GraphPane gp = chartPanel.GraphPane;
                // Curves are matched to buffers through tartIds[i]. ppd is swapped only after the
                // curves are updated, all under the same lock.
                for (int i = 0; i < gp.CurveList.Count && i < tartIds.Length; i++)
                {
                    int iTd = lstTd.IndexOf(tartIds[i]);
                    if (iTd >= 0)
                        gp.CurveList[i].Points = lstRppl[iTd];
                }
                for (int i = 0; i < lstTd.Count; i++)
                    ppd[lstTd[i]] = lstRppl[i];
            }
        }

        /// <summary>
        /// Only stores the index. deltaTime uses it for save spacing, and updateChecks for the
        /// menu. Plot sampling still follows minDeltaTime and the worker's 100 ms period.
        /// </summary>
        private void ChangeUpdateRate(int ival)
        {
            iUpdateRate = ival;
        }

        /// <summary>
        /// The check marks compare exact values, so they depend on the menu Tags matching these
        /// numbers.
        /// </summary>
        private void updateChecks()
        {
            buffer100.Checked = (iBufferSize == 100);
            buffer1000.Checked = (iBufferSize == 1000);
            buffer10000.Checked = (iBufferSize == 10000);
            buffer1000000.Checked = (iBufferSize == 1000000);

            rate0.Checked = iUpdateRate == 0;
            rate1.Checked = iUpdateRate == 1;
            rate2.Checked = iUpdateRate == 2;
        }

        #endregion

        #region Private Data Members

        private ISuperTartDB tart;

        /// <summary>
        /// Set by Dispose and read by the worker loop as its exit condition.
        /// </summary>
        private bool killFlag;
        private bool autoSave;
        string autoSavePath = @"c:\temp";
        /// <summary>
        /// The previous sequence status, kept for edge detection in onSeq1StatChng.
        /// </summary>
        private uint lastStat;

        /// <summary>
        /// The default selection. The slot order here is the order of the axes and colours.
        /// </summary>
        private readonly TocDef[] tartAres = new TocDef[4] { TocDef.TOD_TESTMODE, TocDef.TOD_FORCE_RMS, TocDef.TOD_TORQUE_RMS, TocDef.TOD_STRAIN_RMS };
        /// <summary>
        /// Holds a single element until SetTart replaces it.
        /// </summary>
        private TocDef[] tartIds = new TocDef[1];

        /// <summary>
        /// ppd, pptc and ppLastX always hold the same set of keys: the valid readings in tartIds.
        /// </summary>
        private Dictionary<TocDef, RollingPointPairList> ppd;
        private Dictionary<TocDef, TartCast> pptc;
        private Dictionary<TocDef, double> ppLastX;

        /// <summary>
        /// The time origin for every x value. It is reset by setTocDef and onFlush.
        /// </summary>
        private DateTime dtZero;

        /// <summary>
        /// Capacity for new rolling buffers. The menu labels 1000000 as "Unlimited".
        /// </summary>
        private int iBufferSize = 1000;
        private int iUpdateRate = 1;
        private const int tdCnt = 4;
        private readonly Object lockFlag = new Object();

        private readonly Color[] colorList = new Color[tdCnt] { Color.Blue, Color.Red, Color.Green, Color.Orange };
        private const int fontSize = 8;
        private const SymbolType symType = SymbolType.None;
        private bool isSym = false;
        /// <summary>
        /// Minimum spacing in seconds between kept points for each reading.
        /// </summary>
        private const double minDeltaTime = 0.010;
        private xScaleMode xmode = xScaleMode.Newest;
        private readonly SymbolType[] syms = new SymbolType[tdCnt] { SymbolType.Square, SymbolType.Circle, SymbolType.Diamond, SymbolType.Triangle };

        #endregion

        #region Reg Routines

        /// <summary>
        /// May be null, and both helpers below then do nothing.
        /// </summary>
        public Microsoft.Win32.RegistryKey RegKey { get; set; }
        private readonly char[] splitChars = new char[] { ',' };
        const string tdSet = "tdSet";

        /// <summary>
        /// Splits the stored string on commas into at most tdCnt pieces. Any piece that is not a
        /// defined name becomes TOD_INVALID. Returns true only when a string value was read.
        /// </summary>
        private bool fromReg(out TocDef[] tdOut)
        {
            tdOut = new TocDef[tdCnt];

            if (RegKey != null)
            {
                Object obj = RegKey.GetValue(tdSet);
                if (obj is string)
                {
                    string[] tds = (obj as string).Split(splitChars, tdCnt, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < tdCnt; i++)
                    {
                        tdOut[i] = (Enum.IsDefined(typeof(TocDef), tds[i])) ? (TocDef)Enum.Parse(typeof(TocDef), tds[i]) : TocDef.TOD_INVALID;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the four names, each followed by a comma, into one string value.
        /// </summary>
        private void toReg(TocDef[] tdOut)
        {
            if (RegKey != null)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < tdCnt; i++)
                {
                    sb.Append(tdOut[i].ToString() + ",");
                }
                RegKey.SetValue(tdSet, sb.ToString());
            }
        }
        #endregion

        #region Background Thread
        /// <summary>
        /// Pulls each selected reading every 100 ms. The lock keeps a change of selection from
        /// swapping tartIds in the middle of a pass. The sleep is outside the lock, so other
        /// threads can take it between passes.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            killFlag = false;

            while (!killFlag)
            {
                lock (lockFlag)
                {
                    foreach (TocDef td in tartIds)
                    {
                        tart.PullObjectFromServer(td, false);
                    }
                }
                System.Threading.Thread.Sleep(100);
            }
        }

        #endregion

        /// <summary>
        /// Turning auto-save on asks for a folder. Cancelling keeps the previous path, and
        /// auto-save stays on. Turning it off shows no dialog.
        /// </summary>
        private void onToggleAutoSave(object sender, EventArgs e)
        {
            autoSave = !autoSave;
            if (autoSave)
            {
                FolderBrowserDialog fb = new FolderBrowserDialog() { SelectedPath = autoSavePath, Description = "Select directory for file save" };
                if (fb.ShowDialog() == DialogResult.OK)
                    autoSavePath = fb.SelectedPath;
            }

            autoSaveToolStripMenuItem.Text = (autoSave) ? "AutoSave: ON" : "AutoSave: OFF";
        }

        /// <summary>
        /// Gives the seconds per saved point for each rate index. Any other index falls back to 1
        /// s.
        /// </summary>
        private double deltaTime()
        {
            switch (iUpdateRate)
            {
                case 0: //10pt/s
                    return 0.1;
                case 1: //1pt/s
                    return 1.0;
                case 2: //10s/pt
                    return 10;

            }
            return 1.0;
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip toolStrip1;
        private ToolStripTextBox axis1Box;
        private ToolStrip toolStrip2;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripDropDownButton toolStripDropDownButton2;
        private ToolStripMenuItem buffer100;
        private ToolStripMenuItem buffer1000;
        private ToolStripTextBox axis2Box;
        private ToolStripTextBox axis3Box;
        private ToolStripTextBox axis4Box;
        private ToolStripButton applyBtn;
        private ToolStripButton resetBtn;
        private ZedGraphControl chartPanel;
        private System.Windows.Forms.Timer timer1;
        private BackgroundWorker backgroundWorker1;
        private ToolStripMenuItem saveBufferToolStripMenuItem;
        private ToolStripMenuItem flushToolStripMenuItem1;
        private ToolStripMenuItem pauseToolStripMenuItem;
        private ToolStripMenuItem symbolsToolStripMenuItem;
        private ToolStripMenuItem buffer10000;
        private ToolStripMenuItem buffer1000000;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripDropDownButton toolStripDropDownButton3;
        private ToolStripMenuItem rate0;
        private ToolStripMenuItem rate1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem autoSaveToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripStatusLabel statusLabel;
        private ToolStripMenuItem rate2;

        /// <summary>
        /// Cleanup runs only if SetTart was called. It ends the worker loop and unsubscribes every
        /// handler, so the readings stop calling into a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && tart != null)
            {
                killFlag = true;
                tart.TartDic[TocDef.TOD_TEST_SEQ1_STAT].OnValueChanged -= onSeq1StatChng;
                lock (lockFlag)
                {
                    foreach (TocDef td in ppd.Keys)
                        tart.TartDic[td].OnValueChanged -= TartPlot_OnValueChanged;
                }
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every menu item except AutoSave goes through onCommand by its Tag. The timer starts
        /// enabled, so ticks arrive before SetTart.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZedTartPlot));
            this.toolStripContainer1 = new ToolStripContainer();
            this.toolStrip2 = new ToolStrip();
            this.toolStripDropDownButton1 = new ToolStripDropDownButton();
            this.autoSaveToolStripMenuItem = new ToolStripMenuItem();
            this.saveBufferToolStripMenuItem = new ToolStripMenuItem();
            this.flushToolStripMenuItem1 = new ToolStripMenuItem();
            this.pauseToolStripMenuItem = new ToolStripMenuItem();
            this.symbolsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripDropDownButton2 = new ToolStripDropDownButton();
            this.buffer100 = new ToolStripMenuItem();
            this.buffer1000 = new ToolStripMenuItem();
            this.buffer10000 = new ToolStripMenuItem();
            this.buffer1000000 = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripDropDownButton3 = new ToolStripDropDownButton();
            this.rate0 = new ToolStripMenuItem();
            this.rate1 = new ToolStripMenuItem();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.statusLabel = new ToolStripStatusLabel();
            this.chartPanel = new ZedGraphControl();
            this.toolStrip1 = new ToolStrip();
            this.axis1Box = new ToolStripTextBox();
            this.axis2Box = new ToolStripTextBox();
            this.axis3Box = new ToolStripTextBox();
            this.axis4Box = new ToolStripTextBox();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.applyBtn = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.resetBtn = new ToolStripButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new BackgroundWorker();
            this.rate2 = new ToolStripMenuItem();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.toolStrip2);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.chartPanel);
            this.toolStripContainer1.ContentPanel.Size = new Size(594, 409);
            this.toolStripContainer1.Dock = DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new Size(594, 459);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip2
            // 
            this.toolStrip2.AutoSize = false;
            this.toolStrip2.Dock = DockStyle.None;
            this.toolStrip2.Items.AddRange(new ToolStripItem[] {
                this.toolStripDropDownButton1,
                this.toolStripSeparator1,
                this.toolStripDropDownButton2,
                this.toolStripSeparator4,
                this.toolStripDropDownButton3,
                this.toolStripSeparator5,
                this.statusLabel});
            this.toolStrip2.Location = new Point(3, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new Size(591, 25);
            this.toolStrip2.TabIndex = 0;
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] {
                this.autoSaveToolStripMenuItem,
                this.saveBufferToolStripMenuItem,
                this.flushToolStripMenuItem1,
                this.pauseToolStripMenuItem,
                this.symbolsToolStripMenuItem});
            this.toolStripDropDownButton1.Image = ((Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new Size(69, 22);
            this.toolStripDropDownButton1.Text = "Actions...";
            this.toolStripDropDownButton1.ToolTipText = "Actions ...";
            // 
            // autoSaveToolStripMenuItem
            // 
            this.autoSaveToolStripMenuItem.Name = "autoSaveToolStripMenuItem";
            this.autoSaveToolStripMenuItem.Size = new Size(147, 22);
            this.autoSaveToolStripMenuItem.Text = "AutoSave: Off";
            this.autoSaveToolStripMenuItem.Click += new EventHandler(this.onToggleAutoSave);
            // 
            // saveBufferToolStripMenuItem
            // 
            this.saveBufferToolStripMenuItem.Name = "saveBufferToolStripMenuItem";
            this.saveBufferToolStripMenuItem.Size = new Size(147, 22);
            this.saveBufferToolStripMenuItem.Tag = "save";
            this.saveBufferToolStripMenuItem.Text = "Save Buffer";
            this.saveBufferToolStripMenuItem.Click += new EventHandler(this.onCommand);
            // 
            // flushToolStripMenuItem1
            // 
            this.flushToolStripMenuItem1.Name = "flushToolStripMenuItem1";
            this.flushToolStripMenuItem1.Size = new Size(147, 22);
            this.flushToolStripMenuItem1.Tag = "flush";
            this.flushToolStripMenuItem1.Text = "Flush";
            this.flushToolStripMenuItem1.Click += new EventHandler(this.onCommand);
            // 
            // pauseToolStripMenuItem
            // 
            this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
            this.pauseToolStripMenuItem.Size = new Size(147, 22);
            this.pauseToolStripMenuItem.Tag = "pause";
            this.pauseToolStripMenuItem.Text = "Pause";
            this.pauseToolStripMenuItem.Click += new EventHandler(this.onCommand);
            // 
            // symbolsToolStripMenuItem
            // 
            this.symbolsToolStripMenuItem.Name = "symbolsToolStripMenuItem";
            this.symbolsToolStripMenuItem.Size = new Size(147, 22);
            this.symbolsToolStripMenuItem.Tag = "symbols";
            this.symbolsToolStripMenuItem.Text = "Symbols: On";
            this.symbolsToolStripMenuItem.Click += new EventHandler(this.onCommand);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // toolStripDropDownButton2
            // 
            this.toolStripDropDownButton2.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton2.DropDownItems.AddRange(new ToolStripItem[] {
                this.buffer100,
                this.buffer1000,
                this.buffer10000,
                this.buffer1000000});
            this.toolStripDropDownButton2.Image = ((Image)(resources.GetObject("toolStripDropDownButton2.Image")));
            this.toolStripDropDownButton2.ImageTransparentColor = Color.Magenta;
            this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            this.toolStripDropDownButton2.Size = new Size(61, 22);
            this.toolStripDropDownButton2.Text = "Buffer:..";
            this.toolStripDropDownButton2.ToolTipText = "Buffer ...";
            // 
            // buffer100
            // 
            this.buffer100.Name = "buffer100";
            this.buffer100.Size = new Size(126, 22);
            this.buffer100.Tag = "100";
            this.buffer100.Text = "100";
            this.buffer100.Click += new EventHandler(this.onCommand);
            // 
            // buffer1000
            // 
            this.buffer1000.Name = "buffer1000";
            this.buffer1000.Size = new Size(126, 22);
            this.buffer1000.Tag = "1000";
            this.buffer1000.Text = "1000";
            this.buffer1000.Click += new EventHandler(this.onCommand);
            // 
            // buffer10000
            // 
            this.buffer10000.Name = "buffer10000";
            this.buffer10000.Size = new Size(126, 22);
            this.buffer10000.Tag = "10000";
            this.buffer10000.Text = "10,000";
            this.buffer10000.Click += new EventHandler(this.onCommand);
            // 
            // buffer1000000
            // 
            this.buffer1000000.Name = "buffer1000000";
            this.buffer1000000.Size = new Size(126, 22);
            this.buffer1000000.Tag = "1000000";
            this.buffer1000000.Text = "Unlimited";
            this.buffer1000000.Click += new EventHandler(this.onCommand);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 25);
            // 
            // toolStripDropDownButton3
            // 
            this.toolStripDropDownButton3.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton3.DropDownItems.AddRange(new ToolStripItem[] {
                this.rate0,
                this.rate1,
                this.rate2});
            this.toolStripDropDownButton3.Image = ((Image)(resources.GetObject("toolStripDropDownButton3.Image")));
            this.toolStripDropDownButton3.ImageTransparentColor = Color.Magenta;
            this.toolStripDropDownButton3.Name = "toolStripDropDownButton3";
            this.toolStripDropDownButton3.Size = new Size(52, 22);
            this.toolStripDropDownButton3.Text = "Rate...";
            this.toolStripDropDownButton3.ToolTipText = "Rate ...";
            // 
            // rate0
            // 
            this.rate0.Name = "rate0";
            this.rate0.Size = new Size(180, 22);
            this.rate0.Tag = "0";
            this.rate0.Text = "10 pt/s";
            this.rate0.Click += new EventHandler(this.onCommand);
            // 
            // rate1
            // 
            this.rate1.Name = "rate1";
            this.rate1.Size = new Size(180, 22);
            this.rate1.Tag = "1";
            this.rate1.Text = "1 pt/s";
            this.rate1.Click += new EventHandler(this.onCommand);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(6, 25);
            // 
            // statusLabel
            // 
            this.statusLabel.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(48, 20);
            this.statusLabel.Spring = true;
            this.statusLabel.Text = "Ready...";
            // 
            // chartPanel
            // 
            this.chartPanel.Dock = DockStyle.Fill;
            this.chartPanel.Location = new Point(0, 0);
            this.chartPanel.Name = "chartPanel";
            this.chartPanel.ScrollGrace = 0D;
            this.chartPanel.ScrollMaxX = 0D;
            this.chartPanel.ScrollMaxY = 0D;
            this.chartPanel.ScrollMaxY2 = 0D;
            this.chartPanel.ScrollMinX = 0D;
            this.chartPanel.ScrollMinY = 0D;
            this.chartPanel.ScrollMinY2 = 0D;
            this.chartPanel.Size = new Size(594, 409);
            this.chartPanel.TabIndex = 0;
            this.chartPanel.UseExtendedPrintDialog = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = DockStyle.None;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.axis1Box,
                this.axis2Box,
                this.axis3Box,
                this.axis4Box,
                this.toolStripSeparator2,
                this.applyBtn,
                this.toolStripSeparator3,
                this.resetBtn});
            this.toolStrip1.Location = new Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(513, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // axis1Box
            // 
            this.axis1Box.BorderStyle = BorderStyle.FixedSingle;
            this.axis1Box.Font = new Font("Segoe UI", 9F);
            this.axis1Box.Name = "axis1Box";
            this.axis1Box.Size = new Size(100, 25);
            // 
            // axis2Box
            // 
            this.axis2Box.BorderStyle = BorderStyle.FixedSingle;
            this.axis2Box.Font = new Font("Segoe UI", 9F);
            this.axis2Box.Name = "axis2Box";
            this.axis2Box.Size = new Size(100, 25);
            // 
            // axis3Box
            // 
            this.axis3Box.BorderStyle = BorderStyle.FixedSingle;
            this.axis3Box.Font = new Font("Segoe UI", 9F);
            this.axis3Box.Name = "axis3Box";
            this.axis3Box.Size = new Size(100, 25);
            // 
            // axis4Box
            // 
            this.axis4Box.BorderStyle = BorderStyle.FixedSingle;
            this.axis4Box.Font = new Font("Segoe UI", 9F);
            this.axis4Box.Name = "axis4Box";
            this.axis4Box.Size = new Size(100, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // applyBtn
            // 
            this.applyBtn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.applyBtn.Image = ((Image)(resources.GetObject("applyBtn.Image")));
            this.applyBtn.ImageTransparentColor = Color.Magenta;
            this.applyBtn.Name = "applyBtn";
            this.applyBtn.Size = new Size(42, 22);
            this.applyBtn.Text = "Apply";
            this.applyBtn.Click += new EventHandler(this.onApply);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // resetBtn
            // 
            this.resetBtn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.resetBtn.Image = ((Image)(resources.GetObject("resetBtn.Image")));
            this.resetBtn.ImageTransparentColor = Color.Magenta;
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.Size = new Size(39, 22);
            this.resetBtn.Text = "Reset";
            this.resetBtn.Click += new EventHandler(this.onReset);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            // 
            // rate2
            // 
            this.rate2.Name = "rate2";
            this.rate2.Size = new Size(180, 22);
            this.rate2.Tag = "2";
            this.rate2.Text = "10 s/pt";
            this.rate2.Click += new EventHandler(this.onCommand);
            // 
            // ZedTartPlot
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "ZedTartPlot";
            this.Size = new Size(594, 459);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
