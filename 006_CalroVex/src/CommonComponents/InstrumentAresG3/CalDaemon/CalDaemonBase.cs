using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient;
using System.IO;

namespace CalroVex.CommonComponents.InstrumentAresG3.CalDaemon
{
    /// <summary>
    /// Base class that sets the protocol for calibration progress reporting
    /// </summary>
    public abstract class CalDaemonBase : ICalDaemon
    {
        protected readonly ISuperTartDB tart;
        /// <summary>
        /// A single-count semaphore that serialises adding and removing the handler on
        /// Toc_instr_current during AcqZeroAsync.
        /// </summary>
        private readonly SemaphoreSlim tartSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Tracks whether the cal handlers are attached, so disabling without a prior enable does
        /// not touch dictionary entries that may be absent.
        /// </summary>
        bool calMonitor;
        protected const int TimeoutDefault = 5000; // 5 SEC

        /// <summary>
        /// Determine if the calibration can be committed and saved into
        /// the future experiments
        /// </summary>
        public abstract bool CanCommit { get; }

        /// <summary>
        /// Ends the calibration session
        /// </summary>
        /// <returns></returns>
        public abstract bool Close();

        /// <summary>
        /// Save any calibration changes in the current session
        /// </summary>
        /// <returns></returns>
        public abstract bool Commit();

        /// <summary>
        /// Cancel any changes in the current session
        /// </summary>
        /// <returns></returns>
        // A daemon that keeps no session changes has nothing to cancel.
        public virtual bool Restore() { return true; }

        /// <summary>
        /// Starts the calibration session
        /// </summary>
        /// <returns></returns>
        public abstract bool Start();

        /// <summary>
        /// Updates the calibration with a new value
        /// </summary>
        /// <param name="x"></param>
        // A daemon that takes no values ignores updates.
        public virtual void Update(double x) { }

        /// <summary>
        /// CTORs
        /// </summary>
        /// <param name="superTart"></param>
        public CalDaemonBase(ISuperTartDB superTart)
        {
            tart = superTart;
            this.CalTocDef = default(TocDef);
            Status = CalStatus.None;
            CalInt = 0;
            // NaN marks that no float result has arrived from the instrument yet.
            CalFloat = float.NaN;
            calMonitor = false;
        }

        /// <summary>
        /// Set Calibrating for this App
        /// </summary>
        public bool IsCalibrating
        {
            // This reads and writes the activity on the current application instrument, so it
            // affects every user of that instrument, not only this daemon.
            get { return ares.Activity == RheologyInstrumentActivity.Calibrating; }
            set
            {
                DebugNotify($"Setting IsCalibrating = {value}");
                ares.Activity = value ? RheologyInstrumentActivity.Calibrating : RheologyInstrumentActivity.Idle;
                ares.IsBusy = value;
            }
        }

        /// <summary>
        /// This is a static used by IIsLoadFileCallback during the
        /// load of experiments. 
        /// </summary>
        /// <param name="isCalibrating"></param>
        public static void SetCalibrating(bool isCalibrating)
        {
            // Static so it can be called without a daemon instance; it throws if the app has no
            // instrument or the instrument is not an AresG3Instrument.
            var app = MainApp.App as IHasInstrument;
            var ares = app.Instrument as AresG3Instrument;
            ares.Activity = isCalibrating ? RheologyInstrumentActivity.Calibrating : RheologyInstrumentActivity.Idle;
            ares.IsBusy = isCalibrating;
        }

        /// <summary>
        /// After Calibration the *.RAD file saved to this name
        /// </summary>
        protected string SavedRadFile { get; private set; }

        #region Public Overrides
        /// <summary>
        /// Called by client only if it can be calculated after sweep
        /// </summary>
        /// <returns></returns>
        public virtual Task<bool> CalculateAsync()
        {
            throw new NotImplementedException("Not valid for this calibration");
        }
        /// <summary>
        /// cancel a request to cal
        /// </summary>
        /// <returns></returns>
        public virtual bool CancelCalculate()
        {
            throw new NotImplementedException("Not valid for this calibration");
        }
        #endregion

