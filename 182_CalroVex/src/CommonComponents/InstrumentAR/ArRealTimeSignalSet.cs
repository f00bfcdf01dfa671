/*
 * Supplies the fixed list of variable ids used as AR real-time signals; GetSignalSet returns the
 * shared static array itself rather than a copy.
 */
using System;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
	internal class ArRealTimeSignalSet
	{
		#region "Internal Values and Methods"
		internal Guid[] GetSignalSet()
		{
			return LocalOscillationRealTimeVariables;
		}
		#endregion
		#region "Private values and Methods"
		/// <summary>
		/// The returned order is the order written here, and every caller receives this one array
		/// instance, so a change to an element would be seen by all callers.
		/// </summary>
		static readonly Guid[] LocalOscillationRealTimeVariables = { VariableConstants.ZoneTimeSeconds, VariableConstants.Temperature, ARVariableConstants.ARTemperatureSetPoint, RheologyVariableConstants.ControlGap, VariableConstants.NormalForce, VariableConstants.NormalStress, VariableConstants.Torque, VariableConstants.ShearRate, ARVariableConstants.ARVelocity, VariableConstants.Viscosity, VariableConstants.ShearStress, ARVariableConstants.ARDisplacement, ARVariableConstants.ARStrain, ARVariableConstants.ARStrainPercent, RheologyVariableConstants.HumidityMeasured };
		#endregion
	}
}
