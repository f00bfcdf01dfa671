/*
 * Adapts the generic rheometer run interface to an ARES G2 instrument. Each script-level call is
 * turned into unit conversions, limit checks and commands on the instrument's stage, motor,
 * transducer and temperature controllers. Public methods convert user units to internal units
 * through UnitsHandlerBase and test the result against limits_proxy. They then either set a
 * command field and call DoCmd, or send a packed operation through the database wrapper. Gap moves
 * and absolute motor moves block afterwards, sleeping a fixed delay and then polling the stage or
 * motor state, while step, oscillation and hold commands return as soon as the command is
 * accepted. Features the instrument lacks post a forbidden notice and return false.
 */
#define buildPyProxyAPI

using System;
using System.Diagnostics;
using System.Threading;
using CalroVex.AresLink.Toc09Def;
using CalroVex.Utils.PyThunk;
using CalroVex.Utils.PyThunk.Units;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;

using CalroVex.CommonComponents.General;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.Variables;
using System.Collections.Generic;
using CalroVex.CommonComponents.RheologyGeneral.Pythunk;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk.Units;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2.CmdProxy
{
	/// <summary>
	/// State is limited to the instrument handle, its database wrapper and the limits object;
	/// stage, motor and transducer controllers are fetched again from the instrument on every
	/// access.
	/// </summary>
	public class AresRunProxy : IRheoRunProxy
	{
		ITartInstrument tartInstr;
		ISuperTartDB tart;
		/// <summary>
		/// Timing for the blocking waits, in milliseconds: a 3 s pause before polling starts, a 0.5
		/// s poll interval, and a 60 s ceiling that only the gap wait uses.
		/// </summary>
		const int cmdDelaytime = 3000;
		const int cmdPollTime = 500;
		const int cmdTimeout = 60000;
		/// <summary>
		/// Passed as the distance argument of every gap-rate operation sent by GapMoveRate and
		/// GapMoveForce.
		/// </summary>
		const double maxGapChange = 0.1; // mm/s
		/// <summary>
		/// Default force limit for GapMoveRate.
		/// </summary>
		const double maxGapForce = 18; // N

		/// <summary>
		/// Default rate for GapMoveForce.
		/// </summary>
		const double maxGapRate = 0.1; // mm/s

		public AresRunProxy(ITartInstrument instr)
		{
			tartInstr = instr;
			tart = instr.SuperTart;
			// Every limit check in this class goes through this object, so it is built here before
			// any command can run.
			limits_proxy = new CommonComponents.RheologyGeneral.PyThunk.InstrControlLimits(instr);
		}
		#region control limits
		public IInstrControlLimits limits_proxy { get; private set; }
		#endregion

		#region instrument operations

		public object GetCalibrationForm(string calFormName)
		{
			return tartInstr.TartUI.GetCalibrationForm("does not matter yet");
		}

		public bool Reset()
		{
			// When the offline check returns false, no reset is sent.
			if (InstrControlNotify.PostErrorAbortOffline() == false)
				return false;

			return tartInstr.Reset();
		}

		public RunState InstrumentRunState
		{
			get
			{
				return tartInstr.RunState;
			}
		}

		public string InstrumentRunStateString
		{
			get
			{
				return InstrumentRunState.ToString();
			}
		}

		public bool IsOnline
		{
			get
			{
				return tartInstr.IsOnline;
			}
		}

		#endregion

		#region temperature

		public virtual bool Equilibrate(double waitTime)
		{
			if (InstrControlNotify.PostErrorAbortOffline() == false)
				return false;

			double time = 0;
			// Polls the instrument's equilibrate-wait time once a second until it reaches
			// waitTime; the result only reports whether the instrument is still online afterwards.
			do
			{
				time = tartInstr.SuperTart.TartDic.GetTV(TocDef.TOR_TIMEINDEX_EQUILIBRATE_WAIT).GetFloat();
				System.Threading.Thread.Sleep(1000);
			} while (time < waitTime);

			return IsOnline;
		}

        public virtual bool Equilibrate(double waitTime,TimeUnits timeUnits)
        {
            // Converts to internal time units first, because waitTime is compared directly against
            // the polled value.
            double iUnits = UnitsHandlerBase.ToInternal(waitTime, timeUnits);
            return Equilibrate(iUnits);
        }

        public virtual bool Equilibrate(int waitTime, TimeUnits timeUnits)
        {
            // Cast to double so the int overload shares the same conversion path.
            double iUnits = UnitsHandlerBase.ToInternal((double)waitTime, timeUnits);
            return Equilibrate(iUnits);
        }

		public bool SetIsoTemp(double tempCmd, TemperatureUnits tempUnits)
		{
			return setIsoTemp(UnitsHandlerBase.ToInternal(tempCmd, tempUnits));
		}

		public bool SetIsoTemp(int tempCmd, TemperatureUnits tempUnits)
		{
			return setIsoTemp(UnitsHandlerBase.ToInternal((double)tempCmd, tempUnits));
		}
		#endregion

		#region gap

		public List<string> SignalSet
		{
			get
			{
				// Names follow the order of the instrument's real-time signal GUIDs; a GUID whose
				// variable is not found is skipped, so the list can be shorter than the GUID
				// array.
				List<string> signalSet = new List<string>();
				Guid []data = new AresRealTimeSignalSet().GetSignalSet(tartInstr);

				foreach (Guid guid in data)
				{
					ScalarDefinition def = ScalarManager2.Instance.GetScalarDefinition(guid);
					IVariableDisplay variable = VariablesManager.Instance.FindVariable(def.VariableId);
					if (variable != null)
						signalSet.Add(variable.Name);
				}

				return signalSet;
			}
		}

		public bool GapSet(double gapCmd, GapUnits gapUnits)
		{
			// The limit is checked in internal units after conversion, and a rejected set point
			// sends nothing.
			double gapSetPoint = UnitsHandlerBase.ToInternal(gapCmd, gapUnits);
			if (InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.GapDist, gapSetPoint) == false)
				return false;

			bool bOk = false;
			var cntrl = tartInstr.StageControl;
			// When the stage is busy no command is sent and the result is false; otherwise the
			// result is whether the stage reached GapNoop before the timeout.
			if (IsGapIdle)
			{
				StageCntrl.CommandGap = gapSetPoint;
				if (tartInstr.StageControl.DoCmd(StageCommand.GapSet))
					bOk = waitForGapIdle();
			}

			return bOk;
		}

		public bool GapCommand(GapCmdType gapCmd)
		{
			if (InstrControlNotify.PostErrorAbortOffline() == false)
				return false;

			bool bOk = false;
			// Same busy rule as GapSet; the gap command type is mapped to a stage command first,
			// and any unmapped type becomes GapNoop.
			if (IsGapIdle)
			{
				if (StageCntrl.DoCmd(stageCommandFromGapCmdType(gapCmd)))
					bOk = waitForGapIdle();
			}

			return bOk;
		}

		public bool GapZero()
		{
			return GapCommand(GapCmdType.ZeroGap);
		}

		public bool GapTare()
		{
			return GapCommand(GapCmdType.TareGap);
		}

		public bool GapMoveRate(double rateCmd, double time, double forceLimit = maxGapForce)
		{
			bool bOk = false;
			if (IsGapIdle)
			{
				// The rate is the command and forceLimit caps the force, with maxGapChange sent as
				// the distance and time as the duration.
				if (doGapRate(rateCmd, forceLimit, maxGapChange, time))
					bOk = waitForGapIdle();
			}

			return bOk;
		}

		public bool GapMoveForce(double forceCmd, double time, double maxRate = maxGapRate)
		{
			bool bOk = false;
			if (IsGapIdle)
			{
				// Same operation as GapMoveRate with the roles swapped: maxRate is sent as the
				// rate and forceCmd as the force limit.
				if (doGapRate(maxRate, forceCmd, maxGapChange, time))
					bOk = waitForGapIdle();
			};

			return bOk;
		}

		bool gapHoldForce(double forceCmd)
		{
			// Unlike the moves, this does not wait for the stage; the result is only whether the
			// hold-force command was accepted.
			if (InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.GapForceC, forceCmd) == false)
				return false;

			StageCntrl.CommandForceSet = forceCmd;
			return StageCntrl.DoCmd(StageCommand.GapForce);
		}

		public bool GapHoldForce(double forceCmd, ForceUnits forceUnits)
		{
			return gapHoldForce(UnitsHandlerBase.ToInternal(forceCmd, forceUnits));
		}

		public bool GapStop()
		{
			// Sent without an idle check or a wait, so it can be issued while a move is in
			// progress.
			return StageCntrl.DoCmd(StageCommand.GapStop);
		}

		// maxDistDown,maxDistUp are optional user constraints
		public bool GapAutoTension(bool isTension, double force, double window, double maxDistDown = 0, double maxDistUp = 0, bool setInitial = true, bool returnToWindow = false)
		{
			// Force and window are both checked against the gap-force limit and each distance
			// against the gap-distance limit, including the zero defaults; the first failure
			// returns false before anything is sent.
			if (InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.GapForceC, force) == false)
				return false;
			if (InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.GapForceC, window) == false)
				return false;
			if (InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.GapDist, maxDistDown) == false)
				return false;
			if (InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.GapDist, maxDistUp) == false)
				return false;

			var cntrl = StageCntrl as AresG2StageCntrl;
			// The argument order puts maxDistUp before maxDistDown.
			cntrl.SetMaxDist(0, maxDistUp, maxDistDown);
			// setInitial selects NullYes, otherwise NullNo, and that option value is sent together
			// with the window and force.
			uint options = (uint)(setInitial ? AresG2StageCntrl.GapAutoTensionOptions.NullYes : AresG2StageCntrl.GapAutoTensionOptions.NullNo);
			cntrl.SetWindow(options, window, force);
			return cntrl.DoAutoTension(force: force);
		}

		public bool GapAutoTension(bool isTension, double force, double window, ForceUnits forceUnits, double maxDistDown, double maxDistUp, GapUnits gapUnits, bool setInitial, bool returnToWindow)
		{
			// Force and window are converted with forceUnits and both distances with gapUnits
			// before the internal-unit overload runs its checks.
			return GapAutoTension(isTension, 
				UnitsHandlerBase.ToInternal(force, forceUnits), 
				UnitsHandlerBase.ToInternal(window, forceUnits),
				UnitsHandlerBase.ToInternal(maxDistDown, gapUnits),
				UnitsHandlerBase.ToInternal(maxDistUp, gapUnits),
				setInitial, returnToWindow);
		}
		#endregion

		#region transducer

		public bool TareTransducer(bool bTareFlag = true)
		{
			if (InstrControlNotify.PostErrorAbortOffline() == false)
				return false;

			// The && sends the zero step only if the tare step succeeded: true sends TareBit then
			// Zero, false sends TareOff then UnZero.
			return TransducerCntrl.DoCmd(bTareFlag ? CommonComponents.ResultsHandler.InstrumentGeneral.XDucerCommand.TareBit : XDucerCommand.TareOff)
				&& TransducerCntrl.DoCmd(bTareFlag ? CommonComponents.ResultsHandler.InstrumentGeneral.XDucerCommand.Zero : XDucerCommand.UnZero);
		}

		public bool SetTranducerRange(TransducerRange range)
		{
			if (InstrControlNotify.PostErrorAbortOffline() == false)
				return false;

			// AutoRange is the fallback for any range other than LowTorque or HighTorque.
			var cmdType = CommonComponents.ResultsHandler.InstrumentGeneral.XDucerCommand.AutoRange;
			if (range == TransducerRange.LowTorque)
				cmdType = CommonComponents.ResultsHandler.InstrumentGeneral.XDucerCommand.LowRange;
			else if (range == TransducerRange.HighTorque)
				cmdType = CommonComponents.ResultsHandler.InstrumentGeneral.XDucerCommand.HighRange;

			return TransducerCntrl.DoCmd(cmdType);
		}
		#endregion

		#region motor

		// returns internal units
		public double StrainConstant
		{
			get
			{
				// Read from the motor controller's bucket on every access; getDisplacement relies
				// on it for percent and unitless strain.
				return MotorCntrl.Bucket[RheologyScalarIds.StrainConstant].GetDouble();
			}
		}

		// returns internal units
		public double StressConstant
		{
			get
			{
				return MotorCntrl.Bucket[RheologyScalarIds.StressConstant].GetDouble();
			}
		}

		// returns internal units
		public MotorCmdMode MotorStatus
		{
			get
			{
				// Groups detailed controller states into coarser script modes: TransStress reports
				// ConstTorque like steady torque, Error and Disabled report None, and any state
				// not listed, such as Pending, reports Unknown.
				MotorControlCmd mode = MotorCntrl.MotorCmdStatus;

				switch (mode)
				{
					case MotorControlCmd.Stop:
					case MotorControlCmd.MotorLock:
					case MotorControlCmd.MotorDamped:
						return MotorCmdMode.Stop;
					case MotorControlCmd.CmdAbsPos:
					case MotorControlCmd.CmdZeroPos:
					case MotorControlCmd.ZeroDisplacement:
					case MotorControlCmd.LockHomePos:
					case MotorControlCmd.CmdDisplacement:
						return MotorCmdMode.ConstDispl;
					case MotorControlCmd.TransStrain:
						return MotorCmdMode.TranDispl;
					case MotorControlCmd.TransStress:
						return MotorCmdMode.ConstTorque;
					case MotorControlCmd.StdyRate:
					case MotorControlCmd.RateRamp:
						return MotorCmdMode.ConstRate;
					case MotorControlCmd.StdyTq:
					case MotorControlCmd.StressRamp:
						return MotorCmdMode.ConstTorque;
					case MotorControlCmd.SineStrain:
					case MotorControlCmd.DoManualOsc:
						return MotorCmdMode.OscDispl;
					case MotorControlCmd.SineStress:
						return MotorCmdMode.OscTorque;
					case MotorControlCmd.StrainWave:
					case MotorControlCmd.StressWave:
						return MotorCmdMode.WaveForm;
					case MotorControlCmd.Error:
					case MotorControlCmd.Disabled:
						return MotorCmdMode.None;
				}

				return MotorCmdMode.Unknown;
			}
		}

		public bool TareDisplacement()
		{
			return doMotorCmd(MotorControlCmd.ZeroDisplacement);
		}

		public bool MotorGotoHomePostion()
		{
			return doMotorCmd(MotorControlCmd.CmdZeroPos);
		}

		public bool MotorGotoAlignmentPosition()
		{
			return doMotorCmd(MotorControlCmd.LockHomePos);
		}

		public bool MotorStop(bool lockMotor)
		{
			return doMotorCmd(lockMotor ? MotorControlCmd.MotorLock : MotorControlCmd.Stop);
		}
		#region angular

		// displUnits is one of DisplacementUnits.Unitless, DisplacementUnits.Radians, DisplacementUnits.Percent
		public bool MotorGotoStrain(double positionCmd, DisplacementUnits displUnits)
		{
			// Converted to internal displacement first, so the relative-position limit is checked
			// in the same units the motor receives.
			double internalDisp = getDisplacement(positionCmd, displUnits);
			if (InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.MotorPosRel, internalDisp) == false)
				return false;

			return MotorGotoPosition(internalDisp);
		}

		// positionCmd in radians
		public bool MotorGotoPosition(double positionCmd)
		{
			if (tartInstr.IsRSADMA)
				positionCmd *= 0.001;	// convert from mm to meters

			MotorCntrl.PosCmd = positionCmd;
			// Unlike MotorStepPosition, an absolute move blocks until MotorStatus maps to Stop.
			if (doMotorCmd(MotorControlCmd.CmdAbsPos))
				return waitForMotorIdle();

			return false;
		}

		public bool MotorStepPosition(double positionCmd)
		{
			if (tartInstr.IsRSADMA)
				positionCmd *= 0.001;	// convert from mm to meters

			MotorCntrl.PosCmd = positionCmd;
			// Sends the position as a transient step and returns without waiting.
			return doMotorCmd(MotorControlCmd.TransStrain);
		}

		// displUnits is one of DisplacementUnits.Unitless, DisplacementUnits.Radians, DisplacementUnits.Percent
		public bool MotorStepStrain(double strainCmd, DisplacementUnits displUnits)
		{
			// The displacement is converted before the unit rules are checked, and instrument
			// types not listed below accept every unit.
			double internalDisp = getDisplacement(strainCmd, displUnits);
            switch (tartInstr.InstrumentType)
            {
                case InstrumentType.RSAG2:
                    // RSAG2 rejects Degrees and Meters, and the two DMA variants reject Unitless.
                    if (displUnits == DisplacementUnits.Degrees || displUnits == DisplacementUnits.Meters)
                    {
                        InstrControlNotify.PostForbiddenAbort();
                        return false;
                    }
                    break;

                case InstrumentType.RSAG2TorsionDMA:
                case InstrumentType.RSAG2FTDMA:
                    if (displUnits == DisplacementUnits.Unitless)
                    {
                        InstrControlNotify.PostForbiddenAbort();
                        return false;
                    }
                    break;
            }

			return MotorStepPosition(internalDisp);
		}

		public bool MotorStepTorque(double torqueCmd)
		{
            // Stepping torque is always refused, so MotorStepStress also always returns false.
            InstrControlNotify.PostForbiddenAbort();
			return false;
		}
		// stressUnits is one of CreepUnits.NewtonMeters, CreepUnits.GCM2, CreepUnits.PoundForceInches
		public bool MotorStepStress(double stressCmd, CreepUnits creepUnits)
		{
			double internalTq = getTorque(stressCmd, creepUnits);
			return MotorStepTorque(internalTq);
		}

		// rateCmd in radians/second
		public bool MotorStepRate(double rateCmd)
		{
			// The scaling happens before the velocity limit check, so on RSA DMA instruments the
			// limit is compared with the scaled rate.
			if (tartInstr.IsRSADMA)
				rateCmd *= 0.001;	// convert from mm to meters

			if (InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.MotorVelo, rateCmd) == false)
				return false;

			MotorCntrl.VelCmd = rateCmd;
			return doMotorCmd(MotorControlCmd.StdyRate);
		}

		// rateUnits is one of AngularVelocityUnitsRadiansPerSecond, DisplacementUnits.RPM
		public bool MotorStepShearRate(double shearRateCmd, AngularVelocityUnits rateUnits)
		{
			double rateCmd = 0;
			// RPM multiplies by 2π/60 and Hz multiplies by 2π, for example 1 Hz becomes
			// 6.283 rad/s. Any other unit passes through unchanged.
			if (rateUnits == AngularVelocityUnits.RPM)
				rateCmd = shearRateCmd * 2.0 * Math.PI / 60.0;
			else if (rateUnits == AngularVelocityUnits.HzUnits)
				rateCmd = 2.0 * Math.PI * shearRateCmd;
			else
				rateCmd = shearRateCmd;

			return MotorStepRate(rateCmd);
		}

		// freq in Hz, displacementCmd in radians
		public bool MotorOscDisplacement(double frequency, double displacementCmd)
		{
			if (tartInstr.IsRSADMA)
				displacementCmd *= 0.001;	// convert from mm to meters

			// Frequency and amplitude are written to the controller before the sine-strain command
			// that uses them, and the call returns without waiting.
			MotorCntrl.FreqCmd = frequency;
			MotorCntrl.MagCmd = displacementCmd;

			return doMotorCmd(MotorControlCmd.SineStrain);
		}

		// frequency in freqUnits, amplitude in displUnits
		public bool MotorOscStrain(double frequency, FrequencyUnits freqUnits, double strain, DisplacementUnits displUnits)
		{
			// Both values are converted to internal units; the amplitude goes through
			// getDisplacement, so percent and unitless strain depend on StrainConstant.
			double freq = UnitsHandlerBase.ToInternal(frequency, freqUnits);
			double internalDisp = getDisplacement(strain, displUnits);

			return MotorOscDisplacement(freq, internalDisp);
		}

		// torqueCmd in N-m
		public bool MotorOscTorque(double frequency, double torqueCmd)
		{
			return false;
		}
		// stressCmd in Pa
		public bool MotorOscStress(double frequency, double stressCmd)
		{
			// Stress becomes torque by dividing by StressConstant; for example, 100 Pa with a
			// constant of 50 gives 2.
			return MotorOscTorque(frequency, stressCmd / StressConstant);
		}

		public bool MotorTareDisplacement()
		{
			// Sends the same command as TareDisplacement.
			return doMotorCmd(MotorControlCmd.ZeroDisplacement);
		}

		public bool SaveInstrumentSettings(string fileName)
		{
			// Returning true so that the script doesn't fail.
			return true;
		}

		public bool LoadInstrumentSettings(string fileName)
		{
			// Returning true so that the script doesn't fail.
			return true;
		}

		/// <summary>
		/// Smart swap is reported as absent, and the setter ignores its value.
		/// </summary>
		public bool SmartSwapEnabled { get { return false; } set{} }
		public bool SupportsSmartSwap { get { return false; } }
		public bool SetSmartSwap(bool bEnable)
		{
			// A request to disable posts no notice; both requests return false.
			if (bEnable)
				InstrControlNotify.PostForbiddenAbort();

			return false;
		}

		/// <summary>
		/// Waits for waitTime seconds.
		/// </summary>
		public void Soak(double waitTime)
		{
			soakSeconds(waitTime);
		}

		/// <summary>
		/// Waits for waitTime in the given time units.
		/// </summary>
		public void Soak(double waitTime, TimeUnits timeUnits)
		{
			soakSeconds(UnitsHandlerBase.ToInternal(waitTime, timeUnits));
		}

		/// <summary>
		/// Converts seconds to milliseconds with truncation, so 1.2345 s sleeps 1234 ms.
		/// </summary>
		void soakSeconds(double seconds)
		{
			// Zero, negative and NaN waits return at once.
			if (seconds > 0.0)
				Thread.Sleep((int)(1000.0 * seconds));
		}

		public bool SetTransducerRange(TransducerRange range)
		{
			// Forwards to SetTranducerRange, so both names share the offline check and the range
			// mapping.
			return SetTranducerRange(range);
		}

		// The instrument features below are not on the ARES G2: each posts the forbidden notice
		// and reports failure.
		public bool SetTransducerMode(TransducerMode mode) { return notSupported(); }
		public bool SetAutoTension(double force, double sensitivity, double maxUp, double maxDown, int options) { return notSupported(); }
		public bool SetAutoTension(double force, double sensitivity = double.NaN) { return notSupported(); }
		public bool SetStandbyTemperature(double temperature, TemperatureUnits units) { return notSupported(); }
		public bool SetCoolerOn() { return notSupported(); }
		public bool SetCoolerOff() { return notSupported(); }
		public bool EventOneOn() { return notSupported(); }
		public bool EventOneOff() { return notSupported(); }
		public bool EventTwoOn() { return notSupported(); }
		public bool EventTwoOff() { return notSupported(); }
		public bool AirCoolOn() { return notSupported(); }
		public bool AirCoolOff() { return notSupported(); }
		public bool OpenLid() { return notSupported(); }
		public bool CloseLid() { return notSupported(); }
		public bool AutosamplerReset() { return notSupported(); }
		public bool UnloadSample() { return notSupported(); }
		public bool UnloadReference() { return notSupported(); }

		bool notSupported()
		{
			InstrControlNotify.PostForbiddenAbort();
			return false;
		}
		#endregion
		#endregion

		/// <summary>
		/// Fetched from the instrument on each access rather than cached.
		/// </summary>
		IStageControl StageCntrl
		{
			get
			{
				return tartInstr.StageControl;
			}
		}

		AresG2MotorControl MotorCntrl
		{
			get
			{
				// The as cast yields null when the instrument's motor control is some other type.
				return tartInstr.MotorControl as AresG2MotorControl;
			}
		}

		AresG2TransducerControl TransducerCntrl
		{
			get
			{
				return tartInstr.TransducerControl as AresG2TransducerControl;
			}
		}

		/// <summary>
		/// Maps script gap commands onto stage commands; CycleGap maps to GapTranclude, and any
		/// value not listed maps to GapNoop.
		/// </summary>
		StageCommand stageCommandFromGapCmdType(GapCmdType gapCmd)
		{
			switch (gapCmd)
			{
				case GapCmdType.JogDown:
					return StageCommand.GapJogDown;

				case GapCmdType.JogUp:
					return StageCommand.GapJogUp;

				case GapCmdType.ZeroGap:
					return StageCommand.GapZero;

				case GapCmdType.TareGap:
					return StageCommand.GapTare;

				case GapCmdType.CycleGap:
					return StageCommand.GapTranclude;

				case GapCmdType.GapStop:
					return StageCommand.GapStop;
			}

			return StageCommand.GapNoop;
		}

		bool waitForGapIdle()
		{
			// The opening pause lets the stage leave GapNoop after the command; polling at once
			// could read the pre-command idle state and return early.
			Thread.Sleep(cmdDelaytime);
			Stopwatch sw = new Stopwatch();
			sw.Start();
			// Polls every cmdPollTime until GapNoop or cmdTimeout, then reports whether GapNoop
			// was reached, so a timeout yields false; GapForce counts as idle in IsGapIdle but not
			// here.
			while (StageCntrl.GapState != StageCommand.GapNoop    // something bad likely happened in the script
				&& sw.ElapsedMilliseconds < cmdTimeout)
			{
				System.Threading.Thread.Sleep(cmdPollTime);
			}
			sw.Stop();

			return StageCntrl.GapState == StageCommand.GapNoop;
		}

		bool doGapRate(double rate, double force, double distance, double time)
		{
			// Packs rate, force, distance and time into one GapRate operation and returns whether
			// the wait on the new-op index succeeded.
			tart.SetCmdOp(ISLCode.BaseOp.OpId.GapRate, AresG2StageCntrl.gapRate(12u, rate, force, distance, time));
			return tart.WaitTx(TDEF_SERVER_CMD.STAGE_OP_INDEX.NEW_OP);
		}

		bool doMotorCmd(MotorControlCmd cmd)
		{
			if (InstrControlNotify.PostErrorAbortOffline() == false)
				return false;

			// Setting Pending first makes MotorStatus report Unknown rather than Stop until the
			// controller updates it, so waitForMotorIdle does not see a Stop left over from an
			// earlier command.
			MotorCntrl.MotorCmdStatus = MotorControlCmd.Pending;
			return MotorCntrl.DoCmd(cmd);
		}

		bool waitForMotorIdle()
		{
			// Pauses like the gap wait, then polls every cmdPollTime until MotorStatus maps to
			// Stop; the loop exits only on Stop.
			Thread.Sleep(cmdDelaytime);
			Stopwatch sw = new Stopwatch();
			sw.Start();
			do
			{
				System.Threading.Thread.Sleep(cmdPollTime);
			} while (MotorStatus != MotorCmdMode.Stop);
			sw.Stop();

			return MotorStatus == MotorCmdMode.Stop;
		}

		bool setIsoTemp(double tempCmd)
		{
			if (InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.Temperature, tempCmd) == false)
				return false;

			// The set point is written before the isothermal command that uses it, and the fixed 2
			// s pause runs whatever DoCmd returned.
			tartInstr.TempControl.SetPtCmd = tempCmd;
			bool bOk = tartInstr.TempControl.DoCmd(TempControlCmd.IsoTherm);
			Thread.Sleep(2000);
			return bOk;
		}

		// displUnits is one of DisplacementUnits.Unitless, DisplacementUnits.Radians, DisplacementUnits.Percent, DisplacementUnits.Meters
		double getDisplacement(double x, DisplacementUnits displUnits)
		{
			// Percent and unitless strain are divided by StrainConstant, so 5 percent with a
			// constant of 0.5 gives 0.01 × 5 / 0.5 = 0.1; Meters multiplies by 0.001, and Radians
			// or any other unit, such as Degrees, passes through unchanged.
			switch (displUnits)
			{
				case DisplacementUnits.Meters:
					return 0.001 * x;

				case DisplacementUnits.Radians:
					return x;

				case DisplacementUnits.Percent:
					return 0.01 * x / StrainConstant;

				case DisplacementUnits.Unitless:
					return x / StrainConstant;
				default:
					break;
			}

			return x;
		}

		// torqueCmd in Newton-meter, internal units
		// stressUnits is one of CreepUnits.NewtonMeters, CreepUnits.GCM2, CreepUnits.PoundForceInches
		// internal torqueUnits is N-m
		double getTorque(double x, CreepUnits creepUnits)
		{
			// Delegates to UnitsHelpers with the current StressConstant, which stress-based units
			// need for the conversion.
			return UnitsHelpers.GetTorque(x, StressConstant, creepUnits);
		}

		bool IsGapIdle
		{
			get
			{
				// A stage holding force counts as idle, so gap moves may start while a force hold
				// is active.
				return StageCntrl.GapState == StageCommand.GapNoop
					|| StageCntrl.GapState == StageCommand.GapForce;
			}
		}
	}

}
