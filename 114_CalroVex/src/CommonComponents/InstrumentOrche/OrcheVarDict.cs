using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentRAD;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentOrche
{
	/// <summary>
	/// Maps the variable numbers of an Orchestrator import to this program's variable ids. The
	/// numbers are the Orchestrator data types that OrcheName (InstrumentRAD) lists beside each
	/// variable's Orchestrator name.
	/// </summary>
	internal static class OrcheVarDict
	{
		private static readonly Dictionary<Int32, Guid> vars = new Dictionary<Int32, Guid>
		{
			{ 1, VariableConstants.GPrime },
			{ 2, VariableConstants.GDoublePrime },
			{ 3, VariableConstants.GStar },
			{ 4, VariableConstants.EtaStar },
			{ 5, VariableConstants.OscillatoryTorque },
			{ 6, VariableConstants.TanDelta },
			{ 7, VariableConstants.EtaPrime },
			{ 8, VariableConstants.EtaDoublePrime },
			{ 9, VariableConstants.JPrime },
			{ 10, VariableConstants.JDoublePrime },
			{ 11, VariableConstants.TimeSeconds },
			{ 12, VariableConstants.AngularFrequency },
			{ 13, VariableConstants.Temperature },
			{ 14, VariableConstants.OscillatoryStrain },
			{ 15, VariableConstants.CalculateAlpha },
			{ 16, VariableConstants.TimeHoursMinutesSeconds },
			{ 17, VariableConstants.DeltaLength },
			{ 18, VariableConstants.OscillatoryStress },
			{ 19, VariableConstants.Delta },
			{ 20, VariableConstants.ExtensionalOscillatoryStress },
			{ 21, VariableConstants.OscillatoryStrainCommanded },
			{ 23, VariableConstants.ShearStressCommanded },
			{ 24, VariableConstants.Displacement },
			{ 26, OrcheName.OscAxialDisp },
			{ 27, VariableConstants.Gap },
			{ 33, VariableConstants.ShearStress },
			{ 34, VariableConstants.NormalStressCoefficient },
			{ 35, VariableConstants.NormalForce },
			{ 36, VariableConstants.Viscosity },
			{ 37, VariableConstants.Strain },
			{ 40, VariableConstants.RecoverableStrain },
			{ 44, VariableConstants.ShearRate },
			{ 46, VariableConstants.RecoverableCompliance },
			{ 65, VariableConstants.EPrime },
			{ 66, VariableConstants.EDoublePrime },
			{ 67, VariableConstants.EStar },
			{ 69, OrcheName.OscForce },
			{ 72, VariableConstants.DPrime },
			{ 73, VariableConstants.DDoublePrime },
			{ 74, VariableConstants.ExtensionalOscillatoryStrain },
			{ 75, OrcheName.DynDispStrainCmdData },
			{ 76, RheologyVariableConstants.ControlAxialForce },
			{ 77, VariableConstants.ExtensionalStrain },
			{ 79, VariableConstants.HenckyStrain },
			{ 98, VariableConstants.Modulus },
			{ 99, VariableConstants.ExtensionalModulus },
			{ 102, VariableConstants.ExtensionalStress },
			{ 156, OrcheName.AresG2TransducerRange },
		};

		/// <summary>
		/// Displacement (26) and Force (69) name an oscillatory variable in an oscillation test
		/// and a transient one in a step test.
		/// </summary>
		private static readonly Dictionary<Int32, Guid> transientVars = new Dictionary<Int32, Guid>
		{
			{ 26, OrcheName.TransDispMagData },
			{ 69, OrcheName.TransForceMagData },
		};

		/// <summary>
		/// Returns Guid.Empty for a number with no variable here; the import skips that column.
		/// </summary>
		public static Guid FindVarId(Int32 orcheVarId, ProcedureType procType)
		{
			Guid id;
			if (isTransient(procType) && transientVars.TryGetValue(orcheVarId, out id))
				return id;
			if (vars.TryGetValue(orcheVarId, out id))
				return id;
			return Guid.Empty;
		}

		/// <summary>
		/// Factor applied to each raw value of the variable. The import takes the values as stored
		/// in the program's units; the Orchestrator file holds no unit per column and no factors
		/// are known, so every variable has factor 1.
		/// </summary>
		public static Double FindScaleFac(Int32 orcheVarId, ProcedureType procType)
		{
			return 1.0;
		}

		private static bool isTransient(ProcedureType procType)
		{
			return procType == ProcedureType.Step || procType == ProcedureType.DMATransDispl
				|| procType == ProcedureType.DMATransForce || procType == ProcedureType.DMATransRate;
		}
	}
}
