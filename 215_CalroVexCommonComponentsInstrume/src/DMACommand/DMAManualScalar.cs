/*
 * Runs a manual oscillation mode on the instrument. Public entry points copy the current control
 * settings into two keyed scalar tables, push those tables to the instrument through the scalar
 * pool, and then start or stop a named script. A static check confirms manual mode is active
 * before the start, scalar-change and exit paths act. ManualFlag on the control object is the
 * shared marker for manual mode: it is set just before the script starts and cleared on stop, on
 * restart through ControlStart, or when the script fails to start. TempRampHandler changes a
 * running temperature ramp by working out where the ramp started and sending a new end temperature
 * and duration. Small helpers supply fixed idle oscillation defaults and a list that reports when
 * it holds enough samples.
 */
using System;
using System.Collections.Generic;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using OpId = CalroVex.ISLCode.BaseOp.OpId;


namespace CalroVex.CommonComponents.InstrumentAresG2.DMACommand
{
    /// <summary>
    /// Keeps the manual-oscillation scalar tables for one DMA control object and pushes them to the
    /// instrument. Its two flags share one lock so the UI and measurement threads read consistent
    /// values.
    /// </summary>
    public class DMAManualScalar
    {
        private DMAMainControl dmaCntrl;
        private AresG2Instrument dmaInstr;
        private ITartScalarPool tartScalars;
        private ProcedureType procType;

        /// <summary>
        /// Double-valued script scalars keyed by ids 50 to 56. clearDictionary creates the keys,
        /// and the update code overwrites values by id, so every id written must be one of these
        /// keys.
        /// </summary>
        private Dictionary<ushort, double> manOscDblDict
            = new Dictionary<ushort, double>();
        /// <summary>
        /// Int-valued script scalars keyed by ids 40 to 46, filled the same way as the double
        /// table.
        /// </summary>
        private Dictionary<ushort, int> manOscIntDict
            = new Dictionary<ushort, int>();

        /// <summary>
        /// Guards both _measureStartFlag and _dirty through their properties.
        /// </summary>
        private object lockObj = new object();
        private bool _measureStartFlag;
        private bool _dirty;

        /// <summary>
        /// Fraction of the force-track value used as the tension window, e.g. a force track of 125
        /// gives a window of 1.25 before any sign flip.
        /// </summary>
        private const double autoTensionWindow = 0.01;
        private const double autoTensionRange = 0.025; // percent
        private const double autoTensRateMax = 0.001;  // 1 mN/s
        /// <summary>
        /// Name of the instrument script that startScript runs.
        /// </summary>
        private const string manualOscScriptName = "dmaManStart";

        /// <param name="dmaMainControl"></param>
        public DMAManualScalar(DMAMainControl dmaMainControl)
        {
            dmaCntrl = dmaMainControl;
            // The cast yields null for any other instrument type, and the next line would then
            // throw.
            dmaInstr = dmaCntrl.Instr as AresG2Instrument;
            tartScalars = dmaInstr.SuperTart.TartScalars;
            // Creates every table key with a zero value so the indexed writes in
            // updateManualOscillation find their keys.
            clearDictionary();
        }

        /// <summary>
        /// True only while the UI-thread action in HandleManualOscStart issues ControlStart, and
        /// false at all other times.
        /// </summary>
        public bool MeasureOscStartFlag
        {
            get { lock(lockObj) { return _measureStartFlag; } }
            private set
            {
                lock (lockObj) { _measureStartFlag = value; }
            }
        }


        /// <summary>
        /// Set by HandleManualOscProcedureScalarChanged and cleared only after a successful
        /// updateManualOscillation.
        /// </summary>
        public bool DirtyFlag
        {
            get { lock (lockObj) { return _dirty; } }
            private set
            {
                lock (lockObj) { _dirty = value; }
            }
        }

