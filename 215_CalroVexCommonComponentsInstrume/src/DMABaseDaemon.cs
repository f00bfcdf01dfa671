/*
 * Drives a DMA gap-zeroing sequence through a shared tart database. Subclasses run a state machine
 * from onMotPositChng and onGapOpChng, which fire only while toggleEvent has subscribed them to
 * motor-position and gap-command updates. pushState changes ZeroState: it turns the subscriptions
 * on at Initialize and off at Abort, Done or DoneFloat, then raises OnZeroStateChange with the
 * pass count. Commands are built as UVar arrays, sent with SetCmdOp and mostly awaited with WaitTx
 * on iCommand09. checkHold decides when the stage has settled, and doTareGap turns the recorded
 * GapZero and ForceZero samples into a compliance and a tare offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class DMABaseDaemon
    {
        /// <summary>
        /// Starts Idle with events off. TareGapFlag begins true, so doTareGapOffset sends the tare
        /// command unless a caller clears the flag.
        /// </summary>
        public DMABaseDaemon(ISuperTartDB superTart)
        {
            tart = superTart;
            ZeroState = GapZeroState.Idle;
            IsMeasure = false;
            SkipInitialOffset = false;
            TareGapFlag = true;
            TurboMode = false;
        }

        /// <summary>
        /// Supplies ClampSpacerCompliance to doTareGap, so it must be set before a sequence reaches
        /// the tare step.
        /// </summary>
        public IDmaClamp DmaClamp { get; set; }

        /// <summary>
        /// Written by doTareGap just before the tare offset is sent, along with
        /// CalculatedZeroPosition.
        /// </summary>
        public double CalculatedCompliance { get; set; }

        public double CalculatedZeroPosition { get; set; }

        /// <summary>
        /// Added to the zero position in doTareGap after being scaled by 1000 and given a sign from
        /// PreloadDir (and, in the base version, IsTension).
        /// </summary>
        public double SpacerThickness { get; set; }

        public Preload PreloadDir
        {
            get
            {
                return _preloadDir;
            }
            set
            {
                _preloadDir = value;
            }
        }

        /// <summary>
        /// Flips the sign of the commanded values in doGapRate, doSteadyForce and doSteadyRate, and
        /// of the spacer term in the base doTareGap.
        /// </summary>
        public bool IsTension { get; set; }

        public bool SkipInitialOffset { get; set; }

        public bool TareGapFlag { get; set; }

        public GapZeroState ZeroState
        {
            get
            {
                return _zeroState;
            }

            // Each assignment raises OnZeroStateChange with iPassCnt as it stands at that moment,
            // so pushState's reset of the pass count is already visible to listeners.
            protected set
            {
                _zeroState = value;
                if (OnZeroStateChange != null)
                    OnZeroStateChange(_zeroState, iPassCnt);
            }
        }

        /// <summary>
        /// Read each time toggleEvent runs. When true, subscribing also sets the timed subscription
        /// of both watched entries to 1, and unsubscribing sets it to 4.
        /// </summary>
        public bool TurboMode { get; set; }
        /// <summary>
        /// Clears the progress count, detaches the handlers and reports Idle through pushState,
        /// then asks for a soft motor stop.
        /// </summary>
        public virtual bool AbortZero()
        { 
            iTickCnt = 0;

            pushState(GapZeroState.Abort);
            doMotorStop(DMAMotorMode.Soft);

            return true;
        }
        
        /// <summary>
        /// Does the same state reset as AbortZero, but sends no motor stop and leaves the tick
        /// count as it is.
        /// </summary>
        public virtual bool KillDaemon()
		{
            pushState(GapZeroState.Abort);

            return true;
		}


        /// <summary>
        /// Writes the status as an int into the iDMAStatus09 entry; the cast expects that entry to
        /// be a TartValue.
        /// </summary>
        public void PokeDMAStatus(DMAStatus dmaStat)
		{
			(this.tart.TartDic[TocDef.iDMAStatus09] as TartValue).SetValue((int)dmaStat);
		}

        /// If true this script is doing some sort of zero check
        public bool IsMeasure { get; protected set; }

        /// <summary>
        /// Progress callback signature: the current tick and the expected total.
        /// </summary>
        public delegate void TickChange(int tickCnt, int totalTicks);
        public delegate void ZeroStateChange(GapZeroState state, int iPassCnt);
        public event ZeroStateChange OnZeroStateChange;

        /// <summary>
        /// Id of the last command reported done on the gap channel. The state machines wait for it
        /// to read PW_NOP before moving on.
        /// </summary>
        protected OpId GapOp
        {
            get
            {
                return (OpId)(tart.TartDic[TocDef.iGapDoneICmd09] as TartValue).GetInt();
            }
        }

        /// <summary>
        /// Id of the current motor-channel command. The compliance daemon compares it with
        /// CNT_FORCE_GAP_GET to know the force target has taken effect.
        /// </summary>
        protected OpId MotOp
        {
            get
            {
                return (OpId)(tart.TartDic[TocDef.iMotorDoneICmd09] as TartValue).GetInt();
            }
        }

        /// <summary>
        /// Empties both sample windows so that checkHold starts a fresh ten-sample run.
        /// </summary>
        protected void flushQueue()
        {
            posnQueue.Clear();
            forceQueue.Clear();
        }

        /// <summary>
        /// Side effects depend on the state. Initialize attaches the handlers; Abort, Done and
        /// DoneFloat detach them and reset the pass count. Done and DoneFloat also stop the motor.
        /// </summary>
        protected void pushState(GapZeroState zeroState)
        {
            switch (zeroState)
            {
                case GapZeroState.Initialize:
                    // only turn on event on first pass, there's a small chance that event doesn't go off.
                    if(iPassCnt == 0) toggleEvent(true);
                    break;

                // An abort is reported to listeners as Idle, not Abort.
                case GapZeroState.Abort:
                    toggleEvent(false);
                    iPassCnt = 0;
                    zeroState = GapZeroState.Idle;
                    break;

                case GapZeroState.Done:
                    toggleEvent(false);
                    doMotorStop(DMAMotorMode.Soft);
                    iPassCnt = 0;
                    break;

                // Stops in float mode rather than soft mode, but listeners still see plain Done.
                case GapZeroState.DoneFloat:
                    toggleEvent(false);
                    doMotorStop(DMAMotorMode.Float);
                    zeroState = GapZeroState.Done;
                    iPassCnt = 0;
                    break;
            }

            ZeroState = zeroState;
        }

        /// <summary>
        /// bEventToggle stops the handlers from being attached twice, or detached when they are not
        /// attached, so repeated calls with the same value do nothing.
        /// </summary>
        protected void toggleEvent(bool bEnable)
        {
            Trace.WriteLine("DMABaseDaemon.toggleEvent: " + bEnable + " bEventToggle: " + 
                bEventToggle + " TurboMode: " + TurboMode);

            if (bEnable && !bEventToggle)
            {
                bEventToggle = true;
                tart.TartDic[TocDef.iMotorPositioniMon09].OnValueChanged += onMotPositChng;
                tart.TartDic[TocDef.iGapDoneICmd09].OnValueChanged += onGapOpChng;
                if (TurboMode)
                {
                    tart.SetTimedSubscribe(TocDef.iMotorPositioniMon09, 1);
                    tart.SetTimedSubscribe(TocDef.iGapDoneICmd09, 1);
                }
            }
            else if(!bEnable && bEventToggle)
            {
                bEventToggle = false;
                tart.TartDic[TocDef.iMotorPositioniMon09].OnValueChanged -= onMotPositChng;
                tart.TartDic[TocDef.iGapDoneICmd09].OnValueChanged -= onGapOpChng;
                if (TurboMode)
                {
                    tart.SetTimedSubscribe(TocDef.iMotorPositioniMon09, 4);
                    tart.SetTimedSubscribe(TocDef.iGapDoneICmd09, 4);
                }
            }
        }

        /// <summary>
        /// Hook run on each motor-position update while events are on; subclasses put their state
        /// machine here.
        /// </summary>
        protected virtual void onMotPositChng(ITartWrap tw, TocDef tdChng)
        {
        }

        protected virtual void onGapOpChng(ITartWrap tw, TocDef tdChng)
        {
        }

        /// <summary>
        /// Adds one force and one position sample per call. It returns false until queueWidth (10)
        /// samples are held, so the first nine calls after a flush always fail. After that it
        /// reports steady when the position spread is under gapRange and the force spread divided
        /// by |lastForce| is under forceWindow, then drops the oldest sample so the window slides.
        /// Example: positions spanning 0.0004 and forces spanning 0.3 with lastForce 10 give 0.3/10
        /// = 0.03 &lt; 0.04, so the stage counts as steady.
        /// </summary>
        protected bool checkHold()
        {
            double newForce = tart.TartDic[TocDef.iAsynFORCE09].GetDouble();
            double newPosn = tart.TartDic[TocDef.iMotorPositioniMon09].GetDouble();

            forceQueue.Enqueue(newForce);
            posnQueue.Enqueue(newPosn);
            if (posnQueue.Count >= queueWidth)
            {
                double posnDelt = posnQueue.Max() - posnQueue.Min();
                double forceDelt = (forceQueue.Max() - forceQueue.Min()) / Math.Abs(lastForce);
                posnQueue.Dequeue();
                forceQueue.Dequeue();

                bool isSteady = (posnDelt < gapRange) && (forceDelt < forceWindow);
                return isSteady;
            }

            return false;
        }

        /// <summary>
        /// Push and IsTension each flip the sign of the rate, so both together leave it unchanged.
        /// </summary>
        protected bool doGapRate(double rate, double force, double distance, double time)
        {
            if (PreloadDir == Preload.Push)
                rate *= -1;
            if (IsTension)
                rate *= -1;

            tart.SetCmdOp(OpId.CNT_GAP, AresG2StageCntrl.gapRate(0,
                rate, force, distance, time));

            return tart.WaitTx(TocDef.iCommand09);
        }


        /// <summary>
        /// Stores the scaled and signed target in lastForce, which checkHold later uses as the
        /// divisor for the force spread.
        /// </summary>
        protected bool doSteadyForce(double force)
        {
            lastForce = force * 101.9716213;

            if (PreloadDir == Preload.Push)
                lastForce *= -1;
            if (IsTension)
                lastForce *= -1;

            int nChn = 0;
            var vArg = new UVar[] { 
                new UVar(nChn),         
                new UVar(1 << (int)AxisType.ctGap),
                new UVar((float)lastForce)};
            
            tart.SetCmdOp(OpId.CNT_FORCE_GAP_GET, vArg);

            return tart.WaitTx(TocDef.iCommand09);
        }


        /// <summary>
        /// Uses only passes 0 and 1. The clamp's spacer compliance times the force step is removed
        /// from the position step, and the remainder divided by the force step gives comp.
        /// Extrapolating pass 1 back to zero force gives zeroPosn. The spacer is negative for Pull
        /// and flipped again under tension, then scaled by 1000 and added before the offset is
        /// sent.
        /// </summary>
        protected virtual bool doTareGap()
        {
            // gap calibration 
            double force = ForceZero[1] - ForceZero[0];
            double cmpln = DmaClamp.ClampSpacerCompliance * force;
            double gap = GapZero[1] - GapZero[0] - cmpln;
            double comp = gap / force;
            double zeroPosn = GapZero[1] - comp * ForceZero[1];
            double spacer = (PreloadDir == Preload.Pull) ? -SpacerThickness : SpacerThickness;

            if (IsTension)
                spacer = -spacer;

            double gapInUM = zeroPosn + spacer * 1000.0;


            CalculatedCompliance = comp;
            CalculatedZeroPosition = gapInUM * gapRange;

            return doTareGapOffset(gapInUM);
        }

        /// <summary>
        /// Absolute move of the gap axis with motor mode 0; the position is multiplied by 1000 and
        /// sent as a float.
        /// </summary>
        protected bool doAbsPos(double pos)
        {
            var vArg = new UVar[] { new UVar(0),             // motorMode
                                    new UVar(1 << (int)AxisType.ctGap),
                                    new UVar((float)(1000.0 * pos)) };     // absPos

            tart.SetCmdOp(OpId.MOT_ABS, vArg);

            return tart.WaitTx(TocDef.iCommand09);
        }

        /// <summary>
        /// Unlike the other senders, this returns SetCmdOp's result without calling WaitTx. With
        /// TareGapFlag false it sends nothing and reports success.
        /// </summary>
        public bool doTareGapOffset(double tareGap)
        {
            if (TareGapFlag)
            {
                var vArg = new UVar[]
                {
                    new UVar((int)TareGapOptions.TAREGAP_WITH_OFFSET),
                    new UVar(1 << (int)AxisType.ctGap),
                    new UVar((float) tareGap)
                };
                return tart.SetCmdOp(OpId.TARE_GAP, vArg);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Handles each of two entries the same way: it stores a local value, then sends SET_I32
        /// naming that entry so the instrument applies it. bOn writes 0 to both; off writes 2 and
        /// 12. Returns true whatever WaitTx reports.
        /// </summary>
        public bool TogglePositionLimits(bool bOn)
        {
            tart.PushUIntObject(TocDef.uiMotorPositionDisable05, (uint) (bOn ? 0 : 2));

            int nChn = 0;
            var vArg = new UVar[] { 
                new UVar(nChn),         
                new UVar((uint)TocDef.uiMotorPositionDisable05),
                };

            tart.SetCmdOp(OpId.SET_I32, vArg);
            tart.WaitTx(TocDef.iCommand09);

            tart.PushIntObject(TocDef.MotorPosInterlock, bOn ? 0 : 12);

            nChn = 0;
            vArg = new UVar[] { 
                new UVar(nChn),         
                new UVar((uint)TocDef.MotorPosInterlock),
                };

            tart.SetCmdOp(OpId.SET_I32, vArg);
            tart.WaitTx(TocDef.iCommand09);

            return true;
        }

        protected bool doMotorStop(DMAMotorMode stopMode)
        {
            tart.SetCmdOp(OpId.MOT_STOP, new UVar((int)stopMode));
            return tart.WaitTx(TocDef.iCommand09);
        }

        /// <summary>
        /// Only IsTension flips the sign here; PreloadDir is not consulted. The rate is multiplied
        /// by 1000 before being sent.
        /// </summary>
        protected bool doSteadyRate(double rate)
        {
            if (IsTension)
                rate *= -1;

            int nChn = 0;
            var vArg = new UVar[] { 
                new UVar(nChn),         
                new UVar(1 << (int)AxisType.ctGap),
                new UVar((float)(rate * 1000)),
                };

            tart.SetCmdOp(OpId.CNT_FORCE_GAP_RATE, vArg);

            return tart.WaitTx(TocDef.iCommand09);
        }

        /// <summary>
        /// Number of position updates a subclass lets pass before acting on its state again.
        /// </summary>
        protected int waitTicks = 0;
        protected ISuperTartDB tart;
        protected bool bEventToggle = false;

        private int queueWidth = 10;
        protected Queue<double> forceQueue = new Queue<double>();
        protected Queue<double> posnQueue = new Queue<double>();

        private const double gapRange = 0.001; // mm
        private const double forceWindow = 0.04; //%
        protected double lastForce = 0;
        protected int iTickCnt = 0;
        protected int iPassCnt = 0;
        /// <summary>
        /// Expected tick count for progress reporting; subclasses set their own value and may raise
        /// it while running.
        /// </summary>
        protected int iTotalTicks = 50;
        private Preload _preloadDir;
        private GapZeroState _zeroState;

        /// <summary>
        /// Target force for each pass, indexed by iPassCnt. GapZero and ForceZero keep the averaged
        /// settled position and force recorded at the same index.
        /// </summary>
        protected double[] forceCmd = new double[4] { 1, 10, -1, -10 };
        protected double[] GapZero = new double[4] { 0, 0, 0, 0 };
        protected double[] ForceZero = new double[4] { 0, 0, 0, 0 };
    }
}
