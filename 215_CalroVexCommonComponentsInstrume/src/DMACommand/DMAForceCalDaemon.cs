using System;
using System.Linq;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.ISLCode;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using System.Threading.Tasks;
using System.Threading;
using OpId = CalroVex.ISLCode.BaseOp.OpId;

namespace CalroVex.CommonComponents.InstrumentAresG2.DMACommand
{
    public class DMAForceCalDaemon
    {
        /// <summary>Tell the Force Cal window what step the calibration is at </summary>
        /// <param name="state"></param>
        public delegate void ForceCalStepChange(ForceCalSteps state);
        /// <summary>wait feedback - count ticks and total number of tics expected</summary>
        /// <param name="tickCnt"></param>
        /// <param name="totalTicks"></param>
        public delegate void TickChange(int tickCnt, int totalTicks);
        /// <summary>Count how many motor position updates in state</summary>
        public event TickChange OnTickChange;
        /// <summary>External action to process calibration steps in UI</summary>
        public event ForceCalStepChange OnCalStateChange;

        /// <summary>Steps of the force calibration</summary>
        public enum ForceCalSteps
        {
            None=0,     // out of cal
            DoInit,     // start a step
            Idle,		// step preamble done
            DoOffset,   // start offset
            CmdPosn,    // wait for MC to look at target
            RunAcqZero, // wait for slosh to stop
            AcqZero,    // averaging empty transducer
            RunAcqTrans,// wait for transducer to start
            Offset,     // averaging offset
            DoneOffset, // offset averaged
            DoTare,     // start tare
            Tare,       // averaging tare
            DoneTare,	// tare averaged
            DoForce,    // start force
            Force,      // averaging force
            DoneForce,  // force averaged
            CalDone,    // calc values available
            DoCommit,   // request commit
            CommitDone, // command sent
            DoReset,    // stop steps
            Error,      // error - started a step sequence when one was running
            Invalid,
            Calibrate = 22,
            CalibrateDone = 23,
            ForceZero = 24,
            ForceZeroDone = 25,
            ForceZeroRamp = 26,
            ForceZeroWait = 27,
            GetResult = 28,
            JetStop = 29,
            StoreResult = 30,
            TareDone = 31,
        }
        /// <summary>Setup the calibration daemon for an instrument</summary>
        /// <param name="instr">instrument to calibrate</param>
        public DMAForceCalDaemon(ITartInstrument instr)
        {
            dma = instr;
            tart = instr.SuperTart;
            dmaControl = (dma as AresG2Instrument).DMAControl;
            CalStep = ForceCalSteps.None;
            // AppliedWt defaults to 1000 g and must be in the same units that calcNewFactor
            // divides by the force delta.
            AppliedWt = 1000.0;
            // The existing factor is read at construction. calcNewFactor scales from it, so a
            // stale value gives a wrong new factor.
            ForceCalOld = instr.SuperTart.TartDic[tdScaleFactor].GetDouble();
            ForceCalNew = double.NaN;
        }
        /// <summary>Initial transducer for normal force calibration
        /// <para>Request motor position - we're going to cal when we get there </para>
        /// </summary>
        /// <returns>true</returns>
        public bool InitCal()
        {
            // start init - move motor to correct target for 5Kg calibration step
            tart.SetObject(TocDef.Toc_MotTargPosn, 25);					// broadcast new position we want
            tart.PushObjectToServer(TocDef.Toc_MotTargPosn);	// don't feedback
            tart.WaitTx(TocDef.Toc_MotTargPosn);

            // The move request uses the target pushed just above, so the target must be sent and
            // acknowledged first.
            tart.SetCmdOpRemote(OpId.CondMmeMove);							// send down move request w/ new target
            tart.WaitTx(TocDef.Toc_OpId);					// holds return value from timer reset

            // disable Force transducer while changing forces
            System.Threading.Thread.Sleep(1000);	// need to let the Force transducer's effect drain from the cal data

            // unlock the motor
            tart.SetObject(TocDef.Toc_XducerMotorLockC, (int)MotorLocation.FreeMotion);
            tart.PushObjectToServer(TocDef.Toc_XducerMotorLockC);
            tart.SetCmdOpRemote(OpId.XducerCmdCond);				// just locked motor
            tart.WaitTx(TocDef.Toc_OpId);					// holds return value from timer reset

            // initial ops done
            return true;
        }
        /// <summary>Transducer is no longer being calibrated so lock the motor and drop down to slow sampling rate
        /// <para>Request motor position - we are done</para>
        /// </summary>
        /// <returns>flag ok</returns>
        public bool EndCal() // unlock the motor
        {
            tart.SetObject(TocDef.Toc_XducerMotorLockC, (int)MotorLocation.Locked);
            tart.PushObjectToServer(TocDef.Toc_XducerMotorLockC);
            tart.SetCmdOpRemote(OpId.XducerCmdCond);				// just locked motor
            tart.WaitTx(TocDef.Toc_OpId);					// holds return value from timer reset
            return true;
        }
        /// <summary>check calibration values to determine if transducer might be broken</summary>
        /// <returns>flag true - sane</returns>
        public bool SanityCheck()
        {
            bool bRet = true;

            // Accepted band is nominal / 1.1 to nominal * 1.1, about 1861.5 to 2252.5. A NaN
            // ForceCalNew fails both comparisons, so it counts as sane.
            if (ForceCalNew > dmaNominalForceConst * slopFactor)
                bRet = false;
            else if (ForceCalNew < dmaNominalForceConst / slopFactor)
                bRet = false;

            return bRet;
        }

