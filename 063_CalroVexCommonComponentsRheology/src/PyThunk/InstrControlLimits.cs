/*
 * Checks command values against an instrument's limit pool. toGuid maps each LimitType to a limit
 * ID. GetMinValue and GetMaxValue read that ID's low and high error bounds, and InRange tests a
 * value against both. For the types flagged by UseAbs, InRange tests the magnitude instead. A type
 * with no mapped ID is bounded only by the double range.
 */
using System;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
namespace CalroVex.CommonComponents.RheologyGeneral.PyThunk {
	public class InstrControlLimits : IInstrControlLimits {
		protected static readonly Guid FrequencyGuid = new Guid("93C48C5F-38AB-449a-A8ED-8C0E63124970");

		/// <summary>
		/// Limits stays null when the instrument does not expose limit data.
		/// </summary>
		public InstrControlLimits(IInstrument instr) {
			if(instr is IInstrumentDataSupport)
				Limits = ((IInstrumentDataSupport)instr).Limits;
		}

		public ILimitsPool Limits { get; protected set; }

		public double GetMaxValue(LimitType limitType) {
			// Starting at double.MaxValue means an unmapped type has no upper bound.
			double value = double.MaxValue;
			var id = toGuid(limitType);
			if(id != Guid.Empty) {
				// An out-of-range exception from the lookup is swallowed, so value keeps whatever
				// it held when the throw happened.
				try {
					Limits.GetLimit(id, LimitCheck.HiError, out value);
				}
				catch(ArgumentOutOfRangeException) {
				}
			}
			return value;
		}

		public double GetMinValue(LimitType limitType) {
			// Starting at double.MinValue means an unmapped type has no lower bound.
			double value = double.MinValue;
			var id = toGuid(limitType);
			if(id != Guid.Empty) {
				try {
					Limits.GetLimit(id, LimitCheck.LoError, out value);
				}
				catch(ArgumentOutOfRangeException) {
				}
			}
			return value;
		}

		/// <summary>
		/// True only means an ID is mapped; Limits is not consulted, so the pool may still lack
		/// that entry.
		/// </summary>
		public bool HasLimit(LimitType limitType) {
			var id = toGuid(limitType);
			return id != Guid.Empty;
		}

		public bool InRange(double x, LimitType limitType) {
			// For magnitude types zero passes with no lookup, and a signed value is checked by its
			// size: a torque of -5 against bounds 0 to 10 becomes 5 and is accepted.
			if(UseAbs(limitType)) {
				if(x == 0.0)
					return true;
				x = Math.Abs(x);
			}
			return x >= GetMinValue(limitType) && x <= GetMaxValue(limitType);
		}

		/// <summary>
		/// Virtual, so a subclass can remap types; any type not listed yields Guid.Empty, which the
		/// other methods treat as having no limit.
		/// </summary>
		protected virtual Guid toGuid(LimitType limitType) {
			switch(limitType) {
				case LimitType.Temperature:
					return GeneralLimitID.Temperature;
				case LimitType.AxialForce:
					return RheologyLimitID.Force;
				case LimitType.Stress:
					return RheologyLimitID.Stress;
				case LimitType.StressInstrument:
					return RheologyLimitID.StressInstrument;
				case LimitType.StressFullRange:
					return RheologyLimitID.StressFullRange;
				case LimitType.StressFullRangeInstrument:
					return RheologyLimitID.StressFullRangeInstrument;
				case LimitType.Torque:
					return RheologyLimitID.Torque;
				case LimitType.DynamicStress:
					return RheologyLimitID.DynamicStress;
				case LimitType.DynamicStressInstrument:
					return RheologyLimitID.DynamicStressInstrument;
				case LimitType.DynamicTorque:
					return RheologyLimitID.DynamicTorque;
				case LimitType.DynamicForce:
					return RheologyLimitID.DynamicForce;
				// Frequency uses this class's own ID rather than an entry from the shared ID
				// classes.
				case LimitType.Frequency:
					return FrequencyGuid;
				case LimitType.Velocity:
					return RheologyLimitID.StdyVelocity;
				case LimitType.Displacement:
					return RheologyLimitID.Displacement;
				case LimitType.Gap:
					return RheologyLimitID.Gap;
				case LimitType.ZeroOrPositive:
					return GeneralLimitID.ZeroOrPositiveValue;
				default:
					return Guid.Empty;
			}
		}

		protected virtual bool UseAbs(LimitType limitType) {
			switch(limitType) {
				case LimitType.StressFullRange:
				case LimitType.StressFullRangeInstrument:
				case LimitType.Torque:
				case LimitType.Velocity:
				case LimitType.Displacement:
					return true;
				default:
					return false;
			}
		}
	}
}