        /// <summary>
        /// Instruction an abort to all calibration envoy
        /// </summary>
        /// <returns></returns>
        public bool Reset()
        {
            // Returns false when the instrument already reports Idle and sends nothing; in any
            // other state it sends DSP mode None to stop the calibration.
            var iStatus = tart.PullIntObject(TocDef.Toc_cal_state);
            var status = (CalStatus)iStatus;
            DebugNotify($"Reset() Current Status = {status}");
            if (status == CalStatus.Idle)
                return false;
            SendDSPCalibrate(DSPCalMode.None, 0, 0, 0, 0);
            return true;
        }


        /// <summary>
        /// Do a TDB save
        /// </summary>
        /// <returns></returns>
        public bool DoTDBSave()
        {
            DebugNotify("DoTDBSave");
            return tart.SetCmdOpRemote(BaseOpConstants.OpId_squ_save_tdb);
        }

        /// <summary>
        /// Calibration status from instrument
        /// </summary>
        public CalStatus Status { get; private set; }
        /// <summary>
        /// Calibration Int value (4Hz, etc)
        /// </summary>
        public int CalInt { get; private set; }
        /// <summary>
        /// Calibration Float value (torque, etc)
        /// </summary>
        public float CalFloat { get; private set; }

        public delegate void CalStatusChanged(CalStatus status);
        /// <summary>
        /// Notify of cal status change
        /// </summary>
        public event CalStatusChanged OnCalStatusChanged;


        public delegate void CalIntChanged(int ival);
        /// <summary>
        /// Notify of cal int value change
        /// </summary>
        public event CalIntChanged OnCalIntChanged;


        public delegate void CalDoubleChanged(double dval);
        /// <summary>
        /// Notify of cal float value change
        /// </summary>
        public event CalDoubleChanged OnCalDoubleChanged;

        /// <summary>
        /// Notify anything through MainApp service
        /// </summary>
        /// <param name="msg"></param>
        public void DebugNotify(string msg)
        {
            MainAppNotify.NotifyNoDialogDebug(msg);
        }

        protected DateTime LastCalDate { get; set; }
        protected TocDef CalTocDef { get; set; }

        /// <summary>
        /// Set up the monitoring; Call OnCalStatusChanged, OnCalIntChanged,
        /// OnCalDoubleChanged()
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        protected bool MonitorCalibration(bool enable)
        {
            DebugNotify($"MonitorCalibration {enable}");
            if (enable)
            {
                // Enabling twice adds the entries and subscribes again, so each change would raise
                // the events twice; pair every enable with one disable.
                tart.TartDic.Add(TocDef.Toc_cal_state);
                tart.TartDic[TocDef.Toc_cal_state].OnValueChanged += onCalValueChanged;
                tart.TartDic.Add(TocDef.Toc_cal_result_float);
                tart.TartDic[TocDef.Toc_cal_result_float].OnValueChanged += onCalValueChanged;
                tart.TartDic.Add(TocDef.Toc_cal_result_int);
                tart.TartDic[TocDef.Toc_cal_result_int].OnValueChanged += onCalValueChanged;
                calMonitor = true;
            }
            else if (calMonitor)
            {
                tart.TartDic[TocDef.Toc_cal_state].OnValueChanged -= onCalValueChanged;
                tart.TartDic[TocDef.Toc_cal_result_float].OnValueChanged -= onCalValueChanged;
                tart.TartDic[TocDef.Toc_cal_result_int].OnValueChanged -= onCalValueChanged;
                calMonitor = false;
            }
            return true;
        }

        /// <summary>
        /// One handler serves all three cal tocs; the TocDef argument selects which cached property
        /// and event are updated. Other tocs are ignored.
        /// </summary>
        private void onCalValueChanged(ITartWrap tw, TocDef tdChng)
        {
            switch(tdChng)
            {
                case TocDef.Toc_cal_result_float:
                    // The casts assume the stored object types are float, int and an int-valued
                    // CalStatus; any other type throws here on the notification thread.
                    CalFloat = (float)tart.GetObject(tdChng);
                    OnCalDoubleChanged?.Invoke(CalFloat);
                    break;
                case TocDef.Toc_cal_result_int:
                    CalInt = (int)tart.GetObject(tdChng);
                    OnCalIntChanged?.Invoke(CalInt);
                    break;
                case TocDef.Toc_cal_state:
                    Status = (CalStatus)tart.GetObject(tdChng);
                    OnCalStatusChanged?.Invoke(Status);
                    break;
            }
        }

