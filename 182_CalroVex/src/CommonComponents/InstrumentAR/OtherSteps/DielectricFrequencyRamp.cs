/*
 * Supplies a frequency ramp for dielectric steps by reading the dielectric-specific start, end,
 * increment and discrete-list scalars from the step. Both discrete scalar ids map to the same
 * list, so discrete input is never read from an angular list.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
	class DielectricFrequencyRamp : FrequencyRamp
	{
		public DielectricFrequencyRamp(FrequencyRampType rampType, ProcedureStep step) : base(rampType, step)
		{
		}

		protected DielectricFrequencyRamp()
		{
		}

		protected override Guid DiscreteFrequenciesScalarId
		{
			get
			{
				return RheologyScalarIds.ProcedureDiscreteDEFreq;
			}
		}


		/// <summary>
		/// Returns the same id as DiscreteFrequenciesScalarId.
		/// </summary>
		protected override Guid DiscreteAngularFrequenciesScalarId
		{
			get
			{
				return RheologyScalarIds.ProcedureDiscreteDEFreq;
			}
		}

		public override double GetStartFrequency()
		{
			return Step.GetParameter(RheologyScalarIds.ProcedureDEFreq);
		}

		public override double GetEndFrequency()
		{
			return Step.GetParameter(RheologyScalarIds.ProcedureEndDEFreq);
		}

		protected override double GetDiscreteFrequency(int index)
		{
			return Step.GetParameter(RheologyScalarIds.ProcedureDiscreteDEFreq, index);
		}

		/// <summary>
		/// The entered increment is treated as a size, and its sign follows the ramp direction. For
		/// example, start 100, end 10 and increment 5 give -5.
		/// </summary>
		protected override double GetFrequencyIncrement()
		{
			double frequencyIncrement = Step.GetParameter(RheologyScalarIds.ProcedureDEFreqIncrement);
			if (GetStartFrequency() > GetEndFrequency())
			{
				frequencyIncrement = -frequencyIncrement;
			}

			return frequencyIncrement;
		}

	}
}
