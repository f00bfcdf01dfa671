/*
 * Measures a DMA clamp's compliance and tares the gap through four force-hold passes driven by
 * motor-position updates. DoZero stores the clamp and pushes Initialize, which subscribes the
 * position handler. Each update then advances the state machine: it waits for idle gap commands,
 * sends the pass's target force from forceCmd, waits for that command to show as the motor op, and
 * samples until checkHold reports steady. After the fourth pass the overridden doTareGap averages
 * compliance and offset from two pass pairs and sends the tare. DoneFloat then ends the run with a
 * float-mode stop.
 */
using System.Linq;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class DMAClampComplianceDaemon : DMABaseDaemon, IDmaZeroDaemon
    {
		/// <summary>
		/// Both results stay NaN until a tare completes. 120 is only the starting progress
		/// estimate.
		/// </summary>
		public DMAClampComplianceDaemon(ISuperTartDB superTart) : base(superTart)
        {
            CalculatedCompliance = CalculatedZeroPosition = double.NaN;
            iTotalTicks = 120;
        }

        /// <summary>
        /// Only starts the sequence; the work happens later in onMotPositChng as position updates
        /// arrive.
        /// </summary>
        public bool TareMotor()
        {
            pushState(GapZeroState.Initialize);

            return true;
        }


        /// <summary>
        /// Skips the idle checks and goes straight to setting the force for the current pass.
        /// </summary>
        public bool StartMeasure()
        {
            pushState(GapZeroState.StartSetForce);

            return true;
        }

        public bool Unload()
        {
            pushState(GapZeroState.BackOff);

            return true;
        }

        /// <summary>
        /// Ticks are counted on every update except in SoftLock. When the count reaches the total,
        /// the total grows by 5, so the reported total stays ahead of the count; e.g. tick 120 is
        /// next reported against 125.
        /// </summary>
        protected override void onMotPositChng(ITartWrap tw, TocDef tdChng)
        {
            if (OnTickChange != null && ZeroState != GapZeroState.SoftLock)
            {
                OnTickChange(iTickCnt++, iTotalTicks);
                if (iTickCnt >= iTotalTicks) iTotalTicks += 5;
            }

            // After a state change, the next few updates are skipped before any check is made.
            if (waitTicks > 0)
            {
                waitTicks--;
                return;
            }

            switch (ZeroState)
            {
                case GapZeroState.Initialize:
                    if (GapOp == OpId.PW_NOP)
                    {
                        waitTicks = 2;
                        pushState(GapZeroState.TareForce);
                    }
                    break;

                case GapZeroState.TareForce:
                    if (GapOp == OpId.PW_NOP)
                    {
                        waitTicks = 5;
                        pushState(GapZeroState.StartSetForce);
                    }
                    break;

                // Sends the target force for the current pass once, then hands over to SetForce to
                // wait for confirmation.
                case GapZeroState.StartSetForce:
                    double newForce = (double)forceCmd[iPassCnt];
                    doSteadyForce(newForce);
                    pushState(GapZeroState.SetForce);
                    break;

                case GapZeroState.SetForce:
                    if (MotOp == OpId.CNT_FORCE_GAP_GET)
                    {
                        flushQueue();
                        pushState(GapZeroState.HoldZero);
                    }
                    break;

                case GapZeroState.HoldZero:
                    IsMeasure = true;
                    if (checkHold())
                    {
                        GapZero[iPassCnt] = posnQueue.Average();
                        ForceZero[iPassCnt] = forceQueue.Average();
                        flushQueue();
                        // Passes 0 to 3 hold the forces 1, 10, -1 and -10 in turn; after pass 3
                        // the tare step follows.
                        if (iPassCnt < 3)
                        {
                            iPassCnt++;
                            pushState(GapZeroState.StartSetForce);
                        }
                        else
                        {
                            waitTicks = 5;
                            IsMeasure = false;
                            pushState(GapZeroState.TareGap);
                        }
                    }

                    break;

                // Waits for the gap channel to be idle before taring. DoneFloat then resets the
                // pass count to 0 and stops the motor in float mode.
                case GapZeroState.TareGap:
                    if (GapOp == OpId.PW_NOP)
                    {
                        iPassCnt++;
                        waitTicks = 5;
                        doTareGap();
                        pushState(GapZeroState.DoneFloat);
                    }

                    break;
            }
        }

		/// <summary>
		/// Fits passes 0/1 and passes 3/2 separately. Each fit removes clamp spacer compliance
		/// times the force step and extrapolates to zero force; the two compliances and the two
		/// offsets are then averaged. Example with zero spacer compliance: forces 100 and 1100 with
		/// positions 2.0 and 1.0 give comp1 = -1/1000 = -0.001 and offset1 = 1.0 + 0.001*1100 =
		/// 2.1. Here the spacer sign follows PreloadDir only.
		/// </summary>
		protected override bool doTareGap()
		{
            double force = ForceZero[1] - ForceZero[0];
            double compliance = DmaClamp.ClampSpacerCompliance * force;
            double posn = 1000.0 * (GapZero[1] - GapZero[0]);
            double gap = GapZero[1] - GapZero[0] - compliance;
            double comp1 = gap / force;
            double offset1 = GapZero[1] - comp1 * ForceZero[1];

            force = ForceZero[2] - ForceZero[3];
            compliance = DmaClamp.ClampSpacerCompliance * force;
            gap = GapZero[2] - GapZero[3] - compliance;
            double comp2 = gap / force;
            double offset2 = GapZero[3] - comp2 * ForceZero[3];

            double offset = (offset1 + offset2) / 2.0;
            double compliance2 = (comp1 + comp2) / 2.0;
            double spacer = (PreloadDir == Preload.Pull) ? -SpacerThickness : SpacerThickness;
            double gapDelt = offset + spacer * 1000;

            CalculatedCompliance = compliance2;
            CalculatedZeroPosition = gapDelt * .001;

            return doTareGapOffset(gapDelt);
        }

        /// <summary>
        /// Raised on each counted position update, and once when DoZero starts.
        /// </summary>
        public event DMABaseDaemon.TickChange OnTickChange;


        /// <summary>
        /// Resets progress and reports it, stores the clamp, then starts the sequence through
        /// TareMotor.
        /// </summary>
        public bool DoZero(IDmaClamp dmaClamp, double spacerThickness)
        {
            iTickCnt = 0;
            if(OnTickChange != null) OnTickChange(this.iTickCnt, this.iTotalTicks);

            DmaClamp = dmaClamp;
            return TareMotor();
        }
    }
}
