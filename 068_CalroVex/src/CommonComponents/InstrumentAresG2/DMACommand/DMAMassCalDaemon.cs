/*
 * Runs a clamp tool-mass calibration as a state machine driven by force readings from the
 * instrument parameter table. StartCal untares the motor, records the user tare force and attaches
 * onForceChng to changes of the force parameter. Each change then moves the state from Init
 * through Position and Measure to MeasureLog, which averages readings into ToolMassNew and stops
 * at Commit. CommitCal writes that value to the geometry and the instrument and softens the motor,
 * and ResetCal or HandleEvents(false) detaches the handler. The state, counters and sums are
 * shared between the event handler and these calls and are guarded by one lock object, and
 * listeners follow progress through OnTickChange and OnCalStateChange.
 */
using System;
using CalroVex.AresLink;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG2.DMACommand
{
    /// <summary>
    /// Daemon to handle performing Tool Mass calibration.
    /// This is to be inserted into the Application Level.
    /// </summary>
    public class DMAMassCalDaemon
    {
        /// <summary>
        /// Error is given 9 explicitly, which is also the value it would take after Invalid (8).
        /// doCmdState acts on Init, Position, Commit, Reset and None and maps any other value to
        /// Invalid.
        /// </summary>
        public enum calState
        {
            None, Init, Position, Measure, MeasureLog, Commit, Reset, Done, Invalid,
            Error = 9,
        }

        #region delegate events
        public delegate void CalStateChange(calState state);
        public event CalStateChange OnCalStateChange;

        /// <summary>
        /// Raised with the tick index before it is incremented, plus the current total, so a
        /// listener sees 0, 1, 2 and so on against a total that can grow.
        /// </summary>
        public delegate void TickChange(int tickCnt, int totalTicks);
        public event TickChange OnTickChange;
        #endregion
        private AresG2Instrument ares = null;
        private DMAClampGeometry aresGeom = null;
        private ISuperTartDB tart = null;
        private double lastMass = 0.0;
        private double userTareForce = 0.0;
        private calState state = calState.None;
        /// <summary>
        /// Starts as Invalid so the first state reached in onForceChng differs from it and is
        /// announced.
        /// </summary>
        private calState lastState = calState.Invalid;
        /// <summary>
        /// Number of readings summed in MeasureLog, and the divisor for the average.
        /// </summary>
        private const int NumAvgs = 20;
        private int iAvg = 0;
        private double forceSum = 0;
        private double avgForce = 0;
        private readonly Object lockObj = new Object();
        protected int iTickCnt = 0;
        /// <summary>
        /// Expected ticks for one run: with iAvg starting at 0, Measure gives 6 ticks and
        /// MeasureLog 21, which is 27. Once the count reaches the total, the total is raised by 5,
        /// so after the tick numbered 25 it becomes 31. ResetCal zeroes iTickCnt but leaves this
        /// total as it is.
        /// </summary>
        protected int iTotalTicks = 26;
        /// <summary>
        /// Cleared only when Position is commanded; a reading outside the window leaves it
        /// unchanged, so the count of 5 need not come from consecutive updates.
        /// </summary>
        private int iMidCnt = 0;
        private double toolMassNew = double.NaN;
        private double toolMassOld = double.NaN;
        private bool bHandlerOn = false;
        /// <summary>
        /// Half-width of the window around MotorMidPoint used by isMotorMid.
        /// </summary>
        private double midpointTolerance = 0.00002; //meters of tolerance

        public double ToolMassNew { get { return toolMassNew; } }
        public double ToolMassOld { get { return toolMassOld; } set { toolMassOld = value; } }

        /// <summary>
        /// Daemon constructor.
        /// </summary>
        /// <param name="ares">ARESG2 instrument object.</param>
        /// <param name="aresGeom">ARESG2 geometry object.</param>
        public DMAMassCalDaemon(AresG2Instrument ares, DMAClampGeometry aresGeom)
        {
            this.ares = ares;
            this.aresGeom = aresGeom;
            // The parameter table is taken from the instrument once here and used for every later
            // read, push and force subscription.
            tart = ares.SuperTart;
        }

        /// <summary>
        /// Router for beginning state routines.
        /// </summary>
        /// <returns>boolean true</returns>
        public bool StartCal()
        {
            // Because toggleForceHandler detaches when the handler is already attached, a second
            // StartCal without a reset in between stops the calibration and still returns true.
            toggleForceHandler(true);
            return true;
        }

        /// <summary>
        /// Router for commit state routines.
        /// </summary>
        /// <returns>boolean true for successful commit</returns>
        public bool CommitCal()
        {
            // Locked so the commit cannot interleave with a force update running in onForceChng.
            // Commit is applied in any current state, using ToolMassNew as it stands, which is NaN
            // if no average has been made yet.
            lock (lockObj)
                doCmdState(calState.Commit);
            return true;
        }

        /// <summary>
        /// Router for resetting the Calibrator so it can be run again.
        /// This does inform the caller of the tick count and total ticks for the process.
        /// </summary>
        /// <returns>boolean true for completion</returns>
        public bool ResetCal()
        {
            // Detaches the handler first, which sets state to Invalid, so no further readings move
            // the state machine; then the motor is relaxed.
            toggleForceHandler(false);
            DoMotorSoftMode();
            // reset the progress counters
            iTickCnt = 0;
            if (OnTickChange != null)
                OnTickChange(iTickCnt, iTotalTicks);
            return true;
        }

        /// <summary>
        /// Router to put the motor in soft mode.
        /// </summary>
        public void DoMotorSoftMode()
        {
            ares.DMAControl.DoCmd(DMAControlCmd.MotorSoft);
        }

        /// <summary>
        /// Same toggle as StartCal and ResetCal; it returns false only when asked to disable while
        /// already detached.
        /// </summary>
        public bool HandleEvents(bool bHandle)
        {
            return toggleForceHandler(bHandle);
        }

        //////////////////////////////////////////////////////////////////////
        //
        // private routines
        //
        //////////////////////////////////////////////////////////////////////
        private bool toggleForceHandler(bool bEnable)
        {
            // Enable attaches only when detached; any call made while attached, with either value
            // of bEnable, takes the else branch and detaches.
            if (bEnable && !bHandlerOn)
            {
                // Init runs before the subscription, so the first force update already finds state
                // Init and moves on to positioning.
                doCmdState(calState.Init);
                tart.TartDic[TocDef.TOC120_DEF09].OnValueChanged += new TartValue.ValueChanged(onForceChng);
                bHandlerOn = true;
                return true;
            }
            else if (bHandlerOn)
            {
                lock (lockObj)
                    doCmdState(calState.Invalid);
                // Removing a newly created delegate works because delegates compare equal by
                // target and method.
                tart.TartDic[TocDef.TOC120_DEF09].OnValueChanged -= new TartValue.ValueChanged(onForceChng);
                bHandlerOn = false;
                return true;
            }
            return false;
        }
        
        //
        // Here's the heart of the state machine.  Here the calibration process is controlled and double-checked.
        // The firmware is commanded to move on after setting it up before passing control back to the event handler again below.
        //
        private void doCmdState(calState cmdState)
        {
            switch (cmdState)
            {
                case calState.Init:                    
                    ares.DMAControl.DoCmd(DMAControlCmd.MotorUnTare);
                    setTareValues();
                    state = calState.Init;
                    break;

                // Position does not set state itself; onForceChng sets it right after this call.
                case calState.Position:
                    iMidCnt = 0;
                    ares.DMAControl.DoCmd(DMAControlCmd.MidPointPosn);
                    break;

                case calState.Commit:
                    handleToolMassCommit();
                    DoMotorSoftMode();
                    // Neither Done nor Commit is handled in onForceChng, so further readings leave
                    // the state alone until the handler is detached.
                    state = calState.Done;
                    break;

                case calState.Reset:
                    state = calState.Init;
                    break;

                case calState.None:
                    state = calState.None;
                    break;

                default:
                    state = calState.Invalid;
                    break;
            }
        }

        //
        // Here's all the state-driven transition routines, gated inside a lock statement.
        // The various states are controlled here.
        //
        private void onForceChng(ITartWrap tw, TocDef tdChng)
        {
            lock (lockObj)
            {
                // Ticks are counted only while averaging, and the listener check comes first, so
                // without a listener iTickCnt does not advance.
                if ((OnTickChange != null)
                   && ((state == calState.Measure) || (state == calState.MeasureLog)))
                {
                    OnTickChange(iTickCnt++, iTotalTicks);
                    if (iTickCnt >= iTotalTicks)
                        iTotalTicks += 5;  //pad with overstep ticks
                }
                // Read on every update whatever the state, but summed only in MeasureLog.
                lastMass = measuredMass();

                if (state == calState.Init)
                {
                    doCmdState(calState.Position);
                    state = calState.Position;
                }
                
                else if (state == calState.Position)
                {
                    OpId p = (OpId)ares.MotorControl.MotorOp;
                    // Both the position window and a Move operation are required; an update
                    // failing either leaves iMidCnt unchanged.
                    if (isMotorMid && (p == OpId.Move))
                    {
                        iMidCnt++;
                        if (iMidCnt == 5)   // Measured position must be stable at this position for 5 ticks.  
                            state = calState.Measure;
                    }
                }

                else if (state == calState.Measure)
                {
                    // The first 6 updates in Measure are discarded: iAvg goes 1 to 6, and on the
                    // 6th it is cleared together with the sum.
                    iAvg++;
                    if (iAvg > 5)
                    {
                        iAvg = 0;
                        forceSum = 0;
                        state = calState.MeasureLog;
                    }
                }

                else if (state == calState.MeasureLog)
                {
                    // Updates 1 to 20 each add a reading; the 21st adds nothing and divides the
                    // sum by 20, so 20 readings totalling 500 give a tool mass of 25. The state
                    // then rests at Commit until CommitCal.
                    if (iAvg < NumAvgs)
                    {
                        forceSum += lastMass;
                        iAvg++;
                    }
                    else
                    {
                        avgForce = forceSum / (double)NumAvgs;
                        iAvg = 0;
                        forceSum = 0;
                        toolMassNew = avgForce;
                        state = calState.Commit;
                    }
                }

                // Only changes are announced, and only while a listener is attached; without one,
                // lastState is not updated.
                if (OnCalStateChange != null)
                    if (lastState != state)
                    {
                        OnCalStateChange(state);
                        lastState = state;
                    }
            }
        }

        private void setTareValues()
        {
            userTareForce = tart.PullFloatObject(TocDef.TOC6635_DEF09);
        }

        private double measuredMass()
        {
            // The force parameter's value is returned as read, with no tare or scaling applied,
            // and its average becomes the tool mass.
            double myMass = tart.TartDic.GetTV(TocDef.TOC120_DEF09).GetDouble();
            return myMass;
        }

        private void handleToolMassCommit()
        {
            aresGeom.GeometryToolMassCalDate = DateTime.Now;
            // The geometry gets the average divided by 1000, while the instrument parameters get
            // the average itself as a float, so an average of 25 stores 0.025 on the geometry.
            // UseNewClampMass is sent after both pushes.
            aresGeom.Mass = toolMassNew / 1000.0;
            toolMassOld = toolMassNew;
            tart.PushFloatObject(TocDef.TOC2676_DEF09, (float)toolMassNew, true);
            tart.PushFloatObject(TocDef.TOC2626_DEF09, (float)toolMassNew, true);
            tart.SetCmdOpRemote(OpId.UseNewClampMass);
        }

        private bool isMotorMid
        {
            get
            {
                double myPos = ares.DMAControl.CurrPos;
                // The window is the midpoint plus or minus the tolerance, scaled by 1000, with
                // open bounds; a midpoint of 0.005 gives 4.98 < CurrPos < 5.02.
                double midHigh = (1000 * (ares.DMAControl.MotorMidPoint + midpointTolerance)); //+- 1/2 tick on tool calibration
                double midLow = (1000 * (ares.DMAControl.MotorMidPoint - midpointTolerance));
                return ((myPos < midHigh) && (myPos > midLow));
            }
        }
    }
}
