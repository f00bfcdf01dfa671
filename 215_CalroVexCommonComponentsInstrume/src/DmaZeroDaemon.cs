/*
 * Runs a gap-zeroing sequence as a state machine that advances once per motor-position change
 * event. DoZero arms it from Idle, and each later tick moves through an initial offset, a hold, a
 * force tare and a gap-rate approach to touch. It then does two steady-force passes that average
 * position and force, tares the gap, backs off and soft-locks. waitTicks skips events between
 * steps, and a gap operation going idle during the force stages aborts the run.
 */
using System.Linq;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.ISLCode;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using BaseOp = CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	public class DMAZeroDaemon : DMABaseDaemon, IDmaZeroDaemon
	{
		private const double maxDist = 1.0;
		private const double maxTime = 100.0;
		private const double touchForce = 1.0;
		private const double offsetRate = 0.0001;
		/// <summary>
		/// Used as the approach rate in StartGapRate; adjustable through MaxRate.
		/// </summary>
		private double maxRate = 0.0005;
		/// <summary>
		/// Taken from the clamp when a run starts and applied by doGotoBackOff.
		/// </summary>
		private double backOffPosn = 0;

        public event TickChange OnTickChange;

		public DMAZeroDaemon(ISuperTartDB superTart) : base(superTart) 
		{ 
			// NaN marks both results as not yet computed.
			CalculatedCompliance = CalculatedZeroPosition = double.NaN;
            // Initial progress total; onMotPositChng raises it as ticks run past it.
            iTotalTicks = 120;	
        }
		
		public double MaxRate
		{
			get { return maxRate; }
			set { maxRate = value; }
		}

        /// <summary>
        /// Counters reset and the progress event fires even when busy; only from Idle are clamp
        /// settings loaded and the sequence started, returning true.
        /// </summary>
        public bool DoZero(IDmaClamp dmaClamp, double spacerThickness)
        {
			DmaClamp = dmaClamp;
			iPassCnt = 0;
            iTickCnt = 0;
            OnTickChange?.Invoke(iTickCnt, iTotalTicks);
            if (ZeroState == GapZeroState.Idle)
            {
                backOffPosn = dmaClamp.BackoffDistance;
                PreloadDir = dmaClamp.PreloadDir;
                // For cantilever rotation the motor direction overrides the clamp preload:
                // Positive gives Push, anything else Pull.
                if (dmaClamp.GeomType == SimpleStepGeomType.CantileverRotation)
                    PreloadDir = dmaClamp.ClampMotorDirection == MotorDirectionOverride.Positive ? Preload.Push : Preload.Pull;
                SpacerThickness = spacerThickness;
				pushState(GapZeroState.Initialize);
                return true;
            }
            else return false;
        }
		protected override void onMotPositChng(ITartWrap tw, TocDef tdChng)
		{
            if (OnTickChange != null)
            {
                // Post-increment reports the count before this tick, so the first event reports 0
                // of 120.
                OnTickChange.Invoke(iTickCnt++, iTotalTicks);
                if(iTickCnt >= iTotalTicks)
                {
                    // When the count reaches the total, the total grows by 5, e.g. tick 120 makes
                    // it 125, so progress keeps moving while the sequence runs.
                    iTotalTicks = iTotalTicks + 5;
                }
            }

			// Delays are counted in events, and no state work happens while counting down.
			if (waitTicks > 0) { waitTicks--; return; }
			switch (ZeroState)
			{
				case GapZeroState.Initialize: 
					// If a gap operation is still running, the state stays Initialize and is
					// retried next tick.
					if (SkipInitialOffset)	{ waitTicks = 5;	pushState(GapZeroState.HoldPosn); }
					else if (GapOp == BaseOp.OpId.idle)
					{ doSteadyRate(PreloadDir == Preload.Push ? offsetRate : -offsetRate); waitTicks = 10;	pushState(GapZeroState.HoldPosn); }
					break;
				case GapZeroState.HoldPosn:
					doMotorStop(DMAMotorMode.Soft);
					waitTicks = 5;
					pushState(GapZeroState.TareForce);
					break;
				case GapZeroState.TareForce: 	
					if(MotOp == BaseOp.OpId.idle) { waitTicks = 5;	pushState(GapZeroState.StartGapRate); }
					break;
				case GapZeroState.StartGapRate:
					if (GapOp == BaseOp.OpId.idle)
					{
						doGapRate(maxRate, touchForce, touchForce, maxTime);
						waitTicks = 5;
                        pushState(GapZeroState.GapRate);
					}
					break;	
				case GapZeroState.GapRate:		// hold on gap rate until gap op ends
					if (GapOp == BaseOp.OpId.idle)
					{ waitTicks = 1; pushState(GapZeroState.StartSetForce); ; }
					break;
				case GapZeroState.StartSetForce:
					// Pass 0 and pass 1 each use their own entry in forceCmd.
					var sf = forceCmd[iPassCnt];
					doSteadyForce(sf);
					pushState(GapZeroState.SetForce);
					break;
				case GapZeroState.SetForce:
					// Samples collected before steady force took hold are discarded.
					if (MotOp == BaseOp.OpId.steadyForce)	{ flushQueue();		pushState(GapZeroState.HoldZero);	}
					break;
				case GapZeroState.HoldZero:
					IsMeasure = true;
					if (checkHold())
					{
						// Each pass stores the averages of the position and force samples gathered
						// while holding.
						GapZero[iPassCnt] = posnQueue.Average();
						ForceZero[iPassCnt] = forceQueue.Average();
						flushQueue();
                        if (iPassCnt == 0)
                        {
                            iPassCnt = 1; pushState(GapZeroState.StartSetForce);
                        }
						else
						{
							// After the second pass the motor is stopped softly, and the stop-mode
							// transfer is awaited before taring.
							tart.SetCmdOp(BaseOp.OpId.motorStop,new UVar((uint)MotorStopMode.soft));
							tart.WaitTx(TocDef.CMD0_STOP_MODE);
							waitTicks = 1;
							IsMeasure = false;
							pushState(GapZeroState.TareGap);
						}
					}
					break;
                case GapZeroState.TareGap:
                    if (GapOp == BaseOp.OpId.idle)
					{ iPassCnt = 2; pushState(GapZeroState.BackOff); waitTicks = 5; doTareGap(); }
					break;
				case GapZeroState.BackOff:
					if (GapOp == BaseOp.OpId.idle)
					{ waitTicks = 5; pushState(GapZeroState.SoftLock); doGotoBackOff(); }
					break;
				case GapZeroState.SoftLock:
					if (GapOp == BaseOp.OpId.idle) { doMotorStop(DMAMotorMode.Soft); pushState(GapZeroState.Done); }
					break;
			}
		}
		
		protected override void onGapOpChng(ITartWrap tw, TocDef tdChng)	
		{
			// A gap operation ending while force is being set or held means the hold was
			// interrupted, so the run aborts.
			if (GapOp == BaseOp.OpId.idle && 
				(ZeroState == GapZeroState.SetForce ||
				  ZeroState == GapZeroState.HoldZero))	pushState(GapZeroState.Abort);
		}

		protected bool doGotoBackOff()
		{
			// Example: zero 2.0 and backoff 0.5 give 1.5 for Pull and 2.5 for Push.
			double bp = CalculatedZeroPosition + (PreloadDir == Preload.Pull ? -backOffPosn : backOffPosn);
			return doAbsPos(bp);
		}
	}
}
