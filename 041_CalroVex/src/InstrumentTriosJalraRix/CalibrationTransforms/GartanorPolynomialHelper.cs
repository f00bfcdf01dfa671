using Immutable2;
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General.CalibrationSummary;
using System.Globalization;
using CalroVex.InstrumentTriosJalraRix;
using CalroVex.InstrumentTriosJalraRix.CalibrationTransforms;
using CalroVex.InstrumentTriosJalraRix.LegacyResults;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentTriosJalraRix.CalibrationTransforms
{
	public static class GartanorPolynomialHelper
	{
		#region Public

		public static void PopulateOffsetPoints(List<TempCalGartanorAnalysis> measuredCuries, ResultsFileJalraRixCalAnalysis analysisFile)
		{
			// The zone count comes from the pressure settings of the first analysis. An empty list
			// throws here.
			for (int zoneIdx = 0; zoneIdx < measuredCuries[0].PressureSettingToMeasuredCurie.Keys.Count; zoneIdx++)
			{
				var zone = analysisFile[zoneIdx];
				zone.Matrix.RemoveAllPoints();                // Clear out the old points (ready to add the next xy to the matrix)

				int ptIdx = 0;
				// Point 0 is always the room-temperature anchor. It uses the stored response when
				// one exists, otherwise (0, 0).
				zone.Matrix.AddPoint();
				// RT zero point
				if (analysisFile.RoomTemperatureResponse != null && analysisFile.RoomTemperatureResponse.GUID != Guid.Empty)
				{
					zone.Matrix.SetValue(VariableConstants.Temperature, ptIdx, analysisFile.RoomTemperatureResponse.Correct, FromExperiment.False);
					zone.Matrix.SetValue(VariableConstants.TemperatureRawSignal, ptIdx, analysisFile.RoomTemperatureResponse.Measured, FromExperiment.False);
					ptIdx++;
				}
				else
				{
					zone.Matrix.SetValue(VariableConstants.Temperature, ptIdx, 0, FromExperiment.False);
					zone.Matrix.SetValue(VariableConstants.TemperatureRawSignal, ptIdx, 0, FromExperiment.False);
					ptIdx++;
				}
				foreach (var analysis in measuredCuries)
				{
					// Analyses with fewer user pressures than this zone index contribute no point
					// to it.
					if (zoneIdx < analysis.Standard.UserPressures.Count)
					{
						zone.Matrix.AddPoint();
						zone.Matrix.SetValue(VariableConstants.Temperature, ptIdx, ((MercuryTemperatureKCellStandard)analysis.Standard).UserTemperature, FromExperiment.False);
						// Needs the zone's pressure as a key in PressureSettingToMeasuredCurie,
						// otherwise the lookup throws.
						zone.Matrix.SetValue(VariableConstants.TemperatureRawSignal, ptIdx, analysis.PressureSettingToMeasuredCurie[analysis.Standard.UserPressures[zoneIdx]].CurieMeasurement.Float, FromExperiment.False);
						ptIdx++;
					}
				}
				// An order of 3 is set only when no Polynomial comment exists, so a chosen order
				// survives repopulation.
				if (zone.GetComments().FindIndex((string x) => { return x.Contains("Polynomial"); }) == -1)
				{
					ModifyZonePolynomialCount(zone, 3);
				}
			}
		}

		public static void ModifyZonePolynomialCount(IResultsZone zone, int count)
		{
			int commentIndex = zone.GetComments().FindIndex((string x) => { return x.Contains("Polynomial"); });
			if (commentIndex != -1)
			{
				// Stored as "Polynomial,<order>" with an invariant-culture number, replacing the
				// first comment that contains "Polynomial".
				zone.SetComment(commentIndex, $"Polynomial,{count.ToString(CultureInfo.InvariantCulture)}");
				return;
			}
			zone.AddComment($"Polynomial,{count.ToString(CultureInfo.InvariantCulture)}");
		}

		#endregion Public
	}
}