        #region omitted initial class variables
        private ITartInstrument dma;
        protected ISuperTartDB tart;
        private readonly IDMAControl dmaControl;

        /*-----------*/
        /* constants */
        /*-----------*/
        /// <summary> all calibrations use this many samples </summary> 
        private const int measureWidth = 20;
        /// <summary>nominal normal force scale factor</summary>
        private const double dmaNominalForceConst = 2047.7;

        /// <summary>allowed deviation factor from the nominal scale factor</summary>
        private const double slopFactor = 1.1;

        #endregion

        #region utility class variables - need initial value
        protected int iTickCnt = 0;
        /// <summary>initial ticks expected - don't know / changes</summary>
        protected int iTotalTicks = 22;
        /// <summary>future - should we count ticks</summary>
        protected bool tickFlag = false;
        private int iDelayTicks = 0;
        private double lastForce = 0.0;
        private double motorTargetPosition = 12.5;
        #endregion
        #region averaging processing
        CalAverageHelper offsetCalc = new CalAverageHelper(measureWidth);
		CalAverageHelper tareCalc = new CalAverageHelper(measureWidth);
		CalAverageHelper forceCalc = new CalAverageHelper(measureWidth);
        #endregion
        /// <summary>Tart DB entry of the existing calibration factor</summary>
        private TocDef tdScaleFactor = TocDef.Toc_UfdrvTransducerScaling;
        /// <summary>initial value is false - later versions may need to check motor location = check for optimal default value</summary>
        private bool midPointFlag = false;

        #region export vars
        /// <summary>last step reported to listeners</summary>
        public ForceCalSteps lastCalStep = ForceCalSteps.Invalid;
        #endregion
        
        #region export properties 
        /// <summary>state of the cal process</summary>
        public ForceCalSteps CalStep { get; private set; }
        /// <summary>measurement at zero Newtons Force</summary>
        public Double OffsetCal { get { return offsetCalc.Average(); } }
        /// <summary>measurement with mass of motor stack based on tare (mass) variable</summary>
        public Double TareCal { get { return tareCalc.Average(); } }
        /// <summary>measurement with the mass of forceVal applied</summary>
        public Double ForceCal { get { return forceCalc.Average(); } }
        /// <summary>scale value already in instrument</summary>
        public double ForceCalOld { get; set; }
        /// <summary>scale value calculated for this calibration</summary>
        public double ForceCalNew { get; set; }
        /// <summary>applied wt in gms</summary>
        public double AppliedWt { get; set; }
        #endregion

