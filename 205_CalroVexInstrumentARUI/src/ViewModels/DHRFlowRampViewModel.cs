/*
 * Flow ramp view model that keeps the validation ranges of start and end values matched to the
 * ramp mode. When the ramp mode scalar reads 1, the start shear rate and angular velocity get full
 * log-ramp ranges. Each end value then gets a positive or negative range chosen from the sign of
 * its start value. The constructor subscribes to the ramp mode scalar and to whichever of the four
 * start-value scalars exist in the bucket. It then runs the ramp mode handler once so the ranges
 * match the loaded procedure. A start-value change recomputes only its own end range, and Dispose
 * detaches the same handlers under the same presence checks.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.InstrumentARUI.ViewModels
{
	public class DHRFlowRampViewModel : BaseDHRFlowViewModel
	{
		/// <summary>
		/// Cached from the ramp mode scalar by ProcedureRampModeChanged. It stays false when the
		/// bucket has no ramp mode scalar, so the log-ramp ranges are never applied then.
		/// </summary>
		private bool isLogRamp = false;

		public DHRFlowRampViewModel(
			IResultsDoc doc,
			ScalarBucket scalars,
			List<ILimitsPool> limits,
			IInstrumentAr instrument)
			: base(doc, scalars, limits, instrument)
		{
			if (ProcedureScalarBucket.Contains(ARScalarIds.ARProcedureRampMode))
			{
				ProcedureScalarBucket.Get(ARScalarIds.ARProcedureRampMode).SuperValueChanged +=
					ProcedureRampModeChanged;
				// Invoked directly with null event args, which the handler never reads, so the
				// ranges are set before any edit.
				ProcedureRampModeChanged(this, null);
			}

			if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureShearRate))
			{
				ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureShearRate).SuperValueChanged +=
					ProcedureShearRateChanged;
			}

			if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureAngularVelocity))
			{
				ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureAngularVelocity).SuperValueChanged +=
					ProcedureAngularVelocityChanged;
			}

			if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureStress))
			{
				ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureStress).SuperValueChanged +=
					ProcedureStressChanged;
			}

			if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureTorque))
			{
				ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureTorque).SuperValueChanged +=
					ProcedureTorqueChanged;
			}
		}

		private void ProcedureRampModeChanged(object sender, SuperValueChangedEventArgs e)
		{
			// Every range set here depends on isLogRamp, so all six are recomputed together.
			// Stress and torque get only an end-range override and no start-range override.
			isLogRamp = ProcedureScalarBucket.Get(ARScalarIds.ARProcedureRampMode).GetInt() == 1;
			SetProcedureShearRateLimit();
			SetProcedureEndShearRateLimit();
			SetProcedureAngularVelocityLimit();
			SetProcedureEndAngularVelocityLimit();
			SetProcedureEndStressLimit();
			SetProcedureEndTorqueLimit();
		}

		private void ProcedureShearRateChanged(object sender, SuperValueChangedEventArgs e)
		{
			// The start range depends only on the ramp mode, so a new start value can only change
			// which sign-specific end range applies.
			SetProcedureEndShearRateLimit();
		}

		private void ProcedureAngularVelocityChanged(object sender, SuperValueChangedEventArgs e)
		{
			SetProcedureEndAngularVelocityLimit();
		}

		private void ProcedureStressChanged(object sender, SuperValueChangedEventArgs e)
		{
			SetProcedureEndStressLimit();
		}

		private void ProcedureTorqueChanged(object sender, SuperValueChangedEventArgs e)
		{
			SetProcedureEndTorqueLimit();
		}

		private void SetProcedureShearRateLimit()
		{
			ValidatableProperties["ProcedureShearRate"].OverridenRangeId =
				isLogRamp ? ArLimitId.StdyRateFullRangeLogRamp : Guid.Empty;
		}

		private void SetProcedureEndShearRateLimit()
		{
			// Zero counts as positive. Example: in a log ramp, a start shear rate of -10 selects
			// StdyRateNegativeRangeLogRamp for the end value, while 0 or 10 selects the positive
			// range. Outside a log ramp the end range id is Guid.Empty whatever the sign.
			var isStartShearRatePositive =
				ValidatableProperties["ProcedureShearRate"].DoubleValue >= 0;

			ValidatableProperties["ProcedureEndShearRate"].OverridenRangeId =
				isLogRamp
					? (isStartShearRatePositive
						? ArLimitId.StdyRatePositiveRangeLogRamp
						: ArLimitId.StdyRateNegativeRangeLogRamp)
					: Guid.Empty;
		}

		private void SetProcedureAngularVelocityLimit()
		{
			ValidatableProperties["ProcedureAngularVelocity"].OverridenRangeId =
				isLogRamp ? ArLimitId.StdyVelocityFullRangeLogRamp : Guid.Empty;
		}

		private void SetProcedureEndAngularVelocityLimit()
		{
			// Same sign rule as the shear rate, with zero again counted as positive.
			var isStartAngularVelocityPositive =
				ValidatableProperties["ProcedureAngularVelocity"].DoubleValue >= 0;

			ValidatableProperties["ProcedureEndAngularVelocity"].OverridenRangeId =
				isLogRamp
					? (isStartAngularVelocityPositive
						? ArLimitId.StdyVelocityPositiveRangeLogRamp
						: ArLimitId.StdyVelocityNegativeRangeLogRamp)
					: Guid.Empty;
		}

		private void SetProcedureEndStressLimit()
		{
			// Same sign rule as the shear rate, but the end ranges come from the general rheology
			// limits rather than log-ramp specific ones.
			var isStartStressPositive =
				ValidatableProperties["ProcedureStress"].DoubleValue >= 0;

			ValidatableProperties["ProcedureEndStress"].OverridenRangeId =
				isLogRamp
					? (isStartStressPositive
						? RheologyLimitID.StressPositiveRange
						: RheologyLimitID.StressNegativeRange)
					: Guid.Empty;
		}

		private void SetProcedureEndTorqueLimit()
		{
			var isStartTorquePositive =
				ValidatableProperties["ProcedureTorque"].DoubleValue >= 0;

			ValidatableProperties["ProcedureEndTorque"].OverridenRangeId =
				isLogRamp
					? (isStartTorquePositive
						? RheologyLimitID.TorquePositive
						: RheologyLimitID.TorqueNegative)
					: Guid.Empty;
		}

		/// <summary>
		/// Each Contains check mirrors the constructor, so only handlers that were attached get
		/// removed before base.Dispose runs.
		/// </summary>
		public override void Dispose()
		{
			if (ProcedureScalarBucket.Contains(ARScalarIds.ARProcedureRampMode))
			{
				ProcedureScalarBucket.Get(ARScalarIds.ARProcedureRampMode).SuperValueChanged -=
					ProcedureRampModeChanged;
			}

			if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureShearRate))
			{
				ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureShearRate).SuperValueChanged -=
					ProcedureShearRateChanged;
			}

			if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureAngularVelocity))
			{
				ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureAngularVelocity).SuperValueChanged -=
					ProcedureAngularVelocityChanged;
			}

			if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureStress))
			{
				ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureStress).SuperValueChanged -=
					ProcedureStressChanged;
			}

			if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureTorque))
			{
				ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureTorque).SuperValueChanged -=
					ProcedureTorqueChanged;
			}

			base.Dispose();
		}
	}
}