        protected bool SetCalDate()
        {
            DebugNotify($"SetCalDate for {CalTocDef}");
            // The cal date is stored as a Windows file time, which counts 100-ns ticks since 1601
            // UTC.
            tart.SetObject(CalTocDef, (ulong)DateTime.Now.ToFileTime());
            tart.PushObjectToServer(CalTocDef);
            return tart.WaitTx(CalTocDef);
        }

        protected bool SaveCalConstant(TocDef td, double value)
        {
            DebugNotify($"Save Calibration Constant {td} = {value:F4}");
            // Constants are narrowed to float before pushing, so precision beyond single precision
            // is lost.
            tart.SetObject(td, (float)value);
            tart.PushObjectToServer(td);
            return tart.WaitTx(td);
        }

        #region Wrappers for CmdOps

        protected bool PutSettings()
        {
            DebugNotify($"Send PutSettings");
            return tart.SetCmdOpRemote(ISLCode.BaseOpConstants.OpId_sys_put_settings_global);
        }
        protected bool SetTransducerMode(CalMode calMode)
        {
            DebugNotify($"SetTransducerMode: {calMode}");
            var umode = (uint)calMode;
            // The fixed 1000 is sent as the second op argument together with the mode bits.
            var dispSetting = 1000;

            return tart.SetCmdOp(ISLCode.BaseOpConstants.OpId_dbg_mode_susp, new UVar(umode), new UVar(dispSetting));
        }
        protected bool SendDSPCalibrate(DSPCalMode dspCalMode, int iparam1, int iparam2, float fparam1, float fparam2)
        {
            DebugNotify($"SendDSPCalibrate( {dspCalMode} {iparam1} {iparam2} {fparam1} {fparam2})");
            return tart.SetCmdOp(ISLCode.BaseOpConstants.OpId_dbg_cal_dsp, new UVar(0), new UVar((int)dspCalMode), new UVar(iparam1), new UVar(iparam2), new UVar(fparam1), new UVar(fparam2));
        }
        protected bool DoAcqZero(int ach, uint iOpts)
        {
            return tart.SetCmdOp(ISLCode.BaseOpConstants.OpId_dbg_acq_zero, new UVar(ach), new UVar(iOpts));
        }
        #endregion


        /// <summary>
        /// Subscribes to instrument-op changes, starts the acquisition zero, then waits a fixed 4 s
        /// rather than for completion before unsubscribing. The result is only whether the command
        /// was sent.
        /// </summary>
        protected async Task<bool> AcqZeroAsync()
        {
            AcqOp = 0;
            await tartSemaphore.WaitAsync();
            tart.TartDic[TocDef.Toc_instr_current].OnValueChanged += OnAcqOpChng;
            tartSemaphore.Release();
            // Option mask 0x701 selects DSP and analog zeroing for torque and normal.
            var brtn = DoAcqZero(0, 0x701); //DSP+analog torq+norm    
            await Task.Delay(4000);
            await tartSemaphore.WaitAsync();
            tart.TartDic[TocDef.Toc_instr_current].OnValueChanged -= OnAcqOpChng;
            tartSemaphore.Release();
            return brtn;
        }

        /// <summary>
        /// Runs on a pool thread; the semaphore is held only while the op value is read.
        /// </summary>
        private void OnAcqOpChng(ITartWrap tw, TocDef tdChng)
        {
            Task.Run(async () =>
            {
                await tartSemaphore.WaitAsync();
                try
                {
                    OpId curOp = (OpId)tart.GetObject(tdChng);
                    this.AcqOp = curOp;
                }
                finally
                {
                    tartSemaphore.Release();
                }
            });
        }

        OpId AcqOp = 0;