        /// <summary>state machine for calibration loop - only tick once on the callback then take one action</summary>
        /// <returns>tick is consumed</returns>
        private bool cmdTick()
        {
            // check for random increment in changed value
            if (iDelayTicks > 0)
            {
                // While a delay is pending the tick is swallowed and the state machine does not
                // advance or report a step change.
                iDelayTicks--;
                return false;
            }
            // main state processing for cal routine
            switch (CalStep)
            {
                case ForceCalSteps.DoInit: CalStep = ForceCalSteps.Idle; break;
                case ForceCalSteps.DoOffset:
                    midPointFlag = false;
                    dmaControl.DoCmd(DMAControlCmd.MidPointPosn);
                    CalStep = ForceCalSteps.CmdPosn;
                    break;
                case ForceCalSteps.CmdPosn:
                    // midPointFlag is set only by OnMotPosChanged, once the actual position is
                    // within 0.01 of motorTargetPosition and the motor op is CondStop. It is
                    // cleared when the move is commanded, so each run waits for the motor again.
                    if (midPointFlag)
                        DoCmd(ForceCalSteps.RunAcqZero);
                    break;
                case ForceCalSteps.RunAcqZero:
                    CalStep = ForceCalSteps.AcqZero;
                    break;
                case ForceCalSteps.AcqZero:
                    if (XducerOp == OpId.CondStop)
                        DoCmd(ForceCalSteps.RunAcqTrans);
                    break;
                case ForceCalSteps.RunAcqTrans:
                    if (XducerOp == OpId.TransClear) // wait for transient to starting
                        DoCmd(ForceCalSteps.Offset);
                    break;
                case ForceCalSteps.Offset:
                    if (offsetCalc.IsFull)
                        DoCmd(ForceCalSteps.DoneOffset);
                    break;
                case ForceCalSteps.Tare:
                    if (tareCalc.IsFull)
                        DoCmd(ForceCalSteps.DoneTare);
                    break;
                case ForceCalSteps.Force:
                    if (forceCalc.IsFull)
                    {
                        // The factor must be computed before DoneForce is reported, so listeners
                        // that react to DoneForce already see ForceCalNew.
                        calcNewFactor();		// calculate new factor to use
                        DoCmd(ForceCalSteps.DoneForce);
                    }
                    break;
            }
            // Listeners only hear about real step changes. lastCalStep starts as Invalid, so the
            // first tick always reports.
            if (lastCalStep != CalStep)
            {
                lastCalStep = CalStep;
                if (OnCalStateChange != null) OnCalStateChange(CalStep);
            }
            return true;
        }
        /// <summary>Move transducer through the process for normal force calibration
        /// <para>It will move the motor from the locked position to the force applied position
        /// (check for hysterisis as well - approach for cal point from opposite direction)</para>
        /// </summary>
        /// <param name="cmdStep">step value for the state machine</param>
        /// <returns>flag OK</returns>
        public bool DoCmd(ForceCalSteps cmdStep)
        {
            bool bRet = true;
            // do things to enter the state WHILE not in a cal cycle
            switch (cmdStep)
            {
                case ForceCalSteps.DoInit:
                    // Hooks the force and motor-position handlers. Every path out of a run must
                    // unhook them again, through CalDone or DoReset, or the handlers stay
                    // attached. A repeat DoInit would attach them twice.
                    handleInstrEvents(true);
                    CalStep = cmdStep;
                    break;
                case ForceCalSteps.RunAcqZero:
                    // do cond next so that zero value in seen onscreen
                    dmaControl.DoAcqZero(8192);
                    CalStep = cmdStep;
                    break;
                case ForceCalSteps.RunAcqTrans:
                    startAcqTrans();
                    CalStep = cmdStep;
                    break;
                case ForceCalSteps.DoOffset:
                    CalStep = cmdStep;
                    break;
                case ForceCalSteps.Offset:
                    offsetCalc.Clear();
                    iTickCnt = 0;
                    tickFlag = true;
                    CalStep = cmdStep;
                    break;
                case ForceCalSteps.DoTare:
                    tareCalc.Clear();
                    iTickCnt = 0;
                    tickFlag = true;
                    // The averager is cleared before the step switches, so samples arriving in
                    // between are not mixed with an earlier run.
                    CalStep = ForceCalSteps.Tare;
                    break;
                case ForceCalSteps.DoForce:
                    forceCalc.Clear();
                    iTickCnt = 0;
                    tickFlag = true;
                    CalStep = ForceCalSteps.Force;
                    break;
                case ForceCalSteps.CalDone:
                    handleInstrEvents(false);
                    stopAcqTrans();
                    EndCal();		// from state CmdPosition-reset to non cal values
                    CalStep = cmdStep;
                    // CalDone is reported here directly as well as through cmdTick, because the
                    // handlers were just unhooked and cmdTick will not run again.
                    if (OnCalStateChange != null) OnCalStateChange(CalStep);
                    break;
                case ForceCalSteps.DoCommit: // commit to flash
                    bRet = doCommit();
                    if (bRet)
                        CalStep = ForceCalSteps.CommitDone;
                    break;
                case ForceCalSteps.DoReset:
                    handleInstrEvents(false);
                    stopAcqTrans();
                    CalStep = ForceCalSteps.None;
                    break;
                case ForceCalSteps.DoneOffset:
                case ForceCalSteps.DoneTare:
                case ForceCalSteps.DoneForce:
                    CalStep = cmdStep;
                    iTickCnt = 0;
                    tickFlag = false;
                    break;
                // Steps that are only entered through cmdTick, such as Idle or CmdPosn, are
                // rejected here and put the machine into Error.
                default:
                    CalStep = ForceCalSteps.Error;
                    bRet = false;
                    break;
            }
            if (OnTickChange != null) OnTickChange(iTickCnt, iTotalTicks);
            return bRet;
        }
        /// <summary> Commit calibration records to calibration to the driver board - save to Flash follows after an acquire zero operation 
        /// <para>push new scalefactor - here we use the scale factors instead of the tareAdj/PAK</para>
        /// </summary>
        /// <returns>flag true - values committed</returns>
        private bool doCommit()
        {
            // use the one value ForceCalNew
            double newScaleFactor = ForceCalNew;

            // The pushes run in order and stop at the first failure. An earlier value may already
            // have been written when a later one fails.
            if (tart.PushFloatObject(TocDef.Toc_XducerOffsetValue, (float)OffsetCal) == false)
            {
                CalStep = ForceCalSteps.Error;
                return false;
            }
            if (tart.PushFloatObject(TocDef.Toc_UfdrvTransducerScaling, (float)newScaleFactor) == false)
            {
                CalStep = ForceCalSteps.Error;
                return false;
            }
            if (tart.PushFloatObject(TocDef.Toc_UfdrvTransducerScalingRtmr, (float)newScaleFactor) == false)
            {
                CalStep = ForceCalSteps.Error;
                return false;
            }
            // The decay offset is written as one tenth of the new scale factor. For 2047.7 that is
            // about 204.77.
            if (tart.PushFloatObject(TocDef.Toc_XducerDecayOffsetValue, (float)(newScaleFactor / 10)) == false)
            {
                CalStep = ForceCalSteps.Error;
                return false;
            }

            // The reference temperature is stored with the factor, so a later motor temperature
            // can be compared against the one at calibration.
            if (setMotorTempRef() == false)
            {
                CalStep = ForceCalSteps.Error;
                return false;
            }

            Notify(String.Format(Properties.Resources.DMAForceCalDaemon_Commit, newScaleFactor.ToString("F05")));

            // The stamp and the commit run only after every push has succeeded.
            updateNormCalStamp();
            commitCal();
            if (CalStep == ForceCalSteps.Error)
                return false;
            // cal is saved, use new values
            ForceCalOld = ForceCalNew;
            // This overwrites the CommitDone that commitCalAction set. DoCmd then
            // replaces CalDone with CommitDone.
            CalStep = ForceCalSteps.CalDone;
            return true;
		}
        /// <summary>read in the motor temp and save a ref copy to be used to prevent RBP with a new motor</summary>
        /// <returns>true</returns>
        private bool setMotorTempRef()
        {
            // get motor temp
            double mottemp = tart.TartDic.GetTV(TocDef.Toc_MotorTemperature).GetDouble();
            Notify(String.Format(Properties.Resources.DMAForceCalDaemon_MagTemp, mottemp.ToString("F05")));
            // set motor temp for ref_temp and push
            return tart.PushFloatObject(TocDef.Toc_XducerMotorTempRefC, (float)mottemp);
        }
        /** @brief load new value into applicable prog
        */
        private void onMeasuredForceChng(ITartWrap tw, TocDef tdChng)
        {
            // Every filtered-force update is routed to the averager of the current step only.
            // Updates in any other step are read but dropped.
            lastForce = tart.TartDic[TocDef.Toc_XducerFilteredForce].GetDouble();
            if (CalStep == ForceCalSteps.Offset)
                offsetCalc.Add(lastForce);
            else if (CalStep == ForceCalSteps.Tare)
                tareCalc.Add(lastForce);
            else if (CalStep == ForceCalSteps.Force)
                forceCalc.Add(lastForce);
        }
        /// <summary>motor position update signals we can check if motor is moving</summary>
        /// <param name="tw"></param>
        /// <param name="tdChng"></param>
        private void OnMotPosChanged(ITartWrap tw, TocDef tdChng)
        {
            // supply tick feedback if possible
            if ((OnTickChange != null) && tickFlag)
            {
                // When the expected total is reached it grows by 5, so the progress display never
                // reaches 100% while waiting.
                OnTickChange(iTickCnt++, iTotalTicks);
                if (iTickCnt >= iTotalTicks)
                    iTotalTicks += 5;
            }
            // only check inital movement to pos
            if (CalStep == ForceCalSteps.CmdPosn)
            {
                // check for correct posn
                double sv = (tart.TartDic[TocDef.Toc_MotActPos] as TartValue).GetDouble();
                double diff = Math.Abs(sv-motorTargetPosition);
                // Both closeness to the target and a stopped motor are needed, so a pass through
                // the target while moving does not count.
                if ((diff < 0.01) && (MotorOp == OpId.CondStop))  // done moving
                    midPointFlag = true;
            }
            // always try tick
            cmdTick();
        }
        /** @brief new Ufdr value calculated - used for calibration
        */
        private void calcNewFactor()
        {
            // Worked example: with AppliedWt 1000, ForceCal 2100, TareCal 1100 and ForceCalOld
            // 2047.7, the ratio is 1000/1000 = 1.0, so ForceCalNew stays 2047.7. If ForceCal
            // equals TareCal the division gives infinity or NaN, and SanityCheck then rejects it
            // or, for NaN, lets it through because both comparisons are false.
            double deltaVal = (ForceCal - TareCal);
            double ratio = AppliedWt / deltaVal;
            ForceCalNew = (ratio * ForceCalOld);
        }
        #region analysis functions
        /// <summary>APM state</summary>
		private OpId XducerOp
        {
            get { return (OpId)(tart.TartDic[TocDef.Toc_XducerState] as TartValue).GetInt(); }
        }
        /// <summary>Motor State</summary>
		private OpId MotorOp
        {
            get { return (OpId)(tart.TartDic[TocDef.Toc_MotorState] as TartValue).GetInt(); }
        }
        /// <summary>explicit command to commit empty transducer reference for cal parms</summary>
		public void commitCal()
        {
			// commit the transducer zero - this tells the controller where the force empty position is
            commitCalAction();
		}
        /// <summary>cond, wait for done then zero it</summary>
		public void commitCalAction()
        {
            bool tmp = false;

            tart.SetCmdOpRemote(OpId.XducerCmdCond); // force empty position
			if( tart.WaitTx( TocDef.Toc_OpId ) ) 
			{
				// These pauses give the controller time to settle after the cond command before
				// the offset is set, and again before returning.
				Thread.Sleep(1000);
				tart.SetCmdOpRemote(OpId.XducerRemSetFcOffset);
				if( tart.WaitTx(TocDef.Toc_OpId))
					tmp = true;
				Thread.Sleep(1000);
			}
            CalStep = tmp? ForceCalSteps.CommitDone : ForceCalSteps.Error;
		}
        /// <summary>Up to now these old instrument did not remember the calibration date.
		/// The calibration data is now on the flash calibration space of the board, but the 
		/// calibration date is only in our database, it is not on the instrument.
		/// </summary>
        private void updateNormCalStamp()
        {
            // The time is stored as a Windows file time: 100 ns ticks since 1601, in UTC.
            tart.SetObject(TocDef.Toc_XducerFcCalTime, (UInt64)DateTime.Now.ToFileTime());
            tart.PushObjectToServer(TocDef.Toc_XducerFcCalTime);
            tart.WaitTx(TocDef.Toc_XducerFcCalTime);
        }
        #endregion
        #region change watch functions
        private void Notify(string msg)
        {
            (dma as AresG2Instrument).Notify(NotificationLevel.Critical, TartInstrError.XducerNormCal, msg);
        }
        #endregion