        /// <summary>
        /// Called from measurement thread
        /// </summary>
        /// <returns></returns>
        public bool DoManualOscillation()
        {
            var doc = ApplicationHelper.DocViewApp.ActiveDoc as IResultsDoc;
            // Nothing is sent when there is no active results document or it reports that it
            // cannot run.
            if (doc == null || !((IResultsDocEx)doc).CheckCanRun()) return false;

            // ToManualOsc also sets procType, which updateManualOscillation and handlePreloadForce
            // read.
            if (ManualOscMarshaller.ToManualOsc(dmaInstr, dmaCntrl, out procType))
            {
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Information,
                    29280,
                    Properties.Resources.DMAManualScalar_StartMeasure,
                    null, false);

                // The selected clamp geometry is refreshed from the instrument and sent back
                // before any scalars, so the preload direction read later comes from current
                // geometry.
                DmaClampSelected.UpdateFromInstrument(dmaInstr);
                dmaInstr.SendGeometry(DmaClampSelected);

                // The script is started only if every scalar push succeeded.
                if (updateManualOscillation()) return startScript();
            }
            return false;
        }



        /// <summary>
        /// Manual osc update while test checkbox still checked
        /// </summary>
        /// <returns></returns>
        public bool UpdateManualOscillation()
        {
            // The notice is posted before marshalling, so it appears even when the update is
            // refused.
            MainAppNotify.NotifyNoDialog(
                NotificationLevel.Information,
                29281, Properties.Resources.DMAManualScalar_UpdateMeasure,
                null, false);

            // Refreshes procType before the tables are rebuilt from the control settings.
            if (!ManualOscMarshaller.ToManualOsc(dmaInstr, dmaCntrl, out procType))
                return false;
            return updateManualOscillation();
        }

        /// <summary>
        /// Called by frmMain Tester checkbox 
        /// "Unchecked" state when StopDMACalibrationCommand executes.
        /// </summary>
        public bool ClearManualOscillation()
        {
            // clearDictionary sets every value to zero, so the loops below push zeros for ids 40
            // to 46 and 50 to 56.
            clearDictionary();
            foreach(var kvp in manOscIntDict)
                tartScalars.SetInt((ScriptScalar)kvp.Key, kvp.Value, -1);
            foreach (var kvp in manOscDblDict)
                tartScalars.SetDouble((ScriptScalar)kvp.Key, kvp.Value, -1);

            return tartScalars.PushScalarsToInstrument();
        }

        /// <summary>
        /// Called by SuperTart.CalHandler.Method
        /// </summary>
        /// <returns></returns>
        public bool StopManualOscillation()
        {
            // ControlStop script detects background and handles transfer back to this.
            if(isRunning && dmaCntrl.ManualFlag)
            {
                // The flag is cleared before StopTest, whatever that call returns.
                dmaCntrl.ManualFlag = false;
                return dmaInstr.StopTest(false);
            }
            return false;
        }

        /// <returns></returns>
        public bool DoSendTestParameters()
        {
            // The update result is ignored, so this method always reports success.
            updateManualOscillation();
            return true;
        }

        /// <returns></returns>
        public bool TransitionMeasureToStart()
        {
            // Looks up the application's current instrument instead of this instance's dmaInstr.
            var control = (MainApp.App as IHasInstrument).Instrument as AresG2Instrument;
            control.DMAControl.DoEquilibrationSkip();
            return true;
        }

