/*
 * Shows analysis progress in the application's status bar through a lazily created singleton.
 * Report only records the latest error and increments an iteration count under a lock. A
 * once-a-second idle callback turns that count into a progress value and label text. Init resets
 * the counters and display for a new run. Remove detaches the callback and status items and drops
 * the singleton, so the next Instance access builds new ones.
 */
using System;
using System.Diagnostics;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisStatusMsg : IAnalysisStatusMsg
    {
        private static AnalysisStatusMsg instance;

        private object lockObj = new object();

        private const int iBaseStart = 100;

        private int iBase = iBaseStart;

        private int iCnt = 0;

        private double lastError;

        #region IStatusMessenger Members

        private IStatusBarProgress statBarProgress { get; set; }

        private IStatusBarLabel statBarLabel { get; set; }

        /// <summary>
        /// The first access runs the constructor, which creates the status bar label, the progress
        /// bar and the idle registration.
        /// </summary>
        public static IAnalysisStatusMsg Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AnalysisStatusMsg();
                }
                return instance;
            }
        }

        private AnalysisStatusMsg()
        {
            lock (lockObj)
            {
                statBarLabel = (MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel;
                statBarLabel.Add(StatusBarPosition.Right);

                statBarProgress = (MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Progress) as IStatusBarProgress;
                statBarProgress.Add(StatusBarPosition.Right);

                // Registers onIdleTick for one-second idle ticks; Remove must unregister this same
                // delegate.
                MainApp.App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 1), onIdleTick);
            }
        }

        /// <summary>
        /// Report changes no UI; the display catches up on the next idle tick.
        /// </summary>
        public void Report(double error)
        {
            lock (lockObj)
            {
                lastError = error;
                iCnt = iCnt + 1;
            }
        }

        private void onIdleTick(object sender, EventArgs e)
        {
            lock (lockObj)
            {
                // Doubling keeps iCnt below iBase, so for a positive count the bar value stays
                // under 1. For example, iCnt 250 takes iBase from 100 to 200 to 400, giving
                // log10(6.25), about 0.80. Right after each doubling the value drops to about
                // 0.70.
                while (iCnt >= iBase)
                    iBase = iBase * 2;

                // At count 0 the bar stays at 0; at count 10 with base
                // 100 it is 0.
                statBarProgress.PercentComplete = iCnt > 0 ? Math.Log10(10.0 * iCnt / iBase) : 0.0;

                string txt = string.Format(Resources.AnalysisStatusMsg_onIdleTick_Iteration___0__Error___1_, iCnt, new DoubleFormatter().Format(lastError));
                statBarLabel.Text = txt;
            }
        }

        public void Init()
        {
            lock (lockObj)
            {
                Trace.WriteLine(" ================== AnalysisStatusMsg.Init() ================ ");
                iCnt = 0;
                iBase = iBaseStart;
                // lastError stays NaN until the first Report, so a tick before then formats NaN as
                // the error.
                lastError = Double.NaN;

                statBarProgress.PercentComplete = 0.0;
                statBarLabel.Text = Resources.AnalysisStatusMsg_Init_Fitting_Data;
            }
        }

        public void Remove()
        {
            lock (lockObj)
            {
                Trace.WriteLine(" ================== AnalysisStatusMsg.Remove() ================ ");
                MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(onIdleTick);
                statBarLabel.Remove();
                statBarProgress.Remove();
                // With instance cleared, the next Instance access constructs a fresh object with
                // new status bar items and a new idle registration.
                instance = null;
            }
        }

        #endregion IStatusMessenger Members
    }
}