        #region event handlers
        /// <summary>Setup all the instrument event handlers</summary>
        /// <param name="bHandle">flag hook/unhook</param>
        /// <returns>flag OK</returns>
        private bool handleInstrEvents(bool bHandle)
        {
            if (bHandle)
            {
                // action for incoming transducer events
                tart.TartDic[TocDef.Toc_XducerFilteredForce].OnValueChanged += new TartValue.ValueChanged(onMeasuredForceChng);
                // action for incoming motor position update events
                tart.TartDic[TocDef.Toc_MotActPos].OnValueChanged += new TartValue.ValueChanged(OnMotPosChanged);
            }
            else
            {
                // action for incoming transducer events
                tart.TartDic[TocDef.Toc_XducerFilteredForce].OnValueChanged -= new TartValue.ValueChanged(onMeasuredForceChng);
                // action for incoming motor position update events
                tart.TartDic[TocDef.Toc_MotActPos].OnValueChanged -= new TartValue.ValueChanged(OnMotPosChanged);
            }
            return true;
        }
        /// <summary>setup normal force acquire - startup the transducer module</summary>
        private void startAcqTrans()
        {
            tart.TraceCmd = true;

            UVar[] uArgs = new UVar[7];
            uArgs[0] = new UVar(0u);		// uArgs[0] legacy state data, copy of ifNumSamples
            uArgs[1] = new UVar(0x04u);		// uArgs[1] = data channel count
            uArgs[2] = new UVar(0x00u);		// uArgs[2] = chan intervals,(0000 1000 0010) (reg8,skip2,reg2,skip4)
            // The comments on these arguments give the formulas the board uses for them.
            uArgs[3] = new UVar(10000u);	// uArgs[3] = (uiNumChanKs+1) * 10,000x
            uArgs[4] = new UVar(20000u);	// uArgs[4] = uiNumChanKs * 20,000x
            uArgs[5] = new UVar(0x00u);		// uArgs[5] = num pre analog samples
            uArgs[6] = new UVar(0x00u);		// uArgs[6] = num post analog samples
            tart.SetCmdOpRemote( OpId.TransClear, uArgs );
            tart.WaitTx( TocDef.Toc_OpId );
            // transient acquire has an extra buffer at the end so start and ignore that first sample
            tart.SetCmdOpRemote( OpId.TransConstant );
            tart.WaitTx( TocDef.Toc_OpId );
        }
        /// <summary>end a cal run - stop any current transient acquire action</summary>
        private void stopAcqTrans()
        {
            // what is current transient state
            if( XducerOp != OpId.CondStop)
                Task.Run(() => stopAcqTransAction());
        }
        /// <summary>Ask for a reset from the instrument -  then wait a sec - and zero the transducer</summary>
        private void stopAcqTransAction()
        {
            // automatically updates using Process_SuppressPointAtIdle
            tart.SetCmdOpRemote( OpId.TransHalt, new UVar(1u) ); // halt possible in acqZero state
            tart.WaitTx(TocDef.Toc_OpId);
            Thread.Sleep(1000);
            dmaControl.DoAcqZero(8192);
            Thread.Sleep(1000);
        }
        #endregion
    }