        /// <summary>
        ///  "MainApp_OnIdle" invokes "MainApp_OnIdleAllTime"
        /// </summary>
        public static void HandleManualOscStart()
        {
            DMAManualScalar manualInstance;
            // Continues only when the current control is in manual mode, and takes that control's
            // own DMAManual instance.
            if (isDMAManual(out manualInstance))
            {
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Information,
                    29282, Properties.Resources.DMAManualScalar_StartTest,
                    null, false);

                // The flag changes and ControlStart run together on the UI thread. ManualFlag is
                // cleared first, so ControlStart runs as a normal start.
                MainApp.App.InvokeForUI(new Action(() =>
                {
                    manualInstance.MeasureOscStartFlag = true;
                    manualInstance.dmaCntrl.ManualFlag = false;
                    (MainApp.App as ICmdConsumer).HandleCmd(
                        new MenuItemWrapper("ControlStart"));
                    // Reset as soon as HandleCmd returns, so the flag only marks the span of that
                    // call.
                    manualInstance.MeasureOscStartFlag = false;
                }), Array.Empty<object>());
            }
        }


        /// <summary>
        /// A manual update with values sent to device and changes handled
        /// in procedure by measurement thread after update.
        /// </summary>
        /// <param name="scalarChngId"></param>
        public void HandleManualOscProcedureScalarChanged(Guid scalarChngId)
        {
            // Only a change to the Name scalar stops manual oscillation, and only while manual
            // mode is active.
            if (scalarChngId == ScalarIds.Name)
            {
                DMAManualScalar dmaManual;
                if (isDMAManual(out dmaManual))
                    dmaManual.dmaCntrl.DoCmd(DMAControlCmd.StopManualOsc);
            }

            // Set for every scalar change, including Name.
            DirtyFlag = true; // trigger an eventual update with MeasureThread
        }

        /// <summary>
        /// Called by frmMain during OnClose Event
        /// </summary>
        public void HandleDMAExit()
        {
            DMAManualScalar manualInstance;
            // On exit, a stop command is sent only if manual mode is still active.
            if (isDMAManual(out manualInstance))
            {
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Information,
                    29283, Properties.Resources.DMAManualScalar_KillMeasure,
                    null, false);
                manualInstance.dmaCntrl.DoCmd(DMAControlCmd.StopManualOsc);
            }
        }



        // ----- Private -------------------------------

        /// <param name="manualInstance"></param>
        /// <returns></returns>
        private static bool isDMAManual(out DMAManualScalar manualInstance)
        {
            // Any exception, such as a null reference when there is no instrument or it is another
            // type, is swallowed and reported as false with a null instance.
            manualInstance = null;
            try
            {
                var control = (CalroVex.Utils.MainApp.App as IHasInstrument).Instrument as AresG2Instrument;
                IDMAControl dmaControl = control.DMAControl;
                if (dmaControl.ManualFlag)
                {
                    manualInstance = dmaControl.DMAManual;
                    return true;
                }
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// (SuperTart Thread) Starts the script
        /// </summary>
        /// <returns></returns>
        private bool startScript()
        {
            // The script is started only when no test is running and the instrument is online.
            if ( isRunning == false && dmaInstr.IsOnline ) {
                // Set before DoScript so the script sees manual mode from its first step. It is
                // reverted below if the script does not start.
                dmaCntrl.ManualFlag = true;  // tells stateMachine
                if (dmaInstr.TartUI.DoScript(manualOscScriptName))
                    return true;
                dmaCntrl.ManualFlag = false;
            }
            return false;
        }

        private void clearDictionary()
        {
            manOscIntDict.Clear();
            manOscDblDict.Clear();

            // Seven int ids (40 to 46) and seven double ids (50 to 56), each starting at zero.
            for (ushort i = 40; i <= 46; ++i) manOscIntDict.Add(i, 0);
            for (ushort i = 50; i <= 56; ++i) manOscDblDict.Add(i, 0);
        }

        private void dumpDictionary()
        {
            foreach (KeyValuePair<ushort, int> kvp in manOscIntDict) {
            }
            foreach (KeyValuePair<ushort, double> kvp in manOscDblDict) {
            }
        }

        /// <summary>
        /// Null when the selected geometry is not a DMAClampGeometry.
        /// </summary>
        internal DMAClampGeometry DmaClampSelected
        {
            get {
                IGeometry geom = dmaInstr.GeometryManager.SelectedGeometry;
                return geom as DMAClampGeometry;
            }
        }

        private bool isRunning
        {
            get { return dmaInstr.IsRunning; }
        }

        /// <returns></returns>
        private bool updateManualOscillation()
        {
            // Idle Args
            handlePreloadForce();

            // Ints 40 and 41 are always 1, 45 is 1 only for a frequency sweep, 43 carries the
            // oscillation mode as a number, and 44 is 1 when displacement mode is on.
            DMAOscCntrlParam modeDriver = dmaCntrl.ControlDMAOscMode;
            manOscIntDict[40] = 1;
            manOscIntDict[41] = 1; // reset
            manOscIntDict[45] = procType == ProcedureType.TA_FREQ_SWEEP ? 1 : 0;
            manOscIntDict[43] = (int)modeDriver;
            manOscIntDict[44] = dmaCntrl.ControlDMADisplMode? 1 : 0;
            // Automatic tension and Static Force Track cannot be on together:
            manOscIntDict[46] = (DMAClampHelpers.
                CanUseAutoTension(DmaClampSelected)) ? 0 : 1;            

            // PRETEST DRIVER SETTINGS
            manOscDblDict[50] = (dmaCntrl.ControlDMAFreqMode == 0) ?
                2 * Math.PI * dmaCntrl.ControlDMAFreqHz :
                dmaCntrl.ControlDMAFreqRadSec;
            // Slot 50 above is 2π times the Hz value when FreqMode is 0 (1 Hz gives about 6.283),
            // and otherwise the rad/s value as given. Amplitude is scaled by 1000, so 0.02 gives
            // 20.
            manOscDblDict[51] = 1000 * dmaCntrl.ControlDMAAmplitude;
            manOscDblDict[52] = dmaCntrl.ControlDMAStrain;
            // Force uses the same conversion factor as the static force in handlePreloadForce, and
            // stress is scaled by 10.
            manOscDblDict[53] = 101.9716213 * dmaCntrl.ControlDMAForce;
            manOscDblDict[54] = 10 * dmaCntrl.ControlDMAStress;

            // Load PreTest States
            foreach (KeyValuePair<ushort, int> kvp in manOscIntDict)
                tartScalars.SetInt((ScriptScalar)kvp.Key, kvp.Value, -1);
            // Slots 55 and 56 were already filled by handlePreloadForce at the top of this method,
            // so they go out in this loop too.
            foreach (KeyValuePair<ushort, double> kvp in manOscDblDict)
                tartScalars.SetDouble((ScriptScalar)kvp.Key, kvp.Value, -1);
            
            // On failure, scalar 42 is not sent and neither flag is cleared, so DirtyFlag stays
            // set. Slot 42 stays 0 in the table and goes out as 0 in the bulk push; the separate
            // push below then sets it to 1.
            if (!tartScalars.PushScalarsToInstrument())
                return false;


            // Preamble Open/Closed Loop Setting--------------------
            tartScalars.PushScalarIntToInstrument(42, 1, -1);
            // Close down modifiers
            dmaCntrl.ControlDMAUpdateFlag = false;
            // Clearing this marks the instrument as holding the current settings.
            DirtyFlag = false;

            return true;
        }

        private void handlePreloadForce()
        {
            // The window is worked out from the force-track value and the static force from the
            // axial-force value, before the sweep rules and sign flip below.
            var windowTens = autoTensionWindow * dmaCntrl.ControlDMAForceTrack;
            var staticForce = dmaCntrl.ControlDMAAxialForce;

            // Handle defaults and invalid states:
            if (procType == ProcedureType.TA_FREQ_SWEEP)
            {
                // In a frequency sweep the window is kept only in PreloadRatio mode, and the
                // static force is zeroed when force tracking is None.
                if (dmaCntrl.ForceTrackMode != DMAForceTrackMode.PreloadRatio)
                    windowTens = 0;
                if (dmaCntrl.ForceTrackMode == DMAForceTrackMode.None)
                    staticForce = 0;
            }

            staticForce *= 101.9716213; // N (convert to cN)

            // Add ability to Flip DMA "forces" ( - extension/+compression)
            if (DmaClampSelected.PreloadDir == Preload.DownPull)
            {
                // For a DownPull preload both values change sign, e.g. a window of 1.25 becomes
                // -1.25.
                windowTens *= -1;
                staticForce *= -1;
            }

            // Stored for updateManualOscillation to push along with the other double scalars.
            manOscDblDict[55] = windowTens;
            manOscDblDict[56] = staticForce;
        }

        /// <summary>
        /// Copies a table value into the procedure's scalar when that scalar exists, and returns
        /// false when it does not.
        /// </summary>
        private bool updateProcDouble(Procedure proc, ushort id, Guid scalarId)
        {
            if (proc.ScalarPool.ContainsScalar(scalarId))
                return ((SuperValue)proc.ScalarPool[scalarId]).SetNumericValue(manOscDblDict[id]);
            return false;
        }

        /// <summary>
        /// Int counterpart of updateProcDouble, reading from the int table.
        /// </summary>
        private bool updateProcInt(Procedure proc, ushort id, Guid scalarId)
        {
            if (proc.ScalarPool.ContainsScalar(scalarId))
                return ((SuperValue)proc.ScalarPool[scalarId]).SetValue(manOscIntDict[id]);
            return false;
        }
    }


    public class TempRampHandler
    {
        /// <summary>
        /// This is used to modify a temperature ramp that is already running
        /// on the instrument.  The procedure does not allow changes during the ramp
        /// but if you pause the ramp, it will send updates to instrument so the
        /// ramp function can be modified.
        /// </summary>
        /// <param name="tart"></param>
        /// <param name="finalTemp"></param>
        /// <param name="endIsoTime"></param>
        /// <returns></returns>
        public static bool ModifyRamp(ISuperTartDB tart, 
            double finalTemp, double endIsoTime)
        {
            // The pending operation id decides whether a ramp is in progress.
            OpId currentOpId = (OpId)
                ((ITartWrap)tart).PullIntObject(TocDef.PENDING_OP_ID);

            // Any operation other than ID_OP_TEMP2 leaves the ramp untouched and returns false.
            if (currentOpId == OpId.ID_OP_TEMP2) // Ramp, not hold
            {
                string msg = string.Format(
                    Properties.Resources.ModifyTempRamp,
                    finalTemp.ToString("F0"), endIsoTime.ToString("F0"));
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Warning,
                    29287, msg,
                    null, false);


                // timeTemp and timeLeft are pulled as int objects. tempEnd, timeCmd and tempRate
                // are pulled as floats.
                double timeTemp = /* instr->OCmd[t_v].temp_t */
                    ((ITartWrap)tart).PullIntObject(TocDef.OCMD_TIME_TEMP_1);
                double timeLeft = /* instr->OCmd[t_v].time */
                    ((ITartWrap)tart).PullIntObject(TocDef.OCMD_TIME_LEFT_1);
                double tempEnd =
                    ((ITartWrap)tart).PullFloatObject(TocDef.OCMD_TEMP_END_2);
                double timeCmd = /* instr->OCmd[t_v].time */
                    ((ITartWrap)tart).PullFloatObject(TocDef.OCMD_TIME_CMD_2);
                double tempRate = 
                    ((ITartWrap)tart).PullFloatObject(TocDef.OCMD_TEMP_RATE_2);

                // Example: tempEnd 100, tempRate 5 and timeCmd 10 give a ramp start of 50.
                double tempRampStart = 
                    tempEnd - tempRate * timeCmd; // backtrack start

                // Continuing the example, a finalTemp of 150 with endIsoTime 30 gives |150 - 50| /
                // 5 + 30 = 50.
                double timeCmdNew = // previous end time plus additional seconds
                    Math.Abs(finalTemp - tempRampStart) / Math.Abs(tempRate) + endIsoTime;

                msg = String.Format("timeTemp = {0} timeLeft = {1} timeCmd = {2}",
                    timeTemp, timeLeft, timeCmd);

                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Information,
                    29288, msg, null, false);
                msg = String.Format("tempEnd = {0} tempRate = {1} timeCmdNew = {2}",
                    tempEnd, tempRate, timeCmdNew);

                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Information,
                    29288, msg, null, false);

                bool doit = true;
                // Rejects a target on the wrong side of the start, e.g. a rate of 5 with a
                // finalTemp of 40 below a start of 50.
                if ((tempRate > 0d && finalTemp < tempRampStart) ||
                    (tempRate < 0d && finalTemp > tempRampStart))
                {
                    doit = false;
                }

                // Also rejects a new time that is less than the pulled timeTemp.
                if (timeCmdNew < timeTemp) doit = false;

                if (doit == false)
                {
                    // An invalid edit shows an error dialog and falls through to return false.
                    MainAppNotify.NotifyDialog(
                        NotificationLevel.Error,
                        29293,
                        Properties.Resources.ModifyTempRampInvalid,
                        null, false, false);
                }
                else
                {
                    // This has to be via the 3061 register or the instrument
                    // ramp_time variable gets set, that we don't want to trash.
                    RegValueHelper.setDblReg(tart, 3061, timeCmdNew);

                    // Scalars 70 and 71 and op-script int 6 are written only when the ramp edit
                    // command is accepted.
                    if (doTempRampEdit(tart, finalTemp, timeCmdNew))
                    {
                        tart.TartScalars.SetDouble(70, finalTemp, -1);
                        tart.TartScalars.SetDouble(71, endIsoTime, -1);
                        // The time, which already holds the end hold, is truncated toward zero
                        // when cast to int, so 90.7 gives 90.
                        int id = (int) timeCmdNew;
                        ((ITartWrap)tart).SetObject(
                            TocDef.AresG2_OpScriptScalar_Value_TYPE_INT,
                            6, id);
                        
                        ((ITartWrap)tart).PushObjectToServer(
                                TocDef.AresG2_OpScriptScalar_Value_TYPE_INT,
                                6);

                        // True only on this path. Every rejection or failure returns false.
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Exact same as ST function, but no edit result updates.
        /// </summary>
        /// <param name="tart"></param>
        /// <param name="rampEndTempNew"></param>
        /// <param name="rampTimeNew"></param>
        /// <returns></returns>
        private static bool doTempRampEdit(ISuperTartDB tart,
            double rampEndTempNew, double rampTimeNew)
        {
            // Four parameters: a zero, the ramp and temperature-edit flags added together, and the
            // end temperature and time, both narrowed to float.
            UVar[] parms = new UVar[4];
            parms[0] = new UVar(0U);
            parms[1] = new UVar((uint)OCmdFlags.ORamp + (uint)OCmdFlags.OTempEdit);
            parms[2] = new UVar((object)(float)rampEndTempNew);
            parms[3] = new UVar((object)(float)rampTimeNew);
            // The edit is sent as an ID_OP_SET_EQUIL_COND operation, and the call's result is
            // returned.
            return ((ITartWrap)tart).SetCmdOp(OpId.ID_OP_SET_EQUIL_COND, parms);
        }
    
    }


    class DmaEotHelper
    {
        /// <param name="proc"></param>
        /// <param name="dma"></param>
        internal static void HandleEotScalars(Procedure proc, ITartInstrument dma)
        {
            if (((ISimpleStepInstrument)dma).IsSimpleStep == false)
            {
            }
        }
    }

    class MultiStepHelper // formerly "DmaIdleManOscWorker"
    {
        /// <summary>
        /// Ignores proc and always returns true with fixed defaults: Amplitude mode and 1 Hz.
        /// </summary>
        internal bool GetOscIdleSettings(Procedure proc,
            out DMAOscCntrlParam mode, out double freqHz, out double ampltitude)
        {
            mode = DMAOscCntrlParam.Amplitude;

            // Defaults:
            freqHz = 1;
            // 0.02 / 1000 gives 2e-5.
            ampltitude = 0.02 / 1000.0;

            return true;
        }
    }


    /// <summary>
    /// A list of doubles that reports when it holds at least the width given at construction.
    /// </summary>
    public class CalAverageHelper : List<double>
    {
        private int width;
        /// <param name="measureWidth"></param>
        public CalAverageHelper(int measureWidth)
        {
            this.width = measureWidth;
        }
        
        /// <summary>
        /// With a width of zero or less, this is true even when the list is empty.
        /// </summary>
        public bool IsFull { get { return this.Count >= width; } }
    }
}
