/*
 * Turns measured Curie temperatures into per-zone calibration points and polynomial fits.
 * PopulateOffsetPoints rebuilds each zone's matrix with a room temperature anchor at point 0 and
 * one point per standard, and gives the zone a default term count. ModifyZonePolynomialCount
 * stores that count in the zone comments. SetPolynomialFits later reads the "Polynomial" and
 * "RuboCuriePressure" comments and the matrix, fits each zone and writes the results into the
 * response, so it expects PopulateOffsetPoints to have filled the zones first.
 */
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
using CalroVex.CommonComponents.Analysis;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using TempCalGartanorAnalysis = CalroVex.Mercury.General.CalibrationSummary.TempCalRuboAnalysis;
using ResultsFileJalraRixCalAnalysis = CalroVex.InstrumentTriosRuboTGA.ResultsFileRuboTGACalAnalysis;

namespace CalroVex.InstrumentTriosJalraRix.CalibrationTransforms
{
	public static class GartanorPolynomialHelper
	{
		#region Public

		/// <summary>
		/// The zone count comes from the first analysis's pressure map, so an empty list throws.
		/// Each zone index picks both the zone in analysisFile and the pressure in every analysis's
		/// UserPressures, and the zone's old points are replaced on every call.
		/// </summary>
		public static void PopulateOffsetPoints(List<TempCalGartanorAnalysis> measuredCuries, ResultsFileJalraRixCalAnalysis analysisFile)
		{
			for (int zoneIdx = 0; zoneIdx < measuredCuries[0].PressureSettingToMeasuredCurie.Keys.Count; zoneIdx++)
			{
				var zone = analysisFile[zoneIdx];
				zone.Matrix.RemoveAllPoints();                // Clear out the old points (ready to add the next xy to the matrix)

				int ptIdx = 0;
				// Point 0 is always the anchor. Without a usable room temperature response (null,
				// or an empty GUID) it falls back to 0,0, so each zone still starts with one
				// anchor point.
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
					// An analysis with fewer user pressures than this zone index adds nothing
					// here, so zones can end up with different point counts.
					if (zoneIdx < analysis.Standard.UserPressures.Count)
					{
						zone.Matrix.AddPoint();
						// The cast throws for any other standard type, and the dictionary lookup
						// throws if the analysis has no measurement stored under that pressure.
						zone.Matrix.SetValue(VariableConstants.Temperature, ptIdx, ((MercuryTemperatureKCellStandard)analysis.Standard).UserTemperature, FromExperiment.False);
						zone.Matrix.SetValue(VariableConstants.TemperatureRawSignal, ptIdx, analysis.PressureSettingToMeasuredCurie[analysis.Standard.UserPressures[zoneIdx]].CurieMeasurement.Float, FromExperiment.False);
						ptIdx++;
					}
				}
				// A term count that is already set is kept; only zones without one get the default
				// of 3.
				if (zone.GetComments().FindIndex((string x) => { return x.Contains("Polynomial"); }) == -1)
				{
					ModifyZonePolynomialCount(zone, 3);
				}
			}
		}

		/// <summary>
		/// The term count is kept as a zone comment "Polynomial,&lt;n&gt;", which SetPolynomialFits
		/// reads back. The first comment containing "Polynomial" is overwritten; otherwise a new
		/// comment is appended. Invariant formatting keeps it parseable.
		/// </summary>
		public static void ModifyZonePolynomialCount(IResultsZone zone, int count)
		{
			int commentIndex = zone.GetComments().FindIndex((string x) => { return x.Contains("Polynomial"); });
			if (commentIndex != -1)
			{
				zone.SetComment(commentIndex, $"Polynomial,{count.ToString(CultureInfo.InvariantCulture)}");
				return;
			}
			zone.AddComment($"Polynomial,{count.ToString(CultureInfo.InvariantCulture)}");
		}

		/// <summary>
		/// Fits the polynomial of each offset zone and stores it in the response: for the zone's
		/// pressure (its "RuboCuriePressure" comment) the response gets the zone's Curie points
		/// (reference and measured temperature, the room temperature anchor at point 0 left out)
		/// and the coefficients of the correct temperature as a polynomial of the measured one,
		/// with as many terms as the zone's "Polynomial" comment gives. Zones without both
		/// comments are skipped.
		/// </summary>
		public static void SetPolynomialFits(ResultsFileJalraRixCalAnalysis analysisFile, RuboCmdGetTemperatureCalibrationPolynomialResponse response)
		{
			if (analysisFile == null || response == null)
			{
				return;
			}

			foreach (IResultsZone zone in analysisFile)
			{
				var comments = zone.GetComments();
				int pressureIndex = comments.FindIndex((string x) => { return x.StartsWith("RuboCuriePressure"); });
				int polynomialIndex = comments.FindIndex((string x) => { return x.Contains("Polynomial"); });
				if (pressureIndex == -1 || polynomialIndex == -1)
				{
					continue;
				}

				// Each comment is split on commas and field 1 is parsed invariantly, so
				// "Polynomial,3" gives 3 terms. A missing field or bad number throws.
				float pressure = float.Parse(comments[pressureIndex].Split(',')[1], CultureInfo.InvariantCulture);
				int terms = int.Parse(comments[polynomialIndex].Split(',')[1], CultureInfo.InvariantCulture);

				// Pressures must match exactly as floats: a matching entry is updated in place,
				// otherwise a new entry is added.
				PressurePoint point = response.CalibrationValues.Find(x => x.Pressure == pressure);
				if (point == null)
				{
					point = new PressurePoint { Pressure = pressure };
					response.CalibrationValues.Add(point);
				}

				var matrix = zone.Matrix;
				// Column 0 holds measured values (x) and column 1 correct values (y), so the fit
				// maps measured to correct.
				var fitMatrix = new TAMatrix(matrix.PointCount, 2);
				point.CuriePoints.Clear();
				for (int i = 0; i < matrix.PointCount; i++)
				{
					double measured = matrix.GetDouble(VariableConstants.TemperatureRawSignal, i);
					double correct = matrix.GetDouble(VariableConstants.Temperature, i);
					fitMatrix[i, 0] = measured;
					fitMatrix[i, 1] = correct;
					if (i > 0)
					{
						point.CuriePoints.Add(new CuriePoint((float)correct, (float)measured));
					}
				}

				// Only the first terms coefficients are copied, each narrowed to float.
				var fit = new Polynomial(fitMatrix, 0, 1, terms);
				var coefficients = new List<float>();
				for (int term = 0; term < terms; term++)
				{
					coefficients.Add((float)fit.Coefficients[term]);
				}
				point.PolynomialCoeff = coefficients;
			}
			// Counts every pressure entry, including entries this call did not touch.
			response.NumberOfPoints = (uint)response.CalibrationValues.Count;
		}

		#endregion Public
	}
}
