/*
 * Eighteen tip codes, valued 0 to 17, that cover the baseline, effects, heating and cooling
 * ranges, noise, mass and point count.
 */
using System.Xml.Serialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.General.DataExport;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	/// <summary>
	/// NoBaselineFound is 0, so a field of this type left unassigned reads as that tip, because no
	/// member stands for having no tip.
	/// </summary>
	public enum DSCAutoTip
	{
		NoBaselineFound,
		NoEffectsFound,
		DecompositionAtEndOfHeating,
		CoolerPerformanceDegradingAtEndOfStep,
		HeaterPerformanceDegradingAtEndOfStep,
		CoolToLowerTemperature,
		CoolFromHigherTemperature,
		HeatToHigherTemperature,
		HeatFromLowerTemperature,
		NoisyData,
		TemperatureControlNonLinearDuringTransition,
		ZeroMassNotAnalyzed,
		WarningZeroMass,
		TooFewPoints,
		BaselineEndpointCloseToDataStartHeating,
		BaselineEndpointCloseToDataStartCooling,
		BaselineEndpointCloseToDataEndHeating,
		BaselineEndpointCloseToDataEndCooling
	}
}
