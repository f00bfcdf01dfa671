using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

using Resources = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
	/// <summary>	Handles the runtrail aspect of gap tracking. </summary>
	///
	internal class ForceTrackingHandler : IRunTrailItem
    {
		/// <summary>
		/// Relative error (1%) between expected and measured normal force below which the commanded
		/// force is left alone.
		/// </summary>
		private const double AutoTensionTolerance = 0.01;

		/// <summary>	Gets or sets the instrument. </summary>
		///
		/// <value>	The instrument. </value>
		///
		private ArInstrument Instrument { get; set; }

		/// <summary>	Gets or sets the tension or compression. </summary>
		///
		/// <value>	The tension or compression. </value>
		///
		private TensionOrCompression TensionOrCompression { get; set; }

		/// <summary>	Gets or sets the force factor. </summary>
		///
		/// <value>	The force factor. Value will be 1 plus the % of change that is allowed</value>
		///
		private double ForceFactor { get; set; }

		/// <summary>	Gets or sets the minimum force.  This will be
		///   added to the AutoTension value with the Force Factor being at least TAVarConstants.MinTensionFactor.</summary>
		///
		/// <value>	The minimum force. Value will be 0 if disabled or the Min Force Amount (always non zero) if enabled</value>
		///
		private double MinForce { get; set; }

		/// <summary>	Gets or sets the force to use with auto tension. </summary>
		///
		/// <value>	The force to use. </value>
		///
		private double CommandedForce { get; set; }

		/// <summary>	Gets or sets the auto tension timeout. </summary>
		///
		/// <value>	The auto tension timeout. </value>
		///
		private double AutoTensionTimeout { get; set; }

		/// <summary>	Gets or sets the tolerance that we wait before considering gap static. and the gap must change less than this amount to set gap monitor. </summary>
		///
		/// <value>	The tolerance. </value>
		///
		public double Tolerance { get; private set; }

		/// <summary>	Gets or sets If true the force control variables are to be set to their ArticulationSet values at start of step. </summary>
		///
		/// <value>	The flag to set initial value. </value>
		///
		private int SetInitialValue { get; set; }

		/// <summary>	Gets the gap change limit down. </summary>
		///
		/// <value>	The gap change limit down. </value>
		///
		public double GapChangeLimitDown { get; private set; }

		/// <summary>	Gets the gap change limit up. </summary>
		///
		/// <value>	The gap change limit up. </value>
		///
		public double GapChangeLimitUp { get; private set; }

		/// <summary>	Gets or sets the type of the control normal force mode. </summary>
		///
		/// <value>	The type of the control normal force mode. </value>
		///
		private AutoTensionMode ControlNormalForceMode { get; set; }

		/// <summary>	Gets or sets the point number. </summary>
		///
		/// <value>	The point number. </value>
		///
		private int PointNumber { get; set; }

		/// <summary>	Gets or sets the first point in step.  Used to only apply the normal force (or compression) 
		///			internally commanded value to the normal force setting on the first point of the 
		///			current running step.  It is set on the exit to IRunTrailItem::AfterLastPoint.  
		///			
		///		</summary>
		///
		/// <value>	true if first point in step, false if not. </value>
		///
		private bool FirstPointInStep { get; set; }

		/// <summary>	Gets or sets the start of step gap position.  This is the true gap value at StepPosition </summary>
		/// 
		/// <value>	The initial gap. </value>
		///
		private double GapAtStepStart { get; set; }


		/// <summary>	Initializes a new instance of the ForceTrackingHandler class. </summary>
		///
		/// <param name="step">	The step that contains most of the force tracking options. </param>
		///
		public ForceTrackingHandler(ConditioningOptionsStep step)
		{
			// Settings are copied once from the step, so later edits to the step do not reach this
			// handler.
			this.Instrument = step.Instrument;
			this.ForceTrackingEnabled = step.ForceTrackingEnabled;
			this.TensionOrCompression = step.TensionOrCompression;
			// Stored as a multiplier, for example a 5% factor gives 0.05 + 1.0 = 1.05.
			this.ForceFactor = step.GetParameter(RheologyScalarIds.ProcedureMinAutoTensionFactor)/100.0 + 1.0;
			this.MinForce = step.GetParameter(RheologyScalarIds.ProcedureMinForceAutoTension);
			this.CommandedForce = step.NormalForce;
			this.AutoTensionTimeout = step.AutoTensionTimeout;
			this.Tolerance = step.Tolerance;
			this.SetInitialValue = step.SetInitialValue;
			this.GapChangeLimitDown = step.GapChangeLimitDown;
			this.GapChangeLimitUp = step.GapChangeLimitUp;
			this.ControlNormalForceMode = step.ControlNormalForceMode;
		}

		#region Public Accessor

		/// <summary>	Gets a value indicating whether Force tracking is enabled or not.</summary>
		///
		/// <value>	true if gap tracking is enabled, false if not. </value>
		///
		public bool ForceTrackingEnabled { get; set; }

		/// <summary>Gets the Gap value that was used when CompleteStatic was achieved
		/// to be used in Gap Tracking. </summary>
		///
		/// <value>	The gap value passed to the Gap Monitor command. </value>
		///
		public double InitialGap { get; private set; }

		/// <summary>	Store initial gap. </summary>
		///
		public void StoreInitialGap()
		{
			ActualCommsError statusCode;
			// A failed read is ignored and leaves InitialGap as NaN, which disables the
			// CheckAutoTension update.
			this.InitialGap = this.ReadGap(out statusCode);
			this.GapAtStepStart = this.InitialGap;
 		}
		#endregion

		#region Interface methods

		/// <summary>	Called after the DataConfigure and GapControl have been sent after the point message and before the data collection starts.</summary>
		///
		/// <param name="step">	The step. </param>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		public ActualCommsError BeforePoint(ProcedureStep step)
		{
			ActualCommsError status = ActualCommsError.NoError;

			// The force command here is sent only on the very first point or the first point after
			// a step change. Later points update it from AfterPoint.
			if ((this.PointNumber == 0) || this.FirstPointInStep)
			{
				// CommandedForce becomes NaN once a gap limit was reached, and from then on no
				// force command is sent.
				if (!double.IsNaN(this.CommandedForce))
				{
					// on point changes don't update if reading gap fails
					double gapChangeLimitUp;
					double gapChangeLimitDown;
					status = this.GetGapChangeLimits(out gapChangeLimitDown, out gapChangeLimitUp);
					if (status.IsNoError)
					{
						status = this.Instrument.GapControlBackground.SendNormalForceControl(AutoTensionMode.SetNewForce,
							this.TensionOrCompression,
							this.CommandedForce,
							this.AutoTensionTimeout,
							gapChangeLimitDown,
							gapChangeLimitUp,
							ArGapControl.MakeControlNormalForceOptions((int)ControlNormalForceSetInitialValue.DoNotSetInitialValue, (int)NonOscCycleSync.None, true, false),
							CommsRequestFlags.Immediate);
					}
				}
				this.FirstPointInStep = false;
			}
			// Before message has to catch this because it is not sent anywhere else
			if (status.IsNoError)
			{
				// The status text is shown only while waiting. The previous display flags are
				// restored even if the wait throws.
				if (this.AutoTensionTimeout > 0)
				{
					StatusControlDisplayItems oldStatusDisplay = step.StatusDisplay;
					try
					{
						step.StatusText1 = Resources.WaitingForNormalForce;
						step.StatusDisplay |= StatusControlDisplayItems.Text1;

						status = this.WaitNormalForce();
					}
					finally
					{
						step.StatusDisplay = oldStatusDisplay;
					}
				}
			}
			return status;
		}

		/// <summary>	Called after the point has completed normally.</summary>
		///
		/// <param name="step">	The step. </param>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		public ActualCommsError AfterPoint(ProcedureStep step)
		{
			step.StatusText1 = Resources.WaitingForNormalForce;
			StatusControlDisplayItems oldStatusDisplay = step.StatusDisplay;
			ActualCommsError ret;
			try
			{
				step.StatusDisplay |= StatusControlDisplayItems.Text1;

				// The point counter is advanced even when the tracking or constant-force action
				// fails.
				ret = this.ForceTrackingEnabled ? this.AfterPointForceTracking(step) : this.AfterPointConstantForce();
			}
			finally
			{
				step.StatusDisplay = oldStatusDisplay;
			}
			++this.PointNumber;
			return ret;
		}

		/// <summary>	Called after the last point in a step, and after data has stopped being collected but before the 
		///			next step is run for conditioning.</summary>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		public ActualCommsError AfterLastPoint()
		{
			ActualCommsError status = ActualCommsError.NoError;
			if (!double.IsNaN(this.CommandedForce))
			{
				// on point changes don't update if reading gap fails
				double gapChangeLimitup;
				double gapChangeLimitDown;
				status = this.GetGapChangeLimits(out gapChangeLimitDown, out gapChangeLimitup);
				if (status.IsNoError)
				{
					// Re-arms control with the configured mode, tolerance and initial-value
					// option, unlike per-point updates. It is queued with sampled data rather than
					// sent immediately.
					status = this.Instrument.GapControlBackground.SendNormalForceControl(this.ControlNormalForceMode,
						this.TensionOrCompression,
						this.CommandedForce,
						this.Tolerance,
						gapChangeLimitDown,
						gapChangeLimitup,
						ArGapControl.MakeControlNormalForceOptions(this.SetInitialValue, (int)NonOscCycleSync.None, false, false),
						CommsRequestFlags.SampleData);
				}
			}
			// Makes the next BeforePoint resend the force for the new step.
			this.FirstPointInStep = true;
			return status;
		}
		/// <summary>	Gets the type of the procedure. </summary>
		///
		/// <value>	The type of the procedure. </value>
		///
		public ProcedureType ProcedureType
		{
			get { return ProcedureType.TAForceTracking; }
		}

		/// <summary>	Gets the type of the ramp. </summary>
		///
		/// <value>	The type of the ramp. </value>
		///
		public int RampType
		{
			get { return 8; /*NormalForce*/ }
		}

		/// <summary>	Gets the type of the accessory. </summary>
		///
		/// <value>	The type of the accessory. </value>
		///
		public int AccessoryType
		{
			get { return -1; }
		}

		/// <summary>	Gets or sets a value indicating whether this object is enabled. </summary>
		///
		/// <value>	true if enabled, false if not. </value>
		///
		public bool Enabled {get;set;}

		/// <summary>	Adds the variables if required. </summary>
		///
		/// <param name="zone">Results zone to create variables.</param>
		/// <param name="procedureStep">The procedure it is attached to</param>
		///
		/// <returns>True if anything was updated.</returns>
		///
		public bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep)
		{
			bool modified = false;

			// GapAtStepStart is NaN if the gap read failed, in which case neither the scalar nor
			// the variable is added.
			if (!double.IsNaN(this.GapAtStepStart))
			{
				zone.ScalarPool[ScalarIds.GapAtStart].SetValue(this.GapAtStepStart);

				if (!zone.Matrix.ContainsVariable(VariableConstants.GapAtTestStart))
				{
					zone.Matrix.AddVariable(VariableConstants.GapAtTestStart);
					modified = true;
				}
			}
			return modified;
		}

		/// <summary>	Gets the additional data configuration variables. </summary>
		///
		/// <param name="dataFlags">	The data flags. </param>
		/// <param name="step">The ProcedureStep that will use the result.</param>
		///
		/// <returns> The additional data configuration variables. </returns>
		///
		public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
		{
			return new List<DataConfigurationToVariable> { };
		}

		/// <summary>	Called when [step]. </summary>
		/// <param name="step">The ProcedureStep that will use the result.</param>
		/// <returns> The ActualCommsError value. </returns>
		/// 
		public ActualCommsError BeforeStep(ProcedureStep step)
		{
			// Steps without data collection keep the previous start gap and do no gap read.
			if (step is ProcedureNoDataStep)
			{
				return ActualCommsError.NoError;
			}

			ActualCommsError status;

			// A failed read stores NaN in every results zone and returns the comms error.
			this.GapAtStepStart = this.ReadGap(out status);

			for (int resultIndex = 0; resultIndex < step.ResultsCount; resultIndex++)
			{
				IResultsZone zone = step.GetResultsZone(resultIndex);
				zone.ScalarPool[ScalarIds.GapAtStart].SetValue(GapAtStepStart);
			}

			return status;
		}

		/// <summary>	Afters the step. </summary>
		/// <param name="step">The ProcedureStep that will use the result.</param>
		/// <returns> The ActualCommsError value. </returns>
		/// 
		public ActualCommsError AfterStep(ProcedureStep step)
		{
			return ActualCommsError.NoError;
		}

		/// <summary>	Called after the last step of the experiment has run as another way to get a finish event. </summary>
		///
		/// <param name="procedure">	The procedure. </param>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		public ActualCommsError AfterExperiement(IProcedure procedure)
		{
			return ActualCommsError.NoError;
		}

		#endregion  //Interface methods

		/// <summary>	Stores the results in a results matrix. </summary>
		///
		/// <param name="results">	The results matrix. </param>
		/// <param name="index">	Zero-based index of the results. </param>
		///
		internal void StoreResults(ResultsMatrix results, int index)
		{
			if ((results != null) && (results.Zone != null) && (results.Zone.ScalarPool != null))
			{
				// Writes NaN when the zone has no start-gap scalar, so every row gets a value.
				double gapAtStart =
					results.Zone.ScalarPool.ContainsScalar(ScalarIds.GapAtStart) ? results.Zone.ScalarPool[ScalarIds.GapAtStart].GetDouble() : double.NaN;
				results.SetValue(VariableConstants.GapAtTestStart, index, gapAtStart, FromExperiment.No);
			}
		}

		/// <summary>	Executes the after point operation for each data point.  If enabled reads instrument
		///			Force and adjusts the Commanded Normal Force to account for thermal expansion and
		///			in/out movement.
		///			
		///		</summary>
		///
		/// <exception cref="CommsException">	Thrown when a Comms error condition occurs. </exception>
		///
		/// <param name="step">	The step. </param>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		private ActualCommsError AfterPointForceTracking(ProcedureStep step)
		{
			// CheckAutoTension may change CommandedForce, including setting it to NaN, before the
			// branch below reads it.
			ActualCommsError status = this.CheckAutoTension(step);

			if (status.IsNoError)
			{
				// on point changes don't update if reading gap fails
				if (!double.IsNaN(this.CommandedForce))
				{
					double gapChangeLimitup;
					double gapChangeLimitDown;
					status = this.GetGapChangeLimits(out gapChangeLimitDown, out gapChangeLimitup);
					if (status.IsNoError)
					{

						status = this.Instrument.GapControlBackground.SendNormalForceControl(AutoTensionMode.SetNewForce,
							this.TensionOrCompression,
							this.CommandedForce,
							this.AutoTensionTimeout,
							gapChangeLimitDown,
							gapChangeLimitup,
							ArGapControl.MakeControlNormalForceOptions((int)ControlNormalForceSetInitialValue.DoNotSetInitialValue, (int)NonOscCycleSync.None, true, false),
							CommsRequestFlags.Immediate);
						if (status.IsNoError)
						{
							status = this.WaitNormalForce();
						}
					}
				}
				else
				{
					//  for CSR applications where we want gap monitor This should release it if the first normal force fails
					NotifyDebug(string.Format("FTrack.AfterPoint({0}) SendGapMonitorOff", this.PointNumber));
					// Once the gap limit is reached, gap monitoring is switched off but the
					// current gap value is kept.
					status = this.Instrument.GapControlBackground.SendGapMonitorOff(GapMonitorOffSetting.LeaveGapValue);
				}
			}
			return status;
		}

		/// <summary>	Executes the after point operation for the constant force case. </summary>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		private ActualCommsError AfterPointConstantForce()
		{
			double gapChangeLimitDown;
			double gapChangeLimitUp;
			ActualCommsError status = this.GetGapChangeLimits(out gapChangeLimitDown, out gapChangeLimitUp);
			if (status.IsNoError)
			{
				status = this.Instrument.GapControlBackground.SendNormalForceControl(this.ControlNormalForceMode,
					this.TensionOrCompression,
					this.CommandedForce,
					this.AutoTensionTimeout,
					gapChangeLimitDown,
					gapChangeLimitUp,
					ArGapControl.MakeControlNormalForceOptions((int)ControlNormalForceSetInitialValue.DoNotSetInitialValue, (int)NonOscCycleSync.None, true, false),
					CommsRequestFlags.Immediate);
				if (status.IsNoError)
				{
					status = this.WaitNormalForce();
				}
			}
			return status;
		}

		/// <summary>	Wait for the normal force (NF) to be received if enabled. </summary>
		/// <returns>The status of the operation.</returns>
		private ActualCommsError WaitNormalForce()
		{
			CheckParameter.ForNull(this.Instrument);
			ActualCommsError status = ActualCommsError.NoError;
			if (this.AutoTensionTimeout > 0)
			{
				// The wait result is returned, but the refresh runs whether or not the wait
				// succeeded.
				status = this.Instrument.GapControlInternal.WaitNormalForceComplete();
				this.Instrument.GapControlInternal.RefreshAfterWaitNormalForce();
			}
			return status;
		}

		/// <summary>	Gets the gap change limits as a function of the initial gap.  The limits go down and up so 
		///			there are two return values. These are used for the Normal force command. </summary>
		///
		/// <param name="gapChangeLimitDown">[out]	The gap change limit down. </param>
		/// <param name="gapChangeLimitUp">  [out]	The gap change limit up. </param>
		///
		/// <returns> The status of the operation. </returns>
		private ActualCommsError GetGapChangeLimits(out double gapChangeLimitDown, out double gapChangeLimitUp)
		{
			// If the gap read fails or gives NaN, the configured limits are returned unchanged
			// together with the read status.
			gapChangeLimitDown = this.GapChangeLimitDown;
			gapChangeLimitUp = this.GapChangeLimitUp;
			ActualCommsError status;
			double gap = this.ReadGap(out status);
			if (status.IsNoError && !double.IsNaN(gap))
			{
				// Limits are rebased to the present gap and clamped at zero. For example, with
				// limits of 0.2 up and 0.1 down and the gap 0.05 above InitialGap, the remaining
				// limits are 0.15 up and 0.15 down.
				double gapChange = gap - this.InitialGap;
				gapChangeLimitUp = gapChangeLimitUp - gapChange;
				if (DoubleRange.ValueLessThan(gapChangeLimitUp, 0, 1e-35))
				{
					gapChangeLimitUp = 0;
				}
				gapChangeLimitDown = gapChangeLimitDown + gapChange;
				if (DoubleRange.ValueLessThan(gapChangeLimitDown, 0, 1e-35))
				{
					gapChangeLimitDown = 0;
				}
			}
			return status;
		}

		/// <summary>	Ask the instrument what the current normal force is and compare to what it should be
		///			based on the last measured dynamic force.  If there is a difference outside the tolerance
		///			then change the commanded normal force, but don't allow a change that would exceed the
		///			limit.
		///			
		///		The special case where the last dynamic force is 0 is handled specially by UpdateNormalForce</summary>
		///
		/// <exception cref="CommsException">	Thrown when a Comms error condition occurs. </exception>
		///
		/// <param name="step">	The step. </param>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		private ActualCommsError CheckAutoTension(ProcedureStep step)
		{
			double currentInstrumentNormalForce;
			ActualCommsError status = this.Instrument.ReadNormalForce(out currentInstrumentNormalForce);
			// Dynamic force is sign-corrected for tension before being compared with the
			// instrument reading.
			double lastDynamicForce = this.FixForceTension(this.GetLastDynamicForce(step));
			if (!double.IsNaN(lastDynamicForce) && !double.IsNaN(this.InitialGap) && !double.IsNaN(currentInstrumentNormalForce) && status.IsNoError)
			{
				double normalForceShouldBe = this.ForceFactor * lastDynamicForce;
				double difference = normalForceShouldBe - currentInstrumentNormalForce;
				// With zero dynamic force the division gives infinity, or NaN if the difference is
				// also zero. Infinity passes the tolerance test and triggers an update, while NaN
				// does not.
				double error = Math.Abs(difference / normalForceShouldBe);
				if (error >= AutoTensionTolerance)
				{
					status = this.UpdateNormalForce(lastDynamicForce);
				}
			}
			return status;
		}

		/// <summary>	Get the commanded normal force use the last dynamic force in the step.  The new normal force will
		///			be stored and used with the next call to AfterPoint.</summary>
		///
		/// <param name="dynamicForce">	The dynamic force. </param>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		private ActualCommsError UpdateNormalForce(double dynamicForce)
		{
			ActualCommsError status;
			double currentGap = this.ReadGap(out status);
			double gapChange = currentGap - this.InitialGap;

			// Too large a gap change prevents application of more force
			if (status.IsNoError && 
			    (gapChange.IsZeroish() || 
			     ((DoubleRange.ValueGreaterThan(gapChange, 0) && gapChange < (this.GapChangeLimitUp)) || 
			     (DoubleRange.ValueLessThan(gapChange, 0, 1e-35) && gapChange > -GapChangeLimitDown))))
			{
				double normalForceShouldBe = this.ForceFactor * dynamicForce;
				// Passes through FixForceTension a second time, so the sign flip of line 698 is
				// undone for tension runs before the command is stored.
				this.CommandedForce = this.FixForceTension(normalForceShouldBe);

				if (status.IsNoError)
				{
					// MinForce is 0 when disabled, so only negative commanded forces are raised to
					// it.
					if (CommandedForce < MinForce)
					{
						NotifyDebug("FTrack.UpdateNF commanded set to min force");
						this.CommandedForce = this.MinForce;
					}
				}
			}
			else
			{
				NotifyDebug(string.Format("FTrack.UpdateNF gap limit reached - gap {0:G4} initial {1:G4} change {2:G4}", 
					currentGap, this.InitialGap, gapChange));
				this.CommandedForce = double.NaN;
			}
			return status;
		}

		/// <summary>	Gets the latest measured gap from the instrument. If the instrument gap is NaN, warns the user, but returns NaN</summary>
		///
		/// <param name="failReason">	[Out] If result is NaN, reason the read failed (could be NoE) </param>
		///
		/// <returns> gap (mm). </returns>
		private double ReadGap(out ActualCommsError failReason)
		{
			CommsReply<GapValue> gapValueRead =
				this.Instrument.GapControlBackground.ReadGap(CommsRequestFlags.Immediate);
			if (gapValueRead.IsNoError)
			{
				failReason = ActualCommsError.NoError;
				return gapValueRead.Value.InstrumentGap;
			}

			failReason = gapValueRead.CommsError;
			return double.NaN;
		}

		/// <summary>	Gets the last dynamic force. </summary>
		///
		/// <param name="step">	The step. </param>
		///
		/// <returns> The last dynamic force, or NaN if not measured. This is the un-tension-adjusted normal force. </returns>
		///
		private double GetLastDynamicForce(ProcedureStep step)
		{
			double ret = double.NaN;
			if (step.Results != null && step.Results.PointCount > 0)
			{
				// Uses the oscillation force of the most recent point, or NaN if the step has no
				// points yet.
				ret = step.Results.GetDouble(RheologyVariableConstants.OscForce, step.Results.PointCount-1);
			}
			return ret;
		}

		/// <summary>	Fix force tension.  Instrument events and NormalForce variables won't
		///			be in the expected format. 
		///			
		///		 The computed force is POSITIVE for a tension experiment
		///		 so we must negate POSITIVE force results.</summary>
		///
		/// <param name="force">	The force. </param>
		///
		/// <returns> The fixed force tension. </returns>
		///
		private double FixForceTension(double force)
		{
			// Tension results are negated so both modes compare with the same sign convention.
			return this.TensionOrCompression == TensionOrCompression.Tension ? -force : force;
		}

		/// <summary>	Notify debug. </summary>
		///
		/// <param name="message">	The message. </param>
		///
		private void NotifyDebug(string message)
		{
			Trace.WriteLine(message);
		}

    }
}