        /// <summary>
        /// The range is pushed before settings are applied, because put_settings_global applies
        /// what the instrument already holds. Always returns true, whatever the transmit results.
        /// </summary>
        public bool SetTorqueXducerRange(int irange)
        {
            tart.SetObject(TocDef.Toc_xdcr_set_torque, irange);
            tart.PushObjectToServer(TocDef.Toc_xdcr_set_torque);
            tart.WaitTx(TocDef.Toc_xdcr_set_torque);

            tart.SetCmdOpRemote(BaseOpConstants.OpId_sys_put_settings_global);
            tart.WaitTx(TocDef.Toc_zap_op_var);
            return true;
        }
        /// <summary>
        /// Request the RAD file from TDB and write out to
        /// a new file in the data directory
        /// </summary>
        /// <param name="ident"></param>
        /// <param name="calName"></param>
        protected void WriteRadFile(FileIdent ident, string calName)
        {
            DebugNotify($"WriteRadFile({ident})");
            var contents = string.Empty;
            if (tart.GetCalibrationFile(ident, out contents))
            {
                DebugNotify($"WriteRadFile() read {contents.Length} bytes");
                var ip = MainApp.App as IHasInstrument;
                var inst = ip.Instrument;
                var prefs = MainApp.App.Prefs;
                var dt = DateTime.Now;
                var datePath = Path.Combine(prefs.DataPath, inst.InstrumentTypeName);
                // Month, day and time parts are not zero-padded, so names do not sort in time
                // order. The name is "calName serial date.rad" in the instrument type folder under
                // DataPath.
                var date = $"{dt.Year}-{dt.Month}-{dt.Day}  {dt.Hour}-{dt.Minute}-{dt.Second}";
                var file = calName + " " + inst.SerialNumber + " " + date + ".rad";
                var radName = Path.Combine(datePath, file);

                // Throws if the folder does not exist; SavedRadFile is only set after a successful
                // write.
                File.WriteAllText(radName, contents);
                SavedRadFile = radName;
                DebugNotify($"WriteRadFile() wrote: {SavedRadFile}");
            }
            else
                DebugNotify($"WriteRadFile failed to retrieve {ident}");
        }
        /// <summary>
        /// Builds the same path as WriteRadFile but has tart write the file directly to that path
        /// instead of returning its contents.
        /// </summary>
        protected void WriteRadFileEx(FileIdent ident, string calName)
        {
            DebugNotify($"WriteRadFileEx({ident})");
            var ip = MainApp.App as IHasInstrument;
            var inst = ip.Instrument;
            var prefs = MainApp.App.Prefs;
            var dt = DateTime.Now;
            var datePath = Path.Combine(prefs.DataPath, inst.InstrumentTypeName);
            string date = $"{dt.Year}-{dt.Month}-{dt.Day}  {dt.Hour}-{dt.Minute}-{dt.Second}";
            string file = calName + " " + inst.SerialNumber + " " + date + ".rad";
            var radName = Path.Combine(datePath, file);
            if (tart.GetCalibrtionFileName(ident, radName))
            {
                SavedRadFile = radName;
                DebugNotify("WriteRadFile() wrote: " + SavedRadFile);
            }
            else
                DebugNotify($"WriteRadFile failed to retrieve {ident}");
        }
        /// <summary>
        /// After calibration, locate the new .RAD file and load it in
        /// </summary>
        /// <returns></returns>
        protected bool LoadSavedRadFile()
        {
            DebugNotify($"LoadSavedRadFile <" + SavedRadFile + ">");
            try
            {
                // Any exception while loading is swallowed and reported as false.
                if (SavedRadFile != null && File.Exists(SavedRadFile))
                {
                    var app = MainApp.App as IDocViewApp;
                    app.LoadFiles(DocumentType.Results, new[] { SavedRadFile });
                    return true;
                }
            }
            catch (Exception)
            { }
            return false;
        }


        /// <summary>
        /// Simple access to the Ares Instrument
        /// </summary>
        protected AresG3Instrument ares
        {
            get
            {
                var app = MainApp.App as IHasInstrument;
                return app.Instrument as AresG3Instrument;
            }
        }
    }
}