    /// <summary>Array Helper for dynamix force calibration</summary>
    public class DMAJamSet
    {
        private TocDef tdInt;
        private TocDef tdFloat;
        private int intSize;
        private int floatSize;
        private ISuperTartDB tart;
        /// <summary>cache the 5022 data format length and make sure our data is short enough</summary>
        /// <param name="tdIntSet">assume calcAlpAlphaStore</param>
        /// <param name="tdFloatSet">assume calcAlpAlphaStore</param>
        public DMAJamSet(ISuperTartDB superTart, TocDef tdIntSet, TocDef tdFloatSet)
        {
            tart = superTart;
            tdInt = tdIntSet;
            // check how big cal data table is on transducer board
            TartCast tInt = tart.GetObjType(tdInt);
            // The object sizes on the board are cached once. PushVector pads up to these sizes
            // with zeros.
            intSize = tart.GetObjQty(tdInt);

            tdFloat = tdFloatSet;
            TartCast tFloat = tart.GetObjType(tdFloat);
            floatSize = tart.GetObjQty(tdFloat);
        }
        /// <summary>push vector to driver board</summary>
        /// <param name="iArray">vector int values</param>
        public bool PushVector(int[] iArray)
        {
            // An input longer than intSize is still written past the cached size. Only shorter
            // inputs are padded.
            for (int i = 0; i < iArray.Length; i++)
                tart.SetObject(tdInt, i, iArray[i]);
            for (int i = iArray.Length; i < intSize; i++)
                tart.SetObject(tdInt, i, 0);
            tart.PushObjectToServer(tdInt);
            return tart.WaitTx(tdInt);
        }
        /// <summary>push vector to driver board</summary>
        /// <param name="dArray">vector double values</param>
        public bool PushVector(double[] dArray)
        {
            // Doubles are narrowed to float before they are sent.
            for (int i = 0; i < dArray.Length; i++ )
                tart.SetObject(tdFloat, i, (float)dArray[i]);
            for (int i = dArray.Length; i < floatSize; i++)
                tart.SetObject(tdFloat, i, (float)0);
            tart.PushObjectToServer(tdFloat);
            return tart.WaitTx(tdFloat);
        }
        /// <summary>pad out entries with zero</summary>
        public void FlushVectors()
        {
            // Both tables are fully zeroed and pushed. The results of WaitTx are ignored here.
            for (int i = 0; i < intSize; i++)
                tart.SetObject(tdInt, i, 0);
            tart.PushObjectToServer(tdInt);
            tart.WaitTx(tdInt);

            for( int i = 0; i < floatSize; i++ )
                tart.SetObject(tdFloat, i, (float)0);
            tart.PushObjectToServer(tdFloat);
            tart.WaitTx(tdFloat);
        }
    }
}
