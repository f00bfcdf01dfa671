using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.TTS
{
	/// <summary>
	/// Shift rules of a time-temperature superposition session: which way each variable moves
	/// for a given log shift factor. Frequencies and rates shift by +log aT and times by -log aT;
	/// moduli move with the y shift, compliances against it, and viscosities with the y shift less
	/// the x shift.
	/// </summary>
	public class TTSHelper
	{
		private static readonly HashSet<Guid> NegativeXVariables = new HashSet<Guid>
		{
			VariableConstants.ZoneTimeSeconds,
		};

		private static readonly Dictionary<Guid, TTSYShiftRule> YShiftRules = new Dictionary<Guid, TTSYShiftRule>
		{
			{ VariableConstants.GPrime, TTSYShiftRule.Positive },
			{ VariableConstants.GDoublePrime, TTSYShiftRule.Positive },
			{ VariableConstants.EPrime, TTSYShiftRule.Positive },
			{ VariableConstants.EDoublePrime, TTSYShiftRule.Positive },
			{ VariableConstants.Modulus, TTSYShiftRule.Positive },
			{ VariableConstants.ElasticModulus, TTSYShiftRule.Positive },
			{ VariableConstants.ExtensionalModulus, TTSYShiftRule.Positive },
			{ VariableConstants.Stress, TTSYShiftRule.Positive },
			{ VariableConstants.Compliance, TTSYShiftRule.Negative },
			{ VariableConstants.RecoverableCompliance, TTSYShiftRule.Negative },
			{ VariableConstants.ExtensionalCompliance, TTSYShiftRule.Negative },
			{ VariableConstants.RecoverableExtensionalCompliance, TTSYShiftRule.Negative },
			{ VariableConstants.Viscosity, TTSYShiftRule.PositiveAndMinusX },
			{ VariableConstants.TransientViscosity, TTSYShiftRule.PositiveAndMinusX },
			{ VariableConstants.ExtensionalViscosity, TTSYShiftRule.PositiveAndMinusX },
		};

		/// <summary>
		/// The session's name, put in front of the names of the zones it makes.
		/// </summary>
		public string SessionName { get; set; }

		public TTSXShiftRule GetXShiftRule(Guid xVariable)
		{
			return NegativeXVariables.Contains(xVariable) ? TTSXShiftRule.Negative : TTSXShiftRule.Positive;
		}

		/// <summary>
		/// A variable with no rule of its own takes None.
		/// </summary>
		public TTSYShiftRule GetYShiftRule(Guid yVariable)
		{
			TTSYShiftRule rule;
			return YShiftRules.TryGetValue(yVariable, out rule) ? rule : TTSYShiftRule.None;
		}

		/// <summary>
		/// The log shift of an x variable for the log shift factor xShift.
		/// </summary>
		public double GetXShiftFactorForRule(double xShift, TTSXShiftRule rule)
		{
			return rule == TTSXShiftRule.Negative ? -xShift : xShift;
		}

		/// <summary>
		/// The log shift of a y variable for the log shift factors xShift and yShift.
		/// </summary>
		public double GetYShiftFactorForRule(double xShift, double yShift, TTSYShiftRule rule)
		{
			switch (rule)
			{
				case TTSYShiftRule.Negative:
					return -yShift;
				case TTSYShiftRule.MinusX:
					return -xShift;
				case TTSYShiftRule.PlusX:
					return xShift;
				case TTSYShiftRule.PositiveAndMinusX:
					return yShift - xShift;
				default:
					// None places no limit, so it takes the y shift as Positive does.
					return yShift;
			}
		}
	}
}
